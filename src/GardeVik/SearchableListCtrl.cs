/*
 * Puts a search box over a virtual-mode list view. Typed text filters a stored item list by
 * case-insensitive prefix of each item's text, and the shown list is always headed by the fixed
 * click-list items. Keys are routed between the two children: navigation keys move focus to the
 * list, while editing keys and letters go to the search box. Filling sorts the items, rebuilds the
 * shown list and selects a given value, keeping that selection pending until the list's handle
 * exists. Inside a drop-down form, committing an item closes it with OK and Escape closes it with
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using log4net;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using GardeVik.Win32;

namespace GardeVik
{
    public class SearchableListCtrl : UserControl
    {
        /// <summary>
        /// Fixed items placed ahead of the filtered items on every rebuild and never filtered
        /// themselves; null means there are none.
        /// </summary>
        private readonly ClickListItem[] mClickListItems;
        /// <summary>
        /// The rows actually shown, click-list items first; the virtual list reads its rows from
        /// here by index.
        /// </summary>
        private readonly List<object> currentItems = new List<object>();
        /// <summary>
        /// The full list passed to fillItemList, kept by reference. It stays null until then, which
        /// filtering treats as an empty list.
        /// </summary>
        private List<object> mListItems;
        /// <summary>
        /// Pending selection index, -1 when there is none. It is kept until a select succeeds, so
        /// it can be applied once the list becomes visible.
        /// </summary>
        private int indexToSelect = -1;
        private bool mDrawBorder = true;
        /// <summary>
        /// The sorter compares item texts against these two resource texts to place those items
        /// specially.
        /// </summary>
        private static readonly string GPSPin = App.Properties.Resources.strGpsLaptriggerPin;
        private static readonly string LTPin = App.Properties.Resources.strLaptriggerPin;

        private System.ComponentModel.IContainer components;
        protected TorvirixSearchableListBox lbItems;
        private ButtonEdit txtSearch;

        public SearchableListCtrl()
        {
            InitializeComponent();
            // To support virtual mode, add a column.
            lbItems.Columns.Add("MyColumn", -2, HorizontalAlignment.Left);
        }

        public SearchableListCtrl(ClickListItem[] clickListItems, ComboBoxEdit dropDownControl = null) : this()
        {
            this.mClickListItems = clickListItems;
            this.lbItems.DropDownControl = dropDownControl;
        }

        #region UI event handling

        [Category("SearchableListCtrl")]
        [Description("Called, if an item is double clicked or return pressed")]
        public event EventHandler ItemDoubleClicked;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
            // While the list has focus, Back, Left and Right move focus to the search box and are
            // resent there, so they edit the search text.
            case Keys.Back:
            case Keys.Left:
            case Keys.Right:
                if (lbItems.Focused)
                {
                    txtSearch.Focus();
                    SendKeyHelper.send(keyData);
                    return true;
                }
                break;
            // Navigation keys move focus to the list and are resent, so the first press already
            // moves within the list.
            case Keys.Prior:
            case Keys.Next:
            case Keys.End:
            case Keys.Home:
            case Keys.Up:
            case Keys.Down:
                if (!lbItems.Focused)
                {
                    lbItems.Focus();
                    SendKeyHelper.send(keyData);
                    return true;
                }
                break;
            case Keys.Escape:
                // Closes a hosting drop-down with Cancel. Outside a drop-down the key is still
                // swallowed.
                lbItems_BeforeItemExecuted(this, EventArgs.Empty);
                return true;
            case Keys.Enter:
                // Enter is swallowed even when the list is empty. Otherwise it raises
                // ItemDoubleClicked if an item is selected, and inside a drop-down it is then
                // resent to the list.
                if (lbItems.Items.Count > 0)
                {
                    lbItems_DoubleClick(lbItems, EventArgs.Empty);
                    if (Parent is DropDownForm && !lbItems.Focused)
                    {
                        lbItems.Focus();
                        SendKeyHelper.send(keyData);
                    }
                }
                return true;
            default:
                // Supported search characters typed while the list has focus are added to the
                // search text instead of reaching the list.
                if (lbItems.Focused)
                {
                    var s = GetSupportedSearchKey(keyData);
                    if (!string.IsNullOrEmpty(s))
                    {
                        AppendKeyData(s);
                        return true;
                    }
                }
                break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Maps a key to the character it adds to the search text, or null when it isn't supported;
        /// digits and other keys return null and fall through to base handling. One combined key
        /// value maps to an underscore. Letters are upper case when either Shift or Caps Lock is
        /// active, so Shift+A with Caps Lock on still gives "A". For example, Keys.C is 0x43,
        /// giving offset 2 and "c".
        /// </summary>
        internal static string GetSupportedSearchKey(Keys keyData)
        {
            switch (keyData)
            {
            case (Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift):
                return "_";
            case Keys.A:
            case Keys.B:
            case Keys.C:
            case Keys.D:
            case Keys.E:
            case Keys.F:
            case Keys.G:
            case Keys.H:
            case Keys.I:
            case Keys.J:
            case Keys.K:
            case Keys.L:
            case Keys.M:
            case Keys.N:
            case Keys.O:
            case Keys.P:
            case Keys.Q:
            case Keys.R:
            case Keys.S:
            case Keys.T:
            case Keys.U:
            case Keys.V:
            case Keys.W:
            case Keys.X:
            case Keys.Y:
            case Keys.Z:
            case Keys.A | Keys.Shift:
            case Keys.B | Keys.Shift:
            case Keys.C | Keys.Shift:
            case Keys.D | Keys.Shift:
            case Keys.E | Keys.Shift:
            case Keys.F | Keys.Shift:
            case Keys.G | Keys.Shift:
            case Keys.H | Keys.Shift:
            case Keys.I | Keys.Shift:
            case Keys.J | Keys.Shift:
            case Keys.K | Keys.Shift:
            case Keys.L | Keys.Shift:
            case Keys.M | Keys.Shift:
            case Keys.N | Keys.Shift:
            case Keys.O | Keys.Shift:
            case Keys.P | Keys.Shift:
            case Keys.Q | Keys.Shift:
            case Keys.R | Keys.Shift:
            case Keys.S | Keys.Shift:
            case Keys.T | Keys.Shift:
            case Keys.U | Keys.Shift:
            case Keys.V | Keys.Shift:
            case Keys.W | Keys.Shift:
            case Keys.X | Keys.Shift:
            case Keys.Y | Keys.Shift:
            case Keys.Z | Keys.Shift:
                bool isCapital = (keyData & Keys.Shift) > 0 || Control.IsKeyLocked(Keys.Capital);
                int offset = (int) (keyData & ~Keys.Shift) - 0x41;
                return string.Format("{0}", (char) (isCapital ? 'A' + offset : 'a' + offset));
            }
            return null;
        }

        /// <summary>
        /// Redraw of the search box is switched off while it is selected, extended and its caret
        /// moved, so intermediate states aren't painted. The finally block turns redraw back on
        /// even if an edit throws. Changing Text raises TextChanged, which refilters the list.
        /// </summary>
        private void AppendKeyData(string keyData)
        {
            try
            {
                if (IsHandleCreated)
                {
                    Interop.SendMessage(this.txtSearch.Handle, Interop.WM_SETREDRAW, 0, IntPtr.Zero);
                }
                this.txtSearch.Select();
                this.txtSearch.Text += keyData;
                this.txtSearch.Select(this.txtSearch.Text.Length, 0);
            }
            finally
            {
                if (IsHandleCreated)
                {
                    Interop.SendMessage(this.txtSearch.Handle, Interop.WM_SETREDRAW, 1, IntPtr.Zero);
                    this.txtSearch.Refresh();
                }
            }

            // Posted to the current synchronization context, so focus and the end-of-text caret
            // are set again after the current key processing has finished.
            SynchronizationContext.Current.Post(_ =>
            {
                this.txtSearch.Focus();
                this.txtSearch.Select(this.txtSearch.Text.Length, 0);
            }, null);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Gives the list focus on the first wheel turn over the control so that it receives
            // later wheel input.
            if (!this.lbItems.Focused)
            {
                this.lbItems.Focus();
            }
            return;
        }

        #endregion** UI event handling **#

        public object SelectedItem { get; private set; }

        public bool DrawBorder
        {
            get { return mDrawBorder; }
            set
            {
                if (mDrawBorder != value)
                {
                    mDrawBorder = value;
                    // Adds one pixel of padding on every side when a border is wanted, and none
                    // otherwise.
                    Padding = new Padding(mDrawBorder ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Non-empty text is appended to the current search text rather than replacing it. Null or
        /// empty clears the search, which shows all items again through TextChanged.
        /// </summary>
        public void setSearchText(string keyData = null)
        {
            if (!string.IsNullOrEmpty(keyData))
            {
                AppendKeyData(keyData);
            }
            else
            {
                this.txtSearch.ResetText();
            }
        }

        /// <summary>
        /// Selects the first shown row whose item text starts with the search text, ignoring case.
        /// Rows are read through their Tag, so the click-list items at the top are tested too. An
        /// empty search matches row 0.
        /// </summary>
        private void selectItemInList()
        {
            if (lbItems.Items.Count == 0)
                return;

            for (int i = 0; i < lbItems.Items.Count; i++)
            {
                var item = lbItems.Items[i];
                string itemName = item.Tag.ToString();
                if (string.Compare(itemName, 0, txtSearch.Text, 0, txtSearch.Text.Length, true) == 0)
                {
                    SelectListViewItem(i);
                    break;
                }
            }
        }

        #region search

        /// <summary>
        /// The clear button is enabled only while there is text. The shown list is rebuilt from
        /// scratch, the old selection is cleared and the first match is selected. Begin/EndUpdate
        /// keep the list from repainting between these steps.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            txtSearch.Properties.Buttons[0].Enabled = !string.IsNullOrEmpty(txtSearch.Text);
            lbItems.BeginUpdate();
            try
            {
                currentItems.Clear();
                AddClickListItems(mClickListItems);
                currentItems.AddRange(getItemListByFilter(txtSearch.Text, mListItems));
                lbItems.VirtualListSize = currentItems.Count;
                lbItems.SelectedIndices.Clear();
                selectItemInList();
            }
            finally
            {
                lbItems.EndUpdate();
            }
        }
        /// <summary>
        /// Inserting at position 0 from the last element down keeps the array order. For [a, b], b
        /// goes in first and then a before it, giving a, b ahead of anything already present.
        /// </summary>
        private void AddClickListItems(ClickListItem[] clickListItems) 
        { 
            if(clickListItems != null)
            {
                for(int i = clickListItems.Length-1; i >= 0; i--)
                {
                     currentItems.Insert(0,clickListItems[i]);
                }
            }
            //need to reverse the list so the items appearing in the correct order
        }
        private void textSearch_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
            case Keys.Up:
            case Keys.Down:
                // Up and Down pressed in the search box hand focus to the list.
                lbItems.Select();
                break;
            }
        }

        #endregion** search **#

        /// <summary>
        /// Unless sort is false, the caller's list is sorted in place, so its order changes. The
        /// current search text is not applied here: all items are shown until the text changes
        /// again. The selection is applied now if the list handle exists and otherwise stays
        /// pending for VisibleChanged.
        /// </summary>
        public void fillItemList(List<object> items, object value, bool sort = true)
        {
            lbItems.BeginUpdate();
            try
            {
                mListItems = items;
                if (sort)
                    mListItems.Sort(sorter);
                currentItems.Clear();
                AddClickListItems(mClickListItems);
                currentItems.AddRange(getItemListByFilter(null, mListItems));
                lbItems.VirtualListSize = currentItems.Count;
                lbItems.SelectedIndices.Clear();
                // Matching uses == on object, which is reference identity, not Equals. A value
                // that isn't among the shown items gives -1, so nothing is selected.
                indexToSelect = currentItems.IndexOf(currentItems.FirstOrDefault(x => x == value));
                SelectListViewItem();
            }
            finally
            {
                lbItems.EndUpdate();
            }
        }

        /// <summary>
        /// Orders IImageItem items before all others. Within each group, the item whose text equals
        /// LTPin goes last among image items but first among plain items; GPSPin is handled the
        /// same way, checked after LTPin. For example, plain items "b", LTPin, "a" sort as LTPin,
        /// "a", "b". The remaining items compare by culture-sensitive text comparison.
        /// </summary>
        private static int sorter(object x, object y)
        {
            if (x == y) return 0;
            
            string sx = (x == null? string.Empty : x.ToString());
            string sy = (y == null? string.Empty : y.ToString());

            if ((x is IImageItem) && !(y is IImageItem)) return -1;
            if (!(x is IImageItem) && (y is IImageItem)) return 1;
            if (sx == LTPin && sy != LTPin) return (y is IImageItem) ? 1 : -1; 
            if (sy == LTPin && sx != LTPin) return (x is IImageItem) ? -1 : 1;

            if (sx == GPSPin && sy != GPSPin) return (y is IImageItem) ? 1 : -1; 
            if (sy == GPSPin && sx != GPSPin) return (x is IImageItem) ? -1 : 1; 

            int res = sx.CompareTo(sy);
            if (0 != res) return res;

            IImageListObject iotx = x as IImageListObject;
            IImageListObject ioty = y as IImageListObject;

            // sort GPS/LTCs by channel name
            sx = iotx?.getSourceName() ?? sx;
            // Equal texts are then ordered by getSourceName for IImageListObject items. Items
            // without one keep their own text, so two plain items with equal text compare as 0.
            sy = ioty?.getSourceName() ?? sy;
            return sx.CompareTo(sy);
        }

        /// <returns>an array of the strings of the channel names filtered by the search field</returns>
        private static object[] getItemListByFilter(string currText, List<object> channelList)
        {
            // A null list gives an empty array, and an empty filter gives a copy of all items.
            if (channelList == null)
            {
                return new object[0];
            }

            if (string.IsNullOrEmpty(currText))
                return channelList.ToArray();

            var result = new List<object>();
            for (int i = 0; i < channelList.Count; i++)
            {
                var item = channelList[i];
                string itemName = item.ToString();
                // Prefix match ignoring case: filter "ab" keeps "Abc" and "AB" but not "cab". A
                // filter longer than the item's text doesn't match.
                if (string.Compare(itemName, 0, currText, 0, currText.Length, true) == 0)
                {
                    result.Add(item);
                }
            }

            return result.ToArray();
        }

        #region events

        private void lbItems_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Builds each virtual row on demand, storing the item itself in Tag for drawing and
            // selection. Requests outside the shown list leave e.Item unset.
            if ((e.ItemIndex >= 0) && (e.ItemIndex < currentItems.Count))
            {
                ListViewItem item = new ListViewItem();
                item.Tag = currentItems[e.ItemIndex];
                e.Item = item;
            }
        }

        private void lbItems_SelectedItemCommitted(object sender, EventArgs e)
        {
            // The result and SelectedItem are set before the drop-down is closed. Outside a
            // drop-down form, committing does nothing here.
            if (Parent is DropDownForm dropDown)
            {
                dropDown.DialogResult = DialogResult.OK;
                SelectedItem = lbItems.SelectedItem;
                dropDown.Service.CloseDropDown();
            }
        }
        private void lbItems_BeforeItemExecuted(object sender, EventArgs e)
        {
            if (Parent is DropDownForm popupForm)
            {
                popupForm.DialogResult = DialogResult.Cancel;
                popupForm.Service.CloseDropDown();
            }
        }

        private void lbItems_DoubleClick(object sender, EventArgs e)
        {
            // ItemDoubleClicked is raised only while an item is selected.
            if (SelectedItem == null)
                return;
            ItemDoubleClicked?.Invoke(this, EventArgs.Empty);
        }

        private void lbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedItem = lbItems.SelectedItem;
        }

        private void lbItems_VisibleChanged(object sender, EventArgs e)
        {
            SelectListViewItem();
        }

        private void SelectListViewItem()
        {
            // The pending index is cleared only after a successful select. A call made before the
            // handle or the rows exist keeps it for the next VisibleChanged.
            if (SelectListViewItem(indexToSelect))
                indexToSelect = -1;
        }

        /// <summary>
        /// Selects the item of 'lbItems' with the specified 'index'. Checks if
        /// lbItems handle already exists - just returning false, if not.
        /// <para>If 'lbItems' has not the specified index, false is returned indicating the select failed.
        /// </para>
        /// </summary>
        /// <param name="index">Index of the ListViewItem in 'lbItems' to select.</param>
        /// <returns>True, if the item is selected in 'lbItems', otherwise false.</returns>
        private bool SelectListViewItem(int index)
        {
            // Without a handle the list view can't select, so false keeps the index pending. In
            // virtual mode Items.Count reflects VirtualListSize.
            if (lbItems.IsHandleCreated && (index >= 0) && (index < lbItems.Items.Count))
            {
                this.lbItems.SelectedIndices.Add(index);
                var listViewItem = lbItems.Items[index];
                SelectedItem = listViewItem.Tag;
                // Also focusing the item makes keyboard navigation start from it.
                listViewItem.Focused = true;
                lbItems.EnsureVisible(index);
                // Reports whether the list actually marked the item as selected, which decides
                // whether the pending index is dropped.
                return listViewItem.Selected;
            }
            return false;
        }

        #endregion ** events **

        private void txtSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Clearing the text raises TextChanged, which shows all items again and disables this
            // button.
            this.txtSearch.ResetText();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The search box takes the first table row at its own height and the list fills the second
        /// row. The list runs in virtual, owner-drawn details mode with single selection, so its
        /// rows come from RetrieveVirtualItem.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TableLayoutPanel tlpMain;
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.lbItems = new TorvirixSearchableListBox();
            this.txtSearch = new DevExpress.XtraEditors.ButtonEdit();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.lbItems, 0, 1);
            tlpMain.Controls.Add(this.txtSearch, 0, 0);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(163, 171);
            tlpMain.TabIndex = 0;
            // 
            // lbItems
            // 
            this.lbItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbItems.FullRowSelect = true;
            this.lbItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lbItems.HideSelection = false;
            this.lbItems.Location = new System.Drawing.Point(0, 18);
            this.lbItems.Margin = new System.Windows.Forms.Padding(0);
            this.lbItems.MultiSelect = false;
            this.lbItems.Name = "lbItems";
            this.lbItems.OwnerDraw = true;
            this.lbItems.ResetTime = ((ulong)(400ul));
            this.lbItems.SearchActive = false;
            this.lbItems.ShowGroups = false;
            this.lbItems.Size = new System.Drawing.Size(163, 153);
            this.lbItems.TabIndex = 1;
            this.lbItems.UseCompatibleStateImageBehavior = false;
            this.lbItems.View = System.Windows.Forms.View.Details;
            this.lbItems.VirtualMode = true;
            this.lbItems.SelectedItemCommitted += new System.EventHandler(this.lbItems_SelectedItemCommitted);
            this.lbItems.BeforeItemExecuted += new System.EventHandler(this.lbItems_BeforeItemExecuted);
            this.lbItems.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lbItems_RetrieveVirtualItem);
            this.lbItems.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
            this.lbItems.VisibleChanged += new System.EventHandler(this.lbItems_VisibleChanged);
            this.lbItems.DoubleClick += new System.EventHandler(this.lbItems_DoubleClick);
            // 
            // txtSearch
            // 
            this.txtSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtSearch.Location = new System.Drawing.Point(0, 0);
            this.txtSearch.Margin = new System.Windows.Forms.Padding(0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete, "Clear input", -1, false, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.txtSearch.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtSearch.Properties.NullValuePrompt = "Enter a channel name to filter";
            this.txtSearch.Properties.NullValuePromptShowForEmptyValue = true;
            this.txtSearch.Size = new System.Drawing.Size(163, 18);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtSearch_ButtonClick);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textSearch_KeyDown);
            // 
            // SearchableListCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(tlpMain);
            this.Name = "SearchableListCtrl";
            this.Size = new System.Drawing.Size(163, 171);
            tlpMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
