/*
 * Builds the device's calibration tables on the working page from the configured model. These
 * cover logger and display settings, device configuration bits, CAN bus timing, the CAN-in and
 * CAN-out message tables, master-device tables and the global sensor tables. createConfiguration
 * is the entry point: it refreshes the device caches and writes device-specific scalars. It then
 * runs the CAN, master and sensor builders in that order and finally copies the working page to
 * the reference page. Each table builder gets a dictionary from an Init helper that maps a key
 * constant to a CfgMatData found by characteristic name, fills its Values arrays by message or
 * entry index, and calls Write. Any failure is logged, turned into a DLSConfigurationException,
 * handled, and reported as a false return.
 */
using System;
using ObmeTor.GuiLayer;
using System.Collections.Generic;
using ObmeTor.GuiLayer;
using System.Linq;

using App.Properties;

using RaceCon.A2L;

using RaceCon.Common;

using RaceCon.GuiLayer;

using log4net;

using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

using static RaceCon.Model.BoxElement;
using static RaceCon.Model.Signals.CanBus;

using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Core.CharacteristicConfigurationService
{
    /// <exclude />
    public class PlatformCharacteristicConfigurationService : ICharacteristicConfigurationService
    {
        #region - Canin configuration member strings -
        /// <summary>
        /// Keys into the dictionaries built by InitCanInConfigV1, InitCanInConfigV2 and
        /// InitCanOutConfig. One key can stand for a CAN-in table in one dictionary and a CAN-out
        /// table in another. Keys starting with Mb_ index tables by message slot, Ch_ by channel
        /// entry, and RZ_ by range entry in the V1 layout.
        /// </summary>
        private const string Mb_CanID = "Mb_CanID";
        private const string Mb_CanDlc = "Mb_CanDlc";
        private const string Mb_ChhsumType = "Mb_ChksumType";
        private const string Mb_ChksumMask = "Mb_ChksumMask";
        private const string Mb_CounterStart = "Mb_CounterStart";
        private const string Mb_CounterEnd = "Mb_CounterEnd";
        private const string Mb_CanIntf = "Mb_CanIntf";

        /// <summary>
        /// These event keys are filled only by createCanOutConfiguration, and only for messages
        /// whose grid is the event type.
        /// </summary>
        private const string Mb_Event = "Mb_Event";
        private const string Mb_Event_address = "Mb_Event_address";
        private const string Mb_Event_mask = "Mb_Event_mask";
        private const string Mb_Event_quant_a = "Mb_Event_quant_a";
        private const string Mb_Event_quant_b = "Mb_Event_quant_b";
        private const string Mb_Event_quant_c = "Mb_Event_quant_c";
        private const string Mb_Event_quant_d = "Mb_Event_quant_d";
        private const string Mb_Event_quant_e = "Mb_Event_quant_e";
        private const string Mb_Event_quant_f = "Mb_Event_quant_f";
        private const string Mb_Event_data_type = "Mb_Event_data_type";
        private const string Mb_Event_edge = "Mb_Event_edge";

        /// <summary>
        /// Channel keys used by both the CAN-in and the CAN-out builders, each against its own
        /// characteristic names.
        /// </summary>
        private const string Ch_MsgInd = "Ch_MsgInd";
        private const string Ch_RZ_type = "Ch_RZ_type";
        private const string Ch_RZ_value = "Ch_RZ_value";
        private const string Ch_data_format = "Ch_data_format";
        private const string Ch_data_pos = "Ch_data_pos";

        /// <summary>
        /// Address, mask, data type and scaling per entry, used only by the CAN-out builder.
        /// </summary>
        private const string Ch_address = "Ch_address";
        private const string Ch_mask = "Ch_mask";
        private const string Ch_data_type = "Ch_data_type";
        private const string Ch_fact = "Ch_fact";
        private const string Ch_offs = "Ch_offs";

        /// <summary>
        /// Range keys used only by the V1 CAN-in layout, where each message slot points at a span
        /// of range entries and each range entry points at a span of channels.
        /// </summary>
        private const string Mb_RZ_pos = "Mb_RZ_pos";
        private const string RZ_RZ_value = "RZ_RZ_value";
        private const string Mb_RZ_Cfg_end = "Mb_RZ_Cfg_end";
        private const string Mb_RZ_Cfg_start = "Mb_RZ_Cfg_start";

        /// <summary>
        /// Ch_interface_num is only requested by InitCanInConfigV1. It may map to null, which is
        /// why that builder reads it with a null-conditional.
        /// </summary>
        private const string Ch_timeout_value = "Ch_timeout_value";
        private const string Ch_interface_num = "Ch_interface_num";
        private const string Ch_timeout_ms = "Ch_timeout_ms";

        private const string RZ_Ch_Cfg_end = "RZ_Ch_Cfg_end";
        private const string RZ_Ch_Cfg_start = "RZ_Ch_Cfg_start";
        #endregion

        #region - Canin configuration member variables -
        /// <summary>
        /// Flag bits OR-ed on top of a data length by GetDataFormat and by the V1 builder. A length
        /// in bits or bytes occupies the low bits and these flags sit above it.
        /// </summary>
        [Flags]
        private enum CanInDataFormat : int
        {
            Signed = 64,               // (1 << 6);
            Float = 128,               // (1 << 7);
            BigEndian = 256            // (1 << 8);
        }
        #endregion

        ///<inheritdoc cref="ICharacteristicConfigurationService.createConfiguration"/>
        public virtual bool createConfiguration(out bool downloadWillFormatPartition, bool onlyForChecksums = true)
        {
            // Set before the first return so that every early exit and every failure reports that
            // no partition formatting is needed.
            downloadWillFormatPartition = false;

            // With no base configuration nothing can be built, so the user is offered an archive
            // resync and the call reports success without writing any characteristic.
            if (Device.BaseConfig == null)
            {
                resynchronizeArchive();
                return true;
            }

            // When the device reports that it requires a V21 archive, the method returns success
            // at once: no cache is refreshed and no table is written.
            if (Device.requiresV21Archive())
            {
                return true;
            }

            try
            {
                RcLogger.Debug(typeof(Platform),"> createConfiguration " + Device.Name);

                // The sensor, CAN-in and CAN-out caches are rebuilt first because every table
                // builder below iterates them. Stale caches would put outdated indices into
                // calibration memory.
                Device.UpdateSensorsCache(true);
                // The CAN-out cache is refreshed here because createCanOutConfiguration and the
                // CAN-FD check in CreateCANConfiguration both iterate Device.CANOutCache.
                Device.updateCANInCache();
                Device.updateCANOutCache();

                Device.IsMeasByNameSink();

                // A device without a calibration container cannot be configured. The exception
                // thrown here is caught below and handled like any other configuration error, so
                // the method returns false.
                var calibContainer = Device.getDirectBoxElement<CalibrationItemsContainer>();

                if (calibContainer == null)
                {
                    throw new DLSConfigurationException("Unable to find the necessary calibration items.", Device);
                }

                // Every SetCharacteristic call and table builder below looks characteristics up by
                // name in this list. A name missing from it is skipped rather than reported.
                BoxElementList cals = new BoxElementList(calibContainer.getDirectBoxElementList<CharacteristicECU>());

                // A type-pattern switch. PlatformLogger devices get the full logger setup, MSI60
                // gets its two sensor supply selections, and every other platform gets only
                // ECU_TYPE set to none.
                switch (Device)
                {
                    case PlatformLogger _:
                        var groupDisplay = Device.getDirectBoxElement<GroupDisplay>();
                        if (!onlyForChecksums)
                        {
                            // This comparison runs before MEAS_MAXFILECNT_PART1 and _PART2 are
                            // written further down. It therefore compares the values already on
                            // the working page with the reference page, not the new ones.
                            downloadWillFormatPartition = CheckLoggerPartitionFormatSwitches(cals);
                        }

                        SetCharacteristic(cals, "PCODE", Device.BaseConfig.BaseCon.PCode);
                        SetCharacteristic(cals, "OUTINGCTR_MODE", ((PlatformLogger)Device).OutingCounterMode);
                        SetCharacteristic(cals, "BURST_ENABLED", (((PlatformLogger)Device).getBurstEnabled()));
                        // When there is no display group, 1 is written as the default display
                        // switch value.
                        SetCharacteristic(cals, "DISPLAY_SWITCH", groupDisplay != null ? (double)(int)groupDisplay.DisplaySwitch : 1);
                        // The as-cast gives null for a display group of any other type or for no
                        // group at all, and CreateCasm3Configuration then returns without writing.
                        CreateCasm3Configuration(groupDisplay as GroupDisplayCASM3, cals);

                        // ECU
                        var egCCEcu = Device.GetEngineController() as Ecu;
                        // The engine controller is written as its hex id. When there is none, or
                        // it is not an Ecu, the none id is written instead.
                        SetCharacteristic(cals, "ECU_TYPE", egCCEcu != null ? egCCEcu.getHexId() : RaceCon.Model.Devices.Device.HexIds.HEXID_NONE);

                        // FrangmentationSize
                        SetCharacteristic(cals, "FILEFRAGMENTATION_SIZE", ((PlatformLogger)Device).FileFragmentationSize);
                        SetCharacteristic(cals, "FILEFRAGMENTATION_TIME", ((PlatformLogger)Device).FileFragmentationTime);
                        SetCharacteristic(cals, "LOGGING2_TARGET_PARTITION", ((PlatformLogger)Device).Logging2TargetPartition);
                        SetCharacteristic(cals, "MEAS_MAXFILECNT_PART1", ((PlatformLogger)Device).MaxFileCntPart1);
                        SetCharacteristic(cals, "MEAS_MAXFILECNT_PART2", ((PlatformLogger)Device).MaxFileCntPart2);

                        // FM-40 Telemetry
                        SetTelemetryConfig(cals);
                        // The same Ecu, possibly null, is passed on so that DEVICE_CONFIG can fall
                        // back to the ECU channel address when no lap trigger or fuel device is
                        // set.
                        SetPlatformDeviceConfig(cals, egCCEcu);
                        break;

                    case MSI60 msi:
                        SetCharacteristic(cals, "SENS_5V_10V_1_SELECT", msi.PowerSupply1);
                        SetCharacteristic(cals, "SENS_5V_10V_2_SELECT", msi.PowerSupply2);
                        SetCharacteristic(cals, "ECU_TYPE", RaceCon.Model.Devices.Device.HexIds.HEXID_NONE);
                        break;

                    default:
                        SetCharacteristic(cals, "ECU_TYPE", RaceCon.Model.Devices.Device.HexIds.HEXID_NONE);
                        break;
                }

                // CAN configuration comes first and is not wrapped here. It raises its own
                // DLSConfigurationException with the CAN-in or CAN-out limits message, and it
                // throws directly for CAN-FD violations.
                CreateCANConfiguration(cals, onlyForChecksums);

                try
                {
                    // Anything thrown by the master builder, including the
                    // DLSConfigurationException it raises itself, is wrapped here with the
                    // master-limits message as the outer text.
                    CreateMasterConfiguration(cals);
                }
                catch (Exception ex)
                {
                    throw new DLSConfigurationException(Resources.strMasterConfigLimitsExceededDesc, Device,
                        ex);
                }

                try
                {
                    // Count and space limit failures from the sensor builder arrive as
                    // ApplicationException and are wrapped here with the global-sensor message.
                    CreateGlobalSensorConfiguration(cals);
                }
                catch (Exception ex)
                {
                    throw new DLSConfigurationException(Resources.strErrorWhileCreatingGlobalSensorconfiguration, Device,
                        ex);
                }

                // CAN routing and QS tables are built by the device itself from the same list.
                // Like the steps above, this runs before the page copy.
                Device.CreateCANRoutingAndQSConfiguration(cals);

                // The reference page is made an exact copy of the working page only after every
                // table has been written. Any step that writes later than this would leave the two
                // pages different.
                Device.copyPage2Page(DevicePage.WorkPage, DevicePage.RefPage);
                return true;
            }
            catch (DLSConfigurationException dlsEx)
            {
                // The log text places two line breaks between the heading and the detailed
                // exception information.
                RcLogger.Error(Device,
                    String.Format("Caught DLS configuration Exception:{0}{0}{1}",
                    Environment.NewLine,
                    ExceptionAnalyzer.GetExceptionInformation(dlsEx)),
                    dlsEx);

                // The flag is true only for a real download, so problems found during a
                // checksum-only pass are handled without the interactive path. The method then
                // falls through and returns false.
                dlsEx.HandleException(!onlyForChecksums);
            }
            catch (Exception ex)
            {
                RcLogger.Error(Device,
                    String.Format("Caught Exception:{0}{0}{1}",
                    Environment.NewLine,
                    ExceptionAnalyzer.GetExceptionInformation(ex)),
                    ex);

                // Exceptions that are not DLSConfigurationException are wrapped, so both catch
                // blocks end in the same HandleException call with the same interactive flag.
                var dlsEx = new DLSConfigurationException("An internal error occurred while creating the DLS configuration.", Device,
                        ex);

                dlsEx.HandleException(!onlyForChecksums);
            }
            finally
            {
                // The exit trace is logged on every path, whether the method returned true,
                // failed, or handled an exception.
                RcLogger.Debug(typeof(Platform) ,"< createConfiguration");
            }

            // Reached only when one of the catch blocks handled an exception.
            return false;
        }

        /// <summary>
        /// Asks the user whether to change the program archive and, on Yes, starts that change
        /// through the device's own handler. Under unit tests it returns at once without showing
        /// the dialog.
        /// </summary>
        private void resynchronizeArchive()
        {
            // HACK: using Unit Tests there is no synchronization context
            if (UnitTestDetector.IsRunningFromUnitTest)
            {
                return;
            }

            // The splash screen is faded out before the modal yes/no dialog is shown.
            ObmeTor.GuiLayer.Splash.Fadeout();

            if (System.Windows.Forms.DialogResult.Yes == TaskDialog.MessageBox(
                TaskDialog.MainFormHandle,
                String.Format(Resources.strMS55ResyncTitle, System.Windows.Forms.Application.ProductName),
                String.Format(Resources.strMS55ResyncMainInst, Device.Name),
                String.Format(Resources.strMS55ResyncContent, Device.Name),
                TaskDialogButtons.YesNo, SysIcons.Question, false))
            {
                // The device's archive-change handler is called directly with a null sender and
                // empty event arguments.
                Device.onChangeProgramArchive(null, EventArgs.Empty);
            }
            return;
        }

        #region - Prepare Configuration -
        /// <summary>
        /// The platform being configured. It is set once by the constructor, and every builder
        /// reads its caches and writes its memory through this field.
        /// </summary>
        private protected readonly RaceCon.Model.Devices.Platform Device;

        /// <summary>
        /// Internal, so instances are created only inside this assembly, each bound to a single
        /// platform.
        /// </summary>
        internal PlatformCharacteristicConfigurationService(Platform device)
        {
            Device = device;
        }
        #endregion

        #region - Subroutines -

        /// <summary>
        /// Builds the DEVICE_CONFIG bitmap. It starts from the configuration flag the device
        /// derives for the vehicle, then ORs in one byte for the lap trigger source and one for the
        /// fuel consumption source.
        /// </summary>
        private void SetPlatformDeviceConfig(BoxElementList chars, Ecu ecu)
        {
            Vehicle vehicle = Device.getVehicle();
            // The vehicle is dereferenced below without a check, so this method expects the device
            // to belong to a vehicle.
            uint srvConfigBitmap = Device.GetConfigurationFlag(vehicle);

            LapTrigger lapTrigger = vehicle.getDirectBoxElement<LapTrigger>();
            if (lapTrigger != null && lapTrigger.ConfigDevice != null)
            {
                // The lap trigger's device type goes into bits 8-15 of DEVICE_CONFIG. When there
                // is no such device, the ECU channel's top address byte fills the same bits
                // instead. For example, address 0x12345678 masked to 0x12000000 and shifted right
                // by 16 gives 0x1200.
                srvConfigBitmap |= ((uint)lapTrigger.ConfigDevice.MsiType) << 8;
            }
            else if (ecu?.isSupportingLaptrigger() == true)
            {
                // Only the first direct ChannelECU of the ECU is used. An ECU without one
                // contributes nothing to these bits.
                var channel = ecu.getDirectBoxElement<ChannelECU>();
                if (channel != null)
                {
                    srvConfigBitmap |= (channel.getRecordingAddress() & 0xff000000) >> 16;
                }
            }

            FuelConsumption fuelConsumption = vehicle.getDirectBoxElement<FuelConsumption>();
            if (fuelConsumption != null && fuelConsumption.ConfigDevice != null)
            {
                // Fuel consumption uses bits 16-23 in the same way. The ECU fallback shifts right
                // by only 8, so 0x12000000 becomes 0x120000.
                srvConfigBitmap |= ((uint)fuelConsumption.ConfigDevice.MsiType << 16);
            }
            else if (ecu?.isSupportingFuelConsumption() == true)
            {
                var channel = ecu.getDirectBoxElement<ChannelECU>();
                if (channel != null)
                {
                    // Only the top byte of the recording address is kept. It lands in bits 16-23
                    // here, compared with bits 8-15 for the lap trigger fallback.
                    srvConfigBitmap |= (channel.getRecordingAddress() & 0xff000000) >> 8;
                }
            }

            // The uint bitmap is converted to double by SetCharacteristic before it is stored raw.
            SetCharacteristic(chars, "DEVICE_CONFIG", srvConfigBitmap);
        }

        private void CreateCANConfiguration(BoxElementList characteristics, bool onlyForChecksums)
        {
            // The three arrays have one slot per CAN bus element and are written as whole arrays,
            // so their lengths follow the bus count.
            List<CanBus> boxElementList = Device.getDirectBoxElementList<CanBus>();
            var canBaudrates = new double[boxElementList.Count];
            var canOutDelays = new double[boxElementList.Count];
            var canOutRates = new double[boxElementList.Count];

            // Each slot is indexed by InterfaceIndex rather than by list position. Every enabled
            // bus's InterfaceIndex must therefore be below the number of buses. Disabled buses
            // keep 0 in their slot.
            for (int i = boxElementList.Count - 1; i >= 0; i--)
            {
                CanBus canBus = boxElementList[i];

                if (!canBus.IsDisabled)
                {
                    int interfaceIndex = canBus.InterfaceIndex;
                    canOutDelays[interfaceIndex] = canBus.CanOutStartDelay;
                    canOutRates[interfaceIndex] = canBus.CanOutRateLimit;
                    // The nominal bit rate is stored as its enum code. ToBaudrate turns it into
                    // kbit/s only when the timing characteristic uses a verbal compu method.
                    canBaudrates[interfaceIndex] = (int)canBus.BaudRateCfg.BitRateNom;
                }
            }

            // Start delay and rate limit are written even when there are no buses, as empty
            // arrays.
            SetCharacteristic(characteristics, "CanOut_startdelay", canOutDelays);
            SetCharacteristic(characteristics, "CanOut_rate_limit", canOutRates);

            // With no buses at all, the bus timing characteristic is left as it is.
            if (canBaudrates.Length > 0)
            {
                // A verbal compu method stores kbit/s values rather than enum codes, so the codes
                // are mapped to 1000, 500, 250 or 125. Any unknown code passes through unchanged.
                double[] ToBaudrate(double[] rates)
                {
                    return rates.Select(x =>
                   {
                       switch ((BaudRate)(int)x)
                       {
                           case BaudRate._1000:
                               return 1000.0d;
                           case BaudRate._500:
                               return 500.0d;
                           case BaudRate._250:
                               return 250.0d;
                           case BaudRate._125:
                               return 125.0d;
                           default:
                               return x;
                       }
                   }).ToArray();
                }

                // The timing characteristic's name comes from the device, so different platforms
                // can use different names.
                Characteristic baudCal = characteristics.find<CharacteristicECU>(Device.getCanBusTimingCharName(), false);
                if (baudCal != null)
                {
                    if (baudCal.getA2LCompuMethod() is A2LCompuMethodVerbal)
                    {
                        canBaudrates = ToBaudrate(canBaudrates);
                    }

                    // Unlike the other writes in this class, the baud rates are written in
                    // Physical format. The verbal compu method mapping above relies on this.
                    baudCal.ValueWP?.setValues(RaceCon.Model.ValueObjectFormat.Physical, RaceCon.Model.Signals.ValueRequestType.FncValues, canBaudrates, false);
                }
            }

            // The CAN-in version decides the table layout. For versions above 4 only the CAN-FD
            // checks below run for CAN-in.
            int canInVersion = Device.getCanInVersion();
            // For CAN-in versions above 4 no CAN-in table is written here. Version 2 and above
            // uses the message/channel layout, while versions below 2 use the V1 range layout.
            if (canInVersion <= 4)
            {
                try
                {
                    if (canInVersion >= 2)
                    {
                        createCanInConfigurationV2(characteristics);
                    }
                    else
                    {
                        createCanInConfigurationV1(characteristics);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the CAN-in builders, including the too-many-inputs
                    // exception, is replaced here by the CAN-in limits message with the original
                    // as inner exception.
                    throw new DLSConfigurationException(Resources.strCANInConfigLimitsExceededDesc, Device,
                        ex);
                }
            }

            // CAN-FD pre-merge check for CAN-in
            foreach (ChannelCan chn in Device.CANInCache)
            {
                // The bus is matched by interface index, the same way the CAN-in builders store
                // Ch_interface_num and Mb_CanIntf.
                CanBus cb = boxElementList.FirstOrDefault(x => x.InterfaceIndex == chn.getCanInterfaceIndex());
                // A FrameType above 0 counts as an FD frame. It is rejected on a bus that does not
                // report FD support.
                if (!cb.IsFDSupported && (int)chn.FrameType > 0)
                    throw new DLSConfigurationException(
                        string.Format(Resources.strCANInFDViolationMessage, chn.Name, cb.Name), Device);
            }
            // CAN-FD pre-merge check for CAN-out
            foreach (CanMessage canMessage in Device.CANOutCache)
            {
                // For CAN-out, the bus is the message's parent element rather than a lookup by
                // interface index.
                CanBus cb = canMessage.getParent<CanBus>();
                if (!cb.IsFDSupported && (int)canMessage.FrameType > 0)
                    throw new DLSConfigurationException(
                        string.Format(Resources.strCANOutFDViolationMessage, canMessage.Name, cb.Name), Device);
            }

            int canOutVersion = Device.GetCanOutVersion();
            // The version number itself is written even when it is above 4 and no CAN-out table is
            // built below.
            SetCharacteristic(characteristics, "CfgMat_CanVersion", canOutVersion);
            if (canOutVersion <= 4)
            {
                try
                {
                    // Failures inside the CAN-out builder are reported with the CAN-out limits
                    // message.
                    createCanOutConfiguration(characteristics, canOutVersion);
                }
                catch (Exception ex)
                {
                    throw new DLSConfigurationException(Resources.strCANOutConfigLimitsExceededDesc, Device,
                        ex);
                }
            }

            // This query is lazy. It is evaluated again by the second loop, so each container is
            // fetched twice.
            IEnumerable<CanOutChannelContainer> cocList = boxElementList.Where(x => !x.IsDisabled).Select(x => x.getDirectBoxElement<CanOutChannelContainer>());
            foreach (var item in cocList)
            {
                // Missing-link checks run for every enabled bus, in checksum-only passes as well
                // as in real downloads.
                item.CheckForMissingLinks();
            }

            // A checksum-only pass stops here, before the bus-load and consistency checks, which
            // can throw and stop the download.
            if (onlyForChecksums)
            {
                return;
            }

            foreach (CanOutChannelContainer canibus in cocList)
            {
                var cfgCheckMessages = new List<string>();
                // The first message collected by the failed check becomes the exception text, and
                // the CAN-out container is attached as the failing element.
                if (!Device.getCanOutCheck(canibus).checkCanConfig(cfgCheckMessages))
                {
                    throw new DLSConfigurationException(cfgCheckMessages.First(), canibus);
                }
            }
        }

        /// <summary>
        /// Fills the CCP and XCP master tables from every master device that has configuration
        /// channels. The tables are written in the finally block even when a master fails, so at
        /// least the default values reach memory.
        /// </summary>
        private void CreateMasterConfiguration(BoxElementList characteristics)
        {
            // Without a master group, neither master table is initialised or written.
            MasterDeviceGroup masterGroup = Device.getDirectBoxElement<MasterDeviceGroup>();
            if (masterGroup == null)
            {
                return;
            }

            // Index 0 is the CCP table and index 1 is the XCP table. The timeout and callback
            // arrays below are indexed the same way and passed by ref into each master.
            IDictionary<string, Device.CfgMatData>[] cfgMats =
            {
                MasterDeviceBase.InitConfig (characteristics, "CfgMat_CcpMr_", CCPMasterDevice.SupportedCommands),
                MasterDeviceBase.InitConfig(characteristics, "CfgMat_XcpMr_", XCPMasterDevice.SupportedCommands)
            };

            List<CanBus> canBus = Device.getDirectBoxElementList<CanBus>();

            // Per-table accumulators passed by ref into CreateConfiguration, so every master of
            // the same kind adds to one shared value per table.
            var timeouts = new uint[cfgMats.Length];
            var callbackContainerAddresses = new uint[cfgMats.Length];
            var callbackContainerFlags = new uint[cfgMats.Length];

            try
            {
                foreach (MasterDeviceBase device in masterGroup.getDirectBoxElementList<MasterDeviceBase>())
                {
                    IList<ChannelMasterDevice> cfgChannels = device.GetCfgChannels();
                    // Masters without configuration channels are skipped before their bus is even
                    // looked up.
                    if (cfgChannels.Count == 0)
                    {
                        continue;
                    }

                    // The bus is matched by interface index and is null when no bus has that
                    // index.
                    CanBus cb = canBus.FirstOrDefault(x => x.InterfaceIndex == device.InterfaceIndex);

                    string masterName = "";
                    try
                    {
                        switch (device)
                        {
                            case CCPMasterDevice ccpMaster:
                                masterName = App.Properties.Resources.strCCP;
                                if (cb == null || cb.IsDisabled)
                                {
                                    MessageModel.AddLogMessage(LogLevel.Message, Resources.strSkippedMaster, Device, false);
                                    // This continue skips to the next master device. Its channels
                                    // are left out, but the default values in the tables are still
                                    // written.
                                    continue;
                                }

                                ccpMaster.CreateConfiguration(cfgChannels, cfgMats[0], ref timeouts[0], ref callbackContainerAddresses[0], ref callbackContainerFlags[0]);
                                break;

                            case XCPMasterDevice xcpMaster:
                                masterName = App.Properties.Resources.strXCP;
                                // Only XCP on CAN needs an enabled bus. XCP on other media is
                                // configured without any bus check.
                                if (xcpMaster.Media == A2L.MediaTypes.XCPonCAN)
                                {
                                    if (cb == null || cb.IsDisabled)
                                    {
                                        MessageModel.AddLogMessage(LogLevel.Message, Resources.strSkippedMaster, Device, false);
                                        continue;
                                    }
                                }

                                xcpMaster.CreateConfiguration(cfgChannels, cfgMats[1], ref timeouts[1], ref callbackContainerAddresses[1], ref callbackContainerFlags[1]);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged against the device with the master kind and device
                        // name.
                        RcLogger.Error((Device)this.Device, "Error creating " + masterName + " master device configuration for " + this.Device.Name, ex);

                        // The original exception is logged above but is not attached to the thrown
                        // exception. The caller then wraps this exception in the master-limits
                        // message.
                        throw new DLSConfigurationException(
                        String.Format(Resources.strFailedToCreateMasterConfig, masterName, Device.Name),
                        Device);
                    }
                }
            }
            finally
            {
                // ALWAYS write config to ram - including default values
                foreach (IDictionary<string, Device.CfgMatData> cfgMat in cfgMats)
                {
                    // Every CfgMatData in both tables is written. This also happens when an
                    // exception is propagating, so partial or default values are stored anyway.
                    foreach (Device.CfgMatData item in cfgMat.Values)
                    {
                        item.Write();
                    }
                }
            }
        }

        #region - Hardware Trigger -
        /// <summary>
        /// Rebuilds the global sensor tables: hardware trigger mapping, range limits, board channel
        /// types and calibration indices. Each measurement source then writes its own
        /// characteristics, and the per-module counts and total configuration space are checked
        /// against the device limits.
        /// </summary>
        private void CreateGlobalSensorConfiguration(BoxElementList chars)
        {
            // With an empty sensor cache nothing is written, and the fill percentage keeps its
            // previous value.
            if (Device.SensorsCache.Count == 0)
            {
                return;
            }

            // The VC config area is cleared by writing a zero byte array of the characteristic's
            // Number length straight into working-page device memory at its address.
            var charCfg = Device.getA2LCharacteristic("CfgMat_VC_config");
            if (charCfg != null)
            {
                // AT #5
                var hardwareUnitConfig = new byte[charCfg.Number];
                Device.DeviceMemory.setData(DevicePage.WorkPage, Device.BuildDeviceAddress(charCfg.Address),
                    hardwareUnitConfig);
            }

            // Mapping (AT #5)
            var hwtIndex = chars.find<CharacteristicECU>("CfgMat_HWTindex", false);
            CharacteristicECU hwtRangeMonUpper = null;
            CharacteristicECU hwtRangeMonLower = null;

            double[] hardwareTriggerMapping = null;
            double[] hardwareTriggerRangeUpper = null;
            double[] hardwareTriggerRangeLower = null;

            if (hwtIndex != null && hwtIndex.ValueWP != null)
            {
                // The values are read as raw function values. The as-cast yields null when the
                // returned object is not a double array.
                hardwareTriggerMapping = hwtIndex.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null) as double[];
            }

            // The range limit arrays are only read on devices that support diagnostic range
            // monitoring. Otherwise they stay null and are skipped below.
            if (Device.supportsDiagRangeMonitoring())
            {
                hwtRangeMonLower = chars.find<CharacteristicECU>("CfgMat_HWTRangeMonLower", false);
                if (hwtRangeMonLower != null)
                {
                    hardwareTriggerRangeLower =
                        hwtRangeMonLower.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null) as double[];
                }

                hwtRangeMonUpper = chars.find<CharacteristicECU>("CfgMat_HWTRangeMonUpper", false);
                if (hwtRangeMonUpper != null)
                {
                    hardwareTriggerRangeUpper =
                        hwtRangeMonUpper.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null) as double[];
                }
            }

            // fill arrays for all elements
            if (hardwareTriggerMapping != null)
            {
                // Every slot is reset first: the mapping to 0, the lower limit to Int32.MinValue
                // and the upper limit to Int32.MaxValue. Pins without range monitoring then end up
                // with no effective limits.
                for (int i = hardwareTriggerMapping.Length - 1; i >= 0; i--)
                {
                    hardwareTriggerMapping[i] = 0;

                    if (hardwareTriggerRangeLower != null)
                    {
                        hardwareTriggerRangeLower[i] = Int32.MinValue;
                    }

                    if (hardwareTriggerRangeUpper != null)
                    {
                        hardwareTriggerRangeUpper[i] = Int32.MaxValue;
                    }
                }
            }

            // BoardChannelMapping (AT #6)
            Characteristic cfgLogCollectionFlags = chars.find<CharacteristicECU>("CfgMat_Board_Channel", false);
            if (cfgLogCollectionFlags != null && cfgLogCollectionFlags.ValueWP != null)
            {
                // The board channel types, calibration indices and all write-backs below sit
                // inside this branch. Without CfgMat_Board_Channel, none of the sensor tables are
                // written back.
                var boardChannelCollection = cfgLogCollectionFlags.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null) as double[];
                if (boardChannelCollection != null)
                {
                    for (int i = boardChannelCollection.Length - 1; i >= 0; i--)
                    {
                        boardChannelCollection[i] = 0;
                    }
                }

                // CalibrationIndex (AT #18)
                Characteristic cfgAdjustmentIndex = chars.find<CharacteristicECU>("CfgMat_AdjIndex", false);
                if (cfgAdjustmentIndex != null && cfgAdjustmentIndex.ValueWP != null)
                {
                    double[] calibrationIndexCollection =
                        cfgAdjustmentIndex.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null) as
                        double[];

                    if (calibrationIndexCollection != null)
                    {
                        for (int i = calibrationIndexCollection.Length - 1; i >= 0; i--)
                        {
                            // 0xFFFF marks a calibration index slot as unused. Only active
                            // measurement sources overwrite it.
                            calibrationIndexCollection[i] = 0xFFFF;
                        }
                    }

                    // Both dictionaries are keyed by evaluation module index. One counts the
                    // sources in each module and the other holds the name shown if the limit is
                    // exceeded.
                    var evalModuleCounter = new Dictionary<int, uint>();
                    var evalModuleNames = new Dictionary<int, string>();

                    // Total bytes requested by all measurement sources, compared with the VC
                    // config size at the end.
                    uint sumSpaceNeededAll = 0;

                    BoxElement inputContainer = Device.getDirectBoxElement<InputChannelsContainer>();
                    if (inputContainer != null)
                    {
                        foreach (Pin pin in inputContainer.getDirectBoxElementList<Pin>())
                        {
                            // Pin numbers are 1-based while the arrays are 0-based, so pin 1 maps
                            // to slot 0.
                            int pinIndex = pin.EccPin.Num - 1;
                            // Each pin's hardware trigger index is stored at its pin slot,
                            // replacing the 0 written by the reset loop.
                            hardwareTriggerMapping[pinIndex] = pin.plGetHWTIndex();

                            if (hardwareTriggerRangeLower != null)
                            {
                                if (pin is PinAnalogBase analogPin)
                                {
                                    // Only analog pins supply range limits. Both limits are
                                    // written in one call through out parameters into the pin's
                                    // slot of the two arrays.
                                    analogPin.getRangeMonSettings(out hardwareTriggerRangeLower[pinIndex],
                                        out hardwareTriggerRangeUpper[pinIndex]);
                                }
                            }
                        }
                    }

                    // The list of available input channels is computed once and passed to every
                    // source's CreateCharacteristics call.
                    List<BoxElement> availableChannels = Device.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null);

                    for (int index = 0; index < Device.SensorsCache.Count; index++)
                    {

                        MeasurementSourceBase measurementSource = Device.SensorsCache[index];
                        Pin pin = measurementSource.getParent<Pin>();
                        // The evaluation module is chosen by the source from the device and its
                        // parent pin.
                        int moduleIndex = measurementSource.getEvaluationModule(Device, pin);
                        // The counts are collected per evaluation module. The first source seen
                        // supplies the name used in the over-limit message.
                        if (evalModuleCounter.ContainsKey(moduleIndex))
                        {
                            evalModuleCounter[moduleIndex]++;
                        }
                        else
                        {
                            evalModuleNames[moduleIndex] = measurementSource.getTypeName().ToLower();
                            evalModuleCounter[moduleIndex] = 1;
                        }

                        if (boardChannelCollection != null)
                        {
                            // The board channel slot follows the sensor's position in
                            // SensorsCache, not its pin number.
                            boardChannelCollection[index] = measurementSource.GetBoardChannelType(pin);
                        }

                        if (measurementSource.IsMarkedAsActive)
                        {
                            // The calibration index is placed at the source's measurement index.
                            // Inactive sources keep 0xFFFF.
                            calibrationIndexCollection[measurementSource.getMeasurementIndex()] = measurementSource.CalibIndex;
                        }

                        // Each source writes its own characteristics and reports how many bytes of
                        // configuration space it needs.
                        measurementSource.CreateCharacteristics(Device, out var sumSpaceNeededModule, availableChannels);

                        sumSpaceNeededAll += sumSpaceNeededModule;
                    }

                    if (hardwareTriggerMapping != null)
                    {
                        // The arrays are written back in raw format. This overwrites the whole
                        // characteristic, including slots that only got the reset values.
                        hwtIndex.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                            hardwareTriggerMapping, false);
                    }

                    if (hwtRangeMonUpper != null)
                    {
                        hwtRangeMonUpper.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                            hardwareTriggerRangeUpper, false);
                    }

                    if (hwtRangeMonLower != null)
                    {
                        hwtRangeMonLower.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                            hardwareTriggerRangeLower, false);
                    }

                    if (boardChannelCollection != null)
                    {
                        cfgLogCollectionFlags.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                            boardChannelCollection, false);
                    }

                    if (calibrationIndexCollection != null)
                    {
                        cfgAdjustmentIndex.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                            calibrationIndexCollection, false);
                    }

                    // The limits are checked only after all arrays have been written back, so the
                    // values are already in memory when this throws.
                    foreach (KeyValuePair<int, uint> item in evalModuleCounter)
                    {
                        // For example, five sources in a module whose maximum is four throw with
                        // the module's lower-case type name, 5 and 4.
                        var evalModuleCount = Device.GetEvalModuleMaxCount(item.Key);
                        if (item.Value > evalModuleCount)
                        {
                            throw new ApplicationException(
                                string.Format(Resources.strCountExceededMax, evalModuleNames[item.Key],
                                    item.Value, evalModuleCount));
                        }
                    }

                    // The fill level is a whole-number percentage of the VC config size. For
                    // example, 300 of 1200 bytes gives 25. It is set to -1 when the space is
                    // exceeded.
                    if (charCfg.Number > 0)
                    {
                        if (sumSpaceNeededAll > charCfg.Number)
                        {
                            Device.mSensorConfigurationPercentFillSize = -1;
                            throw new ApplicationException(string.Format(Resources.strDynamicConfigLimitExceededMsg,
                                charCfg.Number, sumSpaceNeededAll));
                        }
                        else
                        {
                            // Integer division truncates, so 299 bytes of 1200 gives 29900 / 1200
                            // = 24, not 25.
                            Device.mSensorConfigurationPercentFillSize =
                                (int)((sumSpaceNeededAll * 100) / charCfg.Number);
                        }
                    }
                }
            }
        }
        #endregion

        #region - createCanInConfigurationV2 -
        /// <summary>
        /// Builds the V2 CAN-in tables by walking Device.CANInCache in order. Each run of adjacent
        /// channels with the same CAN ID and interface gets one message slot. Each channel gets one
        /// entry, plus one extra entry per message for the multiplexer signal. For example,
        /// channels A and B on ID 0x100 and C on ID 0x200, all on one interface without a
        /// multiplexer, fill slot 0 with entries 0 and 1 and slot 1 with entry 2.
        /// </summary>
        private bool createCanInConfigurationV2(BoxElementList characteristics)
        {
            // The low bits hold the length in bits, and flags are added on top: 64 for signed, 128
            // for float, 256 for Motorola. For example, a 2-byte signed Motorola value gives 16 +
            // 64 + 256 = 336. Float types also set the signed bit.
            ushort GetDataFormat(ByteOrders byteOrder, A2L.DataTypes dataType, BitOrByteType bitOrByte, byte dataLength)
            {
                // In BIT mode the length is already in bits. Otherwise it is in bytes and is
                // multiplied by 8, so 2 bytes give 16.
                var format = (ushort)(bitOrByte == BitOrByteType.BIT ? dataLength : dataLength * 8);
                switch (dataType)
                {
                    case A2L.DataTypes.FLOAT32:
                    case A2L.DataTypes.FLOAT64:
                        format |= (ushort)(CanInDataFormat.Signed | CanInDataFormat.Float);
                        break;
                    case A2L.DataTypes.SBYTE:
                    case A2L.DataTypes.SWORD:
                    case A2L.DataTypes.SLONG:
                        format |= (ushort)CanInDataFormat.Signed;
                        break;
                }

                if (byteOrder == ByteOrders.BigEndian)
                {
                    format |= (ushort)CanInDataFormat.BigEndian;
                }

                return format;
            }

            // The check compares the configured CAN-in channel count with the device maximum. For
            // example, 70 channels against a maximum of 64 give -6 and throw.
            short maxCanInChannels = this.Device.getNumCanInChannels();
            int canInChannelsCount = this.Device.getCanInChannelsCount();
            // The build aborts before any table is touched when more CAN-in channels are
            // configured than the device allows.
            if (maxCanInChannels - canInChannelsCount < 0)
            {
                throw new DLSConfigurationException(
                    string.Format(Resources.strTooManyCANInputs, canInChannelsCount, maxCanInChannels), Device);
            }

            IDictionary<string, Device.CfgMatData> cfgMats = InitCanInConfigV2(characteristics);
            // Without the CAN-in ID characteristic the dictionary is empty, and the method returns
            // false without writing anything.
            if (cfgMats.Count == 0)
            {
                return false;
            }

            // The sentinels -1 and UInt32.MaxValue keep the first channel from advancing the
            // message index. That channel therefore uses message slot 0.
            int prevIf = -1;
            uint prevCanId = UInt32.MaxValue;
            bool multiplexerInfoWritten = false;

            int currentMessageIndex = 0;
            int currentConfigIndex = 0;

            foreach (ChannelCan chan in this.Device.CANInCache)
            {
                // messages
                uint currentCanId = chan.getRawCANId();
                int currentCanId_if = chan.getCanInterfaceIndex();

                // A new message slot starts whenever the CAN ID or interface differs from the
                // previous channel's. Channels of one message must be adjacent in the cache, or
                // the message gets several slots.
                if (currentCanId != prevCanId || currentCanId_if != prevIf)
                {
                    // True for every new message except the first, which keeps slot 0 because both
                    // sentinels are still in place.
                    if (prevCanId != UInt32.MaxValue || prevIf > -1)
                    {
                        multiplexerInfoWritten = false;
                        currentMessageIndex++;
                    }
                    prevCanId = currentCanId;
                    prevIf = currentCanId_if;
                }

                ChannelCan.CanInMultiplexerConfig multiplexerCfg = chan.MultiplexerConfig;
                // multiplexer info - if required
                if (multiplexerCfg != null && !multiplexerInfoWritten)
                {
                    // The multiplexer entry takes the current entry slot before the first channel
                    // of the message that has a multiplexer config. For example, with a
                    // multiplexer on message 0, entry 0 is the multiplexer and channels A and B
                    // move to entries 1 and 2.
                    cfgMats[Ch_MsgInd].Values[currentConfigIndex] = currentMessageIndex;
                    // Byte positions are stored as bit positions, so byte 3 becomes bit 24.
                    cfgMats[Ch_data_pos].Values[currentConfigIndex] = (multiplexerCfg.BitOrByte == BitOrByteType.BIT) ? multiplexerCfg.DataStart : multiplexerCfg.DataStart * 8;

                    int format = GetDataFormat(multiplexerCfg.ByteOrder, multiplexerCfg.DataType, multiplexerCfg.BitOrByte, multiplexerCfg.DataLength);
                    cfgMats[Ch_data_format].Values[currentConfigIndex] = format;
                    cfgMats[Ch_RZ_type].Values[currentConfigIndex] = (int)CanSignalTypes.MultiplexerSignal; // Muxer marker

                    multiplexerInfoWritten = true;
                    currentConfigIndex++;
                }

                // The message's ID and interface are rewritten for each of its channels with the
                // same values, so the last channel of the run decides nothing extra.
                cfgMats[Mb_CanID].Values[currentMessageIndex] = currentCanId;
                cfgMats[Mb_CanIntf].Values[currentMessageIndex] = currentCanId_if;

                // Each channel entry points back at its message slot through Ch_MsgInd.
                cfgMats[Ch_MsgInd].Values[currentConfigIndex] = currentMessageIndex;
                cfgMats[Ch_data_pos].Values[currentConfigIndex] = (chan.BitOrByte == BitOrByteType.BIT) ? chan.DataStart : chan.DataStart * 8;
                int dataType = GetDataFormat(chan.ByteOrder, chan.DataType, chan.BitOrByte, chan.DataLength);

                cfgMats[Ch_data_format].Values[currentConfigIndex] = dataType;

                // With a zero timeout the timeout slots keep their initial uint.MaxValue.
                if (chan.Timeout != 0)
                {
                    cfgMats[Ch_timeout_ms].Values[currentConfigIndex] = chan.Timeout;
                    cfgMats[Ch_timeout_value].Values[currentConfigIndex] = chan.DefaultValue;
                }

                // The channel's signal type is stored as its integer code. The multiplexer entry
                // above uses the MultiplexerSignal code instead.
                cfgMats[Ch_RZ_type].Values[currentConfigIndex] = (int)chan.SignalType;
                // Non-multiplexed channels store -1 cast to uint, which is 0xFFFFFFFF. Multiplexed
                // channels store the raw multiplexer value.
                cfgMats[Ch_RZ_value].Values[currentConfigIndex] = (uint)((chan.SignalType == CanBus.CanSignalTypes.MultiplexedSignal) ? (int)(uint)DBCFile.MuxValueToRaw(chan.MultiplexerValue, multiplexerCfg.Factor, multiplexerCfg.Offset) : -1);

                // The entry index advances once per channel, so entries stay in cache order.
                currentConfigIndex++;
            }

            // The tables are stored only after every channel has been placed. An exception in the
            // loop above stops this builder before anything is written.
            foreach (Device.CfgMatData item in cfgMats.Values)
            {
                item.Write();
            }

            return true;
        }
        #endregion

        #region - createCanInConfigurationV1 -
        /// <summary>
        /// Builds the V1 CAN-in tables. Each unique interface and CAN ID pair takes a message slot
        /// in that interface's part of the ID table. Each unique pair of message and multiplexer
        /// value takes a range entry, and each channel takes one channel entry at its cache
        /// position. Message slots point at spans of range entries, and range entries at spans of
        /// channels.
        /// </summary>
        private bool createCanInConfigurationV1(BoxElementList characteristics)
        {
            IDictionary<string, Device.CfgMatData> cfgMats = InitCanInConfigV1(characteristics);
            if (cfgMats.Count == 0)
            {
                return false;
            }

            // definedMessages is keyed by interface and CAN ID. definedEntries is additionally
            // keyed by multiplexer value, so each multiplexer page of a message gets its own range
            // entry.
            var definedMessages = new Dictionary<ulong, uint>();
            var definedEntries = new Dictionary<Tuple<ulong, ulong>, uint>();
            // The interface count splits the message ID table into equal parts, one per interface.
            int maxInterfaces = this.Device.getNumCanInterfaces();

            int messageCount = 0;

            // Starting at 0 means the first channel, on interface 0, is treated as continuing the
            // same interface.
            int prevInterface = 0;

            int index = 0;
            int endRzCfg = 0;
            // endRzCfg is both the loop counter and the channel entry index. After the loop it
            // equals the cache count, so endRzCfg - 1 is the last channel.
            for (endRzCfg = 0; endRzCfg < this.Device.CANInCache.Count; endRzCfg++)
            {
                ChannelCan channelCan = this.Device.CANInCache[endRzCfg];
                uint raw_canID = channelCan.getRawCANId();
                int canIntf = channelCan.getCanInterfaceIndex();

                // unique can messages
                Tuple<ulong, ulong> canId_as_key = Tuple.Create((((UInt64)canIntf << 32) + (UInt64)raw_canID), (UInt64)channelCan.MultiplexerValue);
                // The interface goes in the upper 32 bits and the raw ID in the lower bits. For
                // example, interface 1 with ID 0x100 gives 0x1_00000100.
                ulong canId_as_key2 = (((UInt64)canIntf << 32) + (UInt64)raw_canID);

                ChannelCan.CanInMultiplexerConfig multiplexerCfg;

                // we have not loaded this one yet
                if (!definedMessages.ContainsKey(canId_as_key2))
                {
                    // init count
                    definedMessages[canId_as_key2] = 0;

                    // set end of multiplexed data
                    if (prevInterface != canIntf && messageCount > 0)
                    {
                        cfgMats[Mb_RZ_Cfg_end].Values[index] = messageCount - 1;
                        cfgMats[RZ_Ch_Cfg_end].Values[messageCount - 1] = endRzCfg - 1;
                    }

                    // examine can message ids
                    double[] canmessages = cfgMats[Mb_CanID].Values;
                    // The ID table is split evenly between interfaces. For example, 64 slots
                    // across 2 interfaces gives 32 each, with interface 1 starting at slot 32. The
                    // first slot still holding uint.MaxValue is taken.
                    int canCfgMessagesPerInterface = (canmessages.Length / maxInterfaces);
                    int offset = canCfgMessagesPerInterface * canIntf;
                    for (index = offset; index < offset + canCfgMessagesPerInterface; index++)
                    {
                        // check of free cfg for can message id otherwise abort
                        if (canmessages[index] == UInt32.MaxValue)
                        {
                            break;
                        }
                    }

                    // add can message id
                    canmessages[index] = raw_canID;

                    // initially add generic config
                    cfgMats[Mb_RZ_pos].Values[index] = ((channelCan.SignalType == CanBus.CanSignalTypes.MultiplexedSignal) ? (channelCan.getMultiplexerStartByte() + 1) : 0);
                    // The message's range span begins at the next range entry to be created.
                    cfgMats[Mb_RZ_Cfg_start].Values[index] = messageCount;

                    // On the same interface, the previous message slot's range ends just before
                    // this message's first entry.
                    if (prevInterface == canIntf && index > 0)
                    {
                        cfgMats[Mb_RZ_Cfg_end].Values[index - 1] = messageCount - 1;
                    }
                }

                // A new range entry is created the first time each multiplexer value of a message
                // is met. Non-multiplexed channels of a message share one entry.
                if (!definedEntries.ContainsKey(canId_as_key))
                {
                    // unique entries
                    multiplexerCfg = channelCan.MultiplexerConfig;

                    // mark with zeo - multiplexer multipicity
                    definedEntries[canId_as_key] = 0;

                    // add rz data
                    cfgMats[RZ_RZ_value].Values[messageCount] = (uint)((channelCan.SignalType == CanBus.CanSignalTypes.MultiplexedSignal) ? (int)(uint)DBCFile.MuxValueToRaw(channelCan.MultiplexerValue, multiplexerCfg.Factor, multiplexerCfg.Offset) : 0);
                    // Each range entry starts at the current channel index. The previous entry
                    // ends one channel earlier.
                    cfgMats[RZ_Ch_Cfg_start].Values[messageCount] = endRzCfg;

                    if (messageCount > 0)
                    {
                        cfgMats[RZ_Ch_Cfg_end].Values[messageCount - 1] = endRzCfg - 1;
                    }

                    messageCount++;
                }

                // add channel specific settings
                cfgMats[Ch_timeout_value].Values[endRzCfg] = channelCan.DefaultValue;
                cfgMats[Ch_timeout_ms].Values[endRzCfg] = channelCan.Timeout;

                // data start pos and format
                ushort start = channelCan.DataStart;
                ushort length = channelCan.DataLength;

                BitOrByteType bitOrByte = channelCan.BitOrByte;
                switch (bitOrByte)
                {
                    case BitOrByteType.BYTE:
                        // In byte mode the length stays in bytes, and 256 marks Motorola order.
                        length |= (ushort)((channelCan.ByteOrder == ByteOrders.BigEndian ? CanInDataFormat.BigEndian : 0));
                        break;
                    case BitOrByteType.BIT:
                        // In bit mode, bit 12 of the start marks a bit position, bit 10 of the
                        // length marks a bit length, and bit 9 marks Motorola order.
                        start |= (1 << 12);
                        length |= (1 << 10);
                        length |= (ushort)(channelCan.ByteOrder == ByteOrders.BigEndian ? (1 << 9) : 0);
                        break;
                    default:
                        break;
                }
                // The signed flag is applied in both modes, so a signed 12-bit Intel value gives
                // 12 | 1024 | 64 = 1100.
                length |= (ushort)((channelCan.isSigned() ? CanInDataFormat.Signed : 0));

                cfgMats[Ch_data_pos].Values[endRzCfg] = start;
                cfgMats[Ch_data_format].Values[endRzCfg] = length;

                // The null-conditional covers an archive without CfgMat_CanIn_Ch_interface_num,
                // which GetCanCfgData returns as null.
                double[] arr = cfgMats[Ch_interface_num]?.Values;
                if (arr != null)
                {
                    arr[endRzCfg] = canIntf;
                }

                prevInterface = canIntf;
            }

            if (messageCount > 0)
            {
                cfgMats[RZ_Ch_Cfg_end].Values[messageCount - 1] = endRzCfg - 1;
            }
            // After the loop, index still points at the last message slot filled, which is closed
            // with the final entry number.
            cfgMats[Mb_RZ_Cfg_end].Values[index] = messageCount - 1;

            foreach (Device.CfgMatData item in cfgMats.Values)
            {
                // The null-conditional lets Write skip tables the archive lacks, which
                // GetCanCfgData returned as null.
                item?.Write();
            }

            return true;
        }
        #endregion

        #region - createCanOutConfiguration -
        /// <summary>
        /// Builds the CAN-out tables from Device.CANOutCache. Each message with remaining channels
        /// takes one message slot. Each accepted channel takes one entry, plus one leading
        /// multiplexer entry per message, and per-message event, checksum and counter settings are
        /// stored by message slot.
        /// </summary>
        private bool createCanOutConfiguration(BoxElementList characteristics, int version)
        {
            IDictionary<string, Device.CfgMatData> cfgMats = InitCanOutConfig(characteristics, version);
            if (cfgMats.Count == 0)
            {
                return false;
            }

            // Float support is read once and passed to every linked channel's GetQuantisation
            // call.
            bool isFpSupported = Device.GetCanOutFloatSupport();

            uint messageCount = 0;
            uint entryCount = 0;

            // UInt64.MaxValue cannot equal a key built from a 32-bit interface index and a 32-bit
            // ID, so the first message never triggers the duplicate warning.
            ulong _prevCanId = UInt64.MaxValue;

            foreach (CanMessage canMsg in Device.CANOutCache)
            {
                uint rawcanId = canMsg.getRawCANId();
                // Before version 4, a warning is logged for repeated interface/ID pairs. Only
                // directly consecutive messages are compared.
                if (version < 4)
                {
                    // The key places the interface index in the upper 32 bits and the raw ID in
                    // the lower 32. For example, interface 1 with ID 0x100 gives 0x1_00000100.
                    ulong canId_as_key = (((ulong)canMsg.getParent<CanBus>().InterfaceIndex << 32) + rawcanId);
                    if (canId_as_key == _prevCanId)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning,
                                   string.Format(Resources.strCANOutDuplicateCANIdMsg, canMsg.CanIdToHex), canMsg, false);
                    }
                    _prevCanId = canId_as_key;
                }

                var canOutChannels = canMsg.getBoxElementList<CanOutChannel>();
                // The list is walked backwards so that RemoveAt does not shift channels that are
                // still to be checked.
                for (int i = canOutChannels.Count - 1; i >= 0; i--)
                {
                    CanOutChannel canOut = canOutChannels[i];
                    if (canOut.SourceType == CANOutType.Linked && canOut.LinkedChannel == null)
                    {
                        // Linked channels without a target are dropped so they take no table
                        // entry.
                        canOutChannels.RemoveAt(i);
                    }
                }

                // Messages left with no channels are skipped without using a message slot.
                if (canOutChannels.Count == 0)
                {
                    continue;
                }

                // sort by start position
                canOutChannels.Sort(CanOutChannel.canOutChannelSorterV2);

                cfgMats[Mb_CanID].Values[(int)messageCount] = rawcanId;
                if (version > 3)
                {
                    // DLC is stored only for versions above 3, matching InitCanOutConfig, which
                    // creates the DLC table only then.
                    cfgMats[Mb_CanDlc].Values[(int)messageCount] = canMsg.DLC;
                }
                cfgMats[Mb_CanIntf].Values[(int)messageCount] = (byte)canMsg.getCanInterfaceIndex();
                // The grid type is stored as its numeric code in the event table, for every
                // message and not only event messages.
                cfgMats[Mb_Event].Values[(int)messageCount] = (short)canMsg.Grid;
                if (canMsg.Grid == CanMessage.GridTypes._Event)
                {
                    Model.Signals.Channel linkedChannel = canMsg.getRefElement<Model.Signals.Channel>();
                    if (linkedChannel == null)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strMissingTrigger, canMsg.Name), (Device)this.Device, false);
                    }

                    // For an event message without a trigger channel, only a warning is logged,
                    // and the parameters are computed for a null channel.
                    MeasurementSourceBase.computeInputChannelParameters(linkedChannel, false, out uint rawAddress, out InputDataTypes dataType, out double[] quantArray);
                    cfgMats[Mb_Event_address].Values[(int)messageCount] = rawAddress;
                    cfgMats[Mb_Event_mask].Values[(int)messageCount] = linkedChannel != null ? linkedChannel.getBitmask() : 0;
                    // The six coefficients go to quant_a through quant_f in array order.
                    cfgMats[Mb_Event_quant_a].Values[(int)messageCount] = quantArray[0];
                    cfgMats[Mb_Event_quant_b].Values[(int)messageCount] = quantArray[1];
                    cfgMats[Mb_Event_quant_c].Values[(int)messageCount] = quantArray[2];
                    cfgMats[Mb_Event_quant_d].Values[(int)messageCount] = quantArray[3];
                    cfgMats[Mb_Event_quant_e].Values[(int)messageCount] = quantArray[4];
                    cfgMats[Mb_Event_quant_f].Values[(int)messageCount] = quantArray[5];
                    cfgMats[Mb_Event_data_type].Values[(int)messageCount] = (ushort)dataType;
                    cfgMats[Mb_Event_edge].Values[(int)messageCount] = (ushort)canMsg.Edge;
                }

                // write one multipler per message
                bool multiplierWritten = false;
                CanMessage.CanOutMultiplexerConfig multiplexerCfg = canMsg.MultiplexerConfig;
                foreach (var item in canOutChannels)
                {
                    // Channels rejected by IsCanOutCfgValid take no entry, and a rejected channel
                    // does not trigger the multiplexer entry.
                    if (IsCanOutCfgValid(version, item, out ushort start, out byte length, out Model.Signals.Channel linkedChannel))
                    {
                        // The multiplexer entry is written once, ahead of the first multiplexed
                        // channel, and uses its own entry slot.
                        if (!multiplierWritten && item.SignalType == CanBus.CanSignalTypes.MultiplexedSignal)
                        {
                            cfgMats[Ch_MsgInd].Values[entryCount] = (ushort)messageCount;
                            cfgMats[Ch_RZ_type].Values[entryCount] = (byte)multiplexerCfg.SignalType;
                            // The multiplexer entry stores the multiplexer's own start bit and has
                            // zero scaling.
                            cfgMats[Ch_data_pos].Values[entryCount] = multiplexerCfg.getStartBit();

                            byte bitlen = multiplexerCfg.getBitLength();

                            cfgMats[Ch_data_format].Values[entryCount] = (ushort)(bitlen | (multiplexerCfg.ByteOrder == ByteOrders.BigEndian ? 0x100 : 0));
                            // The data type code depends on bit length: over 16 bits gives 5, over
                            // 8 bits gives 3, otherwise 1.
                            cfgMats[Ch_data_type].Values[entryCount] = (ushort)((bitlen > 16) ? 5 : (bitlen > 8 ? 3 : 1));
                            cfgMats[Ch_fact].Values[entryCount] = 0;
                            cfgMats[Ch_offs].Values[entryCount] = 0;
                            entryCount++;
                            multiplierWritten = true;
                        }

                        cfgMats[Ch_MsgInd].Values[entryCount] = (ushort)messageCount;
                        // The defaults are written first so that constant, checksum and counter
                        // entries carry no stale address or scaling.
                        cfgMats[Ch_address].Values[entryCount] = 0;
                        cfgMats[Ch_data_type].Values[entryCount] = 5;
                        cfgMats[Ch_fact].Values[entryCount] = 0;
                        cfgMats[Ch_offs].Values[entryCount] = 0;

                        cfgMats[Ch_RZ_type].Values[entryCount] = (byte)item.SignalType;
                        if (item.SignalType == CanBus.CanSignalTypes.MultiplexedSignal)
                        {
                            // A multiplexed channel stores the counter value of its parent row,
                            // converted to raw through the multiplexer factor and offset.
                            uint counterValue = (uint)(DBCFile.MuxValueToRaw(item.getParent<CanRow>().RowCounterValue,
                                multiplexerCfg.Factor, multiplexerCfg.Offset));
                            cfgMats[Ch_RZ_value].Values[entryCount] = counterValue;
                        }

                        // RightShift is stored from bit 6 upward. For example, start 8 with
                        // RightShift 2 gives 8 + 128 = 136.
                        cfgMats[Ch_data_pos].Values[entryCount] = start + (item.RightShift << 6);

                        bool byteorder_motorola = false;
                        bool sign = false;

                        switch (item.SourceType)
                        {
                            case CANOutType.Linked:
                                // GetQuantisation also supplies the source byte order and sign
                                // used below in the data format. For other source types both stay
                                // false.
                                item.GetQuantisation(isFpSupported, out byteorder_motorola, out sign, out double fact, out double offs, linkedChannel);

                                // The linked channel comes from IsCanOutCfgValid, which accepts a
                                // linked channel only when its target is set.
                                cfgMats[Ch_address].Values[entryCount] = linkedChannel.Address;
                                cfgMats[Ch_mask].Values[entryCount] = linkedChannel.getBitmask();
                                cfgMats[Ch_data_type].Values[entryCount] = (ushort)MeasurementSourceBase.dataTypeToInputDataType(linkedChannel.DataType);
                                cfgMats[Ch_fact].Values[entryCount] = fact;
                                cfgMats[Ch_offs].Values[entryCount] = offs;
                                break;

                            case CANOutType.Constant:
                                // A constant source stores its value in the mask table, and its
                                // address stays 0.
                                cfgMats[Ch_mask].Values[entryCount] = item.ConstValue;
                                break;

                            case CANOutType.Checksum:
                                // Checksum and counter entries replace the signal type code with
                                // their source type code, and the device uses that code to
                                // recognise them.
                                cfgMats[Ch_RZ_type].Values[entryCount] = (byte)item.SourceType;
                                // Checksum and counter settings are stored once per message,
                                // indexed by message and not by entry.
                                cfgMats[Mb_ChhsumType].Values[messageCount] = item.ChecksumId;
                                cfgMats[Mb_ChksumMask].Values[messageCount] = (byte)item.ConstValue;
                                break;

                            case CANOutType.Counter:
                                cfgMats[Ch_RZ_type].Values[entryCount] = (byte)item.SourceType;
                                cfgMats[Mb_CounterStart].Values[messageCount] = item.CounterStart;
                                cfgMats[Mb_CounterEnd].Values[messageCount] = item.CounterEnd;
                                break;
                        }

                        // The format combines length, 0x40 for a signed source, 0x80 for a
                        // Motorola source and 0x100 for Motorola output. For example, a 16-bit
                        // signed Intel signal gives 16 | 0x40 = 80.
                        cfgMats[Ch_data_format].Values[entryCount] = (ushort)(length | (sign ? 0x40 : 0) | (byteorder_motorola ? 0x80 : 0) | (item.ByteOrder == ByteOrders.BigEndian ? 0x100 : 0));

                        entryCount++;
                    }
                }
                // A message counts as used even if IsCanOutCfgValid rejected all of its channels.
                messageCount++;
            }

            // All tables are written after the last message. Each table this method indexes must
            // exist in the archive for the version used.
            foreach (Device.CfgMatData item in cfgMats.Values)
            {
                item.Write();
            }

            return true;
        }
        #endregion
        #endregion


        #region - Check for Partition Formatting - 
        /// <summary>
        /// Returns true when either partition's maximum file count on the working page differs from
        /// the reference page. A missing PART1 characteristic is skipped, and a missing PART2 ends
        /// the check with false.
        /// </summary>
        private static bool CheckLoggerPartitionFormatSwitches(BoxElementList chars)
        {
            Characteristic charA = chars.find<Characteristic>("MEAS_MAXFILECNT_PART1", false);
            uint valResA;
            uint valResB;

            if (charA != null)
            {
                // The raw value object is converted to uint. For example, a working value of 100
                // against a reference value of 50 returns true at once.
                valResA = Convert.ToUInt32(charA.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null));
                valResB = Convert.ToUInt32(charA.ValueRP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null));
                if (valResA != valResB)
                {
                    return true;
                }
            }

            charA = chars.find<Characteristic>("MEAS_MAXFILECNT_PART2", false);
            if (charA == null)
            {
                return false;
            }
            valResA = Convert.ToUInt32(charA.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null));
            valResB = Convert.ToUInt32(charA.ValueRP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true, null));

            if (valResA != valResB)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region - FM-40 Telemetry -

        /// <summary>
        /// Writes telemetry mode, UDP port and IP into the calibration characteristics. It can be
        /// called with a prepared list from createConfiguration, or on its own, in which case it
        /// finds the characteristics itself and also writes the reference page.
        /// </summary>
        public void SetTelemetryConfig(BoxElementList chars = null, TelemetryFM40 tele = null)
        {
            // A null chars means the method was called on its own rather than from
            // createConfiguration. In that case the reference page is written as well.
            bool supportsDeviceConfigArchive = chars == null;
            if (chars == null)
            {
                CalibrationItemsContainer calibContainer = Device.getDirectBoxElement<CalibrationItemsContainer>();
                // Without a calibration container the list is built from a null source, and every
                // lookup below then finds nothing.
                chars = new BoxElementList(calibContainer?.getDirectBoxElementList<BoxElement>());
            }
            // A telemetry object passed in wins. Otherwise it is taken from the device, and only a
            // PlatformLogger can supply one.
            tele = tele ?? (Device as PlatformLogger)?.GetTelemetry(false);

            if (tele == null)
            {
                return;
            }

            SetCharacteristic(chars, "TELEMETRY_MODE", (int)tele.CommType, supportsDeviceConfigArchive);
            SetCharacteristic(chars, "TELE_UDP_PORT", tele.Port, supportsDeviceConfigArchive);

            // Each dotted part of the IP string becomes one element of the array, so a four-part
            // address gives four numbers in order.
            string[] ipparts = tele.IP.Split('.');
            var numParts = ipparts.Cast<string>().Select(item => double.Parse(item)).ToArray();

            SetCharacteristic(chars, "TELE_UDP_IP", numParts, supportsDeviceConfigArchive);
        }
        #endregion

        #region - CASM3 -
        /// <summary>
        /// Writes the vehicle speed and yaw rate channel settings for a CASM3 display: address,
        /// mask, input data type and six inverted quantisation coefficients each. An unset channel
        /// writes zeros for all of its values.
        /// </summary>
        private static void CreateCasm3Configuration(GroupDisplayCASM3 casM3,
                                              BoxElementList chars)
        {
            if (casM3 == null)
            {
                return;
            }

            bool enabled = casM3.VehicleSpeedChannel != null;
            string prefix = "CfgMat_VehSpeed_";
            SetCharacteristic(chars, prefix + "address", (enabled ? casM3.VehicleSpeedChannel.Address : 0u));
            SetCharacteristic(chars, prefix + "mask", (enabled ? casM3.VehicleSpeedChannel.getBitmask() : 0));
            // The data type is converted to the input data type enum. 0 is used when the channel
            // is unset.
            SetCharacteristic(chars, prefix + "data_type",
                              (InputDataTypes)(enabled
                                             ? (int)MeasurementSourceBase.dataTypeToInputDataType(
                                                 casM3.VehicleSpeedChannel.DataType)
                                             : 0));

            var coeffs = new double[6];
            if (enabled)
            {
                // The coefficients are cloned so that inverting them leaves the channel's own
                // coefficients unchanged. When the channel is unset, six zeros are written.
                coeffs = (double[])casM3.VehicleSpeedChannel.Coeffs.Clone();
                // inverseCoeffs changes the array in place, which is why the clone is needed.
                MeasurementSourceBase.inverseCoeffs(coeffs);
            }
            int i = 0;

            prefix += "quant_";
            // The post-increment walks coefficients 0 to 5 onto suffixes a to f.
            SetCharacteristic(chars, prefix + "a", coeffs[i++]);
            SetCharacteristic(chars, prefix + "b", coeffs[i++]);
            SetCharacteristic(chars, prefix + "c", coeffs[i++]);
            SetCharacteristic(chars, prefix + "d", coeffs[i++]);
            SetCharacteristic(chars, prefix + "e", coeffs[i++]);
            SetCharacteristic(chars, prefix + "f", coeffs[i++]);

            // The yaw rate block repeats the speed block with its own prefix and a fresh zero
            // array.
            enabled = casM3.YawRateChannel != null;
            prefix = "CfgMat_YawRate_";
            SetCharacteristic(chars, prefix + "address", (enabled ? casM3.YawRateChannel.Address : 0u));
            SetCharacteristic(chars, prefix + "mask", (enabled ? casM3.YawRateChannel.getBitmask() : 0));
            SetCharacteristic(chars, prefix + "data_type",
                              (InputDataTypes)(enabled
                                             ? (int)MeasurementSourceBase.dataTypeToInputDataType(
                                                 casM3.YawRateChannel.DataType)
                                             : 0));

            coeffs = new double[6];
            if (enabled)
            {
                coeffs = (double[])casM3.YawRateChannel.Coeffs.Clone();
                MeasurementSourceBase.inverseCoeffs(coeffs);
            }
            i = 0;

            prefix += "quant_";
            SetCharacteristic(chars, prefix + "a", coeffs[i++]);
            SetCharacteristic(chars, prefix + "b", coeffs[i++]);
            SetCharacteristic(chars, prefix + "c", coeffs[i++]);
            SetCharacteristic(chars, prefix + "d", coeffs[i++]);
            SetCharacteristic(chars, prefix + "e", coeffs[i++]);
            SetCharacteristic(chars, prefix + "f", coeffs[i++]);
        }
        #endregion
        #region - Helper -
        /// <summary>
        /// Writes one characteristic by name on the working page, and on the reference page as well
        /// when copyToRefPage is set. For example, the DEVICE_CONFIG bitmap 0x1200 is stored as
        /// 4608.0.
        /// </summary>
        private static void SetCharacteristic(BoxElementList chars,
                                              string name,
                                              object value,
                                              bool copyToRefPage = false)
        {
            CharacteristicECU cal = chars.find<CharacteristicECU>(name, false);
            // Arrays are passed as they are, while scalars are converted to double. A
            // characteristic missing from the archive is skipped silently.
            object val = value is double[] ? value : Convert.ToDouble(value);
            cal?.ValueWP?.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, val, false);

            if (copyToRefPage)
            {
                cal?.ValueRP?.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, val, false);
            }
        }
        #endregion
        #region - Canin config helper methods -
        /// <summary>
        /// Returns an empty dictionary when the CAN-in ID table is missing, which the V2 builder
        /// treats as nothing to write. Any other table may map to null if its characteristic is
        /// absent.
        /// </summary>
        private static IDictionary<string, Device.CfgMatData> InitCanInConfigV2(BoxElementList characteristics)
        {
            var container = new Dictionary<string, Device.CfgMatData>();
            var charMu = characteristics.find<CharacteristicECU>("CfgMat_CanIn_Mb_CanID", false);
            if (charMu == null)
            {
                return container;
            }

            // uint.MaxValue marks a free ID slot. The V1 builder searches for that value.
            container[Mb_CanID] = new Device.CfgMatData(charMu, uint.MaxValue);
            // The remaining tables are filled with uint.MaxValue. Slots that no channel writes
            // keep that value.
            container[Mb_CanIntf] = GetCanCfgData(characteristics, "CfgMat_CanIn_Mb_CanIntf");
            container[Ch_MsgInd] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_MsgInd");
            container[Ch_data_pos] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_data_pos");
            container[Ch_data_format] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_data_format");
            container[Ch_timeout_ms] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_timeout_ms");
            container[Ch_timeout_value] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_timeout_value");
            container[Ch_RZ_type] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_RZ_type");
            container[Ch_RZ_value] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_RZ_value");

            return container;
        }

        /// <summary>
        /// Returns null when the archive lacks the characteristic. The builders index the result
        /// directly, except for Ch_interface_num.
        /// </summary>
        private static Device.CfgMatData GetCanCfgData(BoxElementList characteristics,
                                                       string name,
                                                       uint initValue = uint.MaxValue)
        {
            CharacteristicECU charMu = characteristics.find<CharacteristicECU>(name, false);
            if (charMu == null)
            {
                return null;
            }

            // Every caller in this class keeps the default initial value, so all CAN tables start
            // filled with uint.MaxValue.
            return new Device.CfgMatData(charMu, initValue);
        }

        /// <summary>
        /// Returns the V1 CAN-in table set, or an empty dictionary when the CAN-in ID table is
        /// missing. It adds the range tables and the optional interface-number table to the shared
        /// channel tables.
        /// </summary>
        private static IDictionary<string, Device.CfgMatData> InitCanInConfigV1(BoxElementList characteristics)
        {
            var container = new Dictionary<string, Device.CfgMatData>();
            var charMu = characteristics.find<CharacteristicECU>("CfgMat_CanIn_Mb_CanID", false);
            if (charMu == null)
            {
                return container;
            }

            container[Mb_CanID] = new Device.CfgMatData(charMu, uint.MaxValue);
            container[Mb_RZ_Cfg_start] = GetCanCfgData(characteristics, "CfgMat_CanIn_Mb_RZ_Cfg_start");
            container[Mb_RZ_Cfg_end] = GetCanCfgData(characteristics, "CfgMat_CanIn_Mb_RZ_Cfg_end");
            container[Mb_RZ_pos] = GetCanCfgData(characteristics, "CfgMat_CanIn_Mb_RZ_pos");

            container[RZ_Ch_Cfg_start] = GetCanCfgData(characteristics, "CfgMat_CanIn_RZ_Ch_Cfg_start");
            container[RZ_Ch_Cfg_end] = GetCanCfgData(characteristics, "CfgMat_CanIn_RZ_Ch_Cfg_end");
            container[RZ_RZ_value] = GetCanCfgData(characteristics, "CfgMat_CanIn_RZ_RZ_value");

            container[Ch_data_pos] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_data_pos");
            container[Ch_data_format] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_data_format");
            container[Ch_timeout_ms] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_timeout_ms");
            container[Ch_timeout_value] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_timeout_value");
            container[Ch_interface_num] = GetCanCfgData(characteristics, "CfgMat_CanIn_Ch_interface_num");

            return container;
        }
        #endregion

        #region - Canout config helper methods -
        /// <summary>
        /// Returns the CAN-out table set for the given version, or an empty dictionary without the
        /// CAN-out ID table. The version only decides whether the DLC, checksum and counter tables
        /// are included.
        /// </summary>
        private static IDictionary<string, Device.CfgMatData> InitCanOutConfig(BoxElementList characteristics, int version)
        {
            var container = new Dictionary<string, Device.CfgMatData>();
            var charMu = characteristics.find<CharacteristicECU>("CfgMat_CanOut_Mb_CanID", false);
            if (charMu == null)
            {
                return container;
            }

            container[Mb_CanID] = new Device.CfgMatData(charMu, uint.MaxValue);
            container[Mb_CanIntf] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_CanIntf");

            container[Mb_Event] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event");
            container[Mb_Event_address] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_address");
            container[Mb_Event_mask] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_mask");
            container[Mb_Event_quant_a] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_a");
            container[Mb_Event_quant_b] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_b");
            container[Mb_Event_quant_c] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_c");
            container[Mb_Event_quant_d] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_d");
            container[Mb_Event_quant_e] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_e");
            container[Mb_Event_quant_f] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_quant_f");
            container[Mb_Event_data_type] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_data_type");
            container[Mb_Event_edge] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_Event_edge");

            // DLC, checksum and counter tables exist only from version 4, matching the writers
            // that check version > 3.
            if (version > 3)
            {
                container[Mb_CanDlc] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_CanDlc");
                container[Mb_ChhsumType] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_ChksumType");
                container[Mb_ChksumMask] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_ChksumMask");
                container[Mb_CounterStart] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_CounterStart");
                container[Mb_CounterEnd] = GetCanCfgData(characteristics, "CfgMat_CanOut_Mb_CounterEnd");
            }

            container[Ch_MsgInd] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_MsgInd");
            container[Ch_RZ_type] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_RZ_type");
            container[Ch_RZ_value] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_RZ_value");

            container[Ch_data_pos] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_data_pos");
            container[Ch_data_format] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_data_format");

            container[Ch_address] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_address");
            container[Ch_mask] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_mask");
            container[Ch_data_type] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_data_type");
            container[Ch_fact] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_fact");
            container[Ch_offs] = GetCanCfgData(characteristics, "CfgMat_CanOut_Ch_offs");

            return container;
        }

        /// <summary>
        /// Decides whether a CAN-out channel gets an entry and returns its start bit, bit length
        /// and, for linked sources, the linked channel. Any layout ending beyond bit 512, which is
        /// 64 bytes, is rejected first.
        /// </summary>
        private static bool IsCanOutCfgValid(int version, CanOutChannel canOut,
                                             out ushort start,
                                             out byte length,
                                             out Model.Signals.Channel input)
        {
            input = null;

            start = canOut.getStartBit();
            length = canOut.getBitLength();
            // skip invalid configurations
            if (start + length > 512)
            {
                return false;
            }

            switch (canOut.SourceType)
            {
                case CANOutType.Linked:
                    // The assignment sets the out parameter and tests it in one step, so a linked
                    // channel without a target is rejected with input left null.
                    return (input = canOut.LinkedChannel) != null;

                case CANOutType.Checksum:
                case CANOutType.Counter:
                    // Checksum and counter entries are accepted only for versions above 3.
                    return version > 3;

                default:
                    break;
            }

            // Constant sources and any other type not listed above are accepted once the range
            // check has passed.
            return true;
        }
        #endregion
    }
}
