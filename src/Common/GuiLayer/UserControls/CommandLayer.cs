/*
 * A popup container holding a multi-select list of commands with a count label beneath it.
 * Hovering selects every row from the top down to the row under the pointer. Each selection change
 * rewrites the label with the selected count, and a click raises CommandsExecute carrying that
 * count. Each time the popup opens, it resizes itself to fit the widest text and up to twenty
 * rows, and lays out the list above a strip kept for the label.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using RaceCon.GuiLayer.Ribbon;

namespace Common.GuiLayer.UserControls {
    /// <summary>
    /// Wrapper class for the <see cref="PopupControlContainer"/> to provide a popup
    /// list of selectable commands.<br/>
    /// </summary>
    public sealed class CommandLayer : PopupControlContainer {
        #region ################################## Constants ##################################

        /// <summary>
        /// Height of the strip below the list kept for the count label; also the base of the popup
        /// height.
        /// </summary>
        private const Int32 MIN_HEIGTH = 20;

        /// <summary>
        /// Most rows counted into the popup height; further rows need the list to scroll.
        /// </summary>
        private const Int32 MAX_COMMANDS = 20;
        #endregion

        #region ################################## Constructors ##################################

        /// <summary>
        /// Default constructor
        /// </summary>
        public CommandLayer() {
            Initialize();  // Initialize GUI
        }

        #endregion

        #region ################################## Properties ##################################

        /// <summary>
        /// Gets internal ListBox to add filter commands
        /// </summary>
        public IList Commands {
            // Returns the list's own item collection, so adding items here fills the popup
            // directly. OnPopup sizes to whatever items are present when it opens.
            get { return mLbxCommands.Items; }
        }

        /// <summary>
        /// Description in case of one command selected
        /// </summary>
        public String CommandsDescriptionSingle { get; set; }

        /// <summary>
        /// Description in case of multiple commands selected
        /// </summary>
        public String CommandsDescriptionMulti { get; set; }

        #endregion

        #region ################################## Events ##################################

        /// <summary>
        /// Is raised when there are commands to execute (User clicked on command list),
        /// containing an <see cref="CommandsExecuteEventArgs"/> with 
        /// the current command count.
        /// </summary>
        public event EventHandler<CommandsExecuteEventArgs> CommandsExecute = null;


        #endregion

        #region Event Handler #########################################

        protected override void OnPopup() {
            base.OnPopup();
            // Computed on every popup so the size follows the current items and label text.
            Width  = GetOptimumWidth();
            Height = GetOptimumHeight();
            mLbxCommands.Location = new System.Drawing.Point(0, 0);
            mLbxCommands.Width  = ClientRectangle.Width;
            // The list takes the full width and leaves the bottom 20 px for the label.
            mLbxCommands.Height = ClientRectangle.Height - MIN_HEIGTH;
            // The label sits 16 px above the bottom, inside the 20 px strip left below the list.
            mLblCommandsCount.Location = new System.Drawing.Point(0, ClientRectangle.Height - 16);
            mLblCommandsCount.Width  = ClientRectangle.Width;
        }

        #endregion

        #region ################################## Initialize ##################################

        /// <summary>
        /// One-stop method for Initializing GUI
        /// </summary>
        private void Initialize() {
            // Instantiate
            mLblCommandsCount   = new LabelControl();
            mLbxCommands        = new ListBoxControlEx();

            // Default values
            CommandsDescriptionSingle = "<Count Description>";
            // Placeholders until the owner sets real descriptions. The label starts with the
            // single text as is, without a count.
            CommandsDescriptionMulti = "<Count Descriptions>";
            

            // mLblCommandsCount
            mLblCommandsCount.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            mLblCommandsCount.Name = "lblCommandsCount";
            mLblCommandsCount.Size = new System.Drawing.Size(63, 13);
            mLblCommandsCount.TabIndex = 1;
            mLblCommandsCount.AutoSizeMode = LabelAutoSizeMode.None;
            mLblCommandsCount.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            mLblCommandsCount.Text = CommandsDescriptionSingle;

            // mLbxCommands
            mLbxCommands.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            mLbxCommands.Name = "lbxCommands";
            // MultiSimple lets the hover handler keep several rows selected at once.
            mLbxCommands.SelectionMode = SelectionMode.MultiSimple;
            mLbxCommands.Size = new System.Drawing.Size(278, 144);
            mLbxCommands.TabIndex = 0;
            mLbxCommands.HighlightedItemStyle = HighlightStyle.Standard;
            mLbxCommands.SelectedIndexChanged += LbxCommandsSelectedIndexChanged;
            mLbxCommands.Click += LbxCommandsClick;

            // Add new UserControl
            Controls.Add(mLblCommandsCount);
            Controls.Add(mLbxCommands);

            RibbonContentManager.SetSkin(mLbxCommands, "RaceCon Black Standard");
        }

        #endregion

        #region ################################## Implementation ##################################

        /// <summary>
        /// Widest of the label text and every item text, each plus one vertical scrollbar width.
        /// Example: a label of 90 px, items of 120 px and 150 px, and a 17 px scrollbar give 167.
        /// </summary>
        private Int32 GetOptimumWidth() {
            // Initialize max width with description
            Int32 maxWidth = TextRenderer.MeasureText(
                mLblCommandsCount.Text, mLblCommandsCount.Font).Width
                + SystemInformation.VerticalScrollBarWidth;

            // Parse items
            foreach (Object item in mLbxCommands.Items) {
                // Measure current item
                Size curSize = TextRenderer.MeasureText(item.ToString(),
                    mLbxCommands.Font);
                curSize.Width += SystemInformation.VerticalScrollBarWidth;

                // Check new max width
                if (curSize.Width > maxWidth) {
                    maxWidth = curSize.Width;
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// Example: 5 items with 13 px rows give 20 + 5 × 13 + 2 = 87; 30 items give 20 + 20 × 13 +
        /// 2 = 282. The first row's height is used for every row.
        /// </summary>
        private Int32 GetOptimumHeight() {
            // Minimum height
            Int32 height = MIN_HEIGTH;

            // Check items
            if (mLbxCommands.Items.Count == 0) {
                // An empty list gets only the label strip, and GetItemRectangle(0) is never called
                // on it.
                return height;
            }

            // Calculate items height
            if (mLbxCommands.Items.Count >= MAX_COMMANDS) {
                height += mLbxCommands.GetItemRectangle(0).Height * MAX_COMMANDS;
            } else {
                height += mLbxCommands.Items.Count * mLbxCommands.GetItemRectangle(0).Height;
            }

            return height + 2;
        }

        /// <summary>
        /// If the text has a {0} placeholder, the selected count is formatted into it; otherwise
        /// the count is put in front. Example: 3 selected with "filters" gives "3 filters".
        /// </summary>
        private void SetDescription(String text) {
            if (text.Contains("{0}")) {
                // Custom formatting
                mLblCommandsCount.Text = String.Format(text,
                    mLbxCommands.SelectedItems.Count);
            } else {
                // Standard formatting
                mLblCommandsCount.Text = String.Format("{0} {1}",
                    mLbxCommands.SelectedItems.Count, text);
            }
        }

        #endregion

        #region Event Handler #########################################

        private void LbxCommandsSelectedIndexChanged(Object sender, EventArgs e) {
            // Exactly one selection uses the single description; zero or several use the multi
            // one.
            SetDescription(mLbxCommands.SelectedItems.Count == 1
                               ? CommandsDescriptionSingle
                               : CommandsDescriptionMulti);
        }

        private void LbxCommandsClick(Object sender, EventArgs e) {
            if (CommandsExecute != null) {
                // The count is read at click time, which is the rows selected by hover down to the
                // clicked row.
                CommandsExecute(this, new CommandsExecuteEventArgs(
                    mLbxCommands.SelectedItems.Count));
            }
        }

        #endregion

        #region ################################## Internal Types ################################

        /// <summary>
        /// This type is custom for the Commands layer.
        /// </summary>
        private class ListBoxControlEx : ListBoxControl {
            protected override void OnMouseLeave(EventArgs e) {
                base.OnMouseLeave(e);
                // Leaving the list clears the selection, so the count drops to zero until the
                // pointer comes back.
                UnSelectAll();
            }

            protected override void OnMouseEnter(EventArgs e) {
                base.OnMouseEnter(e);
                Focus();
            }

            protected override void OnMouseDown(MouseEventArgs e) {
                base.OnMouseDown(e);
                // A press reapplies the hover selection at the pressed point, so the selection
                // matches that row before Click is raised.
                OnMouseMove(e);
            }

            protected override void OnMouseMove(MouseEventArgs e) {
                base.OnMouseMove(e);
                // Rows 0 to index are selected and all later rows cleared; over no row
                // IndexFromPoint gives -1, so nothing stays selected. Example: the pointer on row
                // 2 selects rows 0, 1 and 2.
                Int32 index = IndexFromPoint(e.Location);
                for (Int32 i = 0; i < Items.Count; i++) {
                    SetSelected(i, i <= index);
                }
            }
        }

        #endregion

        #region ################################## Implementation #################################

        private LabelControl    mLblCommandsCount;
        private ListBoxControlEx   mLbxCommands;

        /// <summary>
        /// Event arguments for the <see cref="CommandsExecute"/> event.
        /// </summary>
        public class CommandsExecuteEventArgs : EventArgs {
            public CommandsExecuteEventArgs(Int32 cmdCount) {
                CommandCount = cmdCount;
            }

            /// <summary>
            /// Number of rows selected when the list was clicked.
            /// </summary>
            public Int32 CommandCount { get; private set; }
        }

        #endregion
    }
}
