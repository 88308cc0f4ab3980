using static RaceCon.Model.BoxElement;
using RaceCon.Model.Devices;

namespace RaceCon.Core.CharacteristicConfigurationService
{
    public interface ICharacteristicConfigurationService
    {
        /// <summary>
        /// Darstellung der einzelnen Messparameter in eine Datei fuer den Transfer auf die Box. 
        /// </summary>
        bool createConfiguration(out bool downloadWillFormatPartition, bool onlyForChecksums = true);

        /// <summary>
        /// Either argument may be left null.
        /// </summary>
        void SetTelemetryConfig(BoxElementList chars = null, TelemetryFM40 tm = null);
    }
}
