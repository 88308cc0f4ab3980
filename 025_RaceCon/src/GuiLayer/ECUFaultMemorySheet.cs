/*
 * Shows a device's fault memory in a grid and keeps it in step with the device controller, or
 * shows a label saying why faults cannot be read. OnLoad builds the table columns, wires the
 * hover, context-menu and layout handlers, and starts measuring the adc_diagnostic_state channel.
 * It then runs a first refresh and initializes once. After that, onIdle drives the sheet. It
 * adjusts the control's refresh interval by visibility, rebuilds the columns when ElementUpdate
 * has flagged it, and calls updateFromData. That method rebuilds every row when the set of fault
 * keys changes, or rewrites the existing rows in place. The cable-breakage button and progress bar
 * follow the measured channel value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MemoryItems.Conversion;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
	public sealed class ECUFaultMemorySheet : MeasurementBaseSheet
	{
		/// <summary>
		/// Same name as the literal checked in ElementUpdate; the channel's measured value switches
		/// between the progress bar and the start button.
		/// </summary>
		private const string strCableBreakageDetection = "adc_diagnostic_state";

		/// <summary>
		/// Maps each fault key to the SingleFault last written to the grid. It is cleared whenever
		/// the rows are cleared, so a valid fault whose key is missing here triggers a full
		/// rebuild.
		/// </summary>
		private readonly Dictionary<uint, SingleFault> mSingleFaultKeyDict = new Dictionary<uint, SingleFault>();

		private readonly ToolTip mToolTip = new ToolTip();

		private Device mDevice;

		/// <summary>
		/// Starts at -1, so the first valid reading updates the button and progress bar unless that
		/// reading is itself -1.
		/// </summary>
		private int mOldMeasuredValue = -1;

		/// <summary>
		/// Set only by createDataViewColumns. It decides whether the DateTime and Occurrences
		/// columns exist, and therefore which tooltip format and which row fields are used.
		/// </summary>
		private bool mAdditionalUseFaultMem;

		/// <summary>
		/// Stays true until the first refresh that produces at least one row, so columns are
		/// auto-sized once with real content.
		/// </summary>
		private bool mDoOneAndOnlyColumnResize = true;

		/// <summary>
		/// Characteristic passed to runMacro; when it is null the start button is hidden and
		/// disabled.
		/// </summary>
		private Characteristic mStartBrokenCableDetection;

		private Channel mMeasurementMacroDurationChannel;

		/// <summary>
		/// Set by ElementUpdate and consumed by onIdle, so the column rebuild happens on the next
		/// idle pass rather than inside the notification.
		/// </summary>
		private bool mRecreateColumns;

		private IContainer components;

		private GardeVik.HeaderPanel pnlHeader;

		private Label lblFaultsNotAccessible;

		private NORREFEN.Ixdalin.Controls.FaultMemory ctrlFaultMemory;

		private Button btnStartCableBreaksDetection;

        private TableLayoutPanel pnlTableBtnPgr;

        private ProgressBar pgbCableBreakDetection;

		public ECUFaultMemorySheet()
		{
			InitializeComponent();
		}

		public ECUFaultMemorySheet(BaseView view, BoxElement element)
			: base(view, element)
		{
			RcLogger.DebugFormat(this, "> loading NORREFEN error memory ctrl for {0}", element.Name);
			InitializeComponent();
			RcLogger.Debug(this, "< loading NORREFEN error memory");
			Dock = DockStyle.Fill;
		}

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			// A value change on this sheet's own device flags a column rebuild for the next onIdle
			// pass.
			if (mDevice != null && element is Device && element == mDevice && action == BoxElementAction.ValueChanged)
			{
				mRecreateColumns = true;
			}
			if (base.BoxElement == element && (action == BoxElementAction.NameChanged || action == BoxElementAction.ValueChanged))
			{
				updateFromData(calledFromTimer: false);
			}
			// Reacts to the diagnostic channel being added or removed anywhere, keeping
			// mMeasurementMacroDurationChannel and the registered measurement in step.
			if (element is Channel && element.Name == "adc_diagnostic_state")
			{
				switch (action)
				{
				case BoxElementAction.Removed:
					removeMeasurements(new Channel[1] { mMeasurementMacroDurationChannel });
					mMeasurementMacroDurationChannel = null;
					RcLogger.Info(this, "Removed measurement of channel adc_diagnostic_state from ECUFaultMemorySheet.");
					break;
				case BoxElementAction.Added:
					addMeasurements(new Channel[1] { element as Channel });
					mMeasurementMacroDurationChannel = element as Channel;
					RcLogger.Info(this, "Added measurement of channel adc_diagnostic_state frin ECUFaultMemorySheet.");
					break;
				}
			}
			base.ElementUpdate(element, action);
		}

		/// <summary>
		/// Does nothing until initBasics has run. Otherwise it runs on every idle tick and ends
		/// with a timer-driven refresh.
		/// </summary>
		public override void onIdle(uint idleCounter)
		{
			if (!mInitialized)
			{
				return;
			}
			if (Visible)
			{
				// int.MaxValue parks the control's own refresh while the sheet is hidden. Once
				// visible again it is restored only on idle counts divisible by 10 (5 and 2), for
				// example 10 or 20.
				if (ctrlFaultMemory.Interval == int.MaxValue && idleCounter % 5 == 0 && idleCounter % 2 == 0)
				{
					ctrlFaultMemory.Interval = 1080;
				}
			}
			else if (ctrlFaultMemory.Interval != int.MaxValue)
			{
				ctrlFaultMemory.Interval = int.MaxValue;
			}
			// Rebuilding the columns replaces the DataTable, so the rows and the key map are
			// cleared together to keep them consistent.
			if (mRecreateColumns)
			{
				mRecreateColumns = false;
				createDataViewColumns();
				ctrlFaultMemory.Data.Rows.Clear();
				mSingleFaultKeyDict.Clear();
				ctrlFaultMemory.AutoSizeColumns();
			}
			updateFromData(calledFromTimer: true);
		}

		public override bool IsSupported(object element)
		{
			return base.IsSupported(element) && element is Device;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			mDevice = BoxElement as Device;
			mToolTip.ToolTipTitle = Resources.strFault;
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			pnlHeader.GetContextMenuItems += onGetContextMenuItems;
			ctrlFaultMemory.HoveredRowIndexChanged += ctrlFaultMemory_HoveredRowIndexChanged;
			ctrlFaultMemory.MILColor = System.Drawing.Color.Orange;
			lblFaultsNotAccessible.Dock = DockStyle.Fill;
			pnlTableBtnPgr.Controls.Add(btnStartCableBreaksDetection, 0, 0);
			btnStartCableBreaksDetection.Dock = DockStyle.Fill;
            pgbCableBreakDetection.Dock = DockStyle.Fill;
            pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = false;
            pgbCableBreakDetection.Style = ProgressBarStyle.Marquee;
            pnlTableBtnPgr.Controls.Add(pgbCableBreakDetection, 1, 0);
			ctrlFaultMemory.DataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			ctrlFaultMemory.TitleVisible = false;
			createDataViewColumns();
			// The channel is searched recursively under the device; when it is absent, the
			// progress bar stays hidden until ElementUpdate reports the channel as Added.
			if (mDevice.ChildElements.find<BoxElement>(strCableBreakageDetection, recursive: true) is Channel channel)
			{
				addMeasurements(new Channel[1] { channel });
				mMeasurementMacroDurationChannel = channel;
			}
			updateFromData(calledFromTimer: false);
			// Guarded by mInitialized so initBasics runs at most once, and never in the designer.
			if (!DesignMode && !mInitialized)
			{
				initBasics();
			}
		}

		private void ctrlFaultMemory_HoveredRowIndexChanged(object sender, NORREFEN.Ixdalin.Controls.Int32EventArgs e)
		{
			RcLogger.DebugFormat(this, "{0}: Hover index: {1}", base.BoxElement.Name, e.Value);
			// A negative index means no row is hovered, so the tooltip is turned off.
			if (e.Value >= 0)
			{
				DataRow dataRow = ctrlFaultMemory.Data.Rows[e.Value];
				Ecu ecu = mDevice as Ecu;
				string text = string.Empty;
				// Four formats cover the combinations of extra fault-memory columns and
				// description availability. Each one reads only the columns that
				// createDataViewColumns created for that combination.
				if (mAdditionalUseFaultMem)
				{
					text = ((ecu == null || ecu.FaultMemoryInformation == null) ? string.Format(Resources.strTT6WithoutDesc, dataRow[Resources.strLocation], dataRow[Resources.strType], dataRow[Resources.strDuration], dataRow[Resources.strActive], dataRow[Resources.strDateTime], dataRow[Resources.strOccurrences]) : string.Format(Resources.strTT7SingleFault, dataRow[Resources.strLocation], dataRow[Resources.strType], dataRow[Resources.strDuration], dataRow[Resources.strActive], dataRow[Resources.strDateTime], dataRow[Resources.strOccurrences], dataRow[Resources.strDescription]));
				}
				else
				{
					text = ((ecu == null || ecu.FaultMemoryInformation == null) ? string.Format(Resources.strTT4WithoutDesc, dataRow[Resources.strLocation], dataRow[Resources.strType], dataRow[Resources.strDuration], dataRow[Resources.strActive]) : string.Format(Resources.strTT5SingleFault, dataRow[Resources.strLocation], dataRow[Resources.strType], dataRow[Resources.strDuration], dataRow[Resources.strActive], dataRow[Resources.strDescription]));
				}
				mToolTip.SetToolTip(ctrlFaultMemory.DataGrid, text);
				mToolTip.Active = true;
			}
			else
			{
				mToolTip.Active = false;
			}
		}

		/// <summary>
		/// Timer calls skip the button and header setup and only refresh the channel state and the
		/// rows. On any return path the grid or the label is made visible, never both.
		/// </summary>
		private void updateFromData(bool calledFromTimer)
		{
			if (mDevice == null)
			{
				return;
			}
			// Looks the macro characteristic up again on each non-timer call, since a name or
			// value change may have altered the calibration items.
			if (!calledFromTimer)
			{
				CalibrationItemsContainer directBoxElement = mDevice.getDirectBoxElement<CalibrationItemsContainer>();
				if (directBoxElement != null)
				{
					mStartBrokenCableDetection = directBoxElement.ChildElements.find<Characteristic>(Resources.strCharCableBreakDetectionMacro, recursive: false);
					// Only platforms get the button, and only when the macro characteristic
					// exists.
					btnStartCableBreaksDetection.Visible = (btnStartCableBreaksDetection.Enabled = mDevice is Platform && mStartBrokenCableDetection != null);
				}
				else
				{
					btnStartCableBreaksDetection.Visible = (btnStartCableBreaksDetection.Enabled = false);
				}
				pnlHeader.LabelText = string.Format(Resources.strExistingFaults, mDevice.Name);
			}
			// Acts only when the value changes. A nonzero value shows the progress bar and
			// disables the button; zero hides the bar and re-enables the button.
			if (mMeasurementMacroDurationChannel != null && mMeasurementMacroDurationChannel.isMeasuredValueValid())
			{
				int num = (int)mMeasurementMacroDurationChannel.getValue();
				if (num != mOldMeasuredValue)
				{
					RcLogger.InfoFormat(this, "{0} FaultMemorySheet: Measured value of channel {1} changed to: {2}", new object[3] { BoxElement.Name, mMeasurementMacroDurationChannel, num });
					mOldMeasuredValue = num;
					if (num == 0)
					{
						pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = false;
						btnStartCableBreaksDetection.Enabled = true;
					}
					else
					{
						pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = true;
						btnStartCableBreaksDetection.Enabled = false;
					}
				}
			}
			// Three early exits show the label instead of the grid: no controller, not connected,
			// or an unknown MIL state.
			MeasuringDeviceController deviceController = mDevice.DeviceController;
			if (deviceController == null)
			{
				lblFaultsNotAccessible.Text = Resources.strNoFaultsAvailDevice;
				ctrlFaultMemory.Visible = false;
				lblFaultsNotAccessible.Visible = true;
				return;
			}
			if (deviceController.DeviceState != DeviceLayer.DeviceState.Connected)
			{
				// Clearing rows and the key map here makes the first refresh after reconnecting
				// rebuild the whole grid.
				ctrlFaultMemory.Data.Rows.Clear();
				ctrlFaultMemory.Visible = false;
				lblFaultsNotAccessible.Visible = true;
				mSingleFaultKeyDict.Clear();
				lblFaultsNotAccessible.Text = Resources.strNoFaultsAvailDevice;
				return;
			}
			// An Unknown MIL state is treated as fault memory being unsupported; the existing rows
			// are left in place but hidden.
			if (deviceController.MILState == DeviceLayer.MeasuringDeviceController.MILStateType.Unknown)
			{
				ctrlFaultMemory.Visible = false;
				lblFaultsNotAccessible.Visible = true;
				lblFaultsNotAccessible.Text = string.Format(Resources.strFaultMemoryNotSupported, mDevice.Name);
				return;
			}
			try
			{
				// The finally block always pairs BeginUpdate with EndUpdate, even when the
				// NORREFEN control throws and the exception is only logged.
				ctrlFaultMemory.BeginUpdate();
				SingleFault[] faultMemory = deviceController.FaultMemory;
				bool flag = false;
				List<uint> list = new List<uint>();
				SingleFault[] array = faultMemory;
				foreach (SingleFault singleFault in array)
				{
					list.Add(singleFault.getKey());
				}
				// First check: a shown row whose key is no longer in the controller's list forces
				// a rebuild. Rows without a SingleFault tag are skipped.
				for (int num2 = ctrlFaultMemory.Data.Rows.Count - 1; num2 >= 0; num2--)
				{
					if (ctrlFaultMemory.Data.Rows[num2][Resources.strTag] is SingleFault singleFault2)
					{
						uint key = singleFault2.getKey();
						if (!list.Contains(key))
						{
							flag = true;
							break;
						}
					}
				}
				if (!flag)
				{
					// Second check: any valid fault whose key is not yet in the key map forces a
					// rebuild.
					for (int j = 0; j < faultMemory.Length; j++)
					{
						SingleFault singleFault3 = faultMemory[j];
						uint key2 = singleFault3.getKey();
						if (singleFault3.IsValid && !mSingleFaultKeyDict.ContainsKey(key2))
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						// The set of keys is unchanged, so each matching row is rewritten in place
						// with the fresh fault data, keeping row order and selection.
						for (int k = 0; k < faultMemory.Length; k++)
						{
							SingleFault singleFault4 = faultMemory[k];
							uint key3 = singleFault4.getKey();
							if (!singleFault4.IsValid)
							{
								continue;
							}
							foreach (DataRow row in ctrlFaultMemory.Data.Rows)
							{
								SingleFault singleFault5 = (SingleFault)row[Resources.strTag];
								uint key4 = singleFault5.getKey();
								if (key4 == key3)
								{
									mSingleFaultKeyDict[key3] = singleFault4;
									setSingleFaultToDataRow(singleFault4, row);
								}
							}
						}
					}
				}
				// Full rebuild, adding valid faults only. Example: the grid shows keys 1 and 2 and
				// the controller returns 2 and 3. Key 1 is missing, so the rows are cleared and
				// rows for 2 and 3 are added in controller order.
				if (flag)
				{
					ctrlFaultMemory.Data.Rows.Clear();
					mSingleFaultKeyDict.Clear();
					for (int l = 0; l < faultMemory.Length; l++)
					{
						SingleFault singleFault6 = faultMemory[l];
						uint key5 = singleFault6.getKey();
						if (singleFault6.IsValid)
						{
							DataRow dataRow = ctrlFaultMemory.Data.NewRow();
							setSingleFaultToDataRow(singleFault6, dataRow);
							ctrlFaultMemory.Data.Rows.Add(dataRow);
							mSingleFaultKeyDict[key5] = singleFault6;
						}
					}
				}
			}
			catch (Exception ex)
			{
				RcLogger.Fatal(this, "caught exception from NORREFEN controls!", ex);
			}
			finally
			{
				ctrlFaultMemory.EndUpdate();
			}
			// Reached even after a caught exception, so the grid is shown with whatever rows it
			// holds.
			if (mDoOneAndOnlyColumnResize && ctrlFaultMemory.Data != null && ctrlFaultMemory.Data.Rows.Count > 0)
			{
				mDoOneAndOnlyColumnResize = false;
				try
				{
					ctrlFaultMemory.AutoSizeColumns();
				}
				catch (Exception innerException)
				{
					RcLogger.Error(this, "NORREFEN Exception at error memory control - AutoSizeColumns: ", innerException);
				}
			}
			ctrlFaultMemory.Visible = true;
			lblFaultsNotAccessible.Visible = false;
			ctrlFaultMemory.MILState = deviceController.MILState;
		}

		/// <summary>
		/// Writes one fault into a row. DateTime and Occurrences are set only for SingleFaultV17
		/// faults when the extra columns exist. Description is set only when the lookup text is
		/// non-empty; otherwise the column default applies. The fault itself goes into the hidden
		/// Tag column, which updateFromData reads back to compare keys.
		/// </summary>
		private void setSingleFaultToDataRow(SingleFault singleFault, DataRow row)
		{
			string text = string.Empty;
			if (mDevice is Ecu ecu && ecu.FaultMemoryInformation != null)
			{
				text = ecu.FaultMemoryInformation.getErrorText((int)singleFault.KindID, (int)singleFault.LocationID);
			}
			mDevice.getFaultData(singleFault, out var strLocation, out var strKindID, out var duration);
			row[Resources.strLocation] = strLocation;
			row[Resources.strType] = strKindID;
			row[Resources.strDuration] = duration;
			row[Resources.strActive] = singleFault.Active;
			if (mAdditionalUseFaultMem && singleFault is SingleFaultV17 singleFaultV)
			{
				row[Resources.strDateTime] = singleFaultV.getDateTime();
				row[Resources.strOccurrences] = singleFaultV.Occurrences;
			}
			if (!(text == string.Empty) && mDevice is Ecu { FaultMemoryInformation: not null })
			{
				row[Resources.strDescription] = text;
			}
            row[Resources.strTag] = singleFault;
		}

		/// <summary>
		/// Handler for the control's Clear event; it does nothing when the device has no
		/// controller.
		/// </summary>
		private void ctrlFaultMemory_Clear(object sender, EventArgs e)
		{
			MeasuringDeviceController deviceController = mDevice.DeviceController;
			if (deviceController != null)
			{
				deviceController.clearFaultMemory();
			}
		}

		/// <summary>
		/// Builds a fresh table every time, so the existing rows are dropped. Callers that keep
		/// running must also clear mSingleFaultKeyDict. The order is Location, Type, Duration and
		/// Active, then optional DateTime and Occurrences, then optional Description, with the
		/// hidden Tag column last.
		/// </summary>
		private void createDataViewColumns()
		{
			DataTable dataTable = new DataTable();
			MeasuringDeviceController deviceController = mDevice.DeviceController;
			mAdditionalUseFaultMem = false;
			if (deviceController != null)
			{
				mAdditionalUseFaultMem = deviceController.IsAdditionalFaultMemAvailable;
			}
			if (mAdditionalUseFaultMem)
			{
				RcLogger.Info(this, "Additional error memory available.");
			}
			else
			{
				RcLogger.Info(this, "Additional error memory not available.");
			}
			DataColumn dataColumn = new DataColumn(Resources.strLocation, typeof(string));
			dataTable.Columns.Add(dataColumn);
			DataColumn dataColumn2 = new DataColumn(Resources.strType, typeof(string));
			dataTable.Columns.Add(dataColumn2);
			DataColumn dataColumn3 = new DataColumn(Resources.strDuration, typeof(double));
			NORREFEN.Ixdalin.Controls.FaultMemory.SetContentAlignment(dataColumn3, System.Drawing.ContentAlignment.TopRight);
			dataTable.Columns.Add(dataColumn3);
			DataColumn dataColumn4 = new DataColumn(Resources.strActive, typeof(bool));
			dataColumn4.DefaultValue = false;
			// The value list shows true as an error icon and DBNull as the false string.
			NORREFEN.Ixdalin.Controls.FaultMemoryValueList faultMemoryValueList = new NORREFEN.Ixdalin.Controls.FaultMemoryValueList { new NORREFEN.Ixdalin.Controls.FaultMemoryValueListItem(true, bool.TrueString, System.Drawing.SystemIcons.Error.ToBitmap()), new NORREFEN.Ixdalin.Controls.FaultMemoryValueListItem(DBNull.Value, bool.FalseString) };
			NORREFEN.Ixdalin.Controls.FaultMemory.SetValueList(dataColumn4, faultMemoryValueList);
			dataTable.Columns.Add(dataColumn4);
			if (mAdditionalUseFaultMem)
			{
				DataColumn dataColumn5 = new DataColumn(Resources.strDateTime, typeof(DateTime));
				NORREFEN.Ixdalin.Controls.FaultMemory.SetFormat(dataColumn5, "G");
				dataTable.Columns.Add(dataColumn5);
				DataColumn dataColumn6 = new DataColumn(Resources.strOccurrences, typeof(int));
				dataColumn6.DefaultValue = 0;
				NORREFEN.Ixdalin.Controls.FaultMemory.SetContentAlignment(dataColumn6, System.Drawing.ContentAlignment.TopRight);
				dataTable.Columns.Add(dataColumn6);
			}
			Ecu ecu = mDevice as Ecu;
			if (ecu != null && ecu.FaultMemoryInformation != null)
			{
				DataColumn dataColumn7 = new DataColumn(Resources.strDescription, typeof(string));
				dataColumn7.DefaultValue = Resources.strNoFurtherInformationAvailable;
				dataTable.Columns.Add(dataColumn7);
			}
			DataColumn dataColumn8 = new DataColumn(Resources.strTag, typeof(object));
			NORREFEN.Ixdalin.Controls.FaultMemory.SetHidden(dataColumn8, hidden: true);
			dataTable.Columns.Add(dataColumn8);
			// Data is set to null before the new table is assigned, so the control drops its old
			// binding first.
			if (ctrlFaultMemory.Data != null)
			{
				ctrlFaultMemory.Data = null;
			}
			ctrlFaultMemory.Data = dataTable;
		}

		/// <summary>
		/// The macro runs only when the platform is connected and Page1 is the active page. Either
		/// failed check logs a message and returns. The runMacro result chooses between an Info
		/// success message and an Exception-level failure message.
		/// </summary>
		private void btnStartCableBreaksDetection_Click(object sender, EventArgs e)
		{
			// The button is shown only for platforms, so this cast assumes a Platform device.
			Platform platform = (Platform)mDevice;
			if (platform.ConnectionState != RaceCon.Model.ConnectionState.Connected)
			{
				MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strExMacroDevNotReadyMsg, Resources.strCableBreakage), platform, false);
				return;
			}
			if (mDevice.ActivePage != DevicePage.Page1)
			{
				MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strRpNotWriteableMsg, Resources.strCableBreakage), platform, false);
				return;
			}
			bool flag = platform.runMacro(mStartBrokenCableDetection, 1.0, 0.0);
			MessageModel.AddLogMessage(flag ? LogLevel.Info : LogLevel.Exception, flag ? string.Format(Resources.strCableBreakageOk, Resources.strCableBreakage) : string.Format(Resources.strCableBreakageFail, Resources.strCableBreakage), mDevice, false);
		}

		/// <summary>
		/// Clears mInitialized first so that any later onIdle call returns early. It then drops the
		/// device, the key map and the cached channel and characteristic references.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mInitialized = false;
				mToolTip.Dispose();
				mDevice = null;
				mSingleFaultKeyDict.Clear();
				mStartBrokenCableDetection = null;
				mMeasurementMacroDurationChannel = null;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The fault control starts hidden and with Interval int.MaxValue. onIdle lowers the
		/// interval once the sheet is visible, and updateFromData makes the control visible. The
		/// button and progress bar are placed into the two-column table panel later, in OnLoad.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECUFaultMemorySheet));
            pnlHeader = new GardeVik.HeaderPanel();
            ctrlFaultMemory = new NORREFEN.Ixdalin.Controls.FaultMemory();
            lblFaultsNotAccessible = new System.Windows.Forms.Label();
            btnStartCableBreaksDetection = new System.Windows.Forms.Button();
            pnlTableBtnPgr = new System.Windows.Forms.TableLayoutPanel();
            pgbCableBreakDetection = new System.Windows.Forms.ProgressBar();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(pnlTableBtnPgr);
            pnlHeader.Controls.Add(lblFaultsNotAccessible);
            pnlHeader.Controls.Add(ctrlFaultMemory);
            pnlHeader.Controls.Add(pgbCableBreakDetection);
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlHeader.HeaderImage = (System.Drawing.Image)resources.GetObject("pnlHeader.HeaderImage");
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new System.Drawing.Size(640, 480);
            pnlHeader.TabIndex = 0;
            // 
            // ctrlFaultMemory
            // 
            ctrlFaultMemory.Interval = int.MaxValue;
            ctrlFaultMemory.Location = new System.Drawing.Point(0, 126);
            ctrlFaultMemory.Name = "ctrlFaultMemory";
            ctrlFaultMemory.Dock = DockStyle.Fill;
            ctrlFaultMemory.Size = new System.Drawing.Size(640, 354);
            ctrlFaultMemory.TabIndex = 11;
            ctrlFaultMemory.Visible = false;
            ctrlFaultMemory.Clear += new System.EventHandler(ctrlFaultMemory_Clear);
            // 
            // lblFaultsNotAccessible
            // 
            lblFaultsNotAccessible.BackColor = System.Drawing.SystemColors.Window;
            lblFaultsNotAccessible.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblFaultsNotAccessible.Location = new System.Drawing.Point(0, 97);
            lblFaultsNotAccessible.Name = "lblFaultsNotAccessible";
            lblFaultsNotAccessible.Size = new System.Drawing.Size(640, 383);
            lblFaultsNotAccessible.TabIndex = 10;
            lblFaultsNotAccessible.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStartCableBreaksDetection
            // 
            btnStartCableBreaksDetection.Location = new System.Drawing.Point(462, 97);
            btnStartCableBreaksDetection.Name = "btnStartCableBreaksDetection";
            btnStartCableBreaksDetection.Size = new System.Drawing.Size(250, 23);
            btnStartCableBreaksDetection.TabIndex = 12;
            btnStartCableBreaksDetection.Text = "Start detection of cable breakage";
            btnStartCableBreaksDetection.UseVisualStyleBackColor = true;
            btnStartCableBreaksDetection.Click += new System.EventHandler(btnStartCableBreaksDetection_Click);
            // 
            // ECUFaultMemorySheet
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(pnlHeader);
            Name = "ECUFaultMemorySheet";
            Size = new System.Drawing.Size(640, 480);
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
            // 
            // pnlTableBtnPgr
            // 
            pnlTableBtnPgr.Location = new System.Drawing.Point(462, 97);
            pnlTableBtnPgr.AutoSize = true;
            pnlTableBtnPgr.Name = "pnlTableBtnPgr";
            pnlTableBtnPgr.Dock = DockStyle.Bottom;
            pnlTableBtnPgr.Size = new System.Drawing.Size(175, 23);
            pnlTableBtnPgr.TabIndex = 13;
            pnlTableBtnPgr.ColumnCount = 2;
            pnlTableBtnPgr.RowCount = 1;
            // 
            // pgbCableBreakDetection
            // 
            pgbCableBreakDetection.Location = new System.Drawing.Point(462, 97);
            pgbCableBreakDetection.Name = "pgbCableBreakDetection";
            pgbCableBreakDetection.Size = new System.Drawing.Size(175, 23);
            pgbCableBreakDetection.TabIndex = 14;
        }
	}
}
