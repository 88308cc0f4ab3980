/*
 * Shared base for the CAN message dialogs: it keeps editable copies of CAN input and output
 * channel settings, attached to message signals as tags, and places and checks signals within a
 * message. It finds a free start bit for a new signal, keeps the start and length spin boxes
 * consistent when switching between bit and byte units, and limits them to a classic (8-byte) or
 * FD (64-byte) payload. It also owner-draws the signal list with a colour dot, warning icons and a
 * type icon. Two flags block event feedback: InInit while code changes the selection or the list,
 * IsInStartLengthSwitch while a unit switch rewrites both spin boxes. mContainer must be set
 * before platform, bus or GetAvailableBusses are used.
 */
#region Using directives

using App.Properties;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Api;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ByteOrders = RaceCon.A2L.ByteOrders;

#endregion

namespace RaceCon.GuiLayer
   {
   public partial class CANBaseMsgDlg : DialogForm
      {
      #region Subtypes

      /// <summary>
      /// Only its member names are used, to print "Big endian" or "Little endian" in signal
      /// tooltips.
      /// </summary>
      private protected enum ByteOrderUI
         {
         Big,
         Little,
         }

      /// <summary>
      /// Adds an overlap image that lbSignals_DrawItem shows next to signals listed in the
      /// message's overlap map.
      /// </summary>
      internal sealed class SignalsListBox : MSRListBox
         {

         /// <summary>
         /// Hidden from designer serialization and the property grid, so the default exclamation
         /// image is never written into designer code.
         /// </summary>
         [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
         [Browsable(false)]
         public Image OverlapIcon
            {
            get;
            set;
            } = Resources.exclamation;
         }

      /// <summary>
      /// Working copy of a CAN input channel's settings. The parameterless constructor is for a new
      /// channel; the other copies an existing ChannelCan, which it keeps in Channel.
      /// </summary>
      private protected sealed class CanIn
         {
         public string Desc;
         public double[] Coeffs;
         public double Min, Max;
         public uint Timeout;
         public double DefaultValue;
         public ECC.Unit Unit;
         public UnitGroup UnitGroup;
         public DBCFile.SignalType Type;
         public string MeasSheet;
         public bool AdjustAutomatically;

         public readonly Color FgColor = SystemColors.WindowText;
         public readonly ChannelCan Channel;

         public CanIn()
            {
            // Cloned so that editing this instance's coefficients cannot change the shared
            // standard array.
            Coeffs = (double[])StandardCoeffs.Clone();
            var group = ECCFile.Instance.BaseCon.getDefaultUnitGroup();
            UnitGroup = group;
            Unit = group.getDefaultUnit();
            }

         public CanIn(ChannelCan src)
            {
            Channel = src;
            Desc = src.Description;
            (Timeout, DefaultValue, MeasSheet, Coeffs) = (src.Timeout, src.DefaultValue, src.MeasSheet, (double[])src.Coeffs.Clone());
            Type = GetDataType(src.DataType);
            Min = src.Min;
            Max = src.Max;
            AdjustAutomatically = src.AdjustAutomatically;
            // Unit group and unit are matched by name. An unknown group falls back to the default
            // group, and the unit is then looked up inside whichever group was chosen, with that
            // group's default unit as fallback.
            UnitGroup = ECCFile.Instance.BaseCon.UnitGroups.FirstOrDefault(x => x.Name == src.UnitGroup) ?? ECCFile.Instance.BaseCon.getDefaultUnitGroup();
            Unit = UnitGroup.UnitsDict.Values.FirstOrDefault(x => x.Name == src.Unit) ?? UnitGroup.getDefaultUnit();
            FgColor = src.GetForegroundColor(true);
            }

         /// <summary>
         /// Reads Channel, which only the ChannelCan constructor sets.
         /// </summary>
         public bool IsProtected => Channel.IsProtected(false);
         }

      /// <summary>
      /// Working copy of a CAN output channel's settings. A new instance starts with factor 1,
      /// offset 0 and a counter range of 0 to 255.
      /// </summary>
      internal sealed class CanOut
         {
         public readonly CanOutChannel BaseChannel;
         public CANOutType SourceType;
         public ulong ConstValue;
         public byte ChecksumId;
         public double Factor = 1, Offset;
         public uint CounterStart, CounterEnd = 255;
         public ushort RightShift;
         public Channel LinkedChannel;
         public bool ForceQuantization;
         public bool Signed;

         public CanOut()
            {
            }

         public CanOut(CanOutChannel src)
            {
            BaseChannel = src;
            (SourceType, ConstValue, ChecksumId) = (src.SourceType, src.ConstValue, src.ChecksumId);
            CounterStart = src.CounterStart;
            CounterEnd = src.CounterEnd;
            RightShift = src.RightShift;
            Signed = src.Signed;
            LinkedChannel = src.LinkedChannel;
            ForceQuantization = src.ForceQuantization;
            Factor = src.Factor;
            Offset = src.Offset;
            }
         }

      #endregion

      #region Fields

      readonly StringFormat sf;

      /// <summary>
      /// Set while RepresentationChanged rewrites both spin boxes, so the start and length handlers
      /// skip clamping half-converted values.
      /// </summary>
      private bool IsInStartLengthSwitch;
      /// <summary>
      /// While true, ctrlMsg_SignalSelected ignores selection events raised by code that is itself
      /// updating the list or the message control.
      /// </summary>
      private protected bool InInit;
      /// <summary>
      /// Last unit applied by RepresentationChanged; a call with the same unit returns at once.
      /// </summary>
      private protected BitOrByteType _currentRepresentation;
      private protected ErrorProvider epr;
      private protected ToolTip toolTip;
      private protected BoxElement mContainer;

      #endregion

      private protected Platform platform => mContainer.getParent<Platform>();
      /// <summary>
      /// Assumes the container's direct parent is a CanBus; otherwise the cast throws.
      /// </summary>
      private protected CanBus bus => (CanBus)mContainer.Parent;

      #region ctor

      private protected CANBaseMsgDlg()
         {
         InitializeComponent();

         // Single-line, vertically centred, left-aligned format used to draw signal names in the
         // list; it is disposed in Dispose.
         sf = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoFontFallback | StringFormatFlags.LineLimit)
            {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Near,
            };
         }

      protected override void Dispose(bool disposing)
         {
         // sf is disposed only together with components, when disposing is true.
         if (disposing && (components != null))
            {
            sf.Dispose();
            components.Dispose();
            }
         base.Dispose(disposing);
         }

      #endregion

      /// <summary>
      /// Collects CAN buses from every platform of the same vehicle whose CAN-in or CAN-out
      /// version, chosen by useCanOut, is at least this platform's. A bus qualifies only if it is
      /// visible, not protected, and has a direct child of type T. Results are ordered by parent,
      /// then by name. Example: with a current CAN-out version of 3, buses on a version-2 platform
      /// are left out.
      /// </summary>
      private protected CanBus[] GetAvailableBusses<T>(bool useCanOut)
         where T : BoxElement
         {
         var versionProvider = useCanOut ? new Func<Platform, int>(x => x.GetCanOutVersion()) : new Func<Platform, int>(x => x.getCanInVersion());
         var minVersion = useCanOut ? platform.GetCanOutVersion() : platform.getCanInVersion();
         var list = from x in platform.getParent<Vehicle>().getDirectBoxElementList<Platform>()
                    where versionProvider(x) >= minVersion
                    from y in x.getDirectBoxElementList<CanBus>()
                    where y.isObjectVisible(true) && !y.IsProtected(false) && (y.getDirectBoxElement<T>() != null)
                    orderby y.Parent, y.Name ascending
                    select y;
         return list.ToArray();
         }

      private protected static ushort GetBitValue(BitOrByteType bitOrByte, int value)
         {
         // Converts a byte count to bits. Example: BYTE with 3 gives 24; BIT returns the value
         // unchanged.
         return (ushort)(bitOrByte == BitOrByteType.BYTE ? value * 8 : value);
         }

      /// <summary>
      /// Maps an A2L data type to a DBC signal type by its float or sign class; any other type
      /// throws NotSupportedException.
      /// </summary>
      private static DBCFile.SignalType GetDataType(DataTypes dataType)
         {
         switch (dataType)
            {
            case DataTypes.FLOAT32:
            case DataTypes.FLOAT64:
               return DBCFile.SignalType.Float;
            case DataTypes.BYTE:
            case DataTypes.WORD:
            case DataTypes.LONG:
            case DataTypes.A_UINT64:
               return DBCFile.SignalType.Unsigned;
            case DataTypes.SBYTE:
            case DataTypes.SWORD:
            case DataTypes.SLONG:
            case DataTypes.A_INT64:
               return DBCFile.SignalType.Signed;
            default: throw new NotSupportedException(dataType.ToString());
            }
         }

      /// <summary>
      /// First-fit search for a start bit. It walks the occupied signals in start order and stops
      /// at the first one that leaves len bits free before it; otherwise the candidate becomes the
      /// end of that signal. Example: signals at bits 0–7 and 16–23 with len 8 give start 8. Flags
      /// are only ORed, so existing flags are kept.
      /// </summary>
      private protected static ushort GetNewStartPosition(CANMsgCtrl ctrlMsg, byte len, ref CANMsgCtrl.SignalFlags flags, bool forceByteAligned = false)
         {
         if (ctrlMsg.Signals.Count == 0)
            {
            // An empty message always places the signal at bit 0.
            if (len % 8 == 0) flags |= CANMsgCtrl.SignalFlags.ByteAligned;
            return 0;
            }

         // Multiplexed signals (MuxValue >= 0) are skipped, so their bits are not counted as
         // occupied; the multiplexer and plain signals are.
         var signals = ctrlMsg.Signals.Where(x => x.IsMultiplexer || x.MuxValue < 0).OrderBy(x => x.Start).ToList();
         var start = 0;
         for (var i = 0; i < signals.Count; i++)
            {
            var signal = signals[i];
            if (start + len <= signal.Start) break;
            start = signal.Start + signal.Len;
            if (forceByteAligned)
               {
               // Rounds up to the next byte boundary. Example: 13 becomes 16.
               start = (start + 7) / 8 * 8;
               }
            }

         // If the signal would run past the payload, it falls back to bit 0. Example: 8 bytes (64
         // bits), start 60, len 8 gives 68 > 64, so the result is 0.
         var newStart = (ushort)((start + len > ctrlMsg.CountBytes * 8) ? 0 : start);
         // ByteAligned is set only when both the start and the length are multiples of 8.
         if (newStart % 8 == 0 && len % 8 == 0) flags |= CANMsgCtrl.SignalFlags.ByteAligned;
         return newStart;
         }

      private protected void SetError(Control ctrl, string text)
         {
         // Places the error icon to the left of the control.
         epr.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
         epr.SetError(ctrl, text);
         }

      /// <summary>
      /// Writes the spin box values into the signal, converting bytes to bits, and sets or clears
      /// only the ByteAligned and LittleEndian flags. A byte length is at most 4, so 32 bits fits
      /// the byte cast.
      /// </summary>
      private protected void updateSignal(CANMsgCtrl ctrlMsg, CANMsgCtrl.Signal signal, BitOrByteType representation,
                      ByteOrders bo, NumericUpDown start, NumericUpDown length)
         {
         signal.Start = GetBitValue(representation, (int)start.Value);
         signal.Len = (byte)GetBitValue(representation, (int)length.Value);
         if (representation == BitOrByteType.BYTE)
            {
            signal.Flags |= CANMsgCtrl.SignalFlags.ByteAligned;
            }
         else
            {
            signal.Flags &= ~CANMsgCtrl.SignalFlags.ByteAligned;
            }

         if (bo == ByteOrders.LittleEndian)
            {
            signal.Flags |= CANMsgCtrl.SignalFlags.LittleEndian;
            }
         else
            {
            signal.Flags &= ~CANMsgCtrl.SignalFlags.LittleEndian;
            }

         if (signal.IsSelected)
            {
            // Re-selecting and notifying with InInit set stops the resulting SignalSelected event
            // from changing the list selection again.
            InInit = true;
            ctrlMsg.SelectSignal(signal, true);
            ctrlMsg.SignalsChanged();
            InInit = false;
            }
         }

      /// <summary>
      /// Raises ValueChanged on every keystroke instead of when the edit is committed. The empty
      /// OnValueChanged override stops the normal raise, so the event comes only from text edits.
      /// </summary>
      internal sealed class ExNumericUpDown : NumericUpDown
         {
         private TextBoxBase mTextBox;

         protected override void OnHandleCreated(EventArgs e)
            {
            base.OnHandleCreated(e);
            // The inner edit box is found once the handle exists; without one, IsValid reports
            // true.
            if (Controls.Count > 1)
               mTextBox = this.getChild<TextBoxBase>(true);
            }

         /// <summary>
         /// False while the edit text is empty, although Value still holds the last parsed number.
         /// </summary>
         public bool IsValid => mTextBox == null || !string.IsNullOrEmpty(mTextBox.Text);

         protected override void OnTextBoxTextChanged(object source, EventArgs e)
            {
            base.OnTextBoxTextChanged(source, e);
            // Parses the typed text into Value before ValueChanged is raised.
            ValidateEditText();
            base.OnValueChanged(EventArgs.Empty);
            }

         protected override void OnValueChanged(EventArgs e)
            {
            }
         }

      /// <summary>
      /// Classic CAN allows start bytes 0–7 or bits 0–63; FD allows bytes 0–63 or bits 0–511.
      /// Length is 1–4 bytes or 1–32 bits.
      /// </summary>
      private protected static void SetMaximum(bool useFD, BitOrByteType representation, NumericUpDown start, NumericUpDown length)
         {
         start.Minimum = 0;
         length.Minimum = 1;
         switch (representation)
            {
            case BitOrByteType.BYTE:
               start.Maximum = (useFD ? 64 : 8) - 1;
               length.Maximum = 4;
               break;
            case BitOrByteType.BIT:
               start.Maximum = (useFD ? 512 : 64) - 1;
               length.Maximum = 32;
               break;
            }
         }

      private protected void RepresentationChanged(bool useFD, NumericUpDown start, NumericUpDown length, BitOrByteType representation)
         {
         if (representation == _currentRepresentation) return;
         _currentRepresentation = representation;
         try
            {
            IsInStartLengthSwitch = true;

            var oldLength = length.Value;
            var oldStart = start.Value;

            // Values are reset and the new limits are set before the converted values are
            // assigned, because setting Value outside Minimum..Maximum throws.
            start.Value = 0;
            length.Value = 1;

            SetMaximum(useFD, representation, start, length);
            switch (representation)
               {
               case BitOrByteType.BYTE:
                  // Byte values are truncated. Example: bit start 13 gives byte 1, and bit length
                  // 4 gives max(1, 0) = 1 byte.
                  start.Value = (int)(oldStart / 8);
                  length.Value = Math.Max(1, (int)(oldLength / 8));
                  break;
               case BitOrByteType.BIT:
                  // Example: byte start 3 and length 2 become bit start 24 and length 16.
                  length.Value = oldLength * 8;
                  start.Value = oldStart * 8;
                  break;
               }
            }
         finally
            {
            // Cleared even if an assignment throws, so later edits are still clamped.
            IsInStartLengthSwitch = false;
            }

         // Redrawn once, after both values are converted.
         UpdateMessageView(this, EventArgs.Empty);
         }

      /// <summary>
      /// Clamps start so that start plus length fits the payload; with no length box, a length of 1
      /// is assumed. Example: classic bits, length 16, gives a maximum of 48, so a start of 60
      /// becomes 48.
      /// </summary>
      private protected void StartValueChanged(bool useFD, BitOrByteType representation, NumericUpDown start,
                      NumericUpDown length = null)
         {
         if (IsInStartLengthSwitch) return;
         var max = representation == BitOrByteType.BYTE ? (useFD ? 64 : 8) : (useFD ? 512 : 64);
         max -= (int?)length?.Value ?? 1;
         start.Value = Math.Min(max, start.Value);
         UpdateMessageView(this, EventArgs.Empty);
         }

      private protected void LengthValueChanged(bool useFD, BitOrByteType representation, NumericUpDown start, NumericUpDown length)
         {
         if (IsInStartLengthSwitch) return;
         // Example: classic bytes with start 6 allow a length of at most 2, so 4 becomes 2.
         var max = representation == BitOrByteType.BYTE ? (useFD ? 64 : 8) : (useFD ? 512 : 64);
         max -= (int)start.Value;
         length.Value = Math.Min(max, length.Value);
         UpdateMessageView(this, EventArgs.Empty);
         }

      private protected void ctrlMsg_SignalSelected(CANMsgCtrl.Signal signal, ListBox lbSignals)
         {
         if (InInit) return;
         // A null signal leaves the current list selection unchanged.
         if (signal != null)
            {
            lbSignals.SelectedItem = signal;
            }
         }

      internal protected void ctrlMsg_TooltipTextNeeded(object sender, CANMsgCtrl.TooltipEventArgs e)
         {
         var sb = new StringBuilder();
         if (!e.Signal.IsMultiplexer)
            {
            // SourceType > 0 only lists nonzero source types. The multiplexer signal shows only
            // its byte order.
            if (e.Signal.Tag is CanOut { SourceType: > 0 })
               {
               sb.AppendLine($"{((CanOut)e.Signal.Tag).SourceType}");
               }
            sb.AppendLine(e.Signal.MuxValue < 0 ? "not multiplexed" : $"multiplexed on ({e.Signal.MuxValue})");
            }

         sb.Append($"{(e.Signal.IsLittleEndian ? ByteOrderUI.Little : ByteOrderUI.Big)} endian");
         if (e.Signal.IsByteAligned) sb.Append(" (Byte aligned)");

         e.TooltipText = sb.ToString();
         }

      /// <summary>
      /// Returns the type icon and, for input and untagged signals, a new brush that the caller
      /// must dispose. For output signals the brush stays null, and a SourceType other than the
      /// four listed makes the switch expression throw.
      /// </summary>
      private static Image GetOutputIcon(CANMsgCtrl.Signal signal, out Brush fgBrush)
         {
         fgBrush = null;
         switch (signal.Tag)
            {
            case CanOut canOut:
               return canOut.SourceType switch
                  {
                  CANOutType.Linked => Resources.messkanal,
                  CANOutType.Constant => Resources.canoutConst,
                  CANOutType.Counter => Resources.canoutCtr,
                  CANOutType.Checksum => Resources.canoutChk,
                  };
            case CanIn canIn:
               fgBrush = new SolidBrush(canIn.FgColor);
               return Resources.channel_canin_16;
            default:
               // Untagged signals, such as the multiplexer, are grey when inactive.
               fgBrush = new SolidBrush(signal.IsInactive ? SystemColors.GrayText : SystemColors.WindowText);
               return Resources.canoutMux;
            }
         }

      /// <summary>
      /// Draws one row from left to right: a dot in the signal's colour, at most one warning icon,
      /// the type icon, then the name. Each icon column is as wide as the row is high.
      /// </summary>
      private protected void lbSignals_DrawItem(CANMsgCtrl ctrlMsg, SignalsListBox lbSignals, DrawItemEventArgs e)
         {
         if (e.Index < 0 || e.Index >= lbSignals.Items.Count) return;

         var signal = (CANMsgCtrl.Signal)lbSignals.Items[e.Index];
         var text = signal.ToString();
         Brush fgBrush = null;

         var rect = e.Bounds;
         var selected = (e.State & DrawItemState.Selected) > 0;
         // Selected rows are light sky blue when the list has focus and ControlLight otherwise.
         e.Graphics.FillRectangle(selected ? lbSignals.Focused ? Brushes.LightSkyBlue : SystemBrushes.ControlLight : SystemBrushes.Window, rect);

         var iconRect = rect;
         iconRect.Width = rect.Height;
         var dotRect = iconRect;
         dotRect.Inflate(-3, -3);
         dotRect.Offset(1, 1);
         e.Graphics.FillEllipse(ctrlMsg.GetBrush(signal), dotRect);

         iconRect.Offset(rect.Height, 0);
         rect.Offset(rect.Height, 0);

         var overlapped = false;
         var muxSignal = ctrlMsg.Signals.FirstOrDefault(x => x.IsMultiplexer);
         // Flags a mux value that the multiplexer's bit length cannot hold. Example: a 3-bit
         // multiplexer holds up to 7, so MuxValue 9 gets the exclamation icon.
         if (muxSignal != null && signal.MuxValue > Math.Pow(2, muxSignal.Len) - 1)
            {
            e.Graphics.DrawImage(Resources.exclamation, iconRect);
            rect.Offset(rect.Height, 0);
            iconRect.Offset(rect.Height, 0);
            overlapped = true;
            }
         // The overlap icon is checked only when no range warning was drawn, so at most one
         // warning icon appears.
         if (!overlapped && ctrlMsg.OverlappedIndexes.Values.FirstOrDefault(x => x.Contains(signal)) != null)
            {
            e.Graphics.DrawImage(lbSignals.OverlapIcon, iconRect);
            rect.Offset(rect.Height, 0);
            iconRect.Offset(rect.Height, 0);
            }

         var icon = GetOutputIcon(signal, out fgBrush);
         if (icon != null)
            {
            e.Graphics.DrawImage(icon, iconRect);
            }

         rect.Offset(rect.Height, 0);
         rect.Width -= iconRect.Right;
         e.Graphics.DrawString(text, Font, fgBrush ?? SystemBrushes.WindowText, rect, sf);
         // Only the brush created by GetOutputIcon is disposed; the shared SystemBrushes fallback
         // is not.
         fgBrush?.Dispose();
         }

      /// <summary>
      /// Sorts the caller's list in place by MuxValue, then name, then start, and rebuilds the
      /// items. The signal marked IsSelected is captured first and selected again afterwards.
      /// Unless forceSelect is set, InInit is raised while this runs.
      /// </summary>
      private protected void UpdateSignalList(ListBox lbSignals, List<CANMsgCtrl.Signal> signals, bool forceSelect = false)
         {
         int SortSignalList(CANMsgCtrl.Signal x, CANMsgCtrl.Signal y)
            {
            var ret = x.MuxValue.CompareTo(y.MuxValue);
            if (ret == 0) ret = x.Name.CompareTo(y.Name);
            if (ret == 0) ret = x.Start.CompareTo(y.Start);
            return ret;
            }

         var selectedSignal = signals.FirstOrDefault(x => x.IsSelected);

         InInit = !forceSelect;
         lbSignals.BeginUpdate();
         lbSignals.Items.Clear();
         signals.Sort(SortSignalList);
         lbSignals.Items.AddRange(signals.ToArray());
         lbSignals.EndUpdate();
         lbSignals.SelectedItem = selectedSignal;
         InInit = false;
         }

      private protected bool btnRemove_Click(CANMsgCtrl ctrlMsg, ListBox lbSignals, string btnText)
         {
         // Requires a selected item in the list.
         var signal = (CANMsgCtrl.Signal)lbSignals.SelectedItem;
         var signalsToRemove = new List<CANMsgCtrl.Signal> { signal };

         var muxRemoved = false;
         if (signal.IsMultiplexer)
            {
            muxRemoved = true;
            // Removing the multiplexer also removes every multiplexed signal. Cancelling the
            // confirmation returns false with nothing removed.
            signalsToRemove.AddRange(ctrlMsg.Signals.Where(x => x.MuxValue >= 0));
            if (signalsToRemove.Count > 1)
               {
               // The count excludes the multiplexer itself.
               var message = string.Format(Resources.strDeleteMux, signalsToRemove.Count - 1);
               if (DialogResult.OK != MessageBox.Show(this, message, btnText, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                  return false;
               }
            }

         InInit = true;
         lbSignals.BeginUpdate();
         foreach (var item in signalsToRemove)
            {
            ctrlMsg.Signals.Remove(item);
            lbSignals.Items.Remove(item);
            }
         lbSignals.EndUpdate();
         InInit = false;

         // True only when a multiplexer was removed.
         return muxRemoved;
         }

      /// <summary>
      /// Redraws the message layout; the in and out dialogs draw their own signals.
      /// </summary>
      protected internal virtual void UpdateMessageView(object sender, EventArgs e)
         {
         }

      #region Windows Form Designer generated code

      /// <summary>
      /// Owns epr and toolTip, and is disposed in Dispose.
      /// </summary>
      IContainer components;

      /// <summary>
      /// Designer-generated setup; the error provider never blinks.
      /// </summary>
      void InitializeComponent()
         {
         this.components = new System.ComponentModel.Container();
         this.epr = new System.Windows.Forms.ErrorProvider(this.components);
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.epr)).BeginInit();
         this.SuspendLayout();
         // 
         // epr
         // 
         this.epr.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
         this.epr.ContainerControl = this;
         // 
         // CANBaseMsgDlg
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.ClientSize = new System.Drawing.Size(561, 288);
         this.MinimumSize = new System.Drawing.Size(201, 97);
         this.Name = "CANBaseMsgDlg";
         ((System.ComponentModel.ISupportInitialize)(this.epr)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
         }

      #endregion
      }
   }
