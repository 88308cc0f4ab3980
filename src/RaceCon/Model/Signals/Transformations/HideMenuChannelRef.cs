/*
 * A channel reference whose name is fixed to "Hide Menu Channel". All linking behaviour is
 * inherited from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class HideMenuChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Hide Menu Channel";
            }
        }
    }
}
