/*
 * Widens the PPM2 wizard's program archive check for MS24 boxes by letting an MS24 device judge
 * any file the base check rejects.
 */
namespace RaceCon.GuiLayer
{
  using System;
  using RaceCon.Common;
  using RaceCon.Model;
  using RaceCon.Model.Devices;
  using RaceCon.Model.Vehicles;

  sealed class MS24DeviceWizard : PPM2DeviceWizard
  {
    /// <summary>
    /// The wizard offers exactly one box type.
    /// </summary>
    public MS24DeviceWizard(Vehicle vehicle, Type boxType) : base(vehicle, new[] { boxType })
    {
    }

    private protected override ValidationResult ValidatePst(string pst, Type type)
    {
      var baseResult = base.ValidatePst(pst, type);
      // The base result stands when it is valid, or when the box type is DeviceMS24IP.
      if (baseResult.IsValid || !baseResult.IsValid && type == typeof(DeviceMS24IP))
      {
        return baseResult;
      }

      // Uses mEcu when it is set, otherwise creates a new DeviceMS24; the result is null if mEcu
      // is not a Device.
      var device = (mEcu ?? Activator.CreateInstance(typeof(DeviceMS24))) as Device;
      if (device == null)
      {
        RcLogger.Error(this, App.Properties.Resources.strUnableToCreateDeviceInstance);
        return ValidationResult.Error(App.Properties.Resources.strUnableToCreateDeviceInstance);
      }

      baseResult = device.ValidateProgramArchive(this, pst, true);
      // Only validity and message are kept, and the third value is null.
      return new ValidationResult(baseResult.IsValid, baseResult.Message, null);
    }
  }
}
