/*
 * Holds a fixed snapshot of one grid column's name, visibility, width, display position and sort
 * glyph, taken from a live column or given value by value. ToString ends every field with a
 * semicolon, e.g. "Price;True;80;2;Ascending;".
 */
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.DataView
{
  public struct ColumnSettings
  {
    public readonly String Name;
    public readonly bool Visible;
    public readonly int Width;
    public readonly int VisibleIndex;
    public readonly SortOrder Order;

    public ColumnSettings(DataGridViewColumn col)
    {
      Name = col.Name;
      Visible = col.Visible;
      Width = col.Width;
      // VisibleIndex holds the column's DisplayIndex, its on-screen position, not its index in the
      // column collection.
      VisibleIndex = col.DisplayIndex;
      Order = col.HeaderCell.SortGlyphDirection;
    }

    public ColumnSettings(String name, bool visible, int width, int visibleIndex, SortOrder order)
    {
      Name = name;
      Visible = visible;
      Width = width;
      VisibleIndex = visibleIndex;
      Order = order;
    }

    public override String ToString()
    {
      return String.Format("{0};{1};{2};{3};{4};", Name, Visible, Width, VisibleIndex, Order);
    }
  }
}
