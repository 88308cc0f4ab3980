using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Kinds of documents.
    /// </summary>
    [Flags]
    public enum DocumentType
    {
        /// <summary>
        /// Flags with 0 meaning none, so a document may be both kinds.
        /// </summary>
        Unknown = 0,
        TabbedDocument = 1,
        Sheet = 2,
    }
}
