/*
 * Refers to the channel that supplies GPS latitude; ChannelRef does the channel work, and this
 * class adds a fixed name and attributes on Channel.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GpsLatitudeSource : ChannelRef
    {
        public GpsLatitudeSource()
        {
        }

        public GpsLatitudeSource(Channel inputChannel)
            : base(inputChannel)
        {
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "GPS latiuide source";
            }
        }

        /// <summary>
        /// Overridden only to add Print and XmlIgnore; both accessors pass straight to the base,
        /// and XmlIgnore keeps the channel out of this property's XML.
        /// </summary>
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
    }
}
