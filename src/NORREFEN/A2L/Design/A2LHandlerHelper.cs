/*
 * Static helpers shared by the designer: a culture-aware fixed-point formatter, and a palette of
 * nine base colors with a global index that the XDataSet constructors advance as data sets are
 * created.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Drawing;

namespace NORREFEN.A2L.Design
{
    internal static class A2LHandlerHelper
    {

        public static string ToDouble(double value, int decimalPlaces)
        {
            string numberFormat = "F" + decimalPlaces.ToString();
            return value.ToString(numberFormat, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Public and static, so it is shared by all data sets. Once it passes the last palette
        /// index, XDataSet falls back to random colors.
        /// </summary>
        public static int DataSetColorIndex = 0;
        public static Collection<Color> DataSetColors = new Collection<Color>(){
        Color.FromArgb(192, 0, 0), 
        Color.FromArgb(0, 0, 255), 
        Color.FromArgb(0, 128, 0), 
        Color.FromArgb(255, 128, 0), 
        Color.FromArgb(0, 255, 255), 
        Color.FromArgb(128, 128, 255), 
        Color.FromArgb(192, 128, 192), 
        Color.FromArgb(255, 255, 0), 
        Color.FromArgb(128, 128, 128)};
    }


}
