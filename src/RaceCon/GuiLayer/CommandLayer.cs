/*
 * Shows a popup listing commands in a list box, with a count label beneath it. Moving the pointer
 * selects every item from the top down to the one under the pointer. The label then reports how
 * many items are selected, and a click raises CommandsExecute with that count. Callers fill the
 * list through Commands before the popup opens. OnPopup sizes the popup to the widest text and at
 * most MAX_COMMANDS rows, then lays out the list and the label.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace RaceCon.GuiLayer
{
    [ExcludeFromCodeCoverage]
    public sealed class CommandLayer : PopupControlContainer
    {
        #region Fields: Constant
        /// <summary>
        /// Height of the popup with no items; MAX_COMMANDS caps how many rows the computed height
        /// shows.
        /// </summary>
        private const int MIN_HEIGTH = 20;

        private const int MAX_COMMANDS = 20;
        #endregion

        #region Fields: Controls
        private LabelControl mLblCommandsCount;

        private ListBoxControlEx mLbxCommands;
        #endregion
        
        public CommandLayer()
        {
            this.Initialize();
        }

        protected override void OnPopup()
        {
            base.OnPopup();
            
            // add countlabel to optimum size
            this.Width = this.GetOptimumWidth();
            // The list fills the client area except a 20-pixel bottom strip. The label sits 16
            // pixels above the bottom edge inside that strip.
            this.Height = this.GetOptimumHeight();

            // custom size updating depending on commands count
            this.mLbxCommands.Location = new Point(0, 0);
            this.mLbxCommands.Width = this.ClientRectangle.Width;
            this.mLbxCommands.Height = this.ClientRectangle.Height - 20;
            this.mLblCommandsCount.Location = new Point(0, this.ClientRectangle.Height - 16);
            this.mLblCommandsCount.Width = this.ClientRectangle.Width;
        }
        
        public event EventHandler<CommandsExecuteEventArgs> CommandsExecute;

        #region Properties
        /// <summary>
        /// Returns the list box's own item collection, so adding to it changes what the popup shows
        /// and what the size calculations measure.
        /// </summary>
        public IList Commands
        {
            get { return this.mLbxCommands.Items; }
        }

        /// <summary>
        /// Used when exactly one item is selected. Both descriptions may contain a {0} placeholder
        /// for the count; without one, the count is put in front followed by a space.
        /// </summary>
        public string CommandsDescriptionSingle { get; set; }

        public string CommandsDescriptionMulti { get; set; }

        #endregion

        #region Initialization
        private void Initialize()
        {
            this.mLblCommandsCount = new LabelControl();
            this.mLbxCommands = new ListBoxControlEx();

            this.CommandsDescriptionSingle = "<Count Description>"; // default
            this.CommandsDescriptionMulti = "<Count Descriptions>"; // default

            //
            // lblComandsCount
            //
            this.mLblCommandsCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mLblCommandsCount.Name = "lblCommandsCount";
            this.mLblCommandsCount.Size = new Size(63, 13);
            this.mLblCommandsCount.TabIndex = 1;
            this.mLblCommandsCount.AutoSizeMode = LabelAutoSizeMode.None;
            this.mLblCommandsCount.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            // Shows the single-item text until the first selection change replaces it.
            this.mLblCommandsCount.Text = this.CommandsDescriptionSingle;

            //
            // lbxCommands
            //
            this.mLbxCommands.Anchor =
                AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mLbxCommands.Name = "lbxCommands";
            // MultiSimple lets ListBoxControlEx keep a whole range of items selected at once.
            this.mLbxCommands.SelectionMode = SelectionMode.MultiSimple;
            this.mLbxCommands.Size = new Size(278, 144);
            this.mLbxCommands.TabIndex = 0;
            this.mLbxCommands.HighlightedItemStyle = HighlightStyle.Standard;
            // GetOptimumHeight reads the row height through GetItemRectangle(0).
            this.mLbxCommands.ItemHeight = 20;
            this.mLbxCommands.SelectedIndexChanged += this.LbxCommandsSelectedIndexChanged;
            this.mLbxCommands.Click += this.LbxCommandsClick;

            // pcCommandLayer
            this.Controls.Add(this.mLblCommandsCount);
            this.Controls.Add(this.mLbxCommands);
        }
        #endregion

        /// <summary>
        /// The width is the largest of the label text and each item's text, each measured with the
        /// vertical scrollbar width added. For example, a 60 px label, items of 100 and 150 px, and
        /// a 17 px scrollbar give 167.
        /// </summary>
        private int GetOptimumWidth()
        {
            // Assign content with best suitable width
            int width = TextRenderer.MeasureText(mLblCommandsCount.Text,
                    mLblCommandsCount.Font).Width + SystemInformation.VerticalScrollBarWidth;

            foreach (object command in this.mLbxCommands.Items)
            {
                Size boxSize = TextRenderer.MeasureText(command.ToString(),
                    this.mLbxCommands.Font);
                boxSize.Width += SystemInformation.VerticalScrollBarWidth;
                if (boxSize.Width > width)
                {
                    width = boxSize.Width;
                }
            }

            return width;
        }

        /// <summary>
        /// For example, 5 rows of 20 px give 20 + 100 + 2 = 122, and 30 items are capped at 20
        /// rows, giving 422. An empty list returns 20 without the extra 2, and because of that
        /// early return GetItemRectangle(0) is only called when item 0 exists.
        /// </summary>
        private int GetOptimumHeight()
        {
            int height = MIN_HEIGTH; // start for control size without items

            if (this.mLbxCommands.Items.Count == 0)
            {
                return height;
            }

            if (this.mLbxCommands.Items.Count >= MAX_COMMANDS)
            {
                height += MAX_COMMANDS * this.mLbxCommands.GetItemRectangle(0).Height;
            }
            else
            {
                height += (this.mLbxCommands.Items.Count * this.mLbxCommands.GetItemRectangle(0).Height);
            }

            return height + 2;
        }

        private void SetDescription(string text)
        {
            // For example, with 3 items selected, "{0} actions" becomes "3 actions" and "actions"
            // also becomes "3 actions".
            this.mLblCommandsCount.Text = !text.Contains("{0}")
                                              ? string.Format("{0} {1}", this.mLbxCommands.SelectedItems.Count, text)
                                              : string.Format(text, this.mLbxCommands.SelectedItems.Count);
        }

        #region Events
        private void LbxCommandsSelectedIndexChanged(object sender, EventArgs e)
        {
            // Exactly one selected item uses the single text; zero or several use the multi text.
            this.SetDescription(this.mLbxCommands.SelectedItems.Count == 1
                                    ? this.CommandsDescriptionSingle
                                    : this.CommandsDescriptionMulti);
        }

        private void LbxCommandsClick(object sender, EventArgs e)
        {
            if (this.CommandsExecute != null)
            {
                // Handlers receive only the number of selected items, not the items themselves;
                // the null check skips the call when nobody is subscribed.
                this.CommandsExecute.Invoke(this, new CommandsExecuteEventArgs(this.mLbxCommands.SelectedItems.Count));
            }
        }

        private class ListBoxControlEx : ListBoxControl
        {
            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                // Leaving the list clears the hover range, so the count resets before the next
                // entry.
                this.UnSelectAll();
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                this.Focus();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                // Reapplies the hover-range selection after the base mouse-down handling, so the
                // state at click time matches the range from the top to the pointer.
                this.OnMouseMove(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                // Items 0 through the pointer's row are selected and the rest are cleared. With
                // the pointer over row 2, items 0, 1 and 2 are selected; an index below 0 selects
                // none.
                var mousePos = this.IndexFromPoint(e.Location);
                for (var i = 0; i < this.Items.Count; i++)
                {
                    this.SetSelected(i, i <= mousePos);
                }
            }
        }
        #endregion

        #region CustomEventArgs
        public class CommandsExecuteEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the selected-item count that CommandLayer passes on a click.
            /// </summary>
            public CommandsExecuteEventArgs(int cmdCount)
            {
                this.CommandCount = cmdCount;
            } // ctor

            public int CommandCount { get; private set; }
        }
        #endregion
    }
}
