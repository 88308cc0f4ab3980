/*
 * A channel reference whose name is fixed to "Show Menu Channel". All linking behaviour is
 * inherited from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ShowMenuChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Show Menu Channel";
            }
        }
    }
}
