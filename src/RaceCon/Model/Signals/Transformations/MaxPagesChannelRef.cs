/*
 * Channel reference for the channel that supplies the maximum page count. It fixes the display
 * name and re-exposes the base Channel so that it is printed in exports but not serialized through
 * this property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class MaxPagesChannelRef : ChannelRef
    {
        public MaxPagesChannelRef()
        {
        }
        
        /// <summary>
        /// Passes the channel and box bounds straight to ChannelRef. XmlSerializer needs the
        /// parameterless constructor above.
        /// </summary>
        public MaxPagesChannelRef(Channel channel, Rectangle bounds) : base(channel, bounds)
        {
        }
        
        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Max Page Count Channel"; }
        }

        // show property in db export
        [Print]
        [XmlIgnore]
        [Browsable(false)]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }

        #endregion Properties
    }
}
