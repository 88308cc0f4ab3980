using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Logging;
using RaceCon.Common;
using RaceCon.GuiLayer;
using Exception = System.Exception;

namespace Common.GuiLayer.Utils
{
    public static class DialogUtils
    {
        /// <summary>
        /// Number of dialogs open through RunWithDialogIfNeeded or RunDialog. RunWithDialog does
        /// not change it.
        /// </summary>
        private static int DialogCount;

        public static bool RunningInDialog =>
            DialogCount > 0;

        public static void RunWithDialogIfNeeded<T>(Func<T> dialogFactory, Action execute, IWin32Window owner, int timeout = 200)
            where T : Form
        {
            Func<object> executeFun = () => { execute(); return null; };

            RunWithDialogIfNeeded(dialogFactory, executeFun, owner, timeout);
        }

        /// <summary>
        /// Executes an action within a dialog if running on the gui thread and the
        /// execute does not finish within the specified timeout. Otherwise executed it regularly.
        /// </summary>
        /// <param name="dialogFactory">Method to create the dialog.</param>
        /// <param name="execute">Method to execute.</param>
        /// <param name="owner">Forms handle.</param>
        /// <param name="timeout">Time to wait for the execute method before switching to dialog if still running.</param>
        public static TReturn RunWithDialogIfNeeded<T, TReturn>(Func<T> dialogFactory, Func<TReturn> execute, IWin32Window owner, int timeout = 200)
            where T : Form
        {
            var started = false;
            try
            {
                var syncContext = GlobalSyncHandler.SyncContext;
                started = true;

                // Off the GUI sync context, execute runs on the calling thread and no dialog is
                // shown.
                if (!syncContext.Equals(SynchronizationContext.Current))
                {
                    return execute(); //no gui thread
                }

                var workerThread = Task.Factory.StartNew(execute); //run command on separate thread
                // With the default 200 ms, work that finishes sooner never shows a dialog. A
                // faulted task surfaces as AggregateException from Wait or Result.
                if (workerThread.Wait(timeout)) //if it finished within the timeout
                {
                    return workerThread.Result; //return unchanged
                }
                
                //seems to take longer, start dialog and wait, until done.
                DialogCount++;
                try
                {
                    var dialog = dialogFactory();
                    dialog.HandleCreated += (o, e) => Task.Factory.StartNew(() => dialog.Visible = true);
                    // Parented to TaskDialog.TopmostFormHandle, so owner is not used. ShowDialog
                    // blocks until the dialog closes, so the factory's dialog has to close itself.
                    dialog.ShowDialog(TaskDialog.TopmostFormHandle);
                    // If the dialog closed before the work ended, this still blocks until the
                    // worker finishes.
                    return workerThread.Result; //return when done
                }
                catch (Exception e)
                {
                    RcLogger.Error(null, "Error while running with dialog", e);
                    throw;
                }
                finally
                {
                    DialogCount--;
                }
            }
            catch (ApplicationException) when (!started)
            {
                // An ApplicationException raised before execute starts falls back to running execute on the calling thread.
                return execute(); //no gui thread / not visible
            }
        }

        public static void RunWithDialog<T>(Func<T> dialogFactory, Action execute, IWin32Window owner, bool withDialog = true)
            where T : Form
        {
            Func<object> executeFun = () => { execute(); return null; };
            RunWithDialog(dialogFactory, executeFun, owner, withDialog);
        }

        /// <summary>
        /// Executes an action within a dialog when running on the gui thread. Otherwise executed it regularly.
        /// </summary>
        /// <param name="dialogFactory">Method to create the dialog.</param>
        /// <param name="execute">Method to execute.</param>
        /// <param name="owner">Handle of owner form, use null if no owner.</param>
        /// <param name="withDialog">Flag to indicate if execution in with a dialog should run.</param>
        public static TReturn RunWithDialog<T, TReturn>(Func<T> dialogFactory, Func<TReturn> execute, IWin32Window owner, bool withDialog = true)
            where T : Form
        {
            var started = false;
            try
            {
                var syncContext = GlobalSyncHandler.SyncContext;
                if (!withDialog || !syncContext.Equals(SynchronizationContext.Current))
                {
                    started = true;
                    return execute(); //no gui thread no dialog
                }

                var dialog = dialogFactory();
                var result = default(TReturn);
                // execute runs on the GUI thread once the dialog is shown, so the dialog stays on
                // screen for the whole call. The dialog is disposed even if execute throws, and
                // result then stays default.
                dialog.Shown += (__, ___) =>
                    {
                        try
                        {
                            started = true;
                            result = execute();
                        }
                        finally
                        {
                            dialog.Dispose();
                        }
                    };
                
                dialog.ShowDialog(owner);
                return result;
            }
            catch (ApplicationException) when (!started)
            {
                return execute(); //no gui thread / not visible
            }
        }

        public static DialogResult RunDialog<T>(Func<T> dialogFactory, Action<DialogResult, T> execute, IWin32Window handle) where T : Form
        {
            // Counted for RunningInDialog. The finally block decrements even if the dialog or
            // execute throws.
            Interlocked.Increment(ref DialogCount);
            try
            {
                using (var dialog = dialogFactory())
                {
                    var dialogResult = dialog.ShowDialog(handle);
                    // Called after the dialog closes but before it is disposed, so execute can
                    // still read the dialog's state.
                    execute(dialogResult, dialog);
                    return dialogResult;
                }
            }
            finally
            {
                Interlocked.Decrement(ref DialogCount);
            }
        }
    }
}
