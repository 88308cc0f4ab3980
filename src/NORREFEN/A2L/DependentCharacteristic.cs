using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L DependentCharacteristic element.
    /// Use objects of this class to construct a dependent characteristic.
    /// </summary>
    [Serializable]
    public class DependentCharacteristic : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The formula of the dependent characteristic.
        /// </summary>
        public string Formula
        {
            get { return mFormula; }
            set { mFormula = value; }
        }
        /// <summary>
        /// Free text. It is never parsed or checked against the names in Characteristics.
        /// </summary>
        private string mFormula;

        /// <summary>
        /// Gets the collection holding the characteristics.
        /// </summary>
        public Collection<string> Characteristics
        {
            get { return mCharacteristics; }
        }
        /// <summary>
        /// Created with the object and never replaced, so Characteristics is never null. It holds
        /// names only; they are resolved to objects by GetCharacteristics.
        /// </summary>
        private Collection<string> mCharacteristics = new Collection<string>();

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="DependentCharacteristic"/> class.
        /// </summary>
        public DependentCharacteristic()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DependentCharacteristic"/> class.
        /// </summary>
        /// <param name="formula">
        /// The formula of the dependent characteristic (<see cref="Formula"/>).
        /// </param>
        public DependentCharacteristic(string formula)
            : this()
        {
            // Only the formula is set here. The name list stays empty.
            mFormula = formula;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DependentCharacteristic"/> class.
        /// </summary>
        /// <param name="formula">
        /// The formula of the dependent characteristic (<see cref="Formula"/>).
        /// </param>
        /// <param name="characteristics">
        /// Reference to all required Characteristic objects.
        /// </param>
        public DependentCharacteristic(string formula, params string[] characteristics)
            : this(formula)
        {
            // Names are added in the order given, and duplicates are kept. Passing null explicitly
            // as the array makes the foreach throw NullReferenceException, while passing no names
            // leaves the list empty.
            foreach (string name in characteristics)
            {
                mCharacteristics.Add(name);
            }
        }

        #endregion

        /// <summary>
        /// Gets the required A2L characteristic objects.
        /// </summary>
        /// <returns>
        /// A list of required characteritic objects.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Only correct for <see cref="NORREFEN.A2L.Module"/> created
        /// with the <see cref="NORREFEN.A2L.Module.Load(System.String)"/>
        /// method.
        /// </para>
        /// <para>
        /// If any name of the required characteristics is not found
        /// (all missing names are null), otherwise null.
        /// </para>
        /// </remarks>
        public Dictionary<string, Characteristic> GetCharacteristics()
        {
            // Without an owning module there is nothing to look names up in, so null is returned
            // instead of an empty dictionary.
            if (Module == null || mCharacteristics == null)
            {
                return null;
            }
            Dictionary<string, Characteristic> chars = new Dictionary<string,Characteristic>();
            foreach (string name in mCharacteristics)
            {
                Characteristic ch;
                // A name missing from the module leaves ch null. That name is still added, with a
                // null value, so the result always has one key per listed name.
                Module.Characteristics.TryGetValue(name, out ch);
                // Dictionary.Add throws ArgumentException if the same name appears twice in the
                // list. For example, the names "A", "B", "A" fail on the second "A".
                chars.Add(name, ch);
            }
            return chars;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="DependentCharacteristic"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="DependentCharacteristic"/> class.
        /// </returns>
        public DependentCharacteristic Clone(Module module)
        {
            DependentCharacteristic clone = new DependentCharacteristic();
            // The inherited fields are copied first, then the formula and the names.
            FillClone(clone, module);
            clone.mFormula = mFormula;
            foreach (string name in mCharacteristics)
            {
                // The clone gets its own name list in the same order. The name strings themselves
                // are shared and immutable.
                clone.mCharacteristics.Add(name);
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
            // ICloneable has no module argument, so the copy is made with a null module.
            return Clone(null);
        }

        #endregion
    }
}
