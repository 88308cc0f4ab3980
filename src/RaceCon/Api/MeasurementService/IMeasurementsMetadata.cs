/*
 * Carries the list infos delivered in one metadata update.
 */
using System.Collections.Generic;

namespace RaceCon.Api.MeasurementService
{
    public interface IMeasurementsMetadata
    {
        IEnumerable<IMeasurementListInfo> MeasurementListInfos { get; }
    }
}
