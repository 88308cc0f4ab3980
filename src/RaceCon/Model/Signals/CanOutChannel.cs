/*
 * Describes one output signal of a CAN message, whose value comes from a linked measurement
 * channel or is a constant, a counter or a checksum, chosen by SourceType. Its layout settings
 * (start, length, bit or byte representation, shift, byte order, scaling) are stored here, and
 * each setter goes through SetValue so that changes are reported as device configuration changes.
 * The parent CanMessage decides the effective signal type. canOutChannelSorterV2 gives a fixed
 * order for signals, and checkProjectLoadState repairs settings loaded from older projects.
 * GetQuantisation turns the linked channel's coefficients into the factor and offset used on
 * output.
 */
using RaceCon.A2L;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public sealed class CanOutChannel : SingleChannelReference, ICanOutElement
    {
        /// <summary>
        /// Holds the name used by the non-linked source types; for linked channels the getters
        /// overwrite it with the linked channel's current name, so it keeps the last name that was
        /// seen.
        /// </summary>
        private string mName = string.Empty;
        private BitOrByteType mRepresentation;
        private CanBus.CanSignalTypes mSignalType;
        private ushort mStartPosition;
        /// <summary>
        /// Counted in bits or bytes according to mRepresentation; checkProjectLoadState clamps it
        /// to 32 for BIT and 8 for BYTE.
        /// </summary>
        private byte mDataLength = 1;
        private ushort mRightShift;
        private bool mForceQuantization;
        private RaceCon.A2L.ByteOrders mByteOrder = RaceCon.A2L.ByteOrders.BigEndian;
        private double mFactor = 1.0;
        private double mOffset;
        private bool mSigned;
        private ulong mConstValue;
        private byte mChecksumId;
        private uint mCounterStart;
        /// <summary>
        /// Together with mCounterStart, this is the counter range used when SourceType is Counter;
        /// it defaults to 0..255.
        /// </summary>
        private uint mCounterEnd = 255;

        public CanOutChannel()
        {
            
        }
        
        public new static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeCanOut;
        }

        /// <summary>
        /// Orders signals by signal type, then by the parent row's counter for multiplexed signals,
        /// then by start bit, then by right shift when both signals are BIT, then by bit length,
        /// and finally by byte order. For example, two byte signals that start at the same bit, one
        /// 8 bits and one 16 bits long, sort the 8-bit one first.
        /// </summary>
        internal static int canOutChannelSorterV2(CanOutChannel x, CanOutChannel y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            var result = x.SignalType.CompareTo(y.SignalType);
            if (result != 0)
            {
                return result;
            }

            // The signal types are equal at this point, so y is multiplexed as well and both must
            // have a CanRow parent.
            if (x.SignalType == CanBus.CanSignalTypes.MultiplexedSignal)
            {
                long xRowCounter = x.getParent<CanRow>().RowCounterValue;
                long yRowCounter = y.getParent<CanRow>().RowCounterValue;
                result = xRowCounter.CompareTo(yRowCounter);
                if (result != 0)
                {
                    return result;
                }
            }

            result = x.getStartBit().CompareTo(y.getStartBit());
            if (result != 0)
            {
                return result;
            }

            // The right shift is compared only when both signals are bit-based; byte signals with
            // the same start and length go straight to the length and byte order checks.
            if (x.Representation == BitOrByteType.BIT && y.Representation == BitOrByteType.BIT)
            {
                result = x.RightShift.CompareTo(y.RightShift);
                if (result != 0)
                {
                    return result;
                }
            }

            result = x.getBitLength().CompareTo(y.getBitLength());
            if (result != 0)
            {
                return result;
            }

            return x.ByteOrder.CompareTo(y.ByteOrder);
        }
        
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(CANOutType.Linked)]
        public CANOutType SourceType { get; set; }

        /// <summary>
        /// For a linked source with no channel, the stored name gets the "no link" text appended.
        /// When a channel is present, its name is written into mName and returned.
        /// </summary>
        public string getDisplayName()
        {
            switch(SourceType)
            {
                case CANOutType.Linked:
                    var ch = LinkedChannel;
                    return (ch == null) ? mName + " " + Resources.strNoLink : mName = ch.Name;
                default:
                    return mName;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Channel LinkedChannel { get => this.getRefElement<Channel>(); set { var oldCh=LinkedChannel; if(value == oldCh) return; if(value != null) {if(oldCh == null) addLink(this, value); else replaceLink(Id, oldCh.Id, value.Id); } else removeLink(this, oldCh); changedBoxElementValue(this); deviceConfigurationChanged(DeviceConfigPart.None); } }

        [DefaultValue(BitOrByteType.BYTE)]
        public BitOrByteType Representation { get => mRepresentation; set => this.SetValue<BitOrByteType>(ref mRepresentation, value, false); }

        [DefaultValue(CanBus.CanSignalTypes.Signal)]
        public CanBus.CanSignalTypes SignalType
        {
            get
            {
                var container = this.getParent<CanMessage>();
                // Any message that does not use a row counter forces the stored type back to
                // Signal, so a MultiplexedSignal value set earlier is lost as soon as it is read
                // under such a message.
                return (container != null && !container.UseRowCounter) ? this.mSignalType = CanBus.CanSignalTypes.Signal : this.mSignalType;
            }
            set => this.SetValue<CanBus.CanSignalTypes>(ref mSignalType, value, DeviceConfigPart.None);
        }

        public ushort StartPosition { get => mStartPosition; set => this.SetValue<ushort>(ref mStartPosition, value, DeviceConfigPart.None); }
        
        public byte DataLength { get => mDataLength; set => this.SetValue<byte>(ref mDataLength, value, DeviceConfigPart.None); }

        [DefaultValue(typeof(ushort), "0")]
        public ushort RightShift { get => mRightShift; set => this.SetValue<ushort>(ref mRightShift, value, DeviceConfigPart.None); }

        [DefaultValue(false)]
        public bool ForceQuantization { get => mForceQuantization; set => this.SetValue<bool>(ref mForceQuantization, value, DeviceConfigPart.None); }
        
        [DefaultValue(1)]
        public double Factor { get => mFactor; set => this.SetValue<double>(ref mFactor, value, DeviceConfigPart.None); }
        
        [DefaultValue(0)]
        public double Offset { get => this.mOffset; set => this.SetValue<double>(ref mOffset, value, DeviceConfigPart.None); }

        [DefaultValue(false)]
        public bool Signed { get => mSigned; set => this.SetValue<bool>(ref mSigned, value, DeviceConfigPart.None); }

        [XmlAttribute]
        [DefaultValue(0f)]
        public ulong ConstValue { get => mConstValue; set => this.SetValue<ulong>(ref mConstValue, value, DeviceConfigPart.None); }

        [XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public byte ChecksumId { get => mChecksumId; set => this.SetValue<byte>(ref mChecksumId, value, DeviceConfigPart.None); }

        [XmlAttribute]
        [DefaultValue(0L)]
        [Browsable(false)]
        public uint CounterStart { get => mCounterStart; set => this.SetValue<uint>(ref this.mCounterStart, value, DeviceConfigPart.None); }

        [XmlAttribute]
        [DefaultValue(typeof(uint), "255")]
        [Browsable(false)]
        public uint CounterEnd { get => mCounterEnd; set => this.SetValue<uint>(ref mCounterEnd, value, DeviceConfigPart.None); }

        /// <summary>Liefert den Namen</summary>
        public override string Name
        {
            // Reading the name of a linked source also copies the linked channel's name into
            // mName, so the fallback name follows the channel after a later unlink.
            get => SourceType switch
            {
                CANOutType.Linked => LinkedChannel == null ? mName : (mName = LinkedChannel.Name),
                _ => mName,
            };
            set => mName = value;
        }

        public override RaceCon.A2L.ByteOrders ByteOrder { get => mByteOrder; set => this.SetValue<RaceCon.A2L.ByteOrders>(ref this.mByteOrder, value, DeviceConfigPart.None); }

        /// <summary>
        /// Notifications without a linked element are only passed to the base class; real link
        /// changes also mark the device configuration as changed.
        /// </summary>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);
            if (linkedElement == null)
            {
                return;
            }

            deviceConfigurationChanged(DeviceConfigPart.None);
        }
        
        public override DeviceConfigurationPart getDeviceConfigurationPart()
        {
            return DeviceConfigurationPart.CalibrationData;
        }

        public override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        public override VisibilityType getVisibilityType(bool testHidden=true)
        {
            return VisibilityType.None;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        /// <summary>Image which represents the element within a list.</summary>
        public override Image getImageSmall2D()
        {
            // Any SourceType other than the four handled here throws, so a new source type needs
            // an image entry.
            return SourceType switch
            {
                CANOutType.Linked => Resources.messkanal,
                CANOutType.Constant => Resources.canoutConst,
                CANOutType.Counter => Resources.canoutCtr,
                CANOutType.Checksum => Resources.canoutChk,
                _ => throw new NotSupportedException(SourceType.ToString()),
            };
        }

        public override string getImageKey()
        {
            // The key is built from the enum name, for example "CANOutCounter" for a counter
            // source.
            return $@"CANOut{SourceType}";
        }

        /// <summary>List with context-menu items of the element.</summary>
        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Delete is always offered, and the edit entry is added only for editable, visible
            // elements.
            List<ToolStripItem> items = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Delete, items);

            var container = this.getParent<CanMessage>();
            if(container == null)
            {
                // The edit dialog needs the parent message, so a CAN output channel outside a
                // CanMessage is not supported here.
                throw new NotSupportedException();
            }

            if(IsProtected(false)||!isDataVisible(true))
            {
                return items;
            }

            // Both items are inserted at index 0, so the edit item ends up first, followed by the
            // separator and then the basic items.
            items.Insert(0, new ToolStripSeparator());
            ToolStripItem editItem = new ToolStripMenuItem(Resources.strEditChannel, Resources.edit_canout_channel, onEditChannel) { Tag = TaskCapability.NotMultiSelect };
            items.Insert(0, editItem);
            return items;
        }

        public override bool canDelete()
        {
            return !IsProtected(false);
        }

        public override bool canCopy()
        {
            return true;
        }

        public override bool showInImportGui()
        {
            return true;
        }

        /// <summary>
        /// The return value reports whether anything was repaired while loading. It stays true if
        /// the base check or any of the steps below changed something.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            var linkList = getLinks();

            if (versionLastWritten < rCVersion2_6_1_4)
            {
                // Files older than rCVersion2_6_1_4 may hold several links for one output channel.
                // Only the link with the lowest linked id is kept, and the first one found wins on
                // equal ids. For example, with links to ids 7, 3 and 5, only the link to 3
                // survives.
                if (linkList.Count > 1)
                {
                    result = true;
                    var minLinkId = sId.MaxValue;
                    var minIndex = 0;
                    for (var index = 0; index < linkList.Count; index++) // Where exists the link with the lowest id?
                    {
                        var link = linkList[index];
                        var otherId = link.getLinkedId(Id);

                        if (otherId >= minLinkId)
                        {
                            continue;
                        }

                        minLinkId = otherId;
                        minIndex = index;
                    }

                    for (var index = linkList.Count - 1; index >= 0; index--) // Remove all but the link with lowest id
                    {
                        if (index == minIndex)
                        {
                            // The log entry is written once, when the loop reaches the link that
                            // is kept.
                            MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strRepairedCANOutChannelLinkMsg), this, false);
                        }
                        else
                        {
                            var link = linkList[index];
                            mBox.LinkList.removeLink(link.Source, link.Target);
                        }
                    }
                }
            }
            
            // Projects older than mRCVersion2_2_0_0 had no representation or signal type, so they
            // get byte layout and a signal type that follows the message's row counter setting.
            if (versionLastWritten < mRCVersion2_2_0_0)
            {
                var container = this.getParent<CanMessage>();
                mRepresentation = BitOrByteType.BYTE;
                mSignalType = (container != null) && container.UseRowCounter ? CanBus.CanSignalTypes.MultiplexedSignal : CanBus.CanSignalTypes.Signal;

                result = true;
            }

            // Clamps a stored length that is too large for its representation. For example, BYTE
            // with length 12 becomes 8, and BIT allows up to 32.
            var maxDataLength = (byte)((mRepresentation == BitOrByteType.BIT) ? 32 : 8);

            if (maxDataLength < mDataLength)
            {
                mDataLength = maxDataLength;
                result = true;
            }

            return result;
        }

        [XmlIgnore]
        [Browsable(false)]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                Channel ch = LinkedChannel;
                // With no linked channel, or for non-linked source types, the description is
                // empty.
                return ch == null  ? string.Empty : ch.Description;
            }
        }

        /// <summary>
        /// Start and length are converted with Channel.ToBit using the current representation, so
        /// callers can compare BIT and BYTE signals in one unit.
        /// </summary>
        public ushort getStartBit()
        {
            return Channel.ToBit(mStartPosition, this.mRepresentation);
        }

        public byte getBitLength()
        {
            return Channel.ToBit(mDataLength, this.mRepresentation);
        }

        /// <summary>
        /// With ForceQuantization set, signedness comes from this signal and the output is never
        /// float. The factor and offset come from the input coefficients: scale = c[5]/c[1], offset
        /// = -c[2]/c[1]. These are then divided by, or shifted and divided by, this signal's Factor
        /// and Offset. For example, c[1]=2, c[5]=1 and c[2]=-4 give scale 0.5 and offset 2. With
        /// Factor 0.5 and Offset 1, the result is fact=1 and offs=2.
        /// </summary>
        internal void GetQuantisation(bool isFloatSupport, out bool isSigned, out bool isFloat, out double fact, out double offs, Channel input)
        {
            fact = 0;
            offs = 0;
            if (this.ForceQuantization)
            {
                isSigned = Signed;
                isFloat = false;
                var cNom = input.Coeffs;
                var canoutScale = cNom[5] / cNom[1];
                var canoutOffset = -cNom[2] / cNom[1];

                fact = canoutScale / this.Factor;
                offs = (canoutOffset - this.Offset) / this.Factor;
            }
            else
            {
                // Without forced quantization, fact and offs stay 0, and signedness and float
                // output follow the input channel. Float output also needs isFloatSupport.
                isSigned = input.isSigned();
                isFloat = isFloatSupport && (input.DataType == DataTypes.FLOAT32 || input.DataType == DataTypes.FLOAT64);
            }
        }

        /// <summary>
        /// Opens the edit dialog for the parent message and its container. A confirmed dialog with
        /// at least one change is pushed onto the command stack as one command titled with the
        /// message name. Cancel or an empty change set leaves everything untouched.
        /// </summary>
        public void onEditChannel(object sender, EventArgs e)
        {
            var container = this.getParent<CanMessage>();
            var channelContainer = container.getParent<CanOutChannelContainer>();
            using (var dlg = new CANOutMsgDlg(channelContainer, container, this))
            {
                if (DialogResult.OK == dlg.ShowDialog(TaskDialog.MainFormHandle))
                {
                    var changes = dlg.GetChangeSet();
                    if (!changes.Any())
                    {
                        return;
                    }

                    var title = string.Format(Resources.strCANOutMsgEdited, container.Name);
                    CmdStack.add(new CmdActionList(changes, title), true);
                }
            }
        }
    }
}
