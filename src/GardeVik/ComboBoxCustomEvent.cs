using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// A combo box that reports which item of its open list is highlighted, so a caller can show
    /// the whole text of a long item while the user moves over the list.
    /// </summary>
    public class ComboBoxCustomEvent : ComboBox
    {
        private int mHighlightedIndex = -1;

        /// <summary>
        /// Raised when another item of the open list is highlighted.
        /// </summary>
        public event EventHandler<ListItemSelectionChangedEventArgs> ListItemSelectionChanged;

        public ComboBoxCustomEvent()
        {
            // The items are drawn here, since drawing is where the highlighted item is known.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDropDown(EventArgs e)
        {
            mHighlightedIndex = -1;
            base.OnDropDown(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                string text = GetItemText(Items[e.Index]);
                TextRenderer.DrawText(e.Graphics, text, e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

                if (DroppedDown && (e.State & DrawItemState.Selected) != 0 && e.Index != mHighlightedIndex)
                {
                    mHighlightedIndex = e.Index;
                    OnListItemSelectionChanged(new ListItemSelectionChangedEventArgs(e.Index, text, e.Bounds));
                }
            }

            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected virtual void OnListItemSelectionChanged(ListItemSelectionChangedEventArgs e)
        {
            ListItemSelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The highlighted item of the open list.
        /// </summary>
        public class ListItemSelectionChangedEventArgs : EventArgs
        {
            public ListItemSelectionChangedEventArgs(int itemIndex, string itemText, Rectangle itemBounds)
            {
                ItemIndex = itemIndex;
                ItemText = itemText;
                ItemBounds = itemBounds;
            }

            public int ItemIndex { get; }

            public string ItemText { get; }

            public Rectangle ItemBounds { get; }
        }
    }
}
