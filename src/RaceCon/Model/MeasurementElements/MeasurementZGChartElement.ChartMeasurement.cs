using System.Drawing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    public sealed partial class MeasurementZGChartElement
    {
        /// <summary>
        /// The chart measures each channel at the rate of its own trace.
        /// </summary>
        public override void setDesiredMeasurementRateSilent(Channel channel, int rate)
        {
            foreach (ChartMeasurement trace in ChartMeasurements)
            {
                if (trace.Measurement == channel)
                {
                    trace.SetRateSilent(rate);
                }
            }
        }

        public sealed partial class ChartMeasurement
        {
            /// <summary>
            /// A black trace one pixel wide, with the default fonts and the measurement rate taken
            /// from its channel; the XML reader fills in the rest.
            /// </summary>
            public ChartMeasurement()
            {
                ARGBColor = Color.Black.ToArgb();
                LineThickness = 1d;
                mAlarmBrushColor = mEllipseFillColor = mEllipseStrokeColor = Color.Black.ToArgb();
                mNameFont = new MeasurementElement.FontSerializer("Arial", FontStyle.Regular, 9f);
                mUnitFont = new MeasurementElement.FontSerializer("Arial", FontStyle.Regular, 9f);
                mDesiredMeasurementRate = -1;
                Opacity = 1d;
                Enabled = true;
            }

            /// <summary>
            /// A trace of the channel in the given colour, named, scaled and united as the channel.
            /// The link to the channel is added by the caller.
            /// </summary>
            internal ChartMeasurement(Channel measurement, Color color) : this()
            {
                DisplayColor = color;
                if (measurement != null)
                {
                    Name = measurement.Name;
                    Unit = measurement.Unit;
                    Minimum = measurement.Min;
                    Maximum = measurement.Max;
                }
            }
        }
    }
}
