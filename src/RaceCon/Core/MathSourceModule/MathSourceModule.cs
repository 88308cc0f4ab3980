/*
 * Checks and compiles math-channel formulas whose operands are channels, written either as a bare
 * name or as "#device#channel". They are compiled into a UPN buffer through TermParser, can be
 * rewritten into explicit "#device#" form, are kept consistent when a device or channel is
 * renamed, and are drawn as highlighted chips in a FastColoredTextBox.
 * getFormulaReferencedChannels is the common first step of getUpnString, checkMathFormula and
 * UpgradeFormula. It strips function names, keywords and constants, then resolves what is left
 * against a by-name lookup of the channel collection. getUpnString then rewrites the chosen
 * formula into "_device_channel" identifiers and binds each parser variable to a 1-based position
 * in the resolved channel list. The static regexes, function and keyword tables and the weakly
 * keyed lookup cache are shared by every call.
 */
using FastColoredTextBoxNS;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.GuiLayer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TermParserBridge;

namespace RaceCon.Core.MathSourceModule
{

    public static class MathSourceModule
    {
        /// <summary>
        /// Length of the scratch buffer that checkMathFormula hands to getUpnString; getUpnString
        /// sizes its byte output array from that buffer, so the parser writes at most this many
        /// entries.
        /// </summary>
        private const int MaxUPNSizeInBytes = 100;

        /// <summary>
        /// Limit on distinct channels resolved across all formulas given to
        /// getFormulaReferencedChannels together; with five distinct channels that method fails
        /// with the too-many-inputs message (5, 4).
        /// </summary>
        public const int MaxMathFormulaChannelRefs = 4;

        internal const string DefaultBooleanSuffix = "_boolean";

        /// <summary>
        /// Matches a word of letters and digits directly followed by optional spaces and "(", such
        /// as "max" in "max (a,b)", so function names can be removed before channel lookup. The
        /// pattern is a const, so using it above its declaration in this static initializer is
        /// fine.
        /// </summary>
        internal static Regex regExMathFunc = new Regex(REGEX_MATHFUNC_PATTERN, RegexOptions.IgnoreCase);

        private const string REGEX_MATHFUNC_PATTERN = @"\b[A-Z0-9]+\b(?=[ ]*[(])";

        /// <summary>
        /// Matches one operator, comparison, '!', whitespace, parenthesis or comma character.
        /// </summary>
        public static Regex upgradeMatcher = new Regex(@"[\+\-\*/%&\|\^\<\>=\!\s\(\),]");

        /// <summary>
        /// Group numbers of regExMathChannelReference: group 1 is the optional "#device#" prefix
        /// including its hashes, group 2 the channel name.
        /// </summary>
        internal const int GrpDev = 1;
        internal const int GrpChn = 2;

        public const string ParUPN = "UPN";
        
        /// <summary>
        /// The lookbehind demands start of text or a character that cannot be part of a name, so a
        /// name is only matched whole. Example: "#Engine#rpm*2" gives group 1 "#Engine#" and group
        /// 2 "rpm"; "2" is not matched because a name must start with a letter or underscore;
        /// "x_1[0]" is one name. A device name may hold any character except '#'.
        /// </summary>
        internal static Regex regExMathChannelReference = new Regex(@"(?<=^|[^a-z0-9_\[\]])(#[^#]*#)?([a-z_][a-z0-9_\[\]]*)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Definition of internal functions.
        /// all functions are to be inserted into the list in a case insensitive manner
        /// </summary>
        private static readonly Common.FormulaEvaluator.DefinedFunctionDict mDefinedFunctions = new Common.FormulaEvaluator.DefinedFunctionDict()
        {
            { "abs",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionAbs, 1) },
            { "acos",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionAcos, 1) },
            { "asin",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionAsin, 1) },
            { "atan",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionAtan, 1) },
            { "cos",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionCos, 1) },
            { "der",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionDer, 1) },
            { "grad",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionGrad, 1) },
            { "ln",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionIn, 1) },
            { "log10",   new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionLog10, 1) },
            { "max",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionMax, 2) },
            { "min",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionMin, 2) },
            { "sin",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionSin, 1) },
            { "pow",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionPow, 2) },
            { "sqrt",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionSqrt, 1) },
            { "tan",     new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionTan, 1) },
            {"old",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionOld, 0)},
            { "dt",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionDt, 0)},
            { "intg",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionIntg, 2)},
            {"timer",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionTimer, 1)},
            {"counter",  new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionCounter, 2)},
            {"toggle",   new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionToggle, 1)},
            {"latch",    new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionLatch, 2)},
            {"bitmask",   new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionBitmask, 2)},
            {"edge",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionEdge, 2)},
            {"lowpass",      new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionLowpass, 2)},
            {"brakebal", new Common.FormulaEvaluator.DefinedFunction(App.Properties.Resources.strFuncDescriptionBrakeBalance, 4)},
        };

        /// <summary>
        /// Defines the supported key word for math formulas in a case insensitive manner
        /// </summary>
        private static readonly IReadOnlyList<String> mDefinedKeywords = new List<string> { "true", "false", "and", "or", "xor", "not" };

        /// <summary>
        /// Resolves channels over all formulas but compiles only formulas[formulaIndex]. Returns
        /// true with the UPN in destination, or false with errMsg set; refChannels keeps whatever
        /// the resolution step produced.
        /// </summary>
        public static bool getUpnString(string ownerName,
                                         string[] formulas, int formulaIndex, bool allowEnhFunc,
                                         out List<MathSourceChannelModel> refChannels,
                                         List<string> vehicleMeasSrcChannelNames, double[] destination,
                                         out bool containsEnhFunc, out string errMsg,
                                         IEnumerable<MathSourceChannelModel> channelCache,
                                         IReadOnlyConstantItemCollection constants, bool includeInvisibleObjects = true)
        {
            // Out parameters get defaults first, so they are defined on every return path,
            // including those through the catch blocks.
            errMsg = null;
            containsEnhFunc = false;
            refChannels = null;

            try
            {
                // Channel resolution spans every formula, so refChannels and the indices bound
                // below are the same for each formula of one owner.
                if (!getFormulaReferencedChannels(formulas, out refChannels,
                    vehicleMeasSrcChannelNames, out errMsg, channelCache, constants, includeInvisibleObjects))
                {
                    return false;
                }

                // formulaIndex must lie inside formulas; an out-of-range index throws and ends in
                // the general catch, returning false with the exception message.
                string formula = formulas[formulaIndex];

                var matches = regExMathChannelReference.Matches(formula);
                // Walks matches from last to first so that text inserted or replaced at later
                // positions does not shift the Index of matches still to be processed.
                for (int i = matches.Count - 1; i >= 0; i--)
                {
                    var m = matches[i];
                    // Prefixed reference: string.Replace turns every occurrence of that "#device#"
                    // text into "_X_", where X is the identifier built from the device name.
                    if (m.Groups[1].Success)
                    {
                        var refDeviceName = Common.Conversion.BuildValidIdentifier(m.Groups[1].Value.Trim('#'));
                        //replace the external device reference with valid identifier
                        formula = formula.Replace(m.Groups[1].Value, $"_{refDeviceName}_");
                        RcLogger.Debug(typeof(MathSourceModel), "New formula: " + formula);
                    }
                    else
                    {
                        //Find channels with same name, add device prefix
                        var name = m.Groups[2].Value;
                        // Bare name: takes the first resolved channel with this name; names that
                        // were not resolved as channels, such as constants, get no prefix.
                        var refChannel = refChannels.FirstOrDefault(x => x.Name == name);
                        if (refChannel != null)
                        {
                            var refDeviceName = Common.Conversion.BuildValidIdentifier(refChannel.ParentDeviceName);
                            // Example: with "speed" resolved on device "Chassis", "a + speed"
                            // becomes "a + _X_speed", X being the identifier built from "Chassis",
                            // which is the variable form the loop below compares against.
                            formula = formula.Insert(m.Groups[2].Index, $"_{refDeviceName}_");
                            RcLogger.Debug(typeof(MathSourceModel), "New formula: " + formula);
                        }
                    }
                }

                RcLogger.Debug(typeof(MathSourceModel), "UPN string: " + formula);

                // A null owner name is passed to the parser as an empty string.
                using (var parser = new TermParser(formula, allowEnhFunc, ownerName ?? String.Empty))
                {
                    containsEnhFunc = parser.containsEnh();
                    // All variable names are read first with consecutive GetVar calls, and only
                    // then bound with SetVar and SetConst.
                    int numVars = parser.Vars();
                    var varList = new List<string>();
                    for (int i = 1; i <= numVars; i++)
                    {
                        varList.Add(parser.GetVar());
                    }
                    for (int i = 0; i < numVars; i++)
                    {
                        bool isFound = false;
                        string variable = varList[i];

                        // A variable "_X_name" is bound to the channel whose built device
                        // identifier and name produce exactly that text. The number passed is its
                        // 1-based position: for refChannels [rpm on Engine, speed on Chassis],
                        // "_X_speed" with X from "Chassis" gets 2.
                        for (int j = 0; j < refChannels.Count; j++)
                        {
                            MathSourceChannelModel refChannel = refChannels[j];
                            string devName = Common.Conversion.BuildValidIdentifier(refChannel.ParentDeviceName);
                            string chString = $"_{devName}_{refChannel.Name}";
                            if (chString == variable)
                            {
                                parser.SetVar(variable, refChannels.IndexOf(refChannel) + 1, toExpressionType(refChannel));
                                isFound = true;
                                break;
                            }
                        }

                        if (!isFound)
                        {
                            // Variables that match no channel are looked up by exact,
                            // case-sensitive name among the constants, and the constant's value is
                            // handed to the parser.
                            foreach (var c in constants)
                            {
                                if (Equals(c.Name, variable))
                                {
                                    parser.SetConst(variable, c.Value);
                                    isFound = true;
                                    break;
                                }
                            }
                            if (!isFound)
                            {
                                // An unresolved variable is only logged; compilation still
                                // proceeds and returns true.
                                RcLogger.Warn(typeof(MathSourceModule), $"{variable} not found in ref channels and in constant list!");
                            }
                        }
                    }

                    // The parser writes bytes; Array.Copy widens each byte into one element of the
                    // double buffer, so destination holds one byte value per element.
                    byte[] helper = new byte[destination.Length];
                    parser.output(helper);

                    Array.Copy(helper, destination, helper.Length); //Copy directly into the work buffer                
                    return true;
                }
            }
            catch (ParserException ex)
            {
                // Parser errors are reported with their description and the row and column they
                // occurred at.
                errMsg = String.Format(Resources.strTermParserErrorTemplate, ex.Error.GetDescription(), ex.Row, ex.Column);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            // Reached only after an exception; containsEnhFunc and refChannels may hold values set
            // before it.
            return false;
        }

        /// <summary>
        /// Finds the channels that all formulas reference and returns false with a message when a
        /// reference cannot be resolved or more than MaxMathFormulaChannelRefs distinct channels
        /// are found. Each formula is reduced to channel references first: function names, keywords
        /// and constants are removed, then every remaining name is looked up.
        /// </summary>
        public static bool getFormulaReferencedChannels(string[] formulas, out List<MathSourceChannelModel> refChannels,
           List<string> vehicleMeasSrcChannelNames, out string errorMsg, IEnumerable<MathSourceChannelModel> channelCache,
           IReadOnlyConstantItemCollection constants, Boolean includeInvisibleObjects = true)
        {
            errorMsg = null;
            refChannels = new List<MathSourceChannelModel>();

            // The by-name lookup is built once per channelCache instance and reused by later calls
            // with the same instance. It reflects the collection's content at first use, and the
            // table entry goes away when the collection is collected.
            var cache = InputChannelsByNameTable.GetValue(channelCache,
                _cache => _cache.GroupBy(x => x.Name).ToDictionary(g => g.Key, g => (IEnumerable<MathSourceChannelModel>)g));

            for (int formulaIdx = 0; formulaIdx < formulas.Length; formulaIdx++)
            {
                var formula = formulas[formulaIdx];
                Match functionMatch; //shall not be evaluated
                int searchStart = 0;

                //Remove all shall not be evaluated function matches from the formula
                while ((functionMatch = regExMathFunc.Match(formula, searchStart)).Success)
                {
                    // Index 0 has no preceding character, so the '#' test is only made for later
                    // matches.
                    if (functionMatch.Index != 0)
                    {
                        if (formula[functionMatch.Index - 1] == '#')
                        {
                            // Skipping past a kept match moves the search forward; without it the
                            // same match would be found again forever.
                            searchStart = functionMatch.Index + functionMatch.Length;
                            continue; //Function is preceded by hashtag meaning it is device function not a math function
                        }
                    }

                    // The search restarts at the same searchStart on the shortened text. Example:
                    // "max(a,b)+abs(c)" becomes "(a,b)+abs(c)" and then "(a,b)+(c)".
                    formula = formula.Remove(functionMatch.Index, functionMatch.Length);
                }

                //remove all key words;
                foreach (var keyword in mDefinedKeywords)
                {
                    // Keywords such as "and" or "true" are removed so they are not taken as
                    // channel names.
                    formula = Common.FormulaEvaluator.replaceDesignator(formula, keyword, string.Empty);
                }

                foreach (var constant in constants.Select(x => x.Name))
                {
                    // Match constants but exclude matches that are preceded by a "#" char.
                    var pattern = @"(?<=[+\-*/&|^<>=%(),]|\s|^)" + constant + @"(?=[+\-*/&|^<>=%(),]|\s|$)";
                    var constantMatches = Regex.Matches(formula, pattern);

                    foreach (Match constantMatch in constantMatches)
                    {
                        // A constant that has the same name as a vehicle measurement-source
                        // channel stays in the formula and is resolved as a channel.
                        if (!vehicleMeasSrcChannelNames.Contains(constantMatch.Value))
                        {
                            var correctedFormula = new StringBuilder(formula);
                            correctedFormula.Remove(constantMatch.Index, constantMatch.Length);
                            // The constant is replaced by as many spaces as it has characters, so
                            // the indices of the other matches of the same pass stay valid.
                            correctedFormula.Insert(constantMatch.Index, " ", constantMatch.Length);
                            formula = correctedFormula.ToString();
                        }
                    }
                }

                var matches = regExMathChannelReference.Matches(formula);
                foreach (Match m in matches)
                {
                    // Device name without hashes; empty when the reference has no prefix.
                    string devName = m.Groups[1].Value.Trim('#');

                    string name = m.Groups[2].Value;
                    var channels = cache.TryGetValue(name, out var cachedChannels) ? cachedChannels : Array.Empty<MathSourceChannelModel>();
                    // Without a prefix, the first channel with that name in channelCache order is
                    // taken, whatever its device. With a prefix, ParentDeviceName must equal the
                    // text between the hashes exactly.
                    var refChannel = channels.FirstOrDefault(x => string.IsNullOrEmpty(devName) || x.ParentDeviceName == devName);
                    if (refChannel == null)
                    {
                        // Only the first unresolved reference is reported; the loop still collects
                        // the resolvable ones.
                        if (string.IsNullOrEmpty(errorMsg))
                        {
                            errorMsg = String.Format(Resources.strRefChannelNotFound, devName, name);
                        }
                    }
                    else if (!refChannels.Contains(refChannel))
                    {
                        refChannels.Add(refChannel);
                    }
                }
            }

            //parse error leads to invalid result
            if (!String.IsNullOrEmpty(errorMsg))
            {
                return false;
            }

            // Example: six distinct channels give the too-many-inputs message with 6 and 4.
            if (refChannels.Count > MaxMathFormulaChannelRefs)
            {
                errorMsg = String.Format(Resources.strTooManyInputChannels, refChannels.Count, MathSourceModule.MaxMathFormulaChannelRefs);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Checks the validity of the specified formula.
        /// </summary>
        /// <param name="ownerName"></param>
        /// <param name="formulas"></param>
        /// <param name="vehicleMeasSrcChannelNames"></param>
        /// <param name="channelCache"></param>
        /// <param name="formulaIndex"></param>
        /// <param name="allowEnhFunc">if set to <c>true</c> [allow enh function].</param>
        /// <param name="containsEnhFunc">if set to <c>true</c> the formula contains any function that is enhanced</param>
        /// <param name="errMsg"></param>
        /// <param name="constants"></param>
        /// <returns></returns>
        internal static bool checkMathFormula(string ownerName, string[] formulas,
           List<string> vehicleMeasSrcChannelNames, IEnumerable<MathSourceChannelModel> channelCache,
           int formulaIndex, bool allowEnhFunc, out bool containsEnhFunc, out string errMsg,
           IReadOnlyConstantItemCollection constants)
        {
            containsEnhFunc = false;

            // An empty formula is rejected before any parsing with the please-enter-formula
            // message.
            if (string.IsNullOrEmpty(formulas[formulaIndex]))
            {
                errMsg = String.Format(Resources.strPleaseEnterFormula);
                return false;
            }

            //max. number of terms in UPN
            double[] destination = new double[MaxUPNSizeInBytes];

            // Compiles into the scratch buffer only to learn whether the formula is valid; the
            // resolved channels are discarded.
            return getUpnString(ownerName, formulas, formulaIndex, allowEnhFunc,
                out _, vehicleMeasSrcChannelNames, destination,
                out containsEnhFunc, out errMsg, channelCache, constants, false);
        }

        /// <summary>
        /// Upgrade formula to use hashtags if the formula includes channel from inside hte same device
        /// </summary>
        /// <param name="ownerName"></param>
        /// <param name="formulas"></param>
        /// <param name="vehicleMeasSrcChannelNames"></param>
        /// <param name="channelCache"></param>
        /// <param name="formulaIndex"></param>
        /// <param name="allowEnhFunc"></param>
        /// <param name="constants"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        internal static string UpgradeFormula(string ownerName, string[] formulas,
            List<string> vehicleMeasSrcChannelNames, IEnumerable<MathSourceChannelModel> channelCache,
            int formulaIndex, bool allowEnhFunc, out string errMsg,
            IReadOnlyConstantItemCollection constants)
        {
            // Returns the formula with every channel reference written in "#device#channel" form.
            // On an empty formula, on unresolved channels or after an exception, errMsg is set and
            // the text is returned as far as it was rewritten.
            var formula = formulas[formulaIndex];

            try
            {
                if (string.IsNullOrEmpty(formulas[formulaIndex]))
                {
                    errMsg = String.Format(Resources.strPleaseEnterFormula);
                    return formula;
                }

                if (!MathSourceModule.getFormulaReferencedChannels(formulas, out List<MathSourceChannelModel> refChannels,
                    vehicleMeasSrcChannelNames, out errMsg, channelCache, constants))
                {
                    return formula;
                }

                // Processed from last to first so insertions do not move the positions of earlier
                // matches.
                var matches = regExMathChannelReference.Matches(formula);
                //iter reverse to not break indices.
                for (int i = matches.Count - 1; i >= 0; i--)
                {
                    var m = matches[i];
                    if (m.Groups[1].Success)
                    {
                        var refDeviceName = m.Groups[1].Value.Trim('#');
                        //replace the external device reference with valid identifier
                        formula = formula.Replace(m.Groups[1].Value, $"#{refDeviceName}#");
                        RcLogger.Debug(typeof(MathSourceModel), "New formula: " + formula);
                    }
                    else
                    {
                        //Find channels with same name, add device prefix
                        var name = m.Groups[2].Value;
                        var refChannel = refChannels.FirstOrDefault(x => x.Name == name);
                        // Vehicle source channels stay bare; any other bare reference gets its
                        // device's raw name as prefix, e.g. "speed" on "Chassis" becomes
                        // "#Chassis#speed".
                        if (refChannel != null && !refChannel.IsVehicleSourceChannel)
                        {
                            var refDeviceName = refChannel.ParentDeviceName;
                            formula = formula.Insert(m.Groups[2].Index, $"#{refDeviceName}#");
                            RcLogger.Debug(typeof(MathSourceModel), "New formula: " + formula);
                        }
                    }
                }
            }
            catch (ParserException ex)
            {
                errMsg = String.Format(Resources.strTermParserErrorTemplate, ex.Error.GetDescription(), ex.Row, ex.Column);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return formula;
        }

        /// <summary>
        /// Verbal-conversion channels get their own parser expression type; every other channel,
        /// and a null one, gets MathOrTextConversion.
        /// </summary>
        private static TermParserBridge.ExprType toExpressionType(MathSourceChannelModel channel)
        {
            if (channel != null &&
                channel.IsVerbalConversion)
            {
                return TermParserBridge.ExprType.VerbalConversion;
            }
            else
            {
                return TermParserBridge.ExprType.MathOrTextConversion;
            }
        }

        internal static string getShortDescription(string text, int maxLength, bool removeNewLines)
        {
            // Newlines become spaces and the result is trimmed only when removeNewLines is set.
            string result = removeNewLines ? text.Replace(Environment.NewLine, " ").Trim() : text;
            if (result.Length > maxLength)
            {
                // Example: "abcdef" with maxLength 4 gives "abcd" followed by the ellipsis
                // resource; inserting at maxLength appends it.
                result = result.Substring(0, maxLength).Insert(maxLength, Resources.str3Dots);
            }
            return result;
        }

        #region Formula Upgrade

        /// <summary>
        /// Adjust dependent names within a module. This method is called when a device name or a channel name
        /// of a device inside the module is changed.
        /// </summary>
        /// <param name="sourceElement">The channel element changing the name</param>
        /// <param name="isDeviceNameChange">Indicates if the element name or the parent device name changed</param>
        /// <param name="oldName">The has type name changed from</param>
        /// <param name="newName">The has type name changed to</param>
        /// <param name="formula">The formula to adjust</param>
        /// <returns></returns>
        internal static bool AdjustFormulaFromNameChange(MathSourceChannelModel sourceElement, bool isDeviceNameChange, string oldName, string newName, ref string formula)
        {
            // Returns true when at least one reference was rewritten; the formula is rewritten
            // through the ref parameter.
            bool result = false;
            var matches = regExMathChannelReference.Matches(formula);
            // Walks matches from last to first so edits at later positions leave the indices of
            // earlier matches unchanged.
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                Match match = matches[i];
                var reffedDevName = match.Groups[1].Value.Trim('#');
                if (isDeviceNameChange)
                {
                    // Device rename: every prefix naming the old device is replaced, e.g.
                    // "#ECU#rpm" becomes "#ECU2#rpm" when ECU is renamed to ECU2.
                    if (match.Groups[1].Success && reffedDevName == oldName)
                    {
                        formula = match.Replace(match.Groups[1], formula, "#" + newName + "#");
                        result = true;
                    }
                }
                else
                {
                    if (match.Groups[2].Value != oldName)
                        continue;

                    //if reffed Internal or is prefixed with same device name -> change name
                    if ((sourceElement.IsVehicleSourceChannel && !match.Groups[1].Success) ||
                        (match.Groups[1].Success && reffedDevName == sourceElement.ParentDeviceName))
                    {

                        formula = match.Replace(match.Groups[2], formula, newName);
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adjust references in the module when device name or channel name changed 
        /// </summary>
        /// <param name="sourceElement"></param>
        /// <param name="isDeviceNameChange"></param>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static bool AdjustDependentNames(MathSourceChannelModel sourceElement, bool isDeviceNameChange, string oldName, string newName, ref string formula)
        {
            // Public entry for the same rewrite.
            return AdjustFormulaFromNameChange(sourceElement, isDeviceNameChange, oldName, newName, ref formula);
        }

        #endregion

        #region Formula Editor Interface

        internal static Common.FormulaEvaluator.DefinedFunctionDict getDefinedFunctions()
        {
            // Returns the same static instance on each call.
            return mDefinedFunctions;
        }

        internal static IReadOnlyList<string> getDefinedKeywords()
        {
            // Returns the same static list on each call.
            return mDefinedKeywords;
        }

        #endregion

        /// <summary>
        /// String.Format with "ECU" and "rpm" gives "#ECU#rpm", the form regExMathChannelReference
        /// splits into groups 1 and 2.
        /// </summary>
        public const String HashtagPatternFormat = "#{0}#{1}";

        /// <summary>
        /// Keys are held weakly, so a cached lookup lives only as long as the channel collection it
        /// was built from.
        /// </summary>
        static readonly ConditionalWeakTable<IEnumerable<MathSourceChannelModel>, Dictionary<string, IEnumerable<MathSourceChannelModel>>> InputChannelsByNameTable 
            = new ConditionalWeakTable<IEnumerable<MathSourceChannelModel>, Dictionary<string, IEnumerable<MathSourceChannelModel>>>();
    }

    /// <summary>
    /// Drawing of math source channel highlighting inside FCTB
    /// </summary>
    internal class MathSourceTextStyle : TextStyle
    {
        /// <summary>
        /// Device names a reference must use for ParseRange to highlight it.
        /// </summary>
        private readonly List<string> devices;
        /// <summary>
        /// Channels grouped by ParentDeviceName, in the order of the channel list given to the
        /// constructor.
        /// </summary>
        private readonly Dictionary<string, List<MathSourceChannelModel>> deviceChannelMap;

        public static MathSourceChannelModel GetChannelFromString(string value, Dictionary<string, List<MathSourceChannelModel>> deviceChannelMap)
        {
            // A null value is matched as an empty string; the result is null unless the text
            // starts with a known device and one of its channels.
            var m = MathFormulaHiglighter.DeviceChannelMatch.Match(value ?? string.Empty);
            // Passing the map's own keys as devices ensures the lookup inside IsValid finds the
            // device.
            IsValid(m, deviceChannelMap.Keys, deviceChannelMap, out _, out var chn);
            return chn;
        }

        public MathSourceTextStyle(List<string> devices, IEnumerable<MathSourceChannelModel> channelList) : base(null, null, FontStyle.Regular)
        {
            this.devices = devices;
            this.deviceChannelMap = new Dictionary<string, List<MathSourceChannelModel>>();
            foreach (var chn in channelList)
            {
                // Builds the per-device channel lists in one pass over the channels.
                if (!deviceChannelMap.ContainsKey(chn.ParentDeviceName))
                {
                    deviceChannelMap[chn.ParentDeviceName] = new List<MathSourceChannelModel> { chn };
                }
                else
                {
                    deviceChannelMap[chn.ParentDeviceName].Add(chn);
                }
            }
        }

        private static bool IsValid(Match m, IEnumerable<string> devices, Dictionary<string, List<MathSourceChannelModel>> deviceChannelMap, out string dev, out MathSourceChannelModel chn)
        {
            dev = null;
            chn = null;
            // The reference has to begin at the first character of the text, which is why
            // ParseRange always matches text that starts at a '#'.
            if (m?.Success == true && m.Index == 0)
            {
                if ((dev = devices.FirstOrDefault(x => x == m.Groups[1].Value)) != null)
                {
                    // A device found in devices must also be a key of deviceChannelMap. The
                    // channel name is compared exactly, and the first channel of that device with
                    // it is returned.
                    return (chn = deviceChannelMap[dev].FirstOrDefault(y => y.Name == m.Groups[2].Value)) != null;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the full "#device#channel" reference that the drawn range belongs to, even when
        /// the range covers only part of it. offset is the pixel shift from the range start back to
        /// the reference start, zero or negative.
        /// </summary>
        private bool ParseRange(Range range, out string dev, out MathSourceChannelModel chn, out string text, out int offset)
        {
            offset = 0;
            var tb = range.tb;
            text = range.Text;
            Match match = null;

            // Range starting at a '#': the text from there to line end is tried first, since the
            // range itself may hold only part of the reference.
            if (text.StartsWith("#"))
            {
                text = tb.GetRange(range.Start, new Place(int.MaxValue, range.Start.iLine)).Text;
                match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                if (IsValid(match, devices, deviceChannelMap, out dev, out chn))
                {
                    text = match.Groups[0].Value;
                    return true;
                }
            }

            // Either the range does not start with '#' (match is still null, which IsValid
            // rejects) or the attempt from its start failed, so the line is searched leftwards for
            // the reference start.
            if (!IsValid(match, devices, deviceChannelMap, out dev, out chn))
            {
                var bufferStart = tb.GetRange(new Place(0, range.Start.iLine), new Place(range.Start.iChar, range.Start.iLine)).Text;
                // Position of the last '#' before the range on the same line.
                var start = bufferStart.LastIndexOf('#');

                if (start < 0)
                    return false;

                text = tb.GetRange(new Place(start, range.Start.iLine), new Place(int.MaxValue, range.Start.iLine)).Text;
                match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                // The last '#' may be the one between device and channel, so the '#' before it is
                // tried as the reference start.
                if (!IsValid(match, devices, deviceChannelMap, out dev, out chn))
                {
                    if (start < 1)
                        return false;

                    start = bufferStart.LastIndexOf('#', start - 1);

                    if (start < 0)
                        return false;

                    // Example: in "a + #ECU#rpm" with the range at "rpm" (char 9), the '#' at 8
                    // gives "#rpm", which fails, and the '#' at 4 gives "#ECU#rpm", which is
                    // valid.
                    text = tb.GetRange(new Place(start, range.Start.iLine), new Place(range.End.iChar, range.Start.iLine)).Text;
                    match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                    if (!IsValid(match, devices, deviceChannelMap, out dev, out chn))
                        return false;
                }

                // In that example the offset is -5 character widths, so drawing starts at the
                // first '#'.
                offset -= tb.CharWidth * (range.Start.iChar - start);
            }

            text = match.Groups[0].Value;
            return true;
        }

        public override void Draw(Graphics gr, Point position, Range range)
        {
            // Normal text drawing runs first; the chip is painted over it.
            base.Draw(gr, position, range);

            // Nothing extra is drawn unless the range belongs to a known device-channel reference.
            if (!ParseRange(range, out var name, out var chn, out var text, out var offset)) return;

            FastColoredTextBox tb = range.tb;
            int charWidth = tb.CharWidth;

            // Chip width assumes every character is CharWidth wide.
            Rectangle rect = new Rectangle(position.X + offset, position.Y + 1, charWidth * text.Length, tb.CharHeight);
            using (var path = GraphicLib.RoundRectangle(rect, 3))
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.Control))
                {
                    gr.FillPath(brush, path);
                }

                gr.DrawPath(SystemPens.ControlDark, path);
            }

            // Covers "#device#": name plus two hashes, less half a character, e.g. name "ECU" at
            // CharWidth 8 gives 5*8-4 = 36 pixels.
            var width = (name.Length + 2) * charWidth;
            using (var path = GraphicLib.RoundRectangle(
                        new Rectangle(rect.X, rect.Y, width - (charWidth >> 1), rect.Height), 3))
            {
                gr.FillPath(Brushes.LightBlue, path);
            }

            float y = position.Y + tb.LineInterval / 2;
            // Text starts a third of a character left of the reference start, in integer division.
            float x = position.X + offset - charWidth / 3;

            string str = $" {name} ";
            // Drawing one character at a time keeps each glyph on the text box's fixed character
            // grid; spaces take the place of the two hashes.
            for (int i = 0; i < str.Length; ++i)
            {
                gr.DrawString(str[i].ToString(), tb.Font, SystemBrushes.ControlDarkDark, x, y, stringFormat);
                x += charWidth;
            }

            // Channel name in blue after the device label, advancing x by one character each.
            str = chn.Name;

            for (int i = 0; i < str.Length; ++i)
            {
                gr.DrawString(str[i].ToString(), tb.Font, Brushes.Blue, x, y, stringFormat);
                x += charWidth;
            }
        }
    }
}
