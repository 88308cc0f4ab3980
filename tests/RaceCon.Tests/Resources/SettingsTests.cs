using System.Configuration;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Resources
{
    public class SettingsTests
    {
        [Fact]
        public void EveryDefaultConvertsToItsSettingType()
        {
            foreach (SettingsProperty property in RcSettings.Default.Properties)
            {
                var value = RcSettings.Default[property.Name];
                if (property.DefaultValue is string text && text.Length > 0)
                    Assert.True(value != null && property.PropertyType.IsInstanceOfType(value), property.Name);
            }
            Assert.Equal("Device Channels", RcSettings.Default.strDeviceChannelsFolderName);
        }
    }
}
