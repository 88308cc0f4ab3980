/*
 * Models an LVDT analog pin whose excitation voltage and frequency are kept in an LVDTProps
 * element, in the chain Input → LVDTProps → Concentrator. plGetHWTIndex packs those two settings
 * into one index. getCommands queues a change for each setting that the analog wizard data alters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    public class PinLVDT : PinAnalogBase
    {
        public PinLVDT()
        {
        }

        public PinLVDT(int hardwarePin)
            : base(hardwarePin)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs { get { return ECC.StandardCoeffs; } }

        public override ushort plGetHWTIndex()
        {
            ushort hwtIndex = 0;

            LVDTProps props = getDirectBoxElement<LVDTProps>();
            // Voltage fills the low two bits and Freq is shifted above them. For example, Voltage
            // 1 and Freq 2 give 1 | (2 << 2) = 9. LVDTProps must be present, because it is read
            // without a null check.
            hwtIndex |= (ushort)((ushort)props.Voltage | ((ushort)props.Freq << 2));

            return hwtIndex;
        }

        public override void createTransformations(IDevice parent)
        {
            BoxElement[] elements = new BoxElement[] {new LVDTProps(new Rectangle(54, 27, 50, 30)),
                                                      new Input(new Rectangle(15, 27, 30, 30)),
                                                      new Concentrator(new Rectangle(113, 50, 0, 0))};

            AddBoxElement(elements, false);

            addLink(elements[1], elements[0]);
            addLink(elements[0], elements[2]);
        }

        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            base.getCommands(wizardData, commandList);

            LVDTProps props = getDirectBoxElement<LVDTProps>();
            // The property reads below need wizardData to be an AnalogSourceWizardData; for any
            // other type the as-cast yields null.
            AnalogSourceWizardData analogSourceWizardData = wizardData as AnalogSourceWizardData;
            // Each setting that differs adds its own CmdValueChanged, so zero, one or two commands
            // are added.
            if (props.Voltage != analogSourceWizardData.LVDTVoltage)
            {
                commandList.Add(new CmdValueChanged(props, "Voltage", props.Voltage, analogSourceWizardData.LVDTVoltage));
            }
            if (props.Freq != analogSourceWizardData.LVDTFreq)
            {
                commandList.Add(new CmdValueChanged(props, "Freq", props.Freq, analogSourceWizardData.LVDTFreq));
            }
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
