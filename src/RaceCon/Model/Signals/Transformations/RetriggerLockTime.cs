/*
 * Represents the retrigger lock time block of a signal transformation chain. It holds an integer
 * setting, 1000 by default, that is stored in the sensor configuration and can be set from a
 * characteristic. When an older project loads, the block is moved 100 units down.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Serialized under the XML type name SignalRestart rather than the class name, so saved
    /// projects depend on that name.
    /// </summary>
    [XmlType("SignalRestart")]
    public sealed class RetriggerLockTime : TransformationItem
    {
        private int mRetriggerLockTime = 1000;

        public RetriggerLockTime() { }

        public RetriggerLockTime(int retriggerLockTime, Rectangle bounds)
            : base(bounds)
        {
            mRetriggerLockTime = retriggerLockTime;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Retrigger lock time"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: bounds at (40, 20) become (40, 120). The write goes through Bounds, and ret
            // reports the change.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical value is unboxed as a double and then truncated toward zero, so 999.8
            // becomes 999.
            int value = (int)(double)((ValueWP)characteristic.ValueWP).getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            AllowSignalRestart = value;
        }

        /// <summary>
        /// XmlSerializer omits a value equal to DefaultValue, so this must match the 1000 field
        /// initializer.
        /// </summary>
        [Print, DefaultValue(1000), Browsable(false)]
        public int AllowSignalRestart
        {
            get { return mRetriggerLockTime; }
            set
            {
                SetValue(ref mRetriggerLockTime, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
