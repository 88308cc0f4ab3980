/*
 * Owns two shared tool strip renderers, a default one and a flat one, and applies either to a tree
 * of controls. The single instance is created lazily through the nested holder class. Its
 * constructor also installs the default renderer as the process-wide ToolStripManager renderer.
 * The public Apply methods pass the chosen renderer to SetRenderer, which assigns it by reflection
 * and walks the child controls.
 */
namespace RaceCon.Common
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    using GardeVik.Controls.ToolStrips;

    public sealed class RenderManager
    {
        private readonly ToolStripRenderer mDefaultRenderer;

        private readonly ToolStripRenderer mFlatRenderer;

        public static RenderManager Instance { get { return NestedInstance.Instance; } }

        /// <summary>
        /// Sets a public property named Renderer, or failing that ToolStripRenderer, on any control
        /// type that has one; controls with neither are left unchanged, but their children are
        /// still visited. Nested calls use the default recursive value, so once recursion starts
        /// the whole subtree is covered.
        /// </summary>
        private static void SetRenderer(Control startControl, ToolStripRenderer renderer, Boolean recursive = true)
        {
            if (startControl == null || renderer == null)
            {
                return;
            }
            var prop = startControl.GetType().GetProperty("Renderer");
            if (prop != null)
            {
                prop.SetValue(startControl, renderer, null);
            }
            else
            {
                prop = startControl.GetType().GetProperty("ToolStripRenderer");
                if (prop != null)
                {
                    prop.SetValue(startControl, renderer, null);
                }
            }

            if (recursive)
            {
                foreach (Control control in startControl.Controls)
                {
                    SetRenderer(control, renderer);
                }
            }
            // Repaints only controls whose window handle already exists.
            if (startControl.IsHandleCreated)
            {
                startControl.Refresh();
            }
        }

        private static class NestedInstance
        {
            internal static readonly RenderManager Instance;

            /// <summary>
            /// The static constructor runs when NestedInstance is first accessed, so the renderers
            /// are created on the first read of Instance.
            /// </summary>
            static NestedInstance()
            {
                Instance = new RenderManager();
            }
        }

        private RenderManager()
        {
            mDefaultRenderer = new ToolStripProfessionalRenderer(new WhidbeyColorTable());
            mFlatRenderer = new ToolStripProfessionalRenderer(new FlatColorTable());
            ToolStripManager.Renderer = mDefaultRenderer;
        }

        public void ApplyDefaultRenderer(Control control, Boolean recursive = true)
        {
            SetRenderer(control, mDefaultRenderer, recursive);
        }

        public void ApplyFlatRenderer(Control control, Boolean recursive = true)
        {
            SetRenderer(control, mFlatRenderer, recursive);
        }
    }
}
