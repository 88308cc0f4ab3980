using DevExpress.XtraBars;

namespace RaceCon.GuiLayer.Ribbon
{
  /// <summary>
  /// A ribbon button that can stay pressed (Check: each click toggles Down) or stand for another
  /// item (Hoster: each click also clicks Visitor). RCRibbonControl gives these buttons the links
  /// that do it.
  /// </summary>
  public class BarButtonItemEx : BarButtonItem
  {
    public bool Check { get; set; }

    public bool Hoster { get; set; }

    public BarItem Visitor { get; set; }
  }
}
