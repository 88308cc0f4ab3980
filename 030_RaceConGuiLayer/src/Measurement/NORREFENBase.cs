/*
 * Binds a WinForms control to a measurement element on a sheet and keeps the two in step. The
 * constructor stores itself in the control's Tag and hooks drag-and-drop, parent-change, dispose
 * and context-menu events, and Dispose unhooks them again. Edited text in general, raw, hex or
 * binary form is turned into physical and raw numbers through the characteristic's compu method,
 * and raw values are formatted back the same way. A cyclic update works out a measurement state
 * and pushes it to the control only when it changes, while CheckMeasurements compares the old and
 * new linked source to report removed, added or rate-changed continuous measurements. Property
 * edits made in the control are applied through reflection as undoable value-changed commands, and
 * the context menu is rebuilt from scratch each time it opens.
 */
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Controls.Resources;
using NORREFEN.Ixdalin.Designer;
using NORREFEN.Ixdalin.XamlControls;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer.Drawing;
using RaceCon.Model;
using RaceCon.Model.A2L.DeviceConfigurations;
using RaceCon.Model.GuiHelpers;
using RaceCon.Model.MeasurementElements;
using static RaceCon.Model.MessageModel;
using RaceCon.Model.RamSearch;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.JSignals;
using RaceCon.Model.Trace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using rc = RaceCon.Model;
using Button = NORREFEN.Ixdalin.Controls.Button;
using Control = System.Windows.Forms.Control;
using Channel = RaceCon.Model.Signals.Channel;
using RaceCon.Model.A2L;
using RaceCon.Model.ConnectionControl;


namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Abstract base for one measurement control. Derived classes supply the element alternatives,
    /// the characteristic refresh, element creation on drop and extra control properties; this
    /// class owns the shared event wiring, value conversion, rate bookkeeping and context menu.
    /// </summary>
    public abstract class NORREFENBase
    {
        /// <summary>
        /// Reset to null whenever the measurement state changes, just before
        /// updateFromCharacteristicValue runs; this class never writes any other value to it.
        /// </summary>
        protected string mLastStringSet;
        /// <summary>
        /// The source currently linked to the element, copied from
        /// MeasurementElement.LinkedDragDropElement by CheckMeasurements. Null means not linked. It
        /// drives the measurement state, the remove-link and reset-name menu entries and
        /// ResetSingleValueToRP.
        /// </summary>
        protected rc.Signals.IDragDropType mCurrentlyLinkedSource;

        /// <summary>
        /// Owning sheet; it supplies the transaction list, measured channel rates, the designer
        /// selection and the measurement-active flag.
        /// </summary>
        internal readonly NORREFENMeasurementSheet Sheet;

        
        /// <summary>
        /// Recorded in DragEnter, because the drop itself is handled later through BeginInvoke.
        /// Only a left-button drop onto a list or container checks that the sheet can take more
        /// controls.
        /// </summary>
        protected MouseButtons mMouseButtonDrop;

        /// <summary>
        /// Last state pushed to the control. Together with IsStateSet it lets cyclicUpdateData skip
        /// work while the state stays the same.
        /// </summary>
        MeasurementStateTypes mCurrentMeasState = MeasurementStateTypes.Inactive;
        /// <summary>
        /// When false, the next cyclicUpdateData pushes the state and refreshes the characteristic
        /// even if the state is unchanged. SetPropertyFromCtrl clears it after format or
        /// decimal-place changes so the value is shown again in the new form.
        /// </summary>
        internal bool IsStateSet { get; set; }

        private sealed class ControlInfo
        {
            public Color Backcolor = Color.Empty;
            public int Index = -1;
            public Point Location = Point.Empty;
        }

        /// <summary>
        /// Helper that opens an Add/Replace menu at the mouse cursor as soon as it is constructed,
        /// so creating an instance is what shows the menu. Derived classes implement the two click
        /// handlers and may override BuildMenu to add items.
        /// </summary>
        protected internal abstract class ContextManager : IDisposable
        {
            /// <summary>
            /// Both names are assigned to the menu items' Name property, so an override of
            /// BuildMenu can find the items in the collection by key.
            /// </summary>
            protected const string ReplaceMenuName = "tsiReplace";
            protected const string AddMenuName = "tsiAdd";
            protected readonly BoxElementSet Labels;
            internal readonly NORREFENBase NorrefenBase;

            ContextMenuStrip ContextMenuStrip;

            /// <summary>
            /// BuildMenu is virtual and runs from this constructor, so an override executes before
            /// the derived constructor body. It can only rely on Labels and NorrefenBase, which are
            /// assigned above.
            /// </summary>
            protected ContextManager(NORREFENBase norrefenBase, BoxElementSet labels)
            {
                Labels = labels;
                NorrefenBase = norrefenBase;

                showMenuRMB();
            }

            void showMenuRMB()
            {
                // Cursor.Position is in screen coordinates, which is what
                // ContextMenuStrip.Show(Point) expects.
                BuildMenu().Show(Cursor.Position);
            }

            protected virtual ContextMenuStrip BuildMenu()
            {
                // Disposes the strip from a previous build before replacing it, so repeated builds
                // do not keep old strips alive.
                ContextMenuStrip?.Dispose();

                ContextMenuStrip = new ContextMenuStrip();
                var tsiAdd = new ToolStripMenuItem("Add", null, mnuItemAdd)
                {
                    Name = AddMenuName
                };

                var tsiReplace = new ToolStripMenuItem("Replace", null, mnuItemReplace)
                {
                    Name = ReplaceMenuName
                };

                ContextMenuStrip.Items.AddRange(new ToolStripItem[] { tsiAdd, tsiReplace });

                return ContextMenuStrip;
            }

            #region IDisposable implementation
            /// <summary>
            /// Releases only the menu strip; Labels and NorrefenBase are not owned here.
            /// </summary>
            public void Dispose()
            {
                ContextMenuStrip?.Dispose();
            }
            #endregion

            protected abstract void mnuItemAdd(object sender, System.EventArgs e);

            protected abstract void mnuItemReplace(object sender, EventArgs e);
        }

        /// <summary>
        /// Disposed and set to null in Dispose, together with the control's own context menu.
        /// </summary>
        protected internal ContextManager MenuContextManager;

        public readonly MeasurementElement MeasurementElement;
        internal readonly Control NORREFENControl;

        
        /// <summary>
        /// Runs once per control. Every handler attached here is detached again in Dispose, except
        /// the Opening handler, which goes away with the disposed strip.
        /// </summary>
        protected NORREFENBase(NORREFENMeasurementSheet sheet, MeasurementElement measurementElement, Control norrefenControl)
        {
            Sheet = sheet;
            MeasurementElement = measurementElement;
            NORREFENControl = norrefenControl;
            // Tag is how getMatching, findMatching and desiredRate_Click get back from a control
            // to this object. Dispose clears it again.
            norrefenControl.Tag = this;

            // Drops are accepted only while the element sits directly on a page;
            // Control_ParentChanged recomputes this after a move.
            NORREFENControl.AllowDrop = MeasurementElement.Parent is MeasurementPage;
            NORREFENControl.DragEnter += Control_DragEnter;
            NORREFENControl.DragLeave += Control_DragLeave;
            NORREFENControl.DragDrop += Control_DragDrop;
            NORREFENControl.ParentChanged += Control_ParentChanged;
            NORREFENControl.Disposed += Control_Disposed;

            // A strip is created when the control has none, so the Opening hook below always has a
            // target. Its items are cleared and rebuilt on every opening.
            if (NORREFENControl.ContextMenuStrip == null)
            {
                NORREFENControl.ContextMenuStrip = new ContextMenuStrip();
            }
            NORREFENControl.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
        }

        /// <summary>
        /// Handles a limit violation by asking the user whether to go on. Hard violations show the
        /// hard-limit text followed by the value to be set. Soft violations use the soft text
        /// without the value. Violations of both kinds put the value on its own line. While
        /// NORREFENMeasurementSheet.InEvents is set, no dialog appears and e.Cancel keeps whatever
        /// value it had.
        /// </summary>
        protected void ConstrainLimitViolation(object sender, LimitEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            var title = App.Properties.Resources.StrHardLimitViolation;
            var hardLimitViolationMessage = App.Properties.Resources.StrHardLimitViolationMessage +
                                            string.Format(App.Properties.Resources.StrValueSet, e.ConstraintValue);
            if (e.ViolatedType == ViolationType.Soft)
            {
                title = App.Properties.Resources.strSoftLimitViolationTitle;
                hardLimitViolationMessage = App.Properties.Resources.strSoftLimitViolationMessage;
            }
            else if (e.ViolatedType == ViolationType.Both)
            {
                title = App.Properties.Resources.strMultipleLimitViolationTitle;
                hardLimitViolationMessage = App.Properties.Resources.strMultipleLimitViolationMessage +
                                            Environment.NewLine +
                                            string.Format(App.Properties.Resources.strMultipleLimitViolationValueToSet, e.ConstraintValue);
            }

            // Any answer other than Yes, including closing the dialog, cancels the write.
            e.Cancel = (TaskDialog.MessageBox(title, hardLimitViolationMessage, TaskDialogButtons.YesNo, SysIcons.Exclamation) != DialogResult.Yes);
        }

        /// <summary>
        /// Fills the edit event with the parsed value, physical value, raw value and the text to
        /// show in the target format. Unparsable General or Raw text gives NaN values, not an
        /// exception, and ParseSuccessful is still set. Hex and Bin text that Convert rejects
        /// throws out of here before ParseSuccessful is touched.
        /// </summary>
        protected void ParseEditedText(Characteristic currentCharacteristic, EditTextEventArgs e, int decimalPlaces)
        {
            // The request type is mapped by GetRequestFormat, which throws for request types it
            // does not list.
            ParseEditedString(e.EditedText, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(), getDisplayFormat(e.RequestFormat), decimalPlaces, currentCharacteristic, GetRequestFormat(e.RequestTypes),
                out var parsedValue, out var parsedPhysicalValue, out var parsedRawValue);

            e.ParsedValue = parsedValue;
            e.ParsedPhysicalValue = parsedPhysicalValue;
            e.ParsedRawValue = parsedRawValue;

            // For a non-General target the raw value is formatted again, e.g. raw 255 for a uint8
            // in Hex gives a two-digit hex string. For General the physical double is printed with
            // ToString and no rounding.
            if (e.TargetFormat != ValueObjectTypes.General)
            {
                toRoundedFormattedString(parsedRawValue, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(), getDisplayFormat(e.TargetFormat), decimalPlaces, out _, out string stringValue);
                e.ParsedTargetStringValue = stringValue;
            }
            else
            {
                e.ParsedTargetStringValue = parsedPhysicalValue.ToString();
            }
            e.ParseSuccessful = true;
        }

        /// <summary>
        /// The three outputs differ by format. General parses physical text and derives raw through
        /// ToRaw. Raw, Hex and Bin parse raw text and derive physical through ToPhysical. Verbal
        /// methods and infinities leave early with their own rules. Outputs that are not derived
        /// stay NaN.
        /// </summary>
        protected static void ParseEditedString(string editText, DataTypes dataType, A2LCompuMethod method, ValueObjectType dataFormat, int decimalPlaces, Characteristic characteristic, ValueRequestType requestType,
            out double doubleValue, out double phyDoubleValue, out double rawDoubleValue)
        {
            phyDoubleValue = double.NaN;
            rawDoubleValue = double.NaN;

            switch (dataFormat)
            {
                case ValueObjectType.General:
                    // NumberStyles.Any with the current culture accepts thousands separators,
                    // currency symbols and the local decimal mark, so "1.234,5" reads as 1234.5
                    // under a German culture.
                    if (double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                    {
                        // The characteristic adjusts the parsed number for the requested
                        // representation before it is taken as the physical value.
                        doubleValue = characteristic.GetEditedRepresentationValue(doubleValue, requestType, rc.ValueObjectFormat.General);
                        phyDoubleValue = doubleValue;
                    }
                    else
                    {
                        doubleValue = double.NaN;
                        phyDoubleValue = double.NaN;
                    }
                    break;
                case ValueObjectType.Raw:
                    if (double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                    {
                        rawDoubleValue = doubleValue;
                    }
                    else
                    {
                        rawDoubleValue = double.NaN;
                    }
                    break;
                case ValueObjectType.Hex:
                    // A leading "0x" in either case is removed only when text follows it, so
                    // "0x1F" is converted as "1F".
                    if (editText.Length > 2 && string.Compare(editText.Substring(0, 2), "0x", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        editText = editText.Substring(2);
                    }

                    ConvertStringByBase(editText, dataType, 16, out doubleValue);
                    rawDoubleValue = doubleValue;
                    break;
                case ValueObjectType.Bin:
                    // Binary text is taken as a bit pattern of the data type's width; see
                    // ConvertStringByBase for signed and float types.
                    ConvertStringByBase(editText, dataType, 2, out doubleValue);
                    rawDoubleValue = doubleValue;
                    break;
                default:
                    throw new NotSupportedException($"unsupported: {dataFormat}");
            }

            // Only General and Raw can get here with non-numeric text, because Hex and Bin would
            // already have thrown inside Convert. When the text equals a verb, its key replaces
            // the number, e.g. verb "ON" with key 1 gives value 1 and raw 1. The physical output
            // is not set here, so it keeps whatever the format branch gave it.
            if (method is A2LCompuMethodVerbal verbalMethod)
            {
                // enum: convert editText to value
                if (verbalMethod.VerbsDict.ContainsValue(editText))
                {
                    doubleValue = verbalMethod.VerbsDict.FirstOrDefault(x => x.Value == editText).Key;
                }
                rawDoubleValue = doubleValue;
                return;
            }

            // Infinity is copied to both outputs without passing through the compu method.
            if (double.IsInfinity(doubleValue))
            {
                phyDoubleValue = doubleValue;
                rawDoubleValue = doubleValue;
                return;
            }

            // Raw, Hex and Bin already produced the raw number, so only the physical side is
            // missing.
            if (dataFormat != ValueObjectType.General)
            {
                phyDoubleValue = method.ToPhysical(doubleValue);
                return;
            }

            // General produced the physical number; the second argument tells ToRaw whether the
            // data type is single or singleIntNoInfNaN.
            rawDoubleValue = method.ToRaw(doubleValue,
                dataType == DataTypes.single ||
                dataType == DataTypes.singleIntNoInfNaN);
        }

        /// <summary>
        /// Parses text in base 2 or 16 with the width of the data type. For bases other than 10,
        /// Convert reads the text as a two's-complement pattern, so "FF" gives 255 for uint8 but -1
        /// for int8. A value wider than the type, such as "1FF" for uint8, throws
        /// OverflowException, and bad digits throw FormatException.
        /// </summary>
        static void ConvertStringByBase(string editText, DataTypes dataType, int baseValue, out double doubleValue)
        {
            switch (dataType)
            {
                case DataTypes.uint8:
                    doubleValue = Convert.ToByte(editText, baseValue);
                    break;
                case DataTypes.int8:
                    doubleValue = Convert.ToSByte(editText, baseValue);
                    break;
                case DataTypes.uint16:
                    doubleValue = Convert.ToUInt16(editText, baseValue);
                    break;
                case DataTypes.int16:
                    doubleValue = Convert.ToInt16(editText, baseValue);
                    break;
                case DataTypes.uint32:
                    doubleValue = Convert.ToUInt32(editText, baseValue);
                    break;
                case DataTypes.int32:
                    doubleValue = Convert.ToInt32(editText, baseValue);
                    break;
                case DataTypes.int64:
                    doubleValue = Convert.ToInt64(editText, baseValue);
                    break;
                case DataTypes.uint64:
                    doubleValue = Convert.ToUInt64(editText, baseValue);
                    break;
                case DataTypes.single:
                    // Reads a 32-bit pattern and reinterprets its bytes as an IEEE single, e.g.
                    // "3F800000" gives 1.0.
                    doubleValue = BitConverter.ToSingle(BitConverter.GetBytes(Convert.ToInt32(editText, baseValue)), 0);
                    break;
                case DataTypes.singleIntNoInfNaN:
                    // Reads a 64-bit pattern and reinterprets it as an IEEE double, e.g.
                    // "3FF0000000000000" gives 1.0.
                    doubleValue = BitConverter.Int64BitsToDouble(Convert.ToInt64(editText, baseValue));
                    break;
                default:
                    throw new NotSupportedException(dataType.ToString());
            }
        }

        /// <summary>
        /// Turns a raw value into a physical double and a display string for the chosen format.
        /// Verbal methods keep the raw number as the double and show the verb text. Every other
        /// method converts to physical first. Hex and Bin work on the raw bit pattern, not on the
        /// physical value.
        /// </summary>
        static void toRoundedFormattedString(double rawValue, DataTypes dataType, A2LCompuMethod method, ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            // NaN is passed through without calling the compu method, and the string is NaN's own
            // ToString text.
            if (double.IsNaN(rawValue))
            {
                doubleValue = rawValue;
                stringValue = rawValue.ToString();
                return;
            }

            var methodVerbal = method as A2LCompuMethodVerbal;
            if (methodVerbal != null)
            {
                doubleValue = rawValue;
            }
            else
            {
                doubleValue = method.ToPhysical(rawValue);
            }

            switch (dataFormat)
            {
                case ValueObjectType.General:
                    if (methodVerbal != null)
                    {
                        stringValue = methodVerbal.ToPhysical((long)rawValue);
                    }
                    else
                    {
                        // Rounds to decimalPlaces and then prints exactly that many digits, e.g.
                        // 3.14159 with 2 gives "3.14" and with 0 gives "3".
                        stringValue = doubleValue
                            .round(decimalPlaces)
                            .ToString($"F{decimalPlaces}");
                    }

                    break;
                case ValueObjectType.Raw:
                    // The cast truncates toward zero, so 12.7 shows as "12" and -12.7 as "-12".
                    stringValue = ((long)rawValue).ToString();
                    break;
                case ValueObjectType.Hex:
                    // The digit argument is the bit width divided by four: 2, 4 or 8 for the
                    // integer widths and 16 for singleIntNoInfNaN. 64-bit integer types fall to
                    // the default and throw.
                    switch (dataType)
                    {
                        case DataTypes.uint8:
                        case DataTypes.int8:
                            stringValue = ((long)rawValue).toHex(8 / 4);
                            break;
                        case DataTypes.uint16:
                        case DataTypes.int16:
                            stringValue = ((long)rawValue).toHex(16 / 4);
                            break;
                        case DataTypes.uint32:
                        case DataTypes.int32:
                            stringValue = ((long)rawValue).toHex(32 / 4);
                            break;
                        case DataTypes.single:
                            // The double is narrowed to float and its 32-bit pattern is shown,
                            // e.g. 1.0 becomes the pattern 0x3F800000.
                            stringValue = ((long)BitConverter.ToInt32(BitConverter.GetBytes((float)rawValue), 0)).toHex(32 / 4);
                            break;
                        case DataTypes.singleIntNoInfNaN:
                            stringValue = BitConverter.ToInt64(BitConverter.GetBytes(rawValue), 0).toHex(64 / 4);
                            break;
                        default:
                            throw new NotSupportedException(dataType.ToString());
                    }
                    break;
                case ValueObjectType.Bin:
                    // As with Hex, integers up to 32 bits use their value, and the two float types
                    // use their bit patterns. 64-bit integer types throw.
                    long binVal;

                    switch (dataType)
                    {
                        case DataTypes.uint8:
                        case DataTypes.int8:
                        case DataTypes.uint16:
                        case DataTypes.int16:
                        case DataTypes.uint32:
                        case DataTypes.int32:
                            binVal = (long)rawValue;
                            break;
                        case DataTypes.single:
                            binVal = BitConverter.ToInt32(BitConverter.GetBytes((float)rawValue), 0);
                            break;
                        case DataTypes.singleIntNoInfNaN:
                            binVal = BitConverter.ToInt64(BitConverter.GetBytes(rawValue), 0);
                            break;
                        default:
                            throw new NotSupportedException(dataType.ToString());
                    }

                    // The cast to ulong keeps the two's-complement bits of negative values, and
                    // the width from GetDataWidthInBits sets how many bits are written.
                    stringValue = ((ulong)binVal).toBinary((uint)dataType.GetDataWidthInBits());
                    break;
                default:
                    throw new NotSupportedException($"unsupported: {dataFormat}");
            }
        }

        /// <summary>
        /// Returns its argument; the change from ValueObjectTypes to ValueObjectType happens
        /// implicitly in the return. Both parsing and SetPropertyFromCtrl go through it.
        /// </summary>
        protected static ValueObjectType getDisplayFormat(ValueObjectTypes format)
        {
            return format;
        }

        /// <summary>
        /// Maps the event's request type onto the model's request type; any value not listed throws
        /// NotSupportedException.
        /// </summary>
        protected static ValueRequestType GetRequestFormat(ValueRequestTypes format)
        {
            switch (format)
            {
                case ValueRequestTypes.New_Rep_Format:
                    return ValueRequestType.RP;
                case ValueRequestTypes.New_Ref_Format:
                    return ValueRequestType.RP_REF;
                case ValueRequestTypes.PostDefined:
                    return ValueRequestType.PostDefined;
                default:
                    throw new NotSupportedException($"type {format}");
            }
        }

        /// <summary>
        /// Resolves the NORREFENBase attached to a control or to the parent of a characteristic or
        /// channel view; returns null for any other object.
        /// </summary>
        internal static NORREFENBase getMatching(object norrefenObj)
        {
            if (norrefenObj is Control ctrl)
            {
                return ctrl.Tag as NORREFENBase;
            }

            if (norrefenObj is CharacteristicInfo characteristicInfo)
            {
                if (characteristicInfo.Parent != null)
                {
                    // The cast throws when the parent is not a DesignerUserControl. A
                    // CharacteristicInfo with no parent falls through the channel check and
                    // returns null.
                    return ((DesignerUserControl)characteristicInfo.Parent).Tag as NORREFENBase;
                }
            }
            if (norrefenObj is NORREFEN.Ixdalin.XamlControls.Channel channel)
            {
                if (channel.Parent != null)
                {
                    return ((DesignerUserControl)channel.Parent).Tag as NORREFENBase;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks up the control parents until one carries an NORREFENBase; null when none does.
        /// </summary>
        static NORREFENBase findMatching(Control norrefenControl)
        {
            if (norrefenControl == null)
            {
                return null;
            }

            var found = getMatching(norrefenControl);
            // Recursion stops at the first control that carries a base object or at a control
            // whose Parent is null.
            return found ?? findMatching(norrefenControl.Parent);
        }

        /// <summary>
        /// The clicked item's Tag holds the target Type set by CreateChangeTo, and the owning page
        /// swaps the element for one of that type.
        /// </summary>
        void onMeasurementElementChange(object sender, EventArgs e)
        {
            MeasurementElement.getParent<MeasurementPage>().ChangeType(MeasurementElement, (Type)((ToolStripMenuItem)sender).Tag);
        }

        /// <summary>
        /// Hook for derived classes to show the characteristic's value; cyclicUpdateData calls it
        /// with forceUpdate false after each state change. The base does nothing.
        /// </summary>
        internal virtual void updateFromCharacteristicValue(Characteristic characteristic, bool forceUpdate)
        {
        }

        /// <summary>
        /// Works out the state: no source gives NotLinked. An invalid value or an inactive sheet
        /// gives Inactive, unless the source is a characteristic in Single mode, which stays
        /// Active. Everything else is Active. For example, a Single-mode characteristic on a
        /// stopped sheet shows Active, while a channel on a stopped sheet shows Inactive.
        /// </summary>
        internal virtual void cyclicUpdateData()
        {
            var characteristic = mCurrentlyLinkedSource as Characteristic;
            MeasurementStateTypes newState;
            if (mCurrentlyLinkedSource == null)
            {
                newState = MeasurementStateTypes.NotLinked;
            }
            else
            {
                if (!mCurrentlyLinkedSource.isMeasuredValueValid() ||
                    !Sheet.MeasurementActive)
                {
                    if (characteristic == null || characteristic.getMode() != MeasurementStartMode.Single)
                    {
                        newState = MeasurementStateTypes.Inactive;
                    }
                    else
                    {
                        newState = MeasurementStateTypes.Active;
                    }
                }
                else
                {
                    newState = MeasurementStateTypes.Active;
                }
            }
            // Nothing is pushed while the state is unchanged and already set, which keeps cyclic
            // calls cheap.
            if (IsStateSet && mCurrentMeasState == newState)
            {
                return;
            }

            IsStateSet = true;
            mCurrentMeasState = newState;


            // Only these two control bases show a state; other controls keep the value in
            // mCurrentMeasState only.
            if (NORREFENControl is HeaderedRaceConControl headeredRaceConControl)
            {
                headeredRaceConControl.MeasurementStateType = newState;
            }
            else if (NORREFENControl is CustomPaintingBase customPaintingBase)
            {
                customPaintingBase.MeasurementStateType = newState;
            }

            // A state change also refreshes a linked characteristic. Clearing mLastStringSet first
            // means the refresh does not start from a remembered string.
            if (characteristic != null)
            {
                mLastStringSet = null;
                updateFromCharacteristicValue(characteristic, false);
            }
        }

        /// <summary>
        /// Resolves the effective rate of a channel. The rate the sheet already measures it at
        /// comes first. When the sheet reports -1, the element's rate is used, and when that is -1
        /// too, the channel's desired rate. For example, sheet -1, element 3 gives 3, and sheet 5
        /// gives 5 whatever the element says. Measurements that are not channels give -1.
        /// </summary>
        protected int GetRate(rc.IMeasurement measurement, int elementRate)
        {
            if (!(measurement is Channel channel))
                return -1;

            int rate = Sheet.MeasurementChannels.getMeasRate(channel);
            if (rate == -1)
            {
                if (elementRate == -1)
                {
                    return channel.DesiredMeasurementRate;
                }
                else
                {
                    return elementRate;
                }
            }
            return rate;
        }

        /// <summary>
        /// Compares the newly linked source with the previous one and appends to the caller's
        /// lists. Only sources in Continuous mode count as measurements; others are treated as
        /// null. The return value is true when any list is non-empty, including entries other
        /// elements added before this call.
        /// </summary>
        internal virtual bool CheckMeasurements(List<rc.IMeasurement> removed, List<MeasChannelAndRate> added, List<MeasChannelAndRate> changed)
        {
            IDragDropType newDragDrop = MeasurementElement.LinkedDragDropElement;

            rc.IMeasurement newMeasSource = (newDragDrop as rc.IMeasurement)?.getMode() == MeasurementStartMode.Continuous ? (rc.IMeasurement)newDragDrop : null;
            rc.IMeasurement currentMeasSource = (mCurrentlyLinkedSource as rc.IMeasurement)?.getMode() == MeasurementStartMode.Continuous ? (rc.IMeasurement)mCurrentlyLinkedSource : null;

            // The new source is stored whether or not it is a continuous measurement, so state and
            // menus follow the link even for characteristics.
            mCurrentlyLinkedSource = newDragDrop;

            int rate = MeasurementElement.DesiredMeasurementRate;

            // Compared by reference: relinking the same object does not count as a change.
            if (!ReferenceEquals(currentMeasSource, newMeasSource))
            {
                if (currentMeasSource != null)
                {
                    removed.Add(currentMeasSource);
                }

                if (newMeasSource != null)
                {
                    var currentRate = GetRate(newMeasSource, rate);
                    // The resolved rate is written back to the element without notification, so
                    // the element shows the rate it will really run at.
                    MeasurementElement.SetRateSilent(currentRate);
                    added.Add(new MeasChannelAndRate(newMeasSource, currentRate));
                }
            }
            else if (newMeasSource != null)
            {
                // check if measurement rate is different and if the sheet has already set the rate
                int measurementRate = GetRate(newMeasSource, rate);
                // For example, element rate 2 while the sheet measures the channel at 5 adds a
                // change entry asking for rate 2.
                if (measurementRate != rate)
                {
                    changed.Add(new MeasChannelAndRate(newMeasSource, rate));
                }
            }

            return removed.Any() || added.Any() || changed.Any();
        }

        /// <summary>
        /// Applies a property edited in the control to the element, or to target when one is given,
        /// as an undoable command. Control names are mapped to model names. A value of a different
        /// type is converted. Unchanged values add no command, and unknown properties or failed
        /// conversions are logged and dropped.
        /// </summary>
        internal virtual void SetPropertyFromCtrl(object norrefenObj, string propertyName, object valueNew, rc.BoxElement target = null)
        {
            var propName = propertyName;
            switch (propertyName)
            {
                case nameof(MeasurementElement.Description):
                    propName = nameof(MeasurementElement.Title);
                    break;
                // Both width properties go into AutoCellWidth: DescriptionWidth is slot 0 and
                // UnitWidth is slot 1.
                case nameof(DescribedEditableBase.UnitWidth):
                case nameof(DescribedEditableBase.DescriptionWidth):
                    propName = nameof(MeasurementElement.AutoCellWidth);
                    break;
            }

            var item = target ?? MeasurementElement;

            // Public instance properties only; a name the item does not have is logged and
            // ignored.
            var propInfo = item.GetType().GetProperty(propName);
            if (propInfo == null)
            {
                RcLogger.Warn(MethodBase.GetCurrentMethod().DeclaringType, $"Unhandled property {propertyName}");
                return;
            }

            var propInfoValue = propInfo.GetValue(item);

            // Conversion runs only when the current value is non-null and of another runtime type
            // than the new value.
            if (!ReferenceEquals(propInfoValue, null) && propInfoValue.GetType() != valueNew.GetType())
            {
                switch (propName)
                {
                    case nameof(MeasurementElement.Format):
                        valueNew = getDisplayFormat((ValueObjectTypes)valueNew);
                        break;

                    case nameof(MeasurementElement.AutoCellWidth):
                        // The array is copied, so the old array stays intact as the command's undo
                        // value. For example, [120, 40] with UnitWidth 55 becomes a new [120, 55].
                        var arr = ((int[])propInfoValue).Clone() as int[];
                        arr[propertyName == nameof(DescribedEditableBase.UnitWidth) ? 1 : 0] = (int)valueNew;
                        valueNew = arr;
                        break;

                    default:
                        try
                        {
                            valueNew = Convert.ChangeType(valueNew, propInfoValue.GetType());
                        }
                        catch (Exception)
                        {
                            RcLogger.Warn(MethodBase.GetCurrentMethod().DeclaringType, $"Failed to convert property {propertyName}");
                            return;
                        }
                        break;
                }
            }

            // Types not listed below, such as reference types without IComparable, are always
            // treated as changed.
            bool propInfoValueIsDifferent = true;
            switch (valueNew)
            {
                case Rectangle rect:
                    propInfoValueIsDifferent = rect != (Rectangle)propInfoValue;
                    break;
                case Point point:
                    propInfoValueIsDifferent = point != (Point)propInfoValue;
                    break;
                case int[] ints:
                    propInfoValueIsDifferent = !((int[])propInfoValue).SequenceEqual(ints);
                    break;
                case IComparable comparable:
                    propInfoValueIsDifferent = comparable.CompareTo((IComparable)propInfoValue) != 0;
                    break;
            }

            if (propInfoValueIsDifferent)
            {
                // Without an open transaction, width drags on children of a container list are
                // merged by time. TickCount / 2000 is one bucket per two seconds, so events at
                // 10,500 ms and 11,900 ms both fall in bucket 5 and share a group, while 12,100 ms
                // starts bucket 6.
                object group = null; // default: no group
                if (Sheet.TransactionCommands == null)
                {
                    if (propName == nameof(MeasurementElement.AutoCellWidth))
                    {
                        if (item.Parent is MeasurementContainerListElement parent)
                        {
                            group = parent.Id + (Environment.TickCount / 2000).ToString(); // every 2 sec. another command => temporary time-based group for multiple mouse drag events
                        }
                    }
                }

                Sheet.addToTransactionList(new CmdValueChanged(item, propName, propInfoValue, valueNew) { Group = group });

                // These properties change how a characteristic's value is shown. Clearing
                // IsStateSet makes the next cyclic update redraw it even though the state is the
                // same.
                if (propertyName == nameof(MeasurementElement.Format) ||
                    propertyName == nameof(MeasurementElement.DecimalPlaces) ||
                    propertyName == nameof(MeasurementElement.XAxisDecimalPlaces) ||
                    propertyName == nameof(MeasurementElement.YAxisDecimalPlaces))
                {
                    var owner = this as NORREFENCharsContainer;
                    // A chars container reports its active characteristic; any other control uses
                    // its linked source.
                    var currentlyLinkedSource = owner?.GetActiveCharacteristic() ?? mCurrentlyLinkedSource;

                    if (currentlyLinkedSource is Characteristic)
                    {
                        IsStateSet = false;
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions are logged as fatal together with the element and are not passed on to the
        /// caller.
        /// </summary>
        internal void TrySetPropertiesCtrl()
        {
            try
            {
                SetPropertiesCtrl();
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(MethodBase.GetCurrentMethod().DeclaringType, $"{nameof(TrySetPropertiesCtrl)} for {MeasurementElement}", ex);
            }
        }

        /// <summary>
        /// Copies visibility, bounds and colors from the element to the control. Buttons keep their
        /// own back color.
        /// </summary>
        protected virtual void SetPropertiesCtrl()
        {
            NORREFENControl.Visible = MeasurementElement.isObjectVisible(true);

            var location = MeasurementElement.Location;
            var size = MeasurementElement.Size;
            NORREFENControl.SetBounds(location.X, location.Y, size.Width, size.Height);

            if (!(NORREFENControl is Button))
            {
                NORREFENControl.BackColor = MeasurementElement.BackColor;
            }

            NORREFENControl.ForeColor = MeasurementElement.ForeColor;
        }

        /// <summary>
        /// Width 0 or less leaves the control unchanged, so no ratio is computed from an empty
        /// total. For width 300 and widths [120, 60], the description gets 120 px at ratio 0.4 and
        /// the unit 60 px at ratio 0.2.
        /// </summary>
        protected static void SetCellWidths(DescribedEditableBase ctrl, int width, int[] widths)
        {
            if (width > 0)
            {
                ctrl.DescriptionWidth = widths[0];
                ctrl.DescriptionWidthRatio = (double)widths[0] / width;
                ctrl.UnitWidth = widths[1];
                ctrl.UnitWidthRatio = (double)widths[1] / width;
            }
        }

        /// <summary>
        /// Creates the dropped elements under this element at Point.Empty, with a fresh command
        /// list. Derived containers may override this.
        /// </summary>
        internal virtual void AddElements(BoxElementSet labels)
        {
            MeasurementElement.createElements(labels, Point.Empty, null, new List<ICmd>(), null, true);
        }


        /// <summary>
        /// The work is passed to ControlsHelper.BeginInvoke with the sender and drag arguments, so
        /// the lambda's e is the same DragEventArgs. Exceptions inside are logged, not rethrown.
        /// </summary>
        void Control_DragDrop(object sender, DragEventArgs dragArgs)
        {
            ControlsHelper.BeginInvoke((Control)sender, dragArgs, (o, e) =>
            {
                try
                {
                    ((IRaceConControl)NORREFENControl).HideHighlightLayer();
                    // Only a non-empty BoxElementSet is handled; any other payload is ignored
                    // after the highlight is removed.
                    var tmp = e.Data.GetData(typeof(BoxElementSet));
                    if (tmp is BoxElementSet dragDropElementSet && dragDropElementSet.Count > 0)
                    {
                        if (mMouseButtonDrop == MouseButtons.Left)
                        {
                            // check for MeasurementContainerList or MeasurementContainer and if paste is allowed
                            if ((sender is MeasurementList || sender is Container) && !Sheet.checkAddControlToSheetPossible(dragDropElementSet.Count))
                            {
                                return;
                            }
                        }

                        // copy or drag&drop to measurement container
                        AddElements(dragDropElementSet);
                    }
                }
                catch (Exception exception)
                {
                    RcLogger.Error(typeof(NORREFENBase), exception);
                }
            });
        }

        void Control_DragLeave(object sender, EventArgs e)
        {
            ((IRaceConControl)NORREFENControl).HideHighlightLayer();
        }

        /// <summary>
        /// Leaves Effect at its incoming value when there is no page, the page is locked or
        /// protected, or the data is not a BoxElementSet. Otherwise it marks the control red and
        /// refuses invalid sets, or green and offers Copy for valid ones. Alpha 80 of 255 keeps the
        /// control visible under the highlight.
        /// </summary>
        void Control_DragEnter(object sender, DragEventArgs e)
        {
            var parent = MeasurementElement.getParent<MeasurementPage>();
            if (parent == null || parent.isDesignModeLocked(false) || parent.IsProtected(false))
                return;

            if (!(e.Data.GetData(typeof(BoxElementSet)) is BoxElementSet set))
                return;

            // Control.MouseButtons is read here, while the button is still held; it can no longer
            // be relied on once the drop is handled later.
            mMouseButtonDrop = Control.MouseButtons;

            if (!MeasurementElement.isValid(set))
            {
                ((IRaceConControl)NORREFENControl).ShowHighlightLayer(Color.FromArgb(80, Color.Red));
                e.Effect = DragDropEffects.None;
                return;
            }

            ((IRaceConControl)NORREFENControl).ShowHighlightLayer(Color.FromArgb(80, Color.LightGreen));
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// The Type in Tag is what onMeasurementElementChange reads when the item is clicked.
        /// </summary>
        protected ToolStripMenuItem CreateChangeTo(Type type, string text, Image image)
        {
            var asItem = new ToolStripMenuItem(text, image, onMeasurementElementChange)
            {
                Tag = type
            };

            return asItem;
        }

        /// <summary>
        /// Each entry pairs an element type with the menu text and icon that CreateChangeTo takes.
        /// </summary>
        protected static readonly List<Tuple<Type, string, Image>> CanChangeTo = new List<Tuple<Type, string, Image>>
        {
            new Tuple<Type, string, Image>(typeof(MeasurementGaugeElement), App.Properties.Resources.strMuVCircularGauge, App.Properties.Resources.gauge_16),
            new Tuple<Type, string, Image>(typeof(MeasurementHorizBargraphElement), App.Properties.Resources.strMuVHorzGauge, App.Properties.Resources.horiz_bargraph_16),
            new Tuple<Type, string, Image>(typeof(MeasurementTempElement), App.Properties.Resources.strMuVTempGauge, App.Properties.Resources.temp_16),
            new Tuple<Type, string, Image>(typeof(MeasurementVertBargraphElement), App.Properties.Resources.strMuVVertGauge, App.Properties.Resources.vert_bargraph_16),
            new Tuple<Type, string, Image>(typeof(MeasurementNumericElement), App.Properties.Resources.strMuVNumGauge, App.Properties.Resources.numeric_indicator_16),
            new Tuple<Type, string, Image>(typeof(MeasurementChannelElement), App.Properties.Resources.strMuVMeasLabel, App.Properties.Resources.muv_element_02_16x16),
            new Tuple<Type, string, Image>(typeof(MeasurementBitElement), App.Properties.Resources.strMuVBitLED, App.Properties.Resources.fehlerbit_element_16x16),
        };

        /// <summary>
        /// An empty result leaves out the "Change to" submenu.
        /// </summary>
        protected virtual IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            return Enumerable.Empty<ToolStripMenuItem>();
        }

        /// <summary>
        /// Does nothing while NORREFENMeasurementSheet.InEvents is set or when the linked source is
        /// not a characteristic.
        /// </summary>
        protected void ResetSingleValueToRP()
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            if (mCurrentlyLinkedSource is Characteristic characteristic)
            {
                characteristic.resetToReferenceValue();
            }
        }

        /// <summary>
        /// Builds the context menu anew each time it opens, replacing the items already
        /// present.
        /// </summary>
        void ContextMenuStrip_Opening(object sender, EventArgs e)
        {
            NORREFENControl.ContextMenuStrip.Items.Clear();
            bool anyAdded = false;

            #region Change type of chart menu
            // The lock flag is computed once and also governs the remove-link and reset-name
            // entries below.
            var parent = MeasurementElement.getParent<MeasurementPage>();
            var islocked = MeasurementElement.IsProtected(false) || parent.isDesignModeLocked(false);
            if (!islocked)
            {
                var alternatives = getElementAlternatives();
                if (alternatives.Any())
                {
                    var menuChangeType = new ToolStripMenuItem(App.Properties.Resources.strChangeTo);
                    menuChangeType.DropDownItems.AddRange(alternatives.ToArray());
                    NORREFENControl.ContextMenuStrip.Items.Add(menuChangeType);
                    anyAdded = true;
                }
            }
            #endregion

            // Linked elements of every element that BoxElement.enumerate yields for this element.
            // They feed the rate menu and the channel information items.
            var sources = BoxElement.enumerate(MeasurementElement).SelectMany(x => x.LinkedElements).ToList();

            #region DesiredMeasurement
            ToolStripMenuItem menuDesiredMeasurementRate = null;
            // Container lists, chars containers and knobs get no rate entry but still set
            // anyAdded, so the separator before the element's own items appears. Oscilloscopes get
            // a dialog entry that is enabled only when something is linked. Other controls list
            // rates for their first source when it is a channel.
            switch (this)
            {
                case NORREFENContainerList _:
                case NORREFENCharsContainer _:
                case NORREFENKnob _:
                    anyAdded = true;
                    break;
                case NORREFENOscilloscope _:
                    menuDesiredMeasurementRate = new ToolStripMenuItem(App.Properties.Resources.strMnuMeasRate + App.Properties.Resources.str3Dots, null, desiredRateOsci_Click) { Enabled = sources.Any() };
                    break;
                default:
                    {
                        var singleSource = sources.FirstOrDefault() as Channel;
                        if (singleSource != null)
                        {
                            // available measurement rate of linked source
                            menuDesiredMeasurementRate = new ToolStripMenuItem(App.Properties.Resources.strMnuMeasRate) { Enabled = false };

                            // The actual rate is shown only when the channel reports one (above
                            // -1) and its measuring device has a configuration.
                            if (singleSource.ActualMeasurementRate > -1)
                            {
                                var deviceConfiguration = singleSource.GetMeasuringDevice()?.GetDeviceConfiguration();
                                if (deviceConfiguration != null)
                                {
                                    var item = new ToolStripMenuItem("Actual: " + deviceConfiguration.GetDesiredMeasurementRateName(singleSource.ActualMeasurementRate));
                                    menuDesiredMeasurementRate.DropDownItems.Add(item);
                                    menuDesiredMeasurementRate.DropDownItems.Add(new ToolStripSeparator());
                                }
                            }

                            var availableItems = Channel.getAvailableMeasurementRates(sources);
                            availableItems.Add(App.Properties.Resources.strOff);
                            var value = 0;
                            foreach (var item in availableItems)
                            {
                                // The last entry, Off, gets tag -2 and every other entry its
                                // index. Three rates plus Off give tags 0, 1, 2 and -2. The entry
                                // equal to the element's desired rate is checked.
                                var measRate = value == availableItems.Count - 1 ? -2 : value;
                                var menuItem = new ToolStripMenuItem(item, null, desiredRate_Click)
                                { Tag = measRate };
                                menuItem.CheckState = measRate == MeasurementElement.DesiredMeasurementRate ? CheckState.Checked : CheckState.Unchecked;
                                menuDesiredMeasurementRate.DropDownItems.Add(menuItem);
                                menuDesiredMeasurementRate.Enabled = true;
                                value++;
                            }
                            NORREFENControl.ContextMenuStrip.Items.Add(menuDesiredMeasurementRate);
                            anyAdded = true;
                        }
                        break;
                    }
            }

            if (menuDesiredMeasurementRate != null)
            {
                NORREFENControl.ContextMenuStrip.Items.Add(menuDesiredMeasurementRate);
                anyAdded = true;
            }
            #endregion

            #region Remove link
            var removeItem = getRemoveSourceMenu(islocked);
            if (removeItem != null)
            {
                NORREFENControl.ContextMenuStrip.Items.Add(removeItem);
                anyAdded = true;
            }
            #endregion

            #region Reset name
            if (!islocked)
            {
                // Offered only when the element can produce a title for its source and it differs
                // from the current title. The name is taken when the menu opens, not when the
                // entry is clicked.
                var resetName = MeasurementElement.GetTitle(mCurrentlyLinkedSource);
                if (resetName != null)
                {
                    if (resetName != MeasurementElement.Title)
                    {
                        var menuName = new ToolStripMenuItem(App.Properties.Resources.strResetName);
                        NORREFENControl.ContextMenuStrip.Items.Add(menuName);
                        anyAdded = true;
                        menuName.Click += delegate (object o, EventArgs mu)
                        {
                            var cmdValueChanged = new CmdValueChanged(MeasurementElement, "Title", MeasurementElement.Title, resetName);
                            // Goes through CmdStack, so the rename can be undone.
                            CmdStack.add(cmdValueChanged, true);
                        };
                    }
                }
            }
            #endregion


            #region context menu
            if (anyAdded)
            {
                NORREFENControl.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            var items = MeasurementElement.getCMItems(RibbonPageType.Measurement);

            // inserted new menu entry have to stop at space from menu handler
            // previous calculated, so remove tail of system entries
            if (typeof(ToolStripSeparator) == items[(items.Count - 1)].GetType())
            {
                items.RemoveAt(items.Count - 1);
            }

            NORREFENControl.ContextMenuStrip.Items.AddRange(items.ToArray());

            // Channel information is put at the top of the menu, followed by a separator. With
            // several sources each provider gets its own entry under one submenu. With one source
            // that source's entry is used directly. An entry with no drop-down items is not added.
            if (sources.Count > 0)
            {
                ToolStripMenuItem subMenu;
                if (sources.Count > 1)
                {
                    subMenu = new ToolStripMenuItem(App.Properties.Resources.strChannelInformation);
                    foreach (var provider in sources)
                    {
                        var item = GetChannelInfoItem(provider.Name, provider);
                        if (item != null)
                        {
                            subMenu.DropDownItems.Add(item);
                        }
                    }
                }
                else
                {
                    subMenu = GetChannelInfoItem(App.Properties.Resources.strChannelInformation, sources[0]);
                }

                if (subMenu != null && subMenu.DropDownItems.Count > 0)
                {
                    // Both inserts go to index 0, so the submenu ends up first and the separator
                    // second.
                    NORREFENControl.ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
                    NORREFENControl.ContextMenuStrip.Items.Insert(0, subMenu);
                }
            }
            #endregion
        }

        #region support methods for context menue operation
        /// <summary>
        /// Does nothing while NORREFENMeasurementSheet.InEvents is set, which leaves args.Result as
        /// it was. Otherwise a topmost task dialog titled with the product name supplies the
        /// result.
        /// </summary>
        protected void MessageBoxEvent(object sender, MessageBoxEventArgs args)
        {
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            args.Result = TaskDialog.MessageBox(TaskDialog.TopmostFormHandle, Application.ProductName, args.MainInstruction, args.Content, GetTaskDialogButtons(args.Buttons), GetSysIcons(args.Icon), false);
        }

        /// <summary>
        /// Maps WinForms buttons to task dialog buttons. AbortRetryIgnore is shown with Retry and
        /// Cancel, and unknown values throw.
        /// </summary>
        private static TaskDialogButtons GetTaskDialogButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    return TaskDialogButtons.OK;
                case MessageBoxButtons.OKCancel:
                    return TaskDialogButtons.OKCancel;
                case MessageBoxButtons.AbortRetryIgnore:
                    return TaskDialogButtons.RetryCancel;
                case MessageBoxButtons.YesNoCancel:
                    return TaskDialogButtons.YesNoCancel;
                case MessageBoxButtons.YesNo:
                    return TaskDialogButtons.YesNo;
                case MessageBoxButtons.RetryCancel:
                    return TaskDialogButtons.RetryCancel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(buttons), buttons, null);
            }
        }

        /// <summary>
        /// Error and Stop share Hand's value, Warning shares Exclamation's and Information shares
        /// Asterisk's, so they take those branches. Asterisk shows no icon.
        /// </summary>
        private static SysIcons GetSysIcons(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                    return SysIcons.None;
                case MessageBoxIcon.Hand:
                    return SysIcons.Stop;
                case MessageBoxIcon.Question:
                    return SysIcons.Question;
                case MessageBoxIcon.Exclamation:
                    return SysIcons.Exclamation;
                case MessageBoxIcon.Asterisk:
                    return SysIcons.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(icon), icon, null);
            }
        }

        /// <summary>
        /// Builds a menu entry whose drop-down hosts a channel information control. It returns null
        /// when there is no provider or InfoCollector finds no information.
        /// </summary>
        private ToolStripMenuItem GetChannelInfoItem(string itemName, BoxElement infoProvider)
        {
            if (infoProvider == null)
            {
                return null;
            }

            // Caps the control at three quarters of the primary screen height, e.g. 810 px on a
            // 1080 px screen.
            var maxHeight = Convert.ToInt32(Screen.PrimaryScreen.Bounds.Height * 0.75);

            var channelInfoCtrl = new ChannelInfoCtrl()
            {
                BackColor = ProfessionalColors.ToolStripDropDownBackground,
                AutoSize = true,
                MaximumSize = new Size(0, maxHeight)
            };

            // Adds the vertical scroll bar width to the control's current width as its minimum
            // width.
            channelInfoCtrl.MinimumSize = new Size(channelInfoCtrl.Width + SystemInformation.VerticalScrollBarWidth, 0);

            var infos = InfoCollector.getInfos(infoProvider);
            if (infos == null)
            {
                return null;
            }

            channelInfoCtrl.UpdateChannelInfo(infos);

            if (channelInfoCtrl.HasScroll)
            {
                // ArrowPadding is a static field of ToolStripDropDownMenu, so the -16 right
                // padding affects every drop-down menu until DropDown_Closed sets it back to zero.
                typeof(ToolStripDropDownMenu).GetField("ArrowPadding", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Padding(0, 0, -16, 0));
            }

            var toolStripMenuItem = new ToolStripMenuItem(itemName ?? string.Empty);
            if (channelInfoCtrl.HasScroll)
            {
                // The reset handler is attached only when the padding was changed.
                toolStripMenuItem.DropDown.Closed += DropDown_Closed;
            }

            toolStripMenuItem.DropDownItems.Add(new ToolStripControlHost(channelInfoCtrl));

            return toolStripMenuItem;
        }

        /// <summary>
        /// Sets the shared static arrow padding back to zero once the scrolling drop-down closes.
        /// </summary>
        private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            typeof(ToolStripDropDownMenu).GetField("ArrowPadding", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Padding(0, 0, 0, 0));
        }
        #endregion

        /// <summary>
        /// Records a move to another parent control as a move command in the open transaction. The
        /// new parent element is the element of the nearest ancestor control that has one, or else
        /// the sheet's own element. Without an open transaction, or while
        /// NORREFENMeasurementSheet.InEvents is set, nothing is recorded and AllowDrop is not
        /// updated.
        /// </summary>
        void Control_ParentChanged(object sender, EventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents || Sheet.TransactionCommands == null)
            {
                return;
            }

            var parent = findMatching(NORREFENControl.Parent)?.MeasurementElement ?? Sheet.BoxElement;
            NORREFENControl.AllowDrop = parent is MeasurementPage;

            // Passes -1 as the position argument of the move.
            Sheet.addToTransactionList(new CmdMoveNode(parent, MeasurementElement, -1));
        }

        #region MenuEvents
        /// <summary>
        /// The cast throws unless the element is a MeasurementZGChartElement. The rates chosen in
        /// the dialog are handed to the sheet only when it closes with OK.
        /// </summary>
        void desiredRateOsci_Click(object sender, EventArgs e)
        {
            MeasurementZGChartElement ctrlChart = (MeasurementZGChartElement)MeasurementElement;
            using (var dlg = new MeasurementRateDlg(ctrlChart))
            {
                if (dlg.ShowDialog(Sheet) != DialogResult.OK)
                {
                    return;
                }
                Sheet.CheckAndProcessRateAvailability(dlg.SelectedChannels);
            }
        }

        /// <summary>
        /// Applies the clicked rate to every channel linked to any selected control or its child
        /// controls. Clicking the entry that is already checked does nothing.
        /// </summary>
        void desiredRate_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item.Checked)
            {
                return;
            }
            int desiredRate = (int)item.Tag;

            // determine selected measurement elements
            var selectedCtrls = new List<Control>();
            foreach (Control selectedCtrl in Sheet.Designer.SelectedControls)
            {
                selectedCtrls.Add(selectedCtrl);
                selectedCtrl.getChilds(selectedCtrls);
            }
            var measElems = new HashSet<MeasurementElement>();
            // All is used here only to visit each control, because the lambda always returns true.
            // The HashSet keeps each element once even when a control and its child point to the
            // same element.
            selectedCtrls.All(ctrl => { if (ctrl.Tag is NORREFENBase matching && matching.MeasurementElement != null) measElems.Add(matching.MeasurementElement); return true; });

            Dictionary<Channel, int> selectedMeasurements = new Dictionary<Channel, int>();
            foreach (MeasurementElement measElem in measElems)
            {
                var linkedChannels = BoxElement.enumerate(measElem).SelectMany(x => x.getLinkedElements<Channel>());
                foreach (var channel in linkedChannels)
                {
                    // A channel reached through several elements is stored once, with the same
                    // rate.
                    selectedMeasurements[channel] = desiredRate;
                }
            }
            Sheet.CheckAndProcessRateAvailability(selectedMeasurements);
        }

        /// <summary>
        /// Returns null when nothing is linked or the element is locked. The label names the kind
        /// of source, and a source of any other type is labelled just "Remove ".
        /// </summary>
        ToolStripMenuItem getRemoveSourceMenu(bool isSheetProtectedOrElementLocked)
        {
            if (mCurrentlyLinkedSource == null || isSheetProtectedOrElementLocked)
            {
                return null;
            }

            var name = "Remove ";
            switch (mCurrentlyLinkedSource)
            {
                case Channel _:
                    name += "channel";
                    break;
                case Characteristic _:
                    name += "characteristic";
                    break;
                case IDragDropMacroType _:
                    name += "macro";
                    break;
            }

            var menuItem = new ToolStripMenuItem(name, null, delegate (object sender, EventArgs e)
            {
                // The source is checked again when the entry is clicked, not when the menu was
                // built. A source that is not a BoxElement is removed through the button element's
                // linked macro, and for other elements the click does nothing.
                if (mCurrentlyLinkedSource is BoxElement dragDropFromBoxElement)
                {
                    CmdStack.add(new CmdRemoveLink(MeasurementElement, dragDropFromBoxElement), true);
                }
                else if (MeasurementElement is MeasurementButtonElement measurementtBtnElement)
                {
                    CmdStack.add(new CmdRemoveLink(MeasurementElement, measurementtBtnElement.LinkedMacro), true);
                }
            });

            return menuItem;
        }


        #endregion

        /// <summary>
        /// Disposing the control disposes this object, so derived classes release their resources
        /// through the Dispose override.
        /// </summary>
        void Control_Disposed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Detaches the handlers added in the constructor and disposes the control's context menu.
        /// It then clears Tag, so getMatching returns null for this control afterwards, and
        /// disposes the menu helper. Overrides should call this base method.
        /// </summary>
        protected virtual void Dispose()
        {
            NORREFENControl.DragEnter -= Control_DragEnter;
            NORREFENControl.DragLeave -= Control_DragLeave;
            NORREFENControl.DragDrop -= Control_DragDrop;
            NORREFENControl.ParentChanged -= Control_ParentChanged;
            NORREFENControl.Disposed -= Control_Disposed;
            
            NORREFENControl.ContextMenuStrip?.Dispose();
            NORREFENControl.ContextMenuStrip = null;

            NORREFENControl.Tag = null;

            MenuContextManager?.Dispose();
            MenuContextManager = null;
        }

        /// <summary>
        /// Writes a warning that names the linked element before the link between it and this
        /// element is removed.
        /// </summary>
        protected void removeNotFittingSource(BoxElement linkedElement)
        {
            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strRemoveSourceCharMsg, linkedElement.getLogMessageName()), MeasurementElement, false);
            BoxElement.mBox.removeLink(linkedElement, MeasurementElement);
        }

        /// <summary>
        /// Before the first state has been set, any linked characteristic is returned. Afterwards
        /// it returns null for Single-mode characteristics and for characteristics whose value is
        /// invalid. For example, a Continuous characteristic with a valid value is returned, while
        /// the same one with an invalid value gives null once IsStateSet is true.
        /// </summary>
        protected Characteristic GetCharacteristicToUpdate()
        {
            var characteristic = mCurrentlyLinkedSource as Characteristic;
            if (characteristic == null ||
                IsStateSet &&
                (characteristic.getMode() == MeasurementStartMode.Single || !characteristic.isMeasuredValueValid()))
            {
                return null;
            }
            return characteristic;
        }
    }
}
