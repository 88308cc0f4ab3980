using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// A channel reference whose name is fixed to "Yaw Rate Channel". All linking behaviour is
    /// inherited from BaseChannelRef.
    /// </summary>
    public sealed class YawRateChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Yaw Rate Channel";
            }
        }
    }
}
