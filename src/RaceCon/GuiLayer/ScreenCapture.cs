/*
 * Captures screen contents into 24-bit bitmaps, either one per display or the whole virtual screen
 * as one image. On Windows 7 and later monitor bounds come from the display configuration API; on
 * older systems, or when no per-monitor capture succeeds, a single virtual-screen capture is used
 * instead.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik.Win32;

namespace RaceCon.GuiLayer
{
    public static class ScreenCapture
    {
        /// <summary>capture the image of the specified area of the screen.</summary>
        public static Bitmap Capture(Rectangle rc)
        {
            Bitmap bmp = null;

            try
            {
                // Any failure, such as a zero-sized rectangle, disposes the partial bitmap and
                // returns null; on success the caller owns the bitmap.
                bmp = new Bitmap(rc.Width, rc.Height, PixelFormat.Format24bppRgb);
                using (var gr = Graphics.FromImage(bmp))
                {
                    gr.CopyFromScreen(rc.X, rc.Y, 0, 0, rc.Size, CopyPixelOperation.SourceCopy);
                    return bmp;
                }
            }
            catch
            {
                bmp?.Dispose();
            }

            return null;
        }

        static readonly Version Windows7 = new Version(6, 1, 0);

        private static IEnumerable<Rectangle> GetMonitorRectangles ()
        {
            // The calls are paired: the first sizes the path and mode arrays, the second fills
            // them.
            Interop.GetDisplayConfigBufferSizes(Interop.QueryDisplayFlags.DatabaseCurrent, out var pathCount, out var modeCount);

            var paths = new Interop.DisplayConfigPathInfo[pathCount];
            var modes = new Interop.DisplayConfigModeInfo[modeCount];
            Interop.QueryDisplayConfig(Interop.QueryDisplayFlags.DatabaseCurrent, out pathCount, paths, out modeCount, modes, out Interop.DisplayConfigTopologyId _);
            foreach (var modeInfo in modes)
            {
                // Only source modes carry a desktop position and size.
                if (modeInfo.infoType == Interop.DisplayConfigModeInfoType.Source)
                {
                    yield return new Rectangle(modeInfo.sourceMode.position.x, modeInfo.sourceMode.position.y, (int) modeInfo.sourceMode.width, (int) modeInfo.sourceMode.height);
                }
            }
        }

        public static List<Bitmap> CaptureAllScreens()
        {
            // QueryDisplayConfig exists only from Windows 7 (version 6.1) on.
            if (Interop.GetOsVersion() < Windows7)
            {
                return CaptureAllScreens_Old().ToList();
            }

            var result = GetMonitorRectangles().Select(Capture).Where(b => b != null).ToList();
            
            if (!result.Any())
            {
                return CaptureAllScreens_Old().ToList();
            }

            return result;
        }

        internal static IEnumerable<Bitmap> CaptureAllScreens_Old()
        {
            // Yields null if the capture fails.
            yield return Capture(SystemInformation.VirtualScreen);
        }
    }
}
