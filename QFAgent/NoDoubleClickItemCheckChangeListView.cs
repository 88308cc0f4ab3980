using System.Windows.Forms;

namespace QFAgent
{
    /// <summary>
    /// A list view whose double-click opens the preview and leaves the item's check box as it was.
    /// </summary>
    public class NoDoubleClickItemCheckChangeListView : ListView
    {
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private bool mInDoubleClick;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg != WM_LBUTTONDBLCLK)
            {
                base.WndProc(ref m);
                return;
            }
            mInDoubleClick = true;
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                mInDoubleClick = false;
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (mInDoubleClick)
            {
                ice.NewValue = ice.CurrentValue;
                return;
            }
            base.OnItemCheck(ice);
        }
    }
}
