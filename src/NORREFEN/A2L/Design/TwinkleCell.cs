/*
 * Plain holder for a grid cell being flashed: the cell, the color to restore, the color to show,
 * and a counter that starts at zero. It has no timing or painting logic of its own, and every
 * property can be set.
 */
using System.Drawing;
using Infragistics.Win.UltraWinGrid;

namespace NORREFEN.A2L.Design
{
    internal class TwinkleCell
    {
        private UltraGridCell mCell;
        private int mTwinkleCount = 0;
        private Color mOldColor;
        private Color mInkwell;

        /// <summary>
        /// Mind the argument order: the color to restore comes before the new color, which ends up
        /// in Inkwell.
        /// </summary>
        public TwinkleCell(UltraGridCell cell, Color oldColor, Color newColor)
        {
            mCell = cell;
            mInkwell = newColor;
            mOldColor = oldColor;
        }

        public UltraGridCell Cell
        {
            get { return mCell; }
            set { mCell = value; }
        }
        public int TwinkleCount
        {
            get { return mTwinkleCount; }
            set { mTwinkleCount = value; }
        }
        public Color OldColor
        {
            get { return mOldColor; }
            set { mOldColor = value; }
        }
        public Color Inkwell
        {
            get { return mInkwell; }
            set { mInkwell = value; }
        }
    }

}
