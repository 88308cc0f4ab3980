using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>The Timer Main Control</summary>
    public sealed class TimerMainCtrl : TransformationItemCtrl
    {
        /// <summary>
        /// Cast throws unless the parent is a MeasurementSourceBase.
        /// </summary>
        private MeasurementSourceBase MeasSource => (MeasurementSourceBase)HostedBoxElement.Parent;

        #region Constructor
        /// <summary> Constructor</summary>
        /// <param name="timerMain">The timer main</param>
        public TimerMainCtrl(TimerMain timerMain) : base(timerMain)
        {
            // calculate bounds
            Size = timerMain.Bounds.Size;
            // setup cursor
            this.Cursor = Cursors.Hand;
        }
        #endregion

        #region Public Methods

        /// <summary>On Click</summary>
        protected override void OnClick(EventArgs e)
        {
            // invoke base method
            base.OnClick(e);
            // trigger timer change
            using (WizardMeasurementSourceBase wizard = MeasSource.getWizard(HostedBoxElement))
            {
                // Needs a non-null wizard from the source.
                wizard.runWizard();
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>Paint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // invoke base method
            base.OnPaint(e);
            // calculate control rect (5px border)
            Rectangle rect = new Rectangle(Point.Empty, Size);
            // 5 px border like the other boxes.
            rect.Inflate(-5, -5);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rect);
            // shrink rect and draw timer image
            rect.Inflate(-10, -45);
            // Image box is 20 px narrower and 90 px shorter than the white area, so the size from
            // the model must exceed those margins.
            e.Graphics.DrawImage(App.Properties.Resources.timerP2C, rect);
        }
        #endregion
    }
}
