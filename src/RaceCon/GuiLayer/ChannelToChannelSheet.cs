/*
 * Shows one computed-measurement-source control for each MeasurementSourceBase returned by the
 * sheet's BoxElement, stacked top to bottom, and keeps these controls in step with model changes.
 * OnLoad calls init, which adds each control below the lowest non-pin control already present.
 * ElementUpdate sends data and status changes either to the one matching TransformationItemCtrl,
 * found by a recursive search, or to every top-level one. relocateMeasurementSources closes the
 * vertical gaps between relocatable controls. A selection inside a control is mapped to its
 * nearest pin or measurement source before it is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTab;
using RaceCon.GuiLayer.PinToChannel;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System.Windows.Forms;
using System.Drawing;

namespace RaceCon.GuiLayer
{
	public class ChannelToChannelSheet : BaseSheet
	{
		public ChannelToChannelSheet()
		{
			Dock = DockStyle.Fill;
			// Double buffering, with all painting done in WM_PAINT, reduces flicker while many
			// child controls redraw.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            AllowDrop = true;
		}
        


		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			if (action == BoxElementAction.ACTION_DATA_CHANGE || action == BoxElementAction.ACTION_STATUS_CHANGE)
			{
				// A transformation item under this sheet's element needs only its own control
				// resynchronized. Invalidate(true) then repaints the children as well.
				if (element is TransformationItem && element.isChild(BoxElement))
				{
					TransformationItemCtrl tfItem = getTransformationItemControl(element as TransformationItem, this);
					if (tfItem != null)
					{
						tfItem.synchronize();
					}
					Invalidate(true);
				}
				else if (Equals(element, BoxElement) || BoxElement.isChild(element))
				{
                    ((XtraTabPage)Parent).Image = BoxElement.getImageSmall2D();

					// This loop checks only direct children of the sheet. Controls nested deeper
					// are not visited here.
					for (int i = Controls.Count - 1; i >= 0; i--)
					{
						if (Controls[i] is TransformationItemCtrl)
						{
							((TransformationItemCtrl)Controls[i]).synchronize();
						}
					}
				}
			}
			// The base handler runs for every action, including ones this method ignores.
			base.ElementUpdate(element, action);
		}

		protected override void OnLoad(EventArgs e)
		{
			if (Parent != null)
			{
				Parent.Padding = Padding.Empty;
			}
			base.OnLoad(e);
			// init runs after base.OnLoad, so the parent's padding is already cleared when the
			// controls are placed.
			init();
		}

        protected override System.Drawing.Point ScrollToControl(Control activeControl)
        {
            // Returning the current location prevents the panel from
            // scrolling to the active control when the panel loses and regains focus
            return this.AutoScrollPosition;
        }

		protected virtual void init()
		{
            List<MeasurementSourceBase> directComputedMeasurementSourceList = BoxElement.getDirectBoxElementList<MeasurementSourceBase>();

            // Find according Controls
            foreach (MeasurementSourceBase measSource in directComputedMeasurementSourceList)
			{
				addMeasurementSource(measSource);
			}
		}

        private int sortControlByYLocation(Control first, Control second)
        {
            // List.Sort is not stable, so two controls with the same Y may end up in either order.
            return first.Location.Y.CompareTo(second.Location.Y);
        }

        internal void relocateMeasurementSources()
        {
            this.SuspendLayout();
            // Fetch list of all controls which can be relocated
            List<Control> relocatableControls = new List<Control>();
            foreach (Control c in this.Controls)
            {
                if (c is TransformationItemCtrl && ((TransformationItemCtrl)c).MayBeRelocated)
                {
                    relocatableControls.Add(c);
                }
            }

            // Make sure the Controls are in correct Order
            relocatableControls.Sort(sortControlByYLocation);

            // save the y Location of the first control
            int currYLocation = 0;
            if (relocatableControls.Count > 0)
            {
                // The topmost control stays where it is and the others close up beneath it. For
                // example, if it sits at y=10 with height 100, the next control moves to y=130.
                currYLocation = relocatableControls[0].Location.Y;
            }

            // relocate the Controls
            foreach (Control c in relocatableControls)
            {
                c.Location = new Point(c.Location.X, currYLocation);
                currYLocation = currYLocation + c.Bounds.Height + 20;
            }
            this.ResumeLayout();
            this.Invalidate();
        }

		protected virtual void addMeasurementSource(MeasurementSourceBase measSource)
		{
            ComputedMeasurementSourceCtrl ctrl = new RaceCon.GuiLayer.PinToChannel.ComputedMeasurementSourceCtrl(measSource);

            if (ctrl == null)
			{
				return;
			}

			// AutoScroll is turned back on after the control has been placed and added.
			AutoScroll = false;

			// find next free location
			int ypos = 10;
			// Each non-pin control pushes ypos 20 pixels below its bottom edge. For example, a
			// control at y=10 with height 80 gives ypos=110. With no such controls, ypos stays at
			// 10.
			foreach (Control ct in Controls)
			{
				if (ct.Location.Y + ct.Height > ypos && !(ct is PinCtrl))
				{
					ypos = ct.Location.Y + ct.Height + 20;
				}
			}

			// set position
			ctrl.Location = new Point(10, ypos);
			// Adding 0.5 and truncating leaves integer coordinates unchanged, so InitialLocation
			// equals Location.
			ctrl.InitialLocation = new Point((int)(ctrl.Location.X + 0.5), (int)(ctrl.Location.Y + 0.5));
			ctrl.BackColor = Color.White;

			// add to controls
			Controls.Add(ctrl);
			ctrl.Font = this.Font;
			ctrl.ElementSelected += ctrl_ElementSelected;
			ctrl.synchronize();
			Invalidate();

			AutoScroll = true;
		}


		private void ctrl_ElementSelected(BoxElement element)
		{
			BoxElement childElement = null;
			// Pins and measurement sources are reported unchanged. Any other element climbs to its
			// nearest MeasurementSourceBase parent, or failing that its Pin parent. If neither
			// exists, nothing is reported.
			if ((element is Pin) || (element is MeasurementSourceBase))
			{
				childElement = element;
			}
			else
			{
				childElement = element.getParent<MeasurementSourceBase>();
				if (childElement == null)
				{
					childElement = element.getParent<Pin>();
				}
			}

			if (childElement != null)
			{
				BoxElement.selectedBoxElement(this, childElement);
			}
		}

		/// <summary>
		/// Depth-first search that returns the first match, or null if there is none. The start
		/// control is matched only on HostedBoxElement, but its children also match on
		/// HostedBoxElement2 or HostedBoxElement3.
		/// </summary>
		public TransformationItemCtrl getTransformationItemControl(BoxElement hostedBoxElement, Control startControl)
		{
			if (startControl == null)
			{
				startControl = this;
			}

			if (startControl is TransformationItemCtrl && ((startControl as TransformationItemCtrl).HostedBoxElement == hostedBoxElement))
			{
				return startControl as TransformationItemCtrl;
			}
			else
			{
				foreach (Control c in startControl.Controls)
				{
					if (c is TransformationItemCtrl)
					{
						if ((c as TransformationItemCtrl).HostedBoxElement == hostedBoxElement ||
							(c as TransformationItemCtrl).HostedBoxElement2 == hostedBoxElement ||
							(c as TransformationItemCtrl).HostedBoxElement3 == hostedBoxElement)
						{
							return c as TransformationItemCtrl;
						}
					}
					TransformationItemCtrl tiCtrl = getTransformationItemControl(hostedBoxElement, c);
					if (tiCtrl != null)
					{
						return tiCtrl;
					}
				}
			}
			return null;
		}
	}
}
