/*
 * Models a digital input pin and two placeholder lap-trigger pins built on it. PinDigital gives
 * the pin a pull-up element and a digital input, both wired into one concentrator. It derives a
 * hardware index bit from the pull-up value and turns a changed pull-up setting from the wizard
 * into a value-change command. The two placeholder classes only supply a resource name and an
 * optional device, and they compare equal by type alone.
 */
namespace RaceCon.Model.Signals
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Serialization;
    using App.Properties;

    using Common;
    using Devices;

    using Model.Signals.Transformations;

    /// <summary>
    /// Any two instances of this type are equal. The hash comes from the shared resource name, so
    /// equal instances also hash alike.
    /// </summary>
    [CoverageExclude]
    public sealed class GpsLaptriggerPinDummy : PinDigital
    {
        private readonly Device mDevice;

        /// <summary>
        /// mDevice stays null here, so getDevice returns null for an instance built this way.
        /// </summary>
        public GpsLaptriggerPinDummy()
            : base()
        {
        }
        /// <summary>
        /// Passes true to the base constructor's doNotCreateId flag and keeps the given device for
        /// getDevice.
        /// </summary>
        public GpsLaptriggerPinDummy(Device device)
            : base(true)
        {
            mDevice = device;
        }

        public override string Name { get { return Resources.strGpsLaptriggerPin; } }

        public override Device getDevice()
        {
            return mDevice;
        }
        public override bool Equals(object obj)
        {
            return obj is GpsLaptriggerPinDummy;
        }
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }
    }

    /// <summary>
    /// Equality works as in GpsLaptriggerPinDummy. Because this class is not sealed, the `is` test
    /// also treats instances of derived types as equal.
    /// </summary>
    [CoverageExclude]
    public class LaptriggerPinDummy : PinDigital
    {
        private readonly Device mDevice;

        public LaptriggerPinDummy()
            : base()
        {
        }
        public LaptriggerPinDummy(Device device)
            : base(true)
        {
            mDevice = device;
        }

        public override string Name { get { return Resources.strLaptriggerPin; } }

        public override Device getDevice()
        {
            return mDevice;
        }

        public override bool Equals(object obj)
        {
            return obj is LaptriggerPinDummy;
        }
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }
    }

    [CoverageExclude]
    [XmlType("Digital")]
    public class PinDigital : Pin
    {
        public PinDigital(int hardwarePin)
            : base(hardwarePin)
        {
        }
        protected PinDigital()
            : base()
        {
        }
        protected PinDigital(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        /// <summary>
        /// The override is sealed, so every digital pin and every subclass reports the standard
        /// coefficient set.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public sealed override double[] Coeffs
        {
            get { return ECC.StandardCoeffs; }
        }

        /// <summary>
        /// Only bit 0 is used: a pull-up Value of 0 gives index 0, and any non-zero Value gives 1.
        /// A PinPullUp child must exist, which createTransformations ensures.
        /// </summary>
        public override ushort plGetHWTIndex()
        {
            ushort retIdx = 0;
            PinPullUp pinPullUp = getDirectBoxElement<PinPullUp>();
            retIdx |= (ushort)((pinPullUp.Value != 0) ? 1 : 0);
            return retIdx;
        }

        public override string getUnit()
        {
            return RcSettings.Default.strDefUnitDefault;
        }
        public override string getUnitGroup()
        {
            return RcSettings.Default.strDefUnitGroupDefault;
        }

        /// <summary>
        /// After the base add, each measurement source among the new elements is marked as a
        /// digital source. All other element types pass through unchanged.
        /// </summary>
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            base.AddBoxElement(elements, isFromImport, index);
            foreach (BoxElement be in elements)
            {
                MeasurementSourceBase msb = be as MeasurementSourceBase;
                if (msb != null)
                {
                    msb.TypeSet = PinType.Digital;
                }
            }
        }

        /// <summary>
        /// The rectangles are layout bounds on the editor canvas. The concentrator has zero size
        /// because it only acts as a join point.
        /// </summary>
        public override void createTransformations(IDevice parent)
        {
            PinPullUp pullup = new PinPullUp(new Rectangle(50, 27, 50, 150));
            InputDigital inputDigital = new InputDigital(new Rectangle(21, 199, 80, 30));
            Concentrator cFi = new Concentrator(new Rectangle(73, 222, 0, 0));

            this.AddBoxElement(new BoxElement[] { pullup, inputDigital, cFi });

            this.addLink(pullup, cFi);
            this.addLink(inputDigital, cFi);
        }

        /// <summary>
        /// A command is added only when the wizard data carries pull-up settings and the chosen
        /// value differs from the current one, so an unchanged dialog adds nothing.
        /// </summary>
        internal override void getCommands(WizardData wizardData, List<ICmd> commandList)
        {
            base.getCommands(wizardData, commandList);

            PinPullUp pullup = getDirectBoxElement<PinPullUp>();
            PullUpWizardData dialog = wizardData as PullUpWizardData;
            if (dialog != null && pullup.Value != dialog.PullUpValue)
            {
                commandList.Add(new CmdValueChanged(pullup, "Value", pullup.Value, dialog.PullUpValue, null));
            }
        }
    }
}
