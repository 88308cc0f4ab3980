/*
 * Wires in the custom ribbon behavior: the manager supplies these helpers, which create
 * BarButtonItemLinkEx links for BarButtonItemEx buttons that have Check or Hoster set, and those
 * links then get BarButtonItemViewInfoEx painting.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Utils;

namespace RaceCon.GuiLayer.Ribbon
{
  internal sealed class RCRibbonBarManagerHelpers : RibbonBarManagerHelpers
  {
    public RCRibbonBarManagerHelpers(RibbonBarManager manager) : base(manager) { }

    public override BarItemLink CreateLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      var btn = item as BarButtonItemEx;
      // Buttons with neither flag get plain links, so their clicks are neither toggled nor
      // forwarded.
      if (btn != null && (btn.Check || btn.Hoster))
        return new BarButtonItemLinkEx(links, item, linkedObject);
      return base.CreateLink(links, item, linkedObject);
    }
  }


  internal sealed class RCRibbonBarManager : RibbonBarManager
  {
    public RCRibbonBarManager(RibbonControl ribbon) : base(ribbon) { }

    protected override RibbonItemViewInfo CreateItemViewInfo(BaseRibbonViewInfo viewInfo, IRibbonItem item)
    {
      // Keyed on the link type, so only links from CreateLink above qualify.
      if (item is BarButtonItemLinkEx)
        return new BarButtonItemViewInfoEx(viewInfo, item);
      return base.CreateItemViewInfo(viewInfo, item);
    }

    protected override BarManagerHelpers CreateHelpers() => new RCRibbonBarManagerHelpers(this);
  }
}
