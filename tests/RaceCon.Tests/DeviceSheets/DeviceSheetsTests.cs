using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.DeviceSheets
{
    /// <summary>
    /// The logger, CAN, math and display sheets as the program opens them: Program.Main's steps show
    /// MainView, devices are added to its project, and MainView's CreateOrOpen*Document calls (which
    /// the ribbon handlers make) build each device's view with its sheets, every tab shown once.
    /// The devices are built as a reopened project holds them: the program's own device creation
    /// needs a program archive and the ASAP2 parser, which the refused licence stops.
    /// </summary>
    [Collection("User settings")]
    public class DeviceSheetsTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private static object Get(object owner, string field) => Start.MainWindowTests.Get(owner, field);

        private static Form StartMainWindow() => Start.MainWindowTests.StartMainWindow();

        private static T With<T>(T parent, params BoxElement[] children) where T : BoxElement
        {
            parent.AddBoxElement(children, false, -1);
            return parent;
        }

        /// <summary>Each tab of the view is selected and drawn once; the sheets it holds are returned by type name.</summary>
        private static List<string> ShowTabs(BaseView view)
        {
            Assert.NotNull(view.Control);
            return ShowTabs(view.Control);
        }

        private static List<string> ShowTabs(Control control)
        {
            var sheets = new List<string>();
            foreach (var tabs in new[] { control }.Concat(Descendants(control)).OfType<global::DevExpress.XtraTab.XtraTabControl>().ToList())
            {
                foreach (global::DevExpress.XtraTab.XtraTabPage page in tabs.TabPages)
                {
                    tabs.SelectedTabPage = page;
                    Application.DoEvents();
                }
            }
            sheets.AddRange(Descendants(control).OfType<BaseSheet>().Select(s => s.GetType().Name));
            return sheets;
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>A MainView document call; the view it opened is the document view's active one.</summary>
        internal static BaseView Open(Form mainView, string method, BoxElement element)
        {
            mainView.GetType().GetMethod(method, Members).Invoke(mainView, new object[] { element });
            var documents = (global::DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView)Get(mainView, "DocumentView");
            return (BaseView)documents.ActiveDocument;
        }

        [Fact]
        public void Each_logger_can_math_and_display_sheet_opens_for_a_device_of_its_kind()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            var errors = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += onError;
            var dialogs = new Start.ModalAnswers(f => false);
            try
            {
                Vehicle vehicle = model.Box.getDirectBoxElement<Vehicle>();

                var logger = Devices.DeviceFamilyTests.C60();
                var sensorBox = With(new MSI60(DevicePids.M60_FL, Devices.DeviceFamilyTests.BaseConfigurationArchive(), MSI60.PowerSupplyType.V5, MSI60.PowerSupplyType.V5), With(new CanBus(), new ChannelContainer()));
                var fm40 = new TelemetryFM40();
                var ddu8 = new PlatformLoggerDDU8();
                var ddu8Display = new GroupDisplay(ddu8, DisplayTypes.DDU8, DisplaySwitches.Channel);
                ddu8.AddBoxElement(new BoxElement[] { ddu8Display }, false, -1);
                var dduS2 = new DDUS2Plus();
                var dduS2Display = new GroupDisplay(dduS2, DisplayTypes.DDU7, DisplaySwitches.Channel);
                dduS2.AddBoxElement(new BoxElement[] { dduS2Display }, false, -1);
                // A PPM2 device reads its logger description (the program archive's) on every selection.
                var casm3 = new CASM3 { DLP = MS6DeviceDescription.deserialize(Descriptions.DescriptionFileTests.DataFile(System.IO.Path.Combine("..", "Descriptions", "DeviceDescription.xml"))).getLogger() };
                var casm3Display = new GroupDisplayCASM3(casm3, DisplaySwitches.Channel);
                casm3.AddBoxElement(new BoxElement[] { casm3Display }, false, -1);

                var ddu10 = new DDU10 { DLP = casm3.DLP };
                var ddu10Display = new GroupDisplayDDU10(ddu10, DisplaySwitches.Channel);
                ddu10.AddBoxElement(new BoxElement[] { ddu10Display }, false, -1);

                var cmds = new List<ICmd>();
                foreach (Device device in new Device[] { logger, sensorBox, fm40, ddu8, dduS2, casm3, ddu10 })
                {
                    cmds.Add(new CmdAddNode(vehicle, device));
                }
                CmdStack.add(new CmdActionList(cmds, "Add devices"), true);

                var sheets = new Dictionary<string, List<string>>
                {
                    ["DataLoggerView"] = ShowTabs(Open(mainView, "CreateOrOpenDataLoggerDocument", logger)),
                    ["TelemetryView"] = ShowTabs(Open(mainView, "CreateOrOpenTelemetryDocument", fm40)),
                    ["DisplayView DDU8"] = ShowTabs(Open(mainView, "CreateOrOpenDisplayDocument", ddu8Display)),
                    ["DisplayView DDUS2Plus"] = ShowTabs(Open(mainView, "CreateOrOpenDisplayDocument", dduS2Display)),
                    ["DisplayViewCASM3"] = ShowTabs(Open(mainView, "CreateOrOpenDisplayDocument", casm3Display)),
                };

                Assert.Subset(new HashSet<string>(sheets["DataLoggerView"]), new HashSet<string> { "LoggingSheet", "LoggerSettingsSheet", "StatisticsSheetIXDALIN" });
                Assert.Equal(new[] { "LoggingSheet", "FM40SettingsSheet", "FM40StatisticsSheet" }, sheets["TelemetryView"]);
                Assert.Subset(new HashSet<string>(sheets["DisplayView DDU8"]), new HashSet<string> { "DisplayCtrlSheetDDU8", "LEDSourceSheet", "DisplayAlarmsSheet", "DisplaySettingsSheet" });
                Assert.Contains("DDUS2PlusDisplaySettingsSheet", sheets["DisplayView DDUS2Plus"]);
                Assert.Contains("DisplayCtrlSheetCASM3", sheets["DisplayViewCASM3"]);

                // A DDU10's sheets sit on its display host, which needs the toolbox and display
                // template of its program archive: without them the view reports the renderer
                // error and shows nothing (DisplayViewDDU10.InitializeAndGetBaseControl).
                MessageModel.clear();
                Assert.Empty(ShowTabs(Open(mainView, "CreateOrOpenDisplayDocument", ddu10Display)));
                Assert.Contains(MessageModel.Messages, m => m.Message == string.Format(App.Properties.Resources.strErrRenderer, ddu10.GappDirectorySource));

                // A sensor box's and a logger's own views, with no A2L read: their settings sheet shows what the device has.
                Assert.Subset(new HashSet<string>(ShowTabs(Open(mainView, "CreateOrOpenDeviceDocument", sensorBox))), new HashSet<string>
                    { "MathSourceContainerSheet", "ConditionalSourceContainerSheet", "CANConfigOverviewSheet", "PlatformSensorBoxSettingsSheet" });
                Assert.Subset(new HashSet<string>(ShowTabs(Open(mainView, "CreateOrOpenDeviceDocument", logger))), new HashSet<string>
                    { "VariableContainerSheet", "SettingSheetDevice" });
                Assert.Empty(errors);
                Assert.Empty(dialogs.Seen);
            }
            finally
            {
                dialogs.Dispose();
                Application.ThreadException -= onError;
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }
    


        /// <summary>
        /// A C60's recording sheet opens, as a new user's settings have it, on its group ("Group: 1"),
        /// and a channel added to that group, as the channel dialog adds it, is listed in the sheet's table.
        /// </summary>
        [Fact]
        public void A_loggers_recording_sheet_opens_on_its_group_and_lists_a_channel_added_to_it()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            var errors = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += onError;
            bool kept = RcSettings.Default.LogGroupView;
            RcSettings.Default.LogGroupView = (bool)new System.Configuration.SettingsPropertyValue(RcSettings.Default.Properties["LogGroupView"]).PropertyValue;
            try
            {
                var recording = (LoggingContainer)Activator.CreateInstance(typeof(LoggingContainer), Members, null, new object[] { 0, null, RecType.DatFile_m01, "Recording" }, null);
                var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Members, null, new object[] { 0, true }, null);
                var rpm = new ChannelCan(false) { Name = "RPM" };
                bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(new BoxElement[] { rpm }, false, -1);
                var logger = With(new PlatformLoggerC60(), With(new GroupLogger(), recording), bus);
                CmdStack.add(new CmdAddNode(model.Box.getDirectBoxElement<Vehicle>(), logger), true);
                BaseView view = Open(mainView, "CreateOrOpenDataLoggerDocument", logger);
                ShowTabs(view);
                var sheet = Descendants(view.Control).OfType<LoggingSheet>().Single();
                var group = recording.getDirectBoxElement<LoggingGroupC60>();
                Assert.Same(group, sheet.SelectedGroup);

                var channel = new LoggingChannelC60(rpm);
                CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(group, channel), new CmdAddLink(channel, rpm) }, "Add channel"), true);
                sheet.onIdle(0);
                Application.DoEvents();
                Assert.Equal(1, Field<DataGridView>(Get(sheet, "mChannelTable"), "dgvChannels").RowCount);
                Assert.Empty(errors);
            }
            finally
            {
                RcSettings.Default.LogGroupView = kept;
                Application.ThreadException -= onError;
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        private static T Field<T>(object owner, string field) => (T)Get(owner, field);

        /// <summary>
        /// An ECU group of a C60's recording, with a condition, chosen in the recording sheet's group
        /// list: a new rate that its true rate still fits keeps that true rate chosen in the
        /// settings' true rate list.
        /// </summary>
        [Fact]
        public void A_new_rate_of_an_ecu_group_keeps_its_true_rate_chosen_in_the_recording_sheet()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            try
            {
                var recording = (LoggingContainer)Activator.CreateInstance(typeof(LoggingContainer), Members, null, new object[] { 0, null, RecType.DatFile_m01, "Recording" }, null);
                var ecuGroup = (LoggingGroupC60ECU)Activator.CreateInstance(typeof(LoggingGroupC60ECU), Members, null, new object[] { 0 }, null);
                var revving = new ConditionSourceEvaluation("Revving", 5000, ConditionSourceEvaluation.Operators.Greater, 0u);
                var logger = With(new PlatformLoggerC60(), With(new GroupLogger(), With(recording, ecuGroup)), With(new ConditionSourceContainer(), revving));
                CmdStack.add(new CmdAddNode(model.Box.getDirectBoxElement<Vehicle>(), logger), true);
                // the group's condition, as its settings' condition list links it
                CmdStack.add(new CmdAddLink(ecuGroup, revving.getDirectBoxElement<Channel>()), true);
                BaseView view = Open(mainView, "CreateOrOpenDataLoggerDocument", logger);
                ShowTabs(view);
                var sheet = Descendants(view.Control).OfType<LoggingSheet>().Single();
                var groups = Field<ListBox>(sheet, "mGlbGroups");
                groups.SelectedItem = groups.Items.Cast<object>().Single(item => Get(item, "Tag") == ecuGroup);
                Application.DoEvents();
                Assert.Same(ecuGroup, sheet.SelectedGroup);
                object settings = Get(sheet, "mGroupSettingsCtrl");
                SamplingRate trueRate = SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms);
                Assert.Same(trueRate, Field<ComboBox>(settings, "cmbTrueRate").SelectedItem);

                Field<ComboBox>(settings, "cmbRate").SelectedItem = SamplingRate.getRate(SamplingRateTypesLog.Rate_20_ms);
                Assert.Equal(SamplingRateTypesLog.Rate_20_ms, ecuGroup.RateTypeLog);
                Assert.Equal(SamplingRateTypesLog.Rate_10_ms, ecuGroup.TrueRateTypeLog);
                Assert.Same(trueRate, Field<ComboBox>(settings, "cmbTrueRate").SelectedItem);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>A display of <paramref name="device"/> added to the vehicle (one undo step), its view opened on every tab.</summary>
        private static (GroupDisplay, BaseView) OpenNewDisplay(Form mainView, Platform device, DisplayTypes type)
        {
            var display = new GroupDisplay(device, type, DisplaySwitches.Channel);
            device.AddBoxElement(new BoxElement[] { display }, false, -1);
            CmdStack.add(new CmdAddNode(((IBoxModel)Get(mainView, "mModel")).Box.getDirectBoxElement<Vehicle>(), device), true);
            BaseView view = Open(mainView, "CreateOrOpenDisplayDocument", display);
            ShowTabs(view);
            return (display, view);
        }

        /// <summary>
        /// A C60 made from its program archive shows its whole settings on its Settings tab: the
        /// sheet its page centres holds them down to the program archive's box.
        /// </summary>
        [Fact]
        public void A_loggers_settings_tab_shows_its_settings_down_to_the_program_archive()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            try
            {
                var logger = Devices.DeviceFamilyTests.AddLogger<PlatformLoggerC60>(model.Box.getDirectBoxElement<Vehicle>(), BoxElements.C60);
                BaseView view = Open(mainView, "CreateOrOpenDeviceDocument", logger);
                ShowTabs(view);
                var sheet = Descendants(view.Control).OfType<SettingSheetDevice>().Single();
                var page = (global::DevExpress.XtraTab.XtraTabPage)sheet.Parent;
                page.TabControl.SelectedTabPage = page;
                Application.DoEvents();

                var archive = Field<TextBox>(Descendants(sheet).Single(c => c.GetType().Name == "SettingSheetDeviceCtrl"), "tbxProgramArchive");
                Assert.Equal(logger.ProgramArchive, archive.Text);
                Assert.True(sheet.ClientRectangle.Contains(sheet.RectangleToClient(archive.RectangleToScreen(archive.ClientRectangle))), sheet.Size.ToString());
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// A brightness typed into the DDUS2Plus display settings' grid is kept by the display (one undo
        /// step, which gives the old value back); a value outside 1 to 99 keeps the cell in edit mode
        /// and the display's value.
        /// </summary>
        [Fact]
        public void A_brightness_typed_into_the_ddus2plus_settings_grid_is_kept_by_the_display()
        {
            Form mainView = StartMainWindow();
            try
            {
                var (display, view) = OpenNewDisplay(mainView, new DDUS2Plus(), DisplayTypes.DDU7);
                var grid = Field<DataGridView>(Descendants(view.Control).OfType<DDUS2PlusDisplaySettingsSheet>().Single(), "dgvBgBrightness");
                bool Type(string text)
                {
                    grid.CurrentCell = grid.Rows[0].Cells[1];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = text;
                    grid.NotifyCurrentCellDirty(true);
                    return grid.EndEdit();
                }

                Assert.False(Type("150"));
                grid.CancelEdit();
                Assert.Equal((byte)76, display.Brightness[1].Brightness);
                Assert.True(Type("50"));
                Assert.Equal((byte)50, display.Brightness[1].Brightness);
                Assert.Single(CmdStack.getUndoStringList(), u => u.Contains("Brightness"));

                CmdStack.undo();
                Assert.Equal((byte)76, display.Brightness[1].Brightness);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// A toolbox element dragged from the main window's display elements onto a DDU8 page
        /// (DisplayCtrlSheetDDU8's drag and drop) is placed there as the page's element, one undo step.
        /// </summary>
        [Fact]
        public void A_toolbox_element_dropped_on_a_ddu8_page_is_placed_there_and_undone()
        {
            Form mainView = StartMainWindow();
            try
            {
                var (display, view) = OpenNewDisplay(mainView, new PlatformLoggerDDU8(), DisplayTypes.DDU8);
                var sheet = Descendants(view.Control).OfType<DisplayCtrlSheetDDU8>().Single(s => s.BoxElement is DisplayPage);
                var item = Field<ObmeTor.GuiLayer.Toolbox>(mainView, "mTbxDisplayElements").GetItemByName("Medium Element", "Numericals");
                System.Drawing.Point at = sheet.PointToScreen(new System.Drawing.Point(110, 60));
                var drag = new DragEventArgs(new DataObject(item), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.None);
                foreach (string step in new[] { "OnDragOver", "OnDragDrop" })
                {
                    typeof(DisplayCtrlSheetDDU8).GetMethod(step, Members).Invoke(sheet, new object[] { drag });
                }

                var element = sheet.BoxElement.getDirectBoxElement<XmlDisplayNumericElement>();
                Assert.Equal(new System.Drawing.Rectangle(100, 50, 96, 32), element.Bounds);
                Assert.Single(Descendants(sheet), c => c.GetType().Name == "DisplayElementCtrlDDU8");
                CmdStack.undo();
                Assert.Null(sheet.BoxElement.getDirectBoxElement<XmlDisplayNumericElement>());
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// The DDU8 alarm sheet's "Edit" entry (DisplayAlarmsSheet.tsmiEditEntries_Click) opens the
        /// alarm wizard; its limits page sets the upper threshold, and OK stores the change as one
        /// undoable command.
        /// </summary>
        [Fact]
        public void A_display_alarms_threshold_is_set_in_the_alarm_sheets_wizard_stored_and_undone()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            try
            {
                Vehicle vehicle = model.Box.getDirectBoxElement<Vehicle>();
                var ddu8 = new PlatformLoggerDDU8();
                var alarm = new XmlDisplayAlarmElement(DisplayTypes.DDU8);
                var display = new GroupDisplay(ddu8, DisplayTypes.DDU8, DisplaySwitches.Channel);
                With(display.getDirectBoxElement<DisplayPage>(), alarm);
                ddu8.AddBoxElement(new BoxElement[] { display }, false, -1);
                CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(vehicle, ddu8) }, "Add DDU8"), true);

                BaseView view = Open(mainView, "CreateOrOpenDisplayDocument", display);
                ShowTabs(view);
                var sheet = Descendants(view.Control).OfType<DisplayAlarmsSheet>().Single();
                var grid = Field<DataGridView>(sheet, "dgvAlarms");
                Assert.Equal(1, grid.RowCount);
                grid.Rows[0].Selected = true;

                using (new Start.ModalAnswers(form =>
                {
                    if (!(form is DDUXMLAlarmWizard))
                    {
                        return false;
                    }
                    var tabs = Field<TabControl>(form, "wizardTabCtrl");
                    tabs.SelectedIndex = 2;
                    Application.DoEvents();
                    object limits = Get(form, "dduxmlLimitCtrl1");
                    var useUpper = Field<CheckBox>(limits, "cbUseUpperLimit");
                    useUpper.Checked = true;
                    limits.GetType().GetMethod("cbUseLowerLimit_Click", Members).Invoke(limits, new object[] { useUpper, EventArgs.Empty });
                    Field<Control>(limits, "nudUpperLimit").Text = "120";
                    Descendants(form).OfType<Button>().First(b => Equals(b.Tag, global::GardeVik.DialogForm.ButtonsType.Ok)).PerformClick();
                    return true;
                }))
                {
                    Field<ToolStripMenuItem>(sheet, "tsmiEditEntries").PerformClick();
                }

                Assert.True(alarm.UseUpperLimit);
                Assert.Equal(120f, alarm.UpperLimitDeco.Limit);
                CmdStack.undo();
                Assert.False(alarm.UseUpperLimit);
                Assert.NotEqual(120f, alarm.UpperLimitDeco.Limit);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>The element on the page of a DDU8 display added to a new project's vehicle.</summary>
        private static T OnDdu8Page<T>(BoxModel model, T element) where T : BoxElement
        {
            CmdStack.clear();
            var vehicle = new Vehicle("Test car");
            model.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var ddu8 = new PlatformLoggerDDU8();
            var display = new GroupDisplay(ddu8, DisplayTypes.DDU8, DisplaySwitches.Channel);
            With(display.getDirectBoxElement<DisplayPage>(), element);
            ddu8.AddBoxElement(new BoxElement[] { display }, false, -1);
            CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(vehicle, ddu8) }, "Add DDU8"), true);
            return element;
        }

        /// <summary>The element's wizard as the DDU8 sheet opens it (DisplayCtrlSheetDDU8.OpenWizard): edited, then closed with the button.</summary>
        private static void EditInWizard(BoxElement element, Action<Form> edit, global::GardeVik.DialogForm.ButtonsType button)
        {
            using (new Start.ModalAnswers(form =>
            {
                edit(form);
                Descendants(form).OfType<Button>().First(b => Equals(b.Tag, button)).PerformClick();
                return true;
            }))
            {
                typeof(DisplayCtrlSheetDDU8).GetMethod("OpenWizard", Members).Invoke(null, new object[] { element, System.Drawing.Rectangle.Empty });
            }
        }

        /// <summary>
        /// The DDU8 bargraph wizard edits its element live: OK keeps the edit as one undoable
        /// command, Cancel puts the element back as it was.
        /// </summary>
        [Fact]
        public void A_bargraph_wizards_ok_keeps_the_edit_as_one_undo_step_and_cancel_reverts_it()
        {
            using (var model = new BoxModel())
            {
                var bargraph = OnDdu8Page(model, new XmlDisplayBargraphElement());
                string title = bargraph.Title;
                Action<Form> edit = form => Field<TextBox>(form, "tbxTitle").Text = "Oil temperature";

                EditInWizard(bargraph, edit, global::GardeVik.DialogForm.ButtonsType.Ok);
                Assert.Equal("Oil temperature", bargraph.Title);
                CmdStack.undo();
                Assert.Equal(title, bargraph.Title);

                EditInWizard(bargraph, edit, global::GardeVik.DialogForm.ButtonsType.Cancel);
                Assert.Equal(title, bargraph.Title);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// Cancel in the DDU8 alarm wizard also takes back an upper limit ticked on its limits page
        /// (DDUXMLLimitCtrl).
        /// </summary>
        [Fact]
        public void Cancel_in_the_alarm_wizard_takes_back_a_ticked_upper_limit()
        {
            using (var model = new BoxModel())
            {
                var alarm = OnDdu8Page(model, new XmlDisplayAlarmElement(DisplayTypes.DDU8));
                EditInWizard(alarm, form =>
                {
                    Field<TabControl>(form, "wizardTabCtrl").SelectedIndex = 2;
                    Application.DoEvents();
                    object limits = Get(form, "dduxmlLimitCtrl1");
                    var useUpper = Field<CheckBox>(limits, "cbUseUpperLimit");
                    useUpper.Checked = true;
                    limits.GetType().GetMethod("cbUseLowerLimit_Click", Members).Invoke(limits, new object[] { useUpper, EventArgs.Empty });
                }, global::GardeVik.DialogForm.ButtonsType.Cancel);

                Assert.False(alarm.UseUpperLimit);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// A DDU10 alarm's priority is its place in its alarm area: the DDU10 alarm sheet's move
        /// buttons (DisplayDDU10AlarmSheet.BtnMoveClick) push a CmdIndexChanged. The sheet itself needs
        /// the DDU10 display host, so the command runs as the sheet makes it.
        /// </summary>
        [Fact]
        public void A_ddu10_alarms_priority_is_raised_by_the_move_command_and_undone()
        {
            using (var model = new BoxModel())
            {
                CmdStack.clear();
                var vehicle = new Vehicle("Test car");
                model.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
                var first = new DDUXAlarmElement();
                var second = new DDUXAlarmElement();
                var area = With(new DisplayAlarmArea(0, "Area", 0, 0, 100, 50), first, second);
                var ddu10 = new DDU10();
                ddu10.AddBoxElement(new BoxElement[] { With(new GroupDisplayDDU10(), With(new DisplayAlarmPage(), area)) }, false, -1);
                CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(vehicle, ddu10) }, "Add DDU10"), true);

                // "Move up" on the second row: index 1 to 0.
                CmdStack.add(new CmdIndexChanged(second, 1, 0, "Increased priority"), true);
                Assert.Equal(new[] { second, first }, area.getDirectBoxElementList<DDUXAlarmElement>());

                CmdStack.undo();
                Assert.Equal(new[] { first, second }, area.getDirectBoxElementList<DDUXAlarmElement>());
                CmdStack.clear();
            }
        }

        /// <summary>
        /// An ECU's fault memory sheet (MainView.OpenFaultMemorySheet) offers no cable-break detection,
        /// even with a calibration container: the button runs a platform's macro.
        /// </summary>
        [Fact]
        public void An_ecus_fault_memory_sheet_offers_no_cable_break_detection()
        {
            Form mainView = StartMainWindow();
            var model = (IBoxModel)Get(mainView, "mModel");
            try
            {
                var ecu = With(new CustomEcu { Name = "Engine" }, new CalibrationItemsContainer());
                CmdStack.add(new CmdAddNode(model.Box.getDirectBoxElement<Vehicle>(), ecu), true);

                BaseView view = Open(mainView, "OpenFaultMemorySheet", ecu);
                var sheet = Descendants(view.Control).Single(c => c.GetType().Name == "ECUFaultMemorySheet");
                Assert.False(Field<Button>(sheet, "btnStartCableBreaksDetection").Enabled);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// A macro container added to a PSU whose view is open (no info or fault memory tab) gets
        /// its tab where the view puts it on opening (DeviceView.Update): first, before Settings.
        /// </summary>
        [Fact]
        public void A_macro_container_added_to_an_open_psu_gets_the_first_tab()
        {
            Form mainView = StartMainWindow();
            try
            {
                var psu = new DevicePSU { Name = "PSU" };
                CmdStack.add(new CmdAddNode(((IBoxModel)Get(mainView, "mModel")).Box.getDirectBoxElement<Vehicle>(), psu), true);
                var tabs = (global::DevExpress.XtraTab.XtraTabControl)Open(mainView, "CreateOrOpenDeviceDocument", psu).Control;

                var macros = new MacroContainer();
                CmdStack.add(new CmdAddNode(psu, macros), true);
                Assert.Equal(macros.Name, tabs.TabPages[0].Text);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }

        /// <summary>
        /// A change of a master device keeps its one tab in the open master devices view
        /// (MasterDeviceView.Update makes a tab only for an added master device).
        /// </summary>
        [Fact]
        public void A_changed_master_device_keeps_its_one_tab()
        {
            Form mainView = StartMainWindow();
            try
            {
                var master = With(new CCPMasterDevice { Name = "Master" }, new BaseChannelRef());
                var group = With(new MasterDeviceGroup(), master);
                CmdStack.add(new CmdAddNode(((IBoxModel)Get(mainView, "mModel")).Box.getDirectBoxElement<Vehicle>(), With(Devices.DeviceFamilyTests.C60(), group)), true);
                var tabs = Descendants(Open(mainView, "CreateOrOpenGroupCCPMasterDocument", group).Control).OfType<global::DevExpress.XtraTab.XtraTabControl>().Single();

                master.StartDelayTime = 5;
                Assert.Equal(1, tabs.TabPages.Count);
            }
            finally
            {
                Start.MainWindowTests.Close(mainView);
                CmdStack.clear();
            }
        }
    }
}
