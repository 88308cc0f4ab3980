/*
 * Defines a channel type that keeps its base class's rate and timeout values but changes how they
 * are serialized and grouped in the property display, and reports a fixed master type of 112.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public sealed class ChannelXCP : ChannelMasterDevice
    {
        private const string CATEGORY = "XCP Channel properties";
        public ChannelXCP()
        {
        }

        public ChannelXCP(string a2LName, int a2LIndex) : base(a2LName, a2LIndex)
        {
        }


        /// <summary>
        /// The override only renames the serialized element to XCPRate, so saved XML for this
        /// channel uses that name, while the value stays in the base class.
        /// </summary>
        [XmlElement("XCPRate")]
        public override Int32 Rate
        {
            get
            {
                return base.Rate;
            }

            set
            {
                base.Rate = value;
            }
        }

        /// <summary>
        /// Left out of XML serialization and shown under the XCP category.
        /// </summary>
        [XmlIgnore]
        [Category(CATEGORY)]
        public override string RateStr
        {
            get
            {
                return base.RateStr;
            }

            set
            {
                base.RateStr = value;
            }
        }

        protected internal override uint MasterType
        {
            get
            {
                return 112u;
            }
        }

        /// <summary>
        /// Getter-only override that adds the category and reads the base value unchanged.
        /// </summary>
        [Category(CATEGORY)]
        public override string TimeoutStr
        {
            get { return base.TimeoutStr; }
        }
    }
}
