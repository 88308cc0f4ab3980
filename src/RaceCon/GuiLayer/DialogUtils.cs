using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

using RaceCon.Common;
#pragma warning disable 618

namespace RaceCon.GuiLayer
{
    [ExcludeFromCodeCoverage]
    public static class DialogUtils
    {
        /// <summary>
        /// Counts open dialogs. RunDialog changes it with Interlocked, while RunWithDialogIfNeeded
        /// uses ++ and --.
        /// </summary>
        private static int DialogCount;

        public static bool RunningInDialog
        {
            get { return DialogCount > 0; }
        }

        /// <summary>
        /// Runs an Action and displays a Dialog for a non-ui thread
        /// </summary>
        /// <param name="dialogFactory">factory method to create dialog to run in (for uithread)</param>
        /// <param name="execute">function to run</param>
        /// <param name="timeout">timeout after which to switch to dialog mode, in milliseconds</param>
        public static void RunWithDialogIfNeeded<T>(Func<T> dialogFactory, Action execute, int timeout = 200) where T : Form
        {
            Func<object> func = () =>
                                    {
                                        execute();
                                        return null;
                                    };

            RunWithDialogIfNeeded(dialogFactory, func, timeout);
        }

        /// <summary>
        /// Runs a Function returning a desired value and displays a Dialog for a non-ui thread
        /// </summary>
        /// <param name="dialogFactory">factory method to create dialog to run in (for uithread)</param>
        /// <param name="execute">function to run</param>
        /// <param name="timeout">timeout after which to switch to dialog mode, in milliseconds</param>
        /// <returns>Function return value</returns>
        public static TReturn RunWithDialogIfNeeded<T, TReturn>(Func<T> dialogFactory, Func<TReturn> execute, int timeout = 200) where T : Form
        {
            bool executed = false;
            // Runtime Exceptions are thrown when running unit tests - use simple invoke if tests are running
            try
            {                
                var synchContext = GlobalSyncHandler.SyncContext;
                
                // Off the UI sync context, execute runs at once on the caller's thread and no
                // dialog is shown.
                if (!synchContext.Equals(SynchronizationContext.Current))
                {                    
                    executed = true;
                    return execute();
                }

                executed = true;
                var backgroundTask = Task.Factory.StartNew(execute);
                // Work that finishes within timeout (200 ms by default) returns without a dialog.
                if (backgroundTask.Wait(timeout))
                    return backgroundTask.Result;

                T dialog = null;

                // Once the dialog handle exists, a continuation of the background task closes the dialog.
                EventHandler handler = (o, args) => backgroundTask.ContinueWith(t =>
                                                                              {
                                                                                  MethodInvoker method = () => dialog.Close();
                                                                                  dialog.BeginInvoke(method);
                                                                              });
                DialogCount++;
                try
                {
                    dialog = dialogFactory();
                    dialog.HandleCreated += handler;

                    // Blocks in a modal loop until the continuation above closes the dialog.
                    dialog.ShowDialog(TaskDialog.TopmostFormHandle);

                    // Result waits for the task if it is still running and throws an
                    // AggregateException if execute failed.
                    return backgroundTask.Result;
                }
                catch (Exception ex)
                {

                    RcLogger.Error(null, "Error while running with dialog", ex);
                    throw;
                }
                finally
                {
                    DialogCount--;
                }
            }
            catch (ApplicationException)
            {
                // Here execute runs only if it has not been started above.
                if (executed)
                    throw;
                return execute();
            }

        }

        /// <summary>
        /// Runs an Action and displays a Dialog to be run on the form owning element (thead safe)
        /// </summary>
        /// <param name="dialogFactory">factory method to create dialog on owning element</param>
        /// <param name="execute">function to run</param>
        /// <param name="owner">owning FormElement</param>
        /// <param name="withDialog">whether to run with or without dialog</param>
        public static void RunWithDialog<T>(Func<T> dialogFactory, Action execute, IWin32Window owner, bool withDialog = true) where T : Form
        {
            Func<object> func = () =>
                                    {
                                        execute();
                                        return null;
                                    };

            RunWithDialog(dialogFactory, func, owner, withDialog);
        }

        /// <summary>
        /// Runs a Function and displays a Dialog to be run on the form owning element (thread safe)
        /// </summary>
        /// <param name="execute">function to run</param>
        /// <param name="dialogFactory">factory method to create dialog on owning element</param>
        /// <param name="owner">owning FormElement</param>
        /// <param name="withDialog">whether to run with or without dialog</param>
        /// <returns>Function return value</returns>
        public static TReturn RunWithDialog<T, TReturn>(Func<T> dialogFactory, Func<TReturn> execute, IWin32Window owner, bool withDialog = true) where T : Form
        {
            try
            {
                T dialog;

                var synchContext = GlobalSyncHandler.SyncContext;
                // With withDialog false or off the UI context, execute runs directly without
                // creating a dialog.
                if (!withDialog || !synchContext.Equals(SynchronizationContext.Current))
                    return execute();

                dialog = dialogFactory(); // needed to run with dialog
                var result = default(TReturn);

                // Execute runs on the UI thread from Shown and the dialog is disposed afterwards,
                // which ends ShowDialog.
                dialog.Shown += (__, ___) =>
                                    {
                                        try
                                        {
                                            result = execute();
                                        }
                                        finally
                                        {
                                            dialog.Dispose();
                                        }
                                    };

                dialog.ShowDialog(owner);

                // Stays default(TReturn) if execute threw; the exception leaves through the Shown
                // handler, not from here.
                return result;
            }
            catch (ApplicationException)
            {
                // As above, an ApplicationException makes execute run again without a dialog.
                return execute();
            }
        }

        /// <summary>
        /// Runs an already defined Dialog and executes a desired action on result (thread safe)
        /// </summary>
        /// <param name="dialogFactory">factory method to create dialog on owning element</param>
        /// <param name="execute">Action to perform on owning element after showing dialog</param>
        /// <param name="handle">owning Element (f.e. a CustomComboxBox)</param>
        /// <returns></returns>
        public static DialogResult RunDialog<T>(Func<T> dialogFactory, Action<DialogResult, T> execute, IWin32Window handle) where T : Form
        {
            Interlocked.Increment(ref DialogCount);
            try
            {
                // The form is disposed only after execute has seen it, so execute may read the
                // dialog's fields.
                using (var form = dialogFactory())
                {
                    var action = form.ShowDialog(handle);

                    execute(action, form);

                    return action;
                }                            
            }
            finally
            {                
                Interlocked.Decrement(ref DialogCount);
            }
        }
    }
}
