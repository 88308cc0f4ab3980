/*
 * Converts between raw values and physical values for one conversion method, using either a
 * rational function of six coefficients or a verbal table looked up by name in the owning Module.
 * ToRaw evaluates the rational function forward on a physical value, ToPhysical inverts it by
 * solving a quadratic for the physical value, and Quantisation derives the physical step per raw
 * count from two ToPhysical calls. The table-based members ToVerbal, ToRaw(string) and
 * IsRawAvailable all go through GetConversionTable, so they only find entries once Module is set
 * and the table name resolves. The nested CoefficientsToString class renders coefficients as
 * formula text and can read a factor and an offset back out of such text.
 */
namespace NORREFEN.A2L;

using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

[Serializable]
public class CompuMethod : UniqueA2LObject, ICloneableA2LObject, ICloneable, IEquatable<CompuMethod>
{
    #region Fields
    /// <summary>
    /// New instances default to the rational function type, so ToPhysical and ToRaw use the
    /// coefficients unless the type is changed.
    /// </summary>
    ConversionTypes mConversionType = ConversionTypes.RationalFunction;
    string mFormat;
    string mUnit;
    Formula mFormula;
    Coefficients mCoefficients;
    /// <summary>
    /// Holds only the name of a table, resolved through Module by GetConversionTable on each call.
    /// </summary>
    string mConversionTable;
    /// <summary>
    /// Holds only the name of a unit, resolved through Module.Units by GetReferenceUnit; when it
    /// resolves, GetUnit returns that unit's text instead of mUnit.
    /// </summary>
    string mReferenceUnit;
    #endregion
    #region Dummys
    /// <summary>
    /// Gets a dummy instance.
    /// </summary>
    /// <remarks>Type: Rational function with coefficients a-f = 0,1,0,0,0,1.</remarks>
    public static CompuMethod Empty { get { return mEmpty; } }
    /// <summary>
    /// With these coefficients raw = (0*x*x + 1*x + 0)/(0*x*x + 0*x + 1) = x, so ToPhysical and
    /// ToRaw return their input unchanged and ToString() yields "x". It is one shared static
    /// instance, so changing it affects everything that holds it.
    /// </summary>
    static CompuMethod mEmpty = new CompuMethod() { Coefficients = new Coefficients(0d, 1d, 0d, 0d, 0d, 1d) };
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the conversion type.
    /// </summary>
    public ConversionTypes ConversionType { get { return mConversionType; } set { mConversionType = value; } }
    /// <summary>
    /// Gets or sets the conversion format string for FLOAT64 AND FLOAT32.
    /// </summary>
    public string Format { get { return mFormat; } set { mFormat = value; } }
    /// <summary>
    /// Gets or sets the conversion output unit.
    /// </summary>
    public string Unit { get { return mUnit; } set { mUnit = value; } }
    /// <summary>
    /// Gets or sets the explicit formula to convert into physical value and back.
    /// </summary>
    public Formula Formula { get { return mFormula; } set { mFormula = value; } }
    /// <summary>
    /// Gets or sets the rational conversion formula.
    /// </summary>
    public Coefficients Coefficients { get { return mCoefficients; } set { mCoefficients = value; } }
    /// <summary>
    /// Gets or sets the conversion table which should be used, if ConversionType refers to it.
    /// </summary>
    public string ConversionTable { get { return mConversionTable; } set { mConversionTable = value; } }
    /// <summary>
    /// Gets or sets the reference unit.
    /// </summary>
    public string ReferenceUnit { get { return mReferenceUnit; } set { mReferenceUnit = value; } }
    #endregion

    /// <summary>
    /// Gets the quantisation of the conversion if possible.
    /// </summary>
    /// <value>Double.</value>
    /// <remarks>
    /// Only works if conversion type is linear.
    /// </remarks>
    public double Quantisation
    {
        get
        {
            double quant;
            // A rational function counts as linear only if its numerator divides exactly by its
            // denominator; the step from raw 1 to raw 2 then stands for the step between any two
            // neighbouring raw values.
            if (ConversionType == ConversionTypes.RationalFunction && mCoefficients != null && IsLinearFunction(mCoefficients.A, mCoefficients.B, mCoefficients.C, mCoefficients.D, mCoefficients.E, mCoefficients.F))
            {
                try
                {
                    // Example for raw = 2*x (b=2, f=1, the rest 0): ToPhysical(2) = 1 and
                    // ToPhysical(1) = 0.5, so the quantisation is 0.5 physical units per raw
                    // count.
                    quant = Math.Abs(ToPhysical(2) - ToPhysical(1));
                }
                catch
                {
                    // Any exception from ToPhysical, such as the ArithmeticException for two
                    // distinct roots, becomes NaN here instead of propagating.
                    quant = Double.NaN;
                }
            }
            else
                return Double.NaN;
            return quant;
        }
    }

    /// <summary>
    /// Converts the raw value to the physical one.
    /// </summary>
    /// <param name="raw">The raw value.</param>
    /// <returns>The physical value.</returns>
    public double ToPhysical(double raw)
    {
        double i;
        switch (mConversionType)
        {
            case ConversionTypes.RationalFunction:
                // Coefficients must be set before converting; a null set throws instead of falling
                // back to the identity.
                if (this.mCoefficients == null)
                    throw new InvalidOperationException("The rational function has no coefficients.");
                double a = mCoefficients.A;
                double b = mCoefficients.B;
                double c = mCoefficients.C;
                double d = mCoefficients.D;
                double e = mCoefficients.E;
                double f = mCoefficients.F;
                i = raw;
                double result;
                // The function is raw = (a*x*x + b*x + c)/(d*x*x + e*x + f). Multiplying out gives
                // (raw*d - a)*x*x + (raw*e - b)*x + (raw*f - c) = 0, so p, q and r are the
                // quadratic, linear and constant coefficients in the physical value x.
                double p = i * d - a;
                double q = i * e - b;
                double r = i * f - c;
                // With no quadratic term the equation is linear and x = -r/q. Example for b=2,
                // f=1, the others 0 and raw 10: p = 0, q = -2, r = 10, so x = 5. A q of 0 here
                // yields an infinite or NaN double, not an exception.
                if (p == 0 || double.IsNaN(p) || double.IsInfinity(p))
                {
                    result = -r / q;
                }
                else
                {
                    // Both roots of the quadratic formula are computed, and only a double root,
                    // where both agree to 10 decimal places, is accepted. A negative discriminant
                    // makes Math.Sqrt return NaN, and since NaN never equals NaN that case also
                    // throws.
                    double res1 = (-1 * q + Math.Sqrt(q * q - 4 * p * r)) / (2 * p);
                    double res2 = (-1 * q - Math.Sqrt(q * q - 4 * p * r)) / (2 * p);
                    if (Math.Round(res1, 10) != Math.Round(res2, 10))
                        throw new ArithmeticException("The conversion coefficents do not produce a singular root.");
                    result = res1;
                }
                return result;
            // Interpolation tables are handled in neither conversion direction.
            case ConversionTypes.TableInterpolation:
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
            case ConversionTypes.TableVerbal:
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported by ToPhysical(). Use ToVerbal() instead.");
            // A missing formula or an empty Value gives InvalidOperationException; a formula that
            // is present still ends in NotSupportedException, so this branch never returns a
            // value.
            case ConversionTypes.Formula:
                if (this.mFormula == null)
                    throw new InvalidOperationException("The formula function has no formula.");
                if (String.IsNullOrEmpty(this.mFormula.Value))
                    throw new InvalidOperationException("The formula function has no valid formula for a calculation.");
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
            default:
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
        }
    }

    /// <summary>
    /// Gets the verbal representation of a raw value.
    /// </summary>
    /// <param name="inVal">The raw value.</param>
    /// <returns>String.</returns>
    public string ToVerbal(double inVal)
    {
        if (mConversionType == ConversionTypes.TableVerbal)
        {
            // The as-cast leaves VTab null both when no table resolves and when the name resolves
            // to a non-verbal or range table; either way null is returned.
            CompuVTab VTab = GetConversionTable() as CompuVTab;
            if (VTab != null)
            {
                // The raw value is truncated toward zero before comparing, so 3.9 matches an entry
                // with InValue 3; the first matching pair in table order wins.
                long ci = (long)inVal;
                foreach (var pair in VTab.ValuePairs)
                {
                    if (pair.InValue == ci)
                    {
                        return pair.OutValue;
                    }
                }
                // Without a match, the untruncated input is returned as invariant-culture text,
                // e.g. "3.9".
                return inVal.ToString(CultureInfo.InvariantCulture);
            }
            else
                return null;
        }
        else
            throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported by ToVerbal(). Use ToPhysical() instead.");
    }

    /// <summary>
    /// Converts the physical value to the raw one.
    /// </summary>
    /// <param name="physical">The physical.</param>
    /// <returns>The raw value.</returns>
    public double ToRaw(double physical, bool isFloat)
    {
        double i;
        switch (mConversionType)
        {
            case ConversionTypes.RationalFunction:
                if (this.mCoefficients == null)
                    throw new InvalidOperationException("The rational function has no coefficients.");
                double a = mCoefficients.A;
                double b = mCoefficients.B;
                double c = mCoefficients.C;
                double d = mCoefficients.D;
                double e = mCoefficients.E;
                double f = mCoefficients.F;
                i = physical;
                // Evaluates the rational function forward on the physical value, unlike
                // ToPhysical, which solves it for x. Example for b=2, c=4, f=1: physical 3 gives
                // (6+4)/1 = 10. A zero denominator yields an infinite or NaN double.
                double raw = (a * i * i + b * i + c) / (d * i * i + e * i + f);
                // Non-float targets get the nearest integer with ties to even, so 2.5 becomes 2
                // and 3.5 becomes 4.
                if (isFloat)
                    return raw;
                else
                    return Math.Round(raw, 0, MidpointRounding.ToEven);
            case ConversionTypes.TableInterpolation:
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
            case ConversionTypes.TableVerbal:
                // Verbal tables are served by the string overload ToRaw(string).
                throw new NotImplementedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported by this overload. You used the wrong overload.");
            case ConversionTypes.Formula:
                // This branch checks FormulaInverted rather than Value, then ends in
                // NotSupportedException like the one in ToPhysical.
                if (this.mFormula == null)
                    throw new InvalidOperationException("The formula function has no formula.");
                if (String.IsNullOrEmpty(this.mFormula.FormulaInverted))
                    throw new InvalidOperationException("The formula function has no valid formula for a inverted calculation.");
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
            default:
                throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported.");
        }
    }

    /// <summary>
    /// Converts the physical value to the raw one.
    /// </summary>
    /// <param name="physical">The physical.</param>
    /// <returns>The raw value.</returns>
    public double ToRaw(string physical)
    {
        // Only verbal tables are searched; every other conversion type throws.
        if (mConversionType == ConversionTypes.TableVerbal)
        {
            CompuVTab VTab = GetConversionTable() as CompuVTab;
            if (VTab != null)
            {
                // The text must match OutValue exactly under ordinal, case-sensitive equality, and
                // the first matching pair's InValue is returned. When the name does not resolve to
                // a verbal table, the loop is skipped and the text goes straight to parsing.
                foreach (CompuVTab.ValuePair pair in VTab.ValuePairs)
                {
                    if (pair.OutValue == physical)
                    {
                        return pair.InValue;
                    }
                }
            }
            double raw = Double.NaN;
            // If no text entry matches, the text is parsed as an invariant-culture number.
            // Unparsable text returns NaN.
            if (!Double.TryParse(physical, NumberStyles.Float, CultureInfo.InvariantCulture, out raw))
                raw = Double.NaN;
            return raw;
        }
        else
            throw new NotSupportedException("The conversion type '" + this.mConversionType.ToString() + "' is not supported by this overload. You used the wrong overload.");
    }

    /// <summary>
    /// Determines whether the specified value is available in the internal verbal conversion table.
    /// </summary>
    /// <param name="physical">The physical.</param>
    /// <returns><c>true</c> if the specified value is in table; otherwise, <c>false</c>.</returns>
    public bool IsRawAvailable(string physical)
    {
        // Unlike ToRaw(string), this never throws for other conversion types; it returns false, as
        // it does for a missing table or text with no exact OutValue match.
        if (mConversionType == ConversionTypes.TableVerbal)
        {
            CompuVTab VTab = GetConversionTable() as CompuVTab;
            if (VTab != null)
            {
                foreach (CompuVTab.ValuePair pair in VTab.ValuePairs)
                {
                    if (pair.OutValue == physical)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the conversion table if set.
    /// </summary>
    /// <returns>CompuTabBase.</returns>
    public CompuTabBase GetConversionTable()
    {
        // Without a Module there is nothing to look names up in, so even a set table name returns
        // null.
        if (Module == null || String.IsNullOrEmpty(mConversionTable))
            return null;
        CompuTab CT;
        // The dictionaries are searched in a fixed order: ConversionTables, then
        // VerbalConversionTables, then VerbalRangeConversionTables. If one name exists in several,
        // the earliest wins.
        Module.ConversionTables.TryGetValue(mConversionTable, out CT);
        if (CT != null)
        {
            return CT;
        }
        CompuVTab CVT;
        Module.VerbalConversionTables.TryGetValue(mConversionTable, out CVT);
        if (CVT != null)
        {
            return CVT;
        }
        CompuVTabRange CVTR;
        Module.VerbalRangeConversionTables.TryGetValue(mConversionTable, out CVTR);
        if (CVTR != null)
        {
            return CVTR;
        }
        return null;
    }

    /// <summary>
    /// Gets the reference unit.
    /// </summary>
    /// <returns>Unit.</returns>
    public Unit GetReferenceUnit()
    {
        if (Module == null || String.IsNullOrEmpty(mReferenceUnit))
            return null;
        Unit u;
        // TryGetValue leaves u null for an unknown name, so an unresolved name returns null rather
        // than throwing.
        Module.Units.TryGetValue(mReferenceUnit, out u);
        return u;
    }

    /// <summary>
    /// Gets the unit of the conversion.
    /// </summary>
    /// <returns>The formatted unit string.</returns>
    /// <remarks>
    /// Prefers the reference unit.
    /// </remarks>
    public string GetUnit()
    {
        // Returns null without a Module even if mUnit is set; with a Module, a resolved reference
        // unit's Text takes precedence over mUnit.
        if (Module == null)
            return null;
        Unit lobjReferenceUnit = GetReferenceUnit();
        if (lobjReferenceUnit != null)
            return lobjReferenceUnit.Text;
        return mUnit;
    }

    /// <summary>
    /// Returns a human-readable <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A human-readable <see cref="string" /> that represents this instance.</returns>
    public override string ToString()
    {
        // Missing coefficients give an empty string rather than an exception.
        if (this.Coefficients == null)
            return String.Empty;
        // Only B, C, E and F are passed, so A and D never show in the text, and the conversion
        // type is not checked. B and C both zero make the helper throw ArgumentException. Example
        // for B=2, C=4, E=0, F=1 (raw = 2*x+4): the result is "(x-4)/2".
        return CoefficientsToString.GetInversionFromCoefficients(this.Coefficients.B, this.Coefficients.C, this.Coefficients.E, this.Coefficients.F);
    }

    /// <summary>
    /// Returns a human-readable <see cref="string" /> that represents this instance.
    /// </summary>
    /// <param name="characteristicName">Name of the characteristic.</param>
    /// <returns>A human-readable <see cref="string" /> that represents this instance.</returns>
    public string ToString(string characteristicName)
    {
        // An empty name returns null; a verbal table only reports "verbal"; any other type, or
        // missing coefficients, gives an empty string.
        if (String.IsNullOrEmpty(characteristicName))
            return null;
        if (mConversionType == ConversionTypes.TableVerbal)
        {
            return "verbal";
        }
        if (this.mConversionType == ConversionTypes.RationalFunction && this.Coefficients != null)
        {
            // Every "x" in the formula text is replaced with the name, so for the name "speed" the
            // text "(x-4)/2" becomes "(speed-4)/2".
            return CoefficientsToString.GetInversionFromCoefficients(this.Coefficients.B, this.Coefficients.C, this.Coefficients.E, this.Coefficients.F).Replace("x", characteristicName);
        }
        return String.Empty;
    }

    /// <summary>
    /// Determines whether [is linear function] [the specified a].
    /// </summary>
    /// <param name="a">The a.</param>
    /// <param name="b">The b.</param>
    /// <param name="c">The c.</param>
    /// <param name="d">The d.</param>
    /// <param name="e">The e.</param>
    /// <param name="f">The f.</param>
    /// <returns><c>true</c> if [is linear function] [the specified a]; otherwise, <c>false</c>.</returns>
    static bool IsLinearFunction(double a, double b, double c, double d, double e, double f)
    {
        #region Addidtion
        //Index of the highest non-zero coefficient of the nominator.
        int inomIndex = a != 0 ? 0 : (b != 0 ? 1 : 2);
        //Index of the highest non-zero coefficient of the denominator, a denominator of 0 is not linear.
        int idenomIndex;
        // Index 0 stands for the x*x term, 1 for x and 2 for the constant. The numerator index is
        // 2 whenever a and b are zero, even if c is zero too.
        if (d != 0)
            idenomIndex = 0;
        else if (e != 0)
            idenomIndex = 1;
        else if (f != 0)
            idenomIndex = 2;
        else
            return false;
        // The index difference equals the numerator degree minus the denominator degree. Only 0 or
        // 1 can leave a constant or linear quotient, so anything else is rejected before dividing.
        if ((idenomIndex - inomIndex) != 0 && (idenomIndex - inomIndex) != 1)
        {
            return false;
        }
        #endregion
        //Create the nominator and the denominator arrays
        // example 0*x^2+12*x-4 / 0*x^2+x+0
        double[] nom = new[] { a, b, c }; //0*x^2+12*x-4
        double[] denom = new[] { d, e, f }; //0*x^2+1*x+0
        // Polynomial long division: each step divides the current leading numerator coefficient by
        // the denominator's leading one and subtracts that multiple of the shifted denominator.
        // For the example above, nom ends as [0, 0, -4], so it is not linear.
        for (int i = inomIndex; i <= idenomIndex; i++) //i = 1
        {
            double fac = nom[i] / denom[idenomIndex]; //fac = 12/1
            for (int j = idenomIndex; j < 3; j++) //j = 1
            {
                nom[i + j - idenomIndex] -= fac * denom[j];
            }
        }
        // The result is linear only when the remainder is exactly zero; there is no tolerance, so
        // floating-point residue gives false. Example for a-f = 0,1,0,0,0,1: fac is 1 and then 0,
        // the remainder is [0,0,0], and the result is true.
        if (nom[0] == 0 && nom[1] == 0 && nom[2] == 0)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Clones the object.
    /// </summary>
    /// <param name="module">The module where the clone should be placed.</param>
    /// <returns>CompuMethod.</returns>
    public CompuMethod Clone(Module module)
    {
        CompuMethod e;
        // If the target module already holds a method of this name, that instance is returned and
        // nothing is copied, so objects sharing a conversion end up sharing one clone.
        if (module != null && module.ConversionMethods.TryGetValue(this.Name, out e))
            return e;
        e = new CompuMethod();
        // The new instance is registered before its contents are copied, so any lookup of this
        // name in the module during the rest of the copy already finds it.
        if (module != null)
            module.ConversionMethods.Add(this.Name, e);
        base.FillClone(e, module);
        e.mConversionType = this.mConversionType;
        e.mFormat = this.mFormat;
        e.mUnit = this.mUnit;
        if (this.mFormula != null)
            e.mFormula = this.mFormula.Clone(module);
        if (this.mCoefficients != null)
            e.mCoefficients = this.mCoefficients.Clone(module);
        e.mConversionTable = this.mConversionTable;
        // The table and the reference unit that resolve in this object's own module are handed to
        // the helper with the target module. The returned value is not kept, because the clone
        // refers to both only by name. Without a Module of its own, null is passed.
        ICloneableA2LObjectHelper.Clone(module, this.GetConversionTable());
        e.mReferenceUnit = this.mReferenceUnit;
        ICloneableA2LObjectHelper.Clone(module, this.GetReferenceUnit());
        return e;
    }

    /// <summary>
    /// Both interface forms forward to Clone(Module); the parameterless one passes null, giving a
    /// copy registered in no module.
    /// </summary>
    object ICloneableA2LObject.Clone(Module module) { return Clone(module); }

    object ICloneable.Clone() { return Clone(null); }

    /// <summary>
    /// Compares the conversion type, unit, table name, reference unit name, coefficients A-F by
    /// exact double equality, and both formula strings. Format and inherited members such as Name
    /// are not compared. A NaN coefficient never equals itself, so such methods compare unequal.
    /// </summary>
    public bool Equals(CompuMethod other)
    {
        if (other is null)
            return false;
        if (this.mConversionType != other.mConversionType)
            return false;
        if (!String.Equals(this.mUnit, other.mUnit)
            || !String.Equals(this.mConversionTable, other.mConversionTable) || !String.Equals(this.mReferenceUnit, other.mReferenceUnit))
            return false;
        if ((this.mCoefficients == null) != (other.mCoefficients == null))
            return false;
        if (this.mCoefficients != null && (this.mCoefficients.A != other.mCoefficients.A || this.mCoefficients.B != other.mCoefficients.B
            || this.mCoefficients.C != other.mCoefficients.C || this.mCoefficients.D != other.mCoefficients.D
            || this.mCoefficients.E != other.mCoefficients.E || this.mCoefficients.F != other.mCoefficients.F))
            return false;
        if ((this.mFormula == null) != (other.mFormula == null))
            return false;
        if (this.mFormula != null && (!String.Equals(this.mFormula.Value, other.mFormula.Value)
            || !String.Equals(this.mFormula.FormulaInverted, other.mFormula.FormulaInverted)))
            return false;
        return true;
    }

    /// <summary>
    /// Builds readable formula strings from rational function coefficients.
    /// </summary>
    static class CoefficientsToString
    {
        /// <summary>
        /// Matches one run of operators followed by an optional opening bracket, an optional sign,
        /// a run of digits and dots, and an optional closing bracket. The groups are 1 operators, 2
        /// '(', 3 sign, 4 number and 5 ')'. Example: "x*2.5+4" yields the matches "*2.5" and "+4".
        /// </summary>
        static Regex mRgxValue = new Regex(@"([\+\-\*\/]+)(\(??)([\+\-]??)([0-9\.]+)(\)??)", RegexOptions.IgnoreCase);

        public static string GetFromCoefficients(double a, double b, double c, double d, double e, double f)
        {
            // Index 0 of each array is the x*x coefficient, matching the layout getValue expects.
            return getFromCoeffs(new double[] { a, b, c }, new double[] { d, e, f });
        }

        public static string GetInversionFromCoefficients(double b, double c, double f)
        {
            // b ends up as the divisor of the result, so zero is refused.
            if (b == 0)
                throw new ArgumentException("B must not be 0!", "b");
            // Writes the inverse of raw = b*x + c with an optional factor f on x, and negates c so
            // that it is subtracted. Example for b=2, c=4, f=1: "x", then "(x", "-4" and ")" give
            // "(x-4)", and "/2" gives "(x-4)/2".
            c *= -1;
            StringBuilder sb = new StringBuilder();
            bool bracketOpen = false;
            if (f != 0)
            {
                if (f == 1)
                    sb.Append("x");
                else
                {
                    // When f is not 1, the factor term gets its own brackets unless b is 1 and c
                    // is 0, in which case it stands alone.
                    if (b != 1 || c != 0)
                    {
                        bracketOpen = true;
                        sb.Append('(');
                    }
                    sb.Append(f.ToString(CultureInfo.InvariantCulture));
                    sb.Append("*x");
                    if (bracketOpen)
                    {
                        sb.Append(')');
                        bracketOpen = false;
                    }
                }
            }
            if (c != 0)
            {
                if (f != 1 || c != 0)
                {
                    if (b != 1)
                    {
                        // When b is not 1, an opening bracket goes at the front so the whole sum
                        // is divided; it also wraps a bracketed factor term, e.g. b=2, c=4, f=2
                        // gives "((2*x)-4)/2".
                        sb.Insert(0, '(');
                        bracketOpen = true;
                    }
                }
                if (c > 0)
                    sb.Append('+');
                sb.Append(c.ToString(CultureInfo.InvariantCulture));
                if (bracketOpen)
                    sb.Append(')');
            }
            if (b != 1)
            {
                sb.Append("/");
                // A negative b is bracketed, e.g. "/(-2)".
                if (b < 0)
                    sb.Append('(');
                sb.Append(b.ToString(CultureInfo.InvariantCulture));
                if (b < 0)
                    sb.Append(')');
            }
            return sb.ToString().Replace(',', '.');
        }

        public static string GetInversionFromCoefficients(double b, double c, double e, double f)
        {
            if (b == 0 && c == 0)
                throw new ArgumentException("One of b or c must not be 0!");
            string result = String.Empty;
            // B is used whenever it is non-zero: the text is getValue of [f, -c] over b, e.g. b=2,
            // c=4, f=1 gives "(x-4)/2". Only when b is 0 does c become the divisor over getValue
            // of [e, f], e.g. c=4, e=2, f=1 gives "(2*x+1)/4". A divisor of exactly 1 leaves the
            // bare value text.
            if (0 != b)
            {
                string value = getValue(new double[] { f, -c });
                if (b == 1)
                    result = value;
                else
                {
                    string divisor = String.Empty;
                    if (b > 0)
                        divisor = b.ToString(CultureInfo.InvariantCulture);
                    else
                        divisor = String.Format(CultureInfo.InvariantCulture, "(-{0})", Math.Abs(b).ToString(CultureInfo.InvariantCulture));
                    result = String.Format(CultureInfo.InvariantCulture, "({0})/{1}", value, divisor);
                }
            }
            else if (c != 0)
            {
                string value = getValue(new double[] { e, f });
                if (c == 1)
                    result = value;
                else
                {
                    string divisor = String.Empty;
                    if (c > 0)
                        divisor = c.ToString(CultureInfo.InvariantCulture);
                    else
                        divisor = String.Format(CultureInfo.InvariantCulture, "(-{0})", Math.Abs(c).ToString(CultureInfo.InvariantCulture));
                    result = String.Format(CultureInfo.InvariantCulture, "({0})/{1}", value, divisor);
                }
            }
            return result.Replace(',', '.');
        }

        public static void GetFactorOffsetFromString(string src, out double factor, out double offset)
        {
            // Spaces are dropped and commas turned into dots before matching, so "x * 2,5" is read
            // like "x*2.5".
            StringBuilder sb = new StringBuilder(src);
            sb.Replace(" ", String.Empty);
            sb.Replace(',', '.');
            MatchCollection matches = mRgxValue.Matches(sb.ToString());
            factor = 1;
            double value = 1;
            // The factor comes from the last match that contains '*', and 1 is kept when there is
            // none. Groups are tried in order and the first that parses wins; operators, brackets,
            // a lone sign and empty groups do not parse, so that is the number group.
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                if (matches[m].Success && matches[m].Value.IndexOf('*') > -1)
                {
                    for (int g = 1; g < matches[m].Groups.Count; g++)
                    {
                        if (Parsers.TryParse(matches[m].Groups[g].Value, out value))
                        {
                            factor = value;
                            // Any '-' anywhere in the match, as in "*-2", negates the value, so
                            // "x*-2-3" gives the factor -2.
                            if (g > 0 && matches[m].Value.IndexOf('-') > -1)
                                factor = factor * -1;
                            break;
                        }
                    }
                    break;
                }
            }
            offset = 0;
            value = 0;
            // The offset comes from the last match with no '*', and is 0 when there is none. For
            // "x*2.5+4" that is "+4", giving factor 2.5 and offset 4; for "x*-2-3" the offset is
            // -3.
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                if (matches[m].Success && matches[m].Value.IndexOf('*') < 0)
                {
                    for (int g = 1; g < matches[m].Groups.Count; g++)
                    {
                        if (Parsers.TryParse(matches[m].Groups[g].Value, out value))
                        {
                            offset = value;
                            if (g > 0 && matches[m].Value.IndexOf('-') > -1)
                                offset = offset * -1;
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Writes a polynomial with index 0 as the highest power (power = length-1-index). Zero
        /// terms are skipped; non-negative terms after the first get '+', while negative ones carry
        /// their own '-'. A coefficient of 1 is omitted except on the constant, and powers are
        /// written as repeated x joined by '*'. Example: [2, -3, 1] gives "2*x*x-3*x+1"; all zeros
        /// give an empty string.
        /// </summary>
        static string getValue(double[] coeff)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < coeff.Length; i++)
            {
                if (0 != coeff[i])
                {
                    if (i > 0 && sb.Length > 0 && coeff[i] >= 0)
                        sb.Append("+");
                    bool valueWritten = false;
                    if (i == coeff.Length - 1 || 1 != coeff[i])
                    {
                        valueWritten = true;
                        sb.Append(coeff[i].ToString(CultureInfo.InvariantCulture));
                    }
                    for (int power = 1; power < coeff.Length - i; power++)
                    {
                        if (power > 1 | valueWritten)
                            sb.Append("*");
                        sb.Append("x");
                    }
                }
            }
            return sb.ToString();
        }

        static string getFromCoeffs(double[] nominator, double[] denominator)
        {
            StringBuilder sb = new StringBuilder();
            int nomCount = 0;
            bool nomFactor = false;
            for (int i = 0; i < nominator.Length; i++)
            {
                if (0 != nominator[i])
                {
                    nomCount++;
                    // A factor counts only on a non-constant term whose coefficient is not 1,
                    // since only then does getValue write a number before the x.
                    if (i < nominator.Length - 1 && 0 != nominator[i] && 1 != nominator[i])
                        nomFactor = true;
                }
            }
            int denomCount = 0;
            bool denomFactor = false;
            for (int i = 0; i < denominator.Length; i++)
            {
                if (0 != denominator[i])
                {
                    denomCount++;
                    if (i < denominator.Length - 1 && 0 != denominator[i] && 1 != denominator[i])
                        denomFactor = true;
                }
            }
            // An all-zero denominator throws DivideByZeroException.
            if (denomCount == 0)
                throw new DivideByZeroException("Attempt to divide by zero");
            bool writeDenominator = true;
            bool denomBrackets = false;
            // A denominator that is just the constant 1 is left out, and one with several terms or
            // a written factor is bracketed. The numerator is bracketed only when a denominator
            // follows and it has several terms or a factor. Example for a-f = 0,2,1,0,1,0:
            // "(2*x+1)/x"; with d-f = 0,0,1 the same numerator is written bare as "2*x+1".
            if (denomCount < 2 && 1 == denominator[denominator.Length - 1])
                writeDenominator = false;
            else if (denomCount > 1 | denomFactor)
                denomBrackets = true;
            bool nomBrackets = false;
            if (writeDenominator && (nomCount > 1 | nomFactor))
                nomBrackets = true;
            if (nomBrackets)
                sb.Append("(");
            sb.Append(getValue(nominator));
            if (nomBrackets)
                sb.Append(")");
            if (writeDenominator)
            {
                sb.Append("/");
                if (denomBrackets)
                    sb.Append("(");
                sb.Append(getValue(denominator));
                if (denomBrackets)
                    sb.Append(")");
            }
            return sb.ToString().Replace(',', '.');
        }

        /// <summary>
        /// Culture independent number parsing.
        /// </summary>
        static class Parsers
        {
            /// <summary>
            /// These characters are stripped from the front of upper-cased hex text, so "0x1F"
            /// becomes "1F" before parsing. The trim removes any leading run of them in any order.
            /// </summary>
            static char[] mHexTrimChars = new char[] { '0', 'X' };

            public static bool TryParse(string strVal, out double dblVal)
            {
                dblVal = 0;
                if (String.IsNullOrEmpty(strVal))
                    return false;
                // Commas become dots, so "1,5" parses as 1.5. NumberStyles.Number accepts signs,
                // whitespace and a decimal point but no exponent, so "1e5" fails. On failure the
                // out value is 0.
                return Double.TryParse(strVal.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out dblVal);
            }

            public static bool TryParse(string strVal, out decimal dblVal)
            {
                dblVal = default(decimal);
                if (String.IsNullOrEmpty(strVal))
                    return false;
                // Same rules as the double overload, producing a decimal.
                return Decimal.TryParse(strVal.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out dblVal);
            }

            public static bool TryParseDecimal(string strVal, out double dblVal)
            {
                dblVal = 0;
                if (String.IsNullOrEmpty(strVal))
                    return false;
                long value;
                // Only whole numbers with an optional sign parse; "12.5" fails and leaves 0.
                if (Int64.TryParse(strVal, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    dblVal = value;
                    return true;
                }
                return false;
            }

            public static bool TryParseHex(string strVal, out double dblVal)
            {
                dblVal = 0;
                if (String.IsNullOrEmpty(strVal))
                    return false;
                long value;
                // HexNumber accepts neither a sign nor a prefix, hence the trim; "0x1F" gives 31.
                if (Int64.TryParse(strVal.ToUpperInvariant().TrimStart(mHexTrimChars), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                {
                    dblVal = value;
                    return true;
                }
                return false;
            }
        }
    }
}
