using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// class to manage a set of box elements (as keys in the dictionary container)
    /// </summary>
    public sealed class BoxElementSet : Dictionary<BoxElement, object>, ICloneable
    {
        /// <summary>
        /// creates a box element set
        /// </summary>
        public BoxElementSet()
        {
        }

        /// <summary>
        /// creates a box element set from a single one
        /// </summary>
        /// <param name="boxElement">a box element</param>
        public BoxElementSet(BoxElement boxElement)
        {
            // Dictionary.Add throws on a duplicate key, so the same element cannot appear twice;
            // the null value only marks membership.
            Add(boxElement, null);
        }

        /// <summary>
        /// creates a box elementset form a list of box element
        /// </summary>
        /// <param name="boxElementList">list of box elements</param>
        public BoxElementSet(List<BoxElement> boxElementList) : this(boxElementList.ToArray())
        {
        }

        /// <summary>
        /// creates a box element set from an array of box elements
        /// </summary>
        /// <param name="boxElementList">array of box elements</param>
        public BoxElementSet(BoxElement[] boxElementList)
        {
            // A duplicate element in the array makes Add throw an ArgumentException, leaving the
            // set partly filled.
            foreach (BoxElement boxElement in boxElementList)
            {
                Add(boxElement, null);
            }
        }

        /// <summary>
        /// creates a copy of 'this'
        /// </summary>
        /// <returns>new box element set containing the same elements as 'this'</returns>
        public object Clone()
        {
            // Shallow copy: the new set shares the same element instances and values, only the key
            // table is new.
            BoxElementSet set = new BoxElementSet();

            Enumerator it = GetEnumerator();
            while (it.MoveNext())
            {
                set[it.Current.Key] = it.Current.Value;
            }

            return set;
        }

        /// <summary>
        /// Returns null on an empty set; which key counts as "first" follows dictionary enumeration
        /// order, not insertion guarantees.
        /// </summary>
        public BoxElement getFirstKey()
        {
            return Keys.FirstOrDefault();
        }

        public List<BoxElement> keysToList()
        {
            return Keys.ToList();
        }

        public bool contains<T>() where T : BoxElement
        {
            return Keys.OfType<T>().Any();
        }

        public List<T> getElements<T>() where T : BoxElement
        {
            return Keys.OfType<T>().ToList();
        }

        /// <summary>
        /// Uses the indexer rather than Add, so elements already present are overwritten instead of
        /// throwing.
        /// </summary>
        public void add(BoxElementSet set)
        {
            foreach (KeyValuePair<BoxElement, object> elm in set)
            {
                this[elm.Key] = elm.Value;
            }
        }
    }
}
