/*
 * A base wizard page draws a two-state hysteresis diagram with ZedGraph. The constructor sets up
 * an untitled pane with gray major grids. Derived panels call drawState with the two state points,
 * the axis titles and the default state. drawState clears the pane, draws a blue and a red thick
 * polyline with arrowheads, rescales the axes, places the A and B labels from the new scale, and
 * refreshes the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Unity;
using RaceCon.Model.Vehicles;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;

#pragma warning disable 1591

namespace RaceCon.GuiLayer {
    partial class PanelHysteresisBase : PanelWizardBase {
        public PanelHysteresisBase() {
            this.InitializeComponent();
            this.zedGraph.GraphPane.Title.Text = string.Empty;
            this.zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            this.zedGraph.GraphPane.XAxis.MajorGrid.Color = Color.Gray;
            this.zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

        }

        internal HysteresisSourceWizardData HysteresisSourceWizardData {
            get { return this.WizardData as HysteresisSourceWizardData; }
        }

        /// <summary>
        /// The descriptions match the A and B labels drawn by drawState. The value chooses which
        /// label gets a colored border.
        /// </summary>
        public enum DefaultStates {
            [System.ComponentModel.Description("A")]
            StateA = 0,
            [System.ComponentModel.Description("B")]
            StateB = 1
        }

        protected void drawState(double xStateA, double yStateA, double xStateB, double yStateB, string titleXAxis, string titleYAxis, DefaultStates defState) {

            GraphPane paneHyst = this.zedGraph.GraphPane;
            paneHyst.CurveList.Clear();
            paneHyst.GraphObjList.Clear();
           
            // The sign of each direction pushes the extensions and labels outward past each state.
            // When the coordinates are equal, the sign is +1 and the extension length becomes
            // zero.
            double counterDirectionX = xStateB >= xStateA ? 1 : -1; // defines direction at x axis for arrows
            double counterDirectionY = yStateB >= yStateA ? 1 : -1; // defines directio at  y axis
            //create hysteresis arrows

            ArrowObj arrowStateA = new ArrowObj(Color.Red, 30f, xStateA, yStateB - ((yStateB - yStateA) / 100) * 12, xStateA, yStateB - ((yStateB - yStateA) / 100) * 16);
            // The arrowhead sits on the red vertical at xStateA, 12% to 16% of the level gap below
            // yStateB. For yA=0 and yB=100 it runs from y=88 to y=84, pointing toward yStateA.
            paneHyst.GraphObjList.Add(arrowStateA);
            arrowStateA.ZOrder = ZOrder.F_BehindGrid;

            // The blue arrow mirrors the red one on the vertical at xStateB, pointing toward
            // yStateB. For the same example it runs from y=12 to y=16.
            ArrowObj arrowStateB = new ArrowObj(Color.Blue, 30f, xStateB, yStateA + ((yStateB - yStateA) / 100) * 12, xStateB, yStateA + ((yStateB - yStateA) / 100) * 16);
            paneHyst.GraphObjList.Add(arrowStateB);
            arrowStateB.ZOrder = ZOrder.F_BehindGrid;

            PointPairList arrowA = new PointPairList();
            PointPairList arrowB = new PointPairList();

            // The blue path starts 25% of the x gap beyond xStateA. For xA=0 and xB=10 it begins
            // at x=-2.5, runs along yStateA to xStateB, then rises to yStateB.
            arrowA.Add(new PointPair(xStateA - counterDirectionX*(System.Math.Abs(xStateB - xStateA) / 100d * 25), yStateA));
            arrowA.Add(new PointPair(xStateB, yStateA));
            arrowA.Add(new PointPair(xStateB, yStateB));

            LineItem myCurveA = paneHyst.AddCurve("", arrowA, Color.Blue, SymbolType.None);
            myCurveA.Line.Width = 3;

            // The red path mirrors the blue one. For the same example it starts at x=12.5 on
            // yStateB, runs back to xStateA, then drops to yStateA.
            arrowB.Add(new PointPair(xStateB + counterDirectionX * (System.Math.Abs(xStateB - xStateA) / 100d * 25), yStateB));
            arrowB.Add(new PointPair(xStateA, yStateB));
            arrowB.Add(new PointPair(xStateA, yStateA));
            myCurveA = paneHyst.AddCurve("", arrowB, Color.Red, SymbolType.None);
            myCurveA.Line.Width = 3;

            // AxisChange must run before the label offsets are computed, because Scale.Min and
            // Scale.Max only reflect the new curves after it runs.
            paneHyst.AxisChange();

            //measure scale range of x and y axis
            double distanceX = System.Math.Abs(paneHyst.XAxis.Scale.Max - paneHyst.XAxis.Scale.Min);
            double distanceY = System.Math.Abs(paneHyst.YAxis.Scale.Max - paneHyst.YAxis.Scale.Min);

            //create text label for state A
            double xStateAlabel = xStateA - distanceX / 100d * 7d;
            // Each label sits 7% of the axis range outside its state on x and 7% toward the other
            // level on y.
            double yStateAlabel = yStateA + counterDirectionY * (distanceY / 100d * 7d);



            TextObj textA = new TextObj("A", xStateAlabel, yStateAlabel, CoordType.AxisXYScale);
            textA.FontSpec.Size = 28.0f;
            textA.FontSpec.IsBold = true;
            textA.FontSpec.FontColor = Color.Blue;
            // Only the default state's label gets a border in its own color. The other label's
            // border is white.
            textA.FontSpec.Border.Color = defState == DefaultStates.StateA ? Color.Blue : Color.White;
            textA.ZOrder = ZOrder.F_BehindGrid;
            paneHyst.GraphObjList.Add(textA);

            double xStateBlabel = xStateB + distanceX / 100 * 7;
            double yStateBlabel = yStateB - counterDirectionY * (distanceY / 100d * 7d);
            TextObj textB = new TextObj("B", xStateBlabel, yStateBlabel, CoordType.AxisXYScale);
            textB.FontSpec.Size = 28.0f;
            textB.FontSpec.IsBold = true;
            textB.FontSpec.FontColor = Color.Red;
            textB.FontSpec.Border.Color = defState == DefaultStates.StateB ? Color.Red : Color.White;
            textB.ZOrder = ZOrder.F_BehindGrid;
            paneHyst.GraphObjList.Add(textB);

            paneHyst.XAxis.Title.Text = titleXAxis;
            paneHyst.YAxis.Title.Text = titleYAxis;

            //refresh graph
            zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }
    }
}
