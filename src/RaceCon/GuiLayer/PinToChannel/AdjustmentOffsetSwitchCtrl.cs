using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class AdjustmentOffsetSwitchCtrl : TransformationItemCtrl
    {
        /// <summary>
        /// Backend object for taking over settings made in gui
        /// </summary>
        private readonly AdjustmentOffsetSwitch mAdjustmentOffsetSwitch = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdjustmentOffsetSwitchCtrl(AdjustmentOffsetSwitch adjustmentOffsetSwitch)
            : base(adjustmentOffsetSwitch)
        {
            // Initialize member with const values
            mAdjustmentOffsetSwitch = adjustmentOffsetSwitch;

            // Initialize size and position of Switch
            Size switchSize = new Size(50, 50);
            InitialSize = switchSize;
            Size = switchSize;

            // Set cursor
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Input port for input
        /// </summary>
        public override Rectangle[] Inputs
        {
            // A single connection point at the left edge, half-way down; wires in the chain view
            // attach here.
            get { return new[] { new Rectangle(0, Height / 2, 1, 1) }; }
        }

        /// <summary>
        /// Output port for output
        /// </summary>
        public override Rectangle[] Outputs
        {
            // A single connection point at the right edge, half-way down, mirroring the input.
            get { return new[] { new Rectangle(Width, Height / 2, 1, 1) }; }
        }

        /// <summary>
        /// Manifest current configuration of object
        /// </summary>
        public override void synchronize()
        {
            // Only the first AdjustmentOffsetCtrl among the siblings is updated; there is nothing
            // to update when there is no parent.
            if (Parent != null)
                foreach (Control control in Parent.Controls)
                {
                    if (control is AdjustmentOffsetCtrl)
                    {
                        (control as AdjustmentOffsetCtrl).enableEditing(mAdjustmentOffsetSwitch.AdjustmentOffset);
                        break;
                    }
                }

            Invalidate();
        }

        /// <summary>
        /// Event handler if item is clicked.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            
            // Only a left click toggles the switch.
            if (e.Button != MouseButtons.Left)
                return;

            // The toggle goes through the command stack with old and new values, so it can be
            // undone like any other change.
            CmdStack.add(new CmdValueChanged(mAdjustmentOffsetSwitch,
                                             "AdjustmentOffset",
                                             mAdjustmentOffsetSwitch.AdjustmentOffset,
                                             !mAdjustmentOffsetSwitch.AdjustmentOffset),
                                             true);

            // The offset item is updated right after the toggle so its enabled state and cursor
            // match the new switch value.
            synchronize();

            // The parent is repainted too, so wires drawn between items show the new state.
            if (Parent != null)
                Parent.Invalidate();
        }

        /// <summary>
        /// Event handler if the mouse cursor enters the client area of the view.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Create a tooltip for showing the actual switch state.
            this.ToolTipText = string.Format("{0}: {1}", 
                                             mAdjustmentOffsetSwitch.Name,
                                             mAdjustmentOffsetSwitch.AdjustmentOffset ? "On" : "Off");
        }

        /// <summary>
        /// Event handler when this instance needs to repaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Enable anti aliasing for drawing lines
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Set pen and brush depended on enable state
            Pen currentPen = Enabled ? Pens.Black : Pens.LightGray;
            Brush currentBrush = Enabled ? Brushes.Black : Brushes.LightGray;

            // While enabled, the input wire is black when the switch is on and dark gray when it
            // is off.
            if (Enabled)
            {
                // Draw left in-going wire
                if (mAdjustmentOffsetSwitch.AdjustmentOffset)
                {
                    e.Graphics.DrawLine(currentPen, new Point(0, Height / 2), new Point(Width / 4, Height / 2));
                }
                else
                {
                    // Draw the line in gray if switch is off
                    using (Pen pen = new Pen(Color.DarkGray))
                        e.Graphics.DrawLine(pen, new Point(0, Height / 2), new Point(Width / 4, Height / 2));
                }
            }
            else
            {
                // Draw left in-going wire
                e.Graphics.DrawLine(currentPen, new Point(0, Height / 2), new Point(Width / 4, Height / 2));
            }


            // Draw of-state node in left on top
            Point onNodePoint = new Point(12, Height / 2 - 7);
            // With Height 50, the outer ring spans x 12..25 and y 18..31, centered on the wire at
            // y 25.
            Size onNodeSize = new Size(13, 13);
            e.Graphics.FillEllipse(Brushes.White, new Rectangle(onNodePoint, onNodeSize));
            e.Graphics.DrawEllipse(currentPen, new Rectangle(onNodePoint, onNodeSize));

            // Draw of-state node in right on bottom
            Point offNodePoint = new Point(onNodePoint.X + 2, onNodePoint.Y + 2);
            Size offNodeSize = new Size(9, 9);

            // Off state: a hollow inner node with a lever pointing upward, and a gray output wire.
            if (!mAdjustmentOffsetSwitch.AdjustmentOffset)
            {
                e.Graphics.FillEllipse(Brushes.White, new Rectangle(offNodePoint, offNodeSize));
                e.Graphics.DrawEllipse(currentPen, new Rectangle(offNodePoint, offNodeSize));

                // The white fill is drawn first, so it covers the part of the ring under the
                // lever. The border is then drawn without a bottom edge so the lever blends into
                // the node.
                Point[] points = new Point[5];

                // Draw part of white line to hide ellipse
                points[0] = new Point(offNodePoint.X + 3, offNodePoint.Y + 3);
                points[1] = new Point(offNodePoint.X + 3, offNodePoint.Y - 12);
                points[2] = new Point(offNodePoint.X + 5, offNodePoint.Y - 14);
                points[3] = new Point(offNodePoint.X + 7, offNodePoint.Y - 12);
                points[4] = new Point(offNodePoint.X + 7, offNodePoint.Y + 3);

                e.Graphics.FillPolygon(Brushes.White, points);

                // Draw border of white line
                points[0] = new Point(offNodePoint.X + 3, offNodePoint.Y + 1);
                points[1] = new Point(offNodePoint.X + 3, offNodePoint.Y - 12);
                points[2] = new Point(offNodePoint.X + 5, offNodePoint.Y - 14);
                points[3] = new Point(offNodePoint.X + 7, offNodePoint.Y - 12);
                points[4] = new Point(offNodePoint.X + 7, offNodePoint.Y + 1);

                e.Graphics.DrawLines(currentPen, points);

                // Draw terminal wire
                if (Enabled)
                {
                    // Draw right out-going wire
                    using (Pen pen = new Pen(Color.DarkGray))
                        e.Graphics.DrawLine(pen,
                                            new Point(3 * (Width / 4), Height / 2),
                                            new Point(Width, Height / 2));
                }
                else
                {
                    // Draw wire in gray if switch is disabled
                    using (Pen pen = new Pen(Color.LightGray))
                        e.Graphics.DrawLine(pen,
                                            new Point(3 * (Width / 4), Height / 2),
                                            new Point(Width, Height / 2));
                }
            }
            else
            {
                // Draw terminal wire
                e.Graphics.DrawLine(currentPen,
                                    new Point(3 * (Width / 4), Height / 2),
                                    new Point(Width, Height / 2));

                // On state: a filled node with a horizontal lever reaching right toward the output
                // wire.
                e.Graphics.FillEllipse(currentBrush, new Rectangle(offNodePoint, offNodeSize));
                e.Graphics.DrawEllipse(currentPen, new Rectangle(offNodePoint, offNodeSize));

                // Draw switch wire
                Point[] points = new Point[5];
                // With Height 50, offNodePoint is (14, 20), so the lever runs from x 23 to x 36
                // around y 25, just short of the output wire at 3*(50/4)=36.
                points[0] = new Point(offNodePoint.X + 9, offNodePoint.Y + 3);
                points[1] = new Point(offNodePoint.X + 20, offNodePoint.Y + 3);
                points[2] = new Point(offNodePoint.X + 22, offNodePoint.Y + 5);
                points[3] = new Point(offNodePoint.X + 20, offNodePoint.Y + 7);
                points[4] = new Point(offNodePoint.X + 9, offNodePoint.Y + 7);

                e.Graphics.FillPolygon(currentBrush, points);
                e.Graphics.DrawPolygon(currentPen, points);
            }
        }
    }
}
