/*
 * Shows an ECU's fault memory in a grid and, for platform ECUs whose calibration container holds
 * the right items, offers a cable-breakage detection button with a progress bar. The constructor
 * builds the fault control, and OnHandleCreated wires its clear and hover events after the base
 * setup runs. ElementUpdate only sets a flag. onIdle then does the work: it rebinds the macro and
 * channel when flagged, then at most about once a second refreshes the button, the progress bar,
 * the disconnected or error label and the fault table. The button runs the macro only while the
 * ECU's working page is active.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;

namespace RaceCon.GuiLayer
{
	public sealed class ECUFaultMemorySheet : MeasurementBaseSheet
	{
		/// <summary>
		/// Names looked up, non-recursively, among the children of the ECU's calibration container:
		/// one macro characteristic and one channel.
		/// </summary>
		private const string strCBDetectionMacro = "ADC_DIAGNOSTIC";
		private const string strCBDetectionChn = "adc_diagnostic_state";

		private readonly Ecu mEcu;
		private Characteristic CBDetectionMacro;
		private Channel CBDetectionChn;
		/// <summary>
		/// Last channel value acted upon. It is reset to -1 on rebinding so that a later differing
		/// reading updates the button and the progress bar.
		/// </summary>
		private int mOldMeasuredValue;
		private readonly FaultMemory ctrlFaults;
		/// <summary>
		/// Tick count in milliseconds of the last refresh. It starts at 0, so the first visible
		/// idle pass refreshes at once.
		/// </summary>
		private ulong LastUpdate;
		/// <summary>
		/// Set by ElementUpdate and consumed by onIdle, which keeps the lookups and measurement
		/// changes out of the update notification.
		/// </summary>
		private bool IsPstChanged;

		private System.ComponentModel.IContainer components;
		private GardeVik.HeaderPanel pnlHeader;
		private Label lblDisconnected;
		private Button btnCBDetection;
		private TableLayoutPanel tlpMain;
		private ProgressBar pbCBDetection;
		private ToolTip toolTip;

		public ECUFaultMemorySheet()
		{
			InitializeComponent();
		}

		public ECUFaultMemorySheet(BaseView view, BoxElement element) : base(view, element)
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
			mEcu = (Ecu)BoxElement;
			pnlHeader.LabelText = string.Format(App.Properties.Resources.strExistingFaults, mEcu.Name);
			toolTip.ToolTipTitle = App.Properties.Resources.strFault;
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			pnlHeader.GetContextMenuItems += new GardeVik.HeaderPanel.GetContextMenuItemsEventHandler(onGetContextMenuItems);
			lblDisconnected.Dock = DockStyle.Fill;
			// Both stay hidden until onIdle finds the macro, and the bar until the channel reports
			// a positive value.
			btnCBDetection.Visible = pbCBDetection.Visible = false;

			// The fault control is built in code and placed in row 0, spanning both columns above
			// the button and bar row.
			FaultMemory faults = new FaultMemory { Dock = DockStyle.Fill };
			((NORREFEN.Ixdalin.Designer.DesignerUserControl)faults).BorderStyle = BorderStyle.None;
			faults.Interval = 1000;
			faults.MILColor = Color.Orange;
			faults.TitleVisible = false;
			ctrlFaults = faults;
			ctrlFaults.DataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			tlpMain.SetColumnSpan(ctrlFaults, 2);
			tlpMain.Controls.Add(ctrlFaults, 0, 0);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!DesignMode && !mInitialized)
			{
				initBasics();
			}
			// Clearing from the control clears the ECU's faults, and the next refresh rebuilds the
			// table from them.
			ctrlFaults.Clear += (sender, args) => mEcu.ClearFaults();
			ctrlFaults.HoveredRowIndexChanged += ctrlFaults_HoveredRowIndexChanged;
		}

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			if (ReferenceEquals(element, BoxElement))
			{
				if (action == BoxElementAction.Changed)
				{
					// Only Changed triggers a rebind of the macro and channel. Renamed just
					// refreshes the header text.
					IsPstChanged = true;
				}
				if (action == BoxElementAction.Changed || action == BoxElementAction.Renamed)
				{
					pnlHeader.LabelText = string.Format(App.Properties.Resources.strExistingFaults, mEcu.Name);
				}
			}
			base.ElementUpdate(element, action);
		}

		protected override void onVisibilityChanged(bool visible)
		{
			base.onVisibilityChanged(visible);
			// onIdle ignores its counter, so this forces a check when shown, still subject to the
			// one-second throttle.
			onIdle(0u);
		}

		public override void onIdle(uint idleCounter)
		{
			if (!mInitialized || !Visible)
			{
				return;
			}
			if (IsPstChanged)
			{
				IsPstChanged = false;
				if (mEcu is Platform)
				{
					CalibrationItemsContainer container = mEcu.getDirectBoxElement<CalibrationItemsContainer>();
					if (container != null)
					{
						CBDetectionMacro = container.ChildElements.find<Characteristic>(strCBDetectionMacro, false);
						btnCBDetection.Visible = CBDetectionMacro != null;
						mOldMeasuredValue = -1;
						// The old channel is removed from measurement before the new lookup, so a
						// replaced or vanished channel stops being measured.
						if (CBDetectionChn != null)
						{
							RcLogger.Info(this, string.Format("{0}: Removed channel {1} from {2}.", mEcu, CBDetectionChn, "ECUFaultMemorySheet"));
							removeMeasurements(new IMeasurement[] { CBDetectionChn });
						}
						CBDetectionChn = container.ChildElements.find<Channel>(strCBDetectionChn, false);
						if (CBDetectionChn != null)
						{
							addMeasurements(new IMeasurement[] { CBDetectionChn });
							RcLogger.Info(this, string.Format("{0}: Added channel {1} to {2}.", mEcu, CBDetectionChn, "ECUFaultMemorySheet"));
						}
					}
				}
			}

			ulong now = Kernel32Imports.GetTickCount64();
			// Unsigned subtraction of millisecond ticks, so a refresh happens only when more than
			// 1000 ms have passed.
			if (now - LastUpdate > 1000ul)
			{
				LastUpdate = now;
				if (CBDetectionChn?.isMeasuredValueValid() ?? false)
				{
					int value = (int)CBDetectionChn.getValue(true);
					if (value != mOldMeasuredValue)
					{
						RcLogger.Info(this, string.Format("{0}: Measured value of channel {1} changed to: {2}", mEcu, CBDetectionChn, value));
						mOldMeasuredValue = value;
						// Example: 0 enables the button and hides the bar, and 2 disables the
						// button and shows the marquee bar.
						btnCBDetection.Enabled = value == 0;
						pbCBDetection.Visible = value > 0;
					}
				}
				bool disconnected = mEcu.ConnectionState < ConnectionState.Connected;
				// A MIL state of 255 is shown as a fault-memory error, with the label replacing
				// the table.
				if (disconnected || (int)mEcu.MILState == 255)
				{
					lblDisconnected.Text = disconnected
						? App.Properties.Resources.strFaultMemOff
						: string.Format(App.Properties.Resources.strFaultMemErr, mEcu.Name);
					// The inner assignment shows the label and its result hides the table.
					tlpMain.Visible = !(lblDisconnected.Visible = true);
					return;
				}
				updateFromData();
				tlpMain.Visible = !(lblDisconnected.Visible = false);
			}
		}

		public override bool IsSupported(object element)
		{
			return base.IsSupported(element) && element is Ecu;
		}

		private void ctrlFaults_HoveredRowIndexChanged(object sender, Int32EventArgs e)
		{
			// A negative index means no row is hovered, so the tooltip is switched off.
			if (e.Value < 0)
			{
				toolTip.Active = false;
				return;
			}
			DataRow row = ctrlFaults.Data.Rows[e.Value];
			DataColumnCollection columns = ctrlFaults.Data.Columns;
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < columns.Count; i++)
			{
				// Builds one line per column from its caption and the row's value.
				text.AppendLine(string.Format("{0}: {1}", columns[i].Caption, row[i]));
			}
			toolTip.SetToolTip(ctrlFaults.DataGrid, text.ToString());
			toolTip.Active = true;
		}

		private void updateFromData()
		{
			Dictionary<string, string> columnNames;
			IList<Dictionary<string, object>> faults = mEcu.GetFaults(out columnNames);
			DataTable table = ctrlFaults.Data ?? new DataTable();
			Infragistics.Win.UltraWinGrid.UltraGrid grid = ctrlFaults.DataGrid;
			// Keeps the active row position so it can be re-activated after the rows are rebuilt.
			int activeIndex = grid.ActiveRow?.Index ?? -1;

			// Columns are rebuilt only when the count differs. With the same count, the old names
			// and captions stay.
			if (columnNames.Count != table.Columns.Count)
			{
				table.Clear();
				table.Columns.Clear();
				foreach (KeyValuePair<string, string> column in columnNames)
				{
					table.Columns.Add(new DataColumn { ColumnName = column.Key, Caption = column.Value });
				}
			}

			table.Rows.Clear();
			foreach (Dictionary<string, object> fault in faults)
			{
				object[] values = new object[table.Columns.Count];
				foreach (KeyValuePair<string, object> entry in fault)
				{
					int index;
					// Each key is read from its fourth character on as a 1-based column number, so
					// "abc3" fills values[2]. Keys that do not parse or fall out of range are
					// dropped.
					if (int.TryParse(entry.Key.Substring(3), out index) && index > 0 && index <= values.Length)
					{
						values[index - 1] = entry.Value;
					}
				}
				table.Rows.Add(values);
			}

			// The table is assigned only the first time. After that the control's own table is
			// edited in place.
			if (ctrlFaults.Data == null)
			{
				ctrlFaults.Data = table;
			}
			grid.Selected.Rows.Clear();
			// The old active row is restored only if it still exists after the rebuild.
			if (activeIndex > -1 && activeIndex < grid.Rows.Count)
			{
				grid.Rows[activeIndex].Activate();
			}
			ctrlFaults.MILState = mEcu.MILState;
		}

		private void btnCBDetection_Click(object sender, EventArgs e)
		{
			string name = App.Properties.Resources.strCableBreakage;
			// The macro writes to the ECU, so it is refused with an error log unless the working
			// page is active.
			if (mEcu.ActivePage != RaceCon.FunctionLayer.BoxModel.DevicePage.WorkingPage)
			{
				MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strRpNotWriteableMsg, name), mEcu, false);
				return;
			}
			// The macro's success result picks the log level and the message.
			bool ok = ((Platform)(object)mEcu).runMacro(CBDetectionMacro, 1d, 0d);
			MessageModel.AddLogMessage(
				ok ? LogLevel.Info : LogLevel.Error,
				ok ? string.Format(App.Properties.Resources.strCableBreakageOk, name)
				   : string.Format(App.Properties.Resources.strCableBreakageFail, name),
				mEcu, false);
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			pnlHeader = new GardeVik.HeaderPanel();
			lblDisconnected = new Label();
			tlpMain = new TableLayoutPanel();
			btnCBDetection = new Button();
			pbCBDetection = new ProgressBar();
			toolTip = new ToolTip(components);
			pnlHeader.SuspendLayout();
			tlpMain.SuspendLayout();
			SuspendLayout();
			// 
			// pnlHeader
			// 
			pnlHeader.Controls.Add(tlpMain);
			pnlHeader.Controls.Add(lblDisconnected);
			pnlHeader.Dock = DockStyle.Fill;
			pnlHeader.Location = new Point(0, 0);
			pnlHeader.Name = "pnlHeader";
			pnlHeader.Size = new Size(342, 198);
			pnlHeader.TabIndex = 0;
			// 
			// lblDisconnected
			// 
			lblDisconnected.BackColor = SystemColors.Window;
			lblDisconnected.Location = new Point(18, 36);
			lblDisconnected.Name = "lblDisconnected";
			lblDisconnected.Size = new Size(135, 48);
			lblDisconnected.TabIndex = 10;
			lblDisconnected.TextAlign = ContentAlignment.MiddleCenter;
			lblDisconnected.Visible = false;
			// 
			// tlpMain
			// 
			tlpMain.ColumnCount = 2;
			tlpMain.ColumnStyles.Add(new ColumnStyle());
			tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpMain.Controls.Add(btnCBDetection, 0, 1);
			tlpMain.Controls.Add(pbCBDetection, 1, 1);
			tlpMain.Dock = DockStyle.Fill;
			tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tlpMain.Location = new Point(0, 20);
			tlpMain.Name = "tlpMain";
			tlpMain.RowCount = 2;
			tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpMain.RowStyles.Add(new RowStyle());
			tlpMain.Size = new Size(342, 178);
			tlpMain.TabIndex = 13;
			// 
			// btnCBDetection
			// 
			btnCBDetection.AutoSize = true;
			btnCBDetection.Location = new Point(3, 152);
			btnCBDetection.Name = "btnCBDetection";
			btnCBDetection.Size = new Size(175, 23);
			btnCBDetection.TabIndex = 12;
			btnCBDetection.Text = "Start detection of cable breakage";
			btnCBDetection.UseVisualStyleBackColor = true;
			btnCBDetection.Click += new EventHandler(btnCBDetection_Click);
			// 
			// pbCBDetection
			// 
			pbCBDetection.Dock = DockStyle.Top;
			pbCBDetection.Location = new Point(184, 152);
			pbCBDetection.Name = "pbCBDetection";
			pbCBDetection.Size = new Size(155, 14);
			pbCBDetection.Style = ProgressBarStyle.Marquee;
			pbCBDetection.TabIndex = 14;
			// 
			// ECUFaultMemorySheet
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			Controls.Add(pnlHeader);
			Name = "ECUFaultMemorySheet";
			Size = new Size(342, 198);
			pnlHeader.ResumeLayout(false);
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			ResumeLayout(false);
		}
	}
}
