/*
 * Paints fixed-layout display widgets onto a WinForms paint surface: a framed alphanumeric box and
 * a bar graph, each with an optional title band. Both widget methods first fill the whole clip
 * rectangle with the border background. They then draw their content in a rectangle inset by one
 * grid cell, and call DrawBorderTitle last so the frame and title land on top. All text, including
 * bar tick labels, goes through DrawTextView, which rasterises glyphs from a bitmap font's packed
 * bit rows into an off-screen image and scales it into place. Source pixel sizes are divided by
 * the factor argument, and bar positions come from CalcBargraphGeometry, which maps values
 * linearly onto pixels and clamps them with Bound.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.DisplayRenderer.Fonts;
using static System.Math;

namespace RaceCon.DisplayRenderer
{
    public static class Draw
    {
        #region Const
        /// <summary>
        /// Grid cell size in source pixels; widget content is inset by one cell on each side after
        /// dividing by the scale factor, e.g. 8 and 16 become 4 and 8 at factor 2.
        /// </summary>
        private const int DISP_GRID_X            = 8;
        private const int DISP_GRID_Y            = 16;
        /// <summary>
        /// Frame pen width in source pixels; DrawBorderTitle divides it by factor.Y, while the tick
        /// lines in DrawBargraph use it unscaled.
        /// </summary>
        private const int DISP_FRAME_WIDTH       = 2;
        /// <summary>
        /// Insets of the inner and outer frame lines from the clip edge; at factor 2 the int
        /// truncation turns 9 into 4 and 5 into 2.
        /// </summary>
        private const int DISP_FRAME_INNERLINE_OFS     = 9;
        private const int DISP_FRAME_OUTERLINE_OFS     = 5;
        #endregion
        
        #region Border with Title drawing methods
        /// <summary>
        /// Draws the frame selected by type.style inside the clip rectangle and, when titleText is
        /// non-empty, a centred title across the top strip; it paints no background, so callers
        /// fill first and call this last. An unsupported style throws NotSupportedException after
        /// the outer line has already been drawn.
        /// </summary>
        public static void DrawBorderTitle(
            System.Windows.Forms.PaintEventArgs e,
            BaseDecoType type,
            FontSize font,
            string titleText,
            PointF factor
            )
        {

            Color borderFGColor     = type.BorderFGCol.ToColor();
            // Rectangle is a value type, so the Inflate calls below change only this local copy
            // and not e.ClipRectangle.
            Rectangle clientRect    = e.ClipRectangle;

            // Draw background
            if( type.style != StyleType.none )
            {
                // The pen width is scaled by factor.Y only; with factor (2,2) it is 1 pixel.
                using(Pen pen = new Pen(borderFGColor, DISP_FRAME_WIDTH / factor.Y))
                {

                    // Every framed style draws this outer line, inset by the outer offset; the
                    // switch then adds at most one more rectangle.
                    Rectangle innerRect = clientRect;
                    innerRect.Inflate(
                        -(int)(DISP_FRAME_OUTERLINE_OFS / factor.X),
                        -(int)(DISP_FRAME_OUTERLINE_OFS / factor.Y)
                        );

                    e.Graphics.DrawRectangle(pen, innerRect);

                    switch(type.style)
                    {
                    // Double line: the second rectangle is inset by the larger inner offset on all
                    // sides, giving two nested frames.
                    case StyleType.double_line:
                        clientRect.Inflate(
                            -(int)(DISP_FRAME_INNERLINE_OFS  / factor.X),
                            -(int)(DISP_FRAME_INNERLINE_OFS  / factor.Y)
                            );

                        e.Graphics.DrawRectangle(pen, clientRect);
                        break;
                    // Inset more horizontally than vertically, so this rectangle's top and bottom
                    // edges coincide with the outer line while its sides are drawn further in.
                    case StyleType.single_top:
                        clientRect.Inflate(
                            -(int)(DISP_FRAME_INNERLINE_OFS / factor.X),
                            -(int)(DISP_FRAME_OUTERLINE_OFS / factor.Y)
                            );
                        e.Graphics.DrawRectangle(pen, clientRect);
                        break;
                    // Mirror of single_top: the sides coincide with the outer line and the top and
                    // bottom edges are drawn further in.
                    case StyleType.single_side:
                        clientRect.Inflate(
                            -(int)(DISP_FRAME_OUTERLINE_OFS / factor.X),
                            -(int)(DISP_FRAME_INNERLINE_OFS / factor.Y)
                            );
                        e.Graphics.DrawRectangle(pen, clientRect);
                        break;
                    case StyleType.single_line:
                        // inner single line no need to adjust.
                        break;
                    default:
                        throw new NotSupportedException(type.style.ToString());
                    
                    } // switch
                } //pen
            }

            if(!string.IsNullOrEmpty(titleText))
            {
                // Draw title
                int titleHeight = (int)Round(
                    BoschFonts.GetFont(font).GetTextHeight(titleText, factor)
                    );

                // The title box is the full-width top strip of the clip rectangle, so MiddleCenter
                // centres the text in that strip rather than in the whole widget.
                PaintEventArgs titleArgs = new PaintEventArgs(
                    e.Graphics,
                    new Rectangle(
                        e.ClipRectangle.Location,
                        new Size(
                            e.ClipRectangle.Width,
                            titleHeight)
                        )
                    );

                Color titleFGCol = type.TitleFGCol.ToColor();
                Color titleBGCol = type.TitleBGCol.ToColor();

                // drawBackColor is true, so the title background fills only the text's own bitmap
                // box, not the whole strip.
                DrawTextView(
                    titleArgs,
                    titleText,
                    titleFGCol,
                    titleBGCol,
                    FontSize.tiny,
                    true,
                    ContentAlignment.MiddleCenter,
                    factor);
            }
        }

        #endregion
        #region Alpha Numeric drawing methods
        /// <summary>
        /// Paints a boxed text field: border background over the whole clip, then a text background
        /// rectangle inset by one grid cell, then the aligned text inside it, and finally frame and
        /// title on top. All colours and the frame style come from style.AlphaNumDeco.
        /// </summary>
        public static void DrawAlphaNum(
            System.Windows.Forms.PaintEventArgs e,
            DecoTypes.DecoType style,
            ContentAlignment alignment,
            FontSize font,
            string titleText,
            string text,
            PointF factor

            )
        {
                // Set before any text is drawn so the DrawImage scaling inside DrawTextView uses
                // bicubic filtering; the setting stays on the caller's Graphics afterwards.
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                DrawBorderBackGround(e, style.AlphaNumDeco );

                #region Draw text background and inner box
                Rectangle clientRect = e.ClipRectangle;
            
                // At factor (1,1) this shrinks the rectangle by 8 on the left and right and by 16
                // on top and bottom; at factor (2,2) by 4 and 8.
                clientRect.Inflate(
                    -(int)Round(DISP_GRID_X / factor.X),
                    -(int)Round(DISP_GRID_Y / factor.Y));

            
                    Color textFrontColor    = style.AlphaNumDeco.TextFGCol.ToColor();
                    Color textBackColor     = style.AlphaNumDeco.TextBGCol.ToColor();

                    using(SolidBrush brush = new SolidBrush(textBackColor))
                    {
                        e.Graphics.FillRectangle(brush, clientRect);
                    }
                #endregion

                // The same inset rectangle is rebuilt as the text box; DrawTextView aligns within
                // it and clips to it.
                clientRect = e.ClipRectangle;
                clientRect.Inflate(
                    -(int)Round(DISP_GRID_X / factor.X),
                    -(int)Round(DISP_GRID_Y / factor.Y));
                
                PaintEventArgs env = new PaintEventArgs(
                    e.Graphics,
                    clientRect
                    );

                // drawBackColor is false because the whole inset area was already filled with the
                // text background above.
                DrawTextView(
                    env,
                    text,
                    textFrontColor,
                    textBackColor,
                    font,
                    false,
                    alignment,
                    factor);

                // Called last so frame lines that fall inside the text area, such as the inner
                // line at offset 9 against the 8-pixel grid inset, stay visible over the text.
                DrawBorderTitle(
                    e,
                    style.AlphaNumDeco,
                    FontSize.tiny,
                    titleText, factor
                    );
            

        } // DrawAlphaNum
        #endregion
        #region Bargraph drawing methods
        /// <summary>
        /// Paints a bar graph for value on the scale min..max in one of four orientations. Low and
        /// high limits come from the optional lower and upper decoration styles. When the value is
        /// at or beyond one of them, that style's colours replace the normal ones for border, bar
        /// background, bar and ticks. In stacked mode the bar part below the low limit and the part
        /// past the high limit are coloured with the limit colours wherever the value is.
        /// </summary>
        public static void DrawBargraph(
            System.Windows.Forms.PaintEventArgs e, // Function arguments
            DecoTypes.DecoType style,
            DecoULType lowerDecoStyle,
            DecoULType upperDecoStyle,
            string titleText,
            bool drawTicks,
            BarGraphStyle bgStyle,
            OrientationType orientation,
            BarTicks tickList,
            PointF factor,
            double value,
            double min,
            double max
            )
        {
            
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // A missing limit style becomes the extreme double value, so the comparisons below
                // stay false for any ordinary value.
                double limitLow     = lowerDecoStyle != null ? lowerDecoStyle.Limit : double.MinValue;
                double limitHigh    = upperDecoStyle != null ? upperDecoStyle.Limit : double.MaxValue;

                // Reaching a limit counts as crossing it: with a low limit of 10, a value of 10
                // already sets valueIsLow.
                bool valueIsLow     = value <= limitLow;
                bool valueIsHigh    = value >= limitHigh;

                BaseDecoType borderStyle = style.BarGraphDeco;

                // If both limits are crossed, the lower style wins; the same low-first order is
                // used for the bar background, the solid bar and the tick colour below.
                if( lowerDecoStyle != null &&
                    valueIsLow )
                {
                    borderStyle = lowerDecoStyle.BarGraphDeco;
                }
                else if( upperDecoStyle != null &&
                         valueIsHigh )
                {
                    borderStyle = upperDecoStyle.BarGraphDeco;
                }

                DrawBorderBackGround(e, borderStyle );

                BoschBaseFont scaleFont = BoschFonts.GetFont(FontSize.tiny);

                bool horizontal = orientation == OrientationType.hori_lr ||
                    orientation == OrientationType.hori_rl;

                Rectangle clientRect = e.ClipRectangle;

                clientRect.Inflate(
                    -(int)Round(DISP_GRID_X / factor.X),
                    -(int)Round(DISP_GRID_Y / factor.Y));

                // adjust clientRect so it only draws in the bargraph
                if( !horizontal )
                {
                    // Vertical bars with ticks lose another grid cell on each side;
                    // CalcBargraphGeometry puts the labels at the right edge of the resulting
                    // rectangle, so they fall into that freed strip.
                    if( drawTicks )
                    {
                        clientRect.Inflate(-(int)Round(DISP_GRID_X / factor.X), 0);
                    }
                    // Moves the bar down and shortens it by the tiny font height minus one grid
                    // cell, e.g. a font height of 20 at factor 1 gives 20 - 16 = 4 pixels; the
                    // amount is the same even when titleText is empty.
                    int titleHeight= (int)BoschFonts.GetFont(FontSize.tiny).GetTextHeight(titleText, factor) - (int)Round(DISP_GRID_Y / factor.Y);
                    clientRect.Offset(0, titleHeight);
                    clientRect.Height -= titleHeight;
                }
                else // horizontal
                {
                    // Horizontal bars drop from the top by half a grid cell with ticks or by three
                    // quarters without; a 16-pixel cell at factor 1 gives 8 or 12 pixels.
                    int gridHeight = (int)Round(DISP_GRID_Y / factor.Y);
                    if(drawTicks)
                    {
                        int barDrop = gridHeight >> 1;
                        clientRect.Offset(0, barDrop);
                        clientRect.Height -= barDrop;
                    }
                    else
                    {
                        int barDrop = 3 * (gridHeight >> 2);
                        clientRect.Offset(0, barDrop);
                        clientRect.Height -= barDrop;
                    }
                }
            
                Point[] scalePos = null;
                int[] steps = null;

                // Converts value and both limits from scale units to pixel coordinates in
                // clientRect; after this call limitLow and limitHigh hold pixel positions, and
                // scalePos and steps are filled only when drawTicks is true.
                double valuePosition = CalcBargraphGeometry(
                    clientRect,
                    factor,
                    orientation,
                    drawTicks,
                    tickList,
                    value,
                    min,
                    max,
                    ref limitLow,
                    ref limitHigh,
                    out scalePos,
                    out steps
                    );

                // Vertical bars use clientRect unchanged; horizontal bars with ticks lose a top
                // strip one label high, which is where the tick labels are placed.
                Rectangle barRect = clientRect;
            
                // create bargraph clipping rect
                if(horizontal)
                {
                    int clipHeight = drawTicks ?
                        (int)Round(scaleFont.GetTextHeight("0", factor)) : 0;
                
                    barRect.Offset(0, clipHeight);
                    barRect.Height -= clipHeight;

                }

                // Keeps the value's pixel inside the bar, so values outside min..max draw a full
                // or empty bar instead of spilling over.
                if(horizontal)
                {
                    Bound(ref valuePosition, barRect.Left, barRect.Right);
                }
                else
                {
                    Bound(ref valuePosition, barRect.Top, barRect.Bottom);
                }
            
                #region Draw colored background
                Color barBackgroundColor = style.BarGraphDeco.BarBGCol.ToColor();
                Color barLowBackgroundColor = (valueIsLow && lowerDecoStyle != null) ? 
                    lowerDecoStyle.BarGraphDeco.BarBGCol.ToColor() : barBackgroundColor;
                Color barHighBackgroundColor = (valueIsHigh && upperDecoStyle != null) ?
                    upperDecoStyle.BarGraphDeco.BarBGCol.ToColor() : barBackgroundColor;

                using(Brush brush = new SolidBrush(
                    valueIsLow  ? barLowBackgroundColor :
                        valueIsHigh ? barHighBackgroundColor : barBackgroundColor))
                {

                    e.Graphics.FillRectangle(brush, barRect);

                } // fillrectangle

                #endregion
                #region Draw bargraph
            
                Rectangle barFGRect         = barRect;
                Rectangle barFGStackedLow   = Rectangle.Empty;
                Rectangle barFGStackedHigh  = Rectangle.Empty;


                Color barFGColor = style.BarGraphDeco.BarFGCol.ToColor();
                Color barLowFGColor;
                Color barHighFGColor;

                // In stacked mode the limit colours are taken whenever the limit style exists,
                // because the stacked segments are coloured regardless of the value; in solid mode
                // they apply only once the value has crossed that limit.
                if ((valueIsLow && lowerDecoStyle != null) || 
                    (bgStyle == BarGraphStyle.stacked && lowerDecoStyle != null))
                    barLowFGColor = lowerDecoStyle.BarGraphDeco.BarFGCol.ToColor();
                else barLowFGColor = barFGColor;

                if ((valueIsHigh && upperDecoStyle != null) || 
                    (bgStyle == BarGraphStyle.stacked && upperDecoStyle != null))
                    barHighFGColor = upperDecoStyle.BarGraphDeco.BarFGCol.ToColor();
                else barHighFGColor = barFGColor;

                switch(orientation)
                {
                // Bar grows rightwards from barRect.Left, e.g. Left 10 and value pixel 110 give
                // width 100. Stacked example with limit pixels 50 and 170 and value 190: full bar
                // 10-190, low segment 10-50, high segment 170-190.
                case OrientationType.hori_lr:
                    barFGRect.Width = (int)valuePosition - barRect.Left;

                    if( bgStyle == BarGraphStyle.stacked)
                    {
                        barFGStackedLow             = barFGRect;
                        barFGStackedLow.Width       = valuePosition > limitLow ?
                            (int)(limitLow - barRect.Left) : barFGRect.Width;

                        barFGStackedHigh            = valuePosition > limitHigh ?
                            new Rectangle(
                                (int)limitHigh,
                                barRect.Top,
                                (int)(valuePosition - limitHigh),
                                barRect.Height) : Rectangle.Empty;
                    }
                    break;
                // Bar grows leftwards from barRect.Right, so it starts at the value pixel. The
                // stacked low segment runs from the low-limit pixel to the right edge, or is the
                // whole bar when the value has not passed it. The high segment spans from the
                // value pixel to the high-limit pixel while the value lies left of that limit.
                case OrientationType.hori_rl:
                    barFGRect = new Rectangle(
                        (int)valuePosition,
                        barRect.Top,
                        barRect.Right - (int)valuePosition,
                        barRect.Height);
                
                    if( bgStyle == BarGraphStyle.stacked )
                    {
                        barFGStackedLow         = valuePosition < limitLow ?
                            new Rectangle(
                                (int)limitLow,
                                barRect.Top,
                                (int)(barRect.Right - limitLow),
                                barRect.Height
                            ) : barFGRect;

                        barFGStackedHigh        = valuePosition < limitHigh ?
                            new Rectangle(
                                (int)valuePosition,
                                barRect.Top,
                                (int)(limitHigh - valuePosition),
                                barRect.Height
                            ) : Rectangle.Empty;
                    }
                    break;
                // Top-to-bottom counterpart of hori_lr: heights replace widths and barRect.Top
                // replaces Left.
                case OrientationType.vert_tb:
                    barFGRect.Height     = (int)valuePosition - barRect.Top;
                
                    if( bgStyle == BarGraphStyle.stacked )
                    {
                        barFGStackedLow      = barFGRect;
                        barFGStackedLow.Height = valuePosition > limitLow ?
                            (int)(limitLow - barRect.Top) : barFGRect.Height;

                        barFGStackedHigh     =  valuePosition > limitHigh ?
                            new Rectangle(
                                barRect.Left,
                                (int)limitHigh,
                                barRect.Width,
                                (int)(valuePosition - limitHigh)
                            ) : Rectangle.Empty;
                    }
                    break;
                // Bottom-to-top counterpart of hori_rl, measured upwards from barRect.Bottom.
                case OrientationType.vert_bt:
                    barFGRect = new Rectangle(
                        barRect.Left,
                        (int)valuePosition,
                        barRect.Width,
                        barRect.Bottom - (int)valuePosition);
                
                    if( bgStyle == BarGraphStyle.stacked )
                    {
                        barFGStackedLow = valuePosition < limitLow ?
                            new Rectangle(
                                barRect.Left,
                                (int)limitLow,
                                barRect.Width,
                                (int)(barRect.Bottom - limitLow)
                            ) : barFGRect;

                        barFGStackedHigh = valuePosition < limitHigh ?
                            new Rectangle(
                                barRect.Left,
                                (int)valuePosition,
                                barRect.Width,
                                (int)(limitHigh - valuePosition)
                            ) : Rectangle.Empty;
                    }
                    break;
                }

            
                // Solid fills the whole bar in one colour chosen low-first; stacked paints the
                // full bar in the normal colour, then the low and high segments over it, and an
                // Empty segment covers no area.
                switch(bgStyle)
                {
                case BarGraphStyle.solid:
                    using(Brush brush = new SolidBrush(
                        valueIsLow ? barLowFGColor : 
                            valueIsHigh ? barHighFGColor :barFGColor))
                    {
                        e.Graphics.FillRectangle(brush, barFGRect);
                    }
                    break;
                case BarGraphStyle.stacked:

                    using(Brush brush = new SolidBrush(barFGColor))
                    {
                        e.Graphics.FillRectangle(brush, barFGRect);
                    }
                    using(Brush brush = new SolidBrush(barLowFGColor))
                    {
                        e.Graphics.FillRectangle(brush, barFGStackedLow);
                    }

                    using(Brush brush = new SolidBrush( barHighFGColor))
                    {
                        e.Graphics.FillRectangle(brush, barFGStackedHigh);
                    }
                    break;
                }
                #endregion
                #region Draw ticks

                if(drawTicks)
                {
                    // Tick colour follows the same low-first choice as the border style.
                    Color tickColor = valueIsLow ? lowerDecoStyle.BarGraphDeco.TicksCol.ToColor(
                        ) : valueIsHigh ? upperDecoStyle.BarGraphDeco.TicksCol.ToColor(
                        ) : style.BarGraphDeco.TicksCol.ToColor();
                    using(Brush lineBrush = new SolidBrush(tickColor))
                    {
                        // This pen width is not divided by factor, unlike the frame pen in
                        // DrawBorderTitle.
                        using(Pen linePen = new Pen(lineBrush, DISP_FRAME_WIDTH))
                        {
                            for(int z=0; z < tickList.Count; z++)
                            {

                                BarTick tick = tickList[z];

                                // Each label box starts at the position from CalcBargraphGeometry,
                                // which already centres it on its tick, and is as wide as the
                                // label and as high as one digit.
                                PaintEventArgs args = new PaintEventArgs(
                                    e.Graphics,
                                    new Rectangle(
                                        scalePos[z],
                                        new Size(
                                            (int)Round(scaleFont.GetTextWidth(
                                                tick.ValueText, factor
                                                )),
                                            (int)Round(scaleFont.GetTextHeight(
                                                "0", factor))
                                        )));

                                // drawBackColor is false, so only glyph pixels are coloured; the
                                // background argument is unused in that case.
                                DrawTextView(args,
                                    tick.ValueText,
                                    tickColor,
                                    tickColor,
                                    FontSize.tiny,
                                    false,
                                    ContentAlignment.TopCenter,
                                    factor);

                                // Horizontal bars get a vertical line through the bar at steps[z];
                                // vertical bars get a horizontal line across it.
                                if(horizontal)
                                {
                                    e.Graphics.DrawLine(linePen,
                                        steps[z], barRect.Top, steps[z], barRect.Bottom); // line down
                                }
                                else
                                {
                                    e.Graphics.DrawLine(linePen,
                                        barRect.Left, steps[z], barRect.Right, steps[z]); // line across
                                }
                            
                            } // for each step
                        } // pen
                    
                    } // brush

                } // draw ticks
            
                #endregion

                // The border style chosen from the limits also sets the frame and title colours.
                DrawBorderTitle(
                    e,
                    borderStyle,
                    FontSize.tiny,
                    titleText,
                    factor);
            
        } // DrawBarGraph
        #endregion

        #region Text drawing methods

        /// <summary>
        /// Renders text from a bitmap font into a temporary bitmap at the font's native pixel size.
        /// It then draws that bitmap scaled to the factor-adjusted size into e.ClipRectangle at the
        /// requested alignment, clipped to that rectangle. Returns without drawing when the text
        /// has no measurable height or width.
        /// </summary>
        public unsafe static void DrawTextView(
            System.Windows.Forms.PaintEventArgs e, // Function arguments
            string text,
            Color color,
            Color backColor,
            FontSize fontSize,
            bool drawBackColor,
            ContentAlignment alignment,
            PointF factor
            )
        {
            BoschBaseFont font = BoschFonts.GetFont(fontSize);
            // The height depends only on the font and factor.Y, so it is zero only when FontHeight
            // / factor.Y rounds to 0.
            int drawHeight = (int)Round(font.GetTextHeight(text, factor));

            if(drawHeight == 0)
                return;

            StringBuilder txt = new StringBuilder(text);
            // Characters outside the font's range add no width, so text made only of such
            // characters returns at the next check; a null text gives an empty builder and returns
            // there too.
            int drawWidth = (int)Round(font.GetTextWidth(txt, factor));

            if(drawWidth == 0 || txt.Length == 0)
                return;
            
            // Multiplying back by the factor recovers about the native glyph size: a width sum of
            // 40 at factor.X 2 gives drawWidth 20 and a 40-pixel bitmap, so each font bit maps to
            // one bitmap pixel.
            int bitmapWidth = (int)Round(drawWidth * factor.X);
            int bitmapHeight = (int)Round(drawHeight * factor.Y);

            Rectangle txtBounds = new Rectangle(
                Point.Empty,
                new Size(bitmapWidth, bitmapHeight));

            using(Bitmap image = new Bitmap(
                txtBounds.Width, txtBounds.Height, e.Graphics))
            {
                if(drawBackColor)
                {
                    using(Graphics g = Graphics.FromImage(image))
                    {
                        using(SolidBrush brush = new SolidBrush(backColor))
                        {
                            g.FillRectangle(brush, txtBounds);
                        }
                    }
                }

                // dstLeft is the bitmap column where the current glyph starts; it advances by each
                // drawn glyph's width.
                int dstLeft = 0;
                for(int i=0; i<txt.Length; i++) // loop thru characters
                {
                    ushort current = txt[i];
                    // Unsigned subtraction makes characters below FontFirstChar wrap to large
                    // indices, so the next check skips them along with characters past the table;
                    // it also keeps c + 1 a valid index.
                    ushort c = (ushort)(current - font.FontFirstChar);

                    if(c > font.FontOffsets.Length-2)
                        continue;

                    // Glyph c occupies bit columns FontOffsets[c] up to FontOffsets[c+1] in every
                    // row of the font data.
                    ushort bitsStart = font.FontOffsets[c];
                    int glyphWidth = font.FontOffsets[c+1] - bitsStart;

                    // Start bit offset
                    int x = bitsStart >> 3;

                    fixed(byte* pData = font.FontData)
                    {
                        // One pass per bitmap row; each pass reads the same bit columns one font
                        // row lower, by advancing x by FontBytesPerLine.
                        for(int dstTop = 0; dstTop < bitmapHeight; dstTop++)
                        {
                            int xpos = x;

                            // Bits are read most significant first: bitsStart 13 gives start byte
                            // 1 of the row (x) and mask 128 >> 5 = 4.
                            byte bitsMask = (byte)(128 >> (bitsStart & 7));
                            int xOffset;

                            if (xpos > font.FontData.Length)
                            {
                                continue;
                            }

                            byte bits = pData[xpos++];

                            for(xOffset = 0; xOffset < glyphWidth; xOffset++)
                            {

                                // When the mask has shifted past a byte's last bit, the next byte
                                // is loaded and reading restarts at its top bit.
                                if(bitsMask == 0)
                                {
                                    bitsMask = 128;
                                    bits = pData[xpos++];
                                }

                                // if a bit is set we need to copy the color.
                                if((bits & bitsMask) > 0 && dstLeft < image.Width)
                                {
                                    // Set bits become pixels in the text colour; columns past the
                                    // bitmap's width are dropped.
                                    image.SetPixel(dstLeft, dstTop, color);
                                }

                                bitsMask >>= 1;
                                dstLeft++;

                            } // xOffset

                            x += font.FontBytesPerLine;
                            // Returns to the glyph's first column for the next row.
                            dstLeft -= glyphWidth; // align to left

                        } // dstTop
                        // After all rows, the next glyph starts right after this one.
                        dstLeft += glyphWidth; // go to next char.
                    } //pdata
                } // for each letter
                               
                Rectangle clientRect = e.ClipRectangle;
                Point pt = clientRect.Location;

                // The xxxlarge size is drawn at twice its measured size, so its bitmap is
                // stretched twice as much and alignment uses the doubled size.
                if( fontSize == FontSize.xxxlarge )
                {
                    drawHeight *= 2;
                    drawWidth *= 2;
                }

                // MiddleCenter example: clip Left 0, Width 100 and drawWidth 30 give pt.X = 0 + 50
                // - 15 = 35.
                int halfDrawWidth = drawWidth >> 1, halfDrawHeight = drawHeight >> 1;

                // Left, top and unlisted alignments keep the clip rectangle's top-left corner for
                // the matching axis.
                switch(alignment)
                {
                case ContentAlignment.TopLeft:
                    break;
                case ContentAlignment.TopCenter:
                    pt.X = clientRect.Left + ((clientRect.Width >> 1) - halfDrawWidth);
                    break;
                case ContentAlignment.TopRight:
                    pt.X = clientRect.Right - drawWidth;
                    break;
                case ContentAlignment.MiddleLeft:
                    pt.Y = clientRect.Top + ((clientRect.Height >> 1) - halfDrawHeight);
                    break;
                case ContentAlignment.MiddleCenter:
                    pt.X = clientRect.Left + ((clientRect.Width >> 1) - halfDrawWidth);
                    pt.Y = clientRect.Top + ((clientRect.Height >> 1) - halfDrawHeight);
                    break;
                case ContentAlignment.MiddleRight:
                    pt.X = clientRect.Right - drawWidth;
                    pt.Y = clientRect.Top + ((clientRect.Height >> 1) - halfDrawHeight);
                    break;
                case ContentAlignment.BottomLeft:
                    pt.Y = clientRect.Bottom - drawHeight;
                    break;
                case ContentAlignment.BottomCenter:
                    pt.X = clientRect.Left + ((clientRect.Width >> 1) - halfDrawWidth);
                    pt.Y = clientRect.Bottom - drawHeight;
                    break;
                case ContentAlignment.BottomRight:
                    pt.X = clientRect.Right - drawWidth;
                    pt.Y = clientRect.Bottom - drawHeight;
                    break;
                default:
                    break;
                }

                // Clipping keeps text larger than the box inside it; ResetClip afterwards clears
                // any clip region, including one the caller had set.
                e.Graphics.SetClip(clientRect);
                // The source is the whole native-size bitmap and the destination is drawWidth by
                // drawHeight, so the image is scaled by 1 / factor.
                e.Graphics.DrawImage(image,
                    new Rectangle(pt, new Size(drawWidth,drawHeight)),
                    txtBounds, GraphicsUnit.Pixel);
                e.Graphics.ResetClip();

               

            } //Bitmap

        }


        #endregion

        #region Delphi function replacements

        /// <summary>
        /// Fills the whole clip rectangle with the decoration's border background; both widget
        /// methods call it first so all later drawing lands on top.
        /// </summary>
        private static void DrawBorderBackGround(
            System.Windows.Forms.PaintEventArgs e, // Function arguments
            BaseDecoType type
            )
        {
            Color backgroundColor = type.BorderBGCol.ToColor();

            using(SolidBrush brush = new SolidBrush(backgroundColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }
        #region Bargraph geometry

        /// <summary>
        /// Maps scale values linearly to pixels inside clientRect as display_factor * v +
        /// display_offset. Returns the unclamped value pixel and overwrites limitLow and limitHigh
        /// with their clamped pixels. Only with drawTicks does it fill scalePos with label corners
        /// and steps with tick coordinates, one entry per tick.
        /// </summary>
        private static double CalcBargraphGeometry(
            Rectangle clientRect,
            PointF factor,
            OrientationType orientation,
            bool drawTicks,
            BarTicks tickList,
            double value,
            double min,
            double max,
            ref double limitLow,
            ref double limitHigh,
            out Point[] scalePos, // function specific calculation & variables
            out int[] steps       // function specific calculation & variables
            )
        {


            BoschBaseFont scaleFont = BoschFonts.GetFont(FontSize.tiny);

            scalePos = null;
            steps = null;

            double display_factor   = 0;
            double display_offset   = 0;
            bool isHorizontal = false;


            // When min is not below max, factor and offset stay 0 so every value maps to pixel 0,
            // and isHorizontal stays false, so the limits are clamped to the vertical range.
            if(min < max)
            {
                switch(orientation)
                {
                case OrientationType.hori_lr:
                    // Example: Left 10, Width 200, min 0 and max 100 give factor 2 and offset 10,
                    // so value 50 maps to 110.
                    display_factor = clientRect.Width / (max - min);
                    display_offset = clientRect.Left - (display_factor * min);
                    isHorizontal = true;
                    break;
                case OrientationType.hori_rl:
                    // Reversed axes use a negative factor anchored at the far edge: Right 210,
                    // Width 200, min 0 and max 100 give factor -2 and offset 210, so min maps to
                    // 210 and max to 10.
                    display_factor = clientRect.Width / (min - max);
                    display_offset = clientRect.Right - (display_factor * min);
                    isHorizontal = true;
                    break;
                case OrientationType.vert_tb:
                    display_factor = clientRect.Height / (max - min);
                    display_offset = clientRect.Top - (display_factor * min);
                    break;
                case OrientationType.vert_bt:
                    display_factor = clientRect.Height / (min - max);
                    display_offset = clientRect.Bottom - (display_factor * min);
                    break;
                default:
                    // THIS SHOULD NOT HAPPEN!
                    throw new NotSupportedException(orientation.ToString());
                }
            }

            // An absent limit is an extreme double and scaling it can give an infinity, so each
            // limit is first clamped to the short range and then to the rectangle; e.g. -MaxValue
            // times 2 becomes short.MinValue.
            double dlimit = display_factor * limitLow + display_offset;
            Bound(ref dlimit, short.MinValue, short.MaxValue);
            limitLow = Round(dlimit);

            dlimit = display_factor * limitHigh + display_offset;
            Bound(ref dlimit, short.MinValue, short.MaxValue);
            limitHigh = Round(dlimit);


            // After this both limits are pixel positions inside the rectangle, which the stacked
            // segment rectangles in DrawBargraph use directly.
            if(isHorizontal)
            {
                Bound(ref limitLow,
                    clientRect.Left,
                    clientRect.Right);

                Bound(ref limitHigh,
                    clientRect.Left,
                    clientRect.Right
                    );
            }
            else
            {
                Bound(ref limitLow,
                    clientRect.Top,
                    clientRect.Bottom);

                Bound(ref limitHigh,
                    clientRect.Top,
                    clientRect.Bottom);
            }

            // Not clamped here; DrawBargraph clamps it to the bar rectangle, which can be smaller
            // than clientRect.
            double valuePosition = Round(display_factor * value + display_offset);
            if(!drawTicks)
            {
                return valuePosition;
            }


            scalePos = new Point[tickList.Count];
            steps = new int[tickList.Count];

            for(int z = 0; z < tickList.Count; z++)
            {
                BarTick tick = tickList[z];

                double tickPosition = display_factor * tick.Value + display_offset;

                int iStepAndValue;

                if(isHorizontal)
                {
                    // Horizontal labels sit at the top edge, shifted left by half their width to
                    // centre on the tick, e.g. a tick at 110 with a 20-pixel label starts at 100.
                    Bound(ref tickPosition,
                        clientRect.Left,
                        clientRect.Right);

                    int txtWidth = (int)Round(scaleFont.GetTextWidth(tick.ValueText, factor));
                    iStepAndValue = (int)Round(tickPosition);

                    scalePos[z] = new Point(
                        iStepAndValue - (txtWidth >> 1),
                        clientRect.Top);
                }
                else
                {
                    // Vertical labels sit just right of the rectangle, shifted up by half their
                    // height to centre on the tick.
                    Bound(ref tickPosition,
                        clientRect.Top,
                        clientRect.Bottom);
                    int txtHeight = (int)Round(scaleFont.GetTextHeight(tick.ValueText, factor));
                    iStepAndValue = (int)Round(tickPosition);

                    scalePos[z] = new Point(
                        clientRect.Right,
                        iStepAndValue - (txtHeight >> 1));
                }
                // steps holds the tick's pixel along the bar axis, where DrawBargraph draws the
                // tick line.
                steps[z] = iStepAndValue;

            } // for ( z < tickCount)
            return valuePosition;

        } // Calcbargraphgeometry
        /// <summary>
        /// Clamps v to the range mn..mx, e.g. 250 with bounds 10 and 210 becomes 210.
        /// </summary>
        private static void Bound(ref double v, int mn, int mx)
        {

            v = v < mn ? mn : v > mx ? mx : v;
        }

        #endregion
        #endregion

    }

}
