/*
 * Base class for every device. It holds the data read from the device's description (A2L) file, a
 * memory image of its calibration pages, the communication controller and the connection state. A
 * description is read through CreateA2LProxy in the file constructor or in RebuildA2LRefs, and its
 * memory segments then define the layout of DeviceMemory. Hex or data files fill that layout, and
 * copyFileToLocalStore keeps every file relative to the project's expanded files.
 * recreateResources builds the controller from the description's configuration and from the
 * segments already in DeviceMemory. The controller reports back through the observer callbacks,
 * which update the connection state and refresh the element. Page, upload and download operations
 * go first to a connected device and only then to the local image, and recording limits come from
 * system constants with layered fallbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Core.ChangeTrackerService;
using RaceCon.Core.CharacteristicConfigurationService;
using RaceCon.Core.ConfigSyncChecker;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.Core.ProgramArchive;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    using A2LAnnotation = RaceCon.A2L.A2LAnnotation;
    using A2LAxisDescription = RaceCon.A2L.A2LAxisDescription;
    using A2LCharacteristic = RaceCon.A2L.A2LCharacteristic;
    using A2LCompuMethod = RaceCon.A2L.A2LCompuMethod;

    /// <summary>
    /// Base class of every device of a vehicle (control units, loggers, displays, master devices):
    /// its description files, its calibration memory, its communication controller and the state
    /// of the connection to it.
    /// </summary>
    public abstract partial class Device : BoxElement, IDevice, IDeviceControllerObserver, IDisposable, IImportElement, ISystemOverviewElement
    {
        /// <summary>
        /// Hardware type ids written to the logger's ECU_TYPE characteristic.
        /// </summary>
        public enum HexIds : ushort
        {
            /// <summary>
            /// HEXID_NONE is 0, the default of the enum, so a HexIds field that was never assigned
            /// reads as none.
            /// </summary>
            HEXID_NONE = 0,
            HEXID_MS31 = 0x31,
            HEXID_MS40 = 0x40,
            HEXID_MS50 = 0x50,
            HEXID_MS51 = 0x51,
            HEXID_MS52 = 0x52,
            HEXID_MS55 = 0x55,
        }

        /// <summary>
        /// Result of comparing the device's pages with the local data.
        /// </summary>
        public enum ConfigurationState
        {
            /// <summary>
            /// The Upload, Download and Synchronize methods of this class return only Synchronous
            /// or ConnectionFailed.
            /// </summary>
            Ok,
            Synchronous,
            SyncRequired,
            ConnectionFailed,
        }

        /// <summary>
        /// Actions pending for the device on the next synchronization.
        /// </summary>
        [Flags]
        public enum DeviceActions
        {
            /// <summary>
            /// The values are single bits that can be combined. DownloadActionMask is 3, so
            /// (mDeviceActions &amp; DownloadActionMask) != None is true when Synchronize, Download
            /// or both are pending.
            /// </summary>
            None = 0,
            Synchronize = 1,
            Download = 2,
            DownloadActionMask = Synchronize | Download,
        }

        //----------------------------------------------------------
        //----- system constant names used for the data logging limits
        //----------------------------------------------------------
        private protected const string mStrSYS_LDL_REV_MAX = "SYS_LDL_REV_MAX";
        private protected const string mStrSYS_LDL_REV_MEAN = "SYS_LDL_REV_MEAN";
        private protected const string mStrSYS_LDL_NR_SYNCROS_PER_REV = "SYS_LDL_NR_SYNCROS_PER_REV";
        private protected const string mStrSYS_LDL_NR_CHANNELS_SYNC_MAX = "SYS_LDL_NR_CHANNELS_SYNC_MAX";
        private protected const string mStrSYS_LDL_NR_CHANNELS_MAX = "SYS_LDL_NR_CHANNELS_MAX";
        private protected const string mStrSYS_LDL_DATARATE_MAX = "SYS_LDL_DATARATE_MAX";
        /// <summary>
        /// getDataLoggingSysConstantID appends the rate's enum name to this prefix. For example,
        /// Rate_10_ms gives SYS_LDL_NR_CHANNELS_Rate_10_ms, which is looked up among the
        /// description's constants.
        /// </summary>
        private protected const string mStrSYS_LDL_PREFIX = "SYS_LDL_NR_CHANNELS_";
        /// <summary>
        /// These are the last fallbacks of GetSystemConstant, used when neither the description nor
        /// GetDefaultSystemConstants names the constant. MeanEngineSpeed uses the mean value, so it
        /// is 6000 for a device without either source.
        /// </summary>
        protected const double SYS_LDL_REV_MAX = 8000;
        protected const double SYS_LDL_REV_MEAN = 6000;

        /// <summary>Sink of progress messages of long running device operations.</summary>
        public static readonly ProgressNotifier ProgressNotifier = new ProgressNotifier();

        //----------------------------------------------------------
        //----- data members
        //----------------------------------------------------------
        protected string mName = string.Empty;
        protected string mIPAddress = string.Empty;
        protected string mA2lFilename = string.Empty;
        protected string mHexFilename = string.Empty;
        protected string mSeedFilename = string.Empty;
        /// <summary>
        /// The type starts as UK until a constructor or the MsiType setter gives the device its
        /// PID. This PID also drives BuildDeviceAddress and getRecordingPID.
        /// </summary>
        protected DevicePids mMsiType = DevicePids.UK;
        protected A2LAddressCalcType mCCPAddressCalcType;
        protected MediaTypes mCurrentMeasuringMedia;
        /// <summary>
        /// This holds the pending DeviceActions bits as a plain field. Nothing in this class raises
        /// a change notification when it is set.
        /// </summary>
        protected internal DeviceActions mDeviceActions;
        /// <summary>
        /// This is null until a description is read. Members here use ?. on it, while the public
        /// A2LDataProvider property hands out a new empty provider instead of null.
        /// </summary>
        protected A2LDataProvider mA2LDataProvider;
        /// <summary>
        /// The copy constructor gives a copy its own Clone of this image instead of sharing the
        /// same object. RebuildA2LRefs reshapes it from the description's segments.
        /// </summary>
        protected DeviceMemory mDeviceMemory = new DeviceMemory();
        /// <summary>
        /// This field is assigned only through the DeviceController property setter, so observer
        /// registration and the DeviceControllerChanged event always follow a change.
        /// </summary>
        private MeasuringDeviceController mDeviceController;
        /// <summary>
        /// The state starts Offline and changes only through setConnState. That method refreshes
        /// the element only when the value actually differs.
        /// </summary>
        private ConnectionState mConnectionState = ConnectionState.Offline;
        /// <summary>
        /// SwitchPage changes this only after a connected device has accepted the switch. An
        /// offline device switches locally.
        /// </summary>
        private DevicePage mActivePage = DevicePage.RefPage;
        /// <summary>
        /// getAuthoritySystem creates this on first use and keeps it from then on.
        /// </summary>
        private AuthoritySystem mAuthoritySystem;
        private Point mScreenLocation;
        /// <summary>
        /// This dictionary is passed to every controller that createCommunicationControllers
        /// builds. addMeasurement and removeMeasurement edit it and then ask the current controller
        /// to redistribute.
        /// </summary>
        private readonly MeasurementRefDict mMeasurementDict = new MeasurementRefDict();

        protected Device()
        {
        }

        private protected Device(bool doNotCreateId) : base(doNotCreateId)
        {
        }

        /// <summary>
        /// Copy constructor: the copy gets the files and settings, not the connection.
        /// </summary>
        private protected Device(Device device) : base(device)
        {
            mName = device.mName;
            mIPAddress = device.mIPAddress;
            mA2lFilename = device.mA2lFilename;
            mHexFilename = device.mHexFilename;
            mSeedFilename = device.mSeedFilename;
            mMsiType = device.mMsiType;
            mCCPAddressCalcType = device.mCCPAddressCalcType;
            mCurrentMeasuringMedia = device.mCurrentMeasuringMedia;
            // The description data is shared with the source device by reference, while the memory
            // image is cloned. The copy gets no controller, connection state, measurements,
            // DevicePath, screen location or direction; those keep their defaults.
            mA2LDataProvider = device.mA2LDataProvider;
            mDeviceMemory = (DeviceMemory)device.mDeviceMemory.Clone();
            DevicePartGuid = device.DevicePartGuid;
            PasswordDAQ = device.PasswordDAQ;
            PasswordCAL = device.PasswordCAL;
            PasswordPGM = device.PasswordPGM;
        }

        /// <summary>
        /// Creates a device from its description file; the file is copied into the project's store.
        /// </summary>
        private protected Device(DevicePids pid, string name, string a2lFilename, string hexFilename, Guid devicePartGuid)
        {
            mMsiType = pid;
            mName = name;
            DevicePartGuid = devicePartGuid;
            if (!string.IsNullOrEmpty(a2lFilename))
            {
                // The provider has to exist before synchronizeFromMemSegs, which shapes the memory
                // image from its MemorySegments. CreateA2LProxy throws A2LException if the file
                // cannot be read.
                mA2LDataProvider = CreateA2LProxy(a2lFilename, DeviceConfigurationType.All, name, A2LContent.All);
                // With overwrite false, a file of the same name already in the store is kept and
                // its relative path is returned. Without a box, or without expanded files, the
                // path is kept as given.
                mA2lFilename = copyFileToLocalStore(a2lFilename, false);
                // IsPPM1 is virtual, so a derived override decides the addressing here even though
                // the derived constructor's body has not run yet.
                mDeviceMemory.synchronizeFromMemSegs(mA2LDataProvider.MemorySegments, (byte)pid, IsPPM1());
            }
            if (!string.IsNullOrEmpty(hexFilename))
            {
                // The hex data is loaded after the segments from the description, when there is
                // one, so the data is read into the layout the description defined.
                mDeviceMemory.initializeFromData(hexFilename);
                mHexFilename = copyFileToLocalStore(hexFilename, false);
            }
        }

        #region description files

        [Browsable(false)]
        public override string Name
        {
            get => mName;
            set
            {
                // Equal names skip SetValue altogether, so re-entering the same name produces no
                // change notification.
                if (mName != value)
                {
                    SetValue(ref mName, value, true);
                }
            }
        }

        /// <summary>Description (A2L) file of the device, relative to the project's expanded files.</summary>
        [Browsable(false)]
        public virtual string A2LFile
        {
            // Unlike Name, this setter stores the path without notification, and so does the
            // SeedFile setter. The value is relative to the expanded files, as
            // copyFileToLocalStore returns it.
            get => mA2lFilename;
            set => mA2lFilename = value;
        }

        [Browsable(false)]
        public virtual string SeedFile
        {
            get => mSeedFilename;
            set => mSeedFilename = value;
        }

        /// <summary>
        /// Asks for the seed file that unlocks the device, copies it into the project's store and
        /// sets it as the device's seed file, as one change that can be undone.
        /// </summary>
        public void queryAndGetSeed()
        {
            OpenFileDialog dlg = ApplicationPaths.GetOpenFileDlg();
            dlg.Title = Resources.strSelectSeed;
            dlg.Filter = Resources.strSeedFileFilter;
            dlg.CheckFileExists = true;
            // The dialog opens in the folder of the last chosen configuration file, and a
            // successful choice updates that folder for the next dialog.
            dlg.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
            if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
            {
                ApplicationPaths.AppLastConfigFilePath = dlg.FileName;
                // The file is copied into the store with overwrite on before the command is
                // pushed. The command records the old and new path under the property name
                // "SeedFile", so undo restores the old path.
                CmdStack.add(new CmdValueChanged(this, "SeedFile", SeedFile, copyFileToLocalStore(dlg.FileName)));
            }
        }

        /// <summary>Groups the devices created from one program archive.</summary>
        [Browsable(false)]
        public Guid DevicePartGuid { get; set; }

        /// <summary>Folder of the device's description below "DLP" in the expanded files.</summary>
        [Browsable(false)]
        public Guid DevicePath { get; set; }

        [Browsable(false)]
        public bool OverrideProgramArchiveFileUsageRules { get; set; }

        /// <summary>
        /// The three passwords are plain uint values. The copy constructor carries them over to a
        /// copy.
        /// </summary>
        [Browsable(false)]
        public uint PasswordDAQ { get; set; }

        [Browsable(false)]
        public uint PasswordCAL { get; set; }

        [Browsable(false)]
        public uint PasswordPGM { get; set; }

        /// <summary>The data of the device's description; one with no description until an A2L is read.</summary>
        [XmlIgnore, Browsable(false)]
        public A2LDataProvider A2LDataProvider => mA2LDataProvider ?? new A2LDataProvider();

        /// <summary>
        /// This returns the image itself, not a copy, so callers change the device's pages
        /// directly.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public DeviceMemory DeviceMemory => mDeviceMemory;

        /// <summary>Device description read from the program archive.</summary>
        [Browsable(false)]
        public virtual MS6DeviceDescription.ECU ECU { get; set; }

        /// <summary>
        /// This is empty when there is no description or when the description's module parameters
        /// hold no EPK.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual string EPK => mA2LDataProvider?.Module.ModPar.Epk ?? string.Empty;

        /// <summary>
        /// The setter stores the PID without notification. PID is an alias for it, and
        /// getRecordingPID and BuildDeviceAddress read it.
        /// </summary>
        [Browsable(false)]
        public virtual DevicePids MsiType
        {
            get => mMsiType;
            set => mMsiType = value;
        }

        [XmlIgnore, Browsable(false)]
        public DevicePids PID => MsiType;

        /// <summary>Allowed program archive content for this device, with the override applied.</summary>
        [XmlIgnore, Browsable(false)]
        public FileExtensions FileUsage => new PSTVRulesOverrideController(this).FileUsageWithOverride;

        /// <summary>
        /// Without a description this returns an empty dictionary, so callers such as
        /// addDynamicA2LMenu need no null check.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public A2LfgDict FunctionGroups =>
            mA2LDataProvider?.A2LFunctionGroups ?? new A2LfgDict();

        /// <summary>
        /// Creates the data provider of a description file. The name is used in error messages.
        /// </summary>
        internal static A2LDataProvider CreateA2LProxy(string a2lFilename, DeviceConfigurationType type, string deviceName, A2LContent content, bool maskAddress = false)
        {
            // Any failure of the factory is turned into A2LException with the inner exception
            // kept. For a device "Engine" and file "engine.a2l" the message reads "Engine:
            // engine.a2l: " followed by the original message.
            try
            {
                return ValreRexFactory.Create(a2lFilename, type, content, maskAddress);
            }
            catch (Exception ex)
            {
                throw new A2LException($"{deviceName}: {a2lFilename}: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Copies a file into the project's expanded files and returns the path relative to them.
        /// </summary>
        protected string copyFileToLocalStore(string filename, bool overwrite = true)
        {
            // Without a file name, a box or an expanded files path, the name comes back unchanged,
            // possibly as an absolute path, and nothing is copied.
            if (string.IsNullOrEmpty(filename) || mBox == null || string.IsNullOrEmpty(((Box)mBox).ExpandedFilesPath))
            {
                return filename;
            }
            string store = ((Box)mBox).ExpandedFilesPath;
            // A file already inside the store is not copied. The store path is cut off by length,
            // so a store "X" and a file "X\DLP\a.a2l" give "\DLP\a.a2l".
            if (filename.StartsWith(store, StringComparison.OrdinalIgnoreCase))
            {
                return filename.Substring(store.Length);
            }
            // Path.Combine drops everything before a rooted part. The base folder "DLP\{guid}"
            // gives "\DLP\{guid}\name.a2l", and a folder that starts with a separator, such as
            // "\DeviceDescriptions\CustomEcu", replaces the leading separator, so the result
            // always starts with one. That leading separator lets "store + relative" join without
            // a missing separator.
            string relative = Path.Combine(Path.DirectorySeparatorChar.ToString(), getDeviceDescriptionPath(), Path.GetFileName(filename));
            string target = store + relative;
            // CreateDirectory does nothing if the folder exists, and it creates any missing parent
            // folders.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // When overwrite is false and the target exists, the stored file stands for the new
            // one and its relative path is still returned.
            if (overwrite || !File.Exists(target))
            {
                File.Copy(filename, target, true);
            }
            return relative;
        }

        /// <summary>Folder below the expanded files where the device keeps its files.</summary>
        protected internal virtual string getDeviceDescriptionPath() => Path.Combine("DLP", DevicePath.ToString());

        /// <summary>
        /// This is a public entry point to the virtual getDeviceDescriptionPath, so a derived
        /// class's folder is returned.
        /// </summary>
        public string GetDeviceDescriptionPath() => getDeviceDescriptionPath();

        /// <summary>Full path of the user's description file, or the device's own.</summary>
        public string GetUserA2LFilename(string a2lRef) =>
            string.IsNullOrEmpty(a2lRef) ? getUserA2LFilename() : Path.Combine(((Box)mBox).ExpandedFilesPath, "A2LPool", a2lRef);

        /// <summary>
        /// mA2lFilename is relative and starts with a separator, so plain concatenation builds the
        /// full path. A set file name requires the box to be a non-null Box.
        /// </summary>
        protected string getUserA2LFilename() =>
            string.IsNullOrEmpty(mA2lFilename) ? string.Empty : ((Box)mBox).ExpandedFilesPath + mA2lFilename;

        /// <summary>
        /// The base list may be null and is replaced by an empty one. Only the description, hex and
        /// seed paths that are set are added, all relative to the expanded files.
        /// </summary>
        public override List<string> getReferencedFiles(string expandedFilesPath)
        {
            var files = base.getReferencedFiles(expandedFilesPath) ?? new List<string>();
            files.AddRange(new[] { mA2lFilename, mHexFilename, mSeedFilename }.Where(f => !string.IsNullOrEmpty(f)));
            return files;
        }

        /// <summary>Loads calibration data from a data file into the given pages.</summary>
        protected bool importFromDataFile(string dataFile, DevicePage pages, bool markDirty)
        {
            // The data file is read into the requested pages with the device's PID.
            // initializeFromImport passes markDirty false, so an import does not mark the element
            // changed.
            RaceCon.FileWriter.IDataFile data = RaceCon.FileWriter.DataFileBase.openDataFile(dataFile);
            bool ok = mDeviceMemory.initializeFromData(this, data, pages, (byte)MsiType);
            if (ok && markDirty)
            {
                changedBoxElementValue(new BoxElement[] { this });
            }
            return ok;
        }

        /// <summary>
        /// With no description this returns the default of A2LModule.
        /// </summary>
        public A2LModule GetA2LModule() => mA2LDataProvider?.Module ?? default;

        public A2LMeasurement GetA2LMeasurement(string measurementName)
        {
            // The variable stays null when there is no description, no measurement table or no
            // entry of that name, because TryGetValue is then either skipped or leaves the
            // default. The same pattern applies to getA2LCharacteristic.
            A2LMeasurement measurement = null;
            mA2LDataProvider?.Measurements?.TryGetValue(measurementName, out measurement);
            return measurement;
        }

        public A2LCharacteristic getA2LCharacteristic(string name)
        {
            A2LCharacteristic characteristic = null;
            mA2LDataProvider?.Characteristics?.TryGetValue(name, out characteristic);
            return characteristic;
        }

        public A2LAnnotation[] GetA2LAnnotations(string a2lName)
        {
            A2LAnnotation[] annotations = null;
            mA2LDataProvider?.A2LAnnotations?.TryGetValue(a2lName, out annotations);
            // This never returns null: an unknown name or a missing table gives an empty array.
            return annotations ?? Array.Empty<A2LAnnotation>();
        }

        /// <summary>
        /// Each annotation's ToString takes one line, joined with the platform's newline.
        /// </summary>
        public string GetAnnotationString(string a2lName) =>
            string.Join(Environment.NewLine, GetA2LAnnotations(a2lName).Select(a => a.ToString()));

        /// <summary>Function groups the element belongs to, comma separated.</summary>
        public string getFunctionGroupString(string a2lName) =>
            string.Join(", ", (mA2LDataProvider?.A2LFunctionGroups ?? new A2LfgDict()).Where(fg => fg.Value.Contains(a2lName)).Select(fg => fg.Key.Name));

        /// <summary>
        /// This gives 0 without a description.
        /// </summary>
        public uint getEPKAddress() => mA2LDataProvider?.Module.ModPar.AddrEpk ?? 0;

        /// <summary>Address as the device sees it; PPM1 devices carry their PID in the upper byte.</summary>
        public uint BuildDeviceAddress(uint address) =>
            IsPPM1() ? (address & mAdrPIDMask) | ((uint)MsiType << 24) : address;

        /// <summary>
        /// This goes through BuildDeviceAddress. For a PPM1 device with PID 5, the top byte becomes
        /// 0x05, and mAdrPIDMask decides which lower bits of the segment address are kept.
        /// </summary>
        public uint GetMemoryAddressWithPID(DeviceMemorySegment devSegment) => BuildDeviceAddress(devSegment.Address);

        /// <summary>
        /// A true override changes both the address form in BuildDeviceAddress and how
        /// synchronizeFromMemSegs builds the memory image.
        /// </summary>
        public virtual bool IsPPM1() => false;

        #endregion

        #region connection

        [XmlIgnore, Browsable(false)]
        public MeasuringDeviceController DeviceController
        {
            get => mDeviceController;
            protected set
            {
                // Setting the same controller again does nothing, so no event is raised.
                if (mDeviceController == value)
                {
                    return;
                }
                // The old controller is unregistered before the new one is registered, so only the
                // current one sends observer callbacks to this device. The setter does not dispose
                // the old controller; Dispose and createCommunicationControllers do that after it
                // is replaced.
                mDeviceController?.removeObserver(this);
                mDeviceController = value;
                mDeviceController?.registerObserver(this);
                DeviceControllerChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler DeviceControllerChanged;

        [Browsable(false)]
        public virtual string IPAddress
        {
            get => mIPAddress;
            set
            {
                // The box checks for IP conflicts only when SetValue reports a real change and the
                // device belongs to a box.
                if (SetValue(ref mIPAddress, value))
                {
                    ((Box)mBox)?.checkForIPAddressConflicts();
                }
            }
        }

        /// <summary>
        /// This is virtual so derived devices can report a state other than the stored one.
        /// getStateImageIndex, getStateColor and the page operations all read it.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual ConnectionState ConnectionState => mConnectionState;

        [XmlIgnore, Browsable(false)]
        public virtual bool HasConnectionState => true;

        [XmlIgnore, Browsable(false)]
        public DevicePage ActivePage => mActivePage;

        [XmlIgnore, Browsable(false)]
        public override ByteOrders ByteOrder
        {
            // The byte order comes from the description's configuration, with big-endian when
            // there is none. Assignments are ignored.
            get => GetDeviceConfiguration()?.ByteOrder ?? ByteOrders.BigEndian;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public A2LAddressCalcType CCPAddressCalcType => mCCPAddressCalcType;

        [XmlIgnore, Browsable(false)]
        public virtual string CurrentMeasuringMediaStr
        {
            get => mCurrentMeasuringMedia.ToString();
            // The settings sheet sets it by name through CmdValueChanged.
            set => mCurrentMeasuringMedia = (MediaTypes)Enum.Parse(typeof(MediaTypes), value);
        }

        /// <summary>
        /// This is true when the concrete device class implements IDiscoverable.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsDiscoverable => this is IDiscoverable;

        [XmlIgnore, Browsable(false)]
        public bool SuppressDateTimeSync { get; set; }

        [XmlIgnore, Browsable(false)]
        public MeasurementRefDict MeasurementDict => mMeasurementDict;

        /// <summary>
        /// The element is refreshed through changedBoxElementValueNoDB only when the state actually
        /// changes, so repeated calls with the same state cost nothing.
        /// </summary>
        public void setConnState(ConnectionState state)
        {
            if (mConnectionState != state)
            {
                mConnectionState = state;
                changedBoxElementValueNoDB(new BoxElement[] { this });
            }
        }

        /// <summary>
        /// The state passed in is not read. The refresh makes the tree re-read
        /// DeviceController.DeviceState, for example in getStateImageIndex.
        /// </summary>
        public void onChangedState(IDeviceController device, DeviceState state)
        {
            changedBoxElementValueNoDB(new BoxElement[] { this });
        }

        public void onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
        {
            // The counts are cast from uint to int, so values above int.MaxValue wrap to negative
            // numbers.
            ProgressNotifier.NotifyOnProgressUpdate((int)maxCount, (int)currentCount, message);
        }

        public void onError(IDeviceController device, uint deviceErrorCode)
        {
            // The code is logged in upper-case hex, so error code 255 appears as "device error
            // 0xFF".
            MessageModel.AddLogMessage(LogLevel.Error, $"{Name}: device error 0x{deviceErrorCode:X}", this);
        }

        public void OnFinish(IDeviceController device)
        {
        }

        /// <summary>
        /// Disconnects and returns the action that connects the device again.
        /// </summary>
        public virtual Action Disconnect()
        {
            // When there is no controller, or the device is already offline, nothing is
            // disconnected and the returned action does nothing.
            var controller = DeviceController;
            if (controller == null || ConnectionState == ConnectionState.Offline)
            {
                return () => { };
            }
            disconnectFromDevice(controller);
            // The lambda reads DeviceController when it is invoked, not now. A controller created
            // in the meantime is the one asked to synchronize, and none at all means nothing
            // happens.
            return () => DeviceController?.Synchronize();
        }

        public void disconnectFromDevice(IDeviceController controller)
        {
            // The state becomes Offline even when no controller is passed.
            controller?.disconnect();
            setConnState(ConnectionState.Offline);
        }

        public virtual bool IsFailSafeCheckAllowed() => true;

        public virtual TransferResult HandleTransferError(TransferResult error) => error;

        public AuthoritySystem getAuthoritySystem()
        {
            // The authority system is built only when the current controller implements
            // IProtectedDevice. Once built it is cached, even if the controller is later replaced.
            if (mAuthoritySystem == null && DeviceController is IProtectedDevice protectedDevice)
            {
                mAuthoritySystem = new AuthoritySystem(this, protectedDevice);
            }
            return mAuthoritySystem;
        }

        public virtual bool isPepSupported() => false;

        /// <summary>
        /// The state image, 1 to 5 in the order of the state image lists (offline, error,
        /// transferring, online, failsafe): a connected device whose software or data is not in
        /// step counts as error, a running transfer as transferring.
        /// </summary>
        public override int getStateImageIndex()
        {
            // A running transfer wins over every connection state, so a connected device shows
            // image 3 while transferring.
            if (DeviceController?.DeviceState == DeviceState.Transferring)
            {
                return 3;
            }
            switch (ConnectionState)
            {
                case ConnectionState.Offline:
                    return 1;
                case ConnectionState.ConnectedFailsafe:
                    return 5;
                case ConnectionState.Connected:
                    return 4;
                default:
                    // Every other state, ConnectedLocked among them, shows image 2.
                    return 2;
            }
        }

        /// <summary>Colour of the device's state in the project tree.</summary>
        public Color getStateColor()
        {
            // Only Connected is green and only Offline is gray. Every other state, including
            // ConnectedFailsafe, is orange.
            switch (ConnectionState)
            {
                case ConnectionState.Connected:
                    return Color.Green;
                case ConnectionState.Offline:
                    return Color.Gray;
                default:
                    return Color.Orange;
            }
        }

        /// <summary>Throws the device's license exception when its license is missing.</summary>
        protected internal virtual Exception LicenseIssueException => null;

        /// <summary>The licence in use, which decides the device types and rights granted.</summary>
        protected static LicenseProperties LicenseProperties => LicenseVerifier.LicenseProperties;

        public void CheckLicense()
        {
            // The exception is only read for its message and logged as a warning; it is never
            // thrown here. CustomEcu, for example, returns one when the licence lacks
            // LicenseCustomECU.
            Exception licenseIssue = LicenseIssueException;
            if (licenseIssue != null)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, licenseIssue.Message, this);
            }
        }

        #endregion

        #region pages

        /// <summary>True when the page on the device differs from the local data.</summary>
        public bool IsPageDiffering(DevicePage page)
        {
            // Without a controller the page counts as equal, so AllowCopyWP2RP and AllowCopyRP2WP
            // then depend on the connection state alone.
            var controller = DeviceController;
            if (controller == null)
            {
                return false;
            }
            var config = GetDeviceConfiguration();
            // The local checksums use the configuration's checksum type and reference page.
            // Without a configuration they fall back to ADD_14 and an empty sPage, the same
            // defaults getChecksums uses.
            uint[] local = mDeviceMemory.getChecksums(page, config?.ChecksumType ?? RaceCon.A2L.CalcChecksumType.ADD_14, config?.RefPage ?? new sPage());
            // The device's checksums come from the arrays the controller holds. Any page other
            // than RefPage is compared against the work page checksums.
            uint[] remote = page == DevicePage.RefPage ? controller.RPCheckSums : controller.WPCheckSums;
            // memCmp gives nonzero when the arrays differ, so any difference marks the page as
            // differing.
            return Conversion.memCmp(local, remote) != 0;
        }

        /// <summary>
        /// Copying is offered only while connected and while the source page on the device matches
        /// the local data. Otherwise the device would receive a page the local image does not show.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool AllowCopyWP2RP => ConnectionState == ConnectionState.Connected && !IsPageDiffering(DevicePage.WorkPage);

        [XmlIgnore, Browsable(false)]
        public bool AllowCopyRP2WP => ConnectionState == ConnectionState.Connected && !IsPageDiffering(DevicePage.RefPage);

        /// <summary>
        /// This computes the local checksums only; the device is not asked.
        /// </summary>
        public uint[] getChecksums(DevicePage kind)
        {
            var config = GetDeviceConfiguration();
            return mDeviceMemory.getChecksums(kind, config?.ChecksumType ?? RaceCon.A2L.CalcChecksumType.ADD_14, config?.RefPage ?? new sPage());
        }

        /// <summary>Switches to the reference page; false when the connected device refused.</summary>
        public bool SwitchToRefPage() => SwitchPage(DevicePage.RefPage).IsSuccess;

        /// <summary>Switches to the work page; the error names why the device refused.</summary>
        public Result<bool, string> SwitchToWorkPage() => SwitchPage(DevicePage.WorkPage);

        /// <summary>
        /// The device is asked only when a controller exists and the state is at least
        /// ConnectedLocked in enum order. An offline device just switches its local active page.
        /// </summary>
        private Result<bool, string> SwitchPage(DevicePage page)
        {
            if (DeviceController != null && ConnectionState >= ConnectionState.ConnectedLocked)
            {
                TransferResult result = DeviceController.Switch2Page(page);
                if (!result.IsSuccess)
                {
                    // On refusal the active page stays as it was and the device's error message is
                    // returned. SwitchToRefPage turns this into false.
                    return Result<bool, string>.Error(result.ErrorMessage);
                }
            }
            // The refresh without DB follows every successful switch, including a local one.
            mActivePage = page;
            changedBoxElementValueNoDB(new BoxElement[] { this });
            return Result<bool, string>.Success(true);
        }

        /// <summary>Copies the work page to the reference page, locally and on a connected device.</summary>
        public TransferResult CopyWP2RP()
        {
            // The device is copied first. If it fails, its result is returned and the local pages
            // stay untouched, so the image never runs ahead of the device.
            if (DeviceController != null && ConnectionState == ConnectionState.Connected)
            {
                TransferResult result = DeviceController.CopyWork2Ref();
                if (!result.IsSuccess)
                {
                    return result;
                }
            }
            // Not being exactly Connected, for example ConnectedLocked or offline, skips the
            // device and copies only locally. CopyRP2WP follows the same order in the other
            // direction.
            mDeviceMemory.copyPage2Page(DevicePage.WorkPage, DevicePage.RefPage);
            return TransferResult.Success();
        }

        public TransferResult CopyRP2WP()
        {
            if (DeviceController != null && ConnectionState == ConnectionState.Connected)
            {
                TransferResult result = DeviceController.CopyRef2Work();
                if (!result.IsSuccess)
                {
                    return result;
                }
            }
            mDeviceMemory.copyPage2Page(DevicePage.RefPage, DevicePage.WorkPage);
            return TransferResult.Success();
        }

        /// <summary>
        /// This copies in the local image only, whatever the connection state.
        /// </summary>
        public bool copyPage2Page(DevicePage src, DevicePage dst) => mDeviceMemory.copyPage2Page(src, dst);

        /// <summary>
        /// These are event handlers for the page copy commands. A failed copy is logged as an error
        /// with the device's message, and success is silent.
        /// </summary>
        public void OnCopyWP2RP(object sender, EventArgs e) => ReportResult(CopyWP2RP());

        public void OnCopyRP2WP(object sender, EventArgs e) => ReportResult(CopyRP2WP());

        private void ReportResult(TransferResult result)
        {
            if (!result.IsSuccess)
            {
                MessageModel.AddLogMessage(LogLevel.Error, result.ErrorMessage, this);
            }
        }

        public ConfigurationState Upload(bool saveOldData, bool rpDiffers, bool wpDiffers)
        {
            if (saveOldData)
            {
                // The current local data is saved as a "last active" dataset before the upload
                // replaces it.
                SaveLastActiveDataset(null);
            }
            BaseMemory memory = mDeviceMemory.CreateBaseMemory(true, true, false);
            // A missing controller gives null, which counts as failure, just as a refused upload
            // does. The image is replaced only when initFromDownload accepts the uploaded memory.
            if (DeviceController?.uploadDataFromDevice(memory, rpDiffers, wpDiffers, false) != true || !mDeviceMemory.initFromDownload(memory))
            {
                return ConfigurationState.ConnectionFailed;
            }
            // A successful upload changes project data, so the full changedBoxElementValue
            // notification is used rather than the NoDB variant.
            changedBoxElementValue(new BoxElement[] { this });
            return ConfigurationState.Synchronous;
        }

        public ConfigurationState Download(uint[] rpChkSums, uint[] wpChkSums, bool rpDiffers, bool wpDiffers)
        {
            // The base memory is built only for the pages flagged as differing. A missing
            // controller or a refused download gives ConnectionFailed.
            var memory = mDeviceMemory.CreateBaseMemory(rpDiffers, wpDiffers, false);
            return DeviceController?.downloadDataToDevice(memory, rpDiffers, wpDiffers) == true
                ? ConfigurationState.Synchronous
                : ConfigurationState.ConnectionFailed;
        }

        /// <summary>
        /// Sends the differing local pages and takes the others from the device.
        /// </summary>
        public ConfigurationState Synchronize(uint[] rpChkSums, uint[] wpChkSums, bool rpDiffers, bool wpDiffers, RaceCon.A2L.DeviceConfiguration devCon)
        {
            // The download runs first. Only after it succeeds does an Upload follow, without
            // saving old data and with both page flags false; a failed download is returned as it
            // is.
            ConfigurationState state = Download(rpChkSums, wpChkSums, rpDiffers, wpDiffers);
            return state == ConfigurationState.Synchronous ? Upload(false, false, false) : state;
        }

        /// <summary>Keeps the current local data as a dataset before it is overwritten.</summary>
        public void SaveLastActiveDataset(string description = null)
        {
            // The key comes from the current time and also names the dataset's folder under
            // Datasets in the expanded files.
            long key = DateTime.Now.ToBinary();
            Dataset dataset = Dataset.FromDevice(this, key, Resources.strLastActiveDataset, description ?? Resources.strLastActiveDataset);
            createFilesInDataset(dataset, Path.Combine(((Box)mBox).ExpandedFilesPath, "Datasets", key.ToString()));
        }

        public bool createFilesInDataset(Dataset dataset, string datasetPath)
        {
            Directory.CreateDirectory(datasetPath);
            // The folder is created first. The whole memory image is then saved under the hex
            // file's base name with a ".hex" extension.
            return mDeviceMemory.saveAll(Path.Combine(datasetPath, Path.GetFileNameWithoutExtension(mHexFilename) + ".hex"));
        }

        #endregion

        #region measurement

        /// <summary>
        /// All channels are entered first and the controller redistributes only once, after the
        /// last one. With no controller the dictionary still changes.
        /// </summary>
        public void addMeasurement(IEnumerable<MeasChannelAndRate> channels)
        {
            foreach (var channel in channels)
            {
                mMeasurementDict.add(channel);
            }
            DeviceController?.redistributeMeasurements();
        }

        public void removeMeasurement(IEnumerable<IMeasurement> channels)
        {
            foreach (var channel in channels)
            {
                mMeasurementDict.remove(channel);
            }
            DeviceController?.redistributeMeasurements();
        }

        /// <summary>
        /// By default every measurement is recorded at 10 ms. Derived devices override this per
        /// measurement.
        /// </summary>
        public virtual SamplingRateTypesLog GetPredefinedRecordingRate(A2LMeasurement measurement) => SamplingRateTypesLog.Rate_10_ms;

        /// <summary>
        /// The base device supports no HSL rates, and GetSupportedHslChannels returns 0 for every
        /// rate.
        /// </summary>
        public virtual SamplingRateTypesLog GetSupportedHslRates(string a2lName) => SamplingRateTypesLog.Rate_off;

        public virtual int GetSupportedHslChannels(SamplingRateTypesLog rate) => 0;

        /// <summary>
        /// The recording PID is the low byte of the device's PID.
        /// </summary>
        public virtual byte getRecordingPID() => (byte)MsiType;

        /// <summary>Mean engine speed used to estimate synchronous data rates.</summary>
        [XmlIgnore, Browsable(false)]
        public double MeanEngineSpeed => GetSystemConstant(mStrSYS_LDL_REV_MEAN, SYS_LDL_REV_MEAN);

        /// <summary>
        /// The constant is truncated to int and falls back to 2 synchros per rotation.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public int SynchrosPerRotation => (int)GetSystemConstant(mStrSYS_LDL_NR_SYNCROS_PER_REV, 2);

        /// <summary>
        /// Derived devices supply constants their description may lack. GetSystemConstant consults
        /// them only after the description's own constants.
        /// </summary>
        private protected virtual Dictionary<string, double> GetDefaultSystemConstants() => new Dictionary<string, double>();

        /// <summary>
        /// The lookup order is the description's constants, then the class defaults, then the
        /// caller's fallback. For example, a constant that appears only among the defaults as 12
        /// returns 12.
        /// </summary>
        private double GetSystemConstant(string name, double fallback)
        {
            if (mA2LDataProvider?.A2lConstants != null && mA2LDataProvider.A2lConstants.TryGetValue(name, out double value))
            {
                return value;
            }
            return GetDefaultSystemConstants().TryGetValue(name, out double defaultValue) ? defaultValue : fallback;
        }

        /// <summary>
        /// For example, Rate_100_ms gives "SYS_LDL_NR_CHANNELS_Rate_100_ms".
        /// </summary>
        protected static string getDataLoggingSysConstantID(SamplingRateTypesLog rate) => mStrSYS_LDL_PREFIX + rate;

        /// <summary>
        /// This returns 0 when the constant is unknown. Non-integral values are truncated, so 12.9
        /// gives 12.
        /// </summary>
        public int getDataLoggingLimit(SamplingRateTypesLog rate) => (int)GetSystemConstant(getDataLoggingSysConstantID(rate), 0);

        public int getDataLoggingSyncChannelsMax() => (int)GetSystemConstant(mStrSYS_LDL_NR_CHANNELS_SYNC_MAX, 0);

        /// <summary>
        /// The HSL branch asks GetSupportedHslChannels with Rate_off, which is 0 in the base class.
        /// </summary>
        public int getDataLoggingChannelsMax(bool forHslRates) =>
            forHslRates ? GetSupportedHslChannels(SamplingRateTypesLog.Rate_off) : (int)GetSystemConstant(mStrSYS_LDL_NR_CHANNELS_MAX, 0);

        public int getDataLoggingDataRateMax(bool forHslRates) => (int)GetSystemConstant(mStrSYS_LDL_DATARATE_MAX, 0);

        /// <summary>
        /// Checks the channels to record against the device's limits; the reasons for a refusal are
        /// added to <paramref name="details"/>.
        /// </summary>
        public bool CheckRecordingLimits(IDictionary<SamplingRateTypesLog, int> channelsPerRate, IList<string> details)
        {
            // Every rate is checked, so all violations are collected instead of stopping at the
            // first. The RecordingBlockMap overload builds the dictionary and appends these
            // reasons line by line.
            bool ok = true;
            foreach (var entry in channelsPerRate)
            {
                int limit = getDataLoggingLimit(entry.Key);
                // A limit of 0 or below means no limit. With a limit of 20 and 25 channels at
                // Rate_10_ms, the reason "Name: 25 channels at Rate_10_ms, at most 20" is added
                // and the result is false.
                if (limit > 0 && entry.Value > limit)
                {
                    details.Add($"{Name}: {entry.Value} channels at {entry.Key}, at most {limit}");
                    ok = false;
                }
            }
            return ok;
        }

        #endregion

        #region program archive

        /// <summary>
        /// The IP address and PID are passed for the check that PPM1 devices have unique IPs, and
        /// the device itself is named as the source of errors.
        /// </summary>
        private protected virtual Validation.Options MakeValidationOptions() => new Validation.Options(
            DeviceTypeName: GetDeviceTypeName(),
            IpAddressToUseForPPM1UniqueIPsCheck: IPAddress,
            DevicePidToUseForPPM1UniqueIPsCheck: (byte)MsiType,
            ObjectToUseAsErrorSource: this);

        public virtual string GetDeviceTypeName() => getTypeName();

        /// <summary>
        /// A with expression copies the options record, adding the dialog owner and the unique IP
        /// switch. A device that is not an Ecu passes null as the ECU.
        /// </summary>
        public virtual ValidationResult ValidateProgramArchive(IWin32Window wnd, string programArchive, bool checkForUniqueIps = true) =>
            Validation.Validate(MakeValidationOptions() with { WindowHandleToUseForDialogs = wnd, CheckForUniqueIPs = checkForUniqueIps }, programArchive, this as Ecu);

        /// <summary>
        /// Uploading a configuration needs exactly Connected.
        /// </summary>
        public virtual bool IsUploadConfigurationAllowed() => ConnectionState == ConnectionState.Connected;

        /// <summary>
        /// A firmware update needs a service from a derived class and a state of at least
        /// ConnectedFailsafe in enum order, so a failsafe connection is enough.
        /// </summary>
        public virtual bool IsFirmwareUpdatePossible() => FirmwareUpdateService != null && ConnectionState >= ConnectionState.ConnectedFailsafe;

        /// <summary>
        /// Runs the change of the program archive with a wait cursor; a failed change is logged.
        /// Returns whether the archive was taken.
        /// </summary>
        public bool SetNewProgramArchiveWithDialog(Func<bool> setProgramArchive)
        {
            // The previous cursor is restored in finally, so it comes back even when the delegate
            // throws; the exception still reaches the caller.
            Cursor previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                bool taken = setProgramArchive();
                // Only a taken archive marks the element changed. A refusal is logged as an error,
                // and in both cases the delegate's answer is returned.
                if (taken)
                {
                    changedBoxElementValue(new BoxElement[] { this });
                }
                else
                {
                    MessageModel.AddLogMessage(LogLevel.Error, $"{Name}: the program archive was not taken.", this);
                }
                return taken;
            }
            finally
            {
                Cursor.Current = previous;
            }
        }

        /// <summary>Converts the device's description to the id based folder layout; true when files moved.</summary>
        public bool ConvertToIdDeviceDescription(string boxPath)
        {
            // Nothing changes for a device that already has a DevicePath or has no description
            // file.
            if (DevicePath != Guid.Empty || string.IsNullOrEmpty(mA2lFilename))
            {
                return false;
            }
            // The new id is set before the copy because the base getDeviceDescriptionPath reads
            // it, so the file lands under "DLP\{new id}". A missing old file still returns true
            // with the id assigned.
            DevicePath = Guid.NewGuid();
            string oldFile = boxPath + mA2lFilename;
            if (!File.Exists(oldFile))
            {
                return true;
            }
            // With overwrite on, the file in the new folder is replaced and the device points to
            // it. The old file is copied, not moved.
            mA2lFilename = copyFileToLocalStore(oldFile, true);
            return true;
        }

        protected void InitFaultMemInfo(string errorTextFile)
        {
            // Without a file name, or with a file that does not exist, the fault information
            // becomes null rather than keeping an older value.
            FaultMemoryInformation = string.IsNullOrEmpty(errorTextFile) || !File.Exists(errorTextFile) ? null : FAULT_MEMORY_INFORMATION.deserialize(errorTextFile);
        }

        [XmlIgnore, Browsable(false)]
        public FAULT_MEMORY_INFORMATION FaultMemoryInformation { get; private set; }

        #endregion

        #region services

        /// <summary>
        /// The base device offers none of these services; each is null until a derived class
        /// overrides it.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual IFirmwareUpdateService FirmwareUpdateService => null;

        [XmlIgnore, Browsable(false)]
        public virtual IFirmwareUpdateService RaucUpdateService => null;

        [XmlIgnore, Browsable(false)]
        public virtual IRemoteFileService RemoteFileService => null;

        [XmlIgnore, Browsable(false)]
        public virtual RaceCon.DeviceLayer.IRemoteShellService RemoteShellService => null;

        [XmlIgnore, Browsable(false)]
        public virtual IDeviceSyncService DeviceSyncService => null;

        [XmlIgnore, Browsable(false)]
        public virtual ICharacteristicConfigurationService CharacteristicConfigurationService => null;

        [XmlIgnore, Browsable(false)]
        public virtual IChangeTrackerService ChangeTrackerService => null;

        [XmlIgnore, Browsable(false)]
        public virtual IFileConfigurationService FileConfigurationService => null;

        /// <summary>
        /// This falls back to the legacy builder, which is null in the base class.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual IConfigurationFileBuilder ConfigurationFileBuilder => LegacyConfigurationFileBuilder;

        private protected virtual IConfigurationFileBuilder LegacyConfigurationFileBuilder => null;

        #endregion

        #region system overview and GUI

        [Browsable(false)]
        public Point ScreenLocation
        {
            get => mScreenLocation;
            set => mScreenLocation = value;
        }

        /// <summary>
        /// This sets the same field as the ScreenLocation setter.
        /// </summary>
        public void initScreenLocation(Point location) => mScreenLocation = location;

        /// <summary>
        /// Heading of the device's picture in the system overview; the overview turns it in
        /// 90-degree steps.
        /// </summary>
        [Browsable(false)]
        public DirectionType Direction { get; set; } = DirectionType.North;

        /// <summary>
        /// Every device appears in the system overview unless a derived class says otherwise.
        /// </summary>
        public virtual bool HasSystemOverviewRepresentation => true;

        /// <summary>
        /// Devices that return true here are the extra parts of a multi-part device, and
        /// GetMainDevice passes over them.
        /// </summary>
        public virtual bool IsAdditionalDevice() => false;

        /// <summary>The devices created from the same program archive as this one.</summary>
        public IEnumerable<Device> GetDeviceParts(bool includeSelf = true) =>
            (getVehicle()?.getDirectBoxElementList<Device>() ?? new List<Device>())
            .Where(d => d.DevicePartGuid == DevicePartGuid && (includeSelf || d != this));

        /// <summary>
        /// Parts are matched by DevicePartGuid among the vehicle's direct elements, excluding this
        /// one. Devices that all keep Guid.Empty count as parts of one another.
        /// </summary>
        public List<Device> GetAdditionalDeviceList() => GetDeviceParts(false).Where(d => d.IsAdditionalDevice()).ToList();

        /// <summary>The part of a multi part device that represents it in the overview.</summary>
        public Device GetMainDevice() => GetDeviceParts().FirstOrDefault(d => !d.IsAdditionalDevice()) ?? this;

        /// <summary>
        /// The large images fall back to the small ones unless a derived device overrides them.
        /// </summary>
        public virtual Image getImageDevice2D() => getImageSmall2D();

        public virtual Image getImageDevice3D() => getImageSmall3D();

        /// <summary>
        /// This asks for the menu with the default ribbon view.
        /// </summary>
        public virtual List<ToolStripItem> getDeviceCMItems() => getCMItems(default);

        public override bool canCopy() => true;

        /// <summary>
        /// A device protected in the sense of IsProtected(false) cannot be deleted.
        /// </summary>
        public override bool canDelete() => !IsProtected(false);

        /// <summary>
        /// The basic entries (cut, copy, paste, properties, delete) that device menus build on;
        /// paste, as DeviceMS5x offers it, only while the device is not protected.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // The base entries are taken first. Delete, cut/copy and properties are always added,
            // and paste only while the device is not protected.
            var items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties
                            | (IsProtected(false) ? BasicBoxElementTasks.None : BasicBoxElementTasks.Paste), items);
            return items;
        }

        /// <summary>A device that asks again for the paste entry its menu has (DeviceMS5x) keeps the one.</summary>
        protected override void getBasicCMItems(BasicBoxElementTasks taskSet, List<ToolStripItem> toolStrips)
        {
            // Entries are recognized by their Tag. If a paste entry is already in the list, the
            // paste bit is cleared so the menu does not get a second one.
            if (toolStrips.Any(i => Equals(i.Tag, BasicBoxElementTasks.Paste)))
            {
                taskSet &= ~BasicBoxElementTasks.Paste;
            }
            base.getBasicCMItems(taskSet, toolStrips);
        }

        /// <summary>The basic entries carry their task as Tag (BoxElement.getBasicCMItems).</summary>
        protected List<ToolStripItem> removeItemsCopyPasteDelete(List<ToolStripItem> items)
        {
            // Only entries whose Tag is one of the three tasks are removed. The list is changed in
            // place and returned for chaining.
            items.RemoveAll(i => i.Tag is BasicBoxElementTasks task
                                 && (task == BasicBoxElementTasks.CutAndCopy || task == BasicBoxElementTasks.Paste || task == BasicBoxElementTasks.Delete));
            return items;
        }

        public void addDynamicA2LMenu(List<ToolStripItem> items, BoxElement container)
        {
            // Each function group of the description becomes a menu entry named after it, with the
            // container as its Tag.
            foreach (string group in FunctionGroups.Keys.Select(fg => fg.Name))
            {
                items.Add(new ToolStripMenuItem(group) { Tag = container });
            }
        }

        /// <summary>
        /// This is the class name of the concrete device, for example CustomEcu.
        /// </summary>
        public string getDeviceFamily() => GetType().Name;

        /// <summary>
        /// The device data pairs the description's EPK with the device's name.
        /// </summary>
        public DeviceDataType getDeviceData() => new DeviceDataType { EPK = EPK, Info = Name };

        /// <summary>
        /// The device's characteristics that the parameter file holds values for; each is also entered
        /// as selected. Values of the file the device does not know are listed in <paramref name="errors"/>.
        /// </summary>
        public static IEnumerable<CharacteristicECUBase> getFilteredFileCharacteristics(IEnumerable<CharacteristicECUBase> deviceCharacteristics,
            RaceCon.FileWriter.CharFile file, IDictionary<CharacteristicECUBase, bool> selected, IList<string> errors)
        {
            // Characteristics that share an A2L name collapse to the first one, so a file entry
            // for that name maps to that one only.
            var byName = deviceCharacteristics.GroupBy(c => c.A2LName).ToDictionary(g => g.Key, g => g.First());
            var result = new List<CharacteristicECUBase>();
            // The result follows the order of the file's entries. Each name without a matching
            // characteristic is added to errors as a name, not as a message.
            foreach (string name in file.Values.Keys)
            {
                if (byName.TryGetValue(name, out CharacteristicECUBase characteristic))
                {
                    result.Add(characteristic);
                    selected[characteristic] = true;
                }
                else
                {
                    errors.Add(name);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the device's calibration values to a parameter file of the given type (the data
        /// manager's dataset export); the description goes into the file's header.
        /// </summary>
        public bool export2CharFile(RaceCon.FileWriter.CharFile.FileType type, string fileName, string description, out string error)
            => toCharFile(getBoxElementList<CharacteristicECUBase>()).save(type, fileName, EPK, ActivePage.ToString(), description ?? string.Empty, false, out error);

        /// <summary>The values of the characteristics as parameter file entries: texts, value blocks and single values.</summary>
        private protected static RaceCon.FileWriter.CharFile toCharFile(IEnumerable<CharacteristicECUBase> characteristics)
        {
            // Only the work page's physical values are exported. A characteristic with no work
            // page value, or a null value, is left out.
            var file = new RaceCon.FileWriter.CharFile();
            foreach (CharacteristicECUBase characteristic in characteristics)
            {
                object value = characteristic.ValueWP?.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
                // Strings become text entries, double arrays become value blocks and everything
                // else becomes a single value. A later characteristic with the same A2L name
                // replaces the earlier entry.
                if (value is string text)
                {
                    file.Values[characteristic.A2LName] = new RaceCon.FileWriter.CharFile.CharString(characteristic.A2LName) { Value = text };
                }
                else if (value is double[] block)
                {
                    var blockValue = new RaceCon.FileWriter.CharFile.CharValueBlock(characteristic.A2LName);
                    blockValue.ValueList.AddRange(block.Cast<object>());
                    file.Values[characteristic.A2LName] = blockValue;
                }
                else if (value != null)
                {
                    file.Values[characteristic.A2LName] = new RaceCon.FileWriter.CharFile.CharValue(characteristic.A2LName) { Value = value };
                }
            }
            return file;
        }

        /// <summary>
        /// The base device ignores no characteristics when merging.
        /// </summary>
        internal virtual List<string> GetCharacteristicNamesToIgnoreOnMerge() => new List<string>();

        /// <summary>
        /// The base device reports CAN output version 1.
        /// </summary>
        public virtual int GetCanOutVersion() => 1;

        public string export2REXFile()
        {
            // The file is named after the device, lies in the expanded files and is overwritten by
            // each export. The full path is returned.
            string file = Path.Combine(((Box)mBox).ExpandedFilesPath, Name + ".rex");
            mDeviceMemory.saveAll(file);
            return file;
        }

        /// <summary>
        /// The base device needs no extra initialization.
        /// </summary>
        public virtual void initialize()
        {
        }

        #region description file synchronization

        /// <summary>
        /// Takes the files of an import: calibration data from the binary files, the fault texts
        /// from the error text file.
        /// </summary>
        public virtual bool initializeFromImport(string eccFile, string[] binFiles, string errorTextFile, bool copyFromImport)
        {
            // The fault texts are read before any data, so they are set even if an import later
            // fails.
            InitFaultMemInfo(errorTextFile);
            // A null list counts as empty, and paths that do not exist are skipped. The first
            // failing import returns false, but data from earlier files stays in the image.
            foreach (string binFile in binFiles ?? new string[0])
            {
                if (File.Exists(binFile) && !importFromDataFile(binFile, DevicePage.UpDownLoad, false))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Reloads the description file and recreates the elements built from it.</summary>
        protected internal virtual void RebuildA2LRefs(bool deserializing, DevicePids pid, string a2lFilename)
        {
            // If the file cannot be read, CreateA2LProxy throws before the memory image is
            // touched. Once read, the image is reshaped from the new segments.
            mA2LDataProvider = CreateA2LProxy(a2lFilename, DeviceConfigurationType.All, Name, A2LContent.All);
            mDeviceMemory.synchronizeFromMemSegs(mA2LDataProvider.MemorySegments, (byte)pid, IsPPM1());
            // While deserializing, the child elements are not recreated.
            if (!deserializing)
            {
                CreateResourcesFromA2L(pid);
            }
        }

        /// <summary>Creates the child elements (channels, calibration items) the description defines.</summary>
        protected internal virtual void CreateResourcesFromA2L(DevicePids pid)
        {
            // Only direct calibration containers are visited. Each rebuilds its own resources from
            // the new description.
            foreach (CalibrationItemsContainer container in getDirectBoxElementList<CalibrationItemsContainer>())
            {
                container.recreateResources();
            }
        }

        private protected virtual bool SynchronizeFromA2LFile(DevicePids pid)
        {
            // This reads the description from the device's own file in the expanded files, so it
            // needs the device to belong to a box.
            RebuildA2LRefs(false, pid, getUserA2LFilename());
            return mA2LDataProvider != null;
        }

        public virtual void onChangeA2LFile(object sender, EventArgs e)
        {
            // The device's current PID is used when the description file changes.
            SynchronizeFromA2LFile(MsiType);
        }

        #endregion

        /// <summary>Location, kind and duration of a fault as shown in the fault memory table.</summary>
        public void getFaultData(SingleFault fault, out string location, out string kind, out string duration)
        {
            // The IDs are written as at least four upper-case hex digits, so 26 appears as
            // "0x001A". Values above 0xFFFF get more digits.
            location = "0x" + fault.LocationID.ToString("X4");
            kind = "0x" + fault.KindID.ToString("X4");
            duration = fault.Duration.ToString();
        }

        /// <summary>The same with the duration as a number, for the table's numeric column.</summary>
        public void getFaultData(SingleFault fault, out string location, out string kind, out double duration)
        {
            // The string form's location and kind are reused. Only the duration is taken again as
            // a number.
            getFaultData(fault, out location, out kind, out string _);
            duration = fault.Duration;
        }

        /// <summary>
        /// Takes the values of a data set's characteristics onto a page: each writable
        /// characteristic of the device that the data set holds by its A2L name gets the data set's
        /// physical values; verbal values go back through the characteristic's conversion table.
        /// </summary>
        public void setDataFromXDataset(DevicePage page, IDictionary<string, NORREFEN.A2L.Characteristic> characteristics)
        {
            foreach (CharacteristicECU characteristic in getBoxElementList<CharacteristicECU>())
            {
                // Read-only characteristics, and those the data set does not hold under their A2L
                // name, are left unchanged.
                if (characteristic.ReadOnly || !characteristics.TryGetValue(characteristic.A2LName, out NORREFEN.A2L.Characteristic source))
                {
                    continue;
                }
                var verbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
                object value = source.Value;
                // Text values go back to raw numbers through the verbal table. Arrays other than
                // double[] are converted element by element.
                if (value is string text && verbal != null)
                {
                    value = (double)verbal.ToRaw(text);
                }
                else if (value is Array array && !(value is double[]))
                {
                    value = array.Cast<object>().Select(v => v is string entry && verbal != null ? verbal.ToRaw(entry) : Convert.ToDouble(v)).ToArray();
                }
                // Any page other than WorkPage writes to the reference page values.
                var target = page == DevicePage.WorkPage ? characteristic.ValueWP : characteristic.ValueRP;
                target.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, value);
            }
        }

        /// <summary>One fault as text: location, kind, duration and whether it is active.</summary>
        public string getSingleFaultString(SingleFault fault)
        {
            getFaultData(fault, out string location, out string kind, out string duration);
            // The parts are joined with commas and the flag is printed as True or False, for
            // example "0x0012, 0x0003, 5, True".
            return string.Join(", ", location, kind, duration, fault.Active);
        }

        /// <summary>
        /// Creates the communication controller of the description's configuration: CCP, or XCP
        /// (the protected one where a seed file unlocks the device); none without a configuration.
        /// </summary>
        private protected virtual void createCommunicationControllers()
        {
            RaceCon.A2L.DeviceConfiguration config = GetDeviceConfiguration();
            // Without a configuration, any existing controller is kept unchanged.
            if (config == null)
            {
                return;
            }
            string seedFile = string.IsNullOrEmpty(mSeedFilename) || mBox == null ? string.Empty : ((Box)mBox).ExpandedFilesPath + mSeedFilename;
            // The page segments come from the memory image, which the description must already
            // have shaped. recreateResources calls this only after the base resources exist.
            ulong[] refPages = mDeviceMemory.getSegments(DevicePage.RefPage);
            ulong[] workPages = mDeviceMemory.getSegments(DevicePage.WorkPage);
            ulong[] calibrationPages = mDeviceMemory.getSegments(DevicePage.CalibPage);
            MeasuringDeviceController previous = mDeviceController;
            try
            {
                // A CCP configuration always gets CCPDevice, whether or not there is a seed. Other
                // configurations get ProtectedXCPDevice when a seed file is set and XCPDevice
                // otherwise.
                DeviceController = config is RaceCon.A2L.CCPConfiguration
                    ? new CCPDevice(this, config, seedFile, mMeasurementDict, refPages, workPages, calibrationPages)
                    : string.IsNullOrEmpty(seedFile)
                        ? new XCPDevice(this, config, seedFile, mMeasurementDict, refPages, workPages, calibrationPages)
                        : new ProtectedXCPDevice(this, config, seedFile, mMeasurementDict, refPages, workPages, calibrationPages);
            }
            catch (NotSupportedException ex)
            {
                // a medium no controller serves: the device stays without one
                RcLogger.Warn(this, $"{Name}: no communication controller for {ex.Message}");
                // With the controller set to null, the setter unregisters the old one and raises
                // the change event.
                DeviceController = null;
            }
            // The previous controller is disposed only after the new one has taken its place. An
            // exception other than NotSupportedException leaves the old controller in place, not
            // disposed.
            previous?.Dispose();
        }

        /// <summary>
        /// A discover device answers under its location's PID: the pages take it in their
        /// addresses' top byte, keeping their data.
        /// </summary>
        private protected void PatchDeviceMemoryWithDiscoverPID() => mDeviceMemory.ConvertSegmentsAddresses((byte)MsiType);

        /// <summary>The controller goes with the device's resources and is created again with them.</summary>
        public override void freeResources()
        {
            // Dispose drops the controller before the base frees the element's resources.
            Dispose();
            base.freeResources();
        }

        public override void recreateResources()
        {
            // The base resources come first. A controller is built only outside deserialization
            // and only when none exists, so an existing one is kept.
            base.recreateResources();
            if (!IsDeserializing && mDeviceController == null)
            {
                createCommunicationControllers();
            }
        }

        /// <summary>Releases the communication controller of the device.</summary>
        public void Dispose()
        {
            // The controller is taken first, then the property is cleared, which unregisters the
            // observer and raises the event, and only then is it disposed. A second call finds no
            // controller and does nothing.
            MeasuringDeviceController controller = mDeviceController;
            DeviceController = null;
            controller?.Dispose();
        }

        /// <summary>
        /// This is double dispatch: the visitor's overload for Device runs unless a derived class
        /// overrides Accept, as CustomEcu does.
        /// </summary>
        public virtual T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// A device is its own device, so lookups from the device itself end here.
        /// </summary>
        public override Device getDevice() => this;

        /// <summary>
        /// Devices open as tabbed documents.
        /// </summary>
        public override DocumentType getDocumentType() => DocumentType.TabbedDocument;

        #endregion
    }
}
