using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;
using TabbedView = global::DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The sheets as the program opens them: an element opened from the project tree
    /// (MainViewController.OpenBoxElement) switches the ribbon page, whose handler opens the
    /// element's document with its sheets in the main window.
    /// </summary>
    [Collection("User settings")]
    public class OpenSheetsTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Reads a field declared on the owner's own runtime type. A private field of a base class
        /// is not found: GetField returns null and GetValue then throws.
        /// </summary>
        private static object Get(object owner, string field) => owner.GetType().GetField(field, Members).GetValue(owner);

        /// <summary>
        /// One command per element, so each addition is its own undo step.
        /// </summary>
        private static void Add(BoxElement parent, params BoxElement[] elements)
        {
            foreach (BoxElement element in elements)
                CmdStack.add(new CmdAddNode(parent, element), true);
        }

        [Fact]
        public void Each_element_of_a_project_opens_its_document_in_the_main_window()
        {
            // Settings, required files and the startup license are loaded before the main window
            // is made.
            Assert.True(RcSettings.LoadUserSettings());
            Assert.True(global::RaceCon.Common.Extensions.LoadRequiredFiles());
            LicenseVerifier.LoadStartupLicense();
            var failures = new List<string>();
            // Exceptions thrown in WinForms handlers during DoEvents are raised as
            // Application.ThreadException instead of failing the test. They are collected here and
            // asserted empty.
            ThreadExceptionEventHandler onError = (s, e) => failures.Add(e.Exception.ToString());
            Application.ThreadException += onError;
            // MainView is made by name from the model's assembly. The true flag makes GetType
            // throw if the type is missing, rather than return null.
            var view = (Form)Activator.CreateInstance(typeof(BoxModel).Assembly.GetType("RaceCon.GuiLayer.MainView", true));
            // Read before the try, so the finally can mark the model clean.
            var model = (IBoxModel)Get(view, "mModel");
            try
            {
                // Shown and pumped once, so the window's load handlers have run before the
                // controller is used.
                view.Show();
                Application.DoEvents();
                var controller = (IMainViewController)Get(view, "mController");
                var documents = (TabbedView)Get(view, "DocumentView");
                Vehicle vehicle = model.Box.getDirectBoxElement<Vehicle>();
                var logger = Devices.DeviceFamilyTests.C60();
                var bus = new CanBus();
                Add(vehicle, logger, new M60(), new CustomEcu());
                // what nothing makes for a C60 (its A2L would say it)
                Add(logger, new EventContainer(), bus, new CanRouting());
                Add(bus, new ChannelContainer(), new CanOutChannelContainer());
                Add(logger, new MasterDeviceGroup(), new PLGroupAdjustmentContainer());
                var display = new PlatformLoggerDDU7();
                Add(vehicle, display);
                Add(display, new GroupDisplay(display, DisplayTypes.DDU7, DisplaySwitches.Channel));

                // The name of the document class each element type is expected to open. Elements
                // of types not listed here are skipped.
                var opened = new Dictionary<Type, string>
                {
                    [typeof(Vehicle)] = "SystemOverview",
                    [typeof(MeasurementFolderContainer)] = "MeasurementFolderContainerView",
                    [typeof(MeasurementFolder)] = "MeasurementFolderView",
                    [typeof(PlatformLoggerC60)] = "PlatformLoggerView",
                    [typeof(MathSourceContainer)] = "PlatformLoggerView",
                    [typeof(ConditionSourceContainer)] = "PlatformLoggerView",
                    [typeof(VariableContainer)] = "PlatformLoggerView",
                    [typeof(MacroContainer)] = "PlatformLoggerView",
                    [typeof(EventContainer)] = "PlatformLoggerView",
                    [typeof(CanBus)] = "PlatformLoggerView",
                    [typeof(CanRouting)] = "PlatformLoggerView",
                    [typeof(GroupLogger)] = "MeasurementFolderView",
                    [typeof(MasterDeviceGroup)] = "MasterDeviceView",
                    [typeof(PLGroupAdjustmentContainer)] = "PLGroupAdjustmentView",
                    [typeof(M60)] = "PlatformSensorBoxView",
                    [typeof(CustomEcu)] = "DeviceView",
                    [typeof(GroupDisplay)] = "DisplayView",
                };
                // Pre-order walk: an element, then each child's subtree in child order.
                IEnumerable<BoxElement> Tree(BoxElement e) => new[] { e }.Concat(e.ChildElements.OfType<BoxElement>().SelectMany(Tree));
                // Materialised first, so the loop walks a fixed list even if opening an element
                // changes child lists.
                foreach (BoxElement element in Tree(vehicle).Where(e => opened.ContainsKey(e.GetType())).ToList())
                {
                    controller.OpenBoxElement(element);
                    Application.DoEvents();
                    // Compared by type name, because the document classes are not referenced by
                    // the test.
                    Assert.Contains(documents.Documents, d => d.GetType().Name == opened[element.GetType()]);
                    // Checked after each element, so a failure names the element whose opening
                    // raised it.
                    Assert.Empty(failures);
                }
            }
            finally
            {
                // The test's own additions are marked clean before the window closes.
                model.IsDirty = false;
                view.Close();
                view.Dispose();
                // Unhooked, so exceptions from later tests do not land in this list.
                Application.ThreadException -= onError;
                CmdStack.clear();
            }
            // Checked again after the finally, to catch errors raised while the window closed.
            Assert.Empty(failures);
        }

        /// <summary>
        /// A math channel made with the math sheet's Add and a variable added to the logger show as
        /// rows of the logger view's sheets, which the view hands the model's actions on to.
        /// </summary>
        [Fact]
        public void A_math_channel_and_a_variable_added_show_in_the_loggers_sheets()
        {
            Form view = Start.MainWindowTests.StartMainWindow();
            // Deleted in the finally.
            string file = Path.GetTempFileName();
            try
            {
                var logger = Devices.DeviceFamilyTests.C60();
                // The formula below refers to the channel as #Logger#RPM. That matches this logger
                // name and the channel name "RPM".
                logger.Name = "Logger";
                Signals.SourceConfigurationTests.Build((BoxModel)Get(view, "mModel"), file, logger, new ChannelCan(false) { Name = "RPM" });
                var maths = logger.getDirectBoxElement<MathSourceContainer>();
                var variables = logger.getDirectBoxElement<VariableContainer>();
                ((IMainViewController)Get(view, "mController")).OpenBoxElement(logger);
                // Single: exactly one PlatformLoggerView is expected after opening the logger.
                var loggerView = (GuiLayer.BaseView)((TabbedView)Get(view, "DocumentView")).Documents.Single(d => d.GetType().Name == "PlatformLoggerView");
                IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
                var tabs = All(loggerView.Control).OfType<GuiLayer.DocView.BaseTabControl>().First();
                // each sheet loads when its tab is first shown
                foreach (var page in tabs.TabPages.Cast<global::DevExpress.XtraTab.XtraTabPage>().Where(p => p.Text == variables.Name || p.Text == maths.Name).Reverse())
                {
                    tabs.SelectedTabPage = page;
                    Application.DoEvents();
                }
                var mathSheet = All(tabs).OfType<GuiLayer.MathSourceContainerSheet>().Single();
                var variableSheet = All(tabs).OfType<GuiLayer.VariableContainerSheet>().Single();

                Signals.PinlessSourceTests.Add(mathSheet, "tsbAddMathChannel", "MathSourceDlg", form =>
                {
                    Signals.PinlessSourceTests.Field(form, "tbxName").Text = "Half";
                    Signals.PinlessSourceTests.Field(Signals.PinlessSourceTests.Field(form, "ctrlMathExpression"), "txtFormula").Text = "#Logger#RPM / 2";
                });
                Add(variables, new ChannelVariable("Gain", 1, 0, 10));
                // The main window's idle handler is run by hand rather than waiting for an idle
                // event.
                view.GetType().GetMethod("onIdle", Members).Invoke(view, null);

                // One row each: the math channel made through the dialog and the variable added to
                // the logger.
                Assert.Equal(1, ((DataGridView)Get(mathSheet, "dgvChannels")).RowCount);
                Assert.Equal(1, ((DataGridView)Get(variableSheet, "dgvChannels")).RowCount);
            }
            finally
            {
                Start.MainWindowTests.Close(view);
                CmdStack.clear();
                File.Delete(file);
            }
        }
    }
}
