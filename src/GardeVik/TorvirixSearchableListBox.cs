/*
 * Two incremental-search list controls: a ListView variant and a ListBox variant built on
 * MSRListBox. Unmodified letter and digit keys build a search buffer, and every change to the
 * buffer selects the first item whose text starts with it. A 200 ms timer empties the buffer once
 * no key has been accepted for longer than the reset time. Return or a mouse click commits the
 * selection: an IImageItem with a click handler runs that handler, and any other item raises
 * SelectedItemCommitted. Item drawing goes to ComboBoxImage helpers, and the ListView variant also
 * suppresses its horizontal scrollbar and stretches its first column to the control width.
 */
using GardeVik.Win32;
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace GardeVik
{
    public class TorvirixSearchableListBox : ListView
    {
        /// <summary>
        /// Sent so the window can compute its non-client area; WndProc strips the horizontal-scroll
        /// style when this message arrives.
        /// </summary>
        private const Int32 WM_NCCALCSIZE = 0x0083;
        private const Int32 WS_HSCROLL = 0x00100000;
        /// <summary>
        /// Typed search prefix; only the key handler appends to or trims it, and only the timer
        /// empties it.
        /// </summary>
        private readonly StringBuilder mSearch = new StringBuilder();
        /// <summary>
        /// Starts at the system mouse hover time, not at the designer default.
        /// </summary>
        private ulong mResetTime = (ulong)SystemInformation.MouseHoverTime;
        private bool mCaseSensitive;
        private bool mSearchActive = true;
        /// <summary>
        /// Tick count in milliseconds of the last key that changed the buffer; zero means no key
        /// has been accepted yet, so the timer does nothing.
        /// </summary>
        private ulong mLastAcceptedKey;

        public TorvirixSearchableListBox()
            : base()
        {
            // Creates tmrUpdate, so it must run before the Tick hookup below or the timer field
            // would still be null.
            this.InitializeComponent();

            this.tmrUpdate.Tick += new EventHandler(this.tmrUpdate_Tick);
            this.tmrUpdate.Start();

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>Throw if an item is being selected</summary>
        [Category("SearchableListBox"), Description("Throw if an item is being selected")]
        public event EventHandler SelectedItemCommitted;
        /// <summary>Throw before an item handler is executed.</summary>
        [Category("SearchableListBox"), Description("Throw before an item handler is executed.")]
        public event EventHandler BeforeItemExecuted;

        /// <summary>Gets or sets the incremental searchmode of the listbox.</summary>
        [Category("SearchableListBox"), Description("Gets or sets the incremental searchmode of the listbox."), DefaultValue(false)]
        public bool CaseSensitive
        {
            get { return this.mCaseSensitive; }
            set { this.mCaseSensitive = value; }
        }

        /// <summary>Gets or sets the incremental search reset time in milliseconds.</summary>
        [Category("SearchableListBox"), Description("Gets or sets the incremental search reset time in milliseconds."), DefaultValue((float)400)]
        public ulong ResetTime
        {
            get { return this.mResetTime; }
            set { this.mResetTime = value; }
        }

        [Category("SearchableListBox"), DefaultValue(true)]
        public bool SearchActive
        {
            get { return this.mSearchActive; }
            set { this.mSearchActive = value; }
        }

        [DefaultValue(null)]
        public ComboBoxEdit DropDownControl { get; set; }

        public object SelectedItem
        {
            // Returns the Tag of the first selected row, not the ListViewItem itself, or null when
            // nothing valid is selected.
            get { return (this.SelectedIndices.Count > 0 && this.SelectedIndices[0] >= 0 && this.SelectedIndices[0] < this.Items.Count ? this.Items[this.SelectedIndices[0]].Tag : null); }
        }

        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // The timer fires every 200 ms, so a clear lands between ResetTime and ResetTime + 200
            // ms after the last key; with a 400 ms reset, the buffer empties 400 to about 600 ms
            // after typing stops.
            if (this.mLastAcceptedKey > 0 && (Kernel32Imports.GetTickCount64() - this.mLastAcceptedKey) > this.mResetTime)
            {
                this.mSearch.Remove(0, this.mSearch.Length);
                // Restamping keeps the value non-zero, so later ticks clear the already empty
                // buffer again, which changes nothing.
                this.mLastAcceptedKey = Kernel32Imports.GetTickCount64();
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Buffer length before this key; any later difference means the key was consumed as
            // search input.
            Int32 cnt = this.mSearch.Length;
            Keys inkey = keyData;
            switch (keyData)
            {
                // This OR'd set of flags names one key combination with Shift held; it is turned
                // into an underscore. Because Shift is down, the modifier-free branch below is
                // skipped, and the length change alone triggers a new search.
                case Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift:
                    {
                        this.mSearch.Append('_');
                        break;
                    }
            }

            // Return is consumed only when a click handler actually ran; otherwise it goes on to
            // search handling and then to the base class.
            if (keyData == System.Windows.Forms.Keys.Return && this.exceuteClick())
                return true;

            if (this.mSearchActive)
            {
                // Letters and digits count only with no modifier held, so Ctrl or Alt shortcuts
                // still reach the base class.
                if (System.Windows.Forms.Keys.None == System.Windows.Forms.Control.ModifierKeys)
                {
                    // digital keypad (48=alphabetical digit keys, 96=digital keypad keys)
                    if (inkey >= System.Windows.Forms.Keys.NumPad0 && inkey <= System.Windows.Forms.Keys.NumPad9)
                        inkey = (System.Windows.Forms.Keys)(48 + (inkey - System.Windows.Forms.Keys.NumPad0));
                    // Only the key codes A-Z and D0-D9 count as search characters.
                    Boolean isValid = (inkey >= System.Windows.Forms.Keys.A && inkey <= System.Windows.Forms.Keys.Z) || (inkey >= System.Windows.Forms.Keys.D0 && inkey <= System.Windows.Forms.Keys.D9);
                    // Backspace shortens the prefix and reruns the search. Trimming the last
                    // character leaves an empty prefix, which matches item 0. On an empty buffer
                    // nothing changes, so the key falls through to the base class.
                    if (System.Windows.Forms.Keys.Back == inkey)
                    {
                        if (this.mSearch.Length > 0)
                            this.mSearch.Remove(this.mSearch.Length - 1, 1);
                    }
                    else if (isValid)
                        this.mSearch.Append((Char)(0xffff & (Int32)inkey));
                }

                // A match selects only that row and scrolls it into view. No match clears the
                // selection. Either way the key is consumed.
                if (this.mSearch.Length != cnt)
                {
                    this.mLastAcceptedKey = Kernel32Imports.GetTickCount64();
                    String s = this.mSearch.ToString();
                    Int32 i;
                    for (i = 0; i < this.Items.Count; i++)
                    {
                        // A null item text is searched as an empty string.
                        String text = this.Items[i].Text ?? String.Empty;
                        // Appended characters are the uppercase key codes, so with CaseSensitive
                        // set, only items whose text starts with uppercase letters can match.
                        if (text.StartsWith(s, !this.mCaseSensitive, CultureInfo.InvariantCulture))
                        {
                            this.SelectedIndices.Clear();
                            this.SelectedIndices.Add(i);
                            this.EnsureVisible(i);
                            return true;
                        }
                    }
                    this.SelectedIndices.Clear();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Width kept back for the vertical scrollbar plus two pixels. For example, Width 200
            // with a 17-pixel scrollbar gives the first column 181 pixels; the guard keeps that
            // width positive.
            var dummy = 2 + SystemInformation.VerticalScrollBarWidth;
            if (this.Columns.Count > 0 && this.Width > dummy)
                this.Columns[0].Width = this.Width - dummy;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // The helper paints the whole row; the base drawing is not called.
            ComboBoxImage.drawListViewItem(Enabled, Font, e, Items);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Every click, not only Return, commits the row the click selected.
            this.exceuteClick();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            // Rows whose Tag is a ClickListItem show a hand cursor, the same way the ListBox
            // variant marks them.
            this.Cursor = (item != null && item.Tag is ClickListItem ? Cursors.Hand : Cursors.Default);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_NCCALCSIZE:
                    {
                        // Clearing WS_HSCROLL before the base computes the non-client area keeps a
                        // horizontal scrollbar from being reserved, which pairs with the column
                        // stretching in OnSizeChanged.
                        var style = (Int32)GardeVik.Win32.Interop.GetWindowLong(this.Handle, WindowLongParams.GWL_STYLE);
                        if ((style & WS_HSCROLL) == WS_HSCROLL)
                            GardeVik.Win32.Interop.SetWindowLong(this.Handle, WindowLongParams.GWL_STYLE, style & ~WS_HSCROLL);
                        base.WndProc(ref m);
                        break;
                    }
                default:
                    {
                        base.WndProc(ref m);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns true only when an IImageItem with a click handler ran. A selected non-IImageItem
        /// raises SelectedItemCommitted and returns false. An IImageItem without a handler, or no
        /// selection, returns false with no event.
        /// </summary>
        private Boolean exceuteClick()
        {
            if (this.SelectedIndices.Count > 0 && this.SelectedIndices[0] >= 0 && this.SelectedIndices[0] < this.Items.Count)
            {
                IImageItem iitem = this.Items[this.SelectedIndices[0]].Tag as IImageItem;
                if (iitem == null)
                {
                    if (this.SelectedItemCommitted != null)
                        this.SelectedItemCommitted(this, EventArgs.Empty);

                    return false;
                }
                else if (iitem.ClickHandler != null)
                {
                    if (this.BeforeItemExecuted != null)
                        this.BeforeItemExecuted(null, EventArgs.Empty);

                    // The handler receives DropDownControl, which may be null when none was
                    // assigned.
                    iitem.ClickHandler(this, new ImageItemEventArgs(this.DropDownControl));
                    return true;
                }
            }
            return false;
        }

        private System.ComponentModel.IContainer components = null;
        private Timer tmrUpdate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns tmrUpdate, so disposing it also disposes the timer and stops
                // further ticks.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 200;
            this.ResumeLayout(false);

        }
    }

    [ToolboxItem(true),
    DesignTimeVisible(true),
    global::System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ListBox))]
    public class MSRSearchableListBox : MSRListBox, IMnemonicControl
    {
        internal const String Category = "SearchableListBox";
        private readonly StringBuilder mSearch = new StringBuilder();
        /// <summary>
        /// Starts at the system mouse hover time; the ResetTime setter clamps negative values to
        /// zero.
        /// </summary>
        private Int32 mResetTime = SystemInformation.MouseHoverTime;
        private ulong mLastAcceptedKey;
        private Label mMnemonicControl;

        [DefaultValue(true), Category(Category)]
        public Boolean SearchActive { get; set; } = true;

        public MSRSearchableListBox()
            : base()
        {
            this.InitializeComponent();

            // Same timer reset scheme as the ListView variant: the buffer empties after ResetTime
            // of key inactivity.
            this.tmrUpdate.Tick += new EventHandler(this.tmrUpdate_Tick);
            this.tmrUpdate.Start();
        }

        public MSRSearchableListBox(bool useAsTypeEditor)
            : this()
        {
            this.mUseAsTypeEditor = useAsTypeEditor;

            if (this.mUseAsTypeEditor)
                this.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }


        /// <summary>Throw if an item is being selected</summary>
        [Category("SearchableListBox"), Description("Throw if an item is being selected")]
        public event EventHandler SelectedItemCommitted;
        /// <summary>Throw before an item handler is executed.</summary>
        [Category("SearchableListBox"), Description("Throw before an item handler is executed.")]
        public event EventHandler BeforeItemExecuted;

        /// <summary>Gets or sets the incremental searchmode of the listbox.</summary>
        [Category("SearchableListBox"), Description("Gets or sets the incremental searchmode of the listbox."), DefaultValue(false)]
        public Boolean CaseSensitive { get; set; }

        /// <summary>Gets or sets the incremental search reset time in milliseconds.</summary>
        [Category("SearchableListBox"), Description("Gets or sets the incremental search reset time in milliseconds."), DefaultValue(400)]
        public Int32 ResetTime
        {
            get { return this.mResetTime; }
            set { this.mResetTime = (value >= 0 ? value : 0); }
        }

        [DefaultValue(null)]
        public ComboBoxEdit DropDownControl { get; set; }

        [Category(Category), DefaultValue(null)]
        public Label MnemonicControl
        {
            get { return this.mMnemonicControl; }
            set { this.mMnemonicControl = value; }
        }

        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // The cast is safe here because ResetTime never stores a negative value.
            if (this.mLastAcceptedKey > 0 && (Kernel32Imports.GetTickCount64() - this.mLastAcceptedKey) > (ulong)this.mResetTime)
            {
                this.mSearch.Remove(0, this.mSearch.Length);
                this.mLastAcceptedKey = Kernel32Imports.GetTickCount64();
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // F3 skips both commit and search and goes straight to the base class.
            if (keyData == System.Windows.Forms.Keys.F3)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            else if (keyData == System.Windows.Forms.Keys.Return && this.exceuteClick())
                return true;

            if (this.SearchActive)
            {
                Int32 cnt = this.mSearch.Length;
                Keys inkey = keyData;
                switch (keyData)
                {
                    case Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift:
                        {
                            this.mSearch.Append('_');
                            break;
                        }
                }

                if (System.Windows.Forms.Keys.None == System.Windows.Forms.Control.ModifierKeys)
                {
                    // digital keypad (48=alphabetical digit keys, 96=digital keypad keys)
                    if (inkey >= System.Windows.Forms.Keys.NumPad0 && inkey <= System.Windows.Forms.Keys.NumPad9)
                        inkey = (System.Windows.Forms.Keys)(48 + (inkey - System.Windows.Forms.Keys.NumPad0));
                    // Tests the key code read as a character, so A-Z give letters and D0-D9 give
                    // digits, after the keypad mapping above.
                    Boolean isValid = Char.IsLetterOrDigit((Char)(0xffff & (Int32)inkey));
                    if (System.Windows.Forms.Keys.Back == inkey)
                    {
                        if (this.mSearch.Length > 0)
                            this.mSearch.Remove(this.mSearch.Length - 1, 1);
                    }
                    else if (isValid)
                        this.mSearch.Append((Char)(0xffff & (Int32)inkey));
                }

                if (this.mSearch.Length != cnt)
                {
                    this.mLastAcceptedKey = Kernel32Imports.GetTickCount64();
                    String s = this.mSearch.ToString();
                    Int32 i;
                    for (i = 0; i < this.Items.Count; i++)
                    {
                        // Matches against each item's ToString, and selecting it lets the ListBox
                        // handle scrolling.
                        String text = this.Items[i].ToString();
                        if (text.StartsWith(s, !this.CaseSensitive, CultureInfo.InvariantCulture))
                        {
                            this.SelectedIndex = i;
                            return true;
                        }
                    }
                    // When nothing matches, the selection is cleared but the key is still
                    // consumed.
                    this.ClearSelected();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.Demand, Window = System.Security.Permissions.UIPermissionWindow.AllWindows)]
        protected override bool ProcessMnemonic(char charCode)
        {
            // Focus moves here when the linked label's text holds this mnemonic and the control
            // can be selected; the base result is still returned.
            if (this.mMnemonicControl != null && this.CanSelect && Control.IsMnemonic(charCode, this.mMnemonicControl.Text))
            {
                this.Focus();
            }

            return base.ProcessMnemonic(charCode);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            ComboBoxImage.drawItem(Enabled, Font, e, Items);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // In type-editor mode, every click is followed by Escape dialog-key processing, so the
            // parent's Escape handling runs after the selection.
            if (this.mUseAsTypeEditor)
                ProcessDialogKey(Keys.Escape);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            this.exceuteClick();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Boolean isUrl = false;
            if (Items.Count > 0)
            {
                // Assumes every row has the height of item 0. For example, Y 45 with 15-pixel rows
                // and TopIndex 10 gives row 13. The Count check keeps GetItemHeight(0) valid.
                Int32 pos = e.Y / this.GetItemHeight(0) + this.TopIndex;
                if (pos >= 0 && pos < this.Items.Count)
                {
                    ClickListItem cli = Items[pos] as ClickListItem;
                    isUrl = (cli != null);
                }
            }
            this.Cursor = (isUrl ? Cursors.Hand : Cursors.Default);
        }

        private Boolean exceuteClick()
        {
            if (this.SelectedIndex >= 0 && this.SelectedIndex < Items.Count)
            {
                // Unlike the ListView variant, the item itself is tested as an IImageItem, not a
                // Tag; the return rules are the same.
                IImageItem iitem = this.Items[this.SelectedIndex] as IImageItem;
                if (iitem == null)
                {
                    if (this.SelectedItemCommitted != null)
                        this.SelectedItemCommitted(this, EventArgs.Empty);

                    return false;
                }
                else if (iitem.ClickHandler != null)
                {
                    if (this.BeforeItemExecuted != null)
                        this.BeforeItemExecuted(null, EventArgs.Empty);

                    iitem.ClickHandler(this, new ImageItemEventArgs(this.DropDownControl));
                    return true;
                }
            }
            return false;
        }

        private System.ComponentModel.IContainer components = null;
        private Timer tmrUpdate;
        /// <summary>
        /// Set only by the bool constructor; the parameterless constructor leaves it false.
        /// </summary>
        private readonly Boolean mUseAsTypeEditor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 200;
            this.ResumeLayout(false);

        }
    }
}
