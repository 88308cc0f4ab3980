/*
 * Describes one characteristic of a named device. It has flags for its kind, decimal places for
 * its values and for each axis, an ASCII text, and its values with X and Y axis values.
 */
using RaceCon.Common;
using System.Text;

namespace RaceCon.Api.CharacteristicService
{
    public interface ICharacteristic
    {
        string DeviceName { get; }
        string CharacteristicName { get;  }
        uint DecimalPlaces { get; }
        uint DecimalPlacesXAxis { get; }
        uint DecimalPlacesYAxis { get; }
        bool IsValue { get; }
        bool IsAscii { get; }
        bool IsValBlk { get; }
        bool IsMap { get; }
        bool IsCurve { get; }
        string Ascii { get;  }
        CharacteristicValues Values { get; }
        CharacteristicValues XAxis { get; }
        CharacteristicValues YAxis { get; }
    }
}
