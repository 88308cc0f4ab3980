using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Represents a reference to any BoxElement within the same subtree.
    /// This type does not appear in the GUI.
    /// </summary>
    public class BaseElementRef : SingleChannelReference
    {
        public BaseElementRef()
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "BaseElementRef";
            }
            set
            {
                // do nothing; value can not be set
            }
        }

        /// <summary>
        /// Gets the type of Document this BoxElement appears in.
        /// </summary>
        /// <returns>Always Unknown</returns>
        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }
        /// <summary>
        /// Gets the type of Link to another BoxElement
        /// </summary>
        /// <returns>Always Destination, RefChannel implies DestinationLink</returns>
        public sealed override LinkType getLinkType()
        {
            return LinkType.Destination;
        }
        /// <summary>
        /// Gets the VisibilityType of this BoxElement.
        /// </summary>
        /// <returns>Always None</returns>
        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }
        /// <summary>
        /// Gets if this BoxElement appears in the Import GUI (visible).
        /// </summary>
        /// <returns>False</returns>
        public sealed override bool showInImportGui()
        {
            return false;
        }

        public override bool hasUsedInOpenHandler()
        {
            return false;
        }
        /// <summary>
        /// Gets or sets the referenced BoxElement within the same document. This element
        /// must implement at least ILinkElement interface.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public BoxElement Element
        {
            get
            {
                // Returns the linked element, or null when none is linked.
                return getRefElement<BoxElement>();
            }
            set
            {
                BoxElement me = this.Element;
                // Setting the same element again is a no-op, with no notification.
                if (value == me)
                    return;

                if (me != null)
                {
                    removeLink(this, me);
                    // Recorded missing links are dropped together with the old link.
                    MissingLinks = null;
                }

                if (value != null)
                    addLink(this, value);

                changedBoxElementValue(this);
            }
        }
    }
}
