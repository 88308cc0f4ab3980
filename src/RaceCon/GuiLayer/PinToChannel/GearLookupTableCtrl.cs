/*
 * Shows a GearLookupTable transformation as a 50x50 clickable tile. A click runs the parent
 * measurement source's wizard for this table. OnPaint draws a white area, a small grid with
 * light-gray shading on its right and bottom, and a bold "G".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class GearLookupTableCtrl : TransformationItemCtrl
    {
        private readonly GearLookupTable mLookupTable;
        private readonly MeasurementSourceBase mMeasSource;

        public GearLookupTableCtrl(GearLookupTable lookupTable)
            : base(lookupTable)
        {
            mLookupTable = lookupTable;
            // The parent measurement source is looked up once, and a click requests its wizard for
            // this table.
            mMeasSource = lookupTable.getParent<MeasurementSourceBase>();

            Size size = new Size(50, 50);
            InitialSize = size;
            Size = size;

            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mLookupTable))
            {
                wizard.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle drawingRect = new Rectangle(5, 5, Width - 10, Height - 10);

            //Fill Background
            e.Graphics.FillRectangle(Brushes.White, drawingRect);

            //draw little table
            Pen pen = (Enabled) ? Pens.Black : Pens.LightGray;

            int n = 3;

            // At 50x50 the grid is (16,16,26,26).
            Rectangle tableRect = new Rectangle(
                16,
                16,
                Width - 24,
                Height - 24);

            //border
            e.Graphics.DrawRectangle(pen, tableRect);

            // Two inner columns, with integer widths of 26/3 = 8, so at x 24 and x 32.
            for (int i = 1; i < n; i++)
            {
                e.Graphics.DrawLine(pen,
                    tableRect.X + ((tableRect.Width / n) * i),
                    tableRect.Y,
                    tableRect.X + ((tableRect.Width / n) * i),
                    tableRect.Y + tableRect.Height);
            }

            n = 5;
            // The loop draws five rows at 26/5 = 5 pixel steps: y 21, 26, 31, 36 and 41. The last
            // row falls one pixel above the border's bottom at 42.
            for (int i = 1; i <= n; i++)
            {
                e.Graphics.DrawLine(pen,
                    tableRect.X,
                    tableRect.Y + ((tableRect.Height / n) * i),
                    tableRect.X + tableRect.Width,
                    tableRect.Y + ((tableRect.Height / n) * i));
            }

            //add some 3d
            e.Graphics.DrawLine(Pens.LightGray,
                tableRect.X + tableRect.Width + 1,
                tableRect.Y,
                tableRect.X + tableRect.Width + 1,
                tableRect.Y + tableRect.Height
                );
            e.Graphics.DrawLine(Pens.LightGray,
                tableRect.X,
                tableRect.Y + tableRect.Height,
                tableRect.X + tableRect.Width,
                tableRect.Y + tableRect.Height
                );

            // Growing the area by 2 to (3,3,44,44) moves the "G" near the top-left corner. The
            // font is created on every paint.
            drawingRect.Inflate(2, 2);
            e.Graphics.DrawString("G", new Font("Arial", 12, FontStyle.Bold), Enabled ? Brushes.Black : Brushes.LightGray, drawingRect);
        }
    }
}
