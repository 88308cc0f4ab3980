using System;
using System.IO;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Common
{
    /// <summary>
    /// The settings are shared user state, and xUnit does not run tests of one collection in
    /// parallel.
    /// </summary>
    [Collection("User settings")]
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBack()
        {
            string before = RcSettings.Default.AppLastExportImportPath;
            string value = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                RcSettings.Default.AppLastExportImportPath = value;
                Assert.True(RcSettings.Save().IsSuccess);

                RcSettings.Default.AppLastExportImportPath = "changed, not saved";
                // Reload drops the unsaved change, which shows that the value really came from the
                // saved store.
                RcSettings.Default.Reload();
                Assert.Equal(value, RcSettings.Default.AppLastExportImportPath);
            }
            finally
            {
                // The user's earlier value is put back and saved even if the test fails.
                RcSettings.Default.AppLastExportImportPath = before;
                RcSettings.Save();
            }
        }
    }
}
