/*
 * Refers to the input channel that feeds a transformation. Besides the shared layout shift for
 * projects older than mRCVersion2_5_0_1001, its load check removes extra channel links until at
 * most one linked channel remains. It logs a warning for each link it removes.
 */
using RaceCon.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class InputChannelRef : ChannelRef
    {
        public InputChannelRef()
        {
        }

        public InputChannelRef(Channel channel, Rectangle bounds)
            : base(channel, bounds)
        {
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Input channel";
            }
        }

        /// <summary>
        /// Overridden only to add Print, XmlIgnore and Browsable(false); reads and writes go
        /// straight to ChannelRef.
        /// </summary>
        [Print, XmlIgnore, Browsable(false)]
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
        /// This method makes elements loadable that have been saved with older Racecon-versions.
        /// </summary>
        /// <param name="versionLastWritten">Version of configuration that was loaded</param>
        /// <param name="parentElement">Element that called this method</param>
        /// <returns>True, if some changes have been made, false otherwise</returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool loadChanges = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                loadChanges = true;
            }

            IReadOnlyList<Link> links = GetLinks(this);
            // The check looks for surplus channels only when this element has more than two links.
            if (links.Count > 2)
            {
                List<Channel> linkedChannels = getLinkedElements<Channel>();

                // Links are removed from the end of the list, so the first linked channel is kept.
                // With channels A, B and C, C goes first, then B.
                while (linkedChannels.Count > 1)
                {
                    int lastIdx = linkedChannels.Count - 1;

                    MessageModel.AddLogMessage(LogLevel.Warning, String.Format(App.Properties.Resources.strRemovedAmbigousLinkMsg, linkedChannels[lastIdx].Name), this.Parent);

                    removeLink(this, linkedChannels[lastIdx]);
                    // Removing the entry from the local list as well shrinks Count, so the loop
                    // ends.
                    linkedChannels.RemoveAt(lastIdx);

                    loadChanges = true;
                }
            }

            return loadChanges;
        }
    }
}
