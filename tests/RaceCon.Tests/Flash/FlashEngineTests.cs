/*
 * The tests start each flash engine the way its dialog does and check the status events it raises
 * in order and the event that ends the run. Each test gets a fresh temp folder for the archives,
 * bundles and CNF files it writes. Run subscribes a collecting handler, starts the engine and
 * blocks until an event matches the finish predicate or eight seconds pass. The FTP cancel test
 * runs a small FTP responder on port 21 and a local shell on the configured Telnet port, and puts
 * the port setting back afterwards. The CNF checks call the static validation only and start no
 * flash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using RaceCon.DeviceLayer.FlashEcu;
using Xunit;

namespace RaceCon.Tests.Flash
{
    /// <summary>
    /// The flash engines started as the flash dialogs start them, with a firmware archive flashed to
    /// 127.0.0.1 (the address the PROFET file gives every unit), where no shell, FTP or SSH server
    /// answers: each reports its states and ends with its own error event.
    /// </summary>
    [Collection("User settings")]
    public sealed class FlashEngineTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new class instance for each test, so each test gets its own folder, named
        /// by a dash-free GUID.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "flash-" + Guid.NewGuid().ToString("N"));

        public FlashEngineTests() => Directory.CreateDirectory(mDir);

        /// <summary>
        /// The recursive delete removes every archive, bundle and CNF file the test wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(mDir, true);

        /// <summary>A program archive as UnpackPST reads it: an unencrypted zip holding the flash control file.</summary>
        private string Archive(params (string name, string text)[] entries)
        {
            // ZipArchiveMode.Create opens the file with FileMode.CreateNew, so Archive can run
            // only once per test; every test here builds at most one archive.
            string file = Path.Combine(mDir, "firmware.pst");
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                foreach (var (name, text) in entries)
                {
                    // Disposing the writer flushes the text into the entry and closes the entry
                    // stream before the next entry is created or the zip is closed.
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                    {
                        writer.Write(text);
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// The archive holds only a control file with an empty root element and no
        /// DeviceDescription.xml.
        /// </summary>
        private string Pst() => Archive(("gpst_info.xml", "<?xml version=\"1.0\"?><IXDALIN_ECU_FLASH_CONTROL_FILE />"));

        /// <summary>Starts the flash and collects its events up to the one that finishes it.</summary>
        private static List<T> Run<T>(Action<EventHandler<T>> subscribe, Action start, Func<T, bool> finished)
        {
            var events = new List<T>();
            // The handler may run on a thread other than the test's, so the list is locked and the
            // end is signalled through the event.
            var done = new ManualResetEventSlim();
            subscribe((s, e) =>
            {
                lock (events) events.Add(e);
                // Events raised after the finishing one are still added until the copy below is
                // taken.
                if (finished(e)) done.Set();
            });
            start();
            Assert.True(done.Wait(8000), "the flash did not end");
            // The copy is taken under the lock, so later events cannot change the list the test
            // checks.
            lock (events) return events.ToList();
        }

        private static List<FlashFirmware.FlashEventArgs> Run(FlashFirmwareBase flash) =>
            Run<FlashFirmware.FlashEventArgs>(h => flash.Events += h, flash.StartFlash, e => e.Finished);

        [Fact]
        public void Firmware_flash_loads_the_archive_and_ends_with_the_connection_error_when_nothing_answers()
        {
            // FlashCtrl's OK: the unit's name and address, the archive the user chose
            using (var flash = new FlashFirmware("MS6", Pst(), "127.0.0.1"))
            {
                var events = Run(flash);

                // Only the non-error events are compared: two LOADING_CONFIG reports, then
                // CONNECTING_TO_ECU. The connection error comes last.
                Assert.Equal(new[] { FlashFirmware.StatusId.LOADING_CONFIG, FlashFirmware.StatusId.LOADING_CONFIG, FlashFirmware.StatusId.CONNECTING_TO_ECU },
                    events.Where(e => !e.Error).Select(e => e.Status).ToArray());
                var error = events.Last();
                Assert.True(error.Error);
                Assert.Equal(string.Format(App.Properties.Resources.strFlashErrorConnecting, "MS6"), error.ErrorTitle);
                Assert.Equal(App.Properties.Resources.strTelnetConnectFailed, error.ErrorDetails);
            }
        }

        [Fact]
        public void Firmware_flash_of_an_archive_whose_logger_takes_ssh_connects_over_ssh()
        {
            // Here the archive holds only a DeviceDescription with one DLP entry whose RemoteShell
            // is Ssh, and no control file.
            string pst = Archive(("DeviceDescription.xml", "<DeviceDescription HostIP=\"127.0.0.1\"><DLP PID=\"2\" DeviceType=\"DLP\" Description=\"Logger\" RemoteShell=\"Ssh\" /></DeviceDescription>"));
            using (var flash = new FlashFirmware("MS6", pst, "127.0.0.1"))
            {
                var error = Run(flash).Last();

                // the SSH shell is asked first, not the Telnet one
                Assert.Equal(string.Format(App.Properties.Resources.strFlashErrorConnecting, "MS6"), error.ErrorTitle);
                // Only the prefix is checked, since the rest of the details text is not fixed
                // here.
                Assert.StartsWith("Remote shell service connection failed", error.ErrorDetails);
            }
        }

        [Fact]
        public void Firmware_flash_of_an_unreadable_archive_ends_with_the_archive_error_before_connecting()
        {
            string file = Path.Combine(mDir, "broken.pst");
            // Plain text, not a zip, so reading the archive fails in the first state.
            File.WriteAllText(file, "not an archive");
            using (var flash = new FlashFirmware("MS6", file, "127.0.0.1"))
            {
                var events = Run(flash);

                Assert.Equal(FlashFirmware.StatusId.LOADING_CONFIG, events[0].Status);
                // One LOADING_CONFIG report and then the archive error. No connecting state is
                // reached.
                Assert.Equal(2, events.Count);
                Assert.Equal(App.Properties.Resources.strErrorPstTitle, events[1].ErrorTitle);
                Assert.Equal(App.Properties.Resources.strErrorReadPst, events[1].ErrorMessage);
            }
        }

        [Fact]
        public void Firmware_flash_stops_without_an_error_when_the_first_state_is_cancelled()
        {
            using (var flash = new FlashFirmware("MS6", Pst(), "127.0.0.1"))
            {
                var events = new List<FlashFirmware.FlashEventArgs>();
                var first = new ManualResetEventSlim();
                // Every event the handler sees is answered with Cancel, so the first status
                // already asks the run to stop.
                flash.Events += (s, e) => { lock (events) events.Add(e); e.Cancel = true; first.Set(); };
                flash.StartFlash();
                Assert.True(first.Wait(8000));
                // The half-second pause lets any event raised after the cancel arrive before the
                // count is checked.
                Thread.Sleep(500);
                lock (events) Assert.Single(events);
            }
        }

        [Fact]
        public void Ftp_flash_loads_the_archive_and_ends_with_the_connection_error_when_nothing_answers()
        {
            // FTPFlashCtrl's OK: the unit's name, then the archive and the address
            var flash = new FlashFTPFirmware("MS6");
            var events = Run<FlashFTPFirmware.FlashEventArgs>(h => flash.Events += h,
                () => flash.StartFlash(new FlashFTPFirmware.FlashData(Pst(), "127.0.0.1")), e => e.Finished);

            // The FTP engine marks status reports with UpdateStatus, not by the absence of Error,
            // so the filter differs from the firmware test.
            Assert.Equal(new[] { FlashFTPFirmware.StatusId.LOADING_CONFIG, FlashFTPFirmware.StatusId.LOADING_CONFIG, FlashFTPFirmware.StatusId.CONNECTING_TO_ECU },
                events.Where(e => e.UpdateStatus).Select(e => e.Status).ToArray());
            // the error, then the plain end of the run
            var error = events[events.Count - 2];
            Assert.True(error.Error);
            Assert.Equal(string.Format(App.Properties.Resources.strFlashErrorConnecting, "MS6"), error.ErrorTitle);
            Assert.Equal(App.Properties.Resources.strTelnetConnectFailed, error.ErrorDetails);
            // The last event is the end of the run without an error, one event after the
            // connection error.
            Assert.False(events.Last().Error);
        }

        [Fact]
        public void Ftp_flash_with_a_flashing_description_stops_when_the_download_state_is_cancelled()
        {
            // a unit whose shell reports free space and whose FTP server takes any folder but lists nothing
            string pst = Archive(("gpst_info.xml", "<?xml version=\"1.0\"?><IXDALIN_ECU_FLASH_CONTROL_FILE />"),
                ("DeviceDescription.xml", "<DeviceDescription HostIP=\"127.0.0.1\"><Flashing MaxPST=\"1\" FreeSpace=\"1\" /></DeviceDescription>"));
            // The listener binds loopback port 21, so Start throws if another process already
            // holds that port.
            var ftp = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 21);
            ftp.Start();
            // A background thread, so a blocked AcceptTcpClient cannot keep the test process
            // alive.
            new Thread(() =>
            {
                try
                {
                    // Connections are served one at a time; ftp.Stop in the finally block makes
                    // AcceptTcpClient throw, and the catch ends the loop.
                    while (true)
                    {
                        using (var client = ftp.AcceptTcpClient())
                        using (var stream = client.GetStream())
                        {
                            var reader = new StreamReader(stream);
                            var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
                            writer.WriteLine("220 ready");
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                string verb = line.Split(' ')[0];
                                // USER gets 230, CWD 250, PWD 257 naming "/", and any other verb
                                // 502, so listings and transfers all get 502 replies.
                                writer.WriteLine(verb == "USER" ? "230 logged in" : verb == "CWD" ? "250 ok" : verb == "PWD" ? "257 \"/\" is the folder" : "502 not implemented");
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // the listener was stopped
                }
            }) { IsBackground = true }.Start();
            // The port setting is shared with other tests in the "User settings" collection, so
            // its value is saved here and restored in finally.
            int port = RaceCon.Common.RcSettings.Default.TelnetPortNumber;
            // The local shell answers the df command with a free-space line ending in the ">"
            // prompt.
            using (var shell = new RaceCon.Tests.DeviceLayer.TelnetClientTests.LocalShell(new Dictionary<string, string> { ["df"] = "123456 bytes free\r\n>" }))
            {
                RaceCon.Common.RcSettings.Default.TelnetPortNumber = shell.Port;
                try
                {
                    // FTPFlashProgressCtrl's Cancel, pressed while the content is downloaded: the request stays set
                    var flash = new FlashFTPFirmware("MS6");
                    var events = new List<FlashFTPFirmware.FlashEventArgs>();
                    bool cancel = false;
                    flash.Events += (s, e) =>
                    {
                        // Once the DOWNLOADING_PST_CONTENT status has been seen, cancel stays
                        // true, and every later event also carries CancelWanted.
                        cancel |= e.UpdateStatus && e.Status == FlashFTPFirmware.StatusId.DOWNLOADING_PST_CONTENT;
                        e.CancelWanted = cancel;
                        lock (events) events.Add(e);
                    };
                    // Run adds a second handler that waits for Finished; both handlers see every
                    // event, so the list above holds the whole run.
                    Run<FlashFTPFirmware.FlashEventArgs>(h => flash.Events += h,
                        () => flash.StartFlash(new FlashFTPFirmware.FlashData(pst, "127.0.0.1")), e => e.Finished);
                    // The extra two seconds let any event that followed the finishing one reach
                    // the list before it is checked.
                    Thread.Sleep(2000);

                    // the run ends with the cancelled download state (its args raised again, finished), and nothing follows it
                    lock (events)
                    {
                        // Distinct collapses the same args object raised twice, so exactly one
                        // distinct instance may carry Finished.
                        Assert.Single(events.Distinct(), e => e.Finished);
                        Assert.Equal(FlashFTPFirmware.StatusId.DOWNLOADING_PST_CONTENT, events.Last().Status);
                        Assert.True(events.Last().Finished);
                    }
                }
                finally
                {
                    // The setting is restored before the listener is stopped, whichever way the
                    // test ended.
                    RaceCon.Common.RcSettings.Default.TelnetPortNumber = port;
                    ftp.Stop();
                }
            }
        }

        [Fact]
        public void Rauc_update_ends_with_its_error_when_no_shell_answers()
        {
            string bundle = Path.Combine(mDir, "system.raucb");
            // A sixteen-byte file, written so the bundle path exists.
            File.WriteAllBytes(bundle, new byte[16]);
            using (var flash = new FlashFirmwareRauc("127.0.0.1", bundle))
            {
                // Single: the RAUC engine's error event is also its finishing event, with no
                // status reports before it.
                var error = Run(flash).Single();

                Assert.True(error.Error);
                Assert.Equal("RAUC System Update Error", error.ErrorTitle);
                Assert.StartsWith("Remote shell service connection failed", error.ErrorDetails);
            }
        }
    
        [Fact]
        public void Kwp_flash_without_an_interface_ends_with_the_interface_error_before_flashing()
        {
            // KWPFlashDlg's OK: the CNF file read, then the engine with the firmware file and baud rate
            string cnf = Path.Combine(mDir, "ecu.cnf");
            // A minimal CNF with only the ECU address and programming start address before the end
            // marker.
            File.WriteAllText(cnf, "ECU_ADDR: 0x10\r\nPROG_ST_ADDR: 0xF1\r\nKWP2000_END\r\n");
            string hex = Path.Combine(mDir, "firmware.hex");
            // An Intel HEX file holding only the end-of-file record, type 01.
            File.WriteAllText(hex, ":00000001FF\r\n");
            var flash = new KWPFwFlash(new RaceCon.FileWriter.CNFFile(cnf), hex, null, KWPFwFlash.EcuType.MS3_4, 10400);

            // no K-line interface registers a client: the run ends at once with the interface error, having sent nothing else
            var events = Run<KWPFwFlash.FlashEventArgs>(h => flash.mFlashEvents += new KWPFwFlash.FlashEventHandler(h), flash.Start, e => e.Finished);

            // The interface error and the finishing event arrive as two separate events.
            Assert.Equal(2, events.Count);
            Assert.True(events[0].Error);
            Assert.Equal("The ELRONEX-Box interface could not be opened.", events[0].ErrorMessage);
            Assert.True(events[1].Finished);
        }

        [Fact]
        public void Kwp_cnf_check_passes_a_listed_project_and_refuses_another()
        {
            // KWPFlashDlg's OK validates the CNF file read for the chosen ECU type
            string Cnf(string project)
            {
                // The file name is derived from the project name, with spaces replaced by
                // underscores.
                string file = Path.Combine(mDir, project.Replace(' ', '_') + ".cnf");
                File.WriteAllText(file, "PROJECT_NAME: " + project + "\r\nECU_ADDR: 0x10\r\nPROG_ST_ADDR: 0xF1\r\nPENDING_TIMEOUT: 5000\r\n"
                    + "KWP2000_TP: 0, 20, 25, 50, 55, 5000, 5\r\nHIGH_BDR: 0, 115200, 1, 1\r\nSECURITY_ACCESS_MODE: 0, 1, 1\r\n"
                    + "LOC_ROUTINE_ERASE: 1, 2, 0\r\nLOC_ROUTINE_CHK: 3, 4, 0\r\nERASE_MEM_AREA: 0, 1, 0, 0x1000, 0x1FFF\r\n"
                    + "SOURCE_MEM_AREA: 0, 1, 0, 0x1000, 0x1FFF\r\nDEST_MEM_AREA: 0, 1, 0, 0x1000, 0x1FFF\r\nKWP2000_END\r\n");
                return file;
            }

            // The two files differ only in PROJECT_NAME: "VDC Lite" passes for MS3_4, "Other" is
            // refused.
            Assert.True(KWPFwFlash.ValidateCNF(new RaceCon.FileWriter.CNFFile(Cnf("VDC Lite")), KWPFwFlash.EcuType.MS3_4));
            Assert.False(KWPFwFlash.ValidateCNF(new RaceCon.FileWriter.CNFFile(Cnf("Other")), KWPFwFlash.EcuType.MS3_4));
        }

        [Fact]
        public void Kwp_cnf_check_for_an_ms15_refuses_fewer_than_four_memory_segments()
        {
            // KWPFlashDlg's OK for an MS15: the flash writes segments 0, 2 and 3 of each area list
            string Cnf(int segments)
            {
                string file = Path.Combine(mDir, "ms15_" + segments + ".cnf");
                // For n segments, each of ERASE, SOURCE and DEST gets n lines covering
                // 0xi000–0xiFFF for i = 1..n. Cnf(3) gives nine lines, from 0x1000–0x1FFF up to
                // 0x3000–0x3FFF.
                string areas = string.Concat(Enumerable.Range(1, segments).SelectMany(i => new[] { "ERASE", "SOURCE", "DEST" }
                    .Select(kind => kind + "_MEM_AREA: 0, 1, 0, 0x" + i + "000, 0x" + i + "FFF\r\n")));
                File.WriteAllText(file, "PROJECT_NAME: VDC Lite\r\nECU_ADDR: 0x10\r\nPROG_ST_ADDR: 0xF1\r\nPENDING_TIMEOUT: 5000\r\n"
                    + "KWP2000_TP: 0, 20, 25, 50, 55, 5000, 5\r\nHIGH_BDR: 0, 115200, 1, 1\r\nSECURITY_ACCESS_MODE: 0, 1, 1\r\n"
                    + "LOC_ROUTINE_ERASE: 1, 2, 0\r\nLOC_ROUTINE_CHK: 3, 4, 0\r\n" + areas + "KWP2000_END\r\n");
                return file;
            }

            // Four segments of each kind pass the MS15 check; three are refused.
            Assert.True(KWPFwFlash.ValidateCNF(new RaceCon.FileWriter.CNFFile(Cnf(4)), KWPFwFlash.EcuType.MS15));
            Assert.False(KWPFwFlash.ValidateCNF(new RaceCon.FileWriter.CNFFile(Cnf(3)), KWPFwFlash.EcuType.MS15));
        }
    }
}
