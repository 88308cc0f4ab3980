/*
 * A base user control for the content of tab pages. It keeps a visibility flag that changes only
 * through updateVisibility while the sheet sits inside a BaseTabPage, and it calls the
 * onVisibilityChanged hook on each change. Getting or setting the tab name throws unless a derived
 * sheet overrides it. Other helpers walk up the parent chain to the enclosing tab control or page,
 * and put text onto the clipboard next to existing clipboard data.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.DocView
{
  public class BaseTabSheet : UserControl
  {
    protected bool mIsVisible;
    /// <summary>
    /// Starts true, so BaseTabPage.GetSheet(true) accepts this sheet unless a derived class clears
    /// the flag.
    /// </summary>
    protected bool mIsLast = true;

    public BaseTabSheet()
    {
      BackColor = IxdalinColors.getDefaultBackgroundColor();
    }

    [DefaultValue(typeof(System.Drawing.Color), "199, 207, 220")]
    public override System.Drawing.Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Logs only when the sheet is disposed while still flagged visible.
      if (disposing && mIsVisible)
      {
        RcLogger.InfoFormat(
          this, 
          "{0} is {1}", 
          this.Name, 
          "not visible");
      }
      base.Dispose(disposing);
    }

    public bool isVisible()
    {
      return mIsVisible;
    }

    /// <summary>
    /// False when the control itself is hidden. Otherwise true unless an enclosing TabPage is
    /// hidden or the top-level form is minimized; a sheet with no enclosing TabPage counts as
    /// visible.
    /// </summary>
    public bool isShown()
    {
      if (this.Visible == false)
      {
        return false;
      }
      Control att = ControlsHelper.getParent<TabPage>(this);
      bool isTabAPageVisible = att == null || att.Visible;
      bool isAppMinimized = this.TopLevelControl is Form && ((Form)this.TopLevelControl).WindowState == FormWindowState.Minimized;
      return (!isAppMinimized && isTabAPageVisible);
    }

    internal bool isLast()
    {
      return mIsLast;
    }

    internal void updateVisibility(bool visible)
    {
      // Only real changes pass, and only while inside a BaseTabPage, so a sheet outside a page
      // keeps its old flag and its hook is not called.
      if (mIsVisible != visible && ControlsHelper.getParent<BaseTabPage>(this) != null)
      {
        mIsVisible = visible;
        onVisibilityChanged(mIsVisible);
      }
    }

    protected virtual void onVisibilityChanged(bool visible)
    {

    }

    /// <summary>
    /// Renamable sheets must override both methods: BaseTabControl reads the current name from
    /// GetTabSheetName when renaming starts and writes the result back through SetTabSheetName.
    /// </summary>
    public virtual void SetTabSheetName(string newName)
    {
      throw new System.ApplicationException("wrong call");
    }

    public virtual string GetTabSheetName()
    {
      throw new System.ApplicationException("wrong call");
    }

    public BaseTabControl GetTabControl()
    {
      Control parent = this.Parent;
      // Both lookups climb the parent chain and return the nearest match, or null at the top.
      while (parent != null && !(parent is BaseTabControl))
      {
        parent = parent.Parent;
      }
      return parent as BaseTabControl;
    }

    public BaseTabPage GetTabPage()
    {
      Control parent = this.Parent;
      while (parent != null && !(parent is BaseTabPage))
      {
        parent = parent.Parent;
      }
      return parent as BaseTabPage;
    }

    public virtual void AddExcelContentToClipboard()
    {
    }

    protected void AddToClipboard(string content)
    {
      // Empty content is ignored. The text is stored only if ClipboardData is already on the
      // clipboard, and then together with it; otherwise nothing changes.
      if (!string.IsNullOrEmpty(content))
      {
        ClipboardData cd = SafeClipboard.GetData<ClipboardData>();
        if (cd != null)
        {
          SafeClipboard.SetMultiData(new object[] { cd, content }, this);
        }
      }
    }

    public virtual string GetExcelContentForClipboard()
    {
      return string.Empty;
    }
  }
}
