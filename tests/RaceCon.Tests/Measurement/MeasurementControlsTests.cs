using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer.Common;
using Xunit;
using Channel = NORREFEN.Ixdalin.XamlControls.Channel;

namespace RaceCon.Tests.Measurement
{
    public class MeasurementControlsTests
    {
        /// <summary>
        /// The handler is looked up by the exact runtime type of the arguments, so an overload for
        /// another argument type is not picked. If there is no such method, Invoke fails on null.
        /// </summary>
        private static void Raise(Control c, string method, EventArgs e)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        private static Bitmap Render(Control c)
        {
            // The control paints into a bitmap of its own size, so pixels can be checked without
            // showing it on screen.
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        /// <summary>
        /// Red is matched loosely, so antialiased edge pixels of the needle still count.
        /// </summary>
        private static bool IsRed(Color p) => p.R > 200 && p.G < 60 && p.B < 60;

        [Fact]
        public void GaugeDrawsItsNeedleAtTheValue()
        {
            // Every text part and the arrow circle are hidden, so the only red on the bitmap is
            // the needle.
            var gauge = new Gauge { Size = new Size(200, 200), ScaleMin = 0, ScaleMax = 100, ArrowColor = Color.Red, ArrowCircleVisible = false, ValueTextVisible = false, ChannelNameVisible = false, ChannelUnitVisible = false, ScaleDescriptionVisible = false };
            gauge.Value = 50;
            // 50 of 0..100 on a 270 degree scale that starts at 135 degrees points straight up.
            Assert.Equal(270f, gauge.AngleOf(50), 3);
            using (var bmp = Render(gauge))
            {
                // The 200 by 200 gauge has its hub at (100, 100). (100, 60) is 40 pixels straight
                // above it.
                Assert.True(IsRed(bmp.GetPixel(100, 60)), "needle above the hub");
                Assert.False(IsRed(bmp.GetPixel(140, 100)), "no needle to the right");
            }
            gauge.Value = 100;
            using (var bmp = Render(gauge))
            {
                // At 100 the needle is no longer above the hub.
                Assert.False(IsRed(bmp.GetPixel(100, 60)));
                // 100 is the scale's end: 135 + 270 = 405 degrees, that is 45 degrees. With y
                // growing downwards that points down right, through (140, 140).
                Assert.True(IsRed(bmp.GetPixel(140, 140)), "needle at the scale's end, down right");
            }
        }

        [Fact]
        public void GaugeHoldsTheNeedleToTheScaleUnlessItScalesItself()
        {
            var gauge = new Gauge { ScaleMin = 0, ScaleMax = 100 };
            gauge.Value = 150;
            // 150 lies beyond ScaleMax, so the needle stays at the angle of 100.
            Assert.Equal(gauge.AngleOf(100), gauge.AngleOf(gauge.Value));
            gauge.AutoScale = true;
            gauge.Value = 150;
            // With AutoScale the scale grows to the value instead of holding the needle.
            Assert.Equal(150, gauge.ScaleMax);
        }

        [Fact]
        public void LinearGaugeFillsUpToTheValue()
        {
            var gauge = new GaugeLinear { Orientation = Orientation.Horizontal, ScaleMin = 0, ScaleMax = 10 };
            var scale = new RectangleF(0, 0, 200, 20);
            gauge.Value = 2.5;
            // 2.5 of 0..10 is a quarter, and a quarter of 200 pixels is 50.
            Assert.Equal(50f, gauge.FillRectangle(scale, gauge.Value).Width, 3);
            gauge.Orientation = Orientation.Vertical;
            var fill = gauge.FillRectangle(new RectangleF(0, 0, 20, 200), gauge.Value);
            // Vertically the fill grows from the bottom. Its top is 200 - 50 = 150.
            Assert.Equal(150f, fill.Y, 3);
        }

        [Fact]
        public void OscilloscopeDrawsTheSamplesOfItsChannelsOverTime()
        {
            // AutoScale is off, so the Y range stays the channel's 0..10 while the samples are
            // drawn.
            var osci = new Oscilloscope { Size = new Size(300, 200), ShowLegend = false, XAxisScaleInterval = 10, AutoScale = false };
            var channel = new Channel("speed") { Minimum = 0, Maximum = 10, TraceColor = Color.Red };
            osci.ChannelsY.Add(channel);
            // Adding a channel to ChannelsY makes the oscilloscope its parent.
            Assert.Same(osci, channel.Parent);
            osci.AddValueRange(channel, new double[] { 0, 5, 10 }, new double[] { 5, 5, 5 });
            osci.Draw();
            // The window spans XAxisScaleInterval (10) and covers the samples at 0, 5 and 10.
            Assert.Equal((0.0, 10.0), osci.TimeWindow());
            using (var bmp = Render(osci))
                Assert.Contains(Enumerable.Range(50, 200), x => IsRed(bmp.GetPixel(x, 93)) || IsRed(bmp.GetPixel(x, 92)) || IsRed(bmp.GetPixel(x, 94)));

            // Time moves on: the window follows the newest sample, the cache keeps the newest ones.
            osci.Cache = 3;
            // A sample at 15 moves the 10 wide window to 5..15. With a cache of 3 the sample at 0
            // is dropped, and 5, 10, 15 remain.
            osci.AddValueRange(channel, new double[] { 15 }, new double[] { 1 });
            Assert.Equal((5.0, 15.0), osci.TimeWindow());
            Assert.Equal(new[] { 5f, 10f, 15f }, channel.Samples.Select(p => p.X));
        }

        [Fact]
        public void OscilloscopeTellsWhichChannelWasRemoved()
        {
            var osci = new Oscilloscope();
            var channel = new Channel("rpm");
            osci.ChannelsY.Add(channel);
            Channel removed = null;
            osci.ChannelRemoved += (s, e) => removed = e.Channel;
            osci.ChannelsY.Remove(channel);
            Assert.Same(channel, removed);
            // Removal also clears the channel's parent.
            Assert.Null(channel.Parent);
        }

        [Fact]
        public void AValueBeyondTheLimitsAsksTheOwnerAndIsHeldToThem()
        {
            var box = new DescribedNumericUpDown { Minimum = 0, Maximum = 10, Value = 5 };
            var limits = new List<LimitEventArgs>();
            var changes = new List<object>();
            box.ConstrainLimitViolation += (s, e) => limits.Add(e);
            box.ValueChanged += (s, e) => changes.Add(e.NewValue);

            // 12 is above the Maximum of 10. The owner is told of a hard limit, and the value is
            // set, held at 10. The call reports success and raises one change, with 10.
            Assert.True(box.SetValueByUser(12));
            Assert.Equal(ViolationType.HardLimit, limits.Single().ViolatedType);
            Assert.Equal(10.0, limits.Single().ConstraintValue);
            Assert.Equal(10.0, box.Value);
            Assert.Equal(new object[] { 10.0 }, changes);

            // Both handlers now run. The second cancels, so -3 is refused, the value stays 10 and
            // no change is raised.
            box.ConstrainLimitViolation += (s, e) => e.Cancel = true;
            Assert.False(box.SetValueByUser(-3));
            Assert.Equal(10.0, box.Value);
            Assert.Single(changes);
        }

        [Fact]
        public void AKnobTellsWhichLimitsAreCrossed()
        {
            var knob = new Knob { HardMin = 0, HardMax = 100, SoftMin = 10, SoftMax = 90, ValueIncrement = 5, Value = 50 };
            var types = new List<ViolationType>();
            knob.ConstrainLimitViolation += (s, e) => types.Add(e.ViolatedType);
            // 95 is past SoftMax 90 but within HardMax 100, so it is a soft violation only.
            knob.SetValueByUser(95);
            // 120 is past both limits, which is reported as Both and held at HardMax 100.
            knob.SetValueByUser(120);
            Assert.Equal(new[] { ViolationType.SoftLimit, ViolationType.Both }, types.ToArray());
            Assert.Equal(100, knob.Value);
            knob.ReadOnly = true;
            // A read-only knob refuses user values.
            Assert.False(knob.SetValueByUser(50));
        }

        [Fact]
        public void AnEditedTextIsParsedByTheOwnerAndHandedOn()
        {
            var box = new DescribedNumericUpDown { Minimum = 0, Maximum = 100, Format = ValueObjectTypes.PHYS };
            box.EditTextValidating += (s, e) =>
            {
                // The owner reads the text as a value of its characteristic (here: in percent).
                e.ParsedValue = double.Parse(e.EditedText.TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture);
                // Parsing succeeds only when PHYS is requested. A RAW request fails.
                e.ParseSuccessful = e.RequestFormat == ValueObjectTypes.PHYS;
            };
            ObjectValueChangedEventArgs changed = null;
            box.ValueChanged += (s, e) => changed = e;
            var text = box.Controls.OfType<TextBox>().Single();
            text.Text = "42%";
            Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(42.0, changed.NewValue);
            Assert.Equal(ValueObjectTypes.PHYS, changed.Format);

            changed = null;
            box.Format = ValueObjectTypes.RAW;
            text.Text = "7";
            Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            // Under RAW the owner reports failure, so no change is raised and the box shows its
            // last value again, with two decimals.
            Assert.Null(changed);
            // The decimal separator follows the current culture, hence the comma is replaced.
            Assert.Equal("42.00", text.Text.Replace(',', '.'));
        }

        [Fact]
        public void AControlIsPlacedAndMovedOnTheDesignSurface()
        {
            var surface = new DesignSurface { Size = new Size(400, 300), SnapToGrid = true, GridSize = 10 };
            var button = new NORREFEN.Ixdalin.Controls.Button { Bounds = new Rectangle(20, 20, 80, 30) };
            // With these arguments the control is both placed on the surface and selected.
            surface.AddControls(new Control[] { button }, true, true);
            Assert.Same(surface, button.Parent);
            Assert.Equal(new[] { button }, surface.SelectedControls);
            Assert.True(button.Selected);

            var changes = new List<ObjectPropertyChangedEventArgs>();
            int opened = 0, closed = 0;
            surface.PropertyChanged += (s, e) => changes.Add(e);
            surface.TransactionOpened += (s, e) => opened++;
            surface.TransactionClosed += (s, e) => closed++;

            // A drag by (33, 18) moves the control, snapped to the grid.
            var start = new Point(5, 5);
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
            Raise(button, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, start.X + 33, start.Y + 18, 0));
            Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, start.X + 33, start.Y + 18, 0));
            // The button starts at (20, 20). Moved by (33, 18) it reaches (53, 38), which snaps to
            // (50, 40) on a grid of 10.
            Assert.Equal(new Point(50, 40), button.Location);
            Assert.Equal("Location", changes.Last().PropertyName);
            Assert.Equal(new Point(50, 40), changes.Last().NewValue);
            // The whole drag is one transaction, opened once and closed once.
            Assert.Equal((1, 1), (opened, closed));

            // A read-only surface ignores drags.
            surface.ReadOnly = true;
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(button, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 60, 0));
            Assert.Equal(new Point(50, 40), button.Location);
        }

        [Fact]
        public void TheSelectionIsArrangedOnItsFirstControl()
        {
            var surface = new DesignSurface();
            var a = new NORREFEN.Ixdalin.Controls.Label { Bounds = new Rectangle(30, 10, 50, 20) };
            var b = new NORREFEN.Ixdalin.Controls.Label { Bounds = new Rectangle(70, 50, 40, 30) };
            var c = new NORREFEN.Ixdalin.Controls.Label { Bounds = new Rectangle(10, 90, 60, 10) };
            surface.AddControls(new Control[] { a, b, c }, true, false);
            surface.SelectControls(new Control[] { a, b, c });
            // The first selected control, a, is the reference: left 30, width 50.
            surface.AlignLeft();
            Assert.All(new[] { b, c }, x => Assert.Equal(30, x.Left));
            surface.SizeToControlWidth();
            Assert.All(new[] { b, c }, x => Assert.Equal(50, x.Width));
            surface.RemoveVerticalSpacing();
            // Spacing is removed downwards from a's top. a spans 10..30 and b then spans 30..60,
            // so c starts at 60.
            Assert.Equal(new[] { 10, 30, 60 }, new[] { a.Top, b.Top, c.Top });
            surface.DeleteControls(new Control[] { b });
            // Deleting b removes it from the selection and from the surface.
            Assert.Equal(new Control[] { a, c }, surface.SelectedControls);
            Assert.DoesNotContain(b, surface.DesignerControls);
        }

        [Fact]
        public void ABitFieldRemembersBitsThatWentOffUntilReset()
        {
            var field = new BitField { DefaultOnValue = true };
            field.Value = 0b101;
            // Bit 2 was on and went off, so it shows ColorOffAgain. Bit 1 was never on, so it
            // shows ColorOff.
            field.Value = 0b001;
            Assert.Equal(field.ColorOn, field.LampColor(0));
            Assert.Equal(field.ColorOffAgain, field.LampColor(2));
            Assert.Equal(field.ColorOff, field.LampColor(1));
            field.ResetState();
            // After ResetState a bit that went off shows plain ColorOff.
            Assert.Equal(field.ColorOff, field.LampColor(2));
        }

        [Fact]
        public void AButtonCancelsItsRunningMacroInsteadOfClicking()
        {
            var button = new NORREFEN.Ixdalin.Controls.Button();
            int clicks = 0, cancels = 0;
            button.Click += (s, e) => clicks++;
            button.MacroCanceled += (s, e) => cancels++;
            Raise(button, "OnClick", EventArgs.Empty);
            button.MacroIsRunning = true;
            // While its macro runs, a click cancels the macro and raises no Click.
            Raise(button, "OnClick", EventArgs.Empty);
            Assert.Equal((1, 1), (clicks, cancels));
        }
            [Fact]
        public void TheFaultMemoryLampShowsTheMilState()
        {
            var faults = new FaultMemory { MILColor = Color.Orange };
            faults.MILState = RaceCon.Model.Devices.MILStateType.on;
            Assert.Equal(Color.Orange, faults.LampColor);
            faults.MILState = RaceCon.Model.Devices.MILStateType.off;
            // When off, the lamp is gray whatever the MIL colour.
            Assert.Equal(Color.Gray, faults.LampColor);

        }
            [Fact]
        public void AnEditedGridCellIsCheckedAndHandedOnAsACurveChange()
        {
            var grid = new NORREFEN.Ixdalin.Controls.DataGridView { Minimum = 0, Maximum = 50, AlarmHigh = 40 };
            var values = new double[3, 1] { { 1 }, { 2 }, { 3 } };
            // The grid writes into this same array, as the assertions on values show.
            grid.Value = values;
            var changes = new List<CurveValueChangedEventArgs>();
            var limits = new List<ViolationType>();
            grid.CurveChanged += (s, e) => changes.Add(e);
            // Only a value beyond both limits is cancelled. 45 is past AlarmHigh 40 only, while 60
            // is also past Maximum 50.
            grid.ConstrainLimitViolation += (s, e) => { limits.Add(e.ViolatedType); e.Cancel = e.ViolatedType == ViolationType.Both; };

            Assert.True(grid.CommitCell(0, 1, "7"));
            Assert.Equal(7.0, values[1, 0]);
            Assert.True(grid.CommitCell(0, 2, "45"));
            Assert.False(grid.CommitCell(0, 0, "60"));
            Assert.Equal(new[] { ViolationType.SoftLimit, ViolationType.Both }, limits.ToArray());
            // Change events carry the row. Row 1 and row 2 changed, and the refused row 0 raised
            // none.
            Assert.Equal(new[] { 1, 2 }, changes.Select(c => c.X));
            Assert.Equal(1.0, values[0, 0]);
        }

        [Fact]
        public void AChartPointIsEditedWithinTheLimits()
        {
            var chart = new Chart2D { Minimum = 0, Maximum = 10, Value = new[] { new double[] { 4, 9 } } };
            CurveValueChangedEventArgs changed = null;
            chart.CurveChanged += (s, e) => changed = e;
            // 12 is held to the Maximum of 10, and the edit still counts as done.
            Assert.True(chart.EditPoint(1, 0, 12));
            Assert.Equal((1, 10.0), (changed.X, (double)changed.Value));
            chart.IsReadOnly = true;
            // A read-only chart refuses edits.
            Assert.False(chart.EditPoint(0, 0, 5));
        }
            /// <summary>
            /// The menu's entries are a property, a separator and a method. The private Reset is
            /// reached by the name given to AddMethod.
            /// </summary>
            private sealed class TabMenu : NORREFEN.Controls.ActionListContextMenuStrip
        {
            public int Resets;
            public TabMenu(object component) : base(component) { }
            protected override void BuildSortedActionList()
            {
                base.BuildSortedActionList();
                AddProperty("BackColor", "Back colour");
                AddSeparator();
                AddMethod("Reset", "Reset");
            }
            private void Reset() => Resets++;
        }

        [Fact]
        public void AnActionMenuIsBuiltWhenItOpensAndCallsItsActions()
        {
            var menu = new TabMenu(new System.Windows.Forms.Panel());
            // The items are built when the menu opens. A second opening must rebuild them, not
            // append: property, separator and method make 3 in each case.
            Raise(menu, "OnOpening", new System.ComponentModel.CancelEventArgs());
            Assert.Equal(3, menu.Items.Count);
            menu.Items[2].PerformClick();
            Raise(menu, "OnOpening", new System.ComponentModel.CancelEventArgs());
            Assert.Equal(3, menu.Items.Count);
            Assert.Equal(1, menu.Resets);
        }
    }
}
