/*
 * Draws a product element as a 20×20 white circle with a cross-like mark and one input point at
 * its centre. Painting fills the square white, fills the circle with BackColor, draws a horizontal
 * and a vertical stroke, and repaints two rows beside the horizontal stroke in BackColor before
 * outlining the circle.
 */
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
	/// <summary>
	/// GUI representation of product element (multiply)
	/// </summary>
	public sealed class ProductCtrl : TransformationItemCtrl
	{
		#region Fields
		private Product mProduct;
		#endregion

		#region CTOR
		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="product"></param>
		public ProductCtrl(Product product)
			: base(product)
		{
			mProduct = product;
			BackColor = Color.White;
			Size = new Size(20, 20);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Get input rectangle
		/// </summary>
		public override Rectangle[] Inputs
		{
			// The input is at the centre, (10,10) at the default size, so connecting lines end in
			// the middle of the circle.
			get { return new[] { new Rectangle(Width / 2, Height / 2, 1, 1) }; }
		}

		/// <summary>
		/// Draw control
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// A disabled control uses the base class's disabled foreground colour for the strokes
			// and outline.
			var mainColor = Enabled ? Color.Black : mForeColorDisabled;

			e.Graphics.FillRectangle(Brushes.White, ClientRectangle);

			// Filling
			using (Brush fillBrush = new SolidBrush(BackColor))
			{
				e.Graphics.FillEllipse(fillBrush, 0, 0, Width - 1, Height - 1);
			}

			// Drawing strokes
			using (Pen strokePen = new Pen(mainColor, 2))
			{
				// At 20 pixels the strokes span 4 to 16: the horizontal one at y=10 and the
				// vertical one at x=10.
				e.Graphics.DrawLine(strokePen, new Point(Width - (2 * Width / 10), Height / 2),
				                    new Point(Width - (8 * Width / 10), Height / 2));
				e.Graphics.DrawLine(strokePen, new Point(Width / 2, Height - (2 * Height / 10)),
				                    new Point(Width / 2, Height - (8 * Height / 10)));
			}

			// Repaints the rows at y=8 and y=12 in the fill colour, trimming the horizontal
			// stroke's edges where it passes the vertical one.
			using (Pen strokePen = new Pen(BackColor, 2))
			{
				e.Graphics.DrawLine(strokePen, new Point(Width - (2 * Width / 10), (Height / 2) - 2),
				                    new Point(Width - (8 * Width / 10), (Height / 2) - 2));
				e.Graphics.DrawLine(strokePen, new Point(Width - (2 * Width / 10), (Height / 2) + 2),
				                    new Point(Width - (8 * Width / 10), (Height / 2) + 2));
			}

			// Drawing circle
			using (Pen strokePen = new Pen(mainColor))
			{
				// The outline is drawn last, so it sits above the fill and strokes.
				e.Graphics.DrawEllipse(strokePen, 0, 0, Width - 1, Height - 1);
			}
		}
		#endregion
	}
}
