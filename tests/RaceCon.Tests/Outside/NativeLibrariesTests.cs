using System;
using System.IO;
using DraroTorRaceCon.DDUXEditor.Communication;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Outside
{
    public class NativeLibrariesTests
    {
        [Fact]
        public void DisplayEngineWithoutDisplayGivesNoInstanceAndErrors()
        {
            // The display editor starts the engine on a bundle; with no display fitted there is no
            // instance, and calls on it answer with an error code instead of failing.
            IntPtr app = CrankLib.GrApplicationCreate(Path.Combine(Path.GetTempPath(), "display.gapp"));
            Assert.Equal(IntPtr.Zero, app);
            Assert.NotEqual(0, CrankLib.GrApplicationSendEvent(app, "none", "event", "", IntPtr.Zero, 0));
            Assert.Equal(IntPtr.Zero, CrankLib.GrGetHWND(app));
        }

        [Fact]
        public void LastProjectFileKeepsItsPathAcrossWriteAndRead()
        {
            // The start reads the last project from an INI file and clears it, as Program does.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            try
            {
                Assert.Equal(string.Empty, IniFile.ReadIni(file, "lastproject", "path"));
                Assert.True(IniFile.WriteIni(file, "lastproject", "path", "/data/car.rcp"));
                Assert.True(IniFile.WriteIni(file, "other", "key", "1"));
                Assert.Equal("/data/car.rcp", IniFile.ReadIni(file, "lastproject", "path"));
                Assert.True(IniFile.WriteIni(file, "lastproject", "path", string.Empty));
                Assert.Equal(string.Empty, IniFile.ReadIni(file, "lastproject", "path"));
                Assert.Equal("1", IniFile.ReadIni(file, "other", "key"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
