/*
 * Splits a string into a StringCollection on a separator, semicolon by default; null or empty
 * input gives an empty collection.
 */
using System;
using System.Collections.Specialized;

namespace NORREFEN.Common
{
    public static class StringOperations
    {
        public static StringCollection ToStringCollection(this String value,
                                                          Char separator = ';')
        {
            var result = new StringCollection();
            if (!String.IsNullOrEmpty(value))
            {
                // Empty pieces are dropped, so "a;;b;" gives "a" and "b", but whitespace-only
                // pieces are kept.
                var items = value.Split(new Char[] { separator },
                                        StringSplitOptions.RemoveEmptyEntries);

                result.AddRange(items);
            }

            return result;
        }
    }
}
