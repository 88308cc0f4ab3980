/*
 * Runs an external flashing tool and shows the progress it reports over a named pipe.
 * StartFirmwareProcess opens a pipe server under a per-instance name, unpacks the archive into a
 * temporary directory, and starts the tool with the pipe name and the extracted file paths.
 * Messages arrive on pool threads in PipeRead and are passed to the UI thread, where HandleMessage
 * updates the label and progress bar or calls Close. Close clears InProgress, disposes the pipe,
 * and sets the dialog buttons for either a finished or a retry state. The unpack directory is kept
 * across retries and deleted in Dispose.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Properties;
using Ionic.Zip;
using GardeVik;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using System.Threading;
using System.Text;
using static RaceCon.Model.Devices.PaExtractor;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// User control for process of MS25 flashing
    /// </summary>
    internal sealed partial class Ms25FlashProgressCtrl : UserControl
    {
        /// <summary>
        /// The ready and finished messages are matched exactly. The other three are prefixes
        /// followed by a payload, such as "PROGRESS:42".
        /// </summary>
        private const string PIPE_MESSAGE = "MS25_CLIENT_FW_READY";
        private const string PIPE_PROGRESS = "PROGRESS:";
        private const string PIPE_STATUS = "STATUS:";
        private const string PIPE_ERROR = "ERROR:";
        private const string PIPE_FINISH = "FINISHED";

        /// <summary>
        /// A fresh GUID per control means each dialog gets its own pipe name; the tool receives it
        /// through -m.
        /// </summary>
        private readonly string PipeKey = Guid.NewGuid().ToString();
        private NamedPipeServerStream mPipe;
        /// <summary>
        /// Each connection is read once, so at most 65535 bytes of one message are seen.
        /// </summary>
        private readonly byte[] buffer = new byte[65535];
        private Process process;
        private readonly DialogForm mDlgForm;
        private string CnfFile;
        private string HexFile;
        private readonly string mPstFile;
        /// <summary>
        /// Null means nothing has been unpacked yet. StartFirmwareProcess unpacks only in that
        /// case, so a retry reuses the earlier extraction.
        /// </summary>
        private string mTempPath = null;
        private readonly FileExtensions fileUsage;
        private static readonly string YesWeCanExe = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "YesWeCan.exe");

        public Ms25FlashProgressCtrl(DialogForm dlgForm, string pstFile, FileExtensions fileUsage)
        {
            this.fileUsage = fileUsage;
            mDlgForm = dlgForm;
            mPstFile = pstFile;
            InitializeComponent();
        }

        public bool InProgress { get; private set; }

        private bool InitializePipe()
        {
            bool result;
            try
            {
                // One inbound, asynchronous instance: the tool connects, sends a single message,
                // and the server disconnects and waits again. Byte mode, which Mono also has: a
                // connection carries one message.
                mPipe = new NamedPipeServerStream(PipeKey, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                // This callback runs on a pool thread. Exceptions are swallowed, for example when
                // Close disposes the pipe while it is still waiting.
                mPipe.BeginWaitForConnection((ar) =>
                {
                    try
                    {
                        mPipe.EndWaitForConnection(ar);
                        mPipe.BeginRead(buffer, 0, buffer.Length, PipeRead, null);
                    }
                    catch { /* ignore */ }
                }, null);
                result = true;
            }
            catch
            {
                mPipe?.Dispose();
                // The message carries the PIPE_ERROR prefix because Close strips that many
                // characters before showing the text.
                Close(false, PIPE_ERROR + "Failed to initialize communication Pipe", false);
                result = false;
            }
            return result;
        }

        private void PipeRead(IAsyncResult ar)
        {
            try
            {
                // Once Close has cleared InProgress, reads are dropped and no new wait is started,
                // which ends the read–reconnect loop.
                if (InProgress)
                {
                    if (mPipe != null)
                    {
                        var length = mPipe.EndRead(ar);
                        string msg = Encoding.Default.GetString(buffer, 0, length);
                        // BeginInvoke is needed because this runs off the UI thread, and controls
                        // may only be touched on the thread that created them.
                        if (!string.IsNullOrEmpty(msg))
                            BeginInvoke(new Action(() => HandleMessage(msg)));

                        // Disconnecting and waiting again lets the tool connect anew for each
                        // message it sends.
                        mPipe.Disconnect();
                        mPipe.BeginWaitForConnection((a) =>
                        {
                            try
                            {
                                mPipe.EndWaitForConnection(a);
                                mPipe.BeginRead(buffer, 0, buffer.Length, PipeRead, null);
                            }
                            catch { /* ignore */ }
                        }, null);
                    }
                }
            }
            catch { /* ignore */ }
        }

        private void HandleMessage(string msg)
        {
            if (msg.Equals(PIPE_MESSAGE))
                lblPercent.Text = Resources.strPrgFWStart;
            else if (msg == PIPE_FINISH || msg.StartsWith(PIPE_ERROR))
                Close(msg == PIPE_FINISH, msg, true);
            else if (msg.StartsWith(PIPE_STATUS))
            {
                // A bare "STATUS:" yields null, so the label is left unchanged.
                string txt = msg.Length > PIPE_STATUS.Length ? msg.Substring(PIPE_STATUS.Length) : null;
                if (!string.IsNullOrEmpty(txt))
                    lblPercent.Text = txt;
            }
            else if (msg.StartsWith(PIPE_PROGRESS))
            {
                // "PROGRESS:150" is clamped to Maximum, and "PROGRESS:x" is ignored because it
                // does not parse.
                if (int.TryParse(msg.Substring(PIPE_PROGRESS.Length), out int percent))
                    pbProgress.Value = Math.Min(pbProgress.Maximum, Math.Max(pbProgress.Minimum, percent));
            }
        }

        private void Close(bool success, string msg, bool sleep = false)
        {
            // This is cleared first so that PipeRead stops re-arming the pipe.
            InProgress = false;
            // Only messages from the tool ask for the pause, and it blocks the UI thread for one
            // second.
            if (sleep)
                Thread.Sleep(1000);

            mPipe?.Dispose();
            mPipe = null;

            var btnOK = mDlgForm.getButton(DialogForm.ButtonsType.OK);
            var btnCancel = mDlgForm.getButton(DialogForm.ButtonsType.CANCEL);
            // Cancel is re-enabled in both outcomes, reversing the disabling done in
            // StartFirmwareProcess.
            btnCancel.Enabled = true;
            if (success)
            {
                // done with work
                lblPercent.Visible = pbProgress.Visible = false;
                pbFinished.Image = Resources.plug_unplug;
                pbFinished.Visible = true;
                btnOK.Visible = false;
                btnCancel.Text = Resources.strClose;
            }
            else
            {
                lblPercent.ForeColor = Color.Red;
                // Every failure message here starts with PIPE_ERROR, so "ERROR:Timeout" shows as
                // "Timeout".
                lblPercent.Text = msg.Substring(PIPE_ERROR.Length);
                btnOK.Text = "&Retry";
                btnOK.Enabled = true;
            }
        }

        private void UnpackPstArchive()
        {
            // These are reset so a failed or partial unpack leaves nulls rather than paths from an
            // earlier archive.
            CnfFile = HexFile = null;

            string tmpArchive = string.Empty;
            try
            {
                // An invalid archive returns before mTempPath is set, so the next start tries to
                // unpack again.
                var validationResult = CopyProgramArchiveToTempFolder(mPstFile, out tmpArchive, fileUsage, null);
                if (!validationResult.IsValid)
                    return;

                // save unpack location
                mTempPath = ApplicationPaths.CreateTemporaryDirectory();
                if (string.IsNullOrEmpty(mTempPath))
                    return;

                using (var zip = new SafeZipFile(tmpArchive))
                {
                    // extract into temp dir
                    zip.ExtractAll(mTempPath, ExtractExistingFileAction.OverwriteSilently);

                    var cnfEntries = zip.Entries.Where(x => x.FileName.EndsWith(".cnf", StringComparison.OrdinalIgnoreCase));
                    // This uses the same .cnf choice as the input control.
                    var cnfEntry = cnfEntries.FirstOrDefault(x => x.FileName.ToLower() == "racecon/full.cnf") ?? cnfEntries.First();
                    if (cnfEntry != null)
                        CnfFile = Path.Combine(mTempPath, cnfEntry.FileName);
                    // The first .hex or .s19 entry becomes the file to flash.
                    HexFile = Path.Combine(mTempPath, zip.Entries.First(x => x.FileName.EndsWith(".hex", StringComparison.OrdinalIgnoreCase) || x.FileName.EndsWith(".s19", StringComparison.OrdinalIgnoreCase)).FileName);
                }
            }
            finally
            {
                DeleteTempProgramArchive(tmpArchive);
            }
        }

        public void StartFirmwareProcess()
        {
            // The pipe is created before the tool starts so the tool can connect as soon as it
            // runs.
            if (!InitializePipe())
                return;
            if (string.IsNullOrEmpty(mTempPath))
                UnpackPstArchive();

            process = new Process
            {
                StartInfo =
                {
                    Arguments = $"-m \"{PipeKey}\" -c \"{CnfFile}\" -h \"{HexFile}\" -t 7e0 -r 7e8 -s 1000000",
                    FileName = YesWeCanExe,
                    WindowStyle = ProcessWindowStyle.Hidden
                }
            };
            if (!process.Start())
            {
                // Close disposes the pipe that was just created.
                Close(false, $"{PIPE_ERROR}Failed to start {Path.GetFileName(YesWeCanExe)} process!", false);
                return;
            }

            InProgress = true;
            pbProgress.Value = pbProgress.Minimum;
            lblPercent.ForeColor = SystemColors.WindowText;
            lblPercent.Text = Resources.strPrgFWWait;
            // Both buttons stay disabled while flashing runs, and Close re-enables them.
            mDlgForm.SetButtonState(DialogForm.ButtonsType.OK, false);
            mDlgForm.SetButtonState(DialogForm.ButtonsType.CANCEL, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            mPipe?.Dispose();
            // The unpack directory is removed only here, because retries reuse it.
            IOOperation.SaveDirectoryDelete(mTempPath, 3);
            mTempPath = null;
            base.Dispose(disposing);
        }
    }
}
