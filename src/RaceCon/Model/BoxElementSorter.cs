/*
 * Orders box elements, and tree nodes whose Tag holds one, by sort level and then by each
 * element's own SortByElement comparison. Null items sort before non-null ones. Unless parents are
 * ignored, elements with different parents or with no parent compare as equal.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class BoxElementSorter : System.Collections.IComparer
    {
        public static int Compare(BoxElement bx, BoxElement by, bool ignoreParents = false)
        {
            if (by == null)
            {
                return 1;
            }

            if (bx == null)
            {
                return -1;
            }
            
            if (!ignoreParents)
            { 
                // Returning 0 treats elements from different parents as equal; set IgnoreParents
                // to compare them by level anyway.
                if (!ReferenceEquals(bx.Parent, by.Parent) || bx.Parent == null)
                {
                    // can not clompare: they are not owe by the same parent
                    // ignore comparison (for macros? -> direct children of the macro config)
                    return 0;
                }
            }

            // Example: levels 2 and 5 give -1, so the level-2 element comes first; equal levels
            // defer to SortByElement.
            return bx.SortLevel == by.SortLevel ? bx.SortByElement(by) : bx.SortLevel <= by.SortLevel ? -1 : 1;
        }

        /// <summary>
        /// Sort with possible parent ignore flag out of order!
        /// </summary>
        public int Compare(object x, object y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            var a = (x as TreeNode)?.Tag;
            var b = (y as TreeNode)?.Tag;

            if (b == null)
            {
                return 1;
            }

            if (a == null)
            {
                return -1;
            }

            // When the tags are not both box elements, only SortLevel is compared, and such a tag
            // must implement IProjectTreeNode or the cast throws.
            if (!(a is BoxElement xa) || !(b is BoxElement xb))
            {
                var ta = (IProjectTreeNode)a;
                var tb = (IProjectTreeNode)b;
                return ta.SortLevel.CompareTo(tb.SortLevel);
            }

            return Compare(xa, xb, IgnoreParents);
        }

        public bool IgnoreParents { get; set; }
    }
}
