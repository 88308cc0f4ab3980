/*
 * Refers to the bool channel for outing increments and can report whether the device offers an
 * edge characteristic for it. RisingEdge stores the chosen edge and is true by default.
 * IsAvailable looks up the characteristic by a name built from the parent's name.
 */
using RaceCon.Model.Devices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class OutIncrSource : ChannelRef
    {
        internal const string OutincrEdge = "OUTINCR_EDGE";

        public OutIncrSource()
        {
        }

        public OutIncrSource(Channel boolChannel)
            : base(boolChannel)
        {
            // Only this constructor marks the source optional. The parameterless one, which
            // XmlSerializer uses, leaves IsMandatory as the base sets it.
            IsMandatory = false;
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Outing Increment source";
            }
        }

        [Print, XmlIgnore]
        public override Channel Channel
        {
            get
            {
                return base.Channel;
            }
            set
            {
                base.Channel = value;
            }
        }

        /// <summary>
        /// Omitted from XML when true, matching the field's starting value.
        /// </summary>
        [Print, Browsable(false), DefaultValue(true)]
        public bool RisingEdge
        {
            get
            {
                return mRisingEdge;
            }
            set
            {
                SetValue(ref mRisingEdge, value, DeviceConfigPart.SensorConfig);
            }
        }

        public bool IsAvailable()
        {
            if (getDevice() is Platform platform)
            {
                // For a parent named Sig1, the name looked up is Sig1_OUTINCR_EDGE. A device that
                // is not a Platform, or no match, gives false.
                string name = Parent.Name + "_" + OutincrEdge;

                var e = platform.ChildElements.find<CharacteristicDynamic>(name);
                if (e != null)
                    return true;
            }

            return false;
        }

        private bool mRisingEdge = true;
    }
}
