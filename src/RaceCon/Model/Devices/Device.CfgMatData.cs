using System;
using System.Linq;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    public abstract partial class Device
    {
        /// <summary>
        /// One configuration matrix of the device (a CfgMat_* characteristic): the configuration
        /// builders fill its raw values, one per entry, and Write puts them into the work page.
        /// </summary>
        public sealed class CfgMatData
        {
            private readonly CharacteristicECU mCharacteristic;

            /// <summary>The raw values, every entry starting as the init value.</summary>
            public double[] Values { get; }

            public CfgMatData(CharacteristicECU characteristic, uint initValue)
            {
                mCharacteristic = characteristic;
                Values = Enumerable.Repeat((double)initValue, Math.Max(1, (int)characteristic.Number)).ToArray();
            }

            /// <summary>Writes the values into the characteristic's work page and the device's memory image.</summary>
            public bool Write() =>
                mCharacteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, Values) && mCharacteristic.write2ECU();
        }
    }
}
