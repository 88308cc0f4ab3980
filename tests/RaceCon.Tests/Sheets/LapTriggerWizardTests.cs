using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Model.Signals.Transformations;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The lap trigger, a vehicle source, made by its wizard as a toolbox drop on the vehicle starts
    /// it: its page offers the vehicle's loggers, their lap signals and speed channels and the track
    /// distance (4000 m to start with, beyond NumericUpDown's default maximum).
    /// </summary>
    [Collection("Project model")]
    public class LapTriggerWizardTests : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly BoxModel mModel = new BoxModel();

        /// <summary>
        /// xUnit makes a new instance per fact, so the stack is cleared before each test.
        /// </summary>
        public LapTriggerWizardTests() => CmdStack.clear();

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        /// <summary>
        /// A wrong field name makes GetField return null and the call fail.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Members).GetValue(owner);

        [Fact]
        public void A_lap_trigger_made_by_its_wizard_stands_in_the_vehicle_with_its_track_distance_until_undone()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            CmdStack.add(new CmdAddNode(vehicle, logger), true);
            CmdStack.add(new CmdAddNode(vehicle, new ChannelCan { Name = "Beacon" }), true);
            // Channels are added to the vehicle itself so the page's speed list can offer them.
            CmdStack.add(new CmdAddNode(vehicle, new ChannelCan { Name = "Speed", Unit = "km/h" }), true);

            using (WizardMeasurementSourceBase wizard = new LapTrigger().getWizard(vehicle))
            {
                // Showing the wizard and pumping messages lets its page be created and its lists
                // filled.
                wizard.Show();
                Application.DoEvents();
                Control panel = wizard.Controls.Cast<Control>().SelectMany(Descendants).First(c => c.GetType().Name == "PanelLapTrigger");
                // the page's choices: the logger, its lap signal, a speed input and the distance
                Field<MSRComboBox>(panel, "cmbDevice").SelectedItem = logger;
                var signal = Field<ComboBoxEdit>(panel, "cmbSignalSource");
                var speed = Field<ComboBoxEdit>(panel, "cmbSpeedInput");
                List<object> signals = Items(signal), speeds = Items(speed);
                // At least two speed items are needed, since the second one is chosen.
                Assert.True(signals.Count > 0 && speeds.Count > 1, signals.Count + " " + speeds.Count);
                signal.SelectedItem = signals[0];
                speed.SelectedItem = speeds[1];
                // 5230 is above NumericUpDown's default maximum of 100, so the field must accept
                // larger values.
                Field<MSRNumericUpDown>(panel, "nudTrackDistance").Value = 5230;
                // Validates the page the way moving to the next page would.
                Assert.True((bool)panel.GetType().GetMethod("IsInputValid", new[] { typeof(LeaveAction) }).Invoke(panel, new object[] { LeaveAction.Next }));
                // Builds the source directly instead of clicking through to the finish.
                var made = typeof(WizardMeasurementSourceBase).GetMethod("createMeasurementSource", Members).Invoke(wizard, null);
                Assert.NotNull(made);
                wizard.Close();
            }

            LapTrigger lap = Assert.Single(vehicle.getDirectBoxElementList<LapTrigger>());
            Assert.Equal(5230, lap.getDirectBoxElement<TrackDistance>().TrackDistanceValue);
            Assert.Same(logger, lap.ConfigDevice);
            // A single undo removes the trigger, so the wizard added it as one command.
            CmdStack.undo();
            Assert.Empty(vehicle.getDirectBoxElementList<LapTrigger>());
        }

        // the items a ComboBoxEdit's list offers (fillItemList hands them to its editor)
        private static List<object> Items(ComboBoxEdit combo)
        {
            // The editor's private item list is the list that fillItemList hands over.
            object inner = Field<object>(combo, "cmbCondition");
            return Field<List<object>>(inner.GetType().GetProperty("Editor").GetValue(inner), "mItems");
        }

        private static IEnumerable<Control> Descendants(Control c) =>
            new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Descendants));
    }
}
