namespace RaceCon.Model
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
    Tools,
    // the page names the other parts use
    Back,
    Default,
    Device,
    DisplayConfig,
    DisplayEditor,
    DisplayRbPg,
    DisplayView,
    Document,
    Dsp,
    Edit,
    Home,
    Input,
    Log,
    Logging,
    LoggingSetup,
    LoggingStatus,
    Measurement,
    Measuring,
    NotRibbonPage,
    Online,
    Output,
    Payload,
    Project,
    Sheet,
    Signals,
    System,
    SystemConfig,
    Undefined,
    Unknown,
    Vehicle,
    View,
    XmlDisplays,
    investigate
  }
}
