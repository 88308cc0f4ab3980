/*
 * Speed channel reference shown under the name Speed source. Channel is re-exposed for printed
 * exports and kept out of XML through this property.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Serialized under the type name TriggerSpeedInput rather than the class name.
    /// </summary>
    [XmlType("TriggerSpeedInput"), Serializable]
    public sealed class TriggerSpeedSource : SpeedChannelRef
    {
        public TriggerSpeedSource()
        {
        }

        public TriggerSpeedSource(Channel speedInput) : base(speedInput)
        {
        }
        
        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return "Speed source"; } }

        
        // show property in db export
        [Print]
        [XmlIgnore]
        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; }
        }

        #endregion
    }
}
