/*
 * Holds one adjustment offset, which is either an explicit number or a variable reference, and
 * updates it from a characteristic's physical value. Every assignment through OffsetValue
 * initializes the reference against this item under the key "OffsetValue" before SetValue stores
 * it as a sensor configuration change. Older projects get their box moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Core.Variables;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class AdjustmentOffset : TransformationItem
    {
        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            double newValue = (double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null);
            // Assigning a double here depends on an implicit conversion to
            // ValueOrVariableReference, and the value then passes through the setter.
            OffsetValue = newValue;
        }

        private ValueOrVariableReference mOffsetValue;
        private const string OffsetValueIdentifier = "OffsetValue";

        public AdjustmentOffset()
        {
            // A new item starts with the explicit value 0.
            mOffsetValue = ValueOrVariableReference.ExplicitValue(0);
        }
        public AdjustmentOffset(ValueOrVariableReference offsetValue, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            // The constructor stores the reference directly, so EnsureInitialized is not called on
            // this path.
            mOffsetValue = offsetValue;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Adjustment value";
            }
        }

        [Browsable(false)]
        [Print]
        [DefaultValue(0.0)]
        public ValueOrVariableReference OffsetValue
        {
            get
            {
                return mOffsetValue;
            }
            set
            {
                // The reference is bound to this owner and identifier before it is stored.
                value.EnsureInitialized(this, OffsetValueIdentifier);
                SetValue(ref mOffsetValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down and sets the result to true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
