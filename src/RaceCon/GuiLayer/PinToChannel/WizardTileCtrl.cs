using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// A tile of a source's pin-to-channel view that shows its item's settings as text in a frame and opens the
    /// source's wizard on click.
    /// </summary>
    public abstract class WizardTileCtrl<T> : TransformationItemCtrl where T : BoxElement, IPin2ChannelItem
    {
        protected readonly T Item;

        protected WizardTileCtrl(T item, Size defaultSize)
            : base(item)
        {
            Item = item;
            Size size = item.Bounds.Size.IsEmpty ? defaultSize : item.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        /// <summary>The text the tile shows: the item's name, then its settings.</summary>
        protected abstract string TileText { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = Item.getParent<MeasurementSourceBase>()?.getWizard(Item))
            {
                wizard?.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(2, 2, Width - 5, Height - 5);
            e.Graphics.FillRectangle(Brushes.White, r);
            e.Graphics.DrawRectangle(Pens.DarkGray, r);
            e.Graphics.DrawString(TileText, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
