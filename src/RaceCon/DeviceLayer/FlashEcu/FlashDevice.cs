using System;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.DeviceLayer.FlashEcu
{
    /// <summary>
    /// The device the flash dialogs work on when flashing from the menu, without a device of the
    /// project: it names the device type whose archives and rules apply (null where the archive
    /// decides) and keeps the name and configuration files the dialogs set.
    /// </summary>
    public sealed class FlashDevice : BoxElement, IDeviceA2LBased
    {
        public FlashDevice()
            : this(null)
        {
        }

        public FlashDevice(Type deviceType)
        {
            DeviceType = deviceType;
        }

        public Type DeviceType { get; }

        public override string Name
        {
            get;
            set;
        }

        public string[] FlashConfigFileNames { get; set; }

        /// <summary>A flash target from the menu has no description file.</summary>
        public string A2LFile => null;

        /// <summary>Nothing is imported into a flash target from the menu.</summary>
        public bool initializeFromImport(string eccFile, string[] binFiles, string errorTextFile, bool copyFromImport) => false;

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }
    }
}
