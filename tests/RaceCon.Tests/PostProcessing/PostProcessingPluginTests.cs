using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;
using RaceCon.Common;
using RaceCon.ConfigurationPostProcessing;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;
using static RaceCon.Common.MS6DeviceDescription;

namespace RaceCon.Tests.PostProcessing
{
    /// <summary>
    /// A post-processing plugin built, packed and encrypted as the example plugin build does it
    /// (xbuild on 013's PostProcessingExample.proj, whose tasks come from RaceCon.exe), then decrypted
    /// as the platform does on a new program archive (PostProcessingPluginFileBuilder.DecryptPostProcessingPlugin
    /// into the builder's BaseDirectory) and run by the platform's configuration build
    /// (Platform.ConfigurationFileBuilder, used by the configuration download and the sync check).
    /// </summary>
    [Collection("Project model")]
    public class PostProcessingPluginTests : IDisposable
    {
        private const string Plugins =
            "using System.Linq; using RaceCon.ConfigurationPostProcessing;\n//metadata\n" +
            "public class Stamp : IPlatformConfigurationPostProcessor { public void Process(IPlatformConfigurationPostProcessorOperations ops) {\n" +
            "  var names = ops.GetConfigurationFileNames().ToList();\n" +
            "  ops.ReportWarning(\"seen \" + names.Count);\n" +
            "  ops.AddOrChangeConfigurationFile(\"plugin.txt\", System.Text.Encoding.ASCII.GetBytes(string.Join(\",\", names) + \"|\" + ops.GetConfigurationFile(names[0]).Length));  } }\n" +
            "public class Refuse : IPlatformConfigurationPostProcessor { public void Process(IPlatformConfigurationPostProcessorOperations ops) { ops.ReportError(\"refused\"); } }\n" +
            "public class Broken : IPlatformConfigurationPostProcessor { public void Process(IPlatformConfigurationPostProcessorOperations ops) { throw new System.InvalidOperationException(\"broken\"); } }\n" +
            "public class NotAPlugin { }\n";

        private static readonly string Root = FindRoot();
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "p013-" + Guid.NewGuid().ToString("N"));
        private readonly BoxModel mModel = new BoxModel();
        private readonly DLP mDescription = new DLP();
        private readonly PlatformLoggerMS6 mLogger = new PlatformLoggerMS6 { Name = "Logger", DevicePath = Guid.NewGuid() };

        public PostProcessingPluginTests()
        {
            MessageModel.clear();
            mLogger.DLP = mDescription;
            var vehicle = new Vehicle("Car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            vehicle.AddBoxElement(new BoxElement[] { mLogger }, false, -1);
        }

        public void Dispose()
        {
            MessageModel.clear();
            mModel.Dispose();
            try { Directory.Delete(mDir, true); } catch (IOException) { }
        }

        private static string FindRoot()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "RaceCon.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            return root;
        }

        /// <summary>The plugin assembly, as a plugin's own build makes it (the metadata as IPlatformConfigurationPostProcessor's remarks ask).</summary>
        private string Compile(string name, string requiredSupport)
        {
            string output = Path.Combine(mDir, name, "out") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(output);
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", typeof(IPlatformConfigurationPostProcessor).Assembly.Location }, output + name + ".dll");
            string metadata = requiredSupport == null ? "" : $"[assembly: System.Reflection.AssemblyMetadata(\"RequiredPluginSupport\", \"{requiredSupport}\")]\n";
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, Plugins.Replace("//metadata", metadata));
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
            return output;
        }

        /// <summary>The example's build: GetRequiredPluginSupport, then PackAndEncrypt over the output folder.</summary>
        private static string Pack(string output, string title)
        {
            var start = new ProcessStartInfo("xbuild", $"/nologo /v:minimal /p:PluginOutputPath={output} /p:AssemblyTitle={title} PostProcessingExample/PostProcessingExample.proj")
            {
                WorkingDirectory = Root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(start))
            {
                string log = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.True(process.ExitCode == 0, log);
                return log;
            }
        }

        /// <summary>
        /// A plugin built as its build does it: its required support from the GetRequiredPluginSupport
        /// task, then packed and encrypted (the example's build reports the same support).
        /// </summary>
        private string PackedPlugin(string name)
        {
            var support = new GetRequiredPluginSupport();
            Assert.True(support.Execute());
            string output = Compile(name, support.RequiredPluginSupport);
            Assert.Contains("RequiredPluginSupport: " + support.RequiredPluginSupport, Pack(output, name));
            return Path.Combine(output, name + ".rcp");
        }

        /// <summary>The description names the plugin; the .rcp is decrypted as a new program archive does it.</summary>
        private void Install(string rcp, string typeName)
        {
            mDescription.Features.PostProcessingPlugin = new MS6DeviceDescription.PostProcessingPlugin { PluginFile = Path.GetFileName(rcp), TypeName = typeName };
            typeof(PostProcessingPluginFileBuilder).GetMethod("DecryptPostProcessingPlugin", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { mLogger, rcp, new PostProcessingPluginFileBuilder(mLogger).BaseDirectory });
        }

        private static object Field(IConfigurationFileBuilder.LocationInfo info, string name) =>
            typeof(IConfigurationFileBuilder.LocationInfo).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);

        private List<IConfigurationFileBuilder.LocationInfo> Build()
        {
            var files = new List<IConfigurationFileBuilder.LocationInfo>();
            mLogger.ConfigurationFileBuilder.BuildConfiguration(files, false);
            return files;
        }

        private string[] Messages(LogLevel level) => MessageModel.Messages.Where(m => m.LogLevel == level).Select(m => m.Message).ToArray();

        [Fact]
        public void A_packed_and_encrypted_plugin_is_decrypted_loaded_and_processes_the_platform_configuration()
        {
            Install(PackedPlugin("Plug"), "Stamp");

            var files = Build();

            Assert.Empty(Messages(LogLevel.Error));
            string zip = Path.Combine(new PostProcessingPluginFileBuilder(mLogger).BaseDirectory, "Plug.zip");
            var added = files.Single(f => (string)Field(f, "TargetFile") == "plugin.txt");
            var before = files.TakeWhile(f => f != added).Where(f => Field(f, "TargetFile") != null).ToArray();
            var names = before.Select(f => (string)Field(f, "TargetFile")).ToArray();
            Assert.Equal(string.Join(",", names) + "|" + new FileInfo((string)Field(before[0], "SourceFile")).Length, File.ReadAllText((string)Field(added, "SourceFile")));
            Assert.Contains("seen " + names.Length, Messages(LogLevel.Warning));
            Assert.Equal(Crc32.getChecksumFromFile(zip), mLogger.ConfigurationChecksums[(int)IConfigurationFileBuilder.Checksum.POSTPROCESSINGPLUGIN]);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(zip), "Plug", "Plug.dll")));
        }

        private bool Ran(List<IConfigurationFileBuilder.LocationInfo> files) => files.Any(f => (string)Field(f, "TargetFile") == "plugin.txt");

        /// <summary>
        /// The program accepts a plugin whose required support has the major version of the task's
        /// answer and no higher minor version; one without the metadata is invalid.
        /// </summary>
        [Fact]
        public void A_plugin_requiring_no_support_version_or_a_newer_one_is_refused_and_not_run()
        {
            foreach (var (name, support, error) in new[] { ("Bare", null, App.Properties.Resources.strPPPInvalid), ("Major", "2.0.0.0", App.Properties.Resources.strPPPErrSupport), ("Minor", "1.1.0.0", App.Properties.Resources.strPPPErrSupport) })
            {
                MessageModel.clear();
                string output = Compile(name, support);
                Pack(output, name);
                Install(Path.Combine(output, name + ".rcp"), "Stamp");

                Assert.False(Ran(Build()), name);
                Assert.Equal(new[] { error }, Messages(LogLevel.Error));
            }
        }

        [Fact]
        public void A_missing_or_foreign_package_and_a_plugin_that_refuses_fails_or_is_no_plugin_are_reported()
        {
            // No package where the description points: decrypting warns, and the build cannot read the plugin.
            Install(Path.Combine(mDir, "Gone.rcp"), "Stamp");
            Assert.Equal(new[] { App.Properties.Resources.strPPPErrDecrypt }, Messages(LogLevel.Warning));
            Assert.Throws<FileNotFoundException>(() => Build());

            // A package not encrypted with the program's key (the plain zip): decrypting warns, extracting fails.
            MessageModel.clear();
            string rcp = PackedPlugin("Plug");
            string foreign = Path.Combine(mDir, "Foreign.rcp");
            File.Copy(Path.ChangeExtension(rcp, ".zip"), foreign);
            Install(foreign, "Stamp");
            Assert.Equal(new[] { App.Properties.Resources.strPPPErrDecrypt }, Messages(LogLevel.Warning));
            Assert.False(Ran(Build()));
            Assert.StartsWith(App.Properties.Resources.strPPPLoadErr, Messages(LogLevel.Error).Single());

            Install(rcp, "Refuse");
            foreach (var (type, error) in new[] { ("Refuse", "refused"), ("Broken", App.Properties.Resources.strPPPLoadErr + "broken") })
            {
                MessageModel.clear();
                mDescription.Features.PostProcessingPlugin.TypeName = type;
                Assert.False(Ran(Build()), type);
                Assert.Equal(new[] { error }, Messages(LogLevel.Error));
            }

            // A type that is no plugin is refused by the plugin's domain with strPPPErrImpl; that domain takes
            // the default domain's config, which under RaceCon.exe has the resources' binding redirect, under the
            // test host not, so only the load error's start is checked here.
            MessageModel.clear();
            mDescription.Features.PostProcessingPlugin.TypeName = "NotAPlugin";
            Assert.False(Ran(Build()));
            Assert.StartsWith(App.Properties.Resources.strPPPLoadErr, Messages(LogLevel.Error).Single());
        }
    }
}
