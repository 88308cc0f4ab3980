/*
 * Adds drag reordering of tab headers to BaseTabControl. A mouse press stores the page under the
 * pointer, its index and a drag threshold box. Moving with the left button outside that box, while
 * the selected page can be dragged, starts a DragTabType move. During drag-over, headers swap as
 * soon as the pointer goes far enough into a neighbour. Leaving the control puts the page back
 * near its start, and a drop turns the final tab position into an index change on the model's
 * child list, recorded on the command stack.
 */
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.FunctionLayer.BoxModel.GuiLayer.Sheets;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.DocView
{
  public class DragableTabControl : BaseTabControl
  {
    /// <summary>
    /// The page's index at mouse down. The drag-leave restore and the command's old index both
    /// start from it.
    /// </summary>
    protected int mOriginalTpLoc;
    /// <summary>
    /// Empty until the first mouse down, so no drag can start before one.
    /// </summary>
    Rectangle mRectDragBoxFromMouseDown;
    XtraTabPage mOriginalTp;
    /// <summary>
    /// Set when a drag starts here and cleared on drag leave; drag-over and drop do nothing while
    /// it is false.
    /// </summary>
    bool mIsDragging;

    public DragableTabControl() : base()
    {
      AllowDrop = true;
    }

    [DefaultValue(false)]
    public sealed override bool AllowDrop
    {
      get
      {
        return base.AllowDrop;
      }
      set
      {
        base.AllowDrop = value;
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // The threshold box is rebuilt on every press, even one that misses a header.
      CalcRectDragBox(e.X, e.Y);

      XtraTabHitInfo hinfo = this.CalcHitInfo(new Point(e.X, e.Y));
      if (hinfo.Page != null)
      {
        mOriginalTp = hinfo.Page;
        mOriginalTpLoc = TabPages.IndexOf(mOriginalTp);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (e.Button == MouseButtons.Left && AllowDrop == true)
      {
        BaseTabPage btp = SelectedTabPage as BaseTabPage;
        if (btp == null || !btp.CanBeDragged)
        {
          return;
        }
        // DoDragDrop returns only when the drag ends, and the box is then rebuilt around the
        // current point.
        if (mRectDragBoxFromMouseDown != Rectangle.Empty && mRectDragBoxFromMouseDown.Contains(e.X, e.Y) == false)
        {
          mIsDragging = true;
          DoDragDrop(DragTabType.FromPage(this.SelectedTabPage), DragDropEffects.Move);
          CalcRectDragBox(e.X, e.Y);
        }
      }
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      base.OnDragOver(drgevent);
      // Drag coordinates are in screen space and are converted to client space before the hit
      // test.
      XtraTabHitInfo info = this.CalcHitInfo(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
      if ((info.Page != null) && mIsDragging && this.AllowDrop == true)
      {
        BaseTabPage btp = info.Page as BaseTabPage;
        if (btp != null && btp.CanBeDragged && drgevent.Data.GetDataPresent(typeof(DragTabType)))
        {
          drgevent.Effect = DragDropEffects.Move;
          DragTabType drag = (DragTabType)drgevent.Data.GetData(typeof(DragTabType));
          if (drag.DraggedTabPage == null)
          {
            drgevent.Effect = DragDropEffects.None;
            return;
          }
          int itemDragIndex = TabPages.IndexOf(drag.DraggedTabPage);
          int dropLocationIndex = TabPages.IndexOf(btp);
          // No move happens when the pointer is over the dragged page itself; e.g. dragging tab 1
          // over tab 2 tries a swap.
          if (itemDragIndex != dropLocationIndex && drgevent.AllowedEffect == DragDropEffects.Move)
          {
            MoveTabPages(dropLocationIndex, itemDragIndex, info.HitPoint.X);
          }
        }
        else
        {
          drgevent.Effect = DragDropEffects.None;
        }
      }
      else
      {
        drgevent.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Puts the original page back near its starting index once the drag leaves. A page that is now
    /// before its start is moved to start+1, otherwise to start.
    /// </summary>
    protected override void OnDragLeave(System.EventArgs e)
    {
      base.OnDragLeave(e);
      int droploc = TabPages.IndexOf(mOriginalTp);
      if (droploc != mOriginalTpLoc)
      {
        if (droploc < mOriginalTpLoc)
        {
          TabPages.Move(mOriginalTpLoc + 1, mOriginalTp);
        }
        else
        {
          TabPages.Move(mOriginalTpLoc, mOriginalTp);
        }
      }
      mIsDragging = false;
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);
      XtraTabHitInfo info = this.CalcHitInfo(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
      if ((info.Page != null) && mIsDragging && this.AllowDrop == true)
      {
        this.HandleDragDrop(drgevent);
      }
      else
      {
        drgevent.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Swaps only after the pointer passes a threshold. Example, dragging right: drag header
    /// Left=100 and drop header width 60 mean the swap needs ptX ≥ 160. Dragging left, ptX must be
    /// ≤ the drag header's Right minus the drop width. For neighbouring headers the two moves
    /// exchange the pages, and the dragged page stays selected.
    /// </summary>
    protected void MoveTabPages(int dropLocationIndex, int itemDragIndex, int ptX)
    {
      BaseTabControlViewInfo tabPageHeaderBounds;
      tabPageHeaderBounds = ((IXtraTab)this).ViewInfo;
      Rectangle rectBoundsDrag = tabPageHeaderBounds.HeaderInfo.AllPages[itemDragIndex].Bounds;
      Rectangle rectBoundsDrop = tabPageHeaderBounds.HeaderInfo.AllPages[dropLocationIndex].Bounds;

      if (itemDragIndex < dropLocationIndex)
      {
        if (ptX < (rectBoundsDrag.Left + rectBoundsDrop.Width))
        {
          return;
        }
      }
      else
      {
        if (ptX > (rectBoundsDrag.Right - rectBoundsDrop.Width))
        {
          return;
        }
      }

      XtraTabPage dragPage = TabPages[itemDragIndex];
      XtraTabPage dropPage = TabPages[dropLocationIndex];
      TabPages.Move(itemDragIndex, dropPage);
      TabPages.Move(dropLocationIndex, dragPage);
      SelectedTabPage = dragPage;
    }

    /// <summary>
    /// The box is centered on the point and twice the system drag size each way; e.g. a 4x4 drag
    /// size at (50,10) gives (46,6,8,8).
    /// </summary>
    void CalcRectDragBox(int x, int y)
    {
      Size dragSize = SystemInformation.DragSize;
      mRectDragBoxFromMouseDown = new Rectangle(
        x - dragSize.Width,
        y - dragSize.Height,
        dragSize.Width + dragSize.Width,
        dragSize.Height + dragSize.Height);
    }

    /// <summary>
    /// Tab indices count only pages whose elements share the dragged element's type, while the
    /// parent's child list also holds other types. Each child of another type at or before an index
    /// shifts that index by one. Example: children [X, A, B, C], dragging C from tab 2 to tab 0; X
    /// shifts both, so old=3 and new=1. The loop stops once it passes both indices.
    /// </summary>
    protected virtual void HandleDragDrop(DragEventArgs drgevent)
    {
      if (drgevent.Data.GetDataPresent(typeof(DragTabType)))
      {
        drgevent.Effect = DragDropEffects.Move;
        DragTabType dragType = (DragTabType)drgevent.Data.GetData(typeof(DragTabType));

        int newIdx = TabPages.IndexOf(dragType.DraggedTabPage);
        int oldIdx = mOriginalTpLoc;

        BaseSheet clickedSheet = dragType.DraggedTabPage.GetSheet(true) as BaseSheet;
        if (clickedSheet != null)
        {
          // Without a parent element the tab keeps its new position, but no command is recorded.
          if (clickedSheet.BoxElement?.Parent != null)
          {
            for (int i = 0; i < clickedSheet.BoxElement.Parent.ChildElements.Count; i++)
            {
              if (!clickedSheet.BoxElement.Parent.ChildElements[i].GetType().Equals(clickedSheet.BoxElement.GetType()))
              {
                if (i <= oldIdx)
                {
                  oldIdx++;
                }

                if (i <= newIdx)
                {
                  newIdx++;
                }
              }

              if (i > Math.Max(oldIdx, newIdx))
              {
                break;
              }
            }
            
            if (newIdx != mOriginalTpLoc && drgevent.AllowedEffect == DragDropEffects.Move)
            {
              // The message shows 1-based tab positions, from before and after the drag.
              CmdStack.add(new CmdIndexChanged(clickedSheet.BoxElement, oldIdx, newIdx,
                string.Format(App.Properties.Resources.strPageNumberChanged, 
                clickedSheet.BoxElement.Name, 
                (mOriginalTpLoc + 1), 
                (TabPages.IndexOf(dragType.DraggedTabPage) + 1))), true);
            }
          }
        }
      }
      else
      {
        drgevent.Effect = DragDropEffects.None;
      }
    }
  }
}
