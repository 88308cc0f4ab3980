/*
 * A channel reference whose name is fixed to "Hyperlink Channel". All linking behaviour is
 * inherited from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class HyperlinkChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Hyperlink Channel";
            }
        }
    }
}
