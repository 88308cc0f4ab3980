/*
 * A user control hosts an owner-drawn list that shows tool categories as expandable header rows,
 * each followed by its item rows, in a small-icon or a large-icon layout. The outer control gets
 * icons and the data root through init. It keeps the view mode in step with a checked context-menu
 * entry and offers lookups of items by category and name, including a cursor that walks one
 * category's items across calls using static state. The nested list rebuilds its rows from the
 * data root when the root or view mode changes, inserts or removes a category's item rows as it
 * opens or closes by mouse or keyboard, draws each row itself, maps mouse positions to rows,
 * starts copy drags of items and shows per-item tooltips.
 */
using GardeVik;
using ObmeTor.LogicLayer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ObmeTor.GuiLayer
{
    public partial class Toolbox : UserControl
    {
        #region statics
        /// <summary>
        /// Position in the current category's item list from which GetFirstItem4Category resumes.
        /// Being static, it is shared by all Toolbox instances; it is reset to 0 on a category
        /// switch, at the end of a category and on removal.
        /// </summary>
        static int mNextItem = 0;
        public static int NextItem
        {
            get { return Toolbox.mNextItem; }
            set { Toolbox.mNextItem = value; }
        }

        /// <summary>
        /// Walks up the Parent chain starting from the control's parent, not the control itself,
        /// and returns the first ancestor of type T, or null if the chain ends without one.
        /// </summary>
        public static T getParent<T>(Control control) where T : Control
        {
            Control result = control.Parent;
            while (result != null)
            {
                if (result is T)
                {
                    break;
                }

                result = result.Parent;
            }

            return result as T;
        }
        #endregion

        public Toolbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The checked state of the Large Icons menu entry serves as the stored view mode. The
        /// setter pushes a change to the list and the entry only when the value differs, so setting
        /// the current mode does not rebuild the rows.
        /// </summary>
        public ToolboxViewMode ViewMode
        {
            get
            {
                return tsmiLargeIcons.Checked ? ToolboxViewMode.Large : ToolboxViewMode.Small;
            }
            set
            {
                if (value != ViewMode)
                {
                    listBox.changeView(value);
                    tsmiLargeIcons.Checked = value == ToolboxViewMode.Large;
                }
            }
        }

        /// <summary>
        /// Icons are loaded first. Assigning the data root then rebuilds the rows, and the view
        /// mode is applied last, which rebuilds them again only if it differs from the menu entry's
        /// current state.
        /// </summary>
        public void init(ToolDataProvider toolDataProvider, bool showTooltipMenu, ToolboxViewMode viewMode)
        {
            listBox.SetImages(toolDataProvider.getSmallTypeIcons(), toolDataProvider.getLargeTypeIcons());
            listBox.ToolDataRoot = toolDataProvider.ToolDataRoot;
            ViewMode = viewMode;
        }

        /// <summary>
        /// CheckOnClick has already toggled the entry when Click fires, so its new state picks the
        /// view. The list is switched directly because the ViewMode setter would now see no
        /// difference.
        /// </summary>
        private void tsmiLargeIcons_Click(object sender, EventArgs e)
        {
            listBox.changeView(tsmiLargeIcons.Checked ? ToolboxViewMode.Large : ToolboxViewMode.Small);
        }

        /// <summary>
        /// Category found by the last successful name lookup in GetFirstItem4Category; static, so
        /// the cursor over it is shared across Toolbox instances.
        /// </summary>
        private static ToolDataCategory mPrevCategory = null;

        /// <summary>
        /// Name exactly as passed by the caller, compared case-sensitively, so a differently cased
        /// name starts a new search even though the search itself ignores case.
        /// </summary>
        private static string mPrevCategoryName;
        /// <summary>
        /// Returns the next non-null item of the named category on each call with the same name.
        /// For items A, null, B, calls return A (cursor 1), then B (cursor 3), then null with the
        /// cursor reset to 0, and a fourth call returns A again. Naming a different category
        /// restarts at its first item; if no category matches, the previous category stays current
        /// and its cursor continues.
        /// </summary>
        public ToolDataItem GetFirstItem4Category(string categoryName)
        {
            if (mPrevCategoryName != categoryName)
            {
                // The search stops at the first case-insensitive match, so with duplicate names
                // only the earliest category is used; null entries are skipped.
                for (int i = 0; i < listBox.ToolDataRoot.ToolDataCategories.Count; i++)
                {
                    ToolDataCategory thisCategory = listBox.ToolDataRoot.ToolDataCategories[i];
                    if (thisCategory != null)
                    {
                        if (thisCategory.Name.ToLower() == categoryName.ToLower())
                        {
                            mPrevCategory = thisCategory;
                            mPrevCategoryName = categoryName;
                            NextItem = 0;
                            break;
                        }
                    }
                }
            }

            if (mPrevCategory != null)
            {
                for (int i = NextItem; i < mPrevCategory.ToolDataItems.Count; i++)
                {
                    ToolDataItem thisItem = mPrevCategory.ToolDataItems[i];
                    if (thisItem != null)
                    {
                        // Stores the index after the returned item, so the next call starts past
                        // it and past any null entries already skipped.
                        NextItem = (++i);
                        return thisItem;
                    }
                }

                // Reaching the end wraps the cursor to 0 and signals the end with null.
                NextItem = 0;
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removes the item from the category last found by GetFirstItem4Category and from the
        /// visible rows. The cursor then restarts at 0 because removal shifts the indexes after the
        /// item.
        /// </summary>
        public void RemoveToolDataItem(ToolDataItem item)
        {
            mPrevCategory.ToolDataItems.Remove(item);
            listBox.Items.Remove(item);
            mNextItem = 0;
        }

        /// <summary>
        /// Only the first category whose name matches case-insensitively is searched, so an item in
        /// a later category of the same name is not found.
        /// </summary>
        public ToolDataItem GetItemByName(string itemName, string categoryName)
        {
            List<ToolDataCategory> toolDataCategories = listBox.ToolDataRoot.ToolDataCategories;
            foreach (ToolDataCategory category in toolDataCategories)
            {
                if (String.Compare(category.Name, categoryName, true) == 0)
                {
                    return getItemByName(itemName, category);
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan returning the first non-null item whose name matches ignoring case, or null
        /// if none does.
        /// </summary>
        private ToolDataItem getItemByName(string itemName, ToolDataCategory category)
        {
            for (int k = 0; k < category.ToolDataItems.Count; k++)
            {
                ToolDataItem thisData = category.ToolDataItems[k];
                if (thisData != null)
                {
                    if (String.Compare(thisData.Name, itemName, true) == 0)
                    {
                        return thisData;
                    }
                }
            }
            return null;
        }

        //***********************************
        // ToolListBox
        //***********************************
        public sealed class ToolListBox : MSRListBox
        {
            #region private members
            /// <summary>
            /// Pixel height of every row in small view and of category rows in large view; getIndex
            /// relies on it to turn a Y position into a row.
            /// </summary>
            private const int mItemHeight = 19;

            private readonly ImageList mIlSmall = new ImageList();
            private readonly ImageList mIlLarge = new ImageList();
            /// <summary>
            /// Height of the large icon cell. Item rows in large view are this plus 20 pixels for
            /// the caption, 52 + 20 = 72.
            /// </summary>
            private static int mLargeItemHeight;
            /// <summary>
            /// Shared text layout for all rows: left-aligned, vertically centred, a single line,
            /// cut off with an ellipsis.
            /// </summary>
            private static readonly StringFormat mSF;

            /// <summary>
            /// Expand and collapse glyphs occupy positions 0 and 1 of both image lists, which is
            /// why item image indexes are shifted by this array's length when drawing.
            /// </summary>
            private readonly Image[] defaultImages = new Image[] { App.Properties.Resources.tb_plus, App.Properties.Resources.tb_minus };
            private ToolTip mToolTip;

            // show component infos
            private int mOldMouseToolTipIndex = -1;
            private ToolDataRoot mTDR;
            private ToolboxViewMode mViewMode;
            /// <summary>
            /// Light blue end of the horizontal gradient behind category rows.
            /// </summary>
            private readonly Color mGradienBackColor = Color.FromArgb(207, 227, 251);
            #endregion

            #region construction
            /// <summary>
            /// Small icons are 16x16 and large ones 48x48. The two glyphs are added to both lists
            /// first, so the glyph slots exist before any data icons.
            /// </summary>
            public ToolListBox()
            {
                mIlSmall.ColorDepth = ColorDepth.Depth32Bit;
                mIlSmall.ImageSize = new Size(16, 16);

                mIlLarge.ColorDepth = ColorDepth.Depth32Bit;
                mIlLarge.ImageSize = new Size(48, 48);
                mLargeItemHeight = 52;

                AddImages(defaultImages, defaultImages);
                mToolTip = new ToolTip();
                mToolTip.IsBalloon = true;
                mToolTip.ShowAlways = true;
            }

            static ToolListBox()
            {
                mSF = new StringFormat();
                mSF.Alignment = StringAlignment.Near;
                mSF.LineAlignment = StringAlignment.Center;
                mSF.FormatFlags = StringFormatFlags.NoWrap;
                mSF.Trimming = StringTrimming.EllipsisCharacter;
            }
            #endregion

            #region Properties
            public ImageList ToolImages
            {
                get { return mIlSmall; }
            }

            /// <summary>
            /// Assigning the root rebuilds all rows at once; with a null root init returns without
            /// clearing the existing rows.
            /// </summary>
            public ToolDataRoot ToolDataRoot
            {
                get { return mTDR; }
                set
                {
                    mTDR = value;
                    init();
                }
            }
            #endregion

            /// <summary>
            /// Disposes both image lists and the current tooltip, which may already be null because
            /// mouse moves and selection changes replace or discard it.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    mIlSmall.Dispose();
                    mIlLarge.Dispose();

                    if (mToolTip != null)
                    {
                        mToolTip.Dispose();
                    }
                }

                base.Dispose(disposing);
            }

            #region ListBox-Override

            /// <summary>
            /// Category rows get a gradient that is light blue on the right when closed and on the
            /// left when opened, an expand or collapse glyph if they have items, and their text.
            /// Item rows get the window background, a faint tint and border when selected or
            /// focused, and an icon and text laid out for the current view.
            /// </summary>
            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                // Out-of-range or null rows are left to the base drawing, and rows that are not
                // tool data are drawn as plain text.
                if (e.Index < 0 || e.Index >= Items.Count)
                {
                    base.OnDrawItem(e);
                    return;
                }

                object thisObj = Items[e.Index];

                if (thisObj == null)
                {
                    base.OnDrawItem(e);
                    return;
                }

                Rectangle rec = e.Bounds;
                // Shrinking by one pixel keeps an outline drawn with DrawRectangle inside the row
                // bounds.
                rec.Width -= 1;
                rec.Height -= 1;

                ToolData thisData = thisObj as ToolData;
                if (thisData == null)
                {
                    e.Graphics.DrawString(thisObj.ToString(), Font, SystemBrushes.WindowText, rec, mSF);
                    return;
                }

                ToolDataCategory thisCategory = thisData as ToolDataCategory;
                ToolDataItem thisItem = thisData as ToolDataItem;

                if (thisCategory != null)
                {
                    // A zero-width rectangle is skipped because a gradient brush cannot be built
                    // from it.
                    if (rec.Width > 0)
                    {
                        if (thisCategory.Opened)
                        {
                            using (Brush thisBrush = new LinearGradientBrush(rec, mGradienBackColor, this.BackColor, LinearGradientMode.Horizontal))
                            {
                                e.Graphics.FillRectangle(thisBrush, e.Bounds);
                            }
                        }
                        else
                        {
                            using (Brush thisBrush = new LinearGradientBrush(rec, this.BackColor, mGradienBackColor, LinearGradientMode.Horizontal))
                            {
                                e.Graphics.FillRectangle(thisBrush, e.Bounds);
                            }
                        }
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                }

                // Check the items state for selected and focused.
                if ((0 < ((int)e.State & (int)DrawItemState.Focus)) || (0 < ((int)e.State & (int)DrawItemState.Selected)))
                {
                    // Only item rows get the translucent tint (alpha 10); category rows keep their
                    // gradient under the border.
                    if (thisItem != null)
                    {
                        using (SolidBrush sb = new SolidBrush(Color.FromArgb(10, SystemColors.MenuHighlight)))
                        {
                            e.Graphics.FillRectangle(sb, rec);
                        }
                    }

                    // Focused but unselected rows get a grey outline, selected rows a
                    // highlight-coloured one.
                    if (0 == ((int)e.State & (int)DrawItemState.Selected))
                    {
                        using (Pen p = new Pen(SystemBrushes.GrayText))
                        {
                            e.Graphics.DrawRectangle(p, rec);
                        }
                    }
                    else
                    {
                        using (Pen p = new Pen(SystemBrushes.MenuHighlight))
                        {
                            e.Graphics.DrawRectangle(p, rec);
                        }
                    }
                }
                else
                {
                    // Unselected categories repaint the same gradient chosen above, so the result
                    // matches the earlier fill.
                    if ((thisCategory != null) && (rec.Width > 0))
                    {
                        if (((ToolDataCategory)thisData).Opened)
                        {
                            using (Brush thisBrush = new LinearGradientBrush(rec, mGradienBackColor, this.BackColor, LinearGradientMode.Horizontal))
                            {
                                e.Graphics.FillRectangle(thisBrush, e.Bounds);
                            }
                        }
                        else
                        {
                            using (Brush thisBrush = new LinearGradientBrush(rec, this.BackColor, mGradienBackColor, LinearGradientMode.Horizontal))
                            {
                                e.Graphics.FillRectangle(thisBrush, e.Bounds);
                            }
                        }
                    }
                }
                if (thisCategory != null)
                {
                    // The glyph sits 2 pixels in: index 1 (collapse) for opened categories and 0
                    // (expand) for closed ones. Categories without items get no glyph but keep the
                    // indent.
                    rec.Offset(2, 2);
                    if (thisCategory.ToolDataItems.Count > 0)
                    {
                        if (thisCategory.Opened)
                        {
                            if (mIlSmall.Images.Count >= 2)
                            {
                                mIlSmall.Draw(e.Graphics, rec.Location, 1);
                            }
                        }
                        else
                        {
                            if (mIlSmall.Images.Count >= 1)
                            {
                                mIlSmall.Draw(e.Graphics, rec.Location, 0);
                            }
                        }
                    }
                    // The text starts after the 16-pixel glyph plus 2 pixels and returns to the
                    // row's top, and its width shrinks by 16 + 4 = 20 pixels.
                    rec.Offset(mIlSmall.ImageSize.Width + 2, -2);
                    rec.Width -= mIlSmall.ImageSize.Width + 4;
                    e.Graphics.DrawString(thisData.ToString(), Font, SystemBrushes.WindowText, rec, mSF);
                    return;
                }

                if (thisItem == null)
                {
                    return;
                }

                // Item image indexes count from the first data icon, so with two glyphs an item
                // index 0 maps to list position 2. Indexes past a list's end are not drawn.
                int imageIndex = thisItem.ImageIndex + defaultImages.Length;
                switch (mViewMode)
                {
                    case ToolboxViewMode.Small:
                        {
                            // Small view indents items 20 pixels under their category and places
                            // the 16-pixel icon with the text after it, reducing the width by 20 +
                            // 16 + 2 = 38.
                            rec.Offset(20, 2);
                            if (mIlSmall.Images.Count > 0 && mIlSmall.Images.Count > imageIndex)
                            {
                                mIlSmall.Draw(e.Graphics, rec.Location, imageIndex);
                            }

                            rec.Offset(mIlSmall.ImageSize.Width + 2, -2);
                            rec.Width -= 20 + mIlSmall.ImageSize.Width + 2;
                            e.Graphics.DrawString(thisData.ToString(), Font, SystemBrushes.WindowText, rec, mSF);
                            break;
                        }
                    case ToolboxViewMode.Large:
                        {
                            // Large view centres the 48x48 icon horizontally and within the height
                            // left above the 20-pixel caption. For a rectangle of 200 by 72 after
                            // the 1-pixel shrink, the icon is offset by ((200-48)/2, (72-20-48)/2)
                            // = (76, 2).
                            rec.Offset((rec.Width - mIlLarge.ImageSize.Width) / 2, (rec.Height - 20 - mIlLarge.ImageSize.Height) / 2);
                            rec.Size = mIlLarge.ImageSize;

                            if (mIlLarge.Images.Count > 0 && mIlLarge.Images.Count > imageIndex)
                            {
                                mIlLarge.Draw(e.Graphics, rec.Location, imageIndex);
                            }
                            // The caption is centred horizontally by its measured width, and its
                            // top is set so that its bottom sits 7 pixels above the row's bottom.
                            SizeF strSize = e.Graphics.MeasureString(thisData.ToString(), Font);
                            e.Graphics.DrawString(thisData.ToString(), Font, SystemBrushes.WindowText, new RectangleF((e.Bounds.Width - strSize.Width) / 2, e.Bounds.Top + (e.Bounds.Height - (strSize.Height + 7)), (float)e.Bounds.Width, 20), mSF);
                            break;
                        }
                }
            }

            /// <summary>
            /// Called per row because the list draws variable-height rows itself. Every row is 19
            /// pixels in small view; in large view categories are 19 and items 72.
            /// </summary>
            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                if (e.Index < 0 || e.Index >= Items.Count)
                {
                    return;
                }

                ToolData thisData = Items[e.Index] as ToolData;
                e.ItemHeight = (mViewMode == ToolboxViewMode.Small) ? mItemHeight : (thisData.IsCategory() ? mItemHeight : (mLargeItemHeight + 20));
            }

            /// <summary>
            /// Selection is set from getIndex before the base handler runs, so clicks below the
            /// last row are ignored. A left click on a category with items toggles it and inserts
            /// or removes its item rows, and a right click deactivates the tooltip. The category
            /// context menu is attached only when the selected row is a category.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                int clickedIndex = getIndex(e.Location);
                if (-1 != clickedIndex)
                {
                    SelectedIndex = clickedIndex;
                }
                else
                {
                    return;
                }

                base.OnMouseDown(e);

                if (SelectedItem == null)
                {
                    return;
                }

                ToolDataCategory currentCategory = SelectedItem as ToolDataCategory;
                if ((MouseButtons.Left == e.Button) && (currentCategory != null) && (0 < currentCategory.ToolDataItems.Count))
                {
                    currentCategory.Opened = !currentCategory.Opened;
                    updateItems(SelectedIndex, currentCategory);
                }

                if (MouseButtons.Right == e.Button)
                {
                    if (mToolTip != null)
                    {
                        mToolTip.Active = false;
                    }
                }

                // Without an enclosing Toolbox there is no menu to attach, so none is shown.
                Toolbox thisToolbox = getParent<Toolbox>(this);
                if (thisToolbox == null)
                {
                    ContextMenuStrip = null;
                    return;
                }

                ToolData thisToolData = SelectedItem as ToolData;
                if (thisToolData == null)
                {
                    ContextMenuStrip = null;
                    return;
                }

                if (thisToolData.IsCategory())
                {
                    ContextMenuStrip = thisToolbox.cmsCategoryMenu;
                }
            }

            /// <summary>
            /// Moving with the left button held over a selected item starts a copy drag that
            /// carries the item itself; DoDragDrop returns only when the drag ends.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                // left button
                if ((MouseButtons.Left == Control.MouseButtons) && (SelectedItem != null))
                {
                    ToolDataItem obj = SelectedItem as ToolDataItem;
                    if (obj != null)
                    {
                        DoDragDrop(obj, DragDropEffects.Copy);
                    }
                }

                // Tooltips are rebuilt only when the pointer enters a different row. An item row
                // gets a fresh tooltip filled by the item, while a non-item row or a position past
                // the rows discards the current one.
                int index = getIndex(e.Location);
                if (index < 0 || index >= Items.Count)
                {
                    if (mToolTip != null)
                    {
                        mToolTip.Dispose();
                        mToolTip = null;
                    }
                    return;
                }

                if (mOldMouseToolTipIndex != index)
                {
                    if (Items[index] is ToolDataItem thisObj)
                    {
                        mToolTip = GetToolTipCtrl();
                        thisObj.setTooltip(this, mToolTip);
                        mToolTip.Active = true;
                        mOldMouseToolTipIndex = index;
                        return;
                    }

                    if (mToolTip != null)
                    {
                        mToolTip.Dispose();
                        mToolTip = null;
                    }
                }
            }

            /// <summary>
            /// Keys are handled while a row is selected, and numpad * and / at any time. * opens
            /// every closed category, / closes every opened one, and Space toggles the selected
            /// category. Right or numpad + opens it, while Left or numpad - closes it or jumps from
            /// an item up to a category. Handled keys return true so they go no further.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (SelectedItem != null || keyData == Keys.Multiply || keyData == Keys.Divide)
                {
                    ToolDataCategory thisCat = SelectedItem as ToolDataCategory;
                    ToolDataItem thisItem = SelectedItem as ToolDataItem;

                    switch (keyData)
                    {
                        case Keys.Multiply:
                            BeginUpdate();
                            // Items.Count is reread on each pass, so rows inserted by opening a
                            // category are also visited; they are items and are skipped.
                            for (int i = 0; i < Items.Count; i++)
                            {
                                thisCat = Items[i] as ToolDataCategory;
                                if ((thisCat != null) && (!thisCat.Opened))
                                {
                                    thisCat.Opened = !thisCat.Opened;
                                    updateItems(i, thisCat);
                                }
                            }
                            EndUpdate();
                            return true;

                        case Keys.Divide:
                            BeginUpdate();
                            // Walking backwards means removing a category's item rows never shifts
                            // the indexes still to be visited.
                            for (int i = Items.Count - 1; i >= 0; i--)
                            {
                                thisCat = Items[i] as ToolDataCategory;
                                if ((thisCat != null) && (thisCat.Opened))
                                {
                                    thisCat.Opened = !thisCat.Opened;
                                    updateItems(i, thisCat);
                                }
                            }
                            EndUpdate();
                            return true;

                        case Keys.Space:
                            if (thisCat != null)
                            {
                                thisCat.Opened = !thisCat.Opened;
                                updateItems(SelectedIndex, thisCat);
                                return true;
                            }
                            break;

                        case Keys.Right:
                        case Keys.Add:
                            if ((thisCat != null) && (!thisCat.Opened))
                            {
                                thisCat.Opened = !thisCat.Opened;
                                updateItems(SelectedIndex, thisCat);
                                return true;
                            }
                            // On an item row, Right and + are swallowed so the selection does not
                            // move.
                            if (thisItem != null)
                            {
                                return true;
                            }
                            break;

                        case Keys.Left:
                        case Keys.Subtract:
                            if (thisCat != null)
                            {
                                if (thisCat.Opened)
                                {
                                    thisCat.Opened = !thisCat.Opened;
                                    updateItems(SelectedIndex, thisCat);
                                }
                                return true;
                            }
                            if (thisItem != null)
                            {
                                // Scans upwards from the row above the selection for the nearest
                                // category row and selects it.
                                for (int k = SelectedIndex - 1; k > 0; k--)
                                {
                                    thisCat = Items[k] as ToolDataCategory;
                                    if (thisCat != null)
                                    {
                                        SelectedItem = thisCat;

                                        return true;
                                    }
                                }
                            }
                            break;
                    }
                }
                // In all other cases return the base method.
                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Selecting an item replaces the tooltip with a new one filled by that item.
            /// </summary>
            protected override void OnSelectedIndexChanged(EventArgs e)
            {
                base.OnSelectedIndexChanged(e);

                ToolDataItem thisItem = SelectedItem as ToolDataItem;
                if (thisItem == null)
                {
                    return;
                }
                mToolTip = GetToolTipCtrl();
                thisItem.setTooltip(this, mToolTip);
                thisItem.setTooltip(this, mToolTip);
            }
            #endregion

            #region methods
            private void ClearImages()
            {
                mIlSmall.Images.Clear();
                mIlLarge.Images.Clear();
            }

            /// <summary>
            /// Rebuilds both lists as the two glyphs followed by the given icons, keeping item
            /// indexes offset by the glyph count.
            /// </summary>
            public void SetImages(Image[] smallIcons, Image[] largeIcons)
            {
                ClearImages();
                AddImages(defaultImages, defaultImages);

                AddImages(smallIcons, largeIcons);
            }

            /// <summary>
            /// The same image index is used in both lists, so the small and large arrays line up by
            /// position.
            /// </summary>
            private void AddImages(Image[] smallIcons, Image[] largeIcons)
            {
                mIlSmall.Images.AddRange(smallIcons);
                mIlLarge.Images.AddRange(largeIcons);
            }

            /// <summary>
            /// index must be the category's own row. Opening inserts its items right below it in
            /// reverse order so they end up in list order. Closing removes as many rows below it as
            /// the category has items. EndUpdate runs in finally, including on the early return for
            /// empty categories.
            /// </summary>
            private void updateItems(int index, ToolDataCategory tdc)
            {
                try
                {
                    BeginUpdate();

                    if ((tdc.ToolDataItems == null) || (0 == tdc.ToolDataItems.Count))
                    {
                        return;
                    }

                    if (tdc.Opened)
                    {
                        for (int i = tdc.ToolDataItems.Count - 1; i >= 0; i--)
                        {
                            ToolDataItem item = tdc.ToolDataItems[i];
                            Items.Insert(index + 1, item);
                        }
                    }
                    else
                    {
                        for (int i = tdc.ToolDataItems.Count - 1; i >= 0; i--)
                        {
                            Items.RemoveAt(index + 1);
                        }
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }

            /// <summary>
            /// Maps a client point to a row index, or -1. Small view divides Y by the fixed height
            /// and adds TopIndex: at Y 45 with TopIndex 3, 45 / 19 = 2 gives row 5.
            /// </summary>
            private int getIndex(Point p)
            {
                if (0 < Items.Count)
                {
                    switch (mViewMode)
                    {
                        case ToolboxViewMode.Small:
                            {
                                int result = p.Y / mItemHeight;
                                if ((result + TopIndex) < Items.Count)
                                {
                                    return result + TopIndex;
                                }

                                break;
                            }

                        // Large view replays the row layout from the data root. i counts rows from
                        // the top of the list, and rows before TopIndex are only counted. From
                        // TopIndex on, each category adds 19 to h and each item of an opened
                        // category adds 72, until h passes p.Y. With TopIndex 0, an opened first
                        // category and two items, Y 50 falls in the first item (19 <= 50 < 91),
                        // returning 1.
                        case ToolboxViewMode.Large:
                            {
                                int i = -1;
                                int h = 0;
                                bool found = false;
                                for (int j = 0; (j < mTDR.ToolDataCategories.Count) && (!found); j++)
                                {
                                    // Counter for items TopIndex of the listbox.
                                    ToolDataCategory thisCat = mTDR.ToolDataCategories[j];

                                    // skip first item when TopIndex is over count.
                                    if (((i + 1 < TopIndex) && !thisCat.Opened))
                                    {
                                        i++;
                                        continue;
                                    }

                                    // Check if category is listed.
                                    if ((i + 1) >= TopIndex)
                                    {
                                        i++;
                                        h += mItemHeight;
                                        if (p.Y < h)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        i++;
                                    }

                                    if (thisCat.Opened)
                                    {
                                        for (int k = 0; (k < thisCat.ToolDataItems.Count) && (!found); k++)
                                        {
                                            ToolDataItem thisItem = thisCat.ToolDataItems[k];

                                            // Counter for items TopIndex of the listbox.
                                            if ((i + 1 < TopIndex))
                                            {
                                                i++;
                                                continue;
                                            }

                                            // Check if item is listed.
                                            i++;
                                            h += mLargeItemHeight + 20;
                                            if (p.Y < h)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (found)
                                {
                                    return i;
                                }

                                break;
                            }
                    }
                }
                return -1;
            }

            /// <summary>
            /// Clears the rows and refills them from the data root: each category, followed by its
            /// items if it is opened. The last row whose data is flagged Selected becomes the
            /// selected row, and each flag met is cleared; with no flag, row 0 is selected. Without
            /// a root, it returns and leaves the existing rows.
            /// </summary>
            public void init()
            {
                if (mTDR == null)
                {
                    return;
                }

                try
                {
                    BeginUpdate();

                    Items.Clear();
                    int prevSelIndex = -1;
                    for (int i = 0; i < mTDR.ToolDataCategories.Count; i++)
                    {
                        if (mTDR.ToolDataCategories[i].Selected)
                        {
                            prevSelIndex = Items.Count;
                            mTDR.ToolDataCategories[i].Selected = false;
                        }

                        Items.Add(mTDR.ToolDataCategories[i]); // with data
                        if (mTDR.ToolDataCategories[i].Opened)
                        {
                            for (int j = 0; j < mTDR.ToolDataCategories[i].ToolDataItems.Count; j++)
                            {
                                ToolDataCategory thisCat = mTDR.ToolDataCategories[i];
                                if (thisCat.ToolDataItems[j].Selected)
                                {
                                    prevSelIndex = Items.Count;
                                    thisCat.ToolDataItems[j].Selected = false;
                                }

                                Items.Add(thisCat.ToolDataItems[j]);
                            }
                        }
                    }

                    if (mTDR.ToolDataCategories.Count > 0)
                    {
                        SelectedIndex = prevSelIndex > -1 ? prevSelIndex : 0;
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }

            /// <summary>
            /// Switching mode rebuilds all rows so their heights are measured again for the new
            /// view when they are added.
            /// </summary>
            public void changeView(ToolboxViewMode viewMode)
            {
                BeginUpdate();

                mViewMode = viewMode;
                init();

                EndUpdate();
            }

            /// <summary>
            /// Disposes any current tooltip and returns a fresh balloon tooltip, which is also
            /// stored in mToolTip.
            /// </summary>
            private ToolTip GetToolTipCtrl()
            {
                if (mToolTip != null)
                {
                    mToolTip.Dispose();
                    mToolTip = null;
                }
                mToolTip = new ToolTip();
                mToolTip.IsBalloon = true;
                mToolTip.ReshowDelay = 100;
                mToolTip.InitialDelay = 500;
                mToolTip.AutomaticDelay = 500;
                return mToolTip;
            }
            #endregion
        }
    }
}
