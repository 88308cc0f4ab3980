using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// A2L CompuTab element.
    /// Use objects of this class to construct a conversion table.
    /// </summary>
    [Serializable]
    public partial class CompuTab : CompuTabBase, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The conversion type.
        /// Valid values are only <see cref="F:NORREFEN.A2L.ConversionTypes.TableInterpolation"/> 
        /// and <see cref="F:NORREFEN.A2L.ConversionTypes.TableNoInterpolation"/>.
        /// </summary>
        public ConversionTypes ConversionType
        {
            get { return mConversionType; }
            // The setter only validates and assigns through CheckConversionType. An invalid value
            // throws and leaves the previous conversion type in place.
            set { CheckConversionType(value); }
        }
        /// <summary>
        /// Constructors that take no conversion type leave this at the enum's default value.
        /// CheckConversionType never sees that value.
        /// </summary>
        private ConversionTypes mConversionType;

        /// <summary>
        /// Gets the collection holding the 
        /// <see cref="ValuePair"/>.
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
        /// Creates a new instance of the <see cref="CompuTab"/> class.
        /// </summary>
        public CompuTab()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTab"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        public CompuTab(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTab"/>. 
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'. The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        public CompuTab(string name, string description)
            : base(name, description)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTab"/>. 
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
        public CompuTab(string name, string description, short count)
            : base(name, description, count)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CompuTab"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTab"/>. 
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
        /// Valid values are only <see cref="F:NORREFEN.A2L.ConversionTypes.TableInterpolation"/> 
        /// and <see cref="F:NORREFEN.A2L.ConversionTypes.TableNoInterpolation"/>.
        /// </param>
        public CompuTab(string name, string description, short count, 
            ConversionTypes conversionType)
            : base(name, description, count)
        {
            // Routed through the check instead of a plain assignment, so construction fails with
            // ArgumentOutOfRangeException for any type other than the two table types.
            CheckConversionType(conversionType);
        }

        #endregion

        private void CheckConversionType(ConversionTypes conversionType)
        {
            // Any other value fails this test, including a number cast to the enum that matches no
            // named member.
            if (conversionType != ConversionTypes.TableInterpolation
                && conversionType != ConversionTypes.TableNoInterpolation)
            {
                throw new ArgumentOutOfRangeException("conversionType", 
                    "Only enum values TableInterpolation and TableNoInterpolation are allowed.");
            }
            // Reached only when the check passed, so a rejected value never overwrites the field.
            mConversionType = conversionType;
        }

        #region Methods

        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="CompuTab"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="CompuTab"/> class.
        /// </returns>
        public CompuTab Clone(Module module)
        {
            CompuTab clone;
            // Tables are shared by name within the target module. If a table with this name is
            // already registered there, that instance is returned unchanged and nothing from this
            // table is copied. For example, two elements that both reference a table named "T1"
            // end up holding the same clone.
            if (module != null && 
                module.ConversionTables.TryGetValue(Name, out clone))
            {
                return clone;
            }
            clone = new CompuTab();
            if (module != null)
            {
                // The clone is registered before its fields are filled. A lookup by this name
                // during the fill already finds this instance instead of starting a second copy.
                module.ConversionTables.Add(Name, clone);
            }
            FillClone(clone, module);
            // Copied straight into the field, so the setter's check is not run again for the
            // clone.
            clone.mConversionType = mConversionType;
            foreach (ValuePair pair in mValuePairs)
            {
                // ValuePair is a struct of two doubles, so each Add stores a copy. The clone's
                // list can change without affecting this table.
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
            // With a null module there is no lookup and no registration, so every call returns a
            // new, unshared table.
            return Clone(null);
        }

        #endregion
    }
}
