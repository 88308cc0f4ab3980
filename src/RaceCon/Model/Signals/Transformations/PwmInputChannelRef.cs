/*
 * Channel reference to a PWM input channel. It re-exposes Channel for printed exports and, when
 * loading projects saved before a set version, shifts its box down by 100.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class PwmInputChannelRef : ChannelRef
    {
        public PwmInputChannelRef() { }
        
        public PwmInputChannelRef(Channel inputChannel, Rectangle bounds) : base(inputChannel, bounds) { }

        // show property in db export
        [Print]
        [XmlIgnore]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }

        /// <summary>
        /// For projects last written before mRCVersion2_5_0_1001, Y grows by 100 (60 becomes 160)
        /// and the method returns true. Otherwise the base result stands.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }
    }
}
