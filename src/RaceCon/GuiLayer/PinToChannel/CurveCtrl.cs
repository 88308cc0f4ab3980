/*
 * Shows a curve transformation as a 50x50 clickable tile holding a thumbnail plot of its sampling
 * points. A click opens the parent measurement source's wizard for this curve. Hovering builds a
 * tooltip with sensor template details when the parent is an AnalogInputSource, and "none"
 * otherwise. OnPaint scales the points into an off-screen bitmap, draws dashed zero axes when zero
 * lies inside the range, flips the bitmap and places it inside the white drawing area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class CurveCtrl : TransformationItemCtrl
    {
        private readonly Curve mCurve;
        private readonly MeasurementSourceBase mMeasSource;

        public CurveCtrl(Curve curve)
            : base(curve)
        {
            mCurve = curve;
            // The parent measurement source is looked up once here and used by both the click and
            // the tooltip.
            mMeasSource = curve.getParent<MeasurementSourceBase>();

            Size size = new Size(50, 50);
            InitialSize = size;
            Size = size;

            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // The wizard is disposed once runWizard returns.
            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mCurve))
            {
                wizard.runWizard();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            AnalogInputSource analogMeasSource = mMeasSource as AnalogInputSource;
            // For an analog source, this gives the curve name, a "Sensor:" line, then template,
            // category and B-number lines. Any other source gives just the name, "Sensor:" and
            // "none".
            ToolTipText = string.Format("{0}:\n\nSensor:\n{1}{2}{3}", mCurve.Name,
                analogMeasSource != null ? string.Format("SensorTemplate: {0}", analogMeasSource.SensorTemplate): "none",
                analogMeasSource != null ? string.Format("\nCategory: {0}", analogMeasSource.SensorTemplateType) : string.Empty,
                analogMeasSource != null ? string.Format("\nB-Number: {0}", analogMeasSource.SensorTemplateBNumber) : string.Empty
            );
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //draws the curve into the controls square
            SamplingPointListType spList = mCurve.SamplingPoints;

            Rectangle drawingRect = new Rectangle(5, 5, Width - 10, Height - 10);
            Color bgColor = BackColor;
            Color fgColor = Color.Black;

            //get max and min values
            double maxX = spList.getMaxXValueNoInfinity();
            double minX = spList.getMinXValue();
            double maxY = spList.getMaxYValueNoInfinity();
            double minY = spList.getMinYValue();

            // At 50x50 the drawing area is 40x40 and the bitmap 36x36. The bitmap takes
            // drawingRect.Height for its width and Width for its height.
            using (Bitmap bmp = new Bitmap(drawingRect.Height - 4, drawingRect.Width - 4))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    //calculate stretching
                    double stretchX = (bmp.Width - 1) / (maxX - minX);
                    double stretchY = (bmp.Height - 1) / (maxY - minY);

                    if (Enabled == false)
                    {
                        fgColor = mForeColorDisabled;
                        bgColor = mBackColorDisabled;
                    }
                    
                    //Fill Background
                    e.Graphics.FillRectangle(Brushes.White, drawingRect);

                    using (Pen dashedNull = new Pen(fgColor))
                    {
                        dashedNull.DashPattern = new[] { 2.0f, 2.0f };

                        //Draw squared null-point
                        if (maxX > 0 && minX < 0) //draw y axis
                            g.DrawLine(dashedNull, (float)(-minX * stretchX), 0,
                                (float)(-minX * stretchX), bmp.Height);
                        if (maxY > 0 && minY < 0) //draw x axis
                            g.DrawLine(dashedNull, 0, (float)(-minY * stretchY),
                                bmp.Width, (float)(-minY * stretchY));
                    }

                    //Drawing in this project: first point has the LOWEST X value, last the HIGHEST!
                    using (Pen curveDrawer = new Pen(fgColor))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        //Draw straight lines
                        if (double.IsInfinity(stretchY))
                        {
                            // A flat curve with infinite stretchY is drawn as a line across the
                            // middle of the bitmap.
                            g.DrawLine(curveDrawer, 0, bmp.Height / 2, bmp.Width, bmp.Height / 2);
                        }
                        else
                        {
                            SamplingPoint sp1, sp2;
                            // Consecutive points are joined in list order. A segment is skipped
                            // when either of its endpoints has an infinite X.
                            for (int i = 0; i < spList.Count - 1; i++)
                            {
                                sp1 = spList[i];
                                sp2 = spList[i + 1];
                                if (!double.IsInfinity(sp1.XValue) && !double.IsInfinity(sp2.XValue))
                                {
                                    g.DrawLine(curveDrawer,
                                        (float)((sp1.XValue - minX) * stretchX), (float)((sp1.YValue - minY) * stretchY),
                                        (float)((sp2.XValue - minX) * stretchX), (float)((sp2.YValue - minY) * stretchY));
                                }
                            }
                        }
                    }
                }

                //Flip because y-axis is on the right side ;-)
                bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                //Show Bitmap
                e.Graphics.DrawImage(bmp, 7, 7);
            }
        }
    }
}
