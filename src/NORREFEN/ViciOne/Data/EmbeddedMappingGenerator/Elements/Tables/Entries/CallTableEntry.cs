namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries {
    using System.Runtime.InteropServices;
    using System.Reflection.Emit;
    using Common.Runtime.InteropServices;
    using EmbeddedMappingGenerator.EmbeddedEnums;
    using System.Globalization;

    /// <summary>
    /// The field order below is the binary record layout with 4-byte packing; reordering or
    /// retyping fields changes Size and every offset the device reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public sealed class CallTableEntry {

        private FunctionBlockRunEventDeviceModes runEventDeviceMode;
        private ushort callPrescaler;
        private ushort callPrescalerOffset;
        /// <summary>
        /// As a single byte after two ushorts, callPriority is followed by one padding byte so that
        /// localCatalogType lands on an even offset.
        /// </summary>
        private byte callPriority;
        private ushort localCatalogType;
        /// <summary>
        /// The three uint fields are 4-byte aligned under Pack = 4.
        /// </summary>
        private uint localConfigOffset;
        private uint fmMemOffset;
        private uint localFullImageOffset;

        /// <summary>
        /// MUST be filled during first runtime cycle
        /// </summary>
        public FunctionBlockRunEventDeviceModes RunEventDeviceMode { get { return this.runEventDeviceMode; } set { this.runEventDeviceMode = value; } }

        /// <summary>
        /// Specifies the frequency (execution interval) the function block shall be executed. 
        /// </summary>
        /// <remarks>
        /// Specifies the execution interval in multiples of 125 microseconds:
        /// CallPrescaler = 0: Used for functions blocks linked with option "Alwyas execute at runtimte start".
        /// CallPrescaler = 1: Used for function blocks linked with option "Always execute".
        /// CallPrescaler = 2: Used for function blocks execute in interval 2 (250 microseconds).
        /// CallPrescaler = 4: Used for function blocks execute in interval 4 (500 microseconds).
        /// CallPrescaler = 8: Used for function blocks execute in interval 8 (1 milliseconds).
        /// CallPrescaler = 100: Used for function blocks execute in interval 100 (12.5 milliseconds).
        /// Equal to resolution of scheduler time slots.
        /// </remarks>
        public ushort CycleFrequency {
            // The stored value counts 125 microsecond slots, e.g. 8 gives 8 x 125 = 1000
            // microseconds.
            get { return this.callPrescaler; }
            set { this.callPrescaler = value; }
        }
        /// <summary>
        /// Specifies the time offset the function block shall be executed. 
        /// </summary>
        /// <remarks>
        /// CallPrescalerOffset specifies the offset in multiples of 125 microseconds. 
        /// Meaning within the scheduler time slots this function block shall be executed. 
        /// The offset must equal to multiples of the defined execution intervals.
        /// Example: Execution offsets with an execution interval equal 4 (500 microsec.) must be 0, 4, 8, 12.
        /// </remarks>
        public ushort CycleOffset {
            // Like CycleFrequency, the offset counts 125 microsecond slots, e.g. an offset of 4
            // gives 500 microseconds.
            get { return this.callPrescalerOffset; }
            set { this.callPrescalerOffset = value; }
        }

        /// <summary>
        /// Specifies the priority of the function block's execution. 
        /// </summary>
        /// <remarks>
        /// Specifies the priority (execution order) of the function block calls within this priority class. 
        /// This parameter is useful to assign a different function block execution order within equal call prescaler time-slots. 
        /// Values are: 0, 1, 2 and 3. 
        /// Priority 0 is above priority 1 is above priority 2 is above priority 3. 
        /// Example: If two function blocks are linked for execution in every first time-slot, where the second shall be executed before the first, 
        /// the call priority of the second guarantees this execution order.
        /// </remarks>
        public byte CyclePriority { get { return this.callPriority; } set { this.callPriority = value; } }

        /// <summary>
        /// This parameter is used within the runtime library to access device-internal catalog information.
        /// </summary>
        /// <remarks>
        /// This parameter is used within the NetX_Lib to access device-internal infos about the catalog promotion level 
        /// (US_PROMOTION_LEVEL_x in cifXApi.h). It is not intended to be filled assigned by the database to the call table.
        /// </remarks>
        public ushort LocalCatalogType { get { return this.localCatalogType; } set { this.localCatalogType = value; } }

        public uint LocalConfigOffset { get { return this.localConfigOffset; } set { this.localConfigOffset = value; } }

        public uint FBMemOffset { get { return this.fmMemOffset; } set { this.fmMemOffset = value; } }

        public uint LocalFullImageOffset { get { return this.localFullImageOffset; } set { this.localFullImageOffset = value; } }

        public string GetCsv() {
            string sz = string.Empty;
            // Each mode flag becomes its own 0/1 column, so a combined mode sets several columns
            // to 1.
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.DeviceModeMaster) ? "1" : "0";
            sz += ",";
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.DeviceModeSlave) ? "1" : "0";
            sz += ",";
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.EventModeAll) ? "1" : "0";
            sz += ",";
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.EventModeSelected) ? "1" : "0";
            sz += ",";
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.RunModeAlways) ? "1" : "0";
            sz += ",";
            sz += this.RunEventDeviceMode.HasFlag(FunctionBlockRunEventDeviceModes.RunModeChanged) ? "1" : "0";
            sz += ",";
            // InvariantCulture keeps the numbers free of culture-specific separators, so the CSV
            // reads the same on any machine locale.
            sz += this.CycleFrequency.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.CycleOffset.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.CyclePriority.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.LocalCatalogType.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.LocalConfigOffset.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.FBMemOffset.ToString(CultureInfo.InvariantCulture) + ",";
            sz += this.LocalFullImageOffset.ToString(CultureInfo.InvariantCulture) + ",";
            return sz;
        }

        /// <summary>
        /// Serialization size of the CallTable
        /// </summary>
        public static readonly int Size = MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(typeof(CallTableEntry)), PackingSize.Size4);

        /// <summary>
        /// The header is built once per type load; its text is what appears as the first CSV line.
        /// </summary>
        static CallTableEntry() {
            CsvHeader = string.Empty;
            CsvHeader += "1)DevModeMaster,";
            CsvHeader += "2)DevModeSlave,";
            CsvHeader += "3)RunModeAlways,";
            CsvHeader += "4)RunModeChanged,";
            CsvHeader += "5)EventModeSelected,";
            CsvHeader += "6)EventModeAll,";
            CsvHeader += "5)CycleFrequency,";
            CsvHeader += "6)CycleOffset,";
            CsvHeader += "7)CyclePriority,";
            CsvHeader += "8)LocalCatalogType,";
            CsvHeader += "9)LocalConfigOffset,";
            CsvHeader += "10)FBMemOffset,";
            CsvHeader += "11)LocalFullImageOffset";
        }
        internal static readonly string CsvHeader;
    }
}
