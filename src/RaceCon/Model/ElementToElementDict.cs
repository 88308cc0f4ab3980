/*
 * Named dictionary type mapping one BoxElement to another, with an optional copying constructor.
 */
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class ElementToElementDict : Dictionary<BoxElement, BoxElement>
    {
        public ElementToElementDict()
        {
        }

        public ElementToElementDict(IDictionary<BoxElement, BoxElement> x)
            : base(x)
        {
        }
    }
}
