using System;
using System.ComponentModel;

using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Allgemeine Beschreibung der möglichen Gerätebetriebszustände
    /// </summary>
    public enum DeviceState
    {
        /// <summary>
        /// Explicit numeric values; keep them stable where states are stored or compared as
        /// numbers.
        /// </summary>
        Unknown = 0,        // Ungültige Geräteinstanz 
        Registered = 1,      // Gerät registriert, Handle existiert
        Opened = 2,         // Verbindung geöffnet, Anlauf OK
        FailSafe = 3,       // Anlauffehler, Verbindung geöffnet, jedoch keine weitere Gerätekommunikation möglich
        Connected = 4,       // CCP-Session aufgebaut
        /// <summary>
        /// State while a memory transfer, DAQ recording or modal communication runs.
        /// </summary>
        Transferring = 5,  // Speichergrenze, Daq Aufzeichnung oder ModalComm. läuft
    }

    /// <summary>
    /// Art eines Ereignisses
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Explicit values keep the numbering stable if members are reordered.
        /// </summary>
        INFO = 0,
        ERROR = 1,
        STATUS = 2,
    }

    #region C#-Interfaces

    /// <summary>
    /// Genereller Beobachter einer DeviceControllerinstanz
    /// </summary>
    public interface IDeviceControllerObserver
    {
        /// <summary>
        /// Zustand device hat sich auf state geändert
        /// </summary>
        /// <param name="device">Quelle</param>
        /// <param name="state">Neuer Geräte-Zustand</param>
        void onChangedState(IDeviceController device, DeviceState state);

        /// <summary>
        /// Der Transfer-Fortschritt für device hat sich geändert (z.B. durch Kalibrierdatentransfer oder Messdatenumverteilung)
        /// </summary>
        /// <param name="device">Quelle</param>
        /// <param name="maxCount">Maximaler Fortschrittswert</param>
        /// <param name="currentCount">Aktueller Fortschrittswert</param>
        /// <param name="message">Aktuelle Transferoperation</param>
        void onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message);

        /// <summary>
        /// Das Messgerät device meldet einen Fehlercode
        /// </summary>
        /// <param name="device">Quelle</param>
        /// <param name="deviceErrorCode">Deviceerrorcode</param>
        void onError(IDeviceController device, uint deviceErrorCode);

        /// <summary>
        /// Operation in device wurde abgeschlossen
        /// </summary>
        /// <param name="device">Quelle</param>
        void OnFinish(IDeviceController device);
    }

    /// <summary>
    /// Schnittstelle mit den Diensten einer Deviceinstanz
    /// </summary>
    public interface IDeviceController
    {
        /// <summary>
        /// Gerätezustand
        /// </summary>
        DeviceState DeviceState { get; }

        /// <summary>
        /// Observer anbinden
        /// </summary>
        /// <param name="observer">Instanz die von nun an, über alle DeviceEvents informiert wird</param>
        void registerObserver(IDeviceControllerObserver observer);

        /// <summary>
        /// Observer entfernen
        /// </summary>
        /// <param name="observer">Instanz die von nun an, nicht mehr über alle DeviceEvents informiert wird</param>
        void removeObserver(IDeviceControllerObserver observer);

        /// <summary>
        /// Prüfen ob das gerät gerade Daten transferiert (z.B. Messdaten umverteilung etc)
        /// </summary>
        /// <returns>True = ja, false = nein</returns>
        bool isTransferPending();

        /// <summary>
        /// Protokollschicht der Racebox schliessen (<see cref="CcpApi_Close"/>).
        /// Kommunikationsschicht bleibt dabei vollständig erhalten, nur das Racebox-Protokoll benötigt
        /// ein neues initialisieren (<see cref="CcpApi_Init"/>).
        /// </summary>
        /// <returns>True = Erfolg, false = Fehler</returns>
        bool disconnect();
    }

    /// <summary>
    /// Schnittstelle mit den Diensten eines Messgerätes
    /// </summary>
    public interface IMeasuringDeviceController: IDeviceController
    {
        /// <summary>
        /// Synchrones Schreiben von Daten auf das Messgerät (adressbasierend ohne Access Section)
        /// </summary>
        /// <param name="buffer">Zu schreibende Daten</param>
        /// <param name="address">Messgerätespeicher-Zieladresse</param>
        /// <returns>True = Erfolg, false = Fehler</returns>
        bool writeDataSync(byte[] buffer, uint address);

        /// <summary>
        /// Synchrones Lesen von Daten im Gerätespeicher
        /// </summary>
        /// <param name="buffer">Ziel-Buffer</param>
        /// <param name="address">Adresse im Gerätespeicher</param>
        /// <param name="offset">Index in das Buffer-Array um das Arrayergebnis des Upload zu schreiben</param>
        /// <param name="length">Anzahl an Daten, die das Gerät liefert</param>
        /// <returns>True = Erfolg, false = Fehler</returns>
        bool readDataSync(byte[] buffer, uint address, uint offset = 0, int length = 0);

        /// <summary>
        /// Messdaten Umverteilung des Geräts starten
        /// </summary>
        /// <returns>True = Erfolg, false = Fehler</returns>
        bool redistributeMeasurements();

        /// <summary>
        /// Kopier-Operation CopyWork2Ref des Messgerätes ausführen.
        /// </summary>
        /// <returns>Ergebnisse der Transferoperation</returns>
        TransferResult CopyWork2Ref();

        /// <summary>
        /// Kopier-Operation CopyRef2Work des Messgerätes ausführen.
        /// </summary>
        /// <returns>Ergebnisse der Transferoperation</returns>
        TransferResult CopyRef2Work();

        /// <summary>
        /// Page Switch-Operation des Messgerätes ausführen.
        /// </summary>
        /// <param name="page">Active Cal-Page</param>
        /// <returns>Ergebnisse der Transferoperation</returns>
        TransferResult Switch2Page(DevicePage page);
    }

    /// <summary>
    /// Contract for devices whose CAL, DAQ and PGM sections can be locked. It has two paths, SAK
    /// (seed and key) and PEP (PIN administration). After a successful unlock the client is
    /// expected to call continueConnectAfterUnlock.
    /// </summary>
    public interface IProtectedDevice : IDeviceController
    {

        /// <summary>
        /// Pfad zum Seed-Datei.
        /// </summary>
        string SeedFile { get; }

        /// <summary>
        /// Wandeln eines eingegebenen Passworts in Key und Passworthash.
        /// </summary>
        /// <param name="password">Eingegebenes Passwort</param>
        /// <returns>Key und Passworthash sind im Ergebnis enthalten (<see cref="ResultUnlockBySAK"/>)</returns>
        ResultConvertPassword convertPassword(string password);

        /// <summary>
        /// Schutzstatus je Abschnitt auslesen.
        /// </summary>
        /// <returns>true = kein Fehler</returns>
        ResultGetEcuStatus getEcuStatus();

        /// <summary>
        /// Schutzstatus je Abschnitt auslesen mittels PEP.
        /// </summary>
        /// <returns>true = kein Fehler</returns>
        ResultGetEcuStatusByPEP getEcuStatusByPEP();

        /// <summary>
        /// Entsperren der Geräteschutzabschnitte.
        /// </summary>
        /// <param name="pinInfo">Eingegebenes Passwort</param>
        /// <returns>true = kein Fehler</returns>
        ResultUnlockBySAK unlockEcuSectionsBySAK(sArgumentUnlockBySAK pinInfo);

        /// <summary>
        /// Entsperren der ECU.
        /// </summary>
        /// <param name="pinInfo">Eingegebener Pin inkl. optionalem Super-PIN</param>
        /// <returns>true = kein Fehler</returns>
        ResultUnlockByPEP unlockEcuSectionsByPEP(sArgumentUnlockByPEP pinInfo);

        /// <summary>
        /// Ermittlung der (Racebox)-Features.
        /// </summary>
        /// <returns>true = kein Fehler</returns>
        ResultGetFeaturesStatusByPEP getFeaturesStatusByPEP();

        /// <summary>
        /// Ermittlung der Feature-Informationen.
        /// </summary>
        /// <param name="featureNumber">Anahl Feautures</param>
        /// <returns>true = kein Fehler</returns>
        ResultGetFeatureInfoByPEP getFeatureInfoByPEP(byte featureNumber);

        /// <summary>
        /// Freischalten eines Features.
        /// </summary>
        /// <param name="featureInfo">Eingegebener Pin inkl. Feature</param>
        /// <returns>true = kein Fehler</returns>
        ResultUnlockFeatureByPEP unlockFeatureByPEP(sArgumentUnlockFeatureByPEP featureInfo);

        /// <summary>
        /// Ändern eines PIN's.
        /// </summary>
        /// <param name="pinInfo">PIN-Info</param>
        /// <returns>true = kein Fehler</returns>
        ResultSetPinByPEP setPinByPEP(sArgumentSetPinByPEP pinInfo);

        /// <summary>
        /// Sperren von Abschnitten.
        /// </summary>
        /// <param name="sectionInfo">Abschnitt-Info</param>
        /// <returns>true = kein Fehler</returns>
        ResultLockByPEP lockEcuSectionsByPEP(sArgumentLockByPEP sectionInfo);

        /// <summary>
        /// Abfrage der PIN-Version.
        /// </summary>
        /// <returns>true = kein Fehler</returns>
        ResultGetVersionPEP getVersionPEP();

        /// <summary>
        /// Fortsetzen Connect - wurde von Client nach Unlock aufgerufen.
        /// </summary>
        void continueConnectAfterUnlock();
    }

    /// <summary>
    /// Geschützte Abschnitte
    /// </summary>
    /// <remarks>Im Header von COMBOX nachsehen !!!</remarks>
    [FlagsAttribute]
    public enum ProtSections
    {
        /// <summary>
        /// Bit values of the protection sections. CAL is the low bit here, while PEPResource puts
        /// DAQ in the low bit.
        /// </summary>
        None = 0x00,
        CAL = 0x01,
        DAQ = 0x02,
        PGM = 0x04
    }

    /// <summary>
    /// PEP resource bits. The first three match the locked bits in PEPPinState, so DAQ 0x01
    /// corresponds to DAQLocked 0x01.
    /// </summary>
    [FlagsAttribute]
    public enum PEPResource : byte
    {
        None = 0x00,
        DAQ = 0x01,
        CAL = 0x02,
        PGM = 0x04,
        SuperPin = 0x08,
        OneTimeKey = 0x10
    }

    /// <summary>
    /// The low three bits say what is locked, and bits 0x20 to 0x80 say which PIN exists. Example:
    /// 0x41 means DAQ is locked and a CAL PIN exists.
    /// </summary>
    [FlagsAttribute]
    public enum PEPPinState : uint
    {
        DAQLocked = 0x01,
        CALLocked = 0x02,
        PGMLocked = 0x04,
        SuperPinProtectingPins = 0x08,
        SuperPinExists = 0x10,
        DAQPinExists = 0x20,
        CALPinExists = 0x40,
        PGMPinExists = 0x80,
        /// <summary>
        /// 0x100 lies above byte range, which is why this enum is uint while PEPResource is a byte.
        /// </summary>
        OneTimePinActive = 0x100
    }

    /// <summary>
    /// Callback used to ask whether a physical device or the vehicle is already set up.
    /// </summary>
    public interface IAdminObserver
    {
        bool isDeviceConfigured(PhysicalPlatformSensorBox phyDevice);
        bool isVehicleConfigured();
    }

    /// <summary>
    /// Recording-Format
    /// </summary>
    public enum RecordingType
    {
        /// <summary>
        /// The Description text is the label shown to the user. The member name is the format key.
        /// </summary>
        [Description("Darab format (.bin)")]
        bin,
        [Description("Measurement data format (.dat)")]
        mdf,
    }
    #endregion
}
