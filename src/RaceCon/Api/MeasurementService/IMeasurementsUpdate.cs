/*
 * One stream update carrying metadata, a measurement list, or both; either may be null.
 */
namespace RaceCon.Api.MeasurementService
{
    public interface IMeasurementsUpdate
    {
        IMeasurementsMetadata Metadata { get; }
        IMeasurementList MeasurementList { get; }
    }
}
