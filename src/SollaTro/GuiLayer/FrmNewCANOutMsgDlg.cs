/*
 * Runs a dialog that creates a new CAN out message or edits an existing one. The work happens on a
 * working copy, a CanMessageDummy held in mCanMessage and produced by the CanOutTable grid, so
 * nothing in the model changes while the user edits. The constructor fills the grid first and then
 * the controls. It subscribes the multiplexer checkbox handler last, so setting the controls
 * during setup does not run it. Handlers then keep the multiplexer fields and rows of the working
 * copy in step, re-running the grid's initialize after each change. When the dialog closes with
 * OK, IsInvalid can cancel the close. The caller then asks GetChangeSet for a list of ICmd
 * commands: it adds the whole message when it has no parent, or lists only the differences when
 * the message already has one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using App.Properties;

namespace SollaTro.GuiLayer
{
	/// <summary>
	/// Form to create a new CAN out message or edit an existing one.
	/// </summary>
	public class FrmNewCANOutMsgDlg : DialogForm
	{
		#region Constants

		/// <summary>
		/// Scales the multiplexer's start and length between bytes and bits. It also caps the frame
		/// at 8 units in byte mode and at 8 * 8 = 64 in bit mode.
		/// </summary>
		private const int BITS_PER_BYTE = 8;

		#endregion

		#region Fields

		/// <summary>
		/// Container the message belongs to. It supplies the device, the CAN id check and the list
		/// searched for messages with the same id.
		/// </summary>
		private readonly CanOutChannelContainer mCanOutChannelContainer;

		/// <summary>
		/// Never null once the constructor ends. A null Parent marks a message that is not yet in
		/// the model, and GetChangeSet and IsInvalid branch on that.
		/// </summary>
		private readonly CanMessage mOriginalCanOutMessage;

		/// <summary>
		/// Working copy of rows and channels returned by dgvCanOutTable.initData. It stays null
		/// until the last step of InitializeUiFromCanMessage, which is why the handlers test it
		/// before use.
		/// </summary>
		private CanMessageDummy mCanMessage;

		/// <summary>
		/// Unit of nudMultiplexerStart and nudMultiplexerLength. The representation handler
		/// compares against it to spot a real change before converting the values.
		/// </summary>
		private BitOrByteType multiplexerRepresentation;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Constructs a new instance of the <see cref="FrmNewCANOutMsgDlg"/> class.
		/// </summary>
		/// <param name="canChannelContainer">
		/// The CAN out channel container to add the new CAN out message to. This parameter
		/// may not be null.
		/// </param>
		/// <param name="canMessage">
		/// The <see cref="CanMessage"/> to display. May be null if a new CAN out message
		/// shall be added.
		/// </param>
		public FrmNewCANOutMsgDlg(CanOutChannelContainer canChannelContainer, CanMessage canMessage)
		{
			// Controls must exist before any of the grid or UI setup below touches them.
			InitializeComponent();

			// With no message given, a default message is built with no parent, so GetChangeSet
			// later takes its add-new path.
			if (canMessage == null)
			{
				var cyclicConfig = new CanMessage.CanOutMultiplexerConfig();

				mOriginalCanOutMessage = new CanMessage(
					Resources.strCanOutMessageDefaultName, 0, false, CanMessage.GridTypes._100, null, null,
					false, cyclicConfig);
				// Gives the new message one row, with row counter value 1, so the grid and
				// nudMultiplexerValue always have a first row to read.
				mOriginalCanOutMessage.AddBoxElement(new[]
				{
					new CanRow(1),
				}, false);
			}
			else
			{
				mOriginalCanOutMessage = canMessage;
				// Only an existing message switches the window title and header to the edit
				// wording; a new message keeps the designer's text.
				Text = Resources.strCanOutMessageEditTitle;
				HeaderText = Resources.strCanOutMessageEditTitle;
			}

			mCanOutChannelContainer = canChannelContainer;

			// The grid must have its columns and data before InitializeUiFromCanMessage runs,
			// because that method calls initData again and keeps the result as mCanMessage.
			InitializeCanMessageGrid(mOriginalCanOutMessage);
			InitializeUiFromCanMessage(mOriginalCanOutMessage);

			// Subscribed only now, so setting grpMultiplexer.Checked during setup does not reshape
			// rows that are still loading.
			grpMultiplexer.CheckedChanged += GrpMultiplexerCheckedChanged;
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="FrmNewCANOutMsgDlg"/> class.
		/// </summary>
		private FrmNewCANOutMsgDlg()
		{
			// Only builds the controls; the container and both message fields stay unset.
			InitializeComponent();
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Get the changes done in the dialog to add, edit, remove CAN-Outchannels and change
		/// parameters of a CAN-Outchannel
		/// </summary>
		/// <returns></returns>
		public List<ICmd> GetChangeSet()
		{
			// Commands are returned in the order they are added, and the caller applies them.
			List<ICmd> changeSet = new List<ICmd>();

			// Raw id combines the entered id with the extended flag, the same way IsInvalid builds
			// it, so equal entries compare equal here.
			uint canId = BoxElement.buildRawCANId((UInt32)nudCanId.Value, chkExtended.Checked);

			List<CanMessage> canMessages = mCanOutChannelContainer.getDirectBoxElementList<CanMessage>();
			// Walks the container's messages from the end. It removes at most one other message
			// that already uses the same raw id, logs the overwrite and stops at the first hit;
			// the message being edited is skipped.
			for (int i = canMessages.Count - 1; i >= 0; i--)
			{
				CanMessage canMessage = canMessages[i];
				if (canMessage.getRawCANId() != canId || canMessage.Equals(mOriginalCanOutMessage))
				{
					continue;
				}

				changeSet.Add(new CmdRemoveNode(canMessage, canMessage.Parent, false));
				MessageModel.AddLogMessage(
					LogLevel.Message, string.Format(Resources.strInfoCanOutMsgOverwritten, canMessage.CanId));

				break;
			}

			// Parent null: the message is not in the model yet, so its fields are written straight
			// onto the object and one CmdAddNode inserts it.
			if (mOriginalCanOutMessage.Parent == null)
			{
				// Unlike the edit path, the multiplexer config is stored only when the group is
				// checked; otherwise it becomes null.
				CanMessage.CanOutMultiplexerConfig multiplexerConfig = grpMultiplexer.Checked
					? new CanMessage.CanOutMultiplexerConfig
					{
						Representation = multiplexerRepresentation,
						StartPosition = (byte) nudMultiplexerStart.Value,
						DataLength = (byte) nudMultiplexerLength.Value,
						ByteOrder = (ByteOrders) cmbMultiplexerEndian.SelectedIndex
					}
					: null;

				mOriginalCanOutMessage.Name = txtChannelName.Text;
				mOriginalCanOutMessage.Description = txtChannelDescription.Text;
				mOriginalCanOutMessage.CanId = (uint) nudCanId.Value;
				mOriginalCanOutMessage.ExtendedCanId = chkExtended.Checked;
				// The grid combo holds description strings, so the enum value is recovered from
				// its text.
				mOriginalCanOutMessage.Grid =
					(CanMessage.GridTypes) EnumDesc.GetValue(typeof (CanMessage.GridTypes), cmbGrid.SelectedItem.ToString());
				mOriginalCanOutMessage.Edge = (EdgeType) cmbEdge.SelectedIndex;
				mOriginalCanOutMessage.UseRowCounter = grpMultiplexer.Checked;
				mOriginalCanOutMessage.MultiplexerConfig = multiplexerConfig;
				// Drops the default row added by the constructor; every row is rebuilt from the
				// working copy below.
				mOriginalCanOutMessage.ChildElements.Clear();

				foreach (CanRowDummy dummyRow in mCanMessage.CanRows)
				{
					// Each dummy row becomes a fresh CanRow that keeps the row counter value
					// edited in the dialog.
					var newRow = new CanRow(dummyRow.RowCounterValue);

					foreach (CanChannelDummy dummyChannel in dummyRow.CanChannels)
					{
						switch (dummyChannel.SourceType)
						{
							// Linked channels are not attached to the row directly. A CmdAddLink
							// to the source channel and a CmdAddNode into the row are queued, so
							// linking happens when the change set is applied.
							case CANOutChannelSourceType.Linked:
							{
								var linkedOutChannel = new CanOutChannel(
									dummyChannel.LinkedChannel, dummyChannel.Representation, dummyChannel.SignalType,
									dummyChannel.StartPosition, dummyChannel.DataLength, dummyChannel.RightShift,
									dummyChannel.ByteOrder, dummyChannel.ForceQuantization, dummyChannel.Factor,
									dummyChannel.Offset, dummyChannel.Signed);

								changeSet.Add(new CmdAddLink(linkedOutChannel, dummyChannel.LinkedChannel));
								changeSet.Add(new CmdAddNode(newRow, linkedOutChannel));
								break;
							}
							case CANOutChannelSourceType.Constant:
							{
								// Constants need no link, so they are added to the row at once.
								newRow.AddBoxElement(
									new CanOutChannel(
										dummyChannel.Name, dummyChannel.Representation, dummyChannel.SignalType,
										dummyChannel.StartPosition, dummyChannel.DataLength, dummyChannel.RightShift,
										dummyChannel.ByteOrder, dummyChannel.ConstValue), false);
								break;
							}
						}
					}

					mOriginalCanOutMessage.AddBoxElement(newRow, false);
				}

				// Queued after the commands for the linked channels, but only this command puts
				// the message into the container.
				changeSet.Add(new CmdAddNode(mCanOutChannelContainer, mOriginalCanOutMessage));

				// A trigger link is added only for the event grid and only when a trigger is
				// selected.
				if (mOriginalCanOutMessage.Grid == CanMessage.GridTypes._Event && cmbTriggerChannel.SelectedItem != null)
				{
					changeSet.Add(new CmdAddLink(mOriginalCanOutMessage, cmbTriggerChannel.SelectedItem as Channel));
				}
			}
			else
			{
				// Edit path: each property is compared with the current control value and becomes
				// a CmdValueChanged only if it differs. With no differences and no row edits, the
				// list may stay empty apart from an overwrite removal.
				CanMessage.GridTypes gridType =
					(CanMessage.GridTypes) EnumDesc.GetValue(typeof (CanMessage.GridTypes), cmbGrid.SelectedItem.ToString());
				EdgeType edgeType = (EdgeType) cmbEdge.SelectedIndex;

				if (mOriginalCanOutMessage.Name != txtChannelName.Text)
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "Name", mOriginalCanOutMessage.Name, txtChannelName.Text));
				}
				if (mOriginalCanOutMessage.Description != txtChannelDescription.Text)
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "Description", mOriginalCanOutMessage.Description,
							txtChannelDescription.Text));
				}
				if (mOriginalCanOutMessage.CanId != (uint) nudCanId.Value)
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "CanId", mOriginalCanOutMessage.CanId, (uint) nudCanId.Value));
				}

				if (mOriginalCanOutMessage.ExtendedCanId != chkExtended.Checked)
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "ExtendedCanId", mOriginalCanOutMessage.ExtendedCanId,
							chkExtended.Checked));
				}

				if (mOriginalCanOutMessage.Grid != gridType)
				{
					changeSet.Add(
						new CmdValueChanged(mOriginalCanOutMessage, "Grid", mOriginalCanOutMessage.Grid, gridType));
				}

				if (mOriginalCanOutMessage.Edge != edgeType)
				{
					changeSet.Add(
						new CmdValueChanged(mOriginalCanOutMessage, "Edge", mOriginalCanOutMessage.Edge, edgeType));
				}

				// Row counter use comes from the working copy, which GrpMultiplexerCheckedChanged
				// keeps in step with the checkbox.
				if (mOriginalCanOutMessage.UseRowCounter != mCanMessage.UseRowCounter)
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "UseRowCounter", mOriginalCanOutMessage.UseRowCounter,
							mCanMessage.UseRowCounter));
				}

				// With no trigger link yet, one is added only when the combo holds a BoxElement.
				// The empty string entry from FillTriggerChannel therefore adds nothing.
				if (mOriginalCanOutMessage.LinkedElements.Count == 0)
				{
					if (cmbTriggerChannel.SelectedItem is BoxElement)
					{
						changeSet.Add(new CmdAddLink(mOriginalCanOutMessage, (BoxElement) cmbTriggerChannel.SelectedItem));
					}
				}
				else
				{
					// The first link is treated as the trigger. When the selection differs, that
					// link is removed and the new one added. Choosing the empty entry only removes
					// it.
					if (!Equals(cmbTriggerChannel.SelectedItem, mOriginalCanOutMessage.LinkedElements[0]))
					{
						changeSet.Add(new CmdRemoveLink(mOriginalCanOutMessage, mOriginalCanOutMessage.LinkedElements[0]));
						if (cmbTriggerChannel.SelectedItem is BoxElement)
						{
							changeSet.Add(
								new CmdAddLink(mOriginalCanOutMessage, (BoxElement) cmbTriggerChannel.SelectedItem));
						}
					}
				}

				// In this path the config is always built from the controls, even with the group
				// unchecked, and compared by Equals with the stored one.
				var newMultiplexerConfig = new CanMessage.CanOutMultiplexerConfig
				{
					Representation = multiplexerRepresentation,
					StartPosition = (byte) nudMultiplexerStart.Value,
					DataLength = (byte) nudMultiplexerLength.Value,
					ByteOrder = (ByteOrders) cmbMultiplexerEndian.SelectedIndex
				};

				if (!Equals(mOriginalCanOutMessage.MultiplexerConfig, newMultiplexerConfig))
				{
					changeSet.Add(
						new CmdValueChanged(
							mOriginalCanOutMessage, "MultiplexerConfig", mOriginalCanOutMessage.MultiplexerConfig,
							newMultiplexerConfig));
				}

				// Check for new and changed rows.
				foreach (CanRowDummy dummyRow in mCanMessage.CanRows)
				{
					// A row whose base row is not a child of this message was created in the
					// dialog (for example by TsbAddRowClick), so it is added as a node. Other rows
					// only report a changed counter value.
					if (!Equals(dummyRow.BaseRow.Parent, mOriginalCanOutMessage))
					{
						changeSet.Add(new CmdAddNode(mOriginalCanOutMessage, dummyRow.BaseRow));
					}
					else if (dummyRow.RowCounterValue != dummyRow.BaseRow.RowCounterValue)
					{
						changeSet.Add(
							new CmdValueChanged(
								dummyRow.BaseRow, "RowCounterValue", dummyRow.BaseRow.RowCounterValue,
								dummyRow.RowCounterValue));
					}

					foreach (CanChannelDummy dummyChannel in dummyRow.CanChannels)
					{
						// Each channel dummy appends its own add, change or link commands against
						// the row's base row.
						dummyChannel.GetChanges(changeSet, dummyRow.BaseRow);
					}
				}

				// Remove old rows that are not part of the new CanOutMessage.
				var originalRows = mOriginalCanOutMessage.getDirectBoxElementList<CanRow>().ToList();
				// Base rows still shown in the dialog; any original row missing from this set was
				// deleted by the user.
				var dialogRows = new HashSet<CanRow>(mCanMessage.CanRows.Select(dummy => dummy.BaseRow));

				// Removals of deleted rows are reversed so later rows are removed before earlier
				// ones. With originals A, B and C, where A and C were deleted, the order is C then
				// A.
				IEnumerable<CmdRemoveNode> removeRows = originalRows.Where(originalRow => !dialogRows.Contains(originalRow))
				                                                    .Select(
					                                                    originalRow =>
					                                                    new CmdRemoveNode(
						                                                    originalRow, mOriginalCanOutMessage, true))
				                                                    .Reverse();

				changeSet.AddRange(removeRows);

				// Remove old CanOutChannels that are not part of the new CanOutMessage.
				var dialogChannels =
					new HashSet<ICanOutElement>(
						mCanMessage.CanRows.SelectMany(dummyRow => dummyRow.CanChannels).Select(dummyChannel => dummyChannel.BaseChannel));

				// Deleted rows were already removed whole above, so only rows that remain are
				// searched for channels whose base channel no longer appears in any dialog row.
				IEnumerable<CmdRemoveNode> removeChannels =
					originalRows.Where(originalRow => dialogRows.Contains(originalRow))
					            .SelectMany(originalRow => originalRow.getDirectBoxElementList<CanOutChannel>(),
					                        (originalRow, originalChannel) =>
					                        new
					                        {
						                        originalRow,
						                        originalChannel
					                        })
					            .Where(a => !dialogChannels.Contains(a.originalChannel))
					            .Select(a => new CmdRemoveNode(a.originalChannel, a.originalRow, false));

				changeSet.AddRange(removeChannels);
			}
			return changeSet;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Raises the <see cref="Form.Closing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> containing the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Only an OK close is validated, so Cancel always closes. IsInvalid returns true on a
			// problem, which cancels the close and keeps the dialog open.
			if (DialogResult == DialogResult.OK)
				e.Cancel = IsInvalid();
			base.OnClosing(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.Dispose(bool)"/> event.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			// Detaches the handler that InitializeCanMessageGrid attached to the grid.
			if (dgvCanOutTable != null)
			{
				dgvCanOutTable.OnChannelSelect -= CanOutTableOnChannelSelect;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Check the inputs and make sure that they are valid.
		/// </summary>
		private bool IsInvalid()
		{
			// Remove any spaces before and after name.
			txtChannelName.Text = txtChannelName.Text.Trim();

			// Check the channel name first
			try
			{
				// Runs the name check from a message instance against the container.
				CanMessage message = mOriginalCanOutMessage ?? new CanMessage();
				message.ValidateName(txtChannelName.Text, mCanOutChannelContainer);
			}
			catch (NameValidationException nve)
			{
				// A name failure is shown next to the name box, and later checks are skipped.
				eprCanOutMsg.SetError(txtChannelName, nve.Message);
				return true;
			}

			// The id is rebuilt with the extended flag so standard and extended ids are checked as
			// different raw values.
			uint canId = BoxElement.buildRawCANId((UInt32)(nudCanId.Value), chkExtended.Checked);
			// When editing, the message's own raw id is passed as the one to ignore, so keeping
			// its id is not a clash. A new message passes uint.MaxValue instead.
			uint ignoreCanId = (mOriginalCanOutMessage.Parent != null) ? mOriginalCanOutMessage.getRawCANId() : uint.MaxValue;

			CanOutChannelContainer.CANIdValueResult validationResult =
				mCanOutChannelContainer.isCanIdValid(ignoreCanId, canId);
			if (validationResult != CanOutChannelContainer.CANIdValueResult.VALID)
			{
				eprCanOutMsg.SetError(nudCanId, EnumDesc.GetDescription(validationResult));
				return true;
			}

			// Without a multiplexer, rows need no unique counter values and no mux region exists,
			// so the remaining checks are skipped.
			if (!grpMultiplexer.Checked)
			{
				return false;
			}

			// Groups grid rows by row counter value and keeps groups with more than one row. It
			// lists their 1-based indexes in order. For example, rows 1 and 3 both set to 2 give
			// "1, 3".
			string duplicateRows = string.Join(
				", ",
				from row in dgvCanOutTable.Rows.Cast<DataGridViewRow>()
				group row by ((CanRowDummy) row.Tag).RowCounterValue
				into rowGroup
				where rowGroup.Count() > 1
				from grouping in rowGroup
				select grouping.Index + 1
				into oneBasedIndex
				orderby oneBasedIndex
				select oneBasedIndex);

			if (!string.IsNullOrEmpty(duplicateRows))
			{
				TaskDialog.MessageBox(
					this, Application.ProductName, Resources.strMultiplexerValueUniquenessViolatedTitle,
					string.Format(Resources.strMultiplexerValueUniquenessViolatedMessage, duplicateRows),
					TaskDialogButtons.Close, SysIcons.Error);
				return true;
			}

			// The overlap test works in bits. In byte mode, start 2 and length 1 become bit 16 and
			// 8 bits. The byte cast holds because start is at most 7 and length at most 4 bytes.
			byte startBit = (byte) nudMultiplexerStart.Value;
			byte bitLength = (byte) nudMultiplexerLength.Value;
			if (multiplexerRepresentation == BitOrByteType.BYTE)
			{
				startBit = (byte) (startBit*BITS_PER_BYTE);
				bitLength = (byte) (bitLength*BITS_PER_BYTE);
			}

			// Check if any CAN out channels overlap with muxer section.
			string overlapPositions = string.Join(
				", ",
				from row in dgvCanOutTable.Rows.Cast<DataGridViewRow>()
				from channel in ((CanRowDummy) row.Tag).CanChannels
				where
				CanBus.overlaps(
					channel.StartBit, channel.BitLength, channel.ByteOrder, startBit, bitLength,
					(ByteOrders) cmbMultiplexerEndian.SelectedIndex)
				select
				string.Format("{0} (Row {1})",
				              channel.getDisplayName(), row.Index + 1));

			if (!string.IsNullOrEmpty(overlapPositions))
			{
				TaskDialog.MessageBox(
					this, Application.ProductName, Resources.strMultiplexerOverlapDetectedTitle,
					string.Format(Resources.strMultiplexerOverlapDetectedMessage, overlapPositions), TaskDialogButtons.Close,
					SysIcons.Error);
				return true;
			}


			// Built from the controls in the user's unit, not the bit-converted values above,
			// because getMaxMuxValue reads the config itself.
			var newMultiplexerConfig = new CanMessage.CanOutMultiplexerConfig
			{
				Representation = multiplexerRepresentation,
				StartPosition = (byte) nudMultiplexerStart.Value,
				DataLength = (byte) nudMultiplexerLength.Value,
				ByteOrder = (ByteOrders) cmbMultiplexerEndian.SelectedIndex
			};
			uint newMultiplexerMaxValue = newMultiplexerConfig.getMaxMuxValue();
			// Only the first row whose counter exceeds the largest value the multiplexer field can
			// hold is reported, by its 1-based position in the working copy.
			CanRowDummy outOfRangeRow =
				mCanMessage.CanRows.Select(row => new {row, multiplexer = row.RowCounterValue})
				           .Where(a => a.multiplexer > newMultiplexerMaxValue)
				           .Select(a => a.row)
				           .FirstOrDefault();

			if (outOfRangeRow != null)
			{
				TaskDialog.MessageBox(
					this, Application.ProductName,
					string.Format(Resources.strRow0MultiplexerIsOutOfRange, mCanMessage.CanRows.IndexOf(outOfRangeRow) + 1),
					string.Empty, TaskDialogButtons.Close, SysIcons.Error);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Initializes the UI from the CAN message.
		/// </summary>
		/// <param name="message">The message.</param>
		private void InitializeUiFromCanMessage(CanMessage message)
		{
			txtChannelName.Text = message.Name;
			txtChannelDescription.Text = message.Description;

			// A device that is not an ICANChannelCache cannot use the event grid, and it also
			// hides the bit index toggle in InitializeCanRowToolbar.
			var canChannelCache = mCanOutChannelContainer.getDevice() as ICANChannelCache;

			// None is never offered as a grid choice.
			var excludedGridEntries = new List<string>
			{
				EnumDesc.GetDescription(CanMessage.GridTypes.None)
			};

			if (canChannelCache == null)
			{
				// if there is no canChannelCache -> add GridType Event.
				excludedGridEntries.Add(EnumDesc.GetDescription(CanMessage.GridTypes._Event));
			}

			// The trigger list must be filled before the stored trigger can be selected in it.
			FillTriggerChannel();

			if (message.Grid == CanMessage.GridTypes._Event)
			{
				// A stored trigger is shown only for event messages, and the first linked element
				// is taken as the trigger.
				cmbTriggerChannel.SelectedItem = message.LinkedElements.Count > 0 ? message.LinkedElements[0] : null;
			}

			cmbGrid.Items.AddRange(SortedEnumDesc.GetSortedDescriptionArray(typeof (CanMessage.GridTypes), excludedGridEntries));
			cmbEdge.Items.AddRange(EnumDesc.GetDescriptionArray(typeof (EdgeType)));

			nudCanId.Value = message.CanId;
			chkExtended.Checked = message.ExtendedCanId;
			cmbGrid.SelectedItem = EnumDesc.GetDescription(message.Grid);
			// Non-event messages show Rising as the edge, so switching to the event grid starts
			// from a defined choice.
			cmbEdge.SelectedItem = message.Grid == CanMessage.GridTypes._Event
				                       ? EnumDesc.GetDescription(message.Edge)
				                       : EnumDesc.GetDescription(EdgeType.Rising);

			// Because the checkbox handler is not attached yet, this only sets the box and the add
			// row button.
			grpMultiplexer.Checked = message.UseRowCounter;
			tsbAddRow.Enabled = message.UseRowCounter;

			// A message without a config still fills the multiplexer controls from a default
			// config, so checking the group later starts from valid values.
			if (message.MultiplexerConfig != null)
			{
				multiplexerRepresentation = message.MultiplexerConfig.Representation;
				// Setting this index fires the representation handler, but mCanMessage is still
				// null here, so the handler does nothing.
				cmbMultiplexerRepresentation.SelectedIndex = (int) multiplexerRepresentation;
				nudMultiplexerStart.Value = message.MultiplexerConfig.StartPosition;
				nudMultiplexerLength.Value = message.MultiplexerConfig.DataLength;
				cmbMultiplexerEndian.SelectedIndex = (int) message.MultiplexerConfig.ByteOrder;
			}
			else
			{
				var cyclicConfig = new CanMessage.CanOutMultiplexerConfig();
				multiplexerRepresentation = cyclicConfig.Representation;
				cmbMultiplexerRepresentation.SelectedIndex = (int) multiplexerRepresentation;
				nudMultiplexerStart.Value = cyclicConfig.StartPosition;
				nudMultiplexerLength.Value = cyclicConfig.DataLength;
				cmbMultiplexerEndian.SelectedIndex = (int) cyclicConfig.ByteOrder;
			}

			// Byte mode allows start 0 to 7 and length up to 4; bit mode allows start 0 to 63 and
			// length up to 32.
			if (multiplexerRepresentation == BitOrByteType.BYTE)
			{
				nudMultiplexerStart.Maximum = BITS_PER_BYTE - 1;
				nudMultiplexerLength.Maximum = BITS_PER_BYTE/2;
			}
			else if (multiplexerRepresentation == BitOrByteType.BIT)
			{
				nudMultiplexerStart.Maximum = BITS_PER_BYTE*BITS_PER_BYTE - 1;
				nudMultiplexerLength.Maximum = BITS_PER_BYTE*BITS_PER_BYTE/2;
			}

			// Shows the counter value of the message's first row.
			nudMultiplexerValue.Value = message.getDirectBoxElement<CanRow>().RowCounterValue;

			InitializeCanRowToolbar(canChannelCache);

			// Second initData call: its return value becomes the working copy that every handler
			// and GetChangeSet read.
			mCanMessage = dgvCanOutTable.initData(message);
		}

		/// <summary>
		/// Initializes the CAN row toolbar.
		/// </summary>
		/// <param name="canChannelCache">The CAN channel cache.</param>
		private void InitializeCanRowToolbar(ICANChannelCache canChannelCache)
		{
			tsbAddRow.Image = Resources.add_row;
			tsbDeleteRows.Image = Resources.remove_row;
			tsbEdit.Image = Resources.edit_canout_channel;
			tsbDelete.Image = Resources.delete_canout_channel;
			tsbAddChannel.Image = Resources.add_canout_channel;
			tsbAddConstant.Image = Resources.add_canout_constant;

			// The bit index toggle is shown only when the device is an ICANChannelCache.
			tsbBitIndexInverted.Available = (canChannelCache != null);

			// do not forget to apply flat renderer
			RenderManager.Instance.ApplyFlatRenderer(tsCanAction, true);
		}

		/// <summary>
		/// Initializes the CAN message grid.
		/// </summary>
		/// <param name="canMessage">The CAN message.</param>
		private void InitializeCanMessageGrid(CanMessage canMessage)
		{
			// Layout is suspended while columns and data are added and resumed in the finally
			// block, even if loading throws.
			dgvCanOutTable.SuspendLayout();

			try
			{
				//Initialize the CAN Grid.
				for (int cnt = 0; cnt < 8; cnt++)
				{
					int index = dgvCanOutTable.Columns.Add("Column" + (cnt + 1),
					                                       "Byte " + cnt);
					dgvCanOutTable.Columns[index].ReadOnly = true;
				}

				dgvCanOutTable.initData(canMessage);
				dgvCanOutTable.initialize();
			}
			finally
			{
				dgvCanOutTable.ResumeLayout(true);
				// Attached in finally, so channel selection updates the toolbar even if loading
				// failed part way.
				dgvCanOutTable.OnChannelSelect += CanOutTableOnChannelSelect;
			}

			// Runs the selection handler once, so the delete rows button and nudMultiplexerValue
			// match the initial selection.
			this.DgvCanOutTableSelectionChanged(this.dgvCanOutTable, EventArgs.Empty);
		}

		/// <summary>
		/// Handles the <see cref="CanOutTable.OnChannelSelect"/> event triggered by the dgvCanOutTable.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="args">The <see cref="CanOutTable.CanOutSelectArgs">CanOutChannelSelectArgs</see> instance containing the event data.</param>
		private void CanOutTableOnChannelSelect(object sender, CanOutTable.CanOutSelectArgs args)
		{
			// The grid can report the multiplexer config as the selected element; only real
			// channels enable Edit and Delete.
			bool channelSelected = args.Element != null && !(args.Element is CanMessage.CanOutMultiplexerConfig);

			tsbEdit.Enabled = channelSelected;
			tsbDelete.Enabled = channelSelected;

			// Adding needs exactly one target row, because both add handlers use the first
			// selected row.
			tsbAddChannel.Enabled = dgvCanOutTable.SelectedRows.Count == 1;
			tsbAddConstant.Enabled = dgvCanOutTable.SelectedRows.Count == 1;
		}

		/// <summary>
		/// Tsbs the add row click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TsbAddRowClick(object sender, EventArgs e)
		{
			// Nothing is added once the container reports no CAN rows left.
			if (mCanOutChannelContainer.CanRowsLeft <= 0)
			{
				return;
			}

			// The new row's counter is the first row's value plus the row count. For example,
			// first row 0 and 3 rows give 3, which continues the sequence when values are
			// consecutive.
			var newRow = new CanRow(dgvCanOutTable.CanMessage.CanRows[0].RowCounterValue
			                        + (uint) dgvCanOutTable.CanMessage.CanRows.Count);
			dgvCanOutTable.CanMessage.CanRows.Add(new CanRowDummy(newRow));

			dgvCanOutTable.initialize();
			DgvCanOutTableSelectionChanged(sender, e);
		}

		/// <summary>
		/// Tsbs the delete rows click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TsbDeleteRowsClick(object sender, EventArgs e)
		{
			// mCanMessage is null only before setup finishes.
			if (dgvCanOutTable.SelectedRows.Count == 0 || mCanMessage == null)
			{
				return;
			}

			// Highest index first, so each RemoveAt below leaves the lower indexes still valid.
			IList<DataGridViewRow> rowsToRemove =
				dgvCanOutTable.SelectedRows.Cast<DataGridViewRow>().OrderByDescending(row => row.Index).ToList();

			// Rows are removed only inside this branch, so without a multiplexer config the
			// selection stays and the grid is only redrawn.
			if (mCanMessage.MultiplexerConfig != null)
			{
				// Channels of type Signal in the deleted rows are kept by moving them into the
				// first row that is not being deleted. All other channels go with their rows.
				List<CanChannelDummy> multiplexerChannels =
					rowsToRemove.SelectMany(r => mCanMessage.CanRows[r.Index].CanChannels)
					            .Where(c => c.SignalType == CanBus.CanSignalTypes.Signal).ToList();

				if (multiplexerChannels.Any())
				{
					CanRowDummy firstRemainingRow =
						mCanMessage.CanRows[dgvCanOutTable.Rows.Cast<DataGridViewRow>().First(dgv => !rowsToRemove.Contains(dgv)).Index];

					foreach (CanChannelDummy channel in multiplexerChannels)
					{
						// Each channel is detached from whichever working-copy row holds it before
						// it is appended to the surviving row.
						mCanMessage.CanRows.Single(r => r.CanChannels.Contains(channel)).CanChannels.Remove(channel);
						firstRemainingRow.CanChannels.Add(channel);
					}
				}

				foreach (DataGridViewRow row in rowsToRemove)
				{
					mCanMessage.CanRows.RemoveAt(row.Index);
				}
			}


			dgvCanOutTable.initialize();
			DgvCanOutTableSelectionChanged(sender, e);
		}

		/// <summary>
		/// TSBs the edit_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TsbEdit_Click(object sender, EventArgs e)
		{
			// Only a channel dummy can be edited; a multiplexer element or an empty selection does
			// nothing.
			var canChannel = dgvCanOutTable.SelectedElement as CanChannelDummy;
			if (canChannel != null)
			{
				CanRowDummy selectedRow = (CanRowDummy)dgvCanOutTable.SelectedRows[0].Tag;
				CanChannelDummy selectedChannel = (CanChannelDummy) canChannel;

				// The source type picks the dialog: linked channels get the channel dialog on the
				// device, constants get the constant dialog. Each is prefilled with the selected
				// element.
				switch (dgvCanOutTable.SelectedElement.SourceType)
				{
					case CANOutChannelSourceType.Linked:
					{
						using (var constantDlg = new FrmCanOutChannel((IDeviceDynConfig) mCanOutChannelContainer.getDevice(), mCanMessage, selectedRow, dgvCanOutTable.SelectedElement))
						{
							if (constantDlg.ShowDialog(this) == DialogResult.OK)
							{
								// On OK, every field is copied back onto the same dummy, so
								// GetChangeSet later sees the edits through that channel's
								// GetChanges.
								selectedChannel.LinkedChannel = constantDlg.Channel;
								selectedChannel.Name = constantDlg.Channel.Name;
								selectedChannel.Representation = constantDlg.Representation;
								selectedChannel.SignalType = constantDlg.SignalType;
								selectedChannel.StartPosition = constantDlg.Start;
								selectedChannel.DataLength = constantDlg.Length;
								selectedChannel.RightShift = constantDlg.RightShift;
								selectedChannel.ByteOrder = constantDlg.ByteOrder;
								selectedChannel.ForceQuantization = constantDlg.ForceQuantization;
								selectedChannel.Factor = constantDlg.Factor;
								selectedChannel.Offset = constantDlg.Offset;
								selectedChannel.Signed = constantDlg.Signed;
								
								dgvCanOutTable.initialize();
							}
						}
						break;
					}
					case CANOutChannelSourceType.Constant:
					{
						using (var linkedChannelDlg = new FrmCanOutConstant(mCanMessage, selectedRow, dgvCanOutTable.SelectedElement))
						{
							if (linkedChannelDlg.ShowDialog(this) == DialogResult.OK)
							{
								selectedChannel.Name = linkedChannelDlg.CanOutName;
								selectedChannel.Representation = linkedChannelDlg.Representation;
								selectedChannel.SignalType = linkedChannelDlg.SignalType;
								selectedChannel.StartPosition = linkedChannelDlg.Start;
								selectedChannel.DataLength = linkedChannelDlg.Length;
								selectedChannel.RightShift = linkedChannelDlg.RightShift;
								selectedChannel.ByteOrder = linkedChannelDlg.ByteOrder;
								// For constants, the name and value come from the dialog; no
								// linked channel is set.
								selectedChannel.ConstValue = linkedChannelDlg.CanOutValue;

								dgvCanOutTable.initialize();
							}
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// TSBs the delete_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TsbDelete_Click(object sender, EventArgs e)
		{
			var canOutDummy = dgvCanOutTable.SelectedElement as CanChannelDummy;
			if (canOutDummy != null)
			{
				// The channel is removed from the first selected row only. With no selected row,
				// the grid is still redrawn.
				var row = dgvCanOutTable.SelectedRows.Count > 0
                            ? dgvCanOutTable.SelectedRows[0].Tag as CanRowDummy
					          : null;

				if (row != null) 
				{
					row.CanChannels.Remove(canOutDummy);
				}
				
				dgvCanOutTable.initialize();
                // Reports an empty selection, so Edit and Delete turn off after the removal.
                CanOutTableOnChannelSelect(dgvCanOutTable, new CanOutTable.CanOutSelectArgs(null));
			}
		}
		
		/// <summary>
		/// Handles the Click event of the tsbBitIndexInverted control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TsbBitIndexInvertedClick(object sender, EventArgs e)
		{
			// Stored in the application settings, not in the message, so the choice persists
			// beyond this dialog. Invalidate repaints the grid with it.
			RcSettings.Default.CANOutBitIndexInverted = tsbBitIndexInverted.Checked;
			dgvCanOutTable.Invalidate();
		}

		/// <summary>
		/// Called when [multiplexer checked changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void GrpMultiplexerCheckedChanged(object sender, EventArgs e)
		{
			// Detached while running, because the guard below may set Checked back to true, which
			// would re-enter this handler. The finally block always re-attaches it.
			grpMultiplexer.CheckedChanged -= GrpMultiplexerCheckedChanged;

			try
			{
				try
				{
					grpMultiplexer.SuspendDrawing();
					// Unchecking is refused only when there is more than one row and some channel
					// is a MultiplexedSignal.
					bool hasChannels = dgvCanOutTable.CanMessage.CanRows.Count > 1 &&
					    dgvCanOutTable.CanMessage.CanRows.SelectMany(r => r.CanChannels).Any(c => c.SignalType == CanBus.CanSignalTypes.MultiplexedSignal);

					if ((!grpMultiplexer.Checked && hasChannels))
					{
						grpMultiplexer.Checked = true;

						TaskDialog.MessageBox(this, Application.ProductName,
						                      Resources.strCanOutMuxRemoveNotAllowedTitle,
						                      Resources.strCanOutMuxRemoveNotAllowedDesc,
						                      TaskDialogButtons.OK, SysIcons.Warning);

						// Returning from inside the try still runs both finally blocks, so drawing
						// resumes and the handler is re-attached.
						return;
					}
				}
				finally
				{
				    grpMultiplexer.ResumeDrawing(true);
				}

				// The working copy's row counter use follows the checkbox; GetChangeSet compares
				// it on the edit path.
				dgvCanOutTable.CanMessage.UseRowCounter = grpMultiplexer.Checked;

				if (mCanMessage != null)
				{
					// Checking builds a config from the current controls, and unchecking clears
					// it. Handlers that test MultiplexerConfig for null then stop acting.
					mCanMessage.MultiplexerConfig = grpMultiplexer.Checked
						                                ? new CanMessage.CanOutMultiplexerConfig(
						                                  multiplexerRepresentation, (byte) nudMultiplexerStart.Value,
						                                  (byte) nudMultiplexerLength.Value,
						                                  (ByteOrders) cmbMultiplexerEndian.SelectedIndex)
						                                : null;

					// Unchecking collapses the message to one row. MultiplexedSignal channels are
					// dropped, channels of later rows move to the first row as plain Signal, and
					// the later rows are removed.
					if (!grpMultiplexer.Checked)
					{
						var linkedSignals = mCanMessage.CanRows.SelectMany(row => row.CanChannels, (row, channel) => new {row, channel})
													   .Where(a => a.channel.SignalType == CanBus.CanSignalTypes.MultiplexedSignal)
													   .Select(a => new {a.channel, a.row})
													   .ToList();

	                    foreach (var detached in linkedSignals.ToList())
						{
							detached.row.CanChannels.Remove(detached.channel);
						}

						// Later rows are copied to a list first, so the row list can be changed
						// while they are processed.
						var rows = mCanMessage.CanRows.Skip(1).ToList();

						var attached = rows.SelectMany(row => row.CanChannels, (row, channel) => new { channel, row });

						CanRowDummy firstRow = mCanMessage.CanRows.First();
						foreach (var attachable in attached.ToList())
						{
							attachable.row.CanChannels.Remove(attachable.channel);
							firstRow.CanChannels.Add(attachable.channel);
							attachable.channel.SignalType = CanBus.CanSignalTypes.Signal;
						}

						foreach(CanRowDummy row in rows)
						{
					    	mCanMessage.CanRows.Remove(row);	
					    }
					}
				}

				dgvCanOutTable.initialize();
				tsbAddRow.Enabled = grpMultiplexer.Checked;
			}
			finally
			{
				grpMultiplexer.CheckedChanged += GrpMultiplexerCheckedChanged;
			}
		}

		/// <summary>
		/// Handles the event if another grid is selected from user.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CmbGridSelectedIndexChanged(object sender, EventArgs e)
		{
			// The grid combo holds description strings, so the event grid is recognized by
			// comparing text.
			var enableTriggerControls = cmbGrid.SelectedItem.Equals(EnumDesc.GetDescription(CanMessage.GridTypes._Event));

			lblTriggerChannel.Enabled = enableTriggerControls;
			cmbTriggerChannel.Enabled = enableTriggerControls;
			lblTriggerOn.Enabled = enableTriggerControls;
			cmbEdge.Enabled = enableTriggerControls;
			lblTriggerOnUnit.Enabled = enableTriggerControls;
		}

		/// <summary>
		/// Fills the trigger channel combobox.
		/// </summary>
		private void FillTriggerChannel()
		{
			var channelList = new List<object>();
			var clickItemList = new List<ClickListItem>();

			var device = mCanOutChannelContainer.getDevice() as IPlatform;
			if (device != null)
			{
				// Only a device that is an IPlatform supplies channels. It gives boolean input
				// channels, excluding master device channels, followed by an empty entry for
				// choosing no trigger.
				channelList.AddRange(
					device.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null)
						  .ToArray());
				channelList.Add(string.Empty);
				// The two click items let the user create a condition or a condition combination
				// from the combo itself.
				clickItemList.Add(new ClickListItem(Resources.strAddCondition, this.AddCondition, cmbTriggerChannel, Resources.add_condition_channel));
				clickItemList.Add(new ClickListItem(Resources.strAddConditionCombination, this.AddConditionCombination, cmbTriggerChannel,
				                                    Resources.add_condition_channel));
			}

			// Replaces the whole item list, so callers re-select afterwards.
			cmbTriggerChannel.fillItemList(channelList, clickItemList.ToArray());
		}

		/// <summary>
		/// Add a new condition
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddCondition(object sender, System.EventArgs e)
		{
			var device = mCanOutChannelContainer.getDevice() as IPlatform;
			if (device == null)
			{
				return;
			}

			// The device may return null for the new source; in that case the list and selection
			// are left unchanged.
			var sourceBase = device.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);
			if (sourceBase == null)
			{
				return;
			}

			// The list is rebuilt so the new source's channel can be found and selected.
			this.FillTriggerChannel();
			cmbTriggerChannel.SelectedItem = sourceBase.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// Add a new condition combination
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddConditionCombination(object sender, System.EventArgs e)
		{
			var device = mCanOutChannelContainer.getDevice() as IPlatform;
			if (device == null)
			{
				return;
			}

			// Same flow as AddCondition, but creates a condition combination.
			var sourceBase = device.addPinlessSource<ConditionSourceCombination>(this.ParentForm);
			if (sourceBase == null)
			{
				return;
			}

			this.FillTriggerChannel();
			cmbTriggerChannel.SelectedItem = sourceBase.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// Handles the EditButtonClicked event of the cmbTriggerChannel control.
		/// The selected item of the cmbTriggerChannel is sent to the method OpenDependDialog to
		/// open an editing Dialog for this element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void CmbTriggerChannelEditButtonClicked(object sender, EventArgs e)
		{
			var comboBox = sender as ComboBoxEdit;
			// Only a BoxElement can be edited. The combo is refreshed when RequestEditing returns
			// true, so a changed name shows at once.
			var result = comboBox?.SelectedItem as BoxElement;
			if (result != null &&
				result.RequestEditing(sender))
			{
				comboBox.Refresh();
			}
		}
		
		/// <summary>
		/// Handles the event if the multiplexer representation was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CmbMultiplexerRepresentationSelectedIndexChanged(object sender, EventArgs e)
		{
			// Does nothing during setup or while the multiplexer is off, when the config is null.
			if (mCanMessage != null && mCanMessage.MultiplexerConfig != null)
			{
				var newRepresentation = (BitOrByteType) cmbMultiplexerRepresentation.SelectedIndex;
				if (multiplexerRepresentation == newRepresentation)
				{
					return;
				}

				multiplexerRepresentation = newRepresentation;
				try
				{
					// The start and length handlers are detached during conversion so intermediate
					// values are not clamped or written into the config. The finally block
					// re-attaches them.
					nudMultiplexerStart.ValueChanged -= NudMultiplexerStart_ValueChanged;
					nudMultiplexerLength.ValueChanged -= NudMultiplexerLength_ValueChanged;
					switch (multiplexerRepresentation)
					{
						case BitOrByteType.BYTE:
							{
								// Bits to bytes by shifting right 3. Values are converted before
								// the maxima shrink, because a lower Maximum would first clamp the
								// old bit value. Start 20 becomes 2, and length 4 becomes 0,
								// raised to 1.
								nudMultiplexerStart.Value = (int) nudMultiplexerStart.Value >> 3;
								nudMultiplexerLength.Value = (int) nudMultiplexerLength.Value >> 3 < 1
									                             ? 1
									                             : (int) nudMultiplexerLength.Value >> 3;
								nudMultiplexerStart.Maximum = BITS_PER_BYTE - 1;
								nudMultiplexerLength.Maximum = BITS_PER_BYTE / 2;

								break;
							}
						case BitOrByteType.BIT:
							{
								// Bytes to bits: the maxima are raised first so the multiplied
								// values fit. Each is capped at its maximum. Start 7 becomes 56,
								// and length 4 becomes 32.
								nudMultiplexerStart.Maximum = BITS_PER_BYTE * BITS_PER_BYTE - 1;
								nudMultiplexerLength.Maximum = BITS_PER_BYTE * BITS_PER_BYTE / 2;
								nudMultiplexerLength.Value = nudMultiplexerLength.Value * BITS_PER_BYTE > nudMultiplexerLength.Maximum
									                             ? nudMultiplexerLength.Maximum
									                             : nudMultiplexerLength.Value * BITS_PER_BYTE;
								nudMultiplexerStart.Value = nudMultiplexerStart.Value * BITS_PER_BYTE > nudMultiplexerStart.Maximum
									                            ? nudMultiplexerStart.Maximum
									                            : nudMultiplexerStart.Value * BITS_PER_BYTE;
								break;
							}
					}
				}
				finally
				{
					nudMultiplexerStart.ValueChanged += NudMultiplexerStart_ValueChanged;
					nudMultiplexerLength.ValueChanged += NudMultiplexerLength_ValueChanged;
				}
				
				// A new config is stored with the converted values and the current byte order.
				mCanMessage.MultiplexerConfig = new CanMessage.CanOutMultiplexerConfig(multiplexerRepresentation,
				                                         (byte) nudMultiplexerStart.Value,
				                                         (byte) nudMultiplexerLength.Value,
				                                         (ByteOrders) cmbMultiplexerEndian.SelectedIndex);

				dgvCanOutTable.initialize();
			}
		}

		/// <summary>
		/// Handles the event if the multiplexer start was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void NudMultiplexerStart_ValueChanged(object sender, EventArgs e)
		{
			if (mCanMessage != null && mCanMessage.MultiplexerConfig != null)
			{
				// The limit is 64 in bit mode and 8 in byte mode. Start plus length may not go
				// past it.
				var maximumBits = multiplexerRepresentation == BitOrByteType.BIT ? BITS_PER_BYTE * BITS_PER_BYTE : BITS_PER_BYTE;

				// When the field would run past the frame, start is pulled back and the value is
				// set again, which runs this handler once more and stores it. In bit mode, length
				// 16 with start 60 gives 76; start becomes 48, and 48 + 16 = 64 passes.
				if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > maximumBits)
				{
					decimal newStartValue = maximumBits - nudMultiplexerLength.Value;
					if (newStartValue < 0)
					{
						newStartValue = maximumBits - ((int) nudMultiplexerLength.Value >> 3);
					}

                    // A computed start above the control's maximum falls back to the minimum.
                    nudMultiplexerStart.Value = newStartValue > nudMultiplexerStart.Maximum ? nudMultiplexerStart.Minimum : newStartValue;
				}
				else
				{
					mCanMessage.MultiplexerConfig.StartPosition = (byte) nudMultiplexerStart.Value;
					dgvCanOutTable.initialize();
				}
			}
		}

		/// <summary>
		/// Handles the event if the multiplexer value was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void NudMultiplexerValue_ValueChanged(object sender, EventArgs e)
		{
			// Selected rows are taken in grid order so the numbering below follows the rows top to
			// bottom.
			IEnumerable<CanRowDummy> rowsToUpdate = dgvCanOutTable.SelectedRows.Cast<DataGridViewRow>().OrderBy(row => row.Index)
				.Select(row => (CanRowDummy)row.Tag);

			if (mCanMessage != null && mCanMessage.MultiplexerConfig != null)
			{
				// Selected rows get consecutive counter values from the entered one. Value 5 over
				// three selected rows gives 5, 6 and 7.
				uint currentActiveValue = (uint) nudMultiplexerValue.Value;
				foreach (CanRowDummy row in rowsToUpdate)
				{
					row.RowCounterValue = currentActiveValue;
					currentActiveValue++;
				}

				dgvCanOutTable.initialize();
			}
		}

		/// <summary>
		/// Handles the event if the multiplexer length was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void NudMultiplexerLength_ValueChanged(object sender, EventArgs e)
		{
			int maximumBits = multiplexerRepresentation == BitOrByteType.BIT ? BITS_PER_BYTE * BITS_PER_BYTE : BITS_PER_BYTE;
			// The Tag keeps the length as entered, before any clamping below.
			nudMultiplexerLength.Tag = (int) nudMultiplexerLength.Value;
			// In byte mode, start 6 with length 4 gives 10, which is more than 8, so length
			// becomes 2. Setting it runs this handler again, and that run writes the config.
			if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > maximumBits)
			{
				nudMultiplexerLength.Value = maximumBits - nudMultiplexerStart.Value;
			}
			if (mCanMessage != null)
			{
				// Writes to MultiplexerConfig whenever the working copy exists.
				mCanMessage.MultiplexerConfig.DataLength = (byte) nudMultiplexerLength.Value;
				dgvCanOutTable.initialize();
			}
		}

		/// <summary>
		/// Handles the event if the multiplexer endian was changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CmbMultiplexerEndian_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mCanMessage != null && mCanMessage.MultiplexerConfig != null)
			{
				mCanMessage.MultiplexerConfig.ByteOrder = (ByteOrders) cmbMultiplexerEndian.SelectedIndex;
				dgvCanOutTable.initialize();
			}
		}

		/// <summary>
		/// The selection in the CAN table has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DgvCanOutTableSelectionChanged(object sender, EventArgs e)
		{
			// Deleting is allowed only if at least one row stays unselected, so the message keeps
			// a row. TsbDeleteRowsClick depends on this.
			tsbDeleteRows.Enabled = dgvCanOutTable.SelectedRows.Count > 0 &&
			                        dgvCanOutTable.SelectedRows.Count < dgvCanOutTable.RowCount;

			CanRowDummy firstSelectedRow = dgvCanOutTable.SelectedRows.Cast<DataGridViewRow>()
				.OrderBy(row => row.Index).Select(row => (CanRowDummy)row.Tag).FirstOrDefault();

			if (firstSelectedRow != null)
			{
				// Detached so that showing the first selected row's value does not renumber the
				// selected rows through NudMultiplexerValue_ValueChanged.
				nudMultiplexerValue.ValueChanged -= this.NudMultiplexerValue_ValueChanged;
				try
				{
					nudMultiplexerValue.Value = firstSelectedRow.RowCounterValue;
				}
				finally
				{
					nudMultiplexerValue.ValueChanged += this.NudMultiplexerValue_ValueChanged;
				}
			}
		}

		private void TsbAddConstant_Click(object sender, EventArgs e)
		{
			// The new constant goes into the first selected row. With nothing selected, no dialog
			// opens.
			var selectedRow = dgvCanOutTable.SelectedRows.Count > 0 ? dgvCanOutTable.SelectedRows[0].Tag as CanRowDummy : null;

			if (selectedRow != null)
			{
				using (var constantDlg = new FrmCanOutConstant(mCanMessage, selectedRow, null))
				{
					if (constantDlg.ShowDialog(this) == DialogResult.OK)
					{
						var constOutChannel = new CanOutChannel(constantDlg.CanOutName, constantDlg.Representation,
						                                        constantDlg.SignalType, constantDlg.Start,
						                                        constantDlg.Length, constantDlg.RightShift,
						                                        constantDlg.ByteOrder, constantDlg.CanOutValue);

						// A constant has no linked source, so null is passed for it. GetChangeSet
						// later adds it directly to its row.
						selectedRow.CanChannels.Add(new CanChannelDummy(constOutChannel, null)
						{
							SourceType = CANOutChannelSourceType.Constant
						});

						dgvCanOutTable.initialize();
					}
				}
			}
		}

		private void tsbAddChannel_Click(object sender, EventArgs e)
		{
			var selectedRow = dgvCanOutTable.SelectedRows.Count > 0
				                  ? dgvCanOutTable.SelectedRows[0].Tag as CanRowDummy
				                  : null;

			if (selectedRow != null)
			{
				// The channel dialog needs the device as IDeviceDynConfig; the cast assumes the
				// container's device implements it.
				using (var channelDlg = new FrmCanOutChannel((IDeviceDynConfig) mCanOutChannelContainer.getDevice(), mCanMessage, selectedRow,
				                                             null))
				{
					if (channelDlg.ShowDialog(this) == DialogResult.OK)
					{
						var canOutChannel = new CanOutChannel(
							channelDlg.Channel, channelDlg.Representation, channelDlg.SignalType,
							channelDlg.Start, channelDlg.Length, channelDlg.RightShift, channelDlg.ByteOrder,
							channelDlg.ForceQuantization, channelDlg.Factor, channelDlg.Offset, channelDlg.Signed);

						// The dummy keeps the picked source channel, which GetChangeSet uses for
						// the CmdAddLink.
						selectedRow.CanChannels.Add(new CanChannelDummy(canOutChannel, channelDlg.Channel)
						{
							SourceType = CANOutChannelSourceType.Linked
						});

						dgvCanOutTable.initialize();
					}
				}
			}
		}

		/// <summary>
		/// Called when [cell double click].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
		private void DgvCanOutTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Negative indexes mean a header was double-clicked, which does not open the editor.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			this.TsbEdit_Click(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Called when [cell painting].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridViewCellPaintingEventArgs"/> instance containing the event data.</param>
		private void DgvCanOutTable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Row header cells (column -1) are drawn by hand with the 1-based row number centered.
			// That is the same numbering the validation messages use.
			if (e.ColumnIndex == -1 && e.RowIndex > -1)
			{
				e.PaintBackground(e.CellBounds, true);
				using (var foreColorBrush = new SolidBrush(dgvCanOutTable.ForeColor))
				{
					var strFormat = new StringFormat
					{
						Alignment = StringAlignment.Center,
						LineAlignment = StringAlignment.Center
					};

					e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.CellStyle.Font, foreColorBrush, e.CellBounds, strFormat);
				}
				// Handled stops the grid's default header drawing from painting over the number.
				e.Handled = true;
			}
        }

        /// <summary>
        /// Called when numeric up down value is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void NudCanIdValueChanged(object sender, EventArgs e)
        {
            // The raw id depends on both the value and the extended flag, so changing either
            // clears an old id error.
            eprCanOutMsg.SetError(nudCanId, string.Empty);
        }

        /// <summary>
        /// Called when checkbox is checked or unchecked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ChkExtendedCheckedChanged(object sender, EventArgs e)
        {
            eprCanOutMsg.SetError(nudCanId, string.Empty);
        }

		/// <summary>
		/// Called when text box of channel name is leaved.  Remove spaces of the channel name.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void txtChannelName_Leave(object sender, System.EventArgs e)
		{
			// Trimming on leave matches the trim in IsInvalid, so the text box shows the name that
			// will be saved.
			txtChannelName.Text = txtChannelName.Text.Trim();
		}

		#endregion

		#region Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Windows.Forms.Label lblChannelDescription;
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 =
				new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 =
				new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 =
				new System.Windows.Forms.DataGridViewCellStyle();
			this.lblChannelName = new System.Windows.Forms.Label();
			this.grpMultiplexer = new GardeVik.CheckGroupBox();
			this.tblLayoutMultiplexer = new System.Windows.Forms.TableLayoutPanel();
			this.cmbMultiplexerRepresentation = new System.Windows.Forms.ComboBox();
			this.lblMultiplexerStart = new System.Windows.Forms.Label();
			this.lblMultiplexerLength = new System.Windows.Forms.Label();
			this.lblMultiplexerEndian = new System.Windows.Forms.Label();
			this.nudMultiplexerValue = new System.Windows.Forms.NumericUpDown();
			this.lblMultiplexerRepresentation = new System.Windows.Forms.Label();
			this.nudMultiplexerStart = new System.Windows.Forms.NumericUpDown();
			this.nudMultiplexerLength = new System.Windows.Forms.NumericUpDown();
			this.cmbMultiplexerEndian = new System.Windows.Forms.ComboBox();
			this.lblMultiplexerValue = new System.Windows.Forms.Label();
			this.txtChannelDescription = new System.Windows.Forms.TextBox();
			this.txtChannelName = new GardeVik.MSRTextBox();
			this.lblCanId = new System.Windows.Forms.Label();
			this.tblCondiguration = new System.Windows.Forms.TableLayoutPanel();
			this.lblGrid = new System.Windows.Forms.Label();
			this.lblCanIdUnit = new System.Windows.Forms.Label();
			this.chkExtended = new System.Windows.Forms.CheckBox();
			this.nudCanId = new GardeVik.MSRNumericUpDown();
			this.cmbGrid = new System.Windows.Forms.ComboBox();
			this.lblTriggerChannel = new System.Windows.Forms.Label();
			this.lblTriggerOn = new System.Windows.Forms.Label();
			this.lblTriggerOnUnit = new System.Windows.Forms.Label();
			this.cmbTriggerChannel = new GardeVik.ComboBoxEdit();
			this.cmbEdge = new System.Windows.Forms.ComboBox();
			this.tsCanAction = new GardeVik.MSRToolStrip();
			this.tsbAddRow = new System.Windows.Forms.ToolStripButton();
			this.tsbDeleteRows = new System.Windows.Forms.ToolStripButton();
			this.tss1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbAddChannel = new System.Windows.Forms.ToolStripButton();
			this.tsbAddConstant = new System.Windows.Forms.ToolStripButton();
			this.tsbEdit = new System.Windows.Forms.ToolStripButton();
			this.tsbDelete = new System.Windows.Forms.ToolStripButton();
			this.tss2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbBitIndexInverted = new System.Windows.Forms.ToolStripButton();
			this.dgvCanOutTable = new RaceCon.GuiLayer.CanOutTable();
			this.eprCanOutMsg = new GardeVik.MSRErrorProvider(this.components);
			lblChannelDescription = new System.Windows.Forms.Label();
			this.grpMultiplexer.SuspendLayout();
			this.tblLayoutMultiplexer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).BeginInit();
			this.tblCondiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCanId)).BeginInit();
			this.tsCanAction.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCanOutTable)).BeginInit();
			this.SuspendLayout();
			// 
			// lblChannelDescription
			// 
			lblChannelDescription.AutoSize = true;
			lblChannelDescription.Location = new System.Drawing.Point(13, 110);
			lblChannelDescription.Name = "lblChannelDescription";
			lblChannelDescription.Size = new System.Drawing.Size(60, 13);
			lblChannelDescription.TabIndex = 3;
			lblChannelDescription.Text = "&Description";
			// 
			// lblChannelName
			// 
			this.lblChannelName.AutoSize = true;
			this.lblChannelName.Location = new System.Drawing.Point(13, 68);
			this.lblChannelName.Name = "lblChannelName";
			this.lblChannelName.Size = new System.Drawing.Size(38, 13);
			this.lblChannelName.TabIndex = 1;
			this.lblChannelName.Text = "&Name:";
			// 
			// grpMultiplexer
			// 
			this.grpMultiplexer.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				  | System.Windows.Forms.AnchorStyles.Right));
			this.grpMultiplexer.Checked = false;
			this.grpMultiplexer.Controls.Add(this.tblLayoutMultiplexer);
			this.grpMultiplexer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpMultiplexer.Location = new System.Drawing.Point(13, 254);
			this.grpMultiplexer.Margin = new System.Windows.Forms.Padding(0);
			this.grpMultiplexer.Name = "grpMultiplexer";
			this.grpMultiplexer.Padding = new System.Windows.Forms.Padding(1, 3, 1, 3);
			this.grpMultiplexer.Size = new System.Drawing.Size(761, 100);
			this.grpMultiplexer.TabIndex = 1;
			this.grpMultiplexer.TabStop = false;
			this.grpMultiplexer.Text = "Use Multiplexer";
			// 
			// tblLayoutMultiplexer
			// 
			this.tblLayoutMultiplexer.ColumnCount = 6;
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerRepresentation, 1, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerStart, 0, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerLength, 3, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerEndian, 3, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerValue, 4, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerRepresentation, 0, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerStart, 1, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerLength, 4, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerEndian, 4, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerValue, 3, 0);
			this.tblLayoutMultiplexer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutMultiplexer.Location = new System.Drawing.Point(1, 16);
			this.tblLayoutMultiplexer.Name = "tblLayoutMultiplexer";
			this.tblLayoutMultiplexer.RowCount = 3;
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.Size = new System.Drawing.Size(759, 81);
			this.tblLayoutMultiplexer.TabIndex = 0;
			// 
			// cmbMultiplexerRepresentation
			// 
			this.cmbMultiplexerRepresentation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbMultiplexerRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiplexerRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbMultiplexerRepresentation.FormattingEnabled = true;
			this.cmbMultiplexerRepresentation.Items.AddRange(new object[]
			{
				"Byte",
				"Bit"
			});
			this.cmbMultiplexerRepresentation.Location = new System.Drawing.Point(103, 3);
			this.cmbMultiplexerRepresentation.Name = "cmbMultiplexerRepresentation";
			this.cmbMultiplexerRepresentation.Size = new System.Drawing.Size(226, 21);
			this.cmbMultiplexerRepresentation.TabIndex = 1;
			this.cmbMultiplexerRepresentation.SelectedIndexChanged +=
				new System.EventHandler(this.CmbMultiplexerRepresentationSelectedIndexChanged);
			// 
			// lblMultiplexerStart
			// 
			this.lblMultiplexerStart.AutoSize = true;
			this.lblMultiplexerStart.Location = new System.Drawing.Point(2, 33);
			this.lblMultiplexerStart.Margin = new System.Windows.Forms.Padding(2, 6, 3, 0);
			this.lblMultiplexerStart.Name = "lblMultiplexerStart";
			this.lblMultiplexerStart.Size = new System.Drawing.Size(32, 13);
			this.lblMultiplexerStart.TabIndex = 4;
			this.lblMultiplexerStart.Text = "Start:";
			// 
			// lblMultiplexerLength
			// 
			this.lblMultiplexerLength.AutoSize = true;
			this.lblMultiplexerLength.Location = new System.Drawing.Point(375, 33);
			this.lblMultiplexerLength.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMultiplexerLength.Name = "lblMultiplexerLength";
			this.lblMultiplexerLength.Size = new System.Drawing.Size(43, 13);
			this.lblMultiplexerLength.TabIndex = 6;
			this.lblMultiplexerLength.Text = "Length:";
			// 
			// lblMultiplexerEndian
			// 
			this.lblMultiplexerEndian.AutoSize = true;
			this.lblMultiplexerEndian.Location = new System.Drawing.Point(375, 59);
			this.lblMultiplexerEndian.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMultiplexerEndian.Name = "lblMultiplexerEndian";
			this.lblMultiplexerEndian.Size = new System.Drawing.Size(54, 13);
			this.lblMultiplexerEndian.TabIndex = 8;
			this.lblMultiplexerEndian.Text = "Endianes:";
			// 
			// nudMultiplexerValue
			// 
			this.nudMultiplexerValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerValue.Location = new System.Drawing.Point(475, 3);
			this.nudMultiplexerValue.Maximum = new decimal(new int[]
			{
				-1,
				0,
				0,
				0
			});
			this.nudMultiplexerValue.Name = "nudMultiplexerValue";
			this.nudMultiplexerValue.Size = new System.Drawing.Size(226, 20);
			this.nudMultiplexerValue.TabIndex = 3;
			this.nudMultiplexerValue.ValueChanged += new System.EventHandler(this.NudMultiplexerValue_ValueChanged);
			// 
			// lblMultiplexerRepresentation
			// 
			this.lblMultiplexerRepresentation.AutoSize = true;
			this.lblMultiplexerRepresentation.Location = new System.Drawing.Point(2, 6);
			this.lblMultiplexerRepresentation.Margin = new System.Windows.Forms.Padding(2, 6, 3, 0);
			this.lblMultiplexerRepresentation.Name = "lblMultiplexerRepresentation";
			this.lblMultiplexerRepresentation.Size = new System.Drawing.Size(82, 13);
			this.lblMultiplexerRepresentation.TabIndex = 0;
			this.lblMultiplexerRepresentation.Text = "Representation:";
			// 
			// nudMultiplexerStart
			// 
			this.nudMultiplexerStart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerStart.Location = new System.Drawing.Point(103, 30);
			this.nudMultiplexerStart.Name = "nudMultiplexerStart";
			this.nudMultiplexerStart.Size = new System.Drawing.Size(226, 20);
			this.nudMultiplexerStart.TabIndex = 5;
			this.nudMultiplexerStart.ValueChanged += new System.EventHandler(this.NudMultiplexerStart_ValueChanged);
			// 
			// nudMultiplexerLength
			// 
			this.nudMultiplexerLength.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerLength.Location = new System.Drawing.Point(475, 30);
			this.nudMultiplexerLength.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.nudMultiplexerLength.Name = "nudMultiplexerLength";
			this.nudMultiplexerLength.Size = new System.Drawing.Size(226, 20);
			this.nudMultiplexerLength.TabIndex = 7;
			this.nudMultiplexerLength.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.nudMultiplexerLength.ValueChanged += new System.EventHandler(this.NudMultiplexerLength_ValueChanged);
			// 
			// cmbMultiplexerEndian
			// 
			this.cmbMultiplexerEndian.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbMultiplexerEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiplexerEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbMultiplexerEndian.FormattingEnabled = true;
			this.cmbMultiplexerEndian.Items.AddRange(new object[]
			{
				"Big",
				"Little"
			});
			this.cmbMultiplexerEndian.Location = new System.Drawing.Point(475, 56);
			this.cmbMultiplexerEndian.Name = "cmbMultiplexerEndian";
			this.cmbMultiplexerEndian.Size = new System.Drawing.Size(226, 21);
			this.cmbMultiplexerEndian.TabIndex = 9;
			this.cmbMultiplexerEndian.SelectedIndexChanged +=
				new System.EventHandler(this.CmbMultiplexerEndian_SelectedIndexChanged);
			// 
			// lblMultiplexerValue
			// 
			this.lblMultiplexerValue.AutoSize = true;
			this.lblMultiplexerValue.Location = new System.Drawing.Point(375, 6);
			this.lblMultiplexerValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMultiplexerValue.Name = "lblMultiplexerValue";
			this.lblMultiplexerValue.Size = new System.Drawing.Size(37, 13);
			this.lblMultiplexerValue.TabIndex = 2;
			this.lblMultiplexerValue.Text = "Value:";
			// 
			// txtChannelDescription
			// 
			this.txtChannelDescription.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				  | System.Windows.Forms.AnchorStyles.Right));
			this.txtChannelDescription.Location = new System.Drawing.Point(13, 126);
			this.txtChannelDescription.Name = "txtChannelDescription";
			this.txtChannelDescription.Size = new System.Drawing.Size(761, 20);
			this.txtChannelDescription.TabIndex = 4;
			// 
			// txtChannelName
			// 
			this.txtChannelName.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				  | System.Windows.Forms.AnchorStyles.Right));
			this.txtChannelName.Location = new System.Drawing.Point(13, 84);
			this.txtChannelName.MnemonicControl = this.lblChannelName;
			this.txtChannelName.Name = "txtChannelName";
			this.txtChannelName.PromptText = "Please enter a CAN-Out message name";
			this.txtChannelName.Size = new System.Drawing.Size(761, 20);
			this.txtChannelName.TabIndex = 2;
			this.txtChannelName.Leave += new System.EventHandler(this.txtChannelName_Leave);
			// 
			// lblCanId
			// 
			this.lblCanId.AutoSize = true;
			this.lblCanId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblCanId.Location = new System.Drawing.Point(3, 6);
			this.lblCanId.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblCanId.Name = "lblCanId";
			this.lblCanId.Size = new System.Drawing.Size(46, 13);
			this.lblCanId.TabIndex = 0;
			this.lblCanId.Text = "CAN &ID:";
			// 
			// tblCondiguration
			// 
			this.tblCondiguration.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				  | System.Windows.Forms.AnchorStyles.Right));
			this.tblCondiguration.ColumnCount = 6;
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCondiguration.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblCondiguration.Controls.Add(this.lblCanId, 0, 0);
			this.tblCondiguration.Controls.Add(this.lblGrid, 0, 1);
			this.tblCondiguration.Controls.Add(this.lblCanIdUnit, 2, 0);
			this.tblCondiguration.Controls.Add(this.chkExtended, 3, 0);
			this.tblCondiguration.Controls.Add(this.nudCanId, 1, 0);
			this.tblCondiguration.Controls.Add(this.cmbGrid, 1, 1);
			this.tblCondiguration.Controls.Add(this.lblTriggerChannel, 3, 1);
			this.tblCondiguration.Controls.Add(this.lblTriggerOn, 3, 2);
			this.tblCondiguration.Controls.Add(this.lblTriggerOnUnit, 5, 2);
			this.tblCondiguration.Controls.Add(this.cmbTriggerChannel, 4, 1);
			this.tblCondiguration.Controls.Add(this.cmbEdge, 4, 2);
			this.tblCondiguration.Location = new System.Drawing.Point(13, 152);
			this.tblCondiguration.Name = "tblCondiguration";
			this.tblCondiguration.RowCount = 3;
			this.tblCondiguration.RowStyles.Add(
				new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblCondiguration.RowStyles.Add(
				new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblCondiguration.RowStyles.Add(
				new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblCondiguration.Size = new System.Drawing.Size(761, 93);
			this.tblCondiguration.TabIndex = 5;
			// 
			// lblGrid
			// 
			this.lblGrid.AutoSize = true;
			this.lblGrid.Location = new System.Drawing.Point(3, 38);
			this.lblGrid.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblGrid.Name = "lblGrid";
			this.lblGrid.Size = new System.Drawing.Size(29, 13);
			this.lblGrid.TabIndex = 4;
			this.lblGrid.Text = "Grid:";
			// 
			// lblCanIdUnit
			// 
			this.lblCanIdUnit.AutoSize = true;
			this.lblCanIdUnit.Location = new System.Drawing.Point(336, 6);
			this.lblCanIdUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblCanIdUnit.Name = "lblCanIdUnit";
			this.lblCanIdUnit.Size = new System.Drawing.Size(24, 13);
			this.lblCanIdUnit.TabIndex = 2;
			this.lblCanIdUnit.Text = "hex";
			// 
			// chkExtended
			// 
			this.chkExtended.AutoSize = true;
			this.chkExtended.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExtended.Location = new System.Drawing.Point(376, 3);
			this.chkExtended.Name = "chkExtended";
			this.chkExtended.Size = new System.Drawing.Size(77, 18);
			this.chkExtended.TabIndex = 3;
			this.chkExtended.Text = "Extended";
			this.chkExtended.UseVisualStyleBackColor = true;
			this.chkExtended.CheckedChanged += new System.EventHandler(this.ChkExtendedCheckedChanged);
			// 
			// nudCanId
			// 
			this.nudCanId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudCanId.Hexadecimal = true;
			this.nudCanId.Location = new System.Drawing.Point(103, 3);
			this.nudCanId.Maximum = new decimal(new int[]
			{
				-1,
				0,
				0,
				0
			});
			this.nudCanId.MnemonicControl = this.lblCanId;
			this.nudCanId.Name = "nudCanId";
			this.nudCanId.Size = new System.Drawing.Size(227, 20);
			this.nudCanId.TabIndex = 1;
			this.nudCanId.Value = new decimal(new int[]
			{
				0,
				0,
				0,
				0
			});
			this.nudCanId.ValueChanged += new System.EventHandler(this.NudCanIdValueChanged);
			// 
			// cmbGrid
			// 
			this.cmbGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGrid.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbGrid.FormattingEnabled = true;
			this.cmbGrid.Location = new System.Drawing.Point(103, 35);
			this.cmbGrid.Name = "cmbGrid";
			this.cmbGrid.Size = new System.Drawing.Size(227, 21);
			this.cmbGrid.TabIndex = 5;
			this.cmbGrid.SelectedIndexChanged += new System.EventHandler(this.CmbGridSelectedIndexChanged);
			// 
			// lblTriggerChannel
			// 
			this.lblTriggerChannel.AutoSize = true;
			this.lblTriggerChannel.Enabled = false;
			this.lblTriggerChannel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblTriggerChannel.Location = new System.Drawing.Point(376, 38);
			this.lblTriggerChannel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblTriggerChannel.Name = "lblTriggerChannel";
			this.lblTriggerChannel.Size = new System.Drawing.Size(84, 13);
			this.lblTriggerChannel.TabIndex = 6;
			this.lblTriggerChannel.Text = "Trigger channel:";
			// 
			// lblTriggerOn
			// 
			this.lblTriggerOn.AutoSize = true;
			this.lblTriggerOn.Enabled = false;
			this.lblTriggerOn.Location = new System.Drawing.Point(376, 70);
			this.lblTriggerOn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblTriggerOn.Name = "lblTriggerOn";
			this.lblTriggerOn.Size = new System.Drawing.Size(58, 13);
			this.lblTriggerOn.TabIndex = 8;
			this.lblTriggerOn.Text = "Trigger on:";
			// 
			// lblTriggerOnUnit
			// 
			this.lblTriggerOnUnit.AutoSize = true;
			this.lblTriggerOnUnit.Enabled = false;
			this.lblTriggerOnUnit.Location = new System.Drawing.Point(709, 70);
			this.lblTriggerOnUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblTriggerOnUnit.Name = "lblTriggerOnUnit";
			this.lblTriggerOnUnit.Size = new System.Drawing.Size(31, 13);
			this.lblTriggerOnUnit.TabIndex = 10;
			this.lblTriggerOnUnit.Text = "edge";
			// 
			// cmbTriggerChannel
			// 
			this.cmbTriggerChannel.BackColor = System.Drawing.Color.Transparent;
			this.cmbTriggerChannel.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbTriggerChannel.EditingControlDataGridView = null;
			this.cmbTriggerChannel.EditingControlFormattedValue = null;
			this.cmbTriggerChannel.EditingControlRowIndex = 0;
			this.cmbTriggerChannel.EditingControlValueChanged = false;
			this.cmbTriggerChannel.Enabled = false;
			this.cmbTriggerChannel.Location = new System.Drawing.Point(476, 35);
			this.cmbTriggerChannel.MnemonicControl = null;
			this.cmbTriggerChannel.Name = "cmbTriggerChannel";
			this.cmbTriggerChannel.Size = new System.Drawing.Size(227, 21);
			this.cmbTriggerChannel.TabIndex = 7;
			this.cmbTriggerChannel.UseLabelTooltip = true;
			this.cmbTriggerChannel.EditButton_Clicked += new System.EventHandler(this.CmbTriggerChannelEditButtonClicked);
			// 
			// cmbEdge
			// 
			this.cmbEdge.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEdge.Enabled = false;
			this.cmbEdge.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbEdge.Location = new System.Drawing.Point(476, 67);
			this.cmbEdge.Name = "cmbEdge";
			this.cmbEdge.Size = new System.Drawing.Size(227, 21);
			this.cmbEdge.TabIndex = 9;
			// 
			// tsCanAction
			// 
			this.tsCanAction.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				  | System.Windows.Forms.AnchorStyles.Right));
			this.tsCanAction.AutoSize = false;
			this.tsCanAction.Dock = System.Windows.Forms.DockStyle.None;
			this.tsCanAction.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsCanAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.tsbAddRow,
				this.tsbDeleteRows,
				this.tss1,
				this.tsbAddChannel,
				this.tsbAddConstant,
				this.tsbEdit,
				this.tsbDelete,
				this.tss2,
				this.tsbBitIndexInverted
			});
			this.tsCanAction.Location = new System.Drawing.Point(13, 354);
			this.tsCanAction.Name = "tsCanAction";
			this.tsCanAction.Size = new System.Drawing.Size(761, 25);
			this.tsCanAction.TabIndex = 7;
			this.tsCanAction.Text = "CAN Action";
			// 
			// tsbAddRow
			// 
			this.tsbAddRow.AutoToolTip = false;
			this.tsbAddRow.Enabled = false;
			this.tsbAddRow.Name = "tsbAddRow";
			this.tsbAddRow.Size = new System.Drawing.Size(65, 22);
			this.tsbAddRow.Text = "Add row...";
			this.tsbAddRow.Click += new System.EventHandler(this.TsbAddRowClick);
			// 
			// tsbDeleteRows
			// 
			this.tsbDeleteRows.Enabled = false;
			this.tsbDeleteRows.Name = "tsbDeleteRows";
			this.tsbDeleteRows.Size = new System.Drawing.Size(80, 22);
			this.tsbDeleteRows.Text = "Delete row(s)";
			this.tsbDeleteRows.ToolTipText = "Delete selected rows";
			this.tsbDeleteRows.Click += new System.EventHandler(this.TsbDeleteRowsClick);
			// 
			// tss1
			// 
			this.tss1.Name = "tss1";
			this.tss1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbAddChannel
			// 
			this.tsbAddChannel.AutoToolTip = false;
			this.tsbAddChannel.Name = "tsbAddChannel";
			this.tsbAddChannel.Size = new System.Drawing.Size(78, 22);
			this.tsbAddChannel.Text = "Add channel";
			this.tsbAddChannel.ToolTipText = "Select a channel from list";
			this.tsbAddChannel.Click += new System.EventHandler(this.tsbAddChannel_Click);
			// 
			// tsbAddConstant
			// 
			this.tsbAddConstant.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAddConstant.Name = "tsbAddConstant";
			this.tsbAddConstant.Size = new System.Drawing.Size(91, 22);
			this.tsbAddConstant.Text = "Add constant...";
			this.tsbAddConstant.ToolTipText = "Add a new constant";
			this.tsbAddConstant.Click += new System.EventHandler(this.TsbAddConstant_Click);
			// 
			// tsbEdit
			// 
			this.tsbEdit.AutoToolTip = false;
			this.tsbEdit.Enabled = false;
			this.tsbEdit.Name = "tsbEdit";
			this.tsbEdit.Size = new System.Drawing.Size(40, 22);
			this.tsbEdit.Text = "Edit...";
			this.tsbEdit.Click += new System.EventHandler(this.TsbEdit_Click);
			// 
			// tsbDelete
			// 
			this.tsbDelete.AutoToolTip = false;
			this.tsbDelete.Enabled = false;
			this.tsbDelete.Name = "tsbDelete";
			this.tsbDelete.Size = new System.Drawing.Size(44, 22);
			this.tsbDelete.Text = "Delete";
			this.tsbDelete.Click += new System.EventHandler(this.TsbDelete_Click);
			// 
			// tss2
			// 
			this.tss2.Name = "tss2";
			this.tss2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbBitIndexInverted
			// 
			this.tsbBitIndexInverted.AutoToolTip = false;
			this.tsbBitIndexInverted.CheckOnClick = true;
			this.tsbBitIndexInverted.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbBitIndexInverted.Name = "tsbBitIndexInverted";
			this.tsbBitIndexInverted.Size = new System.Drawing.Size(102, 22);
			this.tsbBitIndexInverted.Text = "Bit index inverted";
			this.tsbBitIndexInverted.Click += new System.EventHandler(this.TsbBitIndexInvertedClick);
			// 
			// dgvCanOutTable
			// 
			this.dgvCanOutTable.AllowDrop = true;
			this.dgvCanOutTable.AllowUserToAddRows = false;
			this.dgvCanOutTable.AllowUserToDeleteRows = false;
			this.dgvCanOutTable.AllowUserToResizeColumns = false;
			this.dgvCanOutTable.Anchor =
				((System.Windows.Forms.AnchorStyles)
				 ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				    | System.Windows.Forms.AnchorStyles.Left)
				   | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvCanOutTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvCanOutTable.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvCanOutTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvCanOutTable.CausesValidation = false;
			this.dgvCanOutTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (231)))), ((int) (((byte) (231)))), ((int) (((byte) (231)))));
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
			                                                      System.Drawing.FontStyle.Regular,
			                                                      System.Drawing.GraphicsUnit.Point,
			                                                      ((byte) (0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (231)))), ((int) (((byte) (231)))), ((int) (((byte) (231)))));
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvCanOutTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvCanOutTable.ColumnHeadersHeight = 26;
			this.dgvCanOutTable.ColumnHeadersHeightSizeMode =
				System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
			                                                      System.Drawing.FontStyle.Regular,
			                                                      System.Drawing.GraphicsUnit.Point,
			                                                      ((byte) (0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvCanOutTable.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvCanOutTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvCanOutTable.EnableHeadersVisualStyles = false;
			this.dgvCanOutTable.GridColor = System.Drawing.Color.White;
			this.dgvCanOutTable.Location = new System.Drawing.Point(13, 382);
			this.dgvCanOutTable.Name = "dgvCanOutTable";
			this.dgvCanOutTable.ReadOnly = true;
			this.dgvCanOutTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (231)))), ((int) (((byte) (231)))), ((int) (((byte) (231)))));
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
			                                                      System.Drawing.FontStyle.Regular,
			                                                      System.Drawing.GraphicsUnit.Point,
			                                                      ((byte) (0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (231)))), ((int) (((byte) (231)))), ((int) (((byte) (231)))));
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvCanOutTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvCanOutTable.RowHeadersWidth = 50;
			this.dgvCanOutTable.RowHeadersWidthSizeMode =
				System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvCanOutTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvCanOutTable.SelectedElement = null;
			this.dgvCanOutTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvCanOutTable.ShowCellErrors = false;
			this.dgvCanOutTable.ShowCellToolTips = false;
			this.dgvCanOutTable.ShowEditingIcon = false;
			this.dgvCanOutTable.ShowRowErrors = false;
			this.dgvCanOutTable.Size = new System.Drawing.Size(761, 120);
			this.dgvCanOutTable.StandardTab = true;
			this.dgvCanOutTable.TabIndex = 8;
			this.dgvCanOutTable.TabStop = false;
			this.dgvCanOutTable.VirtualMode = true;
			this.dgvCanOutTable.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DgvCanOutTable_CellPainting);
			this.dgvCanOutTable.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvCanOutTable_CellDoubleClick);
			this.dgvCanOutTable.SelectionChanged += new System.EventHandler(this.DgvCanOutTableSelectionChanged);
			// 
			// FrmNewCANOutMsgDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.grpMultiplexer);
			this.Controls.Add(this.dgvCanOutTable);
			this.Controls.Add(this.tsCanAction);
			this.Controls.Add(this.tblCondiguration);
			this.Controls.Add(this.txtChannelDescription);
			this.Controls.Add(lblChannelDescription);
			this.Controls.Add(this.lblChannelName);
			this.Controls.Add(this.txtChannelName);
			this.DescriptionText = "Configure the CAN-OUT message and an optional multiplexer.";
			this.HeaderText = "New CAN-OUT message";
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "FrmNewCANOutMsgDlg";
			this.Text = "New CAN-OUT message";
			this.Controls.SetChildIndex(this.txtChannelName, 0);
			this.Controls.SetChildIndex(this.lblChannelName, 0);
			this.Controls.SetChildIndex(lblChannelDescription, 0);
			this.Controls.SetChildIndex(this.txtChannelDescription, 0);
			this.Controls.SetChildIndex(this.tblCondiguration, 0);
			this.Controls.SetChildIndex(this.tsCanAction, 0);
			this.Controls.SetChildIndex(this.dgvCanOutTable, 0);
			this.Controls.SetChildIndex(this.grpMultiplexer, 0);
			this.grpMultiplexer.ResumeLayout(false);
			this.grpMultiplexer.PerformLayout();
			this.tblLayoutMultiplexer.ResumeLayout(false);
			this.tblLayoutMultiplexer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).EndInit();
			this.tblCondiguration.ResumeLayout(false);
			this.tblCondiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCanId)).EndInit();
			this.tsCanAction.ResumeLayout(false);
			this.tsCanAction.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCanOutTable)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Its Checked state is the multiplexer switch that GrpMultiplexerCheckedChanged, IsInvalid
		/// and GetChangeSet read.
		/// </summary>
		private GardeVik.CheckGroupBox grpMultiplexer;
		private System.Windows.Forms.TableLayoutPanel tblLayoutMultiplexer;
		private System.Windows.Forms.ComboBox cmbMultiplexerRepresentation;
		private System.Windows.Forms.Label lblMultiplexerStart;
		private System.Windows.Forms.Label lblMultiplexerLength;
		private System.Windows.Forms.Label lblMultiplexerEndian;
		/// <summary>
		/// Edits the row counter value of the selected rows and mirrors the first selected row.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudMultiplexerValue;
		private System.Windows.Forms.Label lblMultiplexerRepresentation;
		private System.Windows.Forms.NumericUpDown nudMultiplexerStart;
		private System.Windows.Forms.NumericUpDown nudMultiplexerLength;
		private System.Windows.Forms.ComboBox cmbMultiplexerEndian;
		private System.Windows.Forms.Label lblMultiplexerValue;
		private System.Windows.Forms.TextBox txtChannelDescription;
		private GardeVik.MSRTextBox txtChannelName;
		private System.Windows.Forms.Label lblCanId;
		private System.Windows.Forms.TableLayoutPanel tblCondiguration;
		private System.Windows.Forms.Label lblGrid;
		private System.Windows.Forms.Label lblCanIdUnit;
		private System.Windows.Forms.CheckBox chkExtended;
		private GardeVik.MSRNumericUpDown nudCanId;
		private System.Windows.Forms.ComboBox cmbGrid;
		private System.Windows.Forms.Label lblTriggerChannel;
		private System.Windows.Forms.Label lblTriggerOn;
		private System.Windows.Forms.Label lblTriggerOnUnit;
		protected GardeVik.ComboBoxEdit cmbTriggerChannel;
		protected System.Windows.Forms.ComboBox cmbEdge;
		private GardeVik.MSRToolStrip tsCanAction;
		protected System.Windows.Forms.ToolStripButton tsbAddRow;
		protected System.Windows.Forms.ToolStripButton tsbDeleteRows;
		private System.Windows.Forms.ToolStripSeparator tss1;
		protected System.Windows.Forms.ToolStripButton tsbEdit;
		protected System.Windows.Forms.ToolStripButton tsbDelete;
		protected System.Windows.Forms.ToolStripSeparator tss2;
		protected System.Windows.Forms.ToolStripButton tsbBitIndexInverted;
		protected System.Windows.Forms.ToolStripButton tsbAddChannel;
		/// <summary>
		/// Each grid row's Tag holds the CanRowDummy that the validation, row and channel handlers
		/// cast to.
		/// </summary>
		private RaceCon.GuiLayer.CanOutTable dgvCanOutTable;
		protected System.Windows.Forms.ToolStripButton tsbAddConstant;
		private System.Windows.Forms.Label lblChannelName;
		/// <summary>
		/// Shows the name and CAN id errors set by IsInvalid; the id errors are cleared by the id
		/// and extended handlers.
		/// </summary>
		private GardeVik.MSRErrorProvider eprCanOutMsg;

		#endregion
	}
}
