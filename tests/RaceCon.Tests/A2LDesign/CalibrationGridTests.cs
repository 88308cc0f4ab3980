using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using RaceCon.Model;
using Xunit;
using BindingFlags = System.Reflection.BindingFlags;

namespace RaceCon.Tests.A2LDesign
{
    /// <summary>
    /// The merge/compare window (CompareDatasetDlg) with the calibration grid (A2LHandler), as
    /// DatasetManager.MergeCompare opens it: data sets loaded into the handler, then the window
    /// built around it, shown here without a modal loop and edited through the grid's cells.
    /// </summary>
    [Collection("User settings")]
    public class CalibrationGridTests
    {
        /// <summary>
        /// The grid, the log list and the detail view are private instance fields of A2LHandler, so
        /// reflection searches only non-public instance members.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>A data set as XDataSetConverter builds it from an ECU's page: one module, values with the limits of the characteristics.</summary>
        private static XDataSet EcuDataSet(string displayName, params (string Name, double Value)[] values)
        {
            var module = new Module { Name = "ECU" };
            // A characteristic finds its layout by name through Deposit, so the layout is
            // registered in the module under that same name.
            var layout = new RecordLayout { Name = "RL_UBYTE", Module = module, FunctionValues = new FunctionValuesLayout(1, DataTypes.UByte) };
            module.RecordLayouts.Add(layout.Name, layout);
            foreach (var (name, value) in values)
            {
                // Limits 0 to 100 are what the edit test relies on: 40 lies inside them and 400
                // outside.
                module.Characteristics.Add(name, new Characteristic(name)
                {
                    Module = module, CharacteristicType = CharacteristicTypes.Value, Conversion = "NO_COMPU_METHOD",
                    Deposit = layout.Name, LowerLimit = 0, UpperLimit = 100, Value = value
                });
            }
            var project = new Project { Name = displayName };
            project.Modules.Add(module.Name, module);
            return new XDataSet(project) { DisplayName = displayName };
        }

        private static Form OpenCompareWindow(A2LHandler handler, params XDataSet[] dataSets)
        {
            // throwOnError is true, so a renamed window type fails the test here rather than
            // handing Activator a null type.
            var type = typeof(BoxModel).Assembly.GetType("RaceCon.GuiLayer.CompareDatasetDlg", true);
            // The arguments must match a constructor of CompareDatasetDlg; if none matches,
            // Activator throws MissingMethodException.
            var window = (Form)Activator.CreateInstance(type, handler, dataSets.ToList(), 0, string.Empty);
            // Show rather than ShowDialog, so the test keeps running; DoEvents lets the window
            // build and lay out the grid before it is read.
            window.Show();
            Application.DoEvents();
            return window;
        }

        private static T Find<T>(Control parent) where T : Control => CalibrationEditorTests.Find<T>(parent);

        private static UltraGrid Grid(A2LHandler handler) => (UltraGrid)typeof(A2LHandler).GetField("uGridA2LData", Members).GetValue(handler);

        /// <summary>
        /// First throws when no row has the label, so a missing characteristic fails here instead
        /// of giving a null row.
        /// </summary>
        private static UltraGridRow Row(UltraGrid grid, string label) => grid.Rows.First(r => r.Cells["Label"].Text == label);

        /// <summary>Types a value into the data set's value cell and leaves the cell, as the user does.</summary>
        private static bool Edit(UltraGrid grid, XDataSet dataSet, string label, string text)
        {
            // Each data set has its own value column, keyed by its Key plus "|Value", so data sets
            // shown side by side never share a cell.
            UltraGridCell cell = Row(grid, label).Cells[dataSet.Key + "|Value"];
            cell.Activate();
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            // The result is what the tests assert on: false when the grid refuses the typed value.
            return grid.EndEdit();
        }

        /// <summary>Closes the window and gives the answer to the save question it asks for a changed data set.</summary>
        private static void CloseAnswering(Form window, DialogResult answer)
        {
            // The save question is modal, so Close does not return until it is answered. A
            // WinForms Timer ticks on the UI thread inside that modal loop and gives the answer.
            // If no question comes, the timer is disposed without ever answering.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The open forms are copied first, since setting DialogResult closes the form
                    // and changes Application.OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        // Stopped before answering, so a later tick cannot answer a second modal
                        // form.
                        timer.Stop();
                        f.DialogResult = answer;
                    }
                };
                timer.Start();
                window.Close();
            }
            window.Dispose();
        }

        [Fact]
        public void AnEcuDataSetOpensInTheGridAndTakesAValueOnlyWithinItsLimits()
        {
            XDataSet dataSet = EcuDataSet("WP ECU", ("Boost", 5), ("Idle", 7));
            Module module = dataSet.Module;

            using (var handler = new A2LHandler())
            {
                Assert.True(handler.LoadDataSet(dataSet));
                Form window = OpenCompareWindow(handler, dataSet);
                UltraGrid grid = Grid(handler);
                Assert.True(grid.Visible);
                // Sorted, because the order of the grid rows is not part of what is checked.
                Assert.Equal(new[] { "Boost", "Idle" }, grid.Rows.Select(r => r.Cells["Label"].Text).OrderBy(x => x).ToArray());
                Assert.Equal("7", Row(grid, "Idle").Cells[dataSet.Key + "|Value"].Text);

                Assert.True(Edit(grid, dataSet, "Boost", "40"));
                // The edit writes straight through to the characteristic in the data set's module.
                Assert.Equal(40d, module.Characteristics["Boost"].Value);
                Assert.True(dataSet.Dirty);

                // Beyond the upper limit the edit is refused: the value stays and the monitor tells why.
                Assert.False(Edit(grid, dataSet, "Boost", "400"));
                // The refused edit leaves both the model and the cell text at 40.
                Assert.Equal(40d, module.Characteristics["Boost"].Value);
                Assert.Equal("40", Row(grid, "Boost").Cells[dataSet.Key + "|Value"].Text);
                var log = (ListView)typeof(A2LHandler).GetField("listLogging", Members).GetValue(handler);
                Assert.Contains(log.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "Boost" && i.SubItems[3].Text.Contains("outside the limits"));

                // Answering No writes nothing; these data sets are built in memory.
                CloseAnswering(window, DialogResult.No);
            }
        }

        [Fact]
        public void ACurveOpensFromItsGridCellInTheDetailViewAndAMovedPointChangesTheDataSet()
        {
            XDataSet dataSet = EcuDataSet("WP ECU", ("Idle", 7));
            Module module = dataSet.Module;
            // The curve's X axis needs an axis-points layout, so one is added to the shared
            // RL_UBYTE layout.
            module.RecordLayouts["RL_UBYTE"].AxisPointsX = new AxisPointsLayout(1, DataTypes.UByte);
            // The value has shape [3,1,1], one entry per axis point 10, 20, 30; [1,0,0] is the
            // point at 20 with value 2.
            var curve = new Characteristic("Boost")
            {
                Module = module, CharacteristicType = CharacteristicTypes.Curve, Conversion = "NO_COMPU_METHOD", Deposit = "RL_UBYTE",
                LowerLimit = 0, UpperLimit = 100, Value = new double[,,] { { { 1 } }, { { 2 } }, { { 3 } } },
                XAxisDescription = new AxisDescription
                {
                    Module = module, Attribute = AxisDescriptionTypes.StandardAxis, Conversion = "NO_COMPU_METHOD",
                    MaximumAxisPoints = 3, Value = new object[] { 10d, 20d, 30d }
                }
            };
            module.Characteristics.Add(curve.Name, curve);

            using (var handler = new A2LHandler())
            {
                Assert.True(handler.LoadDataSet(dataSet));
                Form window = OpenCompareWindow(handler, dataSet);
                UltraGrid grid = Grid(handler);
                UltraGridCell more = Row(grid, "Boost").Cells[dataSet.Key + "|Value"];
                // A characteristic that is not a single value shows "More..." in its cell instead
                // of a number.
                Assert.Equal("More...", more.Text);

                // A left click on "More..." docks the detail view with the curve beside the grid.
                var gridCell = (DataGridViewCell)typeof(UltraGridCell).GetProperty("GridCell", Members).GetValue(more);
                // The wrapped DataGridViewCell supplies the column and row index that
                // GetCellDisplayRectangle needs.
                System.Drawing.Rectangle bounds = grid.GetCellDisplayRectangle(gridCell.ColumnIndex, gridCell.RowIndex, false);
                // OnMouseDown is protected, so it is invoked by reflection, 2 px inside the cell's
                // top-left corner.
                typeof(Control).GetMethod("OnMouseDown", Members).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + 2, 0) });
                var detail = (DetailView)typeof(A2LHandler).GetField("DetailViewControl", Members).GetValue(handler);
                Assert.NotNull(detail);
                Assert.Same(curve, detail.Characteristic);

                var chart = Find<NORREFEN.Ixdalin.Controls.Chart2D>(detail);
                // This changes the point at 20 from 2 to 42, as the next assert reads back from
                // the characteristic itself.
                Assert.True(chart.EditPoint(1, 0, 42d));
                Assert.Equal(42d, ((double[,,])curve.Value)[1, 0, 0]);
                Assert.True(dataSet.Dirty);

                CloseAnswering(window, DialogResult.No);
            }
        }

        [Fact]
        public void TwoPagesOfAnEcuOpenFilteredToTheirRelevantDifferences()
        {
            XDataSet work = EcuDataSet("WP ECU", ("Boost", 5), ("Idle", 7), ("Limiter", 90));
            XDataSet reference = EcuDataSet("RP ECU", ("Boost", 5), ("Idle", 9), ("Limiter", 90));
            using (var handler = new A2LHandler())
            {
                // Both data sets go into one handler, the work page first.
                Assert.True(handler.LoadDataSet(work, reference));
                Form window = OpenCompareWindow(handler, work, reference);
                // With more than one data set, MergeCompare starts the view filtered to what differs.
                handler.FilterCharacteristics(Compare.RelevantDifferent);
                // Only Idle differs (7 against 9). Boost and Limiter are equal, so they are
                // hidden, not removed.
                Assert.Equal(new[] { "Idle" }, Grid(handler).Rows.Where(r => !r.Hidden).Select(r => r.Cells["Label"].Text).ToArray());
                CloseAnswering(window, DialogResult.No);
            }
        }

        [Fact]
        public void AChangedDataSetIsSavedWhenTheWindowClosesAndReadsBack()
        {
            // A Guid name keeps runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dcm");
            File.WriteAllText(file, "KONSERVIERUNG_FORMAT 2.0\n\nFESTWERT Boost\n  WERT 5\nEND\n\nFESTWERT Idle\n  WERT 7\nEND\n");
            try
            {
                using (var handler = new A2LHandler())
                {
                    // The grid's open path after the file dialog: a parameter file from the file system.
                    Assert.True(handler.LoadDataSet(true, false, out XDataSet[] loaded, file));
                    // Edit uses the first data set's column; the file holds one data set.
                    Form window = OpenCompareWindow(handler, loaded);
                    Assert.True(Edit(Grid(handler), loaded[0], "Boost", "6"));

                    // Closing asks whether to save the changed data set; yes writes it back to its file.
                    CloseAnswering(window, DialogResult.Yes);
                }

                using (var handler = new A2LHandler())
                {
                    // A second handler reads the file afresh, so the asserted values come from
                    // disk, not from the first handler.
                    Assert.True(handler.LoadDataSet(true, true, out XDataSet[] reread, file));
                    Assert.Equal(6d, Convert.ToDouble(reread[0].Module.Characteristics["Boost"].Value));
                    // Idle keeps 7: the save writes back the unchanged value along with the edited
                    // one.
                    Assert.Equal(7d, Convert.ToDouble(reread[0].Module.Characteristics["Idle"].Value));
                }
            }
            finally
            {
                // Runs even when an assert fails, so no temporary file is left behind.
                File.Delete(file);
            }
        }
    }
}
