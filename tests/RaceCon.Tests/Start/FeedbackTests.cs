using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using RaceCon.Common;
using RaceCon.Model;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The ribbon's "Send feedback..." item: Program.CreateAndSendFeedback packs the report zip
    /// and starts QFAgent (beside the program under strQFAgentFilename) with it.
    /// </summary>
    [Collection("User settings")]
    public class FeedbackTests
    {
        [Fact]
        public void FeedbackItemPacksTheReportWithTheUnsavedProjectAndStartsTheAgentWithIt()
        {
            Type program = typeof(BoxModel).Assembly.GetType("RaceCon.GuiLayer.Program", true);
            FieldInfo agentField = program.GetField("mQfAgentProcess", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo mainViewField = program.GetField("mMainView", BindingFlags.NonPublic | BindingFlags.Static);
            Form view = MainWindowTests.StartMainWindow();
            // the main window as Program.Main keeps it: the report takes its picture where the screen holds it all
            mainViewField.SetValue(null, view);
            // The program looks for the agent beside its own executable (Application.StartupPath); in
            // a test run that is the test host's folder, so the built agent is put there for the
            // test, and the agent finds its libraries in this test's output folder (MONO_PATH).
            string agentFile = Path.Combine(Application.StartupPath, App.Properties.Resources.strQFAgentFilename);
            string output = Path.GetDirectoryName(typeof(FeedbackTests).Assembly.Location);
            bool placed = !File.Exists(agentFile);
            if (placed)
            {
                File.Copy(Path.Combine(output, App.Properties.Resources.strQFAgentFilename), agentFile);
            }
            string monoPath = Environment.GetEnvironmentVariable("MONO_PATH");
            Environment.SetEnvironmentVariable("MONO_PATH", output);
            Process agent = null;
            var dialogs = new ModalAnswers(form => false);
            try
            {
                // the new project, never saved, goes with the feedback and stays unsaved
                var model = (IBoxModel)MainWindowTests.Get(view, "mModel");
                ((BarItem)MainWindowTests.Get(view, "btnSendFeedback")).PerformClick();
                Assert.True(string.IsNullOrEmpty(model.OpenProjectFileName));
                Assert.True(dialogs.Seen.Count == 0, string.Join("\n", dialogs.Seen));
                agent = (Process)agentField.GetValue(null);
                Assert.NotNull(agent);
                Assert.False(agent.HasExited);

                // the agent's argument is the zip, written to the log folder with the report and the logs
                string zipFile = agent.StartInfo.Arguments.Trim('"');
                Assert.Equal(agentFile, agent.StartInfo.FileName);
                Assert.StartsWith(ApplicationPaths.LogFilePath, zipFile);
                Assert.Contains("_Feedback_", Path.GetFileName(zipFile));
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                {
                    var names = zip.Entries.Select(e => e.FullName).ToList();
                    Assert.Contains("LicenseInformation.txt", names);
                    Assert.Contains(App.Properties.Resources.strTextDumpFilename, names);
                    Assert.Contains("Feedback.rlp", names);
                }
                File.Delete(zipFile);
            }
            finally
            {
                dialogs.Dispose();
                if (agent != null && !agent.HasExited)
                {
                    agent.Kill();
                    agent.WaitForExit(5000);
                }
                agentField.SetValue(null, null);
                mainViewField.SetValue(null, null);
                Environment.SetEnvironmentVariable("MONO_PATH", monoPath);
                if (placed)
                {
                    File.Delete(agentFile);
                }
                MainWindowTests.Close(view);
            }
        }
    }
}
