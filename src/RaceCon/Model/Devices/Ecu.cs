using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices.Synchronization;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// A control unit with calibration data: its characteristics, datasets, parameter files and
    /// fault memory.
    /// </summary>
    public abstract class Ecu : Device, IDeviceA2LBased
    {
        /// <summary>
        /// Outcome of writing one characteristic value; the values above 5 are errors.
        /// </summary>
        public enum CharValueState
        {
            Valid = 0,
            Unchanged = 1,
            Rounded = 2,
            LimitedToMin = 3,
            LimitedToMax = 4,
            ReadOnly = 5,
            InvalidValue = 6,
            ValueNotFound = 7,
        }

        /// <summary>While set, ECUs make no attempt to connect (e.g. during an import).</summary>
        public static readonly ManualResetEvent DisableTryConnect = new ManualResetEvent(false);

        private static bool sRecreatingResources = true;
        private MILStateType mMILState = MILStateType.unknown;
        private List<SingleFault> mFaults = new List<SingleFault>();

        protected Ecu()
        {
        }

        private protected Ecu(Ecu ecu) : base(ecu)
        {
        }

        private protected Ecu(DevicePids pid, string name, string a2lFilename, string hexFilename, string errorTextFile, Guid devicePartGuid)
            : base(pid, name, a2lFilename, hexFilename, devicePartGuid)
        {
            InitFaultMemInfo(errorTextFile);
        }

        /// <summary>True while resources of ECUs may not be created (recreation switched off).</summary>
        public static bool PreventCreatingResources => !sRecreatingResources;

        /// <summary>Switches the creation of resources from the description files on or off.</summary>
        public static void setRecreatingResources(bool recreate) => sRecreatingResources = recreate;

        /// <summary>Extracts the ECU's data for cloning or applies a clone to it.</summary>
        public static void doCloneECU(Ecu ecu, CloneAction action)
        {
            using (var dlg = new CloneEcuDlg(action, ecu))
            {
                dlg.ShowDialog(TaskDialog.MainFormHandle);
            }
        }

        /// <summary>Files flashed with the configuration (the program archive first).</summary>
        [Browsable(false)]
        public string[] FlashConfigFileNames { get; set; } = new string[1];

        /// <summary>Copies the status block description into the local store for the logger or engine controller.</summary>
        protected void setStatusBlockIniFile(string iniFile)
        {
            if (this is IDataLogger logger)
            {
                logger.StatusBlockIniFile = string.IsNullOrEmpty(iniFile) ? "---" : Path.GetFileName(copyFileToLocalStore(iniFile));
            }
            else if (this is DeviceMS5x engineController)
            {
                engineController.StatusBlockIniFile = string.IsNullOrEmpty(iniFile) ? string.Empty : copyFileToLocalStore(iniFile);
            }
        }

        #region kind

        public virtual bool isEngineController() => false;

        /// <summary>True for ECUs whose logging runs through the DLS data logging system.</summary>
        public virtual bool isDLSEcu() => false;

        public virtual HexIds getHexId() => HexIds.HEXID_NONE;

        public virtual bool isSupportingLaptrigger() => false;

        public virtual bool isSupportingFuelConsumption() => false;

        /// <summary>True when the logger may address the ECU's measurements by name.</summary>
        public virtual bool IsMeasByNameSource() => isDLSEcu();

        /// <summary>The ECU's channels the logger can record.</summary>
        public virtual List<Channel> GetLoggerMeasurableChannels(AvailableChannelsMode mode, bool elementsForMeasurementSheet) =>
            getBoxElementList<Channel>().Where(c => c.isObjectVisible(true)).ToList();

        /// <summary>The parts of the ECU that come along when it is imported (itself and, if asked, the others).</summary>
        public IEnumerable<Device> GetDevicePartsForImport(bool withOtherParts) =>
            withOtherParts ? GetDeviceParts() : new Device[] { this };

        public string GetFullDataFileName(string expandedFilesPath) =>
            string.IsNullOrEmpty(mHexFilename) ? string.Empty : expandedFilesPath + mHexFilename;

        #endregion

        #region fault memory

        [XmlIgnore, Browsable(false)]
        public MILStateType MILState => mMILState;

        /// <summary>Takes the fault memory read from the ECU.</summary>
        public void SetFaultMemory(MILStateType milState, List<SingleFault> faults)
        {
            mMILState = milState;
            mFaults = faults ?? new List<SingleFault>();
            changedBoxElementValueNoDB(new BoxElement[] { this });
        }

        /// <summary>Forgets the fault memory read last, e.g. on disconnect.</summary>
        public void ResetFaults()
        {
            SetFaultMemory(MILStateType.unknown, new List<SingleFault>());
        }

        /// <summary>Clears the fault memory on the ECU.</summary>
        public void ClearFaults()
        {
            if (DeviceController?.ClearFaultMemory() == true)
            {
                ResetFaults();
            }
        }

        /// <summary>The faults as table rows; the column keys are mapped to their captions.</summary>
        public IList<Dictionary<string, object>> GetFaults(out Dictionary<string, string> columnNames)
        {
            columnNames = new Dictionary<string, string>
            {
                { "Location", "Location" },
                { "Type", "Type" },
                { "Duration", "Duration" },
                { "Text", "Text" },
            };
            var rows = new List<Dictionary<string, object>>();
            foreach (SingleFault fault in mFaults)
            {
                getFaultData(fault, out string location, out string kind, out string duration);
                rows.Add(new Dictionary<string, object>
                {
                    { "Location", location },
                    { "Type", kind },
                    { "Duration", duration },
                    { "Text", FaultMemoryInformation?.getErrorText(fault.KindID, (int)fault.LocationID) ?? string.Empty },
                });
            }
            return rows;
        }

        /// <summary>One line per fault, for the vehicle's fault report.</summary>
        public IEnumerable<string> GetFaultStrings() =>
            GetFaults(out _).Select(row => string.Join(" ", row.Values.Where(v => v != null && v.ToString().Length > 0)));

        #endregion

        #region calibration data

        /// <summary>
        /// All calibration items of the ECU; <paramref name="failCount"/> counts those whose value
        /// could not be read from local memory.
        /// </summary>
        public IEnumerable<CharacteristicECUBase> getAllCharacteristicsECU(out int failCount, bool withValues, bool fromLocalMemory)
        {
            List<CharacteristicECUBase> characteristics = getBoxElementList<CharacteristicECUBase>();
            failCount = withValues ? characteristics.Count(c => !c.isDataValid()) : 0;
            return characteristics;
        }

        /// <summary>Address range of a page of the ECU's memory.</summary>
        public void getPageBorders(DevicePage page, out uint addressStart, out uint addressEnd)
        {
            DeviceMemorySegment[] segments = DeviceMemory.getPages(page);
            addressStart = segments.Length == 0 ? 0 : segments.Min(s => s.Address);
            addressEnd = segments.Length == 0 ? 0 : segments.Max(s => s.Address + (uint)s.Data.Length);
        }

        /// <summary>Reads the calibration pages of the connected ECU into local memory.</summary>
        public void uploadCalibrationPagesToLocalMemory()
        {
            Upload(false, true, true);
        }

        /// <summary>Writes all local data of the ECU to a data file.</summary>
        public bool onReadDataFromECU(string fileName, out string error)
        {
            error = null;
            if (ConnectionState == ConnectionState.Connected)
            {
                uploadCalibrationPagesToLocalMemory();
            }
            if (!DeviceMemory.saveAll(fileName))
            {
                error = $"Unable to write {fileName}.";
                return false;
            }
            return true;
        }

        /// <summary>Writes the given characteristics to a parameter file.</summary>
        public bool export2CharFile(string fileName, IEnumerable<CharacteristicECUBase> characteristics, string description, bool showDialog, out string error)
        {
            CharFile file = toCharFile(characteristics);
            string extension = Path.GetExtension(fileName);
            CharFile.FileType type = extension.StartsWith(".dc", StringComparison.OrdinalIgnoreCase) ? CharFile.FileType.DCM : CharFile.FileType.PAR;
            return file.save(type, fileName, EPK, ActivePage.ToString(), description ?? string.Empty, showDialog, out error);
        }

        /// <summary>Reads a parameter file into the work page; values that could not be taken are listed.</summary>
        public bool onParameterImport(string fileName, out List<string> errors)
        {
            errors = new List<string>();
            CharFile file = CharFile.deserialize(fileName);
            if (file == null)
            {
                errors.Add($"Unable to read {fileName}.");
                return false;
            }
            var byName = getBoxElementList<CharacteristicECUBase>().GroupBy(c => c.A2LName).ToDictionary(g => g.Key, g => g.First());
            foreach (CharFile.BaseValue value in file.Values.Values)
            {
                if (!byName.TryGetValue(value.Name, out CharacteristicECUBase characteristic))
                {
                    errors.Add(value.Name);
                    continue;
                }
                if (characteristic.isReadOnly() || !value.IsValueValid)
                {
                    errors.Add(value.Name);
                }
                else if (value is CharFile.CharValue single)
                {
                    characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, single.Value, false);
                }
                else if (value is CharFile.CharString text)
                {
                    characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, text.Value, false);
                }
                else
                {
                    // Blocks, curves and maps need the axis handling of the import dialog.
                    errors.Add(value.Name);
                }
            }
            changedBoxElementValue(new BoxElement[] { this });
            return WriteCharacteristicsToECUAtParFileImport();
        }

        public void onParameterImport(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = "DCM (*.dcm)|*.dcm|PAR (*.par)|*.par" })
            {
                if (dlg.ShowDialog() == DialogResult.OK && !onParameterImport(dlg.FileName, out List<string> errors))
                {
                    MessageModel.AddLogMessages(LogLevel.Warning, errors, this);
                }
            }
        }

        /// <summary>
        /// Writes the parameters of the definition file (or all) to a parameter file; the values that
        /// could not be converted are listed.
        /// </summary>
        public bool onParameterExport(string fileName, CharFile parameterDefinition, out List<string> conversionErrors, out string exceptionMessage)
        {
            conversionErrors = new List<string>();
            exceptionMessage = null;
            try
            {
                IEnumerable<CharacteristicECUBase> characteristics = getAllCharacteristicsECU(out _, true, ConnectionState != ConnectionState.Connected);
                if (parameterDefinition != null)
                {
                    var wanted = new HashSet<string>(parameterDefinition.Values.Keys);
                    conversionErrors.AddRange(wanted.Except(characteristics.Select(c => c.A2LName)));
                    characteristics = characteristics.Where(c => wanted.Contains(c.A2LName));
                }
                return export2CharFile(fileName, characteristics, null, false, out exceptionMessage);
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
                return false;
            }
        }

        /// <summary>After a parameter file import: sends the changed data to a connected ECU.</summary>
        internal virtual bool WriteCharacteristicsToECUAtParFileImport()
        {
            if (ConnectionState != ConnectionState.Connected)
            {
                return true;
            }
            return Download(null, null, false, true) == ConfigurationState.Synchronous;
        }

        /// <summary>Makes the dataset's data the ECU's local data.</summary>
        public bool activateDataFromDataset(Dataset dataset) => activateDataset(dataset);

        private protected virtual bool activateDataset(Dataset dataSet)
        {
            string[] dataFiles = dataSet.GetBinFiles();
            return dataFiles.Length > 0 && dataFiles.All(f => importFromDataFile(f, DevicePage.UpDownLoad, true));
        }

        #endregion

        #region menu handlers

        /// <summary>Number of calibration items whose work page value differs from the reference page.</summary>
        public int getWPRPDiffCount() => getBoxElementList<CharacteristicECUBase>().Count(c =>
        {
            int size = c.getSize();
            if (size <= 0)
            {
                return false;
            }
            uint address = c.Address;
            return !DeviceMemory.getData(this, DevicePage.WorkPage, address, size)
                                .SequenceEqual(DeviceMemory.getData(this, DevicePage.RefPage, address, size));
        });

        /// <summary>Compares the pages with the ECU and lets the user synchronize them.</summary>
        public void onSynchronizeWithECU(object sender, EventArgs e)
        {
            ConfigurationState state = new EcuSynchronization(this).SynchronizeWithDevice();
            if (state != ConfigurationState.Synchronous)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, $"{Name}: {state}", this);
            }
        }

        public void onReadDataFromECU(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog { Filter = "HEX (*.hex)|*.hex", FileName = Name })
            {
                if (dlg.ShowDialog() == DialogResult.OK && !onReadDataFromECU(dlg.FileName, out string error))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, error, this);
                }
            }
        }

        public void onParameterExport(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog { Filter = "DCM (*.dcm)|*.dcm|PAR (*.par)|*.par", FileName = Name })
            {
                if (dlg.ShowDialog() == DialogResult.OK && !onParameterExport(dlg.FileName, null, out List<string> notExported, out string error))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, error ?? string.Join(", ", notExported), this);
                }
            }
        }

        public void onWriteDataToECU(object sender, EventArgs e)
        {
            if (Download(null, null, true, true) != ConfigurationState.Synchronous)
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strWriteToDevFailed, Name), this);
            }
        }

        public void onCreateDataset(object sender, EventArgs e) => SaveLastActiveDataset(Name);

        public void onSelectAndActivateDataset(object sender, EventArgs e)
        {
            DatasetManager manager = mBox.getBoxElement<DatasetManager>();
            using (var dlg = new LoadDatasetDlg(manager, this))
            {
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedDataset != null)
                {
                    activateDataFromDataset(dlg.SelectedDataset);
                }
            }
        }

        /// <summary>Lets the user compare and merge the work and reference page.</summary>
        public void onMergeCompareWPRP(object sender, EventArgs e)
        {
            DatasetManager.MergeCompare(new List<DatasetTransfer>
            {
                new DatasetTransfer(Dataset.FromDevice(this, DateTime.Now.ToBinary(), "WP"), DevicePage.WorkPage, false),
                new DatasetTransfer(Dataset.FromDevice(this, DateTime.Now.ToBinary(), "RP"), DevicePage.RefPage, true),
            });
        }

        /// <summary>Exports the characteristics shown on a measurement sheet to a parameter file.</summary>
        public void OnParameterExport(MeasurementPage sheet)
        {
            using (var dlg = new SaveFileDialog { Filter = "DCM (*.dcm)|*.dcm|PAR (*.par)|*.par" })
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                var linked = new List<BoxElement>();
                sheet.getExternalLinkedElements(linked);
                var characteristics = linked.OfType<CharacteristicECUBase>().Where(c => c.getDevice() == this).Distinct();
                if (!export2CharFile(dlg.FileName, characteristics, null, true, out string error))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, error, this);
                }
            }
        }

        /// <summary>Connects unless connecting is disabled; <paramref name="now"/> stamps the attempt.</summary>
        public void TryToConnect(ulong now)
        {
            if (DisableTryConnect.WaitOne(0) || ConnectionState != ConnectionState.Offline || DeviceController == null)
            {
                return;
            }
            DeviceController.Synchronize();
        }

        #endregion
    }
}
