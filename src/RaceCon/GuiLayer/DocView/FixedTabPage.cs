/*
 * A tab page that is never dynamic and keeps a fixed name. It can never be dragged, so drags
 * started on it are refused and SortPages keeps it among the unsorted pages at the front. Its
 * header text comes from the constructor.
 */
using System.ComponentModel;
using System.Drawing;

namespace RaceCon.GuiLayer.DocView
{
  public class FixedTabPage : BaseTabPage
  {
    public FixedTabPage(string text, Image fixedImage)
      : base(false, true, fixedImage)
    {
      this.Text = text;
    }

    public FixedTabPage(string text, IImageProvider boxElement)
      : base(false, true, boxElement)
    {
      this.Text = text;
    }

    /// <summary>
    /// Forwards to the base; the attributes show the text in the designer and serialize it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    [Browsable(true)]
    public sealed override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    public override bool CanBeDragged
    {
      get
      {
        return false;
      }
    }
  }
}
