/*
 * Tests the computed-source wizards against a C60 logger in a fresh project model. Every concrete
 * source type that declares its own getWizard, except the gear lookup and GPS trigger, has its
 * wizard shown. Several wizards are finished by calling the non-public createMeasurementSource
 * after their wizard data or panel controls are filled by reflection. The new sources are then
 * found in the logger's computed channels or the vehicle, and some tests undo the last command to
 * show it removes them. Modal dialogs raised by a finish step are answered through ModalAnswers.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// A computed source made by its wizard as a toolbox drop starts it (ProjectViewController:
    /// the tool's source gives its wizard for the platform): the wizard's finish step asks for the
    /// channel's name and adds the source to the platform's computed channels.
    /// </summary>
    [Collection("Project model")]
    public class SourceWizardTests : IDisposable
    {
        /// <summary>
        /// Reaches both public and private instance members; it is used for wizard data fields,
        /// panel controls and createMeasurementSource.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // the platform's description of the gear lookup module (14) and its output
        private const string Ecc = "<?xml version=\"1.0\" encoding=\"utf-8\"?><DLSDeskBaseConfig Description=\"test\"><Version Major=\"1\" Minor=\"0\" />" +
            "<BaseConfiguration PCode=\"1\"><EvaluationModules><EvaluationModules ASAPRawDataLabel=\"AWM_14\" AwmType=\"14\" Name_ENG=\"Gear\" MaxInstances=\"4\">" +
            "<Outputs><BCOutput Name_ENG=\"gear\" /></Outputs></EvaluationModules></EvaluationModules></BaseConfiguration></DLSDeskBaseConfig>";

        private readonly BoxModel mModel = new BoxModel();
        /// <summary>
        /// GetTempFileName creates an empty file. The gear test writes the Ecc XML into it, and
        /// Dispose deletes it.
        /// </summary>
        private readonly string mFile = Path.GetTempFileName();

        /// <summary>
        /// CmdStack is static, so it is cleared here and in Dispose to keep one test's undo from
        /// reaching another test's commands.
        /// </summary>
        public SourceWizardTests() => CmdStack.clear();

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        /// <summary>
        /// The wizard of each source the toolbox offers opens (shown, its first page started) for
        /// a platform, or the vehicle for the vehicle's sources. Left out: the gear lookup and GPS
        /// trigger wizards read the platform's A2L description, which a platform gets from its
        /// program archive only.
        /// </summary>
        [Fact]
        public void Each_source_wizard_opens()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            // The computed channels container is where a platform source's wizard adds its result,
            // as the gear test checks.
            CmdStack.add(new CmdAddNode(logger, new ComputedChannelsContainer()), true);
            var failures = new List<string>();
            // Exceptions from the wizards' event handlers are collected here rather than lost, and
            // the handler is removed in finally.
            ThreadExceptionEventHandler onError = (s, e) => failures.Add(e.Exception.ToString());
            Application.ThreadException += onError;
            try
            {
                var left = new[] { typeof(GearLookupSource), typeof(GPSTriggerSource) };
                // The filter keeps concrete subclasses of MeasurementSourceBase that declare
                // getWizard themselves. Types that only inherit it are skipped, and so are the two
                // left out above.
                var sources = typeof(MeasurementSourceBase).Assembly.GetTypes().Where(t => typeof(MeasurementSourceBase).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetMethod("getWizard").DeclaringType == t && !left.Contains(t)).ToList();
                // The lower bound makes the test fail when the filter matches few or no types,
                // instead of passing with an empty loop.
                Assert.True(sources.Count >= 15);
                foreach (Type type in sources)
                {
                    // The second argument, true, lets Activator use a non-public parameterless
                    // constructor.
                    var source = (MeasurementSourceBase)Activator.CreateInstance(type, true);
                    // A VehicleMeasurementSource's wizard is given the vehicle; every other wizard
                    // is given the logger.
                    using (WizardMeasurementSourceBase wizard = source.getWizard(source is VehicleMeasurementSource ? (BoxElement)vehicle : logger))
                    {
                        wizard.Show();
                        Application.DoEvents();
                        Assert.True(wizard.Visible, type.Name);
                        wizard.Close();
                    }
                    // The message names the source type whose wizard raised the collected
                    // exceptions.
                    Assert.True(failures.Count == 0, type.Name + ": " + string.Join("\n", failures));
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }

        [Fact]
        public void A_gear_lookup_source_made_by_its_wizard_stands_in_the_platform_until_undone()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            File.WriteAllText(mFile, Ecc);
            // The logger's base configuration comes from the Ecc XML, read back from the temp
            // file. It describes the gear module and its output.
            var logger = new PlatformLoggerC60 { BaseConfig = ECC.deserialize(mFile) };
            var computed = new ComputedChannelsContainer();
            // The gear channel sits under the vehicle and is later put into the wizard data as the
            // lookup's input.
            var gear = new ChannelCan { Name = "Gear" };
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(logger, computed), true);
            CmdStack.add(new CmdAddNode(vehicle, gear), true);

            // The handler answers only CreateChannelDlg. It types the channel name into the first
            // text box among the children of the form's top-level controls and sets OK; every
            // other form gets false.
            using (WizardMeasurementSourceBase wizard = new GearLookupSource().getWizard(logger))
            using (new ModalAnswers(form =>
            {
                if (!(form is CreateChannelDlg))
                    return false;
                form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TextBox>()).First().Text = "Gear display";
                form.DialogResult = DialogResult.OK;
                return true;
            }))
            {
                // the input panel's choice, then Finish
                object data = wizard.WizardData;
                // The input panel's choice is set straight into the wizard data field, so the
                // wizard is never shown.
                data.GetType().GetField("InputChannel", Members).SetValue(data, gear);
                // createMeasurementSource is the non-public finish step and is called with no
                // arguments.
                var finish = typeof(WizardMeasurementSourceBase).GetMethod("createMeasurementSource", Members);
                var made = (GearLookupSource)finish.Invoke(wizard, null);
                Assert.NotNull(made);
            }

            // Single fails unless finishing added exactly one gear lookup to the computed
            // channels.
            GearLookupSource source = Assert.Single(computed.getDirectBoxElementList<GearLookupSource>());
            Assert.Equal("Gear display", source.Name);
            // The last command on the stack is the add made by finish, so undoing it empties the
            // container again.
            CmdStack.undo();
            Assert.Empty(computed.getDirectBoxElementList<GearLookupSource>());
        }

        /// <summary>
        /// The gear lookup wizard's page with no mapping left and adding turned off (its limit
        /// reached): Next is refused.
        /// </summary>
        [Fact]
        public void The_gear_lookup_page_refuses_next_with_an_empty_mapping_grid_closed_to_new_rows()
        {
            Type panelType = typeof(MeasurementSourceBase).Assembly.GetType("RaceCon.GuiLayer.PanelGearLookupSource", true);
            // The panel is created on its own, outside any wizard.
            using (var panel = (Control)Activator.CreateInstance(panelType))
            {
                ((DataGridView)Field(panel, "dgvMapping")).AllowUserToAddRows = false;
                // With AllowUserToAddRows off, the grid has no placeholder new row and so no rows
                // at all, and IsInputValid refuses Next.
                Assert.False((bool)panelType.GetMethod("IsInputValid").Invoke(panel, new object[] { LeaveAction.Next }));
            }
        }

        private static Control FindPanel(Form wizard, string name)
        {
            // A recursive local function lists the control and every descendant depth first. First
            // throws if no control has the given type name.
            IEnumerable<Control> all(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(all));
            return all(wizard).First(c => c.GetType().Name == name);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a wrong name fails here with a
        /// NullReferenceException.
        /// </summary>
        private static object Field(object owner, string name) => owner.GetType().GetField(name, Members).GetValue(owner);

        /// <summary>The hysteresis wizard's input page: the thresholds follow a chosen channel whose range lies above them.</summary>
        [Fact]
        public void A_hysteresis_input_channel_ranging_above_the_default_thresholds_moves_them_into_its_range()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            // The channel's range, 95 to 200, lies above the default thresholds according to the
            // summary.
            var oil = new ChannelCan { Name = "Oil temperature", Min = 95, Max = 200 };
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(logger, new ComputedChannelsContainer()), true);
            CmdStack.add(new CmdAddNode(vehicle, oil), true);

            using (WizardMeasurementSourceBase wizard = new HysteresisSource().getWizard(logger))
            {
                wizard.Show();
                Application.DoEvents();
                Control panel = FindPanel(wizard, "PanelHysteresisInput");
                ((ComboBoxEdit)Field(panel, "cmbInputChannel")).SelectedItem = oil;
                // After the channel is chosen, threshold AB has moved to 95, the channel's
                // minimum.
                Assert.Equal(95m, ((NumericUpDown)Field(panel, "nudThresholdAB")).Value);
                wizard.Close();
            }
        }

        /// <summary>The calculated speed's page: the input source shown is the one stored, with the external channel chosen.</summary>
        [Fact]
        public void A_calculated_speed_made_by_its_wizard_takes_the_input_source_and_external_channel_chosen()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            var gps = new ChannelCan { Name = "GPS speed", Unit = "km/h" };
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(logger, new ComputedChannelsContainer()), true);
            // Two km/h channels are added under the vehicle; gps is the one later chosen as the
            // external speed.
            CmdStack.add(new CmdAddNode(vehicle, new ChannelCan { Name = "Wheel speed", Unit = "km/h" }), true);
            CmdStack.add(new CmdAddNode(vehicle, gps), true);

            using (WizardMeasurementSourceBase wizard = new SpeedCalculated().getWizard(logger))
            {
                wizard.Show();
                Application.DoEvents();
                Control panel = FindPanel(wizard, "PanelCalculatedSpeed");
                var source = (ComboBox)Field(panel, "cmbInputSource");
                // wheel speeds to start with, then the external speed
                Assert.Equal("Wheel speeds", source.SelectedItem);
                // The page starts on wheel speeds, so the wheel input panel is the one shown.
                Assert.True(((Control)Field(panel, "pnlWheelInput")).Visible);
                source.SelectedItem = "External speed";
                // Choosing the external source shows the external input panel.
                Assert.True(((Control)Field(panel, "pnlExternalInput")).Visible);
                ((ComboBoxEdit)Field(panel, "cmbExternalSpeed")).SelectedItem = gps;
                // The parameter types are given so GetMethod picks the IsInputValid overload that
                // takes a LeaveAction.
                Assert.True((bool)panel.GetType().GetMethod("IsInputValid", new[] { typeof(LeaveAction) }).Invoke(panel, new object[] { LeaveAction.Next }));
                // Finish is called while the wizard is shown, after the page's choices.
                Assert.NotNull(typeof(WizardMeasurementSourceBase).GetMethod("createMeasurementSource", Members).Invoke(wizard, null));
                wizard.Close();
            }

            // The calculated speed lands under the vehicle, not in the logger's computed channels.
            SpeedCalculated speed = Assert.Single(vehicle.getDirectBoxElementList<SpeedCalculated>());
            Assert.Equal(SpeedInputTypes.ExternalSpeed, speed.getDirectBoxElement<SpeedInputSelect>().SpeedInputType);
            // Assert.Same checks that the front-left channel reference points to the chosen gps
            // channel itself.
            Assert.Same(gps, speed.getDirectBoxElement<SpeedChannelRef_FL>().Channel);
        }

        /// <summary>A vehicle source's wizard (dropped on the vehicle) adds it to the vehicle, linked to the logger chosen on its page.</summary>
        [Fact]
        public void A_fuel_consumption_made_by_its_wizard_stands_in_the_vehicle_linked_to_its_logger()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            var flow = new ChannelCan { Name = "Fuel flow" };
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(vehicle, flow), true);

            // The helper fills the wizard data and finishes, so the same steps build the source
            // for both fuel tests.
            FuelConsumption fuel = MakeFuelConsumption(vehicle, logger, flow);

            Assert.Same(fuel, Assert.Single(vehicle.getDirectBoxElementList<FuelConsumption>()));
            // ConfigDevice is the logger that was put into the wizard data's Device field.
            Assert.Same(logger, fuel.ConfigDevice);
            // Undoing the add made by finish removes the source from the vehicle again.
            CmdStack.undo();
            Assert.Empty(vehicle.getDirectBoxElementList<FuelConsumption>());
        }

        /// <summary>The fuel consumption's sheet opens with the release threshold stored, not half the reset channel's maximum.</summary>
        [Fact]
        public void The_fuel_consumption_sheet_shows_the_stored_release_threshold()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            var pressure = new ChannelCan { Name = "Fuel pressure", Unit = "mbar", Max = 4000 };
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(vehicle, pressure), true);
            FuelConsumption fuel = MakeFuelConsumption(vehicle, logger, pressure);
            // The stored threshold, 100, differs from half the pressure's maximum of 4000 (2000),
            // so the assert tells the two apart.
            fuel.ResetSourceReleaseThreshold = 100;

            // The sheet fills a form that is shown and given DoEvents before its box is read.
            using (var form = new Form())
            using (var sheet = new FuelConsumptionSheet(null, fuel) { Dock = DockStyle.Fill })
            {
                form.Controls.Add(sheet);
                form.Show();
                Application.DoEvents();
                // 100 is the stored threshold, not the 2000 derived from the channel's maximum.
                Assert.Equal(100m, ((NumericUpDown)Field(sheet, "nudReleaseThreshold")).Value);
            }
        }

        /// <summary>The fuel consumption's wizard page's choices on the vehicle, then Finish.</summary>
        private static FuelConsumption MakeFuelConsumption(Vehicle vehicle, Ecu logger, Channel channel)
        {
            // This wizard is built for the vehicle and never shown. Its data is filled directly:
            // the logger as the device, and the one channel as both the consumption input and the
            // reset source.
            using (WizardMeasurementSourceBase wizard = new FuelConsumption().getWizard(vehicle))
            {
                object data = wizard.WizardData;
                data.GetType().GetField("Device", Members).SetValue(data, logger);
                data.GetType().GetField("FuelConsInput", Members).SetValue(data, channel);
                data.GetType().GetField("ResetSignalSource", Members).SetValue(data, channel);
                // The made source is returned, and the wizard is disposed once the using block
                // ends.
                return (FuelConsumption)typeof(WizardMeasurementSourceBase).GetMethod("createMeasurementSource", Members).Invoke(wizard, null);
            }
        }
    }
}
