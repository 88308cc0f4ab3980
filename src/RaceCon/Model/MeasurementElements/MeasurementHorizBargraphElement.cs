using System.Drawing;
using App.Properties;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model;
using RaceCon.GuiLayer;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Horizontal bar gauge. Its layout positions are percentages of the element bounds; everything
    /// else comes from the linear scale base class.
    /// </summary>
    public sealed class MeasurementHorizBargraphElement : MeasurementElementLinearScale
    {
        /// <summary>
        /// The display name as used in RaceCon.
        /// </summary>
        public static string getDisplayTypeName()
        {
            // get name from resources.
            return App.Properties.Resources.strMuVHorzGauge;
        }

        /// <summary>
        /// Create new control.
        /// </summary>
        public MeasurementHorizBargraphElement()
        {
            mBoundsPixel                = new Rectangle(Point.Empty, getInitialSize());
            // Percent positions within the bounds. For example, (21, 50) on a 225x47 element is
            // about (47, 23) pixels.
            mChannelPositionPercent     = new Point(0, 4);
            mValueTextPositionPercent   = new Point(0, 100);
            mChannelUnitPositionPercent = new Point(0, 52);
            mScalePositionPercent       = new Point(21, 50);
            // The scale spans 70 percent of the width, roughly 157 of 225 pixels.
            mScaleLengthPercent         = 70;
            mScaleIntervalHeight        = 10;
        }

        /// <summary>
        /// Create new control and immediately set the name.
        /// </summary>
        public MeasurementHorizBargraphElement(string name)
            : this()
        {
            mTitle = mName = name;
        }

        /// <summary>
        /// Millionth time.
        /// </summary>
        /// <returns>name.</returns>
        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuVHorzGauge + " (" + Name + ")";
        }

        /// <summary>
        /// Small icon - used when dragging stuff around.
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.horiz_bargraph_16;
        }

        /// <summary>
        /// Load the initial size of the BargraphElement. 
        /// Horizontal bargraph is larger than vertical.
        /// </summary>
        /// <returns></returns>
        public override Size getInitialSize()
        {
            return new Size(225, 47);
        }
    }
}
