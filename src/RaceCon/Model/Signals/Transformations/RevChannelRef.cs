/*
 * A channel reference whose name is fixed to "rev channel". All linking behaviour is inherited
 * from BaseChannelRef.
 */
namespace RaceCon.Model.Signals.Transformations
{
    using System.ComponentModel;
    using System.Xml.Serialization;


    public sealed class RevChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "rev channel";
            }
        }
    }
}
