/*
 * Channel reference for the page-down channel. It fixes the display name and re-exposes Channel
 * for printed exports while keeping it out of XML through this property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class PageDownChannelRef : ChannelRef
    {
        public PageDownChannelRef() { }
        
        /// <summary>
        /// Besides the channel and bounds, it takes whether the reference is mandatory and stores
        /// that in the inherited IsMandatory.
        /// </summary>
        public PageDownChannelRef(Channel channel, Rectangle bounds, bool isMandatory) : base(channel, bounds)
        {
            IsMandatory = isMandatory;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Page Down Channel"; }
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
