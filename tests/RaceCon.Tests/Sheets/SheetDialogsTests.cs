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
            var logger = Devices.DeviceFamilyTests.C60();
            var bus = new CanBus();
            var canIn = new ChannelContainer();
            var canOut = new CanOutChannelContainer();
            var macros = logger.getDirectBoxElement<MacroContainer>();
            var events = new EventContainer();
            var variables = logger.getDirectBoxElement<VariableContainer>();
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            // what nothing makes for a C60 (its A2L would say it)
            foreach (BoxElement element in new BoxElement[] { bus, events })
                CmdStack.add(new CmdAddNode(logger, element), true);
            CmdStack.add(new CmdAddNode(bus, canIn), true);
            CmdStack.add(new CmdAddNode(bus, canOut), true);

            var failures = new List<string>();
            ThreadExceptionEventHandler onError = (s, e) => failures.Add(e.Exception.ToString());
            Application.ThreadException += onError;
            try
            {
                // Factories, so each dialog is made only when its turn comes and is disposed
                // before the next one is made.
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
                        // The message names the dialog, so a failure shows which one did not open.
                        Assert.True(dialog.Visible, dialog.GetType().Name);
                        dialog.Close();
                        // Read after Close, so exceptions raised while closing are counted against
                        // this dialog too.
                        Assert.True(failures.Count == 0, dialog.GetType().Name + ": " + string.Join("\n", failures));
                    }
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }

        [Fact]
        public void The_save_work_page_action_dialog_opens_with_a_remembered_counter_above_100()
        {
            // RcSettings.Default is shared, so the remembered count is restored in the finally.
            uint remembered = RcSettings.Default.ActionSaveWpFileCount;
            // 500 lies above 100, the default Maximum of a NumericUpDown. Setting a Value above
            // Maximum throws.
            RcSettings.Default.ActionSaveWpFileCount = 500;
            try
            {
                var action = new MacroActionRepresentationSaveWP(new ActionSaveWP()) { FileExtension = "hex" };
                Type dialogType = typeof(CANInMsgDlg).Assembly.GetType("RaceCon.GuiLayer.ActionSaveDlg", true);
                // The constructor is non-public, hence the binding-flags overload of
                // CreateInstance.
                using (var dialog = (Form)Activator.CreateInstance(dialogType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Macro("Save"), action, null }, null))
                {
                    // Find searches nested controls too. The [0] throws if the control is absent.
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
