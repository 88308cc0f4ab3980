/*
 * Opens the add dialogs for CAN in and out messages, macros, events, variables and CAN sending,
 * built with the same constructor arguments the handlers pass. Each one must become visible
 * without raising an exception on the UI thread. Other tests drive the password dialog, the import
 * action dialog and the save work page action dialog through their controls. The static undo stack
 * is cleared before and after each test, and every test gets its own BoxModel, which is disposed
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The dialogs a logger's sheets open from their add buttons (CAN messages, macro, event,
    /// variable; the CAN send dialog of the ribbon), made as those handlers make them and shown.
    /// </summary>
    [Collection("Project model")]
    public class SheetDialogsTests : IDisposable
    {
        /// <summary>
        /// A fresh project model for each test instance; Dispose releases it.
        /// </summary>
        private readonly BoxModel mModel = new BoxModel();

        public SheetDialogsTests() => CmdStack.clear();

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        [Fact]
        public void The_add_dialogs_of_a_loggers_sheets_open()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            // The macro and variable containers are taken from this logger. The bus, the event
            // container and both CAN containers are made here and added below.
            var logger = Devices.DeviceFamilyTests.C60();
            var bus = new CanBus();
            var canIn = new ChannelContainer();
            var canOut = new CanOutChannelContainer();
            var macros = logger.getDirectBoxElement<MacroContainer>();
            var events = new EventContainer();
            var variables = logger.getDirectBoxElement<VariableContainer>();
            // Nodes are added parent first: the logger under the vehicle, then the bus and events
            // under the logger, then the CAN containers under the bus.
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            // what nothing makes for a C60 (its A2L would say it)
            foreach (BoxElement element in new BoxElement[] { bus, events })
                CmdStack.add(new CmdAddNode(logger, element), true);
            CmdStack.add(new CmdAddNode(bus, canIn), true);
            CmdStack.add(new CmdAddNode(bus, canOut), true);

            var failures = new List<string>();
            // Exceptions thrown in event handlers during Show and DoEvents go to
            // Application.ThreadException rather than to the test. They are collected here so the
            // check after each dialog reports them, and the finally block unhooks the handler.
            ThreadExceptionEventHandler onError = (s, e) => failures.Add(e.Exception.ToString());
            Application.ThreadException += onError;
            try
            {
                // Each entry is a factory, so every dialog is built inside the loop and disposed
                // by its using. EditVariableDlg and CANSendCfgDlg are created by name;
                // CANSendCfgDlg gets true as its single argument.
                var dialogs = new Func<Form>[]
                {
                    () => new CANInMsgDlg(canIn),
                    () => new CANOutMsgDlg(canOut),
                    () => new MacroEditDlg(logger, null, macros),
                    () => new EventDlg(EventController.MakeControllerForAddingNewEvent(events)),
                    () => (Form)Activator.CreateInstance(typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.EditVariableDlg", true), variables, null),
                    () => (Form)Activator.CreateInstance(typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.CANSendCfgDlg", true), true),
                };
                foreach (Func<Form> make in dialogs)
                {
                    using (Form dialog = make())
                    {
                        dialog.Show();
                        Application.DoEvents();
                        // The dialog's type name is the failure message, so a failure names the
                        // dialog that did not show.
                        Assert.True(dialog.Visible, dialog.GetType().Name);
                        dialog.Close();
                        // This check runs after Close, so an exception raised while closing also
                        // fails the test.
                        Assert.True(failures.Count == 0, dialog.GetType().Name + ": " + string.Join("\n", failures));
                    }
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }

        /// <summary>
        /// The recording password dialog of the LC settings sheet: a new password refused for its
        /// empty hint is still checked against the current one when it is typed again.
        /// </summary>
        [Fact]
        public void The_password_dialog_takes_a_password_typed_again_after_its_hint_was_refused()
        {
            Type dialogType = typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.PasswordDlg", true);
            // The first argument, "abc", is what is typed into txtPwdExisting below, so the
            // current-password check can pass.
            using (var dialog = (global::GardeVik.DialogForm)Activator.CreateInstance(dialogType, "abc", "hint", true))
            {
                dialog.Show();
                Application.DoEvents();
                // Find searches all nested controls (its second argument is true) and takes the
                // first control with that name.
                void Type(string box, string text) => dialog.Controls.Find(box, true)[0].Text = text;
                Button ok = dialog.getButton(global::GardeVik.DialogForm.ButtonsType.Ok);

                Type("txtPwdExisting", "abc");
                Type("txtPwdNew", "xyz");
                Type("txtPwdRetype", "xyz");
                Type("txtPwdHint", string.Empty);
                ok.PerformClick();
                // None means OK was refused and the dialog stays open; this attempt has an empty
                // hint.
                Assert.Equal(DialogResult.None, dialog.DialogResult);

                Type("txtPwdNew", "xyz2");
                Type("txtPwdRetype", "xyz2");
                Type("txtPwdHint", "hint2");
                ok.PerformClick();
                // Only the new, retyped and hint boxes change. txtPwdExisting still holds "abc",
                // so the second click checks it again and accepts it.
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // Password is read by reflection and holds the second new password.
                Assert.Equal("xyz2", dialogType.GetProperty("Password").GetValue(dialog));
                dialog.Close();
            }
        }

        /// <summary>
        /// The import action dialog as a macro's editor opens it for a macro container that is not
        /// under a device: its File browse button opens the file dialog.
        /// </summary>
        [Fact]
        public void The_import_action_dialog_without_a_device_opens_its_file_dialog()
        {
            var action = new MacroActionRepresentationImportParFile(new ActionImportParFile());
            Type dialogType = typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.ActionImportParFileDlg", true);
            // ModalAnswers collects the modal forms it sees in Seen; the test only checks that the
            // File click led to exactly one.
            using (var answers = new Start.ModalAnswers(form => false))
            using (var dialog = (Form)Activator.CreateInstance(dialogType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Macro("Import"), action, null }, null))
            {
                dialog.Show();
                Application.DoEvents();
                ((ToolStripItem)dialogType.GetField("fileToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
                Assert.Single(answers.Seen);
                dialog.Close();
            }
        }

        [Fact]
        public void The_save_work_page_action_dialog_opens_with_a_remembered_counter_above_100()
        {
            // The user setting is saved here and restored in finally, so a failing assert does not
            // leave 500 in the settings.
            uint remembered = RcSettings.Default.ActionSaveWpFileCount;
            RcSettings.Default.ActionSaveWpFileCount = 500;
            try
            {
                var action = new MacroActionRepresentationSaveWP(new ActionSaveWP()) { FileExtension = "hex" };
                Type dialogType = typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.ActionSaveDlg", true);
                using (var dialog = (Form)Activator.CreateInstance(dialogType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Macro("Save"), action, null }, null))
                {
                    // Setting a NumericUpDown above its Maximum throws, so reaching 500 here shows
                    // the box's range admits the remembered count.
                    Assert.Equal(500, ((NumericUpDown)dialog.Controls.Find("nudCounterStartValue", true)[0]).Value);
                }
            }
            finally
            {
                RcSettings.Default.ActionSaveWpFileCount = remembered;
            }
        }
    }
}
