/*
 * Hosts one measurement page as an editable design surface: each supported measurement element of
 * the page gets a NORREFENBase wrapper around a display control, and the model and the designer
 * are kept in step in both directions. Model changes reach the sheet through ElementUpdate and
 * ElementSelect. Designer edits go the other way as commands, collected between the designer's
 * TransactionOpened and TransactionClosed events and pushed onto the command stack. The static
 * InEvents flag is raised around each direction so the other side's handlers do not echo a change
 * back. Costly follow-up work is only flagged from events and done later in onIdle; cyclic value
 * refresh runs from the update timer, and the ribbon is fed through the IRibbonContentProvider
 * members. The designer is created when the sheet first becomes visible and may be released again
 * when it is hidden while the process holds many USER objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using NORREFEN.Ixdalin.Designer.Common;
using App.Properties;
using Common.Logging;
using DevExpress.XtraBars;
using GardeVik;
using GardeVik.Win32;
using GardeVik.Win32.Constants;
using GardeVik.Win32.Structs;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.Measurement;
using ObmeTor.GuiLayer.Ribbon;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using BoxElementList = RaceCon.Model.BoxElement.BoxElementList;
using Button = NORREFEN.Ixdalin.Controls.Button;
using Container = NORREFEN.Ixdalin.Controls.Container;
using Label = NORREFEN.Ixdalin.Controls.Label;
using Panel = NORREFEN.Ixdalin.Controls.Panel;
using PictureBox = NORREFEN.Ixdalin.Controls.PictureBox;
using DesignerTransactionCloseEventArgs = System.ComponentModel.Design.DesignerTransactionCloseEventArgs;
using DesignerTransactionCloseEventHandler = System.ComponentModel.Design.DesignerTransactionCloseEventHandler;

namespace RaceCon.GuiLayer
{
	public sealed partial class NORREFENMeasurementSheet : NORREFENMeasurementBaseSheet, ISupportsKeyboardDrop, IRibbonContentProvider, ICmdStackObserver
	{
		#region fields

		/// <summary>
		/// These static flags are shared by every sheet instance and the NORREFEN wrappers. They are
		/// plain booleans set and cleared around operations on the UI thread.
		/// </summary>
		internal static bool InEvents = false;
		/// <summary>
		/// beginUpdateCtrl sets InUpdate and endUpdateCtrl clears it. It is a single boolean, not a
		/// counter, so the first endUpdateCtrl clears it no matter how many beginUpdateCtrl calls
		/// came before.
		/// </summary>
		internal static bool InUpdate = false;
		/// <summary>
		/// True only while addElementLABL or addElementMEAS asks the page to create elements.
		/// createBasicNORREFENControl passes the current value to every NORREFENCharsContainer it
		/// builds.
		/// </summary>
		internal static bool InInitialCreate = false;

		/// <summary>0: measuring, 1: stopped</summary>
		private static readonly Image[] mMeasuringStateImgs = { Resources.rcfl_calmeas_meas_measuring_32px, Resources.rcfl_calmeas_meas_measuring_stop_32px };

	    /// <summary>
	    /// Fixed at construction. When true, the designer is read-only, the grid is off,
	    /// measurement starts whenever the sheet becomes visible whatever AutoStartMeasuring says,
	    /// and visibility changes do not flag a ribbon refresh.
	    /// </summary>
	    private readonly bool mIsRaceMode;
		/// <summary>
		/// Ribbon content for the current designer selection. mDesigner_SelectedControlsChanged
		/// hides it and replaces it on each selection change, and OnRibbonProviderVisibility shows
		/// or hides it together with the sheet. It is null until the first non-empty selection.
		/// </summary>
		private IRibbonContentProvider mProvidersSelected = null;

		/// <summary>
		/// These flags are set from event handlers and consumed in onIdle. onIdle clears each flag
		/// before doing its work, so several events between two idle ticks cause only one update.
		/// </summary>
		private bool mForceUpdateDiffCount = false;
		private bool mForceUpdateCharProps = false;
		/// <summary>
		/// Set by ElementUpdate when a device is removed and the vehicle has no devices left.
		/// onIdle then switches the ribbon to the system overview.
		/// </summary>
		private bool mForceChangeToSysOV;
		private bool mUpdateRibbon = false;

		/// <summary>
		/// Holds the drop menu controller of the last right-button drop only weakly. Before a new
		/// controller is stored, and in unregisterDesignerEvents, the old target is disposed if it
		/// is still alive.
		/// </summary>
		private WeakReference dragDropController = null;
		/// <summary>
		/// Nesting depth of command stack action lists. Example: two nested lists start, so the
		/// value is 2; an element changed inside is queued. When the inner list ends the value is 1
		/// and nothing happens; when the outer one ends it is 0 and the queue is flushed.
		/// </summary>
		private int actionListStartedGuard = 0;

	    /// <summary>
	    /// One ribbon button per measurement element type the "change to" menu can offer. The
	    /// constructor stores each type in its button's Tag, which btnChangeToNew_ItemClick reads
	    /// back, and refreshCopyToNew looks the buttons up by the types an element reports. The
	    /// sheet owns these buttons and disposes them in Dispose.
	    /// </summary>
	    private readonly Dictionary<Type, BarButtonItem> measurementElementAlternatives = new Dictionary<Type, BarButtonItem>
	    {
	        {typeof (MeasurementGaugeElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVCircularGauge, Resources.gauge_16) },
	        {typeof (MeasurementHorizBargraphElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVHorzGauge, Resources.horiz_bargraph_16) }, 
	        {typeof (MeasurementTempElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVTempGauge, Resources.temp_16) }, 
	        {typeof (MeasurementVertBargraphElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVVertGauge, Resources.vertical_bargraph_16) }, 
	        {typeof (MeasurementNumericElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVNumGauge, Resources.numeric_indicator_16) }, 
	        {typeof (MeasurementChannelElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVMeasLabel, Resources.muv_element_01_16x16) }, 
	        {typeof (MeasurementBitElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVBitLED, Resources.fehlerbit_element_16x16) },
	        {typeof (MeasurementZGChartElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuvOsci, Resources.chart_element_16x16) },
	        {typeof (MeasurementKnobElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strMuVKnob, Resources.knob_16) },
            {typeof (MeasurementNumericUpDownElement), RibbonContentManager.Instance.RibbonResources.CreateButton<BarButtonItem>(Resources.strValue, Resources.muv_element_02_16x16) }
	    };

		/// <summary>
		/// Elements whose update waits for the outermost action list to finish. Reference equality
		/// means each element object is updated once per flush, even if it changed several times or
		/// its Equals treats other elements as equal.
		/// </summary>
		private readonly HashSet<BoxElement> elementsToUpdateOnActionListProcessed = new HashSet<BoxElement>( new global::Common.ReferenceEqualityComparer() );

		private NORREFENCommonContainer mSelectedContainer = null;
		/// <summary>
		/// Non-null from TransactionOpened until the close handler has passed the commands on.
		/// While it is null, addToTransactionList drops incoming commands.
		/// </summary>
		private List<ICmd> mTransactionCommands = null;

		/// <summary>
		/// Null until the sheet first becomes visible and again after releaseDesigner, so most
		/// handlers check it before use.
		/// </summary>
		private DesignSurface mDesigner = null;

		/// <summary>
		/// Measuring devices registered with MeasurementElement (sheets) to start and stop if device configuration changes.
		/// </summary>
		private readonly ISet<Device> measuringDevices = new HashSet<Device>();

		/// <summary>
		/// Mouse buttons held when a drag entered the designer. DragDrop reads this value to decide
		/// whether a data view drop opens the choice menu.
		/// </summary>
		private MouseButtons mMouseButtonDrop;

		private System.ComponentModel.IContainer components;

		#endregion fields

		#region lifecycle

		/// <summary>
		/// Wires the change-to buttons, the static settings and recording events, and the command
		/// stack observer. Dispose removes the two static subscriptions. createDesigner and
		/// releaseDesigner later remove or re-add the button handlers and the observer, so they are
		/// not doubled.
		/// </summary>
		public NORREFENMeasurementSheet( BaseView view, MeasurementPage page, bool raceMode )
			: base( view, page )
		{
			mIsRaceMode = raceMode;

			InitializeComponent();


			foreach(KeyValuePair<Type, BarButtonItem> item in measurementElementAlternatives)
			{
				item.Value.ItemClick += new ItemClickEventHandler(btnChangeToNew_ItemClick);
				item.Value.Tag = item.Key;
			}

			this.Dock = DockStyle.Fill;
			this.AutoScroll = true;
			RcSettings.Default.PropertyChanged += new PropertyChangedEventHandler( Default_PropertyChanged );
			MeasuringDeviceController.RecordingStateChanged += new EventHandler( MeasuringDeviceController_RecordingStateChanged );
			CmdStack.registerObserver( this );
		}

		/// <summary>
		/// Runs once before the first sheet is built and sets the three static license switches on
		/// CharacteristicView and Oscilloscope. These switches apply to every chart and
		/// oscilloscope, not to this sheet alone.
		/// </summary>
		static NORREFENMeasurementSheet()
		{
			const bool license = true;

			CharacteristicView.LicenseCharts = license;
			Oscilloscope.LicenseSharedAxis = license;
			Oscilloscope.LicenseSecondMeasurementPointer = license;
		}



		#endregion lifecycle

		#region static helper methods

		/// <summary>
		/// A Container is cast to HeaderedRaceConControl for its BeginUpdate. A control that is
		/// both a Container and a CustomPaintingBase gets both calls. InUpdate is raised only after
		/// the controls have entered update mode.
		/// </summary>
		internal static void beginUpdateCtrl( Control ctrl )
		{
			if( ctrl is Container )
			{
				( (HeaderedRaceConControl)ctrl ).BeginUpdate();
			}
			if( ctrl is CustomPaintingBase )
			{
				( ctrl as CustomPaintingBase ).BeginUpdate();
			}
			InUpdate = true;
		}

		/// <summary>
		/// Mirrors beginUpdateCtrl in reverse: InUpdate is cleared before the controls leave update
		/// mode, so code that runs inside EndUpdate already sees it as false.
		/// </summary>
		internal static void endUpdateCtrl( Control ctrl )
		{
			InUpdate = false;
			if( ctrl is Container )
			{
				( (HeaderedRaceConControl)ctrl ).EndUpdate();
			}
			if( ctrl is CustomPaintingBase )
			{
				( ctrl as CustomPaintingBase ).EndUpdate();
			}
		}

		/// <summary>
		/// The limit is inclusive. Example with a limit of 100: 95 existing elements plus 5 dropped
		/// gives 100 and passes, while plus 6 gives 101, logs a warning, shows an error dialog and
		/// returns false.
		/// </summary>
		internal static bool checkAddControlToSheetPossible( int currentCount )
		{
			if( currentCount <= RcSettings.Default.MeasurementSheetControlsLimit )
			{
				return true;
			}

			RcLogger.WarnFormat( typeof( NORREFENMeasurementSheet ), "Selected elements not added because of controls limit on the sheet. The current limit was set to {0}", RcSettings.Default.MeasurementSheetControlsLimit );
			TaskDialog.MessageBox( TaskDialog.MainFormHandle, Resources.strErrorAddingElementsToMeasPageTitle, string.Format( Resources.strMaximumCountElementsMeasPage, RcSettings.Default.MeasurementSheetControlsLimit ), Resources.strEnsureMeasPageLimitNotExceeded, TaskDialogButtons.OK, SysIcons.Error );
			return false;
		}

		/// <summary>
		/// Starts with the control itself, then climbs the Parent chain and returns the nearest
		/// DesignSurface. It returns null when no ancestor is one.
		/// </summary>
		internal static DesignSurface getDesignerFromControl( Control control )
		{
			Control current = control;
			do
			{
				if( current is DesignSurface )
				{
					return current as DesignSurface;
				}
				current = current.Parent;
			} while( current != null );

			return null;
		}

		internal static void getNORREFENControls( ICollection collControls, List<NORREFENBase> norrefenControls )
		{
			getNORREFENControls( collControls, true, norrefenControls );
		}

		/// <summary>
		/// Walks the collection from the last index to the first, adds a wrapper found in a
		/// control's Tag, then descends into that control's children, which the nested call always
		/// searches fully. Example: controls [A, B], with A holding A1, yield B, then A, then A1. A
		/// parent always comes before its children.
		/// </summary>
		internal static void getNORREFENControls( ICollection collControls, bool investigateChilds, List<NORREFENBase> norrefenControls )
		{
			for( int i = collControls.Count - 1; i >= 0; i-- )
			{
				Control ctrl = (Control)( (IList)collControls )[i];
				NORREFENBase norrefen = ctrl.Tag as NORREFENBase;
				if( norrefen != null )
				{
					norrefenControls.Add( norrefen );
				}
				if( investigateChilds )
				{
					getNORREFENControls( ctrl.Controls, norrefenControls );
				}
			}
		}

		/// <summary>
		/// Returns the wrapped controls in the same order as the given wrappers.
		/// </summary>
		internal static Control[] getControls( List<NORREFENBase> wrapper )
		{
			List<Control> controls = new List<Control>();
			foreach( NORREFENBase norrefen in wrapper )
			{
				controls.Add( norrefen.NORREFENControl );
			}
			return controls.ToArray();
		}

		private static bool IsFromDataView( DragEventArgs dropObject )
		{
			return dropObject.Data.GetDataPresent( typeof( BoxElementSet ) );
		}

		private static bool IsFromToolBox( DragEventArgs dropObject )
		{
			return dropObject.Data.GetDataPresent( typeof( ToolDataItem ) );
		}

		private static bool IsMacroFromToolBox( DragEventArgs dropObject )
		{
			ToolDataItem item = dropObject.Data.GetData( typeof( ToolDataItem ) ) as ToolDataItem;
			if( item == null )
			{
				return false;
			}
			return item.Item.GetType() == typeof( RaceCon.Model.Devices.Macro );
		}

		internal static bool IsFromNorrefen( DragEventArgs dropObject )
		{
			return GetControlTagFromNorrefen( dropObject ) != null;
		}

		/// <summary>
		/// The data format key is the type's full name. The data is read without conversion, and
		/// the characteristic of its current value is what a drop from an NORREFEN control carries.
		/// </summary>
		internal static BoxElement GetControlTagFromNorrefen( DragEventArgs dropObject )
		{
			string format = typeof( NORREFENCharsContainer.ControlTagInfo ).ToString();
			if( dropObject.Data.GetDataPresent( format ) )
			{
				NORREFENCharsContainer.ControlTagInfo tagInfo = dropObject.Data.GetData( format, false ) as NORREFENCharsContainer.ControlTagInfo;
				// Each link may be null. Any missing step means the data is not from an NORREFEN
				// control.
				return tagInfo?.Characteristic?.CurrentValue?.Characteristic;
			}
			return null;
		}

		/// <summary>
		/// Advances each selected format element one step and collects one command per element.
		/// Example: a Hex element and a Physical element get Decimal and Hex. The undo caption
		/// names the format of the last element processed, here Hex.
		/// </summary>
		private static void toggleFormat()
		{
			List<ICmd> cmds = new List<ICmd>();
			// Physical is only the caption fallback. When nothing qualifies, the method returns
			// before using it.
			ValueObjectType newFormat = ValueObjectType.Physical;

			foreach( BoxElement element in SelectionController.SelectedElements.Keys )
			{
				MeasurementElementFormat formatElement = element as MeasurementElementFormat;
				if( formatElement != null )
				{
					// The cycle is Hex to Decimal to Binary to Physical and back to Hex. Each
					// element advances from its own current format.
					switch( formatElement.Format )
					{
						case ValueObjectType.Hex:
							newFormat = ValueObjectType.Decimal;
							break;
						case ValueObjectType.Decimal:
							newFormat = ValueObjectType.Binary;
							break;
						case ValueObjectType.Binary:
							newFormat = ValueObjectType.Physical;
							break;
						case ValueObjectType.Physical:
							newFormat = ValueObjectType.Hex;
							break;
						default:
							throw new NotSupportedException( formatElement.Format.ToString() );
					}

					if( formatElement.Format != newFormat )
					{
						cmds.Add( new CmdValueChanged( formatElement, "Format", formatElement.Format, newFormat, string.Empty ) );
					}
				}
			}

			// An empty list pushes nothing, so selecting only non-format elements leaves no empty
			// undo entry.
			if( cmds.Count == 0 )
			{
				return;
			}

			// All changes go into one action list, so a single undo reverts the whole selection.
			CmdStack.add( new CmdActionList( cmds.ToArray(), string.Format( Resources.strChangedElementFormatTo, EnumDesc.GetDescription( newFormat ) ) ), true );
		}

		/// <summary>
		/// Sets every selected format element to the same format. Elements already in that format
		/// are skipped, and the call is a no-op when none differ.
		/// </summary>
		private static void switchFormat( ValueObjectType format )
		{
			List<ICmd> cmds = new List<ICmd>();

			foreach( BoxElement element in SelectionController.SelectedElements.Keys )
			{
				MeasurementElementFormat formatElement = element as MeasurementElementFormat;
				if( formatElement != null && formatElement.Format != format )
				{
					cmds.Add( new CmdValueChanged( formatElement, "Format", formatElement.Format, format, string.Empty ) );
				}
			}

			if( cmds.Count == 0 )
			{
				return;
			}

			CmdStack.add( new CmdActionList( cmds.ToArray(), string.Format( Resources.strChangedElementFormatTo, EnumDesc.GetDescription( format ) ) ), true );
		}

		#endregion static helper methods

		#region implemented interfaces/#IRibbonContentProvider

		public RibbonContent GetContent()
		{
			return RibbonContentManager.Instance.GetContent( this );
		}

		/// <summary>
		/// creates all the Contents for the Ribbon, which we have for this Controlprovider.
		/// </summary>
		/// <returns></returns>
		public RibbonContent BuildRibbonContent( RibbonResource resources )
		{
			// Declares the ribbon layout for this sheet: the measurement page gets the mode and
			// measuring groups, and the format page gets the settings and arrangement groups, each
			// with its buttons keyed by group. Enable and down states are not set here;
			// RefreshRibbonContent sets them. The measuring glyph is only initialised from
			// AutoStartMeasuring.
			var content = new RibbonContent();

			var contentPageMeasurementGroups = new HashSet<DevExpress.XtraBars.Ribbon.RibbonPageGroup>();
			contentPageMeasurementGroups.Add( resources.groupMode );
			contentPageMeasurementGroups.Add( resources.groupCMMeasuring );
			content.NEW_Groups.Add( resources.pageCM, contentPageMeasurementGroups );

			var measuringGroupItems = new HashSet<BarItem>();
			measuringGroupItems.Add( resources.btnCMMeasurementMeasuring );
			measuringGroupItems.Add( resources.btnCMMeasurementRecording );
			measuringGroupItems.Add( resources.btnCMMeasurementRates );
			content.NEW_Buttons.Add( resources.groupCMMeasuring, measuringGroupItems );

			var contentPageFormatSettingsGroups = new HashSet<DevExpress.XtraBars.Ribbon.RibbonPageGroup>();
			contentPageFormatSettingsGroups.Add( resources.groupSettings );
			content.NEW_Groups.Add( resources.pageCMFormat, contentPageFormatSettingsGroups );
			var settingsGroupItems = new HashSet<BarItem>();
			settingsGroupItems.Add( resources.btnDisplayFormatSettings );
			settingsGroupItems.Add( resources.btnCMArrangementDefaultSize );
			settingsGroupItems.Add( resources.btnCMArrangementMLMoveTo );
			settingsGroupItems.Add( resources.btnCMArrangementCopyToNew );
			settingsGroupItems.Add( resources.btnCMArrangementChangeTo );
			content.NEW_Buttons.Add( resources.groupSettings, settingsGroupItems );

			content.NEW_Groups[resources.pageCMFormat].Add( resources.groupCMArrangment );

			var arrangementGroupItems = new HashSet<BarItem>();
			arrangementGroupItems.Add( resources.btnCMArrangementAlignment );
			arrangementGroupItems.Add( resources.btnCMArrangementSizing );
			arrangementGroupItems.Add( resources.btnCMArrangementSpacing );
			arrangementGroupItems.Add( resources.btnCMArrangementBringToFront );
			arrangementGroupItems.Add( resources.btnCMArrangementSendToBack );
			arrangementGroupItems.Add( resources.btnCMArrangementShowGrid );
			content.NEW_Buttons.Add( resources.groupCMArrangment, arrangementGroupItems );

			// initial status
			resources.btnCMMeasurementMeasuring.LargeGlyph = RcSettings.Default.AutoStartMeasuring ? mMeasuringStateImgs[0] : mMeasuringStateImgs[1];

			return content;
		}

		public void RefreshRibbonContent( RibbonResource resources )
		{
			// Both menus are rebuilt from the current selection on every refresh, before the
			// enable states below are computed.
			refreshMLCopyTo( resources );
			refreshCopyToNew( resources );

			resources.btnCMMeasurementMeasuring.Enabled = true;
			resources.btnCMMeasurementMeasuring.Down = RcSettings.Default.AutoStartMeasuring;

			// Recording is offered only while measuring is set to start automatically. Its down
			// state follows the controller's live recording flag.
			resources.btnCMMeasurementRecording.Enabled = RcSettings.Default.AutoStartMeasuring;
			resources.btnCMMeasurementRecording.Down = MeasuringDeviceController.IsRecording;

			resources.btnCMMeasurementRecordingOptions.Enabled = true;
			// Rates are enabled only when at least one channel measurement is configured. A null
			// result counts as zero.
			resources.btnCMMeasurementRates.Enabled = ( getConfiguredMeasurements<IChannelMeasurement>()?.Length ?? 0 ) > 0;

			// Alignment, spacing and sizing need at least two selected controls. Bring to front,
			// send to back and default size need one. Grid buttons only need a designer.
			resources.btnCMArrangementAlignment.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 1);
			resources.btnCMArrangementSpacing.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 1);
			resources.btnCMArrangementSizing.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 1);
			resources.btnCMArrangementBringToFront.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 0);
			resources.btnCMArrangementSendToBack.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 0);
			resources.btnCMArrangementShowGrid.Enabled = (mDesigner != null);
			resources.btnCMArrangementSnapToGrid.Enabled = (mDesigner != null);
			resources.btnCMArrangementShowGrid.Down = (mDesigner != null) && mDesigner.ShowGrid;
			resources.btnCMArrangementDefaultSize.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 0);
			resources.btnCMArrangementChangeTo.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count > 0) && (resources.btnCMArrangementChangeTo.ItemLinks.Count > 0);

			// Format settings need exactly one selected control whose Tag wrapper has an element
			// that supports the configuration wizard. btnCMFormatSettings_ItemClick repeats the
			// single-selection check.
			resources.btnDisplayFormatSettings.Enabled = (mDesigner != null) && (mDesigner.SelectedControls.Count == 1) && (mDesigner.SelectedControls[0].Tag is NORREFENBase) && ((NORREFENBase)mDesigner.SelectedControls[0].Tag).MeasurementElement.SupportsConfigurationWizard;
		}

		public void RegisterRibbonHandler( RibbonResource resources )
		{
			// Removing first keeps the registration at one. Because -= with a new delegate for the
			// same method removes an existing subscription, calling this method twice does not
			// fire handlers twice.
			UnregisterRibbonHandler( resources );

			// register handlers
			RibbonContentManager.Instance.Ribbon.Manager.HighlightedLinkChanged += new HighlightedLinkChangedEventHandler( Manager_HighlightedLinkChanged );
			resources.btnCMMeasurementMeasuring.ItemClick += new ItemClickEventHandler( btnCMMeasurementMeasuring_ItemClick );
			resources.btnCMMeasurementRecording.ItemClick += new ItemClickEventHandler( btnCMMeasurementRecording_ItemClick );
			resources.btnCMMeasurementRates.ItemClick += new ItemClickEventHandler( btnCMMeasurementRates_ItemClick );
			resources.btnCMArrangementDefaultSize.ItemClick += new ItemClickEventHandler( btnCMArrangementDefaultSize_ItemClick );
			resources.btnCMAlignmentLeft.ItemClick += new ItemClickEventHandler( btnCMAlignmentLeft_ItemClick );
			resources.btnCMAlignmentRight.ItemClick += new ItemClickEventHandler( btnCMAlignmentRight_ItemClick );
			resources.btnCMAlignmentTop.ItemClick += new ItemClickEventHandler( btnCMAlignmentTop_ItemClick );
			resources.btnCMAlignmentBottom.ItemClick += new ItemClickEventHandler( btnCMAlignmentBottom_ItemClick );
			resources.btnCMAlignmentVertiCenter.ItemClick += new ItemClickEventHandler( btnCMAlignmentVertiCenter_ItemClick );
			resources.btnCMAlignmentHorizCenter.ItemClick += new ItemClickEventHandler( btnCMAlignmentHorizCenter_ItemClick );
			resources.btnCMHorizontalEqual.ItemClick += new ItemClickEventHandler( btnCMHorizontalEqual_ItemClick );
			resources.btnCMHorizontalIncrease.ItemClick += new ItemClickEventHandler( btnCMHorizontalIncrease_ItemClick );
			resources.btnCMHorizontalDecrease.ItemClick += new ItemClickEventHandler( btnCMHorizontalDecrease_ItemClick );
			resources.btnCMHorizontalNoGap.ItemClick += new ItemClickEventHandler( btnCMHorizontalNoGap_ItemClick );
			resources.btnCMVerticalEqual.ItemClick += new ItemClickEventHandler( btnCMVerticalEqual_ItemClick );
			resources.btnCMVerticalIncrease.ItemClick += new ItemClickEventHandler( btnCMVerticalIncrease_ItemClick );
			resources.btnCMVerticalDecrease.ItemClick += new ItemClickEventHandler( btnCMVerticalDecrease_ItemClick );
			resources.btnCMVerticalNoGap.ItemClick += new ItemClickEventHandler( btnCMVerticalNoGap_ItemClick );
			resources.btnCMSizingSameHeight.ItemClick += new ItemClickEventHandler( btnCMSizingSameHeight_ItemClick );
			resources.btnCMSizingSameWidth.ItemClick += new ItemClickEventHandler( btnCMSizingSameWidth_ItemClick );
			resources.btnCMSizingSameSize.ItemClick += new ItemClickEventHandler( btnCMSizingSameSize_ItemClick );
			resources.btnCMArrangementBringToFront.ItemClick += new ItemClickEventHandler( btnCMArrangementBringToFront_ItemClick );
			resources.btnCMArrangementSendToBack.ItemClick += new ItemClickEventHandler( btnCMArrangementSendToBack_ItemClick );
			resources.btnCMArrangementShowGrid.ItemClick += new ItemClickEventHandler( btnCMArrangementShowGrid_ItemClick );
			resources.btnDisplayFormatSettings.ItemClick += new ItemClickEventHandler( btnCMFormatSettings_ItemClick );
		}

		public void UnregisterRibbonHandler( RibbonResource resources )
		{
			// unregister handlers
			RibbonContentManager.Instance.Ribbon.Manager.HighlightedLinkChanged -= new HighlightedLinkChangedEventHandler( Manager_HighlightedLinkChanged );
			resources.btnCMMeasurementMeasuring.ItemClick -= new ItemClickEventHandler( btnCMMeasurementMeasuring_ItemClick );
			resources.btnCMMeasurementRecording.ItemClick -= new ItemClickEventHandler( btnCMMeasurementRecording_ItemClick );
			resources.btnCMMeasurementRates.ItemClick -= new ItemClickEventHandler( btnCMMeasurementRates_ItemClick );
			resources.btnCMArrangementDefaultSize.ItemClick -= new ItemClickEventHandler( btnCMArrangementDefaultSize_ItemClick );
			resources.btnCMAlignmentLeft.ItemClick -= new ItemClickEventHandler( btnCMAlignmentLeft_ItemClick );
			resources.btnCMAlignmentRight.ItemClick -= new ItemClickEventHandler( btnCMAlignmentRight_ItemClick );
			resources.btnCMAlignmentTop.ItemClick -= new ItemClickEventHandler( btnCMAlignmentTop_ItemClick );
			resources.btnCMAlignmentBottom.ItemClick -= new ItemClickEventHandler( btnCMAlignmentBottom_ItemClick );
			resources.btnCMAlignmentVertiCenter.ItemClick -= new ItemClickEventHandler( btnCMAlignmentVertiCenter_ItemClick );
			resources.btnCMAlignmentHorizCenter.ItemClick -= new ItemClickEventHandler( btnCMAlignmentHorizCenter_ItemClick );
			resources.btnCMHorizontalEqual.ItemClick -= new ItemClickEventHandler( btnCMHorizontalEqual_ItemClick );
			resources.btnCMHorizontalIncrease.ItemClick -= new ItemClickEventHandler( btnCMHorizontalIncrease_ItemClick );
			resources.btnCMHorizontalDecrease.ItemClick -= new ItemClickEventHandler( btnCMHorizontalDecrease_ItemClick );
			resources.btnCMHorizontalNoGap.ItemClick -= new ItemClickEventHandler( btnCMHorizontalNoGap_ItemClick );
			resources.btnCMVerticalEqual.ItemClick -= new ItemClickEventHandler( btnCMVerticalEqual_ItemClick );
			resources.btnCMVerticalIncrease.ItemClick -= new ItemClickEventHandler( btnCMVerticalIncrease_ItemClick );
			resources.btnCMVerticalDecrease.ItemClick -= new ItemClickEventHandler( btnCMVerticalDecrease_ItemClick );
			resources.btnCMVerticalNoGap.ItemClick -= new ItemClickEventHandler( btnCMVerticalNoGap_ItemClick );
			resources.btnCMSizingSameHeight.ItemClick -= new ItemClickEventHandler( btnCMSizingSameHeight_ItemClick );
			resources.btnCMSizingSameWidth.ItemClick -= new ItemClickEventHandler( btnCMSizingSameWidth_ItemClick );
			resources.btnCMSizingSameSize.ItemClick -= new ItemClickEventHandler( btnCMSizingSameSize_ItemClick );
			resources.btnCMArrangementBringToFront.ItemClick -= new ItemClickEventHandler( btnCMArrangementBringToFront_ItemClick );
			resources.btnCMArrangementSendToBack.ItemClick -= new ItemClickEventHandler( btnCMArrangementSendToBack_ItemClick );
			resources.btnCMArrangementShowGrid.ItemClick -= new ItemClickEventHandler( btnCMArrangementShowGrid_ItemClick );
			resources.btnDisplayFormatSettings.ItemClick -= new ItemClickEventHandler( btnCMFormatSettings_ItemClick );
		}

		#endregion

		#region override base members

		/// <summary>
		/// Drops the dragged data without a mouse position. The drop is refused when there is no
		/// designer, when the page is design-locked or protected, or when the page rejects the
		/// data. The element count limit is checked first, and measurement is paused while elements
		/// are created.
		/// </summary>
		public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
		{
			MeasurementPage p = BoxElement as MeasurementPage;
			if (mDesigner == null || ((p != null) && (p.isDesignModeLocked(false))) || (BoxElement.IsProtected(false)))
			{
				return;
			}

			if (!BoxElement.canDropFromGui(dropObject.AllowedEffect, dropObject.Data))
			{
				return;
			}

			// Counts every measurement element in the enclosing folder container, not just this
			// page. Example: 40 elements in the folder and a set of 3 dropped checks 43 against
			// the limit, while a toolbox item counts as 1.
			int oldCount = BoxElement.getParent<MeasurementFolderContainer>().getBoxElementList<MeasurementElement>().Count;
			int dropCount = 0;
			if (IsFromDataView(dropObject))
			{
				dropCount = ((BoxElementSet)dropObject.Data.GetData(typeof(BoxElementSet))).Count;
			}
			else
			{
				dropCount = 1;
			}
			if (!checkAddControlToSheetPossible(dropCount + oldCount))
			{
				return;
			}

			try
			{
				// Measurement is stopped before the page changes. The finally block restarts it
				// only in race mode or with auto start, so otherwise it stays stopped after the
				// drop.
				stopMeasurement();
				this.SuspendLayout();
				if (IsFromDataView(dropObject))
				{
					BoxElementSet bs = dropObject.Data.GetData(typeof(BoxElementSet)) as BoxElementSet;

					// Placement order: into the selected container if there is one, else into the
					// first selected measuring list with room, else at the origin.
					if (mSelectedContainer != null)
					{
						mSelectedContainer.addElementLABL(bs);
					}
					else if (mDesigner.SelectedControls.Count > 0)
					{
						MeasurementContainerListElement mcle = null;
						foreach (Control c in mDesigner.SelectedControls)
						{
							// The list must stay below the maximum after adding one. Example with
							// a maximum of 10: a list with 8 children accepts (9 < 10), while one
							// with 9 is passed over (10 is not below 10).
							if(c.Tag is NORREFENContainerList && (((NORREFENContainerList)(c.Tag)).MeasurementElement as MeasurementContainerListElement).ChildElements.Count + 1 < RcSettings.Default.MaxElemMeasurementList)
							{
								mcle = (c.Tag as NORREFENContainerList).MeasurementElement as MeasurementContainerListElement;
								break;
							}
						}
						// The list's own location is passed as the preferred position, and the
						// list is passed as the target.
						if(mcle != null)
							addElementLABL(bs, mcle.Location, null, mcle, null);
						else
							addElementLABL(bs, new Point(0,0), null, null, null);
					}
					else
					{
						addElementLABL(bs, new Point(0,0), null, null, null);
					}
				}
				else if (IsFromToolBox(dropObject))
				{
					ToolDataItem item = dropObject.Data.GetData(typeof(ToolDataItem)) as ToolDataItem;
					addElementMEAS(item.Item.GetType(), new Point(0,0));
				}
			}
			finally
			{
				this.ResumeLayout();
				if(mIsRaceMode || RcSettings.Default.AutoStartMeasuring)
				{
					startMeasurement();
				}
			}
		}
		#endregion override base members

        #region implemented interfaces/#ICmdStackObserver

        /// <summary>
        /// Only the action list callbacks are used; the undo and redo notifications are ignored.
        /// </summary>
        void ICmdStackObserver.canUndo( bool possible )
        {
            //no implementation
        }

        void ICmdStackObserver.canRedo( bool possible )
        {
            //no implementation
        }

        void ICmdStackObserver.setUndoDescription( string description )
        {
            //no implementation
        }

        void ICmdStackObserver.setRedoDescription( string description )
        {
            //no implementation
        }

        void ICmdStackObserver.actionListStarted()
        {
            // Each started action list raises the depth, and OnElementChanged defers updates while
            // it is above zero.
            actionListStartedGuard++;
        }

        void ICmdStackObserver.actionListProcessed()
        {
            actionListStartedGuard--;

            // Only the outermost action list triggers the flush. The set is cleared after the loop
            // so each queued element is updated once.
            if (actionListStartedGuard == 0)
            {
                foreach (BoxElement element in elementsToUpdateOnActionListProcessed)
                {
                    OnElementChanged(element);
                }
                elementsToUpdateOnActionListProcessed.Clear();
            }
        }

        #endregion

		/// <summary>
		/// Without a designer selection the base selection is returned. Otherwise the set is keyed
		/// by each selected wrapper's measurement element, with null values; a selected Panel takes
		/// its wrapper from its parent's Tag. mDesigner must exist.
		/// </summary>
		public override BoxElementSet getSelection()
		{
			if( mDesigner.SelectedControls.Count == 0 )
			{
				return base.getSelection();
			}
			else
			{
				BoxElementSet sel = new BoxElementSet();
				foreach( Control ctrl in mDesigner.SelectedControls )
				{
					NORREFENBase norrefen = ( ctrl is Panel ? ctrl.Parent.Tag : ctrl.Tag ) as NORREFENBase;
					if( norrefen != null )
					{
						sel[norrefen.MeasurementElement] = null;
					}
				}
				return sel;
			}
		}

		/// <summary>
		/// Unlike the fixed default, a measurement page's tab may be renamed.
		/// </summary>
		public override bool initBasics()
		{
			if( base.initBasics() == false ) { return false; }

			BaseTabPage page = GetTabPage();
			if( page != null )
			{
				// enable renaming of tab pages
				page.IsNameFixed = false;
			}

			return true;
		}

		/// <summary>
		/// Without a designer the base result is passed through. With a designer the method reports
		/// success even if the base call returned false.
		/// </summary>
		public override bool startMeasurement()
		{
			bool success = base.startMeasurement();

			if( mDesigner == null )
			{
				return success;
			}

			return true;
		}

        /// <summary>
        /// Carries out work flagged by event handlers: the data difference caption, a property
        /// refresh of every wrapper after a device changed, a ribbon refresh, and a switch to the
        /// system overview. Nothing runs before the sheet is initialised.
        /// </summary>
        public override void onIdle( uint idleCounter )
        {
			base.onIdle( idleCounter );

            if (!mInitialized)
            {
                return;
            }

			if( mForceUpdateDiffCount )
			{
				mForceUpdateDiffCount = false;
				updateWPRPDiffCount();
			}

			// After a device value change every wrapper reapplies its properties, because any of
			// them may need a different conversion.
			if( mForceUpdateCharProps )
			{
				mForceUpdateCharProps = false;

				// update all characteristics controls which could need a conversion change
				mDesigner.SuspendLayout();
				try
				{
					List<NORREFENBase> ctrls = new List<NORREFENBase>();
					getNORREFENControls( mDesigner.Controls, ctrls );

					foreach( NORREFENBase ctrl in ctrls )
					{
						ctrl.TrySetPropertiesCtrl();
					}
				}
				finally
				{
					// InEvents is raised while layout resumes, so handlers that check it, such as
					// ElementUpdate and ElementSelect, ignore model notifications raised during
					// that layout pass.
					InEvents = true;
					mDesigner.ResumeLayout();
					InEvents = false;
				}
			}

			if( mUpdateRibbon )
			{
				mUpdateRibbon = false;
				RibbonContentManager.Instance.Refresh( this );
			}

			if(mForceChangeToSysOV)
			{
				mForceChangeToSysOV = false;
				RibbonContentManager.Instance.SetSystemOverviewToShow(RibbonPageType.SystemOverview);
			}
		}

		/// <summary>
		/// The selection's ribbon content follows the sheet's own content, so hiding the sheet also
		/// hides the groups of the selected elements.
		/// </summary>
		public override void OnRibbonProviderVisibility( bool visible )
		{
			if( visible )
			{
				RibbonContentManager.Instance.ShowContent( this );
				RibbonContentManager.Instance.ShowContent( mProvidersSelected );
			}
			else
			{
				RibbonContentManager.Instance.HideContent( this );
				RibbonContentManager.Instance.HideContent( mProvidersSelected );
			}
		}

		/// <summary>
		/// Mirrors a selection made elsewhere into the designer. It is skipped while InEvents is
		/// set, which is the case when mDesigner_SelectedControlsChanged publishes the designer's
		/// own selection, so the selection does not bounce back.
		/// </summary>
		public override void ElementSelect( object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode )
		{
			base.ElementSelect( sender, boxElementSet, selectionChangeMode );
			if( mDesigner != null && !InEvents )
			{
				if( boxElementSet.Count == 0 )
                {
                    return;
                }

				// Only elements with a control on this sheet are selected. If none match, the
				// designer selection and the focus stay unchanged.
				Control[] controls = findNORREFENControls( boxElementSet.getElements<MeasurementElement>().ToArray() );
				if( controls.Length > 0 )
				{
                    mDesigner.SelectControls( controls );
					Focus();
				}
			}
		}

		/// <summary>
		/// Updates the designer for a model change. Structural changes are applied only outside
		/// InEvents. The flags for onIdle are set either way. Child measurement elements end in the
		/// base handler, the page itself refreshes its colour, and linked values refresh their
		/// wrappers.
		/// </summary>
		public override void ElementUpdate( BoxElement element, BoxElementAction action )
		{
			if( mDesigner != null )
			{
				if( !InEvents )
				{
					// Added, imported and moved elements all rebuild their controls; only imports
					// pass the imported flag. Any other action that is not listed changes nothing
					// here.
					switch( action )
					{
						case BoxElementAction.Added:
						case BoxElementAction.Imported:
						case BoxElementAction.MovedTo:
							onElementAdded( element, true, action == BoxElementAction.Imported );
							break;
						case BoxElementAction.Removed:
							onElementRemoved( element );
							break;
						case BoxElementAction.ValueChanged:
						case BoxElementAction.NameChanged:
							OnElementChanged( element );
							break;

                        case BoxElementAction.IndexChanged:
                            RebuildControlsIndexBased( element );
							break;
					}
				}

				// These flags are set even inside InEvents, so onIdle still refreshes after
				// changes the sheet made itself.
				if( action == BoxElementAction.ValueChanged )
				{
					mForceUpdateDiffCount = true;

					if( element is Device )
					{
						mForceUpdateCharProps = true;
					}
				}

				// A measurement element of this page returns here after the base handler, so the
				// colour and linked value handling below does not run for it.
				if( element.isChild( BoxElement ) && ( element is MeasurementElement ) )
				{
					base.ElementUpdate( element, action );
					return;
				}

				// A value or name change of the page itself copies its back colour to both the
				// sheet and the designer.
				if( BoxElement == element && ( action == BoxElementAction.ValueChanged || action == BoxElementAction.NameChanged ) )
				{
					BackColor = mDesigner.BackColor = ( BoxElement as MeasurementPage ).BackColor;
					Invalidate();
				}
				else if( element is IDragDropType )
				{
					// update controls bound to this value
					onValueChanged( element, action );
				}
			}

			// This check runs even without a designer, so removing the vehicle's last device
			// always leads to the system overview on the next idle.
			if(action == BoxElementAction.Removed && element is Device && BoxElement.getVehicle().getBoxElementList<Device>().Count == 0)
			{
				// ensure that change to the system overview happens
				mForceChangeToSysOV = true;
			}
			base.ElementUpdate( element, action );
		}

		#region protected members

		/// <summary>
		/// On show, the designer is created or refreshed, the timer and measuring devices start,
		/// and measurement starts in race mode or with auto start. On hide, the timer stops, the
		/// designer may be released, running button macros are cancelled, and devices, recording
		/// and measurement stop.
		/// </summary>
		protected override void onVisibilityChanged( bool visible )
		{
			RcLogger.TraceFormat( this, "> {0} NORREFENMeasurementSheet gets {1}visible", BoxElement.Name, ( visible ? string.Empty : "in" ) );
			if( visible )
			{
				if( mDesigner == null )
				{
					createDesigner();
				}
				else
				{
					// An existing designer only refreshes its grid; a new one gets its settings in
					// createDesigner.
					mDesigner.ShowGrid = mDesigner.SnapToGrid = !mIsRaceMode && RcSettings.Default.ShowGrid;
				}

				if(BoxElement is MeasurementPage)
				{
					// Read-only in race mode or while the page is design-locked or protected. This
					// is reapplied on each show because the lock can change while the sheet is
					// hidden.
					mDesigner.ReadOnly = mIsRaceMode || (BoxElement as MeasurementPage).isDesignModeLocked(false) || (BoxElement as MeasurementPage).IsProtected(false); 
				}

				UpdateTimer.Start();

				// Each show starts with nothing selected and no container chosen as drop target.
				mSelectedContainer = null;
				mDesigner.DeselectAll();
				Focus();
			}
			else
			{
				UpdateTimer.Stop();

				// release NORREFEN instance if resource are low, on changing active control
				IntPtr currentProcessHandle = Process.GetCurrentProcess().Handle;
				// GetGuiResources reports the process's count of USER objects. Example: with a
				// limit of 5000 and 5200 in use, the designer and all its controls are released
				// and rebuilt on the next show.
				uint guiResourcesUsed = Interop.GetGuiResources( currentProcessHandle, UIObject.USERObjects );

				if( guiResourcesUsed > RcSettings.Default.NORREFENUserObjectsBeforeRelease )
				{
					releaseDesigner();
				}

				if( mDesigner != null )
				{
					mDesigner.SuspendLayout();

					List<NORREFENBase> ctrls = new List<NORREFENBase>();
					getNORREFENControls( mDesigner.Controls, ctrls );

					// Only button wrappers can have an executing macro. A running macro is
					// cancelled so it does not outlive a hidden sheet.
					foreach( NORREFENBase ctrl in ctrls )
					{
						RaceCon.Model.Devices.Macro macro = ((ctrl as NORREFENButton)?.ExecutingMacro);
					    if (macro != null)
						{
							RaceCon.Model.Devices.MacroExecutionEngine.Instance.Cancel(new[] { macro });
						}
					}
					InEvents = true;
					mDesigner.ResumeLayout();
					InEvents = false;
				}
			}

			// The base stopMeasurement is called here, not the override. On show, devices are
			// registered before measurement starts, so a controller change is caught from the
			// beginning.
			if( !visible )
			{
				UnregisterAllMeasuringDevices();
				MeasuringDeviceController.stopRecording();
				base.stopMeasurement();
			}
			else
			{
				RegisterAllMeasuringDevices();
				if( mIsRaceMode || RcSettings.Default.AutoStartMeasuring )
				{
					startMeasurement();
				}
			}

			// Race mode skips the ribbon refresh flag.
			if( !mIsRaceMode )
			{
				mUpdateRibbon = true;
			}
			RcLogger.TraceFormat( this, "< {0} NORREFENMeasurementSheet", BoxElement.Name );
		}


		/// <summary>
		/// Returning the current position means focusing a child control does not scroll the sheet.
		/// </summary>
		protected override Point ScrollToControl(Control activeControl)
		{
			return this.AutoScrollPosition;
		}

		/// <summary>
		/// Runs on every timer tick while the sheet is shown, not minimised, and has a designer. It
		/// asks every wrapper except static ones to refresh its data.
		/// </summary>
		protected override void onUpdateTimer()
		{
			// there is no update required ...
			if ( !this.isVisible() || (this.TopLevelControl != null && (this.TopLevelControl as Form).WindowState == FormWindowState.Minimized) || ( mDesigner == null ) )
			{
				return;
			}

			List<NORREFENBase> ctrls = new List<NORREFENBase>();
			ControlCollection ctrlCol = mDesigner.Controls;
			getNORREFENControls( ctrlCol, ctrls );

		    for ( int i = ctrls.Count - 1; i >= 0; i-- )
			{
				NORREFENBase ctrl = ctrls[i];
				// Containers, lists, images and labels carry no live values, so they are skipped.
				if(  ctrl is NORREFENContainer 
                  || ctrl is NORREFENContainerList 
                  || ctrl is NORREFENImage 
                  || ctrl is NORREFENLabel )
				{
					continue;
				}
                ctrl.cyclicUpdateData();
			}
		}

		#endregion protected members

		#region properties

		public DesignSurface Designer
		{
			get { return mDesigner; }
		}

		#endregion properties

		#region event handlers

		/// <summary>
		/// Called from a static event. The ribbon refresh is deferred to onIdle.
		/// </summary>
		private void MeasuringDeviceController_RecordingStateChanged( object sender, EventArgs e )
		{
			mUpdateRibbon = true;
		}

		/// <summary>
		/// EventHandler Default_PropertyChanged.
		/// </summary>
		/// <param name="sender">System.Object.</param>
		/// <param name="e">e.</param>
		private void Default_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Reacts to the settings object: AutoStartMeasuring starts or stops measurement at
			// once, and GridSize is applied if a designer exists. Other properties are ignored.
			switch( e.PropertyName )
			{
				case "AutoStartMeasuring":
					bool autoStart = RcSettings.Default.AutoStartMeasuring;
					if( autoStart )
					{
						startMeasurement();
					}
					else
					{
						stopMeasurement();
					}
					break;

				case "GridSize":
					if( mDesigner != null )
					{
						mDesigner.GridSize = RcSettings.Default.GridSize;
					}
					break;
			}
		}

		#endregion event handlers

		#region methods

		/// <summary>
		/// Builds the designer for the page: it configures it from settings, creates controls for
		/// every direct child element, orders them to match the model, attaches the designer, and
		/// only then registers its events.
		/// </summary>
		internal void createDesigner()
		{
			// Removing before registering keeps a single observer registration, even after
			// releaseDesigner or the constructor has already registered.
			CmdStack.removeObserver( this );
			CmdStack.registerObserver( this );
			foreach (KeyValuePair<Type, BarButtonItem> item in measurementElementAlternatives)
			{
				item.Value.ItemClick -= new ItemClickEventHandler(btnChangeToNew_ItemClick);
				item.Value.ItemClick += new ItemClickEventHandler(btnChangeToNew_ItemClick);
			}

			mDesigner = new DesignSurface();

			MeasurementPage page = BoxElement as MeasurementPage;
			mDesigner.Tag = page;
			mDesigner.BackColor = page.BackColor;
			mDesigner.Dock = DockStyle.Fill;
			mDesigner.UserShortcuts = mDesigner.UserContextMenu = mDesigner.UserDrag = true;
			mDesigner.ReadOnly = mIsRaceMode;
			// The grid is shown and snapping is on only outside race mode and when the ShowGrid
			// setting is true.
			mDesigner.ShowGrid = mDesigner.SnapToGrid = !mIsRaceMode && RcSettings.Default.ShowGrid;
			mDesigner.GridSize = RcSettings.Default.GridSize;

			// context menu handlind
			mDesigner.ContextMenuStrip = new DynamicContextMenuStrip();
			// The menu is filled each time it opens, in mDesigner_ContextMenuStrip_Opening.
			mDesigner.ContextMenuStrip.Opening += new CancelEventHandler( mDesigner_ContextMenuStrip_Opening );

			// Only direct children are listed here; createControls adds nested children
			// recursively. Passing selectComponent false keeps the initial load from selecting
			// anything.
			List<MeasurementElement> mes = page.getDirectBoxElementList<MeasurementElement>();
			foreach( MeasurementElement element in mes )
			{
				onElementAdded( element, false, true );
			}

			// Designer child order is aligned with the page's child order after all controls
			// exist.
			RebuildControlsByChildIndex();

			// The designer is attached only after it is populated and ordered, and its events are
			// registered after this, so ControlAdded and the other handlers do not run for the
			// initial controls.
			Controls.Add( mDesigner );
			updateWPRPDiffCount();

			// control events
			registerDesignerEvents();
		}

		/// <summary>
		/// Pairs with unregisterDesignerEvents; a missing designer makes both calls no-ops.
		/// </summary>
		private void registerDesignerEvents()
		{
			if( mDesigner == null )
			{
				return;
			}

			mDesigner.SelectedControlsChanged += new EventHandler( mDesigner_SelectedControlsChanged );
			mDesigner.ControlRemoved += new ControlEventHandler( mDesigner_ControlRemoved );
			mDesigner.ControlAdded += new ControlEventHandler( mDesigner_ControlAdded );
			mDesigner.TransactionOpened += new EventHandler( mDesigner_TransactionOpened );
			mDesigner.TransactionClosed += new DesignerTransactionCloseEventHandler( mDesigner_TransactionClosed );
			mDesigner.DragEnter += new DragEventHandler( mDesigner_DragEnter );
			mDesigner.DragDrop += new DragEventHandler( mDesigner_DragDrop );
			mDesigner.PropertyChanged += new EventHandler<ObjectPropertyChangedEventArgs>(mDesigner_PropertyChanged);
			mDesigner.ScrollingChanged += new EventHandler( mDesigner_ScrollingChanged );
		}

		public void unregisterDesignerEvents()
		{
			if( mDesigner == null )
			{
				return;
			}

			mDesigner.SelectedControlsChanged -= new EventHandler( mDesigner_SelectedControlsChanged );
			mDesigner.ControlRemoved -= new ControlEventHandler( mDesigner_ControlRemoved );
			mDesigner.ControlAdded -= new ControlEventHandler( mDesigner_ControlAdded );
			mDesigner.TransactionOpened -= new EventHandler( mDesigner_TransactionOpened );
			mDesigner.TransactionClosed -= new DesignerTransactionCloseEventHandler( mDesigner_TransactionClosed );
			mDesigner.DragEnter -= new DragEventHandler( mDesigner_DragEnter );
			mDesigner.DragDrop -= new DragEventHandler( mDesigner_DragDrop );
			mDesigner.PropertyChanged -= new EventHandler<ObjectPropertyChangedEventArgs>(mDesigner_PropertyChanged);
			mDesigner.ScrollingChanged -= new EventHandler( mDesigner_ScrollingChanged );
			(dragDropController?.Target as IDisposable)?.Dispose();
			// The weak reference is dropped together with the event subscriptions.
			dragDropController = null;
		}

		/// <summary>
		/// Repaints the whole designer tree whenever its scroll position changes.
		/// </summary>
		private void mDesigner_ScrollingChanged( object sender, EventArgs e )
		{
			// Horizantal scrolling causes NORREFEN controls not drawn on designer surface
			// therefore manual invalidation on scroll change
			if( mDesigner != null )
			{
				// Horizontal scrolling can leave NORREFEN controls unpainted, so the designer and its
				// children are invalidated.
				mDesigner.Invalidate(true);
			}
		}

		/// <summary>
		/// Called while a designer transaction is open. Commands arriving outside one are dropped
		/// and not logged.
		/// </summary>
		internal void addToTransactionList( ICmd command )
		{
			if( mTransactionCommands == null ) { return; }

			RcLogger.DebugFormat( this, "New transaction command: {0}", command.Description );
			mTransactionCommands.Add( command );
		}

		/// <summary>
		/// Tears down the designer: it drops the observer, device subscriptions and change-to
		/// handlers, removes the page's measurements from the channels, and disposes the designer.
		/// Afterwards mDesigner is null and createDesigner can rebuild it.
		/// </summary>
		internal void releaseDesigner()
		{
			CmdStack.removeObserver( this );

            // Device subscriptions go first so a controller change during teardown does not
            // restart measurement.
            UnregisterAllMeasuringDevices();

			foreach (KeyValuePair<Type, BarButtonItem> item in measurementElementAlternatives)
			{
				item.Value.ItemClick -= new ItemClickEventHandler(btnChangeToNew_ItemClick);
			}

			if( mDesigner != null )
			{
                (mDesigner.ContextMenuStrip as DynamicContextMenuStrip).DisposeItems(null, true);

				//collect all IMeasurements of measurement controls and remove them from the MeasurementChannels 
				IMeasurement[] measurements = getConfiguredMeasurements<IMeasurement>();
				// The measurements are collected while the controls still exist. After disposal
				// there would be nothing to query.
				if( measurements != null )
				{
					removeMeasurements( measurements );
				}

				try
				{
					// A failed dispose is logged and not rethrown. The finally block clears the
					// fields in every case, so later calls see no designer.
					mDesigner.Dispose();
				}
				catch (Exception e)
				{
				    RcLogger.Error(this, "An error occured while disposing the NORREFEN designer control.", e);
				}
				finally
				{
				    mSelectedContainer = null;
				    mDesigner = null;
				}
			}
		}

		/// <summary>
		/// Maps each concrete element type, by exact type equality, to its NORREFEN wrapper and control.
		/// Subclasses are not matched.
		/// </summary>
		private NORREFENBase createBasicNORREFENControl( MeasurementElement measurementElement )
		{
			// Returns null for an unsupported type and for any exception during creation, which is
			// logged as fatal. createControls then logs a memory error for the element.
			Type t = measurementElement.GetType();

			try
			{
				if( typeof( MeasurementGaugeElement ) == t )
				{
					return new NORREFENGauge( this, measurementElement as MeasurementElementTitled, new Gauge() );
				}

				// Temperature, horizontal and vertical bargraphs share the linear gauge control;
				// only the circular gauge uses Gauge.
				if( typeof( MeasurementTempElement ) == t || typeof( MeasurementHorizBargraphElement ) == t || typeof( MeasurementVertBargraphElement ) == t )
				{
					return new NORREFENGauge( this, measurementElement as MeasurementElementTitled, new GaugeLinear() );
				}

				if( typeof( MeasurementNumericElement ) == t )
				{
					return new NORREFENNumeric( this, measurementElement as MeasurementNumericElement, new DotMatrixDisplay() );
				}

				if( typeof( MeasurementChannelElement ) == t )
				{
					return new NORREFENChannel( this, measurementElement as MeasurementChannelElement, new DescribedNumericBox() );
				}

				if( typeof( MeasurementSingleArrayCell ) == t )
				{
					return new NORREFENSingleArrayCell( this, measurementElement as MeasurementSingleArrayCell, new DescribedNumericBox() );
				}

				if( typeof( MeasurementBitElement ) == t )
				{
					return new NORREFENBit( this, measurementElement as MeasurementBitElement, new BitField() );
				}

				if( typeof( MeasurementKnobElement ) == t )
				{
					return new NORREFENKnob( this, measurementElement as MeasurementKnobElement, new Knob() );
				}

				if( typeof( MeasurementLabelElement ) == t )
				{
					return new NORREFENLabel( this, measurementElement, new Label() );
				}

				if( typeof( MeasurementStringElement ) == t )
				{
					return new NORREFENString( this, measurementElement as MeasurementStringElement, new DescribedTextBox() );
				}

				if( typeof( MeasurementButtonElement ) == t || typeof( MeasurementLoggerMacro ) == t )
				{
					return new NORREFENButton( this, measurementElement, new Button() );
				}

				if( typeof( MeasurementCharsContainer ) == t )
				{
					// need to ensure on NORREFENCharsContainer creation, its not an addition to an existing object
					return new NORREFENCharsContainer( this, measurementElement as MeasurementCharsContainer, new CharacteristicView(), InInitialCreate );
				}

				if ( typeof(MeasurementContainerListElement) == t )
				{
				    var norrefenContainerList = new NORREFENContainerList( this, measurementElement as MeasurementContainerListElement, new MeasurementList() );

                    ((MeasurementList)norrefenContainerList.NORREFENControl).ControlsChanged += (_, __) =>
				    {
				        // The element takes the list's size only while the designer is attached
				        // and the sheet is visible, so a list resized before it is laid out does
				        // not overwrite the stored size.
				        if (mDesigner.Parent != null && mIsVisible)
				        {
				            measurementElement.Size = norrefenContainerList.NORREFENControl.Size;
				        }
				    };

					return norrefenContainerList;
				}

				if( typeof( MeasurementContainerElement ) == t )
				{
					return new NORREFENContainer( this, measurementElement as MeasurementContainerElement, new Container( true ) );
				}

				if( typeof( MeasurementZGChartElement ) == t )
				{
					return new NORREFENOscilloscope( this, measurementElement as MeasurementZGChartElement, new Oscilloscope() );
				}

				if( typeof( MeasurementImageElement ) == t )
				{
					return new NORREFENImage( this, measurementElement, new PictureBox() );
				}
				if(typeof( MeasurementNumericUpDownElement ) == t)
				{
                    MeasurementNumericUpDownElement e = measurementElement as MeasurementNumericUpDownElement;
                    if(e != null) 
                    {
                        IDragDropCharacteristicType ch = e.getLinkedElement<Characteristic>();
                        if(ch != null)
                        {
                            // The display mode is recomputed on every creation from the linked
                            // characteristic: a verbal conversion gives a combo box, otherwise a
                            // numeric up-down. Without a linked characteristic the stored flag
                            // decides.
                            e.DisplayAsCombo = ch.isVerbalConversion();
                        }
                        if(e.DisplayAsCombo)
                        {
                            return new NORREFENComboBoxCtrl(this, e, new DescribedComboBox());
                        }
                        else
                        {
                            return new NORREFENNumericUpDown(this, e, new DescribedNumericUpDown());
                        }
                    }
				}
                else
                {
                    // Only an element type that none of the checks above match reaches this
                    // warning.
                    RcLogger.WarnFormat(this, "type {0} not supported", t.Name);
                }
			}
			catch (Exception ex)
			{
				RcLogger.Fatal( this, "caught exception", ex );
			}

			return null;
		}

		/// <summary>
		/// Adds controls and measurements of measurement element and all child elements to a dictionary.
		/// </summary>
		/// <param name="element">Measurement element creating control</param>
		/// <param name="ctrlParent">The parent control to add to</param>
		/// <param name="ctrls">All created control which are childs of designer</param>
		/// <param name="measurementsAdd">Measurement channels to add to the measuring device</param>
		private void createControls( MeasurementElement element, Control ctrlParent, Dictionary<Control, HashSet<Control>> ctrls, List<MeasChannelAndRate> measurementsAdd )
		{
			// Fills a map from parent control to new child controls and appends the measurements
			// to add, recursing into child measurement elements. Only the measurements to add
			// reach the caller.
			List<IMeasurement> measurementsRemove = new List<IMeasurement>();
			List<MeasChannelAndRate> measurementsChange = new List<MeasChannelAndRate>();

			// create the controls
			NORREFENBase ctrl = createBasicNORREFENControl( element );

			// On failure the element and all its children get no control, and a memory error is
			// logged against the element.
			if( ctrl == null )
			{
				MessageModel.AddLogMessage( RaceCon.Model.LogLevel.Error, Resources.strNoMoreMemory, element );
				return;
			}

			// The key is the control the new one will be placed in: the sheet for top-level
			// elements, otherwise the parent's NORREFEN control.
			if( ! ctrls.ContainsKey( ctrlParent ) )
			{
				ctrls.Add( ctrlParent, new HashSet<Control>() );
			}
			ctrls[ctrlParent].Add( ctrl.NORREFENControl );
			ctrl.CheckMeasurements( measurementsRemove, measurementsAdd, measurementsChange );

			// Children that are not measurement elements are skipped.
			for( int i = 0; i < element.ChildElements.Count; ++i )
			{
                if( element.ChildElements[i] is MeasurementElement )
                {
                    createControls( (MeasurementElement)element.ChildElements[i], ctrl.NORREFENControl, ctrls, measurementsAdd );
                }
			}
		}

		/// <summary>
		/// The counterpart of createControls: it collects the element's control, its children's
		/// controls and the measurements to remove. An element without a control stops the descent,
		/// so its children are not visited.
		/// </summary>
		private void deleteControls( MeasurementElement element, List<Control> ctrls, List<IMeasurement> measurementsRemove )
		{
			List<MeasChannelAndRate> measurementsAdd = new List<MeasChannelAndRate>();
			List<MeasChannelAndRate> measurementsChange = new List<MeasChannelAndRate>();

			NORREFENBase ctrl = findNORREFENControl( element );
			if( ctrl == null ) { return; }

			ctrls.Add( ctrl.NORREFENControl );
			ctrl.CheckMeasurements( measurementsRemove, measurementsAdd, measurementsChange );
			// A deleted container must not remain the drop target.
			if( mSelectedContainer == ctrl )
			{
				mSelectedContainer = null;
			}

            for( int i = 0; i < element.ChildElements.Count; ++i )
            {
                if( element.ChildElements[i] is MeasurementElement )
                {
                    deleteControls((MeasurementElement)element.ChildElements[i], ctrls, measurementsRemove);
                }
            }
		}

		/// <summary>
		/// Pushes a changed characteristic value to the wrappers of measurement elements on this
		/// page that link to it. Additions and values that are not characteristics are ignored.
		/// </summary>
		private void onValueChanged( BoxElement boxElement, BoxElementAction action )
		{
			IDragDropCharacteristicType characteristic = boxElement as IDragDropCharacteristicType;

			if( action == BoxElementAction.Added || ( null == characteristic ) )
			{
				return;
			}

			List<MeasurementElement> elements = boxElement.getLinkedElements<MeasurementElement>();

			if( elements.Count == 0 ) { return; }

			for( int i = elements.Count - 1; i >= 0; i-- )
			{
				MeasurementElement element = elements[i];
				if( element.isChild( BoxElement ) )
				{
					NORREFENBase ctrl = findNORREFENControl( element );
					if( ctrl == null )
					{
						return;
					}

					ctrl.updateFromCharacteristicValue( characteristic, true );
				}
			}
		}

		/// <summary>
		/// Creates controls and measurements for an element added under this page and places them
		/// in the designer. Elements outside the page and non-measurement elements are ignored. The
		/// ribbon refresh flag is set in every case, even on early return.
		/// </summary>
		private void onElementAdded( BoxElement element, bool selectComponent, bool isImported )
		{
			try
			{
				Dictionary<Control, HashSet<Control>> ctrls = new Dictionary<Control, HashSet<Control>>();
				List<MeasChannelAndRate> measurementsAdd = new List<MeasChannelAndRate>();

				if( !element.isChild( BoxElement ) || !( element is MeasurementElement ) )
				{
					return;
				}
				if( element.Parent is MeasurementElement && !selectComponent )
				{
                    InEvents = true;
				}

				// For a nested element, the parent's existing wrapper becomes the placement
				// target. A top-level element is placed under the sheet.
				MeasurementElement parent = element.Parent as MeasurementElement;
				NORREFENBase ctrlParent = null;
				if( parent != null )
				{
					ctrlParent = findNORREFENControl( parent );
				}
				// Controls of top-level elements are keyed under this sheet. Children are keyed
				// under their parent's NORREFEN control, which is how the loop below tells them apart.
				createControls( (MeasurementElement)element, ctrlParent == null ? this : ctrlParent.NORREFENControl, ctrls, measurementsAdd );

				// Measurements are registered before the controls are inserted into the designer.
				if( measurementsAdd.Count > 0 )
				{
					addMeasurements( measurementsAdd.ToArray() );
				}

				if( ctrls.Count > 0 )
				{
					mDesigner.SuspendLayout();
					foreach( Control parentControl in ctrls.Keys )
					{
                        if( parentControl != this )
						{
							// A parent control that is not yet in the designer is added first, and
							// only then are its children added under it. Children are never
							// selected, while the parent follows selectComponent.
							if(!mDesigner.DesignerControls.Contains(parentControl))
								mDesigner.AddControls( new Control[]{parentControl}, true, selectComponent );
							mDesigner.AddControls( parentControl, ctrls[parentControl], true, false );
							MeasurementContainerListElement mcle = element as MeasurementContainerListElement;
							if(mcle != null)
							{
								if(mDesigner.Parent != null)	// onElementAdded can be called when the control is not added to UI yet => Parent is null => Size becomes (0,0) => Size wrong!
									mcle.Size = parentControl.Size;
								else
									parentControl.Size = mcle.Size;
							}
						}
                        else
                        {
                            // Top-level controls go directly onto the designer surface.
                            mDesigner.AddControls( ctrls[parentControl], true, selectComponent );
                        }
                    }

					mDesigner.ResumeLayout();
				}
			}
			finally
			{
				mUpdateRibbon = true;
			}
		}

		/// <summary>
		/// Refreshes one element's control and measurements. Inside an action list the work is
		/// queued for actionListProcessed instead.
		/// </summary>
		private void OnElementChanged( BoxElement element )
		{
            if (actionListStartedGuard > 0)
            {
                elementsToUpdateOnActionListProcessed.Add(element);
                return;
            }

		    try
		    {
		        bool measurementsChanged = false;
		        InEvents = true;

		        List<MeasChannelAndRate> measurementsAdd = new List<MeasChannelAndRate>();
		        List<MeasChannelAndRate> measurementsChange = new List<MeasChannelAndRate>();
		        List<IMeasurement> measurementsRemove = new List<IMeasurement>();

		        // When the page or one of its ancestors changes, the read-only state is
		        // recomputed, because a lock on either can change it.
		        if (BoxElement.Equals(element) || BoxElement.isChild(element))
		        {
		            MeasurementPage page = BoxElement as MeasurementPage;
		            if (page != null)
		            {
		                mDesigner.ReadOnly = mIsRaceMode || page.isDesignModeLocked(false) || page.IsProtected(false);
		            }
		        }

		        // Only measurement elements of this page have controls to refresh.
		        if (!element.isChild(BoxElement) || !(element is MeasurementElement))
		        {
		            return;
		        }

		        NORREFENBase ctrl = findNORREFENControl(element as MeasurementElement);
		        if (ctrl == null)
		        {
		            return;
		        }

		        ctrl.TrySetPropertiesCtrl();
		        measurementsChanged = ctrl.CheckMeasurements(measurementsRemove, measurementsAdd, measurementsChange);

		        // Old measurements are removed before new ones are added, and changes are applied
		        // last.
		        if (measurementsChanged)
		        {
		            removeMeasurements(measurementsRemove.ToArray());
		            addMeasurements(measurementsAdd.ToArray());
		            changeMeasurements(measurementsChange.ToArray());
		        }
		    }
            finally
            {
                // InEvents is cleared in finally, so an exception does not leave the static flag
                // set for every sheet.
                InEvents = false;
		        mUpdateRibbon = true;
            }
		}

		/// <summary>
		/// Deletes the controls of a removed measurement element and its children in one designer
		/// call, then unregisters their measurements. Other element types only trigger a ribbon
		/// refresh.
		/// </summary>
		private void onElementRemoved( BoxElement element )
		{
			try
			{
                InEvents = true;

                List<Control> ctrls = new List<Control>();
                List<IMeasurement> measurementsRemove = new List<IMeasurement>();

                if (element is MeasurementElement)
                {
                    deleteControls(element as MeasurementElement, ctrls, measurementsRemove);

                    mDesigner.SuspendLayout();
                    mDesigner.DeleteControls(ctrls.ToArray());
                    mDesigner.ResumeLayout();

                    removeMeasurements(measurementsRemove.ToArray());
                }
		    }
            finally
            {
                InEvents = false;
                mUpdateRibbon = true;
            }
		}

		private void addElementLABL( BoxElementSet labels, Point preferredPosition, Type preferredContainer, MeasurementContainerListElement selectedControl, object groupTag)
		{
			// The page creates the elements, so the resulting Added updates reach ElementUpdate
			// while this flag is still set. Non-page sheets create nothing.
			InInitialCreate = true;
			MeasurementPage page = BoxElement as MeasurementPage;
			if(page != null)
				page.createElements(mDesigner.Size, labels, preferredPosition, preferredContainer, selectedControl, groupTag);
			InInitialCreate = false;
		}

		private void addElementMEAS( Type type, Point preferredPosition)
		{
			// The drop position is converted to an absolute designer location before the page
			// places the new element.
			InInitialCreate = true;
			MeasurementPage page = BoxElement as MeasurementPage;
			if(page != null)
				page.createElements(mDesigner.Size, type, mDesigner.GetAbsoluteLocation(preferredPosition));
			InInitialCreate = false;
		}

		/// <summary>
		/// Updates the ribbon's difference caption from the ECU stored in the ECU button's Tag.
		/// Without an ECU there, the caption is left unchanged.
		/// </summary>
		private void updateWPRPDiffCount()
		{
			RibbonResource resources = RibbonContentManager.Instance.RibbonResources;
			Ecu ecu = resources.btnCMDataECU.Tag as Ecu;

			if( ecu != null )
			{
				RibbonContentManager.Instance.RibbonResources.btnCMDataWPRPDiff.Caption = string.Format( Resources.strDiffCountFormat, ( ecu as IDeviceSyncSupport ).getWPRPDiffCount() );
			}
		}

		#endregion methods

		#region event handling methods

		/// <summary>
		/// Adds the commands collected during the designer transaction to the command stack.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mDesigner_TransactionClosed( object sender, DesignerTransactionCloseEventArgs e )
		{
			// Turns the commands collected during the transaction into undoable steps. Nothing
			// happens unless at least one command really changes a value.
			RcLogger.DebugFormat( this, "{0}: Transaction closed for measurement page (Last:{1}, Committed:{2})", BoxElement.Name, e.LastTransaction, e.TransactionCommitted );

			if( mTransactionCommands != null && mTransactionCommands.Count > 0 && IsAtLeastOneImportandTransactionInList(mTransactionCommands))
			{
			    // Both action lists share this group object, so the command stack can tie the move
			    // and the later cleanup together.
			    object group = new object();

				// only move operations for now, which will cause problems with ML
				// have to check if controls moved into an other context as the previous
				List<BoxElement> elementsToCheck = mTransactionCommands.Where( c => c is CmdMoveNode )
                                                                       .Cast<CmdMoveNode>()
                                                                       .Select( c => c.ElementToMove.Parent )
                                                                       .Distinct()
                                                                       .ToList();

				try
				{
					// InEvents suppresses this sheet's own model handlers while the commands are
					// applied, because the designer already shows their result.
					InEvents = true;
					CmdStack.add( new CmdActionList( mTransactionCommands.ToArray(), Resources.strPropertiesOfMeasurementElementsChanged ) {Group = group}, true );
					// List members are reordered by position only after the commands are on the
					// stack.
					sortMeasurementList( mTransactionCommands );
				}
				finally
				{
					InEvents = false;
					mTransactionCommands = null;
				}

                // adding elements can cause to remove "old" elements (e.g. label-element) which should not be kept
				BoxElementList toRemove = new BoxElementList( elementsToCheck.Where(p => p != null && p.RemoveWhenRemovingLastChild && p.ChildElements.Count == 0).ToList() );

				// Old parents that may be removed with their last child and are now empty are
				// deleted in a second grouped action list.
				List<ICmd> deleteCmds = BoxElement.GetDeleteCommands( toRemove );
				if( deleteCmds.Count > 0 )
				{
					CmdStack.add( new CmdActionList( deleteCmds.ToArray(), Resources.strPropertiesOfMeasurementElementsChanged ) { Group = group }, true );
				}

			}
		}

		/// <summary>
		/// A designer transaction also closes when a control is only clicked; its commands then set
		/// the values they found. Whether one of the commands really changes something.
		/// </summary>
		private static bool IsAtLeastOneImportandTransactionInList( List<ICmd> transactionCommands )
		{
			// Any command that is not a control value change counts as a real change. A control
			// value change counts only when its new value differs from its old one.
			return transactionCommands.Any( c => !( c is CmdValueChangedByCtrl valueCmd ) || !Equals( valueCmd.mNewValue, valueCmd.mOldValue ) );
		}

		/// <summary>
		/// After a control in a measuring list is moved, its element is reinserted at the index its
		/// Y position implies. Example: siblings in collection order at Y 0 and 20, then the moved
		/// control at Y 25, give newIndex 2. The break happens at the first sibling whose Y is not
		/// smaller.
		/// </summary>
		private void sortMeasurementList( List<ICmd> transactionCommands )
		{
			foreach( ICmd cmd in transactionCommands )
			{
				CmdValueChangedByCtrl sortCmd = cmd as CmdValueChangedByCtrl;
				if( sortCmd != null && sortCmd.mNewValue is Point && sortCmd.mBridge.MeasurementElement.Parent is MeasurementContainerListElement )
				{
					int newIndex = 0;
					int oldIndex = sortCmd.mBridge.MeasurementElement.getParentIndex<MeasurementChannelElement>();
					foreach( Control ctrl in sortCmd.mBridge.NORREFENControl.Parent.Controls )
					{
						if( ctrl.Location.Y >= sortCmd.mBridge.NORREFENControl.Location.Y )
						{
							break;
						}
						newIndex++;
					}
					if( oldIndex != newIndex )
					{
						// Reordering happens only while the element is still a child of that list.
						// When the new index is past the end, the element is appended.
						if( sortCmd.mBridge.MeasurementElement.Parent != null && sortCmd.mBridge.MeasurementElement.Parent.ChildElements.Contains( sortCmd.mBridge.MeasurementElement ) )
						{
                            BoxElement measurementElement = sortCmd.mBridge.MeasurementElement;
							sortCmd.mBridge.MeasurementElement.Parent.ChildElements.Remove( measurementElement );
							if( newIndex < sortCmd.mBridge.MeasurementElement.Parent.ChildElements.Count )
							{
							    sortCmd.mBridge.MeasurementElement.Parent.ChildElements.Insert( newIndex, measurementElement );
							}
                            else
							{
							    sortCmd.mBridge.MeasurementElement.Parent.ChildElements.Add( measurementElement );
							}
                            // The model is told about the new index after it changes, which
                            // reaches ElementUpdate as an index change.
                            sortCmd.mBridge.MeasurementElement.changedBoxElementIndex( new[] { sortCmd.mBridge.MeasurementElement } );
						}
					}
				}
			}
		}

		private void mDesigner_TransactionOpened( object sender, EventArgs e )
		{
			RcLogger.DebugFormat( this, "Transaction opened measurement page {0}", BoxElement.Name );
			// A fresh list per transaction. Commands from an earlier transaction are discarded.
			mTransactionCommands = new List<ICmd>();
		}

		private void mDesigner_DragEnter( object sender, DragEventArgs e )
		{
			// Recorded here because DragDrop later checks mMouseButtonDrop to decide whether a
			// right-button drag shows the drop menu.
			mMouseButtonDrop = Control.MouseButtons;

			// Anything that is neither a data view set, a toolbox item nor an NORREFEN value, and any
			// macro from the toolbox, is refused.
			if( !( IsFromDataView( e ) || IsFromToolBox( e ) || IsFromNorrefen( e ) )
				|| ( IsMacroFromToolBox( e ) ) )
			{
				e.Effect = DragDropEffects.None;
			}
			else
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Handles mouse drops. Data view sets and toolbox items are added asynchronously on the UI
		/// thread, with a right-button drag offering a choice menu. A drag from an NORREFEN control
		/// is added at once, and its outcome is written back into the data object.
		/// </summary>
		private void mDesigner_DragDrop( object sender, DragEventArgs dragArgs )
		{
			if( dragArgs.Data == null )
			{
				return;
			}

            // The screen drop point is turned into designer client coordinates and then into an
            // absolute designer location, which is the position passed to the page.
            Point locDesigner = mDesigner.GetAbsoluteLocation(mDesigner.PointToClient(new Point( dragArgs.X, dragArgs.Y )));
			// Counts the whole folder container, as in the keyboard drop.
			int oldCount = BoxElement.getParent<MeasurementFolderContainer>().getBoxElementList<MeasurementElement>().Count;
			int dropCount = 0;
			BoxElementSet elementsToDrop = null;
			if(IsFromDataView( dragArgs ))
			{
				elementsToDrop = dragArgs.Data.GetData(typeof(BoxElementSet)) as BoxElementSet;

                if(elementsToDrop != null)
                {
                    dropCount = elementsToDrop.Count;
                }
			}
			else
			{
				// A toolbox item or an NORREFEN control counts as one element toward the limit.
				dropCount = 1;
			}

			if (!checkAddControlToSheetPossible(dropCount + oldCount))
			{
				return;
			}

			if( !IsFromNorrefen( dragArgs ) )
			{
				// The data view and toolbox case runs later through BeginInvoke. Its exceptions
				// are logged rather than passed to the drag source.
				ControlsHelper.BeginInvoke( this, dragArgs, delegate( object o, DragEventArgs e )
				{
					try
					{
						if (elementsToDrop != null)
						{
						    // A right-button drop lets the user pick the element type from the
						    // toolbox menu, and the chosen type is passed as the preferred
						    // container type.
						    if (mMouseButtonDrop == MouseButtons.Right)
						    {
						        DragDropMenuController controller = new DragDropMenuController(elementsToDrop,
						                                                                       GetView<BaseView>().Toolbox);
						        controller.DragDropMenuHandler = delegate(DragDropMenuController manager, BoxElementSet elements, MeasurementElement toolboxElement)
						                                         {
						                                             addElementLABL(elements, locDesigner, toolboxElement.GetType(), null, null);
						                                         };
						        controller.ShowDragDropMenu();
						        (dragDropController?.Target as IDisposable)?.Dispose();
						        // Any previous menu controller still alive is disposed before the
						        // new one is stored.
						        dragDropController = new WeakReference(controller);
						    }
						    else
						    {
						        addElementLABL(elementsToDrop, locDesigner, null, null, null);
						    }
						}
					    else if (IsFromToolBox(e))
					    {
					        ToolDataItem item = e.Data.GetData(typeof (ToolDataItem)) as ToolDataItem;
					        if (item != null) addElementMEAS(item.Item.GetType(), locDesigner);
					    }
					}
					catch( Exception ex )
					{
						RcLogger.Error( this, ex );
					}
				} );
			}
			else // careful drop values from NORREFEN ConfigureWIzard => which has a time out! not working like this
			{
				try
				{
					// Drops coming from an NORREFEN control report their outcome back through the
					// shared data object. The source reads DragResult and the group from that
					// object.
					object dropResult = dragArgs.Data.GetData( typeof( DragResult ) );

					// A missing result or Cancel means the source gave up, and nothing is added.
					if( dropResult != null && (DragResult)dropResult != DragResult.Cancel )
					{
						object group = new object();
						elementsToDrop = new BoxElementSet( GetControlTagFromNorrefen( dragArgs ) );
						addElementLABL( elementsToDrop, locDesigner, null, null, group);
						dragArgs.Data.SetData( DragResult.Success );
                        dragArgs.Data.SetData(group);
					}
				}
				catch
				{
					// On any failure the effect is cleared and Cancel is written back before the
					// exception is rethrown.
					dragArgs.Effect = DragDropEffects.None;
					dragArgs.Data.SetData( DragResult.Cancel );
					throw;
				}
			}
		}

		/// <summary>
		/// Forwards a designer property change to the wrapper of the changed object. Parent changes
		/// are forwarded only when the new parent is a DesignerUserControl, and Location values are
		/// converted to absolute positions first.
		/// </summary>
		private void mDesigner_PropertyChanged( object sender, ObjectPropertyChangedEventArgs e )
		{
			if( mDesigner == null ) { return; }
			if( e.Object == null ) { return; }

			if(e.PropertyName == "Parent" && !(e.NewValue is DesignerUserControl))
			{
				return;
			}

			// A z-order change brings the element to the front of its parent's model order
			// directly, without an undo entry.
			if( e.PropertyName == "ZIndex" )
			{
				SendControlsToBackOrFront( new List<Control> { (Control)e.Object }, null, BoxElement, true, Resources.strMeasurementElementBringToFront, false );
			}

			// look for our own NORREFEN counterpart to notify our own PropertyChanged handler
			NORREFENBase refCtrl = NORREFENBase.getMatching( e.Object );
			if( refCtrl == null ) { return; }

			refCtrl.tryOnPropertyChangedCTRL( e.Object, e.PropertyName, ( e.PropertyName == "Location" ) ? mDesigner.GetAbsoluteLocation( (Point)e.NewValue ) : e.NewValue );
		}

		private void mDesigner_SelectedControlsChanged( object sender, EventArgs e )
		{
			// InEvents is cleared at the end only if this call raised it, so a caller that set it
			// first keeps it set.
			bool restoreInEvents = false;
			if( !InEvents )
			{
				InEvents = restoreInEvents = true;
			}

			// The previous selection's ribbon content is hidden before it is recomputed.
			RibbonContentManager.Instance.HideContent( mProvidersSelected );
			mSelectedContainer = null;

			// With no selection the sheet's own selection is published and the ribbon refreshed;
			// nothing else runs.
			if( mDesigner.SelectedControls.Count == 0 )
			{
				BoxElement.mBox.selectedBoxElementSet( this, getSelection() );
				RibbonContentManager.Instance.Refresh( this );

				if( restoreInEvents )
				{
					InEvents = false;
				}
				return;
			}

			// A single selected control is brought to the front unless it sits in a Panel. For
			// panels, the parent holds the NORREFEN tag.
			if( mDesigner.SelectedControls.Count == 1 && ( ! ( mDesigner.SelectedControls[0].Parent is Panel ) ) )
			{
				// bring this control to front
				mDesigner.SelectedControls[0].BringToFront();
			}

			List<IRibbonContentProvider> contentProvider = new List<IRibbonContentProvider>();
			BoxElementSet sel = new BoxElementSet();
			foreach( Control ctrl in mDesigner.SelectedControls )
			{
				// A control inside a Panel carries no tag itself, so the NORREFEN wrapper is taken from
				// the Panel's parent.
				NORREFENBase norrefen = ( ctrl is Panel ? ctrl.Parent.Tag : ctrl.Tag ) as NORREFENBase;
				if( norrefen != null )
				{
					// Containers, characteristic containers and oscilloscopes become the drop
					// target. When several are selected, the last one in the loop wins.
					if( norrefen is NORREFENContainer || norrefen is NORREFENCharsContainer || norrefen is NORREFENOscilloscope )
					{
						mSelectedContainer = norrefen as NORREFENCommonContainer;
					}
					sel[norrefen.MeasurementElement] = null;
					if( norrefen != null )
						contentProvider.Add( (IRibbonContentProvider) norrefen );
				}
			}

			// The ribbon shows the content computed by MixedContent.intersection over the
			// providers of all selected wrappers.
			mProvidersSelected = MixedContent.intersection( contentProvider.ToArray() );
			RibbonContentManager.Instance.ShowContent( mProvidersSelected );
			// While a format is being copied, the selected elements that support it take that
			// format and the selection is not published or refreshed.
			if( CopyFormatController.SelectedFormatElement is MeasurementElement )
			{
				// execute format copy on selected NORREFEN controls => performed on first SelectedControlsChanged after PAGE UP
				foreach( var element in sel )
				{
					IAssignFormat fElement = element.Key as IAssignFormat;
					if( fElement != null )
					{
						fElement.SetFormatFromElement( new List<ICmd>(), CopyFormatController.SelectedFormatElement, true );
					}
				}
			}

			else
			{
				if( isVisible() )
				{
					// only if we're visible reflect the selection to the BoxElement.mBox
					BoxElement.mBox.selectedBoxElementSet( BoxElement, sel );
				}
				RibbonContentManager.Instance.Refresh( this );
			}

			if( restoreInEvents )
			{
				InEvents = false;
			}
		}

		/// <summary>
		/// A control added later is placed at the front of its parent's model order without an undo
		/// entry.
		/// </summary>
		private void mDesigner_ControlAdded( object sender, ControlEventArgs e )
		{
			SendControlsToBackOrFront( new Control[]{ e.Control }, null, BoxElement, true, string.Empty, false );
		}

		private void mDesigner_ControlRemoved( object sender, ControlEventArgs e )
		{
		}

		/// <summary>
		/// The menu is emptied and rebuilt from the page's measurement items on every opening,
		/// duplicate separators are removed, and an empty menu is not shown.
		/// </summary>
		private void mDesigner_ContextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			DynamicContextMenuStrip cms = (DynamicContextMenuStrip)mDesigner.ContextMenuStrip;
			cms.SuspendLayout();
			cms.DisposeItems( null, true );
			cms.Items.AddRange( BoxElement.getCMItems( RibbonPageType.Measurement ).ToArray() );

			cms.removeDuplicateSeparators();
			cms.ResumeLayout();

			e.Cancel = mDesigner.ContextMenuStrip.Items.Count == 0;
		}

		#endregion event handling methods

		#region helper methods to find control within the designer

		/// <summary>
		/// Linear search over all wrappers in the designer, scanned from the end of the list. It
		/// returns null without a designer or when the element has no control.
		/// </summary>
		private NORREFENBase findNORREFENControl( MeasurementElement element )
		{
			if( mDesigner != null )
			{
				List<NORREFENBase> ctrls = new List<NORREFENBase>();
				getNORREFENControls( mDesigner.Controls, ctrls );
				for( int i = ctrls.Count - 1; i >= 0; i-- )
				{
					NORREFENBase ctrl = ctrls[i];
					if( ctrl.MeasurementElement == element )
					{
						return ctrl;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Keeps the order of the given elements. Elements without a control are skipped, so the
		/// result may be shorter.
		/// </summary>
		private Control[] findNORREFENControls( MeasurementElement[] elements )
		{
			List<Control> controls = new List<Control>();
			if( mDesigner != null )
			{
				List<NORREFENBase> ctrls = new List<NORREFENBase>();
				getNORREFENControls( mDesigner.Controls, ctrls );

				for( int i = 0; i < elements.Length; i++ )
				{
					for( int k = ctrls.Count - 1; k >= 0; k-- )
					{
						if( ctrls[k].MeasurementElement == elements[i] )
						{
							controls.Add( ctrls[k].NORREFENControl );
							break;
						}
					}
				}
			}
			return controls.ToArray();
		}

		/// <summary>
		/// Returns true when a key was handled here. A single selected control that is itself
		/// selected, or an editing control that wants the key, takes precedence. Otherwise the keys
		/// below apply, and finally button shortcuts.
		/// </summary>
		internal bool processShortCut( Keys keyData )
		{
			if( mDesigner == null )
			{
				return false;
			}

			if( mDesigner.SelectedControls.Count == 1 )
			{
				IRaceConControl sel = mDesigner.SelectedControls[0] as IRaceConControl;

				if( sel != null && sel.Selected )
				{
					return false;
				}

				IEditingControl editCtrl = sel as IEditingControl;

				if( editCtrl != null && editCtrl.IsInputKey( keyData ) )
				{
					return true;
				}
			}

			// Tab and Ctrl+A act only when the page is neither design-locked nor protected. They
			// are still reported as handled otherwise.
			bool bReadOnly = false;
			bool bDesignModeLocked = false;
			MeasurementPage elementChanging = BoxElement as MeasurementPage;
			if( elementChanging != null )
			{
				bReadOnly = elementChanging.isDesignModeLocked(false);
				bDesignModeLocked = elementChanging.IsProtected(false);
			}

			// usually the ribbon does perform this when activated; but when using shortcuts in a CellEditor
			// this might fail
			switch( keyData )
			{
				case Keys.Tab:
					{
						if( !bReadOnly && !bDesignModeLocked )
						{
							selectCtrl();
						}
						return true;
					}
				case Keys.Control | Keys.A:
					{
						if( !bReadOnly && !bDesignModeLocked )
						{
							SelectAll();
						}
						return true;
					}

				// Format keys act on all selected format elements whatever the lock state: B
				// binary, H hex, D decimal, W physical, T cycles.
				case Keys.Control | Keys.B:
					switchFormat( ValueObjectType.Binary );
					return true;
				case Keys.Control | Keys.H:
					switchFormat( ValueObjectType.Hex );
					return true;
				case Keys.Control | Keys.D:
					switchFormat( ValueObjectType.Decimal );
					return true;
				case Keys.Control | Keys.W:
					switchFormat( ValueObjectType.Physical );
					return true;
				case Keys.Control | Keys.T:
					toggleFormat();
					return true;


				// Cut and delete are passed to the page's box handlers.
				case Keys.Control | Keys.X:
					BoxElement.mBox.menuHandlerCut( this, EventArgs.Empty );
					return true;
				case Keys.Delete:
					BoxElement.mBox.menuHandlerDelete( this, EventArgs.Empty );
					return true;
			}

			return handleMacros( keyData );
		}

		/// <summary>
		/// Builds a shortcut map from buttons, then logger macros, and runs the macro of the button
		/// whose shortcut equals the key. A match is handled even when its button control is
		/// missing.
		/// </summary>
		private bool handleMacros( Keys keyData )
		{
			Dictionary<Shortcut, MeasurementElement> lookup = new Dictionary<Shortcut, MeasurementElement>();

			var mb = BoxElement.getBoxElementList<MeasurementButtonElement>();
			// Walking backwards means that among buttons sharing a shortcut, the one with the
			// lowest index is written last and wins.
			for( int i = mb.Count - 1; i >= 0; i-- )
			{
				lookup[mb[i].ShortCut] = mb[i];
			}

			// Logger macros are written after buttons, so on a shared shortcut the logger macro
			// wins.
			var loggerMacros = BoxElement.getBoxElementList<MeasurementLoggerMacro>();
			for( int i = loggerMacros.Count - 1; i >= 0; i-- )
			{
				lookup[loggerMacros[i].ShortCut] = loggerMacros[i];
			}

			foreach( var item in lookup )
			{
				var sc = item.Key;

				// The shortcut and the key are compared as plain integers.
				if( (int)sc == (int)keyData )
				{
					var bx = this.findNORREFENControl(item.Value) as NORREFENButton;

					if( bx == null )
					{
						RcLogger.ErrorFormat( this, "Did not find corresponding button for {0}", sc );
					}
					else
					{
						bx.executeMacro();
					}

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves the selection to the control after the first selected one, using the designer's
		/// tab order. With nothing selected, TabulatorController starts from null.
		/// </summary>
		private void selectCtrl()
		{
			Control current = null;
			if( mDesigner.SelectedControls.Count > 0 )
			{
                IEnumerator enumer = mDesigner.SelectedControls.GetEnumerator();
                enumer.MoveNext();
				current = enumer.Current as Control;
			}

            current = new TabulatorController(mDesigner.Controls).GetNext(current);
			if( current != null )
			{
				mDesigner.SelectControls( new Control[] {current} );
			}
		}

		/// <summary>
		/// The scope follows the last selected control. A top-level control selects all top-level
		/// controls, a control inside a list selects that list's children, and an empty selection
		/// selects all top-level controls.
		/// </summary>
		private void SelectAll()
		{
			if( mDesigner.SelectedControls.Count > 0 )
			{
				Control lastControl = mDesigner.SelectedControls[mDesigner.SelectedControls.Count - 1];

				if( lastControl.IsFirstLevelCtrl() )
				{
					List<Control> first = new List<Control>();

					foreach( Control c in mDesigner.DesignerControls )
					{
						if( c.IsFirstLevelCtrl() )
						{
							first.Add( c );
						}
					}

					mDesigner.SelectControls( first.ToArray() );
				}
				else
				{
					mDesigner.SelectControls( lastControl.GetChildCtrlsOfMeasurementList() );
				}
			}
			else
			{
				List<Control> first = new List<Control>();

				foreach( Control c in mDesigner.DesignerControls )
				{
					if( c.IsFirstLevelCtrl() )
					{
						first.Add( c );
					}
				}

				mDesigner.SelectControls( first.ToArray() );
			}
		}

		#endregion helper methods to find control within the designer

		#region internal helper methods managing the ribbon elements

		/// <summary>
		/// Refreshes the contents for property "measuring list" 
		/// </summary>
		/// <param name="resources">All static contents, which are required for the rebbon</param>
		void refreshMLCopyTo( RibbonResource resources )
		{
			// Old entries are detached from the click handler before the menu is cleared.
			resources.btnCMArrangementMLMoveTo.Enabled = true;
			foreach( BarButtonItemLink link in resources.btnCMArrangementMLMoveTo.ItemLinks )
			{
				link.Item.ItemClick -= new ItemClickEventHandler( btnMLMoveTo_ItemClick );
			}
			resources.btnCMArrangementMLMoveTo.ItemLinks.Clear();

			// Collects the lists on this page that already hold a selected element. Only other
			// lists are offered. Example: lists L1, L2 and L3 with the selection in L1 offer L2
			// and L3.
			HashSet<BoxElement> alreadyHave = new HashSet<BoxElement>();
			foreach( BoxElement element in SelectionController.SelectedElements.Keys )
			{
				if( element.Parent is MeasurementContainerListElement && element.isChild( BoxElement ) )
				{
					alreadyHave.Add( element.Parent );
				}
			}
			if( alreadyHave.Count == 0 )
			{
				resources.btnCMArrangementMLMoveTo.Enabled = false;
				return;
			}
			// Each entry's Tag is the target list, which the click handler and the highlight
			// handler read.
			var all = BoxElement.getBoxElementList<MeasurementContainerListElement>();
			foreach( var current in all )
			{
				if( !alreadyHave.Contains( current ) )
				{
					BarButtonItem link = resources.createButton<BarButtonItem>( current.Title );
					link.Tag = current;
					link.ItemClick += new ItemClickEventHandler( btnMLMoveTo_ItemClick );
					resources.btnCMArrangementMLMoveTo.ItemLinks.Add( link );
				}
			}
			resources.btnCMArrangementMLMoveTo.Enabled = resources.btnCMArrangementMLMoveTo.ItemLinks.Count > 0;
		}

		/// <summary>
		/// Offers element types the selected element could be recreated as. Only a single selected
		/// element with linked elements that supports element changing gets entries; otherwise the
		/// button stays disabled.
		/// </summary>
		void refreshCopyToNew( RibbonResource resources )
		{
			resources.btnCMArrangementCopyToNew.Enabled = false;
			if( SelectionController.SelectedElements.Count > 1 )
			{
				return;
			}
			BoxElement current = SelectionController.SelectedElements.getFirstKey();
			// it's not allowed to directly alter IDragDropSignalType's !
			if( current != null && current.getLinkedElements().Count > 0 )
			{
				ISupportElementChanging sec = current as ISupportElementChanging;
				if( sec != null )
				{
					resources.btnCMArrangementCopyToNew.ItemLinks.Clear();

					// Entries come from measurementElementAlternatives, looked up by each reported
					// type.
					foreach( Type type in sec.getElementAlternatives() )
					{
						resources.btnCMArrangementCopyToNew.AddItem( measurementElementAlternatives[type] );
					}

					resources.btnCMArrangementCopyToNew.Enabled = resources.btnCMArrangementCopyToNew.ItemLinks.Count > 0;
				}
			}
		}

		/// <summary>
		/// Moves every selected element into the list stored in the clicked entry's Tag, as one
		/// undoable action list.
		/// </summary>
		private void btnMLMoveTo_ItemClick( object sender, ItemClickEventArgs e )
		{
			List<CmdMoveNode> cmds = new List<CmdMoveNode>();
			MeasurementContainerListElement target = e.Item.Tag as MeasurementContainerListElement;
			foreach( BoxElement element in SelectionController.SelectedElements.Keys )
			{
				cmds.Add( new CmdMoveNode( target, element ) );
			}

			{
                ICmd[] subCmds = cmds.ToArray();
                CmdStack.add(new CmdActionList(subCmds, String.Format("Move Elements to {0}", ((MeasurementElement)target).Title)), true);
			}
		}

		/// <summary>
		/// Creates a new element of the clicked type for the first linked channel or characteristic
		/// of the first selected element. The existing element stays.
		/// </summary>
		private void btnChangeToNew_ItemClick( object sender, ItemClickEventArgs e )
		{
			BoxElement current = SelectionController.SelectedElements.getFirstKey();
			if( current != null )
			{
				// it's not allowed to directly alter IDragDropSignalType's !
				List<BoxElement> refurbished = current.getLinkedElements();

				if( refurbished.Count > 0 )
				{
					if( refurbished[0] is Channel || refurbished[0] is Characteristic )
					{
						// just add this element; addElement will call ensureReferenced()
                        addElementLABL(new BoxElementSet(refurbished[0]), new Point(0,0), e.Item.Tag as Type, null, null);
					}
				}
			}
		}

		/// <summary>
		/// While the mouse rests on a ribbon entry tagged with an element, that element's control
		/// is marked, and the mark is removed when the highlight moves on.
		/// </summary>
		private void Manager_HighlightedLinkChanged( object sender, HighlightedLinkChangedEventArgs e )
		{
			if( ( e.Link != null ) && ( ( e.Link.Item != null ) && ( e.Link.Item.Tag is MeasurementElement ) ) )
			{
				MeasurementElement element = (MeasurementElement )e.Link.Item.Tag;
				NORREFENBase ctrl = findNORREFENControl( element );
				if( ctrl != null )
				{
					ctrl.markControl( Color.FromArgb( 80, Color.LightGreen ), true );
				}
			}
			if( ( e.PrevLink != null ) && ( ( e.PrevLink.Item != null ) && ( e.PrevLink.Item.Tag is MeasurementElement ) ) )
			{
				MeasurementElement element = (MeasurementElement )e.PrevLink.Item.Tag;
				NORREFENBase ctrl = findNORREFENControl( element );
				if( ctrl != null )
				{
					ctrl.unmarkControl();
				}
			}
		}
		#endregion internal helper methods managing the ribbon elements

		#region methods after Ribbon Changes are require to be applied (Event Handlers)

		/// <summary>
		/// Resizes the selected elements to their user default, or their initial size, as one
		/// undoable step. Elements already at that size are skipped.
		/// </summary>
		internal void btnCMArrangementDefaultSize_ItemClick(object sender, ItemClickEventArgs e)
		{
			List<ICmd> cmds = new List<ICmd>();

			foreach(Control ctrl in mDesigner.SelectedControls)
			{
				NORREFENBase norrefen = ctrl.Tag as NORREFENBase;

				if(norrefen != null)
				{
					object newSize = norrefen.MeasurementElement.getUserDefault("Size") ?? (object)norrefen.MeasurementElement.getInitialSize();

					// Away from 100% zoom the size is scaled through a temporary control. Example:
					// a default of 100x40 at zoom 1.5 becomes 150x60.
					if(newSize is Size && Math.Abs(mDesigner.Zoom - 1) > float.Epsilon)
					{
						using(Control control = new Control())
						{
							// Set size to control
							control.Size = (Size) newSize;

							// Scale control to zoom percentage
							control.Scale(new SizeF(mDesigner.Zoom, mDesigner.Zoom));

							// Get scaled size
							newSize = control.Size;
						}
					}
					if(!Object.Equals(newSize, norrefen.MeasurementElement.Size))
					{
						cmds.Add( new CmdValueChanged( norrefen.MeasurementElement as BoxElement, "Size", norrefen.MeasurementElement.Size, newSize ) );
					}
				}
			}

			if( cmds.Count > 0 )
			{
				CmdStack.add( new CmdActionList( cmds.ToArray(), "Set default size to measurement elements." ), true );
			}
		}
		private void btnCMSizingSameSize_ItemClick( object sender, ItemClickEventArgs e )
		{
			// Each layout button runs one designer operation on the selected controls inside a
			// NorrefenCmdStackWrapper built from those controls and the button caption, and the
			// wrapper is disposed right after the call.
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.SizeToControl();
			}
		}

		private void btnCMSizingSameWidth_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.SizeToControlWidth();
			}
		}

		private void btnCMSizingSameHeight_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.SizeToControlHeight();
			}
		}

		private void btnCMVerticalNoGap_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.RemoveVerticalSpacing();
			}
		}

		private void btnCMVerticalDecrease_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.DecreaseVerticalSpacing();
			}
		}

		private void btnCMVerticalIncrease_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.IncreaseVerticalSpacing();
			}
		}

		private void btnCMVerticalEqual_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.MakeVerticalSpacingEqual();
			}
		}

		private void btnCMHorizontalNoGap_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.RemoveHorizontalSpacing();
			}
		}

		private void btnCMHorizontalDecrease_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.DecreaseHorizontalSpacing();
			}
		}

		private void btnCMHorizontalIncrease_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.IncreaseHorizontalSpacing();
			}
		}

		private void btnCMHorizontalEqual_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.MakeHorizontalSpacingEqual();
			}
		}

		private void btnCMAlignmentHorizCenter_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignMiddle();
			}
		}

		private void btnCMAlignmentVertiCenter_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignCenter();
			}
		}

		private void btnCMAlignmentBottom_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignBottom();
			}
		}

		private void btnCMAlignmentTop_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignTop();
			}
		}

		private void btnCMAlignmentRight_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignRight();
			}
		}

		private void btnCMAlignmentLeft_ItemClick( object sender, ItemClickEventArgs e )
		{
			using( new NorrefenCmdStackWrapper( mDesigner.SelectedControls, e.Item.Caption ) )
			{
				mDesigner.AlignLeft();
			}
		}

		/// <summary>
		/// Toggles the grid and makes snapping follow it, then stores the choice in the settings. A
		/// failed save is only logged.
		/// </summary>
		private void btnCMArrangementShowGrid_ItemClick( object sender, ItemClickEventArgs e )
		{
			Designer.ShowGrid = !Designer.ShowGrid;
			Designer.SnapToGrid = Designer.ShowGrid;


			RcSettings.Default.ShowGrid = Designer.ShowGrid;

			SettingsResultType sat = RcSettings.Save();
			if( !sat.IsSuccess )
			{
				RcLogger.ErrorFormat( this, "Error while saving RaceCon settings: {0}", sat.Message );
			}
		}

		/// <summary>
		/// Back and front map to the last and first index in the model's child order. Unlike ZIndex
		/// changes from the designer, these go on the command stack.
		/// </summary>
		private void btnCMArrangementSendToBack_ItemClick( object sender, ItemClickEventArgs e )
		{
			SendControlsToBackOrFront( mDesigner.SelectedControls, null, BoxElement, false, Resources.strMeasurementElementSendToBack );
		}

		private void btnCMArrangementBringToFront_ItemClick( object sender, ItemClickEventArgs e )
		{
			SendControlsToBackOrFront( mDesigner.SelectedControls, null, BoxElement, true, Resources.strMeasurementElementBringToFront );
		}

		/// <summary>
		/// Reorders the elements of the given controls in their parent's model child list.
		/// </summary>
		internal void SendControlsToBackOrFront( ICollection<Control> controls, Control parentNorrefenControl, BoxElement parentBoxElement, bool toFront, string description, bool useCmdStack = true )
		{
			if( controls != null && controls.Count > 0 )
			{
				List<ICmd> cmds = new List<ICmd>();
				foreach( Control ctrl in controls )
				{
					NORREFENBase norrefen = ctrl.Tag as NORREFENBase;

					// The first control becomes the reference for climbing up when the caller
					// gives no parent control.
					if( parentNorrefenControl == null )
					{
						parentNorrefenControl = ctrl;
					}

					if( norrefen != null && norrefen.MeasurementElement != null )
					{
						int index = parentBoxElement.ChildElements.IndexOf( norrefen.MeasurementElement );
						// If the element is not a direct child of the given parent, the method
						// recurses one level up to the enclosing NORREFEN parent. Children of measuring
						// lists are skipped, and a tagless parent maps to the page.
						if( index == -1 )
						{
							if( parentNorrefenControl.Parent != null )
							{
								if( parentNorrefenControl.Parent.Tag != null )
								{
									NORREFENBase parenRefCtrl = parentNorrefenControl.Parent.Tag as NORREFENBase;
									if( parenRefCtrl != null && !( parenRefCtrl is NORREFENContainerList ) )
									{
										SendControlsToBackOrFront( new List<Control>() { ctrl }, parentNorrefenControl.Parent, parenRefCtrl.MeasurementElement, toFront, description, useCmdStack );
									}

								}
								else
								{
									SendControlsToBackOrFront( new List<Control>() { ctrl }, parentNorrefenControl.Parent, BoxElement, toFront, description, useCmdStack );
								}
							}
						}
						else
						{
							// Front is index 0 and back is the last index. Example: with three
							// children, an element at index 2 sent to front gets a command from 2
							// to 0, while one already at 0 gets none.
							int newIndex = toFront ? 0 : parentBoxElement.ChildElements.Count - 1;
							if( !Equals( index, newIndex ) )
							{
								cmds.Add( new CmdIndexChanged( norrefen.MeasurementElement as BoxElement, index, newIndex ) );
							}
						}
					}
				}
				if( cmds.Count > 0 )
				{
					CmdActionList al = new CmdActionList( cmds.ToArray(), description ?? string.Empty );
					// With useCmdStack false the list is executed directly and cannot be undone.
					if( useCmdStack )
					{
						CmdStack.add( al, true );
					}
					else
					{
						al.Execute();
					}
				}
			}
		}

		/// <summary>
		/// Moves one element's control to the element's index among the page's children. Elements
		/// that are not direct page children, and controls without a parent, are left alone.
		/// </summary>
		private void RebuildControlsIndexBased( BoxElement boxElement )
		{
			MeasurementPage page = BoxElement as MeasurementPage;
			if( page != null )
			{
                MeasurementElement me = boxElement as MeasurementElement;
				if( me != null )
				{
					try
					{
						int pos = page.ChildElements.IndexOf( me );
						if( pos == -1 ) { return; }

						mDesigner.SuspendLayout();

						NORREFENBase rc = findNORREFENControl( me );

						if( rc != null )
						{
                            Control parent = rc.NORREFENControl?.Parent;
                            if(parent == null)
                            {
                                return;
                            }
						    // The control is moved within its current parent's collection, using
						    // the index from the page's child list.
						    parent.Controls.SetChildIndex( rc.NORREFENControl, pos );
						}
					}
					finally
					{
                        mDesigner.ResumeLayout( true );
					}
				}
			}
		}

		/// <summary>
		/// Sets each top-level control's child index to its element's index, so the designer's
		/// order matches the model after creation.
		/// </summary>
		private void RebuildControlsByChildIndex()
		{
			MeasurementPage page = BoxElement as MeasurementPage;
			if( page != null )
			{
				var childElements = page.getDirectBoxElementList<MeasurementElement>();
				if( childElements.Count > 0 )
				{
					try
					{
						mDesigner.SuspendLayout();

						for( int i = 0; i < childElements.Count; i++ )
						{
							NORREFENBase rc = findNORREFENControl( childElements[i] );

							if( rc != null )
							{
                                Control parent = rc.NORREFENControl != null ? rc.NORREFENControl.Parent : null;

                                if(parent != null)
								    parent.Controls.SetChildIndex(rc.NORREFENControl, i);
							}
						}
					}
					finally
					{
						mDesigner.ResumeLayout( true );
					}
				}
			}
		}

		/// <summary>
		/// Toggles automatic measuring and swaps the button glyph. Default_PropertyChanged reacts
		/// to the setting change by starting or stopping measurement.
		/// </summary>
		private void btnCMMeasurementMeasuring_ItemClick( object sender, ItemClickEventArgs e )
		{
			if( ! isVisible() ) { return; }

			RcSettings.Default.AutoStartMeasuring = !RcSettings.Default.AutoStartMeasuring;
			RibbonContentManager.Instance.RibbonResources.btnCMMeasurementMeasuring.LargeGlyph = RcSettings.Default.AutoStartMeasuring ? mMeasuringStateImgs[0] : mMeasuringStateImgs[1];

			RibbonContentManager.Instance.Refresh( this );
		}

		/// <summary>
		/// Shows the rates dialog for the configured channel measurements and applies changed
		/// rates. Nothing happens with no measurements or when the dialog is not confirmed.
		/// </summary>
		internal void btnCMMeasurementRates_ItemClick( object sneder, ItemClickEventArgs e )
		{
			IChannelMeasurement[] measurements = getConfiguredMeasurements<IChannelMeasurement>();

			if( measurements.Length == 0 )
			{
				return;
			}

			// show selection dialog
			using( MeasurementRatesOverviewDlg dlg = new MeasurementRatesOverviewDlg( this, measurements ) )
			{
				if( dlg.ShowDialog( this ) != DialogResult.OK )
				{
					return;
				}

				// process channels which have a new measuring rate and are webserver only
				base.CheckAndProcessRateAvailability( dlg.ChangedChannels );

				// Hack for update the associated MeasurementElements - need to be changed for instant applying
				foreach( var mes in base.BoxElement.getBoxElementList<MeasurementZGChartElement>() )
				{
					// Each chart on the page is reprocessed as a value change, and its pending
					// rate change flag is reset afterwards.
					ElementUpdate( mes, RaceCon.Model.BoxElementAction.ValueChanged );
					mes.IsDesiredMeasurementRateChanged = false;
				}
			}
		}

		/// <summary>
		/// Starts recording into the last recording path, named by project and tab, or stops it.
		/// Nothing happens while the sheet is hidden.
		/// </summary>
		internal void btnCMMeasurementRecording_ItemClick( object sender, ItemClickEventArgs e )
		{
			if( ! isVisible() ) { return; }

			if( !MeasuringDeviceController.IsRecording )
			{
				string project = ( BoxElement.mBox as IBox ).ProjectName;
				MeasuringDeviceController.startRecording( ApplicationPaths.AppLastRecordingPath, project, this.GetTabSheetName() );
			}
			else
			{
				MeasuringDeviceController.stopRecording();
			}

			RibbonContentManager.Instance.Refresh( this );
		}

		/// <summary>
		/// Opens the configuration wizard of the single selected control if it is one of the
		/// control types with a wizard. Other selections do nothing.
		/// </summary>
		internal void btnCMFormatSettings_ItemClick( object sender, ItemClickEventArgs e )
		{
			if( mDesigner.SelectedControls.Count == 1 )
			{
				Control ctrl = mDesigner.SelectedControls[0];

				if( ctrl is Gauge )
				{
					( ctrl as Gauge ).ShowWizard();
				}
				else if( ctrl is BitField )
				{
					( ctrl as BitField ).ShowWizard();
				}
				else if( ctrl is GaugeLinear )
				{
					( ctrl as GaugeLinear ).ShowWizard();
				}
				else if( ctrl is Knob )
				{
					( ctrl as Knob ).ShowWizard();
				}
				else if( ctrl is Oscilloscope )
				{
					( ctrl as Oscilloscope ).ShowWizard();
				}
			}
		}
		#endregion methods after Ribbon Changes are require to be applied (Event Handlers)

        #region measurement device handling

        /// <summary>
        /// The set keeps each device subscribed once, however many measurements use it.
        /// </summary>
        private void RegisterMeasuringDevice( Device device )
        {
            if (device != null && !measuringDevices.Contains(device))
            {
                measuringDevices.Add(device);
                device.DeviceControllerChanged += HandleDeviceControllerChanged;
            }
        }

        private void RegisterAllMeasuringDevices()
        {
            foreach( IMeasurement measurement in MeasurementChannels.Measurements )
            {
                RegisterMeasuringDevice(measurement.GetMeasuringDevice());
            }
        }

        /// <summary>
        /// Every subscription is removed and the set emptied, so a later
        /// RegisterAllMeasuringDevices starts fresh.
        /// </summary>
        private void UnregisterAllMeasuringDevices()
        {
            foreach( Device device in measuringDevices )
            {
                device.DeviceControllerChanged -= HandleDeviceControllerChanged;
            }
            measuringDevices.Clear();
        }

        /// <summary>
        /// A controller change always stops measurement. It is started again only if it was active
        /// before.
        /// </summary>
        private void HandleDeviceControllerChanged( object sender, EventArgs e )
        {
            // restart measurement if device controller has changed
            bool isMeasuring = MeasurementActive;
            base.stopMeasurement();
            if( isMeasuring )
            {
                startMeasurement();
            }
        }
        #endregion measurement device handling

        /// <summary>
        /// Marks the sheet uninitialised so onIdle does nothing, detaches the static events that
        /// would otherwise keep the sheet reachable, releases the designer, and disposes the
        /// change-to buttons this sheet owns.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				mInitialized = false;
				RcSettings.Default.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler( Default_PropertyChanged );
				MeasuringDeviceController.RecordingStateChanged -= new EventHandler( MeasuringDeviceController_RecordingStateChanged );
				releaseDesigner();

				mProvidersSelected = null;

				elementsToUpdateOnActionListProcessed.Clear();
				mSelectedContainer = null;
				mTransactionCommands = null;
				foreach( var button in measurementElementAlternatives )
				{
					button.Value.Dispose();
				}
				measurementElementAlternatives.Clear();
			}
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			components = new global::System.ComponentModel.Container();

			this.Name = "NORREFENMeasurementSheet";
			this.ResumeLayout( false );
		}

		#endregion Component Designer generated code
	}
}
