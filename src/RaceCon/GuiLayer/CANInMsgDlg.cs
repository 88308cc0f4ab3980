/*
 * Edits the CAN-in channels that share one CAN ID on one bus. ReInitialize loads the saved
 * channels for mActive into a layout control and a signal list, and the user adds, moves, resizes
 * and configures signals and at most one multiplexer there. GetChangeSet then diffs every view
 * signal against the channels list through CreateCanIn and removes whatever is left, so a rebuild
 * has to come before each diff. InInit is set around every programmatic control update so handlers
 * do not write back, and handlers that do run OR a State into mState through CheckAll. While the
 * dialog is open, frames for the active ID show the selected signal's live raw and physical value.
 */
using App.Properties;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;
using Signal = GardeVik.CANMsgCtrl.Signal;
using SignalEventArgs = GardeVik.CANMsgCtrl.SignalEventArgs;
using SignalFlags = GardeVik.CANMsgCtrl.SignalFlags;
using ByteOrders = RaceCon.A2L.ByteOrders;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Members used here but not declared in this class, such as InInit, epr, mContainer,
    /// SetMaximum, updateSignal and UpdateSignalList, come from CANBaseMsgDlg. They are always
    /// called with this dialog's own controls as arguments.
    /// </summary>
    public sealed class CANInMsgDlg : CANBaseMsgDlg
    {
        /// <summary>
        /// Kinds of pending change, OR-ed into mState by CheckAll. OK and Apply stay disabled while
        /// mState is none. ApplyChanges resets it, and so does "No" in Id_Changed.
        /// </summary>
        [Flags]
        private enum State
        {
            /// <summary>
            /// CheckAll(State.none) re-checks the buttons without adding a pending change, for
            /// example after an overlap change or after ApplyChanges.
            /// </summary>
            none = 0x00,
            /// <summary>
            /// Added by Id_Changed after the view has switched to another ID or bus.
            /// </summary>
            Id = 0x01,
            /// <summary>
            /// Added by every signal, layout or property edit. Id_Changed asks before switching
            /// only when this bit is set.
            /// </summary>
            Other = 0x02,
        };

        #region IDBusType Class

        /// <summary>
        /// Identifies one message by its raw CAN ID, with the extended flag in bit 31, and the
        /// channel container of its bus.
        /// </summary>
        private sealed class IDBusType
        {
            /// <summary>
            /// Compared with ChannelCan.getRawCANId in ReInitialize and split again in SetId and
            /// CreateCanIn. For example, an extended ID 0x100 is held as 0x80000100.
            /// </summary>
            public readonly UInt32 Id;
            /// <summary>
            /// The container of the bus. Its Parent is the CanBus item that cmbBus lists.
            /// </summary>
            public readonly ChannelContainer Bus;

            internal IDBusType(UInt32 id, ChannelContainer bus)
            {
                Id = id;
                Bus = bus;
            }
        }

        #endregion

        #region Private data

        /// <summary>
        /// CAN-in version reported by the platform. Only versions above 4 show the frame type
        /// controls.
        /// </summary>
        private readonly Int32 Version;
        /// <summary>
        /// The signal in edit. It is set from the constructor's channel, from the list selection,
        /// or by ApplyChanges for an ID move, and is null when nothing is in edit. ReInitialize
        /// puts it at the front of the view and marks it selected.
        /// </summary>
        private Signal mSignal;
        /// <summary>
        /// Pending changes since the last apply. OK and Apply need at least one bit set.
        /// </summary>
        private State mState;
        /// <summary>
        /// ID and bus the view currently shows. The channels list and the receive callback both
        /// follow it, and the controls differ from it only between an edit and Id_Changed.
        /// </summary>
        private IDBusType mActive;

        /// <summary>
        /// Taken over when loading a channel from an existing config.
        /// </summary>
        internal FrameType ChannelFrameType;
        /// <summary>
        /// These are the cached masks for ExtractValue, one for the multiplexer and one for the
        /// selected signal. Zero means not built yet.
        /// </summary>
        private static Int64 BitmaskValue;
        /// <summary>
        /// Both masks are static, so every open instance of this dialog shares them and any
        /// ResetOnlineValues call clears them for all instances.
        /// </summary>
        private static Int64 BitmaskMuxer;

        /// <summary>
        /// Builds the raw ID from the ID box and the Extended check. Id_Changed compares it with
        /// mActive, and ReceiveCanData compares it with incoming frame IDs.
        /// </summary>
        private UInt32 GetId()
        {
            return DBCFile.buildRawCANId((UInt32)nudId.Value, chkExtended.Checked);
        }

        /// <summary>
        /// Casts the selected bus item to CanBus and takes its ChannelContainer element, the node
        /// under which this message's channels are stored.
        /// </summary>
        private ChannelContainer GetBus()
        {
            // ReSharper disable once PossibleNullReferenceException
            return ((CanBus)cmbBus.SelectedItem).getDirectBoxElement<ChannelContainer>();

        }

        /// <summary>
        /// The combo index is taken as a BitOrByteType value, so the item order must match the
        /// enum.
        /// </summary>
        private BitOrByteType representation
        {
            get { return (BitOrByteType)(cmbRepresentation.SelectedIndex); }
        }

        /// <summary>
        /// The index is taken as a ByteOrders value, so the order of the ByteOrderUI items must
        /// match it.
        /// </summary>
        private ByteOrders byteOrder
        {
            get { return (ByteOrders)(cmbEndian.SelectedIndex); }
        }

        /// <summary>
        /// Index 0 is the classic frame type; any higher index counts as FD, which widens the
        /// message to 64 bytes.
        /// </summary>
        private bool UseFD
        {
            get { return cmbFrameType.SelectedIndex > 0; }
        }
        #endregion

        #region Internal data

        /// <summary>
        /// Reads the name box, so it follows whichever signal is currently shown in the
        /// configuration panel.
        /// </summary>
        internal String ChannelName { get { return tbName.Text; } }
        #endregion

        #region Control Declarations
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.CheckBox chkExtended;
        private System.Windows.Forms.NumericUpDown nudTimeout;
        /// <summary>
        /// Its range and decimal places are reset for each data type in SetConversionMinMax.
        /// </summary>
        private MSRNumericUpDown nudDefaultValue;
        private System.Windows.Forms.NumericUpDown nudStart;
        private System.Windows.Forms.NumericUpDown nudLen;
        private System.Windows.Forms.ComboBox cmbDataType;
        private System.Windows.Forms.ComboBox cmbRepresentation;
        private System.Windows.Forms.ComboBox cmbEndian;
        private System.Windows.Forms.TableLayoutPanel tlpConversion;
        private System.Windows.Forms.ComboBox cmbUnit;
        private MSRNumericUpDown nudOffset;
        private MSRNumericUpDown nudMax;
        private System.Windows.Forms.ComboBox cmbUnitGroup;
        private MSRNumericUpDown nudFactor;
        private MSRNumericUpDown nudMin;
        private System.Windows.Forms.Label lblFactorUnit;
        private System.Windows.Forms.Label lblOffsetUnit;
        /// <summary>
        /// Editable combo. Its Text, not only a listed item, is stored as MeasSheet.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbSheet;
        private System.Windows.Forms.CheckBox chkAdjustAutomatically;
        private System.Windows.Forms.Label lblMinU;
        private System.Windows.Forms.Label lblMaxU;
        /// <summary>
        /// Graphical byte layout. Its Signals list is the working copy that GetChangeSet turns into
        /// commands.
        /// </summary>
        private CANMsgCtrl ctrlMsg;
        /// <summary>
        /// Hexadecimal ID box. Its Maximum switches between 0x7FF and 0x1FFFFFFF with the Extended
        /// box.
        /// </summary>
        private ExNumericUpDown nudId;
        private System.Windows.Forms.ComboBox cmbFrameType;
        private wyDay.Controls.SplitButton btnAdd;
        private Button btnRemove;
        /// <summary>
        /// Shows the same Signal objects as ctrlMsg. Its selection drives the configuration panel
        /// through lbSignals_SelectedIndexChanged.
        /// </summary>
        private SignalsListBox lbSignals;
        private GroupBox gbSignal;
        private CheckGroupBox gbMux;
        /// <summary>
        /// Shows 0 for signals that are not multiplexed. CheckSignalMuxLimit flags values above the
        /// multiplexer's 2^len-1.
        /// </summary>
        private NumericUpDownEx nudMuxValue;
        private GroupBox gbOnline;
        private Label txtOnlineRaw;
        /// <summary>
        /// "---" here and in the raw label means no current value.
        /// </summary>
        private Label txtOnlineValue;
        private Label lblOnlineUnit;
        private Label lblFrameType;
        private ContextMenuStrip cmsAdd;
        private ToolStripMenuItem tsmiAddMux;
        /// <summary>
        /// Holds name, description, sheet, timeout, default value and conversion. It is disabled
        /// for the multiplexer and for inactive signals.
        /// </summary>
        private TableLayoutPanel pnlCfg;
        private TableLayoutPanel tlpMsg;
        /// <summary>
        /// Lists the available buses. Only a user choice raises SelectionChangeCommitted, which
        /// leads to Id_Changed.
        /// </summary>
        private ComboBoxImage cmbBus;
        #endregion

        #region CTor ...
        /// <summary>
        /// Shared setup for the public constructor: the designer layout, the three dialog buttons,
        /// and the warning image that both the layout and the list use as OverlapIcon.
        /// </summary>
        private CANInMsgDlg()
        {
            InitializeComponent();

            // Apply is handled in Dlg_ButtonClicked. CheckAll decides whether OK and Apply are
            // enabled.
            Buttons = ButtonsType.OK | ButtonsType.Cancel | ButtonsType.Apply;
            getButton(ButtonsType.Apply).Text = Resources.strApply;
            SignalsListBox listbox = lbSignals;
            CANMsgCtrl ctrl = ctrlMsg;
            Image image = Resources.warnings;

            ctrl.OverlapIcon = image;
            listbox.OverlapIcon = image;
        }

        /// <summary>
        /// With a channel, the dialog opens on that channel's ID and bus and puts it in edit.
        /// Without one, it opens on the ID box's initial value for the container's bus, with no
        /// signal in edit.
        /// </summary>
        public CANInMsgDlg(ChannelContainer container, ChannelCan channel = null)
            : this()
        {
            // Blocks all change handlers until ReInitialize clears the flag at the end of
            // construction.
            InInit = true;

            // mContainer is the container the dialog was opened for. GetChangeSet passes it to
            // every remove command.
            mContainer = container;
            Version = platform.getCanInVersion();

            toolTip.SetToolTip(cmbSheet, Resources.strCANInAddMeas);
            Text = Resources.strEditCanIn;

            // The minimum size equals the starting size, and both are widened by one scroll bar
            // width in each direction.
            MinimumSize = Size = new Size(1000 + SystemInformation.VerticalScrollBarWidth,
                                          613 + SystemInformation.VerticalScrollBarWidth);

            // The conversion boxes take the full Decimal range; this replaces the Offset limits
            // set in InitializeComponent.
            nudMin.Minimum = nudMax.Minimum = nudFactor.Minimum = nudOffset.Minimum = Decimal.MinValue;
            nudMin.Maximum = nudMax.Maximum = nudFactor.Maximum = nudOffset.Maximum = Decimal.MaxValue;

            // CAN interface
            cmbBus.Items.AddRange(GetAvailableBusses<ChannelContainer>(false));
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so this does
            // not reach Id_Changed.
            cmbBus.SelectedItem = mContainer.Parent;
            // The frame type items follow FrameType order, because CreateCanIn and the constructor
            // cast the index to and from FrameType.
            cmbFrameType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FrameType)));
            cmbFrameType.SelectedIndex = 0;
            // The frame type choice only shows for CAN-in versions above 4 and is only enabled on
            // buses with FD support.
            lblFrameType.Visible = cmbFrameType.Visible = Version > 4;
            cmbFrameType.Enabled = bus.IsFDSupported;
            btnAdd.Image = Resources.canoutChnAdd;
            tsmiAddMux.Image = Resources.canoutMuxAdd;

            // Representation
            cmbEndian.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ByteOrderUI)));
            String[] strArray = EnumDesc.GetDescriptionArray(typeof(BitOrByteType));

            // Items follow BitOrByteType order, which the representation property relies on.
            cmbRepresentation.Items.AddRange(strArray);

            // Stays disabled until CheckForCANFDViolation finds at least one signal and no FD
            // conflict.
            gbSignal.Enabled = false;


            // Values
            SetMaximum(UseFD, representation, nudStart, nudLen);

            // A length of 1 is the default before any signal is selected.
            nudLen.Value = Decimal.One;

            nudMuxValue.Maximum = Int64.MaxValue;

            // Conversion
            cmbUnitGroup.Items.AddRange(Units.getSortedUnitGroups());
            // Selecting the default group raises cmbUnitGroup_SelectedIndexChanged, which fills
            // the unit list. The property handler returns early then because InInit is set.
            ECC.UnitGroup ugDefault = ECCFile.Instance.BaseCon.getDefaultUnitGroup();
            cmbUnitGroup.SelectedItem = ugDefault;

            cmbDataType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DBCFile.SignalType)));
            // Index 0 is the first SignalType. canIn_PropertyChanged casts the index back to
            // SignalType.
            cmbDataType.SelectedIndex = 0;

            if (channel != null)
            {

                // BuildSignal wraps the channel in a CanIn, so the saved channel can later be
                // reached through mSignal.Tag.
                mSignal = BuildSignal(channel);

                // Maximum must be widened before Value is set, because NumericUpDown throws for a
                // value above Maximum. Extended IDs go up to 0x1FFFFFFF; standard ones stop at
                // 0x7FF.
                cmbFrameType.SelectedIndex = (Int32)channel.FrameType;
                // CheckedChanged fires here, but InInit keeps Id_Changed from acting on it.
                chkExtended.Checked = channel.Extended;
                nudId.Maximum = chkExtended.Checked ? 0x1FFFFFFFu : 0x7FFu;
                nudId.Value = channel.CanId;
                // Kept for CheckForCANFDViolation, which tests the loaded frame type and not the
                // combo against the bus.
                ChannelFrameType = channel.FrameType;
            }


            // Builds the view for the ID and bus now in the controls, registers the receive
            // callback and clears InInit.
            ReInitialize();

            // This is a static event. It is unsubscribed in OnFormClosing together with the
            // receive callback, so a closed dialog stops receiving.
            CANDevice.StatusChanged += CANDevice_StatusChanged;

            // Fills the client area and is placed in front of the dialog's other child controls.
            tlpMsg.Dock = DockStyle.Fill;
            tlpMsg.BringToFront();
        }

        /// <summary>
        /// base.OnFormClosing runs first. After it, both device subscriptions made by the
        /// constructor and ReInitialize are dropped.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            CANDevice.StatusChanged -= CANDevice_StatusChanged;
            CANDevice.removeCallback(ReceiveCanData);
        }
        #endregion

        /// <summary>
        /// Holds the saved channels with the active ID on the active bus. CreateCanIn takes out
        /// each channel it keeps, and GetChangeSet removes whatever is left.
        /// </summary>
        private readonly List<ChannelCan> channels = new List<ChannelCan>();

        /// <summary>
        /// Writes a raw ID and bus back into the controls, either to undo a cancelled switch or to
        /// move to a new ID in ApplyChanges. It does not rebuild the view or change mActive.
        /// </summary>
        private void SetId(IDBusType data)
        {
            // InInit stops the ID, Extended and bus controls from re-entering Id_Changed while
            // they are restored.
            InInit = true;
            // Raw IDs carry the extended flag in bit 31; the low 29 bits are the identifier.
            nudId.Value = data.Id & 0x1FFFFFFFu;
            chkExtended.Checked = (data.Id & 0x80000000u) != 0;
            // The container's Parent is the CanBus object that cmbBus lists.
            cmbBus.SelectedItem = data.Bus.Parent;
            InInit = false;
        }

        /// <summary>
        /// Refills the units with the group's units and selects the group's default unit. That
        /// selection raises cmbUnit_SelectedIndexChanged before the group itself is written back.
        /// </summary>
        private void cmbUnitGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            ECC.UnitGroup ug = (ECC.UnitGroup)cmbUnitGroup.SelectedItem;

            // BeginUpdate and EndUpdate keep the combo from redrawing for each added unit.
            cmbUnit.BeginUpdate();
            cmbUnit.Items.Clear();
            cmbUnit.Items.AddRange(ug.UnitsDict.Values.ToArray());
            cmbUnit.SelectedItem = ug.getDefaultUnit();
            cmbUnit.EndUpdate();
            // Writes the new group into the selected CanIn, unless InInit is set.
            canIn_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Updates the unit labels. The factor label gets "/Bit" appended, so a unit named V shows
        /// V/Bit, and the other three labels show the name alone.
        /// </summary>
        private void cmbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            ECC.Unit unit = (ECC.Unit)cmbUnit.SelectedItem;
            lblFactorUnit.Text = unit.Name + "/Bit";
            lblMinU.Text = lblOnlineUnit.Text = lblOffsetUnit.Text = lblMaxU.Text = unit.Name;
            canIn_PropertyChanged(sender, e);
        }

        // Update all available screen elements which depend on the selected signal.
        protected internal override void UpdateMessageView(Object sender, EventArgs e)
        {
            ResetOnlineValues();
            // The selection is read from the layout control, not from the list.
            Signal signal = ctrlMsg.Signals.FirstOrDefault(x => x.IsSelected);

            if (signal != null)
            {
                // Passes the current representation, byte order and start and length boxes to the
                // inherited updateSignal for this signal.
                updateSignal(ctrlMsg, signal, representation, byteOrder, nudStart, nudLen);

                CheckAll(State.Other);

                // Recomputes the coefficients and, with AdjustAutomatically, the limits, because a
                // new length changes the raw range.
                SetConversionMinMax(signal);
            }
        }

        #region eventhandler

        /// <summary>
        /// Only a user choice raises SelectionChangeCommitted, so SelectedIndex set in code never
        /// reaches here.
        /// </summary>
        private void cmbRepresentation_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (InInit) return;
            RepresentationChanged(UseFD, nudStart, nudLen, representation);
        }

        /// <summary>
        /// Ignored while InInit is set, so refilling the box from a selected signal does not move
        /// that signal.
        /// </summary>
        private void nudStart_ValueChanged(Object sender, EventArgs e)
        {
            if (InInit) return;
            StartValueChanged(UseFD, representation, nudStart, nudLen);
        }

        /// <summary>
        /// Ignored while InInit is set, for the same reason as the start box.
        /// </summary>
        private void nudLen_ValueChanged(Object sender, EventArgs e)
        {
            if (InInit) return;
            LengthValueChanged(UseFD, representation, nudStart, nudLen);
        }

        /// <summary>
        /// Records which side of zero the factor box last jumped to. The value is stored in
        /// nudFactor.Tag.
        /// </summary>
        private enum LastValueSign
        {
            Negative = -1,
            Positive = 1
        };

        /// <summary>
        /// Shared handler for the name, description, sheet, timeout, default value, data type, unit
        /// and conversion controls. It copies every control into the selected signal's CanIn, not
        /// only the one that changed, then checks the name and marks a pending change.
        /// </summary>
        private void canIn_PropertyChanged(object sender, EventArgs e)
        {
            // Only signals carrying a CanIn are edited here; the multiplexer signal has no Tag.
            if (InInit || (((lbSignals.SelectedItem as Signal)?.Tag) as CanIn) == null)
            {
                return;
            }

            // A zero factor would make Coeffs[1] = 1 / factor infinite in SetConversionMinMax.
            // Zero is skipped instead. The value moves one Increment away from zero, on
            // alternating sides tracked in Tag, starting with the positive side. The ValueChanged
            // raised by that assignment re-enters this handler with a non-zero factor, so this
            // pass returns without saving anything.
            if (nudFactor.Value == 0)
            {
                if (nudFactor.Tag?.Equals(LastValueSign.Positive) ?? false)
                {
                    // After a jump to +Increment, stepping down onto 0 lands here and the box goes
                    // on to -Increment, so the step keeps its direction.
                    nudFactor.Value -= nudFactor.Increment;
                    nudFactor.Tag = LastValueSign.Negative;
                }
                else
                {
                    // Otherwise the box goes to +Increment. A null Tag also lands here, and so
                    // does stepping up from -Increment onto 0.
                    nudFactor.Value += nudFactor.Increment;
                    nudFactor.Tag = LastValueSign.Positive;
                }

                return;
            }

            var signal = (Signal)lbSignals.SelectedItem;
            var canIn = (CanIn)signal.Tag;

            canIn.Desc = tbDescription.Text;
            // The timeout box's maximum is 65535 and its minimum 0, so the value always fits
            // UInt32.
            canIn.Timeout = (UInt32)nudTimeout.Value;
            canIn.DefaultValue = (Double)nudDefaultValue.Value;
            // A timeout of 0 disables the default value box.
            nudDefaultValue.Enabled = nudTimeout.Value > 0;
            // The index is cast straight to SignalType, because the items were added in enum
            // order.
            canIn.Type = (DBCFile.SignalType)(cmbDataType.SelectedIndex);
            canIn.UnitGroup = (ECC.UnitGroup)cmbUnitGroup.SelectedItem;
            canIn.Unit = (ECC.Unit)cmbUnit.SelectedItem;

            canIn.AdjustAutomatically = chkAdjustAutomatically.Checked;
            // Must run before Min and Max are read, because with AdjustAutomatically it overwrites
            // both boxes.
            SetConversionMinMax(signal);

            canIn.Min = (Double)nudMin.Value;
            canIn.Max = (Double)nudMax.Value;
            // Text is read instead of SelectedItem, so a typed sheet name is stored too.
            canIn.MeasSheet = cmbSheet.Text;

            // A refused name that is not edited again keeps its error past the clear.
            String nameError = signal.Name == tbName.Text ? epr.GetError(tbName) : null;
            epr.Clear();
            SetError(tbName, nameError);
            // Only a name that differs from the signal is checked, so unrelated edits do not
            // re-run the name check.
            if (signal.Name != tbName.Text)
            {
                // The signal is renamed even when the name is then refused. The error stays on the
                // name box, and CheckAll keeps OK and Apply disabled.
                signal.Name = tbName.Text;
                // Redraws the list so it shows the new name at once.
                lbSignals.Invalidate();

                // ValidateName checks the name against the container. When mSignal has no saved
                // channel, a new ChannelCan runs the check.
                try
                {
                    ((mSignal.Tag as CanIn)?.Channel ?? new ChannelCan(true)).ValidateName(signal.Name, mContainer);

                    // Names must also be unique within this message, including signals not saved
                    // yet.
                    if (ctrlMsg.Signals.Count(x => x.Name == signal.Name) > 1)
                    {
                        throw new NameValidationException(Resources.strNameNotUnique);
                    }
                }
                catch (NameValidationException nve)
                {
                    // The exception's message becomes the name error that CheckAll reads back.
                    SetError(tbName, nve.Message);
                }
            }

            CheckAll(State.Other);
        }

        /// <summary>
        /// Stores the conversion as inverse coefficients: Coeffs[1] = 1 / factor and Coeffs[2] =
        /// -offset / factor. Factor 0.5 and offset 10 give Coeffs[1] = 2 and Coeffs[2] = -20. With
        /// AdjustAutomatically set, it also rewrites the Min and Max boxes from the raw range of
        /// the type and length.
        /// </summary>
        private void SetConversionMinMax(Signal signal)
        {
            // Only signals carrying a CanIn have a conversion. The multiplexer returns here at
            // once.
            if (!(signal.Tag is CanIn canin))
            {
                return;
            }


            // Changing Minimum, Maximum or Value on nudDefaultValue raises ValueChanged. InInit
            // keeps canIn_PropertyChanged from writing half-set values back into the CanIn.
            InInit = true;
            // Integer types show no decimals, and only Float turns automatic decimal places back
            // on below.
            nudDefaultValue.AutoDecimalPlaces = false;
            nudDefaultValue.DecimalPlaces = 0;
            switch (canin.Type)
            {
                case DBCFile.SignalType.Unsigned:

                    nudDefaultValue.Minimum = 0;
                    nudDefaultValue.Maximum = UInt32.MaxValue;
                    // Rounded because the box shows no decimals, so 2.6 becomes 3. Minimum and
                    // Maximum are set first so the value is checked against the new range.
                    nudDefaultValue.Value = (Decimal)Math.Round(canin.DefaultValue);

                    break;
                case DBCFile.SignalType.Signed:

                    nudDefaultValue.Minimum = Int32.MinValue;
                    nudDefaultValue.Maximum = Int32.MaxValue;
                    nudDefaultValue.Value = (Decimal)Math.Round(canin.DefaultValue);

                    break;
                case DBCFile.SignalType.Float:

                    // Float keeps the current value and changes only the decimals and the range.
                    nudDefaultValue.AutoDecimalPlaces = true;
                    nudDefaultValue.DecimalPlaces = 1;
                    nudDefaultValue.Minimum = Decimal.MinValue;
                    nudDefaultValue.Maximum = Decimal.MaxValue;
                    break;
            }
            InInit = false;

            // Index 1 and 2 hold the inverse conversion. Index 5 is not written here, but the
            // readers in lbSignals_SelectedIndexChanged and ToPhysical use it as the numerator.
            canin.Coeffs[1] = 1 / (Double)nudFactor.Value;
            canin.Coeffs[2] = ((Double)nudOffset.Value * canin.Coeffs[1]) * -1;

            nudMin.Enabled = nudMax.Enabled = !canin.AdjustAutomatically;

            if (!canin.AdjustAutomatically)
            {
                return;
            }

            // The raw range depends on the type. Unsigned covers 0..2^len-1, so 8 bits give
            // 0..255. Signed covers ±(2^len-1), so 8 bits give -255..255. Float keeps the Single
            // extremes.
            InInit = true;
            // These Single extremes remain for Float, whose raw range is not derived from the
            // length.
            Single rawMin = Single.MinValue;
            Single rawMax = Single.MaxValue;
            switch (canin.Type)
            {
                case DBCFile.SignalType.Unsigned:
                    rawMin = 0.0f;
                    // For example, 16 bits give 65535.
                    rawMax = (Single)Math.Pow(2, signal.Len) - 1;
                    break;

                case DBCFile.SignalType.Signed:
                    rawMin = -(Single)(Math.Pow(2, signal.Len) - 1);
                    rawMax = (Single)(Math.Pow(2, signal.Len) - 1);
                    break;
            }

            try
            {
                // The physical limit is (raw - Coeffs[2]) / Coeffs[1]. With the coefficients
                // above, raw 0..255 maps to 10..137.5. The Single extremes of a float signal
                // overflow Decimal, so the catch falls back to the full range of the boxes.
                nudMin.Value = (Decimal)((rawMin - canin.Coeffs[2]) / canin.Coeffs[1]);
                nudMax.Value = (Decimal)((rawMax - canin.Coeffs[2]) / canin.Coeffs[1]);
            }
            catch (OverflowException)
            {
                nudMin.Value = nudMin.Minimum;
                nudMax.Value = nudMin.Maximum;
            }
            InInit = false;
        }

        /// <summary>
        /// Converts a saved channel into a view signal. Byte-aligned start and length are converted
        /// to bits, a missing multiplexer config gives MuxValue -1, and protected channels are
        /// shown inactive.
        /// </summary>
        private static Signal BuildSignal(ChannelCan channel)
        {
            // Flags are rebuilt from the stored representation and byte order, so the layout shows
            // the channel as saved.
            var flags = SignalFlags.None;
            if (channel.BitOrByte == BitOrByteType.BYTE)
            {
                flags |= SignalFlags.ByteAligned;
            }

            if (channel.ByteOrder == ByteOrders.LittleEndian)
            {
                flags |= SignalFlags.LittleEndian;
            }

            var canin = new CanIn(channel);
            Signal signal = new Signal(channel.Name, GetBitValue(channel.BitOrByte, channel.DataStart), (Byte)GetBitValue(channel.BitOrByte, channel.DataLength),
                                       channel.MultiplexerConfig == null ? -1 : channel.MultiplexerValue, flags, canin);
            // IsProtected is read from the CanIn built from the channel. Inactive signals later
            // get a locked configuration panel and locked position controls in
            // lbSignals_SelectedIndexChanged.
            if (canin.IsProtected)
            {
                signal.Flags |= SignalFlags.Inactive;
            }

            return signal;
        }

        /// <summary>
        /// Rebuilds the message view for mActive from the model. The receive callback is dropped
        /// first and registered again for the new ID at the end. InInit covers the whole rebuild.
        /// </summary>
        private void ReInitialize()
        {
            // Covers every control update in the rebuild, so no change handler marks or writes
            // anything.
            InInit = true;

            // Removed first, because the callback is registered for one ID and mActive may change
            // below.
            CANDevice.removeCallback(ReceiveCanData);

            // Clears the online display and the cached masks, since the signal set changes.
            ResetOnlineValues();

            // Lowering Maximum clamps the value, so a 29-bit ID becomes 0x7FF when Extended is
            // cleared. InInit keeps Id_Changed out.
            nudId.Maximum = chkExtended.Checked ? 0x1FFFFFFFu : 0x7FFu;
            // mActive is taken from the controls, which Id_Changed or SetId has already updated.
            mActive = new IDBusType(GetId(), GetBus());

            // Refilled from the model on every rebuild, so channels taken out by an earlier
            // GetChangeSet are back.
            channels.Clear();
            channels.AddRange(mActive.Bus
                                       .getDirectBoxElementList<ChannelCan>()
                                       .Where(x => x.getRawCANId() == mActive.Id));

            Boolean useFD = UseFD;
            // The layout shows 64 data bytes for FD and 8 for classic frames.
            ctrlMsg.CountBytes = useFD ? 64 : 8;
            SetMaximum(useFD, representation, nudStart, nudLen);
            // The channel being edited is left out here because mSignal stands for it and is
            // inserted at index 0.
            var signals = channels.Where(x => (x != (mSignal?.Tag as CanIn)?.Channel)).Select(x => BuildSignal(x)).ToList();

            // CreateCanIn writes the same layout to every multiplexed channel, so the first saved
            // one found stands for all of them.
            ChannelCan.CanInMultiplexerConfig muxCfg = channels.FirstOrDefault(x => x.MultiplexerConfig != null)?.MultiplexerConfig;

            if (mSignal != null)
            {
                // The signal in edit is marked selected, so UpdateMessageView and ApplyChanges
                // find it through IsSelected.
                mSignal.Flags |= SignalFlags.Selected;
                signals.Insert(0, mSignal);

                if (muxCfg == null)
                {
                    // When no channel under this ID has a layout, a multiplexed signal in edit
                    // falls back to its own saved channel's layout.
                    muxCfg = mSignal.MuxValue >= 0 ? (mSignal.Tag as CanIn).Channel?.MultiplexerConfig : null;
                }
                if (muxCfg == null)
                {
                    // Without any layout the signal cannot stay multiplexed and is shown as a
                    // plain signal.
                    mSignal.MuxValue = -1;
                }
            }
            else
            {
                // With no signal in edit, signals that exist only in the view are kept, so
                // switching ID does not drop them.
                signals.AddRange(ctrlMsg.Signals.Where(x => !x.IsMultiplexer && (((x.Tag as CanIn)?.Channel) == null)));

                // Only view signals without a saved channel were added above, so this keeps their
                // multiplexer when the model has no layout.
                if (muxCfg == null)
                {
                    if (signals.Any(x => x.MuxValue >= 0))
                    {
                        // The unsaved multiplexer is kept only when some kept signal is
                        // multiplexed and the model has no multiplexer layout.
                        signals.Insert(0, ctrlMsg.Signals.First(x => x.IsMultiplexer));
                    }
                }
            }

            // The multiplexer is rebuilt from the saved layout and put first, so
            // FirstOrDefault(IsMultiplexer) finds it. MuxValue -1 means not multiplexed, -2 marks
            // the multiplexer itself, and 0 or above selects a multiplexer value.
            if (muxCfg != null)
            {
                // The multiplexer's flags follow the same rules as BuildSignal.
                var flags = SignalFlags.None;
                if (muxCfg.BitOrByte == BitOrByteType.BYTE)
                {
                    flags |= SignalFlags.ByteAligned;
                }

                if (muxCfg.ByteOrder == ByteOrders.LittleEndian)
                {
                    flags |= SignalFlags.LittleEndian;
                }

                // An empty name, a null Tag and MuxValue -2 give the same shape that btnAdd_Click
                // uses for a new multiplexer.
                var sig = new Signal(String.Empty, GetBitValue(muxCfg.BitOrByte, muxCfg.DataStart), (Byte)GetBitValue(muxCfg.BitOrByte, muxCfg.DataLength), -2, flags, null);

                // The multiplexer is shown inactive as soon as any multiplexed signal is inactive.
                if (signals.Any(x => x.IsInactive && (x.MuxValue >= 0)))
                {
                    sig.Flags |= SignalFlags.Inactive;
                }

                signals.Insert(0, sig);
            }

            // ctrlMsg.Signals now holds the built list, and every handler and GetChangeSet read
            // from it.
            ctrlMsg.AddSignals(signals, true);

            // Refills the list from the layout's signals, so both show the same objects.
            UpdateSignalList(lbSignals, ctrlMsg.Signals, true);

            // Also sets whether the signal panel, the list and the ID controls are enabled.
            CheckForCANFDViolation();

            // Registered for mActive.Id, the raw ID including the extended flag.
            CANDevice.addCallback(ReceiveCanData, mActive.Id);
            // Enable events.
            InInit = false;
        }

        /// <summary>
        /// Handles an ID or bus edit. With other edits pending, the user chooses: Yes saves them
        /// and moves the selected signal to the new ID, No drops them, and Cancel restores the
        /// previous ID and bus.
        /// </summary>
        private void Id_Changed(object sender, EventArgs e)
        {
            // Raised by the ID box, the Extended box and the bus combo. InInit stops it during
            // SetId and ReInitialize.
            if (InInit) return;
            // Used only when the bus changes, so each ID also names its bus and that bus's parent.
            const string LongIdFormat = @"{0} ({1}/{2})";

            if ((mState & State.Other) > 0)
            {
                // The old values come from mActive, and the new ones from the controls, which
                // already show the edit.
                String idOld = CanMessage.CanIdToHexStr(mActive.Id);
                BoxElement editParent = mActive.Bus.Parent;

                String idNew = CanMessage.CanIdToHexStr(GetId());
                BoxElement activeParent = GetBus().Parent;

                if (editParent != activeParent)
                {
                    idOld = String.Format(LongIdFormat, idOld, editParent.Parent, editParent);
                    idNew = String.Format(LongIdFormat, idNew, activeParent.Parent, activeParent);
                }
                String msg = mSignal != null ?
                    String.Format(Resources.strCanInIdSigChg, mSignal.Name, idNew, idOld) :
                    String.Format(Resources.strCanInIdChg, idNew, idOld);

                DialogResult result = MessageBox.Show(this, msg, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (result)
                {
                    // Save changes
                    case DialogResult.Yes:
                        // ApplyChanges(true) saves and switches to the new ID itself, so the
                        // rebuild below is skipped.
                        ApplyChanges(true);
                        return;
                    case DialogResult.No:
                        // The pending flag is dropped. ReInitialize below then rebuilds the saved
                        // signals from the model.
                        mState = State.none;
                        break;
                    case DialogResult.Cancel:
                        // The controls go back to mActive while the view stays as it is, so the
                        // pending edits survive.
                        SetId(mActive);
                        return;
                }
            }

            // Rebuilds the view for the new ID or bus and marks an ID change.
            ReInitialize();
            CheckAll(State.Id);
        }
        #endregion

        #region logic
        /// <summary>
        /// Builds the commands for one view signal. A new signal yields a single add command. An
        /// existing channel is taken out of channels, so GetChangeSet will not remove it, and gets
        /// one value-change command per differing property.
        /// </summary>
        private IList<ICmd> CreateCanIn(Signal signal, ChannelCan.CanInMultiplexerConfig muxCfg, IList<ChannelCan> channels)
        {
            // Commands are collected in a list so that the caller can push them as one action.
            var cmdList = new List<ICmd>();

            // The bus and ID always come from mActive, so a signal moved to a new ID is written
            // under that ID.
            ChannelContainer bus = mActive.Bus;
            // Bit 31 is the extended flag, which is stored separately in Extended.
            UInt32 id = mActive.Id & 0x7FFFFFFFu;
            Boolean extended = (mActive.Id & 0x80000000u) != 0;
            // Only multiplexed signals get the layout, and only when the view has a multiplexer.
            ChannelCan.CanInMultiplexerConfig mux = ((signal.MuxValue >= 0) && (muxCfg != null)) ? muxCfg : null;
            // -1 (not multiplexed) is stored as 0; a null MultiplexerConfig carries that state.
            Int64 muxValue = Math.Max(0, signal.MuxValue);
            // Every channel of the message gets the frame type selected in the combo.
            FrameType frameType = (FrameType)cmbFrameType.SelectedIndex;

            BitOrByteType bitOrByte = signal.IsByteAligned ? BitOrByteType.BYTE : BitOrByteType.BIT;
            ByteOrders byteOrder = signal.IsLittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian;
            // View positions are in bits, while byte-aligned channels store bytes. Start bit 16
            // with length 16 becomes byte 2 with length 2.
            UInt16 start = (UInt16)((bitOrByte == BitOrByteType.BIT) ? signal.Start : signal.Start / 8);
            Byte length = (Byte)((bitOrByte == BitOrByteType.BIT) ? signal.Len : signal.Len / 8);
            CanIn canin = (CanIn)signal.Tag;
            // ChannelCan.GetDataType derives the stored data type from the signal type, the
            // representation and the stored length.
            DataTypes dataType = ChannelCan.GetDataType(canin.Type, bitOrByte, length);

            // A CanIn created in btnAdd_Click has no Channel, so it becomes a new node.
            ChannelCan channelCan = canin.Channel;
            if (channelCan == null)
            {
                channelCan = new ChannelCan
                {
                    CanId = id,
                    Extended = extended,
                    FrameType = frameType,
                    BitOrByte = bitOrByte,
                    ByteOrder = byteOrder,
                    DataStart = start,
                    DataLength = length,
                    Name = signal.Name,
                    MeasSheet = canin.MeasSheet,
                    Description = canin.Desc,
                    Timeout = canin.Timeout,
                    DefaultValue = canin.DefaultValue,
                    UnitGroup = canin.UnitGroup.Name,
                    Unit = canin.Unit.Name,
                    Coeffs = canin.Coeffs,
                    DataType = dataType,
                    Min = canin.Min,
                    Max = canin.Max,
                    AdjustAutomatically = canin.AdjustAutomatically,
                    MultiplexerValue = muxValue,
                    MultiplexerConfig = mux,
                };

                cmdList.Add(new CmdAddNode(bus, channelCan));
                return cmdList;
            }

            // Removing it from the passed list marks it as still present, so the caller will not
            // delete it.
            channels.Remove(channelCan);

            // A channel that was under another bus is moved to the active one.
            if (bus != channelCan.Parent)
                cmdList.Add(new CmdMoveNode(bus, channelCan));

            // CanId is stored without bit 31. For example, raw 0x80000100 stores 0x100 with
            // Extended set to true.
            if (id != channelCan.CanId)
                cmdList.Add(new CmdValueChanged(channelCan, "CanId", channelCan.CanId, id));

            if (extended != channelCan.Extended)
                cmdList.Add(new CmdValueChanged(channelCan, "Extended", channelCan.Extended, extended));

            if (frameType != channelCan.FrameType)
                cmdList.Add(new CmdValueChanged(channelCan, "FrameType", channelCan.FrameType, frameType));

            if (bitOrByte != channelCan.BitOrByte)
                cmdList.Add(new CmdValueChanged(channelCan, "BitOrByte", channelCan.BitOrByte, bitOrByte));

            if (byteOrder != channelCan.ByteOrder)
                cmdList.Add(new CmdValueChanged(channelCan, "ByteOrder", channelCan.ByteOrder, byteOrder));

            // Start and length are compared in stored units, bits or bytes.
            if (start != channelCan.DataStart)
                cmdList.Add(new CmdValueChanged(channelCan, "DataStart", channelCan.DataStart, start));

            if (length != channelCan.DataLength)
                cmdList.Add(new CmdValueChanged(channelCan, "DataLength", channelCan.DataLength, length));

            if (signal.Name != channelCan.Name)
                cmdList.Add(new CmdValueChanged(channelCan, "Name", channelCan.Name, signal.Name));

            if (canin.MeasSheet != channelCan.MeasSheet)
                cmdList.Add(new CmdValueChanged(channelCan, "MeasSheet", channelCan.MeasSheet, canin.MeasSheet));

            if (canin.Desc != channelCan.Description)
                cmdList.Add(new CmdValueChanged(channelCan, "Description", channelCan.Description, canin.Desc));

            if (canin.Timeout != channelCan.Timeout)
                cmdList.Add(new CmdValueChanged(channelCan, "Timeout", channelCan.Timeout, canin.Timeout));

            // DefaultValue, Min and Max are compared as exact Double values.
            if (canin.DefaultValue != channelCan.DefaultValue)
                cmdList.Add(new CmdValueChanged(channelCan, "DefaultValue", channelCan.DefaultValue, canin.DefaultValue));

            // Unit group and unit are stored by name, so they are compared by name.
            if (canin.UnitGroup.Name != channelCan.UnitGroup)
                cmdList.Add(new CmdValueChanged(channelCan, "UnitGroup", channelCan.UnitGroup, canin.UnitGroup.Name));

            if (canin.Unit.Name != channelCan.Unit)
                cmdList.Add(new CmdValueChanged(channelCan, "Unit", channelCan.Unit, canin.Unit.Name));

            // Coeffs is an array, so it is compared element by element.
            if (!canin.Coeffs.SequenceEqual(channelCan.Coeffs))
                cmdList.Add(new CmdValueChanged(channelCan, "Coeffs", channelCan.Coeffs, canin.Coeffs));

            if (dataType != channelCan.DataType)
                cmdList.Add(new CmdValueChanged(channelCan, "DataType", channelCan.DataType, dataType));

            if (canin.AdjustAutomatically != channelCan.AdjustAutomatically)
                cmdList.Add(new CmdValueChanged(channelCan, "AdjustAutomatically", channelCan.AdjustAutomatically, canin.AdjustAutomatically));

            if (canin.Min != channelCan.Min)
                cmdList.Add(new CmdValueChanged(channelCan, "Min", channelCan.Min, canin.Min));

            if (canin.Max != channelCan.Max)
                cmdList.Add(new CmdValueChanged(channelCan, "Max", channelCan.Max, canin.Max));

            if (muxValue != channelCan.MultiplexerValue)
                cmdList.Add(new CmdValueChanged(channelCan, "MultiplexerValue", channelCan.MultiplexerValue, muxValue));

            // Queued whenever either side is null; only two equal configs skip it.
            if ((mux == null) || (channelCan.MultiplexerConfig == null) || (!mux.Equals(channelCan.MultiplexerConfig)))
            {
                cmdList.Add(new CmdValueChanged(channelCan, "MultiplexerConfig", channelCan.MultiplexerConfig, mux));
            }

            // An unchanged existing channel whose saved layout equals mux yields an empty list.
            return cmdList;
        }

        /// <summary>
        /// Turns the whole view into commands. The first multiplexer supplies the layout shared by
        /// all multiplexed signals. This consumes channels, so ReInitialize must run before the
        /// next call.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            // Converts the multiplexer signal back to stored units with the same bit-to-byte rule
            // as CreateCanIn. It returns null when the view has no multiplexer.
            ChannelCan.CanInMultiplexerConfig CreateMuxer(Signal signal)
            {
                if (signal == null)
                {
                    return null;
                }

                return new ChannelCan.CanInMultiplexerConfig
                {
                    BitOrByte = signal.IsByteAligned ? BitOrByteType.BYTE : BitOrByteType.BIT,
                    DataStart = signal.IsByteAligned ? (UInt16)(signal.Start / 8) : signal.Start,
                    DataLength = signal.IsByteAligned ? (Byte)(signal.Len / 8) : signal.Len,
                    ByteOrder = signal.IsLittleEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian,
                };
            }

            List<ICmd> cmdList = new List<ICmd>();

            // Only the first multiplexer is used, and cmsAdd_Opening allows only one.
            Signal firstMux = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
            var muxCfg = CreateMuxer(firstMux);

            // The multiplexer has no CanIn and becomes no channel of its own. Its layout travels
            // in muxCfg.
            foreach (Signal signal in ctrlMsg.Signals.Where(x => !x.IsMultiplexer))
            {
                cmdList.AddRange(CreateCanIn(signal, muxCfg, channels));
            }

            // All remaining channels have to be deleted.
            channels.ForEach(x => cmdList.Add(new CmdRemoveNode(x, mContainer, false)));

            // Commands come in view order, followed by all removals.
            return cmdList;
        }

        /// <summary>
        /// Redraws the warning icons in the list. CheckAll with none re-checks the buttons without
        /// marking a change.
        /// </summary>
        private void ctrlMsg_OverlappedChanged(Object sender, EventArgs e)
        {
            lbSignals.Invalidate();
            CheckAll(State.none);
        }

        /// <summary>
        /// Before the layout or the list handles a mouse press, focus goes to the NumericUpDown
        /// that ControlsHelper finds, if any.
        /// </summary>
        private void BeforeSelectItem_Click(Object sender, MouseEventArgs e)
        {
            Control ctrl = ControlsHelper.FindFocusedControl<NumericUpDown>(this);
            ctrl?.Focus();
        }

        /// <summary>
        /// The inherited handler updates the selection, and then the multiplexer value is checked
        /// for the signal now in edit.
        /// </summary>
        private void ctrlMsg_SignalSelected(Object sender, SignalEventArgs e)
        {
            base.ctrlMsg_SignalSelected(e.Signal, lbSignals);
            CheckSignalMuxLimit();
        }

        /// <summary>
        /// Checks only mSignal, while CheckAll's CheckMuxLimit checks every signal.
        /// </summary>
        private void CheckSignalMuxLimit()
        {
            if (mSignal != null)
            {
                Signal firstMux = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
                if (firstMux != null)
                {
                    // The limit is 2^len - 1, so a 4-bit multiplexer allows 0..15.
                    Int64 limit = ((Int64)Math.Pow(2, firstMux.Len)) - 1;
                    // A multiplexer value of 16 on a 4-bit multiplexer sets the error, and 15
                    // clears it.
                    String error = mSignal.MuxValue > limit ? String.Format(Resources.strMuxLimits, 0, limit) : null;
                    epr.SetError(nudMuxValue, error);
                }
            }
        }

        /// <summary>
        /// Raised when a signal is dragged in the layout. Only the start box is refreshed, with
        /// InInit set so the drag is not applied a second time.
        /// </summary>
        private void ctrlMsg_SignalChanged(Object sender, SignalEventArgs e)
        {
            InInit = true;
            // The control reports bits, so byte representation divides by 8.
            nudStart.Value = representation == BitOrByteType.BYTE ? e.Signal.Start / 8 : e.Signal.Start;
            CheckAll(State.Other);

            InInit = false;
        }

        /// <summary>
        /// Resizes the layout to 64 or 8 bytes and resets the start and length limits to match.
        /// </summary>
        private void cmbFrameType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var useFD = UseFD;
            ctrlMsg.CountBytes = useFD ? 64 : 8;
            SetMaximum(useFD, representation, nudStart, nudLen);
        }

        /// <summary>
        /// Runs before the split menu opens.
        /// </summary>
        private void cmsAdd_Opening(object sender, CancelEventArgs e)
        {
            // A message holds at most one multiplexer.
            tsmiAddMux.Enabled = !ctrlMsg.Signals.Any(x => x.IsMultiplexer);
        }

        /// <summary>
        /// Add CAN In.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Drawing is suspended until the new signal is in both the layout and the list.
            this.SuspendDrawing();
            SignalFlags flags = SignalFlags.LittleEndian | SignalFlags.Selected;
            // New signals start 8 bits long and little-endian.
            byte len = 8;
            var muxValue = -2;
            String name = String.Empty;
            CanIn sig = null;

            // The split-menu item adds a multiplexer with no name, no CanIn and MuxValue -2. The
            // button adds a channel with MuxValue -1.
            if (sender != tsmiAddMux)
            {
                name = $"new_CAN_channel{ctrlMsg.Signals.Count + 1}";
                sig = new CanIn();
                muxValue = -1;
            }

            // flags is passed by ref, so GetNewStartPosition can adjust the flags as well as
            // choose the start.
            UInt16 start = GetNewStartPosition(ctrlMsg, len, ref flags, false);

            Signal signal = new Signal(name, start, len, muxValue, flags, sig);
            // Syncs the representation, start and length boxes to the new signal before it joins
            // the layout.
            UpdateAfterCtrlChange(signal);
            // Only the new signal stays selected.
            ctrlMsg.Signals.ForEach(x => x.Flags &= ~SignalFlags.Selected);

            ctrlMsg.AddSignals(new[] { signal }, false);
            UpdateSignalList(lbSignals, ctrlMsg.Signals, true);
            // A new signal counts as a pending change.
            CheckAll(State.Other);

            this.ResumeDrawing(true);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            this.SuspendDrawing();
            // When the inherited helper returns true, the layout's MuxValue is reset to -1 below.
            var remuxed = btnRemove_Click(ctrlMsg, lbSignals, Text);
            // With the list empty, nothing is in edit, the ID can be changed again and the signal
            // panel is switched off.
            if (lbSignals.Items.Count == 0)
            {
                mSignal = null;
                nudId.Enabled = chkExtended.Enabled = true;
                gbSignal.Enabled = btnRemove.Enabled = false;
            }

            (lbSignals as ListControl).SelectedIndex = lbSignals.Items.Count - 1;

            if (remuxed)
            {
                ctrlMsg.MuxValue = -1;
            }

            // Refreshes the layout and conversion for whichever signal is now selected.
            UpdateMessageView(sender, e);
            CheckAll(State.Other);
            this.ResumeDrawing(true);
        }

        /// <summary>
        /// Sets the representation, ranges, start and length boxes from a signal with InInit set,
        /// so no handler moves the signal while the boxes change.
        /// </summary>
        private void UpdateAfterCtrlChange(Signal signal)
        {
            InInit = true;
            _currentRepresentation = (signal.Flags & SignalFlags.ByteAligned) > 0 ? BitOrByteType.BYTE : BitOrByteType.BIT;
            cmbRepresentation.SelectedIndex = (Int32)_currentRepresentation;
            SetMaximum(UseFD, representation, nudStart, nudLen);
            nudStart.Value = representation == BitOrByteType.BIT ? signal.Start : signal.Start / 8;
            nudLen.Value = representation == BitOrByteType.BIT ? signal.Len : signal.Len / 8;
            InInit = false;
        }

        /// <summary>
        /// Delegates to the inherited draw helper, which draws the item from the layout's signals.
        /// </summary>
        private void lbSignals_DrawItem(Object sender, DrawItemEventArgs e)
        {
            lbSignals_DrawItem(ctrlMsg, lbSignals, e);
        }

        private void lbSignals_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Ignored while InInit is set, including during the rebuild that changes the list.
            if (InInit) return;

            ResetOnlineValues();

            // Picking an item in the list sets the signal in edit.
            mSignal = lbSignals.SelectedItem as Signal;

            if (mSignal != null)
            {
                // InInit covers the whole refill, so no handler writes partial values back into
                // the signal or its CanIn.
                InInit = true;
                // The ID cannot be edited while the multiplexer is selected.
                nudId.Enabled = chkExtended.Enabled = !mSignal.IsMultiplexer;
                // For the multiplexer, -1 is passed instead of its own -2.
                ctrlMsg.MuxValue = mSignal.IsMultiplexer ? -1 : mSignal.MuxValue;

                BitOrByteType bitOrByte = (mSignal.IsByteAligned) ? BitOrByteType.BYTE : BitOrByteType.BIT;
                _currentRepresentation = bitOrByte;
                cmbRepresentation.SelectedIndex = (Int32)bitOrByte;

                // The ranges are updated before start and length are written, because
                // NumericUpDown throws for a value outside its range.
                SetMaximum(UseFD, bitOrByte, nudStart, nudLen);

                // The index is the ByteOrders value, matching the order of the byteOrder property.
                cmbEndian.SelectedIndex = mSignal.IsLittleEndian ? (Int32)(ByteOrders.LittleEndian) : (Int32)(ByteOrders.BigEndian);

                nudStart.Value = bitOrByte == BitOrByteType.BIT ? mSignal.Start : mSignal.Start / 8;
                nudLen.Value = bitOrByte == BitOrByteType.BIT ? mSignal.Len : mSignal.Len / 8;

                // MuxValue -1 and -2 cannot be shown, so the box shows 0 and gbMux.Checked carries
                // the state.
                nudMuxValue.Value = Math.Max(0, mSignal.MuxValue);

                gbMux.Checked = mSignal.MuxValue >= 0;
                // Multiplexing can only be toggled on an ordinary, active signal, and only when
                // the message has a multiplexer.
                gbMux.Enabled = !mSignal.IsMultiplexer && (ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer) != null) && !mSignal.IsInactive;

                ctrlMsg.SelectSignal(mSignal, true);

                // Cleared first, so a signal without a CanIn shows no sheet.
                cmbSheet.Items.Clear();
                cmbSheet.SelectedItem = null;
                cmbSheet.Text = null;

                var canin = mSignal.Tag as CanIn;
                if (canin != null)
                {
                    tbName.Text = mSignal.Name;
                    tbDescription.Text = canin.Desc;
                    nudTimeout.Value = canin.Timeout;
                    nudDefaultValue.Value = (Decimal)canin.DefaultValue;
                    nudDefaultValue.Enabled = canin.Timeout != 0;
                    cmbUnitGroup.SelectedItem = canin.UnitGroup;
                    cmbUnit.SelectedItem = canin.Unit;
                    // This is the inverse of SetConversionMinMax: factor = Coeffs[5] / Coeffs[1]
                    // and offset = -Coeffs[2] / Coeffs[1]. Coeffs 2 and -20 with Coeffs[5] = 1
                    // give factor 0.5 and offset 10.
                    nudFactor.Value = (Decimal)(canin.Coeffs[5] / canin.Coeffs[1]);
                    nudOffset.Value = -(Decimal)(canin.Coeffs[2] / canin.Coeffs[1]);

                    // A stored limit beyond the Decimal range throws on the cast; the box range is
                    // used instead.
                    try
                    {
                        nudMin.Value = (Decimal)canin.Min;
                        nudMax.Value = (Decimal)canin.Max;
                    }
                    catch (OverflowException)
                    {
                        nudMin.Value = nudMin.Minimum;
                        nudMax.Value = nudMax.Maximum;
                    }

                    nudMin.Enabled = nudMax.Enabled = !canin.AdjustAutomatically;

                    cmbDataType.SelectedIndex = (Int32)canin.Type;
                    chkAdjustAutomatically.Checked = canin.AdjustAutomatically;

                    // The vehicle's sheet names are offered, and typed names are accepted too.
                    cmbSheet.Items.AddRange(mContainer.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());

                    // A sheet that is not among the vehicle's sheets is still listed, so the
                    // stored name is kept.
                    if (!string.IsNullOrEmpty(canin.MeasSheet))
                    {
                        if (!cmbSheet.Items.Contains(canin.MeasSheet))
                        {
                            cmbSheet.Items.Add(canin.MeasSheet);
                        }

                        cmbSheet.SelectedItem = canin.MeasSheet;
                    }

                    // Inactive signals keep their configuration panel disabled.
                    pnlCfg.Enabled = !mSignal.IsInactive;
                }
                else
                {
                    // The multiplexer has no CanIn, so there is nothing to configure in pnlCfg.
                    btnRemove.Enabled = pnlCfg.Enabled = false;
                }

                // Inactive signals cannot be moved, resized or removed.
                btnRemove.Enabled = cmbRepresentation.Enabled = cmbEndian.Enabled = nudStart.Enabled = nudLen.Enabled = !mSignal.IsInactive;

                InInit = false;
                // Runs after InInit is cleared and may disable the list and ID controls again when
                // the frame type conflicts with the bus.
                CheckForCANFDViolation();
                return;
            }

            // Reached only when the selection is empty.
            gbSignal.Enabled = false;
        }

        /// <summary>
        /// Shared by the multiplexer check box and its value box.
        /// </summary>
        private void mux_Changed(Object sender, EventArgs e)
        {
            if (InInit) return;

            // Unchecked stores -1, and checked stores the box value, for example 3.
            Int64 val = gbMux.Checked ? (Int64)nudMuxValue.Value : -1;

            Signal signal = (Signal)(lbSignals.SelectedItem);
            // The selected signal and the layout filter get the same value.
            ctrlMsg.MuxValue = signal.MuxValue = val;
            UpdateSignalList(lbSignals, ctrlMsg.Signals, false);
            UpdateMessageView(sender, e);

            CheckAll(State.Other);
        }

        #endregion

        #region error checking
        /// <summary>
        /// A frame type loaded as FD on a bus without FD support locks the ID, Extended, signal
        /// list and add/remove controls. The result also feeds CheckAll.
        /// </summary>
        private Boolean CheckForCANFDViolation()
        {
            // ChannelFrameType comes from the loaded channel, not from the combo, so changing the
            // combo does not change this check.
            var canBus = (CanBus)cmbBus.SelectedItem;
            var usesFD = (int)ChannelFrameType > 0;
            var violation = usesFD && !canBus.IsFDSupported;

            // The signal panel also needs at least one signal.
            gbSignal.Enabled = (ctrlMsg.Signals.Count > 0) && !violation;
            btnAdd.Enabled =
                btnRemove.Enabled =
                    lbSignals.Enabled =
                        nudId.Enabled =
                            chkExtended.Enabled = !violation;

            // True means there is no conflict, which is the form CheckAll needs.
            return !violation;
        }

        /// <summary>
        /// Extracts the value of a certain signal from a data array. 
        /// </summary>
        private static Int64 ExtractValue(Signal signal, Byte[] data)
        {
            // start is in bits from the low end of the little-endian reading.
            UInt16 start = signal.Start;
            BigInteger toCheck;

            if (!signal.IsLittleEndian)
            {
                // A new list is filled from the array, so reversing it leaves the frame data
                // unchanged.
                List<Byte> rev = new List<Byte>(data);
                rev.Reverse();
                toCheck = new BigInteger(rev.ToArray());
                // For big-endian signals the bytes are reversed and the start is counted from the
                // other end. In an 8-byte frame, a 16-bit signal at bit 0 is read from bit 64 - (0
                // + 16) = 48.
                start = (UInt16)((data.Length * 8) - (signal.Start + signal.Len));
            }
            else
            {
                // BigInteger reads the bytes little-endian as two's complement. The shift keeps
                // the sign bits, and the mask below removes them.
                toCheck = new BigInteger(data);
            }

            // Moves the signal's lowest bit to bit 0. For example, start 8 on bytes 00 34 12 turns
            // 0x123400 into 0x1234.
            toCheck >>= start;

            Boolean isMuxer = signal.IsMultiplexer;
            // The mask is built from the length of the first signal read and cached until
            // ResetOnlineValues zeroes it. Anything that changes the selected signal must call
            // ResetOnlineValues, or the old mask width is applied.
            Int64 bitmask = isMuxer ? BitmaskMuxer : BitmaskValue;
            if (bitmask == 0)
            {
                // Built once per signal kind and reused for every later frame until
                // ResetOnlineValues.
                bitmask = (Int64)Conversion.BuildBitmask((Int32)signal.Len);
                if (isMuxer)
                {
                    BitmaskMuxer = bitmask;
                }
                else
                {
                    BitmaskValue = bitmask;
                }
            }

            toCheck &= bitmask;

            return (Int64)toCheck;
        }

        /// <summary>
        /// Besides resetting the labels, this zeroes the cached masks, so the next frame builds
        /// them from the signal selected at that time.
        /// </summary>
        private void ResetOnlineValues()
        {
            txtOnlineValue.Text = txtOnlineRaw.Text = "---";
            BitmaskMuxer = BitmaskValue = 0;
        }

        private void CANDevice_StatusChanged(object sender, EventArgs e)
        {
            // Status events may arrive on another thread, so handling is marshalled to the UI
            // thread. With no active device, the comparison is false and nothing is reset.
            BeginInvoke(new Action(() =>
            {
                CANDevice device = CANDevice.GetActive();
                // A device state below Opened counts as not receiving, so the display is cleared.
                if (device?.DeviceState < DeviceState.Opened)
                {
                    ResetOnlineValues();
                }
            }));
        }

        /// <summary>
        /// Decodes one frame for the selected signal and shows its raw and physical value.
        /// </summary>
        private void ExtractAndDisplayValues(Signal signal, Byte[] data)
        {

            // Applies the same coefficients. Raw 100 with factor 0.5 and offset 10 gives 100 * 0.5
            // + 10 = 60. A signal without a CanIn, such as the multiplexer, shows its raw value.
            Double ToPhysical(Double rawValue, CanIn canIn)
            {
                if (canIn == null)
                {
                    return rawValue;
                }

                // This is raw times Coeffs[5]/Coeffs[1], minus Coeffs[2]/Coeffs[1].
                Double physValue = rawValue * canIn.Coeffs[5] / canIn.Coeffs[1] - (canIn.Coeffs[2] / canIn.Coeffs[1]);
                return physValue;
            }

            Int64 rawValue = ExtractValue(signal, data);
            // Integer signals use the raw value unchanged.
            Double tempValue = rawValue;

            CanIn canin = signal.Tag as CanIn;
            if ((canin != null) && canin.Type == DBCFile.SignalType.Float)
            {
                // Float signals reinterpret the raw bits. Above 32 bits they are read as a Double;
                // otherwise the low 32 bits are read as a Single.
                tempValue = (signal.Len > 32) ? BitConverter.ToDouble(BitConverter.GetBytes(rawValue), 0) : BitConverter.ToSingle(BitConverter.GetBytes((UInt32)rawValue), 0);
            }
            // Invariant culture keeps the decimal point the same whatever the user's locale.
            txtOnlineRaw.Text = rawValue.ToString(CultureInfo.InvariantCulture);
            // The unit label beside it is set in cmbUnit_SelectedIndexChanged.
            txtOnlineValue.Text = ToPhysical(tempValue, canin).ToString(CultureInfo.InvariantCulture);
        }

        private static Boolean CheckLength(Byte[] data, Signal signal, Signal muxSignal)
        {
            // Counts the bytes needed for the length, rounded up, so 12 bits need 2 bytes. The
            // start position is not part of this check.
            Int32 minLength = signal.Len / 8 + (signal.Len % 8 > 0 ? 1 : 0);
            if (muxSignal != null)
            {
                Int32 muxLength = muxSignal.Len / 8 + (muxSignal.Len % 8 > 0 ? 1 : 0);
                // The multiplexer has to fit as well, so a 12-bit signal with a 16-bit multiplexer
                // needs 2 bytes.
                minLength = Math.Max(minLength, muxLength);
            }

            return data.Length >= minLength;
        }

        /// <summary>
        /// Registered for one ID in ReInitialize, and removed there and in OnFormClosing.
        /// </summary>
        private void ReceiveCanData(object sender, CANDevice.CANEventArgs e)
        {
            // Cross class call -> not guaranteed to be on right thread
            this.BeginInvoke(new Action(() =>
            {

                // The selection is read on the UI thread, inside the invoked action.
                var signal = lbSignals.SelectedItem as Signal;

                // Frames for other IDs clear the display, and so does an empty selection. The
                // comparison uses GetId, which includes the extended flag.
                if ((signal == null) || (e.Frame.Id != GetId()))
                {
                    ResetOnlineValues();
                    return;
                }

                // The multiplexer matters only when the selected signal is multiplexed.
                var muxSignal = (signal.MuxValue >= 0) ? ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer) : null;
                if (!CheckLength(e.Frame.Data, signal, muxSignal))
                {
                    ResetOnlineValues();
                    return;
                }

                if (muxSignal != null)
                {
                    Int64 rawMuxValue = ExtractValue(muxSignal, e.Frame.Data);

                    // A frame whose multiplexer value belongs to another signal is skipped without
                    // clearing, so the last matching value stays on screen.
                    if (rawMuxValue != DBCFile.MuxValueToRaw(signal.MuxValue, 1, 0))
                    {
                        return;
                    }
                }

                // Reached for frames of the active ID that are long enough and, where a
                // multiplexer applies, carry the signal's multiplexer value.
                ExtractAndDisplayValues(signal, e.Frame.Data);
            }));
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Without idChanged, the whole view becomes one undo step and the view is rebuilt. With
        /// idChanged, the selected signal is taken out first and the remaining signals are diffed
        /// under the old ID. The dialog then switches to the new ID and bus and reinserts the
        /// signal. Both change sets go onto the stack as one undo step.
        /// </summary>
        private void ApplyChanges(Boolean idChanged = false)
        {
            // Cleared so ReInitialize leaves no signal in edit, unless an ID move sets one below.
            mSignal = null;
            IDBusType old = null;

            // finalChange decides whether the view is rebuilt, and an ID move always rebuilds.
            Boolean finalChange = idChanged;
            if (idChanged)
            {
                // The selected signal is the one that moves to the new ID.
                mSignal = ctrlMsg.Signals.FirstOrDefault(x => x.IsSelected);
                // It is removed from channels as well, so the first change set neither diffs nor
                // deletes it.
                channels.Remove((mSignal?.Tag as CanIn)?.Channel);
                ctrlMsg.Signals.Remove(mSignal);
                // Holds the ID and bus now entered in the controls; they become mActive below.
                old = new IDBusType(GetId(), GetBus());
            }


            // For an ID move, this is the change set for the old ID without the moving signal.
            List<ICmd> cmdList = GetChangeSet();

            // With an ID move, the commands are held back and pushed later together with the
            // second change set.
            if (cmdList.Any() && (!idChanged))
            {
                CmdStack.add(new CmdActionList(cmdList, Resources.strCanInChg));

                // Cleared so ReInitialize rebuilds from the model and does not carry unsaved view
                // signals over.
                ctrlMsg.Signals.Clear();
                finalChange = true;
            }


            if (finalChange)
            {
                if (idChanged)
                {
                    // old holds the ID and bus from the controls, and these now become active.
                    mActive = old;
                    // SetId writes only the controls, with InInit set, so Id_Changed does not run
                    // again.
                    SetId(mActive);
                }

                // Loads the target ID's channels with mSignal inserted first.
                ReInitialize();

                // After a plain apply nothing is in edit, so the first list entry is selected.
                if ((mSignal == null) && (lbSignals.Items.Count > 0))
                {
                    lbSignals.SelectedIndex = 0;
                }

            }

            if (idChanged)
            {
                // The moved signal still holds its saved channel. CreateCanIn therefore yields a
                // CanId or Extended change, and a move when the bus differs, instead of a new
                // node.
                ReInitialize();
                cmdList.AddRange(GetChangeSet());
                if (cmdList.Any())
                {
                    // Both sets go on the stack as one entry, so a single undo reverts the whole
                    // move.
                    CmdStack.add(new CmdActionList(cmdList, Resources.strCanInChg));
                }
            }

            // Nothing is pending, so OK and Apply stay disabled until the next edit.
            mState = State.none;
            // Re-checks the errors so the buttons reflect the rebuilt view.
            CheckAll(State.none);
        }

        #endregion
        // eof helper


        #region error check methods
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // The sender's Tag holds its ButtonsType; only Apply is handled here.
            var bType = (ButtonsType)((sender as Button).Tag);
            // Other buttons pass through without action here.
            switch (bType)
            {

                case ButtonsType.Apply:
                    ApplyChanges();
                    break;
            }
        }

        /// <summary>
        /// Called after every edit. It re-runs all checks and adds the given state to mState even
        /// when the result is invalid, so the change stays pending until a valid state enables the
        /// buttons.
        /// </summary>
        private void CheckAll(State state)
        {

            // Every signal's MuxValue must fit the multiplexer's length. The values -1 and -2
            // always pass.
            Boolean CheckMuxLimit()
            {
                var firstMux = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
                if (firstMux != null)
                {
                    Int64 limit = ((Int64)Math.Pow(2, firstMux.Len)) - 1;
                    return !ctrlMsg.Signals.Any(x => x.MuxValue > limit);
                }
                return true;
            }

            // The name's error, set by canIn_PropertyChanged right before, outlives the clear: it is read below.
            String nameError = epr.GetError(tbName);
            epr.Clear();
            SetError(tbName, nameError);
            // The clear above also removed the multiplexer error, so it is set again here.
            CheckSignalMuxLimit();

            // The ID error is shown at the Extended box, and isValid reads it back from there.
            if (!nudId.IsValid)
            {
                epr.SetError(chkExtended, Resources.strErrCANId);
            }

            Boolean isValid = string.IsNullOrEmpty(epr.GetError(chkExtended))
                              && string.IsNullOrEmpty(epr.GetError(tbName))
                              && CheckMuxLimit()
                              && CheckForCANFDViolation();
            
            // The state is added before the button check, so a valid edit enables the buttons at
            // once.
            mState |= state;

            // Both buttons require no ID or name error, valid multiplexer values, no FD conflict
            // and at least one pending change.
            getButton(ButtonsType.OK).Enabled = getButton(ButtonsType.Apply).Enabled = isValid && (mState > 0);
          
        }
        #endregion

        #region designer

        /// <summary>
        /// Designer layout: tlpMsg puts the message group (bus, frame type, ID, signal list and
        /// measured value) at 30% width and the configuration group at 70%. Every edit control is
        /// wired to the handlers above. The multiplexer check box and value box share mux_Changed,
        /// and both add entries share btnAdd_Click, which tells them apart by sender.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label14;
            System.Windows.Forms.Label label29;
            System.Windows.Forms.Label label12;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label10;
            System.Windows.Forms.Label label13;
            System.Windows.Forms.Label label30;
            System.Windows.Forms.Label label28;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.GroupBox gbConversion;
            tlpConversion = new System.Windows.Forms.TableLayoutPanel();
            this.nudFactor = new GardeVik.MSRNumericUpDown();
            this.lblFactorUnit = new Label();
            this.nudMax = new GardeVik.MSRNumericUpDown();
            this.lblMaxU = new Label();
            this.nudOffset = new GardeVik.MSRNumericUpDown();
            this.lblOffsetUnit = new Label();
            this.nudMin = new GardeVik.MSRNumericUpDown();
            this.lblMinU = new System.Windows.Forms.Label();
            this.chkAdjustAutomatically = new System.Windows.Forms.CheckBox();
            this.cmbUnit = new System.Windows.Forms.ComboBox();
            this.cmbUnitGroup = new System.Windows.Forms.ComboBox();
            this.cmbDataType = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label label23;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label15;
            System.Windows.Forms.Label label20;
            System.Windows.Forms.GroupBox gbMsgView;
            System.Windows.Forms.Panel pnlMsgView;
            System.Windows.Forms.GroupBox gbMsg;
            System.Windows.Forms.TableLayoutPanel tlpSignals;
            System.Windows.Forms.Label label22;
            System.Windows.Forms.TableLayoutPanel tlpOnline;
            System.Windows.Forms.Label label21;
            System.Windows.Forms.Label label26;
            System.Windows.Forms.Label label27;
            System.Windows.Forms.TableLayoutPanel tlpSignal;
            System.Windows.Forms.TableLayoutPanel tlpMux;
            System.Windows.Forms.Label lblDefaultValue;
            System.Windows.Forms.Label lblTimeout;


            System.Windows.Forms.Label label8;
            this.ctrlMsg = new GardeVik.CANMsgCtrl();
            this.cmbBus = new GardeVik.ComboBoxImage();
            this.lblFrameType = new System.Windows.Forms.Label();
            this.nudId = new RaceCon.GuiLayer.CANBaseMsgDlg.ExNumericUpDown();
            this.gbOnline = new System.Windows.Forms.GroupBox();
            this.txtOnlineRaw = new System.Windows.Forms.Label();
            this.txtOnlineValue = new System.Windows.Forms.Label();
            this.lblOnlineUnit = new System.Windows.Forms.Label();
            this.btnAdd = new wyDay.Controls.SplitButton();
            this.cmsAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddMux = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lbSignals = new RaceCon.GuiLayer.CANBaseMsgDlg.SignalsListBox();
            this.cmbFrameType = new System.Windows.Forms.ComboBox();
            this.chkExtended = new System.Windows.Forms.CheckBox();
            this.cmbRepresentation = new System.Windows.Forms.ComboBox();
            this.cmbEndian = new System.Windows.Forms.ComboBox();
            this.nudStart = new System.Windows.Forms.NumericUpDown();
            this.nudLen = new System.Windows.Forms.NumericUpDown();
            this.gbMux = new GardeVik.CheckGroupBox();
            this.nudMuxValue = new GardeVik.NumericUpDownEx();
            this.pnlCfg = new System.Windows.Forms.TableLayoutPanel();
            this.tbName = new System.Windows.Forms.TextBox();
            this.nudDefaultValue = new GardeVik.MSRNumericUpDown();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.cmbSheet = new System.Windows.Forms.ComboBox();
            this.nudTimeout = new System.Windows.Forms.NumericUpDown();
            this.tlpMsg = new System.Windows.Forms.TableLayoutPanel();
            this.gbSignal = new System.Windows.Forms.GroupBox();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            gbConversion = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            gbMsgView = new System.Windows.Forms.GroupBox();
            pnlMsgView = new System.Windows.Forms.Panel();
            gbMsg = new System.Windows.Forms.GroupBox();
            tlpSignals = new System.Windows.Forms.TableLayoutPanel();
            tlpOnline = new System.Windows.Forms.TableLayoutPanel();
            label26 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            tlpSignal = new System.Windows.Forms.TableLayoutPanel();
            tlpMux = new System.Windows.Forms.TableLayoutPanel();
            label8 = new System.Windows.Forms.Label();
            lblDefaultValue = new System.Windows.Forms.Label();
            lblTimeout = new System.Windows.Forms.Label();
           ((System.ComponentModel.ISupportInitialize)(this.epr)).BeginInit();
            gbConversion.SuspendLayout();
            this.tlpConversion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            gbMsgView.SuspendLayout();
            pnlMsgView.SuspendLayout();
            gbMsg.SuspendLayout();
            tlpSignals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).BeginInit();
            this.gbOnline.SuspendLayout();
            tlpOnline.SuspendLayout();
            this.cmsAdd.SuspendLayout();
            tlpSignal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLen)).BeginInit();
            this.gbMux.SuspendLayout();
            tlpMux.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMuxValue)).BeginInit();
            this.pnlCfg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
            this.tlpMsg.SuspendLayout();
            gbSignal.SuspendLayout();
           
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 442);
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(3, 32);
            label11.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(63, 13);
            label11.TabIndex = 4;
            label11.Text = "&Description:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(3, 5);
            label10.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(38, 13);
            label10.TabIndex = 0;
            label10.Text = "&Name:";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            label14.Location = new System.Drawing.Point(3, 32);
            label14.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(46, 13);
            label14.TabIndex = 3;
            label14.Text = "CAN &ID:";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(3, 59);
            label22.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(32, 13);
            label22.TabIndex = 4;
            label22.Text = "&Start:";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(3, 5);
            label20.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(82, 13);
            label20.TabIndex = 0;
            label20.Text = "Re&presentation:";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(3, 85);
            label23.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(43, 13);
            label23.TabIndex = 6;
            label23.Text = "&Length:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 5);
            label5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(34, 13);
            label5.TabIndex = 0;
            label5.Text = "T&ype:";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(3, 32);
            label21.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(65, 13);
            label21.TabIndex = 2;
            label21.Text = "&Endianness:";
            // 
            // gbConversion
            // 
            gbConversion.AutoSize = true;
            this.pnlCfg.SetColumnSpan(gbConversion, 5);
            gbConversion.Controls.Add(this.tlpConversion);
            gbConversion.Dock = System.Windows.Forms.DockStyle.Top;
            gbConversion.FlatStyle = System.Windows.Forms.FlatStyle.System;
            gbConversion.Location = new System.Drawing.Point(3, 82);
            gbConversion.Name = "gbConversion";
            gbConversion.Size = new System.Drawing.Size(569, 98);
            gbConversion.TabIndex = 10;
            gbConversion.TabStop = false;
            gbConversion.Text = "Conversion";
            // 
            // tlpConversion
            // 
            this.tlpConversion.AutoSize = true;
            this.tlpConversion.ColumnCount = 8;
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpConversion.Controls.Add(label3, 0, 1);
            this.tlpConversion.Controls.Add(this.nudFactor, 1, 1);
            this.tlpConversion.Controls.Add(this.lblFactorUnit, 2, 1);
            this.tlpConversion.Controls.Add(this.nudMax, 4, 2);
            this.tlpConversion.Controls.Add(this.lblMaxU, 5, 2);
            this.tlpConversion.Controls.Add(label30, 3, 2);
            this.tlpConversion.Controls.Add(label4, 3, 1);
            this.tlpConversion.Controls.Add(this.nudOffset, 4, 1);
            this.tlpConversion.Controls.Add(this.lblOffsetUnit, 5, 1);
            this.tlpConversion.Controls.Add(label29, 0, 2);
            this.tlpConversion.Controls.Add(this.nudMin, 1, 2);
            this.tlpConversion.Controls.Add(this.lblMinU, 2, 2);
            this.tlpConversion.Controls.Add(this.chkAdjustAutomatically, 6, 2);
            this.tlpConversion.Controls.Add(this.cmbUnit, 7, 0);
            this.tlpConversion.Controls.Add(label12, 6, 0);
            this.tlpConversion.Controls.Add(this.cmbUnitGroup, 4, 0);
            this.tlpConversion.Controls.Add(label13, 3, 0);
            this.tlpConversion.Controls.Add(label5, 0, 0);
            this.tlpConversion.Controls.Add(this.cmbDataType, 1, 0);
            this.tlpConversion.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpConversion.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpConversion.Location = new System.Drawing.Point(3, 16);
            this.tlpConversion.Name = "tlpConversion";
            this.tlpConversion.RowCount = 3;
            this.tlpConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConversion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpConversion.Size = new System.Drawing.Size(563, 79);
            this.tlpConversion.TabIndex = 0;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 32);
            label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(40, 13);
            label3.TabIndex = 6;
            label3.Text = "Factor:";
            // 
            // nudFactor
            // 
            this.nudFactor.AutoDecimalPlaces = true;
            this.nudFactor.Location = new System.Drawing.Point(60, 30);
            this.nudFactor.Name = "nudFactor";
            this.nudFactor.Size = new System.Drawing.Size(102, 20);
            this.nudFactor.TabIndex = 7;
            this.nudFactor.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblFactorUnit
            // 
            this.lblFactorUnit.AutoSize = true;
            this.lblFactorUnit.Location = new System.Drawing.Point(168, 32);
            this.lblFactorUnit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblFactorUnit.Name = "lblFactorUnit";
            this.lblFactorUnit.Size = new System.Drawing.Size(48, 13);
            this.lblFactorUnit.TabIndex = 8;
            this.lblFactorUnit.Text = "none/Bit";
            // 
            // nudMax
            // 
            this.nudMax.AutoDecimalPlaces = true;
            this.nudMax.Location = new System.Drawing.Point(294, 56);
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(102, 20);
            this.nudMax.TabIndex = 16;
            this.nudMax.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblMaxU
            // 
            this.lblMaxU.AutoSize = true;
            this.lblMaxU.Location = new System.Drawing.Point(402, 58);
            this.lblMaxU.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblMaxU.Name = "lblMaxU";
            this.lblMaxU.Size = new System.Drawing.Size(31, 13);
            this.lblMaxU.TabIndex = 17;
            this.lblMaxU.Text = "none";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(234, 58);
            label30.Margin = new System.Windows.Forms.Padding(15, 5, 3, 0);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(54, 13);
            label30.TabIndex = 15;
            label30.Text = "Maximum:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(234, 32);
            label4.Margin = new System.Windows.Forms.Padding(15, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(38, 13);
            label4.TabIndex = 9;
            label4.Text = "Offset:";
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.Location = new System.Drawing.Point(294, 30);
            this.nudOffset.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudOffset.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(102, 20);
            this.nudOffset.TabIndex = 10;
            this.nudOffset.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblOffsetUnit
            // 
            this.lblOffsetUnit.AutoSize = true;
            this.lblOffsetUnit.Location = new System.Drawing.Point(402, 32);
            this.lblOffsetUnit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblOffsetUnit.Name = "lblOffsetUnit";
            this.lblOffsetUnit.Size = new System.Drawing.Size(31, 13);
            this.lblOffsetUnit.TabIndex = 11;
            this.lblOffsetUnit.Text = "none";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(3, 58);
            label29.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(51, 13);
            label29.TabIndex = 12;
            label29.Text = "Minimum:";
            // 
            // nudMin
            // 
            this.nudMin.AutoDecimalPlaces = true;
            this.nudMin.Location = new System.Drawing.Point(60, 56);
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(102, 20);
            this.nudMin.TabIndex = 13;
            this.nudMin.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblMinU
            // 
            this.lblMinU.AutoSize = true;
            this.lblMinU.Location = new System.Drawing.Point(168, 58);
            this.lblMinU.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblMinU.Name = "lblMinU";
            this.lblMinU.Size = new System.Drawing.Size(31, 13);
            this.lblMinU.TabIndex = 14;
            this.lblMinU.Text = "none";
            // 
            // chkAdjustAutomatically
            // 
            this.chkAdjustAutomatically.AutoSize = true;
            this.tlpConversion.SetColumnSpan(this.chkAdjustAutomatically, 2);
            this.chkAdjustAutomatically.Location = new System.Drawing.Point(451, 58);
            this.chkAdjustAutomatically.Margin = new System.Windows.Forms.Padding(15, 5, 3, 3);
            this.chkAdjustAutomatically.Name = "chkAdjustAutomatically";
            this.chkAdjustAutomatically.Size = new System.Drawing.Size(109, 17);
            this.chkAdjustAutomatically.TabIndex = 18;
            this.chkAdjustAutomatically.Text = "Adjust automatically";
            this.chkAdjustAutomatically.UseVisualStyleBackColor = true;
            this.chkAdjustAutomatically.CheckedChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // cmbUnit
            // 
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbUnit.FormattingEnabled = true;
            this.cmbUnit.Location = new System.Drawing.Point(486, 3);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new System.Drawing.Size(71, 21);
            this.cmbUnit.TabIndex = 5;
            this.cmbUnit.SelectedIndexChanged += new System.EventHandler(this.cmbUnit_SelectedIndexChanged);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(451, 5);
            label12.Margin = new System.Windows.Forms.Padding(15, 5, 3, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(29, 13);
            label12.TabIndex = 4;
            label12.Text = "&Unit:";
            // 
            // cmbUnitGroup
            // 
            this.tlpConversion.SetColumnSpan(this.cmbUnitGroup, 2);
            this.cmbUnitGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnitGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbUnitGroup.FormattingEnabled = true;
            this.cmbUnitGroup.Location = new System.Drawing.Point(294, 3);
            this.cmbUnitGroup.Name = "cmbUnitGroup";
            this.cmbUnitGroup.Size = new System.Drawing.Size(123, 21);
            this.cmbUnitGroup.TabIndex = 3;
            this.cmbUnitGroup.SelectedIndexChanged += new System.EventHandler(this.cmbUnitGroup_SelectedIndexChanged);
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(222, 5);
            label13.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(56, 13);
            label13.TabIndex = 2;
            label13.Text = "Unit&group:";
            // 
            // cmbDataType
            // 
            this.cmbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbDataType.FormattingEnabled = true;
            this.cmbDataType.Location = new System.Drawing.Point(60, 3);
            this.cmbDataType.Name = "cmbDataType";
            this.cmbDataType.Size = new System.Drawing.Size(102, 21);
            this.cmbDataType.TabIndex = 1;
            this.cmbDataType.SelectionChangeCommitted += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(290, 5);
            label28.Margin = new System.Windows.Forms.Padding(13, 5, 3, 0);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(105, 13);
            label28.TabIndex = 2;
            label28.Text = "&Measurement Sheet:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(153, 32);
            label15.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(24, 13);
            label15.TabIndex = 5;
            label15.Text = "hex";
            // 
            // gbMsgView
            // 
            gbMsgView.AutoSize = true;
            gbMsgView.Controls.Add(pnlMsgView);
            gbMsgView.Dock = System.Windows.Forms.DockStyle.Fill;
            gbMsgView.Location = new System.Drawing.Point(189, 3);
            gbMsgView.Name = "gbMsgView";
            gbMsgView.Padding = new System.Windows.Forms.Padding(0);
            tlpSignal.SetRowSpan(gbMsgView, 5);
            gbMsgView.Size = new System.Drawing.Size(389, 199);
            gbMsgView.TabIndex = 10;
            gbMsgView.TabStop = false;
            gbMsgView.Text = "Layout";
            // 
            // pnlMsgView
            // 
            pnlMsgView.AutoScroll = true;
            pnlMsgView.Controls.Add(this.ctrlMsg);
            pnlMsgView.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMsgView.Location = new System.Drawing.Point(0, 13);
            pnlMsgView.Name = "pnlMsgView";
            pnlMsgView.Size = new System.Drawing.Size(389, 186);
            pnlMsgView.TabIndex = 0;
            // 
            // ctrlMsg
            // 
            this.ctrlMsg.AllowDrop = true;
            this.ctrlMsg.Location = new System.Drawing.Point(0, 0);
            this.ctrlMsg.Name = "ctrlMsg";
            this.ctrlMsg.Size = new System.Drawing.Size(372, 281);
            this.ctrlMsg.TabIndex = 0;
            this.ctrlMsg.SignalChanged += new System.EventHandler<GardeVik.CANMsgCtrl.SignalEventArgs>(this.ctrlMsg_SignalChanged);
            this.ctrlMsg.SignalSelected += new System.EventHandler<GardeVik.CANMsgCtrl.SignalEventArgs>(this.ctrlMsg_SignalSelected);
            this.ctrlMsg.TooltipTextNeeded += new System.EventHandler<GardeVik.CANMsgCtrl.TooltipEventArgs>(this.ctrlMsg_TooltipTextNeeded);
            this.ctrlMsg.OverlappedChanged += new System.EventHandler<System.EventArgs>(this.ctrlMsg_OverlappedChanged);
            this.ctrlMsg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BeforeSelectItem_Click);
            //
            // gbMsg
            // 
            gbMsg.AutoSize = true;
            gbMsg.Controls.Add(tlpSignals);
            gbMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            gbMsg.Location = new System.Drawing.Point(13, 9);
            gbMsg.Name = "gbMsg";
            gbMsg.Size = new System.Drawing.Size(247, 413);
            gbMsg.TabIndex = 0;
            gbMsg.TabStop = false;
            gbMsg.Text = "Message";
            // 
            // tlpSignals
            // 
            tlpSignals.AutoSize = true;
            tlpSignals.ColumnCount = 4;
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignals.Controls.Add(this.cmbBus, 0, 0);
            tlpSignals.Controls.Add(label15, 2, 2);
            tlpSignals.Controls.Add(label14, 0, 2);
            tlpSignals.Controls.Add(this.lblFrameType, 0, 1);
            tlpSignals.Controls.Add(this.nudId, 1, 2);
            tlpSignals.Controls.Add(this.gbOnline, 0, 5);
            tlpSignals.Controls.Add(this.btnAdd, 0, 3);
            tlpSignals.Controls.Add(this.btnRemove, 2, 3);
            tlpSignals.Controls.Add(this.lbSignals, 0, 4);
            tlpSignals.Controls.Add(this.cmbFrameType, 1, 1);
            tlpSignals.Controls.Add(this.chkExtended, 3, 2);
            tlpSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            // rows may grow: Mono's error provider puts its icon into the table of the control it marks
            tlpSignals.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddRows;
            tlpSignals.Location = new System.Drawing.Point(3, 16);
            tlpSignals.Name = "tlpSignals";
            tlpSignals.RowCount = 6;
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.Size = new System.Drawing.Size(241, 394);
            tlpSignals.TabIndex = 0;
            tlpSignals.SetColumnSpan(this.cmbBus, 4);
            this.cmbBus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBus.FormattingEnabled = true;
            this.cmbBus.Location = new System.Drawing.Point(3, 3);
            this.cmbBus.Name = "cmbBus";
            this.cmbBus.Size = new System.Drawing.Size(144, 21);
            this.cmbBus.TabIndex = 0;
            this.cmbBus.SelectionChangeCommitted += new System.EventHandler(this.Id_Changed);
            // 
            // lblFrameType
            // 
            this.lblFrameType.AutoSize = true;
            this.lblFrameType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblFrameType.Location = new System.Drawing.Point(3, 5);
            this.lblFrameType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblFrameType.Name = "lblFrameType";
            this.lblFrameType.Size = new System.Drawing.Size(34, 13);
            this.lblFrameType.TabIndex = 1;
            this.lblFrameType.Text = "Type:";
            // 
            // nudId
            // 
            this.nudId.Hexadecimal = true;
            this.nudId.Location = new System.Drawing.Point(55, 30);
            this.nudId.Name = "nudId";
            this.nudId.Size = new System.Drawing.Size(92, 20);
            this.nudId.TabIndex = 4;
            this.nudId.ValueChanged += new System.EventHandler(this.Id_Changed);
            // 
            // gbOnline
            // 
            this.gbOnline.Controls.Add(tlpOnline);
            this.gbOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbOnline.Location = new System.Drawing.Point(3, 314);
            this.gbOnline.Name = "gbOnline";
            tlpSignals.SetColumnSpan(this.gbOnline, 4);
            this.gbOnline.Size = new System.Drawing.Size(278, 77);
            this.gbOnline.TabIndex = 10;
            this.gbOnline.TabStop = false;
            this.gbOnline.Text = "Measured Value";
            // 
            // tlpOnline
            // 
            tlpOnline.ColumnCount = 3;
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpOnline.Controls.Add(this.txtOnlineRaw, 1, 0);
            tlpOnline.Controls.Add(label26, 0, 0);
            tlpOnline.Controls.Add(this.txtOnlineValue, 1, 1);
            tlpOnline.Controls.Add(label27, 0, 1);
            tlpOnline.Controls.Add(this.lblOnlineUnit, 2, 1);
            tlpOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpOnline.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpOnline.Location = new System.Drawing.Point(3, 16);
            tlpOnline.Name = "tlpOnline";
            tlpOnline.RowCount = 2;
            tlpOnline.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpOnline.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpOnline.Size = new System.Drawing.Size(272, 58);
            tlpOnline.TabIndex = 0;
            // 
            // txtOnlineRaw
            // 
            this.txtOnlineRaw.AutoEllipsis = true;
            this.txtOnlineRaw.BackColor = System.Drawing.Color.White;
            this.txtOnlineRaw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOnlineRaw.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtOnlineRaw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.txtOnlineRaw.Font = new System.Drawing.Font("Consolas", 14F);
            this.txtOnlineRaw.Location = new System.Drawing.Point(46, 0);
            this.txtOnlineRaw.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.txtOnlineRaw.Name = "txtOnlineRaw";
            this.txtOnlineRaw.Size = new System.Drawing.Size(186, 24);
            this.txtOnlineRaw.TabIndex = 1;
            this.txtOnlineRaw.Text = "---";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(3, 5);
            label26.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(32, 13);
            label26.TabIndex = 0;
            label26.Text = "Raw:";
            // 
            // txtOnlineValue
            // 
            this.txtOnlineValue.AutoEllipsis = true;
            this.txtOnlineValue.BackColor = System.Drawing.Color.White;
            this.txtOnlineValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOnlineValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtOnlineValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.txtOnlineValue.Font = new System.Drawing.Font("Consolas", 14F);
            this.txtOnlineValue.Location = new System.Drawing.Point(46, 34);
            this.txtOnlineValue.Name = "txtOnlineValue";
            this.txtOnlineValue.Size = new System.Drawing.Size(186, 24);
            this.txtOnlineValue.TabIndex = 3;
            this.txtOnlineValue.Text = "---";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(3, 39);
            label27.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(37, 13);
            label27.TabIndex = 2;
            label27.Text = "Value:";
            // 
            // lblOnlineUnit
            // 
            this.lblOnlineUnit.AutoSize = true;
            this.lblOnlineUnit.Location = new System.Drawing.Point(238, 39);
            this.lblOnlineUnit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblOnlineUnit.Name = "lblOnlineUnit";
            this.lblOnlineUnit.Size = new System.Drawing.Size(31, 13);
            this.lblOnlineUnit.TabIndex = 4;
            this.lblOnlineUnit.Text = "none";
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            tlpSignals.SetColumnSpan(this.btnAdd, 2);
            this.btnAdd.ContextMenuStrip = this.cmsAdd;
            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(3, 56);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(144, 23);
            this.btnAdd.SplitMenuStrip = this.cmsAdd;
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "&Add Channel";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cmsAdd
            // 
            this.cmsAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddMux});
            this.cmsAdd.Name = "cmsAdd";
            this.cmsAdd.Size = new System.Drawing.Size(160, 26);
            this.cmsAdd.Opening += new System.ComponentModel.CancelEventHandler(this.cmsAdd_Opening);
            // 
            // tsmiAddMux
            // 
            this.tsmiAddMux.Name = "tsmiAddMux";
            this.tsmiAddMux.Size = new System.Drawing.Size(159, 22);
            this.tsmiAddMux.Text = "Add Multiplexer";
            this.tsmiAddMux.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.AutoSize = true;
            tlpSignals.SetColumnSpan(this.btnRemove, 2);
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(153, 56);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 23);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lbSignals
            // 
            this.lbSignals.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tlpSignals.SetColumnSpan(this.lbSignals, 4);
            this.lbSignals.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSignals.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbSignals.HorizontalScrollbar = true;
            this.lbSignals.IntegralHeight = false;
            this.lbSignals.ItemHeight = 17;
            this.lbSignals.Location = new System.Drawing.Point(3, 85);
            this.lbSignals.Name = "lbSignals";
            this.lbSignals.Size = new System.Drawing.Size(278, 223);
            this.lbSignals.TabIndex = 9;
            this.lbSignals.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbSignals_DrawItem);
            this.lbSignals.SelectedIndexChanged += new System.EventHandler(this.lbSignals_SelectedIndexChanged);
            this.lbSignals.MouseDown += this.BeforeSelectItem_Click;
            // 
            // cmbFrameType
            // 
            tlpSignals.SetColumnSpan(this.cmbFrameType, 3);
            this.cmbFrameType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrameType.FormattingEnabled = true;
            this.cmbFrameType.Location = new System.Drawing.Point(55, 3);
            this.cmbFrameType.Name = "cmbFrameType";
            this.cmbFrameType.Size = new System.Drawing.Size(106, 21);
            this.cmbFrameType.TabIndex = 2;
            this.cmbFrameType.SelectionChangeCommitted += new System.EventHandler(this.cmbFrameType_SelectionChangeCommitted);
            // 
            // chkExtended
            // 
            this.chkExtended.AutoSize = true;
            this.chkExtended.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkExtended.Location = new System.Drawing.Point(183, 30);
            this.chkExtended.Name = "chkExtended";
            this.chkExtended.Size = new System.Drawing.Size(77, 18);
            this.chkExtended.TabIndex = 6;
            this.chkExtended.Text = "E&xtended";
            this.chkExtended.UseVisualStyleBackColor = true;
            this.chkExtended.CheckedChanged += new System.EventHandler(this.Id_Changed);
            // 
            // tlpSignal
            // 
            tlpSignal.ColumnCount = 3;
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignal.Controls.Add(label20, 0, 0);
            tlpSignal.Controls.Add(this.cmbRepresentation, 1, 0);
            tlpSignal.Controls.Add(label21, 0, 1);
            tlpSignal.Controls.Add(this.cmbEndian, 1, 1);
            tlpSignal.Controls.Add(label22, 0, 2);
            tlpSignal.Controls.Add(this.nudStart, 1, 2);
            tlpSignal.Controls.Add(label23, 0, 3);
            tlpSignal.Controls.Add(this.nudLen, 1, 3);
            tlpSignal.Controls.Add(this.gbMux, 0, 4);
            tlpSignal.Controls.Add(gbMsgView, 2, 0);
            tlpSignal.Controls.Add(this.pnlCfg, 0, 5);
            tlpSignal.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpSignal.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpSignal.Location = new System.Drawing.Point(3, 16);
            tlpSignal.Name = "tlpSignal";
            tlpSignal.RowCount = 6;
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.Size = new System.Drawing.Size(581, 394);
            tlpSignal.TabIndex = 0;
            // 
            // cmbRepresentation
            // 
            this.cmbRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbRepresentation.FormattingEnabled = true;
            this.cmbRepresentation.Location = new System.Drawing.Point(91, 3);
            this.cmbRepresentation.Name = "cmbRepresentation";
            this.cmbRepresentation.Size = new System.Drawing.Size(92, 21);
            this.cmbRepresentation.TabIndex = 1;
            this.cmbRepresentation.SelectionChangeCommitted += new System.EventHandler(this.cmbRepresentation_SelectionChangeCommitted);
            // 
            // cmbEndian
            // 
            this.cmbEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbEndian.FormattingEnabled = true;
            this.cmbEndian.Location = new System.Drawing.Point(91, 30);
            this.cmbEndian.Name = "cmbEndian";
            this.cmbEndian.Size = new System.Drawing.Size(92, 21);
            this.cmbEndian.TabIndex = 3;
            this.cmbEndian.SelectionChangeCommitted += new System.EventHandler(this.UpdateMessageView);
            // 
            // nudStart
            // 
            this.nudStart.Location = new System.Drawing.Point(91, 57);
            this.nudStart.Name = "nudStart";
            this.nudStart.Size = new System.Drawing.Size(92, 20);
            this.nudStart.TabIndex = 5;
            this.nudStart.ValueChanged += new System.EventHandler(this.nudStart_ValueChanged);
            // 
            // nudLen
            // 
            this.nudLen.Location = new System.Drawing.Point(91, 83);
            this.nudLen.Name = "nudLen";
            this.nudLen.Size = new System.Drawing.Size(92, 20);
            this.nudLen.TabIndex = 7;
            this.nudLen.ValueChanged += new System.EventHandler(this.nudLen_ValueChanged);
            // 
            // gbMux
            // 
            this.gbMux.AutoSize = true;
            this.gbMux.Checked = false;
            tlpSignal.SetColumnSpan(this.gbMux, 2);
            this.gbMux.Controls.Add(tlpMux);
            this.gbMux.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMux.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbMux.Location = new System.Drawing.Point(3, 109);
            this.gbMux.Name = "gbMux";
            this.gbMux.Size = new System.Drawing.Size(180, 45);
            this.gbMux.TabIndex = 8;
            this.gbMux.TabStop = false;
            this.gbMux.Text = "Use Multiplexer";
            this.gbMux.CheckedChanged += new System.EventHandler(this.mux_Changed);
            // 
            // tlpMux
            // 
            tlpMux.AutoSize = true;
            tlpMux.ColumnCount = 2;
            tlpMux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMux.Controls.Add(label8, 0, 0);
            tlpMux.Controls.Add(this.nudMuxValue, 1, 0);
            tlpMux.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMux.Location = new System.Drawing.Point(3, 16);
            tlpMux.Name = "tlpMux";
            tlpMux.RowCount = 1;
            tlpMux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMux.Size = new System.Drawing.Size(174, 26);
            tlpMux.TabIndex = 0;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(3, 0);
            label8.Name = "label8";
            label8.Padding = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label8.Size = new System.Drawing.Size(43, 18);
            label8.TabIndex = 0;
            label8.Text = "&Value:";
            // 
            // nudMuxValue
            // 
            this.nudMuxValue.Location = new System.Drawing.Point(52, 3);
            this.nudMuxValue.Name = "nudMuxValue";
            this.nudMuxValue.Size = new System.Drawing.Size(102, 20);
            this.nudMuxValue.TabIndex = 1;
            this.nudMuxValue.ValueChanged += new System.EventHandler(this.mux_Changed);
            // 
            // pnlCfg
            // 
            this.pnlCfg.AutoSize = true;
            this.pnlCfg.ColumnCount = 5;
            tlpSignal.SetColumnSpan(this.pnlCfg, 3);
            this.pnlCfg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlCfg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlCfg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlCfg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlCfg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlCfg.Controls.Add(label11, 0, 1);
            this.pnlCfg.Controls.Add(gbConversion, 0, 3);
            this.pnlCfg.Controls.Add(label10, 0, 0);
            this.pnlCfg.Controls.Add(this.tbName, 1, 0);
            this.pnlCfg.Controls.Add(this.nudDefaultValue, 3, 2);
            this.pnlCfg.Controls.Add(this.tbDescription, 1, 1);
            this.pnlCfg.Controls.Add(lblDefaultValue, 2, 2);
            this.pnlCfg.Controls.Add(this.cmbSheet, 3, 0);
            this.pnlCfg.Controls.Add(this.nudTimeout, 1, 2);
            this.pnlCfg.Controls.Add(label28, 2, 0);
            this.pnlCfg.Controls.Add(lblTimeout, 0, 2);
            this.pnlCfg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCfg.Location = new System.Drawing.Point(3, 208);
            this.pnlCfg.Name = "pnlCfg";
            this.pnlCfg.RowCount = 4;
            this.pnlCfg.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlCfg.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlCfg.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlCfg.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlCfg.Size = new System.Drawing.Size(575, 183);
            this.pnlCfg.TabIndex = 9;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(79, 3);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(195, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // nudDefaultValue
            // 
            this.nudDefaultValue.AutoDecimalPlaces = true;
            this.nudDefaultValue.Location = new System.Drawing.Point(401, 56);
            this.nudDefaultValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudDefaultValue.Name = "nudDefaultValue";
            this.nudDefaultValue.Size = new System.Drawing.Size(102, 20);
            this.nudDefaultValue.TabIndex = 9;
            this.nudDefaultValue.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // tbDescription
            // 
            this.pnlCfg.SetColumnSpan(this.tbDescription, 4);
            this.tbDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbDescription.Location = new System.Drawing.Point(79, 30);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(493, 20);
            this.tbDescription.TabIndex = 5;
            this.tbDescription.TextChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblDefaultValue
            // 
            lblDefaultValue.AutoSize = true;
            lblDefaultValue.Location = new System.Drawing.Point(280, 58);
            lblDefaultValue.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblDefaultValue.Name = "lblDefaultValue";
            lblDefaultValue.Size = new System.Drawing.Size(99, 13);
            lblDefaultValue.TabIndex = 8;
            lblDefaultValue.Text = "Defau&lt value [raw]:";
            // 
            // cmbSheet
            // 
            this.cmbSheet.FormattingEnabled = true;
            this.cmbSheet.Location = new System.Drawing.Point(401, 3);
            this.cmbSheet.Name = "cmbSheet";
            this.cmbSheet.Size = new System.Drawing.Size(140, 21);
            this.cmbSheet.TabIndex = 3;
            this.cmbSheet.TextChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // nudTimeout
            // 
            this.nudTimeout.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudTimeout.Location = new System.Drawing.Point(79, 56);
            this.nudTimeout.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudTimeout.Name = "nudTimeout";
            this.nudTimeout.Size = new System.Drawing.Size(102, 20);
            this.nudTimeout.TabIndex = 7;
            this.nudTimeout.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudTimeout.ValueChanged += new System.EventHandler(this.canIn_PropertyChanged);
            // 
            // lblTimeout
            // 
            lblTimeout.AutoSize = true;
            lblTimeout.Location = new System.Drawing.Point(3, 58);
            lblTimeout.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblTimeout.Name = "lblTimeout";
            lblTimeout.Size = new System.Drawing.Size(70, 13);
            lblTimeout.TabIndex = 6;
            lblTimeout.Text = "&Timeout [ms]:";
            // 
            // tlpMsg
            // 
            this.tlpMsg.ColumnCount = 2;
            this.tlpMsg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpMsg.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tlpMsg.Controls.Add(gbSignal, 1, 0);
            this.tlpMsg.Controls.Add(gbMsg, 0, 0);
            this.tlpMsg.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMsg.Location = new System.Drawing.Point(3, 3);
            this.tlpMsg.Name = "tlpMsg";
            this.tlpMsg.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.tlpMsg.RowCount = 1;
            this.tlpMsg.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMsg.Size = new System.Drawing.Size(866, 431);
            this.tlpMsg.TabIndex = 0;
            // 
            // gbSignal
            // 
            gbSignal.Controls.Add(tlpSignal);
            gbSignal.Dock = System.Windows.Forms.DockStyle.Fill;
            gbSignal.Location = new System.Drawing.Point(266, 9);
            gbSignal.Name = "gbSignal";
            gbSignal.Size = new System.Drawing.Size(587, 413);
            gbSignal.TabIndex = 1;
            gbSignal.TabStop = false;
            gbSignal.Text = "Configuration";
            // 
            // CANInMsgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(872, 495);
            this.Controls.Add(this.tlpMsg);
            this.DisabledButtons = true;
            this.FocusedButton = GardeVik.DialogForm.ButtonsType.OK;
            this.HeaderText = "";
            this.MaximizeBox = true;
            this.Name = "CANInMsgDlg";
            this.ShowHeader = false;
            this.DescriptionText = "";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.tlpMsg, 0);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            ((System.ComponentModel.ISupportInitialize)(this.epr)).EndInit();
            gbConversion.ResumeLayout(false);
            gbConversion.PerformLayout();
            this.tlpConversion.ResumeLayout(false);
            this.tlpConversion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            gbMsgView.ResumeLayout(false);
            pnlMsgView.ResumeLayout(false);
            gbMsg.ResumeLayout(false);
            gbMsg.PerformLayout();
            tlpSignals.ResumeLayout(false);
            tlpSignals.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).EndInit();
            this.gbOnline.ResumeLayout(false);
            tlpOnline.ResumeLayout(false);
            tlpOnline.PerformLayout();
            this.cmsAdd.ResumeLayout(false);
            tlpSignal.ResumeLayout(false);
            tlpSignal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLen)).EndInit();
            this.gbMux.ResumeLayout(false);
            this.gbMux.PerformLayout();
            tlpMux.ResumeLayout(false);
            tlpMux.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMuxValue)).EndInit();
            this.pnlCfg.ResumeLayout(false);
            this.pnlCfg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
            this.tlpMsg.ResumeLayout(false);
            this.tlpMsg.PerformLayout();
            gbSignal.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// components owns cmsAdd, so disposing the container also disposes the split button's
        /// menu.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
