/*
 * Abstract base for a box element that refers to one channel. Each concrete subclass must override
 * getLinkType, because the base version throws. getRefElement caches the looked-up element, and
 * linkChanged, or ResetChannelCache, drops that cache. At project load, checkProjectLoadState
 * keeps only the first of several Channel links. A subclass skips that repair by overriding
 * HasCustomCallToCheckAndRepairMultipleLinks or IsReallyReallyUsedToReferenceOnlyASingleChannel.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    public abstract class SingleChannelReference : BoxElement, IMissingLinkString, IImportElement
    {
        /// <summary>
        /// CheckAndRepairMultipleLinks also clears this field directly, not through the property.
        /// </summary>
        protected string mMissingLinkString;

        #region [ CONSTRUCTORS ]

        /// <summary>
        /// The constructors are private protected, so only subclasses in this assembly can build
        /// one.
        /// </summary>
        private protected SingleChannelReference() { }

        private protected SingleChannelReference(bool doNotCreateId) : base(doNotCreateId) { }

        #endregion

        #region ILinkableBoxElement Members

        public string MissingLinkString
        {
            get
            {
                return mMissingLinkString;
            }
            set
            {
                mMissingLinkString = value;
            }
        }

        public override bool ProvidesDataInfos => true;

        /// <summary>
        /// When this is false, linkChanged keeps the existing missing links, and the load check
        /// skips the multiple-link repair.
        /// </summary>
        protected virtual bool IsReallyReallyUsedToReferenceOnlyASingleChannel => true;

        public override LinkType getLinkType()
        {
            // Every concrete subclass must override this; the base version always throws.
            throw new ApplicationException("getLinkType must be overwritten by a SingleChannelReference");
        }

        /// <summary>
        /// Null means not cached. The cache is set only by getRefElement after a successful lookup,
        /// and it is cleared by linkChanged and ResetChannelCache.
        /// </summary>
        private LinkCacheSingle<BoxElement> mLinkedElementCache = null;
        /// <summary>
        /// updates the cached linked element
        /// </summary>
        public override void linkChanged(
            BoxElement linkedElement,
            LinkAction linkAction)
        {
            var link = linkedElement;
            // A null notification returns before the cache is cleared and raises no change event.
            if (link == null) { return; }

            // The cache is dropped, so the next read looks the linked element up again (the
            // notification reaches both ends of the link, so linkedElement need not be the one
            // this reference points at).
            mLinkedElementCache = null;

            if (IsReallyReallyUsedToReferenceOnlyASingleChannel)
            {
                // Remove outdated MissingLinkString and MissingLink
                MissingLinks = null;
            }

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
                    // Only the label of the notified element is removed; the link itself is not
                    // touched here.
                    RemoveMissingLinkLabel(linkedElement);
                    break;
            }

            // A change event is raised for every non-null notification, whatever the action.
            changedBoxElementValue(new[] { this });
        }

        /// <summary>
        /// Overwriting this function should help to remove the one BoxElement-getDeviceConfigurationPart-hack
        /// </summary>
        public virtual DeviceConfigurationPart getDeviceConfigurationPart()
        {
            // The default is None; subclasses override this to say which part of the device
            // configuration they belong to.
            return DeviceConfigurationPart.None;
        }


        /// <summary>
        /// Holds one element together with an Unlinked flag, which update sets when it is given
        /// null.
        /// </summary>
        private protected sealed class LinkCacheSingle<T> where T : BoxElement
        {
            private T mLinkedElement = null;
            private bool mUnlinked = false;

            public LinkCacheSingle(T element)
            {
                update(element);
            }

            public T LinkedElement => mLinkedElement;

            public bool Unlinked => mUnlinked;

            public void update(T element)
            {
                mLinkedElement = element;

                mUnlinked = element == null;
            }
        }

        /// <summary>
        /// returns the linked element and caches it
        /// </summary>
        public T getRefElement<T>() where T : BoxElement
        {
            // While deserializing, each call looks the link up and stores nothing in the cache.
            if (IsDeserializing)
                return this.getLinkedElement<T>();

            if (mLinkedElementCache == null)
            {
                T element = this.getLinkedElement<T>();
                // A failed lookup is not cached, so the next call searches again.
                if (element != null)
                {
                    mLinkedElementCache = new LinkCacheSingle<BoxElement>(element);
                }
            }
            // The as T cast returns null when the cached element is not a T. A cache filled by one
            // type argument therefore gives null for a call with an unrelated type, until the
            // cache is cleared.
            return mLinkedElementCache?.LinkedElement as T;
        }

        public enum DeviceConfigurationPart
        {
            None,
            CalibrationData,
            Recording,
            Display,
        }
        #endregion


        /// <summary>
        /// returns true if multiple links were found and are now removed
        /// </summary>
        /// <typeparam name="T">
        /// </typeparam>
        /// <param name="linkName">
        /// the name of the first linked element
        /// </param>
        /// <returns>
        /// </returns>
        protected internal bool CheckAndRepairMultipleLinks<T>(out String linkName)
            where T : BoxElement
        {
            // With fewer than two links, linkName stays null and nothing changes. With links A, B
            // and C, A is kept, B and C are unlinked, linkName is "A", and the method returns
            // true.
            linkName = null;

            var linkedElements = this.getLinkedElements<T>();
            if (linkedElements.Count < 2) { return false; }

            var keep = linkedElements[0];
            linkName = keep.Name;

            linkedElements.RemoveAt(0);
            linkedElements.ForEach(x => removeLink(this, x));

            mMissingLinkString = null;
            // The kept element is recorded as the only missing link, and the missing-link string
            // is cleared beforehand.
            MissingLinks = new[] { keep.createMissingLink() };
            MessageModel.AddLogMessage(
                LogLevel.Warning,
                string.Format(Resources.strLCRemovedMultipleLinks), this);
            return true;
        }

        #region [ PROTECTED PROPERTIES ]

        /// <summary>
        /// If HasCustomCallToCheckAndRepairMultipleLinks returns true then the type drived from
        /// SingleChannelReference must call checkAndRepairMultipleLinks in some way itself
        /// </summary>
        protected virtual bool HasCustomCallToCheckAndRepairMultipleLinks => false;

        #endregion

        #region [ OVERRIDES ]

        protected override bool checkProjectLoadState(
            ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // The base result is returned unchanged, unless the Channel repair below removes
            // links; in that case the result becomes true.
            var toReturn = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (HasCustomCallToCheckAndRepairMultipleLinks)
            {
                return toReturn;
            }

            if (!IsReallyReallyUsedToReferenceOnlyASingleChannel)
            {
                return toReturn;
            }

            // Only links to Channel elements are checked at load; the discarded link name is not
            // used.
            if (CheckAndRepairMultipleLinks<Channel>(out _))
            {
                toReturn = true;
            }

            return toReturn;
        }

        #endregion [ OVERRIDES ]

        #region [ MISC ]
        
        public void ResetChannelCache()
        {
            // The next getRefElement call then looks the linked element up again.
            mLinkedElementCache = null;
        }

        #endregion // MISC

        public virtual T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
