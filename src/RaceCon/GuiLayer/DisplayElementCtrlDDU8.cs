/*
 * A WinForms control that draws one display element on a display sheet and lets the user select,
 * move and resize it by mouse or arrow keys, link a channel by drag and drop, and edit it through
 * a context menu. A mouse down or arrow key fills the shared mActionMode with the action and grab
 * point. Mouse moves and keys feed deltas to moveOrSizeElement, which moves every selected control
 * together or resizes this one, clamped to the sheet's DisplayRect. On mouse up or key up,
 * add2CommandStack records the final bounds as one undoable command and resets the mode. Painting
 * combines the model's own rendering, a hatch for unlinked elements and the selection grips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.Properties;
using DevExpress.XtraBars;
using GardeVik;
using ObmeTor.GuiLayer;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
	/// <summary> User control to show and edit a display element </summary>
	internal sealed class DisplayElementCtrlDDU8 : DisplayElementCtrlBase
	{
		#region ++++ Fields +++++++++++++++++++++++++++++++++++++++++++++++++++++++
		/// <summary>
		/// Font used only by drawElementId for the ID label.
		/// </summary>
		private static readonly Font mTitleFont = new Font("Courier new", 9.5f);
		/// <summary>
		/// Size of each grip hit zone tested by ComputeAction. It is larger than the 7-pixel
		/// squares drawn by drawSelectionRects, so a grip can be caught slightly outside its drawn
		/// square.
		/// </summary>
		private static Size mGripSize = new Size(10, 10);
		/// <summary>
		/// Drag state shared by the mouse, key and paint handlers. It is a struct field, so calls
		/// such as Reset and ComputeAction change it in place. It is set on mouse down or arrow key
		/// and cleared once the change is committed or discarded.
		/// </summary>
		private ActionMode mActionMode;
		private bool mSelected;
		/// <summary>
		/// Scale for the group display's type, passed to Element.OnPaint. It is fixed at
		/// construction.
		/// </summary>
		private readonly PointF mDisplayFactor;
		/// <summary>
		/// Channels this element can link to. It is filled on the first DragOver of a drag and set
		/// back to null on drop or leave, so getLinkableChannels runs once per drag rather than on
		/// every drag-over event.
		/// </summary>
		private IList<BoxElement> mAvailableChannelCache = null;
		private IContainer components;
		private DynamicContextMenuStrip cmsDisplayElement;
		#endregion

		#region ++++ Inner type definitions +++++++++++++++++++++++++++++++++++++++

		enum ActionType
		{
			none,
			moving,
			sizing,
			dropping
		}

		/// <summary>
		/// The bit values are tested as 0x1, 0x2, 0x4 and 0x8 in moveOrSizeElement, so each corner
		/// value sets one bit per axis: northeast = 4|2 = 6 moves the top edge and the right edge.
		/// </summary>
		[Flags()]
		enum SizingAction
		{
			none = 0,
			west = 1,
			east = 1 << 1,
			north = 1 << 2,
			south = 1 << 3,
			northeast = north | east,
			northwest = north | west,
			southeast = south | east,
			southwest = south | west

		}

		struct ActionMode
		{
			internal bool controlPressed;
			internal ActionType actionType;
			internal Point startPos;
			internal SizingAction sizingAction;
			internal Cursor cursor;


			/// <summary>
			/// Returns the mode to idle with the default cursor. The selection handlers, mouse up
			/// without a change, and add2CommandStack all call this.
			/// </summary>
			internal void Reset()
			{
				controlPressed = false;
				actionType = ActionType.none;
				sizingAction = SizingAction.none;
				startPos = Point.Empty;
				cursor = Cursors.Default;
			}

			/// <summary>
			/// Tests the four corner zones first, then the four edge midpoints, in client
			/// coordinates, and the first hit wins, so on a tiny control the corners take
			/// precedence. A point outside all eight zones means moving, so this never leaves
			/// actionType at none. Example: for width 100, the north zone spans x 45 to 54 and y 0
			/// to 9.
			/// </summary>
			internal Cursor ComputeAction(Rectangle clientRect, Point p, bool activate)
			{

				Rectangle r = new Rectangle(Point.Empty, mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.northwest;
					cursor = Cursors.SizeNWSE;

					return cursor;
				}

				r = new Rectangle(new Point(clientRect.Width - mGripSize.Width, 0), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.northeast;
					cursor = Cursors.SizeNESW;

					return cursor;
				}

				r = new Rectangle(new Point(clientRect.Width - mGripSize.Width, clientRect.Height - mGripSize.Height), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.southeast;
					cursor = Cursors.SizeNWSE;

					return cursor;
				}

				r = new Rectangle(new Point(0, clientRect.Height - mGripSize.Height), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.southwest;
					cursor = Cursors.SizeNESW;

					return cursor;
				}

				// The midpoint zones are centred by subtracting half the grip size. Integer
				// division makes 100/2 - 10/2 = 45.
				r = new Rectangle(new Point(clientRect.Width / 2 - mGripSize.Width / 2, 0), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.north;
					cursor = Cursors.SizeNS;

					return cursor;
				}

				r = new Rectangle(new Point(clientRect.Width / 2 - mGripSize.Width / 2, clientRect.Height - mGripSize.Height), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.south;
					cursor = Cursors.SizeNS;

					return cursor;
				}

				r = new Rectangle(new Point(0, clientRect.Height / 2 - mGripSize.Height / 2), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.west;
					cursor = Cursors.SizeWE;

					return cursor;
				}

				r = new Rectangle(new Point(clientRect.Width - mGripSize.Width, clientRect.Height / 2 - mGripSize.Height / 2), mGripSize);
				if ( r.Contains(p) )
				{
					actionType = ActionType.sizing;
					sizingAction = SizingAction.east;
					cursor = Cursors.SizeWE;

					return cursor;
				}

				actionType = ActionType.moving;
				cursor = Cursors.SizeAll;

				return cursor;
			}
		}



		#endregion
		/// <summary>
		/// Draws eight grips at the corners and edge midpoints. DrawRectangle with a 6-pixel size
		/// covers 7 pixels, and the 5-pixel fill sits one pixel inside it. fullColor chooses opaque
		/// colours or alpha 100.
		/// </summary>
		static internal void drawSelectionRects(Graphics g, bool fullColor, Size size)
		{
			using ( Pen p = new Pen(Color.FromArgb(fullColor ? 255 : 100, Color.Black)) )
			{
				using ( Brush b = new SolidBrush(Color.FromArgb(fullColor ? 255 : 100, Color.White)) )
				{

					g.DrawRectangle(p, new Rectangle(0, 0, 6, 6));
					g.FillRectangle(b, new Rectangle(1, 1, 5, 5));

					g.DrawRectangle(p, new Rectangle(size.Width / 2 - 3, 0, 6, 6));
					g.FillRectangle(b, new Rectangle(size.Width / 2 - 2, 1, 5, 5));

					g.DrawRectangle(p, new Rectangle(size.Width - 7, 0, 6, 6));
					g.FillRectangle(b, new Rectangle(size.Width - 6, 1, 5, 5));


					g.DrawRectangle(p, new Rectangle(size.Width - 7, size.Height / 2 - 3, 6, 6));
					g.FillRectangle(b, new Rectangle(size.Width - 6, size.Height / 2 - 2, 5, 5));

					g.DrawRectangle(p, new Rectangle(size.Width - 7, size.Height - 7, 6, 6));
					g.FillRectangle(b, new Rectangle(size.Width - 6, size.Height - 6, 5, 5));

					g.DrawRectangle(p, new Rectangle(size.Width / 2 - 3, size.Height - 7, 6, 6));
					g.FillRectangle(b, new Rectangle(size.Width / 2 - 2, size.Height - 6, 5, 5));


					g.DrawRectangle(p, new Rectangle(0, size.Height - 7, 6, 6));
					g.FillRectangle(b, new Rectangle(1, size.Height - 6, 5, 5));

					g.DrawRectangle(p, new Rectangle(0, size.Height / 2 - 3, 6, 6));
					g.FillRectangle(b, new Rectangle(1, size.Height / 2 - 2, 5, 5));
				}
			}
		}

		#region ++++ Private methods ++++++++++++++++++++++++++++++++++++++++++++++
		/// <summary>
		/// Union of the bounds of all selected controls, in sheet coordinates. The first control's
		/// location is set before the first union so the result does not stretch back to the
		/// origin. Example: one control at (50,40) sized 20x10 gives (50,40,20,10), not
		/// (0,0,70,50).
		/// </summary>
		private static Rectangle getSelectedBounds(List<DisplayElementCtrlDDU8> selectedElements)
		{
			Rectangle result = Rectangle.Empty;
			foreach ( DisplayElementCtrlDDU8 control in selectedElements )
			{
				if ( result.Location == Point.Empty )
				{
					result.Location = control.Location;
				}

				result = Rectangle.Union(result, control.Bounds);
			}

			return result;
		}

		#endregion


		#region ++++ Construction/Destruction +++++++++++++++++++++++++++++++++++++
		/// <summary>
		/// Sets double-buffered, user-handled mouse painting before building the designer parts,
		/// then takes its size from the model element.
		/// </summary>
		internal DisplayElementCtrlDDU8(XmlDisplayElementBase dispElement, Color backColor, Toolbox library)
			: base(dispElement)
		{

			SetStyle(ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
			// The element's page's parent is cast to GroupDisplay, and its DisplayType indexes the
			// definition table that holds the scale factor.
			mDisplayFactor = RaceCon.Model.Devices.GroupDisplay.mDisplayDefinition[(int)(( mDisplayElement.Parent.Parent as RaceCon.Model.Devices.GroupDisplay).DisplayType)].Factor;
			BackColor = backColor;


			XmlDisplayPictureElement e = dispElement as XmlDisplayPictureElement;
			// A picture element with transparency gets a transparent BackColor, so the sheet shows
			// through where the picture is not painted.
			if ( e != null && e.UseTransparency )
			{
				this.BackColor = Color.Transparent;
			}
			mAbsolutePosition = Point.Empty;

			Size = dispElement.Size;

		}

		#endregion

		#region ++++ Event handling ++++++++++++++++++++++++++++++++++++++++++++++++

		#region ++++ Event override ++++++++++++++++++++++++++++++++++++++++++++++++

		//********************************************************************
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);


			// A clone is edited so the live selection does not change before selectedBoxElementSet
			// receives the new set.
			RaceCon.Model.BoxElementSet selectedElements = SelectionController.SelectedElements.Clone() as RaceCon.Model.BoxElementSet;

			if ( Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift )
			{
				// A Ctrl or Shift left click on an unselected element adds it to the selection and
				// returns without starting a drag. A modifier click on an element that is already
				// selected falls through to normal handling.
				if ( e.Button == MouseButtons.Left && !selectedElements.ContainsKey(mDisplayElement) )
				{
					selectedElements[mDisplayElement] = null;
					mDisplayElement.selectedBoxElementSet(Sheet, selectedElements);
					mActionMode.Reset();
					return;
				}
			}

			// A plain click on an unselected element replaces the whole selection with this
			// element alone.
			if ( !mSelected )
			{
				RaceCon.Model.BoxElement.mBox.selectedBoxElement(Sheet, mDisplayElement);

				mActionMode.Reset();
			}


			switch ( e.Button )
			{
				case MouseButtons.Left:
					// Records the action under the pointer and its start point in client
					// coordinates. OnMouseMove measures its deltas from this point.
					Cursor.Current = mActionMode.ComputeAction(ClientRectangle, e.Location, true);
					if ( mActionMode.actionType != ActionType.none )
					{
						mActionMode.startPos = e.Location;

						Cursor.Current = mActionMode.cursor;
					}
					break;
			}



		}

		//********************************************************************
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{

			base.OnMouseDoubleClick(e);

			// A double click resets the action first, so the mouse down that came before it leaves
			// no pending move or resize.
			mActionMode.Reset();//< doubleclick means ignore action mode ..

			// The wizard opens only for an unprotected element that is the only one selected.
			if ( !mDisplayElement.IsProtected(false) && SelectionController.SelectedElements.Count == 1 )
			{

				DisplayCtrlSheetDDU8.OpenWizard(this.Element, Parent.RectangleToScreen(Bounds));
			}

		}

		//********************************************************************
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			bool isProtected = mDisplayElement.IsProtected(false);

			// Drag branch, active while the left button is held over an unprotected element.
			if ( !isProtected && MouseButtons.Left == Control.MouseButtons )
			{
				Cursor.Current = mActionMode.cursor;

				// When moving, the control follows the mouse, so the grab point stays at startPos
				// in client coordinates. The correction is how far the mouse has left that point.
				Point correction = new Point(e.X - mActionMode.startPos.X, e.Y - mActionMode.startPos.Y);
				// Snapping keeps a step only if it lands on the grid. Otherwise it drops to whole
				// grid steps, or to zero. Example with grid 10 and X 20: a correction of 7 gives
				// 27, which is off grid, so it becomes 0; 23 becomes 20; 10 lands on 30 and is
				// kept.
				if ( RcSettings.Default.Snap2Grid && Element != null )
				{
					if ( ( Element.Bounds.X + correction.X ) % RcSettings.Default.DisplayGridSize.Width != 0 )
					{
						if ( Math.Abs(correction.X) > RcSettings.Default.DisplayGridSize.Width )
						{
							correction.X = ( correction.X / RcSettings.Default.DisplayGridSize.Width ) * RcSettings.Default.DisplayGridSize.Width;
						}
						else
						{
							correction.X = 0;
						}
					}
					if ( ( Element.Bounds.Y + correction.Y ) % RcSettings.Default.DisplayGridSize.Height != 0 )
					{
						if ( Math.Abs(correction.Y) > RcSettings.Default.DisplayGridSize.Height )
						{
							correction.Y = ( correction.Y / RcSettings.Default.DisplayGridSize.Height ) * RcSettings.Default.DisplayGridSize.Height;
						}
						else
						{
							correction.Y = 0;
						}
					}
				}
				// A zero correction is skipped, so moveOrSizeElement runs only for real steps.
				if ( !correction.IsEmpty )
				{
					moveOrSizeElement(correction);
				}
			}
			else if ( Control.MouseButtons == MouseButtons.None )
			{
				// change cursor shape in action mode
				ActionMode mode = mActionMode;
				// Hovering only reshapes the cursor. ComputeAction also rewrites actionType and
				// sizingAction, so the copy saved before the call is restored with just the new
				// cursor.
				Cursor.Current = mActionMode.ComputeAction(ClientRectangle, e.Location, true);
				mode.cursor = mActionMode.cursor;
				mActionMode = mode;
			}
		}


		//********************************************************************
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
		}

		//********************************************************************
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			// Losing focus drops any action that was not committed.
			mActionMode.Reset(); //< discard action mode
		}

		//********************************************************************
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Cursor = Cursors.Default;

		}

		//********************************************************************
		protected override void OnMouseUp(MouseEventArgs e)
		{

			base.OnMouseUp(e);

			// A non-left release cancels the action without recording anything.
			if ( e.Button != MouseButtons.Left )
			{
				mActionMode.Reset();
				return;
			}
			DisplayCtrlSheetDDU8 sheet = Sheet;

			if ( !mDisplayElement.IsProtected(false) )
			{
				switch ( mActionMode.actionType )
				{
					case ActionType.moving:
					case ActionType.sizing:
						{


							// Control bounds are in sheet coordinates. Offsetting by DisplayRect
							// gives model coordinates, so they can be compared with
							// Element.Bounds.
							Rectangle r = Bounds;
							r.Offset(-sheet.DisplayRect.X, -sheet.DisplayRect.Y);
							if ( r != Element.Bounds )
							{
								// Records the move or resize as an undo step and resets the action
								// mode.
								add2CommandStack();
							}
							else
							{
								mActionMode.Reset();
								// When nothing changed, a transparent element still gets its sheet
								// repainted, because its look depends on what lies behind it.
								if ( BackColor == Color.Transparent )
								{
									// invalidate background control of transparent element
									( sheet ).Invalidate();
								}
							}
						}
						break;
				}
			}

			// An open alert tab window that does not list this element is hidden. showAlertTabs
			// then opens it again if this element is a stacked alarm.
			if ( sheet.AlertTab.Visible && !sheet.AlertTab.AlertElements.Contains((BoxElement)Element) )
			{
				sheet.hideAlertTabWindow();
			}

			showAlertTabs();


		}

		//********************************************************************
		protected override void OnKeyUp(KeyEventArgs e)
		{




			// Commits arrow-key moves and resizes. ProcessCmdKey leaves actionType set, so each
			// key release records the new bounds as one undo step.
			switch ( mActionMode.actionType )
			{
				case ActionType.moving:
				case ActionType.sizing:
					{
						Rectangle r = Bounds;
						r.Offset(-Sheet.DisplayRect.X, -Sheet.DisplayRect.Y);
						if ( r != Element.Bounds )
						{
							add2CommandStack();
						}
					}
					break;
			}

			base.OnKeyUp(e);
		}

		//********************************************************************
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Arrow keys move the selection, and Shift plus an arrow resizes this element. This
			// only happens while the element is selected and unprotected.
			Point diff = Point.Empty;
			if ( !mDisplayElement.IsProtected(false) && mSelected )
			{
				switch ( keyData )
				{
					case Keys.Left:
						mActionMode.actionType = ActionType.moving;
						diff.X -= 1;
						// Snapping subtracts the remainder so the new X lands on the grid. Example
						// with grid 10 and X 13: diff is -1, then (12 % 10) = 2 is subtracted, so
						// diff is -3 and X becomes 10.
						diff.X -= RcSettings.Default.Snap2Grid ? ( Element.Bounds.X + diff.X ) % RcSettings.Default.DisplayGridSize.Width : 0;
						break;
					case Keys.Right:
						mActionMode.actionType = ActionType.moving;
						// From X 0 the first step is grid+1. The C# remainder keeps the dividend's
						// sign, so snapping gives (0-11) % 10 = -1 and diff 11-1 = 10, which moves
						// the element exactly one grid cell.
						diff.X += ( Element.Bounds.X == 0 ) ? RcSettings.Default.DisplayGridSize.Width + 1 : 1;
						diff.X += RcSettings.Default.Snap2Grid ? ( Element.Bounds.X - diff.X ) % RcSettings.Default.DisplayGridSize.Width : 0;
						break;
					case Keys.Up:
						mActionMode.actionType = ActionType.moving;
						diff.Y -= 1;
						diff.Y -= RcSettings.Default.Snap2Grid ? ( Element.Bounds.Y + diff.Y ) % RcSettings.Default.DisplayGridSize.Height : 0;
						break;
					case Keys.Down:
						mActionMode.actionType = ActionType.moving;
						diff.Y += ( Element.Bounds.Y == 0 ) ? RcSettings.Default.DisplayGridSize.Height + 1 : 1;
						diff.Y += RcSettings.Default.Snap2Grid ? ( Element.Bounds.Y - diff.Y ) % RcSettings.Default.DisplayGridSize.Height : 0;
						break;
					// Shift+Left and Shift+Up shrink and the other two grow, always through the
					// east or south edge. The snap uses Width or Height instead of the position.
					case Keys.Left | Keys.Shift:
						mActionMode.actionType = ActionType.sizing;
						mActionMode.sizingAction = SizingAction.east;
						diff.X -= 1;
						diff.X -= RcSettings.Default.Snap2Grid ? ( Element.Bounds.Width + diff.X ) % RcSettings.Default.DisplayGridSize.Width : 0;
						break;
					case Keys.Right | Keys.Shift:
						mActionMode.actionType = ActionType.sizing;
						mActionMode.sizingAction = SizingAction.east;
						diff.X += 1;
						diff.X += RcSettings.Default.Snap2Grid ? ( Element.Bounds.Width - diff.X ) % RcSettings.Default.DisplayGridSize.Width : 0;
						break;
					case Keys.Up | Keys.Shift:
						mActionMode.actionType = ActionType.sizing;
						mActionMode.sizingAction = SizingAction.south;
						diff.Y -= 1;
						diff.Y -= RcSettings.Default.Snap2Grid ? ( Element.Bounds.Height + diff.Y ) % RcSettings.Default.DisplayGridSize.Height : 0;
						break;
					case Keys.Down | Keys.Shift:
						mActionMode.actionType = ActionType.sizing;
						mActionMode.sizingAction = SizingAction.south;
						diff.Y += 1;
						diff.Y += RcSettings.Default.Snap2Grid ? ( Element.Bounds.Height - diff.Y ) % RcSettings.Default.DisplayGridSize.Height : 0;
						break;
					case Keys.Return:
						{
							if ( SelectionController.SelectedElements.Count == 1 )
							{
								DisplayCtrlSheetDDU8.OpenWizard(this.Element, Parent.RectangleToScreen(Bounds));
							}

							break;
						}
				}
				// Returning true consumes the key, so an arrow that moved the element does not
				// also move focus.
				if ( !diff.IsEmpty )
				{
					moveOrSizeElement(diff);
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region ++++ Drag & drop events ++++++++++++++++++++++++++++++++++++++++++++

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			e.Effect = DragDropEffects.None;
			if ( mDisplayElement.IsProtected(false) )
			{
				return;
			}
			// A drop is offered only when the data holds exactly one BoxElementSet entry and that
			// entry is a Channel.
			RaceCon.Model.BoxElementSet dropSet = e.Data.GetDataPresent(typeof(RaceCon.Model.BoxElementSet))
				? e.Data.GetData(typeof(RaceCon.Model.BoxElementSet)) as RaceCon.Model.BoxElementSet
				: null;
			RaceCon.Model.Signals.Channel channel = dropSet != null && dropSet.Count == 1 && dropSet.getFirstKey() is RaceCon.Model.Signals.Channel
				? dropSet.getFirstKey() as RaceCon.Model.Signals.Channel
				: null;
			if ( channel != null )
			{
				if ( Element.canDropFromGui(e.AllowedEffect, e.Data) )
				{
					if ( mAvailableChannelCache == null )
					{
						mAvailableChannelCache = Element.getLinkableChannels();
					}
					// The channel must be one the element can link to. The element is selected
					// during the drag so the user sees the target.
					if ( mAvailableChannelCache.Contains(channel) )
					{
						// only allow dropping data onto elements where there could be some display elements
						if ( !mSelected )
						{
							RaceCon.Model.BoxElement.mBox.selectedBoxElement(Sheet, mDisplayElement);
						}
						e.Effect = DragDropEffects.Copy;
					}
				}
			}
		}

		protected override void OnDragDrop(DragEventArgs dragArgs)
		{
			base.OnDragDrop(dragArgs);
			// BeginInvoke runs the link on a later turn of the message loop, after the drop event
			// has returned. Errors there are logged instead of escaping into the drag and drop
			// call.
			this.BeginInvoke(dragArgs, (object o, DragEventArgs e) =>
			{
				try
				{
					// The cache is cleared first so the next drag fetches the linkable channels
					// again.
					mAvailableChannelCache = null;
					RaceCon.Model.Signals.Channel channel = (e.Data.GetData(typeof(RaceCon.Model.BoxElementSet)) as RaceCon.Model.BoxElementSet).getFirstKey() as RaceCon.Model.Signals.Channel;
					if ( channel == null )
					{
						return;
					}
					Element.addChannelLink(channel);
				}
				catch ( Exception ex )
				{
					RcLogger.Error(this, ex);
				}
			});
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			mAvailableChannelCache = null;
		}

		#endregion

		#region ++++ Paint events ++++++++++++++++++++++++++++++++++++++++++++++++++
		protected override void OnPaint(PaintEventArgs e)
		{
			// Channel-source elements clear to their own background colour. Other elements keep
			// the control's background.
			XmlDisplayChannelSourceElement eles = mDisplayElement as XmlDisplayChannelSourceElement;
			
			if (eles != null)
			{
				e.Graphics.Clear(eles.BackGround);
			}
			XmlDisplayPictureElement elePic = mDisplayElement as XmlDisplayPictureElement;
			

			// Transparent pictures skip the model painting and only get the overlays below.
			if ( elePic == null || !elePic.UseTransparency )
			{
				Channel channel = null;
				 XmlDisplayChannelSourceElement ele= mDisplayElement as XmlDisplayChannelSourceElement;
				
				if ( ele != null )
				{
					 channel = ele.getValueChannel();
				}

				PaintEventArgs paintArgs = new PaintEventArgs(e.Graphics, ClientRectangle);

				// While a picture is being resized, a black fill stands in for its image so the
				// changing transparent areas show.
				if ( elePic != null && mActionMode.actionType == ActionType.sizing )
				{
					// fill with black background to show transparency regions changed by sizing ..
					using (Brush b = new SolidBrush(Color.Black))
					{
						e.Graphics.FillRectangle(b, ClientRectangle);
					}
				}
				else
				{
					Element.OnPaint(paintArgs, channel, XmlDisplayElementBase.DecoStyleType.Standard, mDisplayFactor);
				}
			}

			// Elements that still need a channel link get a diagonal hatch in their foreground
			// colour, or in the sheet's background colour for non-channel elements.
			if ( Element.isLinkRequired() )
			{
				Color c = Element is XmlDisplayChannelSourceElement ? ( Element as XmlDisplayChannelSourceElement ).ForeGround : Parent.BackColor;
				// indicate unlinked element in EditMode
				using (Brush h = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(185, c), Color.FromArgb(80, c)) )
				{
					e.Graphics.FillRectangle(h, ClientRectangle);
				}
			}

			// select element
			if ( mSelected )
			{
				using (Pen p = new Pen(SystemColors.Window))
				{

					p.DashStyle = DashStyle.Dot;
					Rectangle r = ClientRectangle;
					// The outline is one pixel smaller so its right and bottom edges fall inside
					// the client area.
					r.Width -= 1;
					r.Height -= 1;
					e.Graphics.DrawRectangle(p, r);
				}

				

				drawSelectionRects(e.Graphics, true, this.Size);
			}
			if (RaceCon.Common.RcSettings.Default.ShowElementIDs)
			{
				drawElementId(e.Graphics);
			}
		}

		#endregion

		#endregion

		#region ++++ Public interface +++++++++++++++++++++++++++++++++++++++++++++

		//********************************************************************
		internal override bool Selected
		{
			get
			{
				return mSelected;
			}

			set
			{
				// Setting the same value does nothing. Any change discards the pending action and
				// repaints the selection frame.
				if ( value == mSelected )
				{
					return;
				}
				mSelected = value;
				( mActionMode ).Reset(); //< discard action mode


				Invalidate();
			}
		}

		//********************************************************************
		internal XmlDisplayElementBase Element
		{
			get
			{
				// The base element cast to the display element type the rest of this control works
				// with.
				return mDisplayElement as XmlDisplayElementBase;
			}
		}

		//********************************************************************
		internal override string Title
		{
			get
			{
				return Element.Title;
			}

		}

		#endregion

		#region ++++ Property +++++++++++++++++++++++++++++++++++++++++++++++++++++

		/// <summary>
		/// Null when the parent is not a DisplayCtrlSheetDDU8.
		/// </summary>
		private DisplayCtrlSheetDDU8 Sheet { get { return Parent as DisplayCtrlSheetDDU8; } }

		#endregion

		#region ++++ Methods +++++++++++++++++++++++++++++++++++++++++++++++++++++++

		#region ++++ Menu Handling +++++++++++++++++++++++++++++++++++++++++++++++++


		/// <summary>
		/// Rebuilds the menu from scratch each time it opens, so it reflects the current selection
		/// and pages. Protected elements get no menu.
		/// </summary>
		private void cms_Opening(object sender, CancelEventArgs e)
		{

			if ( mDisplayElement.IsProtected(false) )
			{
				e.Cancel = true;
				return;
			}
			try
			{
				cmsDisplayElement.SuspendLayout();

				cmsDisplayElement.Items.Clear();

				if ( !mDisplayElement.IsProtected(false) )
				{

					if ( SelectionController.SelectedElements.Count == 1 )
					{
						cmsDisplayElement.Items.Add(new ToolStripMenuItem("Wizard...", null, new EventHandler(wizardItem_Click)));

						cmsDisplayElement.Items.Add(new ToolStripSeparator());
					}

					ToolStripMenuItem tsmiMove;
					tsmiMove = new ToolStripMenuItem(Resources.strCmsMoveTo);
					cmsDisplayElement.Items.Add(tsmiMove);

					ToolStripMenuItem tsmiCopy;
					tsmiCopy = new ToolStripMenuItem(Resources.strCmsCopyTo);
					cmsDisplayElement.Items.Add(tsmiCopy);

					// Move and copy start disabled for elements on the all-page. Both are enabled
					// again below only if they collect targets.
					tsmiCopy.Enabled = tsmiMove.Enabled = !( Element.Parent is RaceCon.Model.Devices.DisplayPageAll );

					// Candidate targets are the pages under the same group display. Protected
					// pages and the element's own page are skipped.
					List<RaceCon.Model.Devices.DisplayPageBase> pages = Element.Parent.Parent.getDirectBoxElementList<RaceCon.Model.Devices.DisplayPageBase>();

					for ( int i = 0; i < pages.Count; i++ )
					{

						RaceCon.Model.Devices.DisplayPageBase page = pages[i];

						if ( page.IsProtected(false) || page == Element.Parent || ( Element.Parent is RaceCon.Model.Devices.DisplayPageAll ) )
						{
							continue;
						}

						// The label number is the page's position among regular pages plus one, so
						// the first page shows as 1.
						int index = page.getParentIndex<RaceCon.Model.Devices.DisplayPage>() + 1;
						ToolStripMenuItem tsmiCopili_to = new ToolStripMenuItem(string.Format("{0} - {1}", index, page.Name), null, tsmiCopyTo_Click);
						tsmiCopili_to.Tag = page;

						ToolStripMenuItem tsmiMove_to = new ToolStripMenuItem(string.Format("{0} - {1}", index, page.Name), null, tsmiMoveTo_Click);
						tsmiMove_to.Tag = page;

						// The all-page is offered only as a move target. It is inserted at the top
						// under its plain name, with a separator when other pages follow.
						if ( page is RaceCon.Model.Devices.DisplayPageAll )
						{
							// move element to same sheet is possible
							if ( pages.Count > 2 )
							{
								tsmiMove.DropDownItems.Insert(0, new ToolStripSeparator());
							}
							tsmiMove_to.Text = page.Name;
							tsmiMove.DropDownItems.Insert(0, tsmiMove_to);
						}
						else
						{
							tsmiCopy.DropDownItems.Add(tsmiCopili_to);
							tsmiMove.DropDownItems.Add(tsmiMove_to);

						}
					}

					// Each submenu is enabled only if it has at least one target.
					tsmiCopy.Enabled = tsmiCopy.DropDownItems.Count > 0;
					tsmiMove.Enabled = tsmiMove.DropDownItems.Count > 0;


					cmsDisplayElement.Items.Add(new ToolStripSeparator());

					ToolStripMenuItem tsmiToolStripMenuItem = new ToolStripMenuItem(Resources.strChangeTo);

					// Changing the element type is offered only for a single selection. The
					// current type's entry is disabled.
					if ( SelectionController.SelectedElements.Count == 1 )
					{
						tsmiToolStripMenuItem.Enabled = true;

						ToolStripMenuItem tsmiToNumericElement = new ToolStripMenuItem(Resources.strCmsNumericElementName, Resources.numeric_16, new EventHandler(tsmiChangeToNumericElement_Click));
						tsmiToNumericElement.Enabled = !( Element is XmlDisplayNumericElement );
						tsmiToolStripMenuItem.DropDownItems.Add(tsmiToNumericElement);

						ToolStripMenuItem tsmiToLabelElement = new ToolStripMenuItem(Resources.strCmsLabelElementName, Resources.numeric_16, new EventHandler(tsmiChangeToLabelElement_Click));
						tsmiToLabelElement.Enabled = !( Element is XmlDisplayLabelElement );
						tsmiToolStripMenuItem.DropDownItems.Add(tsmiToLabelElement);

						ToolStripMenuItem tsmiToBargraphElement = new ToolStripMenuItem(Resources.strCmsBargraphElmentName, Resources.bargraph_16, new EventHandler(tsmiChangeToBargraphElement_Click));
						tsmiToBargraphElement.Enabled = !( Element is XmlDisplayBargraphElement );
						tsmiToolStripMenuItem.DropDownItems.Add(tsmiToBargraphElement);
					}
					else
					{
						tsmiToolStripMenuItem.Enabled = false;
					}

					cmsDisplayElement.Items.Add(tsmiToolStripMenuItem);
				}


				// The element's own ribbon-page items are appended, and separators left doubled by
				// the sections above are removed.
				cmsDisplayElement.Items.AddRange(Element.getCMItems(RibbonPageType.DisplayRbPg).ToArray());
				cmsDisplayElement.removeDuplicateSeparators();
			}
			finally
			{
				cmsDisplayElement.ResumeLayout();
				e.Cancel = false;
			}

		}

		private void wizardItem_Click(object sender, System.EventArgs e)
		{
			DisplayCtrlSheetDDU8.OpenWizard(this.Element, Parent.RectangleToScreen(Bounds));

		}
		private void tsmiMoveTo_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// The target page comes from the Tag set when the menu was built.
			RaceCon.Model.Devices.DisplayPageBase pageTarget = item.Tag as RaceCon.Model.Devices.DisplayPageBase;
			moveTo(pageTarget);
		}

		private void tsmiCopyTo_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			RaceCon.Model.Devices.DisplayPage pageTarget = item.Tag as RaceCon.Model.Devices.DisplayPage;
			copyTo(pageTarget);
		}

		private void tsmiChangeToNumericElement_Click(object sender, EventArgs e)
		{
			// The type change goes through CmdStack, so it can be undone like the other edits.
			CmdChangeDisplayElementType cmd = new CmdChangeDisplayElementType(Element, typeof(XmlDisplayNumericElement));
			CmdStack.add(cmd, true);
		}

		private void tsmiChangeToLabelElement_Click(object sender, EventArgs e)
		{
			CmdChangeDisplayElementType cmd = new CmdChangeDisplayElementType(Element, typeof(XmlDisplayLabelElement));
			CmdStack.add(cmd, true);
		}


		private void tsmiChangeToBargraphElement_Click(object sender, EventArgs e)
		{
			CmdChangeDisplayElementType cmd = new CmdChangeDisplayElementType(Element, typeof(XmlDisplayBargraphElement));
			CmdStack.add(cmd, true);
		}
		private void tsmiProperties_Click(object sender, EventArgs e)
		{
			PropertyGridController.showPropertyGrid(Cursor.Position, null);

		}
		private void drawElementId(Graphics g)
		{
			// The label box width is the width of one "0" glyph times the number of digits, 16
			// pixels high, in the top-left corner. Example: ID 123 is three glyph widths wide.
			string sId = Element.getElementId().ToString();
			SizeF headerSize = g.MeasureString(
			   0.ToString(),
			   mTitleFont);
			Rectangle rect = new Rectangle(Point.Empty
			   , new Size((int)headerSize.Width * sId.Length,
			   16));
			g.FillRectangle(
			   SystemBrushes.Window
			   , rect
			   );
			using (System.Drawing.StringFormat format = new StringFormat())
			{
				format.Alignment = format.LineAlignment = StringAlignment.Center;
				g.DrawString(
				 sId,
				 mTitleFont,
				 SystemBrushes.WindowText,
				 rect,
				 format
				 );
			}
		}



		private void moveTo(RaceCon.Model.Devices.DisplayPageBase pageTarget)
		{
			// Moves every selected element, not just this one, as a single undo step.
			RaceCon.Model.BoxElementSet elements = Sheet.getAllSelectedElements();
			

			List<ICmd> cmds = new List<ICmd>();

			// The sheet's own box element is captured before the move so it can be selected on the
			// target page afterwards.
			RaceCon.Model.BoxElement nextSelection = Sheet.BoxElement;

			foreach ( RaceCon.Model.BoxElement element in elements.Keys )
			{
				// Elements on the all-page are left in place.
				if ( !( element.Parent is RaceCon.Model.Devices.DisplayPageAll ) )
				{
					cmds.Add(new CmdMoveNode(pageTarget, element));
				}
			}

			CmdActionList cmd = new CmdActionList(cmds, string.Format(Resources.strMoveDisplayElementToPage, cmds.Count, pageTarget.Name));
			CmdStack.add(cmd, true);
			pageTarget.selectedBoxElement(this, nextSelection);
		}

		private void copyTo(RaceCon.Model.Devices.DisplayPageBase pageTarget)
		{
			List<ICmd> cmds = new List<ICmd>();
			RaceCon.Model.BoxElementSet elements = Sheet.getAllSelectedElements();

			foreach ( RaceCon.Model.BoxElement element in elements.Keys )
			{
				if ( !( element.Parent is RaceCon.Model.Devices.DisplayPageAll ) )
				{
					// Each element is copied through a ClipboardData list of one and pasted into
					// the target page.
					cmds.Add(new CmdPasteNode(pageTarget, new ClipboardData(new List<RaceCon.Model.BoxElement>() { element }).getBoxElementList()));
				}
			}

			CmdActionList cmd = new CmdActionList(cmds, string.Format("Copy {0} display elements to page \"{1}\".", cmds.Count, pageTarget.Name));
			CmdStack.add(cmd, true);
		}



		public void showAlertTabs()
		{

			// Only alarm elements take part. Alarms placed at the same location stack on top of
			// each other, and the tab window lets the user reach each of them.
			if ( Element is XmlDisplayAlarmIconElement || Element is XmlDisplayAlarmElement )
			{


				Sheet.updateAlertAbsPosition(this);
				RaceCon.Model.Devices.DisplayPageBase parentPage = Element.getParent<RaceCon.Model.Devices.DisplayPageBase>();

				List<XmlDisplayElementBase> parentElements = null;
				// For an alarm on the all-page, the elements of the page currently shown are used.
				// The all-page's own elements are added when it is not that page.
				if ( parentPage is RaceCon.Model.Devices.DisplayPageAll )
				{
					parentElements = Sheet.Page.getBoxElementList<XmlDisplayElementBase>();
					if ( Sheet.Page != parentPage )
					{
						// page is not allways shown on top of all-page ..
						// some displayelements from alarm could be of interest..
						parentElements.AddRange(parentPage.getBoxElementList<XmlDisplayElementBase>());
					}
				}
				else
				{
					// allways all elements from both pages.

					parentElements = parentPage.getBoxElementList<XmlDisplayElementBase>();

					// For an alarm on a regular page, the all-page's elements are added, since
					// they share the screen with it.
					RaceCon.Model.Devices.DisplayPageAll allSheet = Element.Parent.Parent.getBoxElement<RaceCon.Model.Devices.DisplayPageAll>();
					parentElements.AddRange(allSheet.getBoxElementList<XmlDisplayElementBase>());
				}

				List<RaceCon.Model.BoxElement> AlertElements = new List<RaceCon.Model.BoxElement>();

				if ( parentElements.Count > 0 )
				{
					foreach ( XmlDisplayElementBase el in parentElements )
					{
						if ( ( el is XmlDisplayAlarmElement || el is XmlDisplayAlarmIconElement ) )
						{
							// This element is itself in the list, so two entries mean one other
							// alarm shares its location.
							if ( Element.Location == el.Location )
							{
								AlertElements.Add(el);
							}
						}
					}

					if ( AlertElements.Count >= 2 )
					{
						Sheet.showAlertTabWindow(AlertElements, this);
					}
					else
					{
						Sheet.hideAlertTabWindow();
					}
				}
			}
		}



		// resize selected display element and keep its aspect ratio
		private void resizeElementKeepAspectRatio(Point diff)
		{
			int left = Left;
			int top = Top;
			int width = Width;
			int height = Height;

			// The ratio is taken from the model bounds, not the control, so rounding during a drag
			// does not change it. Example: 200x100 gives 2.0.
			double aspectRatio = (double)Element.Bounds.Width / Element.Bounds.Height;
			Rectangle boundDisplayRect = Sheet.DisplayRect;
			if ( diff.Y != 0 )
			{
				// Top handles move the top edge and derive the width from the new height. Example
				// with ratio 2 and height 100: dragging up by 20 gives height 120 and width 240.
				if ( ( mActionMode.sizingAction == SizingAction.north ) || ( mActionMode.sizingAction == SizingAction.northeast ) || ( mActionMode.sizingAction == SizingAction.northwest ) )
				{
					top += diff.Y;
					if ( top < boundDisplayRect.Top )
					{
						top = boundDisplayRect.Top;
					}
					else if ( top > this.Top + height - RcSettings.Default.DisplayGridSize.Height )
					{
						top = this.Top + height - RcSettings.Default.DisplayGridSize.Height;
					}
					height -= top - this.Top;
					width = ( int )(aspectRatio * height);
					// Returns without applying anything when the derived width would cross the
					// display's right edge.
					if ( left + width > boundDisplayRect.Right )
					{
						// not possible resizing..
						return;
					}
				}
			}

			// Only the pure south handle is handled here. It clamps the height between one grid
			// cell and the display's bottom.
			if ( diff.Y != 0 && ( mActionMode.sizingAction == SizingAction.south ) )
			{
				height += diff.Y;
				if ( top + height > boundDisplayRect.Bottom )
				{
					height = boundDisplayRect.Bottom - top;
				}
				else if ( top + height < top + RcSettings.Default.DisplayGridSize.Height )
				{
					height = RcSettings.Default.DisplayGridSize.Height;
				}

				// The bottom edge moves under the mouse, so the grab point shifts by the height
				// change. Otherwise the next mouse move would apply the same delta again.
				mActionMode.startPos.Y += ( height - this.Height );
				width = ( int )(aspectRatio * height);
				if ( left + width > boundDisplayRect.Right )
				{
					// not possible resizing..
					return;
				}
			}

			if ( diff.X != 0 )
			{
				// East handles change the width and derive the height. Example with ratio 2: width
				// 240 gives height 120.
				if ( (mActionMode.sizingAction == SizingAction.east) || (mActionMode.sizingAction == SizingAction.southeast) )
				{
					width += diff.X;
					if ( left + width > boundDisplayRect.Right )
					{
						width = boundDisplayRect.Right - left;
					}
					else if ( left + width < left + RcSettings.Default.DisplayGridSize.Width )
					{
						width = RcSettings.Default.DisplayGridSize.Width;
					}
					mActionMode.startPos.X += ( width - this.Width );
					height = ( int )(width / aspectRatio);
					if ( top + height > boundDisplayRect.Bottom )
					{
						// not possible resizing..
						return;
					}
				}
			}
			if ( diff.X != 0 )
			{
				// West handles move the left edge, clamped to the display and to one grid width
				// short of the right edge.
				if ( ( mActionMode.sizingAction == SizingAction.west ) || ( mActionMode.sizingAction == SizingAction.southwest ) )
				{
					left += diff.X;
					if ( left < boundDisplayRect.Left )
					{
						left = boundDisplayRect.Left;
					}
					else if ( left > this.Left + width - RcSettings.Default.DisplayGridSize.Width )
					{
						left = this.Left + width - RcSettings.Default.DisplayGridSize.Width;
					}
					width -= left - this.Left;
					height = ( int )(width / aspectRatio);
					if ( top + height > boundDisplayRect.Bottom )
					{
						// not possible resizing..
						return;
					}
				}
			}
			// Location and Size are assigned only when they differ, so unchanged values do not
			// trigger layout.
			Point p = new Point(left, top);
			if ( Location != p )
			{
				Location = p;
			}
			Size s = new Size(width, height);
			if ( Size != s )
				Size = new Size(width, height);
		}



		// move or resize selected display elements
		private void moveOrSizeElement(Point diff)
		{
			// Shared by mouse drags and arrow keys. It reads the action chosen earlier from
			// mActionMode.
			List<DisplayElementCtrlDDU8> selectedElements = Sheet.getAllSelectedControls();
			Rectangle selectionBounds = getSelectedBounds(selectedElements);

			Rectangle boundDisplayRect = Sheet.DisplayRect;

			switch ( mActionMode.actionType )
			{
				// All selected controls move by the same clamped delta, so the group keeps its
				// layout and stays inside DisplayRect. Example: DisplayRect left 0, selection left
				// 5 and diff -8 give diff -5.
				case ActionType.moving:
					{
						// prevent outside displayRect
						if ( selectionBounds.Left + diff.X < boundDisplayRect.Left )
						{
							diff.X = boundDisplayRect.Left - selectionBounds.Left;
						}
						else if ( selectionBounds.Right + diff.X > boundDisplayRect.Right )
						{
							diff.X = boundDisplayRect.Right - selectionBounds.Right;
						}

						int diffX = diff.X;

						if ( selectionBounds.Top + diff.Y < boundDisplayRect.Top )
						{
							diff.Y = boundDisplayRect.Top - selectionBounds.Top;
						}
						else if ( selectionBounds.Bottom + diff.Y > boundDisplayRect.Bottom )
						{
							diff.Y = boundDisplayRect.Bottom - selectionBounds.Bottom;
						}
						int diffY = diff.Y;

						foreach ( Control control in selectedElements )
						{

							//checked above
							control.Left += diffX;
							control.Top += diffY;
						}

						break;
					}

				case ActionType.sizing:
					{
						XmlDisplayPictureElement ab = Element as XmlDisplayPictureElement;
						int left = Left;
						int top = Top;
						int width = Width;
						int height = Height;
						// Pictures with an image file keep their aspect ratio. Everything else
						// resizes each edge freely.
						if ( ab != null && !string.IsNullOrEmpty(ab.FileName) )
						{
							resizeElementKeepAspectRatio(diff);
							Invalidate();
						}
						else
						{
							// sizing
							if ( diff.Y != 0 && 0 < ( ( int )mActionMode.sizingAction & 0x4 ) )
							{
								top += diff.Y;
								if ( top < boundDisplayRect.Top )
								{
									top = boundDisplayRect.Top;
								}
								else if ( top > this.Top + height - RcSettings.Default.DisplayGridSize.Height )
								{
									top = this.Top + height - RcSettings.Default.DisplayGridSize.Height;
								}
								height -= top - this.Top;
							}

							if ( diff.Y != 0 && 0 < ( ( int )mActionMode.sizingAction & 0x8 ) )
							{
								height += diff.Y;
								if ( top + height > boundDisplayRect.Bottom )
								{
									height = boundDisplayRect.Bottom - top;
								}
								else if ( top + height < top + RcSettings.Default.DisplayGridSize.Height )
								{
									height = RcSettings.Default.DisplayGridSize.Height;
								}
								// The grab point follows the moving bottom edge. Example:
								// startPos.Y 95 and a mouse move to 105 give height +10 and
								// startPos 105, so the next move at 105 yields zero.
								mActionMode.startPos.Y += ( height - this.Height );
							}

							if ( diff.X != 0 && 0 < ( ( int )mActionMode.sizingAction & 0x2 ) )
							{
								width += diff.X;
								if ( left + width > boundDisplayRect.Right )
								{
									width = boundDisplayRect.Right - left;
								}
								else if ( left + width < left + RcSettings.Default.DisplayGridSize.Width )
								{
									// The width and height never fall below one grid cell.
									width = RcSettings.Default.DisplayGridSize.Width;
								}
								mActionMode.startPos.X += ( width - this.Width );
							}

							if ( diff.X != 0 && 0 < ( ( int )mActionMode.sizingAction & 0x1 ) )
							{
								left += diff.X;
								if ( left < boundDisplayRect.Left )
								{
									left = boundDisplayRect.Left;
								}
								else if ( left > this.Left + width - RcSettings.Default.DisplayGridSize.Width )
								{
									left = this.Left + width - RcSettings.Default.DisplayGridSize.Width;
								}
								// Moving the left edge shrinks the width by the same amount, so
								// the right edge stays put.
								width -= left - this.Left;
							}
							Point p = new Point(left, top);
							if ( Location != p ) Location = p;
							Size s = new Size(width, height);
							if ( Size != s ) Size = new Size(width, height);
							Invalidate();
						}
						break;
					}
			}

		}

		private void add2CommandStack()
		{
			List<ICmd> cmds = new List<ICmd>();

			// The new bounds are converted from sheet coordinates to model coordinates.
			Rectangle r = Bounds;
			r.Offset(-Sheet.DisplayRect.X, -Sheet.DisplayRect.Y);
			string cmdComment = string.Empty;

			switch ( mActionMode.actionType )
			{
				case ActionType.moving:
					{

						// A move records new bounds for every selected control, because they all
						// moved together. Each command goes from the model's old bounds to the
						// control's current bounds.
						List<DisplayElementCtrlDDU8> elements = Sheet.getAllSelectedControls();
						for ( int i = 0; i < elements.Count; i++ )
						{
							Rectangle rnew = elements[i].Bounds;
							rnew.Offset(-Sheet.DisplayRect.X, -Sheet.DisplayRect.Y);
							cmds.Add(new CmdValueChanged(elements[i].Element, "Bounds", elements[i].Element.Bounds, rnew));
						}
						cmdComment = elements.Count > 1 ? string.Format("Changed location of {0} display elements", elements.Count) : string.Format(App.Properties.Resources.strUndoComment, "Location", Element.Title, Element.Bounds, r);
						break;
					}
				case ActionType.sizing:
					{
						// A resize affects only this element.
						cmds.Add(new CmdValueChanged(Element, "Bounds", Element.Bounds, r));
						cmdComment = string.Format(App.Properties.Resources.strUndoComment, Resources.strBounds, Element.Title, Element.Bounds, r);
						break;
					}
			}

			// Reset runs before the command is added, so the action state is cleared whether or
			// not commands were created.
			mActionMode.Reset();
			if ( cmds.Count > 0 )
			{
				CmdStack.add(new CmdActionList(cmds, cmdComment), true);
			}
		}

		/// <summary>
		/// True from the start of a mouse or key action until it is committed or reset.
		/// </summary>
		internal bool isSizingOrMoving()
		{
			return mActionMode.actionType == ActionType.sizing || mActionMode.actionType == ActionType.moving;
		}

		#endregion
		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				// Releases the picture element's image cache and empties the channel cache before
				// the designer components are disposed.
				if ( Element is XmlDisplayPictureElement )
				{
					( Element as XmlDisplayPictureElement ).DiposeImageCache();
				}

				if ( mAvailableChannelCache != null )
				{
					mAvailableChannelCache.Clear();
				}
			}
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion


		#region ++++ Windows Form Designer generated code +++++++++++++++++++++++++
		/// <summary>
		/// Creates the context menu, whose Opening event fills it through cms_Opening, and enables
		/// dropping onto the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmsDisplayElement = new GardeVik.DynamicContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// cmsDisplayElement
			// 
			this.cmsDisplayElement.Name = "cmsDisplayElement";
			this.cmsDisplayElement.Size = new System.Drawing.Size(61, 4);
			this.cmsDisplayElement.Opening += new System.ComponentModel.CancelEventHandler(this.cms_Opening);
			// 
			// DisplayElementCtrlDDU8
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.ContextMenuStrip = this.cmsDisplayElement;
			this.Name = "DisplayElementCtrlDDU8";
			this.Size = new System.Drawing.Size(80, 80);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
