using System;
using System.Linq;
using System.Reflection;
using App.Properties;

namespace RaceCon.Common
{
    public static class Metadata
    {
        public static string GetCopyrightString()
        {
            var buildDateAttibute = Assembly.GetEntryAssembly().GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(a => a.Key == "BuildDate");

            string year;
            // DateTime.TryParse uses the thread's current culture, so the stored BuildDate text
            // must parse under it.
            if (buildDateAttibute != null &&
                DateTime.TryParse(buildDateAttibute.Value, out var buildDate)) // Release Build
            {
                year = buildDate.Year.ToString();
            }
            else //Debug Build
            {
                year = DateTime.Now.Year.ToString();
            }

            return $"\u00a9 {year} {Resources.strSplashCopyrightWithoutYearAndCSymbol}";
        }
    }
}
