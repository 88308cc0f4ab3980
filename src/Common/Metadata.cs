using System.Linq;
using System.Reflection;

namespace Common
{
    public static class Metadata
    {
        public static string GetCopyrightString()
        {
            var assemblyMetadataAttribute = Assembly.GetEntryAssembly().GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(a => a.Key == "BuildDate");

            string year;
            // The year of the BuildDate metadata value is used when that entry exists and parses
            // as a date; otherwise the current year is used.
            if (assemblyMetadataAttribute != null
                && System.DateTime.TryParse(assemblyMetadataAttribute.Value, out var buildDate))
                year = buildDate.Year.ToString();
            else
                year = System.DateTime.Now.Year.ToString();

            return $"© {year} {App.Properties.Resources.strSplashCopyrightWithoutYearAndCSymbol}";
        }
    }
}
