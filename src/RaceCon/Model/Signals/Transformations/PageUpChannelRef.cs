/*
 * Channel reference for the page-up channel with a fixed display name. Channel is re-exposed for
 * printed exports and kept out of XML through this property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class PageUpChannelRef : ChannelRef
    {
        public PageUpChannelRef() { }
        
        /// <summary>
        /// Unlike the page-down reference, it takes no mandatory flag, so IsMandatory keeps
        /// whatever value the base sets.
        /// </summary>
        public PageUpChannelRef(Channel channel, Rectangle bounds) : base(channel, bounds)
        {
        }
        
        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Page Up Channel"; }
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
