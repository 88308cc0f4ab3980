using System;
using System.Diagnostics;
using System.Drawing;
using Common.Logging;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// DevExpress dock panel which uses a <see cref="RcDockLayout"/>.
    /// </summary>
    internal sealed class RcDockPanel : DockPanel
    {
        public RcDockPanel() : base(false, DockingStyle.Float, null)
        {
            // Replaces the layout set up by the base constructor so that resizing goes through
            // RcDockLayout.
            DockLayout = new RcDockLayout(DockingStyle.Float, this);
        }
    }

    /// <summary>
    /// Avoids an exception on resizing of the width of a dock panel (e.g. variable panel).
    /// </summary>
    internal sealed class RcDockLayout : DockLayout
    {
        public RcDockLayout(DockingStyle dock, DockPanel panel) : base(dock, panel) { }

        public RcDockLayout(DockingStyle dock, Size size, DockPanel panel) : base(dock, size, panel) { }

        /// <summary>
        /// Keeps the debugger from stepping into this wrapper.
        /// </summary>
        [DebuggerStepThrough]
        protected override void UpdateLayoutOnResize()
        {
            try
            {
                base.UpdateLayoutOnResize();
            }
            catch (NullReferenceException ex)
            {
                RcLogger.Error(this, "Catched known exception while resized a dock panel.", ex);
            }
        }
    }
}
