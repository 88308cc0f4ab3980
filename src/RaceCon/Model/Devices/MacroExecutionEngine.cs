using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RaceCon.Common;
using RaceCon.GuiLayer;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    // Type for flow control in MacroExecutionEngine
    internal struct MacroExecState
    {
        /// <summary>
        /// Success carries an empty message; only Fail is expected to carry text for the log.
        /// </summary>
        public static MacroExecState Success() => new MacroExecState(true);

        public static MacroExecState Fail(string message) => new MacroExecState(false, message);

        private MacroExecState(bool success, string message = "")
        {
            IsSuccess = success;
            Message = message;
        }

        public bool IsSuccess { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Contains the logic for executing macros.
    /// </summary>
    public sealed class MacroExecutionEngine
    {
        /// <summary>
        /// Execute the given Macro in a separate thread.
        /// </summary>
        /// <param name="macro">The macro to start.</param>
        /// <param name="cancelEvent">An event that can be used to cancel the macro execution</param>
        public void Execute(Macro macro, ManualResetEvent cancelEvent = null)
        {
            // when no cancelEvent is specified, create a cancel event for this macro
            bool threadOwnsCancelEvent = cancelEvent == null;
            // Only a self-created event is registered, so only top-level runs appear in
            // CancellationEvents and count for IsExecuting and Cancel.
            if (threadOwnsCancelEvent)
            {
                cancelEvent = new ManualResetEvent(false);
                lock (ExecuteLock)
                {
                    CancellationEvents.Add(macro, cancelEvent);
                }
            }

            if (threadOwnsCancelEvent)
            {
                // Top-level runs go to a long-running task so the UI thread is not blocked; nested
                // calls with a caller's event run synchronously on the caller's thread.
                Task.Factory.StartNew(() => executeMacroAction(true),
                    TaskCreationOptions.LongRunning);
            }
            else
            {
                executeMacroAction(false);
            }

            void executeMacroAction(bool init)
            {
                // Stays null when the run stops before devices are prepared, so the finally block
                // skips measurement removal.
                Dictionary<Device, List<MeasChannelAndRate>> usedDeviceChannels = null;

                try
                {
                    // show information box if informationText is not empty
                    if (!string.IsNullOrEmpty(macro.RequestInfo))
                    {
                        if (DialogResult.OK != macro.showStatus(macro.RequestInfo, App.Properties.Resources.strExecuteMacro,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                        {
                            // User declined the request dialog; nothing is prepared yet, but the
                            // finally block still unregisters the event.
                            return;
                        }
                    }

                    var macroActions = macro.getDirectBoxElementList<MacroAction>();

                    // don't prepare devices by recursive macro execution
                    if (init)
                    {
                        RcLogger.Info(macro, $"Entering executing thread for macro {macro}");

                        // get list of unique devices and unique channels of all connected devices
                        var usedSet = new HashSet<MacroAction>();
                        // One shared set is passed to every action, and Distinct removes repeated
                        // channels before grouping by measuring device.
                        usedDeviceChannels = macroActions.SelectMany(x => x.GetChannelsToMeasure(usedSet)).Distinct()
                            .GroupBy(x => x.Measurement.GetMeasuringDevice()).ToDictionary(x => x.Key, x => x.ToList());
                        foreach (var dev in usedDeviceChannels)
                        {
                            if (dev.Key.ConnectionState != ConnectionState.Connected)
                            {
                                MessageModel.AddLogMessage(LogLevel.Error,
                                    String.Format(App.Properties.Resources.strWUDisconnected,
                                    macro, dev.Key));
                                // A single disconnected device aborts the whole run; devices
                                // earlier in the loop already had measurements added, and the
                                // finally block removes them for all devices.
                                return;
                            }

                            dev.Key.addMeasurement(dev.Value);
                        }
                    }

                    // execute all macro actions
                    foreach (var macroAction in macroActions)
                    {
                        var saveFileBase = macroAction as ActionSaveFileBase;
                        if (saveFileBase != null)
                        {
                            // this information has to be set directly before the actions are executed,
                            // to be able to target the to be saved spread sheet, when, e.g., ActionStateG and
                            // ActionLinearSweep and ActionSaveFile are in one macro.
                            saveFileBase.ActiveSheetName = macro.ActiveSheetName;
                        }

                        RcLogger.Info(macro, $"Action {macroAction.Name} is now running...");
                        var t = macroAction.Run(cancelEvent);

                        // check if cancel was requested
                        if (cancelEvent?.WaitOne(0) ?? false)
                        {
                            MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strMacroCancelled, macro);
                            return;
                        }

                        // check if an error occurred in the last invocation
                        if (!t.IsSuccess)
                        {
                            if (!string.IsNullOrEmpty(t.Message))
                            {
                                // Error message is output here and not in the exception handler,
                                // to show errors in macros instead of only unexpected exceptions.
                                MessageModel.AddLogMessage(LogLevel.Error, t.Message, macro);
                            }
                            // A failed action with an empty message stops the macro silently.
                            return;
                        }
                    }

                    if (!string.IsNullOrEmpty(macro.EndingInfo))
                    {
                        macro.showStatus(macro.EndingInfo, App.Properties.Resources.strMacroFinished,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    RcLogger.Error(macro, "Macro thread failed!", ex);
                }
                finally
                {
                    // Cleanup belongs to the top-level run only; a nested run must not remove
                    // measurements, dispose the caller's event or raise the finished notification.
                    if (init)
                    {
                        if (usedDeviceChannels != null)
                        {
                            foreach (var chan in usedDeviceChannels)
                            {
                                chan.Key.removeMeasurement(chan.Value.Select(x => x.Measurement));
                            }
                        }

                        lock (ExecuteLock)
                        {
                            CancellationEvents.Remove(macro);
                            // Disposed under the lock so Cancel cannot Set an event that has
                            // already been disposed.
                            cancelEvent.Dispose();
                        }

                        macro.OnExecutionFinished();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if a given macro is running.
        /// <para>Bug: May return false if inner macro is started.</para>
        /// </summary>
        /// <param name="macro">The macro to ask for.</param>
        /// <returns>True if running, False if not running.</returns>
        public bool IsExecuting(Macro macro = null)
        {
            lock (ExecuteLock)
            {
                // Dependency is tested both ways: a running macro that calls this one, or this one
                // calling a running macro, counts as executing.
                return macro == null ? CancellationEvents.Count > 0 // if none specified, look if ANY macro is running
                           : CancellationEvents.Keys.Any(x => testAny(x, macro)) // test for dependency in either direction
                              || CancellationEvents.Keys.Any(x => testAny(macro, x));
            }

            // returns wether macroTest is a reference (to any depth) to macroToTest, or visa versa
            bool testAny(Macro macroToTest, Macro macroTest)
            {
                // The set doubles as a visited list, so cyclic call chains end the recursion.
                var hash = new HashSet<Macro>();
                hash.Add(macroToTest);
                addHash(macroToTest);
                return hash.Contains(macroTest);

                void addHash(Macro m) // add all called macros to the hash, including self
                {
                    var l = m.getDirectBoxElementList<ActionCall>()
                        .Where(x => x.Macro != null && !hash.Contains(x.Macro))
                        .Select(x => x.Macro);
                    foreach (var calledMacro in l)
                    {
                        hash.Add(calledMacro);
                        addHash(calledMacro);
                    }
                }
            }
        }

        /// <summary>
        /// Cancel the specified macros.
        /// The function does not wait until the macros are actually canceled.
        /// </summary>
        /// <param name="macros">List of macros to cancel.</param>
        public void Cancel(IEnumerable<Macro> macros)
        {
            lock (ExecuteLock)
            {
                // All is used only to run Set on each match; the lambda returns true so no entry
                // is skipped. Macros not running are ignored.
                CancellationEvents.Where(x => macros.Contains(x.Key)).All(x =>
                {
                    x.Value.Set();
                    return true;
                });
            }
        }

        /// <summary>
        /// Asks the user if a list of running macros may be cancled.
        /// When no macro-list is specified, all running macros are considered.
        /// </summary>
        /// <param name="wnd">Window to bind global message box.</param>
        /// <param name="affectedMacros">A list of macros to ask for.</param>
        /// <returns>True if no conflict or execution cancel requested.</returns>
        public bool QueryContinue(IWin32Window wnd, IEnumerable<IMacroReference> affectedMacros = null)
        {
            // get the macros to be checked
            IList<Macro> checkMacros;
            lock (ExecuteLock)
            {
                // With a list given, the registered runs that call, or are called by, an entry that
                // resolves to a macro are checked; a null list means every registered macro.
                checkMacros = affectedMacros?.Select(x => x.GetMacro()).Where(m => m != null)
                    .SelectMany(m => CancellationEvents.Keys.Where(k => callsOrIs(k, m) || callsOrIs(m, k)))
                    .Distinct().ToList()
                    ?? CancellationEvents.Keys.ToList(); // if none specified, look if ANY macro is running
            }

            if (checkMacros.Any()) // a conflict is detected only if this macro is running AND the macro to save too
            {
                if (TaskDialogResult.No ==
                    TaskDialog.MessageBox(wnd ?? TaskDialog.TopmostFormHandle, App.Properties.Resources.strMacroIsRunning,
                        App.Properties.Resources.strMacroIsRunningMsg, "", TaskDialogButtons.YesNo,
                        SysIcons.Warning))
                    return false;
                // Cancel only signals; the macros may still be running when this returns true.
                Cancel(checkMacros); // stop running macros
            }

            return true;
        }


        // returns whether root is target or calls target (to any depth)
        private static bool callsOrIs(Macro root, Macro target)
        {
            var hash = new HashSet<Macro> { root };
            var pending = new Stack<Macro>(hash);
            while (pending.Count > 0)
                foreach (var called in pending.Pop().getDirectBoxElementList<ActionCall>().Select(x => x.Macro))
                    if (called != null && hash.Add(called))
                        pending.Push(called);
            return hash.Contains(target);
        }

        // list of running macros, guarded by ExecuteLock
        private readonly Dictionary<Macro, ManualResetEvent> CancellationEvents = new Dictionary<Macro, ManualResetEvent>();
        private readonly object ExecuteLock = new object();
        public static MacroExecutionEngine Instance = new MacroExecutionEngine();
    }
}
