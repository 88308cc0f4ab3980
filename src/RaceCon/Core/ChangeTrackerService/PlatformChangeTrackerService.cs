/*
 * Collects configuration changes reported for a platform device and acts on them later, when
 * onIdle runs. configurationChanged only ORs the changed parts into a pending mask and raises a
 * flag. onIdle then rebuilds the characteristic configuration and recomputes whether the device is
 * in sync. It also tells the vehicle's other platform and telemetry devices whose inputs link to
 * this device's affected output channels. Both pending fields are cleared at the end of onIdle, or
 * when configuration creation fails, so each batch of changes is handled once.
 */
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;

namespace RaceCon.Core.ChangeTrackerService
{
  public class PlatformChangeTrackerService : IChangeTrackerService
  {
    readonly Platform Device;
    /// <summary>
    /// Set by configurationChanged together with the parts mask, and cleared only by onIdle.
    /// </summary>
    bool mConfigCreationRequired = false;
    /// <summary>
    /// Bit mask of pending DeviceConfigPart flags, accumulated with OR so several changes between
    /// idle calls merge into one pass.
    /// </summary>
    DeviceConfigPart mConfigPartsRequired = DeviceConfigPart.None;

    //==========================================================

    public PlatformChangeTrackerService(Platform device)
    {
      this.Device = device;
    }

    //==========================================================

    bool IsConfigurationCreationRequired => mConfigPartsRequired != DeviceConfigPart.None || mConfigCreationRequired;

    //==========================================================

    public void onIdle()
    {
      ConfigSyncChecker.IDeviceSyncService deviceSync = this.Device.DeviceSyncService;
      // Returning here keeps both pending fields, so the changes are still handled on a later idle
      // call once a sync service exists.
      if (deviceSync == null) return;

      if (this.IsConfigurationCreationRequired == false) return; //everything up to date - no action required

      // Update config flag
      if (mConfigCreationRequired == true || (mConfigPartsRequired & (DeviceConfigPart.SensorConfig | DeviceConfigPart.CANInConfig | DeviceConfigPart.MasterConfig)) > 0)
      {
        // something relevant changed -> update config
        CharacteristicConfigurationService.ICharacteristicConfigurationService charConfigService = this.Device.CharacteristicConfigurationService;
        if (charConfigService != null)
        {
          bool updateNeeded;
          // On failure the connection state is locked, the pending changes are dropped and
          // dependents are not notified.
          if (charConfigService.createConfiguration(out updateNeeded, true) == false)
          {
            // config creation failed -> error
            this.Device.setConnState(ConnectionState.ConnectedLockedConfiguration);

            mConfigCreationRequired = false;
            mConfigPartsRequired = DeviceConfigPart.None;
            return;
          }
        }
      }

      // Relies on ConnectionState order: only states at or above ConnectedLockedConfiguration are
      // recomputed, so a device below that level keeps its state.
      if (this.Device.ConnectionState >= ConnectionState.ConnectedLockedConfiguration)
      {
        // Update sync flag
        this.Device.setConnState(deviceSync.ComputeAndCheckConfigState(false) == RaceCon.Model.Devices.Device.ConfigurationState.Synchronous ? ConnectionState.Connected : ConnectionState.ConnectedLockedConfiguration);
      }

      // Notify dependent devices that their configuration would change but may be in sync
      // Do this after a possibly sync state computation
      if (mConfigPartsRequired != DeviceConfigPart.None)
        dependentConfigurationsChanged(mConfigPartsRequired);

      mConfigCreationRequired = false;
      mConfigPartsRequired = DeviceConfigPart.None;
    }

    //==========================================================
    //   Notify dependent devices that their configuration
    //     would change but may be in sync
    //==========================================================
    void dependentConfigurationsChanged(DeviceConfigPart configParts)
    {
      if (configParts == DeviceConfigPart.None) return;
      Vehicle vehicle = this.Device.getVehicle();

      // Candidates are the vehicle's other Platform and TelemetryFM40 devices. Each is removed
      // once notified, so every device is told at most once and both loops stop as soon as the
      // list is empty.
      var otherDevices = new List<Device>(vehicle.getDirectBoxElementList<Platform>());
      otherDevices.AddRange(vehicle.getDirectBoxElementList<TelemetryFM40>());
      otherDevices.Remove(this.Device);

      // ---- Find affected channels ----
      List<Channel> outputs = getConfigurableOutputChannels(configParts);
      foreach (Channel output in outputs)
      {
        if (otherDevices.Count == 0) break;
        foreach (BoxElement be in output.getLinkedElements<BoxElement>())
        {
          if (otherDevices.Count == 0) break;
          Device device = be.getDevice();
          // Linked elements on devices outside the list are skipped: this device, other device
          // kinds and devices already notified.
          if (otherDevices.Contains(device))
          {
            // ---- Notify affected devices for channels in other devices ----
            if (be is SingleChannelReference)
            {
              SingleChannelReference.DeviceConfigurationPart inputConfigPart = ((SingleChannelReference)be).getDeviceConfigurationPart();
              // Calibration data needs a device configuration rebuild, while recording and display
              // need only a general configuration change. Any other part leaves the device in the
              // list, so a later link to it can still notify it.
              switch (inputConfigPart)
              {
                case SingleChannelReference.DeviceConfigurationPart.CalibrationData:
                  // This mode is reserved for MAPCAN (input => can output => can input => device config requiered)
                  device.deviceConfigurationChanged();
                  otherDevices.Remove(device);
                  break;
                case SingleChannelReference.DeviceConfigurationPart.Recording:
                case SingleChannelReference.DeviceConfigurationPart.Display:
                  device.configurationChanged();
                  otherDevices.Remove(device);
                  break;
              //default mean not relevant for device
              }
            }
            else
            {
              // Links that are not single channel references always count as needing a device
              // configuration rebuild.
              device.deviceConfigurationChanged();
              otherDevices.Remove(device);
            }
          }
        }
      }
    }

    //==========================================================
    List<Channel> getConfigurableOutputChannels(DeviceConfigPart configParts)
    {
      var resultConfigItems = new List<Channel>();

      // Sensor config
      if ((configParts & DeviceConfigPart.SensorConfig) > 0)
      {
        // Only sensors of the five listed source kinds contribute, and of their user channels only
        // those with one of the listed data types. The reverse loops add them in reverse list
        // order.
        List<MeasurementSourceBase> sensors = this.Device.getConfiguredSensors(false, false);
        for (int i = sensors.Count - 1; i >= 0; i--)
        {
          MeasurementSourceBase source = sensors[i];
          if (source is AnalogInputSource || source is RevolutionSource || source is PWMOutSource || source is VehicleMeasurementSource || source is PinLessMeasurementSource)
          {
            List<UserChannel> channelList = source.getBoxElementList<UserChannel>();
            for (int j = channelList.Count - 1; j >= 0; j--)
            {
              UserChannel channel = channelList[j];
              ChannelType type = channel.Type;
              if (type == ChannelType.FLOAT32_BE || type == ChannelType.INT32_BE || type == ChannelType.INT16_BE || type == ChannelType.INT8 || type == ChannelType.BINARY)
                resultConfigItems.Add(channel);
            }
          }
        }
      }

      // CAN config (mapped on CAN => this may require re-ordering of CAN inputs as well !)
      if ((configParts & DeviceConfigPart.CANInConfig) > 0)
      {
        // All CAN channels of this device are taken, with no filtering.
        resultConfigItems.AddRange(this.Device.getBoxElementList<ChannelCan>().ToArray());
      }

      // Master device links (mapped on CAN => this may require re-ordering of CAN inputs as well !)
      if ((configParts & DeviceConfigPart.MasterConfig) > 0)
      {
        var cmdList = this.Device.getBoxElementList<ChannelMasterDevice>();
        // Iterates backwards so RemoveAt does not shift entries not yet visited. Channels with
        // Address 0 are dropped, e.g. addresses 0, 5, 0 leave only the channel with 5.
        for (int i = cmdList.Count - 1; i >= 0; i--)
        {
          if (cmdList[i].Address == 0) cmdList.RemoveAt(i);
        }
        resultConfigItems.AddRange(cmdList.ToArray());
      }

      return resultConfigItems;
    }

    //==========================================================
    public void configurationChanged(DeviceConfigPart configParts)
    {
      // Example: SensorConfig followed by CANInConfig leaves both bits set until the next onIdle
      // clears them.
      mConfigPartsRequired |= configParts;
      mConfigCreationRequired = true;
    }
  }
}
