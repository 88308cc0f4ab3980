/*
 * Holds the LVDT excitation settings: supply voltage (3, 5 or 10 V) and frequency (2.5, 5 or 10
 * kHz). Both are stored as enums whose Description attributes carry the labels. Each change is
 * reported through SetValue as a sensor-configuration change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using NORREFEN.A2L;

using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// XmlType sets the serialized type name to LVDTGain, which differs from the class name, so the
    /// XML keeps that name regardless of the class name.
    /// </summary>
    [Serializable, XmlType("LVDTGain")]
    public sealed class LVDTProps : TransformationItem
    {
        public enum LVDTVoltageType
        {
            [Description("3 V")]
            _3V,
            [Description("5 V")]
            _5V,
            [Description("10 V")]
            _10V
        }

        public enum LVDTFreqType
        {
            [Description("2.5 kHz")]
            _2_5kHz,
            [Description("5 kHz")]
            _5kHz,
            [Description("10 kHz")]
            _10kHz
        }

        public enum LVDTGainType
        {
            [Description("1x")]
            x_1,
            [Description("2x")]
            x_2,
            [Description("4x")]
            x_4,
            [Description("8x")]
            x_8,
            [Description("16x")]
            x_16,
            [Description("32x")]
            x_32,
            [Description("64x")]
            x_64,
            [Description("128x")]
            x_128,
            [Description("256x")]
            x_256,
            [Description("512x")]
            x_512
        }
        
        /// <summary>
        /// Voltage starts at _3V, the enum's zero value, and frequency is explicitly set to _5kHz.
        /// Both match the DefaultValue attributes on their properties, so a new item writes neither
        /// to XML.
        /// </summary>
        private LVDTVoltageType mVoltage;
        private LVDTFreqType mFreq = LVDTFreqType._5kHz;

        public LVDTProps() { }
        
        public LVDTProps(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "LVDT properties"; }
        }


        [DefaultValue(LVDTVoltageType._3V)]
        [Browsable(false)]
        public LVDTVoltageType Voltage
        {
            get { return mVoltage; }
            set
            {
                SetValue(ref mVoltage, value, DeviceConfigPart.SensorConfig);
            }
        }

        
        /// <summary>
        /// The frequency default is the middle enum member rather than the first, which is why its
        /// field needs an explicit initialiser.
        /// </summary>
        [DefaultValue(LVDTFreqType._5kHz)]
        [Browsable(false)]
        public LVDTFreqType Freq
        {
            get { return mFreq; }
            set
            {
                SetValue(ref mFreq, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion
    }
}
