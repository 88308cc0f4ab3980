/*
 * A channel reference with the fixed name "compare channel". It adds no state of its own; linking
 * comes from BaseChannelRef.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class CompareChannelRef : BaseChannelRef
    {
        public CompareChannelRef()
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "compare channel";
            }
        }
    }
}
