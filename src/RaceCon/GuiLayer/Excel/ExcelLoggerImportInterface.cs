/*
 * Gives column layouts for Excel import and export. Members have no explicit values, so each value
 * is a zero-based column position. The number in each enum's name equals its member count.
 */
using System.ComponentModel;

namespace RaceCon.GuiLayer.Excel
{
    internal enum C60Ecu3Column
    {
        Name,
        Source,
        Telemetry
    }

    internal enum C60Ecu6Column
    {
        Group,
        Name,
        Source,
        Telemetry,
        Datatype,
        Description
    }

    internal enum C60Logger11Column
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        Condition,
        Telemetry,
        Datatype,
        Description
    }

    internal enum C60Logger12Column
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        Condition,
        Pretrigger,
        Telemetry,
        Datatype,
        Description
    }

    internal enum C60Logger12ColumnWithoutTelemetry
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        /// <summary>
        /// ConditionSource sits at index 7 here, which moves Condition to 8. In C60Logger12Column,
        /// Condition is at 7.
        /// </summary>
        ConditionSource,
        Condition,
        Pretrigger,
        Datatype,
        Description
    }

    internal enum C60Logger6Column
    {
        Name,
        Source,
        RateTrueRate,
        Condition,
        Telemetry,
        Datatype
    }

    internal enum C60Logger7Column
    {
        Group,
        Name,
        Source,
        RateTrueRate,
        Condition,
        Telemetry,
        Datatype
    }
}
