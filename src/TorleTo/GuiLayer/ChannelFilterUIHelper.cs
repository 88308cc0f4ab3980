using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TorleTo.GuiLayer
{
  /// <summary>
  /// Some helpers shared by DataLoggerDlg and DataReaderDlg. Yes, they could also be part of the 
  /// GUI classes, but I don't think that would leave them any tidier ^^
  /// </summary>
  public static class ChannelFilterUIHelper
  {

    /// <summary>
    /// Used for building dropdown menus
    /// </summary>
    public enum SearchMode
    {
      /// <summary>
      /// Entries without a Description attribute appear under their own names in the dropdown.
      /// </summary>
      Contains,
      [Description("Starts with")]
      StartsWith,
      [Description("Ends with")]
      EndsWith,
      Exact,
      Regex
    }

    /// <summary>
    /// Returns the available search modes
    /// </summary>
    public static IEnumerable<string> GetSearchTypeNames() =>  EnumDesc.GetDescriptionArray(typeof(SearchMode));

    /// <summary>
    /// Helper to get a collection of all possible function names from the <paramref name="devices"/>
    /// </summary>
    public static IEnumerable<string> GetFunctionNames(IEnumerable<Device> devices) => new string[] {
        App.Properties.Resources.strNoFunctionFilter,
        App.Properties.Resources.strVariablesWithoutFunctionReference}
        .Concat(devices.SelectMany(d => d.FunctionGroups)
            .Select(fg => fg.Key.Name)
            .Distinct()
            .OrderBy(x => x)
          );

    /// <summary>
    /// Setup the channel filter to get only the channels that are contained in or don't have a associated function
    /// </summary>
    public static ElementFilter.Builder WithFunctionFilter(this ElementFilter.Builder builder, string selected) {
      // The two special entries are matched by their resource text, so a function named
      // identically to either one cannot be selected as a real function.
      if (selected == App.Properties.Resources.strNoFunctionFilter) {
        builder.Function = null;
        builder.WithoutFunction = false;
      } else if (selected == App.Properties.Resources.strVariablesWithoutFunctionReference) {
        builder.Function = null;
        builder.WithoutFunction = true;
      } else {
        // Any other text is treated as a function name from GetFunctionNames.
        builder.Function = selected;
        builder.WithoutFunction = false;
      }
      return builder;
    }

    /// <summary>
    /// Returns the element type filter that belongs to the given channelTypeFilterToolStrip
    /// </summary>
    public static FilterElementType GetTypeFilter(ToolStrip toolStrip)
      => toolStrip.Items.Cast<object>()
        .Where(i => (i is ToolStripButton item) && item.Checked && (item.Tag is FilterElementType))
        .Select(b => (FilterElementType)((ToolStripButton)b).Tag)
        .Aggregate(FilterElementType.Unfiltered, (f1, f2) => f1 | f2);
  }
}
