/*
 * Hosts a measurement page as a drag-and-drop design surface: every measurement element of the
 * page gets a wrapper plus widget, built recursively and placed in the designer, and model
 * notifications arriving in ElementUpdate add, remove, move or refresh those controls. Edits made
 * in the designer travel the other way: property changes are written back to the elements, and the
 * commands gathered between TransactionOpened and TransactionClosed are rewritten and pushed to
 * the command stack as one undoable group. The static UpdateDirection flag marks which way a sync
 * is running so the two paths do not feed back into each other. The designer is built when the
 * sheet becomes visible and may be released when it is hidden, measurement follows visibility,
 * race mode and the auto-start setting, and rate and bus load checks warn when devices cannot
 * carry the requested channels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using DevExpress.XtraEditors;
using GardeVik;
using GardeVik.Win32;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer.Measurement;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using App;
using System.Text;
using Button = NORREFEN.Ixdalin.Controls.Button;
using Label = NORREFEN.Ixdalin.Controls.Label;
using Panel = NORREFEN.Ixdalin.Controls.Panel;
using PictureBox = NORREFEN.Ixdalin.Controls.PictureBox;

namespace RaceCon.GuiLayer
{
	public sealed class NORREFENMeasurementSheet : MeasurementBaseSheet, ISupportsKeyboardDrop
	{
		/// <summary>
		/// Static, so one direction value is shared by every sheet instance; it is set and reset
		/// only through UseDirection.
		/// </summary>
		private static Direction UpdateDirection;
		private readonly MeasurementPage page;
		private readonly bool mIsRaceMode;
		/// <summary>
		/// Set whenever a control's measurements change or the sheet is shown; the next idle tick
		/// runs BusloadCheck and clears it.
		/// </summary>
		private bool IsDAQListChanged;
		private DragDropMenuController dragDropController;
		/// <summary>
		/// Last selected container, chars container or oscilloscope wrapper; keyboard drops go into
		/// it. Cleared on every selection change, on show and when its control is deleted.
		/// </summary>
		private NORREFENBase mSelectedContainer;
		/// <summary>
		/// Null outside a designer transaction; while non-null, addToTransactionList collects
		/// commands here instead of executing them.
		/// </summary>
		internal List<ICmd> TransactionCommands;
		private DesignSurface mDesigner;
		private ScrollableControl mDesignerFrame;
		/// <summary>
		/// Mouse button captured at drag enter; the drop handler uses it to choose between a direct
		/// drop and the drop menu.
		/// </summary>
		private MouseButtons mMouseButtonDrop;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Devices whose DeviceControllerChanged event this sheet has subscribed to; the set makes
		/// each device subscribed at most once.
		/// </summary>
		private readonly ISet<Device> measuringDevices = new HashSet<Device>();

		public NORREFENMeasurementSheet()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The settings subscription made here is removed in Dispose; mInitialized gates onIdle
		/// until construction is complete.
		/// </summary>
		public NORREFENMeasurementSheet(BaseView view, MeasurementPage _page, bool raceMode) : base(view, _page)
		{
			page = _page;
			mIsRaceMode = raceMode;

			InitializeComponent();
			Dock = DockStyle.Fill;
			RcSettings.Default.PropertyChanged += Default_PropertyChanged;
			mInitialized = true;
		}

		static NORREFENMeasurementSheet()
		{
			// Switches on the chart, shared axis and second pointer features of the widget classes
			// once for the whole process, before any sheet is created.
			CharacteristicView.LicenseCharts = Oscilloscope.LicenseSharedAxis = Oscilloscope.LicenseSecondMeasurementPointer = true;
		}

		#region Public Funktionen und Propertys
		/// <summary>
		/// True while any sheet is syncing in either direction; the update timer and the designer
		/// property handler skip their work then.
		/// </summary>
		internal static bool InEvents { get { return UpdateDirection != Direction.None; } }

		internal static string GetBaudrateStr(XCPConfiguration cfg)
		{
			var fd = cfg?.CANFd;
			// Baudrate is in bit/s, so 500000 formats as "0.5 MBit/s"; with a CAN FD configuration
			// holding a data rate of 2000000 it formats as "0.5/2.0 MBit/s".
			return fd == null ? string.Format("{0:f1} MBit/s", cfg?.Baudrate / 1e6) :
				string.Format("{0:f1}/{1:f1} MBit/s", cfg.Baudrate / 1e6, fd.DataBaudrate / 1e6);
		}

		public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
		{
			// Drops are refused without a designer, on a locked or protected page, or when the
			// page rejects the payload or effect.
			if (mDesigner == null || page.isDesignModeLocked(false) || page.IsProtected(false) || !page.canDropFromGui(dropObject.AllowedEffect, dropObject.Data))
				return;

			// Data-view drops add one control per dragged element, toolbox drops add a single
			// control; the count is checked against the sheet limit first.
			int addCount = IsFromDataView(dropObject) ? ((BoxElementSet)dropObject.Data.GetData(typeof(BoxElementSet))).Count : 1;
			if (!checkAddControlToSheetPossible(addCount))
				return;

			try
			{
				// Measurement is stopped while elements are created; the finally block restarts it
				// only in race mode or with auto-start on, even after an early return or an
				// exception.
				stopMeasurement();
				if (IsFromDataView(dropObject))
				{
					var elementsToDrop = dropObject.Data.GetData(typeof(BoxElementSet)) as BoxElementSet;

					if (mSelectedContainer != null)
						mSelectedContainer.AddElements(elementsToDrop);
					else
					{
						// Without a selected container, the first selected container list that
						// still has room takes the elements; its location is passed as the
						// preferred position.
						foreach (Control selectedControl in mDesigner.SelectedControls)
						{
							// Room means the current child count plus one is still below
							// MeasurementPage.MaxElemMeasurementList.
							if (selectedControl.Tag is NORREFENContainerList container && container.MeasurementElement.ChildElements.Count + 1 < MeasurementPage.MaxElemMeasurementList)
							{
								var containerElement = (MeasurementContainerListElement)container.MeasurementElement;
								AddElements(elementsToDrop, containerElement.Location, null, containerElement);
								return;
							}
						}

						// No target container found, so the elements go onto the page itself with
						// no preferred position.
						AddElements(elementsToDrop, Point.Empty, null, null);
					}
				}
				else if (dropObject.Data.GetData(typeof(ToolDataItem)) is ToolDataItem dataItem)
				{
					// Toolbox drops create one element of the dragged item's type at the origin.
					AddToolboxElement(dataItem.Item.GetType(), Point.Empty);
				}
			}
			finally
			{
				if (mIsRaceMode || RcSettings.Default.AutoStartMeasuring)
					startMeasurement();
			}
		}

		/// <summary>
		/// A context menu is offered only while the sheet is bound to a box element.
		/// </summary>
		public override bool HasContextMenu => BoxElement != null;

		public override BoxElementSet GetSelection()
		{
			// Falls back to the base selection when there is no designer or nothing is selected in
			// it; the set's values are unused and stored as null.
			if (mDesigner?.SelectedControls.Count > 0)
			{
				var el = new BoxElementSet();
				foreach (Control ctrl in mDesigner.SelectedControls)
				{
					// Controls inside a measurement list sit on a Panel, so their NORREFEN wrapper is
					// on the panel's parent rather than on the control.
					if (((ctrl is Panel) ? ctrl.Parent.Tag : ctrl.Tag) is NORREFENBase norrefenCtrl)
						el[norrefenCtrl.MeasurementElement] = null;
				}

				return el;
			}

			return base.GetSelection();
		}

		public override void enableSheet()
		{
			Enabled = true;
		}

		public override bool startMeasurement()
		{
			bool bStarted = base.startMeasurement();
			// While a designer exists this reports true regardless of the base result.
			return mDesigner != null ? true : bStarted;
		}

		public override void onIdle(uint idleCounter)
		{
			base.onIdle(idleCounter);
			// Bus load checks run only for an initialised, visible sheet with a designer, and only
			// after the DAQ lists were flagged as changed.
			if (!mInitialized || mDesigner == null || !isVisible())
				return;

			if (IsDAQListChanged)
				BusloadCheck();
		}

		public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
		{
			base.ElementSelect(sender, boxElementSet, selectionChangeMode);

			// Selections made by this sheet itself are ignored, which together with the handler
			// swap below keeps designer and model selection from bouncing.
			if (mDesigner != null && sender != this && boxElementSet.Count > 0)
			{
				var elements = boxElementSet.getElements<MeasurementElement>();
				// Maps the selected model elements to the widgets of their wrappers on this page;
				// elements not shown here are skipped.
				var ctrls = getNORREFENControls().Where(x => elements.Contains(x.MeasurementElement)).Select(x => x.NORREFENControl);
				if (ctrls.Any())
				{
					// temporarily unregister to avoid notification loops if selecting an element from the design box
					mDesigner.SelectedControlsChanged -= mDesigner_SelectedControlsChanged;
					mDesigner.SelectControls(ctrls.ToArray());
					Focus();
					mDesigner.SelectedControlsChanged += mDesigner_SelectedControlsChanged;
				}
			}
		}

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			// Changes that the designer itself wrote to the model are not synced back, otherwise
			// each edit would be reapplied to the control that produced it.
			if (mDesigner == null || UpdateDirection == Direction.FromDesigner)
				return;

			using (new UseDirection(Direction.ToDesigner))
			{
				// The page itself or any of its descendants changed, so read-only state and
				// background colour are refreshed from the page.
				if (BoxElement.Equals(element) || BoxElement.isChild(element))
				{
					// properties and looks may have changed in page or a child item
					if (action == BoxElementAction.Changed || action == BoxElementAction.Resized)
					{
						mDesigner.ReadOnly = mIsRaceMode || page.isDesignModeLocked(false) || page.IsProtected(false);
						BackColor = mDesigner.BackColor = page.BackColor;
						Invalidate();
					}
				}

				switch (element)
				{
					// Chart measurements and chars container entries have no control of their own,
					// so the owning measurement element's control is refreshed instead.
					case MeasurementZGChartElement.ChartMeasurement _:
					case MeasurementCharsContainer.CharInfo _:
						// either a zgchart's measurement or a chars container's characteristic has changed
						if (element.isChild(BoxElement))
						{
							// this item belongs to our page/window
							using (new ScrollMgr(mDesignerFrame))
							{
								if (action == BoxElementAction.Changed)
									OnElementChanged(element.getParent<MeasurementElement>());
							}
						}

						break;

					// Only elements below this sheet's page are synced; all control changes run
					// with the frame scrolled to the origin through ScrollMgr.
					case MeasurementElement measElement when element.isChild(BoxElement):
						// this item (or any child item) has to be synced
						using (new ScrollMgr(mDesignerFrame))
						{
							switch (action)
							{
								case BoxElementAction.Moved:
									// The control is detached from its current parent and attached
									// to the parent element's inner Panel, or to the designer
									// frame for top-level elements.
									var norrefenControl = FindNORREFENControl(measElement);

									Control from = norrefenControl.NORREFENControl?.Parent,
											container = mDesignerFrame;
									if (measElement.Parent is MeasurementElement element2 && FindNORREFENControl(element2)?.NORREFENControl is Control ctrlParent)
										container = ctrlParent.getChild<Panel>(true);

									from?.SuspendLayout();
									container?.SuspendLayout();

									from?.Controls.Remove(norrefenControl.NORREFENControl);
									container?.Controls.Add(norrefenControl.NORREFENControl);

									var index = measElement.getParentIndex();
									// The child index in the Controls collection is set to the
									// element's index in its parent, keeping z-order in step with
									// the model order.
									container?.Controls.SetChildIndex(norrefenControl.NORREFENControl, index);
									// Location and size are copied from the element only when the
									// new container does not belong to a MeasurementList.
									if (!(container.Parent is MeasurementList))
									{
										Point pos = measElement.Location;
										Size size = measElement.Size;
										norrefenControl.NORREFENControl.SetBounds(pos.X, pos.Y, size.Width, size.Height);
									}

									container?.ResumeLayout();
									from?.ResumeLayout();
									break;

								case BoxElementAction.Added:
								case BoxElementAction.Inserted:
									OnElementAdded(measElement, true);
									break;

								case BoxElementAction.Deleted:
									OnElementRemoved(measElement);
									break;

								case BoxElementAction.Changed:
								case BoxElementAction.Resized:
									OnElementChanged(measElement);
									break;

								case BoxElementAction.SendBackward:
									var ctrl = FindNORREFENControl(measElement)?.NORREFENControl;
									// Reorders the control within its current parent to the
									// element's new index in the model.
									ctrl.Parent.Controls.SetChildIndex(ctrl, measElement.getParentIndex());
									break;
							}
						}

						break;

					case Device _:
						switch (action)
						{
							case BoxElementAction.Deleted:
								var devices = BoxElement.getVehicle().getDirectBoxElementList<Ecu>();
								// With the last ECU gone the main view switches to the vehicle
								// page and returns, so base.ElementUpdate is not called for this
								// case.
								if (devices.Count == 0) // no ECUs defined
								{
									GetView<BaseView>().MainViewController.Show(RibbonPageType.Vehicle, BoxElement.mBox.getDirectBoxElement<Vehicle>());
									return;
								}
								break;

							case BoxElementAction.Changed:
								// A changed device marks every control's state as not set, so each
								// wrapper has to apply its state again.
								foreach (var ctrl in getNORREFENControls())
									ctrl.IsStateSet = false;

								break;
						}

						break;

					case Characteristic Char when action == BoxElementAction.Added || action == BoxElementAction.Changed:
						OnCharacteristicChanged(Char);
						break;
				}

				// The base class is called for every other case, still inside the ToDesigner
				// scope.
				base.ElementUpdate(element, action);
			}
		}

		protected override void onVisibilityChanged(bool visible)
		{
			if (visible)
			{
				if (mDesigner == null)
				{
					// The designer is built lazily on first show; later shows only refresh the
					// grid settings, which race mode always switches off.
					createDesigner();
				}
				else
				{
					mDesigner.ShowGrid = mDesigner.SnapToGrid = !mIsRaceMode && RcSettings.Default.ShowGrid;
				}

				if (BoxElement is MeasurementPage page)
					mDesigner.ReadOnly = mIsRaceMode || page.isDesignModeLocked(false) || page.IsProtected(false);

				mSelectedContainer = null;
				Focus();
				// Showing the page forces a bus load check on the next idle tick and resubscribes
				// to the controller changes of all measured devices.
				IsDAQListChanged = true;
				RegisterAllMeasuringDevices();

				if (mIsRaceMode || RcSettings.Default.AutoStartMeasuring)
					startMeasurement();
			}
			else
			{
				// GR_USEROBJECTS is the Win32 flag that makes GetGuiResources return the process's
				// count of USER objects.
				const uint GR_USEROBJECTS = 1;
				var process = System.Diagnostics.Process.GetCurrentProcess();
				var userObjects = Interop.GetGuiResources(process.Handle, GR_USEROBJECTS);

				// release the designer once too many user objects are in use
				if (userObjects > RcSettings.Default.NORREFENUserObjectsBeforeRelease)
					releaseDesigner();

				// The designer may have been released just above; if it is kept, running macros on
				// button controls are cancelled because the page is leaving view.
				if (mDesigner != null)
				{
					// make sure any macros in execution are cleanly stopped
					foreach (var x in getNORREFENControls().OfType<NORREFENButton>())
						x.btn_MacroCanceled(this, EventArgs.Empty);
				}

				// Hiding always unsubscribes devices, stops recording and stops measurement,
				// whether or not the designer was released.
				UnregisterAllMeasuringDevices();
				MeasuringDeviceController.stopRecording();
				base.stopMeasurement();
			}
		}

		protected override void onUpdateTimer()
		{
			// Cyclic updates are skipped during a sync, while the sheet is hidden, or while its
			// top-level form is minimised.
			if (InEvents || !isVisible() || (TopLevelControl as Form)?.WindowState == FormWindowState.Minimized)
				return;

			using (new UseDirection(Direction.ToDesigner))
			{
				foreach (NORREFENBase ctrl in getNORREFENControls())
				{
					// Containers, container lists, images and labels are excluded from the cyclic
					// data refresh; every other wrapper is asked to update its data.
					if (!(ctrl is NORREFENContainer || ctrl is NORREFENContainerList || ctrl is NORREFENImage || ctrl is NORREFENLabel))
						ctrl.cyclicUpdateData();
				}
			}
		}

		public DesignSurface Designer => mDesigner;

		/// <summary>
		/// Reacts to settings changes for as long as the sheet is subscribed; auto-start starts or
		/// stops measurement at once, grid size applies only when a designer exists.
		/// </summary>
		private void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "AutoStartMeasuring":
					bool bStart = RcSettings.Default.AutoStartMeasuring;
					if (bStart)
						startMeasurement();
					else
						stopMeasurement();

					break;
				case "GridSize":
					if (mDesigner != null)
						mDesigner.GridSize = RcSettings.Default.GridSize;
					break;
			}
		}

		#endregion Public Funktionen

		#region Private Funktionen

		internal void createDesigner()
		{
			// The ToDesigner direction makes the property handler ignore the events raised while
			// existing elements are turned into controls.
			using (new UseDirection(Direction.ToDesigner))
			{
				bool showGrid = !mIsRaceMode && RcSettings.Default.ShowGrid;
				mDesigner = new DesignSurface
				{
					BackColor = page.BackColor,
					Dock = DockStyle.Fill,
					UserDrag = true,
					UserShortcuts = true,
					UserContextMenu = true,
					ReadOnly = mIsRaceMode,
					ShowGrid = showGrid,
					SnapToGrid = showGrid,
					GridSize = RcSettings.Default.GridSize,
					ContextMenuStrip = new DynamicContextMenuStrip(),
				};
				mDesigner.ContextMenuStrip.Opening += mDesigner_ContextMenuStrip_Opening;
				// The designer's first ScrollableControl child is the frame that hosts top-level
				// controls and supplies scroll offsets for location mapping.
				mDesignerFrame = mDesigner.Controls.Cast<Control>().OfType<ScrollableControl>().First();

				try
				{
					// Each direct child element of the page is added with its subtree; a failure
					// is logged and the designer is still attached with the controls built so far.
					var childElements = page.getDirectBoxElementList<MeasurementElement>();
					foreach (var childElement in childElements)
						OnElementAdded(childElement);
				}
				catch (Exception e)
				{
					RcLogger.Fatal(GetType(), $"Initialise controls for {page}", e);
				}

				Controls.Add(mDesigner);
				// Designer events are hooked only after the initial load, so building the controls
				// does not reach the selection, transaction or property handlers.
				mDesigner.SelectedControlsChanged += mDesigner_SelectedControlsChanged;
				mDesigner.TransactionOpened += mDesigner_TransactionOpened;
				mDesigner.TransactionClosed += mDesigner_TransactionClosed;
				mDesigner.DragEnter += mDesigner_DragEnter;
				mDesigner.DragDrop += mDesigner_DragDrop;
				mDesigner.PropertyChanged += mDesigner_PropertyChanged;
			}
		}

		/// <summary>
		/// Collects a command into the open transaction, or runs it at once when no transaction is
		/// open.
		/// </summary>
		internal void addToTransactionList(ICmd command)
		{
			if (TransactionCommands != null)
			{
				// remove now meaningless changes of parameter index of dragged controls

				if (command is CmdMoveNode moveNode)
				{
					// A second move of the same element within one transaction only updates the
					// earlier move's target parent, so the element is moved once.
					var prevMoveCmd = TransactionCommands.OfType<CmdMoveNode>().FirstOrDefault(x => x.ElementToMove == moveNode.ElementToMove);

					// replace original move command by new parent
					if (prevMoveCmd != null)
					{
						prevMoveCmd.NewParent = moveNode.NewParent;

						// remove any value changed commands for this node and keep only its move command
						TransactionCommands = TransactionCommands.Except(TransactionCommands.OfType<CmdValueChanged>().Where(x => x.Object == moveNode.ElementToMove)).ToList();
						return;
					}
				}

				TransactionCommands.Add(command);
			}
			else
			{
				// if this command was created outside of a transaction, finish it immediately
				TransactionCommands = new List<ICmd>(1) { command };
				mDesigner_TransactionClosed(this, new System.ComponentModel.Design.DesignerTransactionCloseEventArgs(commit: true, lastTransaction: true));
			}
		}

		/// <summary>
		/// Tears down the designer and its event hooks; the finally block nulls designer, frame and
		/// selected container even when disposal throws, so the next show rebuilds from scratch.
		/// </summary>
		internal void releaseDesigner()
		{
			try
			{
				mSelectedContainer = null;
				TransactionCommands = null;

				UnregisterAllMeasuringDevices();
				dragDropController?.Dispose();
				dragDropController = null;
				if (mDesigner != null)
				{
					mDesigner.SelectedControlsChanged -= mDesigner_SelectedControlsChanged;
					mDesigner.TransactionOpened -= mDesigner_TransactionOpened;
					mDesigner.TransactionClosed -= mDesigner_TransactionClosed;
					mDesigner.DragEnter -= mDesigner_DragEnter;
					mDesigner.DragDrop -= mDesigner_DragDrop;
					mDesigner.PropertyChanged -= mDesigner_PropertyChanged;

					DynamicContextMenuStrip contextMenu = (DynamicContextMenuStrip)mDesigner.ContextMenuStrip;
					contextMenu.DisposeItems();
					contextMenu.Dispose();

					// All measurements configured on this sheet are removed before the designer is
					// disposed.
					var allMeasurements = getConfiguredMeasurements<IMeasurement>();
					removeMeasurements(allMeasurements);

					// Disposal runs with a direction set, so InEvents is true and the update timer
					// and property handler stay idle during teardown.
					using (new UseDirection(Direction.ToDesigner))
					{
						mDesigner.Dispose();
					}
				}
			}
			catch (Exception exc)
			{
				RcLogger.Error(this, "An error occured while disposing the NORREFEN designer control.", exc);
			}
			finally
			{
				mSelectedContainer = null;
				mDesigner = null;
				mDesignerFrame = null;
			}
		}

		#endregion

		#region Methoden
		/// <summary>
		/// Filters the base class's configured measurement channels to type T.
		/// </summary>
		public IEnumerable<T> getConfiguredMeasurements<T>() where T : IMeasurement => MeasurementChannels.Measurements.OfType<T>();

		/// <summary>
		/// Picks wrapper and widget by the element's runtime type; the switch takes the first
		/// matching case, and unmatched types yield null, which callers treat as nothing to add.
		/// </summary>
		private NORREFENBase createBasicNORREFENControl(MeasurementElement element)
		{
			NORREFENBase ctrl = null;
			switch (element)
			{
				case MeasurementGaugeElement gauge:
					ctrl = new NORREFENGauge(this, gauge, new Gauge());
					break;

				case MeasurementTempElement _:
				case MeasurementHorizBargraphElement _:
				case MeasurementVertBargraphElement _:
					ctrl = new NORREFENGauge(this, (MeasurementElementTitled)element, new GaugeLinear());
					break;

				case MeasurementNumericElement num:
					ctrl = new NORREFENNumeric(this, num, new DotMatrixDisplay());
					break;

				case MeasurementSingleArrayCell cell:
					ctrl = new NORREFENSingleArrayCell(this, cell, new DescribedNumericBox());
					break;

				case MeasurementChannelElement chan:
					ctrl = new NORREFENChannel(this, chan, new DescribedNumericBox());
					break;

				case MeasurementBitElement bit:
					ctrl = new NORREFENBit(this, bit, new BitField());
					break;

				case MeasurementKnobElement knob:
					ctrl = new NORREFENKnob(this, knob, new Knob());
					break;

				case MeasurementLabelElement lab:
					ctrl = new NORREFENLabel(this, lab, new Label());
					break;

				case MeasurementStringElement str:
					ctrl = new NORREFENString(this, str, new DescribedTextBox());
					break;

				case MeasurementButtonElement _:
				case MeasurementLoggerMacro _:
					ctrl = new NORREFENButton(this, element, new Button());
					break;

				case MeasurementCharsContainer charsContainer:
					ctrl = new NORREFENCharsContainer(this, charsContainer, new CharacteristicView());
					break;

				case MeasurementContainerListElement containerList:
					ctrl = new NORREFENContainerList(this, containerList, new MeasurementList());
					break;

				case MeasurementContainerElement container:
					ctrl = new NORREFENContainer(this, container, new NORREFEN.Ixdalin.Controls.Container(true));
					break;

				case MeasurementZGChartElement zGChart:
					ctrl = new NORREFENOscilloscope(this, zGChart, new Oscilloscope());
					break;

				case MeasurementImageElement image:
					ctrl = new NORREFENImage(this, image, new PictureBox());
					break;

				case MeasurementNumericUpDownElement ud:
					// A linked characteristic with a verbal conversion turns the up-down element
					// into a combo box; without a linked characteristic the stored DisplayAsCombo
					// is used.
					Characteristic Char = ud.getLinkedElement<Characteristic>();
					if (Char != null)
						ud.DisplayAsCombo = Char.isVerbalConversion();

					ctrl = (ud.DisplayAsCombo == false) ? (NORREFENBase)new NORREFENNumericUpDown(this, ud, new DescribedNumericUpDown()) :
						new NORREFENComboBoxCtrl(this, ud, new DescribedComboBox());

					break;
			}

			return ctrl;
		}

		/// <summary>
		/// Builds controls depth first: each created widget is listed under its parent control in
		/// the dictionary, then its child elements are built with that widget as their parent.
		/// </summary>
		private void createControls(MeasurementElement element, Control ctrlParent, Dictionary<Control, List<Control>> ctrls)
		{
			NORREFENBase ctrl = createBasicNORREFENControl(element);
			if (ctrl == null)
				return;

			// add created control to list of controls that need to be added to designer
			if (!ctrls.TryGetValue(ctrlParent, out List<Control> childCtrls))
				ctrls.Add(ctrlParent, childCtrls = new List<Control>());
			childCtrls.Add(ctrl.NORREFENControl);

			// Registers the control's measurements right away, so a whole subtree's channels are
			// requested as it is built.
			UpdateRates(ctrl);

			// now create sub-controls
			foreach (var childElement in element.ChildElements.OfType<MeasurementElement>())
				createControls(childElement, ctrl.NORREFENControl, ctrls);
		}

		// also recurses over all contained elements
		private void deleteControls(MeasurementElement element, List<Control> ctrls)
		{
			// Elements without a control on this sheet are skipped together with their children.
			var norrefenElement = FindNORREFENControl(element);
			if (norrefenElement == null)
				return;

			// The list is optional; passing null only updates rates and the selected container
			// without collecting controls.
			ctrls?.Add(norrefenElement.NORREFENControl);

			UpdateRates(norrefenElement);

			if (mSelectedContainer == norrefenElement)
				mSelectedContainer = null;

			foreach (var childElement in element.ChildElements.OfType<MeasurementElement>())
				deleteControls(childElement, ctrls);
		}

		private void OnCharacteristicChanged(Characteristic characteristic)
		{
			// Chars container entries map to their parent container; linked objects of any other
			// kind are dropped.
			var elements = characteristic.getLinkedElements().Select(x =>
			{
				switch (x)
				{
					case MeasurementElement element:
						return element;

					case MeasurementCharsContainer.CharInfo info:
						return info.Parent;

					default:
						return null;
				}
			}).OfType<MeasurementElement>().ToList();

			if (elements.Count == 0)
				return;

			for (int i = elements.Count - 1; i >= 0; i--)
			{
				var element = elements[i];
				// Only elements on this sheet's page have their wrapper state reset, so it is
				// applied again with the changed characteristic.
				if (element.isChild(BoxElement))
				{
					// page or child element has this element
					var ctrl = FindNORREFENControl(element);
					if (ctrl != null)
						ctrl.IsStateSet = false;
				}
			}
		}

		/// <summary>
		/// Asks the wrapper which measurements to remove, add and change; only when it reports a
		/// change are the three lists applied to the base class, in that order, and the bus load
		/// check scheduled.
		/// </summary>
		private void UpdateRates(NORREFENBase baseCtrl)
		{
			var allMeasurements = new List<IMeasurement>();
			var addMeasurements = new List<MeasChannelAndRate>();
			var changeMeasurements = new List<MeasChannelAndRate>();

			if (baseCtrl.CheckMeasurements(allMeasurements, addMeasurements, changeMeasurements))
			{
				IsDAQListChanged = true;
				base.removeMeasurements(allMeasurements);
				base.addMeasurements(addMeasurements);
				base.changeMeasurements(changeMeasurements);
			}
		}

		private void OnElementAdded(MeasurementElement element, bool selectComponent = false)
		{
			// Elements directly under the page, or whose parent has no control here, are parented
			// to the sheet itself.
			MeasurementElement parentElement = element.Parent as MeasurementElement;
			NORREFENBase parentControl = parentElement != null ? FindNORREFENControl(parentElement) : null;

			Control ctrlParent = parentControl != null ? parentControl.NORREFENControl : this;

			// create added control, and if a group itself have fed all composing controls in the dict
			var ctrls = new Dictionary<Control, List<Control>>();
			createControls(element, ctrlParent, ctrls);
			if (ctrls.Count == 0)
				return;

			foreach (var kvp in ctrls)
			{
				Control container = kvp.Key;
				List<Control> childCtrls = kvp.Value;

				// Controls parented to the sheet go straight into the designer; the two flags are
				// both the selectComponent argument, which is true for model-driven additions from
				// ElementUpdate.
				if (container == this) // top-level container
					mDesigner.AddControls(childCtrls, selectComponent, selectComponent);
				else // add children of MeasurementContainer
				{
					// A nested group's parent control is added to the designer first if it is not
					// known yet, then its children are added inside it without selection.
					if (!mDesigner.DesignerControls.Contains(container))
						mDesigner.AddControls(new[] { container }, selectComponent, selectComponent);

					mDesigner.AddControls(container, childCtrls, false);
				}
			}
		}

		private void OnElementChanged(MeasurementElement element)
		{
			var ctrl = FindNORREFENControl(element);
			if (ctrl != null)
			{
				// The wrapper reapplies the element's properties to its widget, then its
				// measurements are checked again.
				ctrl.TrySetPropertiesCtrl();
				UpdateRates(ctrl);
			}
		}

		private void OnElementRemoved(MeasurementElement element)
		{
			var delCtrls = new List<Control>();
			// The whole subtree's controls are collected first so they can be removed from the
			// designer in one call.
			deleteControls(element, delCtrls);

			mDesigner.DeleteControls(delCtrls.ToArray());
		}

		private void AddElements(BoxElementSet labels, Point preferredPosition, Type preferredContainer, MeasurementContainerListElement selectedControl)
		{
			// Elements are created by the page using the designer size; the resulting model
			// notifications build the controls through ElementUpdate.
			page.createElements(mDesigner.Size, labels, preferredPosition, preferredContainer, selectedControl);
		}

		private void AddToolboxElement(Type type, Point position)
		{
			page.createElements(mDesigner.Size, type, position);
		}

		/// <summary>
		/// Rewrites and executes the commands gathered during a designer transaction, then removes
		/// containers emptied by moves; TransactionCommands is null again afterwards.
		/// </summary>
		private void mDesigner_TransactionClosed(object sender, System.ComponentModel.Design.DesignerTransactionCloseEventArgs e)
		{
			if (TransactionCommands == null)
				return;

			var deleteContainers = new HashSet<MeasurementElement>(); // sometimes we're left with empty containerlistelements after a move operation

			// only get parent containers effected by drag/drop and/or copy/paste operations
			void AddToDeletion(ICmd testCmd)
			{
				switch (testCmd)
				{
					// check whether element was remove from a container after all
					case CmdRemoveNode removeCmd:
						if (removeCmd.Parent is MeasurementElement el)
							deleteContainers.Add(el);

						break;

					case CmdMoveNode moveCmd:
						// check whether element has been moved out of its old container
						if (moveCmd.OldParent is MeasurementElement item)
							deleteContainers.Add(item);

						break;
				}
			}

			var dropElements = new HashSet<BoxElement>();
			var sameNodeMoveCmds = TransactionCommands.OfType<CmdMoveNode>();
			// More than one move within the same parent counts as a multi move; all move commands
			// are then sorted by their elements' current index and placed ahead of the other
			// commands.
			if (sameNodeMoveCmds.Where(x => x.NewParent == x.ElementToMove.Parent).Count() > 1)
			{
				// this is a multi move
				// make sure we move them in their proper order
				sameNodeMoveCmds = sameNodeMoveCmds.OrderBy(x => x.ElementToMove.getParentIndex());

				// replace the single move commands by the move command with the correct order
				TransactionCommands = sameNodeMoveCmds.Concat(TransactionCommands.Except(sameNodeMoveCmds)).ToList();
			}

			int idx = -1;
			bool bFixMoveBackup = false;
			var autoCellMerge = new Dictionary<BoxElement, int[]>();
			// Several commands are grouped into one undo step; a single command runs without a
			// group because using accepts null.
			using (TransactionCommands.Count > 1 ? CmdStack.StartCommandGroup(App.Properties.Resources.strMeasurementElementChanged) : null)
			{
				// Now add & let execute all commands
				for (var i = 0; i < TransactionCommands.Count; i++)
				{
					CmdBase cmd = (CmdBase)TransactionCommands[i];

					switch (cmd)
					{
						case CmdMoveNode moveCmd:
						{
							// use cmdindexchanged instead of cmdmove if parent is not changed, etc. to avoid "override" handling of the charswitch for fixing/locking when moving between containers
							var elementToMove = moveCmd.ElementToMove as MeasurementElement;
							int oldIdx = elementToMove.getParentIndex();
							// Container lists on either side of the move are noted so their Height
							// and Size changes in the same transaction are skipped.
							Control ctrlMoved = FindNORREFENControl(elementToMove).NORREFENControl;
							if (moveCmd.OldParent is MeasurementContainerListElement ctlistelt)
								dropElements.Add(ctlistelt);
							if (moveCmd.NewParent is MeasurementContainerListElement newlistelt)
								dropElements.Add(newlistelt);

							// The target index is taken once, from the first move's control
							// position in its parent's Controls collection.
							if (idx < 0)
							{
								idx = ctrlMoved.Parent.Controls.IndexOf(ctrlMoved);
								// When a same-parent multi move goes to a higher index, idx is
								// raised by the move count minus one and then held, so every
								// element gets the same target; three moves with oldIdx 1 and
								// control index 4 all target 6.
								if (moveCmd.OldParent == moveCmd.NewParent &&
										sameNodeMoveCmds.Count() > 1 && oldIdx < idx)
								{
									bFixMoveBackup = true;
									idx += sameNodeMoveCmds.Count() - 1;
								}
							}

							// A move within the same parent becomes an index change; otherwise a
							// new move command to the new parent at idx replaces the recorded one.
							// Without the hold above, idx rises by one per element, giving 4, 5,
							// 6.
							cmd = moveCmd.OldParent != moveCmd.NewParent ? new CmdMoveNode(moveCmd.NewParent, elementToMove, idx) : new CmdIndexChanged(elementToMove, oldIdx, idx);
							if (!bFixMoveBackup)
								idx++;
							break;
						}

						case CmdValueChanged valueCmd:
						{
							if (dropElements.Contains(valueCmd.Object) && (valueCmd.Name == "Height" || valueCmd.Name == "Size"))
								continue; // don't have to process widths/heights here

							// In a multi-command transaction, AutoCellWidth changes on one object
							// are merged. The first change is held back when a later one for the
							// same object follows. Each later change keeps
							// the first change's [0] entry and takes its own [1] entry. So [40,60]
							// followed by [55,90] is stored as [40,90].
							if (TransactionCommands.Count > 1 && valueCmd.Name == "AutoCellWidth")
							{
								// The first AutoCellWidth change of an object is stored; if a
								// later change for the same object follows, this one is skipped
								// and never reaches the command stack.
								if (!autoCellMerge.TryGetValue(valueCmd.Object, out var lastW))
								{
									autoCellMerge[valueCmd.Object] = lastW = (int[])valueCmd.NewValue;
									if (TransactionCommands.Skip(i + 1).OfType<CmdValueChanged>().Any(x => x.Object == valueCmd.Object && x.Name == "AutoCellWidth"))
										continue;
								}
								else
									valueCmd.NewValue = new[] { lastW[0], ((int[])valueCmd.NewValue)[1] };
							}

							break;
						}
					}

					// Every command that was not skipped is executed here and then checked for a
					// parent that may have become empty.
					CmdStack.add(cmd, true);
					AddToDeletion(cmd);
				}

				// Only containers flagged to vanish with their last child and now without children
				// are removed, inside the same undo group.
				foreach (MeasurementElement el in deleteContainers.Where(x => x.RemoveWhenRemovingLastChild && x.ChildElements.Count == 0))
				{
					// delete no longer needed containers after a move
					CmdRemoveNode removeCmd = new CmdRemoveNode(el, el.Parent, false);
					CmdStack.add(removeCmd, true);
				}
			}
			TransactionCommands = null;
		}

		private void mDesigner_TransactionOpened(object sender, EventArgs e)
		{
			// Opening a transaction starts an empty list, so addToTransactionList collects instead
			// of executing.
			TransactionCommands = new List<ICmd>();
		}

		private void mDesigner_DragEnter(object sender, DragEventArgs e)
		{
			mMouseButtonDrop = Control.MouseButtons;
			// Only data view elements and toolbox items can be dropped; anything else gets no drop
			// effect.
			e.Effect = (IsFromDataView(e) || IsFromToolBox(e)) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void mDesigner_DragDrop(object sender, DragEventArgs dragArgs)
		{
			// must acquire payload BEFORE any kind of invocation. Otherwise the context is disposed (and null) at the time the lambda is called.
			var elementsToDrop = dragArgs.Data.GetData(typeof(BoxElementSet)) as BoxElementSet ?? null;
			var addCount = elementsToDrop?.Count ?? 1;
			if (!checkAddControlToSheetPossible(addCount))
				return;

			// The drop point is converted to frame client coordinates and then shifted by the
			// scroll offset to model coordinates.
			Point location = mDesignerFrame.PointToClient(new Point(dragArgs.X, dragArgs.Y));
			location = ScrollMgr.GetLocation(mDesignerFrame, location);
			// The drop is finished asynchronously; exceptions inside are logged rather than thrown
			// back into the drag and drop call.
			this.BeginInvoke(dragArgs, (o, e) =>
			{
				try
				{
					if (elementsToDrop != null)
					{
						// A right-button drag opens a menu in which the user picks the toolbox
						// type for the dropped elements; any earlier menu controller is disposed
						// first.
						if (mMouseButtonDrop == MouseButtons.Right)
						{
							dragDropController?.Dispose();
							dragDropController = new DragDropMenuController(elementsToDrop, GetView<BaseView>().Toolbox)
							{
								DragDropMenuHandler = (manager, elements, toolboxElement) =>
									 AddElements(elements, location, toolboxElement.GetType(), null)
							};
							dragDropController.ShowDragDropMenu();
						}
						else
						{
							AddElements(elementsToDrop, location, null, null);
						}
					}
					else if (e.Data.GetData(typeof(ToolDataItem)) is ToolDataItem item)
					{
						AddToolboxElement(item.Item.GetType(), location);
					}
				}
				catch (Exception exception)
				{
					RcLogger.Error(this, exception);
				}
			});
		}

		private void mDesigner_PropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
		{
			// Runtime and layout properties are ignored, as are all changes during a sync and
			// changes to null values.
			if (mDesigner == null || InEvents || e.Object == null || e.PropertyName == null || e.PropertyName == "Value" || e.PropertyName == "Cursor" ||
				e.PropertyName == "Capture" || e.PropertyName == "Parent" || e.PropertyName == "ClientSize" || e.PropertyName == "AllowDrop" || e.PropertyName == "Visible" || e.NewValue == null)
				return;

			// Only properties of widgets that belong to a wrapper are written back to the model.
			if (NORREFENBase.getMatching(e.Object) is not NORREFENBase ctrl)
				return;

			object valueObject = e.NewValue;

			// positions are handled in local space (relative to parent) in designer, but in screen space for model. Remap.
			if (e.Object is Control ctrl2 && e.PropertyName == "Location")
				valueObject = ScrollMgr.GetLocation(ctrl2.Parent, (Point)e.NewValue);

			// FromDesigner makes ElementUpdate ignore the model notifications that this write
			// triggers.
			using (new UseDirection(Direction.FromDesigner))
			{
				ctrl.SetPropertyFromCtrl(e.Object, e.PropertyName, valueObject);
			}
		}

		private void mDesigner_SelectedControlsChanged(object sender, EventArgs e)
		{
			if (!isVisible())
				return;

			// An empty designer selection selects the page itself in the model.
			mSelectedContainer = null;

			if (mDesigner.SelectedControls.Count == 0)
			{
				BoxElement.mBox.selectedBoxElement(this, BoxElement);
				return;
			}

			// move newly selected control to front only if single select
			// multiselect move messes up zorder as mouse definitely will leave the designer
			if (mDesigner.SelectedControls.Count == 1 && !(mDesigner.SelectedControls[0].Parent is Panel))
				mDesigner.SelectedControls[0].BringToFront();

			var selectedElements = new BoxElementSet();
			foreach (Control ctrl in mDesigner.SelectedControls)
			{
				// if contained in measuremntcontainerlist, parent is measurementlistpanel. In this case acxctrl is in parent's parent.
				if (((ctrl is Panel) ? ctrl.Parent.Tag : ctrl.Tag) is NORREFENBase norrefenCtrl)
				{
					// A selected container, chars container or oscilloscope becomes the target for
					// later keyboard drops; with several selected, the last one in selection order
					// wins.
					if (norrefenCtrl is NORREFENContainer || norrefenCtrl is NORREFENCharsContainer || norrefenCtrl is NORREFENOscilloscope)
						mSelectedContainer = norrefenCtrl;
					selectedElements[norrefenCtrl.MeasurementElement] = null;
				}
			}

			BoxElement.mBox.selectedBoxElementSet(this, selectedElements);
		}

		private void mDesigner_ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DynamicContextMenuStrip contextMenu = (DynamicContextMenuStrip)mDesigner.ContextMenuStrip;
			// The menu is rebuilt from the page's measuring items on each opening; an empty result
			// cancels the opening.
			contextMenu.SuspendLayout();
			contextMenu.DisposeItems();
			contextMenu.Items.AddRange(BoxElement.getCMItems(RibbonPageType.Measuring).ToArray());
			contextMenu.removeDuplicateSeparators();
			contextMenu.ResumeLayout();

			e.Cancel = mDesigner.ContextMenuStrip.Items.Count == 0;
		}

		/// <summary>
		/// Linear search over all designer children; returns null when there is no designer or no
		/// wrapper for the element.
		/// </summary>
		internal NORREFENBase FindNORREFENControl(MeasurementElement element)
		{
			return getNORREFENControls().FirstOrDefault(x => x.MeasurementElement == element);
		}

		/// <summary>
		/// Handles a keyboard shortcut pressed on this page, including shortcuts bound to macro buttons.
		/// </summary>
		/// <param name="keyData">Key combo pressed by the user.</param>
		/// <returns>True, if the shortcut was handled.</returns>
		public bool processShortCut(Keys keyData)
		{
			// Without a designer no shortcut is handled, so the key passes on.
			if (mDesigner == null)
				return false;

			// shortcuts change when controls are in edit mode
			if (mDesigner.SelectedControls.Count == 1 && mDesigner.SelectedControls[0] is IRaceConControl conEdit)
			{
				// A selected control in edit mode keeps its keys: false lets the key reach the
				// control, and its input keys are reported as handled here.
				if (conEdit.Selected)
					return false;

				if (conEdit is IEditingControl edit && edit.IsInputKey(keyData))
					return true;
			}

			bool isReadOnly = page.isDesignModeLocked(false) || page.IsProtected(false);

			switch (keyData)
			{
				case Keys.Tab:
				// Tab and Shift+Tab are consumed even on a read-only page, where they do nothing.
				case Keys.Tab | Keys.Shift:
					if (!isReadOnly)
					{
						Control ctrl = mDesigner.SelectedControls.FirstOrDefault();
						bool isPrev = keyData != Keys.Tab;

						// get all children and select next/previous. Some of the controls might already have been removed from the designer
						List<Control> ctrls = new List<Control>();
						mDesignerFrame.getChilds(ctrls);
						// Container lists themselves are left out of the tab order; their child
						// controls stay in it.
						List<Control> sortedChildren = ctrls.Where(x => x.Tag is NORREFENBase ctrlBase && !(ctrlBase.MeasurementElement is MeasurementContainerListElement)).ToList();
						// Controls are ordered top to bottom, then left to right, so for Y 10, 10,
						// 40 and X 50, 20, 0 the order is (20,10), (50,10), (0,40).
						sortedChildren.Sort((x, y) => x.Location.Y == y.Location.Y ? x.Location.X - y.Location.X : x.Location.Y - y.Location.Y);

						NORREFENBase ctrlNewSel = null;
						int index;
						if ((index = sortedChildren.IndexOf(ctrl)) >= 0)
						{
							// Navigation wraps: Tab from the last control goes to index 0,
							// Shift+Tab from index 0 goes to the last one; with no current control
							// in the list the first one is chosen.
							index = isPrev ? ((index - 1 >= 0) ? index - 1 : sortedChildren.Count - 1) : ((index + 1 < sortedChildren.Count) ? index + 1 : 0);
							ctrlNewSel = sortedChildren[index].Tag as NORREFENBase;
						}
						else
							ctrlNewSel = sortedChildren.FirstOrDefault()?.Tag as NORREFENBase;
						// Selection goes through the model, which then drives the designer
						// selection through ElementSelect.
						if (ctrlNewSel != null)
							BoxElement.mBox.selectedBoxElement(null, ctrlNewSel.MeasurementElement);
					}
					return true;

				case Keys.A | Keys.Control:
					if (!isReadOnly)
						SelectAll();
					return true;

				case Keys.B | Keys.Control:
					// The format shortcuts act on the selection controller's current elements and
					// are not blocked on a read-only page.
					switchFormat(ValueObjectType.Bin);
					return true;

				case Keys.H | Keys.Control:
					switchFormat(ValueObjectType.Hex);
					return true;

				case Keys.D | Keys.Control:
					switchFormat(ValueObjectType.Dec);
					return true;

				case Keys.W | Keys.Control:
					switchFormat(ValueObjectType.Scaling);
					return true;

				case Keys.T | Keys.Control:
					toggleFormat();
					return true;

				case Keys.X | Keys.Control:
					BoxElement.mBox.menuHandlerCut(this, EventArgs.Empty);
					return true;

				case Keys.Delete:
					BoxElement.mBox.menuHandlerDelete(this, EventArgs.Empty);
					return true;
			}

			// Keys not bound above are tried as macro shortcuts.
			return handleMacros(keyData);
		}

		private bool handleMacros(Keys keyData)
		{
			// The lists are walked from last to first, so for a shared shortcut the earliest
			// element wins; macros are entered after buttons and so override buttons with the same
			// shortcut.
			var measElementByKey = new Dictionary<Shortcut, MeasurementElement>();
			var buttonElements = BoxElement.getBoxElementList<MeasurementButtonElement>();
			for (int i = buttonElements.Count - 1; i >= 0; i--)
				measElementByKey[buttonElements[i].ShortCut] = buttonElements[i];

			var macroElements = BoxElement.getBoxElementList<MeasurementLoggerMacro>();
			for (int i = macroElements.Count - 1; i >= 0; i--)
				measElementByKey[macroElements[i].ShortCut] = macroElements[i];

			foreach (var pair in measElementByKey)
			{
				Shortcut key = pair.Key;
				// Shortcut and Keys are compared by numeric value; only a button wrapper on this
				// sheet can run the macro.
				if ((int)key == (int)keyData && FindNORREFENControl(pair.Value) is NORREFENButton ctrl)
				{
					ctrl.executeMacro();
					return true;
				}
			}

			return false;
		}

		private void SelectAll()
		{
			// if currently selected control is a MeasurementContainerListElement panel, select all its child controls
			// else, select all norrefen controls that belong to this page

			NORREFENBase ctrl = mDesigner.SelectedControls.FirstOrDefault(x => x.Tag is NORREFENBase)?.Tag as NORREFENBase;
			// When the first selected wrapper sits in a container list, all controls on that
			// list's panel are selected instead of the page.
			if (ctrl?.MeasurementElement.Parent is MeasurementContainerListElement)
			{
				// in case of measurementcontainerlists, parent is measurementlistpanel. In this case acxctrl is in parent's parent.
				var ctrlParent = (NORREFEN.Ixdalin.Controls.Panel)ctrl.NORREFENControl.Parent;
				mDesigner.SelectControls(ctrlParent.Controls.Cast<Control>().ToArray());
				return;
			}

			// Otherwise every control whose element is a direct child of the page is selected,
			// nested ones excluded.
			var otherCtrls = getNORREFENControls().Where(x => x.MeasurementElement.Parent == page).Select(x => x.NORREFENControl);
			mDesigner.SelectControls(otherCtrls.ToArray());
		}

		// invert showgrid and snap to grid
		public void btnCMArrangementShowGrid_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool showGrid;
			// Grid display and snapping are toggled together and saved to the settings.
			Designer.SnapToGrid = showGrid = Designer.ShowGrid = !Designer.ShowGrid;
			RcSettings.Default.ShowGrid = showGrid;
		}

		/// <summary>
		/// Index 0 is treated as front: to front moves toward 0, to back toward the last index, one
		/// step or all the way, and all changes form a single undo step.
		/// </summary>
		public void SendControlsToBackOrFront(IEnumerable<Control> controls, BoxElement parentElement, bool toFront, bool oneStep)
		{
			List<ICmd> changeIndex = new List<ICmd>();
			foreach (var ctrl in controls)
			{
				NORREFENBase baseCtrl = ctrl.Tag as NORREFENBase;
				if (baseCtrl == null || baseCtrl.MeasurementElement.Parent is MeasurementContainerListElement) // don't allow listbox content to be sent back/front
					continue;

				int oldIndex = baseCtrl.MeasurementElement.Parent.ChildElements.IndexOf(baseCtrl.MeasurementElement);
				int newIndex = toFront ? (oneStep ? oldIndex - 1 : 0) : (oneStep ? oldIndex + 1 : parentElement.ChildElements.Count - 1);
				// The target is clamped to the parent's child range, so one step forward from
				// index 0 stays 0 and adds no command.
				newIndex = Math.Min(parentElement.ChildElements.Count - 1, Math.Max(0, newIndex));
				if (!object.Equals(oldIndex, newIndex))
					changeIndex.Add(new CmdIndexChanged(baseCtrl.MeasurementElement, oldIndex, newIndex));
			}

			if (changeIndex.Count > 0)
			{
				var text = toFront ? App.Properties.Resources.strMeasToFront : App.Properties.Resources.strMeasToBack;
				CmdStack.add(new CmdActionList(changeIndex, text), true);
			}
		}

		private void RegisterAllMeasuringDevices()
		{
			// Subscribes to every device that currently measures a channel of this sheet, so a
			// controller change can restart measurement.
			foreach (var measurement in MeasurementChannels.Measurements)
			{
				var device = measurement.GetMeasuringDevice();
				if (device != null && measuringDevices.Add(device))
					device.DeviceControllerChanged += HandleDeviceControllerChanged;
			}
		}

		private void UnregisterAllMeasuringDevices()
		{
			foreach (var device in measuringDevices)
				device.DeviceControllerChanged -= HandleDeviceControllerChanged;

			measuringDevices.Clear();
		}

		private void HandleDeviceControllerChanged(object sender, EventArgs e)
		{
			// Measurement is restarted only if it was running when the controller changed.
			bool measurementActive = MeasurementActive;
			stopMeasurement();

			if (measurementActive)
				startMeasurement();
		}

		/// <summary>
		/// Validates requested per-channel values against each device before applying them;
		/// channels without a measuring device are ignored.
		/// </summary>
		public void CheckAndProcessRateAvailability(IDictionary<Channel, int> selectedChannels)
		{
			var deviceChannels = new List<Tuple<Device, KeyValuePair<Channel, int>>>(selectedChannels.Count);
			foreach (var x in selectedChannels)
			{
				var device = x.Key.GetMeasuringDevice();
				if (device != null)
					deviceChannels.Add(Tuple.Create(device, x));
			}

			var channelsWithUnsupportedRates = new HashSet<Channel>(deviceChannels.GroupBy(t => t.Item1, t => t.Item2).SelectMany(g =>
			{
				var device = g.Key;
				var deviceController = device.DeviceController;
				// A device without a controller reports size 0, which flags all of its channels.
				var daqListSize = deviceController?.GetDAQListSize() ?? 0;

				// A channel is flagged when its requested value is not below the device's DAQ list
				// size: with size 4, value 4 is flagged and value 3 is kept.
				return g.Where(kvp => daqListSize <= kvp.Value);
			}).Select(kvp => kvp.Key));

			if (channelsWithUnsupportedRates.Any())
			{
				MessageBox.Show(this, App.Properties.Resources.strMeasRateFail, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			// Flagged channels are dropped and the rest are grouped into one dictionary per
			// device.
			var deviceChannelsToCheck = deviceChannels.Where(t => !channelsWithUnsupportedRates.Contains(t.Item2.Key))
					.GroupBy(t => t.Item1, t => t.Item2, (device, channels) => Tuple.Create(device, channels.ToDictionary(kvp => kvp.Key, kvp => kvp.Value)));

			var availabilityResult = new List<MeasuringDeviceController.AvailabilityResult>();
			foreach (var deviceData in deviceChannelsToCheck)
			{
				// The device's other measured channels, without the ones being changed, are passed
				// along with the new selection to the availability check.
				var otherChannels = MeasurementChannels.GetMeasuredChannels(deviceData.Item1);
				foreach (var kvp in deviceData.Item2)
				{
					otherChannels.Remove(kvp.Key);
				}

				var availableChannels = deviceData.Item1.DeviceController?.CheckRateAvailablility(otherChannels, deviceData.Item2);

				// A null result from any device aborts the whole change after a message, so no
				// rates are applied at all.
				if (availableChannels == null)
				{
					MessageBox.Show(this, App.Properties.Resources.strMeasRateSelectionExceedsResources, App.Properties.Resources.strChangeMeasRateTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				availabilityResult.AddRange(availableChannels);
			}

			var allSelectedChannels = deviceChannelsToCheck.SelectMany(t => t.Item2).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			ProcessRateAvailabilityResult(allSelectedChannels, availabilityResult);
		}

		/// <summary>
		/// Turns the requested rates, and any fallbacks the user accepts, into
		/// DesiredMeasurementRate changes on every element of this page that references the
		/// channel.
		/// </summary>
		private void ProcessRateAvailabilityResult(IDictionary<Channel, int> selectedChannels, List<MeasuringDeviceController.AvailabilityResult> availabilityResult)
		{
			List<ICmd> cmdList = new List<ICmd>();

			void SetNewRate(Channel channel, int newRate, IEnumerable<SingleChannelReference> elements)
			{
				foreach (var measurement in elements)
				{
					var collectElement = measurement as MeasurementZGChartElement.ChartMeasurement;
					if (collectElement != null)
					{
						cmdList.Add(new CmdValueChanged(collectElement, "DesiredMeasurementRate", collectElement.DesiredMeasurementRate, newRate));
						continue;
					}

					var singleElement = measurement as MeasurementElement;
					if (singleElement != null)
					{
						cmdList.Add(new CmdValueChanged(singleElement, "DesiredMeasurementRate", singleElement.DesiredMeasurementRate, newRate));
					}
				}
			}

			// Elements without a channel reference are skipped; the rest are grouped per
			// referenced channel.
			Dictionary<Channel, List<SingleChannelReference>> elementsPerChannel = BoxElement.getBoxElementList<SingleChannelReference>()
				.Where(x => x.getRefElement<Channel>() != null)
				.GroupBy(x => x.getRefElement<Channel>())
				.ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

			if (availabilityResult.Count > 0)
			{
				using (MeasurementRateChangeDlg availDlg = new MeasurementRateChangeDlg(availabilityResult))
				{
					var result = availDlg.ShowDialog(this);
					// Cancel discards everything, including rates for channels without conflicts.
					if (result == DialogResult.Cancel)
						return;

					switch (result)
					{
						// Yes keeps the selection and moves the replaced channels to the fallback
						// rate.
						case DialogResult.Yes:
							foreach (var ar in availabilityResult)
							{
								foreach (var channel in ar.ReplacedChannels)
								{
									if (elementsPerChannel.TryGetValue(channel, out List<SingleChannelReference> elements))
									{
										SetNewRate(channel, ar.FallbackRate, elements);
									}
								}
							}
							break;

						// No drops the selected channel from the selection and gives it the
						// fallback rate instead.
						case DialogResult.No:
							// this is only working if there is a single non conflicting availabilityresult
							foreach (var ar in availabilityResult)
							{
								selectedChannels.Remove(ar.SelectedChannel);

								if (elementsPerChannel.TryGetValue(ar.SelectedChannel, out List<SingleChannelReference> elements))
								{
									SetNewRate(ar.SelectedChannel, ar.FallbackRate, elements);
								}
							}
							break;
					}
				}
			}

			foreach (var kvp in selectedChannels)
			{
				if (elementsPerChannel.TryGetValue(kvp.Key, out List<SingleChannelReference> elements))
				{
					SetNewRate(kvp.Key, kvp.Value, elements);
				}
			}

			if (cmdList.Count == 0)
				return;

			// All rate changes become one undo step named after the page's parent and the page.
			var name = BoxElement.Parent.Name + "/" + BoxElement.Name;
			CmdStack.add(new CmdActionList(cmdList, string.Format(App.Properties.Resources.strRatesChg, name)), true);
		}

		private void BusloadCheck()
		{
			StringBuilder sbLoadError = new StringBuilder();

			// The flag is cleared first, so a failed check shows its message once per change
			// rather than on every idle tick.
			IsDAQListChanged = false;
			var measDevices = MeasurementChannels.GetMeasuringDevices();
			foreach (var measDevice in measDevices)
			{
				Device device = measDevice.Key;
				// Only XCP devices on CAN with a configured bus load limit are checked;
				// uint.MaxValue means no limit.
				if (device.GetDeviceConfiguration() is XCPConfiguration cfg && cfg.Media == MediaTypes.Can && cfg.MaxBusLoad != uint.MaxValue)
				{
					var measMap = new Dictionary<Channel, int>();
					foreach (var meas in measDevice.Value)
					{
						if (meas.Measurement is Channel ch)
							measMap[ch] = meas.MeasRate;
					}

					// A load above 100 means the limit is exceeded; the message shows the excess,
					// so a load of 112.5 reads as exceeded by 12.5%.
					if (device.DeviceController?.GetBusLoad(measMap) is float ft && ft > 100f)
					{
						sbLoadError.AppendLine(string.Format("CAN Bus Load for {0} exceeded by {1:f1}%, Maximum: {2}% of {3}!",
								device, ft - 100f, cfg.MaxBusLoad, MeasurementRatesDlg.GetBaudrateStr(cfg)));
					}
				}
			}

			if (sbLoadError.Length > 0)
			{
				_ = MessageBox.Show(this, sbLoadError.ToString(), Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		#endregion Methoden

		/// <summary>
		/// Clearing mInitialized stops onIdle work, and the settings handler is removed so the
		/// long-lived settings object no longer refers to this sheet.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mInitialized = false;
				RcSettings.Default.PropertyChanged -= Default_PropertyChanged;
				releaseDesigner();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			components = new System.ComponentModel.Container();
			// 
			// NORREFENMeasurementSheet
			// 
			Name = "NORREFENMeasurementSheet";
			ResumeLayout(false);
		}

		#region Hilfsklassen

		// automatic undo of scroll position
		private sealed class ScrollMgr : IDisposable
		{
			/// <summary>
			/// Scrolls the frame to the origin for the lifetime of a using block and restores the
			/// offset on dispose, with layout and drawing suspended in between.
			/// </summary>
			private readonly ScrollableControl ScrollCtrl;
			private Point RestorePos;

			public ScrollMgr(ScrollableControl scrollCtrl)
			{
				ScrollCtrl = scrollCtrl;
				// Nothing is suspended or stored when the frame is not scrolled, and Dispose then
				// does nothing, so suspend and resume always come in pairs.
				if (ScrollCtrl.AutoScrollPosition != Point.Empty)
				{
					RestorePos = ScrollCtrl.AutoScrollPosition;
					ScrollCtrl.SuspendDrawing();
					ScrollCtrl.SuspendLayout();
					ScrollCtrl.AutoScrollPosition = Point.Empty;
				}
			}

			void IDisposable.Dispose()
			{
				if (RestorePos != Point.Empty)
				{
					// AutoScrollPosition is read as negative values but set with positive ones,
					// hence the negation.
					ScrollCtrl.AutoScrollPosition = new Point(-RestorePos.X, -RestorePos.Y);
					ScrollCtrl.ResumeLayout();
					ScrollCtrl.ResumeDrawing(true);
				}
			}

			/// <summary>
			/// Adds the scroll offset of an auto-scrolling control: with AutoScrollPosition
			/// (0,-120), point (10,20) becomes (10,140). Other controls return the point unchanged.
			/// </summary>
			public static Point GetLocation(Control ctrl, Point location)
			{
				Point newLocation = location;
				if (ctrl is ScrollableControl Scrollable && Scrollable.AutoScroll)
				{
					// positions are handled in local space (relative to parent) in designer, but in screen space for model/gui. Remap.
					var ScrollOffset = new Point(-Scrollable.AutoScrollPosition.X, -Scrollable.AutoScrollPosition.Y);
					newLocation.Offset(ScrollOffset);
				}
				return newLocation;
			}
		}

		private enum Direction
		{
			None,
			ToDesigner,
			FromDesigner,
		}

		private sealed class UseDirection : IDisposable
		{
			/// <summary>
			/// Sets the shared direction for the lifetime of a using block; Dispose always sets
			/// None, not the value before.
			/// </summary>
			public UseDirection(Direction dir)
			{
				UpdateDirection = dir;
			}

			void IDisposable.Dispose()
			{
				UpdateDirection = Direction.None;
			}
		}

		internal bool checkAddControlToSheetPossible(int addCount)
		{
			// get total count of all controls in tree
			var folderContainer = BoxElement.getParent<MeasurementFolderContainer>();
			// The limit counts all measurement elements in the whole folder container, not just
			// this page.
			var allBoxElements = folderContainer.getBoxElementList<MeasurementElement>();

			// if a maximum isnt reached the control can be added
			if ((allBoxElements.Count + addCount) <= RcSettings.Default.MeasurementSheetControlsLimit)
				return true;

			string exceedMessage = string.Format(App.Properties.Resources.strMaxCntMeasPage, RcSettings.Default.MeasurementSheetControlsLimit);
			RcLogger.Warn(typeof(NORREFENMeasurementSheet), exceedMessage);

			TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strErrAddToMeasPage,
																			exceedMessage, App.Properties.Resources.strErrAddToMeasPageHint, TaskDialogButtons.OK, SysIcons.Error, false);
			return false;
		}
		#endregion

		/// <summary>
		/// Returns the wrappers of all controls in the designer, nested ones included; empty when
		/// no designer exists.
		/// </summary>
		private IEnumerable<NORREFENBase> getNORREFENControls()
		{
			if (mDesigner == null)
				return Enumerable.Empty<NORREFENBase>();

			var list = new List<Control>();
			mDesigner.getChilds(list);
			return list.Where(c => c.Tag is NORREFENBase).Select(c => (NORREFENBase)c.Tag);
		}

		private static bool IsFromDataView(DragEventArgs dropObject) => dropObject.Data.GetDataPresent(typeof(BoxElementSet));
		private static bool IsFromToolBox(DragEventArgs dropObject) => dropObject.Data.GetDataPresent(typeof(ToolDataItem));

		/// <summary>
		/// Cycles each selected formatted element Hex to Dec to Bin to Scaling to Hex; other
		/// formats are skipped, and the undo text names the last format computed.
		/// </summary>
		private static void toggleFormat()
		{
			var cmdList = new List<ICmd>();
			ValueObjectType newFormat = default(ValueObjectType);

			foreach (var item in SelectionController.SelectedElements.Keys.OfType<MeasurementElementFormat>())
			{
				switch (item.Format)
				{
					case ValueObjectType.Hex:
						newFormat = ValueObjectType.Dec; // hex to dec
						break;

					case ValueObjectType.Dec:
						newFormat = ValueObjectType.Bin;  // dec to bin
						break;

					case ValueObjectType.Bin:
						newFormat = ValueObjectType.Scaling; // bin to scaling
						break;

					case ValueObjectType.Scaling:
						newFormat = ValueObjectType.Hex;  // scaling to hex
						break;

					default:
						continue;
				}
				if (item.Format != newFormat)
					cmdList.Add(new CmdValueChanged(item, "Format", item.Format, newFormat));
			}

			// generate cmd
			if (cmdList.Count > 0)
			{
				var cmdText = string.Format(App.Properties.Resources.strChangedElementFormatTo, EnumDesc.GetDescription(newFormat));
				CmdStack.add(new CmdActionList(cmdList, cmdText), true);
			}
		}

		/// <summary>
		/// Sets the given format on every selected formatted element that differs from it, as one
		/// undo step; nothing is recorded when none differ.
		/// </summary>
		private static void switchFormat(ValueObjectType format)
		{
			var cmdList = new List<ICmd>();
			foreach (var item in SelectionController.SelectedElements.Keys.OfType<MeasurementElementFormat>().Where(x => x.Format != format))
				cmdList.Add(new CmdValueChanged(item, "Format", item.Format, format));

			// generate cmd
			if (cmdList.Count > 0)
			{
				var cmdText = string.Format(App.Properties.Resources.strChangedElementFormatTo, EnumDesc.GetDescription(format));
				CmdStack.add(new CmdActionList(cmdList, cmdText), true);
			}
		}
	}
}
