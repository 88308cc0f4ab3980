using System.Windows.Forms;

namespace QFAgent.Controls
{
    /// <summary>
    /// An etched horizontal line that separates the form's buttons from its content.
    /// </summary>
    public class SplitterCtrl : Control
    {
        public SplitterCtrl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Etched, Border3DSide.Top);
        }
    }
}
