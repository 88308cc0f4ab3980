/*
 * Parses a license parameter string into a key/value dictionary and keeps the raw text for
 * ToString. Pipe-separated key:value pairs each become an entry. A lone pair without a pipe
 * becomes one entry. Text with neither separator is stored under "Server Result".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORREFENWrapperHelper.Wrapper
{
    public class LicenseParamHelper
    {
        #region Constructor
        private string licParams = string.Empty;
        public LicenseParamHelper(string param)
        {
            ParamDictionary = new Dictionary<string, string>();
            this.licParams = param;
            ParseParamString(param);
        }
        #endregion

        #region PrivateMethods
        public override string ToString()
        {
            return this.licParams;
        }

        public Dictionary<string, string> ParamDictionary { get; private set; }

        private void ParseParamString(string s)
        {
            try
            {
                // Any exception is caught, including one from a null string, and the dictionary
                // set by the constructor stays empty.
                if (!s.Contains("|"))
                {
                    if (s.Contains(":"))
                    {
                        // Only the first two parts are kept, so "A:1:2" maps A to 1.
                        string[] keyValue = s.Split(':');
                        ParamDictionary = new Dictionary<string, string>() { { keyValue[0], keyValue[1] } };

                    }
                    else
                    {
                        ParamDictionary = new Dictionary<string, string> { { "Server Result", s } };
                    }
                }
                else
                {
                    // Trailing pipes are trimmed first, so "A:1|B:2|" gives A→1 and B→2. A segment
                    // without a colon or a repeated key throws before assignment.
                    ParamDictionary = s.TrimEnd('|').Split('|').Select(x => x.Split(':')).ToDictionary(item => item[0], item => item[1]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

    }
}
