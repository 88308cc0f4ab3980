/*
 * Offset transformation that chooses between a unipolar 0..5000 mV and a bipolar -5000..5000 mV
 * raw range. The static helpers map an enum value to its limits, and the instance overrides apply
 * them to the stored choice. Changing the offset outside deserialization makes every measurement
 * source under the parent pin refresh its PWM output source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using RaceCon.GuiLayer;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class ElectricalOffsetPL : ElectricalOffsetBase
    {
        public enum ElectricalOffsetTypePL
        {
            [Description("0..5000 mV")]
            _5_V,
            [Description("-5000..5000 mV")]
            _10_V
        }

        /// <summary>
        /// Only _10_V gives a negative minimum (-5000); any other value, including _5_V, gives 0.
        /// The maximum is 5000 for every choice, so _5_V yields 0..5000 and _10_V yields
        /// -5000..5000.
        /// </summary>
        public static double getRawMin(ElectricalOffsetTypePL offsetType) => (offsetType==ElectricalOffsetTypePL._10_V) ? -5000 : 0;
        public static double getRawMax(ElectricalOffsetTypePL offsetType) => 5000;

        private ElectricalOffsetTypePL mOffset;

        public ElectricalOffsetPL() { }
        
        public ElectricalOffsetPL(Rectangle bounds) : base(bounds) { }

        public override string getOffsetStr()
        {
            return EnumDesc.GetDescription(mOffset);
        }
        public override double getRawMin()
        {
            return getRawMin(mOffset);
        }
        public override double getRawMax()
        {
            return getRawMax(mOffset);
        }

        #region Properties

        [DefaultValue(ElectricalOffsetTypePL._5_V)]
        [Browsable(false)]
        public ElectricalOffsetTypePL Offset
        {
            get { return mOffset; }
            set
            {
                SetValue(ref mOffset, value, DeviceConfigPart.SensorConfig);

                // Skipped while IsDeserializing is set, so loading a project restores the value
                // without touching the measurement sources. Otherwise, once the new value is
                // stored, each MeasurementSource under the parent Pin updates its PWM output
                // source for the raw channel type.
                if (!IsDeserializing)
                {
                    Pin pin = this.getParent<Pin>();
                    List<MeasurementSource> measSources = pin.getBoxElementList<MeasurementSource>();
                    foreach (MeasurementSource measSource in measSources)
                    {
                        measSource.updatePWMOutSource(ChannelType.Raw);
                    }
                }
            }
        }

        #endregion
    }
}
