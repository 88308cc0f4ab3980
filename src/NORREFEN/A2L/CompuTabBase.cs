using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// Abstract base class for various A2L conversion table classes.
    /// </summary>
    [Serializable]
    public abstract class CompuTabBase : UniqueA2LObject
    {
        /// <summary>
        /// The number of value pairs.
        /// </summary>
        public short Count
        {
            get { return mCount; }
            set { mCount = value; }
        }
        /// <summary>
        /// Count is stored as given. It is never compared with the number of entries in a derived
        /// table's collection, and Clone copies it unchanged.
        /// </summary>
        private short mCount;

        /// <summary>
        /// The default value returned by a conversion.
        /// </summary>
        public string DefaultValue
        {
            get { return mDefaultValue; }
            set { mDefaultValue = value; }
        }
        /// <summary>
        /// Null until it is set. No conversion uses it in this class.
        /// </summary>
        private string mDefaultValue;

        #region Construcors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompuTabBase"/> class.
        /// </summary>
        protected CompuTabBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompuTabBase"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTabBase"/>.
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'.The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        protected CompuTabBase(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompuTabBase"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTabBase"/>.
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'.The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        protected CompuTabBase(string name, string description)
            : base(name, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompuTabBase"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="CompuTabBase"/>.
        /// Valid characters contain letters,
        /// digits, '.', '_' and '$'.The name must contain at least one
        /// letter and the first sign must be a letter or '_'.
        /// </param>
        /// <param name="description">
        /// A more descriptive name.
        /// Namespace id compliant string with max length 100.
        /// </param>
        /// <param name="count">
        /// The number of value pairs.
        /// </param>
        protected CompuTabBase(string name, string description, short count)
            : this(name, description)
        {
            // Chains through the name and description constructor, so the inherited fields are set
            // before the count is stored.
            mCount = count;
        }
        #endregion

        /// <summary>
        /// Low-level member to copy the fields of the A2L object 
        /// within the <see cref="A2LObject.Clone(NORREFEN.A2L.Module)" /> method.
        /// </summary>
        /// <param name="clone">
        /// Clone of this instance.
        /// </param>
        /// <param name="module">
        /// The A2L module.
        /// </param>
        protected override void FillClone(object clone, Module module)
        {
            // The inherited fields are copied first. This override then adds only the two table
            // fields.
            base.FillClone(clone, module);
            // The as-cast yields null for a clone that is not a CompuTabBase. In that case these
            // two fields are skipped instead of an exception being raised.
            CompuTabBase tab = (clone as CompuTabBase);
            if (tab != null)
            {
                // Both values are copied directly. Strings are immutable, so sharing the
                // DefaultValue reference cannot link the two tables.
                tab.mCount = mCount;
                tab.mDefaultValue = mDefaultValue;
            }
        }
    }
}
