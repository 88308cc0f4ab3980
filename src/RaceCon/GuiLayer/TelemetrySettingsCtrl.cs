/*
 * Edits the settings of one telemetry object in a vehicle model, or collects the settings for a
 * new one. While `tele` is null, user changes touch only the controls, and getNewTelemetry later
 * builds the object and its special-channel group from them. Once `tele` is set, each change is
 * turned into a CmdValueChanged or CmdActionList on CmdStack, so it can be undone, and
 * UpdateControls copies the model back into the controls. Initialize or the device constructor
 * must run before the control is created, because OnCreateControl fills the device list, sets
 * Initialized and applies the type logic. ForceUpdate and onIdle defer a full refresh and drop the
 * cached drop-down lists. Six channel combos, keyed by channel type, share one set of handlers,
 * which are detached whenever the code itself sets their values.
 */
using Common;
using GardeVik;
using RaceCon.Core;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using wyDay.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using static RaceCon.Common.MS6DeviceDescription;
using Ecu = RaceCon.Model.Devices.Ecu;
using Vehicles = RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	public sealed class TelemetrySettingsCtrl : UserControl
	{
		#region Fields
		/// <summary>
		/// The telemetry being edited. It is null while a new telemetry is being configured, and
		/// that switches most handlers to changing the controls only.
		/// </summary>
		TelemetryFM40 tele;
		/// <summary>
		/// Reads the device combo's current selection, not the logger stored on the telemetry. It
		/// is null when nothing is selected.
		/// </summary>
		PlatformLogger Logger => cmbDevice.SelectedItem as PlatformLogger;
		/// <summary>
		/// Set by Initialize. UpdateControls and btnReset_Click read it directly, so it must be set
		/// before either runs.
		/// </summary>
		Vehicles.Vehicle Vehicle;
		/// <summary>
		/// Stays false until OnCreateControl. Until then ValueChanged and UpdateControls return at
		/// once, so values assigned in the constructor never reach the model.
		/// </summary>
		bool Initialized;
		/// <summary>
		/// Set by ForceUpdate and consumed by onIdle.
		/// </summary>
		bool forceUpdate;

		/// <summary>
		/// Data-rate cap used when the firmware reports no positive limit.
		/// </summary>
		static readonly decimal MaxDataRateDefault = 115;
		/// <summary>
		/// Maps each special channel type to its combo. Each combo also carries its type in Tag, so
		/// a handler can go from the combo back to the type.
		/// </summary>
		readonly Dictionary<TelemetryChannel.ChannelTypes, ComboBoxEdit> mDictComboEditChannelType = new Dictionary<TelemetryChannel.ChannelTypes, ComboBoxEdit>();

		/// <summary>
		/// The two extra entries appended to the start-condition drop-down. Each creates a new
		/// condition source of one kind.
		/// </summary>
		readonly ClickListItem[] addItems;
		/// <summary>
		/// Cached drop-down lists whose first entry is string.Empty, so a selection can be cleared.
		/// Null means the list is rebuilt at the next drop-down or reset.
		/// </summary>
		List<object> boolChannels, specialChannels;
		#endregion

		#region Controls
		IContainer components;
		SplitButton btnFolder;
		TableLayoutPanel tlpDevice;
		ComboBox cmbType;
		ComboBox cmbMode;
		ComboBoxEdit cmbDistance;
		ComboBoxEdit cmbLongitude;
		ComboBoxEdit cmbLatitude;
		ComboBoxEdit cmbLapTime;
		ComboBoxEdit cmbLapFuel;
		ComboBoxEdit cmbLapNumber;
		CheckBox cbCloudStats;
		MSRIPV4AddressTextBox tbIP;
		NumericUpDownEx nudPort;
		ComboBox cmbBaudrate;
		NumericUpDownEx nudPause;
		NumericUpDownEx nudDataRate;
		ToolTip toolTip;
		MSRNumericTextBox tbxProjectKey;
		ComboBoxLogger cmbDevice;
		Label lblLapFuel;
		Label lblLapNumber;
		Label lblLapTime;
		Label lblDistance;
		Label lblWDServerFolder;
		MSRInfoPanel lblCloudStats;
		Label lblGPSLongitude;
		Label lblGPSLatitude;
		ContextMenuStrip cmsFolders;
		Label lblDataRate;
		ComboBoxEdit cmbStartCondition;
		Label lblStartCondition;
		Button btnReset;
		Label lblResetDesc;
		Label lblProjectKey;
		ErrorProvider errProvider;
		ComboBox cmbSeparator;
		Label lblSeparator;
		#endregion

		#region Init
		/// <summary>
		/// Sets fixed items, limits, tooltips, the folder menu, combo tags and handlers. It reads
		/// no model data; that happens after Initialize.
		/// </summary>
		internal TelemetrySettingsCtrl()
		{
			#region local functions
			string GetTT(TelemetryChannel.ChannelTypes type)
			{
				return EnumDesc.GetDescription(type);
			}
			#endregion

			InitializeComponent();

			// Index 1 of these two separators is the default that OnCreateControl picks for a new
			// telemetry.
			cmbSeparator.Items.AddRange(new object[]{ "_", "\\" });

			// The 65535 limit matches the ushort cast applied to the port in ValueChanged and
			// getNewTelemetry.
			nudPort.Maximum = 65535;
			nudPort.Value = 10000;

			// The limit is opened fully first so the default of 115 is accepted. The real cap is
			// applied later in UpdateCloudStatistics.
			UpdateDataRateMaximum(int.MaxValue);
			nudDataRate.Value = 115;
			// The limit of 100 keeps the byte cast of the pause value in range.
			nudPause.Maximum = 100;
			nudPause.Value = 5;
			// Same literal as the fallback in tbIP_Validating, so a new telemetry falls back to
			// what it started with.
			tbIP.Text = "10.10.0.235";

			lblCloudStats.InfoIcon = Resources.info;

			//ToolTips
			toolTip.SetToolTip(btnFolder, Resources.strTelePath);
			toolTip.SetToolTip(tbxProjectKey, Resources.strTelePrjKey);
			toolTip.SetToolTip(nudPause, Resources.strTelePause);

			toolTip.SetToolTip(lblSeparator, Resources.strTeleSep);
			// {0} receives the channel type's description and {1} the per-channel explanation,
			// separated by a blank line.
			string strToolTip = Resources.strSelectChn + " {0}\n\n{1}";
			toolTip.SetToolTip(lblDistance, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.Dist), Resources.strTMDistanceTT));
			toolTip.SetToolTip(lblLapFuel, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.LapFuel), Resources.strTMLapFuelTT));
			toolTip.SetToolTip(lblLapNumber, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.LapNo), Resources.strTMLapNrTT));
			toolTip.SetToolTip(lblLapTime, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.LapTime), Resources.strTMPrevLapTimeTT));
			toolTip.SetToolTip(lblGPSLatitude, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.GPSLatitude), Resources.strTMGPSLatitudeTT));
			toolTip.SetToolTip(lblGPSLongitude, string.Format(strToolTip, GetTT(TelemetryChannel.ChannelTypes.GPSLongitude), Resources.strTMGPSLongitudeTT));

			//Context Menu Folder
			string strMode = EnumDesc.GetDescription(WDServerFolderMode.ProjectPath);
			// ProjectPath also seeds the button's text and Tag. FolderItem_Clicked reads Tag as
			// the old mode, and getNewTelemetry reads it as FolderMode.
			ToolStripMenuItem item = new ToolStripMenuItem(strMode, null, FolderItem_Clicked){ Tag = WDServerFolderMode.ProjectPath };
			cmsFolders.Items.Add(item);
			btnFolder.Text = item.Text;
			btnFolder.Tag = item.Tag;

			strMode = EnumDesc.GetDescription(WDServerFolderMode.QualifiedPath);
			cmsFolders.Items.Add(new ToolStripMenuItem(strMode, null, FolderItem_Clicked){ Tag = WDServerFolderMode.QualifiedPath });

			// Other code converts cmbType and cmbMode between SelectedIndex and TelemetryType or
			// TelemetryCommType by a plain cast, so the item positions must line up with the enum
			// values.
			cmbType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(TelemetryType)));
			cmbBaudrate.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(TelemetryBaudRates)));
			cmbMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(TelemetryCommType)));

			// cmbTelemetryChannel_ValueChanged reads these tags to learn which special channel a
			// combo stands for.
			cmbDistance.Tag = TelemetryChannel.ChannelTypes.Dist;
			cmbLapNumber.Tag = TelemetryChannel.ChannelTypes.LapNo;
			cmbLapTime.Tag = TelemetryChannel.ChannelTypes.LapTime;
			cmbLapFuel.Tag = TelemetryChannel.ChannelTypes.LapFuel;
			cmbLatitude.Tag = TelemetryChannel.ChannelTypes.GPSLatitude;
			cmbLongitude.Tag = TelemetryChannel.ChannelTypes.GPSLongitude;

			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.Dist, cmbDistance);
			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.LapNo, cmbLapNumber);
			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.LapTime, cmbLapTime);
			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.LapFuel, cmbLapFuel);
			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.GPSLatitude, cmbLatitude);
			mDictComboEditChannelType.Add(TelemetryChannel.ChannelTypes.GPSLongitude, cmbLongitude);

			// All six channel combos share the same edit, change and drop-down handlers, which
			// tell them apart by sender and Tag.
			foreach (ComboBoxEdit cbe in mDictComboEditChannelType.Values)
			{
				cbe.EditButton_Clicked += cmbTelemetryChannel_EditButton_Clicked;
				cbe.ValueChanged += cmbTelemetryChannel_ValueChanged;
				cbe.DropDown += cmbTelemetryChannel_DropDown;
			}
			lblCloudStats.Text = Resources.strTeleCloudStat;

			// The generic argument picks the kind of condition source that addCondition creates.
			// The last argument tells it which combo to fill.
			addItems = new ClickListItem[2] {
				new ClickListItem(Resources.strAddCondition, addCondition<ConditionSourceEvaluation>, Resources.AddCondition, cmbStartCondition),
				new ClickListItem(Resources.strAddConditionCombination, addCondition<ConditionSourceCombination>, Resources.AddCondition, cmbStartCondition)
			};
		}

		/// <summary>
		/// The vehicle is taken from the telemetry's parent, so an existing telemetry needs no
		/// separate Initialize call.
		/// </summary>
		public TelemetrySettingsCtrl(TelemetryFM40 device) : this()
		{
			Initialize(device.getParent<Vehicles.Vehicle>(), device);
		}

		/// <summary>
		/// Runs the setup that needs a vehicle and logger list. A new telemetry gets its defaults
		/// and automatic channel mapping here.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if (DesignMode)
				return;

			// Paired with ResumeDrawing at the end, so the cascade of defaults repaints once.
			this.SuspendDrawing();

			// Fills the device list before Initialized is set, so Logger already has a selection
			// when the defaults below run.
			FillDeviceComboBox();
			// This is set before the defaults below so their change events run. With no telemetry
			// yet they change only the controls and never the command stack.
			Initialized = true;
			// The reset button is hidden for a new telemetry, but btnReset_Click is still called
			// once to map default channels from the lap trigger and fuel consumption. With no
			// logger, it shows a warning instead.
			if (tele == null)
			{
				// Picks the backslash, the second of the two separators.
				cmbSeparator.SelectedIndex = 1;
				// The default key is shown as four hex digits, for example 1234 gives "04d2".
				tbxProjectKey.Text = ((ushort)1234).ToString("x4");
				// Mode index 2 is the one that shows IP and port and allows cloud statistics.
				cmbMode.SelectedIndex = 2;
				cmbBaudrate.SelectedIndex = 1;
				lblResetDesc.Visible = btnReset.Visible = false;
				btnReset_Click(btnReset, EventArgs.Empty);
			}
			// A new telemetry defaults to LTE65. The explicit call runs the type logic because
			// setting SelectedIndex does not raise SelectionChangeCommitted.
			cmbType.SelectedIndex = (int)(tele?.Type ?? TelemetryType.LTE65);
			TypeOrMode_SelectedIndexChanged(cmbType, EventArgs.Empty);

			this.ResumeDrawing();
		}

		/// <summary>
		/// Only stores both references and refreshes nothing. A null telemetry puts the control
		/// into new-telemetry mode.
		/// </summary>
		internal void Initialize(Vehicles.Vehicle vehicle, TelemetryFM40 telemetry = null)
		{
			Vehicle = vehicle;
			tele = telemetry;
		}
		#endregion
		#region ComboBoxLogger
		/// <summary>
		/// Owner-drawn device combo: each row shows the logger's small image, then its name, with
		/// an inactive suffix when logging is off.
		/// </summary>
		sealed class ComboBoxLogger : ComboBox
		{
			public ComboBoxLogger()
			{
				this.DoubleBuffered = true;
				// OwnerDrawFixed makes WinForms call OnDrawItem for each row and for the edit
				// area.
				this.DrawMode = DrawMode.OwnerDrawFixed;
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				base.OnDrawItem(e);

				// The edit area is drawn with index -1 when nothing is selected, so only real rows
				// go on.
				if (e.Index < 0 || e.Index >= this.Items.Count) return;

				// The edit portion of the combo is painted like a selected item.
				bool selected = (e.State & DrawItemState.Selected) > 0
					   || (e.State & DrawItemState.ComboBoxEdit) > 0;

				// A selected row takes highlight colours. Otherwise an enabled combo uses window
				// colours and a disabled one uses control and gray text.
				Brush bgBrush = selected ? SystemBrushes.Highlight : this.Enabled ? SystemBrushes.Window : SystemBrushes.Control;
				Brush txtBrush = selected ? SystemBrushes.HighlightText : this.Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;

				Rectangle r = e.Bounds;

				e.Graphics.FillRectangle(bgBrush, r);

				PlatformLogger logger = Items[e.Index] as PlatformLogger;

				// Items that are not loggers keep just the background fill.
				if (logger == null) return;

				//draw image
				Image img = logger.getImageSmall2D();
				// The image is centred vertically. Example: a 16 px row and a 12 px image give an
				// offset of (16 - 12) >> 1 = 2.
				e.Graphics.DrawImage(img, new Rectangle(r.X, r.Y + ((r.Height - img.Height) >> 1), img.Width, img.Height), 
									 new Rectangle(0,0, img.Width, img.Height), GraphicsUnit.Pixel);
				//apply image width as offset
				r.X += img.Width + 2;
				// Example: a 16 px wide image shifts the text 18 px right and narrows its box by
				// 18 px.
				r.Width -= img.Width + 2;

				string name = logger.Name;
				// The suffix is added only for display; the logger's Name itself is not changed.
				if (!logger.EnableLogging)
					name += " (" + Resources.strInactive + ")";

				// NoWrap with ellipsis trimming keeps long names on one line, and hiding the
				// hotkey prefix stops an ampersand in a name from underlining the next character.
				using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)
				{
					LineAlignment = StringAlignment.Center,
					Trimming = StringTrimming.EllipsisCharacter,
					HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide
				})
					e.Graphics.DrawString(name, this.Font, txtBrush, r, format);
			}
		}
		#endregion
		/// <summary>
		/// Shared by cmbType.SelectionChangeCommitted (user picks only) and
		/// cmbMode.SelectedIndexChanged (also raised when code sets the index). It records the
		/// change for an existing telemetry, then refreshes the controls.
		/// </summary>
		void TypeOrMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tele != null)
			{
				if (sender == cmbType)
					ChangeCmd(tele, "Type", EnumDesc.GetValue<TelemetryType>((string)cmbType.SelectedItem));
				else if (sender == cmbMode)
					ChangeCmd(tele, "CommType", EnumDesc.GetValue<TelemetryCommType>((string)cmbMode.SelectedItem));
			}
			UpdateControls();
			// Only a type change drives the mode. LTE65 pins the mode to index 0 and locks the
			// combo.
			if (sender != cmbType)
				return;

			// Disabled first, so the LTE65 path returns with the combo locked and other types
			// reach the re-enable below.
			cmbMode.Enabled = false;
			TelemetryType tType = (TelemetryType)cmbType.SelectedIndex;
			if (tType == TelemetryType.LTE65)
			{
				// When this changes the index, it raises cmbMode.SelectedIndexChanged and
				// re-enters this handler with cmbMode as sender. That records CommType for an
				// existing telemetry and refreshes again.
				cmbMode.SelectedIndex = 0;
				return;
			}

			cmbMode.Enabled = true;
		}

		/// <summary>
		/// Accepts only addresses that parse to four bytes and rewrites them in the parser's
		/// canonical dotted form. An IPv6 text such as "::1" parses to 16 bytes and is replaced.
		/// </summary>
		void tbIP_Validating(object sender, CancelEventArgs e)
		{
			if (IPAddress.TryParse(tbIP.Text, out IPAddress ipaddr))
			{
				byte[] byteIP = ipaddr.GetAddressBytes();
				if (byteIP != null && byteIP.Length == 4)
				{
					tbIP.Text = ipaddr.ToString();
					return;
				}
			}
			// Anything that is not a valid four-byte IPv4 address falls back to the stored IP, or
			// to the default when no telemetry exists.
			tbIP.Text = tele?.IP ?? "10.10.0.235";
		}

		/// <summary>
		/// Shared handler for the general and device settings. Controls reach it through
		/// SelectionChangeCommitted, ValueChanged, Validated or CheckedChanged. Numeric boxes raise
		/// both ValueChanged and Validated, and the second call pushes nothing because ChangeCmd
		/// skips equal values. The start condition bypasses ChangeCmd and goes through
		/// tele.SetStartCondition.
		/// </summary>
		void ValueChanged(object sender, EventArgs e)
		{
			if (!Initialized)
				return;

			// Only filled and used when the sender is the project key box.
			ushort projectKeyVal = 0;
			if (sender == tbxProjectKey)
			{
				// The key must parse as hex within 0 to FFFF. An invalid key shows an error and is
				// not stored.
				if (string.IsNullOrEmpty(tbxProjectKey.Text) || !ushort.TryParse(tbxProjectKey.Text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out projectKeyVal))
				{
					// The error marker is placed next to the label, and the return keeps the old
					// key in the model.
					errProvider.SetError(lblProjectKey, Resources.strWDSErrKeyInv);
					return;
				}
				// Clears every error this provider shows; the project key is the only one it sets.
				errProvider.Clear();
			}
			// Without a telemetry object nothing is written to the model, and only a device change
			// refreshes the cloud options.
			if (tele == null)
			{
				if (sender == cmbDevice) UpdateCloudStatistics(Logger);
				return;
			}

			if (sender == cmbDevice)
			{
				// Start-condition visibility follows the newly selected logger before its change
				// is recorded.
				if (!Equals(Logger, tele.Logger))
				{
					lblStartCondition.Visible = cmbStartCondition.Visible = Logger?.SupportsTelemetryCondition ?? false;
					ChangeCmd(tele, "Logger", Logger);
				}
				return;
			}
			else if (sender == tbxProjectKey)
			{
				// Built by hand instead of through ChangeCmd so the undo description shows both
				// keys as four hex digits, for example "04d2" to "00ff".
				if (projectKeyVal != tele.ProjectKey)
				{
					string strDesc = string.Format(Resources.strValueChanged, tele.Name, "ProjectKey", tele.ProjectKey.ToString("x4"), projectKeyVal.ToString("x4"));
					CmdValueChanged cmd = new CmdValueChanged(tele, "ProjectKey", tele.ProjectKey, projectKeyVal, strDesc);
					CmdStack.add(cmd);
				}
				return;
			}
			else if (sender == cmbBaudrate)
				ChangeCmd(tele, "BaudRate", EnumDesc.GetValue<TelemetryBaudRates>((string)cmbBaudrate.SelectedItem));
			else if (sender == nudPause)
				ChangeCmd(tele, "PauseBetweenBlocks", (byte)nudPause.Value);
			else if (sender == tbIP)
				ChangeCmd(tele, "IP", tbIP.Text);
			else if (sender == nudPort)
				ChangeCmd(tele, "Port", (ushort)nudPort.Value);
			else if (sender == cbCloudStats)
				ChangeCmd(tele, "CloudStatistics", cbCloudStats.Checked);
			else if (sender == nudDataRate)
				ChangeCmd(tele, "DataRate", (uint)nudDataRate.Value);
			else if (sender == cmbStartCondition)
				tele.SetStartCondition(cmbStartCondition.SelectedItem as Channel);
			else if (sender == cmbSeparator)
				ChangeCmd(tele, nameof(tele.Separator), cmbSeparator.SelectedItem);
		}

		/// <summary>
		/// Turns a channel combo change into commands that create, relink or delete the matching
		/// special telemetry channel. With no telemetry, it only refreshes, so the cloud statistics
		/// checkbox follows the mapping.
		/// </summary>
		void cmbTelemetryChannel_ValueChanged(object sender, EventArgs e)
		{
			if (tele == null)
			{
				UpdateControls();
				return;
			}
			// The cast relies on the type Tag set in the constructor.
			ComboBoxEdit cbi = (ComboBoxEdit)sender;
			TelemetryChannel.ChannelTypes type = (TelemetryChannel.ChannelTypes)cbi.Tag;
			// Lap number is the only discrete channel. All other special channels are continuous.
			TeleModes mode = type == TelemetryChannel.ChannelTypes.LapNo ? TeleModes.Slow : TeleModes.Fast;

			// Find existing telemetry channel
			TelemetryChannel tc = tele.GetSpecialChannel(type);

			// An empty selection, from the blank first entry, removes the special channel instead
			// of relinking it.
			if (cbi.SelectedItem == null)
			{
				deleteSpecialChannel(tc, type);
				return;
			}
			// A selected item that is neither null nor a Channel leaves the model unchanged.
			if (!(cbi.SelectedItem is Channel newRefChannel))
				return;

			List<ICmd> commands = new List<ICmd>();

			string desc;

			// Modify existing telemetry channel
			if (tc != null)
			{
				// The undo description uses the new name that changeRefChannel returns.
				desc = string.Format(Resources.strChangeTelemetryChannelReference, tc.Name, changeRefChannel(tc, newRefChannel, commands));
			}
			// Create a new telemetry channel
			else
			{
				// addSpecialChannel only queues commands; the push happens below.
				tc = addSpecialChannel(newRefChannel, type, mode, commands);
				desc = string.Format(Resources.strNewTeleChn, tc.Name);
			}
			// Creation or relinking goes onto the stack as one action list, so a single undo
			// reverts the link, the name and the mode together.
			CmdStack.add(new CmdActionList(commands, desc));
		}

		/// <summary>
		/// Builds the list for one channel combo. Channels already chosen in the other five combos
		/// are left out, so a channel cannot be mapped to two special types. The combo's own choice
		/// stays listed.
		/// </summary>
		void cmbTelemetryChannel_DropDown(object sender, EventArgs e)
		{
			ComboBoxEdit cbe = (ComboBoxEdit)sender;

			// The channel list is built once with a blank entry first and cached until onIdle
			// clears it.
			if (specialChannels == null)
			{
				// Without a logger, a warning is shown and the cache stays null, so the next
				// drop-down tries again.
				if (!CheckCurrentLogger())
					return;
				specialChannels = new List<object>() { string.Empty };
				specialChannels.AddRange(Logger.getAvailableTeleChannels(false));
			}
			//Remove already linked channels from list
			List<object> items = new List<object>(specialChannels);
			// Works on a copy, so the cached list keeps every channel for the other combos.
			foreach (ComboBoxEdit cb in mDictComboEditChannelType.Values)
			{
				if (cb == cbe)
					continue;
				if (cb.SelectedItem is Channel ch)
					items.Remove(ch);
			}
			cbe.fillItemList(items);
		}

		/// <summary>
		/// Opens the editor of the selected element. The combo repaints only when RequestEditing
		/// reports a change.
		/// </summary>
		void cmbTelemetryChannel_EditButton_Clicked(object sender, EventArgs e)
		{
			ComboBoxEdit cbe = (ComboBoxEdit)sender;
			if (cbe.SelectedItem is BoxElement element && element.RequestEditing(sender))
				cbe.Refresh();
		}

		/// <summary>
		/// Creates a special channel whose mode comes from GetTeleMode with the given mode as a
		/// starting point. It queues adding the channel to the ProtectedLoggingGroup and linking it
		/// to its reference. The caller pushes the commands.
		/// </summary>
		TelemetryChannel addSpecialChannel(Channel refChannel, TelemetryChannel.ChannelTypes type, TeleModes mode, List<ICmd> commands)
		{
			TelemetryChannel tc = new TelemetryChannel(type, tele.GetTeleMode(refChannel, mode), refChannel);
			// The target group is the ProtectedLoggingGroup that getNewTelemetry creates for every
			// telemetry.
			commands.Add(new CmdAddNode(tele.getDirectBoxElement<ProtectedLoggingGroup>(), tc));
			commands.Add(new CmdAddLink(tc, refChannel));
			return tc;
		}

		/// <summary>
		/// Does nothing when the type has no stored channel, so clearing an unmapped combo pushes
		/// no command.
		/// </summary>
		static void deleteSpecialChannel(TelemetryChannel channel, TelemetryChannel.ChannelTypes type)
		{
			if (channel == null) return;

			// The type is reset to None before the node is removed, and both steps undo as one.
			List<ICmd> commands = new List<ICmd>()
			{
				new CmdValueChanged(channel, nameof(channel.ChannelType), type, TelemetryChannel.ChannelTypes.None),
				new CmdRemoveNode(channel, channel.Parent, false)
			};
			CmdStack.add(new CmdActionList(commands, string.Format(Resources.strSpecialChnRemoved, channel.Name)));
		}

		/// <summary>
		/// Change referenced channel.
		/// </summary>
		/// <param name="tc">TelemetryChannel whose ReferenceChannel is to be changed.</param>
		/// <param name="newRefChannel">New Channel which shall be linked to telemetry.</param>
		/// <returns>New telemetry channel name.</returns>
		string changeRefChannel (TelemetryChannel tc, Channel newRefChannel, List<ICmd> commands)
		{
			// May be null when the channel has no link yet; the removal below is skipped then.
			Channel oldRefChannel = tc.getLinkedChannel();

			//Get or set a new valid name.
			string newName = tc.GetValidName(newRefChannel.Name, tc.Parent);
			// The telemetry channel is renamed after the new reference. GetValidName keeps the
			// name unique within the parent.
			commands.Add(new CmdValueChanged(tc, "Name", tc.Name, newName));

			// The old link is removed before the new one is added, so the channel ends with
			// exactly one reference, and undo restores the old one.
			if (oldRefChannel != null)
				commands.Add(new CmdRemoveLink(tc, oldRefChannel));

			commands.Add(new CmdAddLink(tc, newRefChannel));

			// The mode is re-derived from the new reference and is only recorded when it differs.
			TeleModes newMode = tele.GetTeleMode(newRefChannel, tc.TeleMode);
			//TeleModes mode have changed.
			if (newMode != tc.TeleMode)
				commands.Add(new CmdValueChanged(tc, "TeleMode", tc.TeleMode, newMode));

			// Returned so the caller can name the channel in the undo description.
			return newName;
		}

		/// <summary>
		/// Derives cloud-statistics visibility and the data-rate cap from the logger's telemetry
		/// features. Any null step in the chain means no firmware support, a MaxDataRate of 0 and
		/// the default cap of 115.
		/// </summary>
		void UpdateCloudStatistics(PlatformLogger dlp)
		{
			var ecu = dlp?.ECU as DLP;
			var telemetry = ecu?.Features.Telemetry;

			// With no telemetry features the lifted comparison is false, so the firmware counts as
			// having no limit.
			bool fwCloudSupport = telemetry?.MaxDataRate > 0;
			// Cloud statistics need firmware support and mode index 2. They are enabled only when
			// a distance channel or a full latitude and longitude pair is mapped.
			bool cloudStatisticEnable = telemetry?.CloudStatistic == 1 && cmbMode.SelectedIndex == 2;
			bool dist_lat_long_exists = cmbDistance.SelectedItem != null || (cmbLatitude.SelectedItem != null && cmbLongitude.SelectedItem != null);

			// Visible depends only on firmware and mode, while Enabled also needs a mapped
			// position source. UpdateControls overwrites Enabled again afterwards.
			cbCloudStats.Enabled = cloudStatisticEnable && dist_lat_long_exists;
			cbCloudStats.Visible = cloudStatisticEnable;

			bool limitExceeded = false;
			// Example: firmware limit 0 gives a cap of 115, and a limit of 200 gives a cap of 200.
			int maxDataRate = telemetry?.MaxDataRate ?? 0;

			try
			{
				// Both handlers are detached while the rate is clamped, so the temporary zero
				// below is never recorded as a DataRate change.
				nudDataRate.ValueChanged -= ValueChanged;
				nudDataRate.Validated -= ValueChanged;

				// A zero maximum means the firmware reports no limit, so only a positive limit
				// below the current value forces a clamp. Example: limit 100 with 115 set gives a
				// clamp.
				if (maxDataRate > 0 && maxDataRate < nudDataRate.Value)
				{
					limitExceeded = true;
					// The warning appears only for an existing telemetry on firmware with a rate
					// limit. The clamp itself happens in every case.
					if (tele != null & fwCloudSupport)
						MessageBox.Show(this, string.Format(Resources.strTeleRateLimit, maxDataRate), tele.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// The value is parked at zero so that lowering Maximum below the old value
					// cannot conflict with it.
					nudDataRate.Value = decimal.Zero;
				}

				UpdateDataRateMaximum(maxDataRate > 0 ? maxDataRate : MaxDataRateDefault);
			}
			catch (OverflowException)
			{
				//Maximum got not updated, so do nothing
			}
			finally
			{
				// Handlers are reattached before the clamped value is restored, so setting the
				// limit fires ValueChanged and records the new DataRate. With limit 100 the rate
				// ends at 100.
				nudDataRate.ValueChanged += ValueChanged;
				nudDataRate.Validated += ValueChanged;
				if (limitExceeded)
					nudDataRate.Value = maxDataRate;
			}
		}

		/// <summary>
		/// Also refreshes the data-rate label's tooltip, so it always shows the current cap.
		/// </summary>
		void UpdateDataRateMaximum(decimal newValue)
		{
			nudDataRate.Maximum = newValue;
			toolTip.SetToolTip(lblDataRate, $"Max. {nudDataRate.Maximum} kBit/s");
		}

		/// <summary>
		/// Copies the model into the controls and sets which device rows are visible. With no
		/// telemetry, only the row layout and the cloud options are updated. Programmatic value
		/// changes here can raise change events, but ChangeCmd finds equal values and records
		/// nothing.
		/// </summary>
		public void UpdateControls()
		{
			if (!Initialized)
				return;

			try
			{
				this.SuspendDrawing();
				try
				{
					if (tele != null)
					{
						// Setting SelectedIndex does not raise SelectionChangeCommitted, so this
						// does not record a Type change.
						cmbType.SelectedIndex = (int)tele.Type;
					}
					// The telemetry's stored logger wins over the combo's selection, and the combo
					// is set to it further down.
					PlatformLogger logger = tele?.Logger ?? Logger;
					
					// Rows 2 to 6 of tlpDevice hold baudrate, pause, IP, port and data rate. Mode
					// indices 0 and 1 show only baudrate and pause.
					int row = 2;
					// Example: mode 0 or 1 shows rows 2 and 3 and hides rows 4, 5 and 6.
					if (cmbMode.SelectedIndex < 2)
					{
						SetRowVisibility(tlpDevice, true, new List<int>(2) { row, row+1 });
						SetRowVisibility(tlpDevice, false, new List<int>(3) { row + 2, row + 3, row + 4});
					}
					else
					{
						PlatformLoggerPPM2 ppm2Logger = logger as PlatformLoggerPPM2;
						// In mode 2, a PPM2 logger whose firmware reports a data-rate limit swaps
						// the baudrate and pause rows for the data-rate row. IP and port stay
						// visible either way.
						bool useICI = ppm2Logger is PlatformLoggerPPM2 && ppm2Logger.DLP.Features.Telemetry?.MaxDataRate > 0;

						// Example in mode 2: a PPM2 logger with a rate limit hides rows 2 and 3
						// and shows 4, 5 and 6. Any other logger shows rows 2 to 5 and hides 6.
						SetRowVisibility(tlpDevice, !useICI, new List<int>(2) { row, row+1 });
						SetRowVisibility(tlpDevice, true, new List<int>(2) { row+2, row+3 });
						SetRowVisibility(tlpDevice, useICI, new List<int>(1) { row+4 });
					}
				
					// Runs before the early return below, so a new telemetry also gets its cloud
					// options and data-rate cap.
					UpdateCloudStatistics(logger);

					if (tele == null)
						return;

					// The device list is rebuilt, so loggers added to or removed from the vehicle
					// show up.
					FillDeviceComboBox();

					//Configure on device
					cmbDevice.SelectedItem = logger;
					foreach (ComboBoxEdit cbe in mDictComboEditChannelType.Values)
					{
						// Handlers are detached while the combo is cleared, or clearing would
						// delete the stored special channel through
						// cmbTelemetryChannel_ValueChanged.
						cbe.ValueChanged -= cmbTelemetryChannel_ValueChanged;
						cbe.SelectedItem = null;
						cbe.ValueChanged += cmbTelemetryChannel_ValueChanged;
					}

					ushort tempVal;
					
					// Rewritten only when it differs from the stored key in four-digit form.
					// Example: a typed "4d2" against a stored 0x04d2 becomes "04d2".
					if (tbxProjectKey.Text != (tempVal = tele.ProjectKey).ToString("x4"))
						tbxProjectKey.Text = tempVal.ToString("x4");

					cmbSeparator.SelectedItem = tele.Separator;
					
					// Tag must hold the stored mode, because FolderItem_Clicked compares the newly
					// chosen mode against it.
					btnFolder.Tag = tele.FolderMode;
					switch(tele.FolderMode)
					{
						case WDServerFolderMode.ProjectPath:
							btnFolder.Text = EnumDesc.GetDescription(tele.FolderMode);
							break;
						case WDServerFolderMode.QualifiedPath:
							// In qualified mode, the button shows the folder itself rather than
							// the mode's name.
							btnFolder.Text = tele.GetQualifiedWDServerFolder();
							break;
						default:
							break;
					}

					tbIP.Text = tele.IP;
					nudPort.Value = tele.Port;

					//Maximum could be lower than the stored data rate.
					if (tele.DataRate > nudDataRate.Maximum)
						UpdateDataRateMaximum(tele.DataRate);

					// Example: a stored rate of 200 with a cap of 115 first raises the cap to 200,
					// so this assignment stays within range.
					nudDataRate.Value = tele.DataRate;
					
					cbCloudStats.Checked = tele.CloudStatistics;

					cmbBaudrate.SelectedItem = EnumDesc.GetDescription(tele.BaudRate);
					nudPause.Value = tele.PauseBetweenBlocks;

					// A telemetry without the protected group yields an empty list, and the combos
					// stay cleared.
					IReadOnlyList<TelemetryChannel> channelList = tele.getDirectBoxElement<ProtectedLoggingGroup>()?.getDirectBoxElementList<TelemetryChannel>() ?? new List<TelemetryChannel>();

					foreach (TelemetryChannel ch in channelList)
					{
						// Channels whose type has no combo, such as None, are skipped.
						if (!mDictComboEditChannelType.TryGetValue(ch.ChannelType, out ComboBoxEdit cbe))
							continue;

						if (ch.getLinkedChannel() is Channel linkedChannel)
						{
							// Handlers are detached here too, so filling in the stored link does
							// not issue a reference-change command.
							cbe.ValueChanged -= cmbTelemetryChannel_ValueChanged;
							cbe.SelectedItem = linkedChannel;
							cbe.ValueChanged += cmbTelemetryChannel_ValueChanged;
						}
					}

					// Set after the rows above. When the index changes, the SelectedIndexChanged
					// handler runs one nested UpdateControls, which sets the same index again and
					// so stops there.
					cmbMode.SelectedIndex = (int)tele.CommType;
					cmbMode.Enabled = tele.Type != TelemetryType.LTE65;
				}
				finally
				{
					// This runs even on the early return for a new telemetry, so the cloud
					// checkbox always follows the current channel mapping.
					cbCloudStats.Enabled = cmbDistance.SelectedItem != null || (cmbLatitude.SelectedItem != null && cmbLongitude.SelectedItem != null);
				}

				//Start Condition
				lblStartCondition.Visible = cmbStartCondition.Visible = Logger?.SupportsTelemetryCondition ?? false;

				// Detached so that showing the stored start condition does not call
				// SetStartCondition again.
				cmbStartCondition.ValueChanged -= ValueChanged;
				cmbStartCondition.SelectedItem = tele?.StartCondition;
				cmbStartCondition.ValueChanged += ValueChanged;

				// Reset needs a LapTrigger on the vehicle. The hint label is shown exactly when
				// the button is disabled.
				lblResetDesc.Visible = !(btnReset.Enabled = Vehicle.getDirectBoxElement<LapTrigger>() != null);
			}
			finally
			{
				this.ResumeDrawing();
			}
		}

		/// <summary>
		/// Shows or hides every control in the listed rows. Empty cells are skipped, and the order
		/// of the visit does not matter.
		/// </summary>
		static void SetRowVisibility(TableLayoutPanel tlp, bool visible, IList<int> indizes)
		{
			// Every cell of each listed row is visited, so labels and unit labels are hidden
			// together with their input.
			for (int item = indizes.Count-1; item >= 0; item--)
				for (int col = tlp.ColumnCount - 1; col >= 0; col--)
				{
					Control ctrl = tlp.GetControlFromPosition(col, indizes[item]);
					if (ctrl != null)
						ctrl.Visible = visible;
				}
		}

		/// <summary>
		/// Reloads the device combo with the devices available for this vehicle and telemetry,
		/// sorted by name, inside BeginUpdate and EndUpdate so it repaints once.
		/// </summary>
		void FillDeviceComboBox()
		{
			try
			{
				cmbDevice.BeginUpdate();

				// OrderBy is deferred and runs when ToArray materialises it below.
				var devices = Platform.GetAvailableTeleDevices(Vehicle, tele, true).OrderBy(x => x.Name);
				cmbDevice.Items.Clear();
				cmbDevice.Items.AddRange(devices.ToArray());
				// If the stored logger is not in the new list, the selection stays empty and the
				// first device is chosen below.
				cmbDevice.SelectedItem = tele?.Logger;

				//Select first item if no logger is set.
				if (cmbDevice.SelectedItem == null && cmbDevice.Items.Count > 0)
					cmbDevice.SelectedIndex = 0;
				
				// Updated after the selection, because it reads the newly selected logger.
				lblStartCondition.Visible = cmbStartCondition.Visible = Logger?.SupportsTelemetryCondition ?? false;
			}
			finally
			{
				cmbDevice.EndUpdate();
			}
		}

		/// <summary>
		/// Looks up the property by its exact, case-sensitive name on the element's runtime type,
		/// so the name must match a public property of that type. Equals compares the boxed values,
		/// so enums and numbers compare by value.
		/// </summary>
		static void ChangeCmd(BoxElement element, string name, object newVal)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(element.GetType()).Find(name, false);
			object oldVal = prop.GetValue(element);
			
			// Unchanged values push no command, so redundant events leave the undo stack
			// untouched.
			if (!Equals(oldVal, newVal))
				CmdStack.add(new CmdValueChanged(element, name, oldVal, newVal));
		}
		#region Folder menu items
		/// <summary>
		/// Opens the folder menu just below the button's left edge.
		/// </summary>
		void btnFolder_Click(object sender, EventArgs e)
		{
			btnFolder.SplitMenuStrip?.Show(btnFolder, new Point(0, btnFolder.Height));
		}

		/// <summary>
		/// The clicked item's Tag carries the mode, and the button's Tag carries the mode that was
		/// active before.
		/// </summary>
		void FolderItem_Clicked(object sender, EventArgs e)
		{
			ToolStripItem item = (ToolStripItem)sender;
			WDServerFolderMode newMode = (WDServerFolderMode)item.Tag;
			WDServerFolderMode oldMode = (WDServerFolderMode)btnFolder.Tag;

			switch(newMode)
			{
				case WDServerFolderMode.ProjectPath:
					// Choosing ProjectPath again records nothing. For a new telemetry, only the
					// Tag update at the end takes effect.
					if (tele != null && oldMode != newMode)
					{
						btnFolder.Text = item.Text;
						ChangeCmd(tele, "FolderMode", newMode);
					}
					break;

				case WDServerFolderMode.QualifiedPath:
					// The dialog opens even if qualified mode is already active, so the folder can
					// be edited.
					using (ChangeWDServerFolderDlg dlg = new ChangeWDServerFolderDlg(Vehicle, tele))
					{
						// Cancelling returns before the Tag update, so the previous mode is kept.
						if (DialogResult.OK != dlg.ShowDialog(this))
							return;

						if (tele != null)
						{
							List<ICmd> commands = new List<ICmd>();

							string curWDServerFolder = tele.WDServerFolder;

							// Folder names are compared without case, so a change in case alone is
							// not recorded.
							if (!dlg.WDServerFolder.Equals(curWDServerFolder, StringComparison.OrdinalIgnoreCase))
							{
								CmdValueChanged cmdWDServerFolder = new CmdValueChanged(tele, "WDServerFolder", curWDServerFolder, dlg.WDServerFolder);
								commands.Add(cmdWDServerFolder);
							}

							if (oldMode != newMode)
							{
								CmdValueChanged cmdFolderMode = new CmdValueChanged(tele, "FolderMode", tele.FolderMode, newMode);
								commands.Add(cmdFolderMode);
							}

							// Folder and mode changes undo as one step, named after the first
							// command.
							if (commands.Count > 0)
								CmdStack.add(new CmdActionList(commands, commands[0].Description));
						}
						else
						{
							// For a new telemetry, the folder is kept in the button text, and
							// getNewTelemetry reads it back.
							btnFolder.Text = dlg.WDServerFolder;
						}
					}
					break;
				default:
					// Only the two menu modes are handled; any other Tag value throws.
					throw new NotSupportedException(newMode.ToString());
			}
			btnFolder.Tag = newMode;
		}
		#endregion
		#region Create Telemetry

		/// <summary>
		/// Builds a new telemetry from the controls without using the command stack. The Type and
		/// CommType casts rely on combo positions matching the enum values.
		/// </summary>
		internal TelemetryFM40 getNewTelemetry()
		{
			TelemetryFM40 telemetry = new TelemetryFM40
			{
				Logger = Logger,
				Type = (TelemetryType)cmbType.SelectedIndex,
				CommType = (TelemetryCommType)cmbMode.SelectedIndex,
				BaudRate = EnumDesc.GetValue<TelemetryBaudRates>((string)cmbBaudrate.SelectedItem),
				PauseBetweenBlocks = (byte)nudPause.Value,
				IP = tbIP.Text,
				Port = (ushort)nudPort.Value,
				DataRate = (uint)nudDataRate.Value,
				FolderMode = (WDServerFolderMode)btnFolder.Tag,
				CloudStatistics = cbCloudStats.Checked,
				StartCondition = cmbStartCondition.SelectedItem as Channel,
				Separator = (string)cmbSeparator.SelectedItem
			};

			// If the key does not parse, the telemetry keeps its own default key.
			if (ushort.TryParse(tbxProjectKey.Text, System.Globalization.NumberStyles.HexNumber, null, out ushort projectKey))
				telemetry.ProjectKey = projectKey;

			// The folder is taken from the button text only in qualified mode; ProjectPath keeps
			// the telemetry's own folder value.
			if (telemetry.FolderMode == WDServerFolderMode.QualifiedPath)
				telemetry.WDServerFolder = btnFolder.Text;

			List<BoxElement> channels = new List<BoxElement>();
			foreach (KeyValuePair<TelemetryChannel.ChannelTypes, ComboBoxEdit> keyValue in mDictComboEditChannelType)
			{
				if (keyValue.Value.SelectedItem is Channel channel)
				{
					TelemetryChannel.ChannelTypes type = keyValue.Key;
					// Same rule as in cmbTelemetryChannel_ValueChanged: lap number is Slow and
					// every other type is Fast. Here the mode is used as is.
					TeleModes mode = type == TelemetryChannel.ChannelTypes.LapNo ? TeleModes.Slow : TeleModes.Fast;
					TelemetryChannel teleChannel = new TelemetryChannel(type, mode, channel);
					channels.Add(teleChannel);
					// Links are registered for the new channels here because no command stack is
					// involved at creation.
					BoxElement.mBox.addLink(teleChannel, channel);
				}
			}

			// Holds the special channels; addSpecialChannel later adds to this same group type.
			ProtectedLoggingGroup group = new ProtectedLoggingGroup(Resources.strSpecialChn);
			group.AddBoxElement(channels.ToArray());

			telemetry.AddBoxElement(group);

			// Every new telemetry starts with the special channel group plus one ordinary logging
			// group.
			LoggingGroupTelemetry lgTele = new LoggingGroupTelemetry(string.Format(Resources.strGroup, 1));
			// Example: the format fills in 1 as the number of the first ordinary group.
			telemetry.AddBoxElement(lgTele);

			return telemetry;
		}
		#endregion
		#region Other Events
		/// <summary>
		/// Shows a warning and returns false when no device is selected. Callers stop building
		/// lists or resetting then.
		/// </summary>
		bool CheckCurrentLogger()
		{
			if (Logger == null)
			{
				TaskDialog.MessageBox(Resources.strErrCfgDev, Resources.strErrCfgDevDesc, TaskDialogButtons.OK, SysIcons.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds and caches the boolean channel list for the start condition, then appends the two
		/// create-condition entries.
		/// </summary>
		void cmbStartCondition_DropDown(object sender, EventArgs e)
		{
			if (!CheckCurrentLogger())
				return;

			if (boolChannels == null)
			{
				boolChannels = new List<object> { string.Empty };
				// A logger without an engine controller of this type passes false as the last
				// argument.
				Ecu ecu = Logger.GetEngineController() as Ecu;
				boolChannels.AddRange(Logger.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, ecu?.isDLSEcu() ?? false));
			}
			cmbStartCondition.fillItemList(boolChannels, addItems);
		}

		/// <summary>
		/// Works like the channel combos' edit button, but for the start-condition combo.
		/// </summary>
		void cmbStartCondition_EditButton_Clicked(object sender, EventArgs e)
		{
			ComboBoxEdit cbe = sender as ComboBoxEdit;
			if (cbe.SelectedItem is BoxElement element && element.RequestEditing(sender))
				cbe.Refresh();
		}

		/// <summary>
		/// Asks the selected logger to create a pinless condition source owned by the parent form.
		/// A null result ends the call.
		/// </summary>
		void addCondition<T>(object sender, ImageItemEventArgs e) where T : ConditionSourceBase
		{
			T condSrc = Logger?.addPinlessSource<T>(ParentForm);
			if (condSrc == null)
				return;
			// The cached boolean list is dropped so the new condition appears at the next
			// drop-down.
			boolChannels = null;
			Channel condition = condSrc.getDirectBoxElement<Channel>();
			ComboBoxEdit cbe = e.Control;
			// Refills the combo with an empty list.
			cbe.fillItemList(new List<object>());
			if (tele == null)
			{
				cbe.SelectedItem = condition;
				return;
			}
			// For an existing telemetry, the condition goes to the model directly, as ValueChanged
			// does for this combo.
			tele.SetStartCondition(condition);
		}
		#endregion
		#region Reset channels
		/// <summary>
		/// Maps default channels by naming convention from the vehicle's lap trigger and fuel
		/// consumption. Combos with no match keep their current choice.
		/// </summary>
		void btnReset_Click(object sender, EventArgs e)
		{
			if (!CheckCurrentLogger())
				return;
			// For an existing telemetry, every combo change below becomes one undo group. A null
			// using target is allowed and creates no group.
			using (tele != null ? CmdStack.StartCommandGroup("Reset telemetry channels to defaults") : null)
			{
				// Shares the cache with the channel drop-down, so a reset followed by a drop-down
				// does not rebuild the list.
				if (specialChannels == null)
				{
					specialChannels = new List<object>() { string.Empty };
					specialChannels.AddRange(Logger.getAvailableTeleChannels(false));
				}

				//Get available channels
				var espChannels = specialChannels.OfType<BoxElement>().DistinctBy(x => x.Name).ToDictionary(x => x.Name);

				//Set special channels
				LapTrigger lapTrigger = Vehicle.getDirectBoxElement<LapTrigger>();
				// Duplicate channel names were reduced to the first occurrence, so the dictionary
				// build cannot fail. Example: a lap trigger named "Trig" looks up
				// "Trig_lapdist_dls", "Trig_lapcurr_dls" and "Trig_laptimeold_dls".
				if (lapTrigger != null)
				{
					string logicalName = lapTrigger.Name;

					// Default channels are found by name as the lap trigger name plus a fixed
					// suffix. Missing ones leave their combo unchanged.
					if (espChannels.TryGetValue(logicalName + "_lapdist_dls", out BoxElement chName))
						cmbDistance.SelectedItem = chName;

					if (espChannels.TryGetValue(logicalName + "_lapcurr_dls", out chName))
						cmbLapNumber.SelectedItem = chName;

					if (espChannels.TryGetValue(logicalName + "_laptimeold_dls", out chName))
						cmbLapTime.SelectedItem = chName;

					// GPS channels come straight from the lap trigger's sources rather than from a
					// name lookup.
					if (lapTrigger.getDirectBoxElement<GpsLatitudeSource>() is GpsLatitudeSource lat && lat.Channel is Channel latChannel)
						cmbLatitude.SelectedItem = latChannel;

					if (lapTrigger.getDirectBoxElement<GpsLongitudeSource>() is GpsLongitudeSource lon && lon.Channel is Channel longChannel)
						cmbLongitude.SelectedItem = longChannel;
				}

				FuelConsumption fuelCons = Vehicle.getDirectBoxElement<FuelConsumption>();

				// Example: a fuel consumption named "Fuel" maps the lap-fuel combo to
				// "Fuel_fuellap_dls" when that channel exists.
				if (fuelCons != null)
				{
					string logicalName = fuelCons.Name;

					if (espChannels.TryGetValue(logicalName + "_fuellap_dls", out BoxElement chName))
						cmbLapFuel.SelectedItem = chName;
				}
			}
		}
		#endregion

		public void ForceUpdate()
		{
			// The refresh is deferred to onIdle, so repeated requests cause only one rebuild.
			forceUpdate = true;
		}

		/// <summary>
		/// Meant to be called repeatedly from idle processing. It does nothing before
		/// OnCreateControl has set Initialized, and each refresh clears the flag.
		/// </summary>
		public void onIdle()
		{
			if (Initialized && forceUpdate)
			{
				forceUpdate = false;
				// Cached channel lists are dropped so the next drop-down reflects model changes.
				boolChannels = specialChannels = null;
				UpdateControls();
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Disposes the container that owns the menu, tooltip and error provider, then the base
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// In tlpDevice, rows 0 to 8 hold type, mode, baudrate, pause, IP, port, data rate, the
		/// cloud checkbox and the info panel. These are the row numbers UpdateControls passes to
		/// SetRowVisibility. Device, baudrate, separator and type react to SelectionChangeCommitted
		/// only, the numeric boxes to ValueChanged and Validated, the IP box to Validating and
		/// Validated, the project key to Validated, and cmbMode to SelectedIndexChanged.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			lblWDServerFolder = new Label();
			btnFolder = new SplitButton();
			cmsFolders = new ContextMenuStrip(components);
			cmbDevice = new ComboBoxLogger();
			lblProjectKey = new Label();
			tbxProjectKey = new MSRNumericTextBox();
			cmbStartCondition = new ComboBoxEdit();
			lblStartCondition = new Label();
			tlpDevice = new TableLayoutPanel();
			cmbType = new ComboBox();
			cmbMode = new ComboBox();
			cmbBaudrate = new ComboBox();
			nudPause = new NumericUpDownEx();
			tbIP = new MSRIPV4AddressTextBox();
			nudPort = new NumericUpDownEx();
			lblDataRate = new Label();
			nudDataRate = new NumericUpDownEx();
			cbCloudStats = new CheckBox();
			lblCloudStats = new MSRInfoPanel();
			lblDistance = new Label();
			cmbDistance = new ComboBoxEdit();
			lblLapNumber = new Label();
			cmbLapNumber = new ComboBoxEdit();
			lblLapFuel = new Label();
			cmbLapFuel = new ComboBoxEdit();
			lblLapTime = new Label();
			cmbSeparator = new ComboBox();
			lblSeparator = new Label();
			cmbLapTime = new ComboBoxEdit();
			lblGPSLatitude = new Label();
			cmbLatitude = new ComboBoxEdit();
			lblGPSLongitude = new Label();
			cmbLongitude = new ComboBoxEdit();
			btnReset = new Button();
			lblResetDesc = new Label();
			toolTip = new ToolTip(components);
			errProvider = new ErrorProvider(components);
			GroupBox gbSettings = new GroupBox();
			TableLayoutPanel tlpSettings = new TableLayoutPanel();
			Label lblConfigureOn = new Label();
			Label lblHex = new Label();
			Label lblType = new Label();
			Label lblMode = new Label();
			Label lblBaudrate = new Label();
			Label lblKBaud = new Label();
			Label lblPercent = new Label();
			Label lblPause = new Label();
			Label lblDestinationIP = new Label();
			Label lblDestinationPort = new Label();
			GroupBox gbDevice = new GroupBox();
			Label lblKBitPerSec = new Label();
			GroupBox gbChannel = new GroupBox();
			TableLayoutPanel tlpChannel = new TableLayoutPanel();
			TableLayoutPanel tlpMain = new TableLayoutPanel();
			gbSettings.SuspendLayout();
			tlpSettings.SuspendLayout();
			gbDevice.SuspendLayout();
			tlpDevice.SuspendLayout();
			((ISupportInitialize)nudPause).BeginInit();
			((ISupportInitialize)nudPort).BeginInit();
			((ISupportInitialize)nudDataRate).BeginInit();
			gbChannel.SuspendLayout();
			tlpChannel.SuspendLayout();
			tlpMain.SuspendLayout();
			((ISupportInitialize)errProvider).BeginInit();
			SuspendLayout();
			// 
			// gbSettings
			// 
			gbSettings.AutoSize = true;
			gbSettings.Controls.Add(tlpSettings);
			gbSettings.Dock = DockStyle.Top;
			gbSettings.Location = new Point(3, 3);
			gbSettings.Name = "gbSettings";
			gbSettings.Padding = new Padding(6, 3, 6, 3);
			gbSettings.Size = new Size(795, 90);
			gbSettings.TabIndex = 0;
			gbSettings.TabStop = false;
			gbSettings.Text = "General Settings";
			// 
			// tlpSettings
			// 
			tlpSettings.AutoSize = true;
			tlpSettings.ColumnCount = 5;
			tlpSettings.ColumnStyles.Add(new ColumnStyle());
			tlpSettings.ColumnStyles.Add(new ColumnStyle());
			tlpSettings.ColumnStyles.Add(new ColumnStyle());
			tlpSettings.ColumnStyles.Add(new ColumnStyle());
			tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpSettings.Controls.Add(lblWDServerFolder, 0, 0);
			tlpSettings.Controls.Add(btnFolder, 1, 0);
			tlpSettings.Controls.Add(cmbDevice, 1, 1);
			tlpSettings.Controls.Add(lblProjectKey, 0, 2);
			tlpSettings.Controls.Add(lblConfigureOn, 0, 1);
			tlpSettings.Controls.Add(tbxProjectKey, 1, 2);
			tlpSettings.Controls.Add(lblHex, 2, 2);
			tlpSettings.Controls.Add(cmbStartCondition, 4, 1);
			tlpSettings.Controls.Add(lblStartCondition, 3, 1);
			tlpSettings.Dock = DockStyle.Fill;
			tlpSettings.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tlpSettings.Location = new Point(6, 16);
			tlpSettings.Name = "tlpSettings";
			tlpSettings.RowCount = 5;
			tlpSettings.RowStyles.Add(new RowStyle());
			tlpSettings.RowStyles.Add(new RowStyle());
			tlpSettings.RowStyles.Add(new RowStyle());
			tlpSettings.RowStyles.Add(new RowStyle());
			tlpSettings.RowStyles.Add(new RowStyle());
			tlpSettings.Size = new Size(783, 71);
			tlpSettings.TabIndex = 0;
			// 
			// lblWDServerFolder
			// 
			lblWDServerFolder.AutoSize = true;
			lblWDServerFolder.Location = new Point(3, 5);
			lblWDServerFolder.Margin = new Padding(3, 5, 3, 0);
			lblWDServerFolder.Name = "lblWDServerFolder";
			lblWDServerFolder.Size = new Size(112, 13);
			lblWDServerFolder.TabIndex = 0;
			lblWDServerFolder.Text = "WD Server INI Folder:";
			// 
			// btnFolder
			// 
			btnFolder.AutoSize = true;
			tlpSettings.SetColumnSpan(btnFolder, 4);
			btnFolder.ContextMenuStrip = cmsFolders;
			btnFolder.Dock = DockStyle.Top;
			btnFolder.Location = new Point(121, 3);
			btnFolder.Name = "btnFolder";
			btnFolder.Size = new Size(659, 21);
			btnFolder.SplitMenuStrip = cmsFolders;
			btnFolder.TabIndex = 1;
			btnFolder.TextAlign = ContentAlignment.MiddleLeft;
			btnFolder.UseVisualStyleBackColor = true;
			btnFolder.Click += btnFolder_Click;
			// 
			// cmsFolders
			// 
			cmsFolders.Name = "cmsFolders";
			cmsFolders.Size = new Size(61, 4);
			// 
			// cmbDevice
			// 
			tlpSettings.SetColumnSpan(cmbDevice, 2);
			cmbDevice.DrawMode = DrawMode.OwnerDrawFixed;
			cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbDevice.FormattingEnabled = true;
			cmbDevice.Location = new Point(121, 21);
			cmbDevice.Name = "cmbDevice";
			cmbDevice.Size = new Size(215, 21);
			cmbDevice.TabIndex = 3;
			cmbDevice.SelectionChangeCommitted += ValueChanged;
			// 
			// lblProjectKey
			// 
			lblProjectKey.AutoSize = true;
			lblProjectKey.Location = new Point(3, 50);
			lblProjectKey.Margin = new Padding(3, 5, 3, 0);
			lblProjectKey.Name = "lblProjectKey";
			lblProjectKey.Size = new Size(63, 13);
			lblProjectKey.TabIndex = 6;
			lblProjectKey.Text = "Project &key:";
			// 
			// lblConfigureOn
			// 
			lblConfigureOn.AutoSize = true;
			lblConfigureOn.Location = new Point(3, 23);
			lblConfigureOn.Margin = new Padding(3, 5, 3, 0);
			lblConfigureOn.Name = "label21";
			lblConfigureOn.Size = new Size(107, 13);
			lblConfigureOn.TabIndex = 2;
			lblConfigureOn.Text = "&Configure on Device:";
			// 
			// tbxProjectKey
			// 
			tbxProjectKey.DecimalMax = 65535L;
			tbxProjectKey.Location = new Point(121, 48);
			tbxProjectKey.MaxLength = 4;
			tbxProjectKey.Name = "tbxProjectKey";
			tbxProjectKey.NumType = MSRNumericTextBox.NumberType.Hex;
			tbxProjectKey.Size = new Size(75, 20);
			tbxProjectKey.TabIndex = 7;
			tbxProjectKey.Validated += ValueChanged;
			// 
			// lblHex
			// 
			lblHex.AutoSize = true;
			lblHex.Location = new Point(202, 50);
			lblHex.Margin = new Padding(3, 5, 3, 0);
			lblHex.Name = "label20";
			lblHex.Size = new Size(24, 13);
			lblHex.TabIndex = 8;
			lblHex.Text = "hex";
			// 
			// cmbStartCondition
			// 
			cmbStartCondition.BackColor = Color.Transparent;
			cmbStartCondition.Dock = DockStyle.Top;
			cmbStartCondition.Location = new Point(426, 21);
			cmbStartCondition.MnemonicControl = null;
			cmbStartCondition.Name = "cmbStartCondition";
			cmbStartCondition.Size = new Size(354, 21);
			cmbStartCondition.TabIndex = 5;
			cmbStartCondition.EditButton_Clicked += cmbStartCondition_EditButton_Clicked;
			cmbStartCondition.ValueChanged += ValueChanged;
			cmbStartCondition.DropDown += cmbStartCondition_DropDown;
			// 
			// lblStartCondition
			// 
			lblStartCondition.AutoSize = true;
			lblStartCondition.Location = new Point(342, 23);
			lblStartCondition.Margin = new Padding(3, 5, 3, 0);
			lblStartCondition.Name = "lblStartCondition";
			lblStartCondition.Size = new Size(78, 13);
			lblStartCondition.TabIndex = 4;
			lblStartCondition.Text = "&Start condition:";
			// 
			// lblType
			// 
			lblType.AutoSize = true;
			lblType.Location = new Point(3, 5);
			lblType.Margin = new Padding(3, 5, 3, 0);
			lblType.Name = "label2";
			lblType.Size = new Size(34, 13);
			lblType.TabIndex = 0;
			lblType.Text = "&Type:";
			// 
			// lblMode
			// 
			lblMode.AutoSize = true;
			lblMode.Location = new Point(3, 30);
			lblMode.Margin = new Padding(3, 5, 3, 0);
			lblMode.Name = "label3";
			lblMode.Size = new Size(37, 13);
			lblMode.TabIndex = 2;
			lblMode.Text = "&Mode:";
			// 
			// lblBaudrate
			// 
			lblBaudrate.AutoSize = true;
			lblBaudrate.Location = new Point(3, 73);
			lblBaudrate.Margin = new Padding(3, 5, 3, 0);
			lblBaudrate.Name = "label4";
			lblBaudrate.Size = new Size(53, 13);
			lblBaudrate.TabIndex = 4;
			lblBaudrate.Text = "&Baudrate:";
			// 
			// lblKBaud
			// 
			lblKBaud.AutoSize = true;
			lblKBaud.Location = new Point(262, 73);
			lblKBaud.Margin = new Padding(3, 5, 3, 0);
			lblKBaud.Name = "label5";
			lblKBaud.Size = new Size(38, 13);
			lblKBaud.TabIndex = 5;
			lblKBaud.Text = "kBaud";
			// 
			// lblPercent
			// 
			lblPercent.AutoSize = true;
			lblPercent.Location = new Point(262, 98);
			lblPercent.Margin = new Padding(3, 5, 3, 0);
			lblPercent.Name = "label6";
			lblPercent.Size = new Size(15, 13);
			lblPercent.TabIndex = 8;
			lblPercent.Text = "%";
			// 
			// lblPause
			// 
			lblPause.AutoSize = true;
			lblPause.Location = new Point(3, 98);
			lblPause.Margin = new Padding(3, 5, 3, 0);
			lblPause.Name = "label7";
			lblPause.Size = new Size(40, 13);
			lblPause.TabIndex = 7;
			lblPause.Text = "&Pause:";
			// 
			// lblDestinationIP
			// 
			lblDestinationIP.AutoSize = true;
			lblDestinationIP.Location = new Point(3, 124);
			lblDestinationIP.Margin = new Padding(3, 5, 3, 0);
			lblDestinationIP.Name = "label8";
			lblDestinationIP.Size = new Size(76, 13);
			lblDestinationIP.TabIndex = 10;
			lblDestinationIP.Text = "Destination &IP:";
			// 
			// lblDestinationPort
			// 
			lblDestinationPort.AutoSize = true;
			lblDestinationPort.Location = new Point(3, 150);
			lblDestinationPort.Margin = new Padding(3, 5, 3, 0);
			lblDestinationPort.Name = "label9";
			lblDestinationPort.Size = new Size(85, 13);
			lblDestinationPort.TabIndex = 12;
			lblDestinationPort.Text = "Destination P&ort:";
			// 
			// gbDevice
			// 
			gbDevice.AutoSize = true;
			gbDevice.Controls.Add(tlpDevice);
			gbDevice.Dock = DockStyle.Fill;
			gbDevice.Location = new Point(0, 3);
			gbDevice.Margin = new Padding(0, 3, 3, 3);
			gbDevice.Name = "gbDevice";
			gbDevice.Padding = new Padding(6, 3, 6, 3);
			gbDevice.Size = new Size(315, 305);
			gbDevice.TabIndex = 0;
			gbDevice.TabStop = false;
			gbDevice.Text = "Device Settings";
			// 
			// tlpDevice
			// 
			tlpDevice.AutoSize = true;
			tlpDevice.ColumnCount = 3;
			tlpDevice.ColumnStyles.Add(new ColumnStyle());
			tlpDevice.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpDevice.ColumnStyles.Add(new ColumnStyle());
			tlpDevice.Controls.Add(lblType, 0, 0);
			tlpDevice.Controls.Add(cmbType, 1, 0);
			tlpDevice.Controls.Add(lblMode, 0, 1);
			tlpDevice.Controls.Add(cmbMode, 1, 1);
			tlpDevice.Controls.Add(lblBaudrate, 0, 2);
			tlpDevice.Controls.Add(cmbBaudrate, 1, 2);
			tlpDevice.Controls.Add(lblKBaud, 2, 2);
			tlpDevice.Controls.Add(lblPause, 0, 3);
			tlpDevice.Controls.Add(nudPause, 1, 3);
			tlpDevice.Controls.Add(lblPercent, 2, 3);
			tlpDevice.Controls.Add(lblDestinationIP, 0, 4);
			tlpDevice.Controls.Add(tbIP, 1, 4);
			tlpDevice.Controls.Add(lblDestinationPort, 0, 5);
			tlpDevice.Controls.Add(nudPort, 1, 5);
			tlpDevice.Controls.Add(lblDataRate, 0, 6);
			tlpDevice.Controls.Add(nudDataRate, 1, 6);
			tlpDevice.Controls.Add(lblKBitPerSec, 2, 6);
			tlpDevice.Controls.Add(cbCloudStats, 0, 7);
			tlpDevice.Controls.Add(lblCloudStats, 0, 8);
			tlpDevice.Dock = DockStyle.Fill;
			tlpDevice.Location = new Point(6, 16);
			tlpDevice.Name = "tlpDevice";
			tlpDevice.RowCount = 9;
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle());
			tlpDevice.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpDevice.Size = new Size(303, 286);
			tlpDevice.TabIndex = 0;
			// 
			// cmbType
			// 
			cmbType.Dock = DockStyle.Top;
			cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbType.FormattingEnabled = true;
			cmbType.Location = new Point(93, 2);
			cmbType.Name = "cmbType";
			cmbType.Size = new Size(164, 21);
			cmbType.TabIndex = 1;
			cmbType.SelectionChangeCommitted += TypeOrMode_SelectedIndexChanged;
			// 
			// cmbMode
			// 
			cmbMode.Dock = DockStyle.Top;
			cmbMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbMode.FormattingEnabled = true;
			cmbMode.Location = new Point(93, 27);
			cmbMode.Name = "cmbMode";
			cmbMode.Size = new Size(164, 21);
			cmbMode.TabIndex = 3;
			cmbMode.SelectedIndexChanged += TypeOrMode_SelectedIndexChanged;
			// 
			// cmbBaudrate
			// 
			cmbBaudrate.Dock = DockStyle.Top;
			cmbBaudrate.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbBaudrate.FormattingEnabled = true;
			cmbBaudrate.Location = new Point(93, 70);
			cmbBaudrate.Margin = new Padding(2);
			cmbBaudrate.Name = "cmbBaudrate";
			cmbBaudrate.Size = new Size(164, 21);
			cmbBaudrate.TabIndex = 6;
			cmbBaudrate.SelectionChangeCommitted += ValueChanged;
			// 
			// nudPause
			// 
			nudPause.Dock = DockStyle.Top;
			nudPause.Location = new Point(94, 96);
			nudPause.Name = "nudPause";
			nudPause.Size = new Size(162, 20);
			nudPause.TabIndex = 9;
			nudPause.TextAlign = HorizontalAlignment.Right;
			nudPause.ValueChanged += ValueChanged;
			nudPause.Validated += ValueChanged;
			// 
			// tbIP
			// 
			tbIP.Dock = DockStyle.Top;
			tbIP.Location = new Point(94, 122);
			tbIP.Name = "tbIP";
			tbIP.Size = new Size(162, 20);
			tbIP.TabIndex = 11;
			tbIP.Validating += tbIP_Validating;
			tbIP.Validated += ValueChanged;
			// 
			// nudPort
			// 
			nudPort.Dock = DockStyle.Top;
			nudPort.Location = new Point(94, 148);
			nudPort.Name = "nudPort";
			nudPort.Size = new Size(162, 20);
			nudPort.TabIndex = 13;
			nudPort.ValueChanged += ValueChanged;
			nudPort.Validated += ValueChanged;
			// 
			// lblDataRate
			// 
			lblDataRate.AutoSize = true;
			lblDataRate.Location = new Point(3, 176);
			lblDataRate.Margin = new Padding(3, 5, 3, 0);
			lblDataRate.Name = "lblDataRate";
			lblDataRate.Size = new Size(59, 13);
			lblDataRate.TabIndex = 14;
			lblDataRate.Text = "&Data Rate:";
			// 
			// nudDataRate
			// 
			nudDataRate.Dock = DockStyle.Top;
			nudDataRate.Location = new Point(94, 174);
			nudDataRate.Name = "nudDataRate";
			nudDataRate.Size = new Size(162, 20);
			nudDataRate.TabIndex = 16;
			nudDataRate.TextAlign = HorizontalAlignment.Right;
			nudDataRate.ValueChanged += ValueChanged;
			nudDataRate.Validated += ValueChanged;
			// 
			// lblKBitPerSec
			// 
			lblKBitPerSec.AutoSize = true;
			lblKBitPerSec.Location = new Point(262, 176);
			lblKBitPerSec.Margin = new Padding(3, 5, 3, 0);
			lblKBitPerSec.Name = "label1";
			lblKBitPerSec.Size = new Size(35, 13);
			lblKBitPerSec.TabIndex = 15;
			lblKBitPerSec.Text = "kBit/s";
			// 
			// cbCloudStats
			// 
			cbCloudStats.AutoSize = true;
			tlpDevice.SetColumnSpan(cbCloudStats, 3);
			cbCloudStats.Location = new Point(3, 203);
			cbCloudStats.Margin = new Padding(3, 6, 3, 0);
			cbCloudStats.Name = "cbCloudStats";
			cbCloudStats.Size = new Size(137, 17);
			cbCloudStats.TabIndex = 17;
			cbCloudStats.Text = "Cloud &statistics enabled";
			cbCloudStats.UseVisualStyleBackColor = true;
			cbCloudStats.CheckedChanged += ValueChanged;
			// 
			// lblCloudStats
			// 
			lblCloudStats.BackColor = SystemColors.Info;
			lblCloudStats.BorderColor = SystemColors.ControlDark;
			tlpDevice.SetColumnSpan(lblCloudStats, 3);
			lblCloudStats.Dock = DockStyle.Fill;
			lblCloudStats.ForeColor = SystemColors.InfoText;
			lblCloudStats.Location = new Point(3, 223);
			lblCloudStats.Name = "lblCloudStats";
			lblCloudStats.Padding = new Padding(1);
			lblCloudStats.ShowInfoIcon = true;
			lblCloudStats.Size = new Size(297, 60);
			lblCloudStats.TabIndex = 18;
			// 
			// gbChannel
			// 
			gbChannel.AutoSize = true;
			gbChannel.Controls.Add(tlpChannel);
			gbChannel.Dock = DockStyle.Fill;
			gbChannel.Location = new Point(321, 3);
			gbChannel.Margin = new Padding(3, 3, 0, 3);
			gbChannel.Name = "gbChannel";
			gbChannel.Padding = new Padding(6, 3, 6, 3);
			gbChannel.Size = new Size(474, 305);
			gbChannel.TabIndex = 1;
			gbChannel.TabStop = false;
			gbChannel.Text = "Channel settings";
			// 
			// tlpChannel
			// 
			tlpChannel.AutoSize = true;
			tlpChannel.ColumnCount = 2;
			tlpChannel.ColumnStyles.Add(new ColumnStyle());
			tlpChannel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpChannel.Controls.Add(lblDistance, 0, 1);
			tlpChannel.Controls.Add(cmbDistance, 1, 1);
			tlpChannel.Controls.Add(lblLapNumber, 0, 2);
			tlpChannel.Controls.Add(cmbLapNumber, 1, 2);
			tlpChannel.Controls.Add(lblLapFuel, 0, 3);
			tlpChannel.Controls.Add(cmbLapFuel, 1, 3);
			tlpChannel.Controls.Add(lblLapTime, 0, 4);
			tlpChannel.Controls.Add(cmbSeparator, 1, 0);
			tlpChannel.Controls.Add(lblSeparator, 0, 0);
			tlpChannel.Controls.Add(cmbLapTime, 1, 4);
			tlpChannel.Controls.Add(lblGPSLatitude, 0, 5);
			tlpChannel.Controls.Add(cmbLatitude, 1, 5);
			tlpChannel.Controls.Add(lblGPSLongitude, 0, 6);
			tlpChannel.Controls.Add(cmbLongitude, 1, 6);
			tlpChannel.Controls.Add(btnReset, 0, 7);
			tlpChannel.Controls.Add(lblResetDesc, 1, 7);
			tlpChannel.Dock = DockStyle.Fill;
			tlpChannel.Location = new Point(6, 16);
			tlpChannel.Name = "tlpChannel";
			tlpChannel.RowCount = 8;
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle());
			tlpChannel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			tlpChannel.Size = new Size(462, 286);
			tlpChannel.TabIndex = 0;
			// 
			// lblDistance
			// 
			lblDistance.AutoSize = true;
			lblDistance.Location = new Point(3, 39);
			lblDistance.Margin = new Padding(3, 5, 3, 0);
			lblDistance.Name = "lblDistance";
			lblDistance.Size = new Size(52, 13);
			lblDistance.TabIndex = 2;
			lblDistance.Text = "Distance:";
			// 
			// cmbDistance
			// 
			cmbDistance.BackColor = Color.Transparent;
			cmbDistance.Dock = DockStyle.Top;
			cmbDistance.Location = new Point(105, 37);
			cmbDistance.MnemonicControl = null;
			cmbDistance.Name = "cmbDistance";
			cmbDistance.Size = new Size(354, 21);
			cmbDistance.TabIndex = 3;
			// 
			// lblLapNumber
			// 
			lblLapNumber.AutoSize = true;
			lblLapNumber.Location = new Point(3, 66);
			lblLapNumber.Margin = new Padding(3, 5, 3, 0);
			lblLapNumber.Name = "lblLapNumber";
			lblLapNumber.Size = new Size(66, 13);
			lblLapNumber.TabIndex = 4;
			lblLapNumber.Text = "Lap number:";
			// 
			// cmbLapNumber
			// 
			cmbLapNumber.BackColor = Color.Transparent;
			cmbLapNumber.Dock = DockStyle.Top;
			cmbLapNumber.Location = new Point(105, 64);
			cmbLapNumber.MnemonicControl = null;
			cmbLapNumber.Name = "cmbLapNumber";
			cmbLapNumber.Size = new Size(354, 21);
			cmbLapNumber.TabIndex = 5;
			// 
			// lblLapFuel
			// 
			lblLapFuel.AutoSize = true;
			lblLapFuel.Location = new Point(3, 93);
			lblLapFuel.Margin = new Padding(3, 5, 3, 0);
			lblLapFuel.Name = "lblLapFuel";
			lblLapFuel.Size = new Size(48, 13);
			lblLapFuel.TabIndex = 6;
			lblLapFuel.Text = "Lap fuel:";
			// 
			// cmbLapFuel
			// 
			cmbLapFuel.BackColor = Color.Transparent;
			cmbLapFuel.Dock = DockStyle.Top;
			cmbLapFuel.Location = new Point(105, 91);
			cmbLapFuel.MnemonicControl = null;
			cmbLapFuel.Name = "cmbLapFuel";
			cmbLapFuel.Size = new Size(354, 21);
			cmbLapFuel.TabIndex = 7;
			// 
			// lblLapTime
			// 
			lblLapTime.AutoSize = true;
			lblLapTime.Location = new Point(3, 120);
			lblLapTime.Margin = new Padding(3, 5, 3, 0);
			lblLapTime.Name = "lblLapTime";
			lblLapTime.Size = new Size(90, 13);
			lblLapTime.TabIndex = 8;
			lblLapTime.Text = "Previous lap time:";
			// 
			// cmbSeparator
			// 
			cmbSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbSeparator.FormattingEnabled = true;
			cmbSeparator.Location = new Point(105, 3);
			cmbSeparator.Margin = new Padding(3, 3, 3, 10);
			cmbSeparator.Name = "cmbSeparator";
			cmbSeparator.Size = new Size(52, 21);
			cmbSeparator.TabIndex = 1;
			cmbSeparator.SelectionChangeCommitted += ValueChanged;
			// 
			// lblSeparator
			// 
			lblSeparator.AutoSize = true;
			lblSeparator.Location = new Point(3, 5);
			lblSeparator.Margin = new Padding(3, 5, 3, 0);
			lblSeparator.Name = "lblSeparator";
			lblSeparator.Size = new Size(96, 13);
			lblSeparator.TabIndex = 0;
			lblSeparator.Text = "C&hannel separator:";
			// 
			// cmbLapTime
			// 
			cmbLapTime.BackColor = Color.Transparent;
			cmbLapTime.Dock = DockStyle.Top;
			cmbLapTime.Location = new Point(105, 118);
			cmbLapTime.MnemonicControl = null;
			cmbLapTime.Name = "cmbLapTime";
			cmbLapTime.Size = new Size(354, 21);
			cmbLapTime.TabIndex = 9;
			// 
			// lblGPSLatitude
			// 
			lblGPSLatitude.AutoSize = true;
			lblGPSLatitude.Location = new Point(3, 147);
			lblGPSLatitude.Margin = new Padding(3, 5, 3, 0);
			lblGPSLatitude.Name = "lblGPSLatitude";
			lblGPSLatitude.Size = new Size(73, 13);
			lblGPSLatitude.TabIndex = 10;
			lblGPSLatitude.Text = "GPS Latitude:";
			// 
			// cmbLatitude
			// 
			cmbLatitude.BackColor = Color.Transparent;
			cmbLatitude.Dock = DockStyle.Top;
			cmbLatitude.Location = new Point(105, 145);
			cmbLatitude.MnemonicControl = null;
			cmbLatitude.Name = "cmbLatitude";
			cmbLatitude.Size = new Size(354, 21);
			cmbLatitude.TabIndex = 11;
			// 
			// lblGPSLongitude
			// 
			lblGPSLongitude.AutoSize = true;
			lblGPSLongitude.Location = new Point(3, 174);
			lblGPSLongitude.Margin = new Padding(3, 5, 3, 0);
			lblGPSLongitude.Name = "lblGPSLongitude";
			lblGPSLongitude.Size = new Size(82, 13);
			lblGPSLongitude.TabIndex = 12;
			lblGPSLongitude.Text = "GPS Longitude:";
			// 
			// cmbLongitude
			// 
			cmbLongitude.BackColor = Color.Transparent;
			cmbLongitude.Dock = DockStyle.Top;
			cmbLongitude.Location = new Point(105, 172);
			cmbLongitude.MnemonicControl = null;
			cmbLongitude.Name = "cmbLongitude";
			cmbLongitude.Size = new Size(354, 21);
			cmbLongitude.TabIndex = 13;
			// 
			// btnReset
			// 
			btnReset.AutoSize = true;
			btnReset.Location = new Point(3, 199);
			btnReset.Name = "btnReset";
			btnReset.Size = new Size(92, 23);
			btnReset.TabIndex = 14;
			btnReset.Text = "Reset Channels";
			btnReset.UseVisualStyleBackColor = true;
			btnReset.Click += btnReset_Click;
			// 
			// lblResetDesc
			// 
			lblResetDesc.AutoEllipsis = true;
			lblResetDesc.AutoSize = true;
			lblResetDesc.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			lblResetDesc.ForeColor = SystemColors.ControlDark;
			lblResetDesc.Location = new Point(84, 163);
			lblResetDesc.Margin = new Padding(3, 8, 3, 0);
			lblResetDesc.Name = "lblResetDesc";
			lblResetDesc.Size = new Size(347, 13);
			lblResetDesc.TabIndex = 15;
			lblResetDesc.Text = "Resetting channels is not possible when laptrigger is absent";
			// 
			// tlpMain
			// 
			tlpMain.ColumnCount = 2;
			tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
			tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
			tlpMain.Controls.Add(gbDevice, 0, 0);
			tlpMain.Controls.Add(gbChannel, 1, 0);
			tlpMain.Dock = DockStyle.Fill;
			tlpMain.Location = new Point(3, 93);
			tlpMain.Name = "tlpMain";
			tlpMain.RowCount = 1;
			tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpMain.Size = new Size(795, 311);
			tlpMain.TabIndex = 1;
			// 
			// errProvider
			// 
			errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			errProvider.ContainerControl = this;
			// 
			// TelemetrySettingsCtrl
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tlpMain);
			Controls.Add(gbSettings);
			Name = "TelemetrySettingsCtrl";
			Padding = new Padding(3, 3, 3, 0);
			Size = new Size(801, 404);
			gbSettings.ResumeLayout(false);
			gbSettings.PerformLayout();
			tlpSettings.ResumeLayout(false);
			tlpSettings.PerformLayout();
			gbDevice.ResumeLayout(false);
			gbDevice.PerformLayout();
			tlpDevice.ResumeLayout(false);
			tlpDevice.PerformLayout();
			((ISupportInitialize)nudPause).EndInit();
			((ISupportInitialize)nudPort).EndInit();
			((ISupportInitialize)nudDataRate).EndInit();
			gbChannel.ResumeLayout(false);
			gbChannel.PerformLayout();
			tlpChannel.ResumeLayout(false);
			tlpChannel.PerformLayout();
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			((ISupportInitialize)errProvider).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
