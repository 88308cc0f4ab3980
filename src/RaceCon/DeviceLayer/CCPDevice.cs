/*
 * Drives an ECU over the CCP protocol through a PCAL client registered on the active CAN box. open
 * registers the client. connect runs the CCP connect, reads the identification, and, when
 * configured, unlocks resources with a seed file, copies the reference page to the working page,
 * compares checksums and reads device properties. Memory access always sets a transfer address
 * first, then moves bytes in small upload or download steps through readData and writeData. Those
 * steps share the single acknowledge buffer ackObj and mostly run under mReadWriteLockObject.
 * Measurements are configured as DAQ lists by writeDAQ and arrive through the native daqCallback,
 * which converts samples and forwards them to recording and events. onCheckConnectivity is the
 * periodic poll that connects, sends heartbeats and disconnects.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using RaceCon.DeviceLayer.Cpal;
using static RaceCon.DeviceLayer.Cpal.Wrapper;
using static RaceCon.DeviceLayer.CcpWrapper;
using CCPRetVal = RaceCon.DeviceLayer.CcpWrapper.CCPRetVal;
using CMDResult = RaceCon.DeviceLayer.CcpWrapper.CMDResult;
using ResourceType = RaceCon.DeviceLayer.CcpWrapper.ResourceType;
using tCcpDaqObj = RaceCon.DeviceLayer.CcpWrapper.tCcpDaqObj;
using tCcpCmdObjAck = RaceCon.DeviceLayer.CcpWrapper.tCcpCmdObjAck;

namespace RaceCon.DeviceLayer
{
  // Implements the CCP protocol
  public class CCPDevice : MeasuringDeviceController
  {
    /// <summary>
    /// Hides the inherited logger type so that log entries written by this class are tagged with
    /// CCPDevice.
    /// </summary>
    new static readonly Type logger = typeof(CCPDevice);

    public CCPDevice(RaceCon.Model.Devices.Device device, DeviceConfiguration deviceConfiguration, string seedFile, MeasurementRefDict measurementDict, ulong[] refPageSegments, ulong[] workPageSegments, ulong[] calibrationPageSegments)
      : base(device, deviceConfiguration, seedFile, measurementDict, refPageSegments, workPageSegments, calibrationPageSegments)
    {
      // The delegate is kept in a field so that the instance later passed to CcpApi_SetDaqCallback
      // stays referenced for as long as native code may call it.
      mDaqCallback = new DaqCallback(daqCallback);
      // Starts with no protected resources; getEPK and unlockECU update this mask after a connect.
      mProtectionStatus = ResourceType.NONE;
    }

    #region Public
    public sealed override string ToString()
    {
      // The protocol name is also what checkForOptionalCmd inserts into its unsupported-command
      // log message.
      return "CCP";
    }
    #endregion

    #region MeasuringDeviceController overrides
    public sealed override bool stopMeasurement()
    {
      return startMeasurement();
    }

    /// <summary>
    /// Writing needs at least the Connected state and a non-empty buffer. The device address is
    /// translated by getLocalAddress when the A2L address calculation uses working-page addresses.
    /// It is byte-swapped when changeEndianess is set, then loaded into MTA 0, and writeData
    /// streams the bytes from there.
    /// </summary>
    public sealed override bool writeDataSync(byte[] buffer, uint address)
    {
      if (this.DeviceState < DeviceState.Connected || buffer == null || buffer.Length == 0)
        return false;
      lock (mReadWriteLockObject)
      {
        if (mDevice.CCPAddressCalcType == A2LAddressCalcType.UseWPAddress)
          address = getLocalAddress(address);
        // MTA number 0 and address extension 0 are used. TransferErrorCode keeps the raw wrapper
        // return value so that callers can inspect why the write stopped.
        CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(address) : address));
        TransferErrorCode = (uint)retVal;
        if (TransferErrorCode != 0)
          return false;
        return writeData(buffer);
      }
    }

    /// <summary>
    /// offset moves both the device address and the start index in buffer. With a 10-byte buffer,
    /// offset 4 and length 6, the MTA is set to address+4 and buffer[4..9] is filled. A length of 0
    /// means the whole buffer length is read.
    /// </summary>
    public sealed override bool readDataSync(byte[] buffer, uint address, uint offset = 0, int length = 0)
    {
      if (buffer == null || buffer.Length < 1)
        return false;

      // A requested range that runs past the end of the buffer is a caller error and throws,
      // unlike the empty-buffer case, which just returns false.
      if (length + offset > buffer.Length)
        throw new ArgumentException("Specified buffer too small!");

      lock (mReadWriteLockObject)
      {
        if (mDevice.CCPAddressCalcType == A2LAddressCalcType.UseWPAddress)
          address = getLocalAddress(address);
        CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(address + offset) : address + offset));
        TransferErrorCode = (uint)retVal;
        if (TransferErrorCode != 0)
          return false;
        return readData(buffer, offset, length);
      }
    }

    /// <summary>
    /// Fills three checksum arrays in order: calibration segments on the reference page,
    /// reference-page segments, then working-page segments. It stops at the first failed pass. If
    /// all three succeed, a differing reference and working result only logs a message and still
    /// counts as success.
    /// </summary>
    public sealed override TransferResult QueryChecksums()
    {
      if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.BUILD_CHKSUM, LogLevel.Error))
        return TransferResult.Error(0x00, "The command BUILD_CHKSUM is not support on the device.");

      var oldActivePage = mActivePage;
      try
      {
        // The calibration pass and the reference pass both use the reference page's address
        // extension.
        var result = QueryChecksums(DevicePage.CalibPage, mCalibrationPageSegments, mDeviceConfiguration.RefPage.AddressExtension, mDeviceConfiguration.ByteOrder, CalibCheckSums);
        if (!result.IsSuccess)
          return result;

        result = QueryChecksums(DevicePage.RefPage, mRefPageSegments, mDeviceConfiguration.RefPage.AddressExtension, mDeviceConfiguration.ByteOrder, RPCheckSums);
        if (!result.IsSuccess)
          return result;

        result = QueryChecksums(DevicePage.WorkPage, mWorkPageSegments, mDeviceConfiguration.WorkPage.AddressExtension, mDeviceConfiguration.ByteOrder, WPCheckSums);
        if (!result.IsSuccess)
          return result;

        // memCmp returns non-zero when the two arrays differ in content.
        if (Conversion.memCmp(RPCheckSums, WPCheckSums) != 0)
          MessageModel.AddLogMessage(LogLevel.Message, App.Properties.Resources.strDataDiffersOnECU, mDevice, false);

        return TransferResult.Success();
      }
      finally
      {
        // Switch back to original page...
        Switch2Page(oldActivePage);
      }
    }

    /// <summary>
    /// Copies the whole reference page into the working page on the device using CCP MOVE. It needs
    /// the MOVE command in the optional command list and a CCP configuration. Afterwards it reads
    /// the session status and selects the page that was active before the call.
    /// </summary>
    public sealed override TransferResult CopyRef2Work()
    {
      if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.MOVE, LogLevel.Error))
        return TransferResult.Error(uint.MaxValue, "CCP Command MOVE (0x19) not available.");

      var oldActivePage = mActivePage;
      if (config == null)
        return TransferResult.Error(uint.MaxValue, "No device configuration set.");
      lock (mReadWriteLockObject)
      {
        // select RP as source memory segment
        Switch2RefPage();

        // When changeEndianess is set, both addresses and the byte count are swapped before they
        // go to the wrapper, the same as every other address sent by this class.
        uint refPageDestAddress = changeEndianess ? Conversion.changeEndianess(config.RefPage.Address) : config.RefPage.Address;
        uint workPageDestAddress = changeEndianess ? Conversion.changeEndianess(config.WorkPage.Address) : config.WorkPage.Address;
        uint copySize = changeEndianess ? Conversion.changeEndianess(config.RefPage.Length) : config.RefPage.Length;

        // In CCP, MOVE copies from MTA 0 to MTA 1, so MTA 0 gets the reference-page address and
        // MTA 1 the working-page address. Both use the reference page's address extension.
        TransferErrorCode = (uint)CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0, config.RefPage.AddressExtension, refPageDestAddress);
        if (TransferErrorCode != 0)
          return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));
        TransferErrorCode = (uint)CcpApi_SetMemTransAddr(mCCP, ref ackObj, 1, config.RefPage.AddressExtension, workPageDestAddress);
        if (TransferErrorCode != 0)
          return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));

        // copy RP 2 WP
        TransferErrorCode = (uint)CcpApi_Move(mCCP, ref ackObj, copySize);
        if (TransferErrorCode != 0)
        {
          logError(App.Properties.Resources.strWriteToDevFailed, (CCPRetVal)TransferErrorCode);
          return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));
        }
        // The base implementation is only reached after MOVE succeeded; any earlier failure
        // returns first.
        base.CopyRef2Work();
        RcLogger.Info(logger, string.Format("{0}: Finished copy RP to WP (0x{1:X} bytes).", mDevice, config.RefPage.Length));
      }

      // workaround for some devices, always check for SessionState after copy RP to WP
			TransferErrorCode = (uint)CcpApi_GetSessionStatus(mCCP, ref ackObj);
      if (TransferErrorCode != 0)
      {
        logError(App.Properties.Resources.strWriteToDevFailed, (CCPRetVal)TransferErrorCode);
        return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));
      }
			// The first data byte of the GET_S_STATUS answer is the session status bit mask,
			// stored as SessionState flags.
			mSessionState = (SessionState)ackObj.btDataAr[0];
      RcLogger.Info(logger, string.Format("{0}: SessionState is {1}", mDevice, mSessionState));

      // switch to original
      var switchResult = Switch2Page(oldActivePage);
      if (!switchResult.IsSuccess)
        return switchResult;

      return TransferResult.Success();
    }

    /// <summary>
    /// Copies the working page back into the reference page: MTA 0 gets the working-page address
    /// and MTA 1 the reference-page address, each with its own address extension. Unlike
    /// CopyRef2Work, the working page stays selected when the method returns.
    /// </summary>
    public sealed override TransferResult CopyWork2Ref()
    {
      if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.MOVE, LogLevel.Error))
        return TransferResult.Error(uint.MaxValue, "CCP Command MOVE (0x19) not available.");

      if (config == null)
        return TransferResult.Error(uint.MaxValue, "No device configuration set.");

      try
      {
        RcLogger.Debug(logger, string.Format("> {0} copyWPToRP", mDevice));

        // select WP as source memory segment
        TransferResult result = Switch2Page(config.WorkPage);
        if (!result.IsSuccess)
          return result;

        lock (mReadWriteLockObject)
        {
          uint refPageDestAddress = changeEndianess ? Conversion.changeEndianess(config.RefPage.Address) : config.RefPage.Address;
          uint workPageDestAddress = changeEndianess ? Conversion.changeEndianess(config.WorkPage.Address) : config.WorkPage.Address;
          uint copySize = changeEndianess ? Conversion.changeEndianess(config.WorkPage.Length) : config.WorkPage.Length;

          TransferErrorCode = (uint)CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0, config.WorkPage.AddressExtension, workPageDestAddress);
          if (TransferErrorCode != 0)
            return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));
          TransferErrorCode = (uint)CcpApi_SetMemTransAddr(mCCP, ref ackObj, 1, config.RefPage.AddressExtension, refPageDestAddress);
          if (TransferErrorCode != 0)
            return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));

          // copy WP 2 RP
          TransferErrorCode = (uint)CcpApi_Move(mCCP, ref ackObj, copySize);
          if (TransferErrorCode != 0)
          {
            logError(App.Properties.Resources.strWriteToDevFailed, (CCPRetVal)TransferErrorCode);
            return TransferResult.Error(TransferErrorCode, EnumDesc.GetDescription(ackObj.btErr));
          }
        }
        RcLogger.Info(logger, string.Format("{0}: Finished copy WP to RP (0x{1:X} bytes).", mDevice, config.WorkPage.Length));
        // Sends session status 0x01, which is SessionState.CAL. Its return value is not checked
        // and does not change the result.
        CcpApi_SetSessionStatus(mCCP, ref ackObj, 1);

        return TransferResult.Success();
      }
      finally
      {
        RcLogger.Debug(logger, string.Format("< {0} copyWPToRP", mDevice));
      }
    }

    /// <summary>
    /// Values above RefPage throw. WorkPage selects the configured working page, and any other
    /// accepted value selects the configured reference page.
    /// </summary>
    public sealed override TransferResult Switch2Page(DevicePage page)
    {
      if (page > DevicePage.RefPage)
        throw new ArgumentException(page.ToString());

      if (DevicePage.WorkPage == page)
        return Switch2Page(mDeviceConfiguration.WorkPage);
      else
        return Switch2Page(mDeviceConfiguration.RefPage);
    }

    public sealed override TransferResult Switch2WorkPage()
    {
      return Switch2Page(mDeviceConfiguration.WorkPage);
    }

    public sealed override TransferResult Switch2RefPage()
    {
      return Switch2Page(mDeviceConfiguration.RefPage);
    }

    /// <summary>
    /// Works only when readDeviceProperties found the date/time service and the device is
    /// Connected. The sequence is DIAG SET_DATE_TIME, a 4-byte download of whole seconds since
    /// mDateTimeBase, then DIAG SET_DONE. If the first diagnostic call fails, the feature is marked
    /// NotAvailable, so later calls return false at once.
    /// </summary>
    public sealed override bool setDateTime(DateTime dateTime)
    {
      if (mSetDateTimeAvailable != FeatureAvailability.Available || this.DeviceState != RaceCon.DeviceLayer.DeviceState.Connected)
        return false;

      CCPRetVal retVal;
      lock (mReadWriteLockObject)
      {
        retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.SET_DATE_TIME, 0x00, new byte[] { });
        if (retVal == CCPRetVal.SUCCESS)
        {
          TimeSpan timeSpan = dateTime.Subtract(mDateTimeBase);
          // The seconds are always swapped, independent of changeEndianess. For 90 seconds (0x5A)
          // the bytes become 00 00 00 5A on a little-endian host.
          byte[] seconds = BitConverter.GetBytes(Conversion.changeEndianess((uint)timeSpan.TotalSeconds));

          retVal = CcpApi_Download(mCCP, ref ackObj, 0x04, seconds);
          if (retVal != CCPRetVal.SUCCESS)
            return false;
          return CcpApi_DiagService(mCCP, ref ackObj, DIAG.SET_DONE, 0x00, new byte[] { }) == CCPRetVal.SUCCESS;
        }
      }
      // Only a failed SET_DATE_TIME request reaches this point, because every other path returns
      // inside the lock.
      mSetDateTimeAvailable = FeatureAvailability.NotAvailable;
      return false;
    }

    /// <summary>
    /// The first acknowledge data byte gives the answer length. At least 4 bytes must be uploaded;
    /// the first four are read as big-endian seconds and added to mDateTimeBase. Any failure
    /// returns DateTime.MinValue and leaves the availability flag unchanged.
    /// </summary>
    public sealed override DateTime getDateTime()
    {
      if (mSetDateTimeAvailable != FeatureAvailability.Available || this.DeviceState != RaceCon.DeviceLayer.DeviceState.Connected)
        return DateTime.MinValue;

      CCPRetVal retVal;
      lock (mReadWriteLockObject)
      {
        retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_DATE_TIME, 0x00, new byte[] { });
        if (retVal == CCPRetVal.SUCCESS)
        {
          byte[] lengthData = new byte[ackObj.btDataAr[0]];
          if (lengthData.Length > 3 && readData(lengthData))
          {
            uint seconds = Conversion.changeEndianess(BitConverter.ToUInt32(lengthData, 0));
            DateTime dateTime = MeasuringDeviceController.mDateTimeBase;
            dateTime = dateTime.Add(TimeSpan.FromSeconds(seconds));
            return dateTime;
          }
        }
      }
      return DateTime.MinValue;
    }
    #endregion MeasuringDeviceController overrides

    #region MeasuringDeviceController 
    /// <summary>
    /// The clear request is gated by the fault-memory read availability, because no separate flag
    /// exists for clearing.
    /// </summary>
    internal sealed override bool ClearFaultMemory()
    {
      if (mFaultMemReadAvailable != FeatureAvailability.Available || this.DeviceState != RaceCon.DeviceLayer.DeviceState.Connected)
        return false;

      lock (mReadWriteLockObject)
      {
        CCPRetVal retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.FAULT_MEM_CLEAR, 0x00, new byte[] { });
        if (retVal != CCPRetVal.SUCCESS)
        {
          MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strClearFaultMemoryFailed, mDevice, false);
          return false;
        }
        MessageModel.AddLogMessage(LogLevel.Message, App.Properties.Resources.strClearFaultMemorySuccessful, mDevice, false);
        return true;
      }
    }
    #endregion MeasuringDeviceController



    #region Mothods for Adapters
    /// <summary>
    /// Registers a PCAL client on the active ELRONEX box. It only does this below the Registered state,
    /// so opening an already opened device does nothing and returns true.
    /// </summary>
    public sealed override bool open()
    {
      if (this.DeviceState < DeviceState.Registered)
      {
        // Registration needs the active CAN device to be an ELRONEXBox; any other adapter, or
        // none, fails before anything is sent.
        if (CANDevice.GetActive() as ELRONEXBox == null)
        {
          MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strELRONEXBoxRequired, mDevice, App.Properties.Resources.strCfgCANAdapter), mDevice, false);
          return false;
        }

        // A missing GET_S_STATUS command only produces warnings and does not stop opening,
        // although updateMILState later relies on that command as its heartbeat.
        if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.GET_S_STATUS, LogLevel.Warning))
          MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strCCPMissingCmd, mDevice, false);

        var configuration = config;
        // The table has 255 slots. Slots 0 and 1 take the two CCP command CAN IDs and slot 2+i
        // takes DAQ source i. With three DAQ sources, slots 2 to 4 are filled and nCanIdCount is
        // 5. Room therefore exists for 253 DAQ sources.
        uint[] ccpCanIds = new uint[0xff];
        ccpCanIds[0] = configuration.CCPCanIDs[0];
        ccpCanIds[1] = configuration.CCPCanIDs[1];
        int nrDAQCanIds = 0;
        if (configuration.DAQSources != null)
        {
          for (int i = configuration.DAQSources.Count - 1; i >= 0 ; i--)
          {
            ccpCanIds[2 + i] = configuration.DAQSources[i].CanID;
            ++nrDAQCanIds;
          }
        }

        mClient = new tPcalClient();
        mClient.eInterface = EBmsComIntType.ELRONEX_BOX;
        mClient.eProtocol = EBmsProtType.CCP;
        mClient.arCanIds = ccpCanIds;
        mClient.nCanIdCount = (byte)(2 + nrDAQCanIds);
        // A zero handle means registration failed. TransferErrorCode is then set to all ones and
        // the state is left unchanged. On success the state becomes Opened directly.
        mCCP = CpalApi_RegisterClient(ref mClient);
        if (IntPtr.Zero == mCCP)
        {
          TransferErrorCode = 0xffffffff;
          return false;
        }

        DeviceState = DeviceState.Opened;
      }
      return true;
    }

    /// <summary>
    /// Closing an Unknown device is a no-op that succeeds. Otherwise any transfer is aborted and a
    /// connected session is ended. The DAQ callback is removed before the client is deregistered.
    /// The state ends as Unknown in every case, and only the deregistration result decides the
    /// return value.
    /// </summary>
    public sealed override bool close()
    {
      if (this.DeviceState == DeviceState.Unknown)
        return true;

      bool retVal = true;

      abortTransfer(false);

      if (this.DeviceState == DeviceState.Connected)
      {
        ushort stationAdress = (ushort)config.StationAddress;
        // DISCONNECT with 0x01 ends the CCP session for this station address rather than
        // disconnecting temporarily.
        CcpApi_Disconnect(mCCP, ref ackObj, stationAdress, 0x01);
        DeviceState = DeviceState.Opened;
      }

      if (this.DeviceState >= DeviceState.Registered)
      {
        if (IntPtr.Zero != mCCP)
        {
          CcpApi_SetDaqCallback(mCCP, null);
          retVal = CpalApi_DeregisterClient(ref mClient, mCCP);
          mCCP = IntPtr.Zero;
          DeviceState = DeviceState.Unknown;
          if (!retVal)
            RcLogger.Error(logger, string.Format("{0}: Failed to deregister client, error:{1}", mDevice, GetLastErrorText()));
        }
        else
          DeviceState = DeviceState.Unknown;
      }
      return retVal;
    }

    /// <summary>
    /// The state is lowered to Opened before DISCONNECT is sent. The base disconnect runs whether
    /// or not a CCP session existed.
    /// </summary>
    public sealed override bool disconnect()
    {
      if (this.DeviceState > DeviceState.Opened)
      {
        DeviceState = DeviceState.Opened;
        ushort stationAdress = (ushort)config.StationAddress;
        CcpApi_Disconnect(mCCP, ref ackObj, stationAdress, 0x01);
      }

      return base.disconnect();
    }

    /// <summary>
    /// The active recording's path, project and sheet are captured under mRecordingSync before
    /// stopRecording. After measurements restart, recording resumes to the same target only if a
    /// destination path was captured.
    /// </summary>
    public sealed override bool redistributeMeasurements()
    {
      string destDirectory = null;
      string destPrjectName = null;
      string destSheetName = null;
      lock (MeasuringDeviceController.mRecordingSync)
      {
        if (MeasuringDeviceController.mRecordingSync.Recording != null)
        {
          destDirectory = MeasuringDeviceController.mRecordingSync.Recording.DestinationRecordingPath;
          destPrjectName = MeasuringDeviceController.mRecordingSync.Recording.ProjectName;
          destSheetName = MeasuringDeviceController.mRecordingSync.Recording.SheetName;
        }
      }
      stopRecording();

      bool retVal = startMeasurement();

      if (!string.IsNullOrEmpty(destDirectory))
        startRecording(destDirectory, destPrjectName, destSheetName);

      return retVal;
    }
    #endregion Mothods for Adapters



    #region protected methods
    /// <summary>
    /// Each DIAG_SERVICE answer gives the result length in the first acknowledge data byte, and
    /// readData then uploads that many bytes. Items that fail are skipped. The method returns false
    /// only when DIAG_SERVICE is not an optional command. mDeviceData is reset first so that values
    /// from an earlier connect do not remain.
    /// </summary>
    private protected sealed override bool readDeviceProperties()
    {
      lock (mReadWriteLockObject)
      {
        mDeviceData.reset();

        if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.DIAG_SERVICE, LogLevel.Unknown))
          return false;

        byte[] buffer = null;

        CCPRetVal retVal;

        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_MSD_VERSION, 0x00, new byte[] { }) == CCPRetVal.SUCCESS)  // MSD Version
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
          {
            mDeviceData.MSDVersion = Encoding.Default.GetString(buffer);
            // The MSD version is split at dots: "1.7" sets major 1 and minor 7. With fewer than
            // two parts, both version fields keep their earlier values. These numbers gate the
            // feature probes at the end of this method.
            string[] versionNrs = mDeviceData.MSDVersion.Trim(BoxElement.PropertyTrimChars).Split(new char[] { '.' });
            int versionNr;
            if (versionNrs.Length > 1)
            {
              if (int.TryParse(versionNrs[0], out versionNr))
                mMajorVersion = versionNr;
              if (int.TryParse(versionNrs[1], out versionNr))
                mMinorVersion = versionNr;
            }
          }
        }

        // check EPK
        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_EPK, 0x00, new byte[] { }) == CCPRetVal.SUCCESS) // EPK
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
          {
            mDeviceData.EPK = Encoding.ASCII.GetString(buffer).Trim(BoxElement.EPKTrimChars);
            A2LModule module = mDevice.GetA2LModule();
            string modEPK = module.ModPar.Epk;
            // Identification is only taken from this EPK when the A2L module defines an EPK and
            // the two strings are equal.
            if (!string.IsNullOrEmpty(modEPK) && modEPK == mDeviceData.EPK) // sets identification only if epk matches
              Identification = mDeviceData.EPK;
          }
          // The EPK is trimmed a second time with the general property trim characters, whether or
          // not the upload above succeeded.
          mDeviceData.EPK = mDeviceData.EPK.Trim(BoxElement.PropertyTrimChars);
        }
        else
        {
          MessageModel.AddLogMessage(LogLevel.Message, App.Properties.Resources.strFailedToReadDeviceInfo, mDevice, false);
        }

        // B number, serial and data version are requested with one zero parameter byte; the other
        // services send no parameter.
        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_B_NUMBER, 0x01, new byte[1]) == CCPRetVal.SUCCESS) // B Number
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
            mDeviceData.BNumber = Encoding.Default.GetString(buffer).Trim(BoxElement.PropertyTrimChars);
        }
        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_SERIAL, 0x01, new byte[1]) == CCPRetVal.SUCCESS) // serial
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
            mDeviceData.Serial = Encoding.Default.GetString(buffer).Trim(BoxElement.PropertyTrimChars);
        }
        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_PRGVERSION, 0x00, new byte[] { }) == CCPRetVal.SUCCESS) // program version
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
            mDeviceData.ProgVersionName = Encoding.Default.GetString(buffer).Trim(BoxElement.PropertyTrimChars);
        }
        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_DATAVERSION, 0x01, new byte[1]) == CCPRetVal.SUCCESS) // Data version
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 0 && readData(buffer))
            mDeviceData.DataVersionName = Encoding.Default.GetString(buffer).Trim(BoxElement.PropertyTrimChars);
        }

        retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_LIFETIME, 0x00, new byte[] { });

        if (retVal == CCPRetVal.SUCCESS) // operating hours
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length > 3 && readData(buffer))
          {
            // The four bytes are read in host byte order, counted as seconds and shown as hours
            // with one decimal: 5400 gives "1.5".
            uint hours = BitConverter.ToUInt32(buffer, 0);
            TimeSpan timeSpan = TimeSpan.FromSeconds(hours);
            mDeviceData.OperatingTime = string.Format("{0:0.0}", timeSpan.TotalHours.ToString("F1"));
          }
        }

        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_MAX_TEMPERATURE, 0x00, new byte[] { }) == CCPRetVal.SUCCESS) // Temperature
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length != 0 && readData(buffer))
            mDeviceData.MaxTemperature = (buffer[0] - 40).ToString();
        }

        if (CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_INFO, 0x00, new byte[] { }) == CCPRetVal.SUCCESS) // info
        {
          buffer = new byte[ackObj.btDataAr[0]];
          if (buffer.Length != 0 && readData(buffer))
            mDeviceData.Info = Encoding.Default.GetString(buffer).Trim(BoxElement.PropertyTrimChars);
        }

        // Probes DIAG GET_DATE_TIME. The probe runs when the flag is still Unknown on MSD version
        // 1.6 or later, and on any major version above 1 regardless of the flag. On version 1.5 it
        // is skipped, so the flag stays Unknown and setDateTime returns false.
        if ((mSetDateTimeAvailable == FeatureAvailability.Unknown && mMajorVersion == 1 && mMinorVersion >= 6) || mMajorVersion > 1)
        {
          mSetDateTimeAvailable = CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_DATE_TIME, 0x00, new byte[] { }) == CCPRetVal.SUCCESS ? FeatureAvailability.Available : FeatureAvailability.NotAvailable;
        }
        // From version 1.7 the fault-memory version is probed once per connect. Only an answer of
        // exactly one byte is accepted; any other length marks the feature NotAvailable and logs
        // an error.
        if ((mMajorVersion == 1 && mMinorVersion >= 7) || mMajorVersion > 1)
        {
          if (mFaultMemVersionAvailable == FeatureAvailability.Unknown)
            mFaultMemVersionAvailable = CcpApi_DiagService(mCCP, ref ackObj, DIAG.FAULT_MEM_VER, 0x00, new byte[] { }) == CCPRetVal.SUCCESS ? FeatureAvailability.Available : FeatureAvailability.NotAvailable;
          if (mFaultMemVersionAvailable == FeatureAvailability.Available)
          {
            byte dataRx = ackObj.btDataAr[0];
            if (dataRx == 1)
            {
              byte[] buf = new byte[dataRx];
              if (readData(buf))
              {
                mFaultMemoryVersion = buf[0];
              }
            }
            else
            {
              mFaultMemVersionAvailable = FeatureAvailability.NotAvailable;
              RcLogger.Error(logger, string.Format("{0}: Fault_Memory_Version service not available. Returned data GetLength: {1} bytes", mDevice, dataRx));
            }
          }
        }
        // From version 1.4 the MIL state and fault-memory read services are probed. connect resets
        // these flags to Unknown, so each new connection probes them again.
        if ((mMajorVersion == 1 && mMinorVersion >= 4) || mMajorVersion > 1)
        {
          if (mMILStateAvailable == FeatureAvailability.Unknown)
            mMILStateAvailable = CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_MIL_STATE, 0x00, new byte[] { }) == CCPRetVal.SUCCESS ? FeatureAvailability.Available : FeatureAvailability.NotAvailable;
          if (mFaultMemReadAvailable == FeatureAvailability.Unknown)
            mFaultMemReadAvailable = CcpApi_DiagService(mCCP, ref ackObj, DIAG.FAULT_MEM_READ, 0x00, new byte[] { }) == CCPRetVal.SUCCESS ? FeatureAvailability.Available : FeatureAvailability.NotAvailable;
        }

        return true;
      }
    }

    /// <summary>
    /// Rebuilds and starts DAQ measurement under the read/write lock. The callback is removed first
    /// so that no samples arrive while the lists are replaced. If there are no measurements, or
    /// writing the DAQ lists fails, the method returns with every DAQ stopped and the callback off.
    /// </summary>
    private protected sealed override void startMeasurements()
    {
      lock (mReadWriteLockObject)
      {
        CcpApi_SetDaqCallback(mCCP, null);
        if (mDevice.ConnectionState != Model.ConnectionState.Connected)
          return;

        startStopAllDAQs(CCPDAQ_MODE.STOP);

        if (mMeasurementDict.Count == 0)
        {
          initAdaptiveCharacteristics(new List<Characteristic>());
          return;
        }

        mDAQList = CreateDAQList();
        distribute2DAQList();

        if (!writeAllDAQs())
          return;

        // Forced, so SET_S_STATUS with CAL|DAQ|RUN (0x83) is sent even when GET_S_STATUS already
        // reports those bits.
        setSessionState(SessionState.CAL | SessionState.DAQ | SessionState.RUN, true);

        // The callback is installed before the DAQs start, so the first samples already find the
        // new mDAQList.
        CcpApi_SetDaqCallback(mCCP, mDaqCallback);
        OnMeasurementsStarting(new MeasurementsStartingEventArgs(mDAQList));

        startStopAllDAQs(CCPDAQ_MODE.START);
      }
    }

    private protected sealed override bool disableMeasurement()
    {
      return startStopAllDAQs(CCPDAQ_MODE.STOP);
    }

    /// <summary>
    /// The first acknowledge data byte is the number of stored trouble codes, and zero passes an
    /// empty buffer on. Before MSD 1.7 each code takes 1 byte. From 1.7 each code takes 12 bytes
    /// when the fault-memory version is above 0, otherwise 7. For example, 3 codes at version 1.7
    /// with fault-memory version 0 means 21 bytes.
    /// </summary>
    private protected sealed override void getFaultMemory()
    {
      if (mFaultMemReadAvailable != FeatureAvailability.Available || this.DeviceState != RaceCon.DeviceLayer.DeviceState.Connected)
        return;

      int nrOfDTC = 0;
      byte[] lengthData = null;

      lock (mReadWriteLockObject)
      {
        CCPRetVal retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.FAULT_MEM_READ, 0x00, new byte[] { });

        if (retVal != CCPRetVal.SUCCESS)
          return;

        nrOfDTC = ackObj.btDataAr[0];
        if (nrOfDTC == 0)
        {
          setFaultBuffer(nrOfDTC, lengthData);
          return;
        }

        lengthData = (mMajorVersion <= 1 && (mMajorVersion != 1 || mMinorVersion < 7)) ? new byte[nrOfDTC] : (mFaultMemoryVersion > 0 ? new byte[nrOfDTC * 12] : new byte[nrOfDTC * 7]);
        if (!readData(lengthData))
          return;
      }

      setFaultBuffer(nrOfDTC, lengthData);
    }

    /// <summary>
    /// TryEnter keeps the poll from waiting behind a running transfer. While the lock is busy, the
    /// device counts as alive if its state is above Opened. GET_S_STATUS serves as the heartbeat.
    /// Without the MIL service, a successful heartbeat is enough.
    /// </summary>
    private protected sealed override bool updateMILState()
    {
      if (!Monitor.TryEnter(mReadWriteLockObject))
        return this.DeviceState > DeviceState.Opened;

      try
      {
        CCPRetVal retVal = CcpApi_GetSessionStatus(mCCP, ref ackObj);
        if (retVal != CCPRetVal.SUCCESS)
          return false;

        if (mMILStateAvailable != FeatureAvailability.Available)
          return true;

        retVal = CcpApi_DiagService(mCCP, ref ackObj, DIAG.GET_MIL_STATE, 0x00, new byte[] { });
        if (retVal != CCPRetVal.SUCCESS)
          return false;

        byte[] lengthData = new byte[ackObj.btDataAr[0]];
        if (lengthData.Length != 0 && readData(lengthData))
          mMILState = (Model.Devices.MILStateType)lengthData[0];

        // Every 25th poll, counted by onCheckConnectivity, also reads the fault memory.
        // getFaultMemory takes the same lock again, which Monitor allows on the owning thread.
        if (mPollingCounter % 25 == 0)
          getFaultMemory();

        return retVal != CCPRetVal.WAIT_FOR_ACK_FAILED;
      }
      finally
      {
        Monitor.Exit(mReadWriteLockObject);
      }
    }

    /// <summary>
    /// Runs on every poll. In Opened it only checks the CAN box and then falls through to
    /// connect(false). In Connected it sends the heartbeat. Transferring returns true without
    /// touching the device. Unknown and Registered are reported as invalid.
    /// </summary>
    private protected sealed override bool onCheckConnectivity()
    {
      mPollingCounter++;

      // should we start measuring
      checkAndStartMeasurements();

      // check connection
      switch (this.DeviceState)
      {
        case DeviceState.Unknown:
        case DeviceState.Registered:
          RcLogger.Error(logger, string.Format("{0}: state not valid", mDevice));
          return false;
        case DeviceState.Opened:
          {
            ELRONEXBox box = CANDevice.GetActive() as ELRONEXBox;
            if (box == null || box.DeviceState < DeviceState.Opened)
              return false;
          }
          break;
        case DeviceState.Connected:
          {
            if (!updateMILState())
            {
              // Failed heartbeats are tolerated until mDisconnectRetry reaches StatusRetryCount.
              // With a count of 3, the first two failures still return true and the third
              // disconnects. Any success resets the counter.
              ++mDisconnectRetry;
              if (mDisconnectRetry < RcSettings.Default.StatusRetryCount)
                return true;
              RcLogger.Info(logger, string.Format("{0}: Lost connection!", mDevice));
              disconnect();
              foreach (var measurement in mMeasurementDict.Measurements)
              {
                Channel channel = measurement as Channel;
                if (channel != null)
                  channel.ActualMeasurementRate = -1;
              }

              // reset adaptive charactersitics map
              lock (mAdaptiveCharacteristics)
              {
                mAdaptiveCharacteristics.Clear();
              }
              return false;
            }
            mDisconnectRetry = 0;
            return true;
          }
        case DeviceState.Transferring:
          return true;
            
      }
      return connect(false);
    }

    /// <summary>
    /// Connects are serialized on mDevicesHash. A device already above Opened only has its state
    /// switched. Otherwise a DISCONNECT clears any leftover session before CONNECT. Then come
    /// identification, the optional unlock and the optional copy of the reference page to the
    /// working page. Checksums are compared only when the connect is not for a transfer.
    /// </summary>
    protected override bool connect(bool setToTransfering)
    {
      lock (mDevicesHash)
      {
        if (this.DeviceState > DeviceState.Opened)
        {
          DeviceState = setToTransfering ? DeviceState.Transferring : DeviceState.Connected;
          return true;
        }

        ushort stationAdress = (ushort)config.StationAddress;
        CcpApi_Disconnect(mCCP, ref ackObj, stationAdress, 0x01);

        CCPRetVal retVal;
        retVal = CcpApi_Connect(mCCP, ref ackObj, stationAdress);
        if (retVal != CCPRetVal.SUCCESS)
          return false;

        // init stuff
        getEPK();
        // Resetting these flags makes readDeviceProperties probe the optional services again for
        // this session.
        mSetDateTimeAvailable = mMILStateAvailable = mFaultMemReadAvailable = mFaultMemVersionAvailable = FeatureAvailability.Unknown;

        bool ret = true;

        // unlock ecu...
        if (ret && config.RequestSeed && !string.IsNullOrEmpty(SeedFile))
        {
          if (!unlockECU())
          {
            ret = false;
          }
        }

        // switch pages...
        if (ret)
        {
          // The reference page is copied into the working page only when the configuration says
          // the tool initializes the working page.
          if (Model.sPage.InitByType.Tool == mDeviceConfiguration.WorkPage.InitBy)
          {
            if (ret && (CopyRef2Work()).IsSuccess == false)
            {
              RcLogger.Info(logger, string.Format("{0}: Failed to copy ref 2 work", mDevice));
              ret = false;
            }
          }
        }

        if (!setToTransfering)
        {
          // check for changes, connect was not triggert by transfer...
          if (ret && mDeviceConfiguration.RefPage.Length > 0)
          {
            QueryChecksums();
          }
          // Only a connect that is not for a transfer disconnects on failure; a failed transfer
          // connect leaves the session as it is.
          if (!ret)
            disconnect();
        }

        if (ret)
        {
          // read general information
          readDeviceProperties();
          // start polling
          DeviceState = setToTransfering ? DeviceState.Transferring : DeviceState.Connected;
        }

        return ret;
      }
    }

    #region protected file transfer methods

    /// <summary>
    /// Segments entirely outside the configured reference page are skipped, and the rest is clipped
    /// to it. The device is written in chunks of CCPUpDownGranularity bytes. A chunk whose device
    /// checksum already matches the local data is skipped. For length 0x250 with granularity 0x100,
    /// the chunks are 0x100, 0x100 and 0x50, and the loop ends at offset 0x300.
    /// </summary>
    protected sealed override bool downloadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue)
    {
      RaceCon.Model.sPage devicePage = mDeviceConfiguration.RefPage;
      if (memSeg.Address >= devicePage.Address + devicePage.Length || memSeg.Address + memSeg.Data.Length - 1 < devicePage.Address)
        return true; // segment not on device, nothing to do...

      uint memSegAddress = memSeg.Address;
      uint length = (uint)memSeg.Data.Length;
      BaseMemory.ReduceToDefinedPage(devicePage, ref memSegAddress, ref length);

      uint deviceAddress = memSegAddress;
      // Only working-page downloads go through getLocalAddress; reference-page addresses are used
      // unchanged.
      if (page == DevicePage.WorkPage && mDevice.CCPAddressCalcType == A2LAddressCalcType.UseWPAddress)
        deviceAddress = getLocalAddress(memSegAddress);

      RcLogger.Info(logger, string.Format("{0}: Downloading to {1:X8}, length {2:X}", mDevice, deviceAddress, length));

      lock (mReadWriteLockObject)
      {
        uint granularity = RcSettings.Default.CCPUpDownGranularity;
        uint offset = 0;
        uint sourceAddress = memSegAddress;
        uint checksumBaseAddr = 0;

        CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(deviceAddress) : deviceAddress));
        if ((TransferErrorCode = (uint)retVal) != 0)
          return false;

        while (offset < length)
        {
          uint len = (offset + granularity) > length ? length - offset : granularity;
          // isChecksumDiff returns true when the device checksum equals the local one, so true
          // skips the write. A failed BUILD_CHKSUM returns false, so the chunk is written. The
          // local checksum starts at the clip offset into memSeg plus checksumBaseAddr.
          if (!isChecksumDiff(deviceAddress, checksumBaseAddr, len, memSeg, memSegAddress - memSeg.Address))
          {
            byte[] buffer = memSeg.getData(sourceAddress, (int)len);
            if (!writeData(buffer))
              return false;

            sourceAddress += len;
            deviceAddress += len;
          }
          else
          {
            sourceAddress += granularity;
            deviceAddress += granularity;
          }
          // MTA 0 is set again to deviceAddress after every chunk, written or skipped, so the next
          // checksum and download start at the next chunk.
          retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(deviceAddress) : deviceAddress));
          if ((TransferErrorCode = (uint)retVal) != 0)
            return false;

          checksumBaseAddr += granularity;
          offset += granularity;

          // Progress grows by one granularity per chunk but stops at completeProgressValue - 1,
          // leaving the final step to the caller.
          actualProgressValue = (actualProgressValue + granularity) >= completeProgressValue ? completeProgressValue - 1 : actualProgressValue + granularity;
          notifyOnTransferProgress(completeProgressValue, actualProgressValue, "");
        }
      }
      return true;
    }

    /// <summary>
    /// Reads a memory segment from the device in chunks of CCPUpDownGranularity bytes. Chunks whose
    /// device checksum already equals the local data are skipped. A pending stop request aborts
    /// before any read. When every chunk is handled, the segment is marked valid.
    /// </summary>
    protected sealed override bool uploadMemorySegment(DevicePage page, DeviceMemorySegment memSeg, uint completeProgressValue, ref uint actualProgressValue)
    {
      uint deviceAddress = memSeg.Address;
      if (page == DevicePage.WorkPage && mDevice.CCPAddressCalcType == A2LAddressCalcType.UseWPAddress)
        deviceAddress = getLocalAddress(deviceAddress);

      uint length = (uint)memSeg.Data.Length;
      RcLogger.Info(logger, string.Format("{0}: UpLoading from {1:X8}, length {2:X}", mDevice, deviceAddress, length));

      uint granularity = RcSettings.Default.CCPUpDownGranularity;

      uint offset = 0;
      uint checksumBaseAddr = 0;
      lock (mReadWriteLockObject)
      {
        CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(deviceAddress) : deviceAddress));
        if ((TransferErrorCode = (uint)retVal) != 0)
          return false;

        uint memSegOffset = memSeg.Address;
        while (offset < length)
        {
          uint len = (offset + granularity) > length ? length - offset : granularity;
          if (!isChecksumDiff(deviceAddress, checksumBaseAddr, len, memSeg, 0))
          {
            // Cancellation is checked without waiting, and only before chunks that would actually
            // be read.
            if (mStopTransferThread.WaitOne(0))
              return false;

            byte[] buffer = new byte[len];
            if (!readData(buffer))
              return false;
            memSeg.setData(memSegOffset, buffer);
            memSegOffset += len;
            deviceAddress += len;
          }
          else
          {
            memSegOffset += granularity;
            deviceAddress += granularity;
            // For a skipped chunk the MTA is moved on explicitly. After a read it is not set
            // again, so the next BUILD_CHKSUM starts from where the uploads left it.
            retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, 0x00, (changeEndianess ? Conversion.changeEndianess(deviceAddress) : deviceAddress));
            if ((TransferErrorCode = (uint)retVal) != 0)
              return false;
          }

          checksumBaseAddr += granularity;
          offset += granularity;
          actualProgressValue = (actualProgressValue + granularity) >= completeProgressValue ? completeProgressValue - 1 : actualProgressValue + granularity;
          notifyOnTransferProgress(completeProgressValue, actualProgressValue, "");
        }

        memSeg.setDataValid(true);
        RcLogger.Info(logger, string.Format("{0}: Segment {1:X8}, length {2:X} successfully uploaded", mDevice, memSeg.Address, length));
      }
      return true;
    }
    #endregion protected file transfer methods

    #endregion protected methods

    #region private methods
    /// <summary>
    /// Support is decided only by whether the command code byte appears in the configuration's
    /// optional command list. A log entry is written only for levels above Unknown, so the
    /// one-argument overload never logs.
    /// </summary>
    private bool checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes cmd, LogLevel level)
    {
      var config = mDeviceConfiguration;
      bool supported = config.OptionalCMDs.Contains((byte)cmd);
      if (!supported && level > LogLevel.Unknown)
        MessageModel.AddLogMessage(level, string.Format(App.Properties.Resources.strUnsupportedCommand, ToString(), cmd), mDevice, false);

      return supported;
    }

    private protected bool checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes cmd) { return checkForOptionalCmd(cmd, LogLevel.Unknown); }

    /// <summary>
    /// The size of one native DAQ record, used to step the pointer from record to record.
    /// </summary>
    private static readonly int CcpDaqObjSize = Marshal.SizeOf(typeof(tCcpDaqObj));
    /// <summary>
    /// Native code passes count records stored one after another at pCcpDaqObj. Each record is
    /// found by CAN ID, and its sample goes to the first DAQ registered for that ID. When
    /// AddSamples returns true, the last valid raw values of that DAQ's channels are converted to
    /// physical values. Conversion happens only if a recording is running or the event is enabled.
    /// NaN values pass through unconverted.
    /// </summary>
    private void daqCallback(int count, IntPtr pCcpDaqObj)
    {
      if (mDAQList == null)
        return;
      lock (mDAQList)
      {
        // Sample bytes are swapped for any configured byte order other than little-endian.
        bool swapNeeded = (this.config.ByteOrder != ByteOrders.LittleEndian);
        for (int i = 0; i < count; i++)
        {
          tCcpDaqObj daqObj = (tCcpDaqObj)Marshal.PtrToStructure(pCcpDaqObj, typeof(tCcpDaqObj));
          pCcpDaqObj = IntPtr.Add(pCcpDaqObj, CcpDaqObjSize);

          IList<DAQ> lDAQs;
          if (mDAQList.CANID2Daq.TryGetValue(daqObj.uwCanId, out lDAQs))
          {
            DAQ daq = lDAQs[0];
            // The record timestamp is read as a Windows file time and converted to local time.
            DateTime ODTTimestamp = DateTime.FromFileTime(daqObj.timeStamp);
            if (daq.AddSamples(daqObj.pid, swapNeeded, daqObj.data, 0, ref ODTTimestamp, false))
            {
              bool isRecording = (MeasuringDeviceController.mRecordingSync.State == RecordingState.Running);
              if (isRecording || MeasurementsReceivedEventEnabled) // Optimization, do not convert values if nobody needs them...
              {
                // convert Raw to Phys...
                List<double> values = new List<double>();
                foreach (Channel channel in daq.Measurements)
                {
                  double val = double.IsNaN(channel.LastValidRawValue) ? channel.LastValidRawValue : channel.toPhysical(channel.LastValidRawValue);
                  values.Add(val);
                }

                // save it into Recording
                if (isRecording)
                  BMSFileWriterWrapper.Instance.SetValues(ODTTimestamp, daq.Block, values.ToArray());

                if (MeasurementsReceivedEventEnabled)
                  OnMeasurementsReceived(new MeasurementsReceivedEventArgs(ODTTimestamp, daq.Number, values));
              }
            }
          }
        }
      }  
    }

    /// <summary>
    /// CCP UPLOAD returns at most 5 bytes per call, so 12 bytes take three calls of 5, 5 and 2. The
    /// MTA must be set beforehand, and each UPLOAD continues where the last one stopped. Bytes go
    /// to buffer from offset onward, and a length of 0 means the whole buffer.
    /// </summary>
    private protected bool readData(byte[] buffer, uint offset = 0, int length = 0)
    {
      uint bytesToDo = (uint)(length > 0 ? length : buffer.Length);
      uint bytesRead = 0;
      while (bytesRead < bytesToDo)
      {
        byte bytesToRead = (byte)Math.Min(0x05, bytesToDo - bytesRead);
        CCPRetVal retVal = CcpApi_Upload(mCCP, ref ackObj, bytesToRead);
        TransferErrorCode = (uint)retVal;
        if (TransferErrorCode != 0)
        {
          RcLogger.Info(logger, string.Format("{0}: {1}. Error code: {2}", mDevice, App.Properties.Resources.strReadFromDevFailed, (CCPRetVal)TransferErrorCode));
          return false;
        }

        Array.Copy(ackObj.btDataAr, 0, buffer, (long)(offset + bytesRead), bytesToRead);

        bytesRead += bytesToRead;
      }
      return true;
    }

    private protected bool writeData(byte[] buffer)
    {
      uint destinationAddress = 0xFFFFFFFF;
      int offset = 0;
      // When DNLOAD_6 is listed, data goes out in 6-byte steps; otherwise in 4-byte steps. With
      // DNLOAD_6, 14 bytes become 6, 6 and 2, and only full 6-byte steps use CcpApi_Download6Byte.
      // Without it they become 4, 4, 4 and 2.
      bool downloadCommandAvailable = checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.DNLOAD_6);
      // The 6-byte scratch array is reused. After a short last step it still holds older bytes
      // beyond lenBytes, but the length argument limits what is sent.
      byte[] data = new byte[6];
      int maxLength = (downloadCommandAvailable) ? data.Length : 4;
      while (offset < buffer.Length)
      {
        int lenBytes = Math.Min(maxLength, buffer.Length - offset);
        Array.Copy(buffer, offset, data, 0, lenBytes);

        CCPRetVal retVal;
        if (lenBytes == 6)
        {
          retVal = CcpApi_Download6Byte(mCCP, ref ackObj, data);
          if ((TransferErrorCode = (uint)retVal) != 0)
          {
            logError(App.Properties.Resources.strWriteToDevFailed, (CCPRetVal)TransferErrorCode);
            // On failure the device model's error handling decides the return value, so a failed
            // download can still report success.
            return mDevice.HandleTransferError(TransferResult.Error(TransferErrorCode, App.Properties.Resources.strWriteToDevFailed)).IsSuccess;
          }
        }
        else
        {
          retVal = CcpApi_Download(mCCP, ref ackObj, (byte)lenBytes, data);
          if ((TransferErrorCode = (uint)retVal) != 0)
          {
            logError(App.Properties.Resources.strWriteToDevFailed, (CCPRetVal)TransferErrorCode);
            return mDevice.HandleTransferError(TransferResult.Error(TransferErrorCode, App.Properties.Resources.strWriteToDevFailed)).IsSuccess;
          }
        }

        offset += lenBytes;
        destinationAddress = BitConverter.ToUInt32(ackObj.btDataAr, 1);
        destinationAddress = changeEndianess ? Conversion.changeEndianess(destinationAddress) : destinationAddress;
      }
      return true;
    }

    /// <summary>
    /// Sends EXCHANGE_ID with one parameter byte. From the answer it takes the identification
    /// length from data byte 0 and the protection mask from data byte 3, then uploads the
    /// identification. The length is capped by the A2L EPK length: a device length of 20 with a
    /// 12-character A2L EPK reads 12 bytes. Returns true whenever some identification was found,
    /// even if it does not match the A2L.
    /// </summary>
    private protected bool getEPK()
    {
      Identification = string.Empty;

      if (mDevice == null)
        return false;

      var moduleData = mDevice.GetA2LModule();
      string epk = moduleData.ModPar.Epk;

      lock (mReadWriteLockObject)
      {
        CCPRetVal retVal = CcpApi_ExchangeId(mCCP, ref ackObj, 0x00, new byte[] { 0x01 });
        TransferErrorCode = (uint)retVal;
        if (TransferErrorCode != 0)
          return false;

        // ... use expected epk length if set in A2L, otherwhise use length setting of device...
        if (ackObj.btDataAr.Length >= 4)
          mProtectionStatus = (ResourceType)ackObj.btDataAr[3];
        byte size = ackObj.btDataAr[0];
        if (!string.IsNullOrEmpty(epk))
          size = (byte)Math.Min(size, epk.Length);

        // ... read EPK...
        if (size > 0)
        {
          byte[] temp = new byte[size];
          if (!readData(temp))
            return false;
          string identification = Encoding.ASCII.GetString(temp).Trim(BoxElement.EPKTrimChars);
          if (!string.IsNullOrEmpty(identification))
            ExchangeID = Identification = identification;
        }

        // With no EPK in the A2L, or a matching one, the EXCHANGE_ID result is final.
        if (string.IsNullOrEmpty(epk) || Identification == epk)
          return Identification.Length > 0;

        // ... read last page if not correct: workaround if epk location does not match...
        {
          byte[] temp = new byte[epk.Length];
          // The mismatch path reads the A2L EPK length from the A2L EPK address. readDataSync
          // takes the read/write lock again, which is allowed because it is already held on this
          // thread. ExchangeID keeps the EXCHANGE_ID value while Identification is replaced.
          if (readDataSync(temp, mDevice.getEPKAddress()))
          {
            string identification = Encoding.ASCII.GetString(temp).TrimEnd(BoxElement.EPKTrimChars);
            if (!string.IsNullOrEmpty(identification))
              Identification = identification;
          }
        }
      }
      return Identification.Length > 0;
    }

    /// <summary>
    /// Each segment packs the address in the upper 32 bits and the length in the lower 32:
    /// 0x80010000_00000400 gives address 0x80010000 and length 0x400. The number of checksums
    /// drives the loop, so segements needs at least that many entries. Byte order comes from the
    /// byteOrder argument rather than changeEndianess.
    /// </summary>
    private TransferResult QueryChecksums(DevicePage page, ulong[] segements, byte addressExtension, ByteOrders byteOrder, uint[] checksums)
    {
      if (checksums == null)
        return TransferResult.Success();

      Model.sPage memPage = new Model.sPage();

      lock (mReadWriteLockObject)
      {
        switch (page)
        {
          case DevicePage.RefPage:
            memPage = mDeviceConfiguration.RefPage;
            TransferResult switchResult = Switch2RefPage();
            if (!switchResult.IsSuccess)
              return switchResult;
            break;
          case DevicePage.CalibPage:
            // For CalibPage, memPage stays the newly constructed sPage, so segments are clipped
            // only when its Length is above zero.
            switchResult = Switch2RefPage();
            if (!switchResult.IsSuccess)
              return switchResult;
            break;
          case DevicePage.WorkPage:
            memPage = mDeviceConfiguration.RefPage;
            switchResult = Switch2WorkPage();
            if (!switchResult.IsSuccess)
              return switchResult;
            break;
          default:
            throw new NotSupportedException(page.ToString());
        }

        for (int i = 0; i < checksums.Length; i++)
        {
          uint addr = (uint)(segements[i] >> 32);
          uint length = (uint)segements[i];
          if(memPage.Length>0)
            BaseMemory.ReduceToDefinedPage(memPage, ref addr, ref length);

          if (mDevice.CCPAddressCalcType == A2LAddressCalcType.UseWPAddress)
            addr = getLocalAddress(addr);

          CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, addressExtension, (byteOrder == ByteOrders.BigEndian ? Conversion.changeEndianess(addr) : addr));
          if ((TransferErrorCode = (uint)retVal) != 0)
            return TransferResult.Error(TransferErrorCode, "Unable to set the memory transfer address on the device.");

          retVal = CcpApi_BuildChecksum(mCCP, ref ackObj, (byteOrder == ByteOrders.BigEndian ? Conversion.changeEndianess(length) : length));
          if ((TransferErrorCode = (uint)retVal) != 0)
            return TransferResult.Error(TransferErrorCode, string.Format("Unable to the checksums for the {0} page on the device.", page));

          // The first data byte is the checksum size. Sizes 2 and 4 are decoded; any other size
          // leaves the array entry unchanged from before.
          switch (ackObj.btDataAr[0])
          {
            case 0x02:
              checksums[i] = BitConverter.ToUInt16(ackObj.btDataAr, 1);
              checksums[i] = (byteOrder == ByteOrders.BigEndian) ? Conversion.changeEndianess((ushort)checksums[i]) : checksums[i];
              break;
            case 0x04:
              checksums[i] = BitConverter.ToUInt32(ackObj.btDataAr, 1);
              checksums[i] = (byteOrder == ByteOrders.BigEndian) ? Conversion.changeEndianess(checksums[i]) : checksums[i];
              break;
          }
          RcLogger.Info(logger, String.Format("{0}: QueryChecksums on {1} ({2:X}/{3:X}): Checksum: {4:X}", mDevice, page, addr, length, checksums[i]));
        }
      }
      return TransferResult.Success();
    }

    private bool writeAllDAQs()
    {
      // The query is deferred and is evaluated again by the second loop, so it must still select
      // the same DAQs then.
      IEnumerable<DAQ> usedDAQs = from x in mDAQList where x.Measurements.Any() select x;
      foreach (var item in usedDAQs)
      {
        if (!writeDAQ(item))
          return false;
      }

      // determine sample rate...
      foreach (DAQ daq in usedDAQs)
      {
        foreach (ODT odt in daq.ODTs)
        {
          // All with a lambda that always returns true visits every channel, so each one gets its
          // DAQ's rate index.
          odt.Measurements.All(x => { x.ActualMeasurementRate = daq.RateIdx; return true; });
        }
      }
      return true;
    }

    /// <summary>
    /// GET_DAQ_SIZE answers with the ODT count and the first PID, stored as FirstODT. Each channel
    /// is then placed with SET_DAQ_PTR and WRITE_DAQ. A last channel that overflows its ODT
    /// (negative FreeBytes) is split. A 4-byte channel with FreeBytes -1 writes 3 bytes at its
    /// address into this ODT and 1 byte at address+3 as element 0 of the next ODT, whose own
    /// entries then start at element 1.
    /// </summary>
    private bool writeDAQ(DAQ daq)
    {
      uint canId = changeEndianess ? Conversion.changeEndianess(daq.CanId) : daq.CanId;
      byte daqNr = (byte)daq.Number;
      
      CCPRetVal retVal = CcpApi_GetDaqSize(mCCP, ref ackObj, daqNr, canId);
      TransferErrorCode = (uint)retVal;
      if (TransferErrorCode != 0)
        return false;

      byte maxODT = ackObj.btDataAr[0];
      daq.FirstODT = ackObj.btDataAr[1];

      // Counts ODTs relative to this DAQ list, starting at 0, independent of the first PID
      // returned by the device.
      byte firstODT = 0;
      int continouedBytes = 0;
      foreach (var odt in daq.ODTs)
      {
        int entryOffset = 0;
        if (continouedBytes > 0)
        {
          continouedBytes = 0;
          entryOffset = 1;
        }

        for (byte entryNr = 0; entryNr < odt.Measurements.Count; entryNr++)
        {
          Channel channel = odt.Measurements[entryNr];
          
          retVal = CcpApi_SetDaqPtr(mCCP, ref ackObj, daqNr, firstODT, (byte)(entryNr + entryOffset));
          TransferErrorCode = (uint)retVal;
          if (TransferErrorCode != 0)
            return false;

          int size = (int) channel.getDataWidthInBytes();
          if ((entryNr == odt.Measurements.Count - 1) && odt.FreeBytes < 0)
          {
            continouedBytes = -odt.FreeBytes;
            size -= continouedBytes;
          }

          uint address = channel.Address;
          byte addressExtension = channel.GetAddressExtension();

          retVal = CcpApi_WriteDaq(mCCP, ref ackObj, (byte)size, addressExtension, (changeEndianess ? Conversion.changeEndianess(address) : address));
          TransferErrorCode = (uint)retVal;
          if (TransferErrorCode != 0)
          {
            logError(App.Properties.Resources.strStartMeasFailed, (CCPRetVal)TransferErrorCode);
            return false;
          }

          if (continouedBytes > 0) // handle received value which is continued in next ODT
          {
            retVal = CcpApi_SetDaqPtr(mCCP, ref ackObj, daqNr, (byte)(firstODT + 1), 0);
            TransferErrorCode = (uint)retVal;
            if (TransferErrorCode != 0)
              return false;

            address = address + (uint)size;
            retVal = CcpApi_WriteDaq(mCCP, ref ackObj, (byte)continouedBytes, addressExtension, (changeEndianess ? Conversion.changeEndianess(address) : address));
            TransferErrorCode = (uint)retVal;
            if (TransferErrorCode != 0)
            {
              logError(App.Properties.Resources.strStartMeasFailed, (CCPRetVal)TransferErrorCode);
              return false;
            }
          }
        }
        ++firstODT;
      }

      // determine sample rate...
      var item = config.DAQSources.First(x => x.Number == daq.EventChannel);
      daq.RateIdx = config.DAQSources.IndexOf(item);

      return true;
    }

    /// <summary>
    /// With SYNCH set, each used DAQ gets SYNCH alone, and START_STOP_ALL with 1 then starts them
    /// together. Without SYNCH, each DAQ gets the mode as given, so STOP (0) stops and START (1)
    /// starts each list separately. This class itself passes only STOP and START.
    /// </summary>
    private bool startStopAllDAQs(CCPDAQ_MODE mode)
    {
      if (mDAQList != null)
      {
        foreach (var daq in mDAQList.Where(x => x.Measurements.Any()))
        {
          startStopDAQ(daq, (mode & CCPDAQ_MODE.SYNCH) != 0 ? CCPDAQ_MODE.SYNCH : mode & ~CCPDAQ_MODE.SYNCH);
        }
      }

      if ((mode & CCPDAQ_MODE.SYNCH) != 0)
      {
        if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.START_STOP_ALL, LogLevel.Error))
          return false;
        CCPRetVal retVal = CcpApi_StartStopAll(mCCP, ref ackObj, 1);
        TransferErrorCode = (uint)retVal;
        if (TransferErrorCode != 0)
          return false;
      }

      return true;
    }

    private bool startStopDAQ(DAQ daq, CCPDAQ_MODE mode)
    {
      ushort daqRate = changeEndianess ? Conversion.changeEndianess((ushort)daq.Rate) : (ushort)daq.Rate;
      // The last ODT number is the ODT count, the event channel is the DAQ number, and daq.Rate is
      // the prescaler sent with byte order following changeEndianess.
      CCPRetVal retVal = CcpApi_StartStop(mCCP, ref ackObj, (byte)daq.Number, (byte)daq.ODTs.Count, (byte)daq.Number, daqRate, (byte)mode);
      // An acknowledge of OK or DAQListInitRequest is accepted silently; any other acknowledge
      // code is logged.
      if (ackObj.btErr != CMDResult.OK && ackObj.btErr != CMDResult.DAQListInitRequest)
      {
        TransferErrorCode = (uint)retVal;
        logError(string.Empty, (CCPRetVal)TransferErrorCode);
      }
      return true;
    }

    /// <summary>
    /// Requires SET_S_STATUS in the optional command list. The current status is read first and
    /// cached. Unless forced, an identical status is not written again. After a successful write,
    /// the cache holds the requested bits.
    /// </summary>
    private protected bool setSessionState(SessionState sessionState, bool forced)
    {
      if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.SET_S_STATUS, LogLevel.Error))
        return false;

      CCPRetVal retVal = CcpApi_GetSessionStatus(mCCP, ref ackObj);
      TransferErrorCode = (uint)retVal;
      if (TransferErrorCode != 0)
        return false;

      this.mSessionState = (SessionState)ackObj.btDataAr[0];

      if (!forced && this.mSessionState == sessionState)
        return true;

      retVal = CcpApi_SetSessionStatus(mCCP, ref ackObj, (byte)(sessionState));
      TransferErrorCode = (uint)retVal;
      if (TransferErrorCode != 0)
        return false;

      this.mSessionState = sessionState;
      return true;
    }

    /// <summary>
    /// Unlocks CAL, then DAQ, then PGM, and stops at the first resource that fails.
    /// </summary>
    private bool unlockECU()
    {
      if (!unlockECU(ResourceType.CAL))
        return false;
      if (!unlockECU(ResourceType.DAQ))
        return false;
      if (!unlockECU(ResourceType.PGM))
        return false;
      return true;
    }
    
    /// <summary>
    /// Asks GET_SEED for the resource in mask. An unprotected resource only has its bit cleared in
    /// mProtectionStatus. Otherwise a key is computed from the seed file and sent with UNLOCK. Any
    /// exception from the seed/key wrapper is logged and fails the unlock, and the wrapper is
    /// disposed in every case.
    /// </summary>
    private protected bool unlockECU(ResourceType mask)
    {
      RcLogger.Info(logger, String.Format("{0}: unlocking ecu for mask: {1}", mDevice, mask));

      CCPRetVal retVal = CcpApi_GetSeed(mCCP, ref ackObj, mask);
      uint error = (uint)retVal;
      TransferErrorCode = (uint)retVal;
      if (error != 0)
      {
        logError("GetSeed failed", (CCPRetVal)TransferErrorCode);
        return false;
      }

      // not locked seed is ZERO
      if (ackObj.btDataAr[0] == 0)
      {
        mProtectionStatus = (ResourceType)((byte)mProtectionStatus & ~(byte)mask);
        RcLogger.Info(logger, String.Format("{0}: unlocking ecu not reuqired for mask {1}", mDevice, mask));
        return true;
      }

      int cnt = 4;
      StringBuilder sb = new StringBuilder();
      // The seed string is "1" followed by the four seed bytes as decimal numbers separated by
      // spaces; bytes 18, 52, 86 and 120 give "1 18 52 86 120".
      sb.AppendFormat("{0}", 0x01);
      for (int i = 0; i < cnt; i++)
        sb.AppendFormat(" {0}", ackObj.btDataAr[i + 1]);
      uint key = 0;
      SeedKeyWrapper seedkey = null;
      try
      {
        seedkey = new SeedKeyWrapper(SeedFile);
        key = seedkey.getSeed(sb.ToString());
      }
      catch
      {
        MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strFailedSeedkey, Path.GetFileName(SeedFile)), mDevice, false);
        return false;
      }
      finally
      {
        if (seedkey != null)
          seedkey.Dispose();
      }

      var result = BitConverter.GetBytes(key);
      if (result.Length != 4)
      {
        RcLogger.Error(logger, string.Format("{0}: SeedSize of {1} not supported!", mDevice, result.Length));
        return false;
      }

      // The 4-byte key goes out in host byte order, without the changeEndianess swap used for
      // addresses.
      retVal = CcpApi_Unlock(mCCP, ref ackObj, (byte)cnt, result);
      error = (uint)retVal;
      TransferErrorCode = (uint)retVal;
      if (error != 0)
      {
        logError("Unlock failed", (CCPRetVal)TransferErrorCode);
        return false;
      }

      mProtectionStatus = (ResourceType)((byte)mProtectionStatus & ~(byte)mask);
      RcLogger.Info(logger, String.Format("{0}: unlock ecu successful for mask: {1}", mDevice, mask));
      return true;
    }

    /// <summary>
    /// Does nothing when the page is already active or has length 0. Otherwise it needs
    /// SELECT_CAL_PAGE, loads MTA 0 with the page address and extension, and selects the page.
    /// mActivePage is updated only after the device accepts the change.
    /// </summary>
    private TransferResult Switch2Page(Model.sPage page)
    {
      if (mActivePage == page.PageType)
        return TransferResult.Success();

      if (page.Length == 0)
        return TransferResult.Success();

      if (!checkForOptionalCmd(RaceCon.A2L.CCPConfiguration.CmdCodes.SELECT_CAL_PAGE, LogLevel.Error))
        return TransferResult.Error(0x00, "The command SELECT_CAL_PAGE is not supporte dy the device.");

      lock (mReadWriteLockObject)
      {
        uint address = changeEndianess ? Conversion.changeEndianess(page.Address) : page.Address;

        CCPRetVal retVal = CcpApi_SetMemTransAddr(mCCP, ref ackObj, 0x00, page.AddressExtension, address);
        if ((TransferErrorCode = (uint)retVal) != 0)
          return TransferResult.Error(TransferErrorCode, "Unable to set the memory transfer address.");

        retVal = CcpApi_SelectCalPage(mCCP, ref ackObj);
        if ((TransferErrorCode = (uint)retVal) != 0)
          return TransferResult.Error(TransferErrorCode, string.Format("Unable to switch to the {0} page on the device.", page));

        mActivePage = page.PageType;
        RcLogger.Info(logger, string.Format("{0}: Active page is {1}.", mDevice, mActivePage));

        return TransferResult.Success();
      }
    }

    private protected void logError(string prefix, CCPRetVal retVal)
    {
      // Logs only when the wrapper result lies beyond WAIT_FOR_ACK_FAILED and the acknowledge
      // carries a non-zero error code. The text is the error's description, wrapped after the
      // prefix when one is given.
      if (retVal > CCPRetVal.WAIT_FOR_ACK_FAILED && ackObj.btErr > 0)
        MessageModel.AddLogMessage(LogLevel.Warning, string.IsNullOrEmpty(prefix) ? EnumDesc.GetDescription(ackObj.btErr) : (prefix + " (" + EnumDesc.GetDescription(ackObj.btErr) + ")!"), mDevice, false);
    }

    /// <summary>
    /// Builds a device checksum over size bytes at the current MTA and compares it with memSeg's
    /// checksum at memSegOffset + offset. True means equal. A failed command or a checksum size
    /// other than 2 or 4 gives false.
    /// </summary>
    private bool isChecksumDiff(uint checksumBaseAddr, uint offset, uint size, DeviceMemorySegment memSeg, uint memSegOffset)
    {
      CCPRetVal retVal = CcpApi_BuildChecksum(mCCP, ref ackObj, (changeEndianess ? Conversion.changeEndianess(size) : size));
      if (retVal != CCPRetVal.SUCCESS)
        return false;

      uint val = 0;
      switch (ackObj.btDataAr[0])
      {
        case 0x02:
          val = BitConverter.ToUInt16(ackObj.btDataAr, 1);
          val = changeEndianess ? Conversion.changeEndianess((ushort)val) : val;
          return val == memSeg.getChecksum(mDeviceConfiguration.ChecksumType, (int)(memSegOffset + offset), (int)size);
        case 0x04:
          val = BitConverter.ToUInt32(ackObj.btDataAr, 1);
          val = changeEndianess ? Conversion.changeEndianess(val) : val;
          return val == memSeg.getChecksum(mDeviceConfiguration.ChecksumType, (int)(memSegOffset + offset), (int)size);
        default:
          return false;
      }
    }

    private protected sealed override DAQList CreateDAQList()
    {
      return new DAQList(config);
    }

    #endregion private methods

    #region Public Members
    /// <summary>
    /// Null when the device configuration is not a CCP configuration, which is why the copy methods
    /// check it before use.
    /// </summary>
    private protected RaceCon.A2L.CCPConfiguration config {
      get
      {
        return mDeviceConfiguration as CCPConfiguration;
      }
    }

    /// <summary>
    /// Native client handle from CpalApi_RegisterClient and passed to every wrapper call. It is
    /// IntPtr.Zero when no client is registered.
    /// </summary>
    private protected IntPtr mCCP = IntPtr.Zero;
    #endregion Public Members

    #region Protected Members
    private tPcalClient mClient;
    /// <summary>
    /// One shared acknowledge buffer overwritten by every wrapper call; its error and data fields
    /// always belong to the most recent call.
    /// </summary>
    private protected tCcpCmdObjAck ackObj;

    /// <summary>
    /// Bit mask used with GET_S_STATUS and SET_S_STATUS; bits combine, so CAL|DAQ|RUN is 0x83.
    /// </summary>
    [Flags]
    protected enum SessionState
    {
      NONE = 0x00,
      CAL = 0x01,
      DAQ = 0x02,
      RESUME = 0x04,
      TMPDISCONNECTED = 0x10,
      CONNECTED = 0x20,
      STORE = 0x40,
      RUN = 0x80
    }
    #endregion Protected Members

    /// <summary>
    /// Last session status read from or written to the device.
    /// </summary>
    private SessionState mSessionState = SessionState.NONE;

    /// <summary>
    /// Protection mask from EXCHANGE_ID; each successful unlock clears that resource's bit.
    /// </summary>
    private protected ResourceType mProtectionStatus;

    /// <summary>
    /// Mode byte for START_STOP. SYNCH is sent on its own, never combined with START.
    /// </summary>
    [Flags]
    enum CCPDAQ_MODE
    {
      STOP = 0,
      START = 0x01,
      SYNCH = 0x02
    }

    /// <summary>
    /// Delegate instance handed to the native library in startMeasurements.
    /// </summary>
    readonly DaqCallback mDaqCallback;
  }
}
