using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// A2L CompuVTab element.
    /// Use objects of this class to construct a conversion table 
    /// with string data.
    /// </summary>
    [Serializable]
    public partial class CompuVTab : CompuTabBase, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The conversion type.
        /// The Valid value is only <see cref="F:NORREFEN.A2L.ConversionTypes.TableVerbal"/>.
        /// </summary>
        public ConversionTypes ConversionType
        {
            get { return mConversionType; }
            // The setter only validates and assigns. Any value other than TableVerbal throws and
            // leaves the previous value in place.
            set { CheckConversionType(value); }
        }
        /// <summary>
        /// Constructors without a conversion type leave the enum's default here. That value is
        /// never passed through the check.
        /// </summary>
        private ConversionTypes mConversionType;

        /// <summary>
        /// Gets the collection holding the 
        /// <see cref="ValuePairs"/>.
        /// </summary>
        public Collection<ValuePair> ValuePairs
        {
            get { return mValuePairs; }
        }
        /// <summary>
        /// Created with the table and never replaced, so ValuePairs is never null.
        /// </summary>
        private Collection<ValuePair> mValuePairs = new Collection<ValuePair>();

        #region Contructors

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTab"/> class.
        /// </summary>
        public CompuVTab()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTab"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        public CompuVTab(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTab"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        public CompuVTab(string name, string description)
            : base(name, description)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTab"/>. 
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
        public CompuVTab(string name, string description, short count)
            : base(name, description, count)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuVTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuVTab"/>. 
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
        /// <param name="conversionType">
        /// The conversion type.
        /// The Valid value is only <see cref="F:NORREFEN.A2L.ConversionTypes.TableVerbal"/>.
        /// </param>
        public CompuVTab(string name, string description, short count , ConversionTypes conversionType)
            : base(name, description, count)
        {
            // Validated rather than assigned directly, so construction fails with
            // ArgumentOutOfRangeException unless the type is TableVerbal.
            CheckConversionType(conversionType);
        }

        #endregion  

        private void CheckConversionType(ConversionTypes conversionType)
        {
            // Only the single member TableVerbal passes. Numeric casts that match no named member
            // are rejected as well.
            if (conversionType != ConversionTypes.TableVerbal)
            {
                throw new ArgumentOutOfRangeException("conversionType", 
                    "Only enum value TableVerbal is allowed.");
            }
            // Reached only after the check, so a rejected value never reaches the field.
            mConversionType = conversionType;
        }

        #region Methods

        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="CompuVTab"/>
        /// class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="CompuVTab"/> class.
        /// </returns>
        public CompuVTab Clone(Module module)
        {
            CompuVTab clone;
            // Verbal tables are shared by name in VerbalConversionTables. An existing entry is
            // returned as is and nothing from this table is copied into it.
            if (module != null && module.VerbalConversionTables.TryGetValue(
                Name, out clone))
            {
                return clone;
            }
            clone = new CompuVTab();
            if (module != null)
            {
                // Registered before filling, so a lookup by this name during the copy finds this
                // same instance.
                module.VerbalConversionTables.Add(Name, clone);
            }
            FillClone(clone, module);
            // Copied into the field directly, bypassing the setter's check.
            clone.mConversionType = mConversionType;
            foreach (ValuePair pair in mValuePairs)
            {
                // Each pair is a struct holding a long and a string reference. The clone gets its
                // own list, and the shared strings are immutable.
                clone.mValuePairs.Add(pair);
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
            // A null module means no lookup and no registration, so each call produces a new
            // table.
            return Clone(null);
        }

        #endregion
    }
}
