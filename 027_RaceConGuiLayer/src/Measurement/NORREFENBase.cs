/*
 * Binds one UI control to one measurement model element and keeps the two in step in both
 * directions. The constructor claims the control's Tag and hooks drag-and-drop, parent-change,
 * disposal and context-menu events, and Dispose removes them again. Model values reach the control
 * through TrySetPropertiesCtrl, which wraps SetPropertiesCtrl between beginUpdateCtrl and
 * endUpdateCtrl so the static InUpdate flag is set. Control edits go the other way through
 * tryOnPropertyChangedCTRL, onPropertyChangedCTRL and setProperty, and end up as commands in the
 * sheet's transaction list. The static NORREFENMeasurementSheet.InEvents flag guards most of these
 * paths against re-entry. Static helpers format raw values as decimal, hex or binary text and
 * parse edited text back, and the context menu is rebuilt from the model every time it opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using App.Properties;
using ControlsHelper = GardeVik.ControlsHelper;
using CustomPaintingBase = NORREFEN.Ixdalin.Controls.CustomPaintingBase;
using Container = NORREFEN.Ixdalin.Controls.Container;
using Button = NORREFEN.Ixdalin.Controls.Button;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// This represents the base class for all NORREFEN-derived classes (e.g. NORREFENButton, ...) that tightly couple together a 
    /// DevExpress or a WPF control (see system software constraints) with a Model Element. It gets Model Element 
    /// events. It also provides some necessary services (see below) for its derived classes.
    /// With ParentChanged, ControlDisposed, DragEnter, DragLeave, DragDrop event handlers it serves a consistent drag and drop
    /// action for everything that inherits from it.
    /// It also provides support for marking (color change and visibility set to front) building up the 
    /// context menus RMB behavior.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "High coupled to services.")]
    internal abstract class NORREFENBase
    {
        /// <summary>
        /// Holds what markControl overwrites (back colour, z-order index, location) so
        /// unmarkControl can put it back. Point.Empty and -1 mean nothing has been saved.
        /// </summary>
        private readonly ControlInfo mMarkedControl = new ControlInfo();
        /// <summary>
        /// The state cyclicUpdateData last pushed to the control. Together with mStateSet it lets
        /// later cycles skip the write when the computed state has not changed.
        /// </summary>
        private NORREFEN.Ixdalin.Controls.MeasurementStateTypes mCurrentMeasState = NORREFEN.Ixdalin.Controls.MeasurementStateTypes.ValueNotAvailable;
        /// <summary>
        /// A plain bool rather than a counter, shared by every instance. The first endUpdateCtrl
        /// therefore clears it, even if another control's update bracket is still open.
        /// </summary>
        private static bool InUpdate;

        /// <summary>
        /// Cleared to null by cyclicUpdateData when the state changes and a characteristic is
        /// linked, just before updateFromCharacteristicValue runs.
        /// </summary>
        private protected string mLastStringSet;
        private protected readonly Control mNORREFENControl;
        private protected readonly RaceCon.Model.MeasurementElements.MeasurementElement mMeasurementElement;
        /// <summary>
        /// Refreshed from the element's LinkedDragDropElement in CheckMeasurements. Null means
        /// nothing is linked: cyclicUpdateData then reports NotConnected and the remove-source and
        /// reset-name menu items are left out.
        /// </summary>
        private protected RaceCon.Model.Signals.IDragDropType mCurrentlyLinkedSource;
        private protected readonly NORREFENMeasurementSheet mSheet;
        /// <summary>
        /// Captured from Control.MouseButtons in Control_DragEnter. Control_DragDrop runs later
        /// through BeginInvoke and reads this value to decide whether the left-button sheet limit
        /// check applies.
        /// </summary>
        private protected MouseButtons mMouseButtonDrop;
        /// <summary>
        /// Stays false until the first cyclicUpdateData push, so the first cycle writes the state
        /// even when it equals the initial ValueNotAvailable.
        /// </summary>
        private bool mStateSet;
        /// <summary>
        /// Disposed and set to null in Dispose.
        /// </summary>
        private protected ContextManager MenuContextManager;

        /// <summary>
        /// Seven entries, each pairing an element type with its menu text and icon. CreateChangeTo
        /// turns an entry into a menu item whose Tag is the type, and onMeasurementElementChange
        /// reads that type back to call ChangeType on the page.
        /// </summary>
        private protected static readonly List<Tuple<Type, string, Image>> CanChangeTo = new List<Tuple<Type, string, Image>>
        {
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementGaugeElement),      Resources.strMuVCircularGauge,  App.Properties.Resources.gauge_16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementHorizBargraphElement), Resources.strMuVHorzGauge,      App.Properties.Resources.horiz_bargraph_16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementTempElement),        Resources.strMuVTempGauge,      App.Properties.Resources.temp_16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementVertBargraphElement), Resources.strMuVVertGauge,      App.Properties.Resources.vert_bargraph_16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementNumericElement),      Resources.strMuVNumGauge,       App.Properties.Resources.numeric_indicator_16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementChannelElement),      Resources.strMuVMeasLabel,      App.Properties.Resources.muv_element_02_16x16),
            Tuple.Create<Type, string, Image>(typeof(RaceCon.Model.MeasurementElements.MeasurementBitElement),          Resources.strMuVBitLED,         App.Properties.Resources.fehlerbit_element_16x16),
        };

        /// <summary>
        /// Mutable record of the pre-mark state. Its defaults (Point.Empty, Color.Empty, -1) act as
        /// "not saved" markers for unmarkControl.
        /// </summary>
        private sealed class ControlInfo
        {
            public Point Location = Point.Empty;
            public Color Backcolor = Color.Empty;
            public int Index = -1;
        }

        /// <summary>
        /// mSheet and mMeasurementElement are assigned before the Tag check, so a rejected control
        /// leaves a half-built object that the throw discards. Event hooks are attached only after
        /// the Tag is claimed.
        /// </summary>
        public NORREFENBase(NORREFENMeasurementSheet sheet, RaceCon.Model.MeasurementElements.MeasurementElement measurementElement, Control norrefenControl)
        {
            mSheet = sheet;
            mMeasurementElement = measurementElement;

            // The control's Tag is the link back to this object, used by getMatching and
            // desiredRate_Click. A null control or one whose Tag is already taken is rejected, so
            // a control always maps to exactly one NORREFENBase.
            if (norrefenControl == null || norrefenControl.Tag != null)
            {
                // The message names only the Tag case, but a null control also ends up here.
                throw new ApplicationException("Property tag on norrefen control already used");
            }

            mNORREFENControl = norrefenControl;
            norrefenControl.Tag = this;

            // Each subscription here has a matching removal in Dispose. A handler added here must
            // also be removed there, or the control keeps this object alive.
            mNORREFENControl.DragEnter += Control_DragEnter;
            mNORREFENControl.DragLeave += Control_DragLeave;
            mNORREFENControl.DragDrop += Control_DragDrop;
            mNORREFENControl.ParentChanged += Control_ParentChanged;
            mNORREFENControl.Disposed += Control_Disposed;


            // A strip is created when none exists so Opening can be hooked.
            // ContextMenuStrip_Opening clears Items every time, so items already on a supplied
            // strip are replaced on the first opening.
            if (mNORREFENControl.ContextMenuStrip == null)
            {
                mNORREFENControl.ContextMenuStrip = new ContextMenuStrip();
            }
            mNORREFENControl.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
        }

        public RaceCon.Model.MeasurementElements.MeasurementElement MeasurementElement
        {
            get { return mMeasurementElement; }
        }
        /// <summary>
        /// the norrefen control
        /// </summary>
        internal Control NORREFENControl
        { get { return mNORREFENControl; } }

        /// <summary>
        /// After a Begin Update is called, the control will not be updated until Updated is called
        /// it is useful when some properties are set for the DXControl derived control
        /// </summary>
        /// <param name="ctrl">base ObjectTag of a control</param>
        private static void beginUpdateCtrl(Control ctrl)
        {
            ((ctrl as Container))?.BeginUpdate();
            ((ctrl as CustomPaintingBase))?.BeginUpdate();
            // InUpdate is static and shared by all NORREFEN instances. While it is true,
            // tryOnPropertyChangedCTRL does not write control changes back to the model, so values
            // pushed from the model into the control are not recorded as user edits.
            InUpdate = true;
        }

        /// <summary>
        /// after the end update the control is updated
        /// </summary>
        /// <param name="ctrl">base ObjectTag of a control</param>
        private static void endUpdateCtrl(Control ctrl)
        {
            // Cleared before the controls' EndUpdate calls, so any change notification those calls
            // raise is forwarded to onPropertyChangedCTRL rather than suppressed.
            InUpdate = false;
            ((ctrl as Container))?.EndUpdate();
            ((ctrl as CustomPaintingBase))?.EndUpdate();
        }

        /// <summary>
        /// Handler for a limit violation raised by a control. It picks texts by e.ViolatedType and
        /// asks a Yes/No question. The soft-limit text is shown without the value, while the hard
        /// and combined texts include e.ConstraintValue.
        /// </summary>
        private protected void ConstrainLimitViolation(object sender, LimitEventArgs e)
        {
            string title = Resources.StrHardLimitViolation;
            // Any ViolatedType other than SoftLimit and Both keeps these hard-limit texts.
            string message = Resources.StrHardLimitViolationMessage + string.Format(Resources.StrValueSet, e.ConstraintValue);

            if(e.ViolatedType == ViolationType.SoftLimit)
            {
                title = Resources.strSoftLimitViolationTitle;
                message = Resources.strSoftLimitViolationMessage;
            }
            else if(e.ViolatedType == ViolationType.Both)
            {
                title = Resources.strMultipleLimitViolationTitle;
                message = Resources.strMultipleLimitViolationMessage +
                    Environment.NewLine +
                    string.Format(Resources.strMultipleLimitViolationValueToSet, e.ConstraintValue);
            }

            var result = TaskDialog.MessageBox(title, message,
                TaskDialogButtons.YesNo, SysIcons.Question);
            // Any answer but Yes cancels, so the control does not apply the constrained value.
            e.Cancel = result != DialogResult.Yes;
        }

        /// <summary>
        /// Finds the NORREFEN object from a control's Tag. Characteristic info and XAML channels are
        /// resolved through their parent designer user control. Anything else, or one of them
        /// without a parent, returns null.
        /// </summary>
        public static NORREFENBase getMatching(object norrefenObj)
        {
            // A Control is decided by its own Tag alone. A control whose Tag is null or not a
            // NORREFENBase returns null here and never falls through to the later cases.
            var ctrl = norrefenObj as Control;
            if(ctrl != null)
            {
                return ctrl.Tag as NORREFENBase;
            }

            var characteristicInfo = norrefenObj as CharacteristicInfo;
            if(characteristicInfo != null && characteristicInfo.Parent != null)
            {
                // The cast requires the parent to be a DesignerUserControl. Any other parent type
                // throws InvalidCastException.
                return ((NORREFEN.Ixdalin.Designer.DesignerUserControl)characteristicInfo.Parent).Tag as NORREFENBase;
            }

            var posChannel = norrefenObj as NORREFEN.Ixdalin.XamlControls.Channel;
            if(posChannel != null && posChannel.Parent != null)
            {
                return ((NORREFEN.Ixdalin.Designer.DesignerUserControl)posChannel.Parent).Tag as NORREFENBase;
            }

            return null;
        }

        /// <summary>
        /// Walks up the parent chain until a control with an NORREFEN Tag is found. Returns null at the
        /// top.
        /// </summary>
        private static NORREFENBase findMatching(Control norrefenControl)
        {
            // Recurses toward the root, one parent at a time. Example: a child label (Tag null)
            // inside a panel (Tag null) inside a linked container returns the container's object
            // after three steps. A control whose Tag holds another kind of object is passed over.
            NORREFENBase retValue = null;
            if(norrefenControl == null)
            {
                return retValue;
            }

            retValue = getMatching(norrefenControl);
            if(retValue != null)
            {
                return retValue;
            }

            return findMatching(norrefenControl.Parent);
        }

        /// <summary>
        /// Used by MessageBoxEvent. AbortRetryIgnore has no own entry and is shown as RetryCancel,
        /// and enum values outside the six listed ones throw before any dialog appears.
        /// </summary>
        private static TaskDialogButtons GetTaskDialogButtons(System.Windows.Forms.MessageBoxButtons buttons)
        {
            switch(buttons)
            {
                case System.Windows.Forms.MessageBoxButtons.OK:
                    return TaskDialogButtons.Ok;
                case System.Windows.Forms.MessageBoxButtons.OKCancel:
                    return TaskDialogButtons.OkCancel;
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    return TaskDialogButtons.RetryCancel;
                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                    return TaskDialogButtons.YesNoCancel;
                case System.Windows.Forms.MessageBoxButtons.YesNo:
                    return TaskDialogButtons.YesNo;
                case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    return TaskDialogButtons.RetryCancel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(buttons), buttons, null);
            }
        }

        /// <summary>
        /// Used by MessageBoxEvent. In WinForms, Error and Stop share Hand's value, Warning shares
        /// Exclamation's and Information shares Asterisk's, so those names land in these cases too.
        /// </summary>
        private static SysIcons GetSysIcons(System.Windows.Forms.MessageBoxIcon icon)
        {
            switch(icon)
            {
                case System.Windows.Forms.MessageBoxIcon.None:
                    return SysIcons.None;
                case System.Windows.Forms.MessageBoxIcon.Hand:
                    return SysIcons.Warning;
                case System.Windows.Forms.MessageBoxIcon.Question:
                    return SysIcons.Information;
                case System.Windows.Forms.MessageBoxIcon.Exclamation:
                    return SysIcons.Question;
                case System.Windows.Forms.MessageBoxIcon.Asterisk:
                    return SysIcons.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(icon), icon, null);
            }
        }

        /// <summary>
        /// convert a float variable to displayed string considering the number format (hex, dec, ...)
        /// </summary>
        /// <param name="rawValue"></param>
        /// <param name="dataType"></param>
        /// <param name="method"></param>
        /// <param name="dataFormat"></param>
        /// <param name="decimalPlaces"></param>
        /// <param name="doubleValue"></param>
        /// <param name="stringValue"></param>
        private protected static void toRoundedFormattedString(double rawValue, RaceCon.A2L.DataTypes dataType,
            RaceCon.A2L.A2LCompuMethod method, RaceCon.Model.ValueObjectType dataFormat, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            // NaN passes straight through: both outputs keep it, and the text is the current
            // culture's NaN symbol.
            if(double.IsNaN(rawValue))
            {
                doubleValue = rawValue;
                stringValue = rawValue.ToString();
            }
            else
            {
                // A verbal compu method keeps doubleValue as the raw value. Every other method
                // converts it to physical with ToPhysical, which requires method to be non-null.
                var verbalMethod = method as RaceCon.A2L.A2LCompuMethodVerbal;
                if(verbalMethod != null)
                {
                    doubleValue = rawValue;
                }
                else
                {
                    doubleValue = method.ToPhysical(rawValue);
                }

                switch(dataFormat)
                {
                    case RaceCon.Model.ValueObjectType.Decimal:
                        // for booleans use the text
                        if(verbalMethod != null)
                        {
                            // The raw value is truncated to long and looked up in the verbal
                            // table, so a raw 1.7 finds the text for 1.
                            stringValue = verbalMethod.ToPhysical((long) rawValue);
                        }
                        else
                        {
                            // Prints exactly decimalPlaces digits with the current culture's
                            // separator. Example: a rounded value of 3 with decimalPlaces 2 prints
                            // as 3.00.
                            stringValue = Common.Conversion.round(doubleValue, decimalPlaces).ToString($"F{decimalPlaces}");
                        }
                        break;
                    case RaceCon.Model.ValueObjectType.DoubleNoRound:
                        // Uses the raw value, not the physical one, truncated toward zero and
                        // without decimals. Example: 41.9 prints as 41.
                        stringValue = ((long) rawValue).ToString();
                        break;
                    // Digit count follows the data type's size: 2 for 8-bit, 4 for 16-bit, 8 for
                    // 32-bit, 16 for Double. 64-bit integer types are not listed and throw
                    // NotSupportedException.
                    case RaceCon.Model.ValueObjectType.Hexadecimal:
                        switch(dataType)
                        {
                            case RaceCon.A2L.DataTypes.Byte:
                            case RaceCon.A2L.DataTypes.SByte:
                                stringValue = Common.Conversion.toHex((long) rawValue, 2);
                                break;
                            case RaceCon.A2L.DataTypes.UInt16:
                            case RaceCon.A2L.DataTypes.Int16:
                                stringValue = Common.Conversion.toHex((long) rawValue, 4);
                                break;
                            case RaceCon.A2L.DataTypes.UInt32:
                            case RaceCon.A2L.DataTypes.Int32:
                                stringValue = Common.Conversion.toHex((long) rawValue, 8);
                                break;
                            case RaceCon.A2L.DataTypes.Float:
                                // The value is narrowed to float and its IEEE-754 bit pattern is
                                // formatted. Example: 1.0 becomes the pattern 3F800000.
                                stringValue = Common.Conversion.toHex(BitConverter.ToInt32(BitConverter.GetBytes((float) rawValue), 0), 8);
                                break;
                            case RaceCon.A2L.DataTypes.Double:
                                stringValue = Common.Conversion.toHex(BitConverter.ToInt64(BitConverter.GetBytes(rawValue), 0), 16);
                                break;
                            default:
                                throw new NotSupportedException(dataType.ToString());
                        }

                        break;

                    // Integer types use the truncated value and float types use their bit pattern.
                    // The resulting long is cast to ulong, so a negative value becomes its
                    // two's-complement pattern: for example -1 becomes all 64 bits set. Trimming
                    // to GetDataWidthInBits is left to Common.Conversion.toBinary.
                    case RaceCon.Model.ValueObjectType.Binary:
                        long binValue;
                        switch(dataType)
                        {
                            case RaceCon.A2L.DataTypes.Byte:
                            case RaceCon.A2L.DataTypes.SByte:
                            case RaceCon.A2L.DataTypes.UInt16:
                            case RaceCon.A2L.DataTypes.Int16:
                            case RaceCon.A2L.DataTypes.UInt32:
                            case RaceCon.A2L.DataTypes.Int32:
                                binValue = (long) rawValue;
                                break;
                            case RaceCon.A2L.DataTypes.Float:
                                binValue = BitConverter.ToInt32(BitConverter.GetBytes((float) rawValue), 0);
                                break;
                            case RaceCon.A2L.DataTypes.Double:
                                binValue = BitConverter.ToInt64(BitConverter.GetBytes(rawValue), 0);
                                break;
                            default:
                                throw new NotSupportedException(dataType.ToString());
                        }
                        stringValue = Common.Conversion.toBinary((ulong) binValue, (uint) dataType.GetDataWidthInBits());
                        break;
                    default:
                        throw new NotSupportedException($"unsupported: {dataFormat}");
                }
            }
        }

        /// <summary>
        /// Parses text in base 16 or 2 straight into the data type's integer width. Digits outside
        /// the base throw FormatException, and values too wide for the type throw
        /// OverflowException; for example "1FF" for Byte overflows. For signed types Convert reads
        /// the pattern as two's complement, so "FF" for SByte gives -1.
        /// </summary>
        private static void ConvertStringByBase(string editText, RaceCon.A2L.DataTypes dataType, int baseValue, out double doubleValue)
        {

            switch(dataType)
            {
                case RaceCon.A2L.DataTypes.Byte:
                    doubleValue = Convert.ToByte(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.SByte:
                    doubleValue = Convert.ToSByte(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.UInt16:
                    doubleValue = Convert.ToUInt16(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.Int16:
                    doubleValue = Convert.ToInt16(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.UInt32:
                    doubleValue = Convert.ToUInt32(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.Int32:
                    doubleValue = Convert.ToInt32(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.UInt64:
                    doubleValue = Convert.ToUInt64(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.Int64:
                    doubleValue = Convert.ToInt64(editText, baseValue);
                    break;
                case RaceCon.A2L.DataTypes.Float:
                    // Float and Double text is taken as a bit pattern, not a number. Example:
                    // "3F800000" gives 1.0.
                    doubleValue = BitConverter.ToSingle(BitConverter.GetBytes(Convert.ToInt32(editText, baseValue)), 0);
                    break;
                case RaceCon.A2L.DataTypes.Double:
                    doubleValue = BitConverter.Int64BitsToDouble(Convert.ToInt64(editText, baseValue));
                    break;
                default:
                    throw new NotSupportedException(dataType.ToString());
            }
        }

        /// <summary>
        /// Determines decimal or hex value
        /// </summary>
        /// <param name="editText">the text</param>
        /// <param name="dataType">datatype</param>
        /// <param name="method">compu method</param>
        /// <param name="dataFormat">data format</param>
        /// <param name="decimalPlaces">decimal places</param>
        /// <param name="characteristic">the characteristic</param>
        /// <param name="requestType">physical or raw</param>
        /// <param name="doubleValue">the double value</param>
        /// <param name="phyDoubleValue">physical value</param>
        /// <param name="rawDoubleValue">the raw value</param>
        private protected static void ParseEditedString(string editText, RaceCon.A2L.DataTypes dataType,
                                                        RaceCon.A2L.A2LCompuMethod method, RaceCon.Model.ValueObjectType dataFormat, int decimalPlaces,
                                                        RaceCon.Model.Signals.Characteristic characteristic, RaceCon.Model.Signals.ValueRequestType requestType,
                                                        out double doubleValue, out double phyDoubleValue, out double rawDoubleValue)
        {
            // Both extra outputs start as NaN, so a branch that does not assign one reports NaN
            // for it.
            phyDoubleValue = double.NaN;
            rawDoubleValue = double.NaN;

            switch(dataFormat)
            {
                case RaceCon.Model.ValueObjectType.Decimal:
                    // Decimal text is parsed culture-aware with NumberStyles.Any and treated as a
                    // physical value after GetEditedRepresentationValue. The raw value is derived
                    // further down with ToRaw.
                    if(double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                    {
                        doubleValue = characteristic.GetEditedRepresentationValue(doubleValue, requestType, RaceCon.Model.ValueObjectFormat.Decimal);
                        phyDoubleValue = doubleValue;
                    }
                    else
                    {
                        doubleValue = double.NaN;
                        phyDoubleValue = double.NaN;
                    }
                    break;
                case RaceCon.Model.ValueObjectType.DoubleNoRound:
                    // Number text is taken as the raw value. When parsing fails, TryParse leaves
                    // doubleValue at 0 and only rawDoubleValue becomes NaN.
                    if(double.TryParse(editText, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
                    {
                        rawDoubleValue = doubleValue;
                    }
                    else
                    {
                        rawDoubleValue = double.NaN;
                    }
                    break;
                case RaceCon.Model.ValueObjectType.Hexadecimal:
                    // when 0x is given continue after this characters
                    if(editText.Length > 2 && string.Compare(editText.Substring(0, 2), "0x", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        editText = editText.Substring(2);
                    }
                    ConvertStringByBase(editText, dataType, 16, out doubleValue);
                    rawDoubleValue = doubleValue;
                    break;
                case RaceCon.Model.ValueObjectType.Binary:
                    // Binary input accepts no prefix. Example: "1010" for Byte gives 10.
                    ConvertStringByBase(editText, dataType, 2, out doubleValue);
                    rawDoubleValue = doubleValue;
                    break;
                default:
                    throw new NotSupportedException($"unsupported: {dataFormat}");
            }

            // Verbal methods accept either a number or one of the map's texts. A matching text
            // replaces doubleValue with its key, and the raw output then mirrors doubleValue. The
            // physical output keeps whatever the format branch set, so verbal text typed in
            // Decimal format leaves it NaN.
            var verbalMethod = method as RaceCon.A2L.A2LCompuMethodVerbal;
            if(verbalMethod != null)
            {
                // is the ParsedValue in the verbal map?
                if(verbalMethod.VerbsDict.ContainsValue(editText))
                {
                    doubleValue = verbalMethod.VerbsDict.FirstOrDefault(x => x.Value == editText).Key;  // the raw value
                }
                rawDoubleValue = doubleValue;
            }
            else if(double.IsInfinity(doubleValue))
            {
                phyDoubleValue = doubleValue;
                rawDoubleValue = doubleValue;
            }
            else
            {
                // Hex, binary and DoubleNoRound input is raw, so the physical value is computed
                // from it. Decimal input is physical, so the raw value is computed, with the
                // second ToRaw argument true only for Float and Double. Example: hex "0A" on
                // UInt16 gives raw 10 and physical ToPhysical(10).
                if(dataFormat != RaceCon.Model.ValueObjectType.Decimal)
                {
                    phyDoubleValue = method.ToPhysical(doubleValue);
                }
                else
                {
                    rawDoubleValue = method.ToRaw(doubleValue, dataType == RaceCon.A2L.DataTypes.Float || dataType == RaceCon.A2L.DataTypes.Double);
                }
            }
        }

        /// <summary>
        /// Bridges a control's edit-text event to ParseEditedString and writes the results into the
        /// event args. The first out value, named rawValue here, is ParseEditedString's
        /// doubleValue, which for Decimal input is the edited representation.
        /// </summary>
        private protected void ParseEditedText(RaceCon.Model.Signals.Characteristic currentCharacteristic, NORREFEN.Ixdalin.Controls.EditTextEventArgs e, int decimalPlaces)
        {
            double rawValue;
            double phyValue;
            double parsedRawValue;

            ParseEditedString(e.EditedText, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(),
                getDisplayFormat(e.RequestFormat), decimalPlaces, currentCharacteristic,
                GetRequestFormat(e.RequestTypes),
                out rawValue, out phyValue, out parsedRawValue);

            e.ParsedValue = rawValue;
            e.ParsedPhysicalValue = phyValue;
            e.ParsedRawValue = parsedRawValue;

            // For non-decimal target formats, the parsed raw value is rendered again in the target
            // format. For example, text typed in hex can be shown back in binary with the data
            // type's width.
            if(e.TargetFormat != NORREFEN.Ixdalin.Controls.ValueObjectTypes.Decimal)
            {
                double dummyValue;
                string sValue;
                toRoundedFormattedString(parsedRawValue, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(),
                    getDisplayFormat(e.TargetFormat), decimalPlaces, out dummyValue, out sValue);
                e.ParsedTargetStringValue = sValue;
            }
            else
            {
                // Here we'll return the exact input value
                e.ParsedTargetStringValue = phyValue.ToString();
            }

            // Success is reported whenever no exception escaped, even if the results are NaN.
            // Exceptions from ConvertStringByBase, such as FormatException or OverflowException,
            // propagate to the event's raiser.
            e.ParseSuccessful = true;
        }

        /// <summary>
        /// A one-to-one translation from the control library's format enum to the model's. Unlisted
        /// values throw NotSupportedException.
        /// </summary>
        private protected static RaceCon.Model.ValueObjectType getDisplayFormat(NORREFEN.Ixdalin.Controls.ValueObjectTypes format)
        {
            switch(format)
            {
                case ValueObjectTypes.Binary: return RaceCon.Model.ValueObjectType.Binary;
                case ValueObjectTypes.DoubleNoRound: return RaceCon.Model.ValueObjectType.DoubleNoRound;
                case ValueObjectTypes.Hexadecimal: return RaceCon.Model.ValueObjectType.Hexadecimal;
                case ValueObjectTypes.Decimal: return RaceCon.Model.ValueObjectType.Decimal;
                default: throw new NotSupportedException($"type {format}");
            }
        }

        /// <summary>
        /// A one-to-one translation from the control library's request type to the model's.
        /// Unlisted values throw NotSupportedException.
        /// </summary>
        protected static RaceCon.Model.Signals.ValueRequestType GetRequestFormat(NORREFEN.Ixdalin.Controls.ValueRequestTypes format)
        {
            switch(format)
            {
                case ValueRequestTypes.Raw: return RaceCon.Model.Signals.ValueRequestType.Raw;
                case ValueRequestTypes.Physical: return RaceCon.Model.Signals.ValueRequestType.Physical;
                case ValueRequestTypes.Default: return RaceCon.Model.Signals.ValueRequestType.Default;
                default: throw new NotSupportedException($"type {format}");
            }
        }

        /// <summary>
        /// Mark the control in another color to have more attention for the user
        /// called from DesignerUserControl presenter for mousehover over the object or from .
        /// </summary>
        /// <param name="color"></param>
        /// <param name="ensureVisibility"></param>
        public virtual void markControl(Color color, bool ensureVisibility)
        {
            // The previous InEvents value is remembered, and the flag is cleared at the end only
            // if this call set it. A call made inside an outer guarded section therefore leaves
            // the outer flag set.
            bool old = NORREFENMeasurementSheet.InEvents;
            if(!old)
            {
                NORREFENMeasurementSheet.InEvents = true;
            }
            // Containers get a highlight overlay and keep their own colours. Other controls have
            // their BackColor saved in mMarkedControl first and then replaced.
            if(mNORREFENControl is Container)
            {
                ((mNORREFENControl as Container))?.ShowHighlightLayer(color);
            }
            else
            {
                mMarkedControl.Backcolor = NORREFENControl.BackColor;
                mNORREFENControl.BackColor = color;
            }
            if(ensureVisibility)
            {
                // The current child index is saved before BringToFront so unmarkControl can
                // restore the z-order.
                if(mNORREFENControl.Parent != null)
                {
                    mMarkedControl.Index = mNORREFENControl.Parent.Controls.GetChildIndex(mNORREFENControl);
                    mNORREFENControl.BringToFront();
                }

                // Pulls the control back inside the designer's client area when it sticks out on
                // the right or bottom. Only negative offsets are applied. Example: client right
                // 500 and control right 530 give -30, so the control moves 30 pixels left while
                // its vertical position stays the same.
                var vizRectangle = mSheet.Designer.ClientRectangle;
                int rightAdjustment = vizRectangle.Right - mNORREFENControl.Right;
                int bottomAdjustment = vizRectangle.Bottom - mNORREFENControl.Bottom;

                if(rightAdjustment < 0 || bottomAdjustment < 0)
                {
                    // The original location is saved only when a move actually happens. Otherwise
                    // mMarkedControl.Location keeps Point.Empty and unmarkControl leaves the
                    // location alone.
                    mMarkedControl.Location = mNORREFENControl.Location;
                    var adjustedLocation = mNORREFENControl.Location;
                    adjustedLocation.Offset((rightAdjustment < 0 ? rightAdjustment : 0), (bottomAdjustment < 0 ? bottomAdjustment : 0));
                    mNORREFENControl.Location = adjustedLocation;
                }
            }
            if(!old)
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Restore the original state of a measurement control
        /// </summary>
        public virtual void unmarkControl()
        {
            // Uses the same InEvents save-and-restore pattern as markControl, so nested calls keep
            // an outer guard intact.
            var old = NORREFENMeasurementSheet.InEvents;
            if(!old)
            {
                NORREFENMeasurementSheet.InEvents = true;
            }

            var container = mNORREFENControl as Container;
            if(container != null)
            {
                container.HideHighlightLayer();
            }
            else
            {
                // Restores the colour saved by markControl. If markControl never ran for a
                // non-container, the saved value is still Color.Empty.
                mNORREFENControl.BackColor = mMarkedControl.Backcolor;
            }

            if(mNORREFENControl.Parent != null && mMarkedControl.Index != -1)
            {
                mNORREFENControl.Parent.Controls.SetChildIndex(mNORREFENControl, mMarkedControl.Index);
            }

            // Location is reset to Point.Empty after restoring, so a second unmark call does not
            // move the control again.
            if(mMarkedControl.Location != Point.Empty)
            {
                mNORREFENControl.Location = mMarkedControl.Location;
                mMarkedControl.Location = Point.Empty;
            }
            if(!old)
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Returns null when nothing is linked or the sheet or element is locked, so the caller
        /// adds no item. The label suffix follows the linked source's runtime type. A source
        /// matching none of the three cases keeps the bare "Remove " text.
        /// </summary>
        private ToolStripMenuItem getRemoveSourceMenu(bool isSheetProtectedOrElementLocked)
        {
            var page = mMeasurementElement.getParent<RaceCon.Model.MeasurementPage>();

            if(mCurrentlyLinkedSource == null || isSheetProtectedOrElementLocked)
            {
                return null;
            }
            var itemName = "Remove ";

            switch(mCurrentlyLinkedSource)
            {
                case RaceCon.Model.Signals.Channel _:
                    itemName += "channel";
                    break;
                case RaceCon.Model.Signals.Characteristic _:
                    itemName += "characteristic";
                    break;
                case RaceCon.Model.Signals.IDragDropMacroType _:
                    itemName += "macro";
                    break;
            }

            // The handler reads mCurrentlyLinkedSource when it is clicked, not when the menu is
            // built. Both paths push a CmdRemoveLink onto CmdStack.
            var removeMenuItem = new ToolStripMenuItem(itemName, null,
                (sender, e) =>
                {
                    if(mCurrentlyLinkedSource is RaceCon.Model.BoxElement pSource)
                    {
                        RaceCon.Common.CmdStack.add(new RaceCon.Model.CmdRemoveLink(mMeasurementElement, pSource));
                    }
                    else if(mMeasurementElement is RaceCon.Model.MeasurementElements.MeasurementButtonElement button)
                    {
                        RaceCon.Common.CmdStack.add(new RaceCon.Model.CmdRemoveLink(mMeasurementElement, button.LinkedMacro));
                    }
                });

            return removeMenuItem;
        }

        /// <summary>
        /// Forwards the args to a task dialog above the topmost form, with the application's
        /// product name passed alongside the main instruction and content. An unmapped button set
        /// or icon throws before the dialog appears.
        /// </summary>
        private protected void MessageBoxEvent(object sender, MessageBoxEventArgs args)
        {
            var result = TaskDialog.MessageBox(TaskDialog.TopmostFormHandle,
                Application.ProductName,
                args.MainInstruction,
                args.Content,
                GetTaskDialogButtons(args.Buttons),
                GetSysIcons(args.Icon));
            args.Result = result;
        }

        /// <summary>
        /// sender must be a menu item built by CreateChangeTo, whose Tag holds the target type. The
        /// variable holds the parent page, which replaces this element with one of that type.
        /// </summary>
        private void onMeasurementElementChange(object sender, EventArgs e)
        {
            var oldElement = mMeasurementElement.getParent<RaceCon.Model.MeasurementPage>();
            oldElement.ChangeType(mMeasurementElement, (Type)((ToolStripMenuItem)sender).Tag);
        }

        /// <summary>
        /// An extension point with an empty body here. cyclicUpdateData calls it with forceUpdate
        /// false after a state change, and tryOnPropertyChangedCTRL calls it with true after format
        /// or decimal-place changes.
        /// </summary>
        internal virtual void updateFromCharacteristicValue(RaceCon.Model.Signals.Characteristic characteristic, bool forceUpdate)
        {
        }

        /// <summary>
        /// NORREFEN sets the label text -> so here the current value is set
        /// </summary>
        internal virtual void cyclicUpdateData()
        {
            // The state is NotConnected without a source. It is MeasurementActive when the value
            // is valid while the sheet is measuring, or at any time for a characteristic in CONE
            // mode. Otherwise it is ValueNotAvailable.
            var cchar = mCurrentlyLinkedSource as RaceCon.Model.Signals.Characteristic;
            NORREFEN.Ixdalin.Controls.MeasurementStateTypes state = mCurrentlyLinkedSource != null
                ? ((mCurrentlyLinkedSource.isMeasuredValueValid() && mSheet.MeasurementActive) || cchar?.getMode() == RaceCon.Model.MeasurementStartMode.CONE)
                    ? NORREFEN.Ixdalin.Controls.MeasurementStateTypes.MeasurementActive
                    : NORREFEN.Ixdalin.Controls.MeasurementStateTypes.ValueNotAvailable
                : NORREFEN.Ixdalin.Controls.MeasurementStateTypes.NotConnected;
            // Because of this early return, the characteristic refresh further down also runs only
            // on the first cycle and on state changes, not on every cycle.
            if(mStateSet && mCurrentMeasState == state)
            {
                return;
            }

            mStateSet = true;
            mCurrentMeasState = state;
            // Only these two control kinds receive the state, and the first matching check wins.
            // Other controls just have the state cached in the fields above.
            if(mNORREFENControl is NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)
            {
                ((NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)mNORREFENControl).MeasurementStateType = state;
            }
            else if(mNORREFENControl is NORREFEN.Ixdalin.Controls.CustomPaintingBase)
            {
                ((NORREFEN.Ixdalin.Controls.CustomPaintingBase)mNORREFENControl).MeasurementStateType = state;
            }

            if(cchar != null)
            {
                mLastStringSet = null;
                updateFromCharacteristicValue(cchar, false);
            }
        }

        /// <summary>
        /// Gets the rate of the previously selected channels
        /// </summary>
        /// <param name="measurement">selected measurement</param>
        /// <param name="elementRate">the measurement rate</param>
        private protected int GetRate(RaceCon.Model.IMeasurement measurement, int elementRate)
        {
            // Returns -1 for anything that is not a Channel. Otherwise the priority is: the rate
            // the sheet already measures this channel at, then the element's rate, then the
            // channel's desired rate. Example: sheet -1 and element 3 give 3, while a sheet rate
            // of 5 wins over both.
            RaceCon.Model.Signals.Channel signal = measurement as RaceCon.Model.Signals.Channel;
            if(null == signal)
            {
                return -1;
            }
            int idleRateTime;
            idleRateTime = mSheet.MeasurementChannels.getMeasRate(signal);

            if(idleRateTime == -1)
            {
                if(elementRate == -1)
                {
                    return signal.DesiredMeasurementRate;
                }
                return elementRate;
            }
            return idleRateTime;
        }

        /// <summary>
        /// Only Standard-mode measurements take part. The result checks the whole lists with Any,
        /// so entries added by earlier calls that share the same lists also make it true.
        /// </summary>
        internal virtual bool CheckMeasurements(List<RaceCon.Model.IMeasurement> removed, List<RaceCon.Model.MeasChannelAndRate> added, List<RaceCon.Model.MeasChannelAndRate> changed)
        {
            var link = mMeasurementElement.LinkedDragDropElement;
            var prepared = link as RaceCon.Model.IMeasurement;
            prepared = (prepared != null && prepared.getMode() == RaceCon.Model.MeasurementStartMode.Standard) ? prepared : null;
            var old = mCurrentlyLinkedSource as RaceCon.Model.IMeasurement;
            old = (old != null && old.getMode() == RaceCon.Model.MeasurementStartMode.Standard) ? old : null;
            // The linked source is refreshed before the lists are filled. Later cyclicUpdateData
            // and menu building then see the new link even if the caller discards the lists.
            mCurrentlyLinkedSource = link;
            int elementRate = mMeasurementElement.DesiredMeasurementRate;
            // Compares references: a relink to a different object yields a remove and an add. The
            // newly resolved rate is written back to the element silently before being queued.
            if(old != prepared)
            {
                //only add and remove channels when they are different
                if(old != null)
                {
                    removed.Add(old);
                }

                if(prepared != null)
                {
                    int rateTime = GetRate(prepared, elementRate);
                    mMeasurementElement.SetRateSilent(rateTime);
                    added.Add(new RaceCon.Model.MeasChannelAndRate(prepared, rateTime));
                }
            }
            else if(prepared != null)
            {
                //preparation already exists in list
                int rateTime = GetRate(prepared, elementRate);
                // A change is queued only when the resolved rate differs from the element's rate,
                // and the entry carries the element's rate. Example: element 2 with the sheet
                // already measuring at 4 queues (prepared, 2).
                if(rateTime != elementRate)
                {
                    changed.Add(new RaceCon.Model.MeasChannelAndRate(prepared, elementRate));
                }
            }
            return removed.Any() || added.Any() || changed.Any();
        }

        /// <summary>
        /// check if the property changed
        /// </summary>
        /// <param name="norrefenObj">object</param>
        /// <param name="propertyName">property name of the object</param>
        /// <param name="valueNew">the new value of the object</param>
        internal void tryOnPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            // Ignores notifications that arrive while another guarded section runs, and ignores
            // null names or values. Because it returns early when InEvents is already set,
            // clearing the flag in finally restores its previous value.
            if(NORREFENMeasurementSheet.InEvents || propertyName == null || valueNew == null)
            {
                return;
            }

            try
            {
                NORREFENMeasurementSheet.InEvents = true;
                // Model-to-control pushes inside beginUpdateCtrl/endUpdateCtrl are not written
                // back. The format refresh below still runs for them, so decimal-place changes
                // pushed from the model also refresh the displayed value.
                if(!InUpdate)
                {
                    onPropertyChangedCTRL(norrefenObj, propertyName, valueNew);
                }
                // These names change how values are rendered, so the value is redrawn with
                // forceUpdate true. A NORREFENCharsContainer refreshes its active characteristic
                // instead of the linked source.
                if(propertyName == "Format" || propertyName == "DecimalPlaces" ||
                    propertyName == "DecimalPlacesX" || propertyName == "DecimalPlacesY" ||
                    propertyName == "XAxisDecimalPlaces" || propertyName == "YAxisDecimalPlaces")
                {
                    var charsContainer = this as NORREFENCharsContainer;
                    var activeChar = charsContainer != null ? charsContainer.GetActiveCharacteristic() : mCurrentlyLinkedSource;
                    var characteristic = activeChar as RaceCon.Model.Signals.Characteristic;

                    if(characteristic != null)
                    {
                        updateFromCharacteristicValue(characteristic, true);
                    }
                }
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Only changes from this object's own control are taken. setProperty dispatches the model
        /// element to setPropertyMEAS, and a name it does not know returns false, so nothing is
        /// recorded.
        /// </summary>
        protected virtual void onPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            if(norrefenObj != mNORREFENControl)
            {
                return;
            }

            object valueOld = null;

            if(setProperty(mMeasurementElement, propertyName, valueNew, ref valueOld))
            {
                // Old and new values are both recorded in the sheet's transaction list, so the
                // edit can be undone.
                mSheet.addToTransactionList(new RaceCon.Model.CmdValueChangedByCtrl(this, MeasurementElement, propertyName, valueNew, valueOld));
            }
        }

        /// <summary>
        /// Exceptions from SetPropertiesCtrl are logged and swallowed. endUpdateCtrl sits in
        /// finally, so InUpdate is cleared and the control's update bracket closes even after a
        /// failure.
        /// </summary>
        public void TrySetPropertiesCtrl()
        {
            beginUpdateCtrl(mNORREFENControl);
            try
            {
                SetPropertiesCtrl();
                SetPropertiesCtrl();
            }
            catch(Exception e)
            {
                RaceCon.Common.RcLogger.Error(this, "Caught NORREFEN exception", e);
            }
            finally
            {
                endUpdateCtrl(mNORREFENControl);
            }
        }

        /// <summary>
        /// converts the properties from the model to displayable ctrl values
        /// </summary>
        protected virtual void SetPropertiesCtrl()
        {
            // Visibility is always applied. Location, size and colours are skipped when the parent
            // is a MeasurementList.
            mNORREFENControl.Visible = mMeasurementElement.isObjectVisible();

            if(!(mNORREFENControl.Parent is MeasurementList))
            {
                // Location goes through the designer's SetLocation instead of being set on the
                // control directly.
                mSheet.Designer.SetLocation(mNORREFENControl, mMeasurementElement.Location);
                mNORREFENControl.Size = mMeasurementElement.Size;
                // Type order matters: Container is matched first and gets its panel colours,
                // border and missing-source colour. Button gets only ForeColor, and every other
                // control gets BackColor and ForeColor.
                switch(mNORREFENControl)
                {
                    case Container container:
                        container.BorderStyle = mMeasurementElement.BorderStyle;
                        container.MissingDataSourceColor = mMeasurementElement.MissingDataSourceColor;
                        container.PanelBackColor = mMeasurementElement.BackColor;
                        container.PanelForeColor = mMeasurementElement.ForeColor;
                        break;
                    case Button _:
                        mNORREFENControl.ForeColor = mMeasurementElement.ForeColor;
                        break;
                    default:
                        mNORREFENControl.BackColor = mMeasurementElement.BackColor;
                        mNORREFENControl.ForeColor = mMeasurementElement.ForeColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Dispatches by target type. Any other target returns false and leaves valueOld untouched.
        /// </summary>
        public virtual bool setProperty(object target, string name, object valueNew, ref object valueOld)
        {
            bool changed = false;
            if(target is RaceCon.Model.MeasurementElements.MeasurementElement)
            {
                changed = setPropertyMEAS(target as RaceCon.Model.MeasurementElements.MeasurementElement, name, valueNew, ref valueOld);
            }
            else if(target is Control)
            {
                changed = setPropertyCTRL(target as Control, name, valueNew, ref valueOld);
            }
            return changed;
        }

        /// <summary>
        /// specific set property for power measurement element
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="name">name of target</param>
        /// <param name="valueNew">the new value</param>
        /// <param name="valueOld">the old value</param>
        /// <returns></returns>
        protected virtual bool setPropertyMEAS(RaceCon.Model.MeasurementElements.MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Control-side and model-side names are both accepted, for example PanelBackColor and
            // BackColor, so notifications from either naming reach the same model property. A true
            // result means a matching name was found, not that the value differed.
            if(element == null)
            {
                return false;
            }

            switch(name)
            {
                // Each cast unboxes valueNew, so its runtime type must be exactly the property's
                // type or InvalidCastException is thrown.
                case "Location":
                    valueOld = element.Location;
                    element.Location = (Point)valueNew;
                    return true;
                case "Size":
                    valueOld = element.Size;
                    element.Size = (Size)valueNew;
                    return true;
                case "BorderStyle":
                    valueOld = element.BorderStyle;
                    element.BorderStyle = (BorderStyle)valueNew;
                    return true;
                case "MissingDataSourceColor":
                    valueOld = element.MissingDataSourceColor;
                    element.MissingDataSourceColor = (Color)valueNew;
                    return true;
                case "PanelBackColor":
                case "BackColor":
                    valueOld = element.BackColor;
                    element.BackColor = (Color)valueNew;
                    return true;
                case "PanelForeColor":
                case "ForeColor":
                    valueOld = element.ForeColor;
                    element.ForeColor = (Color)valueNew;
                    return true;
                // The title cases cast the element to MeasurementElementTitled. Calling them on an
                // element without a title bar throws InvalidCastException.
                case "TitleVisible":
                case "TitleBarVisible":
                    valueOld = ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).TitleBarVisible;
                    ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).TitleBarVisible = (bool)valueNew;
                    return true;
                case "Title":
                    valueOld = ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).Title;
                    ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).Title = (string)valueNew;
                    return true;
                case "TitleFont":
                    valueOld = ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).TitleFont;
                    ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).TitleFont = (Font)valueNew;
                    return true;
                case "TitleForeColor":
                case "ForeColorTitleBar":
                    valueOld = ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).ForeColorTitleBar;
                    ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).ForeColorTitleBar = (Color)valueNew;
                    return true;
                case "TitleBackColor":
                case "BackColorTitleBar":
                    valueOld = ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).BackColorTitleBar;
                    ((RaceCon.Model.MeasurementElements.MeasurementElementTitled)element).BackColorTitleBar = (Color)valueNew;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// convert table of properties names between power measurement element and DevExpress controls
        /// </summary>
        /// <param name="ctrl">measurement control</param>
        /// <param name="name">parameter name</param>
        /// <param name="valueNew">new parameter value</param>
        /// <param name="valueOld">old parameter value</param>
        /// <returns>true if an assignment was performed</returns>
        protected virtual bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            // The first switch applies to every control. Names it does not settle go on to the
            // title-related switch, which only HeaderedRaceConControl reaches.
            if(ctrl == null)
            {
                return false;
            }

            switch(name)
            {
                // valueNew must be a VisibilityState: Hidden hides the control and any other state
                // shows it. valueOld receives the control's bool Visible, not a VisibilityState.
                case "Visibility":
                case "Visible":
                    valueOld = ctrl.Visible;
                    ctrl.Visible = ((RaceCon.Licensing.VisibilityState)valueNew == RaceCon.Licensing.VisibilityState.Hidden) ? false : true;
                    return true;
                case "Location":
                    valueOld = ctrl.Location;
                    ctrl.Location = (Point)valueNew;
                    return true;
                case "Size":
                    valueOld = ctrl.Size;
                    ctrl.Size = (Size)valueNew;
                    return true;
                case "BorderStyle":
                    // Only DesignerUserControl takes a border style. For other controls the break
                    // leads on to the header check, and since that switch has no BorderStyle case
                    // the result is false.
                    if(ctrl is NORREFEN.Ixdalin.Designer.DesignerUserControl)
                    {
                        valueOld = ((NORREFEN.Ixdalin.Designer.DesignerUserControl)ctrl).BorderStyle;
                        ((NORREFEN.Ixdalin.Designer.DesignerUserControl)ctrl).BorderStyle = (BorderStyle)valueNew;
                        return true;
                    }
                    break;

                case "BackColor":
                case "PanelBackColor":
                    valueOld = ctrl.BackColor;
                    ctrl.BackColor = (Color)valueNew;
                    // Headered controls also keep their panel colour in step with the control
                    // colour.
                    if(ctrl is NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)
                    {
                        ((NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)ctrl).PanelBackColor = (Color)valueNew;
                    }
                    return true;

                case "ForeColor":
                case "PanelForeColor":
                    valueOld = ctrl.ForeColor;
                    ctrl.ForeColor = (Color)valueNew;
                    if(ctrl is NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)
                    {
                        ((NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)ctrl).PanelForeColor = (Color)valueNew;
                    }
                    return true;
            }

            // Everything below is specific to headered controls. All other controls report that no
            // property was assigned.
            if(!(ctrl is HeaderedRaceConControl))
            {
                return false;
            }

            switch(name)
            {
                case "MissingDataSourceColor":
                    valueOld = ((HeaderedRaceConControl)ctrl).MissingDataSourceColor;
                    ((HeaderedRaceConControl)ctrl).MissingDataSourceColor = (Color)valueNew;
                    return true;
                // TitleBarVisible and TitleVisible both write the same TitleVisible property.
                case "TitleBarVisible":
                    valueOld = ((HeaderedRaceConControl)ctrl).TitleVisible;
                    ((HeaderedRaceConControl)ctrl).TitleVisible = (bool)valueNew;
                    return true;

                case "TitleVisible":
                    valueOld = ((HeaderedRaceConControl)ctrl).TitleVisible;
                    ((HeaderedRaceConControl)ctrl).TitleVisible = (bool)valueNew;
                    return true;
                case "Title":
                    valueOld = ((HeaderedRaceConControl)ctrl).Title;
                    ((HeaderedRaceConControl)ctrl).Title = (string)valueNew;
                    return true;
                case "TitleFont":
                    valueOld = ((HeaderedRaceConControl)ctrl).TitleFont;
                    ((HeaderedRaceConControl)ctrl).TitleFont = (Font)valueNew;
                    return true;
                case "ForeColorTitleBar":
                case "TitleForeColor":
                    valueOld = ((HeaderedRaceConControl)ctrl).TitleForeColor;
                    ((HeaderedRaceConControl)ctrl).TitleForeColor = (Color)valueNew;
                    return true;
                case "BackColorTitleBar":
                case "TitleBackColor":
                    valueOld = ((HeaderedRaceConControl)ctrl).TitleBackColor;
                    ((HeaderedRaceConControl)ctrl).TitleBackColor = (Color)valueNew;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates model elements for the labels under this element at Point.Empty, with a fresh
        /// command list that this method does not keep. Derived classes can override it to handle
        /// drops differently.
        /// </summary>
        public virtual void addElementLABL(RaceCon.Model.BoxElementSet labels)
        {
            mMeasurementElement.createElements(labels, Point.Empty, null, new List<RaceCon.Common.ICmd>());
        }

        /// <summary>
        /// Same as addElementLABL but passes groupTag, so every element created by one drop shares
        /// it.
        /// </summary>
        private void AddElementLABLWithGroup(RaceCon.Model.BoxElementSet labels, object groupTag)
        {
            mMeasurementElement.createElements(labels, Point.Empty, null, new List<RaceCon.Common.ICmd>(), groupTag);
        }

        /// <summary>
        /// Handles the DragDrop event of the Control control. Adds labels from drop to the measurement element
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="dragArgs">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void Control_DragDrop(object sender, DragEventArgs dragArgs)
        {
            // Work is deferred through ControlsHelper.BeginInvoke, and the lambda gets the sender
            // and args back as o and e. Any exception inside is logged and not rethrown.
            if(mMeasurementElement == null)
            {
                return;
            }

            ControlsHelper.BeginInvoke(sender as Control, dragArgs, (o, e) =>
            {
                try
                {
                    ((NORREFEN.Ixdalin.Controls.IRaceConControl)mNORREFENControl).HideHighlightLayer();
                    RaceCon.Model.BoxElementSet labels;
                    // Labels come either from the tag of a dragged NORREFEN control or from a
                    // BoxElementSet in the data object. Control_DragEnter uses the same two
                    // sources, so the two places must stay consistent.
                    if(NORREFENMeasurementSheet.IsFromNorrefen(e))
                    {
                        labels = new RaceCon.Model.BoxElementSet(NORREFENMeasurementSheet.GetControlTagFromNorrefen(e));
                    }
                    else
                    {
                        labels = (RaceCon.Model.BoxElementSet)e.Data.GetData(typeof(RaceCon.Model.BoxElementSet));
                    }

                    // A data object without a BoxElementSet yields null here. The resulting
                    // exception is caught and logged below.
                    if(labels.Count == 0)
                    {
                        return;
                    }
                    // Counts every measurement element in the folder container above the sheet,
                    // not just those on this page.
                    int numberOfElements = mSheet.BoxElement.getParent<RaceCon.Model.MeasurementFolderContainer>().getBoxElementList<RaceCon.Model.MeasurementElements.MeasurementElement>().Count;

                    // The limit check runs only for left-button drops onto a list or container,
                    // using existing plus incoming elements. Example: 98 existing and 3 labels
                    // checks against 101.
                    if(mMouseButtonDrop == MouseButtons.Left && (sender is MeasurementList || sender is Container))
                    {
                        if(!NORREFENMeasurementSheet.checkAddControlToSheetPossible(numberOfElements + labels.Count))
                        {
                            return;
                        }
                    }

                    // All elements added by one drop must share the same groupTag so that Undo/Redo treats them
                    // as one step. The groupTag is passed back to the drag source via the data object.
                    var dragDropResult = e.Data.GetData(typeof(DragResult));
                    if(dragDropResult != null)
                    {
                        // A Rejected result adds nothing. Any other result adds the labels with a
                        // new group tag.
                        if((DragResult)dragDropResult != DragResult.Rejected)
                        {
                            var groupTag = new object();
                            AddElementLABLWithGroup(labels, groupTag);
                            e.Data.SetData(groupTag);
                            e.Data.SetData(DragResult.Cancel);
                            // overwrite the DoDragDrop return, since we actually don't want to remove any labels (moving)
                        }
                    }
                    else
                    {
                        // Without a DragResult in the data object, the labels are added directly
                        // without a group tag, and nothing is written back to the data object.
                        addElementLABL(labels);
                    }
                }
                catch(Exception ex)
                {
                    RaceCon.Common.RcLogger.Error(this, ex);
                }
            });
        }

        /// <summary>
        /// Handles the <c>DragLeave</c> event of the Control
        /// </summary>
        /// <param name="sender">the source control</param>
        /// <param name="e"></param>
        private void Control_DragLeave(object sender, EventArgs e)
        {
            ((IRaceConControl)mNORREFENControl).HideHighlightLayer();
        }

        /// <summary>
        /// Checks what kind of labels are entering the <c>MeasurementElement</c>.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
        private void Control_DragEnter(object sender, DragEventArgs e)
        {
            // A missing, design-locked or protected page returns before any highlight or Effect is
            // set. mMouseButtonDrop is then not updated either.
            var page = mMeasurementElement.getParent<RaceCon.Model.MeasurementPage>();
            if(page == null || page.isDesignModeLocked() || page.IsProtected())
            {
                return;
            }

            mMouseButtonDrop = Control.MouseButtons;

            RaceCon.Model.BoxElementSet labels;
            if(NORREFENMeasurementSheet.IsFromNorrefen(e))
            {
                labels = new RaceCon.Model.BoxElementSet(NORREFENMeasurementSheet.GetControlTagFromNorrefen(e));
            }
            else
            {
                labels = (RaceCon.Model.BoxElementSet)e.Data.GetData(typeof(RaceCon.Model.BoxElementSet));
            }

            // The element's isValid decides the overlay: translucent green (alpha 80) with Copy
            // for valid labels, translucent red with None otherwise. Control_DragLeave and
            // Control_DragDrop remove the overlay.
            if(labels != null && mMeasurementElement.isValid(labels))
            {
                ((IRaceConControl)mNORREFENControl).ShowHighlightLayer(Color.FromArgb(80, Color.LightGreen));
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                ((IRaceConControl)mNORREFENControl).ShowHighlightLayer(Color.FromArgb(80, Color.Red));
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Builds a change-to item from a CanChangeTo entry. The Tag carries the type that
        /// onMeasurementElementChange needs.
        /// </summary>
        private protected ToolStripMenuItem CreateChangeTo(Type type, string text, Image image)
        {
            var item = new ToolStripMenuItem(text, image, onMeasurementElementChange);
            item.Tag = type;
            return item;
        }

        /// <summary>
        /// The base returns no alternatives, so no "change to" submenu appears unless a derived
        /// class overrides this.
        /// </summary>
        private protected virtual IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            return Enumerable.Empty<ToolStripMenuItem>();
        }

        /// <summary>
        /// Does nothing during guarded event handling or when the linked source is not a
        /// Characteristic. Otherwise the characteristic is reset with a null argument.
        /// </summary>
        private protected void ResetSingleValueToRP()
        {
            if(NORREFENMeasurementSheet.InEvents || !(mCurrentlyLinkedSource is RaceCon.Model.Signals.Characteristic cChar))
            {
                return;
            }
            cChar.resetToReferenceValue(null);
        }

        /// <summary>
        /// build the ctrl based RMB menue for the NORREFEN control based on measurement element
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">event args</param>
        private void ContextMenuStrip_Opening(object sender, EventArgs e)
        {
            // The menu is rebuilt from scratch on every opening. The sections come in this order:
            // change-to, measurement rate, remove source, reset name, a separator, the model's own
            // items, and finally channel information inserted at the top.
            mNORREFENControl.ContextMenuStrip.Items.Clear();
            var needsSeparator = false;

            var parent = mMeasurementElement.getParent<RaceCon.Model.MeasurementPage>();
            // A protected element or a design-locked page hides the change-to, remove-source and
            // reset-name entries. The rate and information entries stay.
            var isSheetProtectedOrElementLocked = mMeasurementElement.IsProtected() || parent.isDesignModeLocked();

            if(!isSheetProtectedOrElementLocked)
            {
                // Display change-to opportunities
                var alternatives = getElementAlternatives();
                if(alternatives.Any())
                {
                    var changeToItem = new ToolStripMenuItem(Resources.strChangeTo);
                    changeToItem.DropDownItems.AddRange(alternatives.ToArray());
                    mNORREFENControl.ContextMenuStrip.Items.Add(changeToItem);
                    needsSeparator = true;
                }
            }

            // Gathers the linked elements of every element mMeasurementElement.enumerate() yields
            // into one flat list. Both the rate menu and the information menu use it.
            var linkedElements = mMeasurementElement.enumerate().SelectMany(x => x.LinkedElements)
                                                .ToList();

            ToolStripMenuItem desiredRateMenuItem = null;

            // Switches on this object's runtime type. Container lists, chars containers and knobs
            // only request a separator. The Osci element opens a dialog covering all its sources.
            // Every other type builds a rate list from its first linked element, and only if that
            // element is a Channel.
            switch(this)
            {
                case NORREFENContainerList _:
                case NORREFENCharsContainer _:
                case NORREFENKnob _:
                    needsSeparator = true;
                    break;
                case NORREFENOscilloscope _:
                    {
                        // Special case Oszi measurement element with multiple characteristics/channels
                        desiredRateMenuItem = new ToolStripMenuItem($"{Resources.strMnuMeasRate}{Resources.str3Dots}", null, desiredRateOsci_Click)
                        {
                            Enabled = linkedElements.Any()
                        };
                        break;
                    }
                default:
                    {   // For all other element types: look up first assigned channel
                        var element = linkedElements.FirstOrDefault() as RaceCon.Model.Signals.Channel;
                        if(element != null)
                        {
                            desiredRateMenuItem = new ToolStripMenuItem(Resources.strMnuMeasRate) { Enabled = false };

                            // A rate above -1 means an actual rate is known. Its name comes from
                            // the measuring device's configuration, and without a device the
                            // "Actual" line is skipped.
                            if(element.ActualMeasurementRate > -1)
                            {
                                var actualMeasurementRate = element.GetMeasuringDevice()?.GetDeviceConfiguration();
                                if(actualMeasurementRate != null)
                                {
                                    var selItem = new ToolStripMenuItem("Actual: " + actualMeasurementRate.GetDesiredMeasurementRateName(element.ActualMeasurementRate));

                                    desiredRateMenuItem.DropDownItems.Add(selItem);
                                    desiredRateMenuItem.DropDownItems.Add(new ToolStripSeparator());
                                }
                            }

                            // Get all available rates
                            var rates = RaceCon.Model.Signals.MeasuredSource.getAvailableMeasurementRates(linkedElements);
                            rates.Add(Resources.strOff);

                            // Each item's Tag is its position, except the appended Off entry,
                            // which gets -2. Example: three rates give tags 0, 1, 2 and Off gets
                            // -2. The item whose tag equals the element's DesiredMeasurementRate
                            // is checked, and desiredRate_Click reads the tag back.
                            var rateIndex = 0;
                            foreach(var displayRate in rates)
                            {
                                var actRateIndex = rateIndex == rates.Count - 1 ? -2 : rateIndex;
                                var selItem = new ToolStripMenuItem(displayRate, null, desiredRate_Click) { Tag = actRateIndex };
                                selItem.CheckState = actRateIndex == mMeasurementElement.DesiredMeasurementRate ? CheckState.Checked : CheckState.Unchecked;
                                desiredRateMenuItem.DropDownItems.Add(selItem);
                                desiredRateMenuItem.Enabled = true;
                                ++rateIndex;
                            }

                            mNORREFENControl.ContextMenuStrip.Items.Add(desiredRateMenuItem);
                            needsSeparator = true;
                        }
                        break;
                    }
            }

            // The Osci item joins the menu only here, after the switch.
            if(desiredRateMenuItem != null)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(desiredRateMenuItem);
                needsSeparator = true;
            }

            var removeSourcePluggedMenuItem = getRemoveSourceMenu(isSheetProtectedOrElementLocked);

            if(removeSourcePluggedMenuItem != null)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(removeSourcePluggedMenuItem);
                needsSeparator = true;
            }

            // A reset-name entry is offered only when a source is linked, editing is allowed, the
            // control shows a title or description, and that text differs from the source's title.
            if(mCurrentlyLinkedSource != null && !isSheetProtectedOrElementLocked)
            {
                if(mNORREFENControl is NORREFEN.Ixdalin.Controls.HeaderedRaceConControl ||
                    mNORREFENControl is DescribedEditableBase)
                {
                    // The null-coalescing fallback is reached only for DescribedEditableBase,
                    // which the surrounding condition guarantees.
                    var title = (mNORREFENControl as NORREFEN.Ixdalin.Controls.HeaderedRaceConControl)?.Title ?? ((DescribedEditableBase)mNORREFENControl).Description;
                    var resetName = RaceCon.Model.MeasurementElements.MeasurementElement.GetTitle(mCurrentlyLinkedSource);

                    if(resetName != title)
                    {
                        var resetItem = new ToolStripMenuItem(Resources.strResetName);
                        mNORREFENControl.ContextMenuStrip.Items.Add(resetItem);
                        needsSeparator = true;

                        resetItem.Click += (o, pm) =>
                        {
                            var numericUpDownElement = mMeasurementElement as RaceCon.Model.MeasurementElements.MeasurementNumericUpDownElement;
                            var actMeasTitle = numericUpDownElement?.Description ?? mMeasurementElement.Title;

                            // Re-checks against the model at click time, because the title may
                            // have changed since the menu opened. NumericUpDown elements reset
                            // Description, and all others reset Title. The change is pushed onto
                            // CmdStack.
                            if(!actMeasTitle.Equals(resetName))
                            {
                                RaceCon.Model.CmdValueChanged cmd;
                                if(numericUpDownElement != null)
                                {
                                    cmd = new RaceCon.Model.CmdValueChanged(numericUpDownElement, "Description", numericUpDownElement.Description, resetName);
                                }
                                else
                                {
                                    cmd = new RaceCon.Model.CmdValueChanged(mMeasurementElement, "Title", mMeasurementElement.Title, resetName);
                                }
                                RaceCon.Common.CmdStack.add(cmd);
                            }
                        };
                    }
                }
            }

            if(needsSeparator)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            // getCMItems must return at least one item, since an empty list makes the index -1 and
            // throws. A trailing separator is dropped so the menu does not end with one.
            var baseMenuItems = mMeasurementElement.getCMItems(RibbonPageType.Measurement);
            if(baseMenuItems[baseMenuItems.Count - 1].GetType() == typeof(ToolStripSeparator))
            {
                baseMenuItems.RemoveAt(baseMenuItems.Count - 1);
            }

            mNORREFENControl.ContextMenuStrip.Items.AddRange(baseMenuItems.ToArray());

            // One linked element gets a single information item. Several get a submenu with one
            // entry per element, named after the element and skipping those without information.
            // The result is shown only if it has drop-down content, and it is inserted at index 0
            // above a separator.
            if(linkedElements.Count > 0)
            {
                ToolStripMenuItem infoMenuItem;
                if(linkedElements.Count > 1)
                {
                    infoMenuItem = new ToolStripMenuItem(Resources.strChannelInformation);
                    foreach(var item in linkedElements)
                    {
                        var menuItem = GetChannelInfoItem(item.Name, item);
                        if(menuItem != null)
                        {
                            infoMenuItem.DropDownItems.Add(menuItem);
                        }
                    }
                }
                else
                {
                    infoMenuItem = GetChannelInfoItem(Resources.strChannelInformation, linkedElements[0]);
                }
                if(infoMenuItem != null && infoMenuItem.DropDownItems.Count > 0)
                {
                    mNORREFENControl.ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
                    mNORREFENControl.ContextMenuStrip.Items.Insert(0, infoMenuItem);
                }
            }
        }

        /// <summary>
        /// Returns null for a null provider or when no information is collected. Otherwise it
        /// returns an item whose drop-down hosts a ChannelInfoCtrl.
        /// </summary>
        private ToolStripMenuItem GetChannelInfoItem(string itemName, RaceCon.Model.BoxElement infoProvider)
        {
            if(infoProvider == null)
            {
                return null;
            }

            // Caps the control at three quarters of the primary screen height, for example 810
            // pixels on a 1080-pixel screen.
            var maxCtrlHeight = Convert.ToInt32(Screen.PrimaryScreen.Bounds.Height * 0.75);

            var chanInfoControl = new ChannelInfoCtrl
            {
                BackColor = ProfessionalColors.ToolStripDropDownBackground,
                AutoSize = true,
                MaximumSize = new Size(0, maxCtrlHeight)
            };
            // Widens the minimum by a scrollbar width, so a vertical scrollbar does not cover the
            // content.
            chanInfoControl.MinimumSize = new Size(chanInfoControl.Width + SystemInformation.VerticalScrollBarWidth, 0);
            var infos = InfoCollector.getInfos(infoProvider);
            if(infos == null)
            {
                return null;
            }

            chanInfoControl.UpdateChannelInfo(infos);
            // Through reflection, this sets the static non-public ArrowPadding field of
            // ToolStripDropDownMenu. Being static, the change applies to every drop-down menu in
            // the process until DropDown_Closed sets it back to zero. If the field is not found,
            // GetField returns null and SetValue throws.
            if(chanInfoControl.HasScroll)
            {
                var FieldInfo = typeof(ToolStripDropDownMenu).GetField("ArrowPadding", BindingFlags.Static | BindingFlags.NonPublic);
                FieldInfo.SetValue(null, new System.Windows.Forms.Padding(0, 0, -16, 0));
            }
            var tsMenu = new ToolStripMenuItem(itemName ?? string.Empty);
            if(chanInfoControl.HasScroll)
            {
                // The closing handler is attached only when padding was changed, so the reset is
                // paired with the change.
                tsMenu.DropDown.Closed += DropDown_Closed;
            }
            tsMenu.DropDownItems.Add(new ToolStripControlHost(chanInfoControl));

            return tsMenu;
        }

        /// <summary>
        /// Writes zero padding into the same static field on close. This value applies to every
        /// drop-down menu until it is changed again.
        /// </summary>
        private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            var FieldInfo = typeof(ToolStripDropDownMenu).GetField("ArrowPadding", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo.SetValue(null, new System.Windows.Forms.Padding(0, 0, 0, 0));
        }

        /// <summary>
        /// Base for a popup offering Add and Replace for a set of labels. Constructing an instance
        /// builds the menu and shows it at the cursor immediately, and derived classes supply the
        /// two click handlers. Disposing it disposes the strip it built.
        /// </summary>
        protected internal abstract class ContextManager : IDisposable
        {
            /// <summary>
            /// Set as the items' Name, so an override of BuildMenu can find the Add and Replace
            /// items by key.
            /// </summary>
            protected const string ReplaceMenuName = "tsiReplace";
            protected const string AddMenuName = "tsiAdd";
            protected readonly RaceCon.Model.BoxElementSet Labels;
            protected readonly NORREFENBase NorrefenBase;
            /// <summary>
            /// Named like its type. It holds the most recently built strip, which BuildMenu and
            /// Dispose dispose.
            /// </summary>
            private ContextMenuStrip ContextMenuStrip;

            protected abstract void mnuItemAdd(object sender, EventArgs e);
            protected abstract void mnuItemReplace(object sender, EventArgs e);

            protected ContextManager(NORREFENBase norrefenBase, RaceCon.Model.BoxElementSet labels)
            {
                Labels = labels;
                NorrefenBase = norrefenBase;

                // The virtual BuildMenu is called from the base constructor, so overrides run
                // before derived constructors. They can only use Labels and NorrefenBase.
                showMenuRMB();
            }

            private void showMenuRMB()
            {
                var contextMenuStrip = BuildMenu();
                contextMenuStrip.Show(Cursor.Position);
            }

            /// <summary>
            /// Disposes any previously built strip before creating a new one, so repeated builds do
            /// not leave old strips undisposed.
            /// </summary>
            protected virtual ContextMenuStrip BuildMenu()
            {
                ContextMenuStrip?.Dispose();
                ContextMenuStrip = new ContextMenuStrip();

                ToolStripItem menuItemAdd = new ToolStripMenuItem("Add", null, mnuItemAdd);
                menuItemAdd.Name = AddMenuName;

                ToolStripItem menuItemReplace = new ToolStripMenuItem("Replace", null, mnuItemReplace);
                menuItemReplace.Name = ReplaceMenuName;

                ContextMenuStrip.Items.AddRange(new[] { menuItemAdd, menuItemReplace });

                return ContextMenuStrip;
            }

            public void Dispose()
            {
                ContextMenuStrip?.Dispose();
            }
        }

        /// <summary>
        /// Ignored while InEvents is set, so parent changes made during other guarded handling
        /// produce no move command.
        /// </summary>
        private void Control_ParentChanged(object sender, EventArgs e)
        {
            if(NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            try
            {
                NORREFENMeasurementSheet.InEvents = true;
                // AllowDrop is reset to true on every parent change and turned off again only when
                // the new NORREFEN ancestor is a container list.
                mNORREFENControl.AllowDrop = true;
                // The walk starts at the parent, so this control's own Tag is never matched.
                var newParent = findMatching(mNORREFENControl.Parent);
                if(newParent != null)
                {
                    if(newParent is NORREFENContainerList)
                    {
                        mNORREFENControl.AllowDrop = false;
                    }
                    // Re-parenting the control moves the model element under the nearest NORREFEN
                    // ancestor's element, or under the sheet when there is none. The move joins
                    // the sheet transaction so it can be undone.
                    mSheet.addToTransactionList(new RaceCon.Model.CmdMoveNode(newParent.MeasurementElement, mMeasurementElement));
                }
                else
                {
                    mSheet.addToTransactionList(new RaceCon.Model.CmdMoveNode(mSheet.BoxElement, mMeasurementElement));
                }
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// The element must be a MeasurementZGChartElement, or the cast throws. Only an OK result
        /// from the modal dialog, owned by the sheet, passes the selected channels on.
        /// </summary>
        private void desiredRateOsci_Click(object sender, EventArgs e)
        {
            var element = (RaceCon.Model.MeasurementElements.MeasurementZGChartElement)mMeasurementElement;
            //Ask user for desired rate for the whole element
            using(var rateDlg = new MeasurementRateDlg(element))
            {
                if(rateDlg.ShowDialog(mSheet) != DialogResult.OK)
                {
                    return;
                }

                mSheet.CheckAndProcessRateAvailability(rateDlg.SelectedChannels);
            }
        }

        private void desiredRate_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            // Clicking the rate that is already checked does nothing.
            if(menuItem.Checked)
            {
                return;
            }
            // The tag is a rate index, or -2 for the Off entry, as set when the menu was built.
            var rateIndex = (int)menuItem.Tag;

            // The chosen rate applies to every control selected in the designer, not only the one
            // whose menu was opened.
            var selected = new List<Control>();
            foreach(Control ctrl in mSheet.Designer.SelectedControls)
            {
                selected.Add(ctrl);
                // getChilds receives the same list, so whatever it appends is scanned as well.
                ControlsHelper.getChilds<Control>(ctrl, selected);
            }

            var measElems = new HashSet<RaceCon.Model.MeasurementElements.MeasurementElement>();
            // All with an always-true predicate serves as a loop over every control. The HashSet
            // keeps each element once, even when it is reached through several controls.
            selected.All(ctrl =>
            {
                var norrefenObj = ctrl.Tag as NORREFENBase;
                if(norrefenObj != null)
                {
                    var measElem = norrefenObj.MeasurementElement;
                    if(measElem != null)
                    {
                        measElems.Add(measElem);
                    }
                }
                return true;
            });

            var measChannels = new Dictionary<RaceCon.Model.Signals.Channel, int>();
            foreach(var measElem in measElems)
            {
                var chans = measElem.enumerate().SelectMany(x => x.getLinkedElements<RaceCon.Model.Signals.Channel>());
                foreach(var chan in chans)
                {
                    // Channels shared by several elements collapse to one dictionary key, all with
                    // the same rate index.
                    measChannels[chan] = rateIndex;
                }
            }

            mSheet.CheckAndProcessRateAvailability(measChannels);
        }

        /// <summary>
        /// Disposing the control triggers this object's cleanup, so the link ends together with the
        /// control.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Unhooks every handler attached in the constructor and frees the Tag. The control can
        /// then be linked to a new NORREFENBase, and this object is no longer reachable from the
        /// control.
        /// </summary>
        protected virtual void Dispose()
        {
            // A second run changes nothing further: removing absent handlers has no effect, the
            // strip is already null and the Tag already cleared.
            mNORREFENControl.DragEnter -= Control_DragEnter;
            mNORREFENControl.DragLeave -= Control_DragLeave;
            mNORREFENControl.DragDrop -= Control_DragDrop;
            mNORREFENControl.ParentChanged -= Control_ParentChanged;
            mNORREFENControl.Disposed -= Control_Disposed;

            if(mNORREFENControl.ContextMenuStrip != null)
            {
                mNORREFENControl.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                // The strip is disposed even if it was supplied with the control rather than
                // created in the constructor.
                mNORREFENControl.ContextMenuStrip.Dispose();
                mNORREFENControl.ContextMenuStrip = null;
            }
            mNORREFENControl.Tag = null;
            MenuContextManager?.Dispose();
            MenuContextManager = null;
        }
    }
}
