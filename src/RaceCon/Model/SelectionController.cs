using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace RaceCon.Model
{
    /// <summary>
    /// Manages the selected elements for the selected level and those from surrounding levels in a global set.
    /// When an element is deselected, checks if there are still links from an element in the selection pointing to it.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentlySynchronizedField", Justification = "doppeltes lock führt zu Performanceproblemen")]
    public static class SelectionController
    {
        #region [ CONSTRUCTOR ]

        private static BoxElementSet mInactiveClones = null;
        public static BoxElementSet SelectedElements
        {
            get
            {
                return mSelectedElements;
            }
            set
            {
                // The lock is taken on the old set, so a thread that already holds that set's lock
                // does not block this swap.
                lock (mSelectedElements)
                {
                    mSelectedElements = value;
                }
            }
        }
        private static BoxElementSet mSelectedElements = new BoxElementSet();

        #endregion [ CONSTRUCTOR ]

        #region [ PROPERTIES ]

        /// <summary>
        /// Returns true, if the given element is in the global selection list.
        /// </summary>
        /// <param name="element">isSelected for this element is asked</param>
        /// <returns></returns>
        public static bool IsInCurrentSelection(BoxElement element)
        {
            if (element == null)
                return false;

            bool result;
            lock (mSelectedElements)
            {
                result = mSelectedElements.ContainsKey(element);
            }
            return result;
        }

        #endregion [ PROPERTIES ]

        #region [ PUBLIC METHODS ]

        public static void setTempSelection(BoxElementSet newSet)
        {
            lock (mSelectedElements)
            {
                // Only one level of temporary selection is kept. Calling this again before a reset
                // overwrites the saved copy.
                mInactiveClones = mSelectedElements.Clone() as BoxElementSet;
                mSelectedElements = newSet;
            }
        }

        public static void resetTempSelection()
        {
            // Without a saved copy this does nothing, so the current selection stays as it is.
            if (mInactiveClones == null)
                return;

            lock (mSelectedElements)
            {
                // Restores a clone, so later changes to the live set do not change the saved copy.
                mSelectedElements = mInactiveClones.Clone() as BoxElementSet;
                mInactiveClones = null;
            }
        }

        /// <summary>
        /// Updates selection after BoxElements are removed.
        /// Depending on the containing collection all (non)learned alias / message / constant references of an parameter
        /// are removed from the selection collection.
        /// </summary>
        /// <param name="boxElements">Collection of removed BoxElements</param>
        /// <param name="action">BeAction action, only removed BoxElements are processed</param>
        public static void update(BoxElement[] boxElements, BoxElementAction action)
        {
            // in case of these BoxElements are removed retrieve a list of all elements containing and containing containing
            // these elements and remove all from current selection and the temp selection.
            if (action == BoxElementAction.Removed)
            {
                // The selected descendants of each removed element are dropped as well, so no selected
                // element is left pointing into a removed subtree.
                HashSet<BoxElement> removedRoots = new HashSet<BoxElement>(boxElements);
                List<BoxElement> removedElements = SelectedElements.Keys
                    .Concat(mInactiveClones?.Keys ?? Enumerable.Empty<BoxElement>())
                    .Where(be => removedRoots.Contains(be) || be.GetAncestors().Any(removedRoots.Contains))
                    .Distinct()
                    .ToList();
                foreach (BoxElement boxElement in removedElements)
                {
                    // This runs without the lock and goes through the property, unlike the other
                    // members.
                    SelectedElements.Remove(boxElement);
                }
                if (mInactiveClones != null)
                {
                    foreach (BoxElement boxElement in removedElements)
                    {
                        mInactiveClones.Remove(boxElement);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all elements.
        /// </summary>
        public static void clear()
        {
            lock (mSelectedElements)
            {
                mSelectedElements.Clear();
                // A cleared selection also drops the saved temporary copy, so a later reset does
                // nothing.
                mInactiveClones = null;
            }
        }

        #endregion [ PUBLIC METHODS ]
    }
}
