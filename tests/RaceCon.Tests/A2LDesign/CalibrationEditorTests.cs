/*
 * Drives the calibration editors the way a user would, through chart and grid edits, and checks
 * what reaches the characteristic's values and the CompareRequired event. Each test builds its own
 * module with a one-byte record layout, then a curve, map or axis-points object registered in it.
 * It opens a Curve, Map or AxisPointsDialog on that object and asserts on the stored arrays. Find
 * locates the inner chart or grid control, and Answer closes a message box the editor raises while
 * the triggering call is still waiting. The last test reaches the dataset comparison class by
 * reflection and reads its results by property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BindingFlags = System.Reflection.BindingFlags;
using System.Windows.Forms;
using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using NORREFEN.Ixdalin.Controls;
using Xunit;

namespace RaceCon.Tests.A2LDesign
{
    public class CalibrationEditorTests
    {
        private static Module NewModule()
        {
            var module = new Module();
            // The record layout is added under its name, the same string every curve and
            // axis-points object below gives as its Deposit; its function values and X axis points
            // are each one unsigned byte.
            var layout = new RecordLayout { Name = "RL_UBYTE", Module = module };
            layout.FunctionValues = new FunctionValuesLayout(1, DataTypes.UByte);
            layout.AxisPointsX = new AxisPointsLayout(1, DataTypes.UByte);
            module.RecordLayouts.Add(layout.Name, layout);
            return module;
        }

        private static Characteristic NewCurve(Module module, string name, double[] values)
        {
            // Value holds one point per first index, with the second and third dimensions of size
            // 1: for values 1, 2, 3 it is [3,1,1] with Value[1,0,0] = 2. The limit test goes
            // beyond the limits of 0 to 100 set here.
            var curve = new Characteristic(name)
            {
                Module = module,
                CharacteristicType = CharacteristicTypes.Curve,
                Conversion = "NO_COMPU_METHOD",
                Deposit = "RL_UBYTE",
                LowerLimit = 0,
                UpperLimit = 100,
                Value = new double[values.Length, 1, 1]
            };
            var array = (double[,,])curve.Value;
            for (int i = 0; i < values.Length; i++) array[i, 0, 0] = values[i];
            // The X axis gets points 10, 20, 30, ... (10 times the 1-based index), one per value,
            // boxed as objects in an object array.
            curve.XAxisDescription = new AxisDescription
            {
                Module = module,
                Attribute = AxisDescriptionTypes.StandardAxis,
                Conversion = "NO_COMPU_METHOD",
                MaximumAxisPoints = (short)values.Length,
                Value = values.Select((v, i) => (object)(10d * (i + 1))).ToArray()
            };
            module.Characteristics.Add(name, curve);
            return curve;
        }

        /// <summary>
        /// Searches depth first in Controls order, testing a child before its own children, so the
        /// first match reached wins; returns null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) return t;
                var inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>Answers the next message box with the given button, as the user would.</summary>
        private static Timer Answer(DialogResult answer)
        {
            // A Windows Forms timer ticks on the UI thread's message loop, so it also fires inside
            // the loop a modal message box runs while the editor call that raised the box is still
            // waiting.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Every modal form found in that tick gets the answer, which closes it, and
                    // the timer stops after the first one; the caller disposes the timer even if
                    // no box appeared.
                    if (f.Modal) { timer.Stop(); f.DialogResult = answer; }
                }
            };
            timer.Start();
            return timer;
        }

        private static Curve NewEditor(Characteristic characteristic, List<int> compares)
        {
            // DataSetIndex 3 is the index the CompareRequired event reports, which the first test
            // checks; every reported index is appended to compares in order.
            var editor = new Curve { Characteristic = characteristic, DataSetIndex = 3, CopyMode = CopyModes.Exact };
            editor.CompareRequired += (s, e) => compares.Add(e.Index);
            // Refresh loads the characteristic into the editor; the inner chart and grid are
            // searched only after this.
            editor.Refresh();
            return editor;
        }

        [Fact]
        public void MovingACurvePointWritesItToTheCharacteristic()
        {
            var characteristic = NewCurve(NewModule(), "Boost", new[] { 1d, 2d, 3d });
            var compares = new List<int>();
            using (var editor = NewEditor(characteristic, compares))
            {
                // Moving point 1 to 42 replaces the 2 in Value[1,0,0] and raises one comparison
                // for dataset 3.
                Assert.True(Find<Chart2D>(editor).EditPoint(1, 0, 42d));
                Assert.Equal(42d, ((double[,,])characteristic.Value)[1, 0, 0]);
                Assert.Equal(new[] { 3 }, compares);
            }
        }

        [Fact]
        public void AValueIsTakenWithinItsLimitsAndRefusedOutsideThem()
        {
            var characteristic = NewCurve(NewModule(), "Boost", new[] { 1d, 2d, 3d });
            using (var editor = NewEditor(characteristic, new List<int>()))
            {
                var grid = Find<NORREFEN.Ixdalin.Controls.DataGridView>(editor);
                // Grid row 0, column 2 is the curve's third point; 40.5 is formatted in the
                // current culture so its decimal separator matches what the grid parses.
                Assert.True(grid.CommitCell(0, 2, (40.5d).ToString(System.Globalization.CultureInfo.CurrentCulture)));
                Assert.Equal(40.5d, ((double[,,])characteristic.Value)[2, 0, 0]);

                // Beyond the upper limit the editor asks whether to constrain; the user says no.
                using (Answer(DialogResult.No))
                {
                    // 500 lies above UpperLimit 100; with the answer No the commit is refused and
                    // Value[0,0,0] keeps 1.
                    Assert.False(grid.CommitCell(0, 0, "500"));
                }
                Assert.Equal(1d, ((double[,,])characteristic.Value)[0, 0, 0]);
            }
        }

        [Fact]
        public void AMapCellEditedInTheDataPageReachesItsRowAndColumn()
        {
            var module = NewModule();
            var map = NewCurve(module, "Ignition", new[] { 1d, 2d });
            // The curve becomes a map after creation; its X axis keeps the two points 10 and 20
            // from NewCurve.
            map.CharacteristicType = CharacteristicTypes.Map;
            map.Value = new double[,,] { { { 1 }, { 2 } }, { { 3 }, { 4 } } };
            var compares = new List<int>();
            using (var page = new Map { Characteristic = map, DataSetIndex = 1, CopyMode = CopyModes.Exact })
            {
                page.CompareRequired += (s, e) => compares.Add(e.Index);
                page.Refresh();
                // Row 1, column 0 of the grid changes the 2 to 7, which is Value[0,1,0]: the
                // column picks the first index and the row the second.
                Assert.True(Find<NORREFEN.Ixdalin.Controls.DataGridView>(page).CommitCell(1, 0, "7"));
                Assert.Equal(new double[,,] { { { 1 }, { 7 } }, { { 3 }, { 4 } } }, (double[,,])map.Value);
                // Exactly one comparison is raised, carrying the page's DataSetIndex 1.
                Assert.Equal(new[] { 1 }, compares);
            }
        }

        /// <summary>Axis points 10, 20 and 30 of a fixed axis.</summary>
        private static AxisPoints NewAxisPoints()
        {
            var module = NewModule();
            // Sets limits of 0 to 255 and three increasing points: 10, 20 and 30.
            var axis = new AxisPoints { Name = "X", Module = module, Conversion = "NO_COMPU_METHOD", Deposit = "RL_UBYTE", LowerLimit = 0, UpperLimit = 255, MaximumAxisPoints = 3, Value = new object[] { 10d, 20d, 30d } };
            module.AxisPoints.Add(axis.Name, axis);
            return axis;
        }

        /// <summary>
        /// The dialog is opened for an X axis with a fixed-axis description of three points and
        /// exact copy mode.
        /// </summary>
        private static AxisPointsDialog NewAxisPointsDialog(AxisPoints axis) =>
            new AxisPointsDialog(axis, new AxisDescription { Module = axis.Module, Attribute = AxisDescriptionTypes.FixedAxis, Conversion = "NO_COMPU_METHOD", MaximumAxisPoints = 3 },
                AxisTypes.X, false, CopyModes.Exact, false);

        /// <summary>
        /// OK stores the edited points, also in a map that refers to them only by its Y axis while
        /// the dialog was opened for an X axis; the map's own X axis keeps its values.
        /// </summary>
        [Fact]
        public void AnAxisPointChangedInTheDialogIsStoredOnOk()
        {
            AxisPoints axis = NewAxisPoints();
            var map = NewCurve(axis.Module, "Ignition", new[] { 1d, 2d, 3d });
            map.CharacteristicType = CharacteristicTypes.Map;
            // The map refers to the axis points only through its Y axis, by name, and starts with
            // the same Value as the axis.
            map.YAxisDescription = new AxisDescription { Module = axis.Module, Attribute = AxisDescriptionTypes.StandardAxis, Conversion = "NO_COMPU_METHOD", MaximumAxisPoints = 3, AxisPointsReference = axis.Name, Value = axis.Value };
            using (var dialog = NewAxisPointsDialog(axis))
            {
                // Show, not ShowDialog, lets the test continue; Close then runs the dialog's
                // closing handling at once.
                dialog.Show();
                Assert.True(Find<Chart2D>(dialog).EditPoint(1, 0, 25d));
                // Until OK, the edit exists only in the dialog, so the stored point is still 20.
                Assert.Equal(20d, axis.Value[1]);
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
                Assert.Equal(25d, Convert.ToDouble(axis.Value[1]));
                Assert.Equal(25d, Convert.ToDouble(map.YAxisDescription.Value[1]));
                // The map's X axis from NewCurve, 10 times (1+1) = 20, is untouched.
                Assert.Equal(20d, Convert.ToDouble(map.XAxisDescription.Value[1]));
            }
        }

        [Fact]
        public void AxisPointsEditedAfterARefusedOkAreDiscardedOnCancel()
        {
            AxisPoints axis = NewAxisPoints();
            using (var dialog = NewAxisPointsDialog(axis))
            {
                dialog.Show();
                // Not monotonic: OK shows the error and the dialog stays open with the stored values.
                Assert.True(Find<Chart2D>(dialog).EditPoint(1, 0, 35d));
                dialog.DialogResult = DialogResult.OK;
                // The error box is modal and Close waits on it, so the timer must be running
                // before Close is called.
                using (Answer(DialogResult.OK))
                {
                    dialog.Close();
                }
                Assert.True(dialog.Visible);

                // The points 10, 25, 30 would now pass the check, but Cancel discards them and the
                // stored point stays 20.
                Assert.True(Find<Chart2D>(dialog).EditPoint(1, 0, 25d));
                dialog.DialogResult = DialogResult.Cancel;
                dialog.Close();
                Assert.Equal(20d, Convert.ToDouble(axis.Value[1]));
            }
        }

        [Fact]
        public void TwoDatasetsAreComparedCellByCell()
        {
            var baseCurve = NewCurve(NewModule(), "Boost", new[] { 1d, 2d, 3d });
            var other = NewCurve(NewModule(), "Boost", new[] { 1d, 5d, 3d });
            // The comparison class is looked up by full name in the editor's assembly and built
            // with non-public constructors allowed.
            var type = typeof(Curve).Assembly.GetType("NORREFEN.A2L.Design.CharacteristicDiffTool");
            var diff = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { baseCurve, new[] { other }, false, -1 }, null);
            // Reads a public property of the comparison by name and casts it to the expected type.
            T Get<T>(string name) => (T)type.GetProperty(name).GetValue(diff);

            Assert.True(Get<bool>("Valid"));
            var changes = Get<bool[,]>("ValueChanges");
            // Only point 1 differs, 2 against 5.
            Assert.Equal(new[] { false, true, false }, new[] { changes[0, 0], changes[1, 0], changes[2, 0] });
            var display = Get<string[,]>("DisplayValue");
            // A differing cell shows the base value, a line break, then the other dataset's value.
            Assert.Equal("2" + Environment.NewLine + "5", display[1, 0]);
            // An equal cell shows the base value followed by a line break with nothing after it.
            Assert.Equal("1" + Environment.NewLine, display[0, 0]);
            // Both curves have X axis points 10, 20, 30, so no axis point is flagged.
            Assert.DoesNotContain(true, Get<bool[]>("AxisXValueChanges"));
        }
    }
}
