using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CSharp;

namespace RaceCon.Common
{
    /// <summary>
    /// Creates method dynamically.
    /// </summary>
    public sealed class FormulaEvaluator
    {
        /// <summary>
        /// Defines a local function with its corresponding code and number of expected parameters.
        /// </summary>
        public struct DefinedFunction
        {
            /// <summary>
            /// The Local function to be applied.
            /// Example:
            /// The non-localized formula: DEFINEDFUNCTION(a, b) = 0.5 - b + 0.46 * a
            /// with the localized version:
            /// Helper function:      function deliverErrorMessage(message As String) As Object
            ///                       return MessageBox.Show(message, strAlert, AlertButtons.OK, AlertIcon.Error)
            ///                       End function
            /// LocalLibFunction:     ERRORMESSAGEBOX("parameter localisation problem detected")
            /// CountParameters:      1
            /// </summary>
            public string LocalLibFunction;

            /// <summary>
            /// The number of expected parameter of the function.
            /// </summary>
            public int CountParameters;

            /// <summary>
            /// Initializes a new instance of the <see cref="DefinedFunction"/> structure.
            /// </summary>
            /// <param name="localLibFunction">The Local function to be applied.</param>
            /// <param name="countParameters">The number of expected parameter of the function.</param>
            public DefinedFunction(string localLibFunction, int countParameters)
            {
                CountParameters = countParameters;
                LocalLibFunction = localLibFunction;
            }
        }

        /// <summary>
        /// Encapsulates all defined functions to provide an easy accessibility.
        /// </summary>
        public class DefinedFunctionDict : Dictionary<string, DefinedFunction>
        {
            ///<summary>
            ///Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>. used for debugging
            ///</summary>
            ///
            ///<returns>
            ///A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
            ///</returns>
            ///<filterpriority>2</filterpriority>
            public override string ToString()
            {
                // Joins the keys in upper case. For example, keys "lim" and "ramp" give "LIM,
                // RAMP", and an empty dictionary gives "".
                var keys = new StringBuilder();
                foreach (KeyValuePair<string, DefinedFunction> kvPair in this)
                {
                    keys.Append(kvPair.Key.ToUpper());
                    keys.Append(", ");
                }
                // Drops the trailing ", " left after the last key.
                if (keys.Length >= 2)
                {
                    keys.Remove(keys.Length - 2, 2);
                }
                return keys.ToString();
            }
        }

        /// <summary>
        /// Set by replaceDesignator just before the Regex.Replace whose match evaluators read it.
        /// It selects whether #...# device names or bare identifiers are renamed.
        /// </summary>
        private static bool isDeviceName = false;

        #region Members

        #region Constants

        /// <summary>
        /// The m device reg ex
        /// </summary>
        public static Regex mDeviceRegEx = new Regex(@"#([-+* _=.,;:!~&%$§\[\]\(\)\{\}\\/\?'""\w\d]+)#", RegexOptions.IgnoreCase);

        /// <summary>
        /// The m designator reg ex
        /// </summary>
        public static Regex mDesignatorRegEx = new Regex(@"([A-Z_]+[A-Z0-9_]*)|#([-+* _=.,;:!~&%$§\[\]\(\)\{\}\\/\?'""\w\d]+)#", RegexOptions.IgnoreCase);

        /// <summary>
        /// The m function start reg ex
        /// </summary>
        private static readonly Regex mFunctionStartRegEx = new Regex(@"([A-Z_]+[A-Z0-9_]+?\([^()]+:?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// The m function reg ex
        /// </summary>
        private static readonly Regex mFunctionRegEx = new Regex(@"([A-Z_]+[A-Z0-9_]+?\([^()]+\):?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// The m bitmask regex
        /// </summary>
        private static Regex mBitmaskRegex = new Regex(@"&\d+\)=", RegexOptions.IgnoreCase);

        /// <summary>
        /// The m term reg ex
        /// </summary>
        private static readonly Regex mTermRegEx = new Regex(@"(\([^()]+\):?)");
        /// <summary>
        /// The m assignment reg ex
        /// </summary>
        private static readonly Regex mAssignmentRegEx = new Regex(@"([^<>=!][=][^=])");
        /// <summary>
        /// The m greater smaller regex
        /// </summary>
        private static Regex mGreaterSmallerRegex = new Regex(@"([<][^>]|[^<][>])");

        /// <summary>
        /// The m quantization bit array
        /// </summary>
        private static readonly Regex mQuantizationBitArray = new Regex(@"[A-Za-z_]+[A-Za-z0-9_]*\[[\d]+\][,]*[\s]*");

        /// <summary>
        /// Trim strips every leading and trailing parenthesis, e.g. "(a,b)" becomes "a,b".
        /// </summary>
        private static readonly char[] mBracesTrimmer = new[] { '(', ')' };

        #endregion

        #region Fields

        /// <summary>
        /// The current token used for naming generic terms
        /// </summary>
        private static char currentToken;

        /// <summary>
        /// The compiled evaluator
        /// </summary>
        private IEvaluatorBase mEvaluator;

        /// <summary>
        /// The m old designator
        /// </summary>
        private static string mOldDesignator = string.Empty;

        /// <summary>
        /// The m new designator
        /// </summary>
        private static string mNewDesignator = string.Empty;

        /// <summary>
        /// The m reserved functions
        /// </summary>
        private static readonly string[] mReservedFunctions = new[] { "and",
                                                                            "or",
                                                                            "not",
                                                                            "true",
                                                                            "false",
                                                                            "abs",
                                                                            "acos",
                                                                            "asin",
                                                                            "atan",
                                                                            "der",
                                                                            "grad",
                                                                            "ln",
                                                                            "log10",
                                                                            "min",
                                                                            "max",
                                                                            "sin",
                                                                            "cos",
                                                                            "tan",
                                                                            "pow",
                                                                            "sqrt",
                                                                            "old",
                                                                            "dt",
                                                                    "intg",
                                                                    "timer",
                                                                    "counter",
                                                                    "toggle",
                                                                    "latch",
                                                                    "bitmask",
                                                                    "edge",
                                                                    "lowpass",
                                                                    "brakebal"  // RACE related cpu signal
                                                                    };

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public bool isInitialized 
        {
            // True only after an init call has compiled and instantiated an evaluator.
            get { return mEvaluator != null; }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Checks the name with predefined reserved function names.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns><c>true</c> if name is a reserved function name; otherwise, <c>false</c>.</returns>
        public static bool isReservedName(string name)
        {
            // The name is lower-cased, so the check ignores case. A null name throws
            // NullReferenceException.
            for (int i = mReservedFunctions.Length - 1; i >= 0; i-- )
            {
                if (mReservedFunctions[i] == name.ToLower())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// formula 'evaluator'-initializer, where 'x' stands for the possible unknown variable.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="variableName">Name of the unknown variable (x in formula evaluator)</param>
        /// <returns><c>true</c> if [is initialized] [the specified expression]; otherwise, <c>false</c>.</returns>
        public bool init(string expression, string variableName)
        {
            // The generated eval method names its parameter x, so the variable is renamed to x
            // first. For example, "2*speed+1" with "speed" becomes "2*x+1". Matching is
            // case-sensitive, and #...# device names are left untouched.
            return init(replaceDesignator(expression, variableName, "x"));
        }

        /// <summary>
        /// The match evaluator logical ops
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns>System.String.</returns>
        private static string matchEvaluatorLogicalOps(Match match)
        {
            // Only the exact lower-case words are mapped, which is why checkFormulaSyntax
            // lower-cases the formula before this runs. Every other designator is returned
            // unchanged.
            switch (match.Value)
            {
                case "and":
                    return "&&";
                case "or":
                    return "||";
                default:
                    return match.Value;
            }
        }

        /// <summary>
        /// The match evaluator assign
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns>System.String.</returns>
        private static string matchEvaluatorAssign(Match match)
        {
            // A match is three characters: the one before '=', the '=' itself and the one after.
            // Both neighbours are kept, so "a=b" becomes "a==b". "<=", ">=", "!=" and "==" never
            // match.
            return string.Format("{0}=={1}", match.Value[0], match.Value[2]);
        }

        /// <summary>
        /// Matches the replacer function.
        /// </summary>
        /// <param name="m">The <see cref="Match" /> instance.</param>
        /// <returns>The substitute of the old designator.</returns>
        private static string MatchEvaluatorDesignator(Match m)
        {
            // mOldDesignator and mNewDesignator hold the values stored by the latest
            // replaceDesignator call.
            return MatchEvaluatorDesignator(m, designator => string.Equals(designator, mOldDesignator));
        }

        /// <summary>
        /// Matches the replacer function.
        /// </summary>
        /// <param name="m">The <see cref="Match" /> instance.</param>
        /// <returns>The substitute of the old designator.</returns>
        private static string MatchEvaluatorDesignatorCaseInsensitive(Match m)
        {
            // The comparison ignores case, so old name "Speed" also replaces "SPEED".
            return MatchEvaluatorDesignator(m, designator => string.Compare(designator, mOldDesignator, true) == 0);
        }

        /// <summary>
        /// Matches the replacer function.
        /// </summary>
        /// <param name="m">The <see cref="Match" /> instance.</param>
        /// <param name="isOldDesignator">The function to evaluate if the given designator match.</param>
        /// <returns>
        /// The substitute of the old designator.
        /// </returns>
        private static string MatchEvaluatorDesignator(Match m, Func<string, bool> isOldDesignator)
        {
            // substitute the entire matched string if it matches the given characters
            if (m.Value[0] == '#')
            {
                // In device-name mode only #...# matches are renamed, and the # delimiters are
                // kept: "#Speed#" becomes "#x#" for new name "x". Bare identifiers are then left
                // alone; outside that mode the reverse holds.
                if (isDeviceName && isOldDesignator(m.Value.Trim(new char[] { '#' })))
                {
                    return "#" + mNewDesignator + "#";
                }
            }
            else if(!isDeviceName && isOldDesignator(m.Value))
            {
                return mNewDesignator;
            }

            // Anything other than the old designator is returned as matched, so the text stays
            // unchanged.
            return m.Value;
        }

        /// <summary>
        /// Checks the formula syntax.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="definedFunctions">The defined functions.</param>
        /// <returns>String representation of any error or null if everything is alright.</returns>
        public static string checkFormulaSyntax(string expression, DefinedFunctionDict definedFunctions)
        {
            // first check brackets
            int pos;
            // Bracket balance is checked on the raw input, so the reported position refers to the
            // text as typed.
            if (-1 != (pos = checkBracketsCount(expression)))
            {
                return string.Format(App.Properties.Resources.strBracketCountNotMatch, pos);
            }

            // Lower-casing lets "AND" and "OR" in any case reach matchEvaluatorLogicalOps.
            var formula = expression.ToLower();

            // replace logical operators (they are handled as functions)
            formula = mDesignatorRegEx.Replace(formula, matchEvaluatorLogicalOps);

            // replace equal operator
            formula = mAssignmentRegEx.Replace(formula, matchEvaluatorAssign);

            var sb = new StringBuilder(formula);
            // Spaces are removed after the "=" rewrite, so "a = b" has already become "a == b".
            // They are removed before the "<>" rewrite, so "< >" also becomes "!=".
            sb.Replace(" ", string.Empty);
            if (sb.Length < 1)
                return App.Properties.Resources.strEmptyFormulaError;

            sb.Replace("<>", "!=");

            // get all terms from expression
            var termsDict = new Dictionary<string, string>(); //terms will be placed from outer to inner (sorted in reverse order)
            // This works on a copy, so sb keeps the full formula for the compile check. The
            // dictionary maps call names to their argument text, and generic term names to bracket
            // contents.
            splitIntoTerms(true, new StringBuilder(sb.ToString()), termsDict);

            if (definedFunctions != null)
            {
                foreach (KeyValuePair<string, string> kvPair in termsDict)
                {
                    if (definedFunctions.ContainsKey(kvPair.Key))
                    {
                        // Only whole-word occurrences of the name are swapped for
                        // LocalLibFunction, and the argument text stays. The lambda returns that
                        // text literally, so a '$' in it is not read as a substitution pattern.
                        DefinedFunction definedFunction = definedFunctions[kvPair.Key];
                        // Arguments are counted by commas, so "a,b" gives 2.
                        int parameterCount = kvPair.Value.Split(new[] { ',' }).Length;
                        // check for right parameter count
                        if (definedFunction.CountParameters != parameterCount)
                        {
                            return string.Format("wrong parameter count in {0}.", kvPair.Key);
                        }
                        // replace it with the local functionality
                        sb = new StringBuilder(Regex.Replace(sb.ToString(), @"\b" + Regex.Escape(kvPair.Key) + @"\b", m => definedFunction.LocalLibFunction));
                    }
                }
            }

            // find all variables (without functions)
            var variableMatches = mDesignatorRegEx.Matches(formula);

            // Each identifier found in the lower-cased formula is declared once as "int name=0;"
            // so the expression can compile. Defined functions that have a LocalLibFunction are
            // excluded.
            var variableDeclarationList = new Dictionary<string, string>();

            for (int i = variableMatches.Count - 1; i >= 0; i--)
            {
                var designatorName = variableMatches[i].Value;

                if (definedFunctions == null ||
                    !definedFunctions.ContainsKey(designatorName) ||
                    definedFunctions[designatorName].LocalLibFunction == null)
                {
                    // check if match is not already defined or a function
                    if (!variableDeclarationList.ContainsKey(designatorName))
                    {
                        //there are no name parts
                        variableDeclarationList.Add(variableMatches[i].Value, variableMatches[i].Value);
                    }
                }
            }

            // check if the formula can be evaluated by running the code
            CSharpCodeProvider codeProvider = new CSharpCodeProvider();
            // This compile only checks syntax. Warnings are ignored through WarningLevel 0 and
            // HasErrors, and testMethod is not called here.
            var compilerParameters = new CompilerParameters();
            compilerParameters.IncludeDebugInformation = false;
            compilerParameters.GenerateInMemory = true;
            compilerParameters.WarningLevel = 0;

            compilerParameters.ReferencedAssemblies.Add("System.dll");
            // This assembly is referenced so that "using RaceCon.Common" in the generated source
            // resolves.
            compilerParameters.ReferencedAssemblies.Add(typeof(FormulaEvaluator).Assembly.Location);
            var source = new StringBuilder();
            source.Append("using System;");
            source.Append("using RaceCon.Common;");

            source.Append("namespace RaceCon.Common");
            source.Append("{");
            source.Append("class FormulaTester");
            source.Append("{");
            source.Append("double testMethod()");
            source.Append("{");
            // variable definitions
            foreach (KeyValuePair<string, string> kvPair in variableDeclarationList)
            {
                source.AppendFormat("int {0}=0;{1}", kvPair.Key, Environment.NewLine);
            }
            // The formula sits on its own line, so an error column counts from the start of the
            // rewritten formula. That text has its spaces removed and its operators replaced, so
            // the column is only close to the position in the input.
            source.Append("return System.Convert.ToDouble(\n");
            source.Append(sb);
            source.Append( "\n);}}}" );

            var results = codeProvider.CompileAssemblyFromSource(compilerParameters, new[] { source.ToString() });
            // Correct the syntax of the reported error message.
            if (results.Errors.HasErrors)
            {
                // Only the first error is reported. "&&" and "||" are mapped back to "AND" and
                // "OR" so the message matches the formula's own notation.
                var error = results.Errors[0];
                var sbError = new StringBuilder(error.ErrorText);
                sbError.Replace("&&", "AND");
                sbError.Replace("||", "OR");
                return string.Format("{0} (about character position: {1})", sbError, error.Column);
            }
            return null;
        }

        /// <summary>
        /// Checks the brackets count.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <returns>-1 in case no match</returns>
        public static int checkBracketsCount(string formula)
        {
            // Returns the index of the first ')' that closes nothing. Otherwise it returns the
            // last index when some '(' stays open, and -1 when balanced. For example, "a)(" gives
            // 1, "(a" gives 1 and "(a)" gives -1.
            int brackerCounter = 0;
            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] == '(')
                {
                    brackerCounter++;
                }
                else if (formula[i] == ')')
                {
                    brackerCounter--;
                }

                if (brackerCounter < 0)
                {
                    // invalid bracket count
                    return i;
                }
            }
            if (brackerCounter != 0)
            {
                return formula.Length - 1;
            }
            return -1;
        }

        /// <summary>
        /// Replaces the designator.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="oldDesignator">The old designator.</param>
        /// <param name="newDesignator">The new designator.</param>
        /// <param name="caseSensitive">if set to <c>true</c> [case sensitive].</param>
        /// <returns>Updated input string.</returns>
        public static string replaceDesignator(string source, string oldDesignator, string newDesignator, bool caseSensitive = true, bool isDeviceName=false)
        {
            // Null or empty input is returned as is.
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            // These are kept in static fields because the MatchEvaluator callbacks receive only
            // the Match.
            mOldDesignator = oldDesignator;
            mNewDesignator = newDesignator;
            FormulaEvaluator.isDeviceName =  isDeviceName;

            // A source containing any identifier followed by [digits], e.g. "bits[3]", is returned
            // unchanged as a whole.
            var quantizationBitArrayMatch = mQuantizationBitArray.Match(source);
            if (quantizationBitArrayMatch.Success)
            {
                // cannot support designator replacement into quantization bitarray string
                return source;
            }

            // The cast gives the conditional expression a type, since two method groups have none
            // on their own. mDesignatorRegEx matches either a name starting with a letter or
            // underscore, or a #...# device name.
            return mDesignatorRegEx.Replace(source, caseSensitive ? MatchEvaluatorDesignator : (MatchEvaluator)MatchEvaluatorDesignatorCaseInsensitive);
        }

        /// <summary>
        /// Determines whether the specified formula is function.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <param name="matchIndex">Index of the match.</param>
        /// <returns>
        ///   <c>true</c> if the specified formula is function; otherwise, <c>false</c>.
        /// </returns>
        private static bool isFunction(string formula, int matchIndex)
        {
            // Tells whether the '(' at matchIndex directly follows the last designator before it,
            // i.e. opens a call. In "sin(x)", index 3 gives true; in "a*(b)", index 2 gives false.
            // matchIndex 0 always gives false.
            string sub = formula.Substring(0, matchIndex);

            if (sub.Length > 0)
            {
                var mc = mDesignatorRegEx.Matches(sub);

                MatchCollection matchCollection = mc;

                if (mc != null && matchCollection.Count > 0)
                {
                    int pos = matchCollection.Count - 1;

                    if (formula[matchCollection[pos].Index + matchCollection[pos].Value.Length] == '('
                        // not only the first level brace, all braces from here have to be validated
                        && matchCollection[pos].Index + matchCollection[pos].Value.Length == matchIndex)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the functions.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <param name="functionDict">The function dictionary.</param>
        /// <returns></returns>
        public static bool getFunctions(StringBuilder formula, Dictionary<string, string> functionDict)
        {
            // Repeatedly collapses innermost calls "name(args)" to just "name", recording name →
            // args. For example, "max(a,b)+1" becomes "max+1" with max → "a,b". A name needs at
            // least two characters to match, so "f(x)" is not collapsed. For a repeated name, only
            // the first argument text is kept.
            var retVal = false;
            string functionMatch;
            while ((functionMatch = formula.ToString()).Length > 0 &&
                   mFunctionStartRegEx.Match(functionMatch).Success)
            {
                var mc = mFunctionRegEx.Matches(functionMatch);
                MatchCollection matchCollection = mc;
                if (mc != null &&
                    matchCollection.Count > 0)
                {
                    for (var i = 0; i < matchCollection.Count; i++)
                    {
                        string value = matchCollection[i].Value;
                        int firstBrace = value.IndexOf('(');
                        string functionName = value.Substring(0, firstBrace);
                        string parameter = value.Substring(firstBrace, value.Length - firstBrace);
                        parameter = parameter.Trim(mBracesTrimmer);

                        if (!functionDict.ContainsKey(functionName))
                        {
                            functionDict.Add(functionName, parameter);
                        }
                        // StringBuilder.Replace swaps every occurrence of this exact call text,
                        // not only the matched one.
                        formula.Replace(value, functionName);
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Splits the into terms.
        /// </summary>
        /// <param name="firstCall">if set to <c>true</c> [first call].</param>
        /// <param name="formula">The formula.</param>
        /// <param name="termsDict">The terms dictionary.</param>
        public static void splitIntoTerms(bool firstCall, StringBuilder formula, Dictionary<string, string> termsDict)
        {
            if (firstCall)
            {
                // The token restarts at 'a' only on the outermost call, so generated names stay
                // unique across the recursion.
                currentToken = 'a';
            }
            var term = string.Empty;
            string match;
            while ((match = formula.ToString()).Length > 0 &&
                   match.IndexOf('(') != -1)
            {
                var mc = mTermRegEx.Matches(match);
                MatchCollection matchCollection = mc;
                var foundTerm = false;
                if (mc != null &&
                    matchCollection.Count > 0)
                {
                    for (var i = 0; i < matchCollection.Count; i++)
                    {
                        // Brackets that hold call arguments are left for getFunctions.
                        if (isFunction(match, matchCollection[i].Index))
                            continue;
                        foundTerm = true;

                        // replace term with generic term
                        term = matchCollection[i].Value;
                        // Each standalone bracket group becomes "__a", "__b", and so on, and its
                        // content is stored without the brackets. For example, "(a+b)*c" becomes
                        // "__a*c" with __a → "a+b".
                        string TermName = string.Format("__{0}", currentToken);

                        formula.Replace(term, TermName);
                        termsDict.Add(TermName, term.Trim(mBracesTrimmer));
                        currentToken++;
                    }
                }
                // The loop stops once only call brackets remain, since no further replacement
                // would happen.
                if (!foundTerm)
                    break;
            }

            // Collapsing calls can expose new standalone groups. "(sin(x)+1)*2" has none at first
            // and becomes "(sin+1)*2"; the recursive call then yields "__a*2" with __a → "sin+1".
            if (getFunctions(formula, termsDict))
            {
                // prevent endless loop ... don't call 'getFunctions' from within 'splitIntoTerms
                splitIntoTerms(false, formula, termsDict);
            }

            // no terms within the expression
            if (firstCall && termsDict.Count == 0)
            {
                // A formula with no brackets or calls is stored whole under "_a", with a single
                // underscore. For example, "a+b" gives _a → "a+b".
                term = string.Format("_{0}", currentToken);
                termsDict.Add(term, formula.ToString());
            }
        }

        /// <summary>
        /// formula 'evaluator'-initializer.
        /// </summary>
        /// <param name="expression">mathematical expression, represented in C# syntax EXCEPT including 'double x' as variables</param>
        /// <returns><c>true</c> if [is initialized] [the specified expression]; otherwise, <c>false</c>.</returns>
        public bool init(string expression)
        {
            try
            {
                CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                var compilerParameters = new CompilerParameters();
                compilerParameters.IncludeDebugInformation = false;
                compilerParameters.CompilerOptions = "/optimize";
                compilerParameters.GenerateInMemory = true;
                compilerParameters.ReferencedAssemblies.Add("System.dll");
                // Referencing this assembly makes the nested IEvaluatorBase interface visible to
                // the generated class.
                compilerParameters.ReferencedAssemblies.Add(typeof(FormulaEvaluator).Assembly.Location);
                var source = new StringBuilder();
                source.Append( "using System;" );
                source.Append( "using RaceCon.Common;" );
                source.Append( "namespace RaceCon.Common" );
                source.Append( "{" );
                source.Append( "public class Evaluator : RaceCon.Common.FormulaEvaluator.IEvaluatorBase" );
                source.Append( "{" );
                source.Append( "public double eval(double x)" );
                source.Append( "{" );
                source.Append( "return System.Convert.ToDouble(" );
                source.Append(expression);
                source.Append( ");" );
                source.Append( "}}}" );

                var results = codeProvider.CompileAssemblyFromSource( compilerParameters, new[] { source.ToString() } );
                // Errors also holds compiler warnings, so any warning is logged here and makes
                // init return false.
                foreach( CompilerError error in results.Errors )
                {
                    RcLogger.ErrorFormat( this, "Formula compiler error: {0}", error.ErrorText );
                }
                // A failed call leaves any earlier evaluator in mEvaluator, so isInitialized can
                // remain true.
                if( results.Errors.Count > 0 || results.CompiledAssembly == null )
                {
                    return false;
                }
                // The name must match the namespace and class written into the source above.
                var evalType = results.CompiledAssembly.GetType( "RaceCon.Common.Evaluator" );
                if( null == evalType )
                {
                    return false;
                }
                mEvaluator = (IEvaluatorBase)Activator.CreateInstance( evalType );

                return mEvaluator != null;
            }
            catch( Exception ex )
            {
                RcLogger.Error( this, "error while compiling assembly", ex );
            }
            return false;
        }

        /// <summary>
        /// Evaluates the specified expression by given variable
        /// </summary>
        /// <param name="x">The variable</param>
        /// <returns>value of the expression</returns>
        /// <exception cref="ApplicationException">Formula Evaluator failed, call the 'init' method first</exception>
        public double eval(double x)
        {
            // Throws until an init call has succeeded.
            if (mEvaluator == null)
            {
                throw new ApplicationException("Formula Evaluator failed, call the 'init' method first");
            }

            return mEvaluator.eval(x);
        }

        #endregion

        #region internal classes

        #region interface

        /// <summary>
        /// Interface for evaluation formulas
        /// </summary>
        public interface IEvaluatorBase
        {
            /// <summary>
            /// Evaluates the expression X  by given variable.
            /// </summary>
            /// <param name="x">The variable</param>
            /// <returns>value of expression X</returns>
            double eval(double x);
        }
        #endregion interface

        #endregion internal classes
    }
}
