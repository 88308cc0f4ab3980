using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using QFAgent.Helpers.FileEntries;
using Xunit;
using Agent = QFAgent.QfAgent;

namespace RaceCon.Tests.Programs
{
    /// <summary>
    /// xUnit creates an instance per test and disposes it afterwards, so each test gets and removes
    /// its own folder.
    /// </summary>
    public class QFAgentTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private string CreateReport(string name)
        {
            Directory.CreateDirectory(mFolder);
            string zipFile = Path.Combine(mFolder, name);
            using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                // An explicit folder entry; the rebuilt report keeps it as "logs/".
                zip.CreateEntry("logs/");
                foreach (string entry in new[] { "textdump.txt", "logs/RaceCon.log", "RaceCon_dump_1.mdmp" })
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                    {
                        writer.Write("content of " + entry);
                    }
                }
            }
            return zipFile;
        }

        /// <summary>
        /// Reads a private instance field of the agent by name.
        /// </summary>
        private static T Get<T>(Agent agent, string field) => (T)typeof(Agent).GetField(field, Private).GetValue(agent);

        [Fact]
        public void ListsTheFilesOfTheReport()
        {
            using (Agent agent = new Agent(CreateReport("RaceCon_1.0_Dump_x.zip"), "RaceCon", "RaceCon.exe", "id"))
            {
                ListView list = Get<ListView>(agent, "lstCrashReportContent");
                Assert.Equal(new[] { "textdump.txt", "logs/RaceCon.log", "RaceCon_dump_1.mdmp" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(new[] { "Text file", "Text file", "Memory dump" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.Equal(new[] { true, false, true }, list.Items.Cast<ListViewItem>().Select(i => i.Font.Bold));
                Assert.Equal("content of textdump.txt", ((FileEntry)list.Items[0].Tag).PreviewText);
            }
        }

        /// <summary>Answers strUploadUrl with the test server's address, every other resource as built.</summary>
        private class UploadUrl : ResourceManager
        {
            private readonly string mUrl;
            /// <summary>
            /// Same base name and assembly as the built resources, so every other string still
            /// resolves.
            /// </summary>
            public UploadUrl(string url) : base("QFAgent.Properties.Resources", typeof(Agent).Assembly) { mUrl = url; }
            public override string GetString(string name, CultureInfo culture) => name == "strUploadUrl" ? mUrl : base.GetString(name, culture);
        }

        [Theory]
        [InlineData("OK", true)]
        [InlineData("FAILED", false)]
        public void SendsTheRebuiltReportToTheUploadServer(string answer, bool success)
        {
            // Port 0 makes the system pick a free port; the listener is stopped again so
            // HttpListener can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string url = $"http://127.0.0.1:{port}/feedback/upload/";
            // The generated Resources class caches its ResourceManager in this static field;
            // replacing it makes the upload URL resolve to the test server.
            FieldInfo resourceMan = typeof(Agent).Assembly.GetType("QFAgent.Properties.Resources").GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            object builtResources = resourceMan.GetValue(null);
            using (HttpListener server = new HttpListener())
            using (Agent agent = new Agent(CreateReport("RaceCon_1.0_Feedback_x.zip"), "RaceCon", "RaceCon.exe", "RC42"))
            {
                server.Prefixes.Add(url);
                server.Start();
                resourceMan.SetValue(null, new UploadUrl(url));
                try
                {
                    Get<TextBox>(agent, "txtName").Text = "Tester";
                    Get<TextBox>(agent, "txtCompany").Text = "Team";
                    Get<TextBox>(agent, "txtLastActions").Text = "Flashing";
                    // This file is excluded, so the uploaded zip must lack it.
                    Get<List<FileEntry>>(agent, "mZipFiles").Single(f => f.FileName == "logs/RaceCon.log").IncludeInDumpFile = false;

                    string copy = (string)typeof(Agent).GetMethod("MakeADumpFileCopy", Private).Invoke(agent, null);
                    typeof(Agent).GetMethod("RebuildZipFile", Private).Invoke(agent, new object[] { copy });
                    // The request is awaited before the send starts, so the server is already
                    // listening for it.
                    Task<HttpListenerContext> request = server.GetContextAsync();
                    Task send = Task.Run((Action)typeof(Agent).GetMethod("SendZipFileWorker", Private).Invoke(agent, new object[] { copy }));

                    // Blocks until the agent's request arrives.
                    HttpListenerContext context = request.Result;
                    Assert.Equal("RC42", context.Request.QueryString["id"]);
                    byte[] body;
                    using (MemoryStream received = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(received);
                        body = received.ToArray();
                    }
                    byte[] reply = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    // Closing the response sends the answer; "OK" counts as success, "FAILED" does
                    // not.
                    context.Response.Close();
                    send.Wait();

                    // the zip sent is the part between the file's header and the closing boundary
                    string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
                    Assert.Contains("filename=\"RaceCon_1.0_Feedback_x.zip\"", text);
                    // The first blank line ends the headers; +4 skips the "\r\n\r\n" itself.
                    int start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                    // The last "\r\n--" is the line break before the closing boundary.
                    int end = text.LastIndexOf("\r\n--", StringComparison.Ordinal);
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(body, start, end - start)))
                    {
                        // Sorted ordinally, since zip order is not asserted; AdditionalData.txt is
                        // added by the rebuild and the excluded log is gone.
                        Assert.Equal(new[] { "AdditionalData.txt", "RaceCon_dump_1.mdmp", "logs/", "textdump.txt" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                        Assert.Contains("Tester", new StreamReader(zip.GetEntry("AdditionalData.txt").Open()).ReadToEnd());
                    }
                    object result = typeof(Agent).GetField("mUploadResult", Private).GetValue(agent);
                    // Success is a public field of the result's type.
                    Assert.Equal(success, (bool)result.GetType().GetField("Success").GetValue(result));
                }
                finally
                {
                    // Puts the built resources back so other tests see the real upload URL.
                    resourceMan.SetValue(null, builtResources);
                }
            }
        }

        public void Dispose()
        {
            // Only created if the test built a report.
            if (Directory.Exists(mFolder))
            {
                Directory.Delete(mFolder, true);
            }
        }
    }
}
