using System.ComponentModel;
using System.Linq;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Offers the measurement sheet names of the element's vehicle in the property grid; another
    /// name may still be typed for a new sheet.
    /// </summary>
    public sealed class MeasViewTC : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Vehicle vehicle = (context?.Instance as BoxElement)?.getParent<Vehicle>();
            return new StandardValuesCollection(vehicle?.GetMeasSheetNamesList().ToArray() ?? new string[0]);
        }
    }
}
