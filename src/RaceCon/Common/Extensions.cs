using System;
using Common.Logging;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using App.Properties;
using System.Text.RegularExpressions;
using System.Text;

namespace RaceCon.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Yields the zero-based bit positions set in the enum value, lowest first; for example
        /// 0b1010 yields 1 and 3. A value of zero yields nothing.
        /// </summary>
        public static IEnumerable<int> GetIndexesOfSetFlags(this Enum value)
        {
            // Conversion to UInt64 makes the right shift logical, so the loop ends for any
            // underlying type.
            var intValue = Convert.ToUInt64(value);
            int index = 0;

            while(intValue != 0)
            {
                if((intValue & 1) == 1)
                {
                    yield return index;
                }
                intValue >>= 1;
                index++;
            }
        }

        /// <summary>
        /// Atomic flags are enum members with exactly one bit set; zero and combined members are
        /// excluded.
        /// </summary>
        public static IEnumerable<T> GetAtomicFlags<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(x => x.GetIndexesOfSetFlags().HasExactlyOneElement());
        }

        /// <summary>
        /// Composite flags are members with two or more bits set.
        /// </summary>
        public static IEnumerable<T> GetCompositeFlags<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(x => x.GetIndexesOfSetFlags().HasMoreThanOneElement());
        }

        /// <summary>
        /// Decomposes a flags value into the declared single-bit members it contains.
        /// </summary>
        public static IEnumerable<T> GetUniqueFlags<T>(this T flags) where T : Enum
        {
            return GetAtomicFlags<T>().Where(x => flags.HasFlag(x));
        }

        /// <summary>
        /// Determines whether the sequence contains exactly the expected number of elements.
        /// </summary>
        /// <param name="source">The sequence.</param>
        /// <param name="expectedCount">The expected count.</param>
        /// <returns>True if the count matches.</returns>
        public static bool CountIs<T>(this IEnumerable<T> source, int expectedCount)
        {
            if( source == null )
                throw new ArgumentNullException("source");
            if( expectedCount < 0 )
                throw new ArgumentOutOfRangeException("expectedCount");

            // Takes one element beyond the expected count so a longer or infinite sequence is not
            // fully enumerated; for 1, a three-element sequence stops after two.
            return source.Take(expectedCount + 1).Count() == expectedCount;
        }

        /// <summary>
        /// Determines whether the sequence contains exactly one element.
        /// </summary>
        /// <param name="source">The sequence.</param>
        /// <returns>True if there is exactly one element.</returns>
        public static bool HasExactlyOneElement<T>(this IEnumerable<T> source)
        {
            return source.CountIs(1);
        }

        /// <summary>
        /// Determines whether the sequence contains at least the given number of elements.
        /// </summary>
        /// <param name="source">The sequence.</param>
        /// <param name="minimumLength">The minimum length.</param>
        /// <returns>True if the sequence is long enough.</returns>
        public static bool CountIsGreaterOrEqualTo<T>(this IEnumerable<T> source, int minimumLength)
        {
            if( source == null )
                throw new ArgumentNullException("source");
            if( minimumLength < 0 )
                throw new ArgumentOutOfRangeException("minimumLength");

            // Only the first minimumLength elements are enumerated; a length of 0 is always true.
            return source.Take(minimumLength).Count() == minimumLength;
        }

        /// <summary>
        /// Determines whether the sequence contains more than one element.
        /// </summary>
        /// <param name="source">The sequence.</param>
        /// <returns>True if there are at least two elements.</returns>
        public static bool HasMoreThanOneElement<T>(this IEnumerable<T> source)
        {
            return source.CountIsGreaterOrEqualTo(2);
        }

        /// <summary>
        /// Determines whether [is valid encoding] [the specified string].
        /// </summary>
        /// <param name="value">The string.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public static bool IsValidEncoding(this string value, Encoding encoding)
        {
            // Round-trips the string; characters the encoding cannot represent come back replaced,
            // making the comparison fail.
            byte[] bytes = encoding.GetBytes(value);
            string result = encoding.GetString(bytes);
            return value.Equals(result);
        }

        /// <summary>
        /// Performs a regex match and replace with this string and a specified group.
        /// </summary>
        /// <param name="mtc">A system regex match.</param>
        /// <param name="group">A specific group that should replaced.</param>
        /// <param name="source">The source string that contains the group in the regex.</param>
        /// <param name="replace">The replacement for the group.</param>
        /// <returns>A replaced group in a string.</returns>
        public static string Replace(this Match mtc, Group group, string source, string replace)
        {
            // The match argument is not used; only the group's index and length within source
            // matter, so source must be the string the match ran on.
            return source.Substring(0, group.Index) + replace + source.Substring(group.Index + group.Length);
        }

        /// <summary>
        /// Converts the double to a maybe infinity float.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static float ToSingle(this double value)
        {
            // Values beyond the float range are clamped to float.MaxValue or float.MinValue
            // instead of becoming infinite.
            if( float.IsPositiveInfinity(Convert.ToSingle(value)) )
                return float.MaxValue;
            if( float.IsNegativeInfinity(Convert.ToSingle(value)) )
                return float.MinValue;

            return Convert.ToSingle(value);
        }

        /// <summary>
        /// Appends end character if not present.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="endCharacter">The end character.</param>
        /// <returns>The string with end character.</returns>
        public static string WithTerminator(this string value, string endCharacter = "\0")
        {
            // Null or empty input returns only the terminator.
            if( string.IsNullOrEmpty(value) )
                return endCharacter;

            if( !value.EndsWith(endCharacter) )
                return value + endCharacter;

            return value;
        }

        /// <summary>
        /// Withes the forward slashes.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The path string with forward slashes.</returns>
        public static string WithForwardSlashes(this string path)
        {
            return path?.Replace("\\","/") ?? string.Empty;
        }

        /// <summary>
        /// Moves item in the collection.
        /// </summary>
        /// <typeparam name="T">Type of generic list.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="oldIndex">The old index.</param>
        /// <param name="newIndex">The new index.</param>
        /// <exception cref="System.ArgumentException" />
        public static void Move<T>(this List<T> list, int oldIndex, int newIndex)
        {
            // Both indexes must be valid for the current list; newIndex is applied after the
            // removal, so it refers to the shortened list.
            if(oldIndex < 0 || oldIndex >= list.Count
                || newIndex < 0 || newIndex >= list.Count)
            {
                throw new ArgumentException();
            }
            T item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);
        }

        /// <summary>
        /// Converts a string to an uint32 representation.
        /// </summary>
        /// <param name="addr">The string to be parsed.</param>
        /// <returns>The uint32 representation of the value.</returns>
        public static UInt32 ToUInt32Address(this string addr)
        {
            IPAddress ip = IPAddress.Parse(addr);
            // GetAddressBytes returns network order; on a little-endian machine the read value is
            // byte-swapped so the result has the first octet in the high byte.
            uint ipAddr = BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
            return BitConverter.IsLittleEndian ? Conversion.changeEndianess(ipAddr) : ipAddr;
        }

        /// <summary>
        /// Converts to the value to a valid directory.
        /// </summary>
        /// <param name="path">The value which should be converted in a directory.</param>
        /// <param name="defaultValue">The value which should be returned when no valid directory is found.</param>
        /// <returns>The value if value leads to a directory or the defaultValue.</returns>
        public static string ToDirectory(this string path, string defaultValue = "")
        {
            if( !string.IsNullOrEmpty(path) )
            {
                // A path that is not a directory, such as a file path, is reduced to its parent
                // directory before the existence check.
                if( !Directory.Exists(path) )
                {
                    path = IOOperation.GetDirectoryName(path);
                }

                if( !string.IsNullOrEmpty(path) && Directory.Exists(path) )
                {
                    return path;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the matching result for a regex pattern.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="rgxOptions">The RGX options.</param>
        /// <returns>Result of result pattern or empty string.</returns>
        public static string GetRegexMatchResult(this string input, string pattern, RegexOptions rgxOptions = RegexOptions.IgnoreCase)
        {
            Match match = Regex.Match(input, pattern, rgxOptions);

            return !match.Success ? string.Empty : match.Value;
        }

        /// <summary>
        /// Gets the value of an attribute form a xml node. Additionally a fallbackValue can be specified.
        /// </summary>
        /// <param name="variableXml">The xml node.</param>
        /// <param name="attribute">The attribute.</param>
        /// <param name="fallbackValue">The fallback value.</param>
        /// <returns>When the value is not existing or an error occurred, the fallbackValue otherwise the value for the attribute. When no fallback value is provided string.Empty</returns>
        public static string GetAttributeValueWithFallback(this XmlNode variableXml, string attribute, string fallbackValue = "")
        {
            // The fallback is used when the node, its attributes, the attribute name or the
            // attribute itself are missing; a present attribute with an empty value returns empty,
            // not the fallback.
            return variableXml != null && variableXml.Attributes != null && !string.IsNullOrEmpty(attribute) ? (variableXml.Attributes[attribute] != null ? variableXml.Attributes[attribute].Value ?? string.Empty : fallbackValue ?? string.Empty) : fallbackValue ?? string.Empty;
        }

        /// <summary>
        /// Converts a string to a byte array.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>A byte array.</returns>
        public static byte[] ToByteArray(this string value)
        {
            return System.Text.Encoding.ASCII.GetBytes(value);
        }

        /// <summary>
        /// Replaces a segment of a byte array with a replace value.
        /// </summary>
        /// <param name="target">The array that should be changed.</param>
        /// <param name="value">The value that should replace.</param>
        /// <param name="offset">The offset at which the replace should be applied.</param>
        /// <exception cref="ArgumentOutOfRangeException">If replace value plus offset are larger than the total target array length.</exception>
        public static void Replace(this byte[] target, byte[] value, int offset)
        {
            // Throws before copying so the target is never partly written.
            if( offset + value.Length > target.Length ) throw new ArgumentOutOfRangeException("offset");

            System.Buffer.BlockCopy(value,0,target,offset,value.Length);
        }

        /// <summary>
        /// Replaces value at given offset location.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <param name="offset"></param>
        /// <exception cref="ArgumentOutOfRangeException">If replace value plus offset are larger than the total target array length.</exception>
        public static void Replace(this byte[] target, byte value, int offset)
        {
            Replace(target,new[] { value },offset);
        }

        /// <summary>
        /// Replaces the specified offset value.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        /// <param name="offset">The offset.</param>
        public static void Replace(this byte[] target, ushort value, int offset)
        {
            // BitConverter uses machine byte order, so on little-endian machines the low byte
            // lands at offset.
            Replace(target,BitConverter.GetBytes(value),offset);
        }

        /// <summary>
        /// Replaces the specified offset value.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        /// <param name="offset">The offset.</param>
        public static void Replace(this byte[] target, uint value, int offset)
        {
            Replace(target,BitConverter.GetBytes(value),offset);
        }

        /// <summary>Adds the pairs to the dictionary; a key it already holds takes the pair's value.</summary>
        public static void AddRangeOverride<TKey, TValue>(this IDictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
            {
                target[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Yields all elements of the source sequence excluding any duplicates given the specified selector.
        /// For example, if a sequence of objects { A1, B1, C1, A2, B2, C2 } and A1 and B1 are considered to be
        /// equal, the resulting sequence would be { A1, C1, A2, B2, C2 }.
        /// </summary>
        /// <param name="source">The source sequence.</param>
        /// <param name="selector">The function that returns the distinct value to test for equality.</param>
        /// <returns>The sequence excluding any duplicates.</returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TDistinct>(this IEnumerable<TSource> source, Func<TSource, TDistinct> selector)
        {
            // The first item for each selector key is kept and later ones are skipped; keys are
            // compared with the default equality comparer.
            var yielded = new HashSet<TDistinct>();
            foreach( var item in source )
            {
                if( yielded.Add(selector(item)) )
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Split an enumerable into several small chunks.
        /// </summary>
        /// <typeparam name="T">Type of the enumerable.</typeparam>
        /// <param name="source">The whole enumerable.</param>
        /// <param name="chunkSize">The size of each chunk.</param>
        /// <returns>An enumerable of the different chunks.</returns>
        public static IEnumerable<IEnumerable<T>> ChunkBySize<T>(this IEnumerable<T> source,int chunkSize)
        {
            // The check runs only when enumeration starts, because this is an iterator method.
            if( chunkSize < 1 ) throw new ArgumentException("Chunk must be positive.");

            using(var enu = source.GetEnumerator())
            {
                while(enu.MoveNext())
                {
                    // A new buffer is allocated per chunk, so yielded chunks are not overwritten
                    // by later ones.
                    var buffer = new T[chunkSize];
                    int pos = 0;
                    do
                    {
                        buffer[pos] = enu.Current;
                        pos++;
                    } while(pos < chunkSize && enu.MoveNext());

                    // Only the last chunk can be short; for 5 items and size 2 the chunks hold 2,
                    // 2 and 1 items.
                    yield return pos == chunkSize ? buffer : buffer.Take(pos);
                }
            }
        }

        /// <summary>
        /// Gets the custom attribute from a specific property in a class.
        /// </summary>
        /// <typeparam name="T">Type of the attribute property.</typeparam>
        /// <param name="obj">The whole object.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="inherit">Indicates whether to search attributes in the inheritance chain.</param>
        /// <returns>The custom attribute of the property.</returns>
        public static T GetAttributeFromProperty<T>(this object obj, string propertyName, bool inherit = false) where T : Attribute
        {
            var attributes = obj.GetType().GetProperty(propertyName)?.GetCustomAttributes(typeof(T),inherit);
            return attributes == null || attributes.Length == 0 ? null : attributes[0] as T;
        }

        /// <summary>
        /// Gets the display name from property. If it is not available, the plain property name should be returned.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="inherit">Indicates whether to search attributes in the inheritance chain.</param>
        /// <returns>A usable display name.</returns>
        public static string GetDisplayNameFromProperty(this object obj, string propertyName, bool inherit = false)
        {
            return GetAttributeFromProperty<DisplayNameAttribute>(obj,propertyName,inherit)?.DisplayName ?? propertyName;
        }

        // a basic combinator that combines some existing hashcode with the supplied value
        public static int CombineHashCodesFromSequence(this object x, IEnumerable<object> xs)
        {
            if( x == null )
                throw new ArgumentNullException("x");

            int seed = x.GetHashCode();
            // Computes state times 33 XOR the element hash; a null element makes the whole
            // expression null, resetting the accumulated hash to 0.
            return xs.Aggregate(seed,(state,next) => (unchecked((state << 5) + state) ^ next?.GetHashCode()) ?? 0);
        }

        /// <summary>
        /// Combines the hash codes from sequence.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="xs">The xs.</param>
        /// <returns>The combined hash code.</returns>
        public static int CombineHashCodesFromSequence(this object x, IEnumerable xs)
        {
            return CombineHashCodesFromSequence(x,xs.Cast<object>());
        }

        /// <summary>
        /// A convenience wrapper which allows us to supply multiple 
        /// objects in the form of a parameter array.
        /// </summary>
        public static int CombineHashCodes(this object x, params object[] xs)
        {
            return x.CombineHashCodesFromSequence((IEnumerable<object>)xs);
        }

        /// <summary>
        /// A helper to yield a sequence of 1 (the supplied value).
        /// </summary>
        public static IEnumerable<T> AsSingleton<T>(this T x)
        {
            yield return x;
        }

        /// <summary>
        /// Executes a list of commands.
        /// </summary>
        /// <param name="commands">The commands.</param>
        public static void Execute(this IEnumerable<ICmd> commands)
        {
            foreach( var cmd in commands )
            {
                cmd.Execute();
            }
        }

        /// <summary>
        /// Replaces usual regex escape with a correct one when the targeted input is a serial port.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The matchable string with escaping characters.</returns>
        public static string RegexEscape(this string input)
        {
            if( string.IsNullOrEmpty(input) )
                return string.Empty;
            // Regex.Escape leaves hyphens unescaped, so they are escaped here to be literal even
            // inside a character class.
            return Regex.Escape(input).Replace("-","\\-");
        }

        /// <summary>
        /// For some assemblies which cannot be loaded via reference, this function tries explicitly loading them as embedded resource.
        /// </summary>
        /// <param name="embeddedPrefix">The prefix which is usually the project name.</param>
        public static void CreateAssemblyResolver(string embeddedPrefix)
        {
            EmbeddedPrefix = embeddedPrefix;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        }

        private static string EmbeddedPrefix;

        private static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                // Only assembly names starting with "Crypt" are resolved from resources; all
                // others return null so normal probing continues.
                if( !args.Name.StartsWith("Crypt") )
                    return null;

                // The resource name is the prefix, the simple assembly name and ".dll", e.g. a
                // prefix P and name CryptX gives "P.CryptX.dll".
                string strResource = EmbeddedPrefix + "." + new AssemblyName(args.Name).Name + ".dll";
                using(var stream = Assembly.GetEntryAssembly().GetManifestResourceStream(strResource))
                {
                    if( stream != null )
                    {
                        var buffer = new byte[stream.Length];
                        // A single Read call is assumed to fill the whole buffer.
                        stream.Read(buffer,0,buffer.Length);
                        return Assembly.Load(buffer);
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static void ConfigureLogger()
        {
            // Initialize logging
            LogConfiguration.ReconfigureLog4NetLogging(RcSettings.Default.LogDepth);

            // The working set is divided by 1024000 for the megabyte figure.
            RcLogger.InfoFormat(typeof(Extensions),"Start of {0}\nCommandLine:{1}\t\t\nOperating system:{2}\nProcessorCount:\t{3}\nWorkingset:\t\t{4}\nCLR Version:\t\t{5}\nMonitor count:\t{6}\nRunning as {7} process",
                Application.ProductName + " (" + Application.ProductVersion + ")",
                Environment.CommandLine,
                Environment.OSVersion.ToString() + (Environment.Is64BitOperatingSystem ? " (64Bit)" : " (32Bit)"),
                Environment.ProcessorCount,
                (Environment.WorkingSet / 1024000).ToString("N0") + " MBytes",
                Environment.Version,
                SystemInformation.MonitorCount,
                (Environment.Is64BitProcess ? "64 Bit" : "32 Bit"));
        }

        /// <summary>
        /// Returns false after showing an error box when a required file fails to load; the ECC
        /// file is loaded first and only when requested.
        /// </summary>
        public static bool LoadRequiredFiles(bool loadEcc = false)
        {
            if( loadEcc )
            {
                try
                {
                    ECCFile.Load();
                }
                catch
                {
                    MessageBox.Show(App.Properties.Resources.strErrECCFile,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Hand);
                    return false;
                }
            }

            try
            {
                ProfetFile.Load();
            }
            catch
            {
                MessageBox.Show(App.Properties.Resources.strErrPROFETFile,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }
    }
}
