namespace RaceCon.GuiLayer
{
  using System;
  using System.Linq;
  using RaceCon.Common;
  using RaceCon.Model;
  using RaceCon.Model.Devices;

  /// <summary>
  /// The program archive wizard of the MS6 (and MS7): picks the archive whose device description
  /// lists the ECU and logger parts, and the outing counter mode of the loggers. Built for a new
  /// device of a type, it has no vehicle to offer discover locations from; built for a device, it
  /// changes that device's archive.
  /// </summary>
  class MS6Wizard : PPM2DeviceWizard
  {
    public MS6Wizard(Type deviceType) : base(null, new[] { deviceType })
    {
    }

    public MS6Wizard(DeviceMS6 device) : base(device.getVehicle(), device)
    {
    }

    /// <summary>The selected program archive; null while none is valid.</summary>
    public string ProgramArchive => Hosts.First()?.Pst;

    /// <summary>The device description read from the selected archive.</summary>
    public MS6DeviceDescription DevDesc => Hosts.First()?.Desc;

    public OutingCounterModes OutingCounterMode => Mode;

    /// <summary>
    /// True when the new archive holds no logger part, so the lap trigger that the logger
    /// measured has nothing left to measure it.
    /// </summary>
    public bool RemoveLapTrigger => DevDesc != null && DevDesc.getLogger() == null;
  }
}
