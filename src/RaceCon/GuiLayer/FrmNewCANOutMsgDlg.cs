/*
 * Lets the user create or edit one CAN-out message: its name, description, CAN ID, DLC, send grid
 * with an optional trigger channel and edge, an optional multiplexer, and a table of rows that
 * hold channels. The constructor takes an existing message, or builds a default one with a single
 * row, copies it into the controls, and takes a working copy from the CanOutTable through
 * initData. The toolbar, multiplexer and table handlers edit only that working copy and then
 * rebuild the table through UpdateUI. IsInvalid checks the inputs, and GetChangeSet turns the
 * result into ICmd objects: a whole new message for one without a parent, or per-property, row and
 * channel commands for an existing one. The CAN ID and multiplexer checkbox handlers are hooked
 * only in OnShown, after the controls have been filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using GardeVik;
using RaceCon.FunctionLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using App.Properties;
using System.Windows.Forms.VisualStyles;
using RaceCon.Model.Devices;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    public sealed partial class FrmNewCANOutMsgDlg : DialogForm
    {
        /// <summary>
        /// Container that owns the CAN messages; its device and parent Platform supply the CAN ID
        /// checks, the CAN-out version and the trigger channels.
        /// </summary>
        private readonly CanOutChannelContainer mContainer;
        /// <summary>
        /// The message being edited, or a new one that has no Parent yet; GetChangeSet and
        /// IsCanIdValid use a null Parent to tell a new message from an existing one.
        /// </summary>
        private readonly CanMessage mOrgMessage;
        /// <summary>
        /// Taken from the device; 4 or more shows the counter, checksum and DLC controls, turns on
        /// the DLC check, and lifts the same-ID conflict in IsCanIdValid.
        /// </summary>
        private readonly int CanOutVersion;
        /// <summary>
        /// CAN ID checker that the platform returns for this container; IsCanIdValid asks it first.
        /// </summary>
        private readonly CanOutCheck canOutCheck;
        /// <summary>
        /// Working copy returned by dgvCanOutTable.initData; row, channel and multiplexer edits go
        /// here, and GetChangeSet compares it with mOrgMessage.
        /// </summary>
        private CanMessageDummy mMessage;
        /// <summary>
        /// Current bit or byte mode of the multiplexer; it sets the unit and the maxima of the
        /// start and length fields and is kept equal to the representation combo's index.
        /// </summary>
        BitOrByteType muxRepresentation;

        /// <summary>
        /// Looked up again on each access by walking up from mContainer, so it can only be read
        /// after mContainer is set.
        /// </summary>
        RaceCon.Model.Devices.Platform platform
        {
            get { return mContainer.getParent<RaceCon.Model.Devices.Platform>(); }
        }

        /// <summary>
        /// Chains to the private constructor, so every control exists before it is used here.
        /// mContainer must be assigned before canOutCheck, because reading platform goes through
        /// mContainer.
        /// </summary>
        public FrmNewCANOutMsgDlg(CanOutChannelContainer canChannelContainer, CanMessage canMessage = null)
            : this()
        {
            mContainer = canChannelContainer;
            canOutCheck = platform.getCanOutCheck(mContainer);
            // These tags are read back in tsbAddCanOut_Click to choose which channel dialog to
            // open; the split button's own click adds a linked channel.
            tssbAddChannel.Tag = CANOutChannelSourceType.Linked;
            tsmiAddConstant.Tag = CANOutChannelSourceType.Constant;
            tsmiAddCounter.Tag = CANOutChannelSourceType.Counter;
            tsmiAddChecksum.Tag = CANOutChannelSourceType.Checksum;

            tsbAddRow.Image = Resources.add_row;
            tsbDeleteRows.Image = Resources.remove_row;
            tsbEdit.Image = Resources.edit_canout_channel;
            tsbDelete.Image = Resources.delete_canout_channel;
            tssbAddChannel.Image = Resources.add_canout_channel;
            tsmiAddConstant.Image = Resources.add_canout_constant;
            tsmiAddCounter.Image = Resources.add_canout_counter;
            tsmiAddChecksum.Image = Resources.add_canout_checksum;
            RenderManager.Instance.ApplyFlatRenderer(tsCanAction);
            // The device is cast to Device, so a container whose device is not a Device fails
            // here.
            CanOutVersion = ((Device)canChannelContainer.getDevice()).GetCanOutVersion();

            // Below version 4 the counter and checksum items and the DLC field are hidden, and
            // IsDLCInvalid skips its check.
            tsmiAddCounter.Visible = tsmiAddChecksum.Visible = lblDLCUnits.Visible = nudDLC.Visible = lblDLC.Visible = CanOutVersion >= 4;

            // A new message gets the default name, ID 0, a standard ID, the 100 grid and a default
            // multiplexer config, plus one row with counter value 1, so the table always has a row
            // to put channels in.
            if (canMessage == null)
            {
                mOrgMessage = new CanMessage(Resources.strCanOutMessageDefaultName, 0, false, CanMessage.GridTypes._100, null, null, false, new CanMessage.CanOutMultiplexerConfig());
                mOrgMessage.AddBoxElement(new BoxElement[] { new CanRow(1) }, false);
            }
            else
            {
                // An existing message is kept as it is; its edits come back only as commands from
                // GetChangeSet.
                mOrgMessage = canMessage;
                this.Text = Resources.strCanOutMessageEditTitle;
            }
            // The controls and mMessage are filled first, because UpdateUI(true) reads mMessage to
            // decide whether a checksum may still be added.
            InitializeUiFromCanMessage();
            UpdateUI(true);
        }

        /// <summary>
        /// Builds the controls only; the public constructor chains to it and then fills them.
        /// </summary>
        private FrmNewCANOutMsgDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The multiplexer and CAN ID handlers are added here rather than in the designer, so that
        /// setting Checked, Value and Extended during setup does not run them;
        /// GrpMultiplexerCheckedChanged would otherwise rearrange rows while the form loads.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Marks a conflicting CAN ID with the error icon as soon as the form appears.
            IsCanIdValid();
            grpMultiplexer.CheckedChanged += GrpMultiplexerCheckedChanged;
            nudCanId.ValueChanged += CanIdValueChanged;
            chkExtended.CheckedChanged += CanIdValueChanged;
        }

        /// <summary>
        /// Returns true only when the DLC is smaller than the channels need and the user answers
        /// No; answering Yes keeps the smaller DLC. Below version 4 it always returns false.
        /// </summary>
        private bool IsDLCInvalid()
        {
            if (CanOutVersion < 4)
            {
                return false;
            }
            // Collects every channel of every table row through the row's Tag, which holds its
            // CanRowDummy.
            var channels = (
                from CanRowDummy row in dgvCanOutTable.Rows.Cast<DataGridViewRow>().Select(row => (CanRowDummy)row.Tag)
                from channel in row.CanChannels
                select channel)
                .ToList();

            // Minimum DLC the multiplexer needs, in bytes. In BIT mode the end bit is divided by
            // 8 and rounded up, e.g. start 8 + length 8 = 16 bits gives 2; in BYTE mode start and length are
            // already bytes, e.g. 2 + 2 gives 4.
            int dlcMinimumValue = muxRepresentation == BitOrByteType.BIT ?
                ((int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value + 7) / 8) :
                (int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value);
            //if multiplexer is not used, consider DLC value of 0, value don't have any effect on final calculation
            dlcMinimumValue = grpMultiplexer.Checked ? dlcMinimumValue : 0;

            // With no channels the multiplexer's own need is never compared with the DLC, so an
            // empty message is never warned about.
            if (channels.Count > 0)
            {
                // Each channel's end bit is divided by 8, rounded up, and the larger of this and the
                // multiplexer need is kept, e.g. a channel at bit 16 with length 8 ends at 24 and
                // needs 3 bytes.
                dlcMinimumValue = Math.Max(dlcMinimumValue, channels.Max(z => z.StartBit + z.BitLength + 7) / 8);

                // For example a DLC of 2 against a need of 3 asks the question with both numbers
                // filled into the message.
                if (dlcMinimumValue > nudDLC.Value)
                {
                    return DialogResult.No == TaskDialog.MessageBox(
                        this,
                        Application.ProductName,
                        string.Format(Resources.strCANOutDLCWarnMain, nudDLC.Value, dlcMinimumValue),
                        Resources.strCANOutDLCWarnDesc,
                        TaskDialogButtons.YesNo,
                        SysIcons.Warning);
                }
            }


            return false;
        }

        /// <summary>
        /// Checks name, CAN ID and DLC, then, only when the multiplexer is on, unique counter
        /// values, overlaps with channels and counter range; it stops at the first failure and
        /// returns true. Clearing the error provider first removes marks left by an earlier run.
        /// </summary>
        private bool IsInvalid()
        {
            eprCanOutMsg.Clear();
            try
            {
                // The trimmed name is written back so that the name checked here is the same one
                // GetChangeSet later stores.
                txtChannelName.Text = txtChannelName.Text.Trim();
                (mOrgMessage ?? new CanMessage()).ValidateName(txtChannelName.Text, mContainer);
            }
            catch (RaceCon.Common.NameValidationException exc)
            {
                // The name error is shown next to the name box and nothing further is checked.
                eprCanOutMsg.SetError(txtChannelName, exc.Message);
                return true;
            }

            if (!IsCanIdValid())
            {
                return true;
            }

            if (IsDLCInvalid())
            {
                return true;
            }

            // Without the multiplexer the row counter values and the multiplexer field do not
            // matter, so the checks below are skipped.
            if (!grpMultiplexer.Checked)
            {
                return false;
            }
            // Rows are grouped by counter value, and each row of a group with more than one member
            // is listed by 1-based index in order; for example rows 1 and 3 both set to 5 give "1,
            // 3".
            var duplicatedRows = string.Join(", ",
                from DataGridViewRow row in dgvCanOutTable.Rows
                group row by ((CanRowDummy)row.Tag).RowCounterValue into group_
                where group_.Count() > 1
                from row in group_
                select row.Index + 1
                into oneBasedIndex
                orderby oneBasedIndex
                select oneBasedIndex);

            if (!string.IsNullOrEmpty(duplicatedRows))
            {
                TaskDialog.MessageBox(this, Application.ProductName,
                    Resources.strMultiplexerValueUniquenessViolatedTitle,
                    string.Format(Resources.strMultiplexerValueUniquenessViolatedMessage, duplicatedRows),
                    TaskDialogButtons.Close, SysIcons.Error);
                return true;
            }

            // Byte is large enough here: in bit mode the maxima are 63 and 32, and in byte mode 7
            // and 4 become 56 and 32 after multiplying by 8.
            byte startBit2 = (byte)nudMultiplexerStart.Value, bitLength2 = (byte)nudMultiplexerLength.Value;
            // Channels are placed in bits, so a byte-mode field is converted, e.g. start 2 and
            // length 1 become bit 16 and length 8.
            if (BitOrByteType.BYTE == muxRepresentation)
            {
                startBit2 *= 8;
                bitLength2 *= 8;
            }

            // Each channel is tested against the multiplexer field with CanInCheck.overlaps, using
            // the endian combo's index as the byte order, and every hit is listed as "name (Row
            // n)".
            string overlappings = String.Join(", ",
                from DataGridViewRow row in dgvCanOutTable.Rows
                from channel in ((CanRowDummy)row.Tag).CanChannels
                where CanInCheck.overlaps(
                    channel.StartBit, channel.BitLength, channel.ByteOrder,
                    startBit2, bitLength2, (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex)
                select String.Format("{0} (Row {1})",
                    channel.getDisplayName(), row.Index + 1));


            if (!string.IsNullOrEmpty(overlappings))
            {
                TaskDialog.MessageBox(
                    this, Application.ProductName,
                    Resources.strMultiplexerOverlapDetectedTitle,
                    string.Format(Resources.strMultiplexerOverlapDetectedMessage, overlappings),
                    TaskDialogButtons.Close, SysIcons.Error);
                return true;
            }

            // A config is built from the controls only to ask for the largest value its field can
            // hold.
            var newMultiplexerMaxValue = new CanMessage.CanOutMultiplexerConfig
            {
                Representation = muxRepresentation,
                StartPosition = (byte)nudMultiplexerStart.Value,
                DataLength = (byte)nudMultiplexerLength.Value,
                ByteOrder = (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex
            }.getMaxMuxValue();
            // Rows whose counter value is above that largest value; only the first is reported, by
            // its 1-based index in the working rows.
            var erroneousRows = from r in
                                    (from row in mMessage.CanRows
                                     select new { row, multiplexer = row.RowCounterValue }).Where(
                                         a => (a.multiplexer > newMultiplexerMaxValue)) select r.row;
            CanRowDummy firstErroneousRow = erroneousRows.FirstOrDefault();
            if (null != firstErroneousRow)
            {
                TaskDialog.MessageBox(
                    this, Application.ProductName,
                    string.Format(Resources.strRow0MultiplexerIsOutOfRange, mMessage.CanRows.IndexOf(firstErroneousRow) + 1),
                    string.Empty, TaskDialogButtons.Close, SysIcons.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the table first, then fills the fields, grid and edge lists, trigger channel and
        /// multiplexer controls from mOrgMessage, and last takes the working copy into mMessage.
        /// </summary>
        private void InitializeUiFromCanMessage()
        {
            InitializeCanMessageGrid();
            CanMessage message = this.mOrgMessage;
            this.txtChannelName.Text = message.Name;
            this.txtChannelDescription.Text = message.Description;

            // Null when the device does not implement ICANChannelCache; that also hides the
            // bit-index button further down.
            var cache = mContainer.getDevice() as ICANChannelCache;
            // None is always in this list and _Event is added only for devices without the cache;
            // the list is passed along with the grid enum to GetSortedDescriptionArray to build
            // the grid choices.
            var displayGridList = new List<string>
                {
                    EnumDesc.GetDescription(CanMessage.GridTypes.None)
                };

            if (null == cache)
            {
                displayGridList.AddRange(new List<string>
                {
                    EnumDesc.GetDescription(CanMessage.GridTypes._Event)
                });
            }

            // The trigger list is filled before the stored link is selected, so that the linked
            // channel is already an item.
            this.FillTriggerChannel();
            if (message.Grid == CanMessage.GridTypes._Event)
            {
                // Only an event-grid message restores its trigger, taken from its first linked
                // element.
                this.cmbTriggerChannel.SelectedItem = message.LinkedElements.Count > 0 ? message.LinkedElements[0] : null;
            }

            this.cmbGrid.Items.AddRange(SortedEnumDesc.GetSortedDescriptionArray(typeof(CanMessage.GridTypes), displayGridList));
            this.cmbEdge.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(EdgeType)));
            this.nudCanId.Value = message.CanId;
            this.chkExtended.Checked = message.ExtendedCanId;
            this.nudDLC.Value = message.DLC;
            this.cmbGrid.SelectedItem = EnumDesc.GetDescription(message.Grid);
            // Messages that are not event-driven show Rising as the edge.
            this.cmbEdge.SelectedItem = message.Grid == CanMessage.GridTypes._Event ? EnumDesc.GetDescription(message.Edge) : EnumDesc.GetDescription(EdgeType.Rising);
            // Set before OnShown adds GrpMultiplexerCheckedChanged, so loading a message does not
            // rearrange its rows.
            this.grpMultiplexer.Checked = message.UseRowCounter;
            this.tsbAddRow.Enabled = message.UseRowCounter;

            // A message without a multiplexer config shows the defaults of a new config, so
            // turning the multiplexer on later starts from them.
            if (message.MultiplexerConfig != null)
            {
                muxRepresentation = message.MultiplexerConfig.Representation;
                cmbMultiplexerRepresentation.SelectedIndex = (int)muxRepresentation;
                this.nudMultiplexerStart.Value = message.MultiplexerConfig.StartPosition;
                this.nudMultiplexerLength.Value = message.MultiplexerConfig.DataLength;
                this.cmbMultiplexerEndian.SelectedIndex = (int)message.MultiplexerConfig.ByteOrder;
            }
            else
            {
                var defaultConfig = new CanMessage.CanOutMultiplexerConfig();
                muxRepresentation = defaultConfig.Representation;
                cmbMultiplexerRepresentation.SelectedIndex = (int)muxRepresentation;
                this.nudMultiplexerStart.Value = defaultConfig.StartPosition;
                this.nudMultiplexerLength.Value = defaultConfig.DataLength;
                this.cmbMultiplexerEndian.SelectedIndex = (int)defaultConfig.ByteOrder;
            }

            // Byte mode allows start 0 to 7 and length up to 4; bit mode allows start up to 63 and
            // length up to 32.
            nudMultiplexerStart.Maximum = BitOrByteType.BYTE == muxRepresentation ? (byte)7 : (byte)63;
            nudMultiplexerLength.Maximum = BitOrByteType.BYTE == muxRepresentation ? (byte)4 : (byte)32;

            // The value field shows the counter of the message's first direct CanRow.
            this.nudMultiplexerValue.Value = message.getDirectBoxElement<CanRow>().RowCounterValue;
            this.tsbBitIndexInverted.Available = null != cache;
            // The table builds its working copy from the message; from here on the handlers edit
            // mMessage.
            this.mMessage = this.dgvCanOutTable.initData(message);
        }

        /// <summary>
        /// Adds eight read-only columns, "Byte 0" to "Byte 7", one per data byte, and loads the
        /// message into the table. The OnChannelSelect subscription made in finally is removed
        /// again in Dispose.
        /// </summary>
        private void InitializeCanMessageGrid()
        {
            this.dgvCanOutTable.SuspendLayout();

            try
            {
                for (int i = 0; i < 8; i++)
                {
                    DataGridViewColumn col = this.dgvCanOutTable.Columns[this.dgvCanOutTable.Columns.Add("Column" + (i + 1), "Byte " + i)];
                    col.ReadOnly = true;
                }

                this.dgvCanOutTable.initData(mOrgMessage);
                // mMessage is not set yet here, so only the table is rebuilt.
                this.UpdateUI();
            }
            finally
            {
                this.dgvCanOutTable.ResumeLayout();
                this.dgvCanOutTable.OnChannelSelect += CanOutTableOnChannelSelect;
            }

            // Sets the delete-rows button and the multiplexer value for the starting selection.
            DgvCanOutTableSelectionChanged(dgvCanOutTable, EventArgs.Empty);
        }


        /// <summary>
        /// Edit and delete need a selected channel, and the multiplexer config cell does not count
        /// as one; adding a channel needs exactly one selected row.
        /// </summary>
        private void CanOutTableOnChannelSelect(object sender, CanOutTable.CanOutSelectArgs args)
        {
            bool flag = args.Element != null && !(args.Element is CanMessage.CanOutMultiplexerConfig);

            this.tsbEdit.Enabled = flag;
            this.tsbDelete.Enabled = flag;
            this.tssbAddChannel.Enabled = dgvCanOutTable.SelectedRows.Count == 1;
        }

        /// <summary>
        /// Returns an empty list when the CAN ID is invalid. Otherwise it queues removals of other
        /// messages with the same ID, then either deletes an empty message, builds a new one, or
        /// records each change made to an existing one.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            List<ICmd> cmds = new List<ICmd>();

            if (!IsCanIdValid())
            {
                return cmds;
            }

            // Built in the same raw form that getRawCANId returns for stored messages, so the two
            // compare directly.
            uint canId = BoxElement.buildRawCANId((uint)nudCanId.Value, chkExtended.Checked);

            List<CanMessage> intersectingMessages = mContainer.getDirectBoxElementList<CanMessage>();
            // Null means the user has not been asked yet; the first overwritable match asks once
            // and the answer is reused for every other match.
            bool? erase = null;
            for (int i = intersectingMessages.Count - 1; i >= 0; i--)
            {
                CanMessage message = intersectingMessages[i];
                if (message.getRawCANId() == canId && !message.Equals(mOrgMessage))
                {
                    bool isTmpEventSender;
                    if (message.IsOverwritePossible(out isTmpEventSender))
                    {
                        if (!erase.HasValue)
                        {
                            erase = DialogResult.Yes == TaskDialog.MessageBox(TaskDialog.TopmostFormHandle,
                                Application.ProductName,
                                Resources.strCanOutMsgOverwriteEmptyMain,
                                Resources.strCanOutMsgOverwriteEmptyInstruction,
                                TaskDialogButtons.YesNo, SysIcons.Question);
                        }
                        if (erase.Value)
                        {
                            // Each overwritable message that uses the same ID is removed from its
                            // parent when the user agreed.
                            cmds.Add(new CmdRemoveNode(message, message.Parent));
                        }
                    }
                }
            }
            if (cmds.Count > 0)
            {
                // One log entry is written whenever at least one removal was queued.
                MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strInfoCanOutMsgOverwritten, intersectingMessages[0].CanIdToHex));
            }

            string deleteString = mOrgMessage.GetDeleteMessageName();
            // When no row has any channel the user is asked to delete the message. Answering No
            // falls through to the branches below, so the empty message is still saved.
            if (mMessage.CanRows.Sum(x => x.CanChannels.Count) == 0
                && TaskDialog.MessageBox(
                    string.Format(Resources.strQueryDelete, deleteString),
                    string.Format(Resources.strQueryDeleteEmptyCanOut, deleteString),
                    TaskDialogButtons.YesNo, SysIcons.Question) == DialogResult.Yes)
            {
                // A new message that was never added has nothing to delete, so deleting it only
                // yields the removal commands queued above.
                if (mOrgMessage.Parent != null)
                {
                    cmds.AddRange(BoxElement.GetDeleteCommands(new BoxElement.BoxElementList(
                                                               new List<BoxElement> { mOrgMessage })));
                }
            }
            else if (mOrgMessage.Parent == null)
            {
                // A new message gets a null multiplexer config when the group is unchecked.
                CanMessage.CanOutMultiplexerConfig mcfg = !grpMultiplexer.Checked
                                                              ? null
                                                              : new CanMessage.CanOutMultiplexerConfig
                                                                {
                                                                    Representation = muxRepresentation,
                                                                    StartPosition = ((byte)nudMultiplexerStart.Value),
                                                                    DataLength = ((byte)nudMultiplexerLength.Value),
                                                                    ByteOrder = (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex
                                                                };

                // A new message is not in the model yet, so it is changed directly and only its
                // addition goes through a command.
                mOrgMessage.Name = txtChannelName.Text;
                mOrgMessage.Description = txtChannelDescription.Text;
                mOrgMessage.CanId = (uint)nudCanId.Value;
                mOrgMessage.ExtendedCanId = chkExtended.Checked;
                mOrgMessage.Grid = (CanMessage.GridTypes)EnumDesc.GetValue<CanMessage.GridTypes>(
                                                           cmbGrid.SelectedItem.ToString());
                mOrgMessage.Edge = (EdgeType)cmbEdge.SelectedIndex;
                mOrgMessage.DLC = (byte)nudDLC.Value;
                mOrgMessage.UseRowCounter = grpMultiplexer.Checked;
                mOrgMessage.MultiplexerConfig = mcfg;
                // Children are rebuilt from the working rows: each row gets a fresh CanRow with
                // its counter value and a new CanOutChannel for each channel.
                mOrgMessage.ChildElements.Clear();
                foreach (CanRowDummy rowDummy in mMessage.CanRows)
                {
                    CanRow row = new CanRow(rowDummy.RowCounterValue);
                    foreach (CanChannelDummy canDummy in rowDummy.CanChannels)
                    {
                        CanOutChannel channel = new CanOutChannel(canDummy);

                        row.AddBoxElement(channel, false);

                        if (channel.SourceType == CANOutChannelSourceType.Linked)
                        {
                            // Link commands for linked channels are queued before the CmdAddNode
                            // that adds the message itself.
                            cmds.Add(new CmdAddLink(channel, canDummy.LinkedChannel));
                        }
                    }
                    mOrgMessage.AddBoxElement(row, false);
                }
                cmds.Add(new CmdAddNode(mContainer, mOrgMessage));

                // A trigger link is added only for the event grid and only when a channel is
                // selected.
                if (mOrgMessage.Grid == CanMessage.GridTypes._Event && cmbTriggerChannel.SelectedItem != null)
                {
                    cmds.Add(new CmdAddLink(mOrgMessage, cmbTriggerChannel.SelectedItem as Channel));
                }
            }
            else
            {
                // For an existing message each property is compared with the controls, and a
                // CmdValueChanged with the old and new value is queued only when they differ.
                if (mOrgMessage.Name != txtChannelName.Text)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "Name", mOrgMessage.Name, txtChannelName.Text));
                }

                if (mOrgMessage.Description != txtChannelDescription.Text)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "Description", mOrgMessage.Description, txtChannelDescription.Text));
                }

                if (mOrgMessage.CanId != (uint)nudCanId.Value)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "CanId", mOrgMessage.CanId, (uint)nudCanId.Value));
                }

                if (mOrgMessage.ExtendedCanId != chkExtended.Checked)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "ExtendedCanId", mOrgMessage.ExtendedCanId, chkExtended.Checked));
                }

                if (mOrgMessage.DLC != (byte)nudDLC.Value)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "DLC", mOrgMessage.DLC, (byte)nudDLC.Value));
                }

                CanMessage.GridTypes grid = EnumDesc.GetValue<CanMessage.GridTypes>(cmbGrid.SelectedItem.ToString());
                if (mOrgMessage.Grid != grid)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "Grid", mOrgMessage.Grid, grid));
                }

                // The edge index is cast straight to EdgeType, since cmbEdge was filled from
                // EdgeType's description array.
                EdgeType egde = (EdgeType)cmbEdge.SelectedIndex;
                if (mOrgMessage.Edge != egde)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "Edge", mOrgMessage.Edge, egde));
                }

                // Compared with the working copy, which GrpMultiplexerCheckedChanged updates, not
                // with the checkbox.
                if (mOrgMessage.UseRowCounter != mMessage.UseRowCounter)
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "UseRowCounter", mOrgMessage.UseRowCounter, mMessage.UseRowCounter));
                }

                // The empty string in the trigger list is not a BoxElement, so selecting it
                // removes the old link without adding a new one.
                if (mOrgMessage.LinkedElements.Count == 0)
                {
                    if (cmbTriggerChannel.SelectedItem is BoxElement)
                    {
                        cmds.Add(new CmdAddLink(mOrgMessage, (BoxElement)cmbTriggerChannel.SelectedItem));
                    }
                }
                else if (!object.Equals(cmbTriggerChannel.SelectedItem, mOrgMessage.LinkedElements[0]))
                {
                    cmds.Add(new CmdRemoveLink(mOrgMessage, mOrgMessage.LinkedElements[0]));
                    if (cmbTriggerChannel.SelectedItem is BoxElement)
                    {
                        cmds.Add(new CmdAddLink(mOrgMessage, (BoxElement)cmbTriggerChannel.SelectedItem));
                    }
                }

                // The config is built even when the multiplexer is unchecked and compared with
                // object.Equals against the stored one.
                CanMessage.CanOutMultiplexerConfig mcfg = new CanMessage.CanOutMultiplexerConfig
                {
                    Representation = muxRepresentation,
                    StartPosition = (byte)nudMultiplexerStart.Value,
                    DataLength = (byte)nudMultiplexerLength.Value,
                    ByteOrder = (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex
                };

                if (!object.Equals(mOrgMessage.MultiplexerConfig, mcfg))
                {
                    cmds.Add(new CmdValueChanged(mOrgMessage, "MultiplexerConfig", mOrgMessage.MultiplexerConfig, mcfg));
                }
                // A row whose BaseRow has another parent is new to this message and is added
                // whole; an existing row only gets a counter change. Each channel then adds its
                // own commands through GetChanges.
                foreach (CanRowDummy rowDummy in mMessage.CanRows)
                {
                    if (!object.Equals(rowDummy.BaseRow.Parent, mOrgMessage))
                    {
                        cmds.Add(new CmdAddNode(mOrgMessage, rowDummy.BaseRow));
                    }
                    else if (rowDummy.RowCounterValue != rowDummy.BaseRow.RowCounterValue)
                    {
                        cmds.Add(new CmdValueChanged(rowDummy.BaseRow, "RowCounterValue", rowDummy.BaseRow.RowCounterValue, rowDummy.RowCounterValue));
                    }
                    foreach (CanChannelDummy canDummy in rowDummy.CanChannels)
                    {
                        canDummy.GetChanges(cmds, rowDummy.BaseRow);
                    }
                }
                // Original rows missing from the dialog are removed, queued in reverse order.
                var originalRows = mOrgMessage.getDirectBoxElementList<CanRow>().ToList();
                var dialogRows = new HashSet<CanRow>(mMessage.CanRows.Select(dummy => dummy.BaseRow));
                var rowsToRemove = (from originalRow in originalRows.Where(originalRow => !dialogRows.Contains(originalRow)) select new CmdRemoveNode(originalRow, mOrgMessage, true)).Reverse();
                cmds.AddRange(rowsToRemove);

                var dialogChannels = new HashSet<ICanOutElement>(mMessage.CanRows.SelectMany(dummyRow => dummyRow.CanChannels)
                                                    .Select(dummyChannel => dummyChannel.BaseChannel));

                // Assumption: remove rows before channnels to avoid row reset in channel cmdremovenode
                var channelsToRemove = from a in
                    originalRows.Where(originalRow => dialogRows.Contains(originalRow)).SelectMany(
                        originalRow => originalRow.getDirectBoxElementList<CanOutChannel>(),
                        (originalRow, originalChannel) => new { originalRow, originalChannel })
                                       where !dialogChannels.Contains(a.originalChannel)
                                       select new CmdRemoveNode(a.originalChannel, a.originalRow, false);
                // Only channels of rows that stay are removed one by one; channels of removed rows
                // go with their row.
                cmds.AddRange(channelsToRemove);
            }

            return cmds;
        }

        /// <summary>
        /// Does nothing when the container has no rows left. The new counter is the first row's
        /// value plus the row count, e.g. first value 1 with three rows gives 4.
        /// </summary>
        private void TsbAddRowClick(object sender, EventArgs e)
        {
            if (mContainer.CanRowsLeft <= 0)
            {
                return;
            }
            this.dgvCanOutTable.Message.CanRows.Add(
                new CanRowDummy(new CanRow((uint)(this.dgvCanOutTable.Message.CanRows[0].RowCounterValue + this.dgvCanOutTable.Message.CanRows.Count))));
            UpdateUI(false);
            DgvCanOutTableSelectionChanged(sender, e);
        }

        /// <summary>
        /// Rows are taken in descending index order so that each RemoveAt leaves the lower indices
        /// still valid. Rows are removed only when the working message has a multiplexer config.
        /// </summary>
        private void TsbDeleteRowsClick(object sender, EventArgs e)
        {
            if (this.dgvCanOutTable.SelectedRows.Count == 0 || this.mMessage == null)
            {
                return;
            }
            IList<DataGridViewRow> rowsToRemove = (from DataGridViewRow row in this.dgvCanOutTable.SelectedRows orderby row.Index descending select row).ToList();

            if (mMessage.MultiplexerConfig != null)
            {
                //if there is at least one non-multiplexed channel in rows that will be removed
                var nonMultiplexedChannels = (from DataGridViewRow r in rowsToRemove
                                              from c in mMessage.CanRows[r.Index].CanChannels
                                              where c.SignalType == CanBus.CanSignalTypes.Signal
                                              select c).ToList();

                // The button is disabled when every row is selected, so a row that stays always
                // exists to take these channels.
                if (nonMultiplexedChannels.Any())
                {
                    //move the non-multiplexed channels to the row that is not deleted
                    CanRowDummy newHome = mMessage.CanRows[
                        this.dgvCanOutTable.Rows.Cast<DataGridViewRow>()
                        .First(dgv => !rowsToRemove.Contains(dgv)).Index];
                    foreach (var channel in nonMultiplexedChannels)
                    {
                        // Single expects each channel to sit in exactly one row.
                        CanRowDummy currentHome = mMessage.CanRows.Single(r => r.CanChannels.Contains(channel));

                        currentHome.CanChannels.Remove(channel);
                        newHome.CanChannels.Add(channel);
                    }
                }

                foreach (var row in rowsToRemove)
                {
                    mMessage.CanRows.RemoveAt(row.Index);
                }
            }

            UpdateUI(true);
            DgvCanOutTableSelectionChanged(sender, e);
        }

        /// <summary>
        /// Edits the channel selected in the table; any other selection is ignored.
        /// </summary>
        private void TsbEdit_Click(object sender, EventArgs e)
        {
            var currentChannel = this.dgvCanOutTable.SelectedElement as CanChannelDummy;
            if (null == currentChannel)
            {
                return;
            }
            EditElement(currentChannel);
        }

        /// <summary>
        /// Edits the channel in the first selected row. The DLC is copied to the working message
        /// first so the channel dialog sees the current value. Returns false on cancel, where
        /// CreateOrEdit has already disposed the dialog.
        /// </summary>
        internal bool EditElement(CanChannelDummy canOut)
        {
            CanRowDummy row = (CanRowDummy)dgvCanOutTable.SelectedRows[0].Tag;
            mMessage.DLC = (byte)nudDLC.Value;
            ICanOutBaseDlg dlg = CreateOrEdit(this, ((IDeviceDynConfig)mContainer.getDevice()), canOut.SourceType, mMessage, row, canOut);
            if (dlg == null)
            {
                return false;
            }
            // The channel takes its new settings from the dialog before the dialog is disposed.
            canOut.Update(dlg);
            dlg.Dispose();
            this.UpdateUI();
            return true;
        }

        /// <summary>
        /// Removes the selected channel from the first selected row, then rebuilds the table and
        /// toolbar.
        /// </summary>
        private void TsbDelete_Click(object sender, EventArgs e)
        {
            if (!(this.dgvCanOutTable.SelectedElement is CanChannelDummy canOut))
            {
                return;
            }
            CanRowDummy row = this.dgvCanOutTable.SelectedRows.Count > 0 ? this.dgvCanOutTable.SelectedRows[0].Tag as CanRowDummy : null;

            row?.CanChannels.Remove(canOut);

            this.UpdateUI(true);
            // Passing a null element disables edit and delete, since no channel is selected any
            // more.
            CanOutTableOnChannelSelect(dgvCanOutTable, new CanOutTable.CanOutSelectArgs(null));
        }

        /// <summary>
        /// Always rebuilds the table from its message; the toolbar part runs only when asked.
        /// </summary>
        private void UpdateUI(bool updateToolbar = false)
        {
            this.dgvCanOutTable.initialize();

            if (!updateToolbar)
            {
                return;
            }

            // The checksum item is disabled while any channel in any row is a checksum, so a
            // message holds at most one. With mMessage still null it stays enabled.
            bool hasChecksum = mMessage?.CanRows.FirstOrDefault(x => x.CanChannels.FirstOrDefault(y => y.SourceType.Equals(CANOutChannelSourceType.Checksum)) != null) != null;
            this.tsmiAddChecksum.Enabled = !hasChecksum;
        }

        /// <summary>
        /// Stores the bit-index order in the application settings and redraws the table with it.
        /// </summary>
        private void TsbBitIndexInvertedClick(object sender, EventArgs e)
        {
            RcSettings.Default.CANOutBitIndexInverted = this.tsbBitIndexInverted.Checked;
            this.dgvCanOutTable.Invalidate();
        }

        /// <summary>
        /// Unsubscribes itself while running because it may set Checked back to true, and
        /// subscribes again in finally. Turning the multiplexer off is refused, with a warning,
        /// when there is more than one row and any multiplexed channel.
        /// </summary>
        private void GrpMultiplexerCheckedChanged(object sender, EventArgs e)
        {
            grpMultiplexer.CheckedChanged -= GrpMultiplexerCheckedChanged;
            try
            {
                try
                {
                    grpMultiplexer.SuspendDrawing();
                    bool moreThanZeroRows = this.dgvCanOutTable.Message.CanRows.Count > 1;
                    bool hasMultiplexedChannels = this.dgvCanOutTable.Message.CanRows.SelectMany(r => r.CanChannels).Any(c => c.SignalType == CanBus.CanSignalTypes.MultiplexedSignal);

                    if (!grpMultiplexer.Checked & moreThanZeroRows && hasMultiplexedChannels)
                    {
                        grpMultiplexer.Checked = true;
                        TaskDialog.MessageBox(
                            this,
                            Application.ProductName,
                            Resources.strCanOutMuxRemoveNotAllowedTitle,
                            Resources.strCanOutMuxRemoveNotAllowedDesc,
                            TaskDialogButtons.OK,
                            SysIcons.Warning);
                        return;
                    }
                }
                finally
                {
                    grpMultiplexer.ResumeDrawing(true);
                }
                // The table's message is updated even when mMessage is still null.
                this.dgvCanOutTable.Message.UseRowCounter = grpMultiplexer.Checked;

                if (mMessage != null)
                {
                    // The working config is rebuilt from the controls when on and cleared when
                    // off.
                    mMessage.MultiplexerConfig = !grpMultiplexer.Checked ?
                                                       null :
                                                       new CanMessage.CanOutMultiplexerConfig(muxRepresentation, (byte)nudMultiplexerStart.Value, (byte)nudMultiplexerLength.Value, (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex);
                    // Multiplexed channels are taken out of their rows; then the channels of every
                    // row after the first are moved into the first row and retyped as Signal, and
                    // those rows are removed.
                    if (!grpMultiplexer.Checked)
                    {
                        // move all multiplexted channels to the first row and delete the other rows if muxed is turned off
                        var multiplexedChannels = (from row in mMessage.CanRows
                                                   from channel in row.CanChannels
                                                   where channel.SignalType == CanBus.CanSignalTypes.MultiplexedSignal
                                                   select new { row, channel }).ToList();
                        foreach (var channel in multiplexedChannels)
                        {
                            channel.row.CanChannels.Remove(channel.channel);
                        }

                        var rowsToRemove = mMessage.CanRows.Skip(1).ToList();
                        var channelsToMove = from row in rowsToRemove
                                             from channel in row.CanChannels
                                             select new { channel, row };
                        var firstRow = mMessage.CanRows.First();
                        foreach (var channel in channelsToMove.ToList())
                        {
                            channel.row.CanChannels.Remove(channel.channel);
                            firstRow.CanChannels.Add(channel.channel);
                            channel.channel.SignalType = CanBus.CanSignalTypes.Signal;
                        }
                        foreach (var row in rowsToRemove)
                        {
                            mMessage.CanRows.Remove(row);
                        }
                    }
                }
                UpdateUI();

                // New rows can only be added while the multiplexer is on.
                this.tsbAddRow.Enabled = grpMultiplexer.Checked;
            }
            finally
            {
                grpMultiplexer.CheckedChanged += GrpMultiplexerCheckedChanged;
            }
        }

        /// <summary>
        /// The trigger channel and edge controls are enabled only for the event grid.
        /// </summary>
        private void CmbGridSelectedIndexChanged(object sender, EventArgs e)
        {
            var enabled = cmbGrid.SelectedItem.Equals(EnumDesc.GetDescription(CanMessage.GridTypes._Event));
            this.lblTriggerChannel.Enabled = enabled;
            this.cmbTriggerChannel.Enabled = enabled;
            this.lblTriggerOn.Enabled = enabled;
            this.cmbEdge.Enabled = enabled;
            this.lblTriggerOnUnit.Enabled = enabled;
        }

        /// <summary>
        /// Only IPlatform devices get entries: boolean input channels except master-device ones, an
        /// empty entry, and two items that create a new condition. Other devices get an empty list.
        /// </summary>
        private void FillTriggerChannel()
        {
            var items = new List<object>();
            var moreImageItems = new List<ClickListItem>();

            if (mContainer.getDevice() is IPlatform platform)
            {
                items.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true).ToArray());
                //new dummy item as cancel function
                items.Add(string.Empty);

                moreImageItems.Add(new ClickListItem(Resources.strAddCondition, AddCondition, cmbTriggerChannel, Resources.add_condition_channel));
                moreImageItems.Add(new ClickListItem(Resources.strAddConditionCombination, AddConditionCombination, cmbTriggerChannel, Resources.add_condition_channel));
            }
            this.cmbTriggerChannel.fillItemList(items, moreImageItems.ToArray());
        }

        /// <summary>
        /// Creates a pinless condition source owned by the parent form; null means it was
        /// cancelled. The list is refilled so the new channel is an item, then selected.
        /// </summary>
        private void AddCondition(object sender, EventArgs e)
        {
            if (!(mContainer.getDevice() is IPlatform platform))
            {
                return;
            }
            var source = platform.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);
            if (null == source)
            {
                return;
            }

            this.FillTriggerChannel();
            this.cmbTriggerChannel.SelectedItem = source.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Same as AddCondition, but creates a condition combination.
        /// </summary>
        private void AddConditionCombination(object sender, EventArgs e)
        {
            if (!(mContainer.getDevice() is IPlatform platform))
            {
                return;
            }

            var source = platform.addPinlessSource<ConditionSourceCombination>(this.ParentForm);
            if (null == source)
            {
                return;
            }

            this.FillTriggerChannel();
            this.cmbTriggerChannel.SelectedItem = source.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Asks the selected element to edit itself and repaints the combo when that reports a
        /// change; the empty entry is not a BoxElement and is ignored.
        /// </summary>
        private void CmbTriggerChannelEditButtonClicked(object sender, EventArgs e)
        {
            if (!(sender is ComboBoxEdit cmb))
            {
                return;
            }

            if ((cmb.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
            {
                cmb.Refresh();
            }
        }

        /// <summary>
        /// Runs only while the working message has a multiplexer config, and only when the mode
        /// really changes. The start and length handlers are detached so their limits do not act on
        /// half-converted values.
        /// </summary>
        private void CmbMultiplexerRepresentationSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mMessage != null && this.mMessage.MultiplexerConfig != null)
            {
                BitOrByteType pBit = (BitOrByteType)cmbMultiplexerRepresentation.SelectedIndex;
                if (muxRepresentation == pBit)
                    return;

                muxRepresentation = pBit;

                try
                {
                    this.nudMultiplexerStart.ValueChanged -= NudMultiplexerStart_ValueChanged;
                    this.nudMultiplexerLength.ValueChanged -= NudMultiplexerLength_ValueChanged;
                    switch (muxRepresentation)
                    {
                        case BitOrByteType.BYTE:
                            // Bit to byte divides by 8 and keeps a length of at least 1, e.g.
                            // start 12, length 4 becomes start 1, length 1.
                            this.nudMultiplexerStart.Value = (int)this.nudMultiplexerStart.Value >> 3;
                            this.nudMultiplexerLength.Value = (int)this.nudMultiplexerLength.Value >> 3 < 1 ? 1 : (int)this.nudMultiplexerLength.Value >> 3;
                            this.nudMultiplexerStart.Maximum = 7;
                            this.nudMultiplexerLength.Maximum = 4;
                            break;
                        case BitOrByteType.BIT:
                            // The maxima are raised first so the multiplied values fit; byte to
                            // bit multiplies by 8 and clamps, e.g. start 7 becomes 56 and length 4
                            // becomes 32.
                            this.nudMultiplexerStart.Maximum = 63;
                            this.nudMultiplexerLength.Maximum = 32;
                            this.nudMultiplexerLength.Value = this.nudMultiplexerLength.Value * 8 > this.nudMultiplexerLength.Maximum ? this.nudMultiplexerLength.Maximum : this.nudMultiplexerLength.Value * 8;
                            this.nudMultiplexerStart.Value = this.nudMultiplexerStart.Value * 8 > this.nudMultiplexerStart.Maximum ? this.nudMultiplexerStart.Maximum : this.nudMultiplexerStart.Value * 8;
                            break;
                    }
                }
                finally
                {
                    this.nudMultiplexerStart.ValueChanged += NudMultiplexerStart_ValueChanged;
                    this.nudMultiplexerLength.ValueChanged += NudMultiplexerLength_ValueChanged;
                }
                // A new config object replaces the old one with the converted values.
                this.mMessage.MultiplexerConfig = new CanMessage.CanOutMultiplexerConfig(muxRepresentation, (byte)this.nudMultiplexerStart.Value, (byte)this.nudMultiplexerLength.Value, (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex);
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Keeps start plus length within 64 bits or 8 bytes. When over, start is set back to the
        /// limit minus the length, e.g. length 16 and start 50 in bit mode give 48; that assignment
        /// raises this handler again, which then stores the value.
        /// </summary>
        private void NudMultiplexerStart_ValueChanged(object sender, EventArgs e)
        {
            if (this.mMessage != null && this.mMessage.MultiplexerConfig != null)
            {
                int muxStartMax = muxRepresentation == BitOrByteType.BIT ? 64 : 8;

                if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > muxStartMax)
                {
                    decimal normalizedValue = (decimal)muxStartMax - nudMultiplexerLength.Value;
                    // If the length alone is above the limit, the fallback uses the length divided
                    // by 8 instead.
                    if (normalizedValue < decimal.Zero)
                        normalizedValue = muxStartMax - ((int)nudMultiplexerLength.Value >> 3);
                    nudMultiplexerStart.Value = normalizedValue > nudMultiplexerStart.Maximum ? nudMultiplexerStart.Minimum : normalizedValue;
                    return;
                }

                this.mMessage.MultiplexerConfig.StartPosition = (byte)this.nudMultiplexerStart.Value;

                this.UpdateUI();
            }
        }

        /// <summary>
        /// Gives the selected rows consecutive counter values in index order starting at the
        /// field's value, e.g. 4 on three rows gives 4, 5 and 6.
        /// </summary>
        private void NudMultiplexerValue_ValueChanged(object sender, EventArgs e)
        {
            var rows = (from DataGridViewRow dgv in this.dgvCanOutTable.SelectedRows
                        orderby dgv.Index
                        select (CanRowDummy)dgv.Tag);
            if (this.mMessage != null && this.mMessage.MultiplexerConfig != null)
            {
                uint offset = (uint)nudMultiplexerValue.Value;
                foreach (CanRowDummy row in rows)
                {
                    row.RowCounterValue = offset;
                    offset++;
                }
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Cuts the length to the limit minus the start, e.g. start 40 and length 32 in bit mode
        /// become 24; the Tag keeps the value before cutting.
        /// </summary>
        private void NudMultiplexerLength_ValueChanged(object sender, EventArgs e)
        {
            int muxLengthMax = muxRepresentation == BitOrByteType.BIT ? 64 : 8;
            nudMultiplexerLength.Tag = (int)nudMultiplexerLength.Value;
            if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > muxLengthMax)
            {
                // Setting Value raises this handler again with the cut value.
                nudMultiplexerLength.Value = muxLengthMax - nudMultiplexerStart.Value;
            }
            if (this.mMessage != null)
            {
                this.mMessage.MultiplexerConfig.DataLength = (byte)this.nudMultiplexerLength.Value;
                this.UpdateUI();
            }
        }

        /// <summary>
        /// The endian index is cast straight to the byte order stored in the working config.
        /// </summary>
        private void CmbMultiplexerEndian_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mMessage != null && this.mMessage.MultiplexerConfig != null)
            {
                this.mMessage.MultiplexerConfig.ByteOrder = (A2L.ByteOrders)cmbMultiplexerEndian.SelectedIndex;

                this.UpdateUI();
            }
        }

        /// <summary>
        /// Deleting rows needs at least one but not all rows selected, so one row always remains.
        /// The value field is set with its handler detached so that showing a value does not
        /// renumber the selected rows.
        /// </summary>
        private void DgvCanOutTableSelectionChanged(object sender, EventArgs e)
        {
            this.tsbDeleteRows.Enabled = this.dgvCanOutTable.SelectedRows.Count > 0 && this.dgvCanOutTable.SelectedRows.Count < this.dgvCanOutTable.RowCount;

            CanRowDummy firstSelectedRow = (
                from DataGridViewRow row in this.dgvCanOutTable.SelectedRows orderby row.Index select (CanRowDummy)row.Tag)
                .FirstOrDefault();
            if (null != firstSelectedRow)
            {
                nudMultiplexerValue.ValueChanged -= NudMultiplexerValue_ValueChanged;
                try
                {
                    nudMultiplexerValue.Value = firstSelectedRow.RowCounterValue;
                }
                finally
                {
                    nudMultiplexerValue.ValueChanged += NudMultiplexerValue_ValueChanged;
                }
            }
        }


        /// <summary>
        /// Opens the dialog that matches the source type as a modal child of wnd; linked and
        /// checksum dialogs also get the device. On OK the dialog is returned undisposed for the
        /// caller to read and dispose; otherwise it is disposed and null is returned.
        /// </summary>
        internal static ICanOutBaseDlg CreateOrEdit(IWin32Window wnd, IDeviceDynConfig device, CANOutChannelSourceType sourceType, CanMessageDummy message, CanRowDummy canRow, CanChannelDummy canOut = null)
        {
            ICanOutBaseDlg dlg;
            switch (sourceType)
            {
                case CANOutChannelSourceType.Linked:
                    dlg = new FrmCanOutChannel(device, message, canRow, canOut);
                    break;
                case CANOutChannelSourceType.Constant:
                    dlg = new FrmCanOutConstant(message, canRow, canOut);
                    break;
                case CANOutChannelSourceType.Counter:
                    dlg = new FrmCanOutCounter(message, canRow, canOut);
                    break;
                case CANOutChannelSourceType.Checksum:
                    dlg = new FrmCanOutChecksum(device, message, canRow, canOut);
                    break;
                default:
                    // Any source type not listed above throws.
                    throw new NotImplementedException(sourceType.ToString());
            }
            if (DialogResult.OK == ((Form)dlg).ShowDialog(wnd))
            {
                return dlg;
            }
            dlg.Dispose();
            return null;
        }

        /// <summary>
        /// The clicked item's Tag, set in the constructor, gives the channel type; the channel goes
        /// into the first selected row. The DLC is copied to the working message so the dialog sees
        /// the current value.
        /// </summary>
        private void tsbAddCanOut_Click(object sender, EventArgs e)
        {
            CANOutChannelSourceType sourceType = (CANOutChannelSourceType)((ToolStripItem)sender).Tag;
            CanRowDummy row = dgvCanOutTable.SelectedRows.Count > 0 ? dgvCanOutTable.SelectedRows[0].Tag as CanRowDummy : null;
            IDeviceDynConfig canDev = (IDeviceDynConfig)mContainer.getDevice();
            mMessage.DLC = (byte)nudDLC.Value;
            ICanOutBaseDlg dlg = CreateOrEdit(this, canDev, sourceType, mMessage, row);
            if (dlg == null)
            {
                return;
            }
            // The new channel is built from the dialog before the dialog is disposed.
            row.CanChannels.Add(new CanChannelDummy(dlg));
            dlg.Dispose();
            // Adding a checksum disables the checksum item; UpdateUI(true) then works this out
            // again from all rows.
            tsmiAddChecksum.Enabled = sourceType != CANOutChannelSourceType.Checksum;
            UpdateUI(true);
        }

        /// <summary>
        /// Header cells have index -1 and are ignored; any other cell opens the edit dialog for the
        /// selected channel.
        /// </summary>
        private void DgvCanOutTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            TsbEdit_Click(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Row headers show the 1-based row number, e.g. row index 0 shows "1"; setting Handled
        /// stops the default header painting.
        /// </summary>
        private void DgvCanOutTable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == -1
                && e.RowIndex > -1)
            {
                e.PaintBackground(e.CellBounds, true);
                using (SolidBrush b = new SolidBrush(dgvCanOutTable.ForeColor))
                using (var format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.CellStyle.Font, b, e.CellBounds, format);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clearing removes every error mark, including a name error, so that only the current CAN
        /// ID result is shown.
        /// </summary>
        private void CanIdValueChanged(object sender, EventArgs e)
        {
            eprCanOutMsg.Clear();
            IsCanIdValid();
        }

        /// <summary>
        /// Trimmed on leave so that surrounding spaces never reach validation or the model.
        /// </summary>
        private void txtChannelName_Leave(object sender, EventArgs e)
        {
            this.txtChannelName.Text = this.txtChannelName.Text.Trim();
        }

        /// <summary>
        /// Checks in order: the container's CAN ID checker, the platform's reserved IDs, the
        /// message's own stored ID, then other messages in the container. Each failure puts its
        /// message on the ID field and returns false.
        /// </summary>
        private bool IsCanIdValid()
        {
            uint newCanId = BoxElement.buildRawCANId((uint)nudCanId.Value, chkExtended.Checked);

            if (!this.canOutCheck.CheckCanIDs(newCanId, out string errorMessage))
            {
                this.eprCanOutMsg.SetError(this.nudCanId, errorMessage);
                return false;
            }

            if (platform.IsReservedCANId(newCanId))
            {
                this.eprCanOutMsg.SetError(nudCanId, Resources.strCANIdReserved);
                return false;
            }

            // A new message has no stored ID, so the all-ones value makes this shortcut apply only
            // to a message already in the container.
            uint orgId = mOrgMessage.Parent != null ? mOrgMessage.getRawCANId() : 0xFFFFFFFF;
            if (newCanId == orgId)
            {
                //the original can-out message is intersecting itself, so continue.
                return true;
            }

            List<CanMessage> intersectingMessages = mContainer.getDirectBoxElementList<CanMessage>();

            for (int i = intersectingMessages.Count - 1; i >= 0; i--)
            {
                CanMessage message = intersectingMessages[i];
                // Another message with the same ID blocks this one only when it cannot be
                // overwritten and the CAN-out version is below 4.
                if (newCanId == message.getRawCANId() && !message.IsOverwritePossible(out _) && CanOutVersion < 4)
                {
                    eprCanOutMsg.SetError(nudCanId, Resources.strCANIdInUse);
                    return false;
                }
            }

            return true;
        }
    }
}
