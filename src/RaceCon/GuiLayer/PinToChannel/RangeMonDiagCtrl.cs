/*
 * Shows a pin's range monitoring as a box that cannot be moved or relocated, with a "Pin
 * Diagnosis" header and two 50×50 tiles stacked near the right edge. The upper tile is a radio
 * button for RangeMon.State, and the lower tile shows Max and Min through SaturationCtrl.doPaint.
 * OnPaint records the hit rectangles mStateRect and mLimitsRect that the mouse handlers test, so
 * before the first paint they are empty and match no point. Clicks act only when the pin has a
 * direct MeasurementSourceBase. A state click pushes a toggled copy of RangeMon onto CmdStack, and
 * a limits click runs the measurement source's wizard.
 */
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
	/// <summary>
	/// Range monitoring / diagnosis control
	/// </summary>
	public class RangeMonDiagCtrl : TransformationItemCtrl
	{
		#region Fields
		private readonly PinAnalogBase mPin;
		private Rectangle mLimitsRect;
		private Rectangle mStateRect;
		private HeaderPanel pnlHeader;
		#endregion

		#region CTOR

		/// <summary>
		/// Designer support
		/// </summary>
		protected RangeMonDiagCtrl()
		{
			SetStyle(ControlStyles.UserPaint // We paint this control ourselves
				| ControlStyles.ResizeRedraw // Control is redrawn when the control is resized
				| ControlStyles.AllPaintingInWmPaint	// Windows erases the background only once (bei WM_PAINT)
				| ControlStyles.OptimizedDoubleBuffer,	// double buffer the drawing
				true);

			InitializeComponent();
			Moveable = false; // Not moveable outside parent
			// Height is the header plus room for the two 50-pixel tiles and their margins; it
			// replaces the designer's 180.
			Height = pnlHeader.Height + 100 + 30;
		}

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="pin"></param>
		internal RangeMonDiagCtrl(PinAnalogBase pin)
			:this()
		{
			// The designer constructor leaves mPin null, and synchronize disables the control in
			// that case.
			mPin = pin;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Flag, if control is moveable inside parent or not
		/// </summary>
		public override bool MayBeRelocated
		{
			get { return false; }
		}
		#endregion

		#region Operations

		/// <summary>
		/// Synchronizes layout/state with model
		/// </summary>
		public override void synchronize()
		{
			// The control is disabled when no pin is set or the pin is protected.
			Enabled = mPin != null && !mPin.IsProtected();
			base.synchronize();
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Handle mouse click
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			
			// Without a direct measurement source the click is ignored entirely.
			if( mPin.getDirectBoxElement<MeasurementSourceBase>( ) == null )
			{
				return;
			}

			var msb = mPin.getDirectBoxElement<MeasurementSourceBase>();
			if( mStateRect.Contains( e.Location ) )
			{
				//Clone to avoid GUI/Model data diffs
				var newPinValue = (PinAnalogBase.RangeMonType)mPin.RangeMon.Clone();
				newPinValue.State = !newPinValue.State;
				CmdStack.add(new CmdValueChanged(mPin, "RangeMon", 
					mPin.RangeMon, newPinValue), true);

				// Repaints so the radio button shows the new state.
				Invalidate();
			}
			else if( mLimitsRect.Contains( e.Location ) )
			{
				if( msb != null)
				{
					// The wizard is requested for the pin's direct TransformationItem and disposed
					// after it runs.
					using (var wizard = msb.getWizard(mPin.getDirectBoxElement<TransformationItem>()))
					{
						if( wizard != null)
						{
							wizard.runWizard();
						}
					}
				}
			}
		}

		/// <summary>
		/// Handle mouse move
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			var msb = mPin.getDirectBoxElement<MeasurementSourceBase>();
			if( mLimitsRect.Contains(e.Location))
			{
				Cursor = msb != null ? Cursors.Hand : Cursors.Default;
				// The tooltip is built only when empty, so it is formatted once per entry into a
				// tile. Moving outside both tiles clears it.
				if( string.IsNullOrEmpty(ToolTipText) )
				{
					ToolTipText = string.Format(Resources.strTTPinDiagnosis, 
						mPin.RangeMon.State ? Resources.strEnabled : Resources.strOff, mPin.RangeMon.Min, 
						mPin.RangeMon.Max);
				}
			}
			else if( mStateRect.Contains( e.Location ) )
			{
				Cursor = msb != null ? Cursors.Hand : Cursors.Default;
				if( string.IsNullOrEmpty( ToolTipText ) )
				{
					ToolTipText = string.Format(Resources.strTTChangePinDiagnosis);
				}
			}
			else
			{
				Cursor = Cursors.Default;
				ToolTipText = string.Empty;
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Handle mouse up
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Repainting on release and press (below) lets the radio button show its pushed look
			// while a mouse button is held, since OnPaint reads MouseButtons.
			if( mStateRect.Contains( e.Location ) && mPin.getDirectBoxElement<MeasurementSourceBase>( ) != null )
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Handle mouse down
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown(e);
			if( mStateRect.Contains( e.Location ) && mPin.getDirectBoxElement<MeasurementSourceBase>( ) != null )
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Draw control
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = ClientRectangle;
			// The tile column starts 70 pixels left of the right edge, just below the header. At
			// width 117 the tiles occupy x=57 to 107.
			r.Offset(ClientRectangle.Right - 70, pnlHeader.Height);
			r.Height -= pnlHeader.Height;

			Rectangle br = r;
			br.Offset(10, 10);
			br.Size = new Size(50, 50);
			// Pass 0 draws the state tile and pass 1 the limits tile, 60 pixels lower.
			for (int i = 0; i < 2; ++i)
			{
				using (Brush b = new SolidBrush(Enabled ? IxdalinColors.getDefaultBackgroundColor() : mBackColorDisabled))
				{
					e.Graphics.FillRectangle(b, br);
				}

				var frame = br;
				// The white frame is inset 5 pixels. For the state tile it is inset 8 more, giving
				// a 24×24 radio button in a 50-pixel tile.
				frame.Inflate(-5, -5);
				e.Graphics.FillRectangle(Brushes.White, frame);

				switch (i)
				{
					case 0:
						{
							mStateRect = frame;
							mStateRect.Inflate(-8, -8);
							// Shows Checked or Normal from RangeMon.State, adding Pushed while any
							// mouse button is down.
							ControlPaint.DrawRadioButton(e.Graphics, mStateRect,
							                             mPin.RangeMon.State ? (MouseButtons == MouseButtons.None ? ButtonState.Checked : ButtonState.Checked | ButtonState.Pushed) : (MouseButtons == MouseButtons.None ? ButtonState.Normal : ButtonState.Pushed));
							break;
						}
					case 1:
						{
							mLimitsRect = frame;
							// The limits hit area is the inset frame, while doPaint receives the
							// whole tile.
							SaturationCtrl.doPaint(e.Graphics, br, Font, mPin.RangeMon.Max.ToString(), mPin.RangeMon.Min.ToString(), Enabled);
							break;
						}
				}

				br.Offset(0, 60);
			}
		}
		#endregion

		#region Designer

		/// <summary>
		/// Docks the header at the top; the size set here is overridden by the constructor's
		/// height.
		/// </summary>
		private void InitializeComponent()
		{
			pnlHeader = new HeaderPanel();
			SuspendLayout();
			// 
			// pnlHeader
			// 
			pnlHeader.Dock = DockStyle.Top;
			pnlHeader.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			pnlHeader.LabelText = "Pin Diagnosis";
			pnlHeader.Location = new Point(0, 0);
			pnlHeader.Name = "pnlHeader";
			pnlHeader.Size = new Size(117, 21);
			pnlHeader.TabIndex = 0;
			pnlHeader.Text = "Pin Diagnosis";
			// 
			// RangeMonDiagCtrl
			// 
			Controls.Add(pnlHeader);
			Name = "RangeMonDiagCtrl";
			Size = new Size(117, 180);
			ResumeLayout(false);
		}

		#endregion
	}
}
