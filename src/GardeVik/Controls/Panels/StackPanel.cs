using System.Windows.Forms;

namespace GardeVik.Controls.Panels
{
    /// <summary>
    /// Flow panel that stacks its controls and stretches each across its width, less the
    /// control's margins, when it flows top down.
    /// </summary>
    public class StackPanel : FlowLayoutPanel
    {
        public StackPanel()
        {
            WrapContents = false;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (FlowDirection == FlowDirection.TopDown || FlowDirection == FlowDirection.BottomUp)
            {
                int width = ClientSize.Width - Padding.Horizontal;
                if (VerticalScroll.Visible)
                    width -= SystemInformation.VerticalScrollBarWidth;
                foreach (Control control in Controls)
                {
                    int w = width - control.Margin.Horizontal;
                    if (w > 0 && control.Width != w)
                        control.Width = w;
                }
            }
            base.OnLayout(levent);
        }
    }
}
