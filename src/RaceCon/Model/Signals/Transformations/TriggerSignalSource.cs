/*
 * Channel reference shown under the name Signal source.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// XmlType sets the serialized type name to TriggerSourceChannelRef, which differs from the
    /// class name.
    /// </summary>
    [XmlType("TriggerSourceChannelRef"), Serializable]
    public sealed class TriggerSignalSource : ChannelRef
    {
        public TriggerSignalSource()
        {
        }

        public TriggerSignalSource(Channel signalSource) : base(signalSource)
        {
        }
        
        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return  "Signal source"; } }

        #endregion
    }
}
