/*
 * Ribbon control that installs RCRibbonBarManager and skips all painting while the selected page
 * has no category.
 */
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace RaceCon.GuiLayer.Ribbon
{
  public sealed class RCRibbonControl : RibbonControl
  {
    protected override RibbonBarManager CreateBarManager() => new RCRibbonBarManager(this);

    protected override void OnPaint(PaintEventArgs e)
    {
      if (SelectedPage != null && SelectedPage.Category == null)
        return;
      base.OnPaint(e);
    }
  }
}
