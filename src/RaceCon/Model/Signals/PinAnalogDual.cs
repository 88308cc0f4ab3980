/*
 * A dual analog input pin that adds electrical gain and offset children to PinAnalog's pull-up and
 * input. Its hardware index packs the pull-up value, the single-ended mode flag, the offset and
 * the gain into one ushort. The raw min and max come from the offset child when one exists. Wizard
 * data yields commands for gain, offset and signal type, on top of the range monitoring and
 * pull-up commands from the base classes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals.Transformations;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Input pin implementation for analog inputs with alternate control.
    /// </summary>
    [XmlType("AnalogDual")]
    public sealed class PinAnalogDual : PinAnalog
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        // SWKaa127896: Must be public or serializing will fail!
        public PinAnalogDual()
            : base()
        {
        }

        public PinAnalogDual(int hardwarePin)
            : base(hardwarePin)
        {
        }

        #region data / parameters

        /// <summary>
        /// Gets a value indicating the mixer coefficients used for this pin.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs => (ECC.StandardCoeffs.Clone()) as double[];

        #endregion

        #region business logic


        public override ushort plGetHWTIndex()
        {
            ushort ret = 0;

            // All four children are read without null checks, so this expects the set that
            // createTransformations adds.
            var pullup = getDirectBoxElement<PinPullUp>();
            var gainEle = getDirectBoxElement<ElectricalGainPL>();
            var offsetEle = getDirectBoxElement<ElectricalOffsetPL>();
            
            // Layout: bits 0 to 1 are the pull-up value, bit 2 is voltage (single ended) mode, bit 4 holds the
            // offset and bits 5 and up the gain; the offset is shifted only 4, so values above 1
            // overlap the gain bits.
            ret |= (ushort)(((ushort)offsetEle.Offset << 4) | ((ushort)gainEle.Gain << 5));

            var input = getDirectBoxElement<InputDual>();
            if (input.SignalType == InputSignal.SingleEnded)
            {
                ret |= 1 << 2;
            }

            // Unlike PinAnalog, which reduces the pull-up to 0 or 1, the pull-up enum's numeric
            // value is ORed in as is.
            ret |= (ushort)(pullup.Value);

            return ret;
        }
        
        public override double getRawMin()
        {
            // The raw bounds follow the offset child, so getRawRange changes with the chosen
            // offset. Without that child they fall back to 0 and 5000, the same as PinAnalogBase.
            ElectricalOffsetBase eOffset = getDirectBoxElement<ElectricalOffsetBase>();
            if (eOffset == null)//  == null) when platform is loaded
            {
                return 0;
            }
            return eOffset.getRawMin();
        }

        public override double getRawMax()
        {
            ElectricalOffsetBase eOffset = getDirectBoxElement<ElectricalOffsetBase>();
            if (eOffset == null)//  == null) when platform is loaded
            {
                return 5000;
            }
            return eOffset.getRawMax();        
        }

        public override void createTransformations(IDevice parent)
        {
            // The gain and the input share one rectangle. Only the pull-up and the dual input are
            // linked to the concentrator; the gain and offset are unlinked children, read by
            // plGetHWTIndex and the raw bounds.
            var pullUp        = new PinPullUp(new Rectangle(70, 27, 50, 159));
            var dualInput     = new InputDual(new Rectangle(5, 199, 80, 30));
            var gainTrans     = new ElectricalGainPL(new Rectangle(5, 199, 80, 30));
            var offsetTrans   = new ElectricalOffsetPL(new Rectangle(130, 240, 60, 60));
            var concentrator  = new Concentrator(new Rectangle(93, 222, 0, 0));

            this.AddBoxElement(new BoxElement[] { pullUp, dualInput, gainTrans, offsetTrans, concentrator },false);

            this.addLink(pullUp, concentrator);
            this.addLink(dualInput, concentrator);
        }

        #endregion

        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            // The base chain adds the range monitoring and pull-up commands first, so one wizard
            // pass collects every change in a single list.
            base.getCommands(wizardData, commandList);
            AnalogSourceWizardData wizardSource = wizardData as AnalogSourceWizardData;
                       
            // Do not use SetValue() for child elements
            //1. changed Gain
            if (wizardSource.ElectricalOffsetStr != null && wizardSource.ElectricalGainStr != null)
            {
                // Gain and offset are compared only when the wizard supplied both strings.
                // EnumDesc.GetValue maps each description string back to its enum value, and the
                // PL casts expect the PL variants that createTransformations adds.
                ElectricalGainBase childGain = getDirectBoxElement<ElectricalGainBase>();
                ElectricalGainPL gainTrans = childGain as ElectricalGainPL;
                ElectricalOffsetBase childOffset = getDirectBoxElement<ElectricalOffsetBase>();
                ElectricalOffsetPL offsetTrans = childOffset as ElectricalOffsetPL;

                ElectricalGainPL.GainTypePL selGainType = (ElectricalGainPL.GainTypePL)EnumDesc.GetValue(typeof(ElectricalGainPL.GainTypePL), wizardSource.ElectricalGainStr);
                if (gainTrans.Gain != selGainType)
                {
                    commandList.Add(new CmdValueChanged(gainTrans, "Gain", gainTrans.Gain, selGainType));
                }
                ElectricalOffsetPL.ElectricalOffsetTypePL selOffsetType = (ElectricalOffsetPL.ElectricalOffsetTypePL)EnumDesc.GetValue(typeof(ElectricalOffsetPL.ElectricalOffsetTypePL), wizardSource.ElectricalOffsetStr);
                if (offsetTrans.Offset != selOffsetType)
                {
                    commandList.Add(new CmdValueChanged(offsetTrans, "Offset", offsetTrans.Offset, selOffsetType));
                }
            }

            //2. changed AnalogInputMode
            InputDual input = getDirectBoxElement<InputDual>();
            // The signal type is always compared, whether or not gain and offset were given.
            if (input.SignalType != wizardSource.SignalType)
            {
                commandList.Add(new CmdValueChanged(input, "SignalType", input.SignalType, wizardSource.SignalType));
            }
        }
    }
}
