using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The display of a DDU10: its pages are grouped in page sets (styles), one of which is active
    /// in the editor.
    /// </summary>
    public sealed class GroupDisplayDDU10 : GroupDisplay
    {
        private string mActivePageSetName = string.Empty;

        public GroupDisplayDDU10()
        {
        }

        public GroupDisplayDDU10(DDU10 device, DisplaySwitches displaySwitch)
            : base(device, DisplayTypes.DDU10, displaySwitch, new BoxElement[0])
        {
        }

        /// <summary>Name of the page set shown in the editor.</summary>
        [Browsable(false)]
        public string ActivePageSetName
        {
            get => mActivePageSetName;
            set
            {
                if (mActivePageSetName != value)
                {
                    mActivePageSetName = value ?? string.Empty;
                    changedBoxElementValueNoDB(new BoxElement[] { this });
                }
            }
        }

        /// <summary>
        /// The active page set, or the element of it that was chosen (a style or one of its pages).
        /// Setting it takes the name of the page set the element belongs to.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public BoxElement ActivePageSet
        {
            get => GetActivePageSet();
            set => ActivePageSetName = ((value as DisplayStyle) ?? value?.getParent<DisplayStyle>())?.Name ?? string.Empty;
        }

        /// <summary>The active page set; the first one when none is chosen or the chosen one is gone.</summary>
        public BoxElement GetActivePageSet() =>
            ChildElements.find<DisplayStyle>(mActivePageSetName, false) ?? getDirectBoxElement<DisplayStyle>();

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
