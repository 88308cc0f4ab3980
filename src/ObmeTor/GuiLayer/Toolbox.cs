/*
 * Shows tools grouped into collapsible categories in an owner-drawn list and lets the user drag a
 * tool item out as a copy drag/drop operation. Toolbox is the outer control: init loads icons and
 * the category tree into the nested ToolListBox and sets the view mode, whose state lives in the
 * "Large Icons" check item of the category context menu. ToolListBox keeps its rows in step with
 * each category's Opened flag by inserting or removing child rows after the category row, draws
 * each row, and works out which row a point hits from fixed row heights. GetFirstItem4Category
 * keeps a cursor in static fields, so callers step through one category's tools one call at a
 * time, and that cursor is shared by every Toolbox instance. RemoveToolDataItem works on the
 * category that the cursor last found.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GardeVik;
using RaceCon.GuiLayer;

namespace ObmeTor.GuiLayer
{
    /// <summary>Stylish toolbox for use within the card data explorer
    /// programs. This handles display and initiation of drag/drop operations.
    /// </summary>
    public class Toolbox : UserControl
    {
        /// <summary>Index of the next item to return from the current category</summary>
        private static int mNextItem = 0;

        /// <summary>previous category tool data</summary>
        private static ToolDataCategory mPrevCategory = null;

        /// <summary>previous category name</summary>
        private static string mPrevCategoryName = null;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components;

        /// <summary>Context menu shown for categories</summary>
        private System.Windows.Forms.ContextMenuStrip cmsCategoryMenu;

        /// <summary>List box showing the tools</summary>
        public Toolbox.ToolListBox listBox;

        /// <summary>Menu item to switch to large icons</summary>
        private System.Windows.Forms.ToolStripMenuItem tsmiLargeIcons;

        /// <summary>Index of the next item to return from the current category</summary>
        public static int NextItem
        {
            // Backed by a static field, so the position is shared by every Toolbox instance rather
            // than kept per control.
            get { return mNextItem; }
            set { mNextItem = value; }
        }

        /// <summary>
        /// Gets the first parent of the required type starting from the control.
        /// </summary>
        /// <typeparam name="T">What parent type to look for</typeparam>
        /// <param name="control">The control to start from</param>
        /// <returns>The first parent of type T</returns>
        public static T getParent<T>(Control control) where T : Control
        {
            // The search starts at the control's parent, so the control itself is never returned
            // even if it is a T; null is returned when no ancestor matches.
            Control parent = control.Parent;

            while (parent != null && !(parent is T))
            {
                parent = parent.Parent;
            }
            return parent as T;
        }

        /// <summary>
        /// Viewing style of the toolbox (small or large icons)
        /// </summary>
        public ToolboxViewMode ViewMode
        {
            // The check mark on the menu item is the only record of the mode, so this getter reads
            // it instead of asking the list box.
            get { return tsmiLargeIcons.Checked ? ToolboxViewMode.LargeIcons : ToolboxViewMode.SmallIcons; }
            set
            {
                // When the value matches the current check state nothing happens, so the list box
                // is neither re-laid out nor rebuilt.
                if (value != ViewMode)
                {
                    // Setting Checked from code does not raise the Click handler, so the list box
                    // is rebuilt only once, here.
                    listBox.changeView(value);
                    tsmiLargeIcons.Checked = (value == ToolboxViewMode.LargeIcons);
                }
            }
        }

        /// <summary>Default public constructor</summary>
        public Toolbox()
        {
            // The designer code leaves the list box with no ToolDataRoot, so the list stays empty
            // until init is called.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes all tools
        /// </summary>
        /// <param name="toolDataProvider">provider of the tools and their icons</param>
        /// <param name="showTooltipMenu">whether to show the tooltip menu</param>
        /// <param name="viewMode">viewing style to start with</param>
        public void init(ToolDataProvider toolDataProvider, bool showTooltipMenu, ToolboxViewMode viewMode)
        {
            // SetImages puts the plus and minus icons first, so provider icon n ends up at image
            // index n + 2; the drawing code adds 2 to each tool's ImageIndex to match.
            this.listBox.SetImages(toolDataProvider.getSmallTypeIcons(), toolDataProvider.getLargeTypeIcons());
            // Assigning the root rebuilds the rows at once through ToolListBox.init, using the
            // list box's current view mode.
            this.listBox.ToolDataRoot = toolDataProvider.ToolDataRoot;
            // If the requested mode differs from the check state, changeView rebuilds the rows a
            // second time with the new row heights.
            this.ViewMode = viewMode;
        }

        /// <summary>
        /// Sets tool list to show using large icons
        /// </summary>
        /// <param name="sender">the menu item</param>
        /// <param name="e">event arguments</param>
        private void tsmiLargeIcons_Click(object sender, EventArgs e)
        {
            // With CheckOnClick the item has already toggled Checked by the time Click is raised,
            // so this reads the newly chosen mode.
            this.listBox.changeView(tsmiLargeIcons.Checked ? ToolboxViewMode.LargeIcons : ToolboxViewMode.SmallIcons);
        }

        /// <summary>
        /// Gets first item (tool) for a category. This can be called many times in
        /// succession to retrieve all items in a category.  When working with multiple
        /// categories, provide the category name to get the correct category
        /// </summary>
        /// <param name="categoryName">Categroy name to use (null if not working with)</param>
        /// <returns>the first item data</returns>
        public ToolDataItem GetFirstItem4Category( string categoryName)
        {
            // Cursor over one category's tools. Example with items [A, null, B]: the first call
            // returns A and leaves NextItem at 1, the second skips the null and returns B with
            // NextItem 3, the third returns null and resets NextItem to 0, and a fourth starts
            // again at A.
            ToolDataCategory cat = null;

            // A null name, or the same name as last time, reuses the remembered category without
            // searching. The remembered name is compared case-sensitively while the search ignores
            // case, so switching from "Tools" to "tools" searches again and restarts at item 0.
            if (categoryName != null && mPrevCategoryName != categoryName)
            {
                mPrevCategory = null;
                mPrevCategoryName = null;
                // Needs ToolDataRoot to be set through init. The cached category and name are
                // cleared first, so a name that matches no category leaves no category and every
                // later call returns null.
                for (int i = 0; i < this.listBox.ToolDataRoot.ToolDataCategories.Count; i++)
                {
                    cat = this.listBox.ToolDataRoot.ToolDataCategories[i];
                    if (cat != null && cat.Name.ToLower() == categoryName.ToLower())
                    {
                        mPrevCategory = cat;
                        mPrevCategoryName = categoryName;
                        NextItem = 0;
                        break;
                    }
                }
            }

            if (mPrevCategory != null)
            {
                for (int i = NextItem; i < mPrevCategory.ToolDataItems.Count; i++)
                {
                    ToolDataItem toolDataItem = mPrevCategory.ToolDataItems[i];

                    if (toolDataItem != null)
                    {
                        // Moves past the returned item so the next call starts after it.
                        i++;
                        NextItem = i;
                        return toolDataItem;
                    }
                }
                // End of the category reached: the cursor goes back to 0, so the next call starts
                // from the first item again.
                NextItem = 0;

                return null;
            }
            else
            {
                return null;
            }


        }

        /// <summary>
        /// Remove a particular tool from the form
        /// </summary>
        /// <param name="item">item to remove</param>
        public void RemoveToolDataItem(ToolDataItem item)
        {
            // Removes the item from the category last found by GetFirstItem4Category, so that call
            // must have succeeded first.
            mPrevCategory.ToolDataItems.Remove(item);
            // Also removes the row from the list box, so an open category's rows still match its
            // item list for updateItems and getIndex.
            listBox.Items.Remove(item);
            
            // Later items shift down by one after a removal, so the cursor is restarted instead of
            // being left on a moved index.
            NextItem = 0;
        }

        /// <summary>
        /// Gets the tool item based on the name
        /// </summary>
        /// <param name="itemName">name of the tool to search for</param>
        /// <param name="categoryName">name of the category to look for the item in</param>
        /// <returns>the tool item</returns>
        public ToolDataItem GetItemByName(string itemName, string categoryName)
        {
            // Category names are compared ignoring case, and only the first matching category is
            // searched; if the tool is not in it, null is returned without trying later
            // categories.
            foreach (ToolDataCategory category in listBox.ToolDataRoot.ToolDataCategories)
                if (string.Compare(category.Name, categoryName, true) == 0)
                    return getItemByName(itemName, category);

            return null;
        }

        /// <summary>
        /// Finds and gets the tool in a specified category 
        /// </summary>
        /// <param name="itemName">the tool to look for</param>
        /// <param name="category">the category</param>
        /// <returns>null if not found, else the inspector tool based upon itemName</returns>
        private ToolDataItem getItemByName(string itemName, ToolDataCategory category)
        {
            for (int i = 0; i < category.ToolDataItems.Count; i++)
            {
                ToolDataItem item = category.ToolDataItems[i];

                // Null entries are skipped, tool names are compared ignoring case, and the first
                // match wins.
                if (item != null && string.Compare(item.Name, itemName, true) == 0)
                    return item;
            }

            return null;
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // The context menu was created with this container, so disposing the container also
            // disposes the menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Initializes component using graphical designer of Visual Studio.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBox = new ObmeTor.GuiLayer.Toolbox.ToolListBox();
            this.cmsCategoryMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiLargeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCategoryMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.BackColor = System.Drawing.SystemColors.Window;
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(462, 685);
            this.listBox.TabIndex = 0;
            this.listBox.ToolDataRoot = null;
            // 
            // cmsCategoryMenu
            // 
            this.cmsCategoryMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLargeIcons});
            this.cmsCategoryMenu.Name = "contextMenuStrip";
            this.cmsCategoryMenu.Size = new System.Drawing.Size(135, 26);
            // 
            // tsmiLargeIcons
            // 
            this.tsmiLargeIcons.CheckOnClick = true;
            this.tsmiLargeIcons.Name = "tsmiLargeIcons";
            this.tsmiLargeIcons.Size = new System.Drawing.Size(134, 22);
            this.tsmiLargeIcons.Text = "Large Icons";
            this.tsmiLargeIcons.Click += new System.EventHandler(this.tsmiLargeIcons_Click);
            // 
            // Toolbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.listBox);
            this.DoubleBuffered = true;
            this.Name = "Toolbox";
            this.Size = new System.Drawing.Size(462, 685);
            this.cmsCategoryMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>Listbox for the toolbox.</summary>
        public sealed class ToolListBox : MSRListBox
        {
            /// <summary>height of a small item or category</summary>
            private const int mItemHeight = 19;
            /// <summary>height of a large icon item</summary>
            private static int mLargeItemHeight;

            /// <summary>small icons image list</summary>
            private readonly ImageList mIlSmall = new ImageList();
            /// <summary>large icons image list</summary>
            private readonly ImageList mIlLarge = new ImageList();
            /// <summary>string format used to draw item texts</summary>
            private static readonly StringFormat mSF;
            /// <summary>tooltop describing the toolbar options</summary>
            private ToolTip mToolTip;
            /// <summary>root of toolbox tool list</summary>
            private ToolDataRoot mTDR;
            /// <summary>viewing style the toolbox should be using</summary>
            private ToolboxViewMode mViewMode;

            /// <summary>plus and minus icons for categories</summary>
            private readonly Image[] defaultImages = new Image[]{ App.Properties.Resources.tb_plus, App.Properties.Resources.tb_minus };

            /// <summary>Old mouse tooltip index.  Initialized as -1 so we'll retrieve tooltip again at index 0</summary>
            private int mOldMouseToolTipIndex = -1;

            /// <summary>gradient background color</summary>
            private readonly System.Drawing.Color mGradienBackColor = System.Drawing.Color.FromArgb(207, 227, 251);

            /// <summary>Constructs and initializes default state of ToolboxListbox.</summary>
            public ToolListBox()
            {
                //
                // Init small icons image list
                //
                this.mIlSmall.ColorDepth = ColorDepth.Depth32Bit;
                // Small icons are 16x16. Drawn 2 px from the top of a 19 px row, they leave 1 px
                // below.
                this.mIlSmall.ImageSize = new Size(16, 16);
                //
                // Init large icons image list
                //
                this.mIlLarge.ColorDepth = ColorDepth.Depth32Bit;
                // Large icons are 48x48 and sit in 72 px rows (mLargeItemHeight 52 plus 20), with
                // the label drawn under the icon.
                this.mIlLarge.ImageSize = new Size(48, 48);
                //
                // Init item heights
                //
                mLargeItemHeight = 52;
                //
                // Init plus and minus icons
                //
                this.AddImages(defaultImages, defaultImages);
                //
                // Init tooltip
                //
                this.mToolTip = new ToolTip();
                // Balloon style; ShowAlways lets the tip appear even when the owning form is not
                // the active window.
                this.mToolTip.IsBalloon = true;
                this.mToolTip.ShowAlways = true;
            }

            /// <summary>Static constructor for ToolboxListbox.</summary>
            static ToolListBox()
            {
                //
                // Init drawing string format
                //
                mSF = new StringFormat();
                // Row text is left-aligned, centred vertically, kept on one line, and cut with an
                // ellipsis when it does not fit the width given.
                mSF.Alignment = StringAlignment.Near;
                mSF.LineAlignment = StringAlignment.Center;
                mSF.FormatFlags = StringFormatFlags.NoWrap;
                mSF.Trimming = StringTrimming.EllipsisCharacter;
            }

            /// <summary>Override Dispose to dispose of the image lists and tooltip in this instance of the listbox</summary>
            protected override void Dispose(bool disposing)
            {
                // The image lists and tooltip belong to this list box. The tooltip field can
                // already be null, because the mouse handlers dispose it and clear the field.
                if (disposing)
                {
                    this.mIlSmall.Dispose();
                    this.mIlLarge.Dispose();
                    if (this.mToolTip != null)
                        this.mToolTip.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>Override OnDrawItem to draw items of ToolboxListBox control.</summary>
            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                // Out-of-range indexes, and rows holding null, fall through to the base drawing.
                if ((e.Index >= 0) && (e.Index < this.Items.Count))
                {
                    object item = this.Items[e.Index];

                    if (item != null)
                    {
                        // DrawRectangle paints one pixel past the given width and height, so
                        // shrinking by 1 keeps the selection frame inside the row bounds.
                        Rectangle rect = e.Bounds;
                        rect.Width  -= 1;
                        rect.Height -= 1;

                        ToolData toolData = item as ToolData;

                        if (toolData != null)
                        {
                            // A ToolData row is either a category or a tool item; each branch
                            // below checks which one it has.
                            ToolDataCategory toolDataCategory = item as ToolDataCategory;
                            ToolDataItem toolDataItem = item as ToolDataItem;

                            //
                            // Draw item
                            //
                            if (toolDataCategory != null)
                            {
                                // A gradient brush cannot be built over an empty rectangle, so a
                                // zero-width row gets no category background.
                                if (rect.Width > 0)
                                {
                                    // Open categories fade from the gradient colour on the left to
                                    // the back colour on the right; closed ones run the other way,
                                    // so the two states look different.
                                    if (toolDataCategory.Opened)
                                    {
                                        using (Brush backBrush = new LinearGradientBrush(rect, this.mGradienBackColor, this.BackColor, LinearGradientMode.Horizontal))
                                        {
                                            e.Graphics.FillRectangle(backBrush, e.Bounds);
                                        }
                                    }
                                    else
                                    {
                                        using (Brush backBrush = new LinearGradientBrush(rect, this.BackColor, this.mGradienBackColor, LinearGradientMode.Horizontal))
                                        {
                                            e.Graphics.FillRectangle(backBrush, e.Bounds);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Tool item rows get a plain window background, which also wipes
                                // what was drawn before.
                                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                            }
                            //
                            // Draw selection
                            //
                            if (((e.State & DrawItemState.Selected) != 0) || ((e.State & DrawItemState.Focus) != 0))
                            {
                                //
                                // Fill background only to draw item's area
                                //
                                if (toolDataItem != null)
                                {
                                    using (SolidBrush backBrush = new SolidBrush(Color.FromArgb(10, SystemColors.MenuHighlight)))
                                    {
                                        e.Graphics.FillRectangle(backBrush, rect);
                                    }
                                }
                                //
                                // Draw frame around the item
                                //
                                if ((e.State & DrawItemState.Focus) == 0)
                                {
                                    using (System.Drawing.Pen pen = new System.Drawing.Pen(SystemBrushes.GrayText))
                                    {
                                        e.Graphics.DrawRectangle(pen, rect);
                                    }
                                }
                                else
                                {
                                    using (System.Drawing.Pen pen = new System.Drawing.Pen(SystemBrushes.MenuHighlight))
                                    {
                                        e.Graphics.DrawRectangle(pen, rect);
                                    }
                                }
                            }
                            else if ((toolDataCategory != null) && (rect.Width > 0))
                            {
                                if ((item as ToolDataCategory).Opened)
                                {
                                    using (Brush backBrush = new LinearGradientBrush(rect, this.mGradienBackColor, this.BackColor, LinearGradientMode.Horizontal))
                                    {
                                        e.Graphics.FillRectangle(backBrush, e.Bounds);
                                    }
                                }
                                else
                                {
                                    using (Brush backBrush = new LinearGradientBrush(rect, this.BackColor, this.mGradienBackColor, LinearGradientMode.Horizontal))
                                    {
                                        e.Graphics.FillRectangle(backBrush, e.Bounds);
                                    }
                                }
                            }

                            if (toolDataCategory != null)
                            {
                                // Category icon drawn 2 px in from the row's corner: image 0
                                // (plus) when closed, 1 (minus) when open, and no icon for an
                                // empty category, which cannot be toggled.
                                rect.Offset(2, 2);
                                if (toolDataCategory.ToolDataItems.Count != 0)
                                {
                                    if (toolDataCategory.Opened)
                                    {
                                        //
                                        // Draw minus icon
                                        //
                                        if (mIlSmall.Images.Count >= 2)
                                            mIlSmall.Draw(e.Graphics, rect.Location, 1);
                                    }
                                    else
                                    {
                                        //
                                        // Draw plus icon
                                        //
                                        if (mIlSmall.Images.Count >= 1)
                                            mIlSmall.Draw(e.Graphics, rect.Location, 0);
                                    }
                                }
                                // Text starts after the icon and a 2 px gap, and moves back up 2
                                // px to cover the full row height. With row width W, the text rect
                                // starts at x 20 and is W - 21 wide.
                                rect.Offset(mIlSmall.ImageSize.Width + 2, -2);
                                rect.Width  = rect.Width - (mIlSmall.ImageSize.Width + 4);
                                e.Graphics.DrawString(toolData.ToString(), this.Font, SystemBrushes.WindowText, rect, mSF);
                            }
                            else if (toolDataItem != null)
                            {
                                // The first two images in both lists are the plus and minus icons,
                                // so a tool's own index is shifted by 2.
                                int imageIndex = toolDataItem.ImageIndex + 2;
                                
                                switch(mViewMode)
                                {
                                    case ToolboxViewMode.SmallIcons:
                                        // The 20 px indent puts a tool's icon at x 20, where a
                                        // category's text begins, so tools line up under their
                                        // category name.
                                        rect.Offset(20, 2);
                                        if (mIlSmall.Images.Count > 0 && mIlSmall.Images.Count > imageIndex)
                                            mIlSmall.Draw(e.Graphics, rect.Location, imageIndex);
                                        rect.Offset(mIlSmall.ImageSize.Width + 2, -2);
                                        // The width loses the 20 px indent and the 18 px of icon
                                        // and gap: a row of width W leaves W - 39 for text.
                                        rect.Width = rect.Width - (20 + mIlSmall.ImageSize.Width + 2);
                                        e.Graphics.DrawString(toolData.ToString(), this.Font, SystemBrushes.WindowText, rect, mSF);
                                        break;

                                    case ToolboxViewMode.LargeIcons:
                                        // Centres the 48x48 icon in the space above the 20 px
                                        // label band. For a 72 px row, rect height is 71, so the
                                        // icon goes (71 - 20 - 48) / 2 = 1 px below the top.
                                        rect.Offset((rect.Width - mIlLarge.ImageSize.Width) / 2, (rect.Height - 20 - mIlLarge.ImageSize.Height) / 2);
                                        rect.Size = mIlLarge.ImageSize;
                                        if (mIlLarge.Images.Count > 0 && mIlLarge.Images.Count > imageIndex)
                                            mIlLarge.Draw(e.Graphics, rect.Location, imageIndex);

                                        // The label is centred by its measured width and placed
                                        // near the bottom edge: text 15 px high in a 72 px row
                                        // starts 72 - 22 = 50 px below the row top.
                                        SizeF offset = e.Graphics.MeasureString(toolData.ToString(), this.Font);
                                        e.Graphics.DrawString(toolData.ToString(), this.Font, SystemBrushes.WindowText,
                                            new RectangleF((e.Bounds.Width - offset.Width) / 2f, e.Bounds.Top + (e.Bounds.Height - (offset.Height + 7)), e.Bounds.Width, 20), mSF);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Rows that are not ToolData are drawn as plain text.
                            e.Graphics.DrawString(item.ToString(), this.Font, SystemBrushes.WindowText, rect, mSF);
                        }
                        // Rows drawn here skip the base drawing.
                        return;
                    }
                }
                base.OnDrawItem(e);
            }

            /// <summary>Override OnMeasureItem to resize height of item in order to fit image.</summary>
            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                if ((e.Index >= 0) && (e.Index < this.Items.Count))
                {
                    ToolData toolData = this.Items[e.Index] as ToolData;
                    // Rows are 19 px in small mode; in large mode categories stay 19 px and tools
                    // are 72 px. getIndex assumes exactly these heights.
                    e.ItemHeight = this.mViewMode == ToolboxViewMode.SmallIcons ? mItemHeight : toolData.IsCategory() ? mItemHeight : mLargeItemHeight + 20;
                }
            }

            /// <summary>Override OnMouseDown to manage heads (open and close)</summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                // The row is worked out from this control's own height rules. A click below the
                // last row returns -1 and is dropped entirely, so the base handler never sees it.
                int index = getIndex(e.Location);
                if (-1 != index)
                    this.SelectedIndex = index;
                else
                    return;
                // The base handler runs after SelectedIndex has been set, so it and the code below
                // see the clicked row as selected.
                base.OnMouseDown(e);
                if (this.SelectedItem != null)
                {
                    ToolDataCategory toolDataCategory = this.SelectedItem as ToolDataCategory;

                    // A left click on a category that has tools toggles it. updateItems then
                    // inserts or removes the child rows right after the category row.
                    if ((e.Button == MouseButtons.Left) && (null != toolDataCategory) && (0 < toolDataCategory.ToolDataItems.Count))
                    {
                        toolDataCategory.Opened = !toolDataCategory.Opened;
                        this.updateItems(this.SelectedIndex, toolDataCategory);
                    }

                    // Right clicks turn off the tooltip so it does not sit on top of the context
                    // menu.
                    if (e.Button == MouseButtons.Right)
                    {
                        //
                        // Hide the tooltip
                        //
                        if(mToolTip != null)
                            mToolTip.Active = false;
                    }

                    // The nested class can reach the owner's private category menu. It is attached
                    // only when the selected row is a category and the list box sits inside a
                    // Toolbox.
                    Toolbox owner = Toolbox.getParent<Toolbox>(this);

                    if (null == owner)
                    {
                        this.ContextMenuStrip = null;
                    }
                    else
                    {
                        ToolData selectedToolData = this.SelectedItem as ToolData;

                        if (selectedToolData == null)
                        {
                            this.ContextMenuStrip = null;
                        }
                        else
                        {
                            // Show the category context menu when a category is selected
                            if (selectedToolData.IsCategory())
                                this.ContextMenuStrip = owner.cmsCategoryMenu;
                        }
                    }
                }
            }

            /// <summary>Override OnMouseMove to create and show tooltip to display item description.</summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                // Holding the left button while moving starts a drag, but only if a tool item is
                // selected. DoDragDrop does not return until the drop ends, so DragHelper's status
                // stays set for the whole drag.
                base.OnMouseMove(e);
                if(MouseButtons.Left == System.Windows.Forms.Control.MouseButtons && this.SelectedItem != null)
                {
                    // if you are dragging a tool at the moment then you just select the tool and return
                    ToolDataItem selectedItem = this.SelectedItem as ToolDataItem;

                    if(selectedItem != null)
                    {
                        DragHelper.Instance.BeginDrag(DragHelper.DragStatus.Tool);
                        // The ToolDataItem itself is the drag data, offered only as a copy.
                        this.DoDragDrop(selectedItem, DragDropEffects.Copy);
                        DragHelper.Instance.EndDrag();
                    } 
                }
                // Off the list the tooltip is disposed. On a new row a fresh tooltip is built for
                // tool items and dropped for categories; mOldMouseToolTipIndex keeps the tip from
                // being rebuilt while the mouse stays on the same row.
                int index = -1;

                index = getIndex(e.Location);
                if ((index < 0) || (index >= this.Items.Count))
                {
                    if (this.mToolTip != null)
                        this.mToolTip.Dispose();
                    this.mToolTip = null;
                }
                else if(this.mOldMouseToolTipIndex != index)
                {
                    ToolDataItem toolDataItem = this.Items[index] as ToolDataItem;

                    if (toolDataItem != null)
                    {
                        // GetToolTipCtrl disposes the current tooltip and returns a new one, which
                        // the item then fills with its own text.
                        mToolTip = GetToolTipCtrl();
                        toolDataItem.setTooltip(this, mToolTip);
                        mToolTip.Active = true;
                        this.mOldMouseToolTipIndex = index;
                    }
                    else if (mToolTip != null)
                    {
                        mToolTip.Dispose();
                        mToolTip = null;
                    }
                }
            }

            /// <summary>Override ProcessCmdKey to manage hot keys.</summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                // Keys are handled only when something is selected, except numpad * and /, which
                // expand or collapse everything regardless.
                if (this.SelectedItem != null || keyData == Keys.Multiply || keyData == Keys.Divide)
                {
                    ToolDataCategory toolDataCategory = this.SelectedItem as ToolDataCategory;
                    ToolDataItem toolDataItem = this.SelectedItem as ToolDataItem;

                    switch (keyData)
                    {
                        // Expand all walks forward. Items.Count is read on every pass, so the loop
                        // also visits the rows it just inserted; those are tools, not categories,
                        // and are skipped.
                        case Keys.Multiply:
                            this.BeginUpdate();
                            for (int i = 0; i < this.Items.Count; i++)
                            {
                                toolDataCategory = this.Items[i] as ToolDataCategory;
                                if (null != toolDataCategory && !toolDataCategory.Opened)
                                {
                                    toolDataCategory.Opened = !toolDataCategory.Opened;
                                    this.updateItems(i, toolDataCategory);
                                }
                            }
                            this.EndUpdate();
                            return true;

                        case Keys.Divide:
                            this.BeginUpdate();
                            // Collapse all walks backward, so removing the rows after index i
                            // never moves the rows still to be visited, which all sit before it.
                            for (int i = this.Items.Count - 1; i >= 0; i--)
                            {
                                toolDataCategory = this.Items[i] as ToolDataCategory;
                                if (null != toolDataCategory && toolDataCategory.Opened)
                                {
                                    toolDataCategory.Opened = !toolDataCategory.Opened;
                                    this.updateItems(i, toolDataCategory);
                                }
                            }
                            this.EndUpdate();
                            return true;

                        // Space toggles the selected category. On a tool row the key goes on to
                        // default processing.
                        case Keys.Space:
                            if (null != toolDataCategory)
                            {
                                toolDataCategory.Opened = !toolDataCategory.Opened;
                                this.updateItems(this.SelectedIndex, toolDataCategory);
                                return true;
                            }
                            break;

                        //
                        // Equal to Right Arrow, Numpad Add
                        //
                        case Keys.Right:
                        // Right arrow and numpad + open a closed category. On an already open
                        // category the key goes to default processing; on a tool row it is
                        // consumed and nothing happens.
                        case Keys.Add:
                            if(null != toolDataCategory)
                            {
                                if(toolDataCategory.Opened == false)
                                {
                                    toolDataCategory.Opened = !toolDataCategory.Opened;
                                    this.updateItems(this.SelectedIndex, toolDataCategory);
                                    return true;
                                }
                            }
                            else if(null != toolDataItem)
                            {
                                return true;
                            }
                            break;

                        //
                        // Equal to Left Arrow, Numpad Subtract
                        //
                        case Keys.Left:
                        // Left arrow and numpad - close an open category and are always consumed
                        // on a category row.
                        case Keys.Subtract:
                            if(null != toolDataCategory)
                            {
                                if(toolDataCategory.Opened == true)
                                {
                                    toolDataCategory.Opened = !toolDataCategory.Opened;
                                    this.updateItems(this.SelectedIndex, toolDataCategory);
                                }
                                return true;
                            }
                            else if(null != toolDataItem)
                            {
                                // On a tool row the key walks upward from the row above and
                                // selects the first category row it meets.
                                for(int i = this.SelectedIndex - 1; i > 0; i--)
                                {
                                    toolDataCategory = this.Items[i] as ToolDataCategory;
                                    if(null != toolDataCategory)
                                    {
                                        SelectedItem = toolDataCategory;
                                        return true;
                                    }
                                }
                            }
                            break;
                    }
                }
                // Keys not handled above get the normal list box processing.
                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>Override OnSelectedIndexChanged to update tooltip text.</summary>
            protected override void OnSelectedIndexChanged(EventArgs e)
            {
                // Selecting a tool item also rebuilds its tooltip, so keyboard selection updates
                // the tip as well as mouse movement.
                base.OnSelectedIndexChanged(e);

                ToolDataItem toolDataItem = this.SelectedItem as ToolDataItem;

                if (toolDataItem == null)
                    return;

                this.mToolTip = GetToolTipCtrl();
                toolDataItem.setTooltip(this, mToolTip);

                toolDataItem.setTooltip(this, this.mToolTip);
            }

            /// <summary>Read-only property to get small icons.</summary>
            public ImageList ToolImages
            {
                // This is the small list including the plus and minus icons at indexes 0 and 1, so
                // tool icons start at 2.
                get { return this.mIlSmall; }
            }

            /// <summary>Get or set the toolbox tool list data.</summary>
            public ToolDataRoot ToolDataRoot
            {
                get
                {
                    return this.mTDR;
                }
                set
                {
                    // Assigning a root rebuilds all rows at once; null keeps the current rows,
                    // because init returns early.
                    this.mTDR = value;
                    this.init();
                }
            }

            /// <summary>Clear contents of image lists.</summary>
            private void ClearImages()
            {
                this.mIlSmall.Images.Clear();
                this.mIlLarge.Images.Clear();
            }

            /// <summary>Clear existing icons first and the set the small and large icons.</summary>
            public void SetImages(Image[] smallIcons, Image[] largeIcons)
            {
                // Clearing and then re-adding the defaults keeps the plus and minus icons at
                // indexes 0 and 1 in both lists, which the drawing code relies on.
                this.ClearImages();
                this.AddImages(this.defaultImages, this.defaultImages);
                this.AddImages(smallIcons, largeIcons);
            }

            /// <summary>Add small and large icons</summary>
            private void AddImages(Image[] smallIcons, Image[] largeIcons)
            {
                // The small and large arrays go into separate lists, so a tool's ImageIndex picks
                // the entry at the same position in each, and both arrays must be ordered alike.
                this.mIlSmall.Images.AddRange(smallIcons);
                this.mIlLarge.Images.AddRange(largeIcons);
            }

            /// <summary>
            /// Updates items list when category is opening or closing.
            /// </summary>
            /// <param name="index">index of category</param>
            /// <param name="tdc">the tool category</param>
            private void updateItems(int index, ToolDataCategory tdc)
            {
                // Call after flipping Opened. Opening inserts each child at index + 1 in reverse,
                // so [A, B, C] ends up as A, B, C under the category. Closing removes as many rows
                // after the category as it has tools, so those rows must be exactly its children.
                // The early return still reaches EndUpdate through finally.
                try
                {
                    this.BeginUpdate();

                    if(tdc.ToolDataItems == null || tdc.ToolDataItems.Count == 0)
                        return;

                    if (tdc.Opened)
                    {
                        for (int i = tdc.ToolDataItems.Count - 1; i >= 0; i--)
                        {
                            ToolDataItem toolDataItem = tdc.ToolDataItems[i];

                            this.Items.Insert(index + 1, toolDataItem);
                        }
                    }
                    else
                    {
                        for (int i = tdc.ToolDataItems.Count - 1; i >= 0; i--)
                        {
                            this.Items.RemoveAt(index + 1);
                        }
                    }
                }
                finally
                {
                    this.EndUpdate();
                }
            }

            /// <summary>
            /// Return index of item specified by the point.
            /// </summary>
            /// <param name="p">Point</param>
            /// <returns>index of item or -1 if no item found</returns>
            private int getIndex(Point p)
            {
                // An empty list gives -1 in both modes.
                if (0 < this.Items.Count)
                {
                    switch (this.mViewMode)
                    {
                        case ToolboxViewMode.SmallIcons:
                        {
                            // Every row is 19 px in small mode, so the row is y / 19 plus the
                            // first visible row: y 45 with TopIndex 3 gives 2 + 3 = 5.
                            int cnt = p.Y / mItemHeight;
                            if (cnt + base.TopIndex < this.Items.Count)
                                return cnt + base.TopIndex;
                            break;
                        }
                        case ToolboxViewMode.LargeIcons:
                        {
                            // Rows differ in height in large mode, so the loop walks the category
                            // tree in display order. cnt counts rows passed, rows above TopIndex
                            // are skipped, and the heights of visible rows add up in currY until
                            // one reaches past p.Y. Example: TopIndex 0, first category open, y
                            // 50: the category ends at 19, its first tool at 91, so row 1 is
                            // returned. This only works while the rows match the tree and its
                            // Opened flags.
                            int cnt = -1;
                            int currY = 0;
                            bool bFound = false;
                            for (int i = 0; (i < mTDR.ToolDataCategories.Count) && !bFound; i++)
                            {
                                ToolDataCategory tdc = mTDR.ToolDataCategories[i];

                                // A closed category above the first visible row takes up one row
                                // and has no children to walk.
                                if (cnt + 1 < base.TopIndex && !tdc.Opened)
                                {
                                    cnt++;
                                    continue;
                                }
                                else if (cnt + 1 >= base.TopIndex)
                                {
                                    // A visible category adds its 19 px row; a point inside it
                                    // returns the category's row.
                                    cnt++;
                                    currY += mItemHeight;
                                    if (p.Y < currY)
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // An open category above the first visible row is counted, and
                                    // its children are still walked below to find where the
                                    // visible part begins.
                                    cnt++;
                                }

                                if (tdc.Opened)
                                {
                                    for (int j = 0; (j < tdc.ToolDataItems.Count) && !bFound; j++)
                                    {
                                        ToolDataItem tdi = tdc.ToolDataItems[j];

                                        if (cnt + 1 < base.TopIndex)
                                        {
                                            cnt++;
                                            continue;
                                        }
                                        else
                                        {
                                            cnt++;
                                            // Each visible tool row adds 72 px.
                                            currY += mLargeItemHeight + 20;
                                            if (p.Y < currY)
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (bFound)
                                return cnt;

                            break;
                        }
                    }
                }
                return -1;
            }

            /// <summary>
            /// Initializes items list.
            /// </summary>
            public void init()
            {
                // Without a root, the existing rows are kept unchanged.
                if (this.mTDR == null)
                    return;

                try
                {
                    this.BeginUpdate();
                    // Mono pages and scrolls an owner-drawn list by ItemHeight rows: the tallest row keeps
                    // every row in reach.
                    this.ItemHeight = this.mViewMode == ToolboxViewMode.SmallIcons ? mItemHeight : mLargeItemHeight + 20;
                    // Rows are rebuilt from the tree: each category, followed by its tools when it
                    // is Opened.
                    this.Items.Clear();
                    int selectedIndex = -1;
                    for (int i = 0; i < mTDR.ToolDataCategories.Count; i++)
                    {
                        // Selected flags in the data are used once: each is cleared as it is read,
                        // the last flagged row wins, and tools of closed categories are not looked
                        // at.
                        if (mTDR.ToolDataCategories[i].Selected)
                        {
                            selectedIndex = this.Items.Count;
                            mTDR.ToolDataCategories[i].Selected = false;
                        }
                        this.Items.Add(mTDR.ToolDataCategories[i]);
                        if (mTDR.ToolDataCategories[i].Opened)
                        {
                            for (int j = 0; j < mTDR.ToolDataCategories[i].ToolDataItems.Count; j++)
                            {
                                ToolDataCategory tdc = mTDR.ToolDataCategories[i];
                                if (tdc.ToolDataItems[j].Selected)
                                {
                                    selectedIndex = this.Items.Count;
                                    tdc.ToolDataItems[j].Selected = false;
                                }
                                this.Items.Add(tdc.ToolDataItems[j]);
                            }
                        }
                    }
                    // With nothing flagged, the first row is selected; with no categories, the
                    // selection is left alone.
                    if (mTDR.ToolDataCategories.Count > 0)
                        SelectedIndex = selectedIndex > -1 ? selectedIndex : 0;
                }
                finally
                {
                    this.EndUpdate();
                }
            }

            /// <summary>
            /// Init items list again, update changes in opening styles and
            /// do GUI update
            /// </summary>
            /// <param name="viewMode">viewing style to show the toolbox in</param>
            public void changeView(ToolboxViewMode viewMode)
            {
                // init has its own BeginUpdate/EndUpdate pair, which nests inside this one. This
                // method does not touch the Large Icons check mark; the Toolbox.ViewMode setter
                // keeps that in step.
                base.BeginUpdate();
                this.mViewMode = viewMode;
                this.init();
                base.EndUpdate();
            }

            /// <summary>Gets tooltip control and create new/clear old tooltip.</summary>
            private ToolTip GetToolTipCtrl()
            {
                // Each call throws away the current tooltip and builds a new one, so any earlier
                // reference to it becomes a disposed object.
                if(mToolTip != null)
                {
                    this.mToolTip.Dispose();
                    mToolTip = null;
                }

                mToolTip = new ToolTip();
                mToolTip.IsBalloon = true;
                mToolTip.ReshowDelay = 100;
                mToolTip.InitialDelay = 500;
                // Setting AutomaticDelay last recalculates the other delays from it: 500 gives
                // InitialDelay 500, ReshowDelay 100 and AutoPopDelay 5000.
                mToolTip.AutomaticDelay = 500;

                return this.mToolTip;
            }
        }
    }
}
