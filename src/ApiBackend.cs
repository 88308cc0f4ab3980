using RaceCon.Api.CharacteristicService;
using RaceCon.Api.MeasurementService;

/// <summary>Holds all information needed to set up the API server</summary>
/// <param name="CharacteristicsServiceBackend">The backend that can create new characteristics</param>
/// <param name="MeasurementServiceBackend">The backend that can create new measurements</param>
public record ApiBackend(
    ICharacteristicClient CharacteristicsServiceBackend,
    IMeasurementClient MeasurementServiceBackend);
