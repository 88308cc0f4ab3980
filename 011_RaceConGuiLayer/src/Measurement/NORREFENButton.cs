/*
 * Ties a measurement element to a button control so that a click runs a macro and the button shows
 * the macro's state. The constructor applies the element's properties to the button and hooks
 * click, cancel and dispose events. A click goes through executeMacro, which picks the path by
 * element type. Logger macros run at once under a wait cursor. Button elements start their linked
 * macro, which is kept in ExecutingMacro until its ExecutionFinished event resets the button.
 * While a macro is kept there, edits to the model are refused, and cyclicUpdateData marks the
 * button valid or invalid on each update cycle.
 */
namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENButton : NORREFENBase
    {
        public NORREFENButton(MeasurementBaseSheet sheet, RaceCon.Model.MeasurementElements.MeasurementElement me, System.Windows.Forms.Control norrefenCtrl) : base(sheet, me, norrefenCtrl)
        {
            TrySetPropertiesCtrl();
            NORREFEN.Ixdalin.Controls.Button button = mNORREFENControl as NORREFEN.Ixdalin.Controls.Button;
            button.Click += btn_Click;
            button.MacroCanceled += btn_MacroCanceled;
            // Disposal is routed to the cancel handler, so disposing the button cancels a macro
            // that is still recorded as executing.
            button.Disposed += btn_MacroCanceled;
        }

        /// <summary>
        /// Applies model values to the button and does nothing if the control is not a Button.
        /// Title, alignment, colour and auto-size need only a non-null element. Shortcut and font
        /// need a logger macro or a button element. The button-element block runs second, so its
        /// values would win if an element matched both types.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();
            NORREFEN.Ixdalin.Controls.Button button = mNORREFENControl as NORREFEN.Ixdalin.Controls.Button;
            if (button == null)
            {
                return;
            }

            if (mMeasurementElement != null)
            {
                button.FontAutoSize = mMeasurementElement.FontAutoSize;
                button.Text = mMeasurementElement.Title;
                button.TextAlign = mMeasurementElement.TextAlign;
                button.BackColor = mMeasurementElement.BackColor;
            }

            RaceCon.Model.MeasurementElements.MeasurementLoggerMacro loggerMacro = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementLoggerMacro;
            if (loggerMacro != null)
            {
                button.ShortCut = loggerMacro.ShortCut;
                button.Font = loggerMacro.Font;
            }

            RaceCon.Model.MeasurementElements.MeasurementButtonElement buttonElement = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementButtonElement;
            if (buttonElement != null)
            {
                button.ShortCut = buttonElement.ShortCut;
                button.Font = buttonElement.Font;
            }
        }

        /// <summary>
        /// InEvents is raised for the whole update and lowered in the finally block, so it is also
        /// reset on the early returns and when an exception is thrown.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            try
            {
                NORREFENMeasurementSheet.InEvents = true;
                NORREFEN.Ixdalin.Controls.Button button = mNORREFENControl as NORREFEN.Ixdalin.Controls.Button;
                if (button == null)
                {
                    return;
                }

                RaceCon.Model.Signals.IDragDropMacroType macroSource = mCurrentlyLinkedSource as RaceCon.Model.Signals.IDragDropMacroType;
                // With no macro source linked, the state is cleared to None. Logger macro elements
                // are the exception: their state is left as it was last set, and the base update
                // is skipped in both cases.
                if (macroSource == null)
                {
                    if (!(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementLoggerMacro))
                    {
                        button.MeasurementStateType = NORREFEN.Ixdalin.Controls.MeasurementStateTypes.None;
                    }
                    return;
                }

                base.cyclicUpdateData();
                RaceCon.Model.MeasurementStartMode mode = macroSource.getMode();
                // Any mode other than StartAutomatic is always Valid. StartAutomatic is Valid only
                // when the measured value is valid and the sheet's measurement is active. For
                // example, StartAutomatic with a valid value but an inactive sheet gives Invalid.
                bool isValid = mode != RaceCon.Model.MeasurementStartMode.StartAutomatic
                    || (macroSource.isMeasuredValueValid() && mSheet.MeasurementActive);
                button.MeasurementStateType = isValid
                    ? NORREFEN.Ixdalin.Controls.MeasurementStateTypes.Valid
                    : NORREFEN.Ixdalin.Controls.MeasurementStateTypes.Invalid;
            }
            catch
            {
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Writes one named property onto the model element, returns the previous value through
        /// valueOld, and returns true when the name was handled. A wrong boxed type in valueNew
        /// makes the cast throw InvalidCastException.
        /// </summary>
        protected override bool setPropertyMEAS(RaceCon.Model.MeasurementElements.MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // While a macro from this button is recorded as executing, every model change is
            // refused, including the ones the base would handle.
            if (ExecutingMacro != null)
            {
                return false;
            }
            // The base class gets the first chance, so only names it does not handle reach the
            // switch below.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            RaceCon.Model.MeasurementElements.MeasurementLoggerMacro loggerMacro = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementLoggerMacro;
            RaceCon.Model.MeasurementElements.MeasurementButtonElement buttonElement = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementButtonElement;
            if (loggerMacro == null && buttonElement == null)
            {
                return false;
            }

            switch (name)
            {
                case "FontAutoSize":
                    valueOld = mMeasurementElement.FontAutoSize;
                    mMeasurementElement.FontAutoSize = (bool)valueNew;
                    return true;
                // Text, Name and Title all write the Title. Name is then rebuilt from the new
                // title through GetValidName in the parent's scope, and valueOld holds only the
                // old title, not the old Name.
                case "Text":
                case "Name":
                case "Title":
                    valueOld = mMeasurementElement.Title;
                    mMeasurementElement.Title = (string)valueNew;
                    mMeasurementElement.Name = mMeasurementElement.GetValidName(mMeasurementElement.Title, mMeasurementElement.Parent);
                    return true;
                case "ShortCut":
                    // A logger macro is preferred when both casts succeed. The else branch relies
                    // on the earlier check that at least one of them is non-null.
                    if (loggerMacro != null)
                    {
                        valueOld = loggerMacro.ShortCut;
                        loggerMacro.ShortCut = (System.Windows.Forms.Shortcut)valueNew;
                    }
                    else
                    {
                        valueOld = buttonElement.ShortCut;
                        buttonElement.ShortCut = (System.Windows.Forms.Shortcut)valueNew;
                    }
                    return true;
                case "TextAlign":
                    valueOld = mMeasurementElement.TextAlign;
                    mMeasurementElement.TextAlign = (System.Drawing.ContentAlignment)valueNew;
                    return true;
                case "BackColor":
                    valueOld = mMeasurementElement.BackColor;
                    mMeasurementElement.BackColor = (System.Drawing.Color)valueNew;
                    return true;
                case "Font":
                    if (loggerMacro != null)
                    {
                        valueOld = loggerMacro.Font;
                        loggerMacro.Font = (System.Drawing.Font)valueNew;
                    }
                    else
                    {
                        valueOld = buttonElement.Font;
                        buttonElement.Font = (System.Drawing.Font)valueNew;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Mirror of setPropertyMEAS for the live control. It has no ExecutingMacro guard, so the
        /// control can still be changed while a macro runs.
        /// </summary>
        protected override bool setPropertyCTRL(System.Windows.Forms.Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            NORREFEN.Ixdalin.Controls.Button button = mNORREFENControl as NORREFEN.Ixdalin.Controls.Button;
            if (button == null)
            {
                return false;
            }

            switch (name)
            {
                case "FontAutoSize":
                    valueOld = button.FontAutoSize;
                    button.FontAutoSize = (bool)valueNew;
                    return true;
                // All three names map onto the button's Text, because the control has no separate
                // title or name here.
                case "Text":
                case "Name":
                case "Title":
                    valueOld = button.Text;
                    button.Text = (string)valueNew;
                    return true;
                case "ShortCut":
                    valueOld = button.ShortCut;
                    button.ShortCut = (System.Windows.Forms.Shortcut)valueNew;
                    return true;
                case "TextAlign":
                    valueOld = button.TextAlign;
                    button.TextAlign = (System.Drawing.ContentAlignment)valueNew;
                    return true;
                case "BackColor":
                    valueOld = button.BackColor;
                    button.BackColor = (System.Drawing.Color)valueNew;
                    return true;
                case "Font":
                    valueOld = button.Font;
                    button.Font = (System.Drawing.Font)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Null when the wrapped control is not a Button.
        /// </summary>
        private NORREFEN.Ixdalin.Controls.Button MacroButton
        {
            get { return mNORREFENControl as NORREFEN.Ixdalin.Controls.Button; }
        }

        /// <summary>
        /// Non-null from registerMacroExecution until unregisterMacroExecution. It blocks a second
        /// start and model edits, and it is the target of cancel requests.
        /// </summary>
        public RaceCon.Model.Devices.Macro ExecutingMacro { get; private set; }

        /// <summary>
        /// Must run before Execute, so that ExecutingMacro is set and the finish handler is
        /// attached by the time the macro can finish.
        /// </summary>
        private void registerMacroExecution(RaceCon.Model.Devices.Macro macro)
        {
            global::Common.Logging.RcLogger.InfoFormat(this, "Starting execution of macro: {0}", new object[] { macro.Name });
            ExecutingMacro = macro;

            RaceCon.Model.MeasurementPage page = mMeasurementElement.getParent<RaceCon.Model.MeasurementPage>();
            // The macro is told which page it was started from, or an empty name when the element
            // has no MeasurementPage ancestor.
            macro.ActiveSheetName = page != null ? page.Name : string.Empty;

            NORREFEN.Ixdalin.Controls.Button button = MacroButton;
            button.MacroIsRunning = true;
            button.Image = App.Properties.Resources.rcfl_process;
            button.Invalidate();
            // The running button shows the macro's action text when there is one.
            // SetExecutionFinishedStates later restores the element title.
            if (!string.IsNullOrEmpty(macro.ActionString))
            {
                button.Text = macro.ActionString;
            }

            ExecutingMacro.ExecutionFinished += macro_ExecutionFinished;
            global::Common.Logging.RcLogger.InfoFormat(this, "Adding event handler for macro {0}", new object[] { macro.Name });
        }

        /// <summary>
        /// ExecutingMacro is cleared even when macro is null, so the button can start a macro again
        /// in either case.
        /// </summary>
        private void unregisterMacroExecution(RaceCon.Model.Devices.Macro macro)
        {
            ExecutingMacro = null;
            if (macro == null)
            {
                return;
            }
            macro.ExecutionFinished -= macro_ExecutionFinished;
            global::Common.Logging.RcLogger.InfoFormat(this, "Removed event handler for macro {0}", new object[] { macro.Name });
        }

        /// <summary>
        /// Logger macros are checked first. Any element that is neither a logger macro nor a button
        /// element throws ArgumentException, including when the button is clicked.
        /// </summary>
        internal void executeMacro()
        {
            RaceCon.Model.MeasurementElements.MeasurementElement element = mMeasurementElement;

            RaceCon.Model.MeasurementElements.MeasurementLoggerMacro loggerMacro = element as RaceCon.Model.MeasurementElements.MeasurementLoggerMacro;
            if (loggerMacro != null)
            {
                executeMacro(loggerMacro);
                return;
            }

            RaceCon.Model.MeasurementElements.MeasurementButtonElement buttonElement = element as RaceCon.Model.MeasurementElements.MeasurementButtonElement;
            if (buttonElement != null)
            {
                executeMacro(buttonElement);
                return;
            }

            throw new System.ArgumentException("not a macro");
        }

        private void executeMacro(RaceCon.Model.MeasurementElements.MeasurementLoggerMacro measElement)
        {
            try
            {
                // The finally block puts the default cursor back even if execute throws.
                mNORREFENControl.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                measElement.execute();
            }
            finally
            {
                mNORREFENControl.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void executeMacro(RaceCon.Model.MeasurementElements.MeasurementButtonElement measElement)
        {
            RaceCon.Model.Devices.Macro macro = measElement.LinkedMacro;
            // A start is refused when this button already has a macro executing, or when the
            // linked macro reports it is running. The warning can only be shown through
            // ExecutingMacro, so if the macro was started elsewhere, nothing is shown.
            if (ExecutingMacro != null || macro?.IsMacroRunning == true)
            {
                ExecutingMacro?.showMessage(RaceCon.Model.LogLevel.Warning, App.Properties.Resources.strMacroRunning, null);
                return;
            }
            if (macro == null)
            {
                return;
            }

            // Macros that request confirmation show an OK/Cancel box, and any result other than OK
            // aborts before registration.
            if (macro.Request && System.Windows.Forms.DialogResult.OK != System.Windows.Forms.MessageBox.Show(mNORREFENControl, macro.RequestInfo, App.Properties.Resources.strExecuteMacro, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1))
            {
                return;
            }

            registerMacroExecution(macro);
            // If Execute reports failure at once, the registration is undone and the button is
            // reset with a false result, so no ending message is shown.
            if (!macro.Execute(true, null))
            {
                unregisterMacroExecution(macro);
                SetExecutionFinishedStates(false, macro);
            }
        }

        /// <summary>
        /// Unregistering comes first, so the button can start again even if the visual reset below
        /// is skipped because the button is gone or disposed.
        /// </summary>
        private void macro_ExecutionFinished(bool executionResult, RaceCon.Model.Devices.Macro executedMacro)
        {
            unregisterMacroExecution(executedMacro);
            global::Common.Logging.RcLogger.InfoFormat(this, "Entering event handler for macro execution finished of macro {0}, result was {1}", new object[] { executedMacro.Name, executionResult });

            if (MacroButton != null && !MacroButton.IsDisposed)
            {
                try
                {
                    SetExecutionFinishedStates(executionResult, executedMacro);
                }
                catch (System.NullReferenceException ex)
                {
                    global::Common.Logging.RcLogger.Error(this, App.Properties.Resources.strMacroExecutionCancelledByUser, ex);
                }
            }
        }

        /// <summary>
        /// When called off the control's thread, it posts itself through BeginInvoke with the same
        /// arguments and returns. The posted call then runs on the UI thread.
        /// </summary>
        private void SetExecutionFinishedStates(bool executionResult, RaceCon.Model.Devices.Macro executedMacro)
        {
            NORREFEN.Ixdalin.Controls.Button button = MacroButton;
            if (button.InvokeRequired)
            {
                button.BeginInvoke(new SetMacroExecutionfinished(SetExecutionFinishedStates), new object[] { executionResult, executedMacro });
                return;
            }

            // Both operands are plain bools, so & acts as a logical AND. The ending message
            // appears only when the macro is set to report its end and the run succeeded.
            if (executedMacro.EndOk & executionResult)
            {
                System.Windows.Forms.MessageBox.Show(button, executedMacro.EndingInfo, App.Properties.Resources.strMacroExecutionFinished, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            button.MacroIsRunning = false;
            button.Text = mMeasurementElement.Title;
            button.Enabled = true;
            button.Image = null;
            button.Invalidate();
        }

        private void btn_Click(object sender, System.EventArgs e)
        {
            executeMacro();
        }

        /// <summary>
        /// Raised by the button's cancel event and by its disposal. It does nothing when no macro
        /// is recorded.
        /// </summary>
        private void btn_MacroCanceled(object sender, System.EventArgs e)
        {
            ExecutingMacro?.CancelMacroExecution();
        }

        /// <summary>
        /// Removes exactly the three handlers the constructor attached, before the base disposes.
        /// </summary>
        protected override void Dispose()
        {
            NORREFEN.Ixdalin.Controls.Button button = mNORREFENControl as NORREFEN.Ixdalin.Controls.Button;
            if (button != null)
            {
                button.Click -= btn_Click;
                button.MacroCanceled -= btn_MacroCanceled;
                button.Disposed -= btn_MacroCanceled;
            }
            base.Dispose();
        }

        /// <summary>
        /// Delegate type used to post SetExecutionFinishedStates to the UI thread.
        /// </summary>
        private delegate void SetMacroExecutionfinished(bool executionResult, RaceCon.Model.Devices.Macro executedMacro);
        private delegate void MacroExecutionCanceled(bool executionResult, RaceCon.Model.Devices.Macro executedMacro);
    }
}
