/*
 * Models a frequency input pin, in a full and a reduced variant. The pin's hardware setting is
 * held by the HardwareInterface element it owns. createTransformations builds the pin's elements,
 * and plGetHWTIndex turns the chosen interface type into a bit index. getCommands compares that
 * type with the wizard's choice and queues an undoable change when they differ. The reduced
 * variant narrows the choice to Hall-effect and DF11, so its index is only ever 0 or 1.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    [XmlType("Frequency")]
    public class PinFrequency : Pin
    {
        public PinFrequency()
        {
        }

        public PinFrequency(int hardwarePin)
            : base(hardwarePin)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double[] Coeffs { get { return ECC.StandardCoeffs; } }

        /// <summary>
        /// Builds the index by OR-ing bits while falling through the cases, so Halleffect gives 0
        /// and DF11 gives 1. Any other type throws NotSupportedException. The HardwareInterface
        /// element must exist, because the switch reads it without a null check.
        /// </summary>
        public override ushort plGetHWTIndex()
        {
            ushort hwtIndex = 0;

            HardwareInterface hi = getDirectBoxElement<HardwareInterface>();
            switch (hi.HardwareInterfaceType)
            {
                case HardwareInterface.HardwareInterfaceTypes.Inductive:
                    hwtIndex |= 0x00000002;
                    // The goto targets DF11, so Inductive (0x2)
                    // also gets DF11's 0x1 and ends as 3.
                    goto case HardwareInterface.HardwareInterfaceTypes.DF11;
                case HardwareInterface.HardwareInterfaceTypes.DF11:
                    hwtIndex |= 0x00000001;
                    goto case HardwareInterface.HardwareInterfaceTypes.Halleffect;
                case HardwareInterface.HardwareInterfaceTypes.Halleffect:
                    break;

                default:
                    throw new System.NotSupportedException(hi.HardwareInterfaceType.ToString());
            }
            return hwtIndex;
        }

        /// <summary>
        /// The raw upper bound is fixed at 32767, the largest signed 16-bit value, whatever the
        /// interface type.
        /// </summary>
        public override double getRawMax()
        {
            return 32767;
        }

        public override string getUnit()
        {
            return RcSettings.Default.strDefUnitFrequency;
        }

        public override string getUnitGroup()
        {
            return RcSettings.Default.strDefUnitGroupFrequency;
        }

        public override void createTransformations(IDevice parent)
        {
            // Four elements are added, but only HardwareInterface is linked, straight to the
            // Concentrator. Threshold and MeasureWindow stay unlinked, and MeasureWindow is hidden
            // in the pin-to-channel view.
            BoxElement[] elements = new BoxElement[] {new HardwareInterface(new Rectangle(20, 27, 50, 30)),
                                                      new Threshold(new Rectangle(114, 48, 50, 50)),
                                                      new MeasureWindow(new Rectangle(114, 48, 50, 50)),
                                                      new Concentrator(new Rectangle(113, 50, 0, 0)) };
            ((MeasureWindow)elements[2]).VisibleInPinToChannel = false;

            AddBoxElement(elements, false);
            addLink(elements[0], elements[3]);
        }

        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            // The base commands are always collected first. The hardware-interface command is
            // added only when three things hold: the platform allows selecting the interface, the
            // pin has a HardwareInterface element, and the wizard's description string, mapped
            // back to the enum, names a different type.
            base.getCommands(wizardData, commandList);

            if (!supportsPinFreqHardwareSelection())
            {
                return;
            }
            var hi = getDirectBoxElement<HardwareInterface>();
            if (hi == null)
            {
                return;
            }
            HardwareInterface.HardwareInterfaceTypes hiType = EnumDesc.GetValue<HardwareInterface.HardwareInterfaceTypes>(wizardData.HardwareInterfaceTypeStr);
            if (hi.HardwareInterfaceType != hiType)
            {
                commandList.Add(new CmdValueChanged(hi, "HardwareInterfaceType", hi.HardwareInterfaceType, hiType));
            }
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Returns false when the pin's device is not a Platform, so pins on other devices never
        /// get the interface command.
        /// </summary>
        public bool supportsPinFreqHardwareSelection()
        {
            return (getDevice() as Platform)?.supportsPinFreqHardwareSelection() ?? false;
        }
    }

    /// <summary>
    /// Restricted frequency pin: only the Hall-effect and DF11 interfaces are offered and indexed,
    /// and Inductive is not among them.
    /// </summary>
    public sealed class PinFrequencyReduced : PinFrequency
    {
        public PinFrequencyReduced()
        {
        }

        public PinFrequencyReduced(int hardwarePin)
            : base(hardwarePin)
        {
        }

        /// <summary>
        /// Same mapping as the base without the Inductive branch: Halleffect gives 0 and DF11 gives
        /// 1. Any other type, Inductive included, throws NotSupportedException.
        /// </summary>
        public override ushort plGetHWTIndex()
        {
            ushort hwtIndex = 0;

            HardwareInterface hi = getDirectBoxElement<HardwareInterface>();
            switch (hi.HardwareInterfaceType)
            {
                case HardwareInterface.HardwareInterfaceTypes.Halleffect:
                    break;

                case HardwareInterface.HardwareInterfaceTypes.DF11:
                    hwtIndex |= 0x00000001;
                    break;

                default:
                    throw new System.NotSupportedException(hi.HardwareInterfaceType.ToString());
            }
            return hwtIndex;
        }

        public override string[] getPossibleHardwareInterfaceTypes()
        {
            // The list holds enum descriptions rather than names, in the form EnumDesc.GetValue
            // maps back to the enum.
            string[] enums = {EnumDesc.GetDescription(HardwareInterface.HardwareInterfaceTypes.Halleffect),
                              EnumDesc.GetDescription(HardwareInterface.HardwareInterfaceTypes.DF11)};
            return enums;
        }
    }
}
