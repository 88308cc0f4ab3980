using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GardeVik.Win32;
using RaceCon.GuiLayer;

namespace GardeVik
{
    /// <summary>
    /// Definition of the class ControlsHelper.
    /// </summary>
    /// <remarks>
    /// Provides some help methods, which support thread-save manipulation of win controls.
    /// </remarks>
    public static class ControlsHelper
    {
        #region Public Static Methods
        /// <summary>
        /// Returns the first parent of the given type.
        /// </summary>
        public static T getParent<T>(this Control childControl)
            where T : Control
        {
            // The search starts at the parent, so the control itself is never returned.
            Control parent = childControl.Parent;

            while(parent != null)
            {
                if(parent is T)
                {
                    return (T)parent;
                }

                parent = parent.Parent;
            }

            return parent as T;
        }

        /// <summary>
        /// Returns the first child of the given type.
        /// </summary>
        public static T getChild<T>(this Control parentControl, Boolean recursive = true)
            where T : Control
        {
            // Children are scanned from last to first, depth first, and the first match found is
            // returned; default(T) is null when nothing matches.
            for(int i = parentControl.Controls.Count - 1; i >= 0; --i)
            {
                Control childCtrl = parentControl.Controls[i];

                if(childCtrl is T)
                {
                    return (T)childCtrl;
                }

                if(recursive)
                {
                    // Running through child controls
                    if(getChild<T>(childCtrl, true) is Control child)
                    {
                        return (T)child;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns the all children of the given type.
        /// </summary>
        public static void getChilds<T>(Control parentControl, List<T> controls)
            where T : Control
        {
            // Matches are appended to the caller's list without clearing it, in reverse child
            // order, parents before their descendants.
            for(int i = parentControl.Controls.Count - 1; i >= 0; --i)
            {
                Control childCtrl = parentControl.Controls[i];

                if(childCtrl is T)
                {
                    controls.Add((T)childCtrl);
                }

                // Running through child controls
                getChilds(childCtrl, controls);
            }
        }

        public static void BeginInvoke<T>(this Control ctrl, T args, EventHandler<T> handler)
            where T : EventArgs
        {
            // Queues the handler on the control's UI thread with the control as sender; it returns
            // before the handler runs.
            ctrl.BeginInvoke(handler, ctrl, args);
        }

        public static void BeginInvoke(this Control ctrl, DragEventArgs args, EventHandler<DragEventArgs> handler)
        {
            ctrl.BeginInvoke(handler, ctrl, args);
        }

        /// <summary>
        /// The node and all nodes below it, parents before their children.
        /// </summary>
        public static IEnumerable<TreeNode> enumNodes(this TreeNode node) => MSRTreeView.enumNodes(node, -1);

        public static String GetMultilineText(String text)
        {
            if(!string.IsNullOrEmpty(text))
            {
                // Turns CRLF, a lone CR or a lone LF into Environment.NewLine. Null and empty
                // input both give an empty string.
                return Regex.Replace(text, @"\r\n?|\n", Environment.NewLine);
            }

            return string.Empty;
        }

        public static T FindFocusedControl<T>(Control control)
            where T : Control
        {
            var controlList = new List<T>();
            getChilds(control, controlList);
            // Only the control that holds focus itself matches, not a container of it; null is
            // returned if none does.
            return controlList.FirstOrDefault(x => x.Focused);
        }

        public static T GetEnumValue<T>(this ComboBox cmb)
            where T : Enum
        {
            // A combo box with no selection passes null on to EnumDesc.GetValue.
            return EnumDesc.GetValue<T>(cmb.SelectedItem?.ToString());
        }

        #endregion
    }
}
