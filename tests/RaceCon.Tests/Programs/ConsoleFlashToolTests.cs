using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RaceCon.Tests.Programs
{
    /// <summary>The console flash tool started as README's line starts it: its own exe under mono.</summary>
    public class ConsoleFlashToolTests
    {
        /// <summary>
        /// Starts the tool and returns its exit code with everything it wrote to standard output.
        /// </summary>
        private static (int code, string output) Run(string arguments)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test's output folder to the folder holding RaceCon.sln, so the
            // tool's build folder can be found from there.
            while (!File.Exists(Path.Combine(root, "RaceCon.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", "ConsoleFlashTool.exe " + arguments)
            {
                WorkingDirectory = Path.Combine(root, "ConsoleFlashTool", "bin", "Debug", "net48"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full output pipe cannot stall the
                // tool while the test waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                // Waits at most 120000 ms, two minutes, for the tool to exit.
                Assert.True(process.WaitForExit(120000));
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void HelpListsTheArgumentsAndExitCodes()
        {
            var (code, output) = Run("--help");
            Assert.Equal(0, code);
            Assert.Contains("--mode          One of [ECU_ID,FLASH,CLONE_EXTRACT,CLONE_APPLY,UPLOAD_SYSLOG]", output);
            Assert.Contains("2               Licensing error", output);
        }

        [Fact]
        public void AnUnknownArgumentEndsWithInvalidArguments()
        {
            var (code, output) = Run("--bogus");
            Assert.Equal(1, code);
            Assert.Contains("--bogus is not a supported argument.", output);
        }

        [Fact]
        public void WithoutALicenceThatAllowsFlashingItEndsWithTheLicensingError()
        {
            // No --license is given here, and exit code 2 is the licensing error listed by --help.
            var (code, output) = Run("--mode ECU_ID --device MS6");
            Assert.Equal(2, code);
            Assert.Contains("The selected license does not allow flashing.", output);
        }

        [Fact]
        public void ALicenceFileThatIsNotValidEndsWithInvalidArguments()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lic");
            // A licence with only a name and no signature.
            File.WriteAllText(file, "<LicenseProperties><LicenseName>Unsigned</LicenseName></LicenseProperties>");
            try
            {
                var (code, output) = Run("--mode ECU_ID --device MS6 --license " + file);
                Assert.Equal(1, code);
                Assert.Contains("The selected license is invalid.", output);
            }
            finally
            {
                // The licence file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
