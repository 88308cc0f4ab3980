/*
 * Gain transformation with ten power-of-two steps, from 1x to 512x. The chosen step is stored as
 * an enum and reported as text through EnumDesc, which fulfils the base class's getGainStr
 * contract.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using RaceCon.GuiLayer;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class ElectricalGainPL : ElectricalGainBase
    {
        /// <summary>
        /// Members run in ascending order, so the enum's zero value is x_1. The Description
        /// attributes hold the labels shown for each step.
        /// </summary>
        public enum GainTypePL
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
        /// Starts at x_1, the enum's zero value, which matches the DefaultValue on the Gain
        /// property.
        /// </summary>
        private GainTypePL mGain;

        public ElectricalGainPL() { }
        
        public ElectricalGainPL(Rectangle bounds) : base(bounds) { }

        public override string getGainStr()
        {
            return EnumDesc.GetDescription(mGain);
        }
        
        #region Properties

        /// <summary>
        /// DefaultValue lets XmlSerializer omit the gain when it is x_1. Every assignment passes
        /// through SetValue, tagged as a sensor-configuration change.
        /// </summary>
        [DefaultValue(GainTypePL.x_1)]
        [Browsable(false)]
        public GainTypePL Gain
        {
            get { return mGain; }
            set
            {
            SetValue(ref mGain, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion
    }
}
