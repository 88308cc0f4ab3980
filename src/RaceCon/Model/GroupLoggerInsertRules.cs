/*
 * Lets a logger group accept a logging container unless another container already records the same
 * type, with C60ECU exempt. It also caps the number of containers at the ECU's recording limit.
 */
namespace RaceCon.Model
{
    using System.Linq;

    using RaceCon.Model.Devices;

    internal sealed class GroupLoggerInsertRules : TargetImportRules<GroupLogger>
    {
        public override ImportReturnType Visit(LoggingContainer importContainer)
        {
            var children = Data.GetDirectChildrenInFinalTree(Target).OfType<LoggingContainer>();

            RecType importType = importContainer.DatFile;

            if ((importType != RecType.C60ECU)
             && children.Any(x => x.DatFile == importType))
            {
                return ImportReturnType.Error();
            }

            var ecu = (RaceCon.Common.MS6DeviceDescription.ECU)Target.GetDlp();

            // The limit defaults to 2 when the device description or its logger feature is
            // missing.
            byte allowedRecordings = ecu?.Features.Logger?.MaxRecordings ?? 2;

            if (allowedRecordings > children.Count())
            {
                return ImportReturnType.Success();
            }

            return ImportReturnType.Error();
        }
    }
}
