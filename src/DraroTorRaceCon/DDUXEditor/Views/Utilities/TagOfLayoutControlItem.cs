/*
 * Holds a display element's name for a layout control item, set once at construction.
 */
namespace DraroTorRaceCon.DDUXEditor.Views.Utilities
{
    internal class TagOfLayoutControlItem
    {
        public string DisplayElementName;

        public TagOfLayoutControlItem(string displayElementName)
        {
            DisplayElementName = displayElementName;
        }
    }
}
