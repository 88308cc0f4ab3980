/*
 * Switches the calling thread's UI culture and, for a given form, reapplies the localized
 * resources of that form's type so its texts and layout follow the new culture. The form overload
 * sets the culture first, applies the form's own resources under "$this", then hands the control
 * tree to ChangeControls. ChangeControls descends into legacy context menus, context menu strips,
 * tool strip items and child controls. Each element is matched in the resources by its Name.
 */
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public static class Culture
    {
        /// <summary>
        /// Only the thread's UI culture changes here; forms that already exist keep their current
        /// texts until the form overload is run for them.
        /// </summary>
        public static void ChangeCulture(string Culture2Set)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Culture2Set);
        }

        /// <summary>
        /// The culture must be set before any resources are applied, because ApplyResources without
        /// a culture argument reads CurrentUICulture.
        /// </summary>
        public static void ChangeCulture(string Culture2Set, System.Windows.Forms.Form form)
        {
            // Set the Culture
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Culture2Set);

            // Load all resources for the current form
            ComponentResourceManager Resources = new ComponentResourceManager(form.GetType());

            // Change Form's resources, along with Form itself, because Form is not included in Controls
            Resources.ApplyResources(form, "$this");

            // Change Form's controls
            ChangeControls(Resources, form);

        }

        /// <summary>
        /// Only ToolStripMenuItem entries are descended into through DropDownItems, so nested
        /// submenus are localized at any depth; other item kinds get just their own resources.
        /// </summary>
        private static void ChangeToolStripItems(ComponentResourceManager Resources, ToolStripItem tsi)
        {
            Resources.ApplyResources(tsi, tsi.Name);
            if (tsi is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (tsi as ToolStripMenuItem);

                foreach (ToolStripItem Item in tsmi.DropDownItems)
                {
                    ChangeToolStripItems(Resources, Item);
                }
            }
        }

        /// <summary>
        /// Walks a legacy MenuItem tree depth first, localizing each item before its children.
        /// </summary>
        private static void ChangeMenuItems(ComponentResourceManager Resources, MenuItem mi)
        {
            Resources.ApplyResources(mi, mi.Name);
            foreach (MenuItem SubItem in mi.MenuItems)
            {
                ChangeMenuItems(Resources, SubItem);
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

            // A ToolStrip holds its entries as items rather than controls, so its Items are walked
            // instead of Controls; child controls of a ToolStrip are not visited.
            if (CurrentControl is ToolStrip)
            {
                // a too strip can have yet sub menus, so they must be changed also!
                (CurrentControl as ToolStrip).Items.Cast<ToolStripItem>().ToList().ForEach(item => ChangeToolStripItems(Resources, item));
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
