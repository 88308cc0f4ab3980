using System.Collections.Generic;


#pragma warning disable S2365 // Properties should not make collection or array copies
namespace RaceCon.Common
{
    /// <summary>
    /// Read-only view over constant items that can be looked up by name.
    /// </summary>
    public interface IReadOnlyConstantItemCollection : IEnumerable<ConstantItem>
    {
        /// <summary>
        /// Clone constants from this collection.
        /// </summary>
        /// <returns>Clone of constants.</returns>
        ConstantItemCollection CloneConstants();

        /// <summary>
        /// Try get constant with given name.
        /// </summary>
        /// <param name="name">Name of constant.</param>
        /// <returns>Constant or null if collection does not contain specific constant.</returns>
        ConstantItem TryGet(string name);

        /// <summary>
        /// Check if containst contant item with given name.
        /// </summary>
        /// <param name="name">Name of constant</param>
        /// <returns>True if contains; Otherwise false.</returns>
        bool Contains(string name);
    }

    /// <summary>
    /// Adds persistence to the read-only collection. The description is only used in logging.
    /// </summary>
    public interface IConstantsStorage : IReadOnlyConstantItemCollection
    {
        /// <summary>
        /// Save constants to file.
        /// </summary>
        /// <param name="constants">Constants to save.</param>
        /// <param name="description">Description used in logging.</param>
        void SaveConstants(ConstantItemCollection constants, string description);
    }
}
#pragma warning restore S2365 // Properties should not make collection or array copies
