/*
 * A DevExpress tab control with a fixed skin, bottom headers, close buttons on every header and
 * fill docking, which drives the BaseTabPage and BaseSheet pages it hosts. A right click on a
 * header opens the sheet's context menu, a middle click disposes a dynamic page, and the close
 * button disposes its page. On each selection change the sheets of all pages are hidden, then the
 * selected page's sheet is shown and its selection is passed to the model. A double click lays a
 * reused TextBox over the selected header for in-place renaming, which Enter, Escape or loss of
 * focus ends. SortPages puts the draggable, non-dynamic pages in text order after all the others.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using GardeVik;
using GardeVik.Win32;
using RaceCon.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.DocView
{
  public class BaseTabControl : XtraTabControl, IComparer<BaseTabPage>
  {
    /// <summary>
    /// One rename box is reused for every rename; it sits in Parent.Controls only while a rename is
    /// running, and CancelTabRenaming uses that membership to tell whether one is running.
    /// </summary>
    readonly TextBox mTxtRenameTextBox = new TextBox();
    bool mSortable = true;
    /// <summary>
    /// Stays -1 while the control holds no child controls, becomes 0 on the first add, and after
    /// that tracks the last selected page index; OnSelectedPageChanged checks it against the page
    /// count before hiding pages.
    /// </summary>
    int mSelectedIndex = -1;

    public BaseTabControl()
    {
      RaceConSkin.SetSkin(this, "RaceCon Black Standard", false);
      ClosePageButtonShowMode = ClosePageButtonShowMode.InAllTabPageHeaders;
      BorderStyle = BorderStyles.NoBorder;
      HeaderLocation = TabHeaderLocation.Bottom;
      this.Dock = DockStyle.Fill;
    }


    #region IComparer<BaseTabPage> Members

    /// <summary>
    /// SortPages passes this control to List.Sort, so this comparison of header texts decides the
    /// sorted order of the pages.
    /// </summary>
    public virtual int Compare(BaseTabPage x, BaseTabPage y)
    {
      return Interop.StrCmpLogicalW(x.Text, y.Text);
    }

    #endregion

    /// <summary>
    /// These sealed overrides only forward to the base. Sealing them stops derived controls from
    /// overriding the values the constructor sets, and the DefaultValue attributes only tell the
    /// designer which value counts as unchanged.
    /// </summary>
    [Localizable(true)]
    [DefaultValue(ClosePageButtonShowMode.Default)]
    public sealed override ClosePageButtonShowMode ClosePageButtonShowMode
    {
      get
      {
        return base.ClosePageButtonShowMode;
      }
      set
      {
        base.ClosePageButtonShowMode = value;
      }
    }

    [Localizable(true)]
    [DefaultValue(BorderStyles.Default)]
    public sealed override BorderStyles BorderStyle
    {
      get
      {
        return base.BorderStyle;
      }
      set
      {
        base.BorderStyle = value;
      }
    }

    [DefaultValue(TabHeaderLocation.Top)]
    [Localizable(true)]
    public sealed override TabHeaderLocation HeaderLocation
    {
      get
      {
        return base.HeaderLocation;
      }
      set
      {
        base.HeaderLocation = value;
      }
    }

    [Localizable(true)]
    public sealed override DockStyle Dock
    {
      get
      {
        return base.Dock;
      }
      set
      {
        base.Dock = value;
      }
    }

    /// <summary>
    /// After the base handles the click, the page named in the event args is disposed, and
    /// BaseTabPage.Dispose hides it first. Event args of another type, or a page that is not an
    /// XtraTabPage, are ignored.
    /// </summary>
    protected sealed override void OnCloseButtonClick(object sender, System.EventArgs e)
    {
      base.OnCloseButtonClick(sender, e);

      ClosePageButtonEventArgs closePageButtonEventArgs = e as ClosePageButtonEventArgs;
      if (closePageButtonEventArgs != null)
      {
        XtraTabPage page = closePageButtonEventArgs.Page as XtraTabPage;
        if (page != null)
        {
          page.Dispose();
        }
      }
    }

    /// <summary>
    /// Acts only on clicks that hit a page header whose page holds a BaseSheet. Other buttons, and
    /// clicks on the page body, do nothing here.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      XtraTabHitInfo hitInfo = CalcHitInfo(e.Location);
      if (hitInfo.HitTest == XtraTabHitTest.PageHeader)
      {
        BaseTabPage page = hitInfo.Page as BaseTabPage;
        if (page != null)
        {
          BaseSheet sheet = page.GetSheet(true) as BaseSheet;
          if (sheet != null)
          {
            switch (e.Button)
            {
              case MouseButtons.Right:
                if (sheet.HasContextMenu)
                {
                  // The menu items come from the sheet's box element for the Default ribbon page
                  // type. A missing element gives null, and then no menu opens.
                  List<ToolStripItem> list = sheet.BoxElement?.getCMItems(RibbonPageType.Default);
                  if (list != null)
                  {
                    // The current selection is replaced by this sheet's element before the menu
                    // opens, then duplicate separators are removed from the item list.
                    SelectionController.SelectedElements = new BoxElementSet(sheet.BoxElement);
                    DynamicContextMenuStrip cms = new DynamicContextMenuStrip();
                    cms.Items.AddRange(list.ToArray());
                    cms.removeDuplicateSeparators();
                    cms.Show(this, e.Location);
                  }
                }
                break;
              case MouseButtons.Middle:
                // Dynamic pages are the ones that show a close button, so a middle click works as
                // a shortcut for closing them.
                if (page.IsDynamic)
                {
                  page.Dispose();
                }
                break;
            }
          }
        }
      }
    }

    protected sealed override void OnControlRemoved(ControlEventArgs e)
    {
      base.OnControlRemoved(e);
      // This counts every child control, not only tab pages: -1 returns only when the last one is
      // gone.
      if (Controls.Count == 0)
      {
        mSelectedIndex = -1;
      }
    }

    protected sealed override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      if (mSelectedIndex == -1)
      {
        mSelectedIndex = 0;
      }
    }

    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
      // A double click anywhere on the control tries to rename the selected page; StartTabRenaming
      // quietly returns false when that page may not be renamed.
      this.StartTabRenaming();
    }

    protected sealed override void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e)
    {
      base.OnSelectedPageChanged(sender, e);
      // A selection of -1, meaning no page, is skipped entirely. If pages were removed so that the
      // stored index is now out of range (e.g. stored 3 with 2 pages left), the loop that hides
      // every sheet is skipped.
      if (this.SelectedTabPageIndex != -1)
      {
        if (mSelectedIndex < TabPages.Count)
        {
          foreach (BaseTabPage page in TabPages)
          {
            page?.UpdateVisibility(false);
          }
        }
        // The new index is stored before its range check, so the next selection change compares
        // against this page.
        mSelectedIndex = SelectedTabPageIndex;
        if (mSelectedIndex < TabPages.Count)
        {
          BaseTabPage page = TabPages[mSelectedIndex] as BaseTabPage;
          if (page != null)
          {
            page.UpdateVisibility(true);
            BaseSheet sheet = page.GetSheet(true) as BaseSheet;
            if (sheet != null && sheet.BoxElement != null)
            {
              // After the selected page's sheet is shown, the sheet and its own selection are
              // passed to the model's selection.
              RaceCon.Model.BoxElement.mBox.selectedBoxElementSet(sheet, sheet.GetSelection());
            }
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Renaming is cancelled first, which removes the box from the parent and unhooks its
        // handlers before the box itself is disposed.
        CancelTabRenaming();
        mTxtRenameTextBox.Dispose();
      }
      base.Dispose(disposing);
    }

    [DefaultValue(true)]
    public bool Sortable
    {
      get
      {
        return mSortable;
      }
      set
      {
        mSortable = value;
      }
    }

    /// <summary>
    /// Commits the typed name to the selected page, which passes it to its last sheet. Empty text
    /// or an out-of-range selection discards the edit. Every path ends the rename.
    /// </summary>
    void SetNewTabPageName()
    {
      if (!string.IsNullOrEmpty(mTxtRenameTextBox.Text) && 
        SelectedTabPageIndex >= 0 && 
        SelectedTabPageIndex < TabPages.Count)
      {
        BaseTabPage page = TabPages[SelectedTabPageIndex] as BaseTabPage;
        if (page != null)
        {
          page.SetNewTabPageName(mTxtRenameTextBox.Text);
        }
      }
      this.CancelTabRenaming();
    }

    void TxtRenameTextBoxKeyDown(object sender, KeyEventArgs e)
    {
      // Escape drops the edit and Return commits it. After the commit the second cancel finds the
      // box already removed and returns at once.
      if (e.KeyCode == Keys.Escape)
      {
        this.CancelTabRenaming();
        return;
      }
      else  if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
      {
        this.SetNewTabPageName();
        this.CancelTabRenaming();
      }
    }

    /// <summary>
    /// Both Leave and LostFocus come here. The name is committed only if the selected page is still
    /// the one stored in Tag when the rename started, so switching tabs discards the edit. The
    /// first call unhooks both handlers, so the second event does not repeat the work.
    /// </summary>
    void TxtRenameTextBoxLeave(object sender, System.EventArgs e)
    {
      if (TabPages[SelectedTabPageIndex] == mTxtRenameTextBox.Tag)
      {
        this.SetNewTabPageName();
      }
      this.CancelTabRenaming();
    }

    /// <summary>
    /// When hiding, the sheet of every BaseTabPage is hidden. When showing, only the selected
    /// page's sheet is shown and the other pages are left as they are.
    /// </summary>
    internal void UpdateVisibility(bool visible)
    {
      for (int i = TabPages.Count - 1; i >= 0; i--)
      {
        BaseTabPage page = TabPages[i] as BaseTabPage;
        if (page != null)
        {
          if (visible && page != SelectedTabPage)
          {
            continue;
          }
          page.UpdateVisibility(visible);
        }
      }
    }

    /// <summary>
    /// Does nothing when Sortable is false or no page qualifies. Pages that can be dragged and are
    /// not dynamic are sorted with Compare. All other pages keep their relative order at the front,
    /// and the sorted pages follow with their icons refreshed. Example: [Fixed, Beta, Dyn, Alpha]
    /// becomes [Fixed, Dyn, Alpha, Beta]. The page selected beforehand is selected again.
    /// </summary>
    public void SortPages()
    {
      if (!mSortable)
      {
        return;
      }
      List<BaseTabPage> sortablePages = new List<BaseTabPage>(TabPages
          .Where(x => (((BaseTabPage)x).CanBeDragged && !((BaseTabPage)x).IsDynamic))
          .Cast<BaseTabPage>());
      if (sortablePages.Count < 1)
      {
        return;
      }

      sortablePages.Sort(this);
      List<XtraTabPage> unsortedPages = TabPages.Except(sortablePages).ToList();
      XtraTabPage selected = this.SelectedTabPage;
      try
      {
        // Layout is suspended during the moves, and the finally block resumes it even if a move
        // throws.
        SuspendLayout();
        
        int index = 0;
        foreach (XtraTabPage page in unsortedPages)
        {
          // Moving the unsorted pages to 0, 1, 2… in turn packs them at the front. The sorted
          // pages then fill the positions from unsortedPages.Count onward.
          TabPages.Move(index, unsortedPages[index]);
          index++;
        }

        index = 0;
        foreach (BaseTabPage page in sortablePages)
        {
          TabPages.Move(unsortedPages.Count + index, sortablePages[index]);
          BaseSheet sheet = sortablePages[index].GetSheet(true) as BaseSheet;
          if (sheet != null && sheet.BoxElement != null)
          {
            TabPages[unsortedPages.Count + index].Image = sheet.BoxElement.getImageSmall2D();
          }
          index++;
        }
        this.SelectedTabPage = selected;
      }
      finally
      {
        ResumeLayout(true);
      }
    }

    /// <summary>
    /// Refuses (returns false) when there is no parent, no valid selection, the page is not a
    /// BaseTabPage or has a fixed name, the sheet is not a BaseSheet, or its element is missing or
    /// protected. Otherwise it shows the rename box over the header text, filled and fully
    /// selected, and returns true.
    /// </summary>
    public bool StartTabRenaming()
    {
      // Any rename already running is dropped without being committed.
      CancelTabRenaming();
      if (this.Parent == null || 
        SelectedTabPageIndex < 0 || 
        SelectedTabPageIndex >= this.TabPages.Count)
      {
        return false;
      }

      BaseTabPage page = this.TabPages[SelectedTabPageIndex] as BaseTabPage;
      if (page == null || 
        page.IsNameFixed)
      {
        return false;
      }

      BaseSheet baseSheet = page.GetSheet(true) as BaseSheet;
      if (baseSheet == null || 
        baseSheet.BoxElement == null || baseSheet.BoxElement.IsProtected())
      {
        return false;
      }

      Rectangle newrect = ViewInfo.HeaderInfo.AllPages[page].Text;
      // The header text rectangle is in this control's coordinates. The box is added to the parent
      // as a sibling, so this control's Left and Top are added. Example: control at (10,300) with
      // header text at (40,5) puts the box at (50,305).
      mTxtRenameTextBox.Bounds = new Rectangle(this.Left + newrect.Left, 
        this.Top + newrect.Top, 
        newrect.Width, 
        newrect.Height);
      mTxtRenameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      mTxtRenameTextBox.BackColor = System.Drawing.SystemColors.Control;
      mTxtRenameTextBox.Text = baseSheet.GetTabSheetName();
      mTxtRenameTextBox.Font = this.SelectedTabPage.Font;
      // Tag remembers the page being renamed; the leave handler commits only if it is still
      // selected.
      mTxtRenameTextBox.Tag = this.SelectedTabPage;
      this.Parent.Controls.Add(mTxtRenameTextBox);
      // Handlers are attached on every start. Since each start first calls CancelTabRenaming,
      // which detaches them, they are not stacked while the box stays in the parent.
      mTxtRenameTextBox.Leave += this.TxtRenameTextBoxLeave;
      mTxtRenameTextBox.LostFocus += this.TxtRenameTextBoxLeave;
      mTxtRenameTextBox.KeyDown += this.TxtRenameTextBoxKeyDown;
      mTxtRenameTextBox.BringToFront();
      mTxtRenameTextBox.Focus();
      mTxtRenameTextBox.SelectAll();
      return true;
    }

    /// <summary>
    /// Returns early unless the box is currently in the parent. It never commits the text; it only
    /// unhooks the handlers, clears Tag and removes the box.
    /// </summary>
    public void CancelTabRenaming()
    {
      if (this.Parent == null || 
        !this.Parent.Controls.Contains(mTxtRenameTextBox))
      {
        return;
      }
      mTxtRenameTextBox.Leave -= this.TxtRenameTextBoxLeave;
      mTxtRenameTextBox.LostFocus -= this.TxtRenameTextBoxLeave;
      mTxtRenameTextBox.KeyDown -= this.TxtRenameTextBoxKeyDown;
      mTxtRenameTextBox.Tag = null;
      this.Parent.Controls.Remove(mTxtRenameTextBox);
    }

    protected override void OnTabPageAdded(XtraTabPage page)
    {
      // Adding a page drops any rename in progress without committing it.
      this.CancelTabRenaming();
      base.OnTabPageAdded(page);
    }
  }
}
