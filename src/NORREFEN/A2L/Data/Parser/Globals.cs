using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// Checks shared by the DCM/PAR and HEX/S19 parsers: limits of read values, characters a text
    /// value may not hold, and the summary of what a parse had to change.
    /// </summary>
    internal static class Globals
    {
        /// <summary> Characters a text value cannot carry in a quoted DCM string. </summary>
        private static readonly char[] ForbiddenCharacters = { '"', '\r', '\n' };

        /// <summary>
        /// Keeps a physical value within the hard limits (given in either order) and notes in the
        /// results, under the object's name, a value that had to be cut (error) or that lies
        /// outside the soft limits (warning). Returns the value to use.
        /// </summary>
        internal static double ContrainsValue(double value, double hardLimit1, double hardLimit2, double lowerSoftLimit, double upperSoftLimit,
            string name, string format, Dictionary<string, CopyMessage> results)
        {
            double lower = Math.Min(hardLimit1, hardLimit2);
            double upper = Math.Max(hardLimit1, hardLimit2);
            string text = String.IsNullOrEmpty(format) ? value.ToString(CultureInfo.InvariantCulture) : value.ToString(format, CultureInfo.InvariantCulture);
            if (value < lower || value > upper)
            {
                AddResult(results, name, String.Concat("The physical value '", text, "' violates the hard limits '", lower.ToString(CultureInfo.InvariantCulture), "' and '", upper.ToString(CultureInfo.InvariantCulture), "'."), CopyMessageTypes.Error);
                return value < lower ? lower : upper;
            }
            if (value < lowerSoftLimit || value > upperSoftLimit)
            {
                AddResult(results, name, String.Concat("The physical value '", text, "' violates the soft limits '", lowerSoftLimit.ToString(CultureInfo.InvariantCulture), "' and '", upperSoftLimit.ToString(CultureInfo.InvariantCulture), "'."), CopyMessageTypes.Warning);
            }
            return value;
        }

        private static void AddResult(Dictionary<string, CopyMessage> results, string name, string message, CopyMessageTypes type)
        {
            CopyMessage existing;
            if (results.TryGetValue(name, out existing))
            {
                existing.Merge(message, type);
            }
            else
            {
                results[name] = new CopyMessage(message, type);
            }
        }

        /// <summary>
        /// Whether the text is free of characters a DCM string cannot hold; a hit is traced as an
        /// error when reportError is set.
        /// </summary>
        internal static bool CheckForForbiddenCharacters(string value, bool reportError, string name)
        {
            bool clean = value == null || value.IndexOfAny(ForbiddenCharacters) < 0;
            if (!clean && reportError)
            {
                Trace.TraceError("The text value of '" + name + "' contains a character that a DCM string cannot hold (quote or line break).");
            }
            return clean;
        }

        /// <summary>
        /// Traces how many of the parsed objects had to be changed, and why.
        /// </summary>
        internal static void ShowParseResultsInTrace(Dictionary<string, CopyMessage> results, int objectCount)
        {
            int errors = results.Values.Count(m => m.Type == CopyMessageTypes.Error);
            int warnings = results.Values.Count(m => m.Type == CopyMessageTypes.Warning);
            Trace.TraceInformation("{0} objects parsed: {1} with errors, {2} with warnings.", objectCount, errors, warnings);
            foreach (var result in results)
            {
                if (result.Value.Type == CopyMessageTypes.Error)
                    Trace.TraceError("{0}: {1}", result.Key, result.Value.Message);
                else if (result.Value.Type == CopyMessageTypes.Warning)
                    Trace.TraceWarning("{0}: {1}", result.Key, result.Value.Message);
            }
        }
    }
}
