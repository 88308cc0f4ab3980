using System.Drawing;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Element using a gauge scale to show a channel.
    /// </summary>
    public sealed class MeasurementVertBargraphElement : MeasurementElementLinearScale
    {
        /// <summary>
        /// Get name of display type.
        /// </summary>
        public new static string getDisplayTypeName() { return App.Properties.Resources.strMuVVertGauge; }
        /// <summary>Public constructor</summary>
        public MeasurementVertBargraphElement()
        {
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
            // This uses the same percentage layout as the temperature gauge, so the two gauges
            // look alike at the same 75 by 190 size.
            mScalePositionPercent = new Point(24, 25);
            mChannelPositionPercent = new Point(50, 84);
            mChannelUnitPositionPercent = new Point(50, 92);
            mValueTextPositionPercent = new Point(50, 100);
            mScaleLengthPercent = 70;
            mScaleIntervalHeight = 10;
        }

        /// <summary>Public constructor</summary>
        public MeasurementVertBargraphElement(string name) : this()
        {
            // init base members
            mTitle = mName = name;
        }

        /// <summary>
        /// Return name used for GUI dialogs.
        /// </summary>
        /// <returns></returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVVertGauge + " (" + this.Name + ")";
        }
        /// <summary>
        /// Return an image that symbolizes a Measurement Element of this Type
        /// </summary>
        /// <returns>Image image of this element</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.vert_bargraph_16;
        }

        /// <summary>
        /// Get initial size to create new measurement element and be optically pleasing.
        /// </summary>
        /// <returns>Initial size</returns>
        public override Size getInitialSize()
        {
            // This is the same narrow upright size as the temperature gauge.
            return new Size(75, 190);
        }
    }
}
