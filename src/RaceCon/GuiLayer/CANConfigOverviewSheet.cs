/*
 * Shows a device's CAN input and output channels in a filterable, sortable virtual grid, with one
 * settings control per CAN bus and four fill-level bars for CAN-in and CAN-out capacity. Model
 * events from ElementUpdate only set the mForce flags. onIdle later consumes them: it calls
 * updateControls for the bars and bus controls, and dgvCanMessages_FilterUpdate to rebuild the
 * rows. The row rebuild runs GetCanMessageTypes, applies the column filters and sorts with the
 * shared CanMessageComparer into mDisplayedCanMessages. The grid pulls its cells from that list by
 * row index, so the list and the grid row count must stay in step. User edits from the toolbar,
 * context menu and bus controls are pushed to CmdStack as commands, and nothing runs until OnLoad
 * sets mInitialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Logging;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer.DocView;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using Resources = App.Properties.Resources;
using Settings = Common.Properties.Settings;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The sheet is bound to a device BoxElement. Every bus, container and channel it shows is
    /// looked up under that element, and its handlers ignore elements that are not children of it.
    /// </summary>
    public sealed class CANConfigOverviewSheet : BaseSheet
    {
        #region fields, properties, ctors
        #region private class CanMessageType

        #region CanMultiplexerConfig

        /// <summary>
        /// The values of one multiplexer, normalised so input and output configs can be shown in
        /// one table row.
        /// </summary>
        private sealed class CanMultiplexerConfig
        {
            /// <summary>
            /// These six fields are set once by one of the two constructors and are compared field
            /// by field in Equals.
            /// </summary>
            internal readonly BitOrByteType BitOrByte;

            internal readonly uint CanId;

            internal readonly bool ExtendedCanId;

            internal readonly string Name;

            internal readonly ushort StartBit;

            internal readonly byte Length;

            /// <summary>
            /// For an input multiplexer, the CAN id and extended flag come from the channel and the
            /// bit layout comes from its multiplexer config.
            /// </summary>
            public CanMultiplexerConfig(ChannelCan channel, ChannelCan.CanInMultiplexerConfig muxConfig)
            {
                Name = Resources.strCanMultiplexer;
                CanId = channel.CanId;
                BitOrByte = muxConfig.BitOrByte;
                StartBit = muxConfig.getStartBit();
                Length = muxConfig.getBitLength();
                ExtendedCanId = channel.Extended;
            }

            /// <summary>
            /// For an output multiplexer, the CAN id and extended flag come from the message rather
            /// than the channel, and the representation field supplies BitOrByte.
            /// </summary>
            public CanMultiplexerConfig(CanMessage canMsg, CanOutChannel channel, CanMessage.CanOutMultiplexerConfig muxConfig)
            {
                Name = Resources.strCanMultiplexer;
                CanId = canMsg.CanId;
                BitOrByte = muxConfig.Representation;
                StartBit = muxConfig.getStartBit();
                Length = muxConfig.getBitLength();
                ExtendedCanId = canMsg.ExtendedCanId;
            }

            public override bool Equals(object obj)
            {
                CanMultiplexerConfig config = obj as CanMultiplexerConfig;
                return config != null
                       && base.Equals(config)
                       && Name == config.Name
                       && CanId == config.CanId
                       && BitOrByte == config.BitOrByte
                       && StartBit == config.StartBit
                       && Length == config.Length
                       && ExtendedCanId == config.ExtendedCanId;
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Standard multiply-by-prime combine, with unchecked letting the
                    // multiplication wrap instead of throwing. Fields compared in Equals must stay
                    // part of this hash.
                    int hashCode = (Name != null ? Name.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ CanId.GetHashCode();
                    hashCode = (hashCode * 397) ^ ExtendedCanId.GetHashCode();
                    hashCode = (hashCode * 397) ^ BitOrByte.GetHashCode();
                    hashCode = (hashCode * 397) ^ StartBit.GetHashCode();
                    hashCode = (hashCode * 397) ^ Length.GetHashCode();
                    return hashCode;
                }
            }
        }

        #endregion

        /// <summary>
        /// One table row. It wraps either a plain input or output channel, or a multiplexer when
        /// mCanMuxConfig is set.
        /// </summary>
        private sealed class CanMessageType
        {
            /// <summary>
            /// The channel behind the row. For a multiplexer row this is the channel the
            /// multiplexer was taken from, so edit, delete, visibility and bus lookups go through
            /// that channel.
            /// </summary>
            private readonly BoxElement mCanChannel;

            /// <summary>
            /// Stays null for a plain channel row. Whether it is set is what HasMultiplexerConfig,
            /// the column text and the comparer use to tell multiplexer rows apart.
            /// </summary>
            private readonly CanMultiplexerConfig mCanMuxConfig;

            /// <summary>
            /// Placed in the multiplexer value column wherever a value does not apply, so the
            /// filter list gets one shared entry for such rows.
            /// </summary>
            private const string mStrNotUsed = "-";

            public CanMessageType(CanOutChannel canOutChannel)
            {
                mCanChannel = canOutChannel;
            }

            public CanMessageType(ChannelCan canInChannel)
            {
                mCanChannel = canInChannel;
            }

            /// <summary>
            /// Chains to the plain constructor first, so mCanChannel is filled before the
            /// multiplexer values are built from the same channel.
            /// </summary>
            public CanMessageType(ChannelCan canInChannel, ChannelCan.CanInMultiplexerConfig muxConfig)
                : this(canInChannel)
            {
                mCanMuxConfig = new CanMultiplexerConfig(canInChannel, muxConfig);
            }

            public CanMessageType(CanMessage canMsg, CanOutChannel canOutChannel, CanMessage.CanOutMultiplexerConfig muxConfig)
                : this(canOutChannel)
            {
                mCanMuxConfig = new CanMultiplexerConfig(canMsg, canOutChannel, muxConfig);
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Every multiplexer row has the same resource name, so the name alone does not
            /// identify one. Output channels use their display name and input channels their plain
            /// Name.
            /// </summary>
            public string Name
            {
                get
                {
                    if (mCanMuxConfig == null)
                    {
                        CanOutChannel ch = mCanChannel as CanOutChannel;
                        return ch == null ? mCanChannel.Name : ch.getDisplayName();
                    }

                    return mCanMuxConfig.Name;
                }
            }

            public BoxElement CanChannel
            {
                get { return mCanChannel; }
            }

            /// <summary>
            /// The multiplexer is checked first, then the channel type. An output channel has no id
            /// of its own and reads it from its parent CanMessage, and any other element type gives
            /// 0.
            /// </summary>
            public uint CanId
            {
                get
                {
                    if (mCanMuxConfig != null)
                    {
                        return mCanMuxConfig.CanId;
                    }
                    if (mCanChannel is CanOutChannel)
                    {
                        return mCanChannel.getParent<CanMessage>().CanId;
                    }
                    if (mCanChannel is ChannelCan)
                    {
                        return ((ChannelCan) mCanChannel).CanId;
                    }

                    return 0;
                }
            }

            /// <summary>
            /// Unlike CanId, this never reads the multiplexer config. For multiplexer rows it reads
            /// the wrapped channel, and GetCanMessageTypes builds each multiplexer from that same
            /// channel or its parent message, so the flag agrees.
            /// </summary>
            public bool ExtendedCanId
            {
                get
                {
                    if (mCanChannel is CanOutChannel)
                    {
                        return mCanChannel.getParent<CanMessage>().ExtendedCanId;
                    }
                    return mCanChannel is ChannelCan && ((ChannelCan) mCanChannel).Extended;
                }
            }

            /// <summary>
            /// Same order as CanId: the multiplexer values win, then the channel's own start bit,
            /// and 0 for any other element type.
            /// </summary>
            public ushort StartBit
            {
                get
                {
                    if (mCanMuxConfig != null)
                    {
                        return mCanMuxConfig.StartBit;
                    }
                    if (mCanChannel is CanOutChannel)
                    {
                        return ((CanOutChannel) mCanChannel).getStartBit();
                    }
                    if (mCanChannel is ChannelCan)
                    {
                        return ((ChannelCan) mCanChannel).getStartBit();
                    }

                    return 0;
                }
            }

            /// <summary>
            /// Bit length follows the same lookup order as StartBit.
            /// </summary>
            public byte Length
            {
                get
                {
                    if (mCanMuxConfig != null)
                    {
                        return mCanMuxConfig.Length;
                    }
                    if (mCanChannel is CanOutChannel)
                    {
                        return ((CanOutChannel) mCanChannel).getBitLength();
                    }
                    if (mCanChannel is ChannelCan)
                    {
                        return ((ChannelCan) mCanChannel).getBitLength();
                    }

                    return 0;
                }
            }

            public bool HasMultiplexerConfig
            {
                get { return mCanMuxConfig != null; }
            }

            /// <summary>
            /// Gives an empty string when the channel has no CanBus ancestor. The bus name feeds
            /// Equals, GetHashCode and column 7.
            /// </summary>
            public string GetCanBusStr()
            {
                CanBus bus = mCanChannel.getParent<CanBus>();
                if (bus == null)
                {
                    return string.Empty;
                }

                return bus.Name;
            }

            /// <summary>
            /// This is the sort key for the multiplexer value column. Multiplexer rows and channels
            /// without a value give -1, so they sort before every real value.
            /// </summary>
            public int getMuxValue()
            {
                if (mCanMuxConfig != null)
                    return -1;

                // An input channel without a multiplexer config gives -1. With one, its
                // MultiplexerValue is cast to int for a numeric sort.
                if (mCanChannel is ChannelCan)
                {
                    if (((ChannelCan) mCanChannel).MultiplexerConfig != null)
                        return (int) ((ChannelCan) mCanChannel).MultiplexerValue;
                    return -1;
                }
                // This assumes an output channel always sits in a CanRow inside a CanMessage. A
                // null parent here would throw.
                CanRow canRow = mCanChannel.getParent<CanRow>();
                CanMessage canMsg = canRow.getParent<CanMessage>();
                // Output channels in messages without a row counter give -1. Otherwise the value
                // is the CanRow's row counter, the same number column 5 shows.
                if (!canMsg.UseRowCounter)
                    return -1;
                return (int) canRow.RowCounterValue;
            }

            /// <summary>
            /// Column order matches the designer: Name, CAN ID, Start Bit, Length, Grid,
            /// Multiplexer Value, Type, CAN Bus. Filtering and sorting depend on these indices.
            /// </summary>
            public string getChannelPropForTable(int columnIndex)
            {
                switch (columnIndex)
                {
                    case 0: // Name
                        return Name;
                    case 1:
                        if (mCanMuxConfig != null)
                        {
                            // Rebuilds the raw id from the id and the extended flag, so
                            // multiplexer rows display the same way as channel rows.
                            uint rawCanId = DBCFile.buildRawCANId(mCanMuxConfig.CanId, mCanMuxConfig.ExtendedCanId);
                            return CanMessage.CanIdToHexStr(rawCanId);
                        }
                        else if (mCanChannel is CanOutChannel)
                        {
                            CanMessage msg = mCanChannel.getParent<CanMessage>();
                            return msg != null ? msg.CanIdToHex : string.Empty;
                        }
                        else if (mCanChannel is ChannelCan)
                        {
                            // Input rows rebuild the raw id from the channel itself before
                            // formatting it as hex.
                            uint rawCanId = ((ChannelCan) mCanChannel).getRawCANId();
                            return CanMessage.CanIdToHexStr(rawCanId);
                        }
                        return string.Empty;
                    case 2:
                        return StartBit.ToString();
                    case 3:
                        return Length.ToString();
                    // The Grid column has a value only for output channels. Input channels break
                    // out of the switch and end up with string.Empty at the bottom.
                    case 4:
                        if (mCanMuxConfig != null)
                        {
                            return string.Empty;
                        }
                        else if (mCanChannel is CanOutChannel)
                        {
                            CanMessage msg = mCanChannel.getParent<CanMessage>();
                            return msg != null ? EnumDesc.GetDescription(msg.Grid) : string.Empty;
                        }
                        break;
                    case 5: // multiplexer value
                        if (mCanMuxConfig != null)
                        {
                            return mStrNotUsed;
                        }

                        CanOutChannel outChannel = mCanChannel as CanOutChannel;
                        if (outChannel != null)
                        {
                            // Only multiplexed signals show their row counter value.
                            if (outChannel.SignalType != CanBus.CanSignalTypes.MultiplexedSignal)
                            {
                                return mStrNotUsed;
                            }

                            CanRow row = outChannel.getParent<CanRow>();
                            // The row counter value of the channel's CanRow is shown. Without a
                            // CanRow the cell gets null instead of the dash.
                            return null != row ? row.RowCounterValue.ToString() : null;
                        }

                        ChannelCan inChannel = mCanChannel as ChannelCan;
                        if (inChannel == null || inChannel.MultiplexerConfig == null)
                        {
                            return mStrNotUsed;
                        }
                        return inChannel.MultiplexerValue.ToString();
                    // Input rows read "CAN In". Output rows append the source type description in
                    // brackets after "CAN Out".
                    case 6: // Type
                        CanOutChannel canOutCh = mCanChannel as CanOutChannel;
                        if (canOutCh == null)
                        {
                            return "CAN In";
                        }
                        return "CAN Out" + " (" + EnumDesc.GetDescription(canOutCh.SourceType) + ")";
                    // Column 7 is the bus name, or empty when no bus is found.
                    case 7:
                        return GetCanBusStr();
                }

                return string.Empty;
            }

            /// <summary>
            /// Two rows are equal when name, channel Id and bus name all match. A multiplexer row
            /// and the channel row it wraps share Id and bus, so they differ only by Name.
            /// </summary>
            public override bool Equals(object obj)
            {
                CanMessageType canObj = obj as CanMessageType;
                if (canObj == null)
                    return false;

                return Name == canObj.Name &&
                    CanChannel.Id == canObj.CanChannel.Id &&
                    GetCanBusStr() == canObj.GetCanBusStr();
            }

            public override int GetHashCode()
            {
                // Built from the same values that Equals compares: name, channel Id and bus name.
                int hashCode = Name?.GetHashCode() ?? 0;
                hashCode = (hashCode * 397) ^ ((CanChannel?.Id)?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (GetCanBusStr()?.GetHashCode() ?? 0);
                return hashCode;
            }
        }
        #endregion

        #region CanMessageComparer

        /// <summary>
        /// Keeps the active sort column and direction. It also sets the sort glyphs on the grid's
        /// column headers, so the header state always mirrors the comparer state.
        /// </summary>
        private sealed class CanMessageComparer : IComparer<CanMessageType>
        {
            private readonly DataGridView mDGV;
            /// <summary>
            /// Starts false, so a fresh comparer sorts ascending.
            /// </summary>
            private bool mIsDescending;
            /// <summary>
            /// A grid column index. It must be a valid index into the grid's Columns, because
            /// setSortIndex and the constructor index the header cells with it.
            /// </summary>
            private int mSortIndex;

            /// <summary>
            /// Needs the grid's columns to exist already. Both sheet constructors therefore create
            /// the comparer after InitializeComponent.
            /// </summary>
            public CanMessageComparer(DataGridView dgv)
            {
                mDGV = dgv;
                // mSortIndex starts at 0, so the initial order is by Name ascending.
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            /// <summary>
            /// Sort order: the chosen column first, then Name as a tie-break for every column
            /// except Name itself. Descending only flips the sign of the final result.
            /// </summary>
            public int Compare(CanMessageType x,
                CanMessageType y)
            {
                // The same instance compares equal right away, without reading any column.
                if (ReferenceEquals(x, y))
                    return 0;

                int ret = 0;

                switch (mSortIndex)
                {
                    // For equal ids, a standard id sorts before an extended one. For example,
                    // 0x100 standard comes before 0x100 extended.
                    case 1: // CAN ID column
                        if (x.CanId == y.CanId)
                        {
                            if (!x.ExtendedCanId && y.ExtendedCanId)
                            {
                                ret = -1; //not extended comes first
                            }
                            else if (x.ExtendedCanId && !y.ExtendedCanId)
                            {
                                ret = 1; //extended after not extended
                            }
                        }
                        else //not equal
                        {
                            // Different ids compare numerically as uint values, so 0x0FF sorts
                            // before 0x100 whatever the extended flags are.
                            ret = x.CanId.CompareTo(y.CanId);
                        }
                        break;
                    // Start bit and length compare as numbers, so 8 sorts before 16. A string
                    // compare would put "16" first.
                    case 2: //2 StartBit;
                        ret = x.StartBit.CompareTo(y.StartBit);
                        break;
                    case 3:
                        ret = x.Length.CompareTo(y.Length);
                        break;
                    // The multiplexer value compares numerically through getMuxValue. For example,
                    // 9 comes before 10, and rows without a value (-1) come first.
                    case 5:
                        ret = x.getMuxValue().CompareTo(y.getMuxValue());
                        break;
                    default:
                        // The Grid, Type and Bus columns compare their display strings with the
                        // current culture.
                        ret = x.getChannelPropForTable(mSortIndex).CompareTo(y.getChannelPropForTable(mSortIndex));
                        break;
                }


                // The tie-break compares names with the culture-sensitive string.CompareTo. For
                // the Name column itself, equal names stay at 0.
                if (mSortIndex > 0 && ret == 0) //not column name, if they are equal
                {
                    ret = x.Name.CompareTo(y.Name); //first order by column, then by name
                }

                if (mIsDescending)
                {
                    // The sign is normalised to -1, 0 or 1 rather than negated.
                    ret = ret < 0 ? 1 : ret > 0 ? -1 : 0;
                }

                return ret;
            }

            /// <summary>
            /// Clicking the active column toggles the direction. A new column always starts
            /// ascending and clears the glyph on the old one.
            /// </summary>
            public void setSortIndex(int sortIndex)
            {
                // Clicking the active column a second time flips between ascending and descending,
                // and the glyph is updated to match.
                if (mSortIndex == sortIndex)
                {
                    mIsDescending = !mIsDescending;
                    mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                    return;
                }

                // The old column's glyph is cleared before mSortIndex moves, because afterwards
                // the old index is no longer known.
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                mIsDescending = false;
                mSortIndex = sortIndex;
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the sheet without a device. The comparer is built after InitializeComponent
        /// because its constructor reads the header of column 0.
        /// </summary>
        public CANConfigOverviewSheet()
        {
            InitializeComponent();

            mCanMessageComparer = new CanMessageComparer(dgvCanMessages);
            tsbAddCanIn.Image = Resources.add_can_channel;
            tsbAddCanOut.Image = Resources.add_canout_channel;
            tsbEdit.Image = Resources.edit_can_channel;
            tsbDelete.Image = Resources.remove_can_channel;
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but bound to a view and device through the
        /// base constructor.
        /// </summary>
        public CANConfigOverviewSheet(BaseView view, BoxElement device)
            : base(view, device)
        {
            InitializeComponent();

            mCanMessageComparer = new CanMessageComparer(dgvCanMessages);
            tsbAddCanIn.Image = Resources.add_can_channel;
            tsbAddCanOut.Image = Resources.add_canout_channel;
            tsbEdit.Image = Resources.edit_can_channel;
            tsbDelete.Image = Resources.remove_can_channel;
        }
        #endregion

        #endregion

        #region needed for EditControls
        /// <summary>
        /// A plain cast of the bound device. If the device is not a Platform, this throws
        /// InvalidCastException.
        /// </summary>
        private Platform Platform
        {
            get { return (Platform)BoxElement; }
        }
        #endregion

        #region fields
        /// <summary>
        /// A single comparer is used for both full rebuilds and header clicks. Because of that, the
        /// chosen sort column and direction survive every filter update.
        /// </summary>
        private readonly CanMessageComparer mCanMessageComparer;
        //metadata
        private List<CanMessageType> mCanMessages = new List<CanMessageType>();
        /// <summary>
        /// The filtered and sorted rows. Grid row n always shows element n of this list, so it may
        /// only change together with the grid's RowCount or a Refresh.
        /// </summary>
        private readonly List<CanMessageType> mDisplayedCanMessages = new List<CanMessageType>();
        /// <summary>
        /// This and the next two flags are set by events and cleared by onIdle. This batches a
        /// burst of model changes into one rebuild.
        /// </summary>
        private bool mForceFilterUpdate;
        private bool mForceInvalidate;
        private bool mForceUpdateControls;

        private IContainer components;
        private GardeVik.MSRVirtualDataGridView dgvCanMessages;
        private GardeVik.HeaderPanel pnlCanBusses;
        private TableLayoutPanel tlpCanBusses;
        private GroupBox gbxCanBus1FillLevel;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private ToolStripDropDownButton tsbAddCanIn;
        private ToolStripDropDownButton tsbAddCanOut;
        private GardeVik.MSRToolStrip tstMain;
        private GardeVik.DynamicContextMenuStrip cmsCan;
        private GardeVik.FillLevelControl mCANInChannels;
        private GardeVik.FillLevelControl mCANInIDs;
        private GardeVik.FillLevelControl mCANOutIDs;
        private GardeVik.FillLevelControl mCANOutChannels;
        private GardeVik.HeaderPanel pnlCanIO;
        #endregion

        #region public Overrides

        /// <summary>
        /// Method called when the Version View is in idle mode.
        /// </summary>
        /// <param name="idleCounter">Idle Counter</param>
        public override void onIdle(uint idleCounter)
        {
            // Runs the base idle work first, then the deferred updates of this sheet.
            base.onIdle(idleCounter);

            if (!mInitialized)
            {
                return;
            }

            // The controls are updated before the grid rows, and each flag is cleared before its
            // work runs. Work that sets the flag again therefore schedules one more pass instead
            // of being lost.
            if (mForceUpdateControls)
            {
                mForceUpdateControls = false;
                updateControls();
            }

            if (mForceFilterUpdate)
            {
                // A filter update rebuilds all rows, so a pending invalidate is dropped with it.
                mForceFilterUpdate = mForceInvalidate = false;
                dgvCanMessages_FilterUpdate(this, EventArgs.Empty);
            }
            else if (mForceInvalidate)
            {
                mForceInvalidate = false;
                dgvCanMessages.Invalidate();
            }
        }

        /// <summary>
        /// The types are compared exactly with typeof, so a subclass of any listed type is not
        /// supported.
        /// </summary>
        public override bool IsSupported(object element)
        {
            if (!base.IsSupported(element))
                return false;

            Type type = element.GetType();
            return type == typeof (ChannelContainer) ||
                   type == typeof (ChannelCan) ||
                   type == typeof (CanOutChannelContainer) ||
                   type == typeof (CanMessage) ||
                   type == typeof (CanRow) ||
                   type == typeof (CanOutChannel) ||
                   type == typeof (CanBus);
        }

        /// <summary>
        /// No rebuild happens here. The method only sets flags, so many model events in a row lead
        /// to a single rebuild on the next idle pass.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);

            // Property changes on the device or its descendants refresh both the table and the
            // capacity controls.
            if (element == BoxElement || element.isChild(BoxElement))
            {
                switch (action)
                {
                    case BoxElementAction.PropertyChanged:
                        mForceFilterUpdate = true;
                        mForceUpdateControls = true;
                        break;
                    case BoxElementAction.BoxStateChanged:
                        // A box state change updates the header text at once, because it needs no
                        // rebuild.
                        pnlCanBusses.LabelText = BoxElement.Name + " " + Resources.strCanBusCfg;
                        break;
                }
            }

            // Structural changes to CAN elements under this device schedule a full rebuild. Other
            // actions are ignored.
            if (element.isChild(BoxElement) &&
               (element is CanBus ||
               element is ChannelContainer ||
               element is CanOutChannelContainer ||
               element is ChannelCan ||
               element is CanOutChannel ||
               element is CanMessage ||
               element is CanRow)
               )
            {
                switch (action)
                {
                    case BoxElementAction.Add:
                    case BoxElementAction.Remove:
                    case BoxElementAction.IndexChanged:
                    case BoxElementAction.MoveFrom:
                    case BoxElementAction.MoveTo:
                        mForceUpdateControls = mForceFilterUpdate = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a selection made elsewhere onto the displayed rows. Channels outside this device,
        /// and rows hidden by a filter, are left out.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet,
                                           SelectionChangeMode selectionChangeMode)
        {
            // Ignoring selections that came from this sheet stops the echo of our own
            // SelectionChanged.
            if (sender == this)
                return;

            List<CanMessageType> list = new List<CanMessageType>();

            foreach (BoxElement be in boxElementSet.Keys)
            {
                if (be is CanOutChannel || be is ChannelCan)
                {
                    if (be.isChild(BoxElement))
                    {
                        // FindIndex takes the first displayed row whose channel is the element.
                        // When a multiplexer row wraps the same channel, whichever of the two
                        // sorts first is the one selected.
                        int index = mDisplayedCanMessages.FindIndex(x => x.CanChannel == be);
                        if (index >= 0)
                            list.Add(mDisplayedCanMessages[index]);
                    }
                }
            }
            
            dgvCanMessages.setSelectedItems(mDisplayedCanMessages, list, 0);

            // The base handler runs after the grid selection has been set.
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        /// <summary>
        /// In design mode the method returns before BoxElement is read, because no device is bound
        /// there.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
                return;
            RenderManager.Instance.ApplyFlatRenderer(tstMain, true);
            // fill level controls
            mCANInIDs.Text = Resources.strCanInIds;
            mCANInChannels.Text = Resources.strCanInChannels;

            mCANOutIDs.Text = Resources.strCanOutIds;
            mCANOutChannels.Text = Resources.strCanOutChannels;

            // CanBus header setting
            pnlCanBusses.HeaderImage = BoxElement.getImageSmall3D();
            // The collapsed header keeps the header image in view with a 4-pixel margin.
            pnlCanBusses.CollapsedHeight = pnlCanBusses.HeaderImage.Height + 4;
            pnlCanBusses.LabelText = BoxElement.Name + " " + Resources.strCanBusCfg;
            // The bus panel's header gets its context menu items from the same provider used
            // elsewhere in the sheet.
            pnlCanBusses.GetContextMenuItems += onGetContextMenuItems;

            // The flag must be set before onIdle, because onIdle returns early while it is false.
            mInitialized = true;
            mForceFilterUpdate = mForceUpdateControls = true;
            // This first idle pass fills the fill-level bars, builds the bus controls and loads
            // the grid rows straight away.
            onIdle(0);
        }
        #endregion

        #region Drop Down Methods

        /// <summary>
        /// Both add buttons share BuildCanBusDropDown and differ only in the click handler attached
        /// to each bus item.
        /// </summary>
        private void TsbAddDropDownOpening(object sender, EventArgs e)
        {
            BuildCanBusDropDown(tsbAddCanIn, AddChannelItemClick);
        }

        private void TsbAddCanOutDropDownOpening(object sender, EventArgs e)
        {
            BuildCanBusDropDown(tsbAddCanOut, AddMessageItemClick);
        }

        private void BuildCanBusDropDown(ToolStripDropDownItem tsbCan, EventHandler inOutHandler)
        {
            // The list is rebuilt on every opening so it reflects the current buses and their
            // protection.
            tsbCan.DropDownItems.Clear();
            // Buses whose visibility type is None never appear in the list.
            List<CanBus> canBusList =
                BoxElement.getDirectBoxElementList<CanBus>().Where(x => x.getVisibilityType() != VisibilityType.None).ToList();
            // With no visible bus the button is disabled. It stays so until HandleToolBarItemState
            // enables it again on a selection change or control update.
            if (canBusList.Count == 0)
            {
                tsbCan.Enabled = false;
                return;
            }
            // Sorted by CanBus's own comparison, so the menu order does not depend on the model
            // order.
            canBusList.Sort();
            foreach (CanBus bus in canBusList)
            {
                bool dataVisible = bus.isDataVisible(false);
                // Grey means hidden or protected, including protection on children. Red means
                // restricted by the licence. The item is disabled only when the bus itself is
                // protected.
                bool disableRecursive = !dataVisible || bus.IsProtected(true);
                bool isFromLicense = bus.getVisibilityState() == VisibilityState.DataNotLicensed;
                ToolStripMenuItem item = new ToolStripMenuItem(bus.Name + Resources.str3Dots, bus.getImageSmall2D());
                item.ForeColor = disableRecursive ? SystemColors.GrayText :
                     isFromLicense ? Color.Red : SystemColors.WindowText;
                // The Tag carries the bus to the click handler, which reads it back with an
                // as-cast.
                item.Tag = bus;
                item.Enabled = !bus.IsProtected(false);
                item.Click += inOutHandler;
                tsbCan.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Adds a CAN-out message on the chosen bus. The handler first detaches itself from the
        /// clicked item, so that item object cannot open the dialog a second time.
        /// </summary>
        private void AddMessageItemClick(object sender, EventArgs e)
        {
            ((ToolStripMenuItem) sender).Click -= AddMessageItemClick;
            CanBus bus = ((ToolStripMenuItem) sender).Tag as CanBus;
            // New messages go into the bus's direct output container. If the bus has none, the
            // click does nothing.
            CanOutChannelContainer container = bus.getDirectBoxElement<CanOutChannelContainer>();
            if (container == null)
                return;

            using (CANOutMsgDlg frmNewCanOutMsgDlg = new CANOutMsgDlg(container))
            {
                if (frmNewCanOutMsgDlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return;
                List<ICmd> cmds = frmNewCanOutMsgDlg.GetChangeSet();
                if (cmds.Count == 0)
                    return;

                // All commands from the dialog are wrapped in one CmdActionList, so a single undo
                // removes the whole addition.
                CmdStack.add(new CmdActionList(cmds.ToArray(), Resources.strCANOutMsgAdded));
            }
        }

        /// <summary>
        /// Adds a CAN-in message on the chosen bus. It mirrors AddMessageItemClick but uses the
        /// input container and dialog.
        /// </summary>
        private void AddChannelItemClick(object sender, EventArgs e)
        {
            ((ToolStripMenuItem) sender).Click -= AddChannelItemClick;
            CanBus bus = ((ToolStripMenuItem) sender).Tag as CanBus;
            ChannelContainer container = bus.getDirectBoxElement<ChannelContainer>();
            if (container == null)
                return;
            using (CANInMsgDlg frmNewCanInMsgDlg = new CANInMsgDlg(container))
            {
                if (frmNewCanInMsgDlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return;

                List<ICmd> cmds = frmNewCanInMsgDlg.GetChangeSet();
                // The null-conditional comparison treats a null and an empty change set alike, and
                // neither adds a command.
                if (cmds?.Count > 0)
                {
                    CmdStack.add(new CmdActionList(cmds.ToArray(), Resources.strCANInMsgAdded));

                    // After adding, the CAN-in limits are checked again when a check exists for
                    // the container.
                    CanInCheck check = Platform.getCanInCheck(container);
                    if (check == null)
                        return;
                    check.checkCanConfig();
                }
            }
        }
        #endregion

        #region DataGridView Events
        /// <summary>
        /// Builds the context menu fresh on every opening, based on how many rows are selected and
        /// what kind of row comes first.
        /// </summary>
        private void CmsCanOpening(object sender, CancelEventArgs e)
        {
            // Uses the first selected row. If the selection points past the displayed list, for
            // example during a rebuild, the menu is not shown.
            int rowIndex = dgvCanMessages.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (rowIndex < 0 || rowIndex >= mDisplayedCanMessages.Count)
            {
                e.Cancel = true;
                return;
            }

            cmsCan.SuspendLayout();
            cmsCan.Items.Clear();

            // For a multiple selection, the item and channel come from the first selected row
            // only.
            CanMessageType item = mDisplayedCanMessages[rowIndex];
            BoxElement canChannel = item.CanChannel;
            //multiple contextmenu
            if (dgvCanMessages.SelectedRows.Count > 1)
            {
                // A multiple selection offers only export and delete. The export handler belongs
                // to the first selected channel.
                cmsCan.Items.AddRange(new ToolStripItem[]
                {
                    new ToolStripMenuItem(Resources.strMenuExport,
                        Resources.Export_32,
                        canChannel.menuHandlerExport),
                    new ToolStripMenuItem(Resources.strMenuDelete,
                        Resources.Delete,
                        TsbDeleteClick)
                });
                cmsCan.ResumeLayout();
                return;
            }

            //single contextmenu:
            if (item.HasMultiplexerConfig)
            {
                // A multiplexer row has no model element of its own, so it gets only this sheet's
                // edit and delete, both acting on the selected rows.
                cmsCan.Items.AddRange(new ToolStripItem[]
                {
                    new ToolStripMenuItem(Resources.strEdit,
                        Resources.Edit,
                        TsbEditClick),
                    new ToolStripMenuItem(Resources.strMenuDelete,
                        Resources.Delete,
                        TsbDeleteClick)
                });
            }
            else if (canChannel != null)
            {
                // A plain channel row shows the channel's own context menu items.
                cmsCan.Items.AddRange(canChannel.getCMItems(RibbonPageType.NotRibbonPage).ToArray());
                // This assumes the channel's menu has an item keyed by the delete text, and routes
                // it through this sheet's delete.
                cmsCan.Items[Resources.strMenuDelete].Click += TsbDeleteClick;
            }

            // Merging menu item sets can leave separators next to each other, and these are
            // reduced to one.
            cmsCan.removeDuplicateSeparators();
            cmsCan.ResumeLayout();
            // An empty menu is cancelled rather than shown blank.
            e.Cancel = cmsCan.Items.Count == 0;
        }

        private void DgvCanMessagesKeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Delete key press deletes. Any modifier combination is ignored.
            if (e.KeyCode == Keys.Delete && e.Modifiers == 0)
                TsbDeleteClick(sender, EventArgs.Empty);
        }


        #endregion

        #region CAN BUS CONTROLS

        /// <summary>
        /// Recreates one control per bus, ordered by interface index, in a grid of
        /// tlpCanBusses.ColumnCount columns.
        /// </summary>
        private void createCanBusSettings()
        {
            // clear old stuf
            for (int i = tlpCanBusses.Controls.Count - 1; i >= 0; --i)
            {
                CanBusOverviewCtrl canCtrl = tlpCanBusses.Controls[i] as CanBusOverviewCtrl;
                if (canCtrl != null)
                {
                    tlpCanBusses.Controls.RemoveAt(i);
                    canCtrl.Dispose();
                }
            }
            // By default, every description of the baud rate enum is offered.
            string[] eccBaudRateDesc = EnumDesc.GetDescriptionArray(typeof (CanBusBaudRate));
            List<string> baudRateDesc = new List<string>();
            // The timing characteristic is found by the platform's name for it. If it is missing,
            // compu stays null and the full enum list is used.
            CharacteristicECU charBaudRateValues = Platform.getDirectBoxElement<CalibrationItemsContainer>().ChildElements.
                find<CharacteristicECU>(Platform.getCanBusTimingCharName());

            A2LCompuMethodVerbal compu = charBaudRateValues?.getA2LCompuMethod() as A2LCompuMethodVerbal;

            // When the timing characteristic uses a verbal conversion, only baud rates whose
            // description matches one of its verbal values are offered. The match ignores case.
            // Otherwise every enum description is offered.
            if (compu != null)
            {
                // Walking the enum descriptions backwards puts the matching ones in reverse enum
                // order.
                for (int i = eccBaudRateDesc.Length - 1; i >= 0; --i)
                    foreach (string verbal in compu.VerbsDict.Values)
                        if (eccBaudRateDesc[i].Equals(verbal, StringComparison.CurrentCultureIgnoreCase))
                        {
                            baudRateDesc.Add(eccBaudRateDesc[i]);
                            break;
                        }
            }

            int index = 0;
            List<CanBus> canBusList = BoxElement.getDirectBoxElementList<CanBus>();
            canBusList.Sort((x, y) => x.InterfaceIndex.CompareTo(y.InterfaceIndex));
            // For example, 4 buses and 3 columns give 4 / 3 + 1 = 2 rows. An exact multiple leaves
            // one spare row.
            tlpCanBusses.RowCount = canBusList.Count / tlpCanBusses.ColumnCount + 1;
            foreach (CanBus bus in canBusList)
            {
                // When no description matched the verbal values, the control falls back to the
                // full enum list instead of an empty one.
                CanBusOverviewCtrl canCtrl = new CanBusOverviewCtrl(bus.Name, bus.InterfaceIndex,
                baudRateDesc.Count > 0 ? baudRateDesc.ToArray() : eccBaudRateDesc)
                {
                    Dock = DockStyle.Top,
                    Visible = bus.getVisibilityType() != VisibilityType.None
                };
                // Every handler finds its bus later by walking up from the sender to this control
                // and matching its InterfaceIndex.
                canCtrl.BaudRateChanged += updateFromGUI;
                canCtrl.StartDelayChanged += startDelay_Validating;
                canCtrl.RateLimitChanged += rateLimit_Validating;
                canCtrl.CanResistorChanged += canResistor_StateChanged;
                // An overlay is shown when the bus data is not visible.
                canCtrl.setImageOverlayVisibleState(!bus.isDataVisible());

                // Cells fill row by row: index 4 goes to column 1, row 1.
                tlpCanBusses.Controls.Add(canCtrl, index % tlpCanBusses.ColumnCount, index / tlpCanBusses.ColumnCount);
                ++index;
            }

            // Values are filled in right away so new controls do not show empty fields.
            mForceUpdateControls = true;
            // This runs inside updateControls. The nested idle pass calls updateControls again,
            // and since control and bus counts now match it fills in the values. When mInitialized
            // is false, as during updateFromGUI, the flag waits for the next idle.
            onIdle(0);

            // The tab's scroll area has to grow with the bus panel, or the lower part cannot be
            // reached.
            pnlCanBusses.Height = tlpCanBusses.Height + pnlCanBusses.HeaderImage.Height;

            (GardeVik.ControlsHelper.getParent<BaseTabPage>(this))
                .AutoScrollMinSize = new Size(MinimumSize.Width, pnlCanIO.Height + pnlCanBusses.Height);
        }
        #endregion

        /// <summary>
        /// Handling this event stops the grid's default error dialog, so cell errors are only
        /// logged.
        /// </summary>
        private void dgvCanMessages_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            RcLogger.ErrorFormat(this, "Exception {0} occurred in column {1} / row {2}",
                e.Exception.Message, e.ColumnIndex, e.RowIndex);
        }

        #region VirtualMode Events

        /// <summary>
        /// Rebuilds the rows from the model, applies every active column filter, sorts, and resets
        /// the virtual row count. onIdle calls it, and the grid calls it when a filter changes.
        /// </summary>
        private void dgvCanMessages_FilterUpdate(object sender, EventArgs e)
        {
            int selectedIndex;
            // selItems and selectedIndex are read before the rebuild.
            List<CanMessageType> selItems = dgvCanMessages.getSelectedItems(mDisplayedCanMessages, out selectedIndex);
            // The full list is recreated from the model each time, so deleted or renamed channels
            // never linger.
            mCanMessages = GetCanMessageTypes();
            List<CanMessageType> dataList = new List<CanMessageType>(mCanMessages);
            //add some filters here
            for (int i = 0; i < dgvCanMessages.Columns.Count; ++i)
            {
                GardeVik.FilteredTextBoxColumn column = dgvCanMessages.Columns[i] as GardeVik.FilteredTextBoxColumn;
                if (column?.Tag == null) continue;
                // Walks backwards so RemoveAt does not skip the row that moves into the freed
                // index.
                for (int rowIndex = dataList.Count - 1; rowIndex >= 0; --rowIndex)
                {
                    CanMessageType item = dataList[rowIndex];
                    if (!column.isFiltered(item.getChannelPropForTable(column.Index))) continue;
                    dataList.RemoveAt(rowIndex);
                }
            }

            mDisplayedCanMessages.Clear();
            mDisplayedCanMessages.AddRange(dataList);
            // Sorting after filtering keeps the current column and direction across rebuilds.
            mDisplayedCanMessages.Sort(mCanMessageComparer);

            // The grid runs in virtual mode, so only the row count is set. Cell values come from
            // CellValueNeeded.
            dgvCanMessages.Rows.Clear();
            dgvCanMessages.RowCount = mDisplayedCanMessages.Count;
        }

        /// <summary>
        /// Keying the dictionary by the display text removes duplicates. For example, ten rows with
        /// the same bus name give one choice.
        /// </summary>
        private void dgvCanMessages_GetFilterContents(object sender, GardeVik.MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            // Filter choices come from all rows, not only the displayed ones, so a filtered-out
            // value can still be picked.
            for (int i = 0; i < mCanMessages.Count; ++i)
            {
                CanMessageType item = mCanMessages[i];
                string value = item.getChannelPropForTable(e.ColIndex);
                e.FilterContents[value] = value;
            }
        }

        /// <summary>
        /// Virtual-mode callback. Indexes that are out of range, or calls that come before
        /// initialisation, leave the cell unset.
        /// </summary>
        private void dgvCanMessages_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= mDisplayedCanMessages.Count)
            {
                return;
            }
            CanMessageType item = mDisplayedCanMessages[e.RowIndex];
            BoxElement channel = item.CanChannel;
            // Visibility is checked with the non-recursive isDataVisible(false) form.
            bool isChannelVisible = channel.isDataVisible(false);

            // For channels that are not visible, only the Name column shows a value.
            if (e.ColumnIndex > 0 && !isChannelVisible)
            {
                e.Value = string.Empty;
                return;
            }
            e.Value = item.getChannelPropForTable(e.ColumnIndex);

            switch (e.ColumnIndex)
            {
                case 0:
                    // The Name cell also shows the channel's image from the shared image list.
                    DataGridViewRow r = dgvCanMessages.Rows[e.RowIndex];
                    GardeVik.FilteredTextBoxCell cell = r.Cells[e.ColumnIndex] as GardeVik.FilteredTextBoxCell;
                    cell.Images = new[] { RCImageList.getImage(channel) };
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sorts by the clicked column. A left click on the same column again reverses the order.
        /// </summary>
        private void dgvCanMessages_ColumnHeaderMouseClick(object sender,
                                                           DataGridViewCellMouseEventArgs e)
        {
            // With no rows, or for a non-left button, the click is ignored and the sort state does
            // not change.
            if (!mInitialized || mDisplayedCanMessages.Count <= 0 || e.Button != MouseButtons.Left)
            {
                return;
            }

            DataGridViewColumn column = dgvCanMessages.Columns[e.ColumnIndex];
            // Clicks inside the right-hand square of the header, whose width equals the header
            // height, do not sort.
            if (e.X > column.Width - column.HeaderCell.Size.Height)
            {
                return;
            }

            int index;
            // The selection is captured by item before sorting and restored afterwards, so it
            // follows the rows to their new positions.
            List<CanMessageType> selectedList = dgvCanMessages.getSelectedItems(mDisplayedCanMessages, out index);

            mCanMessageComparer.setSortIndex(e.ColumnIndex);
            mDisplayedCanMessages.Sort(mCanMessageComparer);

            // In virtual mode, Refresh makes the grid fetch every visible cell again from the
            // newly sorted list.
            dgvCanMessages.Refresh();
            dgvCanMessages.setSelectedItems(mDisplayedCanMessages, selectedList, index);
        }

        /// <summary>
        /// Refreshes the toolbar, and forwards the grid selection to the model when the user made
        /// it.
        /// </summary>
        private void dgvCanMessages_SelectionChanged(object sender, EventArgs e)
        {
            int rowIndex = dgvCanMessages.Rows.GetFirstRow(DataGridViewElementStates.Selected);

            // Toolbar state is refreshed on every selection change, even when nothing is sent on.
            HandleToolBarItemState(BoxElement.getBoxElement<ChannelContainer>());
            // Selection is sent to the model only while the grid has focus. This keeps
            // programmatic selection from ElementSelect from bouncing back.
            if (-1 == rowIndex || !Visible ||
                !dgvCanMessages.Focused)
            {
                return;
            }
            int index;
            List<CanMessageType> selItems = dgvCanMessages.getSelectedItems(mDisplayedCanMessages, out index);
            // A multiplexer row and its channel row hold the same channel, so DistinctBy on the Id
            // sends each element only once.
            BoxElement.selectedBoxElementSet(this,
            new BoxElementSet(
                    selItems.Select(x => x.CanChannel).DistinctBy(x => x.Id.Id).ToList()));
        }

        /// <summary>
        /// A double click on a real row acts like the edit button. Header double clicks have a
        /// negative row index and are ignored.
        /// </summary>
        private void dgvCanMessages_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedCanMessages.Count)
            {
                return;
            }
            TsbEditClick(sender, e);
        }

        /// <summary>
        /// Runs after CellValueNeeded. It blanks hidden channels again and colours each cell by
        /// protection and licence state.
        /// </summary>
        private void dgvCanMessages_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= mDisplayedCanMessages.Count)
                return;

            CanMessageType item = mDisplayedCanMessages[e.RowIndex];

            BoxElement channel = item.CanChannel;
            bool isChannelVisible = channel.isDataVisible(false);

            if (e.ColumnIndex > 0 && !isChannelVisible)
            {
                e.Value = string.Empty;
                return;
            }

            // Same colours as the add menu: grey for protected or hidden, red for
            // licence-restricted.
            bool disableRecursive = channel.IsProtected(true) || !isChannelVisible;
            bool isFromLicense = channel.getVisibilityState() == VisibilityState.DataNotLicensed;
            Color col = disableRecursive ? SystemColors.GrayText :
                isFromLicense ? Color.Red : SystemColors.WindowText;
            e.CellStyle.ForeColor = col;
        }

        #endregion
        #region ChangingDeviceProperties

        /// <summary>
        /// Turns the bus control's resistor text into a command. When the text already matches the
        /// model, for example after updateControls writes it back, no command is added.
        /// </summary>
        private void canResistor_StateChanged(object sender, EventArgs e)
        {
            CanBusOverviewCtrl canCtrl = GardeVik.ControlsHelper.getParent<CanBusOverviewCtrl>(sender as Control);
            // The bus is matched by InterfaceIndex, so the control and the bus must share that
            // index, as createCanBusSettings sets up.
            CanBus bus = base.BoxElement.getDirectBoxElementList<CanBus>().FirstOrDefault(x => x.InterfaceIndex == canCtrl.InterfaceIndex);
            if (bus == null)
                return;

            // The control reports its state as the localized On/Off text, so it is compared
            // against that text.
            bool newValue = canCtrl.CANResistor == Resources.strOn;
            if (bus.Resistor != newValue)
            {
                CmdStack.add(new CmdValueChanged(bus, "Resistor", bus.Resistor, newValue));
            }
        }

        /// <summary>
        /// float.TryParse uses the current culture. With a comma decimal separator, "1,5" parses as
        /// 1.5, which matches the culture-dependent ToString used to write the value back.
        /// </summary>
        private void rateLimit_Validating(object sender, CancelEventArgs e)
        {
            CanBusOverviewCtrl canCtrl = GardeVik.ControlsHelper.getParent<CanBusOverviewCtrl>(sender as Control);
            CanBus bus = base.BoxElement.getDirectBoxElementList<CanBus>().FirstOrDefault(x => x.InterfaceIndex == canCtrl.InterfaceIndex);
            if (bus == null)
                return;

            float value;
            // A value is committed only if it parses and differs. An invalid entry reverts the
            // field to the model value.
            if (float.TryParse(canCtrl.CANOutRateLimit, out value) && bus.CanOutRateLimit != value)
            {
                CmdStack.add(new CmdValueChanged(bus, "CanOutRateLimit", bus.CanOutRateLimit, value));
                return;
            }
            canCtrl.CANOutRateLimit = bus.CanOutRateLimit.ToString();
        }

        /// <summary>
        /// Same pattern as rate limit, but parsed as ushort.
        /// </summary>
        private void startDelay_Validating(object sender, CancelEventArgs e)
        {
            CanBusOverviewCtrl canCtrl = GardeVik.ControlsHelper.getParent<CanBusOverviewCtrl>(sender as Control);
            CanBus bus = base.BoxElement.getDirectBoxElementList<CanBus>().FirstOrDefault(x => x.InterfaceIndex == canCtrl.InterfaceIndex);
            if (bus == null)
                return;

            ushort value;
            // The start delay must fit a ushort (0 to 65535). Anything else, or a negative value,
            // reverts the text.
            if (ushort.TryParse(canCtrl.CANOutStartDelay, out value) && bus.CanOutStartDelay != value)
            {
                CmdStack.add(new CmdValueChanged(bus, "CanOutStartDelay", bus.CanOutStartDelay, value));
                return;
            }
            canCtrl.CANOutStartDelay = bus.CanOutStartDelay.ToString();
        }

        private void updateFromGUI(object sender, EventArgs e)
        {
            CanBusOverviewCtrl canCtrl = GardeVik.ControlsHelper.getParent<CanBusOverviewCtrl>(sender as Control);
            CanBus bus = base.BoxElement.getDirectBoxElementList<CanBus>().FirstOrDefault(x => x.InterfaceIndex == canCtrl.InterfaceIndex);
            if (!mInitialized || bus == null)
                return;

            // Clearing mInitialized blocks re-entry. updateControls sets the combo selection
            // again, which fires BaudRateChanged.
            mInitialized = false;
            try
            {
                // The sender is the combo box itself, and its selected description is the new baud
                // rate text.
                ComboBox cmbBox = sender as ComboBox;
                string desc = cmbBox.SelectedItem as string;
                // Maps the chosen description back to the enum value.
                CanBus.BaudRate baudRate = (CanBus.BaudRate) (CanBusBaudRate) EnumDesc.GetValue(typeof (CanBusBaudRate), desc);
                if (bus.CanBaudRate != baudRate)
                {
                    CmdStack.add(
                        new CmdValueChanged(bus, "CanBaudRate", bus.CanBaudRate, baudRate));
                }
            }
            finally
            {
                // Runs even when no command was added or an exception was thrown, so the combo
                // snaps back to the model value and mInitialized is always restored.
                updateControls();
                mInitialized = true;
            }
        }
        #endregion
        #region ControlHandling

        /// <summary>
        /// Refreshes the capacity bars and every bus control. If the number of controls no longer
        /// matches the number of buses, they are rebuilt instead.
        /// </summary>
        private void updateControls()
        {
            // Layout is suspended while the bars and bus controls change, and resumed at the end.
            SuspendLayout();

            ChannelContainer container = BoxElement.getBoxElement<ChannelContainer>();
            if(container != null)
            {
                CanInCheck check = Platform.getCanInCheck(container);
                if (check != null)
                {
                    // The capacity bars are set from the check's maximum and the platform's
                    // current count. Without a check they keep their previous values.
                    mCANInIDs.setValue(check.MaxCanInIds, Platform.getCanInIdsCount());
                    mCANInChannels.setValue(check.MaxCanInChannels, Platform.getCanInChannelsCount());
                }
            }

            CanOutChannelContainer outContainer = BoxElement.getBoxElement<CanOutChannelContainer>();
            if (outContainer != null)
            {
                CanOutCheck canOutCheck = Platform.getCanOutCheck(outContainer);
                mCANOutIDs.setValue(canOutCheck.MaxCanOutIds, Platform.getCanOutIdsCount());
                int maxMessages = canOutCheck.MaxCanOutChannels;
                mCANOutChannels.setValue(maxMessages, Platform.getCanOutChannelsCount());
            }

            List<CanBus> busses = BoxElement.getDirectBoxElementList<CanBus>();
            // Keyed by InterfaceIndex, so a later control with the same index replaces an earlier
            // one in the map.
            Dictionary<int, CanBusOverviewCtrl> canCtrls = new Dictionary<int, CanBusOverviewCtrl>();
            foreach (Control ctrl in tlpCanBusses.Controls)
            {
                CanBusOverviewCtrl canCtrl = ctrl as CanBusOverviewCtrl;
                if (canCtrl != null)
                {
                    canCtrls[canCtrl.InterfaceIndex] = canCtrl;
                    // Made visible first so its unit label lays out, then hidden again below if
                    // needed.
                    ctrl.Visible = true; //for Update of StartDelayUnit Label
                }
            }
            if (busses.Count > 0)
            {
                // Matching counts take the fill-in path. For example, two controls for three buses
                // trigger createCanBusSettings instead.
                if (canCtrls.Count == busses.Count)
                {
                    // update stuff
                    CalibrationItemsContainer calibItems = BoxElement.getDirectBoxElement<CalibrationItemsContainer>();
                    foreach (CanBus bus in busses)
                    {
                        bool editable = bus.isDataVisible();
                        CanBusOverviewCtrl canCtrl = canCtrls[bus.InterfaceIndex];
                        canCtrl.Visible = bus.getVisibilityType() != VisibilityType.None;
                        double value = 0;
                        // The timing value is read only when the bus data is visible. The value is
                        // the bus's entry in the timing characteristic.
                        if (editable && getCharacteristicConfigValue(calibItems, Platform.getCanBusTimingCharName(), bus.InterfaceIndex, out value))
                        {
                            Characteristic eccChar = calibItems.ChildElements.
                                find<Characteristic>(Platform.getCanBusTimingCharName());

                            if (eccChar?.getA2LCompuMethod() is A2LCompuMethodVerbal)
                            {
                                // A verbal timing characteristic stores a code that the platform
                                // translates. Otherwise the raw value is taken as the enum's
                                // integer value.
                                canCtrl.SelectedBaudrate = EnumDesc.GetDescription(Platform.TranslateValueToCanBusBaudRate(value));
                            }
                            else
                            {
                                // The value is truncated to int and matched against the enum
                                // numbers. If nothing matches, SelectedBaudrate keeps whatever it
                                // held before.
                                foreach (CanBusBaudRate baudrate in Enum.GetValues(typeof (CanBusBaudRate)))
                                {
                                    if ((int) value == (int) baudrate)
                                    {
                                        canCtrl.SelectedBaudrate = EnumDesc.GetDescription(baudrate);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A null selection also disables the baud rate box below.
                            canCtrl.SelectedBaudrate = null;
                        }

                        // Start delay and rate limit come from characteristics named in the
                        // settings. Each is read at the bus's interface index and shown as text.
                        if (editable && getCharacteristicConfigValue(calibItems, Settings.Default.CanOutStartDelayCharacteristic, bus.InterfaceIndex, out value))
                        {
                            canCtrl.CANOutStartDelay = value.ToString();
                        }
                        else
                        {
                            canCtrl.CANOutStartDelay = string.Empty;
                        }
                        if (editable && getCharacteristicConfigValue(calibItems, Settings.Default.CanOutRateLimitCharacteristic, bus.InterfaceIndex, out value))
                        {
                            canCtrl.CANOutRateLimit = value.ToString();
                        }
                        else
                        {
                            canCtrl.CANOutRateLimit = string.Empty;
                        }

                        if(editable)
                        {
                            // Uses the same On/Off resource texts that canResistor_StateChanged
                            // compares against.
                            canCtrl.CANResistor = bus.Resistor ? Resources.strOn : Resources.strOff;
                        } else
                        {
                            canCtrl.CANResistor = string.Empty;
                        }
                        
                        // Start delay and rate limit are editable only when both values could be
                        // read.
                        canCtrl.CANOutRateLimitEnabled = canCtrl.CANOutStartDelayEnabled =
                            !bus.IsProtected(false) && editable && canCtrl.CANOutStartDelay != string.Empty && canCtrl.CANOutRateLimit != string.Empty;
                        // The resistor field is shown only for unprotected, visible buses that
                        // support a resistor.
                        canCtrl.CANResistorVisible = !bus.IsProtected(false) && editable && bus.IsResistorSupported;
                        // A null baud rate selection, from hidden data or an unreadable
                        // characteristic, keeps the combo disabled.
                        canCtrl.BaudrateEnabled = !bus.IsProtected(false) && editable && bus.IsBaudrateSupported && canCtrl.SelectedBaudrate!= null;
                        
                        canCtrl.setImageOverlayVisibleState(editable == false);
                    }
                }
                else
                {
                    createCanBusSettings();
                }
            }
            else
            {
                // With no buses left, every bus control is taken out of the panel.
                foreach (KeyValuePair<int, CanBusOverviewCtrl> pair in canCtrls)
                {
                    tlpCanBusses.Controls.Remove(pair.Value);
                }
                canCtrls.Clear();
            }

            // The toolbar is refreshed after the capacity values change, because the CAN-in add
            // button depends on the remaining channel count.
            HandleToolBarItemState(container);
            ResumeLayout();
        }

        /// <summary>
        /// The characteristic holds one physical value per bus, indexed by interface index. It
        /// returns false when the container or characteristic is missing, or when the array is too
        /// short.
        /// </summary>
        private bool getCharacteristicConfigValue(CalibrationItemsContainer calibItemsCont, string charName, int canBusIndex, out double value)
        {
            value = 0;
            if (calibItemsCont == null)
            {
                return false;
            }

            Characteristic eccChar =
                calibItemsCont.ChildElements.find<Characteristic>(charName);
            if (eccChar == null)
            {
                return false;
            }
            // The characteristic's function values are read in physical units.
            double[] values = eccChar.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues) as double[];
            // For example, interface index 2 with a two-element array fails, because valid indexes
            // are 0 and 1.
            if (values.Length <= canBusIndex)
            {
                return false;
            }
            value = values[canBusIndex];
            return true;
        }
        /// <summary>
        /// Sets the enabled state of all four toolbar buttons from protection, free CAN-in capacity
        /// and the current selection.
        /// </summary>
        private void HandleToolBarItemState(ChannelContainer container)
        {
            // The whole toolbar counts as read-only when either the input container or the device
            // itself is protected.
            bool isReadonly = container?.IsProtected() == true || BoxElement.IsProtected();
            // Adding CAN-in needs free channel capacity. A null container makes the comparison
            // false, which disables the button.
            tsbAddCanIn.Enabled =  container?.CanChannelsLeft > 0 && !isReadonly;
            
            tsbAddCanOut.Enabled = !isReadonly;
            // Protection is read from the first selected row only.
            int index = dgvCanMessages.SelectedRows.Count > 0 ? dgvCanMessages.SelectedRows[0].Index : -1;
            BoxElement ch = index != -1 ? mDisplayedCanMessages[index].CanChannel : null;
            bool isChannelReadOnly = ch?.IsProtected(false) == true;
            // Edit needs exactly one selected row. Delete accepts any number of rows, but both
            // check protection only for that one row.
            tsbEdit.Enabled = dgvCanMessages.SelectedRows.Count == 1 && !isChannelReadOnly;
            tsbDelete.Enabled = dgvCanMessages.SelectedRows.Count > 0 && !isChannelReadOnly;
        }

        #region BuildCanMessageTypes

        /// <summary>
        /// Builds every table row: each visible channel, plus one extra row per distinct
        /// multiplexer. Disabled buses are skipped.
        /// </summary>
        private List<CanMessageType> GetCanMessageTypes()
        {
            List<CanMessageType> items = new List<CanMessageType>();
            List<ChannelContainer> inContainers = new List<ChannelContainer>();
            List<CanOutChannelContainer> outContainers = new List<CanOutChannelContainer>();

            // Buses that are disabled contribute no output containers.
            foreach (CanBus canBus in from x in Platform.getDirectBoxElementList<CanBus>() where !x.IsDisabled select x)
            {
                ChannelContainer inContainer = canBus.getDirectBoxElement<ChannelContainer>();
                if (inContainer != null)
                    inContainers.Add(inContainer);

                CanOutChannelContainer outContainer = canBus.getDirectBoxElement<CanOutChannelContainer>();
                if (outContainer != null)
                    outContainers.Add(outContainer);
            }
            // Output multiplexer rows are deduplicated per CanMessage object, so a message with
            // many channels gets one multiplexer row.
            HashSet<object> uniqueMuxConfigs = new HashSet<object>();
            int interfaceIndex = 0;

            // Both loops run backwards. The final order comes from the comparer anyway.
            for (int j = outContainers.Count - 1; j >= 0; --j)
            {
                interfaceIndex = 0;
                CanOutChannelContainer channelCont = outContainers[j];
                // Output channels are taken from each container and filtered for GUI visibility
                // before rows are built.
                List<CanOutChannel> channels = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.None, channelCont.getBoxElementList<CanOutChannel>());
                for(int i=channels.Count - 1; i>=0; --i)
                {
                    CanOutChannel ch = channels[i];
                    CanMessageType msgType = new CanMessageType(ch);
                    items.Add(msgType);
                    CanMessage msg = ch.getParent<CanMessage>();
                    // HashSet.Add returns false for a message already seen. Only the first channel
                    // of each row-counter message therefore adds the multiplexer row.
                    if (msg.UseRowCounter && uniqueMuxConfigs.Add(msg))
                    {
                        CanMessageType result = new CanMessageType(msg, ch, msg.MultiplexerConfig);
                        items.Add(result);
                    }
                }
            }

            // Input channels are filtered with ReadWrite, output channels with NoVisibility.
            List<ChannelCan> inChannels = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectAndDataView, new List<ChannelCan>(Platform.getCanChannelsSorted()));
            // Cleared because input keys are tuples and never match the output keys. Clearing also
            // keeps the set small.
            uniqueMuxConfigs.Clear();
            interfaceIndex = 0;

            // Input multiplexer rows appear only when the CAN-in version is 2 or higher. The
            // channels themselves are always listed.
            bool isMultiplexerSupported = Platform.getCanInVersion() >= 2;
            for (int i = inChannels.Count - 1; i >= 0; --i)
            {
                ChannelCan ch = inChannels[i];
                CanMessageType msgType = new CanMessageType(ch);
                items.Add(msgType);
                if (ch.MultiplexerConfig != null && isMultiplexerSupported)
                {
                    // The bus index goes into the dedup key, so the same id and layout on two
                    // buses give two rows.
                    CanBus canBus = inChannels[i].getParent<CanBus>();
                    interfaceIndex = canBus.InterfaceIndex;
                    uint rawCanId = ch.getRawCANId();
                    ChannelCan.CanInMultiplexerConfig muxCfg = ch.MultiplexerConfig;
                    // The key is (raw CAN id, bus interface index, start, length), so channels
                    // that share one multiplexer on a bus give a single row. With bit
                    // representation the stored start and length are scaled by 8, for example
                    // start 2, length 1 becomes 16, 8.
                    var tmp =
                        Tuple.Create(rawCanId,
                                     interfaceIndex,
                                     muxCfg.BitOrByte == BitOrByteType.BYTE
                                         ? muxCfg.DataStart
                                         : muxCfg.DataStart * 8,
                                     muxCfg.BitOrByte == BitOrByteType.BYTE
                                         ? muxCfg.DataLength
                                         : muxCfg.DataLength * 8);

                    if (uniqueMuxConfigs.Add(tmp))
                    {
                        CanMessageType result =
                            new CanMessageType(ch, ch.MultiplexerConfig);
                        items.Add(result);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// This key has no bus index, unlike the one in GetCanMessageTypes, so callers must group
        /// by bus themselves. It returns null for a channel without a multiplexer, and for a null
        /// channel.
        /// </summary>
        internal static object GetMultiplexerKey(ChannelCan channel)
        {
            // This uses channel.CanId, not the raw id used in GetCanMessageTypes. The
            // null-conditional also covers a null channel.
            ChannelCan.CanInMultiplexerConfig muxConfig = channel?.MultiplexerConfig;
            if (muxConfig == null) return null;
            return
                Tuple.Create(channel.CanId,
                                muxConfig.BitOrByte == BitOrByteType.BYTE
                                    ? muxConfig.DataStart
                                    : muxConfig.DataStart * 8,
                                muxConfig.BitOrByte == BitOrByteType.BYTE
                                    ? muxConfig.DataLength
                                    : muxConfig.DataLength * 8);
        }

        #endregion
        #endregion
        #region RibbonButton

        /// <summary>
        /// Deletes in three steps: multiplexer rows after a confirmation, then the plain channels
        /// through the channel delete handler, then any CAN-out messages left without channels,
        /// after a second confirmation.
        /// </summary>
        private void TsbDeleteClick(object sender, EventArgs e)
        {
            // The row indexes are copied with ToList, so later selection changes do not alter
            // them.
            IEnumerable<int> selectedRows = (from DataGridViewRow row in dgvCanMessages.SelectedRows select row.Index).ToList();



            // If any selected index lies past the displayed list, nothing is deleted.
            if (!selectedRows.Any() || selectedRows.Any(i => i >= mDisplayedCanMessages.Count))
            {
                return;
            }
            // This query is deferred. Every enumeration below reads the rows at those indexes
            // again from mDisplayedCanMessages.
            IEnumerable<CanMessageType> items = from i in selectedRows select mDisplayedCanMessages[i];

            // Removing an input multiplexer row clears the multiplexer of every unprotected input
            // channel on the same bus whose key matches a selected row, not just the one channel
            // behind the row. Grouping by bus keeps equal keys on different buses apart, because
            // GetMultiplexerKey has no interface index.
            IEnumerable<ICmd> del_can_msgs =
                from item in items
                where item.HasMultiplexerConfig && item.CanChannel is ChannelCan
                let channel = (ChannelCan) item.CanChannel
                let criterion = GetMultiplexerKey(channel)
                let bus = channel.getParent<CanBus>()
                group criterion by bus into g
                let groupBus = g.Key
                from candidate in groupBus.getBoxElementList<ChannelCan>()
                let info = GetMultiplexerKey(candidate)
                where !candidate.IsProtected(false) && g.Contains(info)
                select new CmdValueChanged(candidate, "MultiplexerConfig", candidate.MultiplexerConfig, null);
            // Output multiplexer rows map to their parent message. ToList runs the query once, so
            // the two counts below see the same set of messages.
            IEnumerable<CanMessage> muxMessages = (from item in items where item.HasMultiplexerConfig && item.CanChannel is CanOutChannel
                                                  select ((CanOutChannel)item.CanChannel).getParent<CanMessage>())
                                                  .Where(m => !m.IsProtected(false)).ToList();

            // The row counter is switched off only for messages with exactly one CanRow. Messages
            // with more rows are skipped here and reported below.
            IEnumerable<CmdValueChanged> delCanMessages = muxMessages.Where(message => message.getDirectBoxElementList<CanRow>().Count == 1).
                Select(message => new CmdValueChanged(message, "UseRowCounter", true, false));

            bool anyCanOutMessagesRemoved = muxMessages.Any(m => m.getDirectBoxElementList<CanRow>().Count > 1);
            // Input multiplexer removals and row-counter switch-offs are run as one command list,
            // so a single undo restores both.
            ICmd[] cmds = del_can_msgs.Concat(delCanMessages).ToArray();

            if (cmds.Any())
            {
                DialogResult dlgResult = TaskDialog.MessageBox(
                            TaskDialog.MainFormHandle,
                            Application.ProductName,
                            Resources.strAreYouSure,
                            Resources.strAreYouSureYouWantToRemoveMultiplexer,
                            TaskDialogButtons.YesNo,
                            SysIcons.Question);

                if (dlgResult == DialogResult.Yes)
                {
                    // The removal runs only after the user confirms.
                    CmdStack.add(new CmdActionList(cmds, "Removed CAN multiplexer(s)."));
                }
                else
                {
                    // If the user declines, nothing was attempted, so the warning about multi-row
                    // messages is not shown.
                    anyCanOutMessagesRemoved = false;
                }
            }
            // This note appears only when the user confirmed, or when there was nothing to confirm
            // but multi-row messages were selected.
            if (anyCanOutMessagesRemoved)
            {
                TaskDialog.MessageBox(
                    this,
                    Application.ProductName,
                    Resources.strCanOutMuxRemoveNotAllowedTitle,
                    Resources.strSomeMultiplexersCouldNotBeRemovedBecauseTheirMessagesContainMultipleRows
                    );
            }
            //delete layer 1 can channels
            List<BoxElement> canChannels = items.Where(i => !i.HasMultiplexerConfig).Select(i => i.CanChannel).ToList();
            // The selection is set to every plain channel first, so the delete handler started
            // from one of them can work on the whole set.
            SelectionController.SelectedElements = new BoxElementSet(canChannels);
            if (canChannels.Count > 0)
                canChannels[0].menuHandlerDelete(sender, e);

            //delete layer 2 canMessages:
            IEnumerable<CanMessage> emptyMessages = items.Where(i => i.CanChannel is CanOutChannel)
                .Select(i => i.CanChannel.getParent<CanMessage>()).
                Where(m => !m.IsProtected(false) && m.ChildElements.Sum(x => ((CanRow)x).ChildElements.Count) == 0).Distinct().ToList();

            if (emptyMessages.Any())
            {
                string deleteMessageName = emptyMessages.First().GetDeleteMessageName();
                string deleteQueryMessage = string.Format(Resources.strQueryDelete, deleteMessageName);
                string deleteEmptyCanMessageQueryMessage = string.Format(Resources.strQueryDeleteEmptyCanOut, deleteMessageName);

                List<ICmd> canMessagesDeleteCmd = new List<ICmd>();
                // For several messages, the texts say how many there are and the delete commands
                // of all of them are gathered.
                if (emptyMessages.Count() > 1)
                {
                    deleteQueryMessage =
                        string.Format(Resources.strQueryDelete, emptyMessages.Count() + " messages");
                    deleteEmptyCanMessageQueryMessage =
                       string.Format(Resources.strQueryDeleteMultipleEmptyCanOut, emptyMessages.Count());
                    deleteMessageName = emptyMessages.Count() + " messages";
                    foreach (CanMessage message in emptyMessages)
                    {
                        canMessagesDeleteCmd.AddRange(BoxElement.GetDeleteCommands(new BoxElement.BoxElementList(
                            new List<BoxElement>(new[] { message }))));
                    }
                }
                else
                {
                    canMessagesDeleteCmd.AddRange(BoxElement.GetDeleteCommands(new BoxElement.BoxElementList(
                        new List<BoxElement>(new[] { emptyMessages.First() }))));
                }

                // The empty-message delete runs only after this second confirmation.
                if (TaskDialog.MessageBox(deleteQueryMessage, deleteEmptyCanMessageQueryMessage,
                    TaskDialogButtons.YesNo, SysIcons.Question) == DialogResult.Yes)
                {
                    // If any message has already lost its parent, for example through the channel
                    // delete above, the whole message delete is dropped.
                    if (emptyMessages.Any(c => c.Parent == null))
                        return;

                    if (canMessagesDeleteCmd.Count > 0)
                        CmdStack.add(new CmdActionList(canMessagesDeleteCmd.ToArray(), string.Format(Resources.strCANOutMsgEdited, deleteMessageName)));
                }
            }
        }

        /// <summary>
		/// Edits a CAN message.
		/// </summary>
		private void TsbEditClick(object sender, EventArgs e)
        {
            // Edit acts on the first selected row only.
            int rowIndex = dgvCanMessages.SelectedRows.Count > 0 ?
                    dgvCanMessages.SelectedRows[0].Index : -1;

            if (rowIndex < 0 || rowIndex >= mDisplayedCanMessages.Count)
            {
                return;
            }
            // A multiplexer row edits through its wrapped channel, so an output multiplexer opens
            // its message's dialog.
            BoxElement channel = mDisplayedCanMessages[rowIndex].CanChannel;
            // Channels that are detached, hidden or protected are not edited.
            if (channel.Parent == null || !channel.isDataVisible() || channel.IsProtected())
            {
                return;
            }


            // Output channels are edited through the dialog of their whole parent message.
            CanOutChannel outChannel = channel as CanOutChannel;
            if (outChannel != null)
            {
                CanMessage msg = outChannel.getParent<CanMessage>();
                CanOutChannelContainer canOutContainer = msg.getParent<CanOutChannelContainer>();
                // Output channels are edited through their whole message, and the dialog's changes
                // become one undo step.
                using (CANOutMsgDlg frm = new CANOutMsgDlg(canOutContainer, msg))
                {
                    if (frm.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    {
                        return;
                    }

                    List<ICmd> cmds = frm.GetChangeSet();
                    if (cmds?.Count > 0)
                        CmdStack.add(new CmdActionList(cmds.ToArray(),
                            string.Format(Resources.strCANOutMsgEdited, msg.Name)));

                }
                return;
            }

            // Input channels use their own edit handler. Any other element type does nothing.
            ChannelCan c = channel as ChannelCan;
            c?.OnEditChannelClick(sender, e);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clears both row lists, disposes the designer components only when disposing is true,
        /// then calls the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The row lists are cleared before the base dispose.
            mDisplayedCanMessages?.Clear();
            mCanMessages?.Clear();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The column order here (Name, CAN ID, Start Bit, Length, Grid,
        /// Multiplexer Value, Type, CAN Bus) must match the indices used by getChannelPropForTable
        /// and the comparer. The grid runs in VirtualMode with programmatic sorting, and
        /// tlpCanBusses' three columns set the bus grid width used in createCanBusSettings.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Label lblBaudrate1;
            Label lblStartDelay1;
            Label lblRateLimit1;
            Label lblStartDelayUnit1;
            Label lblRateLimitUnit1;
            Label lblBaudrate2;
            Label lblStartDelay2;
            Label lblRateLimit2;
            Label lblStartDelayUnit2;
            Label lblRateLimitUnit2;
            GardeVik.FilteredTextBoxColumn colName;
            GardeVik.FilteredTextBoxColumn colCanId;
            DataGridViewCellStyle canIdCellStyle = new DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colStartBit;
            DataGridViewCellStyle startBitCellStyle = new DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colLength;
            DataGridViewCellStyle lengthCellStyle = new DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colGrid;
            DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colMultiplexerValue;
            DataGridViewCellStyle multiplexerValueCellStyle = new DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colType;
            GardeVik.FilteredTextBoxColumn colCanBus;
            TableLayoutPanel tlpFillLevel;
            TableLayoutPanel tlpCanIO;
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            mCANOutIDs = new GardeVik.FillLevelControl();
            mCANInChannels = new GardeVik.FillLevelControl();
            mCANInIDs = new GardeVik.FillLevelControl();
            mCANOutChannels = new GardeVik.FillLevelControl();
            dgvCanMessages = new GardeVik.MSRVirtualDataGridView();
            cmsCan = new GardeVik.DynamicContextMenuStrip(components);
            tstMain = new GardeVik.MSRToolStrip();
            tsbAddCanIn = new ToolStripDropDownButton();
            tsbAddCanOut = new ToolStripDropDownButton();
            tsbEdit = new ToolStripButton();
            tsbDelete = new ToolStripButton();
            gbxCanBus1FillLevel = new GroupBox();
            pnlCanIO = new GardeVik.HeaderPanel();
            pnlCanBusses = new GardeVik.HeaderPanel();
            tlpCanBusses = new TableLayoutPanel();
            lblBaudrate1 = new Label();
            lblStartDelay1 = new Label();
            lblRateLimit1 = new Label();
            lblStartDelayUnit1 = new Label();
            lblRateLimitUnit1 = new Label();
            lblBaudrate2 = new Label();
            lblStartDelay2 = new Label();
            lblRateLimit2 = new Label();
            lblStartDelayUnit2 = new Label();
            lblRateLimitUnit2 = new Label();
            colName = new GardeVik.FilteredTextBoxColumn();
            colCanId = new GardeVik.FilteredTextBoxColumn();
            colStartBit = new GardeVik.FilteredTextBoxColumn();
            colLength = new GardeVik.FilteredTextBoxColumn();
            colGrid = new GardeVik.FilteredTextBoxColumn();
            colMultiplexerValue = new GardeVik.FilteredTextBoxColumn();
            colType = new GardeVik.FilteredTextBoxColumn();
            colCanBus = new GardeVik.FilteredTextBoxColumn();
            tlpFillLevel = new TableLayoutPanel();
            tlpCanIO = new TableLayoutPanel();
            tlpFillLevel.SuspendLayout();
            tlpCanIO.SuspendLayout();
            ((ISupportInitialize)dgvCanMessages).BeginInit();
            tstMain.SuspendLayout();
            gbxCanBus1FillLevel.SuspendLayout();
            pnlCanIO.SuspendLayout();
            pnlCanBusses.SuspendLayout();
            SuspendLayout();
            // 
            // lblBaudrate1
            // 
            lblBaudrate1.AutoSize = true;
            lblBaudrate1.Location = new Point(6, 25);
            lblBaudrate1.Name = "lblBaudrate1";
            lblBaudrate1.Size = new Size(53, 13);
            lblBaudrate1.TabIndex = 0;
            lblBaudrate1.Text = "&Baudrate:";
            // 
            // lblStartDelay1
            // 
            lblStartDelay1.AutoSize = true;
            lblStartDelay1.Location = new Point(6, 50);
            lblStartDelay1.Name = "lblStartDelay1";
            lblStartDelay1.Size = new Size(103, 13);
            lblStartDelay1.TabIndex = 2;
            lblStartDelay1.Text = "CAN Out &start delay:";
            // 
            // lblRateLimit1
            // 
            lblRateLimit1.AutoSize = true;
            lblRateLimit1.Location = new Point(6, 75);
            lblRateLimit1.Name = "lblRateLimit1";
            lblRateLimit1.Size = new Size(93, 13);
            lblRateLimit1.TabIndex = 5;
            lblRateLimit1.Text = "CAN Out &rate limit:";
            // 
            // lblStartDelayUnit1
            // 
            lblStartDelayUnit1.AutoSize = true;
            lblStartDelayUnit1.Location = new Point(219, 50);
            lblStartDelayUnit1.Name = "lblStartDelayUnit1";
            lblStartDelayUnit1.Size = new Size(20, 13);
            lblStartDelayUnit1.TabIndex = 4;
            lblStartDelayUnit1.Text = "ms";
            // 
            // lblRateLimitUnit1
            // 
            lblRateLimitUnit1.AutoSize = true;
            lblRateLimitUnit1.Location = new Point(219, 75);
            lblRateLimitUnit1.Name = "lblRateLimitUnit1";
            lblRateLimitUnit1.Size = new Size(72, 13);
            lblRateLimitUnit1.TabIndex = 7;
            lblRateLimitUnit1.Text = "messages/ms";
            // 
            // lblBaudrate2
            // 
            lblBaudrate2.AutoSize = true;
            lblBaudrate2.Location = new Point(6, 25);
            lblBaudrate2.Name = "lblBaudrate2";
            lblBaudrate2.Size = new Size(53, 13);
            lblBaudrate2.TabIndex = 0;
            lblBaudrate2.Text = "&Baudrate:";
            // 
            // lblStartDelay2
            // 
            lblStartDelay2.AutoSize = true;
            lblStartDelay2.Location = new Point(6, 50);
            lblStartDelay2.Name = "lblStartDelay2";
            lblStartDelay2.Size = new Size(103, 13);
            lblStartDelay2.TabIndex = 2;
            lblStartDelay2.Text = "CAN Out &start delay:";
            // 
            // lblRateLimit2
            // 
            lblRateLimit2.AutoSize = true;
            lblRateLimit2.Location = new Point(6, 75);
            lblRateLimit2.Name = "lblRateLimit2";
            lblRateLimit2.Size = new Size(93, 13);
            lblRateLimit2.TabIndex = 5;
            lblRateLimit2.Text = "CAN Out &rate limit:";
            // 
            // lblStartDelayUnit2
            // 
            lblStartDelayUnit2.AutoSize = true;
            lblStartDelayUnit2.Location = new Point(219, 50);
            lblStartDelayUnit2.Name = "lblStartDelayUnit2";
            lblStartDelayUnit2.Size = new Size(20, 13);
            lblStartDelayUnit2.TabIndex = 4;
            lblStartDelayUnit2.Text = "ms";
            // 
            // lblRateLimitUnit2
            // 
            lblRateLimitUnit2.AutoSize = true;
            lblRateLimitUnit2.Location = new Point(219, 75);
            lblRateLimitUnit2.Name = "lblRateLimitUnit2";
            lblRateLimitUnit2.Size = new Size(72, 13);
            lblRateLimitUnit2.TabIndex = 7;
            lblRateLimitUnit2.Text = "messages/ms";
            // 
            // colName
            // 
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colName.HeaderText = "Name";
            colName.MinimumWidth = 100;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colCanId
            // 
            colCanId.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            canIdCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colCanId.DefaultCellStyle = canIdCellStyle;
            colCanId.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colCanId.HeaderText = "CAN ID";
            colCanId.Name = "colCanId";
            colCanId.ReadOnly = true;
            colCanId.SortMode = DataGridViewColumnSortMode.Programmatic;
            colCanId.Width = 140;
            // 
            // colStartBit
            // 
            colStartBit.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            startBitCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colStartBit.DefaultCellStyle = startBitCellStyle;
            colStartBit.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colStartBit.HeaderText = "Start Bit";
            colStartBit.Name = "colStartBit";
            colStartBit.ReadOnly = true;
            colStartBit.Resizable = DataGridViewTriState.True;
            colStartBit.SortMode = DataGridViewColumnSortMode.Programmatic;
            colStartBit.Width = 120;
            // 
            // colLength
            // 
            colLength.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            lengthCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colLength.DefaultCellStyle = lengthCellStyle;
            colLength.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colLength.HeaderText = "Length [Bits]";
            colLength.Name = "colLength";
            colLength.ReadOnly = true;
            colLength.Resizable = DataGridViewTriState.True;
            colLength.SortMode = DataGridViewColumnSortMode.Programmatic;
            colLength.Width = 140;
            // 
            // colGrid
            // 
            colGrid.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            gridCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colGrid.DefaultCellStyle = gridCellStyle;
            colGrid.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colGrid.HeaderText = "Grid";
            colGrid.Name = "colGrid";
            colGrid.ReadOnly = true;
            colGrid.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colMultiplexerValue
            // 
            colMultiplexerValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            multiplexerValueCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colMultiplexerValue.DefaultCellStyle = multiplexerValueCellStyle;
            colMultiplexerValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colMultiplexerValue.HeaderText = "Multiplexer Value";
            colMultiplexerValue.Name = "colMultiplexerValue";
            colMultiplexerValue.ReadOnly = true;
            colMultiplexerValue.Resizable = DataGridViewTriState.True;
            colMultiplexerValue.SortMode = DataGridViewColumnSortMode.Programmatic;
            colMultiplexerValue.Width = 140;
            // 
            // colType
            // 
            colType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colType.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colType.HeaderText = "Type";
            colType.Name = "colType";
            colType.ReadOnly = true;
            colType.SortMode = DataGridViewColumnSortMode.Programmatic;
            colType.Width = 160;
            // 
            // colCanBus
            // 
            colCanBus.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colCanBus.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colCanBus.HeaderText = "CAN Bus";
            colCanBus.Name = "colCanBus";
            colCanBus.ReadOnly = true;
            colCanBus.SortMode = DataGridViewColumnSortMode.Programmatic;
            colCanBus.Width = 120;
            // 
            // tlpFillLevel
            // 
            tlpFillLevel.AutoSize = true;
            tlpFillLevel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpFillLevel.ColumnCount = 2;
            tlpFillLevel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpFillLevel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpFillLevel.Controls.Add(mCANOutIDs, 1, 0);
            tlpFillLevel.Controls.Add(mCANInChannels, 0, 1);
            tlpFillLevel.Controls.Add(mCANInIDs, 0, 0);
            tlpFillLevel.Controls.Add(mCANOutChannels, 1, 1);
            tlpFillLevel.Dock = DockStyle.Top;
            tlpFillLevel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpFillLevel.Location = new Point(3, 16);
            tlpFillLevel.Name = "tlpFillLevel";
            tlpFillLevel.RowCount = 2;
            tlpFillLevel.RowStyles.Add(new RowStyle());
            tlpFillLevel.RowStyles.Add(new RowStyle());
            tlpFillLevel.Size = new Size(1139, 55);
            tlpFillLevel.TabIndex = 2;
            // 
            // mCANOutIDs
            // 
            mCANOutIDs.Dock = DockStyle.Fill;
            mCANOutIDs.Location = new Point(572, 3);
            mCANOutIDs.Name = "mCANOutIDs";
            mCANOutIDs.Size = new Size(564, 21);
            mCANOutIDs.TabIndex = 2;
            // 
            // mCANInChannels
            // 
            mCANInChannels.AutoSize = true;
            mCANInChannels.Dock = DockStyle.Fill;
            mCANInChannels.Location = new Point(3, 30);
            mCANInChannels.Name = "mCANInChannels";
            mCANInChannels.Size = new Size(563, 22);
            mCANInChannels.TabIndex = 1;
            // 
            // mCANInIDs
            // 
            mCANInIDs.AutoSize = true;
            mCANInIDs.Dock = DockStyle.Fill;
            mCANInIDs.Location = new Point(3, 3);
            mCANInIDs.Name = "mCANInIDs";
            mCANInIDs.Size = new Size(563, 21);
            mCANInIDs.TabIndex = 0;
            // 
            // mCANOutChannels
            // 
            mCANOutChannels.Dock = DockStyle.Fill;
            mCANOutChannels.Location = new Point(572, 30);
            mCANOutChannels.Name = "mCANOutChannels";
            mCANOutChannels.Size = new Size(564, 22);
            mCANOutChannels.TabIndex = 3;
            // 
            // tlpCanIO
            // 
            tlpCanIO.AutoSize = true;
            tlpCanIO.ColumnCount = 1;
            tlpCanIO.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpCanIO.Controls.Add(dgvCanMessages, 0, 2);
            tlpCanIO.Controls.Add(tstMain, 0, 1);
            tlpCanIO.Controls.Add(gbxCanBus1FillLevel, 0, 0);
            tlpCanIO.Dock = DockStyle.Fill;
            tlpCanIO.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpCanIO.Location = new Point(0, 20);
            tlpCanIO.Name = "tlpCanIO";
            tlpCanIO.RowCount = 3;
            tlpCanIO.RowStyles.Add(new RowStyle());
            tlpCanIO.RowStyles.Add(new RowStyle());
            tlpCanIO.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpCanIO.Size = new Size(1155, 204);
            tlpCanIO.TabIndex = 55;
            // 
            // dgvCanMessages
            // 
            dgvCanMessages.AllowUserToAddRows = false;
            dgvCanMessages.AllowUserToDeleteRows = false;
            dgvCanMessages.AllowUserToResizeRows = false;
            dgvCanMessages.BackgroundColor = SystemColors.Window;
            dgvCanMessages.BorderStyle = BorderStyle.None;
            dgvCanMessages.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvCanMessages.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = Color.FromArgb(231, 231, 231);
            columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.False;
            dgvCanMessages.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            dgvCanMessages.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvCanMessages.Columns.AddRange(new DataGridViewColumn[] {
                colName,
                colCanId,
                colStartBit,
                colLength,
                colGrid,
                colMultiplexerValue,
                colType,
                colCanBus});
            dgvCanMessages.ContextMenuStrip = cmsCan;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvCanMessages.DefaultCellStyle = defaultCellStyle;
            dgvCanMessages.Dock = DockStyle.Fill;
            dgvCanMessages.EnableHeadersVisualStyles = false;
            dgvCanMessages.GridColor = SystemColors.Window;
            dgvCanMessages.Location = new Point(3, 113);
            dgvCanMessages.Name = "dgvCanMessages";
            dgvCanMessages.ReadOnly = true;
            dgvCanMessages.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = Color.FromArgb(231, 231, 231);
            rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.False;
            dgvCanMessages.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            dgvCanMessages.RowHeadersVisible = false;
            dgvCanMessages.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvCanMessages.ScrollBars = ScrollBars.Vertical;
            dgvCanMessages.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCanMessages.ShowCellErrors = false;
            dgvCanMessages.ShowCellToolTips = false;
            dgvCanMessages.ShowEditingIcon = false;
            dgvCanMessages.ShowRowErrors = false;
            dgvCanMessages.Size = new Size(1149, 88);
            dgvCanMessages.StandardTab = true;
            dgvCanMessages.TabIndex = 0;
            dgvCanMessages.VirtualMode = true;
            dgvCanMessages.GetFilterContents += dgvCanMessages_GetFilterContents;
            dgvCanMessages.FilterUpdate += dgvCanMessages_FilterUpdate;
            dgvCanMessages.CellFormatting += dgvCanMessages_CellFormatting;
            dgvCanMessages.CellMouseDoubleClick += dgvCanMessages_CellMouseDoubleClick;
            dgvCanMessages.CellValueNeeded += dgvCanMessages_CellValueNeeded;
            dgvCanMessages.ColumnHeaderMouseClick += dgvCanMessages_ColumnHeaderMouseClick;
            dgvCanMessages.DataError += dgvCanMessages_DataError;
            dgvCanMessages.SelectionChanged += dgvCanMessages_SelectionChanged;
            dgvCanMessages.KeyDown += DgvCanMessagesKeyDown;
            // 
            // cmsCan
            // 
            cmsCan.Name = "cmsMathSource";
            cmsCan.Size = new Size(61, 4);
            cmsCan.Opening += CmsCanOpening;
            // 
            // tstMain
            // 
            tstMain.GripStyle = ToolStripGripStyle.Hidden;
            tstMain.Items.AddRange(new ToolStripItem[] {
                tsbAddCanIn,
                tsbAddCanOut,
                tsbEdit,
                tsbDelete});
            tstMain.Location = new Point(0, 85);
            tstMain.Name = "tstMain";
            tstMain.Size = new Size(1155, 25);
            tstMain.TabIndex = 54;
            tstMain.Text = "Tools";
            // 
            // tsbAddCanIn
            // 
            tsbAddCanIn.ImageTransparentColor = Color.Magenta;
            tsbAddCanIn.Margin = new Padding(1, 1, 0, 2);
            tsbAddCanIn.Name = "tsbAddCanIn";
            tsbAddCanIn.Size = new Size(87, 22);
            tsbAddCanIn.Text = "&Add CAN-IN";
            tsbAddCanIn.ToolTipText = "Add a new CAN-IN messge";
            tsbAddCanIn.DropDownOpening += TsbAddDropDownOpening;
            // 
            // tsbAddCanOut
            // 
            tsbAddCanOut.ImageTransparentColor = Color.Magenta;
            tsbAddCanOut.Name = "tsbAddCanOut";
            tsbAddCanOut.Size = new Size(98, 22);
            tsbAddCanOut.Text = "Add CAN-OUT";
            tsbAddCanOut.ToolTipText = "Add a new CAN-OUT messge";
            tsbAddCanOut.DropDownOpening += TsbAddCanOutDropDownOpening;
            // 
            // tsbEdit
            // 
            tsbEdit.Enabled = false;
            tsbEdit.ImageTransparentColor = Color.Magenta;
            tsbEdit.Name = "tsbEdit";
            tsbEdit.Size = new Size(40, 22);
            tsbEdit.Text = "&Edit...";
            tsbEdit.ToolTipText = "Edit the selected CAN message";
            tsbEdit.Click += TsbEditClick;
            // 
            // tsbDelete
            // 
            tsbDelete.Enabled = false;
            tsbDelete.ImageTransparentColor = Color.Magenta;
            tsbDelete.Name = "tsbDelete";
            tsbDelete.Size = new Size(44, 22);
            tsbDelete.Text = "&Delete";
            tsbDelete.ToolTipText = "Delete the selected CAN message";
            tsbDelete.Click += TsbDeleteClick;
            // 
            // gbxCanBus1FillLevel
            // 
            gbxCanBus1FillLevel.AutoSize = true;
            gbxCanBus1FillLevel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            gbxCanBus1FillLevel.Controls.Add(tlpFillLevel);
            gbxCanBus1FillLevel.Dock = DockStyle.Top;
            gbxCanBus1FillLevel.Location = new Point(4, 3);
            gbxCanBus1FillLevel.Margin = new Padding(4, 3, 6, 8);
            gbxCanBus1FillLevel.Name = "gbxCanBus1FillLevel";
            gbxCanBus1FillLevel.Size = new Size(1145, 74);
            gbxCanBus1FillLevel.TabIndex = 4;
            gbxCanBus1FillLevel.TabStop = false;
            gbxCanBus1FillLevel.Text = "CAN configuration fill level";
            // 
            // pnlCanIO
            // 
            pnlCanIO.Controls.Add(tlpCanIO);
            pnlCanIO.Dock = DockStyle.Fill;
            pnlCanIO.LabelText = "CAN I/O channels";
            pnlCanIO.Location = new Point(0, 0);
            pnlCanIO.Name = "pnlCanIO";
            pnlCanIO.Size = new Size(1155, 224);
            pnlCanIO.TabIndex = 54;
            // 
            // pnlCanBusses
            // 
            pnlCanBusses.Controls.Add(tlpCanBusses);
            pnlCanBusses.Dock = DockStyle.Top;
            pnlCanBusses.IsCollapsible = true;
            pnlCanBusses.Location = new Point(0, 0);
            pnlCanBusses.Name = "pnlCanBusses";
            pnlCanBusses.Size = new Size(1155, 0);
            pnlCanBusses.TabIndex = 53;
            // 
            // tlpCanBusses
            // 
            tlpCanBusses.AutoSize = true;
            tlpCanBusses.ColumnCount = 3;
            tlpCanBusses.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tlpCanBusses.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tlpCanBusses.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tlpCanBusses.Dock = DockStyle.Top;
            tlpCanBusses.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpCanBusses.Location = new Point(0, 20);
            tlpCanBusses.Name = "tlpCanBusses";
            tlpCanBusses.Size = new Size(1155, 0);
            tlpCanBusses.TabIndex = 0;
            // 
            // CANConfigOverviewSheet
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(pnlCanIO);
            Controls.Add(pnlCanBusses);
            MinimumSize = new Size(1155, 224);
            Name = "CANConfigOverviewSheet";
            Size = new Size(1155, 224);
            tlpFillLevel.ResumeLayout(false);
            tlpFillLevel.PerformLayout();
            tlpCanIO.ResumeLayout(false);
            tlpCanIO.PerformLayout();
            ((ISupportInitialize)dgvCanMessages).EndInit();
            tstMain.ResumeLayout(false);
            tstMain.PerformLayout();
            gbxCanBus1FillLevel.ResumeLayout(false);
            gbxCanBus1FillLevel.PerformLayout();
            pnlCanIO.ResumeLayout(false);
            pnlCanIO.PerformLayout();
            pnlCanBusses.ResumeLayout(false);
            pnlCanBusses.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
