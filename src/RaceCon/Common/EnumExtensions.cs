using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Common
{
    public static class EnumExtensions
    {
        /// <remarks>
        /// This method receives the int values to[!] which 2^x the set flags correspond.
        /// </remarks>
        /// <param name="value"> An enum value (i.e. a combination of flags).</param>
        /// <returns></returns>
        public static IEnumerable<int> GetIndexesOfSetFlags(this Enum value)
        {
            // Convert.ToUInt64 throws OverflowException for negative values of a signed underlying
            // type, so only non-negative flag values work.
            var intValue = Convert.ToUInt64(value);
            var index = 0;
            while (intValue != 0)
            {
                // Bit indexes are yielded from lowest to highest. Example: 0b1010 (10) yields 1
                // and then 3. A zero value yields nothing.
                if ((intValue & 1) == 1)
                {
                    yield return index;
                }

                intValue >>= 1;
                index++;
            }
        }

        /// <remarks>
        /// Returns the values of the all enum values which have exactly one flag set.
        /// </remarks>
        /// <typeparam name="T"> An enum type.</typeparam>
        /// <returns></returns>
        public static IEnumerable<T> GetAtomicFlags<T>() where T:Enum
        {
            // A zero-valued member such as None has no set bits, so it is neither atomic nor
            // composite.
            return Enum.GetValues(typeof(T)).Cast<T>().Where(x => x.GetIndexesOfSetFlags().HasExactlyOneElement());
        }

        /// <remarks>
        /// Returns the values of the all enum values which have more than one flag set.
        /// </remarks>
        /// <typeparam name="T"> An enum type.</typeparam>
        /// <returns></returns>
        public static IEnumerable<T> GetCompositeFlags<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(x => x.GetIndexesOfSetFlags().HasMoreThanOneElement());
        }

        /// <summary>
        /// Returns the single-bit members contained in flags. Values defined twice under different
        /// names are returned once for each name.
        /// </summary>
        public static IEnumerable<T> GetUniqueFlags<T>(this T flags) where T : Enum
        {
            return GetAtomicFlags<T>().Where(x => flags.HasFlag(x));
        }
    }
}
