using System.Drawing;
using System.Reflection;
using App.Properties;
using RaceCon.Model;
using Xunit;

namespace RaceCon.Tests.Resources
{
    public class AppResourcesTests
    {
        [Fact]
        public void PrintedColourGoesThroughBothFormatStrings()
        {
            // 255, 16, 171 in hex are FF, 10, AB, which gives "#FF10AB".
            var text = new PrintAttribute.PrintTypeConverter().getPropertyValueString(Color.FromArgb(255, 16, 171), null);
            Assert.Contains("#FF10AB", text);
        }

        [Fact]
        public void CachedImagesLoadFromTheEmbeddedResources()
        {
            Assert.NotNull(CachedResources.Copy);
            Assert.Equal(new Size(16, 16), CachedResources.FeatLocked.Size);
            Assert.NotNull(App.Properties.Resources.app);
        }

        [Fact]
        public void TheSplashsCopyrightLineNamesTheProgramsCompanyAfterItsYear()
        {
            // Metadata.GetCopyrightString puts the symbol and the year before it
            string company = typeof(Box).Assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            // The resource holds only the company. The symbol and year are put in front of it
            // elsewhere.
            Assert.Equal(company, App.Properties.Resources.strSplashCopyrightWithoutYearAndCSymbol);
        }
    }
}
