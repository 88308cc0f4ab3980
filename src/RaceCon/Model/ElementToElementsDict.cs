/*
 * Named dictionary type mapping each BoxElement to a list of BoxElements, buildable from mutable
 * or read-only sources.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model
{
    public sealed class ElementToElementsDict : Dictionary<BoxElement, List<BoxElement>>
    {
        public ElementToElementsDict()
        {
        }

        public ElementToElementsDict(IDictionary<BoxElement, List<BoxElement>> x)
            : base(x)
        {
        }

        /// <summary>
        /// Copies each read-only list into a new List, so later edits to this dictionary's lists
        /// leave the source lists unchanged.
        /// </summary>
        public ElementToElementsDict(IReadOnlyDictionary<BoxElement, IReadOnlyList<BoxElement>> x) : base()
        {
            foreach (KeyValuePair<BoxElement, IReadOnlyList<BoxElement>> keyValuePair in x)
            {
                base.Add(keyValuePair.Key, keyValuePair.Value.ToList<BoxElement>());
            }
        }
    }
}
