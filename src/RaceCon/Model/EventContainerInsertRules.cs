/*
 * Accepts an event into an event container only while the resulting event count stays within the
 * Events feature count of the owning device's ECU. Otherwise the refusal carries a limit message.
 */
namespace RaceCon.Model
{
    using System;
    using System.Linq;

    using RaceCon.Model.Devices;
    using RaceCon.Model.Devices.Events;

    internal class EventContainerInsertRules : TargetImportRules<EventContainer>
    {
        public override ImportReturnType Visit(Event element)
        {
            var device = Target.getDevice();

            if (device == null)
            {
                return ImportReturnType.Error();
            }

            int number = Data.GetDirectChildrenInFinalTree(Target).OfType<Event>().Count();

            int numberL = number + 1;

            var ecu = device.ECU;
            var max = ecu?.Features.Events?.Count;

            // If the ECU or its Events feature is missing, max has no value and the import fails.
            // With 3 existing events and a limit of 4, numberL is 4 and passes.
            ImportReturnType answer = ImportReturnType.FromBoolean(numberL <= max.GetValueOrDefault() && max.HasValue);

            if (answer.IsSuccess)
            {
                return answer;
            }

            return answer.WithMessage(string.Format(App.Properties.Resources.strCannotPasteDueToLimit, element.DisplayName));
        }
    }
}
