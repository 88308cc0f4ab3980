/*
 * A channel reference whose name is fixed to "Vehicle Speed Channel". All linking behaviour is
 * inherited from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class VehicleSpeedChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Vehicle Speed Channel";
            }
        }
    }
}
