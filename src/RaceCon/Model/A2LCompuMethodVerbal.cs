/*
 * Converts through a verbal table that maps integer raw values to text. The numeric ToPhysical and
 * ToRaw pass values through unchanged, while the long and string overloads look entries up in the
 * table in either direction. A shared BoolCompuMethod maps 0 and 1 to the localized false and true
 * texts. ToString lists the table for display, capped at 39 entries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using App.Properties;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LCompuMethodVerbal : A2LCompuMethod
    {
        private static readonly A2LCompuMethodVerbal mBoolCompuMethod;
        /// <summary>
        /// Every constructor replaces both initializers. The dictionary passed in is kept by
        /// reference, so later edits to it show here.
        /// </summary>
        private readonly Dictionary<long, string> mVerbsDict = new Dictionary<long, string>();
        private readonly string mDefaultValue = Resources.strUndefined.ToLower();
        private readonly string mCompuTab;
        private string mFormat;

        public static A2LCompuMethodVerbal BoolCompuMethod
        {
            get { return mBoolCompuMethod; }
        }

        public A2LCompuMethodVerbal(Dictionary<long, string> verbsDict, string unit, string compuTab, string format,
                                    string defaultValue)
            : this(verbsDict, unit, compuTab, format, defaultValue, string.Empty)
        {
        }

        /// <summary>As the description file gives it, with the method's name.</summary>
        public A2LCompuMethodVerbal(Dictionary<long, string> verbsDict, string unit, string compuTab, string format,
                                    string defaultValue, string name)
            : base(name)
        {
            mMethodType = A2LCompuMethodType.TAB_VERB;
            mVerbsDict = verbsDict;
            mUnit = unit;
            mCompuTab = compuTab;
            mFormat = format;
            mDefaultValue = defaultValue;
        }

        /// <summary>
        /// Runs once before the type is first used. It builds the table from localized texts and
        /// uses the localized unknown text as the default value.
        /// </summary>
        static A2LCompuMethodVerbal()
        {
            var verbsDict = new Dictionary<long, string>();
            verbsDict[0] = Resources.strFalse;
            verbsDict[1] = Resources.strTrue;

            mBoolCompuMethod = new A2LCompuMethodVerbal(verbsDict, "none", string.Empty, string.Empty,
                                                        Resources.strUnknown);
        }

        public override string Unit
        {
            get { return string.Empty; }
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

        public override double ToPhysical(double rawValue)
        {
            return rawValue;
        }

        public override double ToRaw(double physicalValue, bool isFloat)
        {
            return physicalValue;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            var enumerator = mVerbsDict.GetEnumerator();

            bool exit = false;
            int counter = 0;

            // The header ends in a newline like every entry. After the 39th entry the loop stops
            // and the ellipsis text follows the kept newline; otherwise the last newline is
            // removed, so an empty table gives just "(Verbal)".
            sb.Append("(Verbal)\n");
            while (enumerator.MoveNext())
            {
                sb.AppendFormat("{0}[{1}]\n", enumerator.Current.Value, enumerator.Current.Key);

                counter++;

                if (counter > 38)
                {
                    exit = true;
                    break;
                }
            }

            if (exit)
            {
                sb.Append(Resources.str3Dots);
            }
            else if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        public string CompuTab
        {
            get { return mCompuTab; }
        }

        public string DefaultValue
        {
            get { return mDefaultValue; }
        }

        public Dictionary<long, string> VerbsDict
        {
            get { return mVerbsDict; }
        }

        public string ToPhysical(long value)
        {
            string outvalue;

            if (mVerbsDict.TryGetValue(value, out outvalue))
            {
                return outvalue;
            }

            // Values missing from the table come back as their number in invariant culture, so 7
            // gives "7".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public bool IsRawAvailable(string value)
        {
            // Scans the texts in enumeration order with case-sensitive ordinal comparison. The
            // table's default value is not considered.
            var enumerator = mVerbsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (Equals(enumerator.Current.Value, value))
                {
                    return true;
                }
            }

            return false;
        }

        public long ToRaw(string value)
        {
            // When texts repeat, the first matching key in enumeration order wins.
            var enumerator = mVerbsDict.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (Equals(enumerator.Current.Value, value))
                {
                    return enumerator.Current.Key;
                }
            }

            long lvalue;

            // Otherwise the text is parsed as a number with the current culture: "12" gives 12,
            // and unparsable text gives long.MinValue as the not-found result.
            if (!long.TryParse(value, out lvalue))
            {
                lvalue = long.MinValue;
            }

            return lvalue;
        }
    }
}
