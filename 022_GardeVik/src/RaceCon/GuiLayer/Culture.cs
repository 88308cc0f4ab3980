/*
 * Switches the current thread's UI culture. The form overload also reloads a form's localized
 * designer resources, so its text changes without recreating it. It creates one
 * ComponentResourceManager for the form's type and applies "$this" to the form itself. It then
 * walks child controls, context menus and tool strip items recursively, looking each one up by its
 * Name.
 */
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;


namespace RaceCon.GuiLayer
{
    public static class Culture
    {
        /// <summary>
        /// Only the calling thread's UI culture changes, and controls already shown keep their
        /// text. An unknown culture name makes the CultureInfo constructor throw.
        /// </summary>
        public static void ChangeCulture(string Culture2Set)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Culture2Set);

        }

        public static void ChangeCulture(string Culture2Set, Form form)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Culture2Set);

            // Resources are looked up for the form's type, so every nested control, menu and item
            // must be found in that one resource set under its Name.
            ComponentResourceManager resources = new ComponentResourceManager(form.GetType());

            resources.ApplyResources(form, "$this");

            ChangeControls(resources, form);
        }

        private static void ChangeToolStripItems(ComponentResourceManager Resources, ToolStripItem tsi)
        {
            Resources.ApplyResources(tsi, tsi.Name);

            // Only menu items carry drop-down children, so other ToolStripItem kinds stop here.
            if (tsi is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = tsi as ToolStripMenuItem;

                foreach (ToolStripItem temi in tsmi.DropDownItems)
                {
                    ChangeToolStripItems(Resources, temi);
                }
            }
        }

        private static void ChangeMenuItems(ComponentResourceManager Resources, MenuItem mi)
        {
            Resources.ApplyResources(mi, mi.Name);

            foreach (MenuItem mi2 in mi.MenuItems)
            {
                ChangeMenuItems(Resources, mi2);
            }
        }

        private static void ChangeControls(ComponentResourceManager Resources, Control CurrentControl)
        {
            Resources.ApplyResources(CurrentControl, CurrentControl.Name);

            if (CurrentControl.ContextMenu != null)
            {
                foreach (MenuItem mi in CurrentControl.ContextMenu.MenuItems)
                {
                    ChangeMenuItems(Resources, mi);
                }
            }

            if (CurrentControl.ContextMenuStrip != null)
            {
                foreach (ToolStripItem tsi in CurrentControl.ContextMenuStrip.Items)
                {
                    ChangeToolStripItems(Resources, tsi);
                }
            }

            // A ToolStrip keeps its entries in Items rather than in Controls, so its items are
            // walked instead of its child controls.
            if (CurrentControl is ToolStrip)
            {
                ToolStrip ts = CurrentControl as ToolStrip;

                foreach (ToolStripItem tsi in ts.Items)
                {
                    ChangeToolStripItems(Resources, tsi);
                }
            }
            else
            {
                foreach (Control ctrl in CurrentControl.Controls)
                {
                    ChangeControls(Resources, ctrl);
                }
            }
        }
    }
}
