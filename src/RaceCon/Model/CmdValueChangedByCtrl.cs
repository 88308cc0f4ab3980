using RaceCon.Common;
using RaceCon.GuiLayer.Measurement;

namespace RaceCon.Model
{
    /// <summary>
    /// A property of a measurement element (or of a chart measurement) changed on its control in
    /// the measurement page designer. The control has already set the new value; execute and undo
    /// set the value through the control's setter and show it on the control again.
    /// </summary>
    internal sealed class CmdValueChangedByCtrl : CmdBase
    {
        internal readonly NORREFENBase mBridge;
        internal readonly object mTarget;
        internal readonly string mPropertyName;
        internal readonly object mNewValue;
        internal readonly object mOldValue;

        public CmdValueChangedByCtrl(NORREFENBase bridge, object target, string propertyName, object newValue, object oldValue)
            : base(null)
        {
            mBridge = bridge;
            mTarget = target;
            mPropertyName = propertyName;
            mNewValue = newValue;
            mOldValue = oldValue;
        }

        public override string Description =>
            base.Description ?? string.Format(App.Properties.Resources.strValueChanged,
                (mTarget as BoxElement)?.Name ?? mTarget?.ToString(), mPropertyName, mOldValue, mNewValue);

        public override void Execute()
        {
            setValue(mNewValue);
        }

        public override void Undo()
        {
            setValue(mOldValue);
        }

        private void setValue(object value)
        {
            object previous = null;
            if (mBridge.setProperty(mTarget, mPropertyName, value, ref previous))
            {
                mBridge.TrySetPropertiesCtrl();
            }
        }
    }
}
