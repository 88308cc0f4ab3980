using System;
using System.Text.RegularExpressions;

namespace GardeVik
{
    public static class Extensions
    {
        /// <summary>
        /// Escapes a string for regex usage. 
        /// Note: This escapes ALL regex characters, 
        /// therefore parentheses are escaped as well.
        /// </summary>
        public static string RegexEscape(this string input)
        {
            if (String.IsNullOrEmpty(input)) return String.Empty;
            // Regex.Escape leaves the hyphen as is, so it is escaped here as well for use inside
            // character classes.
            return Regex.Escape(input).Replace("-", "\\-");
        }
    }
}
