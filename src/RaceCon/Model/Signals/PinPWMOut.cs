/*
 * Models a PWM output pin that starts with a single Input element and marks every measurement
 * source added to it with the PWMOut type. Drops from the GUI are refused once a PWMOutSource is
 * present, so drag and drop cannot add a second one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    [XmlType("PWMOut")]
    public class PinPWMOut : Pin
    {
        public PinPWMOut()
        {
        }

        public PinPWMOut(int hardwarePin)
            : base(hardwarePin)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs { get { return ECC.StandardCoeffs; } }

        /// <summary>
        /// Tagging runs after the base call, for both imported and user additions, so every
        /// MeasurementSourceBase in the array ends up with TypeSet PWMOut.
        /// </summary>
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            base.AddBoxElement(elements, isFromImport, index);

            foreach (BoxElement be in elements)
            {
                MeasurementSourceBase measSource = be as MeasurementSourceBase;
                if (measSource != null)
                {
                    measSource.TypeSet = PinType.PWMOut;
                }
            }
        }

        public override void createTransformations(IDevice parent)
        {
            BoxElement[] elements = new BoxElement[] {new Input(new Rectangle(36, 27, 80, 30))};

            AddBoxElement(elements, false);
        }

        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // A drop is allowed only if the base rule allows it and the pin has no PWMOutSource
            // yet.
            return base.canDropFromGui(effect, data) && getDirectBoxElementList<PWMOutSource>().Count == 0;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
