/*
 * Draws a pull-up as a 50×159 control split into three equal bands. The top band holds a triangle
 * symbol and a "5V" label, the middle band a zigzag with the pull-up name, and the bottom band a
 * toggle switch that shows whether the value is Off. Mouse moves sort the pointer into resistor,
 * switch or no area and update the tooltip and cursor only when that area changes. Clicks in
 * either area open a wizard: the measurement source's wizard for this pull-up, or a pin
 * configuration wizard when the pin has no measurement source. All of this interaction depends on
 * the parent pin being editable, which is checked once at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.PinToChannel
{
	/// <summary>
	/// GUI representation of PinPullUp
	/// </summary>
	public sealed class PinPullUpCtrl : TransformationItemCtrl
	{
		#region Fields
		/// <summary>
		/// The area under the pointer. It is remembered in mLastHit so that tooltip and cursor work
		/// runs only on transitions.
		/// </summary>
		private enum HitType
		{
			None,
			Resistor,
			Switch
		}

		private const string m5Volt = "5V";

		private readonly PinPullUp mPullUp;
		private HitType mLastHit;
		/// <summary>
		/// Read once from the parent pin in the constructor. When false, mouse moves and clicks do
		/// nothing beyond the base handling, and later changes to the pin's editability are not
		/// seen.
		/// </summary>
		private readonly bool mSelectable;
		#endregion

		#region CTOR
		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="pullUp"></param>
		public PinPullUpCtrl(PinPullUp pullUp)
			: base(pullUp)
		{
			mPullUp = pullUp;

			//bei Pins kann theoretisch PinPullUp ueber mehr als eine Funktion verfuegbar sein (KL.15)
			Pin pin = pullUp.getParent<Pin>();
			mSelectable = pin.PinPropertiesEditable();

			Size sz = new Size(50, 159);

			//Standard-Groesse anpassen
			InitialSize = sz;
			// At 159 pixels high each band is 53 pixels (159/3), and all drawing and hit tests
			// below derive from these thirds.
			Size = sz;

			Invalidate();
		}
		#endregion

		#region Properties

		public override Rectangle[] Inputs
		{
			// The single connection point is at bottom centre, (25,159) at the default size;
			// Outputs returns the same point.
			get{ return new[] { new Rectangle(Width / 2, Height, 1, 1) }; }
		}

		public override Rectangle[] Outputs
		{
			get{ return Inputs; }
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Handle mouse enter
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Resetting the remembered area makes the next move recompute the tooltip, even when
			// the pointer re-enters into the area it left.
			mLastHit = HitType.None;
		}

		/// <summary>
		/// Handle mouse move
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (!mSelectable)
			{
				return;
			}

			HitType ht = getHitType(e.Location);
			// If the area is unchanged, the method returns early, so ToolTipText and Cursor are
			// assigned only when the area changes.
			if (mLastHit == ht)
			{
				return;
			}
			mLastHit = ht;

			if (ht == HitType.Switch || ht == HitType.Resistor)
			{
				// Toggle tooltip if inside of interactive areas
				ToolTipText = string.Format("{0}:\n\n{1}", mPullUp.Name, mPullUp.Value.GetDescription());
			}
			else
			{
				ToolTipText = null;
			}

			if (Enabled)
			{
				// The hand cursor appears only while a tooltip is set, that is over the resistor
				// or switch. A disabled control keeps its current cursor.
				Cursor = !string.IsNullOrEmpty(ToolTipText) ? Cursors.Hand : Cursors.Default;
			}
		}

		/// <summary>
		/// Handle mouse click
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (!mSelectable)
			{
				return;
			}

			if (Enabled)
			{
				// Toggle state on click inside areas
				if (switchHit(e.Location) || resistorHit(e.Location))
				{
					//zunaechst am Pin nachschauen ob ein PullUpConfig-Wizard angelegt ist
					Pin pin = mPullUp.getParent<Pin>();
					// When the pin has no measurement source, the pin configuration wizard is
					// shown instead and the handler returns.
					MeasurementSourceBase msb = pin.getBoxElement<MeasurementSourceBase>();

					if( msb == null)
					{
						//PullUp anzeigen ueber diesen Wizard
						using (WizardPinConfigDlg wdlg = new WizardPinConfigDlg(pin))
						{
							wdlg.RunWizard();
						}
						return;
					}

					// The wizard is disposed by the using block. A null wizard means there is
					// nothing to run for this pull-up.
					using (var wizard = msb.getWizard(mPullUp))
					{
						// Any wizards available?
						if (wizard == null)
						{
							return;
						}

						wizard.runWizard();
					}
				}
			}
		}

		/// <summary>
		/// Draw control
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// This is set on the shared Graphics before the base paints, so the base drawing is
			// antialiased as well.
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			base.OnPaint(e);
			int xoff = 0;
			int yoff = 0;

			// Draw pullup part
			Rectangle rect = new Rectangle(xoff, yoff, Width, Height / 3);
			// Triangle for a 50×159 control: apex (25,17) and base corners (34,36) and (16,36).
			// The line below joins the base at y=36 to the band edge at y=52.
			Point[] resistor = new[]
			{
				new Point(rect.Width / 2, rect.Height / 3),
				new Point(rect.Width - (rect.Width / 3), rect.Height - (rect.Height / 3)),
				new Point((rect.Width / 3), rect.Height - (rect.Height / 3))
			};

			// An Off value draws dark gray, an enabled non-Off value draws black, and a disabled
			// control draws light gray.
			var mainColor = Enabled ? (mPullUp.Value == PullUpValue.Off ? Color.DarkGray : Color.Black) : Color.LightGray;

			using (var resistorPen = new Pen(mainColor))
			{
				e.Graphics.FillPolygon(Brushes.White, resistor);
				e.Graphics.DrawPolygon(resistorPen, resistor);

				e.Graphics.DrawLine(resistorPen,
				                    new Point(Width / 2, resistor[2].Y),
				                    new Point(Width / 2, (Height / 3) - 1));

				// Draw Relay-Gfx
				using (Pen whitePen = new Pen(Color.White, 3))
				{
					// A 3-pixel white line at y=53 paints over the boundary between the top and
					// middle bands.
					e.Graphics.DrawLine(whitePen, new Point(0, (Height / 3)), new Point(Width, Height / 3));
				}

				// The middle band starts at y=56 with height 53, so rect.Height/10 is 5. The
				// zigzag steps 5 pixels down per segment from y=65 and alternates between x=17 and
				// x=33.
				rect = new Rectangle(xoff, (Height / 3) + 3, Width, Height / 3);

				//1 hoch
				e.Graphics.DrawLine(resistorPen, new Point(Width / 2, (Height / 3) - 2), new Point(Width / 2, rect.Y + (rect.Height / 10) + 3));

				//1 links down
				e.Graphics.DrawLine(resistorPen, new Point(Width / 2, rect.Y + 4 + (rect.Height / 10)), new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 2)));
				//1 rechts down
				e.Graphics.DrawLine(resistorPen, new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 2)), new Point((Width / 2) + (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 3)));
				
				//2 links down
				e.Graphics.DrawLine(resistorPen, new Point((Width / 2) + (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 3)), new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 4)));
				//2 rechts down
				e.Graphics.DrawLine(resistorPen, new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 4)), new Point((Width / 2) + (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 5)));
				
				//3 links down
				e.Graphics.DrawLine(resistorPen, new Point((Width / 2) + (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 5)), new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 6)));
				//3 rechts down
				e.Graphics.DrawLine(resistorPen, new Point((Width / 2) - (Width / 6), rect.Y + 4 + ((rect.Height / 10) * 6)), new Point((Width / 2), rect.Y + 4 + ((rect.Height / 10) * 7)));

				// Draw Relay-Gfx
				using (Pen whitePen = new Pen(Color.White, 3))
				{
					// A white separator at y=106, and the line below continues the zigzag's end
					// down to y=109.
					e.Graphics.DrawLine(whitePen, new Point(0, 2 * (Height / 3)), new Point(Width, 2 * (Height / 3)));
				}

				e.Graphics.DrawLine(resistorPen, new Point(Width / 2, rect.Y + 4 + ((rect.Height / 10) * 7)), new Point(Width / 2, rect.Y + rect.Height));

				// Draw switchpart
				rect = new Rectangle(xoff, ((Height / 3) * 2) + 3, Width, Height / 3);

				// The bottom band starts at y=109, and this stub runs down its first quarter, to
				// y=122.
				e.Graphics.DrawLine(resistorPen,
				                    new Point(Width / 2, rect.Y),
				                    new Point(Width / 2, rect.Y + (rect.Height / 4)));
			}

			// The switch is drawn open (lever sideways) when the value is Off, otherwise closed.
			drawSwitch(e.Graphics, rect, mPullUp.Value == PullUpValue.Off);

			var c = Enabled ? (mPullUp.Value != PullUpValue.Off ? Color.Black : Color.DarkGray) : Color.LightGray;

			// Draw text
			var tr = rect;
			tr.Inflate(-3, -3);

			// Draw 5V
			var sz = TextRenderer.MeasureText(m5Volt, Font);
			// The label is right-aligned 3 pixels from the right edge, at the top of the control.
			TextRenderer.DrawText(e.Graphics, m5Volt, Font, new Point(Width - (sz.Width + 3), 2), c);

			// Draw title
			string s = mPullUp.Value.GetDescription();
			sz = TextRenderer.MeasureText(mPullUp.Name, Font);
			// The name is centred horizontally at the top of the middle band, y=56 at the default
			// size.
			TextRenderer.DrawText(e.Graphics, mPullUp.Name, Font, new Point((Width - sz.Width) / 2, (Height / 3) + 3), c);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Get hit type
		/// </summary>
		private HitType getHitType(Point location)
		{
			// The resistor area is tested first. At the default size the two areas do not overlap,
			// since the resistor area ends at y=103 and the switch area starts near 111.
			if (resistorHit(location))
			{
				return HitType.Resistor;
			}
			if (switchHit(location))
			{
				return HitType.Switch;
			}
			return HitType.None;
		}

		/// <summary>
		/// Check for hit inside switch area
		/// </summary>
		private bool switchHit(Point e)
		{
			// For a height of 159 the top is 159 − 4.5·106/10 ≈ 111.3. The fourth argument is a
			// height (≈121.9), so the area spans the full width from there past the bottom edge.
			RectangleF rect = new RectangleF(0, (float)(Height - (4.5 * (2 * Height / 3) / 10)), Width, (float)(Height - (3.5 * (2 * Height / 3) / 10)));
			return rect.Contains(e.X, e.Y);
		}

		/// <summary>
		/// Check for hit inside resistor area
		/// </summary>
		private bool resistorHit(Point e)
		{
			// The full width between the band edges inset by 3 pixels, which is 56 < Y < 103 at
			// the default size.
			return e.Y > (Height / 3) + 3 && e.Y < ((Height / 3) * 2) - 3;
		}

		/// <summary>
		/// Draw switch
		/// </summary>
		private void drawSwitch(Graphics g, Rectangle rect, bool drawAsOff)
		{
			using (var p = new Pen(Enabled ? Color.Black : Color.LightGray))
			{
				g.DrawLine(p,
				           new Point(Width / 2, rect.Y + (rect.Height - (rect.Height / 4))),
				           new Point(Width / 2, rect.Y + (rect.Height)));

				// Draw Office-like toggle button
				Point pos = new Point((rect.Width / 2) - 7, Height - 22);
				// The 13×13 knob at the default size is at x=18 and y=137, near the bottom centre.
				Rectangle btn = new Rectangle(pos, new Size(13, 13));
				g.FillEllipse(Brushes.White, btn);
				g.DrawEllipse(p, btn);

				pos = new Point(pos.X + 2, pos.Y + 2);
				Rectangle handle = new Rectangle(pos, new Size(9, 9));
				Point[] arrow;
				// In the off state the handle stays hollow and a lever points left from it. The
				// white fill is one pixel wider than the outline, and DrawLines leaves the side
				// toward the knob open.
				if (drawAsOff)
				{
					g.FillEllipse(Brushes.White, handle);
					g.DrawEllipse(p, handle); // Base

					// Handle
					arrow = new[]
					{
						new Point(pos.X + 2, pos.Y + 3), 
						new Point(pos.X - 11, pos.Y + 3),
						new Point(pos.X - 13, pos.Y + 5), 
						new Point(pos.X - 11, pos.Y + 7),
						new Point(pos.X + 2, pos.Y + 7)
					};
					g.FillPolygon(Brushes.White, arrow);

					arrow = new[]
					{
						new Point(pos.X + 1, pos.Y + 3), 
						new Point(pos.X - 11, pos.Y + 3),
						new Point(pos.X - 13, pos.Y + 5), 
						new Point(pos.X - 11, pos.Y + 7),
						new Point(pos.X + 1, pos.Y + 7)
					};
					g.DrawLines(p, arrow);
					return;
				}

				// In the on state the handle is filled, and a vertical lever runs from the bottom
				// band's stub (rect.Y+14) down to the knob.
				g.FillEllipse(Enabled ? Brushes.Black : Brushes.LightGray, handle);
				g.DrawEllipse(p, handle); // Base

				// Handle
				arrow = new[]
				{
					new Point(Width / 2, rect.Y + 14), new Point((Width / 2) - 2, rect.Y + 16),
					new Point((Width / 2) - 2, pos.Y + 1), new Point(Width / 2, pos.Y),
					new Point((Width / 2) + 2, pos.Y + 1), new Point((Width / 2) + 2, rect.Y + 16)
				};
				g.FillPolygon(Enabled ? Brushes.Black : Brushes.LightGray, arrow);
				g.DrawPolygon(p, arrow);
			}
		}

		#endregion
	}
}
