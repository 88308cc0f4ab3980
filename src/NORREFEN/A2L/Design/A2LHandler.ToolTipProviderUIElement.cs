/*
 * Supplies A2LHandler with an invisible Infragistics UI element whose only job is to show a
 * tooltip, along with status images loaded once from resources and a static flag. The element
 * registers itself as its own tooltip item, turns down every input except tooltip requests and
 * paints no background, so it can sit over other elements and add hover text without changing how
 * they look.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using NORREFEN.A2L;
using NORREFEN.A2L.Design.DetailViews;
using NORREFEN.A2L.Design.Properties;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace NORREFEN.A2L.Design
{
  public partial class A2LHandler : UserControl, IUIElementCreationFilter, IStructureHandler
  {
    #region Class ToolTipProviderUIElement

    private class ToolTipProviderUIElement : UIElement, IToolTipItem
    {
      public ToolTipProviderUIElement(UIElement parent, string msg)
          : base(parent)
      {
        ToolTipItem = this;
        ToolTipMsg = msg;
      }

      string ToolTipMsg;

      /// <summary>
      /// Left empty so the element paints no back color and whatever lies beneath it stays visible.
      /// </summary>
      protected override void DrawBackColor(ref UIElementDrawParams drawParams)
      {
      }

      /// <summary>
      /// Returning false for clicks, key and mouse input lets those reach the elements underneath,
      /// while tooltip requests stop here.
      /// </summary>
      protected override bool WantsInputNotification(UIElementInputType inputType, Point point)
      {
        return inputType == UIElementInputType.ToolTip;
      }

      /// <summary>
      /// An empty or null message returns a fresh ToolTipInfo instead of the default one, so no
      /// text is shown. Otherwise the default info passed in is changed in place and returned.
      /// </summary>
      ToolTipInfo IToolTipItem.GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault)
      {
        if (string.IsNullOrEmpty(ToolTipMsg))
          return new ToolTipInfo();

        toolTipInfoDefault.AutoPopDelay = -1;
        toolTipInfoDefault.ToolTipText = ToolTipMsg;
        return toolTipInfoDefault;
      }
    }
    #endregion



    /// <summary>
    /// Static, so every handler instance shares these images, read from resources once per type.
    /// </summary>
    private static readonly Image ResourceAdded = Resources.added;
    private static readonly Image ResourceMissing = Resources.missing;
    private static readonly Image ResourceRelevantDifferent = Resources.moreDifferent;
    private static readonly Image ResourceIrrelevantDifferent = Resources.different;
    private static readonly Image ResourceUndefined = Resources.undefined;
    private static bool SaveFilteredView = false;

  }
}
