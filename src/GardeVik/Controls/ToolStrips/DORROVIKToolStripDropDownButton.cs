/*
 * Paints a toolstrip drop-down button by hand: the renderer background first, then a down arrow
 * near the right edge, an optional image, and finally the text, clipped with an ellipsis.
 */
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

      var bounds = new Rectangle(Point.Empty, Size);

      // The arrow takes a 4 pixel strip that ends 4 pixels before the right edge of the
      // button.
      var arrowRec = new Rectangle(bounds.Width - 8, bounds.Y,
        4, bounds.Height);

      renderer.DrawArrow(new ToolStripArrowRenderEventArgs(graph, this,
        arrowRec, ForeColor, ArrowDirection.Down));

      // The text starts after the image. For example, a 16-pixel-wide image gives offset 14, and
      // on a 60-pixel button the text area is then 42 pixels wide (60 - 14 - 4).
      int offset = 0;
      if (Image != null)
      {
        renderer.DrawItemImage(new ToolStripItemImageRenderEventArgs(graph, this,
          new Rectangle(new Point(bounds.X + 1, bounds.Y + 3), Image.Size)));
        offset = Image.Size.Width - 2;
      }

      var textArea = new Rectangle(offset, bounds.Y,
        bounds.Width - offset - 4, bounds.Height);

      renderer.DrawItemText(new ToolStripItemTextRenderEventArgs(graph, this, Text,
        textArea, ForeColor, Font, TextFormatFlags.EndEllipsis |
          TextFormatFlags.VerticalCenter));
    }
  }
}
