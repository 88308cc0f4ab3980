using System.Drawing;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class ChannelRefCtrl : TransformationItemCtrl
    {
        /// <summary>
        /// Backend object for taking over settings made in gui
        /// </summary>
        private readonly ChannelRef mChannelRef = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ChannelRefCtrl(ChannelRef channelRef) : base(channelRef)
        {
            // Initialize member with const values
            mChannelRef = channelRef;

            // Initialize size and position of Button
             Size buttonSize = InitialSize = mChannelRef.Bounds.Size;
            Size = buttonSize;

            // Set cursor
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Event handler if item is clicked
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            
            // The wizard comes from the parent source, so the channel ref needs a
            // MeasurementSourceBase ancestor.
            MeasurementSourceBase gd = mChannelRef.getParent<MeasurementSourceBase>();

            using(WizardMeasurementSourceBase wizard = gd.getWizard(mChannelRef))
                wizard.runWizard();
        }
        
        /// <summary>
        /// Event handler for painting view 
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Build pin-to-channel name
            TextRenderer.DrawText(e.Graphics,
                                  mChannelRef.GetNameInPinToChannelView(),
                                  Font,
                                  new Rectangle(2, 2, Width - 5, 20),
                                  System.Drawing.Color.Black,
                                  BackColor,
                                  TextFormatFlags.EndEllipsis | 
                                  TextFormatFlags.HorizontalCenter | 
                                  TextFormatFlags.SingleLine | 
                                  TextFormatFlags.VerticalCenter);

            // Draw border of channel control
            Rectangle rect = new Rectangle(2, 20, Width - 5, 20);
            e.Graphics.FillRectangle(Brushes.White, rect);
            e.Graphics.DrawRectangle(Pens.DarkGray, rect);

            // Check whether channel ref doesn't contain channel and therefore is mandatory
            if (mChannelRef.Channel == null && mChannelRef.IsMandatory)
            {
                // Draw warning image
                e.Graphics.DrawImage(App.Properties.Resources.warnings, 4, 22);
            }

            // Build pin-to-channel content
            TextRenderer.DrawText(e.Graphics,
                                  mChannelRef.GetPinToChannelContent(),
                                  Font,
                                  rect,
                                  System.Drawing.Color.Black,
                                  System.Drawing.Color.White,
                                  TextFormatFlags.EndEllipsis | 
                                  TextFormatFlags.HorizontalCenter | 
                                  TextFormatFlags.SingleLine | 
                                  TextFormatFlags.VerticalCenter);
        }
    }
}
