using RaceCon.Common;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.Model
{
    /// <summary>
    /// A measurement list holds only the rows it can create itself (see
    /// MeasurementContainerListElement.getSupportedDragDropTypes): channel, numeric up/down and
    /// string elements. Everything else is refused.
    /// </summary>
    internal sealed class MeasurementContainerListElementInsertRules : TargetImportRules<MeasurementContainerListElement>
    {
        public override ImportReturnType Visit(MeasurementChannelElement element)
        {
            return ImportReturnType.Success();
        }

        public override ImportReturnType Visit(MeasurementNumericUpDownElement element)
        {
            return ImportReturnType.Success();
        }

        public override ImportReturnType Visit(MeasurementStringElement element)
        {
            return ImportReturnType.Success();
        }
    }
}
