/*
 * Drag-and-drop macro that also reports its measurement start mode.
 */
namespace RaceCon.Model.Signals
{
    public interface IDragDropMacroType : IDragDropType
    {
        MeasurementStartMode getMode();
    }
}
