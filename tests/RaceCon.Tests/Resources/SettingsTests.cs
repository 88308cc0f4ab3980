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
                // The default as the settings provider reads it, whatever a user has saved since.
                var value = new SettingsPropertyValue(property).PropertyValue;
                // Defaults that are empty or not text are skipped. Any non-empty text must convert
                // to an instance of the setting's type.
                if (property.DefaultValue is string text && text.Length > 0)
                    Assert.True(value != null && property.PropertyType.IsInstanceOfType(value), property.Name);
            }
            // One known default is also checked by value.
            Assert.Equal("Device Channels", new SettingsPropertyValue(RcSettings.Default.Properties["strDeviceChannelsFolderName"]).PropertyValue);
        }
    }
}
