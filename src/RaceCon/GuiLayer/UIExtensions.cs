using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraBars.Docking2010.Views;
using System.Runtime.InteropServices;
using System.Reflection;
using DevExpress.XtraBars.Docking;
using RaceCon.GuiLayer;

namespace RaceCon.GuiLayer
{
    public static class UIExtensions
    {
        #region XtraTabPage
        /// <summary>
        /// Walks non-public DevExpress members by name via reflection. Explicit interface
        /// properties are looked up by their interface-qualified names. Each step needs the
        /// previous one to return a non-null object.
        /// </summary>
        public static DevExpress.XtraTab.ViewInfo.BaseTabPageViewInfo GetDocumentTabViewInfo(this DevExpress.XtraBars.Docking2010.Views.BaseDocument document)
        {
            var manager = (DevExpress.XtraBars.Docking2010.Views.BaseDocument)document;
            Type managerType = manager.GetType();

            // Getting descendant object
            object owner = managerType.GetProperty("Info", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager, null);
            owner = owner.GetType().GetProperty("DevExpress.XtraTab.IXtraTabPage.TabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner, null);
            owner = owner.GetType().GetProperty("DevExpress.XtraTab.IXtraTab.ViewInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner, null);
            owner = owner.GetType().GetProperty("HeaderInfo").GetValue(owner, null);
            owner = owner.GetType().GetProperty("VisiblePages").GetValue(owner, null);

            DevExpress.XtraTab.ViewInfo.PageViewInfoCollection obj = owner as DevExpress.XtraTab.ViewInfo.PageViewInfoCollection;
            // Returns null when no page is visible or none is in the active state.
            if (obj != null && obj.Count > 0)
            {
                foreach (DevExpress.XtraTab.ViewInfo.BaseTabPageViewInfo page in obj)
                {
                    if (page.IsActiveState)
                        return page;
                }
            }
            return null;
        }
        #endregion

        #region SuppressDrawing

        /// <summary>
        /// WM_SETREDRAW: wParam 0 stops the window repainting and 1 allows it again.
        /// </summary>
        const int WM_SETREDRAW = 11;

        [DllImport("user32.dll", EntryPoint = "SendMessageA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
        static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet. Pair every call with
        /// ResumeDrawing, or the control stays unpainted.
        /// </summary>
        public static void SuspendDrawing(this Control target)
        {
            SendMessage(target.Handle, WM_SETREDRAW, 0, 0);
        }

        public static void ResumeDrawing(this Control target, bool redraw = true)
        {
            // Re-enabling redraw does not repaint what changed while it was off. Refresh does that
            // at once, so pass false only if the caller invalidates by itself.
            SendMessage(target.Handle, WM_SETREDRAW, 1, 0);

            if (redraw)
                target.Refresh();
        }
        #endregion

        #region Threading
        private delegate void SetCurrentCellDelegate(DataGridView dgv, DataGridViewCell cell);
        /// <summary>
        /// Invokes the <see cref="SetCurrentCell">SetCurrentCell</see> anonymous delegate
        /// allowing SetCurrentCell to be called without cross-thread violations.
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="cell"></param>
        public static void SetCurrentCellInvoked(this DataGridView dgv, DataGridViewCell cell)
        {
            // BeginInvoke queues the call on the grid's UI thread and returns without waiting, so
            // the cell may not be set yet when this method returns.
            dgv.BeginInvoke(new SetCurrentCellDelegate(SetCurrentCell),
            new object[] { dgv, cell });

        }
        /// <summary>
        /// Attempt to set the current cell of dgv to the given cell. 
        /// If the data grid view is in edit mode, it will attempt to end the edit mode.
        /// If ending the edit mode fails, we don't change the cell.
        /// If the cell to set is null, we will clear the current cell.
        /// If the cell to set is not null, but the cell's DataGridView
        /// is not dgv, we don't change the cell.
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="cell"></param>
        private static void SetCurrentCell(this DataGridView dgv, DataGridViewCell cell)
        {
            // Only attempt to change the current cell if the DataGridView is
            // uncommitted or not in edit mode.
            if (dgv.IsHandleCreated && !dgv.IsDisposed)
            {
                // EndEdit returns false when the edited value cannot be committed. The cell is
                // then left unchanged so the pending edit is kept.
                if (dgv.IsCurrentCellInEditMode && !dgv.EndEdit())
                    return;
                // Null clears the current cell. Only cells owned by this grid are assigned.
                if (cell == null || Object.Equals(cell.DataGridView, dgv))
                    dgv.CurrentCell = cell;
            }
        }
        #endregion

        #region ComboBox
        /// <summary>
        /// Remove item from list, if it exists. Do nothing otherwise.
        /// </summary>
        /// <param name="cmbBox"></param>
        /// <param name="item"></param>
        public static void RemoveItem(this ComboBox cmbBox, object item)
        {
            if (item == null)
                return;
            // Contains and Remove match by Equals, so an equal but different instance is also
            // removed.
            if (cmbBox.Items.Contains(item))
                cmbBox.Items.Remove(item);
        }
        #endregion

        #region XtraBars
        /// <summary>
        /// Serializes the current layout of xtra dock panels to string.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public static string SerializeToString(this DockManager manager)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                manager.SaveLayoutToStream(stream);
                // The layout travels as UTF-8 text. DeserializeFromString encodes it back with
                // UTF-8, so the two must stay paired.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Deserializes the given layout to the dock manager. catches all Exceptions -
        /// otherwise if the layout was modified (made invalid), the entire 
        /// application refuses starting.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="layout"></param>
        public static void DeserializeFromString(this DockManager manager, string layout)
        {
            try
            {
                // A null or empty layout leaves the current panel layout as it is.
                if (!string.IsNullOrEmpty(layout))
                {
                    using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout)))
                    {
                        manager.RestoreLayoutFromStream(stream);
                    }
                }
            }
            catch
            {}
        }
        #endregion
    }
}
