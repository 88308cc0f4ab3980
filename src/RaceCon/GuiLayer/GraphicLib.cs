using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace RaceCon.GuiLayer
{
    public static class GraphicLib
    {
        private const float DEFAULT_DPI_X = 96;
        private const float DEFAULT_DPI_Y = 96;
        private static float mDpiX = DEFAULT_DPI_X;
        private static float mDpiY = DEFAULT_DPI_Y;
        public static readonly Font SmallFont = new Font("Microsoft Sans Serif", 7.25f, FontStyle.Regular);

        /// <summary>
        /// A radius of 0 or less gives a plain rectangle. Otherwise each corner arc lies in a
        /// square of side 2*radius; with radius 10 the corners are 20x20. The arcs run clockwise
        /// from the top-left, and each segment joins the previous one with a straight edge.
        /// </summary>
        public static GraphicsPath RoundRectangle(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            if (radius <= 0)
            {
                path.AddRectangle(bounds);
            }
            else
            {
                int r2 = radius << 1;
                Rectangle arc = new Rectangle(bounds.X, bounds.Y, r2, r2);
                path.AddArc(arc, 180, 90);

                arc.X = bounds.Right - r2;
                path.AddArc(arc, 270, 90);

                arc.Y = bounds.Bottom - r2;
                path.AddArc(arc, 0, 90);

                arc.X = bounds.Left;
                path.AddArc(arc, 90, 90);

                path.CloseFigure();
            }
            return path;
        }

        /// <summary>
        /// Returns a new bitmap and leaves source unchanged. Returns null when target at location
        /// would reach past source; e.g. a 16x16 target at (20,0) on a 32x32 source needs a width
        /// of 36.
        /// </summary>
        public static Image overlayBitmap(Image source, Image target, Point location)
        {
            if (source.Width < target.Width+location.X || source.Height < target.Height+location.Y) 
            {
                return null;
            }
            Bitmap result = new Bitmap(source);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(target, location.X, location.Y, target.Width, target.Height);
                return result;
            }
        }

        /// <summary>
        /// Returns the bitmap with a number written on it
        /// The number ist overlayed on the source Image
        /// </summary>
        /// <param name="sourceBitmap">the Bitmap where the number will be overlayed on</param>
        /// <param name="number">the number which will be overlayed on the Image</param>
        /// <param name="overlayColor">the background color the number will be overlayed on (alpha may be used)</param>
        /// <returns>the Image with the overlayed string</returns>
        public static Image overlayBitmap(Image sourceBitmap, string number, Color overlayColor)
        {
            using (Bitmap bmpText = new Bitmap(sourceBitmap.Width, sourceBitmap.Height))
            {
                using (Graphics g = Graphics.FromImage(bmpText))
                {

                    SizeF szNr = g.MeasureString(number, SmallFont);
                    // FromArgb replaces overlayColor's alpha with 150 of 255, so the badge is
                    // always partly see-through.
                    using (SolidBrush br = new SolidBrush(Color.FromArgb(150, overlayColor)))
                    {
                        g.FillRectangle(br, sourceBitmap.Width - szNr.Width-1, sourceBitmap.Height - szNr.Height, szNr.Width + 1, szNr.Height-2);
                    }
                    // The black copy, offset one pixel, acts as a shadow; the white copy is drawn
                    // on top of it.
                    g.DrawString(number, SmallFont, Brushes.Black, new PointF(sourceBitmap.Width - szNr.Width-1, sourceBitmap.Height - szNr.Height - 4));
                    g.DrawString(number, SmallFont, Brushes.White, new PointF(sourceBitmap.Width - szNr.Width, sourceBitmap.Height - szNr.Height-3));
                    return overlayBitmap(sourceBitmap, bmpText);
                }
            }
        }

        public static void setAlphaChannel(Bitmap image, Color transparentColor, int tolerance)
        {
            // Tolerance is a percentage of the largest possible summed channel difference, 3*255 =
            // 765; e.g. tolerance 10 gives a threshold of 76.
            int threshold = (int)(tolerance * 765 / 100.0);//3 * 255
            double r1 = transparentColor.R;
            double g1 = transparentColor.G;
            double b1 = transparentColor.B;

            // BitmapData: Specifies the attributes of a bitmap image.
            BitmapData bitmapData = image.LockBits(new Rectangle(Point.Empty, image.Size),
              ImageLockMode.ReadWrite, image.PixelFormat);
            try
            {
                // Get the address of the first line. - With Scan0, the iteration direction is determined.
                IntPtr scan0 = bitmapData.Scan0;
                // Declare an array to hold the bytes of the bitmap. It's better to create the array once here
                // than it is to allocate it repeatedly in the for().
                int length = bitmapData.Stride * image.Height;
                byte[] data = new byte[length];

                // Copy bitmap data into the array.
                System.Runtime.InteropServices.Marshal.Copy(scan0, data, 0, length);

                bool bChanged = false;

                // Bytes per pixel, taken from stride / width; e.g. width 100 and stride 400 give
                // 4. The loop reads bytes as blue, green, red, alpha, so the layout must be 32bpp
                // with alpha in the fourth byte.
                int step = bitmapData.Stride / bitmapData.Width;

                for (int i = 0; i < data.Length; i += step)
                {
                    // Get the colour.
                    int r2 = data[i + 2] - (int)r1;
                    int g2 = data[i + 1] - (int)g1;
                    int b2 = data[i] - (int)b1;
                    // Sum up the absolut difference.
                    int diff = System.Math.Abs(r2) + System.Math.Abs(g2) + System.Math.Abs(b2);

                    if (diff <= threshold)
                    {
                        data[i + 3] = 0;//*(blue green red [alpha])
                        bChanged = true;
                    }
                }
                // Whether changed copy values and create new image.
                if (bChanged == true)
                {
                    System.Runtime.InteropServices.Marshal.Copy(data, 0, scan0, length);
                }
            }
            finally
            {
                // Unlocking inside finally keeps the bitmap usable even when the loop throws.
                image.UnlockBits(bitmapData);
            }
        }

        #region DPI Logic

        #region Bitmap Overlay General

        /// <summary>
        /// Draws foreBitmap over backBitmap and returns backBitmap itself, not a copy.
        /// </summary>
        private static Image overlayBitmap(Image backBitmap, Image foreBitmap)
        {
            using (Graphics g = Graphics.FromImage(backBitmap))
            {
                using (ImageAttributes att = new ImageAttributes())
                {
                    g.DrawImage(foreBitmap, new Rectangle(0, 0, backBitmap.Width, backBitmap.Height),
                                0, 0, backBitmap.Width, backBitmap.Height, GraphicsUnit.Pixel,
                                att);
                    return backBitmap;
                }
            }
        }

        /// <summary>
        ///   Stores internal the new DPI and Scaling Factor
        /// </summary>
        /// <param name="wndHandle"></param>
        public static void RecalculateDpiFactors(System.IntPtr wndHandle)
        {
            // Create new graphics for current screen device 
            if (wndHandle != System.IntPtr.Zero)
            {
                using (Graphics screenGraphics = Graphics.FromHwnd(wndHandle))
                {
                    mDpiX = screenGraphics.DpiX;
                    mDpiY = screenGraphics.DpiY;
                }
            }
        }

        /// <summary>
        /// Scales a value designed at 96 dpi; e.g. 16 at 144 dpi gives 24.
        /// </summary>
        public static float RescaleByDpiX(float baseValue)
        {
            return (baseValue/DEFAULT_DPI_X)*mDpiX;
        }

        public static float RescaleByDpiY(float baseValue)
        {
            return (baseValue/DEFAULT_DPI_Y)*mDpiY;
        }

        #endregion

        #endregion
    }
}
