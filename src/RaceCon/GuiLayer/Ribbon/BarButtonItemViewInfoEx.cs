/*
 * Supplies the skin element that paints BarButtonItemLinkEx links. While the button's Down is set,
 * it returns the skin's button element with a fixed image index; otherwise it returns the default
 * element.
 */
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace RaceCon.GuiLayer.Ribbon
{
  public sealed class BarButtonItemViewInfoEx : RibbonSplitButtonItemViewInfo
  {
    public BarButtonItemViewInfoEx(BaseRibbonViewInfo viewInfo, IRibbonItem item) : base(viewInfo, item) { }

    public override SkinElementInfo GetItemInfo()
    {
      var link = Item as BarButtonItemLinkEx;
      if (link != null && link.Item is BarButtonItemEx btn && btn.Down)
      {
        var info = new SkinElementInfo(RibbonSkins.GetSkin(ViewInfo.Provider)[RibbonSkins.SkinButton]);
        // The bounds must be copied so the element is drawn over this item's area.
        info.Bounds = Bounds;
        info.ImageIndex = 3;
        return info;
      }
      return base.GetItemInfo();
    }
  }
}
