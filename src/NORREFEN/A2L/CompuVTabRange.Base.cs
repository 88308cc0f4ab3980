using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// A2L CompuVTabRange element.
    /// Use objects of this class to construct a conversion table 
    /// with string data.
    /// </summary>
    [Serializable]
    public partial class CompuVTabRange : CompuTabBase, ICloneableA2LObject, ICloneable
    {      
        /// <summary>
        /// Gets the collection holding the 
        /// <see cref="ValueTriples"/>.
        /// </summary>
        public Collection<ValueTriple> ValueTriples
        {
            get { return mValueTriples; }
        }

        /// <summary>
        /// Created with the table and never replaced, so ValueTriples is never null.
        /// </summary>
        private Collection<ValueTriple> mValueTriples = new Collection<ValueTriple>();

        #region Contructors

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTabRange"/> class.
        /// </summary>
        public CompuVTabRange()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTabRange"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTabRange"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        public CompuVTabRange(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTabRange"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTabRange"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        public CompuVTabRange(string name, string description)
            : base(name, description)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTabRange"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTabRange"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        /// <param name="count">
        /// The number of value pairs.
        /// </param>
        public CompuVTabRange(string name, string description, short count)
            : base(name, description, count)
        {
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="CompuVTabRange"/>
        /// class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="CompuVTabRange"/> class.
        /// </returns>
        public CompuVTabRange Clone(Module module)
        {
            CompuVTabRange clone;
            // Range tables are shared by name through VerbalRangeConversionTables, not through the
            // dictionaries the other table types use. An existing entry is returned without
            // copying anything into it.
            if (module != null && module.VerbalRangeConversionTables.TryGetValue(
                Name, out clone))
            {
                return clone;
            }
            clone = new CompuVTabRange();
            if (module != null)
            {
                // Registered before filling, so a lookup by this name during the copy resolves to
                // this instance.
                module.VerbalRangeConversionTables.Add(Name, clone);
            }
            // This table type has no conversion type field. Only the inherited fields and the
            // triples are copied.
            FillClone(clone, module);
            foreach (ValueTriple triple in mValueTriples)
            {
                // ValueTriple is a struct, so each Add stores a copy. The clone's list is
                // independent, and the shared output strings are immutable.
                clone.mValueTriples.Add(triple);
            }
            return clone;
        }
        #endregion

        #region ICloneableA2LObject Members

        object ICloneableA2LObject.Clone(Module module)
        {
            return Clone(module);
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // A null module skips the shared-table lookup, so each call creates a new range table.
            return Clone(null);
        }

        #endregion
    }
}
