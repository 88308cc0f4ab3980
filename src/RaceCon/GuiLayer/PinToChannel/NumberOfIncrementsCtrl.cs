/*
 * Shows the number of increments of a revolution source as a 50x50 clickable box with the count
 * above an icon. Clicking opens the wizard the parent RevolutionSource provides for this
 * Increments element and disposes it once it has run.
 */
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public class NumberOfIncrementsCtrl : TransformationItemCtrl
    {
        #region members
        private readonly Increments mIncrements;
        private readonly RevolutionSource mRevolutionSource;
        #endregion

        #region constructors
        public NumberOfIncrementsCtrl(Increments increments)
            : base(increments)
        {
            mIncrements = increments;
            // Looked up once in the constructor and reused on every click.
            mRevolutionSource = increments.getParent<RevolutionSource>();
            Size initialSize = new Size(50, 50);
            InitialSize = initialSize;
            Size = initialSize;
            Cursor = Cursors.Hand;
        }
        #endregion

        #region eventHandling
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            using (var wizard = mRevolutionSource.getWizard(mIncrements))
            {
                wizard.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            string text = string.Format("{0}", mIncrements.NumberOfIncrements);

            e.Graphics.FillRectangle(Brushes.White, rect);
            // The text rectangle is shifted up one pixel after the white fill and before the count
            // is drawn.
            rect.Offset(0, -1);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterNearTextSf);
            // The icon is centred horizontally with its bottom 5 pixels above the control's bottom
            // edge, and the enabled image's size is used to place either image.
            e.Graphics.DrawImage(Enabled ? Resources.noi_enabled : Resources.noi_disabled, (Width - Resources.noi_enabled.Width) / 2, Height - 5 - Resources.noi_enabled.Height);
        }
        #endregion
    }
}
