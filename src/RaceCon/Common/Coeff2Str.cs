using System.Collections.Generic;
using System.Globalization;

namespace RaceCon.Common
{
    /// <summary>
    /// Text of a conversion given by the six coefficients a..f of the rational function
    /// (a*x*x + b*x + c) / (d*x*x + e*x + f), in the formula syntax of the math channels
    /// (x is the designator the callers replace; x squared is written x*x).
    /// </summary>
    public static class Coeff2Str
    {
        /// <summary>The function itself, e.g. 0,2,1,0,0,1 gives "2*x + 1".</summary>
        public static string getFromCoeffs(double a, double b, double c, double d, double e, double f)
        {
            string numerator = polynomial(a, b, c);
            if (d == 0.0 && e == 0.0)
            {
                return f == 1.0 ? numerator : "(" + numerator + ") / " + number(f);
            }
            return "(" + numerator + ") / (" + polynomial(d, e, f) + ")";
        }

        /// <summary>
        /// The inverse of the linear function (b*x + c) / (e*x + f): x = (f*y - c) / (b - e*y).
        /// </summary>
        public static string getInversionFromCoeffs(double b, double c, double e, double f) =>
            getFromCoeffs(0.0, f, -c, 0.0, -e, b);

        private static string polynomial(double square, double linear, double constant)
        {
            var terms = new List<string>();
            if (square != 0.0)
            {
                terms.Add(term(square, "x*x"));
            }
            if (linear != 0.0)
            {
                terms.Add(term(linear, "x"));
            }
            if (constant != 0.0 || terms.Count == 0)
            {
                terms.Add(number(constant));
            }
            string text = terms[0];
            for (int i = 1; i < terms.Count; i++)
            {
                text += terms[i].StartsWith("-") ? " - " + terms[i].Substring(1) : " + " + terms[i];
            }
            return text;
        }

        private static string term(double factor, string variable) =>
            factor == 1.0 ? variable : factor == -1.0 ? "-" + variable : number(factor) + "*" + variable;

        private static string number(double value) => value.ToString("R", CultureInfo.InvariantCulture);
    }
}
