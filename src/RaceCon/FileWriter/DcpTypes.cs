namespace RaceCon.FileWriter
{
    /// <summary>
    /// The numeric codes are written into the logger file and must stay stable.
    /// </summary>
    enum DcpDataType : ushort
    {
        UInt8 = 0,
        UInt16 = 1,
        UInt32 = 2,
        UInt64 = 3,
        SInt8 = 4,
        SInt16 = 5,
        SInt32 = 6,
        SInt64 = 7,
        Float32 = 8,
        Float64 = 9,
        String8 = 10,
        String16 = 11,
        Blob8 = 12,
        Blob16 = 13,
        ExtendedType = 14,
        Struct = 15
    }

    // <summary>
    // Measurement timing rasters (BYTE) according to ISO-18234-6
    // </summary>
    enum DcpMeasRaster : byte
    {
        /// <summary>
        /// The codes are consecutive byte values; the millisecond and microsecond rasters are not
        /// in size order, so a raster cannot be compared by its code.
        /// </summary>
        Undefined = 0x00,				// Undefined / unknown timing raster
        R1ms = 0x01,					// 1 millisecond
        R2ms = 0x02,					// 2 milliseconds
        R5ms = 0x03,					// 5 milliseconds
        R10ms = 0x04,					// 10 milliseconds
        R20ms = 0x05,					// 20 milliseconds
        R50ms = 0x06,					// 50 milliseconds
        R100ms = 0x07,					// 100 milliseconds
        R200ms = 0x08,					// 200 milliseconds
        R500ms = 0x09,					// 500 milliseconds
        R1s = 0x0A,					// 1 second (Deprecated)
        RSYNC = 0x0B,					// All / changed data sent with SYNC
        RLAP = 0x0C,					// All / changed data sent with LAP
        RLAP_SB = 0x0D,					// All / changed data sent with LAP
        RBG = 0x0E,					// All / changed data sent with BG (back ground)
        R1us = 0x0F,					// 1 microsecond
        R2us = 0x10,					// 2 microseconds
        R5us = 0x11,					// 5 microseconds
        R10us = 0x12,					// 10 microseconds
        R20us = 0x13,					// 20 microseconds
        R50us = 0x14,					// 50 microseconds
        R100us = 0x15,					// 100 microseconds
        R200us = 0x16,					// 200 microseconds
        R500us = 0x17					// 500 microseconds
    }

    // <summary>
    // Struct types (BYTE) according to ISO-18234-6
    // </summary>
    enum DcpStructType : byte
    {
        Toolinfo = 0x01,				// Tool/Recorder info
        DcpBlockDefinition = 0x02,		// DCP-File Block structure
        PidBlockDefinition = 0x03,		// PID-Table definition
        CompuTab =    0x04,				// Computation table defines numerical functions
        /// <summary>
        /// This shares the value 0x02 with DcpBlockDefinition, so a value read back cannot tell the
        /// two apart.
        /// </summary>
        NestedVTabKeyValuePair =    0x02, // VTab uses this type for nested struct inside of VTab struct a->(a)->(a)->etc Deprecated! v13.0.6+
        VTab = 0x05,					// VTab defines symbolic texts for integers
        ChannelDefinition = 0x06,		// Channel display parameters
        StatusblockDefinition = 0x07,	// Status block (CCP/XCP/SCI only)
        ChannelDynDefinition = 0x08,	// Channel display parameters v2 (DLL data)
        ChannelGroup = 0x09				// Channel group
    }
}
