using RaceCon.Model;

namespace RaceCon.Core.ChangeTrackerService
{
    /// <summary>
    /// Tiefgehende Veränderung in der Geräteconfiguration wird festgestellt und dem Model übermittelt, um beim Nutzer immer aktuell zu bleiben.
    /// </summary>
    public interface IChangeTrackerService
    {
        /// <summary>
        /// Called when idle so accumulated changes can be checked.
        /// </summary>
        void onIdle();
        /// <summary>
        /// The parts passed in name which areas of the device configuration changed.
        /// </summary>
        void configurationChanged(DeviceConfigPart configParts);
    }
}
