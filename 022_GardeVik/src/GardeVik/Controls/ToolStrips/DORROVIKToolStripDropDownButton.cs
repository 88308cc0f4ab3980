using System.Drawing;
using System.Windows.Forms;

namespace GardeVik.Controls.ToolStrips
{
  public class DORROVIKToolStripDropDownButton : ToolStripDropDownButton
  {
    protected override void OnPaint(PaintEventArgs e)
    {
      var graph = e.Graphics;
      ToolStripRenderer renderer = Parent.Renderer;
      renderer.DrawDropDownButtonBackground(new ToolStripItemRenderEventArgs(graph, this));

      // The arrow takes a 4 pixel strip that ends 4 pixels before the right edge of the clip
      // rectangle.
      var arrowRec = new Rectangle(e.ClipRectangle.Width - 8, e.ClipRectangle.Y,
        4, e.ClipRectangle.Height);

      renderer.DrawArrow(new ToolStripArrowRenderEventArgs(graph, this,
        arrowRec, ForeColor, ArrowDirection.Down));

      int offset = 0;
      if (Image != null)
      {
        renderer.DrawItemImage(new ToolStripItemImageRenderEventArgs(graph, this,
          new Rectangle(new Point(e.ClipRectangle.X + 1, e.ClipRectangle.Y + 3), Image.Size)));
        // Text starts two pixels before the image's right edge, so a 16 pixel image gives an
        // offset of 14.
        offset = Image.Size.Width - 2;
      }

      var textArea = new Rectangle(offset, e.ClipRectangle.Y,
        e.ClipRectangle.Width - offset - 4, e.ClipRectangle.Height);

      renderer.DrawItemText(new ToolStripItemTextRenderEventArgs(graph, this, Text,
        textArea, ForeColor, Font, TextFormatFlags.EndEllipsis |
          TextFormatFlags.VerticalCenter));
    }
  }
}
