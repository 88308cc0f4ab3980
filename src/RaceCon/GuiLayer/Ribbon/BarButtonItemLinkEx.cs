/*
 * Toggles Down for Check buttons and forwards the click to Visitor for Hoster buttons, then runs
 * the normal link click.
 */
using DevExpress.XtraBars;

namespace RaceCon.GuiLayer.Ribbon
{
  internal sealed class BarButtonItemLinkEx : BarButtonItemLink
  {
    public BarButtonItemLinkEx(BarItemLinkReadOnlyCollection coll, BarItem AItem, object ALinkedObject) : base(coll, AItem, ALinkedObject) { }

    protected override void OnLinkClick()
    {
      var btn = Item as BarButtonItemEx;
      if (btn != null)
      {
        if (btn.Check)
          btn.Down = !btn.Down;
        if (btn.Hoster && btn.Visitor != null)
          btn.Visitor.PerformClick();
      }
      // Runs last, so click handlers already see the toggled Down state.
      base.OnLinkClick();
    }
  }
}
