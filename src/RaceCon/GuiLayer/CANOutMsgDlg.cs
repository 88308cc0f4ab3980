/*
 * Edits one CAN-out message in a two-page dialog and turns the edits into undoable model commands.
 * The first page holds the message fields: name, description, bus, frame type, ID, extended flag,
 * DLC, grid, and the trigger with its edge. The second page holds the signal list, the bit-layout
 * control and a per-source-type settings panel. The OK-typed button reads Next and only switches
 * pages; the right-hand button closes the dialog with OK. The caller then reads GetChangeSet,
 * which diffs the dialog state against the model. While code fills controls, the shared InInit
 * flag makes the change handlers return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using Message = GardeVik.CANMsgCtrl.Signal;
using SignalFlags = GardeVik.CANMsgCtrl.SignalFlags;
using ByteOrders = RaceCon.A2L.ByteOrders;

namespace RaceCon.GuiLayer
{
    public sealed partial class CANOutMsgDlg : CANBaseMsgDlg
    {
        #region Static
        /// <summary>
        /// Classic CAN payload lengths, 0 to 8 bytes, offered in cmbDLC when the frame type is not
        /// FD.
        /// </summary>
        static IEnumerable<byte> DLCs = new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// FD payload lengths: the classic list plus the larger FD sizes.
        /// cmbFrameType_SelectionChangeCommitted switches cmbDLC between this list and DLCs.
        /// </summary>
        static IEnumerable<byte> DLCFDs = DLCs.Concat(new byte[] { 10, 12, 16, 20, 24, 32, 48, 64 });
        #endregion

        #region Attributes
        /// <summary>
        /// Null when the dialog creates a new message. CheckMsgPage, AddMessageOverrides,
        /// CheckForDeleteMessage and GetChangeSet each branch on it.
        /// </summary>
        readonly CanMessage mMsg;
        /// <summary>
        /// Channel to preselect on the signal page. When it is set and the message page validates,
        /// OnHandleCreated opens the dialog on the signal page.
        /// </summary>
        readonly CanOutChannel mCanOut;
        /// <summary>
        /// CAN-out version reported by the platform. Frame type shows only above 4; the counter and
        /// checksum items and the DLC controls show from 4; the duplicate-ID error applies only
        /// below 4.
        /// </summary>
        readonly int Version;
        /// <summary>
        /// Validator that CheckMsgPage asks whether a raw CAN ID is allowed on this container.
        /// </summary>
        readonly CanOutCheck canOutCheck;
        /// <summary>
        /// One settings panel per source type, built once and swapped into pnlCfg for the selected
        /// signal. The multiplexer has no entry, so its selection hides pnlCfg instead. Panels not
        /// currently shown are outside the control tree, which is why Dispose frees them itself.
        /// </summary>
        readonly Dictionary<CANOutType, FrmCanOutBase> SpecificControls = new Dictionary<CANOutType, FrmCanOutBase>();
        #endregion

        #region Construction
        /// <summary>
        /// Only builds the designer layout; the public constructor chains to it before filling the
        /// controls.
        /// </summary>
        CANOutMsgDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// msg null creates a new message; canOut names a channel of msg to open on the signal
        /// page.
        /// </summary>
        public CANOutMsgDlg(CanOutChannelContainer container, CanMessage msg = null, CanOutChannel canOut = null)
          : this()
        {
            // Raised for the whole constructor so that setting values below does not run the
            // guarded change handlers. Cleared again at the end.
            InInit = true;
            // The OK-typed button leads to the signal page (Dlg_ButtonClicked), so it reads Next; the
            // right-hand one ends the dialog and reads OK.
            getButton(ButtonsType.OK).DialogResult = DialogResult.None;
            // The OK-typed button keeps DialogResult.None so a click only reaches
            // Dlg_ButtonClicked; the right-hand button is the one that closes with OK.
            getButton(ButtonsType.RIGHT).DialogResult = DialogResult.OK;
            SetButtonText(ButtonsType.OK, Resources.strNext);
            SetButtonText(ButtonsType.RIGHT, Resources.strOk);

            mContainer = container;
            // The check object and the version are both read after mContainer is set, because the
            // check is built for that container.
            canOutCheck = platform.getCanOutCheck(mContainer);
            Version = platform.GetCanOutVersion();
            mMsg = msg;
            mCanOut = canOut;

            // The minimum size is the layout size plus one scroll-bar width on each axis, so the
            // scrolling panels fit without clipping.
            this.Size = MinimumSize = new System.Drawing.Size(730 + SystemInformation.VerticalScrollBarWidth,
              623 + SystemInformation.VerticalScrollBarWidth);

            // Every panel reports edits through DataChanged, which SpecificCtrl_DataChanged turns
            // into refreshed start and length fields and a redrawn layout.
            SpecificControls[CANOutType.Linked] = new FrmCanOutChannel(platform);
            SpecificControls[CANOutType.Constant] = new FrmCanOutConstant();
            SpecificControls[CANOutType.Counter] = new FrmCanOutCounter();
            SpecificControls[CANOutType.Checksum] = new FrmCanOutChecksum(platform, Version);
            foreach (var it in SpecificControls.Values)
                it.DataChanged += SpecificCtrl_DataChanged;

            cmbBus.Items.AddRange(GetAvailableBusses<CanOutChannelContainer>(true));
            // Preselects the bus that owns the container passed in, so an unchanged bus yields no
            // CmdMoveNode in GetChangeSet.
            cmbBus.SelectedItem = mContainer.Parent;

            cmbFrameType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FrameType)));

            // The FD choice needs both a version above 4 and a bus that supports FD; otherwise the
            // combo stays on its current entry.
            lblFrameType.Visible = cmbFrameType.Visible = Version > 4;
            cmbFrameType.Enabled = bus.IsFDSupported;

            cmbEdge.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(EdgeType)));
            // cmbEdge is read back by index cast to EdgeType, so its items must stay in enum
            // order.
            cmbEdge.SelectedIndex = 0;

            //The second to last grid type is not used for Config
            var GridTypes = new List<string>(EnumDesc.GetDescriptionArray(typeof(CanMessage.GridTypes)));
            // Removing an entry is harmless to the grid property, which maps the selected
            // description text back to the enum rather than using the index.
            GridTypes.RemoveAt(GridTypes.Count - 2);
            cmbGrid.Items.AddRange(GridTypes.ToArray());
            // New messages default to the 100 grid; the edit branch below overrides this.
            cmbGrid.SelectedItem = CanMessage.GridTypes._100.GetDescription();

            tbName.Text = Resources.strCanOutMessageDefaultName;
            var lblLength = lblDLC;
            var cmbLenght = cmbDLC;
            var lblLengthU = lblDLCU;
            // The counter and checksum menu items and the DLC label, combo and unit share one
            // visibility rule: shown from version 4 on.
            tsmiAddCnt.Visible = tsmiAddCheck.Visible = lblLengthU.Visible = lblLength.Visible = cmbLenght.Visible = Version >= 4;
            btnAdd.Image = Resources.canoutChnAdd;
            tsmiAddConst.Image = Resources.canoutConstAdd;
            tsmiAddCnt.Image = Resources.canoutCtrAdd;
            tsmiAddCheck.Image = Resources.canoutChkAdd;
            tsmiAddMux.Image = Resources.canoutMuxAdd;

            // Stays disabled until lbSignals_SelectedIndexChanged loads a selected signal.
            gbSignal.Enabled = false;

            // The byteOrder property casts the selected index to ByteOrders, and
            // lbSignals_SelectedIndexChanged writes 1 for little endian and 0 for big. The
            // ByteOrderUI descriptions must therefore follow that order.
            cmbEndian.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ByteOrderUI)));
            var representation = EnumDesc.GetDescriptionArray(typeof(BitOrByteType));

            cmbRepresentation.Items.AddRange(representation);
            cmbRepresentation.SelectedIndex = 0;
            // Here this.representation is the property that reads cmbRepresentation, not the local
            // string array above. SetMaximum runs before nudLen gets a value so that value is in
            // range.
            SetMaximum(UseFD, this.representation, nudStart, nudLen);
            nudLen.Value = 1;

            // The spinner accepts any value; CheckAll and CheckSignalMuxLimit enforce the real
            // ceiling, which comes from the multiplexer length.
            nudMuxValue.Maximum = long.MaxValue;

            if (msg != null)
            {
                Text = Resources.strEditCanOutMsg;

                tbName.Text = msg.Name;
                tbDescription.Text = msg.Description;

                cmbGrid.SelectedItem = msg.Grid.GetDescription();
                // Called by hand because setting SelectedItem in code does not raise
                // SelectionChangeCommitted. It enables the trigger controls for event grids and
                // refreshes the button states.
                cmbGrid_SelectionChangeCommitted(cmbGrid, EventArgs.Empty);

                if (msg.Grid == CanMessage.GridTypes._Event)
                {
                    // Fills the trigger list first, because a saved trigger can only be selected
                    // once it is among the items.
                    cmbTrigger_DropDown(cmbTrigger, EventArgs.Empty);
                    cmbTrigger.SelectedItem = msg.getRefElement<Channel>();
                    cmbEdge.SelectedItem = msg.Edge.GetDescription();
                }

                // Order matters: the handler rebuilds the DLC list for the frame type before the
                // saved DLC is selected from it.
                cmbFrameType.SelectedIndex = (int)msg.FrameType;
                cmbFrameType_SelectionChangeCommitted(cmbFrameType, EventArgs.Empty);

                cmbDLC.SelectedItem = msg.DLC;
                chkExtended.Checked = msg.ExtendedCanId;
                // Maximum is set before Value because a classic maximum of 0x7ff would reject an
                // extended ID. Id_Changed returns early under InInit, so it cannot do this here.
                nudId.Maximum = chkExtended.Checked ? 0x1fffffff : 0x7ff;
                nudId.Value = msg.CanId;

                var messages = new List<Message>();
                // A multiplexer layout is rebuilt only when the message uses the row counter.
                var muxConfig = msg.UseRowCounter ? msg.MultiplexerConfig : null;
                if (muxConfig != null)
                {
                    var flags = SignalFlags.None;
                    if (muxConfig.Representation == BitOrByteType.BYTE)
                        flags |= SignalFlags.ByteAligned;
                    if (muxConfig.ByteOrder == ByteOrders.LittleEndian)
                        flags |= SignalFlags.LittleEndian;

                    // The multiplexer becomes a nameless signal with mux value -2, the same value
                    // btnAdd_Click gives a new multiplexer. The layout control works in bits, and
                    // CreateMuxer divides byte-aligned values by 8 on the way back.
                    messages.Add(new Message(string.Empty, GetBitValue(muxConfig.Representation, muxConfig.StartPosition), (byte)GetBitValue(muxConfig.Representation, muxConfig.DataLength), -2, flags));
                }

                // Gathers channels from the message and its rows; BuildSignal recovers each row's
                // mux value from the parent CanRow.
                messages.AddRange(msg.getBoxElementList<CanOutChannel>().Select(x => BuildSignal(x)));
                ctrlMsg.AddSignals(messages, false);

                UpdateSignalList(lbSignals, ctrlMsg.Signals, false);
            }
            else
            {
                // Derives the title for a new message from the edit title by word replacement, so
                // both titles share one resource string.
                Text = Resources.strEditCanOutMsg.Replace("Edit", "New");

                // For a new message, Enter presses Next and moves to the signal page instead of
                // finishing the dialog.
                getButton(ButtonsType.RIGHT).NotifyDefault(false);
                var okBtn = getButton(ButtonsType.OK);
                okBtn.NotifyDefault(true);
                AcceptButton = okBtn;

                nudId.Maximum = 0x7ff;
                cmbFrameType.SelectedIndex = 0;
                cmbFrameType_SelectionChangeCommitted(cmbFrameType, EventArgs.Empty);

                // 8 appears in both DLC lists, so the default holds for classic and FD frames.
                cmbDLC.SelectedItem = (byte)8;
            }

            InInit = false;
        }
        #endregion

        #region Protected
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Opens on the signal page only if the caller named a channel and the message page
            // already validates. SwitchPage also sets the initial button states.
            SwitchPage(CheckMsgPage() && mCanOut != null);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cleared after the base call so only the DLC question below can keep the form open.
            e.Cancel = false;

            if (DialogResult != DialogResult.OK)
                return;

            // Bytes touched by the furthest-reaching signal, rounded up. For example,
            // start 56 and length 8 give 64 / 8 = 8, and start 60 and length 8 give 9.
            var maxByteDataLength = ctrlMsg.Signals.Count > 0 ? ctrlMsg.Signals.Max(x => (x.Start + x.Len + 7) / 8) : 0;
            var DLC = (byte)cmbDLC.SelectedItem;

            // Answering No cancels the close so the user can raise the DLC or move signals; Yes
            // closes with the shorter DLC.
            if (maxByteDataLength > DLC && DialogResult.No ==
                TaskDialog.MessageBox(this, Application.ProductName, string.Format(Resources.strDLCWarnMain, DLC, maxByteDataLength),
                Resources.strDLCWarnDesc, TaskDialogButtons.YesNo))
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Finds other messages on the target bus with the same raw ID that allow overwriting, and
        /// queues their removal if the user agrees.
        /// </summary>
        void AddMessageOverrides(IList<ICmd> cmdList, CanOutChannelContainer bus)
        {
            var rawCANId = GetId();

            bool? answer = null;
            //Ask user only once about overwriting
            var overwriteMsgs = bus.getDirectBoxElementList<CanMessage>().Where(x => x != mMsg && x.getRawCANId() == rawCANId && x.IsOverwritePossible());
            foreach (var m in overwriteMsgs)
            {
                var mainText = string.Format(Resources.strMsgOverwriteMain, m.CanIdToHex);
                // Only the first match shows the prompt; its answer is reused for every later
                // match through answer.
                if (answer == null && DialogResult.Yes == TaskDialog.MessageBox(mainText, Resources.strMsgOverwriteInstruction))
                    answer = true;

                answer ??= false;

                if (answer.Value)
                    cmdList.Add(new CmdRemoveNode(m, m.Parent));
            }

            // GetChangeSet passes an empty list, so a non-zero count here means at least one
            // removal was queued.
            if (cmdList.Count > 0)
                MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strInfoCanOutMsgOverwritten, overwriteMsgs.First().CanIdToHex));
        }

        /// <summary>
        /// Determines if message should be deleted based on user's decision if no signals are configured yet.
        /// Does not do so per se but adds another command to the given list.
        /// </summary>
        bool CheckForDeleteMessage(List<ICmd> cmdList)
        {
            var rawCANId = GetId();
            var name = tbName.Text;
            // Counts only non-multiplexer signals, so a message holding just a multiplexer counts
            // as empty. For a new message nothing is removed, but true still stops GetChangeSet
            // from creating it.
            if (!ctrlMsg.Signals.Any(x => !x.IsMultiplexer) && DialogResult.Yes == TaskDialog.MessageBox(string.Format(Resources.strQueryDelete, name),
                string.Format(Resources.strQueryDeleteEmptyCanOut, CanMessage.CanIdToHexStr(rawCANId), name)))
            {
                if (mMsg != null)
                    cmdList.Add(new CmdRemoveNode(mMsg, mMsg.Parent));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Commands come out in this order: overwrite removals, the message add or its value
        /// changes, trigger links, new rows, channel adds and edits, row removals, then leftover
        /// channel removals. On an empty message that the user agrees to drop, only the removals
        /// are returned.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            var cmdList = new List<ICmd>();

            var bus = GetBus();

            AddMessageOverrides(cmdList, bus);

            if (CheckForDeleteMessage(cmdList))
                return cmdList;

            // cmsAdd_Opening allows a single multiplexer per message, so the first one found is
            // the only one.
            var muxSignal = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
            var muxer = CreateMuxer(muxSignal);

            var msg = mMsg;
            var trigger = cmbTrigger.SelectedItem as Channel;

            // A new message is only queued for adding; later commands in the list already target
            // this object, so the list must run in order.
            if (mMsg == null)
            {
                //Create new message with params
                msg = new CanMessage
                {
                    Name = tbName.Text,
                    Description = tbDescription.Text,
                    FrameType = (FrameType)cmbFrameType.SelectedIndex,
                    DLC = (byte)cmbDLC.SelectedItem,
                    CanId = (uint)nudId.Value,
                    ExtendedCanId = chkExtended.Checked,
                    Grid = grid,
                    Edge = (EdgeType)cmbEdge.SelectedIndex,
                    UseRowCounter = muxer != null,
                    MultiplexerConfig = muxer
                };
                cmdList.Add(new CmdAddNode(bus, msg));
            }
            else
            {
                // A changed bus moves the existing message instead of recreating it, which keeps
                // its children.
                if (bus != msg.Parent)
                    cmdList.Add(new CmdMoveNode(bus, msg));

                if (msg.Name != tbName.Text)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.Name), msg.Name, tbName.Text));

                if (msg.Description != tbDescription.Text)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.Description), msg.Description, tbDescription.Text));

                if (msg.CanId != (uint)nudId.Value)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.CanId), msg.CanId, (uint)nudId.Value));

                if (msg.ExtendedCanId != chkExtended.Checked)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.ExtendedCanId), msg.ExtendedCanId, chkExtended.Checked));

                var frameType = (FrameType)cmbFrameType.SelectedIndex;
                if (msg.FrameType != frameType)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.FrameType), msg.FrameType, frameType));

                var DLC = (byte)cmbDLC.SelectedItem;
                if (msg.DLC != DLC)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.DLC), msg.DLC, DLC));

                if (msg.Grid != grid)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.Grid), msg.Grid, grid));

                var edge = (EdgeType)cmbEdge.SelectedIndex;
                if (msg.Edge != edge)
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.Edge), msg.Edge, edge));

                if (msg.UseRowCounter != (muxer != null))
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.UseRowCounter), msg.UseRowCounter, muxer != null));

                // Equals also covers null on either side, such as a multiplexer added or removed.
                if (!Equals(msg.MultiplexerConfig, muxer))
                    cmdList.Add(new CmdValueChanged(msg, nameof(CanMessage.MultiplexerConfig), msg.MultiplexerConfig, muxer));
            }

            // Reads the existing trigger link of the message.
            var oldTrigger = msg.getRefElement<Channel>();
            switch (grid)
            {
                // CheckMsgPage requires a trigger for event grids, so trigger should be non-null
                // when this case builds a link.
                case CanMessage.GridTypes._Event:
                    //Set new trigger if it changed
                    if (trigger != oldTrigger)
                    {
                        if (oldTrigger != null)
                            cmdList.Add(new CmdRemoveLink(msg, oldTrigger));
                        cmdList.Add(new CmdAddLink(msg, trigger));
                    }
                    break;

                default:
                    //Delete existing triger
                    if (oldTrigger != null)
                        cmdList.Add(new CmdRemoveLink(msg, oldTrigger));
                    break;
            }

            /*
                rows dict is kind of a temporary structure.
                All childs of the message are compared with the added Signals in the controls.
                Rows to delete or overwrite are included in the changes.
            */
            var childRows = msg.getDirectBoxElementList<CanRow>();
            // Every existing channel starts marked for removal; CreateCanOut unmarks each one a
            // signal still uses.
            var childOutChannelsToDelete = msg.getBoxElementList<CanOutChannel>().ToHashSet();
            // Existing rows start marked for removal too and are unmarked below when some signal
            // keeps their mux value.
            var rowsToDelete = new List<CanRow>(childRows);

            // Mux value -1 stands for signals placed directly in the message; any other key is a
            // row-counter value. For example, signals with mux 0, 0 and 3 give keys 0 and 3, so
            // two rows.
            var canSignals = ctrlMsg.Signals.Where(x => !x.IsMultiplexer)
                                            .GroupBy(x => x.MuxValue)
                                            .ToDictionary(x => x.Key, x => x.ToList());
            foreach (var kvp in canSignals)
            {
                BoxElement row = null;

                //Get or create row
                if (kvp.Key == -1)
                    row = msg;
                else
                {
                    // An existing row with this counter value is reused, and its channels are
                    // diffed rather than recreated.
                    row = childRows.FirstOrDefault(x => x.RowCounterValue == kvp.Key);
                    if (row == null)
                    {
                        //No overwrite necessary - new row
                        childRows.Add(new CanRow(kvp.Key));

                        cmdList.Add(new CmdAddNode(msg, childRows.Last()));

                        row = childRows.Last();
                    }
                    else
                        rowsToDelete.Remove((CanRow)row);
                }

                //Get or create channel
                foreach (var signal in kvp.Value)
                {
                    // Passes the shared set so CreateCanOut can unmark reused channels.
                    cmdList.AddRange(CreateCanOut(row, signal, childOutChannelsToDelete));
                }
            }


            //rows itself
            rowsToDelete.ForEach(x => cmdList.Add(new CmdRemoveNode(x, x.Parent)));

            // Channels inside removed rows are dropped from the set and left to the row's own
            // CmdRemoveNode.
            childOutChannelsToDelete.RemoveWhere(x => rowsToDelete.Contains(x.Parent));
            // All with a lambda that always returns true visits every remaining channel, queuing
            // one removal each.
            childOutChannelsToDelete.All(x => { cmdList.Add(new CmdRemoveNode(x, x.Parent)); return true; });
            return cmdList;
        }

        /// <summary>
        /// Returns the commands that create or update the channel behind one signal. The signal's
        /// CanOut tag carries the settings, and its BaseChannel is null for signals not yet in the
        /// model. Layout bits become storage units: a byte-aligned signal at bit 16 with 16 bits is
        /// stored as start 2, length 2.
        /// </summary>
        static IEnumerable<ICmd> CreateCanOut(BoxElement parent, Message signal, HashSet<CanOutChannel> channelsToDelete)
        {
            var cmdList = new List<ICmd>();

            var tag = (CanOut)signal.Tag;
            // Any mux value of 0 or above marks a multiplexed signal; -1 marks a plain one.
            var signalType = signal.MuxValue >= 0 ? CanBus.CanSignalTypes.MultiplexedSignal : CanBus.CanSignalTypes.Signal;
            var representation = signal.IsByteAligned ? BitOrByteType.BYTE : BitOrByteType.BIT;
            var start = (ushort)(representation == BitOrByteType.BIT ? signal.Start : signal.Start / 8);
            var len = (byte)(representation == BitOrByteType.BIT ? signal.Len : signal.Len / 8);
            var byteOrder = signal.IsLittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian;

            var baseChannel = tag.BaseChannel;
            //Chanel does not exist yet
            if (baseChannel == null)
            {
                baseChannel = new CanOutChannel
                {
                    Name = signal.Name,
                    StartPosition = start,
                    DataLength = len,
                    Representation = representation,
                    ByteOrder = byteOrder,
                    SignalType = signalType,

                    SourceType = tag.SourceType,
                    RightShift = tag.RightShift,
                    ConstValue = tag.ConstValue,
                    ChecksumId = tag.ChecksumId,
                    CounterStart = tag.CounterStart,
                    CounterEnd = tag.CounterEnd,

                    ForceQuantization = tag.ForceQuantization,
                    Factor = tag.Factor,
                    Offset = tag.Offset,
                    Signed = tag.Signed
                };
                // The link is added after the channel itself, so the channel exists when the link
                // is applied.
                cmdList.Add(new CmdAddNode(parent, baseChannel));

                //Channel should be linked?
                if (tag.LinkedChannel != null)
                    cmdList.Add(new CmdAddLink(baseChannel, tag.LinkedChannel));
            }
            else //Overwrite existing channel
            {
                // The channel is still in use, so it is kept out of the final removal pass in
                // GetChangeSet.
                channelsToDelete.Remove(baseChannel); //Delete not anymore required channels later

                // A changed mux value can put the signal under another row; the channel is moved
                // rather than recreated.
                if (baseChannel.Parent != parent) //Row has changed
                    cmdList.Add(new CmdMoveNode(parent, baseChannel));

                if (signal.Name != baseChannel.Name)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.Name), baseChannel.Name, signal.Name));

                if (signalType != baseChannel.SignalType)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.SignalType), baseChannel.SignalType, signalType));

                if (representation != baseChannel.Representation)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.Representation), baseChannel.Representation, representation));

                if (start != baseChannel.StartPosition)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.StartPosition), baseChannel.StartPosition, start));

                if (len != baseChannel.DataLength)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.DataLength), baseChannel.DataLength, len));

                if (tag.SourceType != baseChannel.SourceType)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.SourceType), baseChannel.SourceType, tag.SourceType));

                if (tag.RightShift != baseChannel.RightShift)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.RightShift), baseChannel.RightShift, tag.RightShift));

                if (byteOrder != baseChannel.ByteOrder)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.ByteOrder), baseChannel.ByteOrder, byteOrder));

                if (tag.ConstValue != baseChannel.ConstValue)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.ConstValue), baseChannel.ConstValue, tag.ConstValue));

                if (tag.ChecksumId != baseChannel.ChecksumId)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.ChecksumId), baseChannel.ChecksumId, tag.ChecksumId));

                if (tag.CounterStart != baseChannel.CounterStart)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.CounterStart), baseChannel.CounterStart, tag.CounterStart));

                if (tag.CounterEnd != baseChannel.CounterEnd)
                    cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.CounterEnd), baseChannel.CounterEnd, tag.CounterEnd));

                // Scaling, sign and the linked source are compared only for linked channels; other
                // source types leave those stored values as they are.
                if (tag.SourceType == CANOutType.Linked)
                {
                    if (tag.ForceQuantization != baseChannel.ForceQuantization)
                        cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.ForceQuantization), baseChannel.ForceQuantization, tag.ForceQuantization));

                    if (tag.Factor != baseChannel.Factor)
                        cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.Factor), baseChannel.Factor, tag.Factor));

                    if (tag.Offset != baseChannel.Offset)
                        cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.Offset), baseChannel.Offset, tag.Offset));

                    if (tag.Signed != baseChannel.Signed)
                        cmdList.Add(new CmdValueChanged(baseChannel, nameof(CanOutChannel.Signed), baseChannel.Signed, tag.Signed));

                    var linkedCh = baseChannel.LinkedChannel;
                    // Changing the source removes the old link before adding the new one.
                    if (tag.LinkedChannel != linkedCh)
                    {
                        if (linkedCh != null)
                            cmdList.Add(new CmdRemoveLink(baseChannel, linkedCh));
                        cmdList.Add(new CmdAddLink(baseChannel, tag.LinkedChannel));
                    }
                }
            }

            return cmdList;
        }

        /// <summary>
        /// Returns null when there is no multiplexer signal, which GetChangeSet turns into
        /// UseRowCounter false. Byte-aligned values are stored in bytes, so bit 8 with 8 bits
        /// becomes start 1, length 1.
        /// </summary>
        CanMessage.CanOutMultiplexerConfig CreateMuxer(Message signal)
        {
            if (signal == null)
                return null;

            return new CanMessage.CanOutMultiplexerConfig
            {
                Representation = signal.IsByteAligned ? BitOrByteType.BYTE : BitOrByteType.BIT,
                StartPosition = signal.IsByteAligned ? (ushort)(signal.Start / 8) : signal.Start,
                DataLength = signal.IsByteAligned ? (byte)(signal.Len / 8) : signal.Len,
                ByteOrder = signal.IsLittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian
            };
        }

        /// <summary>
        /// The selected bus is the CanBus itself; messages live in its CAN-out container, which is
        /// what is returned.
        /// </summary>
        CanOutChannelContainer GetBus()
        {
            var bus = (CanBus)cmbBus.SelectedItem;
            return bus.getDirectBoxElement<CanOutChannelContainer>();
        }

        /// <summary>
        /// Combines nudId and chkExtended into the single key used by the overwrite, duplicate and
        /// reserved-ID checks.
        /// </summary>
        uint GetId()
        {
            return DBCFile.buildRawCANId((uint)nudId.Value, chkExtended.Checked);
        }

        BitOrByteType representation => (BitOrByteType)cmbRepresentation.SelectedIndex;
        ByteOrders byteOrder => (ByteOrders)cmbEndian.SelectedIndex;
        /// <summary>
        /// Maps the selected description text back to the enum, so the entry removed in the
        /// constructor does not shift the values.
        /// </summary>
        CanMessage.GridTypes grid => EnumDesc.GetValue<CanMessage.GridTypes>(cmbGrid.SelectedItem.ToString());

        /// <summary>
        /// Any frame type after the first entry counts as FD: 64-byte frames, the FD DLC list and
        /// larger start and length ranges.
        /// </summary>
        bool UseFD => cmbFrameType.SelectedIndex > 0;
        #endregion

        #region Events
        /// <summary>
        /// Also runs on cmbTrigger.ValueChanged. The trigger, its label and the edge are enabled
        /// only for the event grid, compared by description text.
        /// </summary>
        void cmbGrid_SelectionChangeCommitted(object sender, EventArgs e)
        {
            lblTrigger.Enabled = cmbTrigger.Enabled =
                cmbEdge.Enabled = cmbGrid.SelectedItem.Equals(CanMessage.GridTypes._Event.GetDescription());

            getButton(ButtonsType.OK).Enabled = CheckMsgPage();
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();
        }

        /// <summary>
        /// Rebuilt on every open, so conditions created meanwhile show up. Two action entries that
        /// create a condition come before the boolean input channels.
        /// </summary>
        void cmbTrigger_DropDown(object sender, EventArgs e)
        {
            var editItems = new List<GardeVik.ClickListItem> {
                new GardeVik.ClickListItem(Resources.strAddCondition, this.AddCondition<ConditionSourceEvaluation>, Resources.AddCondition,cmbTrigger),
                new GardeVik.ClickListItem(Resources.strAddConditionCombination, this.AddCondition<ConditionSourceCombination>, Resources.AddCondition,cmbTrigger)
            };

            var booleanChannels = platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true).ToList();

            cmbTrigger.fillItemList(booleanChannels.Cast<object>().ToList(), editItems.ToArray());
        }

        void AddCondition<T>(object sender, EventArgs e) where T : ConditionSourceBase
        {
            // Null means the user cancelled creating the condition, so the trigger stays as it
            // was.
            var newCondition = platform.addPinlessSource<T>(ParentForm);
            if (newCondition == null)
                return;

            // The list is refilled before the new condition's channel is selected, because it must
            // be among the items.
            cmbTrigger_DropDown(cmbTrigger, EventArgs.Empty);
            cmbTrigger.SelectedItem = newCondition.getDirectBoxElement<Channel>();
        }

        void cmbTrigger_EditButtonClicked(object sender, EventArgs e)
        {
            // Refreshes the combo only when editing was actually accepted, for example to show a
            // renamed channel.
            if ((sender as GardeVik.ComboBoxEdit)?.SelectedItem is BoxElement el && el.RequestEditing(sender))
                ((Control)sender).Refresh();
        }

        /// <summary>
        /// Shared by nudId and chkExtended, so toggling Extended widens or narrows the ID range at
        /// once.
        /// </summary>
        void Id_Changed(object sender, EventArgs e)
        {
            if (InInit)
                return;
            // As the constructor sets it for a message: 29 bits when extended, 11 bits otherwise.
            nudId.Maximum = chkExtended.Checked ? 0x1fffffff : 0x7ff;

            getButton(ButtonsType.OK).Enabled = CheckMsgPage();
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();
        }

        void tbName_TextChanged(object sender, EventArgs e)
        {
            if (InInit)
                return;

            getButton(ButtonsType.OK).Enabled = CheckMsgPage();
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();
        }

        void cmbBus_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (InInit)
                return;

            getButton(ButtonsType.OK).Enabled = CheckMsgPage();
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();

        }
        #endregion

        #region Signal config
        /// <summary>
        /// Turns a stored channel into a layout signal. Byte-aligned start and length go back to
        /// bits, the mux value comes from the parent row only for multiplexed signals and is -1
        /// otherwise, and the CanOut tag keeps the channel as BaseChannel for CreateCanOut.
        /// </summary>
        static Message BuildSignal(CanOutChannel channel)
        {
            var flags = SignalFlags.None;
            if (channel.Representation == BitOrByteType.BYTE)
                flags |= SignalFlags.ByteAligned;
            if (channel.ByteOrder == ByteOrders.LittleEndian)
                flags |= SignalFlags.LittleEndian;

            var row = channel.Parent as CanRow;

            return new Message(channel.Name,
                GetBitValue(channel.Representation, channel.StartPosition),
                (byte)GetBitValue(channel.Representation, channel.DataLength),
                row != null && channel.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ? row.RowCounterValue : -1,
                flags,
                new CanOut(channel));
        }

        /// <summary>
        /// Rule for the closing OK button: the message page validates, no two signals overlap, and
        /// every mux value fits the multiplexer.
        /// </summary>
        bool CheckAll()
        {
            bool CheckAllMuxLimits()
            {
                //Mux value must fit in muxer length
                var muxerSignal = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
                if (muxerSignal != null)
                {
                    // The largest value a multiplexer of Len bits can hold: 4 bits give 2^4 - 1 =
                    // 15, so a signal with mux value 16 fails.
                    var muxLimit = (long)Math.Pow(2, muxerSignal.Len) -1;
                    if (ctrlMsg.Signals.Any(x => x.MuxValue > muxLimit))
                        return false;
                }

                return true;
            }

            // Clears only the mux error here, because CheckMsgPage below clears the rest and may
            // set it again through CheckSignalMuxLimit.
            epr.SetError(nudMuxValue, null);
            return CheckMsgPage() && ctrlMsg.OverlappedIndexes.Count == 0 &&
                CheckAllMuxLimits();
        }

        /// <summary>
        /// Validates the message page by clearing every error, marking each invalid field on the
        /// error provider, and returning true only if none of the four message fields carries an
        /// error and the FD rule holds.
        /// </summary>
        bool CheckMsgPage()
        {
            epr.Clear();
            try
            {
                var name = tbName.Text;
                (mMsg ?? new CanMessage(false)).ValidateName(name, mContainer);
            }
            catch (NameValidationException ex)
            {
                SetError(tbName, ex.Message);
            }

            if (!nudId.IsValid)
                epr.SetError(chkExtended, Resources.strErrCANId);
            else
            {
                var rawCanId = GetId();
                // uint.MaxValue stands for "no current ID" on a new message, so any entered ID
                // goes through the duplicate check.
                var curId = mMsg?.getRawCANId() ?? uint.MaxValue;

                if (!canOutCheck.CheckCanIDs(rawCanId, out var error))
                {
                    SetError(nudId, error);
                }
                else if (platform.IsReservedCANId(rawCanId))
                {
                    SetError(nudId, Resources.strCANIdReserved);
                }
                else if (rawCanId != curId)
                {
                    var sameIds = mContainer.getDirectBoxElementList<CanMessage>().Where(x => x.getRawCANId() == rawCanId);
                    foreach (var sameIdMsg in sameIds)
                    {

                        // From version 4 on, duplicate IDs are no error here; AddMessageOverrides
                        // asks about overwriting them when the change set is built.
                        if (!sameIdMsg.IsOverwritePossible() && Version < 4) //Version 4 allows this feature only
                        {
                            SetError(nudId, Resources.strCANIdInUse);
                            break;
                        }
                    }
                }
            }

            if (grid == CanMessage.GridTypes._Event && cmbTrigger.SelectedItem == null)
                SetError(cmbTrigger, "Trigger channel must be set");

            // An existing FD message on a bus without FD support blocks the page, though no field
            // shows an error for it.
            var execptionFD = mMsg != null && mMsg.FrameType > FrameType.CAN20 && !(GetBus().Parent as CanBus).IsFDSupported;

            var isValidated = string.IsNullOrEmpty(epr.GetError(tbName))
                && string.IsNullOrEmpty(epr.GetError(chkExtended))
                && string.IsNullOrEmpty(epr.GetError(nudId))
                && string.IsNullOrEmpty(epr.GetError(cmbTrigger))
                && execptionFD == false;

            var cSignal = lbSignals.SelectedItem as Message;
            // epr.Clear above also removed the mux-limit error, so it is set again for the
            // selected signal. That error does not change the result.
            CheckSignalMuxLimit(cSignal);
            return isValidated;
        }

        void SwitchPage(bool showPage2)
        {
            // Next is enabled only on the message page and only when it validates; OK follows the
            // full CheckAll.
            SwitchPage(showPage2, page1, page2);

            getButton(ButtonsType.OK).Enabled = !showPage2 && CheckMsgPage();
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();
            if (showPage2)
            {
                lbSignals.Focus();
                if (lbSignals.Items.Count > 0)
                {
                    // Prefers the signal of the channel the caller asked for, otherwise the first
                    // signal.
                    var firstsignal = ctrlMsg.Signals.FirstOrDefault(x => (x.Tag as CanOut)?.BaseChannel == mCanOut) ?? ctrlMsg.Signals.FirstOrDefault();
                    lbSignals.SelectedItem = firstsignal;
                }
            }
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button's Tag holds its ButtonsType. The right-hand button is not handled
            // here because its DialogResult already closes the form.
            var cmd = (ButtonsType)((Button)sender).Tag;

            switch (cmd)
            {
                case ButtonsType.LEFT:
                    SwitchPage(false);
                    break;
                case ButtonsType.OK:
                    SwitchPage(true);
                    break;
            }
        }

        private void lbSignals_DrawItem(object sender, DrawItemEventArgs e)
        {
            lbSignals_DrawItem(ctrlMsg, lbSignals, e);
        }

        /// <summary>
        /// Loads the selected signal into the editor. InInit stays set while the fields are
        /// written, so those writes do not run their change handlers and alter the signal.
        /// </summary>
        private void lbSignals_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InInit)
                return;

            var index = lbSignals.SelectedIndex;
            btnRemove.Enabled = index >= 0;

            if (index >= 0)
            {
                InInit = true;

                var signal = (Message)lbSignals.Items[(int)index];
                // The layout shows the selected signal's mux group; -1 is used for the multiplexer
                // itself and for unmultiplexed signals.
                ctrlMsg.MuxValue = signal.IsMultiplexer ? -1 : signal.MuxValue;

                var userControlTag = signal.Tag as CanOut;

                var representation = signal.IsByteAligned ? BitOrByteType.BYTE : BitOrByteType.BIT;
                _currentRepresentation = representation;
                cmbRepresentation.SelectedIndex = (int)representation;
                // Ranges are set before start and length are written so the new values fit.
                SetMaximum(UseFD, representation, nudStart, nudLen);

                cmbEndian.SelectedIndex = signal.IsLittleEndian ? 1 : 0;
                nudStart.Value = representation == BitOrByteType.BIT ? signal.Start : signal.Start / 8;
                nudLen.Value = representation == BitOrByteType.BIT ? signal.Len : signal.Len / 8;
                nudLen.Enabled = userControlTag == null || userControlTag.SourceType != CANOutType.Checksum; // Length of a checksum signal is fixed


                nudMuxValue.Value = Math.Max(0, signal.MuxValue);
                gbMux.Checked = signal.MuxValue >= 0;
                // Multiplexing is offered only when a multiplexer exists, the signal is not that
                // multiplexer, and its source type compares at or below Constant. A null tag makes
                // the comparison false.
                gbMux.Enabled = !signal.IsMultiplexer && userControlTag?.SourceType <= CANOutType.Constant && ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer) != null;
                cmbRepresentation.Enabled = signal.IsMultiplexer || userControlTag?.SourceType != CANOutType.Checksum;
                ctrlMsg.SelectSignal(signal);
                gbSignal.SuspendDrawing();

                if (signal.IsMultiplexer)
                {
                    pnlCfg.Controls.Clear();
                    pnlCfg.Visible = false;
                }
                else
                {
                    pnlCfg.Controls.Clear();
                    // Non-multiplexer signals always carry a CanOut tag from btnAdd_Click or
                    // BuildSignal. The panel gets the frame size: 64 bytes for FD, otherwise 8.
                    var ctrl = SpecificControls[userControlTag.SourceType];
                    ctrl.Dock = DockStyle.Fill;
                    ctrl.Set(signal, (byte)(UseFD ? 64 : 8));
                    pnlCfg.Controls.Add(ctrl);
                    pnlCfg.Visible = true;
                }

                // Cleared before the group is enabled, so later user edits reach their handlers
                // again.
                InInit = false;
                gbSignal.Enabled = true;
                gbSignal.ResumeDrawing(true);
            }
            else
                gbSignal.Enabled = false;
        }

        void ctrlMsg_SignalSelected(object sender, GardeVik.CANMsgCtrl.SignalEventArgs e)
        {
            ctrlMsg_SignalSelected(e.Signal, lbSignals);
            CheckSignalMuxLimit(e.Signal);
        }

        /// <summary>
        /// Marks the mux value field when the signal's mux value exceeds the multiplexer range, for
        /// example 8 with a 3-bit multiplexer whose limit is 7. Otherwise it clears every error on
        /// the provider, not only this one.
        /// </summary>
        void CheckSignalMuxLimit(Message signal)
        {
            if (signal != null)
            {
                var muxerSignal = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
                if (muxerSignal != null)
                {
                    var muxLimit = (long)Math.Pow(2, muxerSignal.Len) - 1;
                    if (signal.MuxValue > muxLimit)
                        epr.SetError(nudMuxValue, string.Format(Resources.strMuxLimits, 0, muxLimit));
                    else
                        epr.Clear();
                }
            }
        }

        /// <summary>
        /// Runs when the layout control moves a signal. Only the start field is synced, under
        /// InInit so nudStart_ValueChanged does not push it back. The checksum constant is then
        /// fitted to the new position.
        /// </summary>
        void ctrlMsg_SignalChanged(object sender, GardeVik.CANMsgCtrl.SignalEventArgs e)
        {
            InInit = true;

            nudStart.Value = representation == BitOrByteType.BIT ? e.Signal.Start : e.Signal.Start / 8;
            ResetChksumConst(e.Signal);
            InInit = false;
        }

        void ctrlMsg_OverlappedChanged(object sender, EventArgs e)
        {
            lbSignals.Invalidate();
            // Overlapping signals block the closing OK button, so its state is refreshed together
            // with the list colours.
            getButton(ButtonsType.RIGHT).Enabled = CheckAll();
        }

        /// <summary>
        /// Allows at most one multiplexer, one checksum and one counter per message by disabling
        /// their menu items while one exists.
        /// </summary>
        void cmsAdd_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tsmiAddMux.Enabled = !ctrlMsg.Signals.Any(x => x.IsMultiplexer);
            tsmiAddCheck.Enabled = !ctrlMsg.Signals.Any(x =>
              x.Tag is CanOut canOut && canOut.SourceType == CANOutType.Checksum);
            tsmiAddCnt.Enabled = !ctrlMsg.Signals.Any(x =>
              x.Tag is CanOut canOut && canOut.SourceType == CANOutType.Counter);
        }

        /// <summary>
        /// Handles the split button and all four menu items; sender picks the source type. Every
        /// new signal starts 8 bits long, little endian and selected, unless a linked channel
        /// suggests another length. A multiplexer gets mux value -2 and no CanOut tag.
        /// </summary>
        void btnAdd_Click(object sender, EventArgs e)
        {
            this.SuspendDrawing();
            var flags = SignalFlags.LittleEndian | SignalFlags.Selected;
            byte len = 8;
            var mux = sender == tsmiAddMux ? -2 : -1;
            var aliasName = string.Empty;

            var custom = sender == tsmiAddMux ? null : new CanOut();

            if (sender == btnAdd) //Add Channel clicked - default and overridden when using SplitButton
            {
                // Add a linked channel
                custom.SourceType = CANOutType.Linked;
                // Default linked channel: the first one offered by the channel control. A list
                // with no channels leaves the signal unlinked with the default length.
                Channel channel = (Channel)((FrmCanOutChannel)SpecificControls[CANOutType.Linked]).Channels.FirstOrDefault();
                custom.LinkedChannel = channel;
                aliasName = channel?.Name ?? "New channel";

                // The length follows the chosen channel's default, and the free start position
                // below is searched for that length.
                len = FrmCanOutChannel.GetDefaultChannelLen(channel);
            }
            else if (sender == tsmiAddConst)
            {
                custom.SourceType = CANOutType.Constant;
                aliasName = custom.SourceType.ToString();
            }
            else if (sender == tsmiAddCnt)
            {
                custom.SourceType = CANOutType.Counter;
                aliasName = custom.SourceType.ToString();
            }
            else if (sender == tsmiAddCheck)
            {
                custom.SourceType = CANOutType.Checksum;
                aliasName = custom.SourceType.ToString();
                var chksumCfg = (FrmCanOutChecksum)SpecificControls[CANOutType.Checksum];
                // A new checksum takes the first checksum type the panel offers.
                custom.ChecksumId = chksumCfg.Checksums.First().id;
            }

            // The free spot in the layout is chosen for this length; flags is passed by reference
            // so the search can adjust it.
            var start = GetNewStartPosition(ctrlMsg, len, ref flags, custom?.SourceType == CANOutType.Checksum);
            var signal = new Message(aliasName, start, len, mux, flags, custom);

            if (custom != null)
            {
                if (custom.SourceType == CANOutType.Checksum)
                {
                    // Basic config constant bits for checksum
                    custom.ConstValue = ulong.MaxValue & ~GetChkCfgByte(start);
                }
            }

            UpdateAfterCtrlChange(signal);

            // Clears the selection on existing signals so only the new one is marked selected when
            // it is added.
            ctrlMsg.Signals.ForEach(x => x.Flags &= ~SignalFlags.Selected);

            ctrlMsg.AddSignals(new[] { signal }, false);
            UpdateSignalList(lbSignals, ctrlMsg.Signals, true);

            this.ResumeDrawing(true);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            this.SuspendDrawing();
            // Returns true when the removed signal was the multiplexer.
            var deletedMux = btnRemove_Click(ctrlMsg, lbSignals, Text);
            if (lbSignals.Items.Count == 0)
            {
                pnlCfg.Controls.Clear();
                gbSignal.Enabled = btnRemove.Enabled = false;
            }

            // Selects the last remaining signal; with none left the index is -1, and the handler
            // disables the editor.
            lbSignals.SelectedIndex = lbSignals.Items.Count - 1;

            // With the multiplexer gone, the layout returns to the unmultiplexed view.
            if (deletedMux)
                ctrlMsg.MuxValue = -1;

            this.ResumeDrawing(true);
        }

        /// <summary>
        /// Also wired to cmbEndian. Writes the editor's representation, byte order, start and
        /// length into the selected signal; nothing happens when no signal is selected.
        /// </summary>
        protected internal override void UpdateMessageView(object sender, EventArgs e)
        {
            var signal = ctrlMsg.Signals.FirstOrDefault(x => x.IsSelected);
            if (signal != null)
                updateSignal(ctrlMsg, signal, representation, byteOrder, nudStart, nudLen);
        }

        void cmbRepresentation_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (InInit)
                return;
            RepresentationChanged(UseFD, nudStart, nudLen, representation);
        }

        void nudStart_ValueChanged(object sender, EventArgs e)
        {
            if (InInit)
                return;
            StartValueChanged(UseFD, representation, nudStart, nudLen);
            // Moving the start also moves the checksum's byte, so its constant is checked again.
            ResetChksumConst(lbSignals.SelectedItem as Message);
        }

        void nudLen_ValueChanged(object sender, EventArgs e)
        {
            if (InInit)
                return;
            LengthValueChanged(UseFD, representation, nudStart, nudLen);
        }

        /// <summary>
        /// Shared by the Use Multiplexer check box and the value spinner. Unchecked gives -1, so
        /// the signal leaves every row; checked with value 3 puts it in row 3 and shows that group
        /// in the layout.
        /// </summary>
        void mux_Changed(object sender, EventArgs e)
        {
            if (InInit)
                return;

            var muxValue = gbMux.Checked ? (long)nudMuxValue.Value : -1;
            var signal = (Message)lbSignals.SelectedItem;

            ctrlMsg.MuxValue = signal.MuxValue = muxValue;
            UpdateSignalList(lbSignals, ctrlMsg.Signals, false);
            UpdateMessageView(sender, e);
        }
        #endregion

        #region Signal type config
        /// <summary>
        /// Syncs the representation, ranges, start and length fields with a signal under InInit, so
        /// the writes do not feed back. A byte-aligned signal at bit 24 with 16 bits shows start 3
        /// and length 2.
        /// </summary>
        void UpdateAfterCtrlChange(Message signal)
        {
            InInit = true;

            var representation = (signal.Flags & SignalFlags.ByteAligned) > 0 ? BitOrByteType.BYTE : BitOrByteType.BIT;
            _currentRepresentation = representation;
            cmbRepresentation.SelectedIndex = (int)representation;
            SetMaximum(UseFD, representation, nudStart, nudLen);
            nudStart.Value = representation == BitOrByteType.BIT ? signal.Start : signal.Start / 8;
            nudLen.Value = representation == BitOrByteType.BIT ? signal.Len : signal.Len / 8;
            InInit = false;
        }

        /// <summary>
        /// A settings panel changed the signal, so its fields, its list entry and the layout are
        /// all refreshed.
        /// </summary>
        void SpecificCtrl_DataChanged(object sender, GardeVik.CANMsgCtrl.SignalEventArgs e)
        {
            UpdateAfterCtrlChange(e.Signal);
            lbSignals.Invalidate();
            ctrlMsg.SignalsChanged();
        }

        /// <summary>
        /// Keeps the chosen DLC when the new list has it, otherwise takes the largest entry.
        /// Switching from FD with 64 to classic gives 8, while 5 stays 5. Nothing is selected when
        /// there was no selection before.
        /// </summary>
        void cmbFrameType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var fd = UseFD;
            var selectedDLC = cmbDLC.SelectedItem;

            cmbDLC.BeginUpdate();
            cmbDLC.Items.Clear();
            cmbDLC.Items.AddRange((fd ? DLCFDs : DLCs).Cast<object>().ToArray());
            if (selectedDLC != null)
                cmbDLC.SelectedItem = cmbDLC.Items.Contains(selectedDLC) ? selectedDLC : cmbDLC.Items[cmbDLC.Items.Count - 1];
            cmbDLC.EndUpdate();

            // The layout shows 64 bytes for FD frames and 8 otherwise.
            ctrlMsg.CountBytes = fd ? 64 : 8;
        }

        /// <summary>
        /// One bit per payload byte: the result has the bit for the byte holding start set. Start
        /// 20 lies in byte 2, giving 4. FD starts reach at most bit 511, byte 63, which still fits
        /// the 64-bit value.
        /// </summary>
        static ulong GetChkCfgByte(ushort start)
        {
            return (ulong)1 << (start / 8);
        }

        /// <summary>
        /// Keeps a checksum's constant in step with its position. A constant still in default form
        /// is rebuilt for the new byte. A custom constant that has the new byte's bit set triggers
        /// a warning instead.
        /// </summary>
        void ResetChksumConst(Message signal)
        {
            var ctrlType = signal.Tag as CanOut;
            if (ctrlType != null && ctrlType.SourceType == CANOutType.Checksum)
            {
                var bufByte = GetChkCfgByte(signal.Start);
                const ulong allBitsSet = 0xFFFFFFFFFFFFFFFF;
                var frameSize = (byte)(UseFD ? 64 : 8);

                // A value with nearly every bit of the constant set is taken as the default. That
                // threshold is 64 - 1 = 63 bits, and the byte bit is then moved to
                // the new start.
                if (Conversion.GetBitCount(ctrlType.ConstValue) >= (sizeof(ulong) * 8) - 1) // Seems to be not configured
                {
                    ctrlType.ConstValue = allBitsSet & ~bufByte;
                }
                else if (Conversion.GetBitCount(ctrlType.ConstValue) > 0 && (ctrlType.ConstValue & bufByte) != 0)
                {
                    MessageBox.Show(this, string.Format(Resources.strChecksumMoved, ctrlType.SourceType, signal.Name), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Refreshes the checksum panel only when this signal is the one being shown.
                if (signal.IsSelected && pnlCfg.Controls.Count > 0)
                    (pnlCfg.Controls[0] as FrmCanOutChecksum)?.Set(signal, frameSize);
            }
        }

        /// <summary>
        /// Hides both pages, then docks and shows the chosen one. Back is enabled only on the
        /// signal page.
        /// </summary>
        void SwitchPage(bool showPage2, System.Windows.Forms.Control page1, System.Windows.Forms.Control page2)
        {
            page1.Visible = page2.Visible = false;
            var page = showPage2 ? page2 : page1;
            page.Dock = DockStyle.Fill;
            page.BringToFront();
            page.Visible = true;

            getButton(ButtonsType.LEFT).Enabled = showPage2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Panels are detached from pnlCfg first, so each panel below is disposed exactly once
            // by this loop, shown or not.
            pnlCfg.Controls.Clear();

            foreach (var it in SpecificControls.Values)
                it.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }
}
