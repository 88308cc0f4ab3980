/*
 * Byte-sized codes for connector data types, sub-types, pooling modes and function block run
 * settings. The three plain enums reserve 0 for Invalid.
 */
namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums
{
    using System;

    public enum ConnectorDataTypes : byte
    {
        Boolean = 1,
        Config = 5,
        Int32 = 2,
        Invalid = 0,
        Single = 3,
        String = 4
    }

    public enum ConnectorPoolingModes : byte
    {
        And = 1,
        Any = 10,
        Avg = 8,
        ConCat = 9,
        Invalid = 0,
        Max = 6,
        Min = 7,
        NAnd = 3,
        NOr = 4,
        Not = 5,
        Or = 2,
        Sequence = 12,
        Sum = 11
    }

    public enum ConnectorSubDataTypes : byte
    {
        ByteArray = 1,
        Invalid = 0
    }

    /// <summary>
    /// The device, event and run bits combine into one byte. For example,
    /// DeviceModeMaster|EventModeAll|RunModeAlways is 0x8A. RunModeNever is zero, so HasFlag cannot
    /// detect it.
    /// </summary>
    [Flags]
    public enum FunctionBlockRunEventDeviceModes : byte
    {
        DeviceModeMaster = 0x80,
        DeviceModeSlave = 0x40,
        EventModeAll = 8,
        EventModeSelected = 4,
        RunModeAlways = 2,
        RunModeChanged = 1,
        RunModeNever = 0
    }
}
