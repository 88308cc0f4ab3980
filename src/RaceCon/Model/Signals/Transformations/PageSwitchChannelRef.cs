using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Reference to the channel that switches pages, with a fixed display name.
    /// </summary>
    public sealed class PageSwitchChannelRef : BaseChannelRef
    {
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get
            {
                return "Page Switch Channel";
            }
        }
    }
}
