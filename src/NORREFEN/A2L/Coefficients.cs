using System;

namespace NORREFEN.A2L
{
    /// <summary>
    /// A2L CoeffsLinear and Coeffs.
    /// Use objects of this class to construct a linear or polynomial conversion.
    /// </summary>
    [Serializable]
    public class Coefficients : A2LObject, ICloneableA2LObject, ICloneable
    {
        /// <summary>
        /// First coefficient.
        /// </summary>
        public double A
        {
            get { return mA; }
            set { mA = value; }
        }
        /// <summary>
        /// The parameterless constructor leaves all six coefficients at 0.0. Nothing here requires
        /// any of them to be non-zero.
        /// </summary>
        private double mA;

        /// <summary>
        /// Second coefficient.
        /// </summary>
        public double B
        {
            get { return mB; }
            set { mB = value; }
        }
        private double mB;

        /// <summary>
        /// Third coefficient.
        /// </summary>
        public double C
        {
            get { return mC; }
            set { mC = value; }
        }
        private double mC;

        /// <summary>
        /// Fourth coefficient
        /// </summary>
        public double D
        {
            get { return mD; }
            set { mD = value; }
        }
        private double mD;

        /// <summary>
        /// Fifth coefficient
        /// </summary>
        public double E
        {
            get { return mE; }
            set { mE = value; }
        }
        private double mE;

        /// <summary>
        /// Sixth coefficient
        /// </summary>
        public double F
        {
            get { return mF; }
            set { mF = value; }
        }
        private double mF;

        /// <summary>
        /// Creates a new instance of the <see cref="Coefficients"/> class.
        /// </summary>
        public Coefficients()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Coefficients"/> class.
        /// </summary>
        /// <param name="a">
        /// First coefficient (<see cref="A"/>).
        /// </param>
        /// <param name="b">
        /// Second coefficient (<see cref="B"/>).
        /// </param>
        /// <param name="c">
        /// Third coefficient (<see cref="C"/>).
        /// </param>
        /// <param name="d">
        /// Fourth coefficient (<see cref="D"/>).
        /// </param>
        /// <param name="e">
        /// Fifth coefficient (<see cref="E"/>).
        /// </param>
        /// <param name="f">
        /// Sixth coefficient (<see cref="F"/>).
        /// </param>
        public Coefficients(double a, double b, double c, double d, double e, double f)
            : this()
        {
            // All six values are stored exactly as given. No coefficient is checked or normalised.
            mA = a;
            mB = b;
            mC = c;
            mD = d;
            mE = e;
            mF = f;
        }

        /// <summary>
        /// Creates a deep copy of the current instance of the <see cref="Coefficients"/> class.
        /// </summary>
        /// <param name="module">
        /// The A2L <see cref="Module"/>.
        /// </param>
        /// <returns>
        /// A deep copy of the current instance of the <see cref="Coefficients"/> class.
        /// </returns>
        public Coefficients Clone(Module module)
        {
            Coefficients clone = new Coefficients();
            // The base class fills its inherited state first. The six coefficients are copied
            // afterwards.
            FillClone(clone, module);
            // All coefficients are doubles, so the copy shares no state with this instance and
            // later edits to either side stay separate.
            clone.mA = mA;
            clone.mB = mB;
            clone.mC = mC;
            clone.mD = mD;
            clone.mE = mE;
            clone.mF = mF;
            return clone;
        }

        #region ICloneableA2LObject Members

        object ICloneableA2LObject.Clone(Module module)
        {
            // Returns the strongly typed clone boxed as object, so callers of the interface get
            // the same copy as a direct Clone(module) call.
            return Clone(module);
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // ICloneable offers no module argument, so the copy is made with a null module.
            return Clone(null);
        }

        #endregion
    }
}
