/*
 * Draws a threshold-level transformation as a rising step with a vertical marker and an arrowhead.
 * The arrowhead's position and direction depend on whether the level is high active. The
 * constructor resolves the parent measurement source once. A click asks that source for a wizard
 * for this threshold level and runs it if one is returned.
 */
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for the ThresholdLevel</summary>
    public sealed class ThresholdLevelCtrl : TransformationItemCtrl
    {
        #region Private Fields
        private readonly ThresholdLevel mThresholdLevel;
        private readonly MeasurementSourceBase mMeasSource;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="thresholdLevel">Reference to ThresholdLevel transformation</param>
        public ThresholdLevelCtrl(ThresholdLevel thresholdLevel) : base(thresholdLevel)
        {
            // store data
            mThresholdLevel = thresholdLevel;
            // get measurement source
            mMeasSource = thresholdLevel.getParent<MeasurementSourceBase>();
            // reduce control size
            Size size = new Size(50, 50);
            InitialSize = size;
            Size = size;
            // set cursor
            this.Cursor = Cursors.Hand;
        }
        #endregion

        #region Public Methods

        /// <summary>On Click</summary>
        protected override void OnClick(EventArgs e)
        {
            // invoke base method
            base.OnClick(e);
            // trigger ThresholdLevel change
            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mThresholdLevel))
            {
                // A null wizard ends the handler; the using statement skips Dispose on a null
                // resource.
                if (wizard is null) return;
                wizard.runWizard();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>Paint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // invoke base method
            base.OnPaint(e);
            // evaluate client rectangle
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            // determine the color of the arrows
            Pen arrowPen = Enabled ? Pens.Black : Pens.LightGray;
            Brush arrowBrush = Enabled ? Brushes.Black : Brushes.LightGray;
            // calculate required parameters
            int left = 8;
            // For the default 50x50 size these work out to left 8, mid 25, right 42, bottom 37 and
            // level 12.
            int mid = Width / 2;
            int right = Width - 8;
            // top is used as the marker's x position: 50*3/4 = 37 when high active, otherwise 50/4
            // = 12.
            int top = mThresholdLevel.ThresholdLevelType == ThresholdLevels.highActive ? Width * 3 / 4 : Width / 4;
            int bottom = Height * 3 / 4;
            // When high active, the arrowhead apex sits at (37,12) pointing up with its base at
            // y=19. Otherwise the apex is at (12,37) pointing down with its base at y=31.
            int level = Height / 4;
            // calculate indicator arrow position
            Point[] points = mThresholdLevel.ThresholdLevelType == ThresholdLevels.highActive
                    ? new Point[] {
                        new Point(top, level),
                        new Point(top - 6, level + 7),
                        new Point(top + 6, level + 7)
                    }
                    : new Point[] {
                        new Point(top, bottom),
                        new Point(top - 5, bottom - 6),
                        new Point(top + 6, bottom - 6)
                    };
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rect);
            // draw step text ctrl
            e.Graphics.DrawLine(arrowPen, left, bottom, mid, bottom);
            // The step rises from (8,37) to (25,37), up to (25,12) and on to (42,12).
            e.Graphics.DrawLine(arrowPen, mid, bottom, mid, level);
            e.Graphics.DrawLine(arrowPen, mid, level, right, level);
            // draw slope text ctrl
            e.Graphics.DrawLine(arrowPen, top, bottom, top, level);
            // draw indocator arrow
            e.Graphics.FillPolygon(arrowBrush, points);
        }
        #endregion
    }
}
