namespace RaceCon.GuiLayer.Ribbon
{
  /// <summary>
  /// Identifies a ribbon page; None means no page.
  /// </summary>
  public enum RibbonPageType
  {
    None,
    SystemOverview,
    Logger,
    Display,
    CalibrationAndMeasuring,
    Tools
  }
}
