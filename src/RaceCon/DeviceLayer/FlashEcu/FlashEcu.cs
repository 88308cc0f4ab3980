/*
 * Flashes firmware onto an ECU over a remote file connection and a remote shell connection,
 * reporting state, progress and errors through FlashFirmware. FlashingRoot is an XML-deserialized
 * flashing script: FlashingNode merges its dialog prompts, file uploads and shell commands into
 * one list and runs them in Position order, stopping at the first failure. FlashProcessPPM1 runs a
 * fixed sequence from ProfetFile settings and a gpst control file: clear the download directory,
 * check free space, upload each controller's bins, start flashing and poll status until done.
 * FlashProcessPPM2 keeps the cleanup, space check and connections of PPM1 but runs a FlashingNode
 * script for the transfer and flashing steps. Connect must run before Run, because both connection
 * properties stay null until it succeeds, and Dispose closes them; a false return from SendState
 * ends a run without an error report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Core;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using static System.Environment;
using static System.IO.Path;
using static System.Text.RegularExpressions.Regex;

namespace RaceCon.DeviceLayer.FlashEcu {
    /// <summary>
    /// Only the Flashing element of the deserialized root is read; Deserialize returns it and drops
    /// the root object.
    /// </summary>
    [XmlRoot("DeviceDescription")]
    [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
        Justification = "Xml serialized objects create and fill fields.")]
    public sealed class FlashingRoot {
        /// <summary>
        /// Common base of the three step kinds that FlashingNode merges into one ordered list;
        /// Execute returns false with an optional error to stop the whole script.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public abstract class BaseNode {
            /// <summary>
            /// Sort key across Actions, Files and Commands together; the script runs lower values
            /// first.
            /// </summary>
            [XmlAttribute]
            public int Position;

            /// <summary>
            /// Implementations return false to stop the script; error may stay null, in which case
            /// FlashProcessPPM2 shows no error dialog.
            /// </summary>
            internal abstract bool Execute(FlashFirmware flasher, string srcDir, out string error);
        }

        /// <summary>
        /// Script step that shows a message box and lets the user's answer decide whether flashing
        /// continues.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public sealed class ActionNode : BaseNode {
            [XmlAttribute]
            public string Title;

            [XmlAttribute]
            public string Text;

            /// <summary>
            /// Must name a TaskDialogButtons member exactly; Enum.TryParse is case-sensitive here,
            /// so a misspelled value makes the step a logged no-op.
            /// </summary>
            [XmlAttribute]
            public string Options;

            /// <summary>
            /// Regular expression tested against the name of the clicked DialogResult, such as "OK"
            /// or "Cancel".
            /// </summary>
            [XmlAttribute]
            public string Pattern;

            internal override bool Execute(FlashFirmware flasher, string srcDir, out string error) {
                error = null;
                // Any text that doesn't parse skips the dialog and falls through to the log line,
                // which reports success.
                if(Enum.TryParse(Options, out TaskDialogButtons buttons) ) {
                    DialogResult res = DialogResult.OK;

                    // The dialog is run through the form named "MainView" so it opens on the UI
                    // thread; Invoke blocks the flashing thread until the user closes it.
                    Form mainForm = Application.OpenForms["MainView"];

                    // The lambda writes the answer into res; the value Invoke returns isn't used.
                    mainForm.Invoke(new Func<DialogResult>(() =>
                        res = MessageDialogAction(buttons)));

                    // IsMatch isn't anchored, so Pattern "Yes|OK" accepts "Yes" and "OK" but
                    // rejects "Cancel", and that returns false with a null error, ending the
                    // script without an error dialog.
                    return IsMatch(res.ToString(), Pattern);
                }
                // Treated as success so the remaining steps still run.
                RcLogger.Error(this, $"Parameter {Options} could not be parsed to possible message box options! The defined message node has been ignored!");

                return true;
            }

            /// <summary>
            /// Shows Title and Text with an empty third text and the parsed buttons, returning the
            /// button the user chose.
            /// </summary>
            private DialogResult MessageDialogAction(TaskDialogButtons buttons) =>
                TaskDialog.MessageBox(
                    TaskDialog.MainFormHandle, Title, Text, string.Empty, buttons);
            
        }

        /// <summary>
        /// Upload rule applied by FilesNode to every file in its source directory; it isn't a
        /// BaseNode, so FilesNode runs these in XML order rather than by Position.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public class FTPNode {
            [XmlAttribute]
            public int Position;

            /// <summary>
            /// Only the text "PutFile" does anything; any other value makes the rule skip every
            /// file and report success.
            /// </summary>
            [XmlAttribute]
            public string Exec;

            /// <summary>
            /// Regular expression tested against the bare file name, not the full local path.
            /// </summary>
            [XmlAttribute]
            public string Pattern;

            /// <summary>
            /// Read by TelnetNode steps in CommandNode as a limit in milliseconds; FTPNode.Execute
            /// itself doesn't read it.
            /// </summary>
            [XmlAttribute]
            public int Timeout;

            public enum FileAction {
                PutFile
            }

            /// <summary>
            /// For each matching file it switches partition if needed, creates and enters
            /// Destination, uploads, and renames a temporary name to the real one; the first
            /// failing step returns false, leaving later files unsent.
            /// </summary>
            internal bool Execute(FlashFirmware flasher, string[] sourcFiles, string Destination,
                BoolType TempName, out string error) {
                error = null;
                IRemoteFileService.Connection fileService = flasher.FlashProcess.RemoteFileServiceConnection;
                if(fileService == null) {
                    // A thrown exception, not a false return, so FlashingNode.Execute turns it
                    // into its generic error text.
                    throw new Exception("FTP connection not established.");
                }

                foreach(string filePath in sourcFiles) {
                    string fileName = GetFileName(filePath);
                    if((Exec == FileAction.PutFile.ToString()) && IsMatch(fileName, Pattern)) {
                        // With TempName the upload lands under a random name and only gets its
                        // real name after PutFile succeeds, so the final name never refers to a
                        // partial copy.
                        string destinationFile = Combine(Destination,
                            (TempName == BoolType.True) ? GetRandomFileName() : fileName);

                        // A colon marks a partition prefix: for Destination "C:\data" the
                        // partition is "C:", and if the remote current directory is "D:/tmp" (no
                        // backslash, so cut at the first forward slash) the current partition is
                        // "D:", so it changes to "C:" first.
                        if(Destination.Contains(":")) {
                            string partion_char = DirectorySeparatorChar.ToString();
                            string partition = Destination.Substring(0, Destination.IndexOf(partion_char));
                            string currentPartition = fileService.CurrentDirectory.Contains(partion_char) ?
                                fileService.CurrentDirectory.Substring(0, fileService.CurrentDirectory.IndexOf(partion_char)) : fileService.CurrentDirectory.Substring(0, fileService.CurrentDirectory.IndexOf(AltDirectorySeparatorChar));
                            if(!partition.Equals(currentPartition)) {
                                if(!fileService.ChangeDirectory(partition)) {
                                    error = "Change Partition to " + partition + " failed.";
                                    return false;
                                }
                            }
                        }

                        // Runs for every matching file, not once per rule; each call is expected
                        // to succeed when the path already exists.
                        if(!fileService.CreatePath(Destination)) {
                            error = "Create Path " + Destination + " failed.";
                            return false;
                        }
                        // Exact, case-sensitive comparison; any difference in spelling causes a
                        // ChangeDirectory call.
                        if(!fileService.CurrentDirectory.Equals(Destination)) {
                            if(!fileService.ChangeDirectory(Destination)) {
                                error = "Change Directory to " + Destination + " failed.";
                                return false;
                            }
                        }                                              
                        // Source is the full local path and the target is the combined remote
                        // path, with or without the temporary name.
                        if(!fileService.PutFile(filePath, destinationFile, 0)) {
                            error = "Copying file " + fileName + " to device failed.";
                            return false;
                        }
                        
                        // The rename is needed only when a temporary name was used; otherwise the
                        // file already has its final name.
                        if(TempName == BoolType.True) {
                            string targetFile = Combine(Destination, fileName);
                            // If this fails the upload stays on the device under its random name.
                            if(!fileService.RenameFile(destinationFile, targetFile)) {
                                error = "Renaming file " + GetFileName(destinationFile)
                                    + " to " + fileName + " failed.";
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Script step that uploads the files of one local directory to one remote directory
        /// through its FTP rules.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public sealed class FilesNode : BaseNode {
            [XmlElement("FTP")]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<FTPNode> FTPNodes = new List<FTPNode>();

            /// <summary>
            /// Remote target directory, created once before any rule runs and again by each upload.
            /// </summary>
            [XmlAttribute]
            public string Destination;

            /// <summary>
            /// Directory relative to srcDir; FlashProcessPPM2 passes the unpacked PST directory as
            /// srcDir.
            /// </summary>
            [XmlAttribute]
            public string Source;

            /// <summary>
            /// Only True makes a failing rule stop the script; otherwise failures are passed over
            /// and the step still returns true.
            /// </summary>
            [XmlAttribute]
            public BoolType Mandatory;

            [XmlAttribute]
            public BoolType TempName;

            internal override bool Execute(FlashFirmware flasher, string srcDir, out string error) {
                error = null;
                // A false return from SendState ends the script with a null error, so no error
                // dialog follows.
                if(flasher.SendState(FlashFirmware.StatusId.DOWNLOADING_PST_CONTENT,0) == false) {
                    return false;
                }

                IRemoteFileService.Connection fileService = flasher.FlashProcess.RemoteFileServiceConnection;
                if(fileService == null) {
                    throw new Exception("FTP connection not established.");
                }

                if(!fileService.CreatePath(Destination)) {
                    error = Resources.strErrCreateDir;
                    return false;
                }

                // Top-level files only, no subdirectories; a missing directory throws and is
                // caught by FlashingNode.Execute.
                string[] sourceFiles =
                    Directory.GetFiles(Combine(srcDir, Source));

                foreach(FTPNode node in FTPNodes) {
                    // Each rule overwrites error, so with Mandatory not True the value left behind
                    // is from the last rule and is not used by the caller.
                    bool result = node.Execute(flasher, sourceFiles, Destination, TempName, out error);
                    if(!result && (Mandatory == BoolType.True)) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Shell command step: Exec is sent, Pattern is the finishing response, Timeout is the
        /// overall limit in milliseconds, and a nonzero Interval turns it into a polling loop.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public sealed class TelnetNode : FTPNode {
            /// <summary>
            /// Milliseconds to sleep before each poll and the wait limit for each poll's response.
            /// </summary>
            [XmlAttribute]
            public int Interval;

            /// <summary>
            /// Regular expression each poll waits for, such as a progress counter line.
            /// </summary>
            [XmlAttribute]
            public string IntervalPattern;
        }

        /// <summary>
        /// Script step that runs its shell commands in Position order on the remote shell
        /// connection.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public sealed class CommandNode : BaseNode {
            [XmlElement("Telnet")]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<TelnetNode> TelnetNodes = new List<TelnetNode>();

            internal override bool Execute(FlashFirmware flasher, string srcDir, out string error) {
                error = null;
                if(flasher.SendState(FlashFirmware.StatusId.FLASHING_ECU_CONTROLLERS, 0) == false) {
                    return false;
                }
                try {
                    string errorMessage = "Missing response for the {0} command from device.";
                    IRemoteShellService.Connection shellService =
                        flasher.FlashProcess.RemoteShellServiceConnection;
                    if(shellService == null) {
                        throw new Exception("Telnet connection not established.");
                    }
                    // Telnet entries are sorted by Position here, unlike the FTP rules in
                    // FilesNode.
                    foreach(TelnetNode telnetNode in TelnetNodes.OrderBy(x => x.Position)) {
                        Regex responsMatch = new Regex(telnetNode.Pattern, RegexOptions.IgnoreCase);
                        // Interval 0 sends Exec once and waits up to Timeout; a response not
                        // matching Pattern is raised as a TimeoutException and reported below as a
                        // lost connection. Otherwise it sets a deadline of now plus Timeout,
                        // sleeps one Interval, and then polls.
                        if(telnetNode.Interval == 0) {
                            // This is an action without an update interval [countdown].
                            if(responsMatch.IsMatch(shellService.SendAndWait(telnetNode.Exec, responsMatch, telnetNode.Timeout))==false) {
                                // Catch response/telnet error.
                                throw new TimeoutException(string.Format(errorMessage, telnetNode.Exec));
                            }
                        }
                        else {
                            // This flashing action needs an heartbeat [countdown] update interval.
                            // Timeout = option iteration count timeout

                            // Calc execution timeout.
                            ulong timeout = Kernel32Imports.GetTickCount64() + (ulong)telnetNode.Timeout;

                            // Counter or action response pattern
                            Regex intervalMatch = new Regex(telnetNode.IntervalPattern, RegexOptions.IgnoreCase);

                            // Wait for time interval.
                            Thread.Sleep(telnetNode.Interval);
                            // Each round resends Exec, waits up to Interval for IntervalPattern,
                            // and stops once the reply matches Pattern; for example Timeout 60000
                            // and Interval 2000 allow about thirty rounds.
                            while(Kernel32Imports.GetTickCount64() < timeout) {
                                string response = shellService.SendAndWait(telnetNode.Exec, intervalMatch, telnetNode.Interval);
                                if(responsMatch.IsMatch(response)) {
                                    // Finished update process.
                                    break;
                                }

                                // Parse for progress.
                                Match match = FlashProcessPPM1.StatusRgx.Match(response);
                                // StatusRgx takes the up-to-three digits after a colon, so a reply
                                // like "status: 45" reports progress 45.
                                if(match.Success) {
                                    int progress = int.Parse(match.Groups[1].Value);

                                    // Report progress to flash application.
                                    flasher.SendProgress(progress);
                                }

                                // An empty reply counts as a lost connection; it is checked after
                                // the Pattern test, so a finishing reply is never rejected here.
                                if(string.IsNullOrEmpty(response)) {
                                    // Catch response/telnet error.
                                    throw new TimeoutException(string.Format(errorMessage, telnetNode.Exec));
                                }
                                
                                Thread.Sleep(telnetNode.Interval);    
                            }
                            // Checked after either exit of the loop; a reply matching Pattern
                            // still returns false if it arrived after the deadline.
                            if((Kernel32Imports.GetTickCount64() > timeout)) {
                                // Integer division, so a Timeout of 1500 ms is shown as 1 second.
                                error = $"Command {telnetNode.Exec} took longer as expected ({(telnetNode.Timeout / 1000)} seconds).";
                                return false;
                            }
                        }
                    }
                    return true; // All actions succeded, return true.
                }
                catch(TimeoutException te) {
                    // Only TimeoutException is caught here; other exceptions, such as an invalid
                    // regular expression, go to the generic handler in FlashingNode.Execute.
                    error = "Connection lost while flashing!\n\n" +
                            "Details: " + te.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// Body of the flashing script: three step lists run by Execute, space limits read by
        /// FlashProcessPPM2, and a separate list of PutFile, SSH and ExtractTar entries.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects create and fill fields.")]
        public sealed class FlashingNode {
            [XmlElement("Actions")]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<ActionNode> Actions = new List<ActionNode>();

            [XmlElement("Files")]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<FilesNode> Files = new List<FilesNode>();

            [XmlElement("Commands")]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<CommandNode> Commands = new List<CommandNode>();


            /// <summary>
            /// Text whose first space-separated token is read as a number by FlashProcessPPM2.Run,
            /// so "200 MB" gives 200 and the rest is ignored.
            /// </summary>
            [XmlAttribute]
            public string FreeSpace;

            [XmlAttribute]
            public string MaxPST;

            /// <summary>
            /// PutFile, SSH and ExtractTar elements go into this one list in document order;
            /// Execute below doesn't run them.
            /// </summary>
            [XmlElement("PutFile", typeof(PutFile))]
            [XmlElement("SSH", typeof(SSH))]
            [XmlElement("ExtractTar", typeof(ExtractTar))]
            [SuppressMessage("Gendarme.Rules.Portability", "CollectionSerializationRule",
                Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
            public List<PPM4FlashNode> PPM4FlashNodes = new List<PPM4FlashNode>();

            /// <summary>
            /// Merges the three lists and runs them sorted by Position; OrderBy is stable, so equal
            /// positions keep the order Actions, Files, Commands, e.g. an Action, a Files and a
            /// Commands entry all at 2 run in that order.
            /// </summary>
            internal bool Execute(FlashFirmware flasher, string srcDir,
                out string error) {
                error = null;
                try {
                    List<BaseNode> allNodes = new List<BaseNode>();
                    allNodes.AddRange(Actions);
                    allNodes.AddRange(Files);
                    allNodes.AddRange(Commands);

                    // The first step returning false stops the script and its error is passed on
                    // unchanged.
                    foreach(BaseNode node in allNodes.OrderBy(x => x.Position)) {
                        if(node.Execute(flasher, srcDir, out error) == false) {
                            return false;
                        }
                    }
                    return true;
                }
                catch(Exception errorflash) {                
                    error = "Generic error occured while flashing!\nDetails:" + errorflash.Message;          
                }
                return false;
            }
        }

        /// <summary>
        /// Each subclass calls the delegate matching its own type, so a caller handles the three
        /// kinds by passing three handlers instead of testing types.
        /// </summary>
        public abstract class PPM4FlashNode {
            public abstract void Execute(Action<PutFile> putFile, Action<SSH> ssh, Action<ExtractTar> extractTar);
        }

        public class PutFile : PPM4FlashNode {
            [XmlAttribute]
            public string Source { get; set; }

            [XmlAttribute]
            public string Destination { get; set; }

            /// <summary>
            /// Read from the XML as a plain short number; nothing in the shown code reads it.
            /// </summary>
            [XmlAttribute]
            public short Permissions { get; set; }

            public override void Execute(Action<PutFile> putFile, Action<SSH> ssh, Action<ExtractTar> extractTar) {
                putFile(this);
            }
        }

        public class SSH : PPM4FlashNode {
            [XmlAttribute]
            public string Exec { get; set; }

            [XmlAttribute]
            public int Timeout { get; set; }

            public override void Execute(Action<PutFile> sftp, Action<SSH> ssh, Action<ExtractTar> extractTar) {
                ssh(this);
            }
        }

        public class ExtractTar : PPM4FlashNode {
            [XmlAttribute]
            public string Source { get; set; }

            [XmlAttribute]
            public string Destination { get; set; }

            public override void Execute(Action<PutFile> sftp, Action<SSH> ssh, Action<ExtractTar> extractTar) {
                extractTar(this);
            }
        }

        /// <summary>
        /// Filled from the XML; null if the element is absent.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Concurrency", "FieldAccessNotGuardedRule",
            Justification = "Xml serialized objects can not be readonly and are filled by reflection.")]
        public FlashingNode Flashing;

        /// <summary>
        /// Opens the file read-only and returns its Flashing element, or null if the result isn't a
        /// FlashingRoot; a missing file or malformed XML throws to the caller.
        /// </summary>
        internal static FlashingNode Deserialize(string file) {
            using(FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read)) {
                XmlSerializer x = new XmlSerializer(typeof(FlashingRoot));

                return (x.Deserialize(fs) is FlashingRoot fr) ? fr.Flashing : default;
            }
        }
    }

    /// <summary>
    /// Local source path paired with its remote destination, which may be relative to the FTP start
    /// directory.
    /// </summary>
    internal struct TransferSet {
        internal readonly string Source;
        internal readonly string Destination;

        internal TransferSet(string source, string destination) {
            Source = source;
            Destination = destination;
        }
    }

    /// <summary>
    /// Fixed flashing sequence driven by ProfetFile settings and the gpst control file; Connect
    /// must run before Run, and CleanupFiles, CheckFreeSpace and CleanUp are shared with
    /// FlashProcessPPM2.
    /// </summary>
    internal class FlashProcessPPM1 : IDisposable, IFlashProcess {
        private readonly IRemoteFileService RemoteFileService;
        private readonly IRemoteShellService RemoteShellService;
        protected readonly string mEcuType;
        protected readonly FlashFirmware FlashFirmware;
        protected readonly UnpackPST Pst;
        /// <summary>
        /// Control file listing the controllers and each controller's memory areas and bin paths.
        /// </summary>
        private readonly IXDALIN_ECU_FLASH_CONTROL_FILE mGpst;

        internal FlashProcessPPM1(FlashFirmware flashFirmware, UnpackPST pst, string ecuType,
                                  IXDALIN_ECU_FLASH_CONTROL_FILE gpst, IRemoteFileService remoteFileService,
                                  IRemoteShellService remoteShellService) {
            mGpst = gpst;
            RemoteFileService = remoteFileService;
            RemoteShellService = remoteShellService;
            Pst = pst;
            FlashFirmware = flashFirmware;
            mEcuType = ecuType;
        }

        /// <summary>
        /// The quit command may fail on a dropped connection, so its exceptions are ignored; both
        /// connections are then disposed and cleared, and a second call finds both null and does
        /// nothing.
        /// </summary>
        public void Dispose() {
            try {
                RemoteFileServiceConnection?.SendQuitCmdAndWait();
            }
            catch {
                /* can safely be ignored */
            }
            RemoteFileServiceConnection?.Dispose();
            RemoteFileServiceConnection = null;

            RemoteShellServiceConnection?.Dispose();
            RemoteShellServiceConnection = null;
        }

        public IRemoteFileService.Connection RemoteFileServiceConnection { get; private set; }
        public IRemoteShellService.Connection RemoteShellServiceConnection { get; private set; }


        /// <summary>
        /// Disposes any earlier connections, opens the shell connection and then the file
        /// connection, and stores both only after both attempts succeed; either failure throws.
        /// </summary>
        public void Connect() {
            RemoteShellServiceConnection?.Dispose();
            RemoteFileServiceConnection?.Dispose();

            Result<IRemoteShellService.Connection, string> shellResult = RemoteShellService.Connect();
            if(!shellResult.IsSuccess) {
                throw new Exception(Resources.strTelnetConnectFailed);
            }

            Result<IRemoteFileService.Connection, string> fileResult = RemoteFileService.Connect();
            if(!fileResult.IsSuccess) {
                throw new Exception("FTP connection failed: " + fileResult.ForceError());
            }

            RemoteShellServiceConnection = shellResult.Force();
            RemoteFileServiceConnection = fileResult.Force();
        }

        /// <summary>
        /// True only when the reported free space is strictly greater than max_pst plus free_space,
        /// e.g. 300 + 200 = 500 passes against 512 but not against 500; a failed query returns
        /// false.
        /// </summary>
        protected bool CheckFreeSpace(long max_pst, long free_space) {
            IRemoteShellService.Connection shellService = RemoteShellServiceConnection;
            if(shellService == null) {
                throw new Exception("FTP connection not established.");
            }

            Result<long, string> spaceResult = shellService.GetFreeSpace();

            if(!spaceResult.IsSuccess) {
                return false;
            }

            long spaceAvailable = spaceResult.Force();

            return (max_pst + free_space) < spaceAvailable;
        }

        /// <summary>
        /// Enters the directory part of the configured DownloadDir and empties it; it uses the file
        /// connection without a null check, so it relies on Connect having run.
        /// </summary>
        protected void CleanupFiles() {
            if(!RemoteFileServiceConnection.ChangeDirectory(
                IOOperation.GetDirectoryName(ProfetFile.Instance.Telnet.Flashing.DownloadDir))) {
                throw new Exception("Change to download directory failed.");
            }
            RemoteFileServiceConnection.ClearCurrentDirectory();
        }

        // build a list of all files required to be copied to the ecu;
        // this includes .bins for the specified controller and all memory areas
        // also the gpst file is in this list
        private void BuildFileList(string controller, UnpackPST pst, List<TransferSet> files) {
            // Only the first block named after the controller is used; each memory area adds its
            // resolved local bin and its bin_path as the remote destination.
            foreach(IXDALIN_ECU_FLASH_CONTROL_FILE.BLOCK block in mGpst.MemoryBlocks) {
                if(block.name != controller) {
                    continue;
                }

                foreach(IXDALIN_ECU_FLASH_CONTROL_FILE.MEMORY_AREA area in block.MemoryAreas) {
                    files.Add(new TransferSet(pst.CheckPSTFile(area.bin_path), area.bin_path));
                }
                break;
            }
            // Added on every call, so with two controllers the gpst file appears twice in the list
            // and is uploaded twice.
            files.Add(new TransferSet(pst.GpstPath, GetFileName(pst.GpstPath)));
        }

        // copy the files given to the ecu
        private void SendFileToTarget(List<TransferSet> transferFiles) {
            // Every configured pre-download shell command is sent before any upload, and their
            // replies are not checked.
            foreach(PROFET.COMMAND pre_download in ProfetFile.Instance.Telnet.EcuPreparation.Pre_Download) {
                RemoteShellServiceConnection.SendAndWait(pre_download.Action);
            }

            // The process current directory is saved because PutFile below gets only file names,
            // which resolve against the local current directory set for each file.
            string workingDirectory = CurrentDirectory;
            string ftpWorkingDirectory = RemoteFileServiceConnection.CurrentDirectory;
            try {
                foreach(TransferSet fileSet in transferFiles) {
                    CurrentDirectory = IOOperation.GetDirectoryName(fileSet.Source);
                    // Remote directory is the FTP start directory combined with the destination's
                    // folder, e.g. "/flash" and "bin/a.bin" give "/flash/bin".
                    string directory = IOOperation.GetDirectoryName(Combine(ftpWorkingDirectory, fileSet.Destination));
                    // A failed CreatePath is only logged; a missing directory then surfaces as the
                    // ChangeDirectory exception below.
                    if(!RemoteFileServiceConnection.CreatePath(directory)) {
                        RcLogger.ErrorFormat("FTP Error: CreatePath failed. FTP path to create: {0}", directory);
                    }

                    // Case-insensitive, so a directory differing only in letter case isn't entered
                    // again.
                    if(!RemoteFileServiceConnection.CurrentDirectory.Equals(directory,
                        StringComparison.OrdinalIgnoreCase)) {
                        if(!RemoteFileServiceConnection.ChangeDirectory(directory)) {
                            throw new Exception("Change Directory to " + directory + " failed.");
                        }
                    }



                    // The local name resolves against the process current directory set at the top
                    // of the loop.
                    if(!RemoteFileServiceConnection.PutFile(GetFileName(fileSet.Source), GetFileName(fileSet.Destination), 0)) {
                        throw new Exception("Copying file " + GetFileName(fileSet.Source) + " to device failed.");
                    }
                    
                    // return to the file root

                    if(!RemoteFileServiceConnection.ChangeDirectory(ftpWorkingDirectory)) {
                        // Returning to the start directory keeps the next relative destination
                        // combined against the same root.
                        throw new Exception("Change Directory to " + ftpWorkingDirectory + " failed.");
                    }
                    
                }
            }
            finally {
                // The previous directory is restored only if it still exists, whether or not a
                // transfer threw.
                if(Directory.Exists(workingDirectory)) {
                    CurrentDirectory = workingDirectory;
                }
            }

            // Post-download commands run only when every upload succeeded, since any failure above
            // throws past this loop.
            foreach(PROFET.COMMAND post_download in ProfetFile.Instance.Telnet.EcuPreparation.Post_Download) {
                RemoteShellServiceConnection.SendAndWait(post_download.Action);
            }
        }

        // all "sections" of the given controller are valid,
        // iterate over them and flash the controller
        private void FlashControllerAllSections(string controller) {
            // Builds one command for all sections; with example values Prefix "fl ", DownloadDir
            // "/dl/", ControllerPrefix "_", Delimiter "," and sections code and data for
            // controller C1 it gives "fl /dl/ C1_code,C1_data".
            string[] controllerSections = GetControllerSections(controller);

            // GetControllerSections always returns an array, so an empty one still sends the
            // prefix, the pre-go commands and FlashGo.
            if(controllerSections != null) {
                bool isAdditionalNeeded = false;

                string cmd =
                    ProfetFile.Instance.Telnet.Flashing.Prefix +
                    ProfetFile.Instance.Telnet.Flashing.DownloadDir +
                    ' ';

                // The delimiter is written before every section except the first.
                foreach(string section in controllerSections) {
                    if(isAdditionalNeeded) {
                        cmd += ProfetFile.Instance.Telnet.Flashing.Delimiter;
                    }

                    cmd += controller;
                    cmd += ProfetFile.Instance.Telnet.Flashing.ControllerPrefix;
                    cmd += section;
                    isAdditionalNeeded = true;
                }
                // Loads the sections; the pre-go commands and FlashGo then start the actual
                // flashing.
                RemoteShellServiceConnection.SendAndWait(cmd);

                // pre-flash go sequence
                foreach(PROFET.COMMAND pre_fgo in ProfetFile.Instance.Telnet.EcuPreparation.Pre_fgo) {
                    RemoteShellServiceConnection.SendAndWait(pre_fgo.Action);
                }

                RemoteShellServiceConnection.SendAndWait(ProfetFile.Instance.Telnet.Flashing.FlashGo);
            }
        }

        /// <summary>
        /// Controller names in the gpst file's order, duplicates kept; Run uploads and flashes in
        /// this order.
        /// </summary>
        private string[] GetAllControllers() {
            List<string> ctrls = new List<string>();

            foreach(IXDALIN_ECU_FLASH_CONTROL_FILE.CONTROLLER ctrl in mGpst.Info.Project.Controller_info.Controllers) {
                ctrls.Add(ctrl.name);
            }
            return ctrls.ToArray();
        }

        // get the unique memory area type names of the controller
        private string[] GetControllerSections(string controller) {
            // One entry per memory area of the first matching block, in file order; repeated types
            // are not removed.
            List<string> areaTypes = new List<string>();

            foreach(IXDALIN_ECU_FLASH_CONTROL_FILE.BLOCK block in mGpst.MemoryBlocks) {
                if(block.name != controller) {
                    continue;
                }

                foreach(IXDALIN_ECU_FLASH_CONTROL_FILE.MEMORY_AREA area in block.MemoryAreas) {
                    areaTypes.Add(area.type);
                }
                break;
            }
            return areaTypes.ToArray();
        }

        // busy wait for the flashing to complete,
        // call progress handler
        internal static readonly Regex StatusRgx = new Regex(@".*:[ ]{0,2}([0-9]{1,3})");

        internal delegate void OnProgress(int status);

        /// <summary>
        /// Sleeps one status interval, then polls until the status reaches at least 100; there is
        /// no overall time limit while the device keeps answering below 100.
        /// </summary>
        private void WaitForFlash(string controller, OnProgress progress) {
            int lastStatus = -1;
            int status;

            int sleeptime = ProfetFile.Instance.Telnet.Flashing.GetStatusInterval;
            Thread.Sleep(sleeptime);

            // GetFlashStatus returns -1000 when the reply has no status, which is turned into a
            // TimeoutException.
            while((status = GetFlashStatus(controller)) < 100) {
                if(status == -1000) {
                    throw new TimeoutException("Missing response from device while flashing " + controller);
                }

                if(status < 0) {
                    throw new Exception($"ECU rejected program request (status: {status}). Perhaps an incompatible PST file was selected?");
                }

                // Progress is reported only on change, so replies 0, 0, 25, 25, 100 report 0 and
                // 25; the final 100 ends the loop without a report.
                if(status != lastStatus) {
                    lastStatus = status;
                    progress(status);
                }

                Thread.Sleep(sleeptime);
            }

            // Post-flash commands run once per controller after its flashing completes.
            foreach(PROFET.COMMAND post_flash in ProfetFile.Instance.Telnet.EcuPreparation.Post_Flash) {
                RemoteShellServiceConnection.SendAndWait(post_flash.Action);
            }
        }

        // get the flashing status of the given controller from the ecu
        private int GetFlashStatus(string controller) {
            // Sends the configured status command with the controller name and parses the reply
            // with StatusRgx.
            string command = ProfetFile.Instance.Telnet.Flashing.ReceiveControllerStatus;

            Match match = StatusRgx.Match(RemoteShellServiceConnection.SendAndWait(command, controller));

            // -1000 marks an unparseable reply and is checked by WaitForFlash.
            return !match.Success ? -1000 : int.Parse(match.Groups[1].Value);
        }

        /// <summary>
        /// Four phases, each with its own catch: clear the download directory, check space, upload
        /// all files, then flash each controller; each failure sends its own error and returns, and
        /// CleanUp runs only after every controller is flashed.
        /// </summary>
        public virtual void Run() {
            List<TransferSet> files;
            string[] controllers;

            try {
                CleanupFiles();
            }
            catch(Exception cleanUPError) {
                FlashFirmware.SendError("Cleaning download directory failed",
                    "Download directory could not be cleaned before flashing.",
                    cleanUPError.Message);
                return;
            }

            try {
                // Limits come from the ProfetFile ECU settings; only the first space-separated
                // token is converted, and a non-numeric token throws into the no-space handler.
                long maxPST = Convert.ToInt64(ProfetFile.Instance.Ecu.MaxPST.Split(' ')[0]);
                long freeSpace = Convert.ToInt64(ProfetFile.Instance.Ecu.FreeSpace.Split(' ')[0]);
                if(!CheckFreeSpace(maxPST, freeSpace)) {
                    throw new Exception(Resources.strFlashErrorNoSpaceDetails);
                }

                // A false SendState return stops the run silently, without SendError.
                if(FlashFirmware.SendState(FlashFirmware.StatusId.CONNECTING_TO_ECU,0) == false) {
                    return;
                }
            }
            catch(Exception noFreeSpaceOnEcu) {
                FlashFirmware.SendError(string.Format(Resources.strFlashErrorNoSpace, mEcuType),
                    Resources.strFlashErrorNoSpaceDesc, noFreeSpaceOnEcu.Message);
                return;
            }

            try {
                if(FlashFirmware.SendState(FlashFirmware.StatusId.DOWNLOADING_PST_CONTENT,0) == false) {
                    return;
                }
                RcLogger.Debug(this, "getting controller list");
                controllers = GetAllControllers();

                files = new List<TransferSet>();
                RcLogger.Debug(this, "building file collection");
                // All controllers' files go into one list so a single transfer uploads everything
                // before any flashing starts.
                foreach(string controller in controllers) {
                    RcLogger.Debug(this, "adding controller " + controller + " to file collection");
                    BuildFileList(controller, Pst, files);
                }

                RcLogger.Debug(this, "downloading files to " + mEcuType);
                SendFileToTarget(files);

                // The same DOWNLOADING state is sent again after the transfer, giving a second
                // point where the run can stop.
                if(FlashFirmware.SendState(FlashFirmware.StatusId.DOWNLOADING_PST_CONTENT,0) == false) {
                    return;
                }
            }
            catch(Exception errorTransferProcess) {
                FlashFirmware.SendError(string.Format(Resources.strFlashErrorTransfer, mEcuType),
                    Resources.strFlashErrorTransferDesc, errorTransferProcess.Message);
                return;
            }

            if(FlashFirmware.SendState(FlashFirmware.StatusId.FLASHING_ECU_CONTROLLERS,0) == false) {
                return;
            }

            // Holds the controller being flashed so the error text can name it.
            string flashingCtrl = string.Empty;
            try {
                foreach(string ctrl in controllers) {
                    flashingCtrl = ctrl.ToString();
                    RcLogger.Debug(this, "flashing controller " + flashingCtrl);
                    FlashControllerAllSections(ctrl);

                    // Fixed one-second pause after starting the flash, before WaitForFlash adds
                    // its own status-interval sleep.
                    Thread.Sleep(1000);

                    WaitForFlash(ctrl, FlashFirmware.SendProgress);
                }
                // Reached only when every controller finished; after a failure the uploaded files
                // stay until the next run's CleanupFiles.
                CleanUp();
            }
            catch(Exception errorFlashProcess) {
                RcLogger.Error(this, errorFlashProcess);
                FlashFirmware.SendError(string.Format(Resources.strFlashErrorUpdateing, mEcuType),
                    string.Format(Resources.strFlashErrorUpdateingDesc, flashingCtrl),
                    errorFlashProcess.Message);
            }
        }

        /// <summary>
        /// Reports CLEANING_UP, empties the download directory, logs any failure, and always
        /// reports FINISHED; the SendState return values are ignored here.
        /// </summary>
        protected void CleanUp() {
            try {
                FlashFirmware.SendState(FlashFirmware.StatusId.CLEANING_UP,100);
                CleanupFiles();
            }
            catch(Exception cleanUpError) {
                RcLogger.Error(this, "Failed to cleanup flash files", cleanUpError);
            }       
            FlashFirmware.SendState(FlashFirmware.StatusId.FINISHED, 100);
        }
    }

    /// <summary>
    /// Variant whose transfer and flashing steps come from a deserialized FlashingNode script
    /// instead of the gpst-driven sequence.
    /// </summary>
    internal sealed class FlashProcessPPM2 : FlashProcessPPM1 {
        private readonly FlashingRoot.FlashingNode FlashingNode;

        internal FlashProcessPPM2(FlashFirmware flashFirmware, UnpackPST pst, string ecuType,
                                  IXDALIN_ECU_FLASH_CONTROL_FILE gpst, FlashingRoot.FlashingNode flashingNode,
                                  FTPApiSocket remoteFileService, TelnetClient remoteShellService)
            : base(flashFirmware, pst, ecuType, gpst, remoteFileService, remoteShellService) {
            FlashingNode = flashingNode;
        }

        /// <summary>
        /// Same cleanup and space check as the base Run, but the limits come from the script; then
        /// the script runs, and CleanUp follows only if it succeeds.
        /// </summary>
        public override void Run() {
            try {
                CleanupFiles();
            }
            catch(Exception cleanUPError) {
                FlashFirmware.SendError("Cleaning download directory failed",
                    "Download directory could not be cleaned before flashing.",
                    cleanUPError.Message);
                return;
            }

            try {
                // A missing MaxPST or FreeSpace attribute gives null, which Convert.ToInt64 turns
                // into 0, so the check then only needs any free space.
                long maxPST = Convert.ToInt64(FlashingNode?.MaxPST?.Split(' ')[0]);
                long freeSpace = Convert.ToInt64(FlashingNode?.FreeSpace?.Split(' ')[0]);
                if(!CheckFreeSpace(maxPST, freeSpace)) {
                    throw new Exception(Resources.strFlashErrorNoSpaceDetails);
                }

                if(FlashFirmware.SendState(FlashFirmware.StatusId.CONNECTING_TO_ECU,0) == false) {
                    return;
                }
            }
            catch(Exception noFreeSpaceOnEcu) {
                FlashFirmware.SendError(string.Format(Resources.strFlashErrorNoSpace, mEcuType),
                    Resources.strFlashErrorNoSpaceDesc, noFreeSpaceOnEcu.Message);
                return;
            }

            // The unpacked PST directory is the base for every FilesNode Source path.
            bool success = FlashingNode.Execute(FlashFirmware, Pst.RandDir, out string error);
            if(!success) {
                // An empty error comes from a step that stopped on a SendState refusal or a dialog
                // answer, so no error dialog is shown.
                if(!string.IsNullOrEmpty(error)) {
                    FlashFirmware.SendError(Resources.strErrFlashAction, error, string.Empty);
                }
                return;
            }

            // Runs only after the whole script succeeded, and ends by reporting FINISHED.
            CleanUp();
        }
    }
}
