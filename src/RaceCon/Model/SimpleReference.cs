/*
 * A box element that keeps one link to a target. SetLink drops every direct link except the new
 * target and then adds the target. When a linked element is renamed or removed, linkChanged clears
 * the missing-link data and drops the other links. The RemovingOldLinks flag makes linkChanged
 * skip its own handling while this class is removing links itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model
{
    /// <summary>
    /// Single link to element with id or name,
    /// </summary>
    public class SimpleReference : BoxElement, IMissingLinkString, IImportElement
    {
        #region [ PROPERTIES ]

        public override string Name { get; set; }
        #endregion [ PROPERTIES ]

        public string MissingLinkString { get; set; }

        /// <summary>
        /// This is true only while RemoveOldLinks runs. Link notifications caused by those removals
        /// then stop in linkChanged after the base call.
        /// </summary>
        [XmlIgnore]
        private bool RemovingOldLinks { get; set; }

        private void RemoveOldLinks(BoxElement linkToKeep)
        {
            RemovingOldLinks = true;
            try
            {
                IEnumerable<BoxElement> oldLinks = ((Box)mBox).getDirectLinkedElements(this).Where(l => l != linkToKeep);
                foreach (BoxElement oldLink in oldLinks)
                {
                    mBox.removeLink(this, oldLink);
                }
            }
            finally
            {
                // The reset sits in a finally block, so a throwing removal does not leave later
                // notifications ignored.
                RemovingOldLinks = false;
            }
        }

        /// <summary>
        /// With a null target, every link is removed and none is added. If the target is already
        /// linked, that link survives the removal step.
        /// </summary>
        public void SetLink(BoxElement target)
        {
            RemoveOldLinks(target);

            if (target != null)
            {
                addLink(this, target);
            }
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        public override bool showInImportGui()
        {
            return false;
        }

        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);

            // While the flag is set, no missing-link update and no change event are raised.
            if (RemovingOldLinks) { return; }
            
            switch (linkAction)
            {
                case LinkAction.Add:
                    if (linkedElement != null)
                    {
                        add2MissingLinkLabels(linkedElement);
                    }
                    break;
                case LinkAction.Rename:
                case LinkAction.Remove:
                case LinkAction.NameChanging:
                    //Remove outdated MissingLinkString and MissingLink
                    MissingLinks = null;
                    // The element named in the notification is kept, and all other direct links
                    // are removed.
                    RemoveOldLinks(linkedElement);
                    break;
            }

            changedBoxElementValue(new[] { this });
        }

        public virtual T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
