/*
 * A channel reference whose name is fixed to "gear channel". All linking behaviour is inherited
 * from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GearChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "gear channel";
            }
        }
    }
}
