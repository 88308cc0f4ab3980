using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Context menu whose items are built anew each time it opens, from entries that several
    /// sources contribute. Separators between the groups are tidied up afterwards.
    /// </summary>
    public class DynamicContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// While above zero, removeDuplicateSeparators does nothing, so a menu put together in
        /// several steps is tidied once at the end.
        /// </summary>
        [ThreadStatic]
        private static int mSuspendSeparators;

        public DynamicContextMenuStrip()
        {
        }

        public DynamicContextMenuStrip(IContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Removes separators at the start and the end and every separator that follows another.
        /// </summary>
        public void removeDuplicateSeparators()
        {
            removeDuplicateSeparators(Items);
        }

        public static void removeDuplicateSeparators(ToolStripItemCollection items)
        {
            if (mSuspendSeparators > 0 || items == null)
                return;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (isRedundantSeparator(i, items.Count, idx => items[idx]))
                    items.RemoveAt(i);
            }
        }

        public static void removeDuplicateSeparators(List<ToolStripItem> items)
        {
            if (mSuspendSeparators > 0 || items == null)
                return;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (isRedundantSeparator(i, items.Count, idx => items[idx]))
                    items.RemoveAt(i);
            }
        }

        /// <summary>
        /// Walking from the end, item i is checked against the items still after it.
        /// </summary>
        private static bool isRedundantSeparator(int i, int count, Func<int, ToolStripItem> item)
        {
            if (!(item(i) is ToolStripSeparator))
                return false;
            return i == 0 || i == count - 1 || item(i + 1) is ToolStripSeparator || item(i - 1) is ToolStripSeparator;
        }

        /// <summary>
        /// Stops removeDuplicateSeparators until the returned object is disposed.
        /// </summary>
        public static IDisposable SuspendRemoveDuplicateSeparators()
        {
            return new SeparatorSuspension();
        }

        /// <summary>
        /// Disposes the items (and, when recursive, the items of their drop downs) and empties
        /// the collection. A null collection means this menu's own items.
        /// </summary>
        public void DisposeItems(ToolStripItemCollection items = null, bool recursive = false)
        {
            items = items ?? Items;
            var list = new List<ToolStripItem>();
            foreach (ToolStripItem item in items)
                list.Add(item);
            items.Clear();
            foreach (var item in list)
            {
                if (recursive && item is ToolStripDropDownItem dropDownItem && dropDownItem.HasDropDownItems)
                    DisposeItems(dropDownItem.DropDownItems, true);
                item.Dispose();
            }
        }

        /// <summary>
        /// Gives the control an empty dynamic menu. A dynamic menu it already has is emptied and
        /// kept, with the handlers it got when it was made, so this may run in its own Opening.
        /// </summary>
        public static DynamicContextMenuStrip CreateOrResetContextMenu(Control control, CancelEventHandler opening, ToolStripDropDownClosedEventHandler closed)
        {
            if (control.ContextMenuStrip is DynamicContextMenuStrip existing && !existing.IsDisposed)
            {
                existing.Items.Clear();
                return existing;
            }

            var menu = new DynamicContextMenuStrip();
            if (opening != null)
                menu.Opening += opening;
            if (closed != null)
                menu.Closed += closed;
            control.ContextMenuStrip = menu;
            return menu;
        }

        private sealed class SeparatorSuspension : IDisposable
        {
            private bool mDisposed;

            public SeparatorSuspension()
            {
                mSuspendSeparators++;
            }

            public void Dispose()
            {
                if (mDisposed)
                    return;
                mDisposed = true;
                mSuspendSeparators--;
            }
        }
    }

    public static class DynamicContextMenuStripExtensions
    {
        public static DynamicContextMenuStrip CreateOrResetContextMenu(this Control control, CancelEventHandler opening, ToolStripDropDownClosedEventHandler closed = null)
        {
            return DynamicContextMenuStrip.CreateOrResetContextMenu(control, opening, closed);
        }
    }
}
