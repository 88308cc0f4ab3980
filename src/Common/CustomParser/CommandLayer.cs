/*
 * ClipboardParserBase turns delimited text, such as tab-separated clipboard data or
 * comma-separated file lines, into a rows-by-columns string matrix. It rejoins a quoted last cell
 * that spans separators or line breaks. CommandLayer is a DevExpress popup that lists commands.
 * Hovering selects every item from the first down to the one under the pointer, a label reports
 * how many are selected, and a click raises CommandsExecute with that count. The popup resizes to
 * its content each time it opens.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Common.Logging;
using RaceCon.Common;
using SelectionMode = System.Windows.Forms.SelectionMode;

namespace Common.CustomParser
{
    public class ClipboardParserBase
    {
        public ClipboardParserBase()
        {                       
        }

        public const char SeparatorClipboard = '\t';
        public const char SeparatorFile = ',';

        public static readonly char[] RowSplitCharacters = new[] { '\r', '\n' };

        /// <summary>
        /// Returns null after a warning when data is null, empty or only line breaks. Rows split on
        /// Environment.NewLine exactly, the first row fixes the column count, and the matrix always
        /// has one row per split line.
        /// </summary>
        public static string[,] ConvertDataToValueMatrix(string data, char columnSeparator)
        {
            if (string.IsNullOrEmpty(data))
            {
                RcLogger.Warn(typeof (ClipboardParserBase),"No data specified to convert to a string matrix on paste.");
                return null;
            }
            string[] rows = data.Split(new[] { Environment.NewLine },StringSplitOptions.RemoveEmptyEntries);            
            if (rows.Length == 0)
            {
                RcLogger.Warn(typeof (ClipboardParserBase),"No data specified to convert to a string matrix on paste.");
                return null;
            }
            int numberOfColumns = rows[0].Split(columnSeparator).Length;
            string[,] values = new string[rows.Length, numberOfColumns];            
            int numberOfLinesPreserved=0;
            for (int i = 0; i < rows.Length; i++)
            {
                string[] columnsCellValues = rows[i].Split(columnSeparator);
                // A row with fewer cells than the first is logged and skipped, so its matrix row
                // stays null. Extra cells are dropped unless the last cell is quoted.
                if (columnsCellValues.Length < numberOfColumns)
                {
                    RcLogger.Warn(typeof (ClipboardParserBase), "Invalid line in data to parse: " + rows[i]);
                    continue;
                }
                var lastCellValue = columnsCellValues[numberOfColumns - 1];
                // With a tab separator, rows c<TAB>"x and y" give the last cell "x. It has no
                // closing quote, so y" is appended, i becomes 2 and numberOfLinesPreserved 1, and
                // the joined cell is stored in matrix row 1.
                if(lastCellValue.StartsWith("\"")) //double Quotation before column data was entered, only check start position as an enter can be in the middle of the string
                {
                    if (columnsCellValues.Length > numberOfColumns)//if the double quotation in the middle of the text contain the separator ....                        
                        for (int j = numberOfColumns; j < columnsCellValues.Length; j++)//... we need to concetenate the text from the removed separator.
                            lastCellValue += columnSeparator + columnsCellValues[j];
                    // Stops at the last row even without a closing quote, so an unterminated quote
                    // absorbs the rest of the data.
                    while (!lastCellValue.Trim().EndsWith("\"") && i < rows.Length - 1)//if we have an enter in the text
                    {                       
                        // Subtracting this from i packs later rows upward, which leaves this many
                        // null rows at the end of the matrix.
                        numberOfLinesPreserved++;
                        lastCellValue += Environment.NewLine + rows[++i];
                    }
                }
                columnsCellValues[numberOfColumns - 1] = lastCellValue.NormalizeQuotesAndNewLines();
                for (int j = 0; j < numberOfColumns; j++)
                {
                    // Quote characters are trimmed from both ends of every cell, not only the
                    // rejoined one.
                    values[i - numberOfLinesPreserved, j] = columnsCellValues[j].Trim('\"');
                }
            }
            return values;
        }
    }
}
namespace Common.GuiLayer.UserControls
{
    /// <summary>
    /// Uer control class for command layer
    /// </summary>
    public sealed class CommandLayer : PopupControlContainer
    {
        #region Constants

        /// <summary>
        /// Used as the list item height and as the space reserved below the list for the count
        /// label.
        /// </summary>
        private const int MIN_HEIGTH = 20;
        /// <summary>
        /// Lists longer than this do not make the popup taller.
        /// </summary>
        private const int MAX_COMMANDS = 20;

        #endregion

        #region Private EventArgs Class

        /// <summary>
        /// Because hover selection runs from the first item, the count identifies the first N
        /// commands.
        /// </summary>
        public class CommandsExecuteEventArgs : EventArgs
        {
            public CommandsExecuteEventArgs(int cmdCount)
            {
                CommandCount = cmdCount;
            }

            public int CommandCount { get; private set; }
        }

        #endregion

        public CommandLayer()
        {
            Initialize();
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void OnPopup()
        {
            base.OnPopup();

            // Refreshes the label text first, because GetOptimumWidth measures it.
            LbxCommandsSelectedIndexChanged(this, EventArgs.Empty);
            Width = GetOptimumWidth();
            Height = GetOptimumHeight();

            // set control locations and sizes
            mLbxCommands.Location = new Point(0, 0);
            mLbxCommands.Width = ClientRectangle.Width;
            // The bottom 20 pixels hold the count label, matching the MIN_HEIGTH that
            // GetOptimumHeight adds.
            mLbxCommands.Height = ClientRectangle.Height - 20;
            mLblCommandsCount.Location = new Point(0, ClientRectangle.Height - 16);
            mLblCommandsCount.Width = ClientRectangle.Width;
        }

        #region class ListBoxControlEx

        private class ListBoxControlEx : ListBoxControl
        {
            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                // Clears the selection so nothing stays selected after the pointer leaves.
                UnSelectAll();
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                Focus();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                // Reapplies the hover selection on press, so it is current when the Click handler
                // reads SelectedItems.
                OnMouseMove(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                // With the pointer on the third item, indexes 0 to 2 are selected and the rest
                // cleared. A negative index selects nothing.
                int selIdx = IndexFromPoint(e.Location);
                for (int i = 0; i < Items.Count; i++)
                {
                    SetSelected(i, i <= selIdx);
                }
            }
            
        }

        #endregion

        #region Public methods

        public event EventHandler<CommandsExecuteEventArgs> CommandsExecute; 
        /// <summary>
        /// Gets the commands managed and displayed by command layer.
        /// </summary>
        public IList Commands
        {
            // This is the live collection, so changes show directly, but the size is recomputed
            // only on the next popup.
            get { return mLbxCommands.Items; }
        }

        /// <summary>
        /// Used when exactly one item is selected. The multi form covers every other count,
        /// including zero.
        /// </summary>
        public string CommandsDescriptionSingle { get; set; }

        public string CommandsDescriptionMulti { get; set; }
        #endregion

        #region Private methods

        private void Initialize()
        {
            mLblCommandsCount = new LabelControl();
            mLbxCommands = new ListBoxControlEx();

            // Both start as placeholders, and the label shows the single form until the first
            // selection change.
            string desc = CommandsDescriptionSingle = "<Count Description>";
            CommandsDescriptionMulti = "<Count Descriptions>";
            
            // 
            // lblCommandsCount
            // 
            mLblCommandsCount.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            mLblCommandsCount.Name = "lblCommandsCount";
            mLblCommandsCount.Size = new Size(63, 13);
            mLblCommandsCount.TabIndex = 1;
            mLblCommandsCount.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            mLblCommandsCount.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            mLblCommandsCount.Text = desc;
            // 
            // lbxCommands
            // 
            mLbxCommands.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            mLbxCommands.Name = "lbxCommands";
            // MultiSimple lets OnMouseMove keep several items selected through SetSelected.
            mLbxCommands.SelectionMode = SelectionMode.MultiSimple;
            mLbxCommands.Size = new Size(278, 144);
            mLbxCommands.TabIndex = 0;
            mLbxCommands.HighlightedItemStyle = HighlightStyle.Standard;
            mLbxCommands.ItemHeight = MIN_HEIGTH;
            mLbxCommands.SelectedIndexChanged += LbxCommandsSelectedIndexChanged;
            mLbxCommands.Click += LbxCommandsClick;
            //
            //Command Layer
            //
            Controls.Add(mLblCommandsCount);
            Controls.Add(mLbxCommands);
        }

        private int GetOptimumWidth()
        {
            // Starts from the label width so the popup is never narrower than its text. Every
            // width gets the scrollbar width added.
            int maxWidth = TextRenderer.MeasureText(mLblCommandsCount.Text, mLblCommandsCount.Font).Width + SystemInformation.VerticalScrollBarWidth;
            foreach (object item in mLbxCommands.Items)
            {
                Size size = TextRenderer.MeasureText(item.ToString(), mLbxCommands.Font);
                size.Width += SystemInformation.VerticalScrollBarWidth;
                if (size.Width > maxWidth)
                {
                    maxWidth = size.Width;
                }
            }
            return maxWidth;
        }

        private int GetOptimumHeight()
        {            
            // With 20-pixel rows, 5 items give 20 + 5 × 20 + 2 = 122, 30 items are capped at 20 +
            // 20 × 20 + 2 = 422, and an empty list gives 20.
            int height = MIN_HEIGTH;
            if (mLbxCommands.Items.Count == 0)
            {
                return height;
            }
            if (mLbxCommands.Items.Count >= MAX_COMMANDS)
            {
                height += (MAX_COMMANDS * mLbxCommands.GetItemRectangle(0).Height);
            }
            else
            {
                height += (mLbxCommands.Items.Count * mLbxCommands.GetItemRectangle(0).Height);
            }
            return height + 2;
        }

        private void SetDescription(string text)
        {
            // Text containing {0} gets the count formatted in, so "Undo {0} steps" gives "Undo 3
            // steps". Other text gets the count as a prefix, as in "3 steps". The text must not be
            // null.
            mLblCommandsCount.Text = (text.Contains("{0}") ? string.Format(text, mLbxCommands.SelectedItems.Count)
                                                                     : string.Format("{0} {1}", mLbxCommands.SelectedItems.Count, text));
        }

        private LabelControl mLblCommandsCount;
        private ListBoxControlEx mLbxCommands;

        #endregion

        #region Event handler
        /// <summary>
        /// Called when selection of list box changes.
        /// </summary>
        private void LbxCommandsSelectedIndexChanged(object sender, EventArgs e)
        {
            SetDescription(mLbxCommands.SelectedItems.Count == 1 ? CommandsDescriptionSingle : CommandsDescriptionMulti);
        }

        /// <summary>
        /// Called when a command is clicked.
        /// </summary>
        private void LbxCommandsClick(object sender, EventArgs e)
        {
            // A click that leaves nothing selected still raises the event, with CommandCount 0.
            if (CommandsExecute != null)
                CommandsExecute(this, new CommandsExecuteEventArgs(mLbxCommands.SelectedItems.Count));
        }

        #endregion
    }
}
