using System.Collections.Generic;

namespace RaceCon.Model
{
    /// <summary>
    /// Provides a set of elements of type <see cref="MissingLink"/>.
    /// </summary>
    internal sealed class MissingLinkDict : HashSet<MissingLink>
    {
        /// <summary>
        /// Creates a new instance of <see cref="MissingLinkDict"/>.
        /// </summary>
		public MissingLinkDict()
        {
        }
    }
}
