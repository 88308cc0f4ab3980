/*
 * Holds the flag that turns the adjustment on or off. Outside deserialization, a real change to
 * the flag makes sure the parent analog input source has a calibration index. If the index is
 * still unset, the setter takes the next free one from the platform, then raises the value change
 * and the sensor configuration change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

using RaceCon.Licensing;
using RaceCon.Model.Devices;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class AdjustmentOffsetSwitch : TransformationItem
    {
        private bool mAdjustmentOffset;

        public AdjustmentOffsetSwitch()
        { }

        public AdjustmentOffsetSwitch(bool adjustmentOffset, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            mAdjustmentOffset = adjustmentOffset;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Adjustment switch"; }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        [Print("Use adjustment")]
        public bool AdjustmentOffset
        {
            get { return mAdjustmentOffset; }
            set
            {
                // A repeated value returns before any index allocation or notification.
                if (value == mAdjustmentOffset)
                    return;
                mAdjustmentOffset = value;
                // While the item is being deserialized, only the field is set, so loading never
                // allocates indices or raises changes.
                if (IsDeserializing)
                    return;
                AnalogInputSource ais = getParent<AnalogInputSource>();
                // UInt16.MaxValue marks "no calibration index yet". An index is assigned only when
                // the device is a Platform, and this happens for both true and false.
                if (ais != null && ais.CalibIndex == UInt16.MaxValue)
                {
                    if (getDevice() is Platform platform)
                        ais.CalibIndex = platform.getNextFreeCalibrationIndex();
                }
                changedBoxElementValue(this);
                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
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
