namespace RaceCon.Api.CharacteristicService;

/// <summary>Represents the parameters necessary for the setting up the characteristic client</summary>
/// <param name="DeviceName">Name of the device to subscribe the characteristic to</param>
/// <param name="CharacteristicName">Name of the characteristic to subscribe to</param>
public record SetParameters(string DeviceName, string CharacteristicName);
