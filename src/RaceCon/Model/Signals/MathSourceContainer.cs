/*
 * Lists the platform's math channels as one table container under a fixed name and sort level.
 * When exporting HTML, it takes the visible child channels, sorts them and writes one row for
 * each. Each row's formula comes from the channel's parent source. A plain math source gives its
 * formula text. A conditional function gives a nested IF/THEN/ELSE/RESET table. Import visitors
 * reach the container through Accept.
 */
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
  public class MathSourceContainer : PinLessSourceContainer, IImportElement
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
        // 3120 is just below the 3130 that ConditionSourceContainer returns, so the two containers
        // get distinct sort levels.
        return 3120;
      }
    }

    /// <summary>
    /// Returns a fixed name for the container
    /// </summary>
    /// <returns>Constant "Math Channels"</returns>
    [XmlIgnore]
    [Category("Math channels properties")]
    [ReadOnly(true)]
    [RaceCon.GuiLayer.Filter]
    public override string Name
    {
      get
      {
        // The name is constant, and the setter ignores any value assigned to it.
        return "Math Channels";
      }
      set
      {
        // not needed, name is hard coded anyway
      }
    }

    public override void getHTMLTableRepresentation(List<BoxElement> elements, StringBuilder htmlRepresentation)
    {
      // this will never be called for VisibilityType.None
      List<PinChannelMsi> elementsToShow = BoxElement.removeInvisibleObjectsForGUI<PinChannelMsi>(VisibilityType.DataView, this.getBoxElementList<PinChannelMsi>());
      // With no visible channels, nothing is appended, not even an empty table frame.
      if (elementsToShow.Count == 0)
      {
        // Sorry, nothing to do here...
        return;
      }

      elementsToShow.Sort(BoxElement.boxElementCompare);

      htmlRepresentation.Append(App.Properties.Resources.strHTMLTableStart);
      // The header has three columns, so every row below must append exactly three cells to stay
      // aligned.
      htmlRepresentation.Append(BoxElement.buildHTMLTableHeader(new string[] { "Name", "Type", "Formula" }));

      foreach (PinChannelMsi element in elementsToShow)
      {
        htmlRepresentation.Append("<tr>");
        htmlRepresentation.Append("<td valign=\"top\">" + element.getHTMLNameRepresentation() + "</td>");
        string type = string.Empty;
        string formula = string.Empty;
        // A channel whose data is hidden still gets a row, but its type and formula cells stay
        // empty.
        if (element.isDataVisible(true))
        {
          PinLessMeasurementSource parent = element.getParent<PinLessMeasurementSource>();
          if (parent is MathSource)
          {
            MathSource tmp = parent as MathSource;
            type = "Math";
            formula = tmp.Formula;
          }
          else
          {
            // Any parent that is not a MathSource is cast to ConditionalSourceFunction here.
            ConditionalSourceFunction tmp = parent as ConditionalSourceFunction;
            type = "Cond func";
            formula = "<table cellspacing=\"0\" cellpadding=\"0\">";
            formula += ("<tr><td>IF</td><td>" + tmp.FormulaIF + "</td></tr>\n");
            formula += ("<tr><td>THEN</td><td>" + tmp.FormulaTHEN + "</td></tr>\n");
            formula += ("<tr><td>ELSE</td><td>" + tmp.FormulaOTHER + "</td></tr>\n");
            // The RESET row shows the function's DefaultValue rather than a formula.
            formula += ("<tr><td>RESET</td><td>" + tmp.DefaultValue.ToString() + "</td></tr>\n");
            formula += App.Properties.Resources.strHTMLCloseTable;
          }
        }
        htmlRepresentation.Append("<td valign=\"top\">" + type + "</td>");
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
