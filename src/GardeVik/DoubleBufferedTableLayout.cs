/*
 * A table layout panel that paints itself through an off-screen buffer, with all painting done in
 * WM_PAINT.
 */
using System.Windows.Forms;

namespace GardeVik
{
    public class DoubleBufferedTableLayout : TableLayoutPanel
    {
        public DoubleBufferedTableLayout()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
