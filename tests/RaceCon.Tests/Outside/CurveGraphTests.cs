using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;
using ZedGraph;
using BindingFlags = System.Reflection.BindingFlags;

namespace RaceCon.Tests.Outside
{
    /// <summary>
    /// ZedGraph in the program: the computed characteristic curve's wizard (as the toolbox drop on
    /// a logger opens it through the source's getWizard) draws the curve of its sampling points.
    /// </summary>
    [Collection("Project model")]
    public class CurveGraphTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// GetField with NonPublic misses private fields declared on base classes, so each base
        /// type is searched in turn. An unknown name gives default, and the test then fails on a
        /// null control.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Members);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            return default;
        }

        /// <summary>
        /// Flattens the first curve into x,y pairs: points (0,0) and (5000,5000) give {0, 0, 5000,
        /// 5000}.
        /// </summary>
        private static double[] Points(ZedGraphControl graph) =>
            Enumerable.Range(0, graph.GraphPane.CurveList[0].Points.Count)
                .SelectMany(i => new[] { graph.GraphPane.CurveList[0].Points[i].X, graph.GraphPane.CurveList[0].Points[i].Y }).ToArray();

        [Fact]
        public void TheCurveWizardDrawsItsSamplingPointsForTheChosenInputAndRedrawsAnEditedPoint()
        {
            using (var model = new BoxModel())
            {
                var vehicle = new Vehicle("Test car");
                model.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
                var logger = new PlatformLoggerC60();
                var throttle = new ChannelVariable("Throttle", 0, 0, 100);
                vehicle.AddBoxElement(new BoxElement[] { logger, throttle }, false, -1);

                using (var wizard = new ComputedCharCurveSource().getWizard(logger))
                {
                    wizard.Show();
                    // Lets pending window messages run, so the panel and graph are created and
                    // laid out before their fields are read.
                    Application.DoEvents();
                    var panel = Field<Control>(wizard, "mPanel1");
                    var graph = Field<ZedGraphControl>(panel, "zedGraph");
                    Assert.True(graph.Visible);
                    // Without an input channel there is nothing to draw against.
                    Assert.Empty(graph.GraphPane.CurveList);

                    Field<global::GardeVik.ComboBoxEdit>(panel, "cmbInputChannel").SelectedItem = throttle;
                    // Choosing an input draws the default sampling points straight away.
                    Assert.Equal(new[] { 0d, 0d, 5000d, 5000d }, Points(graph));

                    // The user types a new output value for the second point.
                    var table = Field<DataGridView>(panel, "dgvSamplingPoints");
                    // Row 1, column 1 is the second point's output value. The graph must redraw as
                    // soon as EndEdit commits it.
                    table.CurrentCell = table.Rows[1].Cells[1];
                    table.BeginEdit(true);
                    table.EditingControl.Text = "2500";
                    Assert.True(table.EndEdit());
                    Assert.Equal(new[] { 0d, 0d, 5000d, 2500d }, Points(graph));

                    using (var image = graph.GetImage())
                    {
                        // Drawn: the plot area holds the red curve.
                        var bitmap = new Bitmap(image);
                        bool red = false;
                        // Every second pixel in both directions is enough to meet the curve line.
                        // The loops stop at the first red pixel.
                        for (int x = 0; x < bitmap.Width && !red; x += 2)
                            for (int y = 0; y < bitmap.Height && !red; y += 2)
                                red = bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb();
                        Assert.True(red);
                    }
                    wizard.Close();
                }
            }
        }
    }
}
