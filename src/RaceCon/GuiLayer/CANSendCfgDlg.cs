/*
 * Edits a shared list of CAN send messages: the left list shows each message with a check box for
 * its active state, and the right side edits the selected one and draws its byte layout. Selecting
 * a message runs updateUIFromData, which copies the message into the controls and rebuilds the
 * layout signals. An edit runs onUIChanged, which writes the controls back into the message and
 * refreshes its list text. Dragging a signal in the layout sets the matching combo box, which then
 * goes through the same write-back. The mInitialized flag blocks the handlers while controls are
 * being filled, and the message list is locked whenever entries are added, removed or toggled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.DeviceLayer;
using RaceCon.Model.Signals;
namespace RaceCon.GuiLayer;

internal sealed class CANSendCfgDlg : DialogForm
{
	/// <summary>
	/// Gates the change handlers; it stays false until the constructor has filled the lists, and is
	/// briefly false again while updateUIFromData loads a message.
	/// </summary>
	private bool mInitialized;

	/// <summary>
	/// Shared configuration whose CANChannelList holds the CANData entries shown in lvMsgs; each
	/// list item keeps its entry in Tag.
	/// </summary>
	private readonly CANSendCfgData mData;

	private GroupBox gbMessage;

	private TextBox tbLabel;

	private MSRNumericUpDown nudId;

	private ComboBox cbLength;

	private CANMsgCtrl ctrlMsgView;

	private ComboBox cbStart;

	private ComboBox cbCtrVal;

	private ComboBox cbRowCtr;

	private ComboBox cbTiming;

	private MSRNumericUpDown nudConst;

	private ComboBox cbValue;

	private MSRListView lvMsgs;

	private ComboBox cbVarType;

	private MSRNumericUpDown nudOffset;

	private MSRNumericUpDown nudFactor;

	private CheckBox cbExtendedId;

	private TableLayoutPanel tlpSignal;

	private ComboBox cmbFrameType;

	private ComboBox cmbEndian;

	private Label lblConst;

	private Label lblFactor;

	private Label lblVarType;

	private Label lblOffset;

	private IContainer components;

	private CANSendCfgDlg()
	{
		InitializeComponent();
		// InitializeComponent sets Buttons to Ok, so these lines, which run after it, replace that
		// with Close, New and Test.
		Buttons = ButtonsType.Close | ButtonsType.New | ButtonsType.Test;
		SetButtonText(ButtonsType.Close, App.Properties.Resources.strClose);
		SetButtonText(ButtonsType.New, "&New");
		SetButtonText(ButtonsType.Test, "&Test");
	}

	public CANSendCfgDlg(CANSendCfgData data)
		: this()
	{
		mData = data;
		// The description arrays fill the combo boxes by position; for value type, timing and
		// algorithm, updateUIFromData and onUIChanged convert between selected index and enum
		// value by that same position.
		cmbEndian.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.Endianess)));
		cmbFrameType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FrameType)));
		cbCtrVal.BeginUpdate();
		// 256 hex entries make the selected index equal to the counter value, 0x00 to 0xFF.
		for (int i = 0; i <= 255; i++)
		{
			cbCtrVal.Items.Add(i.ToString("X2"));
		}
		cbCtrVal.EndUpdate();
		cbTiming.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.Timing)));
		cbLength.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueLength)));
		cbValue.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueType)));
		cbVarType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANSendCfgData.ValueAlgorithmType)));
		lvMsgs.BeginUpdate();
		// The message list is locked here as in the other handlers, which add, remove or toggle
		// its entries under the same lock.
		lock (mData.CANChannelList)
		{
			foreach (CANSendCfgData.CANData canChannel in mData.CANChannelList)
			{
				ListViewItem item = new ListViewItem(canChannel.ToString())
				{
					Checked = canChannel.Active,
					Tag = canChannel
				};
				lvMsgs.Items.Add(item);
			}
			// A width of -1 sizes the column to its longest entry.
			lvMsgs.Columns[0].Width = -1;
			if (mData.CANChannelList.Count > 0)
			{
				// Selecting the first item raises SelectedIndexChanged while mInitialized is still
				// false, so updateUIFromData returns at once; the explicit call after the flag is
				// set loads the message.
				lvMsgs.SelectedIndices.Add(0);
			}
		}
		lvMsgs.EndUpdate();
		mInitialized = true;
		updateUIFromData();
	}

	/// <summary>
	/// Replaces all items of a combo box, which also drops its selection, so callers set
	/// SelectedIndex again afterwards; addNone appends the "none" entry used by the row counter
	/// list.
	/// </summary>
	private static void initStart(ComboBox cb, object[] items, bool addNone = false)
	{
		cb.BeginUpdate();
		cb.Items.Clear();
		cb.Items.AddRange(items);
		if (addNone)
		{
			cb.Items.Add("none");
		}
		cb.EndUpdate();
	}

	private void updateUIFromData()
	{
		if (!mInitialized)
		{
			return;
		}
		try
		{
			// Clearing the flag while the controls are refilled stops their change events from
			// running onUIChanged and writing half-loaded values back into the message.
			mInitialized = false;
			// With no selection the controls keep whatever they showed last, and only Test is
			// disabled.
			ListViewItem listViewItem = ((lvMsgs.SelectedIndices.Count > 0) ? lvMsgs.Items[lvMsgs.SelectedIndices[0]] : null);
			if (listViewItem == null)
			{
				SetButtonState(ButtonsType.Test, enabled: false);
				return;
			}
			CANSendCfgData.CANData canData = listViewItem.Tag as CANSendCfgData.CANData;
			CANMsgCtrl.SignalFlags signalFlags = CANMsgCtrl.SignalFlags.None;
			if (canData.Endianess == CANSendCfgData.Endianess.LittleEndian)
			{
				signalFlags |= CANMsgCtrl.SignalFlags.LittleEndian;
			}
			object[] items;
			// The layout view works in bits, so byte positions are multiplied by 8; e.g. Start 2
			// with Length 4 becomes bit 16, 32 bits long. MuxValue -1 marks the value signal and
			// -2 the row counter.
			List<CANMsgCtrl.Signal> signals = new List<CANMsgCtrl.Signal>(new CANMsgCtrl.Signal[1]
			{
				new CANMsgCtrl.Signal(canData.Name, (ushort)(canData.Start * 8), (byte)(canData.Length * 8), -1L, signalFlags)
			});
			// A row counter is drawn only when RowCtr is below 255, the "none" marker.
			if (canData.RowCtr < byte.MaxValue)
			{
				signals.Add(new CANMsgCtrl.Signal(string.Empty, (ushort)(canData.RowCtr * 8), 8, -2L));
			}
			// removeExisting clears the signals of the previously shown message before these are
			// added.
			ctrlMsgView.AddSignals(signals, removeExisting: true);
			tbLabel.Text = canData.Name;
			cmbFrameType.SelectedItem = EnumDesc.GetDescription(canData.FrameType);
			// Classic CAN frames carry 8 data bytes and every other frame type is given 64, so the
			// Start and RowCtr lists offer byte positions 0..7 or 0..63.
			byte frameBytes = (byte)((canData.FrameType == FrameType.CAN20 ? 8 : 64) & 0xFF);
			items = Enumerable.Range(0, frameBytes).Cast<object>().ToArray();
			initStart(cbStart, items);
			// "none" is appended as the last entry, at index frameBytes (8 or 64), so the row counter can
			// be switched off.
			initStart(cbRowCtr, items, addNone: true);
			// Bit 31 of Id marks an extended ID; the lower bits hold the ID itself.
			cbExtendedId.Checked = (canData.Id & CanMessage.ExtFrameMask) != 0;
			// Standard IDs are 11 bits (max 0x7FF), extended IDs 29 bits (max 0x1FFFFFFF).
			nudId.Maximum = (decimal)(cbExtendedId.Checked ? CanMessage.MaxExtendedId : CanMessage.MaxStandardId);
			nudId.Value = canData.Id & ~CanMessage.ExtFrameMask;
			nudConst.Value = (decimal)canData.Value;
			cbStart.SelectedIndex = canData.Start;
			// A stored length other than 1, 2 or 4 leaves cbLength on its previous selection.
			switch (canData.Length)
			{
			case 1:
				cbLength.SelectedIndex = 0;
				break;
			case 2:
				cbLength.SelectedIndex = 1;
				break;
			case 4:
				cbLength.SelectedIndex = 2;
				break;
			}
			// A stored RowCtr of 255 (or any value past the frame) means no counter, so it selects
			// the trailing "none" entry.
			cbRowCtr.SelectedIndex = ((canData.RowCtr >= frameBytes) ? frameBytes : canData.RowCtr);
			// CtrVal is a byte, so each value 0..255 has an entry in cbCtrVal.
			cbCtrVal.SelectedIndex = canData.CtrVal;
			cbCtrVal.Enabled = canData.RowCtr < byte.MaxValue;
			cmbEndian.SelectedItem = EnumDesc.GetDescription(canData.Endianess);
			cbValue.SelectedIndex = (int)canData.ValueType;
			cbTiming.SelectedIndex = (int)canData.ValueTiming;
			cbVarType.SelectedIndex = (int)canData.ValueAlgorithm;
			nudFactor.Value = (decimal)canData.ValueFactor;
			nudOffset.Value = (decimal)canData.ValueOffset;
			// Fixed value types show only the constant field; other types show type, factor and
			// offset instead.
			bool isFixed = (lblConst.Visible = (nudConst.Visible = canData.ValueType == CANSendCfgData.ValueType.Fixed));
			nudOffset.Visible = (lblOffset.Visible = (nudFactor.Visible = (lblFactor.Visible = (cbVarType.Visible = (lblVarType.Visible = !isFixed)))));
			// Test sending is enabled only for messages that are not active.
			SetButtonState(ButtonsType.Test, !canData.Active);
		}
		finally
		{
			// Restored in finally so an early return or an exception does not leave every handler
			// blocked.
			mInitialized = true;
		}
	}

	/// <summary>
	/// Also reached through Dlg_ButtonClicked. Selecting the new item raises SelectedIndexChanged,
	/// which loads the fresh message into the controls; the list is sorted ascending, so the item
	/// is placed by its text rather than at the end.
	/// </summary>
	private void bNew_Click(object sender, EventArgs e)
	{
		if (mInitialized)
		{
			CANSendCfgData.CANData canData = new CANSendCfgData.CANData(mData.CANChannelList.getNewCANChannelName());
			lock (mData.CANChannelList)
			{
				mData.CANChannelList.Add(canData);
			}
			ListViewItem listViewItem = new ListViewItem(canData.ToString())
			{
				Checked = canData.Active,
				Tag = canData
			};
			lvMsgs.Items.Add(listViewItem);
			lvMsgs.Columns[0].Width = -1;
			listViewItem.Selected = true;
		}
	}

	private void ctrlMsgView_SignalChanged(object sender, CANMsgCtrl.SignalEventArgs e)
	{
		if (mInitialized)
		{
			// Signal positions arrive in bits; the combo boxes hold byte positions, e.g. bit 24
			// selects byte 3.
			byte startByte = (byte)(e.Signal.Start / 8);
			if (e.Signal.IsMultiplexer)
			{
				// The items are boxed ints from Enumerable.Range, so selecting by value finds the
				// entry equal to the byte index; the change then runs onUIChanged, which stores
				// the new position in the message.
				cbRowCtr.SelectedItem = (int)startByte;
			}
			else
			{
				cbStart.SelectedItem = (int)startByte;
			}
		}
	}

	private void lvDefinedMessages_SelectedIndexChanged(object sender, EventArgs e)
	{
		updateUIFromData();
	}

	/// <summary>
	/// Shared handler for the editing controls. It first mirrors the changed control into the
	/// layout signals, chosen by sender, then copies all controls into the selected message
	/// whichever one changed, so each field is rewritten on every edit.
	/// </summary>
	private void onUIChanged(object sender, EventArgs e)
	{
		if (!mInitialized || lvMsgs.SelectedIndices.Count == 0)
		{
			return;
		}
		// The value signal is the only one whose MuxValue is above -2; the row counter uses -2.
		CANMsgCtrl.Signal valueSignal = ctrlMsgView.Signals.First((CANMsgCtrl.Signal x) => x.MuxValue > -2);
		if (sender == cbStart)
		{
			valueSignal.Start = (byte)((byte)cbStart.SelectedIndex * 8);
		}
		else if (sender == cbRowCtr)
		{
			CANMsgCtrl.Signal signal = ctrlMsgView.Signals.FirstOrDefault((CANMsgCtrl.Signal x) => x.MuxValue == -2);
			// The last entry is "none", so choosing it removes the counter signal from the layout.
			if (cbRowCtr.SelectedIndex == cbRowCtr.Items.Count - 1)
			{
				ctrlMsgView.Signals.Remove(signal);
			}
			else
			{
				if (signal == null)
				{
					signal = new CANMsgCtrl.Signal(string.Empty, 0, 8, -2L);
					ctrlMsgView.Signals.Add(signal);
				}
				// A new counter signal starts at bit 0 and is moved at once to the chosen byte,
				// e.g. item 5 gives bit 40.
				signal.Start = (ushort)((int)cbRowCtr.SelectedItem * 8);
			}
		}
		else if (sender == cbLength)
		{
			// Indices 0, 1 and 2 map to 1, 2 and 4 bytes; e.g. index 2 gives (1 << 2) * 8 = 32
			// bits.
			valueSignal.Len = (byte)((1 << cbLength.SelectedIndex) * 8);
		}
		else if (sender == cmbEndian)
		{
			if (EnumDesc.GetValue<CANSendCfgData.Endianess>((string)cmbEndian.SelectedItem) == CANSendCfgData.Endianess.LittleEndian)
			{
				valueSignal.Flags |= CANMsgCtrl.SignalFlags.LittleEndian;
			}
			else
			{
				valueSignal.Flags &= ~CANMsgCtrl.SignalFlags.LittleEndian;
			}
		}
		// The active flag is read from the list item's check box, not from a separate control.
		ListViewItem listViewItem = lvMsgs.SelectedItems[0];
		CANSendCfgData.CANData canData = listViewItem.Tag as CANSendCfgData.CANData;
		canData.Active = listViewItem.Checked;
		canData.Name = tbLabel.Text;
		canData.FrameType = EnumDesc.GetValue<FrameType>((string)cmbFrameType.SelectedItem);
		// Lowering Maximum when Extended ID is cleared pulls a larger value down to the standard
		// maximum before it is read; the mask is then ORed in only for extended IDs, e.g. 0x123
		// extended is stored as 0x80000123.
		nudId.Maximum = (decimal)(cbExtendedId.Checked ? CanMessage.MaxExtendedId : CanMessage.MaxStandardId);
		canData.Id = (uint)nudId.Value | (cbExtendedId.Checked ? CanMessage.ExtFrameMask : 0u);
		canData.Endianess = EnumDesc.GetValue<CANSendCfgData.Endianess>((string)cmbEndian.SelectedItem);
		canData.Start = (byte)cbStart.SelectedIndex;
		byte length;
		switch (cbLength.SelectedIndex)
		{
		// Any other index keeps the stored length.
		default:
			length = canData.Length;
			break;
		case 0:
			length = 1;
			break;
		case 1:
			length = 2;
			break;
		case 2:
			length = 4;
			break;
		}
		canData.Length = length;
		// On a CAN20 frame, for example, index 3 stores byte 3, while the "none" index 8 is caught
		// below.
		canData.RowCtr = (byte)cbRowCtr.SelectedIndex;
		// The "none" index equals the frame size (8 or 64), which is past the last byte, so it is
		// stored as 255.
		if (canData.RowCtr > ((canData.FrameType == FrameType.CAN20) ? 7 : 63))
		{
			canData.RowCtr = byte.MaxValue;
		}
		cbCtrVal.Enabled = canData.RowCtr < byte.MaxValue;
		canData.CtrVal = (byte)cbCtrVal.SelectedIndex;
		// These combo indices are cast straight to the enums, matching the order in which the
		// constructor filled the lists.
		canData.ValueType = (CANSendCfgData.ValueType)cbValue.SelectedIndex;
		canData.Value = (double)nudConst.Value;
		canData.ValueAlgorithm = (CANSendCfgData.ValueAlgorithmType)cbVarType.SelectedIndex;
		canData.ValueFactor = (double)nudFactor.Value;
		canData.ValueOffset = (double)nudOffset.Value;
		canData.ValueTiming = (CANSendCfgData.Timing)cbTiming.SelectedIndex;
		bool isFixed = (lblConst.Visible = (nudConst.Visible = canData.ValueType == CANSendCfgData.ValueType.Fixed));
		nudOffset.Visible = (lblOffset.Visible = (nudFactor.Visible = (lblFactor.Visible = (cbVarType.Visible = (lblVarType.Visible = !isFixed)))));
		// The list text is refreshed because it shows the message's current settings.
		listViewItem.Text = canData.ToString();
		// Redraws the layout because the signal objects were changed in place rather than
		// replaced.
		ctrlMsgView.Invalidate();
	}

	/// <summary>
	/// Only entries whose state actually changes are stored; Test then follows the new state of the
	/// toggled item.
	/// </summary>
	private void lvDefinedMessages_ItemCheck(object sender, ItemCheckEventArgs e)
	{
		// ItemCheck fires before the item's Checked state changes, so NewValue is used rather than
		// the item.
		if (mInitialized && e.Index >= 0 && e.CurrentValue != e.NewValue)
		{
			lock (mData.CANChannelList)
			{
				// Stores the new active state and enables Test only when the message is now
				// inactive.
				SetButtonState(ButtonsType.Test, !((lvMsgs.Items[e.Index].Tag as CANSendCfgData.CANData).Active = e.NewValue == CheckState.Checked));
			}
		}
	}

	/// <summary>
	/// Delete removes the selected message from the shared list under the lock, then from the list
	/// view; the selection change that follows runs updateUIFromData.
	/// </summary>
	private void lvDefinedMessages_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
	{
		if (e.KeyData != Keys.Delete || lvMsgs.SelectedIndices.Count == 0)
		{
			return;
		}
		ListViewItem listViewItem = lvMsgs.Items[lvMsgs.SelectedIndices[0]];
		lock (mData.CANChannelList)
		{
			mData.CANChannelList.Remove(listViewItem.Tag as CANSendCfgData.CANData);
		}
		lvMsgs.Items.Remove(listViewItem);
	}

	private void bTest_Click(object sender, EventArgs e)
	{
		// Builds the frame from the selected message and sends it once; nothing is sent when no
		// CAN device is active.
		CANSendCfgData.buildCANMessage(lvMsgs.SelectedItems[0].Tag as CANSendCfgData.CANData, out CANDevice.CANFrame frame);
		CANDevice.GetActive()?.writeMessage(frame);
	}

	private void Dlg_ButtonClicked(object sender, EventArgs e)
	{
		// The dialog buttons carry their ButtonsType in Tag; Close is not handled here.
		switch ((ButtonsType)(sender as Button).Tag)
		{
		case ButtonsType.New:
			bNew_Click(sender, e);
			break;
		case ButtonsType.Test:
			bTest_Click(sender, e);
			break;
		}
	}

	/// <summary>
	/// Disposes the designer container only on an explicit dispose, then lets the base form release
	/// its own resources.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the split layout: the message list on the left, and on the right the message fields
	/// above the signal fields and the layout view. Every editing control except cmbFrameType hooks
	/// onUIChanged; lvMsgs hooks the check, selection and Delete key handlers, and ctrlMsgView
	/// raises SignalChanged. The designer maximum of 536870911 for nudId is 0x1FFFFFFF, which
	/// updateUIFromData and onUIChanged replace for each message.
	/// </summary>
	private void InitializeComponent()
	{
		SplitContainer splitContainer = new SplitContainer();
		GroupBox groupBox = new GroupBox();
		this.lvMsgs = new MSRListView();
		ColumnHeader columnHeader = new ColumnHeader();
		this.gbMessage = new GroupBox();
		GroupBox gbSignal = new GroupBox();
		Label label21 = new Label();
		this.tlpSignal = new TableLayoutPanel();
		GroupBox groupBox2 = new GroupBox();
		Panel panel = new Panel();
		this.ctrlMsgView = new CANMsgCtrl();
		this.nudOffset = new MSRNumericUpDown();
		this.cmbEndian = new ComboBox();
		this.lblOffset = new Label();
		this.nudFactor = new MSRNumericUpDown();
		Label label = new Label();
		this.cbStart = new ComboBox();
		this.lblFactor = new Label();
		Label label2 = new Label();
		this.cbVarType = new ComboBox();
		this.cbLength = new ComboBox();
		this.lblVarType = new Label();
		Label label3 = new Label();
		this.cbValue = new ComboBox();
		this.nudConst = new MSRNumericUpDown();
		this.lblConst = new Label();
		TableLayoutPanel tlpMsg = new TableLayoutPanel();
		Label label4 = new Label();
		this.tbLabel = new TextBox();
		Label label5 = new Label();
		Label label6 = new Label();
		this.cmbFrameType = new ComboBox();
		Label label7 = new Label();
		this.cbRowCtr = new ComboBox();
		Label label8 = new Label();
		Label label9 = new Label();
		this.cbCtrVal = new ComboBox();
		this.cbExtendedId = new CheckBox();
		this.nudId = new MSRNumericUpDown();
		Label label10 = new Label();
		Label label11 = new Label();
		this.cbTiming = new ComboBox();
		Panel panel2 = new Panel();
		((ISupportInitialize)splitContainer).BeginInit();
		splitContainer.Panel1.SuspendLayout();
		splitContainer.Panel2.SuspendLayout();
		splitContainer.SuspendLayout();
		groupBox.SuspendLayout();
		this.gbMessage.SuspendLayout();
		gbSignal.SuspendLayout();
		this.tlpSignal.SuspendLayout();
		groupBox2.SuspendLayout();
		panel.SuspendLayout();
		this.nudOffset.BeginInit();
		this.nudFactor.BeginInit();
		this.nudConst.BeginInit();
		tlpMsg.SuspendLayout();
		this.nudId.BeginInit();
		panel2.SuspendLayout();
		SuspendLayout();
		base.pnlBottom.Location = new System.Drawing.Point(0, 474);
		splitContainer.Dock = DockStyle.Fill;
		splitContainer.FixedPanel = FixedPanel.Panel1;
		splitContainer.Location = new System.Drawing.Point(10, 10);
		splitContainer.Name = "scMain";
		splitContainer.Panel1.Controls.Add(groupBox);
		splitContainer.Panel2.Controls.Add(this.gbMessage);
		splitContainer.Size = new System.Drawing.Size(807, 454);
		splitContainer.SplitterDistance = 200;
		splitContainer.TabIndex = 0;
		splitContainer.TabStop = false;
		groupBox.AutoSize = true;
		groupBox.Controls.Add(this.lvMsgs);
		groupBox.Dock = DockStyle.Fill;
		groupBox.Location = new System.Drawing.Point(0, 0);
		groupBox.Name = "gbMsgs";
		groupBox.Size = new System.Drawing.Size(200, 454);
		groupBox.TabIndex = 0;
		groupBox.TabStop = false;
		groupBox.Text = "Defined messages";
		this.lvMsgs.BorderStyle = BorderStyle.FixedSingle;
		this.lvMsgs.CheckBoxes = true;
		this.lvMsgs.Columns.AddRange(new ColumnHeader[1] { columnHeader });
		this.lvMsgs.Dock = DockStyle.Fill;
		this.lvMsgs.FullRowSelect = true;
		this.lvMsgs.HeaderStyle = ColumnHeaderStyle.None;
		this.lvMsgs.HideSelection = false;
		this.lvMsgs.Location = new System.Drawing.Point(3, 16);
		this.lvMsgs.MultiSelect = false;
		this.lvMsgs.Name = "lvMsgs";
		this.lvMsgs.Size = new System.Drawing.Size(194, 435);
		this.lvMsgs.Sorting = SortOrder.Ascending;
		this.lvMsgs.TabIndex = 0;
		this.lvMsgs.UseCompatibleStateImageBehavior = false;
		this.lvMsgs.View = View.Details;
		this.lvMsgs.ItemCheck += lvDefinedMessages_ItemCheck;
		this.lvMsgs.SelectedIndexChanged += lvDefinedMessages_SelectedIndexChanged;
		this.lvMsgs.PreviewKeyDown += lvDefinedMessages_PreviewKeyDown;
		this.gbMessage.AutoSize = true;
		this.gbMessage.Controls.Add(gbSignal);
		this.gbMessage.Controls.Add(tlpMsg);
		this.gbMessage.Dock = DockStyle.Fill;
		this.gbMessage.Location = new System.Drawing.Point(0, 0);
		this.gbMessage.Name = "gbMessage";
		this.gbMessage.Size = new System.Drawing.Size(603, 454);
		this.gbMessage.TabIndex = 0;
		this.gbMessage.TabStop = false;
		this.gbMessage.Text = "Message";
		gbSignal.Controls.Add(this.tlpSignal);
		gbSignal.Dock = DockStyle.Fill;
		gbSignal.Location = new System.Drawing.Point(3, 151);
		gbSignal.Name = "gbSignal";
		gbSignal.Size = new System.Drawing.Size(597, 300);
		gbSignal.TabIndex = 1;
		gbSignal.TabStop = false;
		gbSignal.Text = "SIgnal";
		this.tlpSignal.ColumnCount = 3;
		this.tlpSignal.ColumnStyles.Add(new ColumnStyle());
		this.tlpSignal.ColumnStyles.Add(new ColumnStyle());
		this.tlpSignal.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		this.tlpSignal.Controls.Add(label21, 0, 0);
		this.tlpSignal.Controls.Add(groupBox2, 2, 0);
		this.tlpSignal.Controls.Add(this.nudOffset, 1, 7);
		this.tlpSignal.Controls.Add(this.cmbEndian, 1, 0);
		this.tlpSignal.Controls.Add(this.lblOffset, 0, 7);
		this.tlpSignal.Controls.Add(this.nudFactor, 1, 6);
		this.tlpSignal.Controls.Add(label, 0, 1);
		this.tlpSignal.Controls.Add(this.cbStart, 1, 1);
		this.tlpSignal.Controls.Add(this.lblFactor, 0, 6);
		this.tlpSignal.Controls.Add(label2, 0, 2);
		this.tlpSignal.Controls.Add(this.cbVarType, 1, 5);
		this.tlpSignal.Controls.Add(this.cbLength, 1, 2);
		this.tlpSignal.Controls.Add(this.lblVarType, 0, 5);
		this.tlpSignal.Controls.Add(label3, 0, 3);
		this.tlpSignal.Controls.Add(this.cbValue, 1, 3);
		this.tlpSignal.Controls.Add(this.nudConst, 1, 4);
		this.tlpSignal.Controls.Add(this.lblConst, 0, 4);
		this.tlpSignal.Dock = DockStyle.Fill;
		this.tlpSignal.Location = new System.Drawing.Point(3, 16);
		this.tlpSignal.Name = "tlpSignal";
		this.tlpSignal.RowCount = 9;
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle());
		this.tlpSignal.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		this.tlpSignal.Size = new System.Drawing.Size(591, 281);
		this.tlpSignal.TabIndex = 0;
		label21.AutoSize = true;
		label21.Location = new System.Drawing.Point(3, 5);
		label21.Margin = new Padding(3, 5, 3, 0);
		label21.Name = "label21";
		label21.Size = new System.Drawing.Size(65, 13);
		label21.TabIndex = 0;
		label21.Text = "&Endianness:";
		groupBox2.Controls.Add(panel);
		groupBox2.Dock = DockStyle.Fill;
		groupBox2.Location = new System.Drawing.Point(186, 3);
		groupBox2.Name = "gbLayout";
		this.tlpSignal.SetRowSpan(groupBox2, 9);
		groupBox2.Size = new System.Drawing.Size(402, 275);
		groupBox2.TabIndex = 16;
		groupBox2.TabStop = false;
		groupBox2.Text = "Layout";
		panel.AutoScroll = true;
		panel.Controls.Add(this.ctrlMsgView);
		panel.Dock = DockStyle.Fill;
		panel.Location = new System.Drawing.Point(3, 16);
		panel.Name = "pnlLayout";
		panel.Size = new System.Drawing.Size(396, 256);
		panel.TabIndex = 37;
		this.ctrlMsgView.AllowDrop = true;
		this.ctrlMsgView.Location = new System.Drawing.Point(0, 0);
		this.ctrlMsgView.Name = "ctrlMsgView";
		this.ctrlMsgView.Size = new System.Drawing.Size(379, 281);
		this.ctrlMsgView.TabIndex = 0;
		this.ctrlMsgView.TabStop = false;
		this.ctrlMsgView.SignalChanged += ctrlMsgView_SignalChanged;
		this.nudOffset.Location = new System.Drawing.Point(74, 190);
		this.nudOffset.Minimum = new decimal(new int[4] { -1, -1, -1, int.MinValue });
		this.nudOffset.Name = "nudOffset";
		this.nudOffset.Size = new System.Drawing.Size(106, 20);
		this.nudOffset.TabIndex = 15;
		this.nudOffset.TextAlign = HorizontalAlignment.Right;
		this.nudOffset.ValueChanged += onUIChanged;
		this.cmbEndian.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cmbEndian.FlatStyle = FlatStyle.System;
		this.cmbEndian.FormattingEnabled = true;
		this.cmbEndian.Location = new System.Drawing.Point(74, 3);
		this.cmbEndian.Name = "cmbEndian";
		this.cmbEndian.Size = new System.Drawing.Size(106, 21);
		this.cmbEndian.TabIndex = 1;
		this.cmbEndian.SelectedIndexChanged += onUIChanged;
		this.lblOffset.AutoSize = true;
		this.lblOffset.Location = new System.Drawing.Point(3, 192);
		this.lblOffset.Margin = new Padding(3, 5, 3, 0);
		this.lblOffset.Name = "lblOffset";
		this.lblOffset.Size = new System.Drawing.Size(38, 13);
		this.lblOffset.TabIndex = 14;
		this.lblOffset.Text = "Offset:";
		this.nudFactor.Location = new System.Drawing.Point(74, 164);
		this.nudFactor.Minimum = new decimal(new int[4] { -1, -1, -1, int.MinValue });
		this.nudFactor.Name = "nudFactor";
		this.nudFactor.Size = new System.Drawing.Size(106, 20);
		this.nudFactor.TabIndex = 13;
		this.nudFactor.TextAlign = HorizontalAlignment.Right;
		this.nudFactor.ValueChanged += onUIChanged;
		label.AutoSize = true;
		label.Location = new System.Drawing.Point(3, 32);
		label.Margin = new Padding(3, 5, 3, 0);
		label.Name = "label3";
		label.Size = new System.Drawing.Size(32, 13);
		label.TabIndex = 2;
		label.Text = "Start:";
		this.cbStart.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbStart.Location = new System.Drawing.Point(74, 30);
		this.cbStart.Name = "cbStart";
		this.cbStart.Size = new System.Drawing.Size(106, 21);
		this.cbStart.TabIndex = 3;
		this.cbStart.SelectedIndexChanged += onUIChanged;
		this.lblFactor.AutoSize = true;
		this.lblFactor.Location = new System.Drawing.Point(3, 166);
		this.lblFactor.Margin = new Padding(3, 5, 3, 0);
		this.lblFactor.Name = "lblFactor";
		this.lblFactor.Size = new System.Drawing.Size(40, 13);
		this.lblFactor.TabIndex = 12;
		this.lblFactor.Text = "Factor:";
		label2.AutoSize = true;
		label2.Location = new System.Drawing.Point(3, 59);
		label2.Margin = new Padding(3, 5, 3, 0);
		label2.Name = "label4";
		label2.Size = new System.Drawing.Size(43, 13);
		label2.TabIndex = 4;
		label2.Text = "Length:";
		this.cbVarType.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbVarType.Location = new System.Drawing.Point(74, 137);
		this.cbVarType.Name = "cbVarType";
		this.cbVarType.Size = new System.Drawing.Size(106, 21);
		this.cbVarType.TabIndex = 11;
		this.cbVarType.SelectedIndexChanged += onUIChanged;
		this.cbLength.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbLength.Location = new System.Drawing.Point(74, 57);
		this.cbLength.Name = "cbLength";
		this.cbLength.Size = new System.Drawing.Size(106, 21);
		this.cbLength.TabIndex = 5;
		this.cbLength.SelectedIndexChanged += onUIChanged;
		this.lblVarType.AutoSize = true;
		this.lblVarType.Location = new System.Drawing.Point(3, 139);
		this.lblVarType.Margin = new Padding(3, 5, 3, 0);
		this.lblVarType.Name = "lblVarType";
		this.lblVarType.Size = new System.Drawing.Size(34, 13);
		this.lblVarType.TabIndex = 10;
		this.lblVarType.Text = "Type:";
		label3.AutoSize = true;
		label3.Location = new System.Drawing.Point(3, 86);
		label3.Margin = new Padding(3, 5, 3, 0);
		label3.Name = "label8";
		label3.Size = new System.Drawing.Size(57, 13);
		label3.TabIndex = 6;
		label3.Text = "Valuetype:";
		this.cbValue.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbValue.Location = new System.Drawing.Point(74, 84);
		this.cbValue.Name = "cbValue";
		this.cbValue.Size = new System.Drawing.Size(106, 21);
		this.cbValue.TabIndex = 7;
		this.cbValue.SelectedIndexChanged += onUIChanged;
		this.nudConst.Location = new System.Drawing.Point(74, 111);
		this.nudConst.Minimum = new decimal(new int[4] { -1, -1, -1, int.MinValue });
		this.nudConst.Name = "nudConst";
		this.nudConst.Size = new System.Drawing.Size(106, 20);
		this.nudConst.TabIndex = 9;
		this.nudConst.TextAlign = HorizontalAlignment.Right;
		this.nudConst.ValueChanged += onUIChanged;
		this.lblConst.AutoSize = true;
		this.lblConst.Location = new System.Drawing.Point(3, 113);
		this.lblConst.Margin = new Padding(3, 5, 3, 0);
		this.lblConst.Name = "lblConst";
		this.lblConst.Size = new System.Drawing.Size(37, 13);
		this.lblConst.TabIndex = 8;
		this.lblConst.Text = "Value:";
		tlpMsg.AutoSize = true;
		tlpMsg.ColumnCount = 4;
		tlpMsg.ColumnStyles.Add(new ColumnStyle());
		tlpMsg.ColumnStyles.Add(new ColumnStyle());
		tlpMsg.ColumnStyles.Add(new ColumnStyle());
		tlpMsg.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		tlpMsg.Controls.Add(this.tbLabel, 1, 0);
		tlpMsg.Controls.Add(label4, 0, 0);
		tlpMsg.Controls.Add(label5, 0, 1);
		tlpMsg.Controls.Add(this.cmbFrameType, 1, 1);
		tlpMsg.Controls.Add(this.cbRowCtr, 1, 4);
		tlpMsg.Controls.Add(label6, 0, 4);
		tlpMsg.Controls.Add(label7, 2, 4);
		tlpMsg.Controls.Add(this.cbCtrVal, 3, 4);
		tlpMsg.Controls.Add(this.cbExtendedId, 2, 3);
		tlpMsg.Controls.Add(this.nudId, 1, 3);
		tlpMsg.Controls.Add(label8, 0, 3);
		tlpMsg.Controls.Add(label9, 0, 2);
		tlpMsg.Controls.Add(this.cbTiming, 1, 2);
		tlpMsg.Dock = DockStyle.Top;
		tlpMsg.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
		tlpMsg.Location = new System.Drawing.Point(3, 16);
		tlpMsg.Name = "tlpMsg";
		tlpMsg.RowCount = 5;
		tlpMsg.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
		tlpMsg.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
		tlpMsg.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
		tlpMsg.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
		tlpMsg.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
		tlpMsg.Size = new System.Drawing.Size(597, 135);
		tlpMsg.TabIndex = 0;
		tlpMsg.SetColumnSpan(this.tbLabel, 3);
		this.tbLabel.Dock = DockStyle.Top;
		this.tbLabel.Location = new System.Drawing.Point(54, 3);
		this.tbLabel.Name = "tbLabel";
		this.tbLabel.Size = new System.Drawing.Size(540, 20);
		this.tbLabel.TabIndex = 1;
		this.tbLabel.TextChanged += onUIChanged;
		label4.AutoSize = true;
		label4.Location = new System.Drawing.Point(3, 5);
		label4.Margin = new Padding(3, 5, 3, 0);
		label4.Name = "label1";
		label4.Size = new System.Drawing.Size(36, 13);
		label4.TabIndex = 0;
		label4.Text = "Label:";
		label5.AutoSize = true;
		label5.FlatStyle = FlatStyle.Flat;
		label5.Location = new System.Drawing.Point(3, 32);
		label5.Margin = new Padding(3, 5, 3, 3);
		label5.Name = "label13";
		label5.Size = new System.Drawing.Size(34, 13);
		label5.TabIndex = 2;
		label5.Text = "&Type:";
		this.cmbFrameType.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cmbFrameType.FormattingEnabled = true;
		this.cmbFrameType.Location = new System.Drawing.Point(54, 30);
		this.cmbFrameType.Name = "cmbFrameType";
		this.cmbFrameType.Size = new System.Drawing.Size(106, 21);
		this.cmbFrameType.TabIndex = 3;
		this.cbRowCtr.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbRowCtr.Location = new System.Drawing.Point(54, 111);
		this.cbRowCtr.Name = "cbRowCtr";
		this.cbRowCtr.Size = new System.Drawing.Size(106, 21);
		this.cbRowCtr.TabIndex = 10;
		this.cbRowCtr.SelectedIndexChanged += onUIChanged;
		label6.AutoSize = true;
		label6.Location = new System.Drawing.Point(3, 113);
		label6.Margin = new Padding(3, 5, 3, 0);
		label6.Name = "label5";
		label6.Size = new System.Drawing.Size(45, 13);
		label6.TabIndex = 9;
		label6.Text = "RowCtr:";
		label7.AutoSize = true;
		label7.Location = new System.Drawing.Point(173, 113);
		label7.Margin = new Padding(10, 5, 3, 0);
		label7.Name = "label6";
		label7.Size = new System.Drawing.Size(38, 13);
		label7.TabIndex = 11;
		label7.Text = "CtrVal:";
		this.cbCtrVal.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbCtrVal.Location = new System.Drawing.Point(217, 111);
		this.cbCtrVal.Name = "cbCtrVal";
		this.cbCtrVal.Size = new System.Drawing.Size(106, 21);
		this.cbCtrVal.TabIndex = 12;
		this.cbCtrVal.SelectedIndexChanged += onUIChanged;
		this.cbExtendedId.AutoSize = true;
		tlpMsg.SetColumnSpan(this.cbExtendedId, 2);
		this.cbExtendedId.Location = new System.Drawing.Point(166, 84);
		this.cbExtendedId.Name = "cbExtendedId";
		this.cbExtendedId.Size = new System.Drawing.Size(85, 17);
		this.cbExtendedId.TabIndex = 8;
		this.cbExtendedId.Text = "E&xtended ID";
		this.cbExtendedId.UseVisualStyleBackColor = true;
		this.cbExtendedId.CheckedChanged += onUIChanged;
		this.nudId.Hexadecimal = true;
		this.nudId.Location = new System.Drawing.Point(54, 84);
		this.nudId.Maximum = new decimal(new int[4] { 536870911, 0, 0, 0 });
		this.nudId.Name = "nudId";
		this.nudId.Size = new System.Drawing.Size(106, 20);
		this.nudId.TabIndex = 7;
		this.nudId.TextAlign = HorizontalAlignment.Right;
		this.nudId.ValueChanged += onUIChanged;
		label8.AutoSize = true;
		label8.Location = new System.Drawing.Point(3, 86);
		label8.Margin = new Padding(3, 5, 3, 0);
		label8.Name = "label2";
		label8.Size = new System.Drawing.Size(21, 13);
		label8.TabIndex = 6;
		label8.Text = "ID:";
		label9.AutoSize = true;
		label9.Location = new System.Drawing.Point(3, 59);
		label9.Margin = new Padding(3, 5, 3, 0);
		label9.Name = "label7";
		label9.Size = new System.Drawing.Size(41, 13);
		label9.TabIndex = 4;
		label9.Text = "Timing:";
		this.cbTiming.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbTiming.Location = new System.Drawing.Point(54, 57);
		this.cbTiming.Name = "cbTiming";
		this.cbTiming.Size = new System.Drawing.Size(106, 21);
		this.cbTiming.TabIndex = 5;
		this.cbTiming.SelectedIndexChanged += onUIChanged;
		panel2.Controls.Add(splitContainer);
		panel2.Dock = DockStyle.Fill;
		panel2.Location = new System.Drawing.Point(0, 0);
		panel2.Name = "pnlMain";
		panel2.Padding = new Padding(10);
		panel2.Size = new System.Drawing.Size(827, 474);
		panel2.TabIndex = 0;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		Buttons = ButtonsType.Ok;
		base.ClientSize = new System.Drawing.Size(827, 527);
		base.Controls.Add(panel2);
		this.MinimumSize = new System.Drawing.Size(843, 566);
		base.Name = "CANSendCfgDlg";
		base.ShowHeader = false;
		Text = "Configure CAN messages to be sent on the CAN Bus...";
		base.ButtonClicked += Dlg_ButtonClicked;
		base.Controls.SetChildIndex(base.pnlTop, 0);
		base.Controls.SetChildIndex(base.pnlBottom, 0);
		base.Controls.SetChildIndex(panel2, 0);
		splitContainer.Panel1.ResumeLayout(false);
		splitContainer.Panel1.PerformLayout();
		splitContainer.Panel2.ResumeLayout(false);
		splitContainer.Panel2.PerformLayout();
		((ISupportInitialize)splitContainer).EndInit();
		splitContainer.ResumeLayout(false);
		groupBox.ResumeLayout(false);
		this.gbMessage.ResumeLayout(false);
		this.gbMessage.PerformLayout();
		gbSignal.ResumeLayout(false);
		this.tlpSignal.ResumeLayout(false);
		this.tlpSignal.PerformLayout();
		groupBox2.ResumeLayout(false);
		panel.ResumeLayout(false);
		this.nudOffset.EndInit();
		this.nudFactor.EndInit();
		this.nudConst.EndInit();
		tlpMsg.ResumeLayout(false);
		tlpMsg.PerformLayout();
		this.nudId.EndInit();
		panel2.ResumeLayout(false);
		ResumeLayout(performLayout: false);
		PerformLayout();
	}
}
