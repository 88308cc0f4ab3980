/*
 * Abstract base for an element that references one channel as a link destination, with its
 * read-only name following that channel. The LinkedChannel setter picks add, replace or remove
 * depending on the old and new channel, then reports the change. linkChanged renames the element
 * whenever a Channel link is added, removed or replaced. Visibility other than None is mapped to
 * DataView, and DeviceName shows the linked channel's device.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using RaceCon.Common;
using static RaceCon.Common.Extensions;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model {

    /// <summary>
    /// A class to handle a single channel reference.
    /// </summary>
    public abstract class SingleRefChannel : SingleChannelReference {

        #region Get Methods

        #region Get Methods (Tests)
        #endregion

        #region Get Methods (Functions)

        #region Get Methods (General)

        /// <summary>
        /// Sealed, so every subclass acts as the destination side of its link.
        /// </summary>
        public sealed override LinkType getLinkType() {
            return LinkType.Destination;
        }
        #endregion

        #region Get Methods (For View)
        #endregion

        #region Get Methods (Check Functions)

        public override bool canDelete() {
            return !IsProtected(false);
        }

        public override VisibilityType getVisibilityType(bool testHidden = true) {
            VisibilityType visibilityType = base.getVisibilityType(testHidden);
            return visibilityType == VisibilityType.None ? VisibilityType.None : VisibilityType.DataView;
        }
        #endregion

        #region Get Methods (Display)
        #endregion
        #endregion
        #endregion
        #region Set Methods (Data)
        #endregion

        #region Construction/Destruction

        protected SingleRefChannel() {
        }

        /// <summary>
        /// Copies only the channel's name; no link is created here.
        /// </summary>
        private protected SingleRefChannel(Channel channel) {
            mName = channel.Name;
        }

        private protected SingleRefChannel(bool doNotCreateId)
            : base(doNotCreateId) {
        }
        #endregion

        #region Get Methods (Analyze)
        #endregion

        #region Event Handling

        #region Overriden

        #region GUILayer

        public sealed override DocumentType getDocumentType() {
            return DocumentType.Unknown;
        }

        /// <summary>
        /// The name is not user-editable because linkChanged derives it from the linked channel.
        /// </summary>
        public sealed override bool isNameEditable() {
            return false;
        }
        #endregion

        #region FunctionLayer.BoxModel

        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction) {
            // Link events from anything other than a Channel are ignored entirely, including the
            // base handling.
            if (!(linkedElement is Channel)) {
                return;
            }
            switch (linkAction) {
                case LinkAction.Add:
                case LinkAction.Remove:
                case LinkAction.Replace:
                    // GetValidName makes the channel name valid among the Parent's children; it is
                    // written straight to the field, bypassing SetValue.
                    mName = GetValidName(linkedElement.Name, Parent);
                    break;
            }
            base.linkChanged(linkedElement, linkAction);
        }
        #endregion
        #endregion

        #endregion

        #region Properties

        #region Properties (Data)

        /// <summary>
        /// The name of the variable.
        /// </summary>
        protected string mName = string.Empty;
        #endregion

        #region Properties (Display)
        #endregion

        #region Properties (Logic)
        #endregion

        #region Properties (Override)

        [Filter]
        [ReadOnly(true)]
        [Category("Channel properties")]
        [Description("The name of the channel")]
        public override string Name {
            get {
                return mName;
            }
            set {
                SetValue(ref mName, value, true/*=> update OrderIndex*/);
            }
        }

        protected override NameUniqueType NameUniqueType {
            get {
                return NameUniqueType.OwnChildLevelThisType;
            }
        }
        #endregion

        #region Properties (Display)

        [PrintAttribute]
        [XmlIgnore]
        [Filter]
        [ReadOnly(true)]
        [Category("Channel properties")]
        [DisplayName("Source")]
        [Description("The source of the channel")]
        public virtual string DeviceName {
            // Empty when no channel is linked or the channel has no device.
            get {
                Channel channel = getLinkedChannel();
                if (channel == null) {
                    return string.Empty;
                }

                BoxElement boxElement = channel.getDevice();
                return boxElement != null ? boxElement.Name : string.Empty;
            }
        }

        [XmlIgnore]
        [Filter]
        [Category("Channel properties")]
        [DisplayName("Linked to channel")]
        public virtual Channel LinkedChannel {
            get {
                return getLinkedChannel();
            }
            set {
                Channel curlinkedChannel = LinkedChannel;
                // Assigning the current channel again does nothing; e.g. changing from channel A
                // to B replaces the link, from null to B adds one, and from A to null removes it.
                if (value == curlinkedChannel) {
                    return;
                }

                if (value != null) {
                    if (curlinkedChannel != null) {
                        replaceLink(Id, curlinkedChannel.Id, value.Id);
                    } else {
                        addLink(this, value);
                    }
                } else {
                    removeLink(this, curlinkedChannel);
                }
                // Runs after any add, replace or remove so that the change is reported for this
                // element.
                changedBoxElementValue(new BoxElement[] { this });
            }
        }

        public Channel getLinkedChannel() {
            return getRefElement<Channel>();
        }
        #endregion
        #endregion
    }
}
