/*
 * Base for transformation items that point at one channel through the link system. Setting Channel
 * removes the old link and adds the new one. It then raises the value change and the sensor
 * configuration change, and tells a parent that observes channel references. linkChanged keeps
 * MissingLinkString equal to the link target of the element just linked, and clears it when that
 * link is removed, broken or moved.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// An abstract implementation for a reference to any type of channel.
    /// </summary>
    public abstract class ChannelRef : TransformationItem, IMissingLinkString
    {
        /// <summary>
        /// The missing link string - for RecordFormatConfig2.3 and below imported projects only
        /// </summary>
        private string mMissingLinkString;

        /// <summary>
        /// Set from linkChanged, and kept when no link exists.
        /// </summary>
        public string MissingLinkString
        {
            get { return mMissingLinkString; }
            set { mMissingLinkString = value; }
        }

        /// <summary>
        /// True if channel reference is mandatory. Default is mandatory for compatibility reasons.
        /// </summary>
        private bool mIsMandatory = true;

        #region Constructors and Destructors
        public ChannelRef()
        {
        }

        /// <summary>
        /// With a null channel, the reference starts unlinked.
        /// </summary>
        public ChannelRef(Channel channel)
        {
            if (channel!=null)
            {
                addLink(this, channel);
            }
        }
        /// <summary>
        /// Same as the single-argument constructor, but also passes the bounds to the base class.
        /// </summary>
        public ChannelRef(Channel channel, System.Drawing.Rectangle bounds) :
            base(bounds)
        {
            if (channel != null)
            {
                addLink(this, channel);
            }
        }
        #endregion

        #region XML changed helper
        public override bool hasUsedInOpenHandler()
        {
            return false;
        }
        /// <summary>
        /// Helper, sets channelref_string element to the channel full name
        /// </summary>
        /// <param name="linkedElement">The channel which has the link to boxelement</param>
        /// <param name="linkAction">The link action to notify</param>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            // A null element returns at once, so MissingLinkString stays as it is and no change is
            // raised.
            BoxElement element = linkedElement;
            if (element == null)
                return;

            switch (linkAction)
            {
                case LinkAction.Add:
                    {
                        // Records the target string of the newly linked element.
                        MissingLinkString = LinkTargetGenerator.MakeLinkTarget(element);
                        break;
                    }
                case LinkAction.Remove:
                case LinkAction.Break:
                case LinkAction.Move:
                    {
                        // Any loss of the link clears the stored target string.
                        MissingLinkString = null;
                        break;
                    }
                default:
                    {
                        // An unknown action only asserts in debug builds, then still falls through
                        // to the change notification below.
                        Debug.Assert(false);
                        break;
                    }
            }

            // Runs for every non-null element, including unknown actions.
            changedBoxElementValue(this);
        }
        #endregion

        /// <summary>
        /// Gets the type of Link to another BoxElement
        /// </summary>
        /// <returns>Destination</returns>
        public sealed override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        [XmlAttribute]
        [Browsable(false)]
        public virtual bool IsMandatory
        {
            get { return mIsMandatory; }
            set
            {
                // Notifies only on an actual change.
                if (mIsMandatory != value)
                {
                    mIsMandatory = value;
                    changedBoxElementValue(this);
                }
            }
        }

        [XmlIgnore]
        public virtual Channel Channel
        {
            get
            {
                // Resolves the channel from the current link each time it is read; no channel is
                // cached.
                return getLinkedElement<Channel>();
            }
            set
            {
                Channel me = Channel;

                // Assigning the current channel, including null to an unlinked reference, does
                // nothing.
                if (value == me)
                    return;

                if (me != null)
                {
                    // The old link is removed before the new one is added, so at most one channel
                    // stays linked.
                    removeLink(this, me);
                }

                if (value != null)
                    addLink(this, value);

                changedBoxElementValue(this);

                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);

                // The observer is told last, after both change notifications have been raised.
                if (Parent is IChannelRefObserver observer)
                    observer.channelRefChannelChanged(this, true);
            }
        }

        public virtual String GetPinToChannelContent()
        {
            // Returns the channel name, or the "no linked channel" resource text when the
            // reference is unlinked.
            return Channel?.Name ?? App.Properties.Resources.strNoLinkedChannelTitle;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for this type is chosen at compile time.
            return visitor.Visit(this);
        }
    }
}
