/*
 * A channel reference whose name is fixed to "Key Up Channel". All linking behaviour is inherited
 * from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class KeyUpChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Key Up Channel";
            }
        }
    }
}
