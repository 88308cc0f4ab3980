using System;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Flags for a characteristic in compare view
    /// </summary>
    public enum Compare
    {
        /// <summary>
        /// Undefined default value
        /// </summary>
        Undefined,
        /// <summary>
        /// Both datasets are equal
        /// </summary>
        Equal = 1,
        /// <summary>
        /// Same but different
        /// </summary>
        RelevantDifferent,
        /// <summary>
        /// Only different because of meta data
        /// </summary>
        IrrelevantDifferent,
        /// <summary>
        /// Only in master set
        /// </summary>
        Added,
        /// <summary>
        /// Not existing in master set
        /// </summary>
        Missing,
    }
}
