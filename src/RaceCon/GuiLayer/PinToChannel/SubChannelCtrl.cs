using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for the sub channel</summary>
    sealed class SubChannelCtrl : TransformationItemCtrl
    {
        #region Private Fields
        /// <summary>
        /// Placeholder text shown in the value field.
        /// </summary>
        private const string NO_VALUE = "- - -";
        /// <summary>
        /// Source area inside the chart icon image: its top-left 16 by 16 pixels.
        /// </summary>
        private static readonly Rectangle mChartImgRect = new Rectangle(0, 0, 16, 16);
        /// <summary>
        /// Area that reacts to the chart icon; recalculated on every size change.
        /// </summary>
        private Rectangle mChartHitRext;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="subChannel">Reference to Derived Channel</param>
        public SubChannelCtrl(IPin2ChannelItem subChannel)
            : base(subChannel as BoxElement)
        {
            // set proper back ground color
            BackColor = IxdalinColors.getDefaultBackgroundColor();

            // GPS or timer channel?
            BoxElement parent = HostedBoxElement.Parent;
            // GPS and timer sub channels take their bounds from the model, not the fixed size.
            if (parent is GPSTriggerSource || parent is TimerSource)
            {
                // This replaces position and size, and InitialSize is left unset.
                Bounds = subChannel.Bounds;
                // Skips the fixed 120 by 50 sizing below.
                return;
            }

            // reduce control size
            InitialSize = new Size(120, 50);
            // Fixed size for every other kind of sub channel.
            Size = InitialSize;
        }
        #endregion

        #region Protected Methods
        /// <summary>OnPaint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // invoke base method
            base.OnPaint(e);

            // draw upper rectangle
            using (Brush brush = new SolidBrush(IxdalinColors.getDefaultBackgroundColor()))
            {
                // fill rect with background color
                e.Graphics.FillRectangle(Enabled ? brush : Brushes.WhiteSmoke, ClientRectangle);

                // calculate upper client rectangle for text
                Rectangle rectUpper = ClientRectangle;
                // Leaves room on the right for the 16 px chart icon, so the name does not run
                // under it.
                rectUpper.Width -= 20;

                //draw text: LDC/Derived Channel
                e.Graphics.DrawString(((IPin2ChannelItem)HostedBoxElement).GetNameInPinToChannelView(), Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rectUpper, mNearNearTextSf);
            }

            // calculate and draw the lower rectangle
            Rectangle rectLower = new Rectangle(2, 20, Width - 5, 20);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rectLower);
            // draw lower rectangle border
            e.Graphics.DrawRectangle(Enabled ? Pens.DarkGray : Pens.LightGray, rectLower);
            // write no value text
            e.Graphics.DrawString(NO_VALUE, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rectLower, mCenterTextSf);

            // draw image
            e.Graphics.DrawImage(Resources.p2c_line, new Rectangle(ClientRectangle.Width - 18, 2, 16, 16), mChartImgRect, GraphicsUnit.Pixel);
        }

        /// <summary>On Size Changed</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // invoke base method
            base.OnSizeChanged(e);
            // calculate hit test rect
            mChartHitRext = new Rectangle(ClientRectangle.Width - 20, 2, 16, 16);
        }

        /// <summary>On Mouse Move</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // invoke base method
            base.OnMouseMove(e);
            // evaluate the hit state of the rhs image
            if (mChartImgRect != Rectangle.Empty && mChartHitRext.Contains(e.Location))
            {
                // The hand shows only over the chart icon, since that is the only clickable area.
                Cursor = Cursors.Hand;
            }
            else
            {
                // The default cursor is restored outside the icon.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>On Mouse Leave</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // invoke base method
            base.OnMouseLeave(e);
            // reset cursor
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens on mouse up, and only when the release lands inside the icon.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Uses the same hit rectangle as the cursor feedback.
            if (HostedBoxElement != null && mChartImgRect != Rectangle.Empty && mChartHitRext.Contains(e.Location))
            {
                // The main view is looked up by form name; when it is not open, nothing happens.
                IMainView mainView = Application.OpenForms["MainView"] as IMainView;
                // Creates or opens the view for this sub channel.
                if (mainView != null) mainView.CreateOrOpenView<IPin2ChannelItem>(HostedBoxElement);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Throws if the hosted element is not an IPin2ChannelItem.
        /// </summary>
        public ConnectedTo ConnectedToSwitch => (HostedBoxElement as IPin2ChannelItem).ConnectedToSwitch;
        #endregion
    }
}
