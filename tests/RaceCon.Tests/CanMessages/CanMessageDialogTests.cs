/*
 * Drives the logger's CAN configuration sheet and its CAN-in and CAN-out message dialogs inside a
 * live main window, then checks the bus's model and the undo stack. The constructor loads
 * settings, required files and the startup licence. It hooks Application.ThreadException so that
 * exceptions raised on the UI thread are collected in mFailures instead of escaping. It then
 * builds a vehicle holding a C60 logger, one CAN bus and the bus's in and out containers through
 * CmdStack. Tests show the sheet in mHost, answer modal forms through ModalAnswers callbacks and
 * reach private controls by field name through Get. Dispose closes both forms, detaches the
 * handler and clears CmdStack, so each test starts with fresh undo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.CanMessages
{
    /// <summary>
    /// CAN messages as the CAN configuration sheet of a logger defines them: its "add CAN in" and
    /// "add CAN out" drop-downs list the logger's buses, an item opens the message dialog, and the
    /// dialog's change set is stored as one undoable step; an existing CAN-in channel is edited
    /// through the same dialog.
    /// </summary>
    [Collection("User settings")]
    public class CanMessageDialogTests : IDisposable
    {
        /// <summary>
        /// Instance members of any visibility; Get adds DeclaredOnly so that it searches one class
        /// level at a time.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly Form mMainView;
        private readonly IBoxModel mModel;
        private readonly Form mHost = new Form { Width = 1200, Height = 800 };
        /// <summary>
        /// Texts of exceptions caught on the UI thread during a test; they are asserted empty after
        /// each dialog run, so an exception in a handler fails the test with its stack trace.
        /// </summary>
        private readonly List<string> mFailures = new List<string>();
        /// <summary>
        /// Kept in a field so Dispose can detach this same delegate from the static ThreadException
        /// event.
        /// </summary>
        private readonly ThreadExceptionEventHandler mOnError;
        /// <summary>
        /// The C60 logger that the constructor adds under the vehicle; CanIn, CanOut and ShowSheet
        /// all work on it.
        /// </summary>
        private readonly PlatformLoggerC60 mLogger;

        /// <summary>
        /// Reads a field by name, starting at the runtime type and moving up through its base
        /// types, because GetField on a derived type does not return private fields declared in a
        /// base class. If no level declares the field, it throws MissingFieldException naming the
        /// runtime type.
        /// </summary>
        private static object Get(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (info != null)
                    return info.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public CanMessageDialogTests()
        {
            // Each loader must report success before the main view is created; a false result
            // fails the test at once.
            Assert.True(RcSettings.LoadUserSettings());
            Assert.True(global::RaceCon.Common.Extensions.LoadRequiredFiles());
            LicenseVerifier.LoadStartupLicense();
            // Registered before the main view exists, so exceptions raised while it starts up are
            // collected as well.
            mOnError = (s, e) => mFailures.Add(e.Exception.ToString());
            Application.ThreadException += mOnError;
            // MainView is created by its full name from the assembly that holds BoxModel; passing
            // true to GetType makes the lookup throw when the type is absent.
            mMainView = (Form)Activator.CreateInstance(typeof(BoxModel).Assembly.GetType("RaceCon.GuiLayer.MainView", true));
            // The view's private model is the one the setup and every test edit.
            mModel = (IBoxModel)Get(mMainView, "mModel");
            mMainView.Show();
            Application.DoEvents();

            // Each CmdAddNode below is pushed onto CmdStack, so the setup is itself undoable
            // history; a test's single undo only removes the command the test pushed last.
            Vehicle vehicle = mModel.Box.getDirectBoxElement<Vehicle>();
            mLogger = Devices.DeviceFamilyTests.C60();
            var bus = new CanBus();
            CmdStack.add(new CmdAddNode(vehicle, mLogger), true);
            CmdStack.add(new CmdAddNode(mLogger, bus), true);
            // The bus gets a ChannelContainer for CAN-in channels and a CanOutChannelContainer for
            // CAN-out messages; CanIn and CanOut look these up.
            CmdStack.add(new CmdAddNode(bus, new ChannelContainer()), true);
            CmdStack.add(new CmdAddNode(bus, new CanOutChannelContainer()), true);
        }

        /// <summary>The sheet as PlatformLoggerView builds it (that view's settings sheet needs the logger's A2L data), shown.</summary>
        private CANConfigOverviewSheet ShowSheet()
        {
            // A view controller for the logger, created through the document factory; the sheet
            // takes it together with the logger.
            var view = DocumentFactory.CreateView<BaseViewController, global::RaceCon.GuiLayer.TabbedDocuments.PlatformLoggerView>(mModel, mLogger);
            var sheet = new CANConfigOverviewSheet(view, mLogger) { Dock = DockStyle.Fill };
            var tabs = new global::RaceCon.GuiLayer.DocView.BaseTabControl { Dock = DockStyle.Fill };
            // The tab page uses the logger as its image provider, so this cast fails if the logger
            // type does not implement IImageProvider.
            var page = new global::RaceCon.GuiLayer.DocView.FixedTabPage("CAN", (IImageProvider)mLogger);
            page.Controls.Add(sheet);
            tabs.TabPages.Add(page);
            mHost.Controls.Add(tabs);
            mHost.Show();
            // Lets the host lay out and show the sheet before the test touches its controls.
            Application.DoEvents();
            return sheet;
        }

        /// <summary>
        /// The ThreadException handler is on a static event and CmdStack is shared, so both are
        /// reset here to keep them from leaking into later tests in the collection. The model is
        /// marked clean before the main view is closed.
        /// </summary>
        public void Dispose()
        {
            mHost.Close();
            mHost.Dispose();
            mModel.IsDirty = false;
            mMainView.Close();
            mMainView.Dispose();
            Application.ThreadException -= mOnError;
            CmdStack.clear();
        }

        /// <summary>
        /// Looks the bus and its container up again on each read, so the value reflects the model
        /// after an add or an undo.
        /// </summary>
        private ChannelContainer CanIn => mLogger.getDirectBoxElement<CanBus>().getDirectBoxElement<ChannelContainer>();

        private CanOutChannelContainer CanOut => mLogger.getDirectBoxElement<CanBus>().getDirectBoxElement<CanOutChannelContainer>();

        /// <summary>Opens the sheet's drop-down (which lists the buses) and clicks the bus's item, with the dialog answered.</summary>
        private List<string> AddThroughSheet(string dropDown, Func<Form, bool> answer)
        {
            // dropDown names the sheet's private button field, tsbAddCanIn or tsbAddCanOut.
            var button = (ToolStripDropDownButton)Get(ShowSheet(), dropDown);
            // The answers are in effect only inside this block; every modal form shown in the
            // meantime is handed to answer and recorded in Seen.
            using (var answers = new ModalAnswers(answer))
            {
                button.ShowDropDown();
                // Single fails unless the opened drop-down lists exactly one item, which matches
                // the one bus built in the constructor.
                ToolStripItem item = button.DropDownItems.Cast<ToolStripItem>().Single();
                button.HideDropDown();
                // The click opens the dialog modally and returns only once the answer has closed
                // it, so the model can be checked straight afterwards.
                item.PerformClick();
                Application.DoEvents();
                // Exceptions collected by the ThreadException handler fail the test here, with all
                // their texts joined into the message.
                Assert.True(mFailures.Count == 0, string.Join("\n", mFailures));
                return answers.Seen;
            }
        }

        /// <summary>
        /// Clicks the button of that type only when it exists and is enabled. Otherwise it returns
        /// false, so an answer callback reports that the dialog did not accept its input.
        /// </summary>
        private static bool Press(DialogForm dialog, DialogForm.ButtonsType type)
        {
            Button button = dialog.getButton(type);
            if (button == null || !button.Enabled)
                return false;
            button.PerformClick();
            return true;
        }

        /// <summary>Sets the id, adds two signals and presses OK.</summary>
        private static bool DefineCanIn(Form form, uint id)
        {
            // Any form other than the CAN-in dialog is left unanswered, and false is returned.
            if (!(form is CANInMsgDlg dialog))
                return false;
            ((NumericUpDown)Get(dialog, "nudId")).Value = id;
            var add = (Button)Get(dialog, "btnAdd");
            // Each click adds one signal; the test below expects them to be named new_CAN_channel1
            // and new_CAN_channel2 and to start at data bytes 0 and 1.
            add.PerformClick();
            add.PerformClick();
            return Press(dialog, DialogForm.ButtonsType.OK);
        }

        [Fact]
        public void A_can_in_message_defined_in_its_dialog_is_stored_on_the_bus_and_undone()
        {
            // Every signal defined in the dialog must carry the id 0x123 given here.
            List<string> seen = AddThroughSheet("tsbAddCanIn", form => DefineCanIn(form, 0x123));

            // Only the message dialog was shown; no question followed it.
            Assert.Single(seen);
            List<ChannelCan> channels = CanIn.getDirectBoxElementList<ChannelCan>();
            Assert.Equal(new[] { "new_CAN_channel1", "new_CAN_channel2" }, channels.Select(c => c.Name));
            Assert.All(channels, c => Assert.Equal(0x123u, c.CanId));
            // The two signals are placed one byte apart, at DataStart 0 and 1.
            Assert.Equal(new ushort[] { 0, 1 }, channels.Select(c => c.DataStart));

            // The dialog's whole change set is one command, so a single undo removes both
            // channels.
            CmdStack.undo();
            Assert.Empty(CanIn.getDirectBoxElementList<ChannelCan>());
        }

        [Fact]
        public void A_can_out_message_defined_in_its_dialog_is_stored_on_the_bus_and_undone()
        {
            List<string> seen = AddThroughSheet("tsbAddCanOut", form =>
            {
                if (!(form is CANOutMsgDlg dialog))
                    return false;
                ((NumericUpDown)Get(dialog, "nudId")).Value = 0x321;
                // The button typed OK leads from the message page to the signal page, where a constant is
                // added: it reads Next, the one that ends the dialog reads OK.
                if (dialog.getButton(DialogForm.ButtonsType.OK).Text != App.Properties.Resources.strNext ||
                    dialog.getButton(DialogForm.ButtonsType.RIGHT).Text != App.Properties.Resources.strOk)
                    return false;
                // After Next the dialog must still be open, with DialogResult None, and now shows
                // the signal page.
                if (!Press(dialog, DialogForm.ButtonsType.OK) || dialog.DialogResult != DialogResult.None)
                    return false;
                ((ToolStripItem)Get(dialog, "tsmiAddConst")).PerformClick();
                // RIGHT, labelled OK on the signal page, ends the dialog.
                return Press(dialog, DialogForm.ButtonsType.RIGHT);
            });

            Assert.Single(seen);
            // Single asserts that exactly one message was added to the CAN-out container.
            CanMessage message = CanOut.getDirectBoxElementList<CanMessage>().Single();
            Assert.Equal(0x321u, message.CanId);
            // The constant added on the signal page is stored under the default name Constant.
            Assert.Equal(new[] { "Constant" }, message.getBoxElementList<CanOutChannel>().Select(c => c.Name));

            // One undo removes the message together with its channel.
            CmdStack.undo();
            Assert.Empty(CanOut.getDirectBoxElementList<CanMessage>());
        }

        [Fact]
        public void A_constant_selected_after_another_keeps_its_own_right_shift_with_the_name_adjusted_to_the_value()
        {
            // ConstantAdjustName is a shared user setting, so it is set for this test only and
            // restored in finally whatever happens.
            bool adjust = RcSettings.Default.ConstantAdjustName;
            RcSettings.Default.ConstantAdjustName = true;
            try
            {
                AddThroughSheet("tsbAddCanOut", form =>
                {
                    // OK moves the dialog to the signal page; if it cannot be pressed, the answer
                    // fails.
                    if (!(form is CANOutMsgDlg dialog) || !Press(dialog, DialogForm.ButtonsType.OK))
                        return false;
                    // the first constant gets a value and a right shift; adding the second selects it
                    var addConst = (ToolStripItem)Get(dialog, "tsmiAddConst");
                    addConst.PerformClick();
                    // The first control in pnlCfg is taken as the first constant's editor, which
                    // holds txtValue and nudRightShift.
                    Control first = ((Panel)Get(dialog, "pnlCfg")).Controls[0];
                    ((TextBox)Get(first, "txtValue")).Text = "1F";
                    ((NumericUpDown)Get(first, "nudRightShift")).Value = 3;
                    // The second click adds a new constant and selects it. The first constant must
                    // keep its own shift of 3, and its name must follow its value 1F.
                    addConst.PerformClick();
                    return Press(dialog, DialogForm.ButtonsType.RIGHT);
                });
            }
            finally
            {
                RcSettings.Default.ConstantAdjustName = adjust;
            }

            CanMessage message = CanOut.getDirectBoxElementList<CanMessage>().Single();
            // Each name is paired with its shift and the pairs are sorted, so their order in the
            // message does not matter: the first constant becomes Constant_1F:3 and the new one
            // Constant_0:0.
            Assert.Equal(new[] { "Constant_0:0", "Constant_1F:3" }, message.getBoxElementList<CanOutChannel>().Select(c => c.Name + ":" + c.RightShift).OrderBy(x => x));
        }

        [Fact]
        public void A_can_out_message_left_without_signals_is_dropped_when_its_question_is_answered_yes()
        {
            List<string> seen = AddThroughSheet("tsbAddCanOut", form =>
            {
                // The first form is the message dialog. Any later form is the question about the
                // empty message, which is answered with its Yes button.
                if (form is CANOutMsgDlg dialog)
                {
                    // only a multiplexer on the signal page: the message counts as empty
                    if (!Press(dialog, DialogForm.ButtonsType.OK))
                        return false;
                    ((ToolStripItem)Get(dialog, "tsmiAddMux")).PerformClick();
                    return Press(dialog, DialogForm.ButtonsType.RIGHT);
                }
                return ModalAnswers.Press(form, "btnYes");
            });

            // Two forms are expected, the dialog and the question, and Yes must leave no message
            // in the container; on failure the message lists the forms seen.
            Assert.True(seen.Count == 2 && CanOut.getDirectBoxElementList<CanMessage>().Count == 0, string.Join("\n", seen));
        }

        [Fact]
        public void An_existing_can_in_messages_id_changed_in_its_dialog_is_stored_at_once_and_undone()
        {
            var channel = new ChannelCan { Name = "Speed", CanId = 0x100, BitOrByte = BitOrByteType.BYTE, DataLength = 2 };
            // Added through CmdStack, so the test's final undo returns the channel to these
            // values.
            CmdStack.add(new CmdAddNode(CanIn, channel), true);
            CANConfigOverviewSheet sheet = ShowSheet();
            ((DataGridView)Get(sheet, "dgvCanMessages")).Rows[0].Selected = true;
            // onIdle is called directly, as the idle loop would call it, so the sheet takes up the
            // selected row before Edit is clicked.
            sheet.onIdle(0);

            // A new id with the signal's rename pending: the dialog asks, and Yes stores both at
            // once (the dialog then has nothing left to store, so it is left with Cancel).
            var storedBeforeClose = new List<uint>();
            using (var answers = new ModalAnswers(form =>
            {
                if (form is CANInMsgDlg dialog)
                {
                    ((TextBox)Get(dialog, "tbName")).Text = "Speed_front";
                    ((NumericUpDown)Get(dialog, "nudId")).Value = 0x200;
                    // Setting the id raises the question as a nested modal form, answered by the
                    // other branch, before this line runs; the recorded 0x200 shows that Yes had
                    // already stored the id on the channel.
                    storedBeforeClose.Add(channel.CanId);
                    return false;
                }
                // The question is closed as Yes by setting its DialogResult.
                form.DialogResult = DialogResult.Yes;
                return true;
            }))
            {
                ((ToolStripItem)Get(sheet, "tsbEdit")).PerformClick();
                Application.DoEvents();
                // Two forms: the message dialog and the question.
                Assert.Equal(2, answers.Seen.Count);
            }

            Assert.True(mFailures.Count == 0, string.Join("\n", mFailures));
            Assert.Equal(new[] { 0x200u }, storedBeforeClose);
            // Same instance: the edit changes the existing channel instead of replacing it.
            Assert.Same(channel, CanIn.getDirectBoxElementList<ChannelCan>().Single());
            Assert.Equal("Speed_front", channel.Name);

            // A single undo reverts both the id and the name, so Yes stored them as one step.
            CmdStack.undo();
            Assert.Equal(0x100u, channel.CanId);
            Assert.Equal("Speed", channel.Name);
        }

        [Fact]
        public void The_message_dialogs_refuse_an_id_in_use_an_event_without_trigger_a_mux_value_beyond_the_multiplexer_and_a_used_channel_name_and_size_the_id_by_extended()
        {
            // A message that holds a channel is not overwritten: on a logger below CAN-out version 4 its id stays taken.
            var engine = new CanMessage(false) { Name = "Engine", CanId = 0x100 };
            CmdStack.add(new CmdAddNode(CanOut, engine), true);
            CmdStack.add(new CmdAddNode(engine, new CanOutChannel()), true);
            // A CAN-in channel named Speed makes that name taken for the name check further down.
            CmdStack.add(new CmdAddNode(CanIn, new ChannelCan { Name = "Speed", CanId = 0x10 }), true);
            ShowSheet();

            // Shown without blocking, as the sheet makes it; its handlers are driven as a user's edits raise them.
            using (var dialog = new CANOutMsgDlg(CanOut))
            {
                dialog.Show();
                Application.DoEvents();
                Button ok = dialog.getButton(DialogForm.ButtonsType.OK);
                var id = (NumericUpDown)Get(dialog, "nudId");
                id.Value = 0x100;
                // 0x100 belongs to Engine, so OK is disabled; the free id 0x101 enables it again.
                Assert.False(ok.Enabled);
                id.Value = 0x101;
                Assert.True(ok.Enabled);

                var grid = (ComboBox)Get(dialog, "cmbGrid");
                // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
                // dialog's handler is called through reflection after each change.
                MethodInfo gridCommitted = typeof(CANOutMsgDlg).GetMethod("cmbGrid_SelectionChangeCommitted", Members);
                // The current grid is kept so that it can be selected again after the event case.
                object hundredHz = grid.SelectedItem;
                grid.SelectedItem = CanMessage.GridTypes._Event.GetDescription();
                gridCommitted.Invoke(dialog, new object[] { grid, EventArgs.Empty });
                // An event grid with no trigger set disables OK.
                Assert.False(ok.Enabled);
                grid.SelectedItem = hundredHz;
                gridCommitted.Invoke(dialog, new object[] { grid, EventArgs.Empty });
                Assert.True(ok.Enabled);

                // An extended id takes 29 bits.
                ((CheckBox)Get(dialog, "chkExtended")).Checked = true;
                id.Value = 0x1ABCDEF0;
                // 0x1ABCDEF0 is below 0x20000000, so it fits in 29 bits, and OK stays enabled with
                // extended checked.
                Assert.True(ok.Enabled);
                dialog.Close();
            }

            // Clearing "extended" cuts a 29-bit id to the largest standard one.
            using (var dialog = new CANInMsgDlg(CanIn))
            {
                dialog.Show();
                Application.DoEvents();
                var extended = (CheckBox)Get(dialog, "chkExtended");
                var id = (NumericUpDown)Get(dialog, "nudId");
                extended.Checked = true;
                id.Value = 0x1ABCDEF0;
                extended.Checked = false;
                // 0x7FF is 2047, the largest 11-bit standard id.
                Assert.Equal(0x7FFu, (uint)id.Value);

                // A signal's multiplexer value must fit in the message's 8-bit multiplexer.
                ((ToolStripItem)Get(dialog, "tsmiAddMux")).PerformClick();
                ((Button)Get(dialog, "btnAdd")).PerformClick();
                Button ok = dialog.getButton(DialogForm.ButtonsType.OK);
                var muxValue = (NumericUpDown)Get(dialog, "nudMuxValue");
                ((CheckGroupBox)Get(dialog, "gbMux")).Checked = true;
                muxValue.Value = 255;
                Assert.True(ok.Enabled);
                muxValue.Value = 256;
                Assert.False(ok.Enabled);
                // Set back to a valid value, so that the next checks can only fail on the name.
                muxValue.Value = 255;

                // A signal's name must be free among the bus's channels.
                var name = (TextBox)Get(dialog, "tbName");
                name.Text = "Speed";
                // Speed is already the name of a CAN-in channel on the bus.
                Assert.False(ok.Enabled);
                // Another edit of the signal leaves the refused name refused.
                ((TextBox)Get(dialog, "tbDescription")).Text = "Wheel speed";
                // Editing another field runs the checks again, but the taken name stays refused.
                Assert.False(ok.Enabled);
                name.Text = "Speed2";
                Assert.True(ok.Enabled);
                dialog.Close();
            }
            // The handlers driven above must not have raised any exception on the UI thread.
            Assert.True(mFailures.Count == 0, string.Join("\n", mFailures));
        }

        [Fact]
        public void An_existing_can_out_messages_id_changed_in_its_dialog_is_stored_and_undone()
        {
            var message = new CanMessage(false) { Name = "Engine", CanId = 0x100 };
            CmdStack.add(new CmdAddNode(CanOut, message), true);
            CmdStack.add(new CmdAddNode(message, new CanOutChannel()), true);
            CANConfigOverviewSheet sheet = ShowSheet();
            ((DataGridView)Get(sheet, "dgvCanMessages")).Rows[0].Selected = true;
            // As in the CAN-in edit test, onIdle takes up the selected row before Edit is clicked.
            sheet.onIdle(0);

            using (var answers = new ModalAnswers(form =>
            {
                if (!(form is CANOutMsgDlg dialog))
                    return false;
                ((NumericUpDown)Get(dialog, "nudId")).Value = 0x180;
                // OK, which reads Next, moves to the signal page and RIGHT ends the dialog; both
                // must be enabled.
                return Press(dialog, DialogForm.ButtonsType.OK) && Press(dialog, DialogForm.ButtonsType.RIGHT);
            }))
            {
                ((ToolStripItem)Get(sheet, "tsbEdit")).PerformClick();
                Application.DoEvents();
                // Only the message dialog was shown; changing an out message's id asks no
                // question.
                Assert.Single(answers.Seen);
            }

            Assert.True(mFailures.Count == 0, string.Join("\n", mFailures));
            // Same instance: the message is edited in place.
            Assert.Same(message, CanOut.getDirectBoxElementList<CanMessage>().Single());
            Assert.Equal(0x180u, message.CanId);
            // The message still holds exactly its one existing channel.
            Assert.Single(message.getBoxElementList<CanOutChannel>());

            CmdStack.undo();
            // One undo returns the id to 0x100.
            Assert.Equal(0x100u, message.CanId);
        }
    }
}
