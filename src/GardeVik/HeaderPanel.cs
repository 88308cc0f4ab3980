/*
 * A panel with a header strip (the nested PanelHeader) docked at its top. The strip draws a
 * caption, an optional plus/minus toggle and an optional image at its right edge. Clicking the
 * toggle flips the header's Collapsed flag and raises ExpansionToggled. The panel then resizes
 * between its remembered expanded size and its collapsed height, either at once or pixel by pixel,
 * and raises Expanded or Collapsed. A right click on the header image asks the GetContextMenuItems
 * subscriber for items and shows them. collapse and expand run the same path from code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;

namespace GardeVik
{
    [ToolboxBitmap(typeof(Panel))]
    public class HeaderPanel : Panel
    {

        public delegate System.Collections.Generic.List<ToolStripItem> GetContextMenuItemsEventHandler();

        /// <summary>
        /// The last size seen while expanded and not mid-toggle; expanding restores it.
        /// </summary>
        private Size mExpandedSize;

        private readonly PanelHeader mPnlHeader;

        /// <summary>
        /// True for the whole resize inside a toggle, so the sizes in between are not recorded as
        /// the expanded size.
        /// </summary>
        private bool mTogglingExpansion;

        public HeaderPanel()
        {
            // Writes the base property directly; the value matches BackColor's DefaultValue.
            base.BackColor = Color.FromArgb(231, 231, 231);

            mPnlHeader = new PanelHeader();

            if (!DesignMode)
            {
                mPnlHeader.ExpansionToggled += pnlHeader_ExpansionToggled;
                mPnlHeader.ContextMenuOpening += mPnlHeader_ContextMenuOpening;
            }
            Controls.Add(mPnlHeader);
        }

        [DefaultValue(typeof(Color), "231, 231, 231")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Only sizes reached while expanded and outside a toggle are recorded, so resizing the
            // panel while it is expanded updates the size that expanding restores.
            if (!mPnlHeader.Collapsed && !mTogglingExpansion)
            {
                mExpandedSize = Size;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Every other child moves to index 0, the front of the z-order. WinForms docks
            // controls in reverse z-order, so the header, kept last, claims the top edge first.
            if (!ReferenceEquals(e.Control, mPnlHeader))
            {
                Controls.SetChildIndex(e.Control, 0);
            }
        }

        /// <summary>
        /// Called if the HeaderPanel is expanded.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Called if the HeaderPanel is expanded.")]
        public event EventHandler Expanded;

        /// <summary>
        /// Called if the HeaderPanel is collapsed.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Called if the HeaderPanel is collapsed.")]
        public event EventHandler Collapsed;

        /// <summary>
        /// Called if the contextmenu is opened.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Called if the contextmenu is opened.")]
        public event GetContextMenuItemsEventHandler GetContextMenuItems;

        /// <summary>
        /// Set the header label text.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Set the header label text.")]
        [DefaultValue("")]
        public string LabelText
        {
            get { return mPnlHeader.LabelText; }
            set { mPnlHeader.LabelText = value; }
        }

        /// <summary>
        /// The header image to use.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("The header image to use.")]
        [DefaultValue(null)]
        public Image HeaderImage
        {
            get { return mPnlHeader.HeaderImage; }
            set { mPnlHeader.HeaderImage = value; }
        }

        /// <summary>
        /// true, if expanding/collapsing should be in smooth mode (only interesting if IsCollapsible=true).
        /// </summary>
        [Category("HeaderPanel")]
        [Description("true, if expanding/collapsing should be in smooth mode (only interesting if IsCollapsible=true).")]
        [DefaultValue(false)]
        public bool SmoothExpansion { get; set; }

        /// <summary>
        /// The delay in milliseconds between the steps of a smooth expansion/collapse.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("true, if expanding/collapsing should be in smooth mode (only interesting if IsCollapsible=true).")]
        [DefaultValue(0)]
        public int SmoothExpansionSpeed { get; set; }

        /// <summary>
        /// true, if the header is rounded.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("true, if the header is rounded.")]
        [DefaultValue(true)]
        public bool UseRoundedHeader
        {
            get { return mPnlHeader.UseRoundedHeader; }
            set { mPnlHeader.UseRoundedHeader = value; }
        }

        /// <summary>
        /// Sets the height of the panelin collapsed mode.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Sets the height of the panelin collapsed mode.")]
        [DefaultValue(0)]
        public int CollapsedHeight { get; set; }

        /// <summary>
        /// Read-only. The state changes through a header click, collapse or expand.
        /// </summary>
        public bool IsCollapsed
        {
            get { return mPnlHeader.Collapsed; }
        }

        /// <summary>
        /// Set to true if the header should be collapsible.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("Set to true if the header should be collapsible.")]
        [DefaultValue(false)]
        public bool IsCollapsible
        {
            get { return mPnlHeader.IsCollapsible; }
            set { mPnlHeader.IsCollapsible = value; }
        }

        /// <summary>
        /// The back color of the header Label.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("The back color of the header Label.")]
        [DefaultValue(typeof(Color), "32, 95, 139")]
        public Color LabelBackColor
        {
            get { return mPnlHeader.LabelBackColor; }
            set { mPnlHeader.LabelBackColor = value; }
        }

        /// <summary>
        /// The back color of the header.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("The back color of the header.")]
        [DefaultValue(typeof(Color), "199, 207, 220")]
        public Color HeaderBackColor
        {
            get { return mPnlHeader.BackColor; }
            set { mPnlHeader.BackColor = value; }
        }

        /// <summary>
        /// The fore color of the header.
        /// </summary>
        [Category("HeaderPanel")]
        [Description("The back color of the header.")]
        [DefaultValue(typeof(Color), "HighLightText")]
        public Color HeaderForeColor
        {
            get { return mPnlHeader.ForeColor; }
            set { mPnlHeader.ForeColor = value; }
        }

        private void pnlHeader_ExpansionToggled(object sender, EventArgs e)
        {
            mTogglingExpansion = true;

            // Instant mode: expanding restores the stored size, width included. Collapsing keeps
            // the width and uses CollapsedHeight, but never less than the header height. Example:
            // CollapsedHeight 0 with a 20-pixel header gives 20.
            if (!SmoothExpansion)
            {
                if (!mPnlHeader.Collapsed)
                {
                    Size = mExpandedSize;
                }
                else
                {
                    Size = new Size(Size.Width, CollapsedHeight < mPnlHeader.Height ? mPnlHeader.Size.Height : CollapsedHeight);
                }
            }
            else
            {
                // Uses the same floor as instant mode. In smooth mode only the height changes; the
                // width stays as it is.
                var collapsedHeight = CollapsedHeight < mPnlHeader.Height ? mPnlHeader.Height : CollapsedHeight;

                if (!mPnlHeader.Collapsed)
                {
                    // Grows one pixel per step. Example: going from 20 to 200 takes 181 steps, and
                    // with SmoothExpansionSpeed 5 that is about 0.9 s of sleeping. DoEvents lets
                    // each size paint before the next step.
                    for (var i = collapsedHeight; i <= mExpandedSize.Height; i++)
                    {
                        Size = new Size(Size.Width, i);
                        if (SmoothExpansionSpeed > 0)
                        {
                            System.Threading.Thread.Sleep(SmoothExpansionSpeed);
                        }
                        Application.DoEvents();
                    }
                }
                else
                {
                    // Shrinks one pixel per step, down to the collapsed height.
                    for (var i = mExpandedSize.Height; i >= collapsedHeight; i--)
                    {
                        Size = new Size(Size.Width, i);
                        if (SmoothExpansionSpeed > 0)
                        {
                            System.Threading.Thread.Sleep(SmoothExpansionSpeed);
                        }

                        Application.DoEvents();
                    }
                }
            }

            // The flag is cleared before the events fire, so a handler that resizes an expanded
            // panel updates the stored size.
            mTogglingExpansion = false;

            // Exactly one of the two events fires, chosen by the final state.
            if (!mPnlHeader.Collapsed)
            {
                Expanded?.Invoke(this, EventArgs.Empty);
            }

            if (mPnlHeader.Collapsed)
            {
                Collapsed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void mPnlHeader_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            // With no provider, the menu is left alone; OnMouseUp does not raise this event in
            // that case anyway.
            if (GetContextMenuItems == null)
            {
                return;
            }

            var tmp = GetContextMenuItems();

            // The sender is the header's own menu strip. Its items are replaced with a fresh list
            // on every opening.
            var csm = sender as DynamicContextMenuStrip;
            csm.Items.Clear();
            csm.Items.AddRange(tmp.ToArray());
            csm.removeDuplicateSeparators();
        }

        public void collapse()
        {
            // Returns without raising any event if the panel is already collapsed. Otherwise it
            // sets the flag and runs the same resize as a click.
            if (mPnlHeader.Collapsed)
            {
                return;
            }
            mPnlHeader.Collapsed = true;
            pnlHeader_ExpansionToggled(this, EventArgs.Empty);
        }
        public void expand()
        {
            // Returns without raising any event if the panel is already expanded.
            if (!mPnlHeader.Collapsed)
            {
                return;
            }

            mPnlHeader.Collapsed = false;
            pnlHeader_ExpansionToggled(this, EventArgs.Empty);
        }

        /// <summary>
        /// The header strip: it paints the caption band, hit-tests the toggle and the image, and
        /// owns the context menu strip.
        /// </summary>
        [DesignTimeVisible(false)]
        private sealed class PanelHeader : Panel
        {
            private Image mHeaderImage;

            private bool mIsCollapsible;

            /// <summary>
            /// Recomputed on every paint and used by the click and cursor hit tests. It is empty
            /// when the header is not collapsible, so no click toggles.
            /// </summary>
            private Rectangle mClickRect;

            /// <summary>
            /// The image area, recomputed on every paint; it is the right-click target for the
            /// context menu.
            /// </summary>
            private Rectangle mHeaderRect;
            private readonly DynamicContextMenuStrip mContextMenuStrip;

            /// <summary>
            /// Written both by a header click and by HeaderPanel.collapse and expand.
            /// </summary>
            internal bool Collapsed;

            private bool mUseRoundedHeader = true;

            private Color mLabelBackColor = Color.FromArgb(32, 95, 139);

            internal PanelHeader()
            {
                TabStop = false;

                BackColor = Color.FromArgb(199, 207, 220);

                Dock = DockStyle.Top;

                ForeColor = SystemColors.HighlightText;

                // ResizeRedraw repaints the whole strip on resize; the other two flags paint
                // through a buffer.
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

                this.mContextMenuStrip = new DynamicContextMenuStrip();

                // Sets the first height and left padding from the font.
                recomputeSize();
            }

            internal event EventHandler ExpansionToggled;

            internal event CancelEventHandler ContextMenuOpening;

            internal string LabelText
            {
                get { return Text; }
                set
                {
                    Text = value;
                    Invalidate();
                }
            }

            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);
                recomputeSize();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var rectangle = ClientRectangle;

                // The band is one line of text plus 7 pixels, placed at the bottom of the client
                // area. Example: text 13 high gives a 20-pixel band. A taller header image makes
                // the header taller, and the band stays at the bottom.
                var textHeight = System.Windows.Forms.TextRenderer.MeasureText(e.Graphics, "Text", Font).Height;

                var headerHeight = textHeight + 7;
                rectangle.Location = new Point(rectangle.Location.X, rectangle.Bottom - headerHeight);
                rectangle.Height = headerHeight;

                var labelPanelBrush = new SolidBrush(LabelBackColor);
                try
                {

                    e.Graphics.FillRectangle(labelPanelBrush, rectangle);

                    if (mUseRoundedHeader)
                    {
                        // Short lines in BackColor cut off the band's top corners, so they look
                        // rounded.
                        using (var pen = new Pen(BackColor))
                        {
                            e.Graphics.DrawLine(pen, new Point(rectangle.Left, rectangle.Top), new Point(3, rectangle.Top));
                            e.Graphics.DrawLine(pen, new Point(rectangle.Left, rectangle.Top + 1), new Point(1, rectangle.Top + 1));
                            e.Graphics.DrawLine(pen, new Point(rectangle.Left, rectangle.Top), new Point(0, rectangle.Top + 3));

                            e.Graphics.DrawLine(pen, new Point(rectangle.Right - 4, rectangle.Top), new Point(rectangle.Right, rectangle.Top));
                            e.Graphics.DrawLine(pen, new Point(rectangle.Right - 2, rectangle.Top + 1), new Point(rectangle.Right, rectangle.Top + 1));
                            e.Graphics.DrawLine(pen, new Point(rectangle.Right - 1, rectangle.Top), new Point(rectangle.Right - 1, rectangle.Top + 3));
                        }
                    }

                    // text
                    var textRect = rectangle;
                    // The text starts at Padding.Left, which recomputeSize sets to leave room for
                    // the toggle.
                    textRect.Location = new Point(Padding.Left, textRect.Top);
                    textRect.Width -= Padding.Left;
                    
                    System.Windows.Forms.TextRenderer.DrawText(e.Graphics, Text, Font, textRect, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding);

                    // small plus/minus
                    if (mIsCollapsible)
                    {
                        // The toggle sits at the band's origin, moved right by a third and down by
                        // a quarter of the text indent. Example: indent 18 gives an offset of (6,
                        // 4). It shows Expand while collapsed and Collapse while expanded.
                        mClickRect = new Rectangle(rectangle.Location, Resources.Expand.Size);
                        mClickRect.Offset(((textRect.Location.X - rectangle.Location.X) / 3), (textRect.Location.X - rectangle.Location.X) / 4);
                        e.Graphics.DrawImage(Collapsed ? Resources.Expand : Resources.Collapse, mClickRect);
                    }
                    else
                    {
                        mClickRect = Rectangle.Empty;
                    }

                    if (mHeaderImage != null)
                    {
                        // The image is drawn at the top right corner, starting at y = 0.
                        mHeaderRect = new Rectangle(new Point(ClientRectangle.Right - mHeaderImage.Width, 0), mHeaderImage.Size);
                        e.Graphics.DrawImage(mHeaderImage, mHeaderRect);
                    }
                    else
                    {
                        mHeaderRect = Rectangle.Empty;
                    }
                }
                finally
                {
                    labelPanelBrush?.Dispose();
                }
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);

                // Clicks outside the toggle are ignored. A hit flips the flag, repaints and
                // notifies HeaderPanel.
                if (!mClickRect.Contains(e.Location))
                {
                    return;
                }

                Collapsed = !Collapsed;
                Invalidate();

                ExpansionToggled?.Invoke(this, EventArgs.Empty);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                // Shows the hand cursor over the toggle, or over the image when the parent panel
                // has a menu provider.
                var hasContextMenu = (Parent != null) && (((HeaderPanel)Parent).GetContextMenuItems != null);
                var mouseOverCollapseButton = mClickRect.Contains(e.Location);
                var mouseOverContextMenu = hasContextMenu && mHeaderRect.Contains(e.Location);

                Cursor = mouseOverCollapseButton | mouseOverContextMenu ? Cursors.Hand : Cursors.Default;
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);

                if (e.Button != MouseButtons.Right)
                {
                    return;
                }

                var hasContextMenu = (Parent != null) && (((HeaderPanel)Parent).GetContextMenuItems != null);
                var mouseOverContextMenu = hasContextMenu && mHeaderRect.Contains(e.Location);

                if (mouseOverContextMenu && ContextMenuOpening != null)
                {
                    var args = new CancelEventArgs();
                    // The menu strip is passed as the sender so the handler can fill it, and
                    // setting Cancel stops it from being shown.
                    ContextMenuOpening.Invoke(this.mContextMenuStrip, args);
                    if (!args.Cancel)
                    {
                        mContextMenuStrip.Show(PointToScreen(e.Location));
                    }
                }

            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    mContextMenuStrip.Dispose();
                }

                base.Dispose(disposing);
            }

            internal Image HeaderImage
            {
                get { return mHeaderImage; }
                set
                {
                    mHeaderImage = value;
                    recomputeSize();
                    Invalidate();
                }
            }

            internal bool UseRoundedHeader
            {
                get { return mUseRoundedHeader; }
                set
                {
                    mUseRoundedHeader = value;
                    Invalidate();
                }
            }

            internal bool IsCollapsible
            {
                get { return mIsCollapsible; }
                set
                {
                    mIsCollapsible = value;
                    recomputeSize();
                    Invalidate();
                }
            }

            internal Color LabelBackColor
            {
                get { return mLabelBackColor; }
                set
                {
                    mLabelBackColor = value;
                    Invalidate();
                }
            }

            private void recomputeSize()
            {
                // The height is one line of text plus 7, or the image height when there is an
                // image. The left padding is the text height plus 5 when collapsible, otherwise
                // half the measured width. Example: a measured size of 8 by 13 gives height 20 and
                // padding 18, or 4 when not collapsible.
                var size = System.Windows.Forms.TextRenderer.MeasureText("T", Font);
                Size = new Size(Width, mHeaderImage == null ? size.Height + 7 : mHeaderImage.Height);
                Padding = new Padding(mIsCollapsible ? size.Height + 5 : size.Width / 2, 0, 0, 0);
            }
        }
    }
}
