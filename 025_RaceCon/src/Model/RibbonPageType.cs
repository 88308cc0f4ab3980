namespace RaceCon.Model
{
  /// <summary>
  /// Identifies a ribbon page; None means no page.
  /// </summary>
  public enum RibbonPageType
  {
    None = -1,
    // the main window's pages in the order of RibbonManager's handlers, which it indexes by value
    SystemConfig,
    Logger,
    Display,
    Measurement,
    SystemOverview,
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
    Edit,
    Home,
    Input,
    Logging,
    LoggingSetup,
    LoggingStatus,
    NotRibbonPage,
    Output,
    Payload,
    Sheet,
    Signals,
    Undefined,
    Unknown,
    Vehicle,
    View,
    XmlDisplays,
    investigate,
    // the same pages under the names the other parts give them
    Dsp = Display,
    Log = Logger,
    Measuring = Measurement,
    Online = Measurement,
    Project = SystemConfig,
    System = SystemConfig
  }
}
