/*
 * Decides what may be inserted into a measurement container element. Plain measurement elements
 * are accepted, while measurement char containers and other measurement container elements are
 * refused.
 */
using RaceCon.Common;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.Model
{
    internal class MeasurementContainerElementInsertRules : TargetImportRules<MeasurementContainerElement>
    {
        public override ImportReturnType Visit(MeasurementElement element)
        {
            return ImportReturnType.Success();
        }

        public override ImportReturnType Visit(MeasurementCharsContainer element)
        {
            return ImportReturnType.Error();

        }

        public override ImportReturnType Visit(MeasurementContainerElement element)
        {
            return ImportReturnType.Error();
        }
    }
}
