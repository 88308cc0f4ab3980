/*
 * Supplies the GUI's theme colors through static getters, each returning one of four read-only
 * colors that are built once, when the class is first used.
 */
using System.Drawing;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Holds the color theme of the RaceConGuiApp.
    /// </summary>
    public static class IxdalinColors
    {
        private static readonly Color GreyBright = Color.FromArgb(221, 221, 221);
        private static readonly Color HeaderBlue = Color.FromArgb(32, 95, 139);
        private static readonly Color BlueBright = Color.FromArgb(199, 207, 220);
        private static readonly Color BlueDark = Color.FromArgb(93, 114, 154);

        /// <summary>
        /// The default background is BlueBright, not GreyBright; getBrightBackgroundColor returns
        /// GreyBright.
        /// </summary>
        public static Color getDefaultBackgroundColor()
        {
            return BlueBright;
        }

        public static Color getHeaderBackgroundColor()
        {
            return HeaderBlue;
        }

        public static Color getDarkBackgroundColor()
        {
            return BlueDark;
        }

        public static Color getBrightBackgroundColor()
        {
            return GreyBright;
        }
    }
}
