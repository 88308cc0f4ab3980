namespace RaceCon.Model
{
  /// <summary>
  /// Identifies a ribbon page; None means no page.
  /// </summary>
  public enum RibbonPageType
  {
    // The ribbon manager keeps its page handlers at the values of these four pages (system,
    // logger, display, measurement); the other names the callers use for them share their values.
    System,
    Log,
    Dsp,
    Measurement,
    None,
    Tools,
    // the page names the other parts use
    Back,
    Default,
    DisplayConfig,
    DisplayEditor,
    DisplayRbPg,
    DisplayView,
    Document,
    Edit,
    Home,
    Logging,
    LoggingSetup,
    NotRibbonPage,
    Payload,
    Sheet,
    Undefined,
    Unknown,
    Vehicle,
    View,
    XmlDisplays,
    investigate,
    SystemOverview = System,
    SystemConfig = System,
    Logger = Log,
    Display = Dsp,
    CalibrationAndMeasuring = Measurement,
    // the pages the project tree opens its elements on (MainViewController.OpenBoxElement)
    Project = System,
    Online = Measurement,
    Measuring = Measurement,
    // the pages the data panel lists its channels for (DataViewController.GetAvailableDataViewChannels)
    Device = System,
    Output = Log,
    LoggingStatus = Log,
    Input = Dsp,
    Signals = Measurement
  }
}
