/*
 * Orders controls tied to measurement elements by their position on screen, to drive tab
 * navigation. The constructor collects qualifying controls from the whole control tree and sorts
 * them once with Compare. GetNext then steps through that fixed order and wraps back to the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.GuiLayer.Measurement;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer
{
  internal sealed class TabulatorController : IComparer<Control>
  {
    private readonly List<Control> mSortedControls = new List<Control>();

    internal TabulatorController(ICollection controls)
    {
      mSortedControls.Clear();
      AddControls(controls);
      mSortedControls.Sort(this);
    }

    /// <summary>
    /// Sorts by row first, then by column: controls at (x 50, y 10) and (x 20, y 10) compare as 30,
    /// so the left one comes first.
    /// </summary>
    public int Compare(Control x, Control y)
    {
      if (x.Bounds.Y == y.Bounds.Y)
        return x.Bounds.X - y.Bounds.X;
      
      return x.Bounds.Y - y.Bounds.Y;
    }
    
    /// <summary>
    /// Child controls are searched even when their parent is not added. Controls whose element has
    /// a MeasurementContainerListElement parent are left out.
    /// </summary>
    private void AddControls(ICollection controls)
    {
      foreach (Control control in controls)
      {
        var norrefenBase = control.Tag as NORREFENBase;
        if (norrefenBase != null && norrefenBase.MeasurementElement != null)
        {
          if (!(norrefenBase.MeasurementElement.Parent is MeasurementContainerListElement))
          {
            mSortedControls.Add(control);
          }
        }
        AddControls(control.Controls);
      }
    }

    /// <summary>
    /// Returns the control after selectedControl. When selectedControl is null, not in the list, or
    /// the last entry, it returns the first control.
    /// </summary>
    internal Control GetNext(Control selectedControl)
    {
      IEnumerator<Control> item = mSortedControls.GetEnumerator();
      if (selectedControl != null)
      {
        while (item.MoveNext())
        {
          if (Equals(selectedControl, item.Current))
          {
            if (item.MoveNext())
              return item.Current;
          }
        }
      }

      item.Reset();
      item.MoveNext();
      return item.Current;
    }
  }
}
