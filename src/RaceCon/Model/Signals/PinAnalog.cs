/*
 * Models an analog input pin whose box holds a pull-up, an input and a concentrator, with the
 * pull-up and the input both linked into the concentrator. It reports the standard mixer
 * coefficients and packs the pull-up on/off state into bit 0 of the hardware index. Every
 * measurement source added to it is marked as accepting analog and dual analog pins. Wizard
 * pull-up data becomes a value-change command, added after the commands the base class produces.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Model.Signals.Transformations;
using RaceCon.FunctionLayer.BoxModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using App.Properties;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Model implementation class for analog input pins.
    /// </summary>
    [XmlType("Analog")]
    public class PinAnalog : PinAnalogBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PinAnalog()
        {
        }

        public PinAnalog(int hardwarePin)
            : base(hardwarePin)
        {
        }

        #region data / parameters

        /// <summary>
        /// Gets a value indicating the mixer coefficients used for this pin.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs => ECC.StandardCoeffs;

        #endregion

        #region business logic

        /// <summary>
        /// Returns 1 when the pull-up is set to anything but Off, else 0. It reads the PinPullUp
        /// child without a null check, so it expects the pull-up that createTransformations adds or
        /// that a loaded project holds.
        /// </summary>
        public override ushort plGetHWTIndex()
        {
            ushort ret = 0;

            var pullup = getDirectBoxElement<PinPullUp>();
            ret |= (ushort)((PullUpValue.Off == pullup.Value) ? 0 : 1); 

            return ret;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // The base runs first: Pin.AddBoxElement assigns the calibration index and sets
            // TypeSet to this.Type for a MeasurementSource. This loop then overwrites TypeSet for
            // each source with Analog | AnalogDual. It skips non-source elements instead of
            // stopping at the first one, as the base loop does.
            base.AddBoxElement(elements, isFromImport, index);

            foreach (BoxElement be in elements)
            {
                if (be is MeasurementSourceBase sensor)
                {
                    sensor.TypeSet = PinType.Analog | PinType.AnalogDual;
                }
            }
        }

        public override void createTransformations(IDevice parent)
        {
            // The rectangles are sheet layout positions. The children are added before addLink
            // connects the pull-up and the input to the concentrator.
            var pu = new PinPullUp(new Rectangle(50, 27, 50, 150));
            var input = new Input(new Rectangle(21, 199, 80, 30));
            var concentrator = new Concentrator(new Rectangle(73, 222, 0, 0));

            this.AddBoxElement(new BoxElement[] { pu, input, concentrator },false);

            this.addLink(pu, concentrator);
            this.addLink(input, concentrator);
        }

        #endregion
        
        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            base.getCommands(wizardData, commandList);
            // The base override has already cast the same object to AnalogSourceWizardData, so the
            // wizard data must also be a PullUpWizardData here. A null cast would fail at the
            // comparison below.
            PullUpWizardData wizardPullUpData = wizardData as PullUpWizardData;

            var pullUp = this.getDirectBoxElement<PinPullUp>();
            // A command is added only when the value differs, so updateFromWizard pushes nothing
            // to the command stack when the wizard kept the current pull-up.
            if (pullUp.Value != wizardPullUpData.PullUpValue)
            {
                commandList.Add(new CmdValueChanged(pullUp, "Value", pullUp.Value, wizardPullUpData.PullUpValue));
            }
        }
    }
}
