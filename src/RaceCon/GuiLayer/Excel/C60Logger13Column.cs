/*
 * Names the thirteen columns of a logger sheet in declared order, so each member's integer value,
 * from Group = 0 to Description = 12, gives its zero-based position.
 */
using DevExpress.XtraBars;

using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Excel
{
    internal enum C60Logger13Column
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        ConditionSource,
        Condition,
        Pretrigger,
        Telemetry,
        Datatype,
        Description
    }
}
