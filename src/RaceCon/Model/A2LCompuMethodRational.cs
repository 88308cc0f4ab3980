/*
 * Converts with a rational function of six coefficients, a to f. ToRaw evaluates (a·x² + b·x +
 * c)/(d·x² + e·x + f) on a physical value, and ToPhysical solves that equation back for the
 * physical value. The coefficient array is cloned at construction, so later changes to the
 * caller's array have no effect.
 */
using RaceCon.Common;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LCompuMethodRational : A2LCompuMethod
    {
        private string mFormat;

        public A2LCompuMethodRational(double[] coeffs, string unit, string format)
            : this(coeffs, unit, format, string.Empty)
        {
        }

        /// <summary>As the description file gives it, with the method's name.</summary>
        public A2LCompuMethodRational(double[] coeffs, string unit, string format, string name)
            : base(name)
        {
            mMethodType = A2LCompuMethodType.RAT_FUNC;
            Coeffs = coeffs.Clone() as double[];
            mUnit = unit;
            mFormat = format;
        }

        public override string Unit
        {
            get
            {
                return !string.IsNullOrEmpty(mUnit) ? mUnit : "none";
            }
        }

        public override string A2lUnit
        {
            get
            {
                return mUnit;
            }
            set
            {
                mUnit = value;
            }
        }

        public override string Format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

        public double[] Coeffs { get; private set; }

        public override double ToPhysical(double rawValue)
        {
            // Coeffs must hold at least six values; fewer throw IndexOutOfRangeException.
            double a = Coeffs[0], b = Coeffs[1], c = Coeffs[2], d = Coeffs[3], e = Coeffs[4], f = Coeffs[5];
            double x = rawValue;
            double outValue;

            // With y as the raw value, y = (ax²+bx+c)/(dx²+ex+f) rearranges to (dy−a)x² + (ey−b)x
            // + (fy−c) = 0, and these are its three coefficients.
            double py = (d*x - a);
            double px = (e*x - b);
            double nx = (f*x - c);

            // The quadratic is used only when its two roots agree to 10 decimals; otherwise it
            // throws. A zero, NaN or infinite leading term falls through to the linear case.
            if (!Equals(py, 0d) && !double.IsNaN(py) && !double.IsInfinity(py))
            {
                double x1 = (-px + System.Math.Sqrt(px*px - 4d*py*nx))/(2d*py);
                double x2 = (-px - System.Math.Sqrt(px*px - 4d*py*nx))/(2d*py);

                if (!Equals(System.Math.Round(x1, 10), System.Math.Round(x2, 10)))
                {
                    throw new System.ApplicationException("toPhysical() conversion coefficents do not produce a singular root");
                }

                outValue = x1;
            }
            else
            {
                // In the linear case, with b=2, f=1 and the rest 0, raw 10 gives px -2, nx 10 and
                // result 5. If px is also 0, the result is infinity or NaN.
                outValue = -nx/px;
            }

            return outValue;
        }

        public override double ToRaw(double physicalValue, bool isFloat)
        {
            var x = physicalValue;
            double a = Coeffs[0], b = Coeffs[1], c = Coeffs[2], d = Coeffs[3], e = Coeffs[4], f = Coeffs[5];
            double outValue = (a*x*x + b*x + c)/(d*x*x + e*x + f);

            // For integer targets the result is rounded to 0 decimals by Conversion.round.
            if (!isFloat)
            {
                return Conversion.round(outValue, 0);
            }

            return outValue;
        }

        public override string ToString()
        {
            return Coeff2Str.getInversionFromCoeffs(Coeffs[1], Coeffs[2], Coeffs[4], Coeffs[5]);
        }
    }
}
