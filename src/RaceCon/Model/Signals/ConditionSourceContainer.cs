using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using RaceCon.Licensing;
using RaceCon.Common;
using RaceCon.GuiLayer;

namespace RaceCon.Model.Signals
{
  /// <summary>
  /// Container class for expression based sources (conditional channels of math channels)
  /// that don't use any pins
  /// </summary>
  public sealed class ConditionSourceContainer : PinLessSourceContainer, IImportElement
  {
    /// <summary>
    /// PinLessSourceContainer objects are sorted third (MeasurementContainer, PinContainer)
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public override int SortLevel
    {
      get
      {
        // Sorts after the math channel container (3120).
        return 3130;
      }
    }

    /// <summary>
    /// Returns a fixed name for the container
    /// </summary>
    /// <returns>Constant "Conditional Channels"</returns>
    [XmlIgnore]
    [Category("Conditional channels properties")]
    [ReadOnly(true)]
    [RaceCon.GuiLayer.Filter]
    public override string Name
    {
      get
      {
        return "Conditional Channels";
      }
      // Assigned names are discarded so that the container always has the same label.
      set
      {
        // not needed, name is hard coded anyway
      }
    }

    /// <summary>
    /// The elements argument is not used; the rows come from the visible output pins of this
    /// container's own channels.
    /// </summary>
    public override void getHTMLTableRepresentation(List<BoxElement> elements, StringBuilder htmlRepresentation)
    {
      // this will never be called for VisibilityType.None
      List<PinChannelMsi> elementsToShow = BoxElement.removeInvisibleObjectsForGUI<PinChannelMsi>(VisibilityType.DataView, this.getBoxElementList<PinChannelMsi>());
      if (elementsToShow.Count == 0)
      {
        // Sorry, nothing to do here...
        return;
      }

      elementsToShow.Sort(BoxElement.boxElementCompare);

      htmlRepresentation.Append(App.Properties.Resources.strHTMLTableStart);
      htmlRepresentation.Append(BoxElement.buildHTMLTableHeader(new string[] { "Name", "Type", "Settings", "Formula" }));

      foreach (PinChannelMsi element in elementsToShow)
      {
        htmlRepresentation.Append("<tr>");
        htmlRepresentation.Append("<td valign=\"top\">" + element.getHTMLNameRepresentation() + "</td>");
        string type = string.Empty;
        string formula = string.Empty;
        // Channels whose data is hidden still get a row and settings, but the type and formula
        // cells stay empty.
        if (element.isDataVisible(true))
        {
          ConditionSourceBase parent = element.getParent<ConditionSourceBase>();
          if (parent is ConditionSourceEvaluation)
          {
            type = "Condition";
          }
          else
          {
            // Every condition parent that is not a single evaluation is labelled as a combination.
            type = "Condition combination";
          }
          formula = parent.getFormula();
        }
        htmlRepresentation.Append("<td valign=\"top\">" + type + "</td>");
        htmlRepresentation.Append("<td valign=\"top\">");
        // Settings are written even for channels whose data is hidden.
        element.getParent<ConditionSourceBase>().getHTMLPropertiesRepresentation(htmlRepresentation, true); //Settings
        htmlRepresentation.Append("</td>");
        htmlRepresentation.Append("<td valign=\"top\">" + formula + "</td>");
        htmlRepresentation.Append("</tr>");

      }
      htmlRepresentation.Append(App.Properties.Resources.strHTMLCloseTable);
    }

    // IImportElement members
    public T Accept<T>(IImportVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }
  }
}
