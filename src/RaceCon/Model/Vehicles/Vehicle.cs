/*
 * Models a whole project: its direct children are the platforms, ECUs and other devices, plus one
 * MeasurementFolderContainer and one DatasetManager. Adding or removing children goes through the
 * AddBoxElement and removeBoxElement overrides, which keep the A2L name cache, the time master
 * choice, BT60 burst elements, sensor configurations and datasets in step, then tell all platform
 * loggers to update once. The time master is held as a cached Platform in mSystemLogger and a
 * persisted Id in mSystemLoggerId; getSystemLogger resolves the cache lazily and can pick one on
 * its own. On load, checkProjectLoadState migrates older project layouts before the base class
 * runs its own checks. The class also builds context, synchronize and save menus and creates
 * measurement sheets from sensor and CAN channel sheet names.
 */
using App.Properties;
using DevExpress.XtraBars;
using ObmeTor.GuiLayer;
using RaceCon.Api;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using ObmeTor.GuiLayer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace RaceCon.Model.Vehicles
{
    /// <summary>
    /// The project root element; getVehicle returns the instance itself, so lookups from any
    /// descendant end here.
    /// </summary>
    public class Vehicle
        : BoxElement, IRacemodeVisible, IImportElement
    {
        /// <summary>
        /// Filled only through the Links setter while an old project loads; checkProjectLoadState
        /// moves these links to the project root and sets the field back to null.
        /// </summary>
        Link[] mLinksPrevTo1_4;
        /// <summary>
        /// Kept in step by UpdateCache on every add and remove, and by
        /// UpdateA2lNameCacheAfterPstFileChanged.
        /// </summary>
        readonly A2LNameCache mA2lNameCache = new A2LNameCache();
        /// <summary>
        /// Cached time master; null means not resolved yet, and getSystemLogger fills it from
        /// mSystemLoggerId or by choosing a logger.
        /// </summary>
        Platform mSystemLogger = null;
        string mName = Resources.strNewProject;
        /// <summary>
        /// Relative path with a leading backslash; it is appended directly to base folders such as
        /// the app data path or the expanded files path, so the separator must stay.
        /// </summary>
        string mSystemOverviewImageFile = @"\SystemOverviewImages\scheme_formula1.png";
        /// <summary>
        /// Persisted Id of the time master; sId.Empty tells getSystemLogger to pick the real logger
        /// with the smallest Id.
        /// </summary>
        sId mSystemLoggerId = sId.Empty;
        bool mRacemodeVisible = true;

        public override bool canExport()
        {
            return true;
        }

        #region ToolStrip Item Comparator

        /// <summary>
        /// Sorts menu entries alphabetically by Text with culture-sensitive string.CompareTo; an
        /// entry with null Text throws when it is the left operand.
        /// </summary>
        static int ToolStripItemSorter(ToolStripItem x, ToolStripItem y)
        {
            return x.Text.CompareTo(y.Text);
        }

        #endregion

        #region create measuring views

        /// <summary>
        /// Handler for the create measuring views menu entry: gathers every sheet source from the
        /// direct platforms, rebuilds the device channels folder with one page per sheet name,
        /// records the removal and the addition as one undoable action and then shows the folder.
        /// </summary>
        internal void OnCreateMeasuringViews(object sender, EventArgs e)
        {
            try
            {
                RcLogger.InfoFormat(this, "recreate measuring views");
                // The wait cursor is reset in the finally block, so the early return and
                // exceptions leave the default cursor behind.
                Cursor.Current = Cursors.WaitCursor;

                List<IMeasSheetDefinition> sheetElements = new List<IMeasSheetDefinition>();
                foreach (Platform platform in getDirectBoxElementList<Platform>())
                {
                    // Only configured sensors that name a measurement sheet are kept; sensors with
                    // an empty or null MeasSheet get no page.
                    List<MeasurementSourceBase> platformSensorSignals = platform.getConfiguredSensors(false, false)
                        .  Where(x => !string.IsNullOrEmpty(x.MeasSheet)).ToList();
                    sheetElements.AddRange(platformSensorSignals);

                    List<ChannelCan> canChannels = platform.getBoxElementList<ChannelCan>()
                        .Where(x => x.getVisibilityType() != VisibilityType.None && !string.IsNullOrEmpty(x.MeasSheet)).ToList();
                    sheetElements.AddRange(canChannels);
                }
                // With no sheet sources the existing folder stays as it is and no command is put
                // on the stack.
                if (sheetElements.Count == 0)
                {
                    return;
                }

                List<ICmd> cmds = new List<ICmd>();
                MeasurementFolderContainer measFolderContainer = getVehicle().getDirectBoxElement<MeasurementFolderContainer>();
                // Returns the folder with the configured device channels name, or a new empty
                // folder when none is found.
                MeasurementFolder measFolder = getMeasFolderForMeasView() as MeasurementFolder;
                // A non-empty ParentId marks a folder that is already in the tree; it is taken out
                // and its removal recorded, and with it gone from ChildElements the second lookup
                // no longer finds it and yields a new empty folder.
                if (sId.Empty != measFolder.ParentId)
                {
                    measFolderContainer.ChildElements.Remove(measFolder);
                    cmds.Add(new CmdRemoveNode(measFolder, measFolderContainer, false));
                    measFolder = getMeasFolderForMeasView() as MeasurementFolder;
                }
                // Pages are built into the folder before the add command is recorded, so the
                // command carries the filled folder.
                createSheets(measFolder, sheetElements);
                cmds.Add(new CmdAddNode(measFolderContainer, measFolder));
                // Both commands sit in one CmdActionList, so a single undo reverts the removal and
                // the addition together.
                CmdStack.add(new CmdActionList(cmds,
                    string.Format(App.Properties.Resources.strCreatedSensorMeasFolderMessage, measFolder.Name, Name)));

                //jump to measurement folder
                var mv = Application.OpenForms["MainView"] as IMainView;
                if (mv != null)
                {
                    mv.Controller.Show(RibbonPageType.Measuring, measFolder);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds one MeasurementPage per distinct sheet name and gives every page the full element
        /// list; for sources naming sheets A, B and A, two pages A and B are created, each from all
        /// three sources.
        /// </summary>
        static void createSheets(BoxElement measFolder,
                                 List<IMeasSheetDefinition> sheetElements)
        {
            var dict = new Dictionary<string, MeasurementPage>();

            foreach (var sheetElement in sheetElements)
            {
                // The dictionary uses the default string comparer, so names differing only in case
                // give separate pages.
                if (!dict.ContainsKey(sheetElement.MeasSheet))
                {
                    dict[sheetElement.MeasSheet] = new MeasurementPage(sheetElement.MeasSheet);
                }
            }

            foreach (var measSheet in dict.Values)
            {
                measSheet.createFromSheetElements(sheetElements);
                measFolder.AddBoxElement(new BoxElement[] { measSheet }, false);
            }

            // Pages are added in dictionary order and sorted afterwards with the ChildElements
            // sort.
            measFolder.ChildElements.Sort();
        }

        #endregion

        #region Construction

        /// <summary>
        /// Parameterless constructor for XmlSerializer; it adds no children, so a loaded project
        /// that lacks the container or the dataset manager gets them in checkProjectLoadState.
        /// </summary>
        public Vehicle()
        {
        }

        /// <summary>
        /// Creates a new project: copies the default overview image from the app data folder into
        /// the project's expanded files folder when it exists there, then adds the dataset manager
        /// and a measurement folder container.
        /// </summary>
        public Vehicle(string name)
        {
            mName = name;
            string source = ApplicationPaths.UnversionedAppDataPath + mSystemOverviewImageFile;
            if (File.Exists(source))
            {
                // copy the pic...
                string expandedPath = ((Box)BoxElement.mBox).ExpandedFilesPath;
                // Target folder is the expanded files path plus the directory part of the relative
                // image path.
                string path = expandedPath + IOOperation.GetDirectoryName(mSystemOverviewImageFile);
                try
                {
                    // Errors while creating the folder or copying are swallowed, so the project is
                    // still created, only without the image file.
                    Directory.CreateDirectory(path);
                    IOOperation.SaveFileCopy(ApplicationPaths.UnversionedAppDataPath + mSystemOverviewImageFile,
                        expandedPath + mSystemOverviewImageFile);
                }
                catch { }
            }

            // Goes through this class's AddBoxElement override, so the A2L cache and logger
            // updates run for these two children too.
            AddBoxElement(new BoxElement[] { new DatasetManager(), new MeasurementFolderContainer(RcSettings.Default.strNewMeasContainerName) }, false);
        }
        #endregion

        #region public interface

        #region Name
        [Description("The project's name."), Category("Project properties"), Filter]
        public override string Name
        {
            get { return mName; }

            set { this.SetValue(ref mName, value, true); }
        }

        #endregion

        #region Racemode visibility

        /// <summary>
        /// Indicates if additional device sheets are visible in race mode.
        /// </summary>
        [Filter]
        [Print()]
        [DefaultValue(true)]
        [System.ComponentModel.Category("Project properties")]
        [System.ComponentModel.DisplayName("Race mode visible")]
        [Description("Indicates if additional device sheets are visible in race mode.")]
        [System.Xml.Serialization.XmlAttribute]
        public bool RacemodeVisible
        {
            get { return this.mRacemodeVisible; }

            set
            {
                // Setting the same value returns before any change notification.
                if (value == this.mRacemodeVisible)
                {
                    return;
                }

                this.mRacemodeVisible = value;

                // While deserializing, the value is only stored, so loading does not fire change
                // notifications.
                if (!BoxElement.IsDeserializing)
                {
                    changedBoxElementValue(new BoxElement[] { this });
                }
            }
        }

        /// <summary>
        /// Explicit interface member; the folder name for race mode visibility is the project name.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        string IRacemodeVisible.FolderName
        {
            get { return this.Name; }
        }
        #endregion

        #region Time Master
        /// <summary>
        /// Sets the currently active Time Master.
        /// </summary>
        [Filter]
        [Category("Project properties")]
        [DisplayName("Time Master")]
        [Description("Sets the currently active Time Master.")]
        [Print("Time Master")]
        [System.Xml.Serialization.XmlIgnore]
        public virtual BoxElement SystemLogger
        {
            get
            {
                // Reading can itself choose and persist a time master via getSystemLogger.
                return getSystemLogger();
            }

            // A value that is not a Platform is stored as null and clears the Id, so the next read
            // lets getSystemLogger choose a logger again.
            set
            {
                Platform lastLogger = this.mSystemLogger;
                this.mSystemLogger = value as Platform;

                if (this.mSystemLogger != null)
                {
                    this.mSystemLoggerId = value.Id;
                    // The new time master is notified and its BT60 burst elements enabled before
                    // the previous one is notified and its burst elements disabled.
                    this.mSystemLogger.deviceConfigurationChanged(DeviceConfigPart.None);
                    this.mSystemLogger.adjustBt60BurstElements(true);
                }
                else
                {
                    this.mSystemLoggerId = sId.Empty;
                }

                if (lastLogger != null)
                {
                    lastLogger.deviceConfigurationChanged(DeviceConfigPart.None);
                    lastLogger.adjustBt60BurstElements(false);
                }

                changedBoxElementValue(new BoxElement[] { this });
            }
        }
        #endregion

        #region Logger Devices
        /// <summary>
        /// Direct platforms that are real loggers or support the time master role; with
        /// checkVisibility false hidden ones are included.
        /// </summary>
        public IEnumerable<Platform> GetAvailableTimeMasters(bool checkVisibility = true)
        {
            return getDirectBoxElementList<Platform>().Where(x =>
                (x.IsRealLoggerDevice || x.SupportsTimeMaster) && (!checkVisibility || x.isObjectVisible()));
        }

        /// <summary>
        /// With onlyLoggingEnabledOnes true, real loggers whose EnableLogging is off are left out.
        /// </summary>
        public IEnumerable<PlatformLogger> GetAvailableLoggerDevices(bool onlyLoggingEnabledOnes, bool checkVisibility = true)
        {
            return getDirectBoxElementList<PlatformLogger>()
                .Where(x => x.IsRealLoggerDevice && (!onlyLoggingEnabledOnes || x.EnableLogging) && (!checkVisibility || x.isObjectVisible()));
        }
        #endregion

        /// <summary>
        /// The elements a macro of the device can take an operand from (a write cell action's
        /// variable): the device's channels and characteristics, only the visible ones when asked.
        /// </summary>
        public IList<BoxElement> GetAvailableMacroVariables(bool checkVisibility, Device device)
        {
            // Channels come first, then characteristics; the cast to BoxElement lets the two lists
            // be concatenated.
            return device.getBoxElementList<Signals.Channel>().Cast<BoxElement>()
                .Concat(device.getBoxElementList<Signals.Characteristic>())
                .Where(x => !checkVisibility || x.isObjectVisible())
                .ToList();
        }

        /// <summary>
        /// Gets all platforms that support a given sensor type.
        /// </summary>
        public IEnumerable<Ecu> GetLoggersSupporting<T>()
            where T : VehicleMeasurementSource
        {
            // Uses the direct Ecu children as candidates.
            return GetLoggersSupporting(typeof(T));
        }

        /// <summary>
        /// For LapTrigger and FuelConsumption types, a visible candidate qualifies when it is a
        /// Platform supporting the type or is a DeviceMS6; for SpeedCalculated only visible
        /// supporting Platforms qualify, so a DeviceMS6 that is not a Platform is accepted for lap
        /// triggers but not for calculated speed.
        /// </summary>
        public static IEnumerable<Ecu> GetLoggersSupporting(Type vehicleSensorType, IEnumerable<Ecu> candidates)
        {
            var result = new List<Ecu>();

            // The checks run in order and a subtype matches its base type through
            // IsAssignableFrom; the first matching branch decides.
            if (typeof(LapTrigger).IsAssignableFrom(vehicleSensorType)
                || typeof(FuelConsumption).IsAssignableFrom(vehicleSensorType))
            {
                result.AddRange(candidates.Where(x => x.isObjectVisible() && (((x as Platform)?.hasSensorSupport(vehicleSensorType) ?? false) || x is DeviceMS6)));
            }
            else if (typeof(SpeedCalculated).IsAssignableFrom(vehicleSensorType))
            {
                result.AddRange(candidates.OfType<Platform>().Where(x =>
                    x.isObjectVisible() && x.hasSensorSupport(vehicleSensorType)));
            }
            else
            {
                // Any other sensor type throws NotSupportedException carrying the type name.
                throw new NotSupportedException(vehicleSensorType.Name);
            }

            // Materialized into an array, so later changes to the candidates do not alter the
            // returned result.
            return result.ToArray();
        }

        public IEnumerable<Ecu> GetLoggersSupporting(Type vehicleSensorType)
        {
            return GetLoggersSupporting(vehicleSensorType, getDirectBoxElementList<Ecu>());
        }

        #region a2l stuff


        /// <summary>
        /// Syncs the name cache first, passing removals before additions, then has each direct PPM2
        /// logger recompute its logging rates.
        /// </summary>
        internal void UpdateA2lNameCacheAfterPstFileChanged(
            List<BoxElement> elementsToAdd,
            List<BoxElement> elementsToRemove)
        {
            mA2lNameCache.synchronizeFromA2l(elementsToRemove, elementsToAdd);
            foreach (PlatformLoggerPPM2 logger in getDirectBoxElementList<PlatformLoggerPPM2>())
            {
                logger.UpdateLoggingRates();
            }
        }

        internal string GetA2lNameFromCache(BoxElement element)
        {
            return mA2lNameCache.getDefaultA2lName(element);
        }

        internal void UpdateCache(BoxElement element, bool added = true)
        {
            // added defaults to true; false takes the element out of the cache.
            if (added) mA2lNameCache.updateCacheAdded(element); else mA2lNameCache.updateCacheRemoved(element);
        }
        #endregion

        /// <summary>
        /// Starts from every M60 pid between M60_FL and M60_RR in enum order with its description,
        /// merges discovered addresses, then drops pids already used by direct Ecus, giving back a
        /// list sorted by pid.
        /// </summary>
        internal IDictionary<int, string> GetAvailableDiscoverLocations(BoxElement device = null, ECU ecu = null)
        {
            var candidates = new SortedDictionary<int, string>();
            // The loop steps through enum values numerically, so every integer between the two
            // bounds becomes a candidate.
            for (var pid = DevicePids.M60_FL; pid <= DevicePids.M60_RR; ++pid)
            {
                candidates[(int)pid] = EnumDesc.GetDescription(pid);
            }

            // A null or non-discoverable ecu leaves only the M60 candidates.
            if (ecu?.IsDiscoverable == true)
            {
                foreach (var address in ecu.Discover.Addresses)
                {
                    // Discovered pids inside the range C50..DDU10 (the loggers and displays) are skipped. Pids
                    // outside it are added with the default label, which overwrites an M60
                    // description if the pid is the same.
                    if (address.PID < (int)DevicePids.C50
                        || address.PID > (int)DevicePids.DDU10)
                    {
                        candidates[address.PID] = Resources.strDefault;
                    }
                }
            }

            // The device passed in keeps its own pid in the list, so an edit dialog can still
            // offer the location it already has.
            foreach (var theDevice in getDirectBoxElementList<Ecu>())
            {
                if (!Equals(theDevice, device))
                {
                    candidates.Remove((int)theDevice.MsiType);
                }
            }

            return candidates;
        }

        #region Burst Channels
        public bool BurstChannelsVisible()
        {
            // True when a DeviceBT60 is a direct child.
            return getDirectBoxElement<DeviceBT60>() != null;
        }

        #endregion

        public bool IsDatasetExisting(string name)
        {
            // Returns false when the project has no dataset manager.
            return getDirectBoxElement<DatasetManager>()?.DoesDatasetExist(name) ?? false;
        }

        #region device stuff
        public IEnumerable<Device> GetDevices(bool includeMasterDevices = false)
        {
            // Copied into a new list, so callers can change the result without touching the
            // children.
            var resultList = new List<Device>(getDirectBoxElementList<Device>());
            if (includeMasterDevices)
            {
                // Master devices are appended after the direct devices and are looked up with
                // getBoxElementList rather than the direct list.
                resultList.AddRange(getBoxElementList<MasterDeviceBase>());
            }
            return resultList;
        }
        #endregion

        /// <summary>
        /// Collects the distinct non-empty sheet names from every element in the box, sorts them
        /// and puts an empty entry first; names B, A and B give an empty entry, then A, then B.
        /// </summary>
        internal List<string> GetMeasSheetNamesList()
        {
            Dictionary<string, bool> sheetDict = new Dictionary<string, bool>();
            // Uses the box's full element list, not only this vehicle's children.
            List<BoxElement> boxElements = BoxElement.mBox.getBoxElementList<BoxElement>();

            for (int postIdx = boxElements.Count - 1; 0 <= postIdx; --postIdx)
            {
                IMeasSheetDefinition ele = boxElements[postIdx] as IMeasSheetDefinition;

                string meassheet = ele == null ? null : ele.MeasSheet;
                if (!string.IsNullOrEmpty(meassheet) && !sheetDict.ContainsKey(meassheet))
                {
                    sheetDict[meassheet] = true;
                }
            }

            string[] sheets = new string[sheetDict.Count];
            sheetDict.Keys.CopyTo(sheets, 0);
            List<string> sortedNames = new List<string>(sheets);
            sortedNames.Sort();
            // The leading empty string gives an empty choice at the top of the list.
            sortedNames.Insert(0, string.Empty);

            return sortedNames;
        }
        #endregion

        #region overrides
        public override bool CanChangeProtectionState
        {
            get { return true; }
        }

        public override Vehicle getVehicle()
        {
            return this;
        }

        /// <summary>
        /// First direct Ecu that reports itself as engine controller, or null.
        /// </summary>
        public override BoxElement GetEngineController()
        {
            return getDirectBoxElementList<Ecu>().FirstOrDefault(x => x.isEngineController());
        }

        public override Image getImageSmall2D()
        {
            return Resources.Project_16;
        }

        /// <summary>
        /// Removes elements, then reacts per element: A2L cache, engine controller loss, time
        /// master loss, BT60 removal, dataset update and sensor reconfiguration, and finally one
        /// logger configuration update.
        /// </summary>
        public override void removeBoxElement(BoxElement[] elements)
        {
            // Captured before the base removal, because afterwards GetEngineController can no
            // longer find the removed controller.
            var lastEngineController = GetEngineController() as Ecu;
            base.removeBoxElement(elements);

            foreach (var element in elements)
            {
                // Update a2l name cache
                UpdateCache(element, false);

                // handle other objects types
                if (ReferenceEquals(element, lastEngineController)) //engine controller was removed
                {
                    foreach (var logger in GetAvailableLoggerDevices(true))
                    {
                        logger.deviceConfigurationChanged(DeviceConfigPart.None);
                    }
                }
                else if (element is Platform)
                {
                    if (element == mSystemLogger)
                    {
                        // Only the cached platform is cleared here; mSystemLoggerId keeps its
                        // value.
                        mSystemLogger = null;
                        changedBoxElementValue(new BoxElement[] { this });
                    }
                }
                else if (element is DeviceBT60)
                {
                    mSystemLogger?.adjustBt60BurstElements(false);
                }

                // Update dataset if needed
                if (element is Ecu theEcu)
                {
                    getDirectBoxElement<DatasetManager>()?.UpdateDatasetOfDevice(theEcu, true);
                }

                // The test covers the whole removed batch, so any sensor in it makes every direct
                // platform reload its sensor configuration.
                if (elements.Any(e => e is VehicleMeasurementSource))
                {
                    foreach (var platform in getDirectBoxElementList<Platform>())
                    {
                        platform.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }
                }
            }

            // Runs once after all removed elements have been handled.
            TellAllPlatformLoggersToUpdateConfigurations();
        }

        /// <summary>
        /// Adds elements, then reacts per element: A2L cache, a new engine controller, time master
        /// selection, BT60 burst elements, sensor caches, IP conflicts and datasets, and finally
        /// one logger configuration update.
        /// </summary>
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // The base add runs first so the new elements are children when GetEngineController
            // and the SystemLogger getter look for them.
            base.AddBoxElement(elements, isFromImport, index);
            var lastEngineController = GetEngineController() as Ecu;

            foreach (BoxElement element in elements)
            {
                // Update a2l name cache
                UpdateCache(element);

                // Handle other elements
                if (Equals(element, lastEngineController))
                {
                    foreach (var logger in GetAvailableLoggerDevices(true))
                    {
                        logger.deviceConfigurationChanged(DeviceConfigPart.None);
                    }
                }
                else if (element is Platform platform && !(element is PlatformSensorBox))
                {
                    // Reading SystemLogger can auto-select the real logger with the smallest Id
                    // among all children, including ones in this batch, so a later platform in the
                    // batch does not replace it.
                    if (SystemLogger == null && platform.IsRealLoggerDevice)
                    {
                        SystemLogger = element;
                    }
                }
                else if (element is DeviceBT60)
                {
                    // The current time master, if any, enables its burst elements for the new
                    // BT60.
                    mSystemLogger?.adjustBt60BurstElements(true);
                }
                else if (element is VehicleMeasurementSource)
                {
                    foreach (var lateralPlatform in getDirectBoxElementList<Platform>())
                    {
                        // Each platform refreshes its sensor cache before it is told that its
                        // sensor configuration changed.
                        lateralPlatform.UpdateSensorsCache(false);
                        lateralPlatform.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }
                }

                // Update dataset if needed
                var theEcu = element as Ecu;
                if (theEcu != null)
                {
                    ((Box)BoxElement.mBox).checkForIPAddressConflicts();
                    getDirectBoxElement<DatasetManager>()?.UpdateDatasetOfDevice(theEcu, false);
                }
            }

            TellAllPlatformLoggersToUpdateConfigurations();
        }

        /// <summary>
        /// Every entry goes in at index 0, so the final order is reversed: separator, create
        /// measuring views, separator, discovered devices, overview image when not protected,
        /// characteristics with a master license, separator, then the property items.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Properties, items);

            items.Insert(0, new ToolStripSeparator());
            if (LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                items.Insert(0, new ToolStripMenuItem(Resources.strShowCharacteristics, null, onShowCharacteristics));
            }
            if (!IsProtected(false))
            {
                items.Insert(0, new ToolStripMenuItem(Resources.strSystemOverviewImage, Resources.picture_16, onSystemOverviewImage));
            }
            ToolStripMenuItem showFoundDevicesItem = new ToolStripMenuItem(Resources.strShowDiscoveredDevices, null, onShowFoundDevices);
            // The discovered devices entry is disabled while the network is offline.
            showFoundDevicesItem.Enabled = AdministratorDevice.IsNetworkOnline;
            items.Insert(0, showFoundDevicesItem);
            items.Insert(0, new ToolStripSeparator());
            items.Insert(0, new ToolStripMenuItem(
                Resources.strCreateMeasViews, Resources.page_16, OnCreateMeasuringViews));
            items.Insert(0, new ToolStripSeparator());

            return items;
        }
        #endregion

        /// <summary>
        /// Both this and SystemLoggerID expose mSystemLoggerId; setting SystemLoggerID stores only
        /// the Id, which getSystemLogger resolves while mSystemLogger is still null.
        /// </summary>
        public sId SystemLoggerId => mSystemLoggerId;

        [Browsable(false)]
        public sId SystemLoggerID
        {
            get { return mSystemLoggerId; }

            set { mSystemLoggerId = value; }
        }

        #region IncludeFiles
        /// <summary>
        /// Lists files to include: the overview image path when set and MathConstants.xml, which is
        /// written anew into expandedFilesPath on every call.
        /// </summary>
        public override List<string> getReferencedFiles(string expandedFilesPath)
        {
            List<string> includeFiles = new List<string>();

            if (!string.IsNullOrEmpty(mSystemOverviewImageFile))
            {
                includeFiles.Add(mSystemOverviewImageFile);
            }

            string mathConstantsFile = Path.Combine(expandedFilesPath, "MathConstants.xml");
            ConstantItemCollection ff = ((Box)getBox()).MathConstants;
            Stream stream = null;
            try
            {
                // FileMode.Create overwrites an existing file; the file is listed only when
                // SaveToStream reports success.
                stream = new FileStream(mathConstantsFile, FileMode.Create, FileAccess.Write);
                if (ff.SaveToStream(stream))
                {
                    stream.Flush();
                    includeFiles.Add("\\MathConstants.xml");
                }
            }
            catch (Exception ex)
            {
                // A write error is logged and the constants file is left out of the list; the
                // stream is disposed in the finally block either way.
                RcLogger.Error(this, "An error occurred while saving the math constants.", ex);
            }
            finally
            {
                stream?.Dispose();
            }

            return includeFiles;
        }
        #endregion

        /// <summary>
        /// A toolbox device is checked through its Stub, any other IImportElement directly; the
        /// drop is allowed when the insertion rules report success or a failure with a message, and
        /// refused with no import item or a null result.
        /// </summary>
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            var item = (data.GetData(typeof(ToolDataItem)) as ToolDataItem);
            IImportElement importItem = null;
            var toolBoxElement = item?.Item as ToolBoxDevice;
            if (toolBoxElement != null)
            {
                importItem = toolBoxElement.Stub;
            }
            else
            {
                var iImportElement = item?.Item as IImportElement;
                if (iImportElement != null)
                {
                    importItem = iImportElement;
                }
            }
            if (importItem != null)
            {
                var result = importItem.Accept(ToolboxInsertionRules.Make(this));
                if (result != null)
                {
                    return result.IsSuccess || !string.IsNullOrEmpty(result.Message);
                }
            }

            return false;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // Always ProjectView, whatever testHidden says.
            return VisibilityType.ProjectView;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.TabbedDocument;
        }

        #region FileVersion

        /// <summary>
        /// Project was last written by this Version.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Category("Project properties")]
        [DisplayName("Version last written")]
        [Description("Project was last written by this Version.")]
        [Filter(FilterKind.Hide)]
        [ReadOnly(true)]
        [Print()]
        public string VersionLastWritten
        {
            get
            {
                // Version data lives on the parent Box; without one an empty string is returned.
                if (Parent is Box)
                {
                    return (Parent as Box).VersionLastWritten;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Project is created by this Version.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Category("Project properties")]
        [DisplayName("Version created")]
        [Description("Project is created by this Version.")]
        [Filter(FilterKind.Hide)]
        [ReadOnly(true)]
        [Print()]
        public string VersionCreated
        {
            get
            {
                if (Parent is Box)
                {
                    return (Parent as Box).VersionCreated;
                }
                return string.Empty;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public string LicenseNameReference
        {
            get
            {
                if (Parent is Box)
                {
                    return (Parent as Box).LicenseNameReference;
                }
                return string.Empty;
            }
        }

        public string ProjectLicenseRoles
        {
            get
            {
                // Role map entries ordered by value and joined as key: value pairs; a map with A
                // to 2 and B to 1 gives "B: 1, A: 2".
                return string.Join(", ", BoxElement.LicenseRolesController.NumberRolesConverter.RoleMap
                    .OrderBy(kvp => kvp.Value)
                    .Select(x => string.Format("{0}: {1}", x.Key, x.Value)));
            }
        }
        #endregion

        #region Background Image

        [Filter()]
        [DisplayName("Background image")]
        [Description("The current system overview background image.")]
        [Category("Project properties")]
        [Print()]
        [Browsable(false)]
        public string SystemOverviewImageFile
        {
            get
            {
                return mSystemOverviewImageFile;
            }

            set
            {
                // While deserializing, the stored relative path is taken as it is.
                if (BoxElement.IsDeserializing)
                {
                    mSystemOverviewImageFile = value;
                    return;
                }

                // The new image that is to be displayed will only be added to the project if it is not already part of it
                string expandedPath = ((Box)BoxElement.mBox).ExpandedFilesPath;
                // Only the file name of the chosen source path is kept; C:\pics\car.png ends up as
                // \SystemOverviewImages\car.png in the project.
                string path = Path.Combine("SystemOverviewImages", Path.GetFileName(value));
                string dstPath = Path.Combine(expandedPath, path);
                // An existing file with the same name in the project is kept, not overwritten.
                if (!System.IO.File.Exists(dstPath))
                {
                    IOOperation.SaveFileCopy(value, dstPath);
                }

                mSystemOverviewImageFile = @"\" + path;
                changedBoxElementValue(new BoxElement[] { this });
            }
        }
        #endregion

        #region Projects prior to V1.4

        [Browsable(false)]
        public Link[] Links
        {
            // The getter always returns null, so this property only carries values in, into
            // mLinksPrevTo1_4.
            get { return null; }

            set { this.mLinksPrevTo1_4 = value; }
        }

        #endregion

        #region load conversion
        /// <summary>
        /// Load-time migration in a fixed order: device descriptions, C60 to DDU8, measurement
        /// folder container, dataset manager, links prior to 1.4, MS24 migration, sensor checks,
        /// then the base class; returns true if any step changed the project.
        /// </summary>
        protected override bool checkProjectLoadState(
            ApplicationVersion versionLastWritten,
            BoxElement parentElement,
            bool calledFromImport)
        {
            bool hasChanged = false;
            var boxPath = ((Box)BoxElement.mBox).ExpandedFilesPath;
            foreach (var device in getDirectBoxElementList<Device>())
            {
                // The |= assignment runs the conversion for every device; when importing, the path
                // points to an import subfolder.
                hasChanged |= device.ConvertToIdDeviceDescription(Path.Combine(boxPath, calledFromImport ? "import" : string.Empty));
            }

            if (versionLastWritten < mRCVersion1_5_0_36)
            {
                var c60s = getDirectBoxElementList<PlatformLoggerC60>();
                // Scans from the end and stops after the first C60 carrying the DDU8 pid, whether
                // its conversion worked or not.
                for (var i = c60s.Count - 1; i >= 0; --i)
                {
                    var current = c60s[i];
                    if (!(current is PlatformLoggerDDU8) &&
                        current.MsiType == DevicePids.DDU8)
                    {
                        try
                        {
                            var ddu8 = new PlatformLoggerDDU8(current);
                            // The replacement is appended at the end of the children, not put in
                            // the old position.
                            mChildElements.Remove(current);
                            mChildElements.Add(ddu8);
                            hasChanged = true;
                        }
                        catch (Exception ex)
                        {
                            // A failed conversion is logged against the old element, which stays
                            // in place.
                            MessageModel.AddLogMessage(LogLevel.Error,
                                $"Failed to convert C60 to DDU8 ({ex.Message}).", current);
                        }
                        break;
                    }
                }
            }

            var measFolders = getDirectBoxElement<MeasurementFolderContainer>();
            if (measFolders == null)
            {
                measFolders = new MeasurementFolderContainer
                {
                    Id = BoxElement.getNewId(),
                    Name = RcSettings.Default.strNewMeasContainerName
                };
                // Walking backwards keeps indices valid across RemoveAt; the loose folders land in
                // the container in reverse of their old order.
                for (var i = mChildElements.Count - 1; i >= 0; --i)
                {
                    var measFolder = mChildElements[i] as MeasurementFolder;
                    if (measFolder != null)
                    {
                        measFolders.ChildElements.Add(measFolder);
                        mChildElements.RemoveAt(i);
                        hasChanged = true;
                    }
                }
                mChildElements.Add(measFolders);
            }

            var datasetManager = getDirectBoxElement<DatasetManager>();
            if (datasetManager == null)
            {
                // A missing dataset manager is created with a new Id and this vehicle as parent.
                mChildElements.Add(new DatasetManager { Id = BoxElement.getNewId(), Parent = this });
                hasChanged = true;
            }

            if (versionLastWritten < mRCVersion1_4_0 && mLinksPrevTo1_4 != null)
            {
                RcLogger.WarnFormat(this, "database conversion: moving vehicle linklist({0}) to project root", mLinksPrevTo1_4.Length);

                // Links are added from the last to the first.
                for (var i = mLinksPrevTo1_4.Length - 1; i >= 0; --i)
                {
                    addLink(mLinksPrevTo1_4[i]);
                }
                mLinksPrevTo1_4 = null;

                // fix the image path: copy the current image to the new base folder
                var curPath = boxPath + mSystemOverviewImageFile;
                var oldPath = ApplicationPaths.UnversionedAppDataPath + mSystemOverviewImageFile;
                if (!File.Exists(curPath) && File.Exists(oldPath))
                {
                    IOOperation.SaveFileCopy(oldPath, curPath);
                }

                hasChanged = true;
            }

            // The MS24 migration result is kept apart and combined in the final return.
            var ms24Migrated = DeviceMS24.migrateMS24(this, versionLastWritten);

            var vehicleMeasurementSources = getDirectBoxElementList<VehicleMeasurementSource>();
            foreach (var sensor in vehicleMeasurementSources)
            {
                hasChanged |= sensor.CheckProjectLoadState(
                    versionLastWritten,
                    this,
                    calledFromImport);
            }

            // The base check runs only after all vehicle-level conversions.
            var changedByBase = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            return hasChanged | changedByBase | ms24Migrated;
        }
        #endregion

        #region private functions

        /// <summary>
        /// Resolves the time master: returns the cache; with no Id picks the real logger with the
        /// smallest Id and persists it; with an Id looks it up in the box and, if it is gone or not
        /// a Platform, clears the Id and retries.
        /// </summary>
        private Platform getSystemLogger()
        {
            if (mSystemLogger != null)
            {
                return mSystemLogger;
            }

            if (mSystemLoggerId == sId.Empty)
            {
                // Loggers with Ids 7, 3 and 5 give 3; with no real logger the result is null and
                // the next call tries again.
                List<Platform> loggers = this.getDirectBoxElementList<Platform>()
                    .Where(x => x.IsRealLoggerDevice)
                    .ToList();

                sId minIdx = sId.MaxValue;
                int valLoggerIdx = -1;
                for (var logIdx = loggers.Count - 1; 0 <= logIdx; --logIdx)
                {
                    Platform logger = loggers[logIdx];
                    if (minIdx > logger.Id)
                    {
                        minIdx = logger.Id;
                        valLoggerIdx = logIdx;
                    }
                }

                if (valLoggerIdx > -1)
                {
                    mSystemLogger = loggers[valLoggerIdx];
                    mSystemLoggerId = mSystemLogger.Id;
                    // Choosing a logger is saved as a change of this vehicle.
                    changedBoxElementValue(new BoxElement[] { this });
                    RcLogger.Info(this, string.Format("Set new system logger to {0}.", mSystemLogger));
                }
            }
            else
            {
                mSystemLogger = getBox().getBoxElement(mSystemLoggerId) as Platform;
                if (mSystemLogger == null)
                {
                    mSystemLoggerId = sId.Empty;
                    // The cleared Id is signalled through the NoDB variant; the recursive call
                    // then takes the empty-Id branch, so it recurses at most once.
                    changedBoxElementValueNoDB(new BoxElement[] { this });
                    return getSystemLogger();
                }

                RcLogger.Info(this, string.Format("Found system logger: {0}", mSystemLogger));
            }

            return mSystemLogger;
        }
        #endregion

        internal void onIdle()
        {
            // Forwards the idle tick to each direct device's change tracker, skipping devices
            // without one.
            foreach (var device in this.getDirectBoxElementList<Device>())
            {
                device.ChangeTrackerService?.onIdle();
            }
        }

        #region Synchronize

        public IEnumerable<Ecu> getSynchronizeDevices()
        {
            // Visible direct Ecus implementing IDeviceSyncSupport; used by the synchronize,
            // tooltip and save menus.
            return getDirectBoxElementList<Ecu>().Where(x => x is IDeviceSyncSupport && x.isObjectVisible());
        }
        public Dictionary<Image, string> GetSynchronizeDevicesTooltipText()
        {
            // Keys are device images, and Dictionary.Add throws if two devices return the same
            // Image instance.
            Dictionary<Image, string> reply = new Dictionary<Image, string>();
            foreach (Ecu device in getSynchronizeDevices())
            {
                reply.Add(device.getImageSmall2D(), device.Name + ": " + EnumDesc.GetDescription(device.ConnectionState));
            }
            return reply;
        }

        /// <summary>
        /// create synchronize menu for project
        /// </summary>
        /// <returns>List of ToolStripItems for context menu, if only one device exists, its items are returned </returns>
        public List<ToolStripItem> getSynchronizeMenu()
        {
            List<ToolStripItem> menu = new List<ToolStripItem>();
            List<Ecu> synchronizingDevices = getSynchronizeDevices().ToList();
            foreach (Ecu device in synchronizingDevices)
            {
                List<ToolStripItem> deviceCMItems = device.getCMItems(RibbonPageType.None);
                ToolStripMenuItem deviceItem = null;

                for (int i = 0; i < deviceCMItems.Count; i++)
                {
                    ToolStripMenuItem item = deviceCMItems[i] as ToolStripMenuItem;
                    if (item != null && item.Text == Resources.strSynchronize)
                    {
                        deviceItem = new ToolStripMenuItem(
                            device.Name, device.getImageSmall2D()) { Checked = device.ConnectionState != ConnectionState.Offline };

                        // Adding a WinForms ToolStripItem to another collection takes it from its
                        // old owner, so the count drops each pass and the loop ends.
                        while (item.DropDownItems.Count > 0)
                        {
                            deviceItem.DropDownItems.Add(item.DropDownItems[0]);
                        }
                        break;
                    }
                }

                if (deviceItem != null)
                {
                    GardeVik.DynamicContextMenuStrip.removeDuplicateSeparators(deviceItem.DropDownItems);
                    menu.Add(deviceItem);
                }
                deviceItem = null;
            }

            // With one device entry, its children replace the wrapper so the menu shows them
            // directly.
            if (menu.Count == 1)
            {
                var tmpMenuItem = menu[0] as ToolStripMenuItem;
                for (int i = 0; i < tmpMenuItem.DropDownItems.Count; ++i)
                {
                    menu.Add(tmpMenuItem.DropDownItems[i]);
                }
                menu.RemoveAt(0);
            }
            // The test counts devices, not entries, so flattened entries of a single device keep
            // their order.
            if (synchronizingDevices.Count > 1)
            {
                menu.Sort(ToolStripItemSorter);
            }
            return menu;
        }

        public List<ToolStripItem> getSaveMenu()
        {
            List<ToolStripItem> menu = new List<ToolStripItem>();
            foreach (Ecu device in getSynchronizeDevices())
            {
                // Clicking copies the working page to the reference page of that device; the entry
                // is disabled when the device disallows it and coloured by its state.
                var copyItem = new ToolStripMenuItem(device.Name, device.getImageSmall2D(), device.OnCopyWP2RP)
                {
                    Enabled = device.AllowCopyWP2RP,
                    BackColor = device.getStateColor(),
                    AutoToolTip = false,
                    ToolTipText = String.Format(App.Properties.Resources.strExecuteCopyWPToRPDevice, device.Name)
                };

                menu.Add(copyItem);
            }

            menu.Sort(ToolStripItemSorter);

            return menu;
        }
        #endregion

        #region A2l Data Logger File Search

        /// <summary>
        /// Builds all logger configurations. It will do so synchronously.
        /// Exceptions caught in BuildConfiguration will be logged
        /// </summary>
        internal void buildDataLoggerConfigurations()
        {
            RcLogger.InfoFormat(this, mName + ": Creating all logger configurations");
            // Devices without a builder are skipped; each build gets an empty location list, and
            // an exception is logged so the next device still builds.
            foreach (var device in this.getDirectBoxElementList<Device>())
            {
                var builder = device.ConfigurationFileBuilder;
                if (builder != null)
                {
                    try
                    {
                        builder.BuildConfiguration(
                            new List<RaceCon.Core.RemoteFileConfiguration.IConfigurationFileBuilder.LocationInfo>(), true);
                    }
                    catch (Exception ex)
                    {
                        RcLogger.Error(this, Name + ": Exception while buildconfiguration", ex);
                    }
                }
            }

            RcLogger.Info(this, mName + ": Finished creating all logger configurations");
        }
        #endregion

        #region Logger Migration

        /// <summary>
        /// Does nothing under unit tests; otherwise any cancel, a missing temp drive or a failure
        /// while assigning program archives ends in MigrationException with the cancelled message.
        /// </summary>
        public void openPlatformLoggerMigration()
        {
            if (UnitTestDetector.IsRunningFromUnitTest)
            {
                return;
            }

            using (var dlg = new LoggerMigratonDlg(this))
            {
                var form = Application.OpenForms["MainView"];
                // The splash is faded out before the dialog can open.
                Splash.Fadeout();
                if (!ApplicationPaths.IsTempDriveAvailable())
                    throw new MigrationException(App.Properties.Resources.strMigrationCancelledMsg);
                if (dlg.ShowDialog(form) != DialogResult.OK)
                    throw new MigrationException(App.Properties.Resources.strMigrationCancelledMsg);
                try
                {
                    form.Cursor = Cursors.WaitCursor;
                    var loggers = getDirectBoxElementList<Platform>();
                    // Keyed by logger type; each direct platform takes the program archive chosen
                    // for its runtime type.
                    var loggerTypeDict = dlg.LoggerDict;
                    foreach (var logger in loggers)
                    {
                        if (!logger.SetNewProgramArchiveWithDialog(() => logger.setProgramArchive(loggerTypeDict[logger.GetType()].ProgramArchive, string.Empty, false, false)))
                        {
                            throw new MigrationException(App.Properties.Resources.strMigrationCancelledMsg);
                        }
                    }
                }
                catch
                {
                    throw new MigrationException(App.Properties.Resources.strMigrationCancelledMsg);
                }
                finally
                {
                    form.Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region Contextmenu Execution

        private void onShowCharacteristics(object sender, EventArgs e)
        {
            try
            {
                // Wait cursor only while the dialog is being created; reset in the finally block.
                Cursor.Current = Cursors.WaitCursor;

                using (var form = new CharacteristicsDlg(this))
                {
                    form.ShowDialog(Application.OpenForms["MainView"]);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void onSystemOverviewImage(object sender, EventArgs e)
        {
            using (var form = new SystemoverviewBitmapDlg(this))
            {
                form.ShowDialog(Application.OpenForms["MainView"]);
            }
        }

        private void onShowFoundDevices(object sender, EventArgs e)
        {
            // The dialog gets null and is parented to the topmost form.
            using (var form = new PlatformSensorBoxOverviewDlg(null))
            {
                form.ShowDialog(TaskDialog.TopmostFormHandle);
            }
        }
        #endregion

        private BoxElement getMeasFolderForMeasView()
        {
            var measFolderName = RcSettings.Default.strDeviceChannelsFolderName;
            // Looked up by the configured device channels folder name in the container's direct
            // children.
            var child = this.getDirectBoxElement<MeasurementFolderContainer>().ChildElements.find<MeasurementFolder>(measFolderName, false);
            if (child == null)
            {
                var tmp = new MeasurementFolder(measFolderName, false);
                // The new folder's children are cleared so it starts empty before pages are added.
                tmp.ChildElements.Clear();
                return tmp;
            }
            return child;
        }

        internal IEnumerable<Device> GetDeviceParts(Device device)
        {
            // Direct devices sharing the given device's DevicePartGuid, the device itself included
            // when it is a direct child.
            return getDirectBoxElementList<Device>().Where(x => x.DevicePartGuid == device.DevicePartGuid);
        }

        /// <summary>
        /// Retrieves a fault memory string after the next call
        /// </summary>
        /// <returns>The next fault, cycling through all faults, or null if there is none</returns>
        public string GetNextFault(out List<Ecu> faultedEcus)
        {
            faultedEcus = null;
            IList<string> faultMem = null;

            // ToDictionary pulls one Ecu at a time, so the value selector reads the faultMem just
            // set by the Where test for that same Ecu.
            var ecuFaults = getDirectBoxElementList<Ecu>().Where(x => (faultMem = x.GetFaultStrings().ToList()).Any())
                .ToDictionary(x => x, value => faultMem);
            if (ecuFaults.Count == 0)
            {
                return null;
            }
            // Left null when no Ecu has faults.
            faultedEcus = ecuFaults.Keys.ToList();
            var selection = new List<string>();
            foreach (var kvp in ecuFaults)
            {
                selection.AddRange(kvp.Value.Select(x => $"{kvp.Key}, {x}"));
            }

            return selection[NextFaultMemIdx++ % selection.Count];
        }

        /// <summary>
        /// Static, so the cycling position is shared by all Vehicle instances and does not reset
        /// when the fault list changes.
        /// </summary>
        static int NextFaultMemIdx = 0;

        public void ClearFaultMemory(Device device = null)
        {
            // A null device clears every direct Ecu; each clear runs on its own task and the call
            // blocks until all finish, with Task.WaitAll throwing an AggregateException if any
            // fails.
            var tasks = getDirectBoxElementList<Ecu>()
                .Where(x => device == null || x == device)
                .Select(x => Task.Factory.StartNew(() => x.ClearFaults()));

            Task.WaitAll(tasks.ToArray());
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor receives this vehicle and chooses its own Vehicle
            // handling.
            return visitor.Visit(this);
        }
    }
}
