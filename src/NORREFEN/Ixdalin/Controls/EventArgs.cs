// Event arguments of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>Raised while the user's text is validated: the owner parses it and fills the results.</summary>
    public class EditTextEventArgs : EventArgs
    {
        /// <summary>
        /// Parse passes the same format as both request format and target format.
        /// </summary>
        public EditTextEventArgs(string editedText, ValueObjectTypes requestFormat, ValueObjectTypes targetFormat, ValueRequestTypes requestTypes = ValueRequestTypes.Default)
        {
            EditedText = editedText; RequestFormat = requestFormat; TargetFormat = targetFormat; RequestTypes = requestTypes;
        }
        public string EditedText { get; }
        public ValueObjectTypes RequestFormat { get; }
        public ValueObjectTypes TargetFormat { get; }
        public ValueRequestTypes RequestTypes { get; }
        /// <summary>
        /// This stays false until set, so an owner that handles validation has to set it for the
        /// text to count.
        /// </summary>
        public bool ParseSuccessful { get; set; }
        public double ParsedValue { get; set; }
        public double ParsedPhysicalValue { get; set; }
        public double ParsedRawValue { get; set; }
        public string ParsedTargetStringValue { get; set; }
    }

    /// <summary>Raised when a value crosses a limit; the owner cancels it or lets the constrained value through.</summary>
    public class LimitEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel starts false, so with no handler, or one that leaves it alone, the constrained
        /// value is used.
        /// </summary>
        public LimitEventArgs(ViolationType violatedType, double constraintValue) { ViolatedType = violatedType; ConstraintValue = constraintValue; }
        public ViolationType ViolatedType { get; }
        public double ConstraintValue { get; }
    }

    public class CharacteristicInfoLimitEventArgs : LimitEventArgs
    {
        /// <summary>
        /// This adds nothing to LimitEventArgs, so a handler can tell the two apart only by type.
        /// </summary>
        public CharacteristicInfoLimitEventArgs(ViolationType violatedType, double constraintValue) : base(violatedType, constraintValue) { }
    }

    /// <summary>A control asks its owner to show a message; the owner answers in Result.</summary>
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs(string mainInstruction, string content, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            MainInstruction = mainInstruction; Content = content; Buttons = buttons; Icon = icon;
        }
        public string MainInstruction { get; }
        public string Content { get; }
        public MessageBoxButtons Buttons { get; }
        public MessageBoxIcon Icon { get; }
        /// <summary>
        /// None means no one answered.
        /// </summary>
        public DialogResult Result { get; set; } = DialogResult.None;
    }

    public class CurveValueChangedEventArgs : EventArgs
    {
        public CurveValueChangedEventArgs(int x, object value, bool lastEvent) { X = x; Value = value; LastEvent = lastEvent; }
        public int X { get; }
        public object Value { get; }
        public bool LastEvent { get; }
    }

    /// <summary>The user asks to reset the value to its reference.</summary>
    public class ResetValueEventArgs : EventArgs { }

    /// <summary>The user asks to reset the increment to its default.</summary>
    public class ResetIncrementEventArgs : EventArgs { }

    public class ObjectValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The numeric controls pass doubles here, boxed as objects.
        /// </summary>
        public ObjectValueChangedEventArgs(object oldValue, object newValue, ValueObjectTypes format) { OldValue = oldValue; NewValue = newValue; Format = format; }
        public object OldValue { get; }
        public object NewValue { get; }
        public ValueObjectTypes Format { get; }
    }

    public class DoubleValueChangedEventArgs : EventArgs
    {
        public DoubleValueChangedEventArgs(double oldValue, double newValue) { OldValue = oldValue; NewValue = newValue; }
        public double OldValue { get; }
        public double NewValue { get; }
    }

    public class StringValueChangedEventArgs : EventArgs
    {
        public StringValueChangedEventArgs(string oldValue, string newValue) { OldValue = oldValue; NewValue = newValue; }
        public string OldValue { get; }
        public string NewValue { get; }
    }

    public class ChannelEventArgs : EventArgs
    {
        public ChannelEventArgs(XamlControls.Channel channel) { Channel = channel; }
        public XamlControls.Channel Channel { get; }
    }

    public class Int32EventArgs : EventArgs
    {
        /// <summary>
        /// For the hovered row, -1 means no row.
        /// </summary>
        public Int32EventArgs(int value) { Value = value; }
        public int Value { get; }
    }

    public class AxisChangingEventArgs : CancelEventArgs
    {
        public AxisChangingEventArgs(AxisTypes type) { Type = type; }
        public AxisTypes Type { get; }
    }

    public class AxisChangedEventArgs : EventArgs
    {
        public AxisChangedEventArgs(AxisTypes type, int index, object value) { Type = type; Index = index; Value = value; }
        public AxisTypes Type { get; }
        public int Index { get; }
        public object Value { get; }
    }
}
