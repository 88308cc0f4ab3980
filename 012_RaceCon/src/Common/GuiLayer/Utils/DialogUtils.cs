/*
 * Runs caller-supplied work while a modal form made by a factory is shown, but only when called on
 * the UI synchronization context held by GlobalSyncHandler. On any other thread, or when that
 * context lookup throws ApplicationException, the work runs directly with no form. The IfNeeded
 * variants run the work on a pool task and show the form only if the work has not finished within
 * the timeout; a second task then closes the form through a post to the UI context once the work
 * ends. The RunWithDialog variants show the form at once, run the work on the UI thread from its
 * Shown handler, close the form there and rethrow any exception afterwards.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Common.GuiLayer.Utils {
    public static class DialogUtils {

        /// <summary>
        /// Example with the default timeout of 200 ms: work that ends after 150 ms returns with no
        /// form, while work that needs 2 s shows the form from 200 ms until it ends. Failures of
        /// the work surface from task.Wait wrapped in an AggregateException.
        /// </summary>
        public static void RunWithDialogIfNeeded<T>(Func<T> dialogFactory, Action execute, IWin32Window owner, Int32 timeout = 200) where T : Form {
            SynchronizationContext uiContext;
            try {
                uiContext = RaceCon.Common.GlobalSyncHandler.SyncContext;
            } catch (ApplicationException) {
                execute();
                return;
            }
            // A form is only shown from the UI context; any other caller runs the work inline and
            // blocks until it ends.
            if (!uiContext.Equals(SynchronizationContext.Current)) {
                execute();
                return;
            }
            var task = Task.Factory.StartNew(execute);
            if (!task.Wait(timeout)) {
                T dialog = null;
                var dialogShown = new ManualResetEventSlim();
                Task.Factory.StartNew(() => {
                    // Waiting for Shown ensures dialog is assigned and the modal loop is running
                    // before the close is posted. The finally posts the close even when the work
                    // threw, so ShowDialog always returns.
                    dialogShown.Wait();
                    try {
                        task.Wait();
                    } finally {
                        uiContext.Post(d => { dialog.Close(); dialog.Dispose(); }, null);
                    }
                });
                dialog = dialogFactory();
                dialog.Shown += (__, ___) => dialogShown.Set();
                // ShowDialog keeps pumping messages, so the posted close runs here and ends the
                // modal loop.
                dialog.ShowDialog(owner);
                // The work has finished by now; this Wait rethrows its failure, if any.
                task.Wait();
            }
        }

        /// <summary>
        /// Same flow as the Action overload. The result comes from task.Result, which on the fast
        /// path also rethrows a failure.
        /// </summary>
        public static TReturn RunWithDialogIfNeeded<T, TReturn>(Func<T> dialogFactory,
            Func<TReturn> execute, IWin32Window owner, Int32 timeout = 200) where T : Form {
            SynchronizationContext uiContext;
            try {
                uiContext = RaceCon.Common.GlobalSyncHandler.SyncContext;
            } catch (ApplicationException) {
                return execute();
            }
            if (!uiContext.Equals(SynchronizationContext.Current)) {
                return execute();
            }
            var task = Task.Factory.StartNew(execute);
            if (!task.Wait(timeout)) {
                T dialog = null;
                var dialogShown = new ManualResetEventSlim();
                Task.Factory.StartNew(() => {
                    dialogShown.Wait();
                    try {
                        task.Wait();
                    } finally {
                        uiContext.Post(d => { dialog.Close(); dialog.Dispose(); }, null);
                    }
                });
                dialog = dialogFactory();
                dialog.Shown += (__, ___) => dialogShown.Set();
                dialog.ShowDialog(owner);
                task.Wait();
            }
            return task.Result;
        }

        public static void RunWithDialog<T>(Func<T> dialogFactory, Action execute, IWin32Window owner, bool withDialog = true) where T : Form {
            SynchronizationContext uiContext;
            try {
                uiContext = RaceCon.Common.GlobalSyncHandler.SyncContext;
            } catch (ApplicationException) {
                execute();
                return;
            }
            if (!uiContext.Equals(SynchronizationContext.Current) || !withDialog) {
                execute();
                return;
            }
            var dialog = dialogFactory();
            Exception error = null;
            // The work runs on the UI thread inside the Shown handler, so the form is already
            // visible when it starts. Closing in finally ends ShowDialog whether the work succeeds
            // or throws.
            dialog.Shown += (__, ___) => {
                try {
                    execute();
                } catch (Exception e) {
                    error = e;
                } finally {
                    dialog.Close();
                    dialog.Dispose();
                }
            };
            dialog.ShowDialog(owner);
            if (error != null) {
                // Capture keeps the original stack trace when the exception is rethrown outside
                // the handler.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static TReturn RunWithDialog<T, TReturn>(Func<T> dialogFactory, Func<TReturn> execute, IWin32Window owner, bool withDialog = true) where T : Form {
            SynchronizationContext uiContext;
            try {
                uiContext = RaceCon.Common.GlobalSyncHandler.SyncContext;
            } catch (ApplicationException) {
                return execute();
            }
            if (!uiContext.Equals(SynchronizationContext.Current) || !withDialog) {
                return execute();
            }
            var dialog = dialogFactory();
            var result = default(TReturn);
            Exception error = null;
            dialog.Shown += (__, ___) => {
                try {
                    result = execute();
                } catch (Exception e) {
                    error = e;
                } finally {
                    dialog.Close();
                    dialog.Dispose();
                }
            };
            dialog.ShowDialog(owner);
            if (error != null) {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }
    }
}
