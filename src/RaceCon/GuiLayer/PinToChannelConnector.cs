/*
 * Draws right-angled connection lines between two points on a GDI+ Graphics surface. Each line can
 * have a 3x3 dot at the start and a triangular arrowhead at the end. drawConnectionLine picks a
 * straight, single-bend or double-bend route from where the two points lie and from the two route
 * flags. It records the ArrowDirection implied by the last leg and passes it to drawArrowToLine.
 * Arrow size, colours, fill and border come from the instance properties, so set them before
 * drawing; each call creates and disposes its own pens and brushes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed class PinToChannelConnector
    {
        /// <summary>
        /// Names the arrowhead shapes drawArrowToLine can build; the geometry in each case, not the
        /// name, decides where the tip points.
        /// </summary>
        private enum ArrowDirection
        {
            /// <summary>
            /// Gives drawArrowToLine no figure, so nothing is drawn. drawConnectionLine replaces it
            /// in every branch, because X equal, Y equal, X smaller and X larger cover all point
            /// pairs.
            /// </summary>
            Undefined,
            ToNorth,
            ToWest,
            ToEast,
            ToSouth,
        };
        /// <summary>
        /// Length of the arrowhead from base to tip in pixels. The base width is also this value,
        /// halved with integer division, so a size of 11 gives a half-width of 5.
        /// </summary>
        private int mArrowSize;
        private bool mDrawBorder;
        /// <summary>
        /// With the defaults the arrow is filled and has no border; if both this and mDrawBorder
        /// are false, the path is built but nothing appears.
        /// </summary>
        private bool mFillArrow;
        private Color mBorderColor;
        private Color mFillColor;
        private Color mLineColor;
        /// <summary>
        /// Only the Dot variants draw the start dot and only the Arrow variants draw the arrowhead;
        /// Line draws neither.
        /// </summary>
        public enum LineStyle
        {
            Line,
            LineArrow,
            DotLine,
            DotLineArrow,

        };

        public PinToChannelConnector()
        {
            mArrowSize = 10;
            mBorderColor = Color.Black;
            mFillColor = Color.Black;
            mLineColor = Color.Black;
            mDrawBorder = false;
            mFillArrow = true;
        }

        public int ArrowSize
        {
            get { return mArrowSize; }
            set { mArrowSize = value; }
        }

        public bool DrawBorder
        {
            get { return mDrawBorder; }
            set { mDrawBorder = value; }
        }

        public bool FillArrow
        {
            get { return mFillArrow; }
            set { mFillArrow = value; }
        }

        public Color BorderColor
        {
            get { return mBorderColor; }
            set { mBorderColor = value; }
        }

        public Color FillColor
        {
            get { return mFillColor; }
            set { mFillColor = value; }
        }

        public Color LineColor
        {
            get { return mLineColor; }
            set { mLineColor = value; }
        }

        /// <summary>
        /// Builds a closed triangle for the given direction, then fills it with mFillColor and/or
        /// outlines it with mBorderColor. arrowOffset moves the whole triangle along the arrow's
        /// axis, in the sign each case shows.
        /// </summary>
        private void drawArrowToLine(Graphics grfx, ArrowDirection direction, Point position, int arrowOffset)
        {
            // create the arrow graphics path
            using (GraphicsPath arrow = new GraphicsPath())
            {

                switch (direction)
                {
                    // Tip sits arrowOffset above position and the base mArrowSize below the tip,
                    // so the tip points to smaller Y. Size 10 at (50,50) with offset 0 gives tip
                    // (50,50) and base (55,60)-(45,60).
                    case ArrowDirection.ToNorth:
                        arrow.AddLine(new Point(position.X, position.Y - arrowOffset), new Point(position.X + (mArrowSize / 2), position.Y + mArrowSize - arrowOffset));
                        arrow.AddLine(new Point(position.X + (mArrowSize / 2), position.Y + mArrowSize - arrowOffset), new Point(position.X - (mArrowSize / 2), position.Y + mArrowSize - arrowOffset));
                        arrow.CloseFigure();
                        break;
                    case ArrowDirection.ToWest:
                        // Base lies mArrowSize left of the tip, and the tip is at X minus
                        // arrowOffset, so this triangle points toward larger X.
                        arrow.AddLine(new Point(position.X - mArrowSize - arrowOffset, position.Y - (mArrowSize / 2)), new Point(position.X - arrowOffset, position.Y));
                        arrow.AddLine(new Point(position.X - arrowOffset, position.Y), new Point(position.X - mArrowSize - arrowOffset, position.Y + (mArrowSize / 2)));
                        arrow.CloseFigure();
                        break;
                    case ArrowDirection.ToSouth:
                        // Base lies mArrowSize above the tip, and the tip is at Y plus
                        // arrowOffset, so the tip points to larger Y. Size 10 at (50,50) gives
                        // base (45,40)-(55,40) and tip (50,50).
                        arrow.AddLine(new Point(position.X - (mArrowSize / 2), position.Y - mArrowSize + arrowOffset), new Point(position.X + (mArrowSize / 2), position.Y - mArrowSize + arrowOffset));
                        arrow.AddLine(new Point(position.X + (mArrowSize / 2), position.Y - mArrowSize + arrowOffset), new Point(position.X, position.Y + arrowOffset));
                        arrow.CloseFigure();
                        break;
                    case ArrowDirection.ToEast:
                        // Base lies mArrowSize right of the tip, and the tip is at X plus
                        // arrowOffset, so this triangle points toward smaller X, matching legs
                        // that end moving left.
                        arrow.AddLine(new Point(position.X + mArrowSize + arrowOffset, position.Y - (mArrowSize / 2)), new Point(position.X + mArrowSize + arrowOffset, position.Y + (mArrowSize / 2)));
                        arrow.AddLine(new Point(position.X + mArrowSize + arrowOffset, position.Y + (mArrowSize / 2)), new Point(position.X + arrowOffset, position.Y));
                        arrow.CloseFigure();
                        break;
                    default:
                        break;
                }
                // fill the arrow
                if (mFillArrow)
                {
                    using (Brush fillBrush = new SolidBrush(mFillColor))
                    {
                        grfx.FillPath(fillBrush, arrow);
                    }
                }
                // draw a border
                if (mDrawBorder)
                {
                    using (Pen borderPen = new Pen(mBorderColor))
                    {
                        grfx.DrawPath(borderPen, arrow);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the route from pointFrom to pointTo, then the optional dot and arrowhead. Equal X
        /// or equal Y gives one straight segment. Otherwise drawAlternateRoute and doubleBend
        /// choose the order of the legs. A single bend turns at a corner made from one point's X
        /// and the other point's Y; a double bend turns at the midpoint. The arrow direction
        /// follows the last leg drawn, and arrowOffset is passed through unchanged.
        /// </summary>
        public void drawConnectionLine(Graphics grfx, Point pointFrom, Point pointTo, bool drawAlternateRoute, bool doubleBend, LineStyle lineStyle, int arrowOffset)
        {
            ArrowDirection arrowDirection = ArrowDirection.Undefined;
            // This test comes first, so two identical points land here and get a zero-length line
            // with a ToNorth arrow.
            if (pointFrom.X == pointTo.X)
            {
                // vertical line
                using (Pen linePen = new Pen(mLineColor))
                {
                    grfx.DrawLine(linePen, pointFrom, pointTo);
                }
                if (pointFrom.Y < pointTo.Y)
                {
                    arrowDirection = ArrowDirection.ToSouth;
                }
                else
                {
                    arrowDirection = ArrowDirection.ToNorth;
                }

            }
            else if (pointFrom.Y == pointTo.Y)
            {
                // horizontal line
                using (Pen linePen = new Pen(mLineColor))
                {
                    grfx.DrawLine(linePen, pointFrom, pointTo);
                }
                if (pointFrom.X < pointTo.X)
                {
                    // A left-to-right line gets ToWest, the triangle whose tip points to larger X.
                    arrowDirection = ArrowDirection.ToWest;
                }
                else
                {
                    arrowDirection = ArrowDirection.ToEast;
                }
            }
            else if (pointFrom.X < pointTo.X)
            {
                // down / right diagonal
                using (Pen linePen = new Pen(mLineColor))
                {
                    // pointTo lies right of pointFrom, either above or below it.
                    if (drawAlternateRoute)
                    {
                        if (!doubleBend)
                        {
                            // Horizontal leg first, then vertical into pointTo, so the arrow takes
                            // the direction of that vertical leg.
                            grfx.DrawLine(linePen, pointFrom, new Point(pointTo.X, pointFrom.Y));
                            grfx.DrawLine(linePen, new Point(pointTo.X, pointFrom.Y), pointTo);
                        }
                        else
                        {

                            // Vertical, horizontal, vertical, crossing over at half the Y
                            // distance; from (0,0) to (100,40) mid is 20. Integer division rounds
                            // toward zero.
                            int mid = ((pointTo.Y - pointFrom.Y) / 2) + pointFrom.Y;
                            grfx.DrawLine(linePen, pointFrom, new Point(pointFrom.X, mid));
                            grfx.DrawLine(linePen, pointTo, new Point(pointTo.X, mid));
                            grfx.DrawLine(linePen, new Point(pointFrom.X, mid), new Point(pointTo.X, mid));
                        }
                        if (pointFrom.Y < pointTo.Y)
                        {
                            arrowDirection = ArrowDirection.ToSouth;
                        }
                        else
                        {
                            arrowDirection = ArrowDirection.ToNorth;
                        }
                    }
                    else
                    {
                        if (!doubleBend)
                        {
                            // Vertical leg first, then horizontal to the right, so the arrow uses
                            // the ToWest shape that points right.
                            grfx.DrawLine(linePen, pointFrom, new Point(pointFrom.X, pointTo.Y));
                            grfx.DrawLine(linePen, new Point(pointFrom.X, pointTo.Y), pointTo);
                        }
                        else
                        {

                            // Horizontal, vertical, horizontal, crossing over at half the X
                            // distance; from (0,0) to (100,40) mid is 50. Both variants end moving
                            // right, hence ToWest.
                            int mid = ((pointTo.X - pointFrom.X) / 2) + pointFrom.X;
                            grfx.DrawLine(linePen, pointFrom, new Point(mid, pointFrom.Y));
                            grfx.DrawLine(linePen, pointTo, new Point(mid, pointTo.Y));
                            grfx.DrawLine(linePen, new Point(mid, pointFrom.Y), new Point(mid, pointTo.Y));
                        }
                        arrowDirection = ArrowDirection.ToWest;
                    }
                }
            }
            else if (pointFrom.X > pointTo.X)
            {
                // down / left diagonal
                using (Pen linePen = new Pen(mLineColor))
                {
                    // pointTo lies left of pointFrom. Unlike the rightward case, the alternate
                    // double bend here splits on X, not Y.
                    if (drawAlternateRoute)
                    {
                        if (!doubleBend)
                        {
                            grfx.DrawLine(linePen, pointFrom, new Point(pointTo.X, pointFrom.Y));
                            grfx.DrawLine(linePen, new Point(pointTo.X, pointFrom.Y), pointTo);
                        }
                        else
                        {
                            // mid is measured from pointTo; from (100,0) to (0,40) it is 50.
                            int mid = ((pointFrom.X - pointTo.X) / 2) + pointTo.X;
                            grfx.DrawLine(linePen, pointFrom, new Point(mid, pointFrom.Y));
                            grfx.DrawLine(linePen, pointTo, new Point(mid, pointTo.Y));
                            grfx.DrawLine(linePen, new Point(mid, pointFrom.Y), new Point(mid, pointTo.Y));
                        }
                        // The double bend ends in a leftward horizontal leg, so its arrow points
                        // to smaller X.
                        if (doubleBend)
                        {
                            arrowDirection = ArrowDirection.ToEast;
                        }
                        else if (pointFrom.Y > pointTo.Y)
                        {
                            // The single bend ends with a vertical leg, so its direction depends
                            // on whether pointTo is above or below.
                            arrowDirection = ArrowDirection.ToNorth;
                        }
                        else
                        {
                            arrowDirection = ArrowDirection.ToSouth;
                        }
                    }
                    else
                    {
                        // This route ignores doubleBend: it always goes vertical, then horizontal
                        // to the left, and ends in the ToEast shape.
                        grfx.DrawLine(linePen, pointFrom, new Point(pointFrom.X, pointTo.Y));
                        grfx.DrawLine(linePen, new Point(pointFrom.X, pointTo.Y), pointTo);
                        arrowDirection = ArrowDirection.ToEast;
                    }
                }
            }

            // draw dot at start of line
            if (lineStyle == LineStyle.DotLine || lineStyle == LineStyle.DotLineArrow)
            {
                using (Brush b = new SolidBrush(mLineColor))
                {
                    // Draws a 3x3 square in the line colour, centred on pointFrom.
                    grfx.FillRectangle(b, new Rectangle(new Point(pointFrom.X - 1, pointFrom.Y - 1), new Size(3, 3)));
                }
            }
            // draw arrow at end of line
            if (lineStyle == LineStyle.LineArrow || lineStyle == LineStyle.DotLineArrow)
            {
                // The arrow is anchored at pointTo, so it sits at the end of the last leg.
                drawArrowToLine(grfx, arrowDirection, pointTo, arrowOffset);
            }
        }
    }
}
