/*
 * A tab page that hosts a BaseTabSheet somewhere in its control tree and passes visibility changes
 * and renames to that sheet. The dynamic flag is kept only as ShowCloseButton, and IsDynamic reads
 * it back from there. When the page's first child is not fill-docked, each resize centers that
 * child within the padding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using RaceCon.Model;

namespace RaceCon.GuiLayer.DocView
{
  public class BaseTabPage : XtraTabPage
  {
    public BaseTabPage(bool isDynamic)
    {
      AlwaysScrollActiveControlIntoView = false;
      AutoScroll = true;
      Padding = new Padding(20, 20, 20, 20);
      // Names start fixed; only the constructors that take isNameFixed can allow renaming.
      IsNameFixed = true;
      ShowCloseButton = isDynamic ? DefaultBoolean.True : DefaultBoolean.False;
    }

    public BaseTabPage(bool isDynamic, bool isNameFixed, IImageProvider boxElement)
      : this(isDynamic)
    {
      IsNameFixed = isNameFixed;
      // boxElement is dereferenced here, so it must not be null.
      Image = boxElement.getImageSmall2D();
    }

    public BaseTabPage(bool isDynamic, bool isNameFixed, Image fixedImage)
      : this(isDynamic)
    {
      IsNameFixed = isNameFixed;
      // A null image leaves the base image unchanged.
      if (fixedImage != null)
      {
        Image = fixedImage;
      }
    }

    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(false)]
    public sealed override bool AutoScroll
    {
      get
      {
        return base.AutoScroll;
      }
      set
      {
        base.AutoScroll = value;
      }
    }

    [DefaultValue(null)]
    [Category("Appearance")]
    public sealed override Image Image
    {
      get
      {
        return base.Image;
      }
      set
      {
        base.Image = value;
      }
    }

    [DefaultValue(DefaultBoolean.Default)]
    [Category("Behavior")]
    public sealed override DefaultBoolean ShowCloseButton
    {
      get
      {
        return base.ShowCloseButton;
      }
      set
      {
        base.ShowCloseButton = value;
      }
    }

    [DefaultValue(true)]
    public sealed override bool PageEnabled
    {
      get
      {
        return base.PageEnabled;
      }
      set
      {
        base.PageEnabled = value;
      }
    }

    /// <summary>
    /// Centers the first child, but never closer to the top-left edges than the padding. Example: a
    /// 500x400 page with a 300x200 child and 20 padding gives X=(500-340)/2=80 and
    /// Y=(400-240)/2=80. A page smaller than the child clamps it to (20,20).
    /// </summary>
    protected sealed override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      if (Controls.Count < 1 || Controls[0].Dock == DockStyle.Fill)
      {
        return;
      }

      Control control = Controls[0];
      Point autocenter = new Point(((Width - (control.Width + Padding.Right + Padding.Left)) / 2),
        ((Height - (control.Height + Padding.Top + Padding.Bottom)) / 2));
      control.Location = new Point(Math.Max(autocenter.X, Padding.Left), Math.Max(autocenter.Y, Padding.Top));
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The page is hidden before the base disposes it.
        PageVisible = false;
      }
      base.Dispose(disposing);
    }

    [DefaultValue(false)]
    public bool IsNameFixed { get; set; }
    
    public bool IsDynamic
    {
      get
      {
        return (ShowCloseButton == DefaultBoolean.True);
      }
    }

    /// <summary>
    /// A page can be dragged only when its last sheet is a BaseSheet with an unprotected box
    /// element; DragableTabControl and SortPages both use this.
    /// </summary>
    public virtual bool CanBeDragged
    {
      get
      {
        BaseSheet sheet = this.GetSheet(true) as BaseSheet;
        return (sheet != null && 
          sheet.BoxElement != null && 
          (!sheet.BoxElement.IsProtected()));
      }
    }
    
    /// <summary>
    /// Searches depth-first, from the last child to the first, and returns the first BaseTabSheet
    /// it finds; when lastSheet is true the sheet must also report isLast. A sheet that is rejected
    /// is still searched inside. Returns null when none matches.
    /// </summary>
    protected BaseTabSheet GetSheet(Control control, bool lastSheet)
    {
      for (int i = control.Controls.Count - 1; i >= 0; i--)
      {
        BaseTabSheet sheet = control.Controls[i] as BaseTabSheet;
        if (sheet != null)
        {
          if (!lastSheet || sheet.isLast())
          {
            return sheet;
          }
        }
        sheet = this.GetSheet(control.Controls[i], lastSheet);
        if (sheet != null)
        {
          return sheet;
        }
      }
      return null;
    }

    public BaseTabSheet GetSheet(bool lastSheet = true)
    {
      return GetSheet(this, lastSheet);
    }

    /// <summary>
    /// When no sheet is found, both this method and SetNewTabPageName do nothing.
    /// </summary>
    public void UpdateVisibility(bool visible)
    {
      BaseTabSheet sheet = GetSheet(this, true);
      if (sheet != null)
      {
        sheet.updateVisibility(visible);
      }
    }

    public void SetNewTabPageName(string newName)
    {
      BaseTabSheet sheet = GetSheet(this, true);
      if (sheet != null)
      {
        sheet.SetTabSheetName(newName);
      }
    }
  }
}
