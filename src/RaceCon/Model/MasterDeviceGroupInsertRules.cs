/*
 * Admits CCP and XCP master devices into a master device group whose parent is a Platform, as long
 * as the count of each kind in the final tree stays below that platform's limit.
 */
namespace RaceCon.Model
{
    using RaceCon.Model.Devices;

    using System.Linq;

    internal class MasterDeviceGroupInsertRules : TargetImportRules<MasterDeviceGroup>
    {
        public override ImportReturnType Visit(CCPMasterDevice element)
        {
            var pf = this.Target?.Parent as Platform;

            // An element that is itself a root of the incoming import is refused whatever the
            // count, and a null target also yields a refusal.
            return ImportReturnType.FromBoolean((pf != null) &&
                                                Data.GetDirectChildrenInFinalTree(Target).OfType<CCPMasterDevice>().Count() < pf.GetNumCCPMrDevices() &&
                                                !Data.GetIncomingRoots().Contains(element));
        }

        public override ImportReturnType Visit(XCPMasterDevice element)
        {
            var pf = this.Target?.Parent as Platform;

            return ImportReturnType.FromBoolean((pf != null) &&
                                                Data.GetDirectChildrenInFinalTree(Target).OfType<XCPMasterDevice>().Count() < pf.GetNumXCPMrDevices() &&
                                                !Data.GetIncomingRoots().Contains(element));
        }
    }
}
