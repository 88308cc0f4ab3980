/*
 * Named channel reference for a quarter-suspension power supply that can be switched on or off,
 * and it starts active. Changes to Active go through SetValue tagged with the SensorConfig part,
 * while Name changes pass no part.
 */
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    public sealed class QuarterSuspensionPowerSupply : BaseChannelRef
    {
        private string mName;
        private bool mActive = true;

        public QuarterSuspensionPowerSupply()
        {
        }

        public QuarterSuspensionPowerSupply(string name)
        {
            mName = name;
        }

        [XmlAttribute]
        public override string Name
        {
            get { return mName; }
            set { SetValue(ref mName, value); }
        }

        [XmlAttribute]
        public bool Active
        {
            get { return mActive; }
            set { SetValue(ref mActive, value, DeviceConfigPart.SensorConfig); }
        }
    }
}
