/*
 * Draws one pin as a box that cannot be moved or relocated. The header shows the pin name and
 * connector, and the height depends on the pin kind. The constructor builds a control for each
 * transformation child of the pin and routes its own focus and every child's focus to
 * Ctrl_GotFocus, which raises ElementSelected with the focused control's hosted element. Outputs
 * and OnPaint use the same y offsets (52 and 224), so the connection points sit on the stub lines
 * drawn at the right edge.
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

#endregion

namespace RaceCon.GuiLayer.PinToChannel
{
	/// <summary>
	/// Visualize a pin
	/// </summary>
	sealed internal class PinCtrl : TransformationItemCtrl
	{
		#region Fields

		private readonly Pin mPin;
		private HeaderPanel pnlHeader;

		#endregion

		#region Constructor

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="pin"></param>
		public PinCtrl(Pin pin)
			: base(pin)
		{
			mPin = pin;
			InitializeComponent();

			SuspendLayout();

			// Own label
			pnlHeader.LabelText = string.Format("{0} {1}", mPin.Name, mPin.ConnectorName);

			// Set Size
            //Geaendert fuer PWM-In
			if( mPin is PinFrequency || mPin is PinPWMOut || mPin is PinLVDT)
			{
				// Frequency, PWM-out and LVDT pins get the short 85-pixel box, which is enough
				// because their output sits at y=52.
				Size = new Size(130, 85);
			}
            else if( mPin is PinAnalogDual )
            {
                // Dual analog pins and all other pins use the tall 262-pixel box, leaving room for
                // the second output at y=224.
                Size = new Size(130, 262);
            }
            else
            {
                Size = new Size(130, 262);
            }

			//Standard-Groesse anpassen
			InitialSize = Size;

			//Not moveable
			Moveable = false;

			// The box's own focus is routed here too, so focusing the pin box selects the pin
			// element itself.
			GotFocus += Ctrl_GotFocus;

			// Add childctrls and connect focus
			foreach (BoxElement child in mPin.ChildElements)
			{
				if (child is TransformationItem)
				{
					// Only TransformationItem children are considered, and a child for which
					// create returns null gets no control.
					Control ctrl = create(child as TransformationItem);
					if (ctrl != null)
					{
						//Dem Ctrl die eigenschaften mitgeben
						Controls.Add(ctrl);
						ctrl.GotFocus += Ctrl_GotFocus;
					}
				}
			}

			// Ends the suspension begun before sizing without forcing an immediate layout pass.
			ResumeLayout(false);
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

		#region Overrides

		/// <summary>
		/// Output points
		/// </summary>
		public override Rectangle[] Outputs
		{
			get
			{
                //PWM
                if( mPin is PinFrequency || mPin is PinLVDT)
                {
                    // Two entries are returned even here, both at the right edge at y=52, so
                    // output index 0 and index 1 resolve to the same point.
                    return new[] { new Rectangle(Width, 52, 1, 1), new Rectangle(Width, 52, 1, 1) };
                }
                else if( mPin is PinPWMOut )
                {
                    return new[] { new Rectangle(Width, 52, 1, 1), new Rectangle(Width, 52, 1, 1) };
                }
                else
                {
                    //Standard all other pins
                    return new[] { new Rectangle(Width, 52, 1, 1), new Rectangle(Width, 224, 1, 1) };
                }
            }
		}

		/// <summary>
		/// Synchronizes layout/state with model
		/// </summary>
		public override void synchronize()
		{
			// The box is disabled when there is no pin or the pin is protected, and this is set
			// before the base call runs.
			Enabled = mPin != null && !mPin.IsProtected();
			base.synchronize();
		}

		#endregion

		#region Overrides
        /// <summary>
        /// Bearbeitung der Verbindungslinie
        /// </summary>
        /// <param name="e"></param>

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press on the box raises the selection directly instead of waiting for a focus
            // change.
            Ctrl_GotFocus(this, EventArgs.Empty);
        }
		/// <summary>
		/// Draws box contents
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			drawConnections(e.Graphics);
			if (mPin is PinFrequency || mPin is PinLVDT)
			{
				// Draws a 16-pixel stub ending at the right edge on the y=52 output row; a
				// disabled box draws it light gray.
				e.Graphics.DrawLine(Enabled ? Pens.Black : Pens.LightGray, Width - 16, 52, Width, 52);
				return;
			}

			//PWMOut
			if( mPin is PinPWMOut )
			{
				// PWM-out pins get a longer 50-pixel stub on the same row.
				e.Graphics.DrawLine(Enabled ? Pens.Black : Pens.LightGray, Width - 50, 52, Width, 52);
				return;
			}

			// Other pins draw a line from x=74 to the right edge on the y=224 row of their second
			// output.
			e.Graphics.DrawLine(Enabled ? Pens.Black : Pens.LightGray, 74, 224, Width, 224);
		}

		#endregion

		#region Events

		/// <summary>
		/// Element gets selected
		/// </summary>
		internal event ElementSelectedEventHandler ElementSelected;


		private void Ctrl_GotFocus(object sender, EventArgs e)
		{
			// Element gets selected
			if (sender is TransformationItemCtrl && ElementSelected != null)
			{
				// Only TransformationItemCtrl senders are reported, and only when a handler is
				// attached.
				ElementSelected(((TransformationItemCtrl) sender).HostedBoxElement);
			}
		}

		#endregion

		#region Designer

		private void InitializeComponent()
		{
			pnlHeader = new HeaderPanel();
			SuspendLayout();
			// 
			// pnlHeader
			// 
			pnlHeader.Dock = DockStyle.Top;
			pnlHeader.Location = new Point(0, 0);
			pnlHeader.Name = "pnlHeader";
			pnlHeader.Size = new Size(152, 20);
			pnlHeader.TabIndex = 0;
			// 
			// PinCtrl
			// 
			Controls.Add(pnlHeader);
			Name = "PinCtrl";
			ResumeLayout(false);
		}

		#endregion
    }
}
