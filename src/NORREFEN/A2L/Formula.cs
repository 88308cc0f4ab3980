using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L Formula element.
    /// Use objects of this class to construct a formula conversion.
    /// The direct and the inverted formula must be mathematically inverse to each other, 
    /// so that in <see cref="NORREFEN.A2L.MeasurementInput"/> or <see cref="NORREFEN.A2L.CalibrationHandle"/>
    /// bidirectional functionality is guaranteed.
    /// </summary>
    [Serializable]
    public class Formula : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// The formula.
        /// </summary>
        public string Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
        /// <summary>
        /// Kept as text and never parsed here. Null until set.
        /// </summary>
        private string mValue;
  
        /// <summary>
        /// The inverse formula.
        /// </summary>
        public string FormulaInverted
        {
            get { return mFormulaInverted; }
            set { mFormulaInverted = value; }
        }
        /// <summary>
        /// Stored as text only. Nothing here checks that it actually inverts Value.
        /// </summary>
        private string mFormulaInverted;

        /// <summary>
        /// Creates a new instance of the <see cref="Formula"/> class.
        /// </summary>
        public Formula()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Formula"/> class.
        /// </summary>
        /// <param name="formula">
        /// The formula (<see cref="Value"/>).
        /// </param>
        public Formula(string formula)
            : this()
        {
            // Only the direct formula is set. FormulaInverted stays null.
            mValue = formula;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Formula"/> class.
        /// </summary>
        /// <param name="formula">
        /// The formula (<see cref="Value"/>).
        /// </param>
        /// <param name="formulaInverted">
        /// The inverse formula (<see cref="FormulaInverted"/>).
        /// </param>
        public Formula(string formula, string formulaInverted)
            : this(formula)
        {
            // Chains through the one-argument constructor, so both formulas end up set.
            mFormulaInverted = formulaInverted;
        }

        #region Methods
        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="Formula"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="Formula"/> class.
        /// </returns>
        public Formula Clone(Module module)
        {
            Formula clone = new Formula();
            // The inherited fields are filled first. The two immutable strings are then shared
            // with the clone.
            FillClone(clone, module);
            clone.mValue = mValue;
            clone.mFormulaInverted = mFormulaInverted;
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
            // ICloneable offers no module, so the copy is made with a null module.
            return Clone(null);
        }

        #endregion
    }
}
