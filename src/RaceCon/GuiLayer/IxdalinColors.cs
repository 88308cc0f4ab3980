/*
 * Exposes the application's palette as static getters, each reading its color from the shared
 * settings object at call time, so a changed setting takes effect on the next call.
 */
using System.Drawing;

namespace RaceCon.GuiLayer
{
    public static class IxdalinColors
    {
        public static Color getDefaultBackgroundColor()
        {
            return RaceCon.Common.RcSettings.Default.IxdalinBlueBright;
        }
        public static Color getHeaderBackgroundColor()
        {
            return RaceCon.Common.RcSettings.Default.IxdalinHeaderBlue;
        }
        public static Color getDarkBackgroundColor()
        {
            return RaceCon.Common.RcSettings.Default.IxdalinBlueDark;
        }
        public static Color getBrightBackgroundColor()
        {
            return RaceCon.Common.RcSettings.Default.IxdalinGreyBright;
        }
        public static Color getMediumBackgroundColor()
        {
            return RaceCon.Common.RcSettings.Default.IxdalinBlueNormal;
        }
    }
}
