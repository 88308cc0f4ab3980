using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The alarm areas of a DDU10 alarm page, drawn over the display preview at the display's
    /// scale. A click selects the area under the mouse; the sheet shows the selected one framed.
    /// </summary>
    internal sealed class DisplayAlarmAreaDDUx : Control
    {
        private readonly List<DisplayAlarmArea> mAreas = new List<DisplayAlarmArea>();

        private Size mRenderSize;

        private DisplayAlarmArea mSelectedArea;

        public DisplayAlarmAreaDDUx()
        {
            // SupportsTransparentBackColor must be set before BackColor becomes Transparent, which
            // WinForms otherwise refuses. The remaining styles let the frames draw double-buffered
            // in OnPaint.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
            Dock = DockStyle.Fill;
        }

        public DisplayAlarmArea SelectedArea
        {
            get => mSelectedArea;
            set
            {
                mSelectedArea = value;
                Invalidate();
            }
        }

        /// <summary>Shows the areas of the page; their bounds are given in pixels of a display of renderSize.</summary>
        public void AddAlarmAreas(DisplayAlarmPage page, Size renderSize)
        {
            // Stored before Invalidate, so the next paint and hit test already scale with the new
            // display size.
            mRenderSize = renderSize;
            mAreas.Clear();
            mAreas.AddRange(page.getDirectBoxElementList<DisplayAlarmArea>());
            Invalidate();
        }

        public void ElementUpdate(DisplayAlarmArea alarmArea, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.Added:
                    // An area already shown is not added again, so each one is drawn and
                    // hit-tested once.
                    if (!mAreas.Contains(alarmArea))
                    {
                        mAreas.Add(alarmArea);
                    }
                    break;
                case BoxElementAction.Removed:
                    mAreas.Remove(alarmArea);
                    if (mSelectedArea == alarmArea)
                    {
                        // The removed area cannot stay selected, since it is no longer drawn or
                        // hit-tested.
                        mSelectedArea = null;
                    }
                    break;
            }
            Invalidate();
        }

        private Rectangle ToClient(Rectangle bounds)
        {
            // Before a render size is known, the bounds are used as client pixels unscaled, which
            // avoids a division by zero.
            if (mRenderSize.Width <= 0 || mRenderSize.Height <= 0)
            {
                return bounds;
            }
            // The axes scale separately. Example: a 480x272 display in a 960x544 client gives sx =
            // sy = 2, so area (10,20,100,50) becomes (20,40,200,100).
            float sx = (float)ClientSize.Width / mRenderSize.Width;
            float sy = (float)ClientSize.Height / mRenderSize.Height;
            return Rectangle.Round(new RectangleF(bounds.X * sx, bounds.Y * sy, bounds.Width * sx, bounds.Height * sy));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (DisplayAlarmArea area in mAreas)
            {
                Rectangle r = ToClient(area.Bounds);
                bool selected = area == mSelectedArea;
                using (var pen = new Pen(selected ? Color.Orange : Color.Gray, selected ? 3 : 1))
                {
                    // Width and height are reduced by one because DrawRectangle covers one pixel
                    // more than the size, which keeps the frame inside the area.
                    e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                TextRenderer.DrawText(e.Graphics, area.Name, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The topmost area (the last drawn) wins where areas overlap.
            DisplayAlarmArea hit = mAreas.LastOrDefault(a => ToClient(a.Bounds).Contains(e.Location));
            if (hit != null)
            {
                // The selection is published through SelectionController and not set here. The
                // frame moves only when SelectedArea is assigned.
                SelectionController.SelectedElements = new BoxElementSet(hit);
            }
        }
    }
}
