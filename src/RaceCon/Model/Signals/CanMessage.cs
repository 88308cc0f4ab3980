using RaceCon.A2L;
using RaceCon.Api;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;
using Resources = App.Properties.Resources;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// class CanMessage - Handles the output to CAN as defined by CAN messages.
    /// </summary>    
    public sealed class CanMessage : SingleChannelReference, Model.IImportElement
    {
        #region Constants

        /// <summary>
        /// Definition of the channels belonging to CAN, containing CAN id, etc.
        /// </summary>
        private const String Category = "CAN properties";

        /// <summary>
        /// The amount of bits in one byte of the CAN message
        /// </summary>
        public const int BitsPerByte = 8;

        /// <summary>
        /// The maximum amount of bits that can be transmitted within one CAN message
        /// </summary>
        public const ushort MaxBits = 512;

        /// <summary>
        /// The maximum amount of bytes that can be transmitted within one CAN message
        /// </summary>
        public const byte MaxBytes = 64;

        /// <summary>
        /// The maximum amount of bytes a fragment can be transmitted as one signal
        /// </summary>
        public const int MaxByteLength = 4;

        /// <summary>
        /// The maximum byte index of one byte within a frame
        /// </summary>
        public const int MaxByteIndex = 7;

        /// <summary>
        /// The maximum amount of bits that a fragment could have if transmitted as one signal
        /// </summary>
        public const int MaxBitLength = 32;

        /// <summary>
        /// The maximum byte index of one bit within a frame
        /// </summary>
        public const int MaxBitIndex = MaxBits - 1;

        /// <summary>
        /// Bit 31 of a raw CAN id marks an extended id; standard ids have 11 bits, extended 29.
        /// </summary>
        public const uint ExtFrameMask = 0x80000000u;
        public const uint MaxStandardId = 0x7FFu;
        public const uint MaxExtendedId = 0x1FFFFFFFu;
        #endregion

        #region Property variables

        /// <summary>
        /// The name of the CAN message.
        /// </summary>
        private string mName = "CAN Message";

        /// <summary>
        /// The CAN id of the CAN-Message.
        /// </summary>
        private uint mCanId;

        /// <summary>
        /// Determines whether the CAN message is using extended CAN ids
        /// </summary>
        private bool mExtendedCanId;

        /// <summary>
        /// Describes the edge of the CAN message.
        /// </summary>
        private EdgeType mEdge;

        /// <summary>
        /// Determines whether a row counter is used.
        /// </summary>
        private bool mUseRowCounter;

        /// <summary>
        /// Description of the CAN message.
        /// </summary>
        private string mDescription = String.Empty;

        /// <summary>
        /// Determines whether this CAN-Message is transmitted event based instead of
        /// in a predefined grid.
        /// </summary>
        private GridTypes mGridType = GridTypes._100;

        /// <summary>
        /// The DataLengthCode of the CAN message
        /// </summary>
        private byte mDLC = MaxByteLength * 2;

        /// <summary>
        /// The multiplexer config of this CAN message (if it uses a multiplexer)
        /// </summary>
        private CanOutMultiplexerConfig mMultiplexerConfig =
            new CanOutMultiplexerConfig();
        #endregion

        #region Properties

        /// <summary>
        /// Position of the row counter.
        /// </summary>
        [System.ComponentModel.DefaultValue((byte)0xFF)]
        public byte RowCounterPos { get; set; } = 0xFF;

        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new CanMessage
        /// </summary>
        public CanMessage()
        {
        }

        /// <summary>
        /// Creates a new CanMessage
        /// </summary>
        /// <param name="doNotCreateId">If true then the id will not be generated during construction</param>
        public CanMessage(bool doNotCreateId) : base(doNotCreateId)
        {
        }

        /// <summary>
        /// Creates a CAN message from a DBC message.
        /// </summary>
        /// <param name="msg">The DBC message to be converted</param>
        /// <param name="signals">The RaceCon channels mapped to DBC signals</param>
        /// <param name="canOutVersion">Version of CAN out file</param>
        internal CanMessage(DBCFile.DBCMessage msg,
            IEnumerable<Tuple<DBCFile.DBCSignal, Channel>> signals, int canOutVersion)
        {
            void setType(DBCFile.DBCSignal signal, CanOutChannel canOut)
            {
                // A signal is stored in bytes only when both its start and its length fall on
                // whole bytes. Example: start 16 and length 8 become byte position 2 and length 1.
                // Start 4 and length 8 stay as bit values.
                bool lBitsAreBytes = signal.DataStart % 8 == 0 && signal.DataLength % 8 == 0;
                canOut.Representation = lBitsAreBytes ? BitOrByteType.BYTE : BitOrByteType.BIT;
                canOut.StartPosition = lBitsAreBytes ? (byte)(signal.DataStart / 8) : signal.DataStart;
                canOut.DataLength = lBitsAreBytes ? (byte)(signal.DataLength / 8) : signal.DataLength;
            }

            void SetGridFromCycleTime(int cycleTime)
            {
                mGridType = GridTypes._100;
                // A cycle time of zero or below means the message has no cycle time, so it keeps
                // the 100 ms default grid.
                if (cycleTime < 1)
                {
                    return;
                }
                int lGridValue = Math.Min(1000, cycleTime);
                // shift base by one order of magnitude
                int lMagnitude = 1;
                while (lGridValue >= 10)
                {
                    lGridValue /= 10;
                    lMagnitude *= 10;
                }
                lGridValue = (lGridValue >= 5 ? 5 : lGridValue >= 2 ? 2 : 1) * lMagnitude;

                // The result is always one of 1, 2, 5, 10, ..., 1000, and each of these has a
                // matching enum member. If the parse fails, TryParse leaves mGridType at
                // default(GridTypes), which is _1 and not the _100 set above.
                Enum.TryParse($"_{lGridValue}", out mGridType);
            }

            mName = msg.Name;
            mDescription = msg.Description;
            mFrameType = msg.FrameType;
            mCanId = msg.Id;
            mExtendedCanId = msg.ExtendedId;
            SetGridFromCycleTime(msg.CycleTime);

            // Older CAN out files do not carry a usable DLC, so below version 4 the field default
            // of 8 bytes is kept.
            if (canOutVersion >= 4)
            {
                mDLC = msg.DLC;
            }

            // Add the row counter values of the DBC signals
            Dictionary<long, CanRow> lRows = new Dictionary<long, CanRow>();
            // Every distinct row counter value gets exactly one CanRow. Duplicate values share the
            // row that was created first.
            var lRowCSignals = signals.Where(x => x.Item1.RowCtrSignal != null).ToList();
            foreach (var lSignal in lRowCSignals)
            {
                long lRowCValue = lSignal.Item1.RowCtrVal;
                if (!lRows.ContainsKey(lRowCValue))
                {
                    var lRow = new CanRow() { Parent = this, RowCounterValue = lRowCValue };
                    lRows[lRowCValue] = lRow;
                    this.mChildElements.Add(lRow);
                    UseRowCounter = true;
                }
            }
            if (lRows.Count > 0)
            {
                // The multiplexer layout is taken from the first multiplexed signal only. The code
                // assumes that all multiplexed signals in a message refer to the same row counter
                // signal.
                this.mMultiplexerConfig = new CanOutMultiplexerConfig(lRowCSignals.First().Item1.RowCtrSignal);
            }
            else
            { // Add one row to the message to hold the channels (even if there is no row counter specified)
                // A message without a row counter still needs one row, because channels can only
                // be added to rows. The row is keyed as 0 so the row lookup below can find it.
                lRows[0] = new CanRow() { Parent = this };
                this.mChildElements.Add(lRows[0]);
            }
            // Add the channels to the message
            var chnSignals = signals.Where(x => x.Item2 != null);
            foreach (var lSignal in chnSignals)
            {
                DBCFile.DBCSignal rSignal = lSignal.Item1;
                // Signals whose row counter value has no row, such as plain signals in a
                // multiplexed message, go into the first row created.
                if (!lRows.TryGetValue(rSignal.RowCtrVal, out CanRow row))
                {
                    row = lRows.Values.First();
                }
                var lChannel = new CanOutChannel()
                {
                    Parent = row,
                    SourceType = CANOutType.Linked,
                    SignalType = rSignal.RowCtrSignal != null
                        ? CanBus.CanSignalTypes.MultiplexedSignal : CanBus.CanSignalTypes.Signal,
                    ByteOrder = rSignal.BigEndian ? RaceCon.A2L.ByteOrders.BigEndian : RaceCon.A2L.ByteOrders.LittleEndian,
                    ForceQuantization = true,
                    Factor = rSignal.Factor,
                    Offset = rSignal.Offset,
                    Signed = rSignal.Signed
                };
                setType(rSignal, lChannel);
                row.ChildElements.Add(lChannel);

                Channel lLinkedElement = lSignal.Item2;
                // The link and the DBC signal registration are stored on the box. The key is made
                // of the message name and the signal name, joined with "-".
                BoxElement.mBox.addLink(new Link(lChannel.Id, lLinkedElement.Id));
                string lCanId = this.mName + "-" + rSignal.Name;
                ((Box)BoxElement.mBox).SetDBCSignal(lCanId, lLinkedElement);
            }
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Sort level e.g. for a listed enumeration of areas.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override int SortLevel
        {
            get
            {
                return ((int)ObjectSortLevel.SL_CanMessage);
            }
        }

        /// <summary>
        /// Gets or sets the name of this can message
        /// </summary>
        [Filter]
        [Category("CAN message properties")]
        public override string Name
        {
            get
            {
                if (!String.IsNullOrEmpty(this.mName))
                {
                    return (this.mName);
                }
                // An empty name is replaced the first time it is read. The id-based name is stored
                // in the field, so it stays fixed if the id changes later.
                return this.mName = "CAN Message [" + this.CanIdToHex + "]";
            }
            set
            {
                this.SetValue(ref this.mName, value);
            }
        }

        /// <summary>
        /// The protection state of CAN messages can be changed.
        /// </summary>
        public override bool CanChangeProtectionState
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The visibility of CAN messages can be changed.
        /// </summary>
        public override bool CanChangeVisibility
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the description of this can message
        /// </summary>
        [Filter]
        [Category(Category)]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return (this.mDescription);
            }
            set
            {
                this.SetValue(ref this.mDescription, value);
            }
        }

        /// <summary>
        /// Getter/setter for the CAN id.
        /// </summary>
        [DefaultValue((uint)0)]
        [Browsable(false)]
        public uint CanId
        {
            get
            {
                return (this.mCanId);
            }
            set
            {
                this.SetValue(ref this.mCanId, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// Defines whether extended CAN ids are used
        /// </summary>
        [Filter]
        [Category(Category)]
        [DefaultValue(false)]
        [DisplayName("Extended CAN id")]
        [Description("Usage of extended CAN id.")]
        [ReadOnly(true)] // Will be read only as the sorter depends on this field
        public bool ExtendedCanId
        {
            get
            {
                return (this.mExtendedCanId);
            }
            set
            {
                this.SetValue(ref this.mExtendedCanId, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// Getter/setter for the grid of a CAN message.
        /// </summary>
        [Filter]
        [Print]
        [Category(Category)]
        [DefaultValue(GridTypes._100)]
        [TypeConverter(typeof(EnumDesc))]
        [DisplayName("Grid")]
        [ReadOnly(true)] // Will be read only as the sorter depends on this field
        public GridTypes Grid
        {
            get
            {
                return (this.mGridType);
            }
            set
            {
                this.SetValue(ref this.mGridType, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// The edge of the CAN message.
        /// </summary>        
        public EdgeType Edge
        {
            get
            {
                return (this.mEdge);
            }
            set
            {
                this.SetValue(ref this.mEdge, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// The data length code of the CAN message.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(typeof(byte), "8")]
        [Filter]
        [Category(Category)]
        [ReadOnly(true)] // Will be read only as the sorter depends on this field
        public byte DLC
        {
            get
            {
                return (this.mDLC);
            }
            set
            {
                this.SetValue(ref this.mDLC, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// Shall a row counter be used?
        /// </summary>
        [Filter]
        [Category(Category)]
        [DefaultValue(false)]
        [DisplayName("Use row counter")]
        [ReadOnly(true)] // Will be read only as the sorter depends on this field
        public bool UseRowCounter
        {
            get
            {
                return (this.mUseRowCounter);
            }
            set
            {
                this.SetValue(ref this.mUseRowCounter, value, DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// Represents multiplexer config of this CAN message
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public CanOutMultiplexerConfig MultiplexerConfig
        {
            get
            {
                return this.mMultiplexerConfig;
            }
            set
            {
                // While deserializing, the value is only stored and no change is signalled. This
                // keeps loading a project from marking the configuration as changed.
                if (IsDeserializing)
                {
                    mMultiplexerConfig = value;
                    return;
                }
                // The null-conditional check also treats a null current value as a change.
                // Equality compares only the layout fields (representation, start, length, byte
                // order), so Factor and Offset are compared here as well.
                if (mMultiplexerConfig?.Equals(value) != true
                    || mMultiplexerConfig.Factor != value.Factor
                    || mMultiplexerConfig.Offset != value.Offset)
                {
                    this.mMultiplexerConfig = value;
                    this.changedBoxElementValue(this);
                    deviceConfigurationChanged();
                }
            }
        }

        #region Specific GUI layout
        /// <summary>
        /// The FrameType of the CAN message, read-only/settable using dialog
        /// </summary>
        private FrameType mFrameType;

        /// <summary>Retrieves/updates the FrameType of the CAN message.</summary>
        [XmlAttribute]
        [Filter]
        [Category(Category)]
        [DefaultValue(Model.Signals.FrameType.CAN20)]
        public Model.Signals.FrameType FrameType
        {
            get { return this.mFrameType; }
            set { this.SetValue(ref this.mFrameType, value, DeviceConfigPart.None, true); }
        }

        /// <summary>
        /// Accesses the can-id for the GUI.
        /// </summary>
        [XmlIgnore]
        [Filter]
        [Category(Category)]
        [ReadOnly(true)]
        [DisplayName("CAN id")]
        [Description("The CAN id of the channel.")]
        public string CanIdToHex
        {
            get { return CanIdToHexStr(getRawCANId()); }
        }
        #endregion Specific GUI layout
        #endregion

        #region Inquiry methods

        /// <summary>
        /// CAN messages can be exported.
        /// </summary>
        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// Returns display name of class used on GUI.
        /// </summary>
        public static string getDisplayTypeName()
        { return Resources.strDisplayTypeCanMsg; }

        /// <summary>
        /// CAN messages belong to the calibration data of the device configuration.
        /// </summary>
        public override SingleChannelReference.DeviceConfigurationPart getDeviceConfigurationPart()
        {
            return SingleChannelReference.DeviceConfigurationPart.CalibrationData;
        }

        /// <summary>
        /// CAN messages are link destinations.
        /// </summary>
        public override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        /// <summary>
        /// CAN messages have no document type.
        /// </summary>
        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        /// <summary>
        /// CAN messages have no document.
        /// </summary>
        public override bool hasDocument()
        {
            return false;
        }

        /// <summary>
        /// Indicates whether can message can be overwritten by AutoKnowledge import.
        /// </summary>
        /// <returns></returns>
        public bool IsOverwritePossible()
        {
            bool lIsOverwritePossible = true;

            // A message that already holds CAN out channels is never overwritten. Otherwise it may
            // be overwritten only when it is unprotected and its visibility state is NotProtected.
            if (this.getBoxElementList<CanOutChannel>().Count > 0)
            {
                lIsOverwritePossible = false;
            }
            else if (!(IsProtected() || (getVisibilityState() != VisibilityState.NotProtected)))
            {
                lIsOverwritePossible = true;
            }
            else
            {
                lIsOverwritePossible = false;
            }

            return lIsOverwritePossible;
        }
        #endregion

        #region Action methods
        /// <summary>
        /// Specific handling when the user wants to edit this CAN Out message.
        /// </summary>
        private void OnEditCanOutMessageClick(Object sender, EventArgs e)
        {
            this.RequestEditing(sender);
        }

        /// <summary>
        /// Can output message editing triggered by context menu or the actual item doubleclicked..
        /// </summary>
        protected override bool RequestEditingInternal(object sender)
        {
            // Block editing using software protection
            if (this.IsProtected()) return false;

            // Display output parameter definition dialog
            using (CANOutMsgDlg lDlg = new CANOutMsgDlg(this.getParent<CanOutChannelContainer>(), this, null))
            {
                // Define text to be used when editing action will be added to undo-list
                if (lDlg.ShowDialog(TaskDialog.TopmostFormHandle) == DialogResult.OK)
                {
                    // An OK with no changes adds nothing to the undo list and reports that no edit
                    // took place.
                    if (lDlg.GetChangeSet().Any())
                    {
                        CmdStack.add(new CmdActionList(lDlg.GetChangeSet(), String.Format(Resources.strCANOutMsgEdited, this.mName)));
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// CAN output messages can be copied to another CAN bus('Black-Box').
        /// </summary>
        public override bool canCopy()
        {
            return true;
        }

        /// <summary>
        /// CAN Output messages can be deleted.
        /// </summary>
        public override bool canDelete()
        {
            // Block deletion using software protection
            return (this.IsProtected() == false);
        }
        #endregion

        #region Conditional style
        /// <summary>
        /// Take the existing actions from super class
        /// </summary>
        [CoverageExcludeAttribute]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> lItems = base.getCMItems(ribbonView);

            // Cut, Copy, Properties, Delete
            this.getBasicCMItems(BasicBoxElementTasks.Delete
                | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, lItems);

            // Eventually all channels shall be editable based on flexible software protection
            if (IsProtected() == false)
            {
                lItems.Insert(0, new ToolStripSeparator());
                lItems.Insert(0, new ToolStripMenuItem(Resources.strEditCanOutMsg,
                    Resources.canChnEdit, this.OnEditCanOutMessageClick) { Tag = TaskCapability.NotMultiSelect });
            }
            return lItems;
        }

        /// <summary>
        /// Which image representation does this tlbox element have?
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.canMsg;
        }

        /// <summary>
        /// Information about visibility.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            var bus = this.getParent<CanBus>();
            // A disabled parent bus hides the message. This check only runs when testHidden is
            // set.
            if (testHidden && (bus?.IsDisabled ?? false)) return VisibilityType.None;
            if (base.getVisibilityType(testHidden) == VisibilityType.None) return VisibilityType.None;
            else return VisibilityType.DataView;
        }

        /// <summary>
        /// Defines which type of filter element is represented by this element.
        /// </summary>
        public override FilterElementType getFilterType()
        {
            return FilterElementType.CANMessage;
        }

        /// <summary>
        /// Returns the index of the last used interface index of the parent can bus.
        /// Note: Without a parent CAN bus the index 0 is returned
        /// </summary>
        /// <returns></returns>
        public int getCanInterfaceIndex()
        {
            return this.getParent<CanBus>()?.InterfaceIndex ?? 0;
        }

        /// <summary>
        /// Returns the raw 32bit can id with the extended id bit set if necessary
        /// </summary>
        public uint getRawCANId()
        {
            return DBCFile.buildRawCANId(this.mCanId, this.mExtendedCanId);
        }

        /// <summary>
        /// Converts the raw 32 bit can id to a human readable hexadecimal representation
        /// </summary>
        public static String CanIdToHexStr(uint rawId)
        {
            // Bit 31 of the raw id marks an extended id. The lower 29 bits hold the id itself.
            // Example: 0x80000123 is shown as "(X) 123".
            bool isExtendedId = (rawId & (1u << 31)) > 0u;
            return (isExtendedId ? "(X) " : "") +
                String.Format("{0:X}", rawId & 0x1FFFFFFFu);
        }

        /// <summary>
        /// Sorts the can messages by can interface index -> raw can id -> id
        /// </summary>
        internal static int Sorter(CanMessage x, CanMessage y)
        {
            // The order is interface index, then raw id, then element id. The extended flag is
            // part of the raw id, so extended ids sort after all standard ids on the same
            // interface. Because the sort reads these fields, the grid, DLC, row counter and
            // extended id properties are read-only in the grid view.
            int lRes = x.getCanInterfaceIndex().CompareTo(y.getCanInterfaceIndex());
            if (lRes == 0)
            {
                uint lRawCanId = x.getRawCANId();
                lRes = lRawCanId.CompareTo(y.getRawCANId());
                if (lRes == 0)
                {
                    lRawCanId = x.Id.Id;
                    lRes = lRawCanId.CompareTo(y.Id.Id);
                    if (lRes == 0)
                    {
                        return 0;
                    }
                }
            }
            return lRes;
        }

        /// <summary>
        /// Signals a changed device configuration when a link to this message has changed.
        /// </summary>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);
            // A null linked element triggers only the base handling and does not mark the device
            // configuration as changed.
            if (linkedElement != null)
            {
                deviceConfigurationChanged(DeviceConfigPart.None);
            }
        }

        /// <summary>
        /// Is called if GUI has allowed something to get dragged into this element. Rejection is possible.
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="data">Dragged&dropped elements</param>
        /// <returns>True = Items can be dropped here, false = rejection of D&D.</returns>
        [CoverageExcludeAttribute]
        public override Boolean canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            if (!isEffectAllowed(effect, data)) return false;

            // When the dragged data is not a BoxElementSet, this check does not reject it.
            if (data.GetDataPresent(typeof(BoxElementSet)))
            {
                BoxElementSet lDraggedCanChannels = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
                // Allow D&D only when only one value was linked before
                if (lDraggedCanChannels.Count != 1) return false;

                // Allow D&D only when it was a link of a parameter, measurement or reference parameter
                // Note: Links from other CAN out messages are handled using linkChanged method
                BoxElement lElement = lDraggedCanChannels.getFirstKey();
                if (!(lElement is Channel)) return false;
            }
            return true;
        }
        #endregion

        protected override bool checkProjectLoadState(RaceCon.Licensing.ApplicationVersion versionLastWritten,
                                                  BoxElement parentElement,
                                                  bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < mRCVersion2_2_0_0 && this.mUseRowCounter)
            {
                mMultiplexerConfig.Representation = BitOrByteType.BYTE;
                // The subtraction assumes the stored position is at least 1. A position of 0 would
                // wrap around to 255 in the byte cast.
                mMultiplexerConfig.StartPosition = (byte)(RowCounterPos - 1);
                mMultiplexerConfig.DataLength = 1;
                mMultiplexerConfig.ByteOrder = ByteOrders.LittleEndian;
                ret = true;
            }

            // Older projects could hold the None grid. Such a grid is moved to 10 ms, and this
            // change is logged for the user.
            if (versionLastWritten < mRCVersion2_5_0_2000 && this.mGridType == GridTypes.None)
            {
                mGridType = GridTypes._10;                
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strCANOutMsgChgGrid, this);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Accepts an import visitor.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Contains the multiplexer element of a CAN message
        /// </summary>
        public sealed class CanOutMultiplexerConfig : ICanOutElement
        {
            #region Properties

            /// <summary>
            /// Data length transmitted as parameter or measurement in bytes or bits, depends on Representation setting.
            /// </summary>
            [DefaultValue(1)]
            public byte DataLength { get; set; } = 1;

            /// <summary>
            /// Layout for the fields Start position and Length.
            /// </summary>
            [DefaultValue(ByteOrders.LittleEndian)]
            public ByteOrders ByteOrder { get; set; } = ByteOrders.LittleEndian;

            /// <summary>
            /// Conversion factor.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(1d)]
            public double Factor { get; set; } = 1;
            #endregion

            #region Constructor
            /// <summary>
            /// Used while deserialization
            /// </summary>
            public CanOutMultiplexerConfig()
            { }

            /// <summary>
            /// Used by CAN template import
            /// </summary>
            internal CanOutMultiplexerConfig(DBCFile.DBCSignal rcSignal)
            {
                this.ByteOrder = rcSignal.BigEndian ? ByteOrders.BigEndian : ByteOrders.LittleEndian;
                // This uses the same byte/bit rule as the import of regular signals, so the
                // multiplexer and its channels share one layout convention.
                bool lBitsAreBytes = rcSignal.DataStart % 8 == 0 && rcSignal.DataLength % 8 == 0;
                this.Representation = lBitsAreBytes ? BitOrByteType.BYTE : BitOrByteType.BIT;
                this.StartPosition = lBitsAreBytes ? (ushort)(rcSignal.DataStart / 8) : rcSignal.DataStart;
                this.DataLength = lBitsAreBytes ? (byte)(rcSignal.DataLength / 8) : rcSignal.DataLength;
                this.Factor = rcSignal.Factor;
                this.Offset = rcSignal.Offset;
            }

            /// <summary>
            /// A copy for editing; every property is a value, so the shallow copy is complete.
            /// </summary>
            public object Clone() => MemberwiseClone();
            #endregion

            #region ICanOutElement
            [XmlIgnore]
            public string Name { get { return Resources.strCanMultiplexer; } }

            /// <summary>
            /// Represents the length is described either by bytes or bits.
            /// </summary>
            [DefaultValue(BitOrByteType.BYTE)]
            public BitOrByteType Representation { get; set; }

            [XmlIgnore]
            public CanBus.CanSignalTypes SignalType { get { return CanBus.CanSignalTypes.MultiplexerSignal; } }

            /// <summary>
            /// Start position of signal to be check in the output can message.
            /// </summary>
            [DefaultValue(0)]
            public ushort StartPosition { get; set; }

            [XmlIgnore]
            public bool ForceQuantization { get; set; }

            /// <summary>
            /// Value added after converting with Factor.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(0d)]
            public double Offset { get; set; }
            #endregion ICanOutElement

            #region Equals/HashCode overrides
            public override bool Equals(object obj)
            {
                // Factor and Offset are left out of equality on purpose, so only the layout of the
                // multiplexer counts.
                if (!(obj is CanOutMultiplexerConfig)) return false;

                var x = obj as CanOutMultiplexerConfig;
                return x.Representation == this.Representation
                    && x.StartPosition == this.StartPosition
                    && x.DataLength == this.DataLength
                    && x.ByteOrder == this.ByteOrder;
            }

            public override int GetHashCode()
            {
                // The constant hash code stays consistent with Equals, which compares mutable
                // properties. It puts all instances in one bucket when they are used as keys.
                return 0;
            }
            #endregion Equals/HashCode overrides

            #region Calculated values of CAN signal
            public ushort getStartBit() { return Channel.ToBit(this.StartPosition, this.Representation); }
            public byte getBitLength() { return Channel.ToBit(this.DataLength, this.Representation); }

            /// <summary>Largest raw value the multiplexer field holds, e.g. 255 for 8 bits.</summary>
            public uint getMaxMuxValue() => (uint)(Math.Pow(2, getBitLength()) - 1);

            public void GetLimits(out long min, out long max)
            {
                min = 0;
                // The result is 2 to the power of the bit length, which is one more than the
                // largest unsigned value that fits. Example: 8 bits gives 256.
                max = (long)Math.Pow(2, getBitLength());
            }
            #endregion
        }

        /// <summary>
        /// Grids represented by our dropbox control. Integers are not allowed for enumerations.
        /// </summary>
        public enum GridTypes
        {
            /// <summary>
            /// This message is event based and not in a grid.
            /// </summary>
            [Description("Event")]
            _Event = -1,

            /// <summary>
            /// Grid of 1 ms
            /// </summary>
            [Description("1 ms")]
            _1,

            /// <summary>
            /// Grid of 2 ms
            /// </summary>
            [Description("2 ms")]
            _2,

            /// <summary>
            /// Grid of 5 ms
            /// </summary>
            [Description("5 ms")]
            _5,

            /// <summary>
            /// Grid of 10 ms.
            /// </summary>
            [Description("10 ms")]
            _10,

            /// <summary>
            /// Grid of 20 ms.
            /// </summary>
            [Description("20 ms")]
            _20,

            /// <summary>
            /// Grid of 50 ms
            /// </summary>
            [Description("50 ms")]
            _50,

            /// <summary>
            /// Grid of 100 ms
            /// </summary>
            [Description("100 ms")]
            _100,

            /// <summary>
            /// Grid of 200 ms.
            /// </summary>
            [Description("200 ms")]
            _200,

            /// <summary>
            /// Grid of 500 ms
            /// </summary>
            [Description("500 ms")]
            _500,

            /// <summary>
            /// Grid of 1000 ms or 1 s
            /// </summary>
            [Description("1000 ms")]
            _1000,

            /// <summary>
            /// None lies outside the millisecond steps and is replaced with 10 ms when older
            /// projects are loaded.
            /// </summary>
            None = ushort.MaxValue
        }
    }
}
