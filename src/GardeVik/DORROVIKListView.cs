/*
 * A ListView that double-buffers its painting. When grid lines are shown, it redraws fully on each
 * vertical scroll message before the base class handles that message.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GardeVik
{
  public class MSRListView : ListView
  {
    private const int WM_VSCROLL = 0x115;

    public MSRListView()
    {
      //too prevent flickering 
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void WndProc(ref Message message)
    {
      try
      {
        switch (message.Msg)
        {
          case WM_VSCROLL:
            if (GridLines)
            {
              this.Refresh();
            }
            break;
        }
      }
      finally
      {
        // Placed in finally so the message always reaches the base handler, even if Refresh
        // throws.
        base.WndProc(ref message);
      }
    }
  }
}
