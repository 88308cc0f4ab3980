/*
 * Decides, for each device kind the visitor can meet, whether an element is accepted against the
 * rule's target. Every Visit overload forwards to one private check, so all listed kinds are
 * accepted or refused by the same test.
 */
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    internal class EcuReplaceRules : TargetImportRules<Ecu>
    {
        /// <summary>
        /// Succeeds only when the element's MsiType equals that of Target, the target held by the
        /// TargetImportRules base. FromBoolean turns the comparison into the returned result.
        /// </summary>
        private ImportReturnType VisitBase(Ecu element)
        {
            return ImportReturnType.FromBoolean(element.MsiType == Target.MsiType);
        }

        /// <summary>
        /// Every overload below returns VisitBase's result unchanged, so the concrete device type
        /// only selects the overload and plays no part in the decision.
        /// </summary>
        public override ImportReturnType Visit(Ecu element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(CustomEcu element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(DeviceMS6 element)
        {
            return VisitBase(element);
        }
        public override ImportReturnType Visit(DeviceED350 element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(DeviceMCU4 element)
        {
            return VisitBase(element);
        }
        public override ImportReturnType Visit(DDU10 element)
        {
            return VisitBase(element);
        }
        public override ImportReturnType Visit(Platform element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(PlatformLogger element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(DDU9 element)
        {
            return VisitBase(element);
        }
        public override ImportReturnType Visit(PlatformSensorBox element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(DeviceCG65 element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(PlatformLoggerC80 element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(DevicePBX90OEM element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(PlatformLoggerPPM2 element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(PlatformLoggerPPM2Discover element)
        {
            return VisitBase(element);
        }

        public override ImportReturnType Visit(CASM3 element)
        {
            return VisitBase(element);
        }
    }
}
