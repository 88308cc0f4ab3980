namespace RaceCon.Model
{
    /// <summary>
    /// Encapsulates access to a link and caches the access for better performance.
    /// </summary>
    public sealed class LinkCacheSingle<T> where T : BoxElement
    {
        /// <summary>
        /// A reference to the links box element.
        /// </summary>
        private T mLinkedElement;
        /// <summary>
        /// A flag that indicates no element was referenced by the link when the cache was performed.
        /// </summary>
        private bool mUnlinked;

        /// <summary>
        /// Creates a new instance of <see cref="LinkCacheSingle{T}"/>.
        /// </summary>
        /// <param name="element">The elements references by the link.</param>
        public LinkCacheSingle(T element) => update(element);

        /// <summary>
        /// A reference to the links box element.
        /// </summary>
        public T LinkedElement => mLinkedElement;

        /// <summary>
        /// A flag that indicates no element was referenced by the link when the cache was performed.
        /// </summary>
        public bool Unlinked => mUnlinked;

        /// <summary>
        /// Updates the cache with the given element so that <see cref="LinkedElement"/> and <see cref="Unlinked"/> are consistent.
        /// </summary>
        /// <param name="element">Either <c>null</c> or a new linked 
        /// element that should be cached for faster access (element == null) => Unlinked).</param>
        public void update(T element)
        {
            // Both fields are set together so Unlinked is always the same as LinkedElement being
            // null.
            this.mLinkedElement = element;
            this.mUnlinked = element == null;
        }
    }
}
