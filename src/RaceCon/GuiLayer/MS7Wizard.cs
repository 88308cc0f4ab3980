namespace RaceCon.GuiLayer
{
  using RaceCon.Model.Devices;

  /// <summary>
  /// The program archive wizard of the MS7: the MS6 wizard for the MS7 device type.
  /// </summary>
  sealed class MS7Wizard : MS6Wizard
  {
    public MS7Wizard() : base(typeof(DeviceMS7))
    {
    }

    public MS7Wizard(DeviceMS7 device) : base(device)
    {
    }
  }
}
