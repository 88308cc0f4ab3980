using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Holds a view's tab control; while the tab control is hidden (it has no pages), the panel
    /// shows the hint that tells how to add the first one.
    /// </summary>
    public sealed class TabPanel : Panel
    {
        private readonly Control mTabControl;
        private readonly Label mHint;

        public TabPanel(Control tabControl, string hint)
        {
            Dock = DockStyle.Fill;
            mTabControl = tabControl;
            mTabControl.Dock = DockStyle.Fill;
            mHint = new Label
            {
                Text = hint,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Visible = !tabControl.Visible
            };
            Controls.Add(mTabControl);
            Controls.Add(mHint);
            mTabControl.VisibleChanged += (sender, e) => UpdateHint();
        }

        private void UpdateHint()
        {
            // Only the tab control's own setting counts, not a hidden parent's.
            if (Visible)
            {
                mHint.Visible = !mTabControl.Visible;
            }
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            UpdateHint();
        }
    }
}
