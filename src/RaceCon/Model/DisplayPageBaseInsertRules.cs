/*
 * Controls which display elements a display page accepts, depending on whether the page lies under
 * a DDU10 display group.
 */
namespace RaceCon.Model
{
    using RaceCon.Model.Devices;

    internal class DisplayPageBaseInsertRules : TargetImportRules<DisplayPageBase>
    {
        public override ImportReturnType Visit(DisplayElements.DDUXElement element)
        {
            GroupDisplayDDU10 parentDDU10 = this.Target.getParent<GroupDisplayDDU10>();

            // DDUX elements need a DDU10 ancestor, and a GroupDisplayCASM3 ancestor is refused
            // even though it passes the null check.
            return ImportReturnType.FromBoolean((parentDDU10 != null) && !(parentDDU10 is GroupDisplayCASM3));
        }

        public override ImportReturnType Visit(DisplayElements.DDUXAlarmElement element)
        {
            return ImportReturnType.Error();
        }

        public override ImportReturnType Visit(DisplayElements.XmlDisplayElementBase element)
        {
            // This is the reverse rule: generic XML elements fit only pages with no DDU10
            // ancestor.
            return ImportReturnType.FromBoolean(this.Target.getParent<GroupDisplayDDU10>() == null);
        }
    }
}
