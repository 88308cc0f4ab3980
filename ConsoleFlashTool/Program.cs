/*
 * Command-line tool that checks its arguments and license, then flashes an ECU, reads its ID,
 * clones it, or uploads its syslog. Main parses the arguments into Arguments and validates device,
 * mode, path and license before it branches. The PSU1.0 device goes to ProcessXCPonCAN, which
 * opens a CAN adapter through CreateCANDevice and drives an XCP layer directly. Every other device
 * is addressed by IP: ECU_ID returns at once, while flash, clone and syslog runs report through
 * HandleEvent. Those runs share the static finishedEvent, returnCode, lastStatus and counter, and
 * Main blocks on finishedEvent before returning returnCode as the exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using RaceCon;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.DeviceLayer.XCP;
using RaceCon.FileWriter;
using RaceCon.Model;
using RaceCon.Core;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using RaceCon.Common.CmdLine;

namespace ConsoleFlashTool
{
    sealed class Program
    {
        /// <summary>
        /// Executable file name without extension; shown in the help text and used to name the
        /// embedded assembly resolver in Main.
        /// </summary>
        static internal readonly string APP_NAME = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Parsed case-insensitively from --mode. PrintHelp picks mode names by position (1 for
        /// flash, 2 and 3 for clone, 4 for syslog), so reordering the members changes the help
        /// text.
        /// </summary>
        private enum Mode
        {
            ECU_ID,
            FLASH,
            CLONE_EXTRACT,
            CLONE_APPLY,
            UPLOAD_SYSLOG
        };

        /// <summary>
        /// The integer values are the process exit codes; the Description texts are what WriteState
        /// prints when no message is given and what PrintHelp lists.
        /// </summary>
        private enum ErrorCode
        {
            [Description("Finished successfully...")] SUCCESS = 0,
            [Description("Invalid arguments")]        INVALID_ARGS = 1,
            [Description("Licensing error")]          LICENSE = 2,
            [Description("Other error")]              PROCESS = 3
        };

        sealed class Arguments
        {
            /// <summary>
            /// Binds each command-line switch to a property of Arguments for Argument.Parse in
            /// Main; --doNotZip is a flag without a value, mapped to a bool.
            /// </summary>
            public static readonly ArgumentDefinition[] Definitions =
            {
                new ArgumentDefinition("--mode"      , true ).Map<Arguments>(a => a.Mode),
                new ArgumentDefinition("--device"    , true).Map<Arguments>(a => a.Device),
                new ArgumentDefinition("--path"      , false).Map<Arguments>(a => a.Path),
                new ArgumentDefinition("--location"  , false).Map<Arguments>(a => a.Location),
                new ArgumentDefinition("--license"   , false).Map<Arguments>(a => a.LicenseFilePath),
                new FlagArgumentDefinition("--doNotZip").Map<Arguments>(a => a.DoNotZip),
                new ArgumentDefinition("--can",       false).Map<Arguments>(a => a.can)
            };

            public string Mode { get; set; }
            public string LicenseFilePath { get; set; }
            public string Device { get; set; }
            public string Path { get; set; }
            public string Location { get; set; }

            public bool DoNotZip { get; set; }

            /// <summary>
            /// Raw --can value in the form Type:Port:NominalRate[:DataRate], split and checked in
            /// CreateCANDevice and used only for PSU1.0.
            /// </summary>
            public string can { get; set; }
        }

        /// <summary>
        /// Device key handled over XCP on CAN instead of by IP; Main adds it to the device
        /// dictionary with a null ProfetEcu so the device check accepts it.
        /// </summary>
        const string PSU1_0 = "PSU1.0";
        const string strMissPath = "Argument --path was not set";
        const string strMissMode = "Mode {0} is not supported for {1}!";
        /// <summary>
        /// Exit code shared by all paths. It starts as PROCESS, so a run that never reaches a
        /// success branch reports 3; HandleEvent, SetInfoText and ProcessXCPonCAN overwrite it.
        /// </summary>
        static ErrorCode returnCode = ErrorCode.PROCESS;

        /// <summary>
        /// Prints text through WriteState and discards the returned code; only when isError is true
        /// does it also mark the run as failed. Serves as the message callback for
        /// DevicePSU.GetFlashConfig and for informational lines.
        /// </summary>
        private static void SetInfoText(string text, bool isError = true)
        {
            WriteState(ErrorCode.PROCESS, text);
            if (isError)
            {
                returnCode = ErrorCode.PROCESS;
            }
        }

        /// <summary>
        /// Runs ECU_ID or FLASH for PSU1.0: opens the CAN adapter, loads the flash configuration
        /// from --path, then drives an XCPLayer. Any other mode falls to the final return and
        /// yields INVALID_ARGS.
        /// </summary>
        private static int ProcessXCPonCAN(Mode mode, in Arguments arguments)
        {
            RaceCon.A2L.XCPConfiguration cfg = default;
            IEnumerable<MemorySegment> segments = default; 
            MS6DeviceDescription msDesc = default;

            switch (mode)
            {
                case Mode.ECU_ID:
                    // Main skips the path check for ECU_ID, but here ECU_ID still needs --path
                    // because GetFlashConfig reads the configuration from it.
                    if (string.IsNullOrEmpty(arguments.Path))
                    {
                        return WriteState(ErrorCode.INVALID_ARGS, strMissPath);
                    }
                    goto case Mode.FLASH;
                case Mode.FLASH:                
                    // CreateCANDevice returns 0 on success or a positive ErrorCode value, which is
                    // passed straight out as the exit code.
                    int rc = CreateCANDevice(mode, arguments);
                    if (rc > 0)
                    {
                        return rc;
                    }

                    FlashDevice device = new FlashDevice(typeof(DevicePSU));
                    string sakPath = null;

                    // Returns 3, the numeric PROCESS code, when the flash configuration cannot be
                    // loaded.
                    if (!DevicePSU.GetFlashConfig(device, arguments.Path, SetInfoText, out cfg, out segments, out msDesc, ref sakPath, null)){
                        return 3;
                    }

                    // A key DLL wrapper is created only when GetFlashConfig produced a sakPath;
                    // otherwise Program receives null.
                    XcpSakWrapper sakDll = string.IsNullOrEmpty(sakPath) ? null : new XcpSakWrapper(sakPath);
                    XCPLayer xcp = new XCPLayer(cfg, new CANProvider(cfg));
                    // OnError and the failed ECU ID request set PROCESS again.
                    returnCode = ErrorCode.SUCCESS;

                    switch (mode)
                    {
                        case Mode.ECU_ID:
                            {
                                string EcuId;
                                // The && short-circuit requests the ID only after Connect
                                // succeeds. A failed connect and a failed ID request print the
                                // same connection error and set PROCESS.
                                if (xcp.Connect(out _, XCPLayer.SpeedMode.NORMAL_SPEED) == CMDResult.OK &&
                                    xcp.GetID(out _, out EcuId, RaceCon.DeviceLayer.XCP.GetIDMode.FilenameWithoutPathExt) == CMDResult.OK)
                                {
                                    xcp.Disconnect();
                                    SetInfoText(EcuId, false);
                                }
                                else
                                {
                                    SetInfoText(string.Format(App.Properties.Resources.strConnErr, arguments.Device), true);
                                }
                                break;
                            }
                        case Mode.FLASH:
                            // Failures are reported through OnError, which resets returnCode to
                            // PROCESS, and progress through OnProgress, which redraws a single
                            // console line.
                            xcp.Program(OnError, OnProgress, segments, sakDll, XCPLayer.SpeedMode.NORMAL_SPEED, true);
                            break;
                    }

                    // Releases the XCP layer and the key DLL wrapper before the sak file is
                    // removed below.
                    xcp.Dispose();

                    if (sakDll != null)
                    {
                        sakDll.Dispose();
                    }

                    IOOperation.SaveFileDelete(sakPath, 3); // important since a sak contains IP Protected DLL code

                    // Ends the line that OnProgress kept overwriting with carriage returns, then
                    // prints the success text or an empty line.
                    Console.Write('\n');
                    var msg = returnCode == ErrorCode.SUCCESS ? ((Enum)ErrorCode.SUCCESS).GetDescription() : string.Empty;
                    Console.WriteLine(msg);

                    return (int)returnCode;                   
            }

            // Reached for CLONE_EXTRACT, CLONE_APPLY and UPLOAD_SYSLOG, e.g. "Mode UPLOAD_SYSLOG
            // is not supported for PSU1.0!" with exit code 1.
            return WriteState(ErrorCode.INVALID_ARGS, string.Format(strMissMode, mode, arguments.Device));
        }

        /// <summary>
        /// Create the CANDevice based on the arguments given when starting the Program
        /// as a console application
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        private static int CreateCANDevice(Mode mode, in Arguments arguments)
        {
            float NominalRate = 0, DataRate = 0;
            byte port;

            // Expected form is Type:Port:NominalRate[:DataRate]. For example "Peak:1:1e6:2e6"
            // gives port 1, nominal 1000000 and data 2000000. Rates use the invariant culture, so
            // "1e6" and "1000000.0" parse the same on every locale.
            var args = arguments.can?.Split(':');

            // Any failed check rejects the whole argument: fewer than three parts, an unknown
            // (case-insensitive) or negative adapter type, a port outside 0..255, or an unparsable
            // or negative rate. A fourth part is parsed only when present, so "Peak:1:500000"
            // leaves DataRate at 0.
            if (args == null
                || args.Length < 3
                || !Enum.TryParse(args[0], true, out CANConfiguration.HWType HWType)
                || HWType < 0
                || !byte.TryParse(args[1], out port)
                || !float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out NominalRate)
                || NominalRate < 0
                || (args.Length > 3 && (!float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out DataRate) || DataRate < 0)))
            {
                // Prints the INVALID_ARGS description and returns 1, without saying which part was
                // rejected.
                return WriteState(ErrorCode.INVALID_ARGS);
            }

            // Indexes the CANCfg array built in Main by the numeric adapter type, which assumes
            // each type's array position equals its enum value.
            var cfg = RcSettings.Default.CANCfg[(int)HWType];
            cfg.IsActive = true;
            cfg.Port = port;
            // The float rates are truncated to int, so "1e6" becomes 1000000 and "1.5e6" becomes
            // 1500000.
            cfg.NomRate = (int)NominalRate;
            // Without a fourth part the entry's existing DataRate is kept and also goes into the
            // baud rate text below.
            if (args.Length > 3)
            {
                cfg.DataRate = (int)DataRate;
            }
            
            var Baudrate = CANDevice.ToBaudrateStr((uint)cfg.NomRate, (uint)cfg.DataRate);
            // Informational line; isError false leaves returnCode unchanged.
            SetInfoText($"{mode} on {arguments.Device} using {HWType}, Port {port}, Baudrate {Baudrate}", false);

            var _device = CANDevice.Get(HWType);
            // Stops with PROCESS if the adapter driver is missing or the adapter cannot be opened;
            // the caller builds the XCP layer only after both checks pass.
            if (!_device.IsInstalled())
            {
                return WriteState(ErrorCode.PROCESS, $"{HWType} driver not installed!");
            }

            if (!_device.open())
            {
                return WriteState(ErrorCode.PROCESS, $"Failed to access {HWType} adapter!");
            }

            return 0;
        }

        /// <summary>
        /// Error callback for XCPLayer.Program: puts the failed command and the result description
        /// into the resource message and marks the run as failed.
        /// </summary>
        private static void OnError(object sender, XCPLayer.ErrorEventArgs e)
        {
            string strError = string.Format(App.Properties.Resources.strProgramFailed, e.Cmd, e.Result.GetDescription());
            SetInfoText(strError, true);
        }

        private static void OnProgress(object sender, XCPLayer.PrgProgressEventArgs e)
        {
            // Byte counts appear only mid-transfer or on cancel, e.g. 512 of 4096 gives
            // "<stage>...512 of 4096 bytes written". At 0 or at the maximum only the stage text
            // and the dots are shown.
            string progress = ((e.Transferred > 0) && (e.Transferred < e.TransferMax)) || e.Cancel ? string.Format("{0} of {1} bytes written", e.Transferred, e.TransferMax) : string.Empty;
            string str = string.Format("{0}...{1}", e.Stage.GetDescription(), progress);
            // Pads to 80 columns and returns the cursor to the line start, so the next update
            // overwrites this one and shorter text leaves no leftovers.
            Console.Write(string.Format("{0,-80}", str));
            Console.Write('\r');
        }

        static int Main(string[] args)
        {
            // Sets the PingTTL and CANCfg defaults
            RcSettings.Default.PingTTL = 128;
            // One CANConfiguration per adapter type, skipping the value -1; CreateCANDevice later
            // picks its entry from this array.
            var CANHWConfig = Enum.GetValues(typeof(CANConfiguration.HWType)).Cast<CANConfiguration.HWType>().Except(new[] { (CANConfiguration.HWType)(-1) });
            RcSettings.Default.CANCfg = CANHWConfig.Select(x => new CANConfiguration() { Type = x }).ToArray();

            // An unhandled exception prints its message and ends the process with exit code 3
            // (PROCESS).
            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            {
                if (e.ExceptionObject is Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                Environment.Exit((int)ErrorCode.PROCESS);
            };

            // Maps each known device name to a ProfetEcu built from its IP entry; the dictionary
            // both validates --device and supplies the target for the IP-based modes.
            Dictionary<string, ProfetEcu> dic = ProfetFile.Instance.NameToECUIPMap.ToDictionary(x => x.Key, x => ProfetEcu.FromEcuIpAddress(x.Value));
            dic[PSU1_0] = null;

            // --help is matched case-insensitively anywhere in the list and wins over all other
            // arguments; help returns 0.
            if (args.Count() == 0 || args.Any(x => x.ToLower() == "--help"))
            {
                return PrintHelp(dic.Keys);
            }

            Arguments arguments = new Arguments();
            var parse = Argument.Parse(Arguments.Definitions, args, arguments);

            if (!parse.IsSuccess)
            {
                var errors = parse.ForceError();
                foreach (string e in errors)
                {
                    Console.WriteLine(e);
                }

                // Parse errors return 1, the INVALID_ARGS value, after each message is printed.
                return 1;
            }

            if (!dic.Keys.Contains(arguments.Device))
            {
                return WriteState(ErrorCode.INVALID_ARGS, "Device type " + arguments.Device + " is not supported.");
            }
            if (!Enum.TryParse(arguments.Mode, true, out Mode mode))
            {
                return WriteState(ErrorCode.INVALID_ARGS, "Unknown mode: " + arguments.Mode);
            }
            // Every mode except ECU_ID needs --path; for PSU1.0, ProcessXCPonCAN adds the same
            // check for ECU_ID.
            if (mode != Mode.ECU_ID && string.IsNullOrEmpty(arguments.Path))
            {
                return WriteState(ErrorCode.INVALID_ARGS, strMissPath);
            }

            // The path is written to the settings before LoadStartupLicense runs, and the null
            // check after the call is the only sign of a bad file.
            if (arguments.LicenseFilePath != null)
            {
                RcSettings.Default.LicenseFile = arguments.LicenseFilePath;
                LicenseVerifier.LoadStartupLicense();
                // If the license preset could not be loaded, show an error
                if (RcSettings.Default.LicenseFile == null)
                {
                    return WriteState(ErrorCode.INVALID_ARGS, "The selected license is invalid.");
                }
            }
            else
            {
                // Load the default license on startup
                LicenseVerifier.LoadStartupLicense();
            }

            // Every mode, ECU_ID and syslog upload included, requires the FlashDevice license
            // property; otherwise the exit code is 2.
            if (!LicenseVerifier.LicenseProperties.FlashDevice)
            {
                return WriteState(ErrorCode.LICENSE, "The selected license does not allow flashing.");
            }

            RaceCon.Common.Extensions.CreateAssemblyResolver(Program.APP_NAME + ".Embedded");

            if (arguments.Device == PSU1_0)
            {
                return ProcessXCPonCAN(mode, arguments);
            }

            // The device was validated above, so the lookup finds its entry, whose IpAddress is
            // the default target.
            dic.TryGetValue(arguments.Device, out var profetEcu);
            string ipAddress = profetEcu.IpAddress;
            string location = arguments.Location;

            // --location overrides the IP: "fl" becomes DevicePids.M60_FL and the IP is derived
            // from that PID. An unknown name makes Enum.Parse throw, which is reported and returns
            // 1.
            if (location != null)
            {
                try
                {
                    var pid = (DevicePids)Enum.Parse(typeof(DevicePids), "M60_" + location.ToUpper());
                    ipAddress = EcuArchiveBased.BuildIpFromPID(pid);
                }
                catch
                {
                    Console.WriteLine("Unknown location: " + location);
                    return 1;
                }
            }

            if (mode == Mode.UPLOAD_SYSLOG)
            {
                // Syslog upload is not supported by some hardware revisions
                if (!profetEcu.SyslogUpload)
                {
                    return WriteState(ErrorCode.PROCESS, $"{mode} is not supported on this device!");
                }

                // Display the syslog warning as we can not request a confirmation from the user
                if (profetEcu.DisplaySyslogUploadWarning)
                {
                    Console.WriteLine(App.Properties.Resources.strSyslogWarningMessage);
                }
            }

            Console.WriteLine($"{mode} on {arguments.Device}({ipAddress})");

            // The event is created for this run and disposed when Main returns, and HandleEvent
            // reads it, so it must exist before any operation starts. Resetting lastStatus and
            // counter starts the dot animation fresh.
            using (finishedEvent = new ManualResetEventSlim())
            {
                lastStatus = string.Empty;
                counter = 4;

                switch (mode)
                {
                    case Mode.FLASH:
                    {
                        FlashEcu(arguments.Device, profetEcu, arguments.Path, ipAddress);
                        break;
                    }
                    case Mode.CLONE_EXTRACT:
                    {
                        CloneExtract(arguments.Device, profetEcu, arguments.Path, ipAddress);
                        break;
                    }
                    case Mode.CLONE_APPLY:
                    {
                        CloneApply(profetEcu, arguments.Path, ipAddress);
                        break;
                    }
                    case Mode.UPLOAD_SYSLOG:
                    {
                        UploadSyslog(arguments.Device, arguments.Path, !arguments.DoNotZip, profetEcu, ipAddress);
                        break;
                    }
                    case Mode.ECU_ID:
                    {
                        // ECU_ID returns here and never waits on finishedEvent.
                        return ProcessEcuId(arguments, ipAddress);
                    }
                }

                // Blocks until HandleEvent reports an error or completion; returnCode then holds
                // PROCESS or SUCCESS.
                finishedEvent.Wait();

                if (returnCode == ErrorCode.SUCCESS)
                {
                    Console.WriteLine(((Enum)ErrorCode.SUCCESS).GetDescription());
                }

                return (int)returnCode;
            }
        }

        /// <summary>
        /// Reads the ECU ID over IP. A null ID means the request failed and gives exit code 3;
        /// otherwise the ID is printed and 0 returned.
        /// </summary>
        static int ProcessEcuId(in Arguments arguments, string ipAddress)
        {
            string device = arguments.Device;
            string ecuId = FlashFirmware.getEcuId(device, ipAddress);

            if (ecuId == null)
            {
                return WriteState(ErrorCode.PROCESS, string.Format("Failed to request {0}", Mode.ECU_ID));
            }
            else
            {
                Console.WriteLine(ecuId);
                return 0;
            }
        }

        /// <summary>
        /// Prints text, or the code's Description when text is null or empty, and returns the code
        /// as int; e.g. WriteState(ErrorCode.INVALID_ARGS) prints "Invalid arguments" and returns
        /// 1.
        /// </summary>
        static int WriteState(ErrorCode code, string text = null)
        {
            Console.WriteLine(string.IsNullOrEmpty(text) ? code.GetDescription() : text);
            return (int)code;
        }  

        /// <summary>
        /// Marks the end of an IP-based operation; it is set only by HandleEvent and waited on by
        /// Main.
        /// </summary>
        static ManualResetEventSlim finishedEvent;

        /// <summary>
        /// Animation state for HandleEvent: the status shown last and a counter whose value modulo
        /// 4 gives the number of dots.
        /// </summary>
        static string lastStatus;
        static int counter;

        /// <summary>
        /// Builds and prints the usage text and returns 0. One string.Format call below fills the
        /// placeholders {0} to {8} in the argLine strings in order, so a new placeholder needs a
        /// matching argument there.
        /// </summary>
        static int PrintHelp(IEnumerable<string> deviceTypes)
        {
            string[] modes = typeof(Mode).GetDescriptionArray();
            // Comma-separated adapter types without -1, shown as the allowed values for the
            // adapter part of --can.
            string setAsString = Enum.GetValues(typeof(CANConfiguration.HWType)).Cast<CANConfiguration.HWType>().Except(new[] { (CANConfiguration.HWType)(-1) }).Select(x => x.ToString()).Aggregate((S1, S2) => S1 + "," + S2);
            string[] errorCodes = typeof(ErrorCode).GetDescriptionArray();

            string argLine1 = "The {0} supports the following arguments:";

            string argLine2 = @"
--device        Device type (see supported list below).";

            string argLine3 = @"
--mode          One of [" + modes.Aggregate((S1, S2) => S1.ToString() + "," + S2.ToString()) + "]";

            string argLine4 = @"
--location      [Optional] Discover location of the device, one of [FL,FR,RL,RR,F,R,C,GB].";

            string argLine5 = @"
--license       [Optional] Path to the license file to use. If not specified default license is used instead.";

            string argLine6 = @"
--help          [Optional] displays information (the current output).
";

            string argLine7 = @"
Arguments specific to {1} mode:
--path          Path to the pst file.";

            string argLine8 = @"
--can           The CAN adapter Type, Port, Baudrate(s) to use,
                required for devices using XCPonCAN (e.g. {2}).
                Format: Adapter({3}):Port(0..8):nominalBaudrate:[dataBaudRate]
                Example ELRONEXBox, first port, 1 MBit/s: --can {4}:0:1000000
                Example Peak, second Port, (1 MBits nominal rate, 2 MBit/s data rate): --can {5}:1:1e6:2e6
";

            string argLine9 = @"
Arguments specific to {6}/{7} modes:
--path          Path to the clone file.
                For extract path where the file should be saved.
                For apply path to the file to apply.
";

            string argLineA = @"
Arguments specific to {8} mode:
--path          Path to the directory where the syslog should be saved.
--doNotZip      If set, the syslog output will not be zipped.
";

            // modes[1] to modes[4] are the FLASH, CLONE_EXTRACT, CLONE_APPLY and UPLOAD_SYSLOG
            // entries by their position in the Mode declaration.
            string helpString = string.Format(argLine1 + argLine2 + argLine3 + argLine4 + 
                                              argLine5 + argLine6 + argLine7 + argLine8 + 
                                              argLine9 + argLineA, APP_NAME, modes[1], PSU1_0, setAsString,
                                              CANConfiguration.HWType.ELRONEXBox, CANConfiguration.HWType.Peak,
                                              modes[2], modes[3], modes[4]);
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(helpString);
            sb.AppendLine("Supported devices:");

            int qty = 0;

            // Devices are listed alphabetically, each followed by a comma. qty counts characters
            // since the last break; when it is already above 68 before an entry, a break follows
            // that entry, e.g. at qty 70 "X," is appended, then a newline, and qty becomes 2.
            foreach (var d in deviceTypes.OrderBy(x => x))
            {
                sb.Append(d + @",");
                if (qty > 68)
                {
                    sb.AppendLine();
                    qty = 0;
                }

                qty += d.Length + 1;
            }

            // Drops the last character written by the loop; Main always passes PSU1.0, so the list
            // is never empty.
            sb.Remove(sb.Length - 1, 1);
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("Return error codes:");

            // Lists each exit code with its description, e.g. "2" followed by "Licensing error".
            foreach (var val in Enum.GetValues(typeof(ErrorCode)))
            {
                sb.AppendLine($"{(int)val}               {((ErrorCode)val).GetDescription()}");
            }

            Console.WriteLine(sb.ToString());

            return 0;
        }

        #region ECU FLASH

        /// <summary>
        /// Validates the PST archive first. A failed check goes through HandleEvent as an error,
        /// which sets finishedEvent so Main stops waiting and exits with PROCESS.
        /// </summary>
        static void FlashEcu(string deviceName, ProfetEcu profetEcu, string filename, string ipAddress)
        {
            FlashFirmware.CheckArchiveResult archiveResult = FlashFirmware.CheckArchive(profetEcu, filename);

            if (!(archiveResult is FlashFirmware.CheckArchiveResult.Success))
            {
                HandleEvent(true, false, "PST file validation failed", archiveResult.Message, 0, null);
                return;
            }

            FlashFirmware flashFirmware = new FlashFirmware(deviceName, filename, ipAddress);
            // Every flash event is forwarded to HandleEvent, which ends Main's wait on an error or
            // a finished event.
            flashFirmware.Events += (_, eventArgs) =>
            {
                HandleEvent(eventArgs.Error, eventArgs.Finished, eventArgs.ErrorTitle, eventArgs.ErrorMessage, eventArgs.Progress, eventArgs.Status.GetDescription());
            };
            flashFirmware.StartFlash();
        }
        #endregion

        #region ECU CLONE
        /// <summary>
        /// Extracts a clone into a temporary file and moves it into dirpath once the operation
        /// reports a finished result with a file name.
        /// </summary>
        static void CloneExtract(string deviceName, in ProfetEcu profetEcu, string dirpath, string ipAddress)
        {
            CloneEcuExtract clone = new CloneEcuExtract();
            clone.CloneEvent += (_, eventArgs) =>
            {
                // The move happens before HandleEvent, so the file is in place before
                // finishedEvent is set and Main returns. CreateDirectory does nothing if the
                // folder already exists.
                if (eventArgs.Finished && eventArgs.Filename != null)
                {
                    Directory.CreateDirectory(dirpath);
                    IOOperation.SaveFileMove(eventArgs.Filename, Path.Combine(dirpath, Path.GetFileName(eventArgs.Filename)), 3);
                }

                HandleEvent(eventArgs.Error, eventArgs.Finished, eventArgs.ErrorTitle, eventArgs.ErrorMessage, eventArgs.Progress, eventArgs.Status.GetDescription());
            };

            // Temporary name of the form "<device>-yyyyMMddHHmmss.bmsclone" in UTC; the moved file
            // keeps this name under dirpath.
            string extMoveFile = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), $"{deviceName}-{DateTime.UtcNow:yyyyMMddHHmmss}.bmsclone");

            clone.StartCloneEcu(new CloneData(profetEcu, extMoveFile, ipAddress));
        }

        /// <summary>
        /// Applies the clone file at filePath; progress and the end state reach Main only through
        /// HandleEvent.
        /// </summary>
        static void CloneApply(ProfetEcu profetEcu, string filePath, string ipAddress)
        {
            CloneEcuApply apply = new CloneEcuApply();
            apply.CloneEvent += (_, eventArgs) =>
            {
                HandleEvent(eventArgs.Error, eventArgs.Finished, eventArgs.ErrorTitle, eventArgs.ErrorMessage, eventArgs.Progress, eventArgs.Status.GetDescription());
            };
            apply.StartCloneEcu(new CloneData(profetEcu, filePath, ipAddress));
        }
        #endregion

        private static void UploadSyslog(string deviceName, string destinationFolder, bool doZip, in ProfetEcu profetEcu, string ipAddress)
        {
            // The destination folder is created before the upload starts.
            Directory.CreateDirectory(destinationFolder);

            IRemoteShellService remoteShellService = profetEcu.MakeRemoteShellService(ipAddress);
            RaceCon.Core.RemoteFileConfiguration.IRemoteFileService remoteFileService = profetEcu.MakeRemoteFileService(ipAddress);

            // The cancel callback always returns false, so the upload is never cancelled from
            // here. Each progress value is shown as "Uploading...N% done", or with dots at 0.
            var errorCode = RaceCon.DeviceLayer.UploadSyslog.RunUpload("FlashTool", profetEcu, remoteShellService, remoteFileService, () => { return false; }, progress =>
            {
                HandleEvent(error: false, false, errorTitle: null, errorMessage: null, progress: progress, "Uploading");
            }, deviceName, destinationFolder, doZip);

            // A null result counts as success. On failure HandleEvent sets finishedEvent and
            // PROCESS, so the finishing call below returns early and the exit code stays 3.
            if (errorCode.HasValue && !errorCode.Value.IsSuccess)
            {
                HandleEvent(error: true, finished: false, errorTitle: errorCode.Value.ErrorTitle, errorMessage: errorCode.Value.ErrorMessage, progress: 0, null);
            }

            // When this code is reached the upload has finished.
            HandleEvent(error: false, finished: true, errorTitle: null, errorMessage: null, progress: 100, null);
        }

        /// <summary>
        /// Single sink for events of the IP-based operations: the first error or finish decides
        /// returnCode and releases Main, and anything after that is ignored.
        /// </summary>
        private static void HandleEvent(bool error, bool finished, string errorTitle, string errorMessage, int progress, string status)
        {
            // Avoid any messages shown after task has been cancelled
            if (finishedEvent.IsSet)
            {
                return;
            }

            // When the event is an error, show a message and exit the application with an error
            if (error)
            {
                Console.WriteLine();
                // The title is printed only together with a non-empty message; with no message
                // only the blank line appears.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    if (!string.IsNullOrEmpty(errorTitle))
                    {
                        Console.WriteLine(errorTitle);
                    }
                    Console.WriteLine(errorMessage);
                }
                finishedEvent.Set();
                returnCode = ErrorCode.PROCESS;
                return;
            }
            else if (finished)
            {
                // When the event is to mark the end of a successful flash then exit the application with a success message
                Console.WriteLine();
                returnCode = ErrorCode.SUCCESS;
                finishedEvent.Set();
                return;
            }

            if (status != lastStatus)
            {
                // Status changed, reset animation
                lastStatus = status;
                counter = 4;
            }

            // A non-zero progress shows a percentage; otherwise counter++ % 4 gives 0 to 3 dots.
            // Because counter resets to 4, a new status "Erasing" cycles "Erasing", "Erasing.",
            // "Erasing..", "Erasing..." and starts over.
            string str = status + (progress != 0 ? $"...{progress}% done" : new string(Enumerable.Repeat('.', counter++ % 4).ToArray()));
            // The same 80-column overwrite as in OnProgress keeps the status on one console line.
            Console.Write(string.Format("{0,-80}", str));
            Console.Write('\r');
        }
    }
}
