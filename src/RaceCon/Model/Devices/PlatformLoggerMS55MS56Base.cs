/*
 * Shared base for the MS5.5 and MS5.6 loggers. Both constructors set the type name and a common
 * default address. On delete it also deletes the vehicle's direct MS55/MS56 ECU device. On project
 * load it wraps loose logging containers in a logger group for older projects, and it assigns a
 * device part GUID when none is stored, sharing it with the engine controller.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using App.Properties;

    using log4net;

    using RaceCon.Common;
    using RaceCon.Common.Licensing;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;


    public abstract class PlatformLoggerMS55MS56Base : PlatformLogger {

        /// <summary>
        /// Default address shared by both MS5.5 and MS5.6 loggers.
        /// </summary>
        private const string DEFAULT_IP = "10.10.0.206";

        #region constructors
        private protected PlatformLoggerMS55MS56Base(DevicePids pid, string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, Guid devicePartGuid, string pathToStaticFiles)
        : base(pid, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, devicePartGuid, pathToStaticFiles) {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;
        }

        protected PlatformLoggerMS55MS56Base() {
            mName = getTypeName();
            mIPAddress = DEFAULT_IP;
        }
        #endregion

        /// <summary>
        /// Sealed, so every subclass deletes the ECU together with the logger. The ECU's own delete
        /// commands are added first.
        /// </summary>
        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElement.BoxElementList selectedElements) {
            DeviceMS55MS56Base ecu = getVehicle().getDirectBoxElement<DeviceMS55MS56Base>();
            if ( ecu != null && !selectedElements.Contains(ecu) ) {
                ecu.addCommandsOnDelete(commandList, selectedElements);
                // Marks the ECU as selected so it is not handled twice in the same delete.
                selectedElements.Add(ecu);
            }

            base.addCommandsOnDelete(commandList, selectedElements);
        }

        public override Image getImageRibbonLarge() {
            return Resources.rcfl_device_c55_up_32px;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            bool retVal = false;
            // Projects older than mRCVersion2_5_0_300 that have no logger group get one. The null
            // check stops a second group from being added on a later load.
            if ( versionLastWritten < mRCVersion2_5_0_300 && getDirectBoxElement<GroupLogger>() == null ) {
                BoxElement loggerElement = new GroupLogger();
                loggerElement.Id = BoxElement.getNewId();

                List<LoggingContainer> children = getDirectBoxElementList<LoggingContainer>();
                // Each logging container is moved under the new group and removed from this
                // logger's own children.
                foreach ( LoggingContainer child in children ) {
                    child.Parent = loggerElement;
                    loggerElement.ChildElements.Add(child);
                    mChildElements.Remove(child);
                }

                // The group is linked to this logger and added last among its children.
                loggerElement.Parent = this;
                mChildElements.Add(loggerElement);

                retVal = true;
            }

            // An empty GUID means none was stored. A new one goes to this logger and, if the
            // engine controller is a Device, to it as well, so both share one device part GUID.
            if ( DevicePartGuid == Guid.Empty ) {
                Guid devicePartGuid = Guid.NewGuid();
                DevicePartGuid = devicePartGuid;

                Device device = getVehicle().GetEngineController() as Device;
                if ( device != null ) {
                    device.DevicePartGuid = devicePartGuid;
                }

                retVal = true;
            }

            // The base call is evaluated first, so its checks always run; the result is true if
            // either step changed the project.
            return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || retVal;
        }
    }
}
