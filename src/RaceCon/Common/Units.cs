using System;
using System.Collections.Generic;
using static RaceCon.Common.ECC;

namespace RaceCon.Common
{

    /// <summary>
    /// Converts x-axis values and orders unit groups.
    /// </summary>
    public static class Units
    {
        /// <summary>
        /// Converts a given value between resistance [ohm] and voltage [mV]
        ///
        /// It is assumed that the sensor resistance in series with the pull-up resistance forms 
        /// a classic voltage divider:
        ///
        /// U = R * U_Range / (R + R_Pullup)
        /// R = U * R_Pullup / (U_Range - U)
        ///
        /// </summary>
        /// <param name="srcUnit">Source unit</param>
        /// <param name="dstUnit">Destination unit</param>
        /// <param name="pullUp">The pull up value</param>
        /// <param name="uRange">The upper border of the voltage range (in mV)</param>
        /// <param name="value">The value to convert</param>
        /// <returns>Converted value</returns>
        public static double convert(XAxisUnits srcUnit, XAxisUnits dstUnit, uint pullUp, double uRange, double value)
        {
            if (srcUnit == dstUnit) // no conversion needed
            {
                return value;
            }

            double dividend = 0.0;
            double divisor = 0.0;

            if (dstUnit == XAxisUnits.mV)
            {
                // An open circuit (infinite resistance) reads the full range voltage, e.g. with
                // uRange 5000 it returns 5000.
                if (Double.PositiveInfinity == value)
                {
                    return uRange;
                }
                else
                {
                    dividend = value * uRange;
                    // Example: R 1000, pull-up 1000, uRange 5000 gives 5000000 / 2000 = 2500 mV.
                    divisor = value + pullUp;
                }
            }
            else if (dstUnit == XAxisUnits.ohm)
            {
                dividend = value * pullUp;
                // Example: U 2500, pull-up 1000, uRange 5000 gives 2500000 / 2500 = 1000 ohm.
                divisor = uRange - value;
            }

            // A zero divisor, such as a voltage equal to uRange, returns an infinity signed by the
            // dividend, and zero divided by zero returns negative infinity.
            if (0.0 == divisor)
            {
                if (0 < dividend)
                    return Double.PositiveInfinity;
                else
                    return Double.NegativeInfinity;
            }

            return dividend / divisor;
        }

        public static UnitGroup[] getSortedUnitGroups()
        {
            List<UnitGroup> groups = new List<UnitGroup>(ECCFile.Instance.BaseCon.UnitGroups);
            var defaultUnitGroup = ECCFile.Instance.BaseCon.getDefaultUnitGroup();
            // The default group is moved to the front and the other groups are sorted by name
            // after it.
            groups.Remove(defaultUnitGroup);
            groups.Sort((x, y) => x.Name.CompareTo(y.Name));
            groups.Insert(0, defaultUnitGroup);
            return groups.ToArray();
        }

    }

}
