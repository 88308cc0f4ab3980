using System.Drawing;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Element using a temperature scale to show a channel.<para/>
    /// Market name: Temperature Gauge
    /// </summary>
    public sealed class MeasurementTempElement : MeasurementElementLinearScale
    {
        /// <summary>
        /// Get name of display type.
        /// </summary>
        public new static string getDisplayTypeName() { return App.Properties.Resources.strDisplayTypeMeasTemp; }
        /// <summary>Public constructor</summary>
        public MeasurementTempElement()
        {
            // The positions are percentages of the element bounds; for example, (50, 84) places
            // the channel name at half the width and 84% of the height.
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());

            // Adapting to measurement Type
            mScalePositionPercent = new Point(24, 25);
            mChannelPositionPercent = new Point(50, 84);
            mChannelUnitPositionPercent = new Point(50, 92);
            mValueTextPositionPercent = new Point(50, 100);
            // The scale fills 70% of the height, starting at 25% from the top.
            mScaleLengthPercent = 70;
            mScaleIntervalHeight = 10;
        }

        /// <summary>Public constructor</summary>
        public MeasurementTempElement(string name) : this()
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
            // Unlike the other elements, this name is a fixed English string and not a resource.
            return string.Format("Temperature Gauge ({0})", Name);
        }


        /// <summary>
        /// Return an image that symbolizes a Measurement Element of this Type
        /// </summary>
        /// <returns>Image image of this element</returns>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.temp_16;
        }

        /// <summary>
        /// Get initial size to create new measurement element and be optically pleasing.
        /// </summary>
        /// <returns>Initial size</returns>
        public override Size getInitialSize()
        {
            return new Size(75, 190);
        }
    }
}
