namespace RaceCon.Model.Devices
{
  using System;
  using ObmeTor.GuiLayer;
  using RaceCon.Core;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml.Serialization;
  using FileWriter;
  using eu.torvirix.TorleTo.FileWriter;
  using GuiLayer;
  using RaceCon.Common;
  using RaceCon.Common.DLPToXML;
  using RaceCon.Core.RemoteFileConfiguration;
  using RaceCon.Licensing;
  using RaceCon.Model.Signals;
  using RaceCon.Model.Vehicles;
  using RaceCon.GuiLayer.Ribbon;
  using IDataObject = System.Windows.Forms.IDataObject;
  using Properties = App.Properties;

  /// <summary>
  /// 2.14.0.0: Device for telemetry.
  /// </summary>
  [XmlInclude(typeof(TelemetryLoggerReference))]
  public sealed class TelemetryFM40 : Device
  {
    #region Fields

    /// <summary>
    /// Special property that is accessed using reflection during the import process. When the property is assigned it is treated as a link and resolved
    /// during post-processing.
    /// </summary>
    public const string ConfigDevice = "ConfigDevice";

    /// <summary>
    /// Default WinDCP project key.
    /// </summary>
    internal const ushort DefProjectKey = 1234;

    /// <summary>
    /// File name of the WinDCP configuration FM4.0
    /// </summary>
    internal const string DCPIniFilename = "dcp.ini";

    /// <summary>
    /// In the WinDCP configuration FM4.0, the INI file section containing all keys and values
    /// </summary>
    internal const string DCPIniSection = "WinDCP";

    /// <summary>
    /// In the WinDCP configuration FM4.0, the INI file key name containing the current version ID
    /// </summary>
    internal const string DCPIniNextVersionKey = "NextVersionId";

    /// <summary>
    /// WD-Server is pre-configured with this IP address at the factory.
    /// </summary>
    internal const string DefaultIPAddress = "10.10.0.235";

    /// <summary>
    /// Used as a property category in the Properties window
    /// </summary>
    private const string TelemetryCat = "Telemetry properties";

    /// <summary>
    /// Telemetry Types
    /// </summary>
    private TelemetryType mType;

    /// <summary>
    /// Telemetry Communication Type
    /// </summary>
    private TelemetryCommType mCommType;

    /// <summary>
    /// Flag for Cloud statistics (only for Ethernet)
    /// </summary>
    private bool mCloudStatistics;

    /// <summary>
    /// Name of the reference holding the start condition.
    /// </summary>
    private const string StartConditionRefName = "StartCondition";

    /// <summary>
    /// IP Address.
    /// </summary>
    private string mIPAddress = DefaultIPAddress;

    /// <summary>
    /// IP Port.
    /// </summary>
    private ushort mIPPort = 10000;

    /// <summary>
    /// Data rate.
    /// </summary>
    private uint mDataRate = 200;

    /// <summary>
    /// Telemetry folder mode.
    /// </summary>
    private WDServerFolderMode mFolderMode = WDServerFolderMode.QualifiedPath;

    /// <summary>
    /// Telemetry folder when the mode is <see cref="WDServerFolderMode.QualifiedPath"/>.
    /// </summary>
    private string mWDServerFolder = RcSettings.Default.AppLastWDServerPath;

    /// <summary>
    /// WinDCP project number used for encrypted FM4 communication.
    /// </summary>
    private ushort mProjectKey = DefProjectKey;

    /// <summary>
    /// WinDCP telemetry transmission baud rate.
    /// </summary>
    private TelemetryBaudRates mBaudRate = TelemetryBaudRates.Baudrate_19200;

    /// <summary>
    /// WinDCP telemetry transmission pause between data blocks
    /// </summary>
    private byte mPauseBetweenBlocks = 5;

    /// <summary>
    /// Separator character used to link signal, address and bitmask input lines in XML configuration
    /// </summary>
    private string mSeparator = "_";
    #endregion

    /// <summary>
    /// Gets or sets next version identifier to use.
    /// </summary>
    [XmlAttribute]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Next version Id")]
    [DefaultValue(-1)]
    public int NextVersionId { get; set; } = -1;

    public TelemetryFM40()
    {
      mName = "Telemetry";
      DevicePartGuid = Guid.NewGuid();
    }

    public override bool canExport()
    {
      return true;
    }

    public override bool HasConnectionState
    {
      get { return false; }
    }

    public static string getDisplayTypeName()
    {
      return Properties.Resources.strFM40Name;
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public override string Name
    {
      get
      {
        return mName;
      }

      set
      {
        if (value == mName) return;
        mName = value;
        if (!BoxElement.IsDeserializing)
        {
          getVehicle()?.TellAllPlatformLoggersToUpdateConfigurations();
          changedBoxElementName(this);
          UpdateLoggerDevice();
        }
      }
    }

    /// <summary>
    /// Gets the EPK (FM4 only).
    /// </summary>
    [Print(false)]
    [Browsable(false)]
    public override string EPK => string.Empty;

    /// <summary>
    /// Gets or sets the seed file.
    /// </summary>
    /// <value>
    /// The seed file.
    /// </value>
    [Print(false)]
    [XmlIgnore]
    [Browsable(false)]
    public override string SeedFile { get => string.Empty; set { } }

    /// <summary>
    /// Gets the name of the current measuring media.
    /// </summary>
    /// <value>
    /// The name of the current measuring media.
    /// </value>
    [Print(false)]
    [XmlIgnore]
    [Browsable(false)]
    public override string CurrentMeasuringMediaStr => base.CurrentMeasuringMediaStr;

    protected internal override Exception LicenseIssueException
    {
      get
      {
        if (!LicenseVerifier.LicenseProperties.LicenseFM40)
        {
          return new RcLicenseException(this, string.Format(Properties.Resources.strDeviceLicenseException, getTypeName()));
        }

        return null;
      }
    }

    public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
    {
      if (IsProtected() || !isEffectAllowed(effect, data) || !data.GetDataPresent(typeof(BoxElementSet))) return false;
      var set = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
      if (!set.contains<Channel>()) return false;
      var validChannels = Logger?.getAvailableTeleChannels(true) ?? new List<BoxElement>();
      foreach (var channel in set.getElements<Channel>())
      {
        if (validChannels.Contains(channel)) return true;
      }

      return false;
    }

    public override void dropFromGui(BoxElementSet set)
    {
      LoggingGroup mainGroup;
      // Dropped channels go into the first group that is not the protected special group; without
      // one nothing is added.
      if (IsProtected() || (mainGroup = getDirectBoxElementList<LoggingGroup>().FirstOrDefault(x => x is ProtectedLoggingGroup == false)) == null)
      {
        return;
      }

      var validChannels = Logger?.getAvailableTeleChannels(true) ?? new List<BoxElement>();
      var commands = new List<ICmd>();
      var associatedLoggerChannels = new List<LoggingChannel>();
      TelemetryChannel newTelemetryChannel = null;
      foreach (var channel in set.getElements<Channel>())
      {
        if (validChannels.Contains(channel))
        {
          newTelemetryChannel = new TelemetryChannel(channel, GetTeleMode(channel));
          commands.Add(new CmdAddNode(mainGroup, newTelemetryChannel));
          commands.Add(new CmdAddLink(newTelemetryChannel, channel, null));
          associatedLoggerChannels.AddRange(getLinkedElements<LoggingChannel>(channel));
        }
      }

      if (commands.Count == 0)
      {
        return;
      }

      // Each accepted channel adds two commands, so a count of 2 means exactly one new channel and
      // its name is used in the description.
      string description = commands.Count == 2 ? string.Format(Properties.Resources.strNewTeleChn, newTelemetryChannel.Name) : string.Format(Properties.Resources.strNewTeleChns);
      CmdStack.add(new CmdActionList(commands, description), true);

      // Logger channels linked to the dropped channels are notified so their telemetry state is
      // refreshed.
      mainGroup.changedBoxElementValue(associatedLoggerChannels.ToArray());
    }

    public override void initialize()
    {
      base.initialize();

      // A device that already holds the ChannelTele instance is not initialised again.
      if (getDirectBoxElement<ChannelTele>() != null)
      {
        return;
      }

      var specialGroup = getDirectBoxElement<ProtectedLoggingGroup>();
      // The special group receives a fast time channel; this assumes base.initialize created a
      // ProtectedLoggingGroup.
      var telChannel = new TelemetryChannel(TelemetryChannel.ChannelTypes.Time, TeleModes.Fast, ChannelTele.Instance)
      {
        Parent = specialGroup
      };
      specialGroup.ChildElements.Add(telChannel);      
    }

    public override Image getImageSmall2D()
    {
      return Properties.Resources.Telemetrie_16x16;
    }

    public override Image getImageSmall3D()
    {
      return Properties.Resources.Telemetrie_48x48;
    }

    public override Image getImageDevice2D()
    {
      return Properties.Resources.Telemetrie_48x48;
    }

    /// <summary>The path with every character a path may not hold replaced by '_'.</summary>
    private static string EnsureValidPath(string path) =>
      new string(path.Select(c => Array.IndexOf(Path.GetInvalidPathChars(), c) >= 0 ? '_' : c).ToArray());

    public override List<ToolStripItem> getDeviceCMItems()
    {
      return removeItemsCopyPasteDelete(getCMItems(RibbonPageType.None));
    }

    public override PrintType getPrintType()
    {
      return PrintType.TableContainer;
    }

    public override Image getImageRibbonLarge()
    {
      return Properties.Resources.rcfl_device_fm40_32px;
    }

    /// <summary>
    /// (R2.14.0.0): The loaded project was modified. Connect this device with its now existing system logger and migrate configuration charactristics like telemetry type an UDP port to
    /// their respective properties.
    /// </summary>
    /// <param name="systemLogger">Recording device.</param>
    internal void TryMigrateFromSystemLogger(PlatformLogger systemLogger)
    {
      Logger = systemLogger;

      try
      {
        CalibrationItemsContainer calibrationItemsContainer = systemLogger.getDirectBoxElement<CalibrationItemsContainer>();
        if (!(calibrationItemsContainer?.ChildElements.find<Characteristic>("TELEMETRY_MODE", false)?.ValueRP is Characteristic.CharacteristicValue value))
        {
          return;
        }

        // The raw TELEMETRY_MODE value is taken as a communication type; an undefined value falls
        // back to RS232 with the generic type and is logged as an error.
        int telecomType = Convert.ToInt32(value.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues));
        if (!Enum.IsDefined(typeof(TelemetryCommType), telecomType))
        {
          mCommType = TelemetryCommType.RS232;
          mType = TelemetryType.Generic;
          MessageModel.AddLogMessage(LogLevel.Error, string.Format(Properties.Resources.strErrTeleComType, TelemetryType.Generic, TelemetryCommType.RS232), this);
        }
        else
        {
          mCommType = (TelemetryCommType)telecomType;
          switch (mCommType)
          {
            case TelemetryCommType.RS232:
              mType = TelemetryType.FM40;
              break;
            default:
              mType = TelemetryType.Generic;
              break;
          }
        }

        // Port and address are migrated only as far as the characteristics exist; a missing port
        // also skips the address.
        value = calibrationItemsContainer.ChildElements.find<Characteristic>("TELE_UDP_PORT", false)?.ValueRP;
        if (value == null)
        {
          return;
        }

        mIPPort = Convert.ToUInt16(value.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues));
        value = calibrationItemsContainer.ChildElements.find<Characteristic>("TELE_UDP_IP", false)?.ValueRP;
        if (value == null)
        {
          return;
        }

        // The address is only taken from at least four raw values; each value must fit a byte or
        // the exception is logged.
        if (!(value.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) is double[] ip) || ip.Length < 4)
        {
          return;
        }

        int i = 0;
        mIPAddress = $"{Convert.ToByte(ip[i++])}.{Convert.ToByte(ip[i++])}.{Convert.ToByte(ip[i++])}.{Convert.ToByte(ip[i++])}";
      }
      catch (Exception ex)
      {
        RcLogger.Fatal(typeof(TelemetryFM40), "caught exception", ex);
      }
    }

    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

      // correct old projects where more than one channel of the same type may have existed. Only the first instance should then be kept
      if (versionLastWritten < mRCVersion2_5_0_0)
      {
        var teleChannels = getBoxElementList<TelemetryChannel>();
        var nonUniqueTeleChannels = new Dictionary<TelemetryChannel.ChannelTypes, List<BoxElement>>();
        foreach (var teleChannel in teleChannels)
        {
          if (TelemetryChannel.ChannelTypes.Html == teleChannel.ChannelType)
          {
            // Html channels are not "unique"
            continue;
          }

          if (!nonUniqueTeleChannels.ContainsKey(teleChannel.ChannelType))
          {
            nonUniqueTeleChannels[teleChannel.ChannelType] = new List<BoxElement>();
          }

          nonUniqueTeleChannels[teleChannel.ChannelType].Add(teleChannel);
        }

        foreach (var nonUniqueTeleElements in nonUniqueTeleChannels.Values)
        {
          while (nonUniqueTeleElements.Count > 1)
          {
            this.removeBoxElement(nonUniqueTeleElements[nonUniqueTeleElements.Count - 1]);
            nonUniqueTeleElements.RemoveAt(nonUniqueTeleElements.Count - 1);
          }
        }
      }

      // Projects without logging groups are restructured: Html channels move into a first numbered
      // group and all other telemetry channels into the protected special group.
      if (getDirectBoxElement<LoggingGroup>() == null)
      {
        var specialGroup = new ProtectedLoggingGroup(Properties.Resources.strSpecialChn) { Id = getNewId() };

        var defaultGroup = new LoggingGroupTelemetry(string.Format(Properties.Resources.strGroup, 1)) { Id = getNewId() };

        // Iterating backwards lets channels be removed from the list while looping.
        for (int i = mChildElements.Count - 1; i >= 0; i--)
        {
          if (!(mChildElements[i] is TelemetryChannel teleChannel))
          {
            continue;
          }

          mChildElements.RemoveAt(i);
          switch (teleChannel.ChannelType)
          {
            case TelemetryChannel.ChannelTypes.Html:
              teleChannel.Parent = defaultGroup;
              defaultGroup.ChildElements.Add(teleChannel);
              break;
            default:
              teleChannel.Parent = specialGroup;
              specialGroup.ChildElements.Add(teleChannel);
              break;
          }
        }

        specialGroup.Parent = this;
        defaultGroup.Parent = this;
        mChildElements.AddRange(new BoxElement[] { specialGroup, defaultGroup });

        var channelTele = getDirectBoxElement<ChannelTele>();
        if (channelTele != null)
        {
          mChildElements.Remove(channelTele);
          channelTele.Parent = specialGroup;
          specialGroup.ChildElements.Add(channelTele);
        }

        // Reporting true marks the project as changed by loading.
        result = true;
      }

      return result;
    }

    public override void paste(List<BoxElement> elements)
    {
      LoggingContainer.Paste(this, elements[0] as LoggingGroup);
    }

    /// <summary>
    /// Gets or sets the WinDCP server folder.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    public string WDServerFolder
    {
      get => GetWDServerFolder(false);
      set
      {
        this.SetValue(ref mWDServerFolder, value, false);
        UpdateLoggerDevice();
        if (!BoxElement.IsDeserializing)
        {
          // Changing the folder forces a new configuration version on the next build even when
          // checksums match.
          ForceNextVersion = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the WinDCP project key.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Project key")]
    [Description("Project identifier/protection (hex 0 - FFFF)")]
    [TypeConverter(typeof(UShortToHexConverter))]
    public ushort ProjectKey
    {
      get => mProjectKey;
      set
      {
        this.SetValue(ref mProjectKey, value, false);
        UpdateLoggerDevice();
      }
    }

    /// <summary>
    /// Gets or sets whether the next configuration must get a new version identifier.
    /// </summary>
    internal bool ForceNextVersion { get; set; }

    /// <summary>
    /// Gets or sets the transmission baud rate.
    /// </summary>
    [Print]
    [Category(TelemetryCat)]
    [DisplayName("Baudrate [kBaud]")]
    [Description("Baudrate of data transmission")]
    [Filter]
    [TypeConverter(typeof(EnumDesc))]
    public TelemetryBaudRates BaudRate
    {
      get => mBaudRate;
      set
      {
        this.SetValue(ref mBaudRate, value, false);
        UpdateLoggerDevice();
      }
    }

    /// <summary>
    /// Gets or sets the pause between data blocks (at most 99).
    /// </summary>
    [Print]
    [Category(TelemetryCat)]
    [DisplayName("Pause [%]")]
    [Description("Pause between data blocks")]
    [Filter]
    public byte PauseBetweenBlocks
    {
      get => mPauseBetweenBlocks;
      set
      {
        // Values above 99 are clamped to 99.
        value = Math.Min((byte)99, value);
        this.SetValue(ref mPauseBetweenBlocks, value, false);
        UpdateLoggerDevice();
      }
    }

    /// <summary>
    /// Gets or sets the telemetry type.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [XmlAttribute]
    public TelemetryType Type
    {
      get => mType;
      set
      {
        this.SetValue(ref mType, value, false);
        // FM40 only supports RS232, so selecting it also sets the communication type.
        if (mType == TelemetryType.FM40)
        {
          mCommType = TelemetryCommType.RS232;
        }

        UpdateLoggerDevice(true);
      }
    }

    /// <summary>
    /// Gets or sets the communication type.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Communication Type")]
    [XmlAttribute]
    public TelemetryCommType CommType
    {
      get => mCommType;
      set
      {
        this.SetValue(ref mCommType, value, false);
        UpdateLoggerDevice(true);
      }
    }

    /// <summary>
    /// Gets or sets the destination IP address.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Destination IP address")]
    [XmlAttribute]
    public string IP
    {
      get => mIPAddress;
      set
      {
        this.SetValue(ref mIPAddress, value, false);
        UpdateLoggerDevice(true);
      }
    }

    /// <summary>
    /// Gets or sets the destination IP port.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Destination IP Port")]
    [XmlAttribute]
    public ushort Port
    {
      get => mIPPort;
      set
      {
        this.SetValue(ref mIPPort, value, false);
        UpdateLoggerDevice(true);
      }
    }

    /// <summary>
    /// Gets or sets the data rate.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Data rate in [kBit/s]")]
    [XmlAttribute]
    public uint DataRate
    {
      get => mDataRate;
      set
      {
        this.SetValue(ref mDataRate, value, false);
        UpdateLoggerDevice();
      }
    }

    /// <summary>
    /// Gets or sets the way the WinDCP server folder is determined.
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Folder mode")]
    [XmlAttribute]
    public WDServerFolderMode FolderMode
    {
      get => mFolderMode;
      set
      {
        this.SetValue(ref mFolderMode, value, false);
        UpdateLoggerDevice();
      }
    }

    /// <summary>
    /// Gets or sets whether cloud statistics are sent (only for Ethernet).
    /// </summary>
    [Print]
    [Filter]
    [Category(TelemetryCat)]
    [DisplayName("Cloud statistics")]
    [XmlAttribute]
    public bool CloudStatistics
    {
      get => mCloudStatistics;
      set
      {
        if (this.SetValue(ref mCloudStatistics, value, false))
        {
          UpdateLoggerDevice();
        }
      }
    }

    /// <summary>
    /// Gets or sets the separator used in XML configuration input lines.
    /// </summary>
    [XmlAttribute]
    [Browsable(false)]
    [DefaultValue("_")]
    public string Separator
    {
      get => mSeparator;
      set
      {
        if (this.SetValue(ref mSeparator, value, DeviceConfigPart.RecordingOrDisplayConfig, false))
        {
          UpdateLoggerDevice();
        }
      }
    }

    /// <summary>
    /// Gets or sets the logger this telemetry device is configured by.
    /// </summary>
    [Print]
    [XmlIgnore]
    [Filter]
    [Category(TelemetryCat)]
    public PlatformLogger Logger
    {
      get => getLoggerDevice();
      set
      {
        var oldLogger = Logger;
        // The reference is created on first assignment so a null value still leaves an empty
        // reference rather than none.
        var reference = this.GetByName<TelemetryLoggerReference>(ConfigDevice);
        if (reference == null)
        {
          reference = new TelemetryLoggerReference { Name = ConfigDevice };
          AddBoxElement(reference, false);
        }

        reference.SetLink(value?.getDirectBoxElement<GroupLogger>());
        if (!BoxElement.IsDeserializing)
        {
          changedBoxElementValue(this);
        }

        // Clearing the stored id keeps getLoggerDevice from overriding the new link with the id
        // from an older project.
        TelemetryLoggerId = sId.Empty;
        // The former logger is told too, so it can drop this device from its configuration.
        UpdateLoggerDevice(false, oldLogger);
      }
    }

    /// <summary>
    /// Gets or sets the identifier of the logger as stored in older projects.
    /// </summary>
    [Browsable(false)]
    public sId TelemetryLoggerId { get; set; }

    public override void configurationChanged()
    {
      base.configurationChanged();
      UpdateLoggerDevice();
    }

    /// <summary>
    /// Informs the associated logger (and a former one) that the configuration has changed.
    /// </summary>
    /// <param name="updateCharacteristics">True if the telemetry characteristics of the logger must be updated</param>
    /// <param name="oldLogger">Previously associated logger</param>
    private void UpdateLoggerDevice(bool updateCharacteristics = false, BoxElement oldLogger = null)
    {
      if (updateCharacteristics)
      {
        // Only settings that affect the logger's telemetry characteristics request this update;
        // other setters only signal a configuration change.
        Logger?.CharacteristicConfigurationService?.SetTelemetryConfig(null, this);
      }

      Logger?.deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
      if (oldLogger != null)
      {
        oldLogger.configurationChanged();
      }
    }

    private PlatformLogger getLoggerDevice()
    {
      var reference = this.GetByName<TelemetryLoggerReference>(ConfigDevice);

      void CreateReference()
      {
        reference = new TelemetryLoggerReference { Name = ConfigDevice };
        AddBoxElement(reference, false);
      }

      // Older projects stored the logger as an id; outside deserialization it is converted once
      // into a reference and the id is cleared so the conversion does not repeat.
      var loggerId = TelemetryLoggerId;
      if (reference == null && loggerId != sId.Empty)
      {
        // While deserializing, no child element is added; the logger is looked up by id only.
        if (BoxElement.IsDeserializing)
        {
          return getBox().getBoxElement(loggerId) as PlatformLogger;
        }

        CreateReference();
        var storedLogger = getBox().getBoxElement(loggerId) as PlatformLogger;
        TelemetryLoggerId = sId.Empty;
        reference.SetLink(storedLogger?.getDirectBoxElement<GroupLogger>());
      }

      if (reference == null && !BoxElement.IsDeserializing)
      {
        CreateReference();
      }

      // The reference links to the logger's GroupLogger child, so the owning device is returned.
      return reference?.getLinkedElement<BoxElement>()?.getDevice() as PlatformLogger;
    }

    /// <summary>
    /// Gets the special telemetry channel of the given type.
    /// </summary>
    /// <param name="channelType">Type of the special channel</param>
    /// <returns>The channel or null if none exists</returns>
    public TelemetryChannel GetSpecialChannel(TelemetryChannel.ChannelTypes channelType)
    {
      return getDirectBoxElement<ProtectedLoggingGroup>()?.getDirectBoxElementList<TelemetryChannel>().FirstOrDefault(x => x.ChannelType == channelType);
    }

    /// <summary>
    /// 2.8.3.0 Lets the end-user choose a folder for the WinDCP server. The "dcp.ini"-file and the configuration of the last written version are copied there and the
    /// serialized instance is updated.
    /// </summary>
    /// <param name="vehicle">Vehicle reference in case default folders must be figured out.</param>
    /// <returns>True if the migration was successful, false otherwise</returns>
    public bool migrateWDServerFolder(Vehicle vehicle)
    {
      string currentWDServerFolder = WDServerFolder;
      string dcpIniFile = Path.Combine(currentWDServerFolder, DCPIniFilename);
      if (!File.Exists(dcpIniFile))
      {
        return false;
      }

      string iniServerNextVersion = IniFile.ReadIni(dcpIniFile, DCPIniSection, DCPIniNextVersionKey);
      // Writing back the same value probes whether dcp.ini is writable; the migration dialog is
      // only shown when this write does not report success.
      if (IniFile.WriteIni(dcpIniFile, DCPIniSection, DCPIniNextVersionKey, iniServerNextVersion))
      {
        return false;
      }

      ObmeTor.GuiLayer.Splash.Fadeout();
      using (var dlg = new ChangeWDServerFolderDlg(vehicle, this))
      {
        Form mainForm = Application.OpenForms["MainView"];
        if (mainForm?.CanFocus == false)
        {
          dlg.StartPosition = FormStartPosition.CenterScreen;
        }

        if (dlg.ShowDialog(mainForm) != DialogResult.OK)
        {
          // Cancelling the dialog aborts the whole migration by exception rather than returning
          // false.
          throw new MigrationException(Properties.Resources.strMigrationCancelledMsg);
        }

        if (!dlg.WDServerFolder.Equals(currentWDServerFolder, StringComparison.OrdinalIgnoreCase))
        {
          string dcpIniFileTarget = Path.Combine(dlg.WDServerFolder, DCPIniFilename);
          IOOperation.SaveFileCopy(dcpIniFile, dcpIniFileTarget, retries: 3);

          // This version was the last written
          string currentDcpInoFilename = string.Empty;
          byte wasNextVersionId = getNextVersionId();
          // The version last written is one less than the next id; when the next id is 0 the last
          // written is taken as 0.
          byte currentVersionId = wasNextVersionId > 0 ? (byte)(wasNextVersionId - 1) : (byte)0;
          // The file name encodes the project key as 4 hex digits and the version as 2, e.g. key
          // 1234 (0x04D2) and version 10 give "dcp_04D2_0A.ini".
          currentDcpInoFilename = $"dcp_{mProjectKey:X4}_{currentVersionId:X2}.ini";
          string currentLogCfgFile = Path.Combine(currentWDServerFolder, currentDcpInoFilename);

          if (File.Exists(currentLogCfgFile))
          {
            string targetLogCfgFile = Path.Combine(dlg.WDServerFolder, currentDcpInoFilename);

            // Don't care if this fails because if the FM40Filewriter is going to write this file in the next upload then...whohoo
            IOOperation.SaveFileCopy(currentLogCfgFile, targetLogCfgFile, retries: 3);
          }

          // The fields are set directly so no logger update or forced version is triggered during
          // migration.
          mFolderMode = WDServerFolderMode.QualifiedPath;
          mWDServerFolder = dlg.WDServerFolder;
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// 2.11.10.0: For a logger imported from a non-PDT file format, take the channels and check if they need a telemetry signature, user may get prompted for changes.
    /// </summary>
    /// <param name="channels">Telemetry channels to scan</param>
    internal void synchronizeFromImportedLoggerChannels(IEnumerable<LoggingChannel> channels)
    {
      // Because the flag starts true and is never cleared, the confirmation dialog is not shown
      // and every channel with an earlier fast or slow mode gets it back.
      bool dontBother = true;
      foreach (var channel in channels)
      {
        switch (channel.ExTeleMode)
        {
          case TeleModes.Fast:
          case TeleModes.Slow:
            if (channel.TeleMode == TeleModes.None)
            {
              if (!dontBother && DialogResult.Yes != TaskDialog.MessageBox(TaskDialog.MainFormHandle, Properties.Resources.strImportTitle, Properties.Resources.strImportRecChnMain,
                                                                Properties.Resources.strImportRecChnDesc, TaskDialogButtons.YesNo,
                                                                SysIcons.Warning))
              {
                return;
              }

              dontBother = true;
              channel.TeleMode = channel.ExTeleMode;
              RcLogger.Info(this, $"Restored telemetry mode for {channel.Name}({channel.getDevice()}) to {channel.ExTeleMode}");
            }

            break;
        }
      }
    }

    public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
    {
      var items = base.getCMItems(ribbonView);
      if (!IsProtected())
      {
        items.Insert(0, new ToolStripSeparator());
        items.Insert(0, new ToolStripMenuItem(Properties.Resources.strAddGroup, null, onAddGroup));
      }

      items.Insert(0, new ToolStripSeparator());
      items.Insert(0, new ToolStripMenuItem("Generate WD Server INI", null, (_, _) =>
      {
        var logger = Logger;
        if (logger == null)
        {
          return;
        }

        var fmt = logger.GetLoggerFileFormat();
        GetRecordingCfg(logger, false, fmt);
      }));
      return items;
    }

    public void onAddGroup(object sender, EventArgs args)
    {
      CmdStack.add(new CmdAddNode(this, new LoggingGroupTelemetry(Properties.Resources.strNewGroup)), true);
    }

    #region XML relevant stuff for logger configuration

    /// <summary>
    /// Gets the configured WinDCP server folder
    /// </summary>
    /// <returns>Folder selected by the user</returns>
    public string GetQualifiedWDServerFolder()
    {
      return mWDServerFolder;
    }

    /// <summary>
    /// Provides the WinDCP Server folder where configuration files are uploaded.
    /// </summary>
    /// <param name="addSubPath">If multiple instances of Telemetry Devices exist, each will get a unique subdir</param>
    public string GetWDServerFolder(bool addSubPath = true)
    {
      string wdServerFolder = null;
      switch (FolderMode)
      {
        case WDServerFolderMode.ProjectPath:
          wdServerFolder = ((Box)BoxElement.mBox)?.OpenProjectFileName;
          if (!string.IsNullOrEmpty(wdServerFolder))
          {
            wdServerFolder = Path.GetDirectoryName(wdServerFolder);
          }

          break;

        case WDServerFolderMode.QualifiedPath:
          wdServerFolder = mWDServerFolder;
          break;
      }

      // if multiple Win DCP devices are present each gets its own sub folder (vehicle was looking for an incrementing file name previously...see Save/LoadConfig)
      if (addSubPath && !string.IsNullOrEmpty(wdServerFolder) && getParent<Vehicle>()?.getDirectBoxElementList<TelemetryFM40>().Count(x => wdServerFolder.Equals(x.GetWDServerFolder(false), StringComparison.OrdinalIgnoreCase)) > 1)
      {
        try
        {
          string subFolder = EnsureValidPath(Path.Combine(wdServerFolder, Name));
          Directory.CreateDirectory(subFolder);
          wdServerFolder = subFolder;
        }
        catch
        {
          wdServerFolder = null;
        }
      }

      return wdServerFolder;
    }

    /// <summary>
    /// Gets the current version identifier for which data was generated on WD Server.
    /// </summary>
    /// <returns>Next to use version identifier</returns>
    internal byte getNextVersionId()
    {
      // A negative id means no version is known yet, so the next id is taken from the server's
      // dcp.ini; an unreadable or out-of-byte-range value leaves the id negative and 0 is
      // returned.
      if (NextVersionId < 0)
      {
        string dcpIniFile = Path.Combine(mWDServerFolder, DCPIniFilename);
        string iniServerNextVersion = IniFile.ReadIni(dcpIniFile, DCPIniSection, DCPIniNextVersionKey);
        if (byte.TryParse(iniServerNextVersion, out var value))
        {
          NextVersionId = value;
          changedBoxElementValue(this);
          MessageModel.AddLogMessage(LogLevel.Message, string.Format(Properties.Resources.strFM40NextVersionIdUpdate, value), this);
        }
      }

      // Clamped so a still negative id yields version 0.
      return (byte)Math.Max(0, NextVersionId);
    }

    /// <summary>
    /// Returns a name for the temporary WinDCP INI file
    /// </summary>
    /// <param name="versionId">version identifier</param>
    /// <returns>full qualified path and file name</returns>
    internal string GetWDServerIniFile(byte versionId)
    {
      string path = ApplicationPaths.GetTemporaryDirectory();
      // Several telemetry devices in one vehicle would otherwise write temporary INI files with
      // equal names; a failed sub folder creation falls back to the shared temporary directory.
      if (getParent<Vehicle>().getDirectBoxElementList<TelemetryFM40>().Count > 1)
      {
        try
        {
          string subFolder = EnsureValidPath(Path.Combine(path, Name));
          Directory.CreateDirectory(subFolder);
          path = subFolder;
        }
        catch
        {
        }
      }

      string dcpFilename = $"dcp_{ProjectKey:X4}_{versionId:X2}.ini";
      return Path.Combine(path, dcpFilename);
    }

    private void UpdateWDServerFolder(IList<TelemetryChannel> channels, string iniFileName)
    {
      var updateSucceeded = false;
      try
      {
        var folder = GetWDServerFolder();
        // The server INI is copied only after dcp.ini was updated; any exception is swallowed and
        // reported through the single error message below.
        updateSucceeded = FM40FileWriter.updateDcpIniFile(folder, channels, getNextVersionId(), ProjectKey);
        var iniFileDest = Path.Combine(folder, Path.GetFileName(iniFileName));
        if (updateSucceeded)
        {
          updateSucceeded &= IOOperation.SaveFileCopy(iniFileName, iniFileDest).IsSuccess;
        }
      }
      catch
      {
      }

      if (!updateSucceeded)
      {
        MessageModel.AddLogMessage(LogLevel.Error, string.Format(Properties.Resources.strWDServerCouldNotBeConfigured, WDServerFolder));
      }
    }

    /// <summary>
    /// Checks for checksums or for against RC from user where applicable if names must be extend because they are not unique in the context of remote processing.
    /// </summary>
    private bool MustAppendDevicName(bool onlyForChecksums, HashSet<Channel> nonUniqueChannels)
    {
      if (!nonUniqueChannels.Any())
      {
        return false;
      }

      // A stored default of Yes or No from an earlier "don't ask" answer replaces the dialog; None
      // means the user has to be asked.
      var choice = (DialogResult)RcSettings.Default.TelemetryChannelNameConflictDefaultTask;
      bool mustAppendDeviceName = DialogResult.Yes == choice;

      // During checksum-only runs no dialog is shown; only a stored Yes extends names.
      if (onlyForChecksums)
      {
        return mustAppendDeviceName;
      }

      if (DialogResult.None == choice)
      {
        var duplicateNames = nonUniqueChannels.Select(x => x.Name).Distinct().ToList();
        int maxNames = 20;
        // At most 20 lines are listed: with 25 names, 19 are kept and one line reports the
        // remaining 6... the removal starts at index 19 and removes Count - 20 entries, leaving 19
        // names plus the summary line.
        if (duplicateNames.Count > maxNames)
        {
          var moreNamesCount = duplicateNames.Count - maxNames;
          duplicateNames.RemoveRange(maxNames - 1, moreNamesCount);
          duplicateNames.Add(string.Format(Properties.Resources.strDuplNamesMore, moreNamesCount));
        }

        var dups = "- " + duplicateNames.Aggregate((S1, S2) => S1 + Environment.NewLine + "- " + S2);
        var dlgResult = TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Properties.Resources.strDuplNamesTitle, string.Format(Properties.Resources.strDuplNamesDesc, dups), string.Empty, string.Empty, Properties.Resources.strDontAsk, TaskDialogButtons.YesNo | TaskDialogButtons.Cancel);
        switch (dlgResult)
        {
          case DialogResult.Yes:
            mustAppendDeviceName = true;
            break;
          case DialogResult.No:
            mustAppendDeviceName = false;
            break;
          case DialogResult.Cancel:
            MessageModel.AddLogMessage(LogLevel.Error, Properties.Resources.strTeleCfgCancelled, this);
            // Cancel is logged as an error and treated as not extending names; the configuration
            // is still built.
            return false;
        }

        // The "don't ask" choice is saved only for Yes or No answers, since Cancel already
        // returned.
        if (TaskDialog.VerificationChecked)
        {
          RcSettings.Default.TelemetryChannelNameConflictDefaultTask = mustAppendDeviceName ? (int)DialogResult.Yes : (int)DialogResult.No;
        }
      }

      return mustAppendDeviceName;
    }

    private MemoryStream XmlBuildCfg(FM40FileWriter fileWriter, bool isSink)
    {
      // When the logger is not a measure-by-name sink, a plain FM40 XML configuration is written
      // without tele info.
      if (!isSink)
      {
        // Logger in JSON mode and this device has no representation there
        var buffDevice = new MemoryStream();
        var device = new FM40XmlFileWriter();
        device.Write(fileWriter, null, buffDevice, null, this);
        return buffDevice;
      }
      else
      {
        var logInfo = (AcquisitionInfoConverter.AcquisitionInfo64Type)fileWriter.Info.AcquisitionInfo;

        var logFile = LoggingContainer.XmlCreateDefault(logInfo);
        LoggingContainer.XmlAddBlockInfo(logFile, fileWriter);

        IxdalinTeleConverter.IxdalinTeleType teleInfo = fileWriter.Info.IxdalinTeleConverter.TeleType;

        logFile.TeleInfo.SoftwareID = teleInfo.SoftwareID;
        logFile.TeleInfo.projectCode = AcqInfo.ToHexString(teleInfo.ProjectCode);
        logFile.TeleInfo.TelemetrieMode = (AcqInfo.TeleInfoType.Type)CommType;
        logFile.TeleInfo.StartCond = atn(StartCondition);

        switch (CommType)
        {
          case TelemetryCommType.RS232:
            logFile.TeleInfo.baudrate = (int)teleInfo.Baudrate;
            logFile.TeleInfo.pause = teleInfo.PauseBetweenBlocks;
            break;

          case TelemetryCommType.Ethernet:
            logFile.TeleInfo.CloudStatistic = CloudStatistics ? 1 : 0;
            logFile.TeleInfo.TeleIp = IP;
            logFile.TeleInfo.TelePort = Port;
            logFile.TeleInfo.DataRate = (int)DataRate;
            // The lap distance and GPS channels are only written with cloud statistics, and each
            // only when its special channel exists.
            if (CloudStatistics)
            {
              var cl = GetSpecialChannel(TelemetryChannel.ChannelTypes.Dist);
              if (cl != null)
              {
                logFile.TeleInfo.lapdist = atn(cl.LinkedChannel);
              }

              var gs = GetSpecialChannel(TelemetryChannel.ChannelTypes.GPSLatitude);
              if (gs != null)
              {
                logFile.TeleInfo.GPSLat = atn(gs.LinkedChannel);
              }

              var go = GetSpecialChannel(TelemetryChannel.ChannelTypes.GPSLongitude);
              if (go != null)
              {
                logFile.TeleInfo.GPSLong = atn(go.LinkedChannel);
              }
            }

            break;
        }

        return logFile.Serialize();
      }
    }

    /// <summary>
    /// Builds the configuration for the logger and the WinDCP.INI. Uses backup strategy when an error is detected which main result in a different version id of the 
    /// logging.cfg file and the appropriate reference in the WinDCP.INI.
    /// </summary>
    /// <param name="logger">logger</param>
    /// <param name="onlyForChecksums">true when only the checksums of the files must be computed</param>
    /// <param name="fileFmt">Desired log.cfg file format</param>
    internal IEnumerable<IConfigurationFileBuilder.LocationInfo> GetRecordingCfg(PlatformLogger logger, bool onlyForChecksums, LogCfgFormat fileFmt)
    {
      using var PushedMethod = SimpleTracer.Push(nameof(GetRecordingCfg));
      var isSink = logger.IsMeasByNameSink();

      var result = new List<IConfigurationFileBuilder.LocationInfo>();

      // =============================
      // BACKUP Strategy
      // before data is overwritten, copy the format configuration belonging to the oldest possible version
      // =============================
      byte currentVersionId = getNextVersionId();
      // The logger still holds the configuration written with the previous version id, so
      // checksums are first computed for that version to detect whether anything changed; with
      // NextVersionId 5 this compares against version 4, and with 0 it stays at 0.
      byte checksumVersionId = currentVersionId > 0 ? (byte)(currentVersionId - 1) : (byte)0;

      var checksumType = fileFmt == LogCfgFormat.DAT ? IConfigurationFileBuilder.Checksum.DAT02 : IConfigurationFileBuilder.Checksum.XMLDAT02;

      // receiving the data to build initial INI file
      var errStr = new StringBuilder();
      FM40FileWriter fileWriter = new(this, logger);

      if (!fileWriter.initDataFM40(checksumVersionId, errStr))
      {
        if (!onlyForChecksums)
        {
          MessageModel.AddLogMessage(LogLevel.Error, errStr.ToString(), this);
        }

        return result;
      }

      // Formats above DAT are written as XML; DAT uses the writer's own binary output.
      MemoryStream fileStrm = fileFmt > LogCfgFormat.DAT ? XmlBuildCfg(fileWriter, isSink) : fileWriter.Write();

      var nonUniqueChannels = fileWriter.GetNonUniqueChannels();
      var mustAppendDeviceName = MustAppendDevicName(onlyForChecksums, nonUniqueChannels);

      // user decided to ignore conflict thus the conflicts remains empty from this point on
      if (!mustAppendDeviceName)
      {
        // When names are not extended, the INI builder gets an empty set and writes channel names
        // unchanged.
        nonUniqueChannels.Clear();
      }

      var iniContent = fileWriter.BuildWDServerIniFile(checksumVersionId, nonUniqueChannels);

      if (string.IsNullOrEmpty(iniContent))
      {
        if (!onlyForChecksums)
        {
          MessageModel.AddLogMessage(LogLevel.Error, errStr.ToString(), this);
        }

        return result;
      }

      uint iniChecksum = 0;
      var cs = new IConfigurationFileBuilder.LocationInfo()
      {
        Type = IConfigurationFileBuilder.Checksum.WDSERVER_INI,
        SourceFile = GetWDServerIniFile(checksumVersionId),
        TargetFile = DCPIniFilename
      };

      // The INI checksum is taken from the written file, so it covers the text as encoded on disk
      // rather than the in-memory string.
      File.WriteAllText(cs.SourceFile, iniContent, PLConstants.DarabEncoding);
      iniChecksum = Crc32.getChecksumFromFile(cs.SourceFile);

      // DAT content uses its own checksum routine while the other formats use CRC32 over the whole
      // stream.
      var logCfgChecksum = fileFmt == LogCfgFormat.DAT ? DatFileWriter.GetChecksum(fileStrm) : Crc32.getChecksumFromStream(fileStrm);

      string logCfgFileName = PlatformLogger.GetLogCfgFilename(fileFmt, RecType.DatFile_m02, 1);

      // not our business, configuration of logger and telemetry device is up-to-date
      if (logCfgChecksum == logger.ConfigurationChecksums[(int)checksumType] && iniChecksum == logger.ConfigurationChecksums[(int)cs.Type] && !ForceNextVersion)
      {
        result.Add(new IConfigurationFileBuilder.LocationInfo(checksumType, logCfgFileName, onlyForChecksums, fileStrm, logCfgChecksum));
        result.Add(cs);
        if (!onlyForChecksums)
        {
          UpdateWDServerFolder(fileWriter.SpecialChannels, cs.SourceFile);
        }

        return result;
      }

      try
      {
        // next version of configuration (file content included in every case because it will become outdated)
        fileWriter = new FM40FileWriter(this, logger);
        if (!fileWriter.initDataFM40(currentVersionId, errStr))
        {
          if (!onlyForChecksums)
          {
            MessageModel.AddLogMessage(LogLevel.Error, errStr.ToString(), this);
          }

          return result;
        }

        fileStrm = fileFmt > LogCfgFormat.DAT ? XmlBuildCfg(fileWriter, isSink) : fileWriter.Write();

        logCfgChecksum = (fileFmt == LogCfgFormat.DAT) ? DatFileWriter.GetChecksum(fileStrm) : Crc32.getChecksumFromStream(fileStrm);
        result.Add(new IConfigurationFileBuilder.LocationInfo(checksumType, logCfgFileName, onlyForChecksums, fileStrm, logCfgChecksum));

        cs.SourceFile = GetWDServerIniFile(currentVersionId);
        // The same non-unique channel set is reused so the user is not asked a second time and
        // both INI builds treat name conflicts alike.
        iniContent = fileWriter.BuildWDServerIniFile(currentVersionId, nonUniqueChannels);
        File.WriteAllText(cs.SourceFile, iniContent, PLConstants.DarabEncoding);

        result.Add(cs);
        // The byte cast wraps version 255 to 0 on the next write.
        NextVersionId = (byte)(currentVersionId + 1);
        UpdateWDServerFolder(fileWriter.SpecialChannels, cs.SourceFile);
      }
      catch
      {
        // it is unlikely  to occur in practice, but it could if there are too many writes to the file system and the file system is not able to keep up.
        // eventually the writing fails all the time
        if (!onlyForChecksums)
        {
          MessageModel.AddLogMessage(LogLevel.Error, Properties.Resources.strDATFileFailed, this);
        }

        // On any failure nothing is returned, so callers never upload a log configuration without
        // its matching INI file or the other way round.
        result.Clear();
      }
      finally
      {
        // The forced new version is consumed by any attempt that reaches this point, whether it
        // succeeded or failed.
        ForceNextVersion = false;
      }

      return result;
    }

    #endregion

    public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
    {
      // An imported protected group is placed first so it stays ahead of the user groups.
      if (isFromImport && elements[0] is ProtectedLoggingGroup)
      {
        index = 0;
      }

      base.AddBoxElement(elements, isFromImport, index);
    }

    /// <summary>
    /// Gets the resulting <see cref="TeleModes"/> based on the next pair of <see cref="Channel"/> and <see cref="TelemetryFM40"/> instances.
    /// </summary>
    /// <param name="src">Logging source</param>
    /// <param name="fallbackMode">Mode to use if nothing is found</param>
    /// <returns>Appropriate telemetry mode</returns>
    public TeleModes GetTeleMode(Channel src, TeleModes fallbackMode = TeleModes.Slow)
    {
      // Only telemetry channels under this device count; with no such link, or a null channel, the
      // fallback mode is used.
      return src?.getLinkedElements<TelemetryChannel>().FirstOrDefault(x => x.getParent<TelemetryFM40>() == this)?.TeleMode ?? fallbackMode;
    }

    #region StartCondition

    /// <summary>
    /// With FM4 addresses in <see cref="TelemetryChannel"/> must be converted to indices. Therefore start condition must be a signal or characteristic.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public Channel StartCondition
    {
      get => getStartConditionRef().getLinkedElement<Channel>();
      set
      {
        // Setting the link directly is not recorded for undo; SetStartCondition goes through the
        // command stack.
        getStartConditionRef().SetLink(value);
        configurationChanged();
      }
    }

    public void SetStartCondition(Channel channel)
    {
      var curCondition = StartCondition;
      if (curCondition != channel)
      {
        CmdStack.add(new CmdReplaceLink(getStartConditionRef(), curCondition, channel), true);
        configurationChanged();
      }
    }

    private SimpleReference getStartConditionRef()
    {
      // The start condition reference is created on first access so the getter never sees null.
      var result = ChildElements.find<SimpleReference>(StartConditionRefName, false);
      if (result == null)
      {
        result = new SimpleReference { Parent = this, Name = StartConditionRefName };
        ChildElements.Add(result);
      }

      return result;
    }

    #endregion

    public override T Accept<T>(IImportVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    /// <summary>
    /// Converts a channel into a standard XML element so set XML based WinDCP INI files can be written the end-users.
    /// </summary>
    /// <param name="chn">A channel in a visible state</param>
    /// <param name="idx">use to order input lines after they have been processed used for logger channels mainly</param>
    internal static ConfigBase.Input atn(Channel chn, int idx = -1)
    {
      if (chn != null)
      {
        // Signals of measure-by-name sources are addressed by ECU name and signal name instead of
        // address and bitmask.
        if (chn.getDevice() is Ecu ecu && ecu.IsMeasByNameSource())
        {
          return new ConfigBase.Input(null, ecu.Name, chn.GetMbnName(), idx);
        }
        else
        {
          return new ConfigBase.Input(null, chn.Address, chn.getBitmask(), chn.DataType, chn.Coeffs, idx);
        }
      }

      return null;
    }

    /// <summary>
    /// Makes an instance of <see cref="SimpleReference"/> fore <see cref="TelemetryFM40"/> devices. Used when pasting to generated new unique Guids for properties.
    /// </summary>
    public sealed class TelemetryLoggerReference : SimpleReference
    {
      public override T Accept<T>(IImportVisitor<T> visitor)
      {
        return visitor.Visit(this);
      }
    }

    /// <summary>
    /// Converts an integer to a hex formatted string and vice versa
    /// </summary>
    private sealed class UShortToHexConverter : TypeConverter
    {
      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
      }

      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
        if (value is string valueAsString)
        {
          // An optional "0x" prefix is accepted; the rest must be hex digits fitting 16 bits or
          // parsing throws.
          if (valueAsString.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
          {
            valueAsString = valueAsString.Substring(2);
          }

          return ushort.Parse(valueAsString, NumberStyles.HexNumber, culture);
        }

        return base.ConvertFrom(context, culture, value);
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
        if (destinationType == typeof(string) && value is ushort valueAsUShort)
        {
          // Shown as four lower-case hex digits, e.g. 1234 becomes "04d2".
          return valueAsUShort.ToString("x4");
        }

        return base.ConvertTo(context, culture, value, destinationType);
      }
    }
  }
}
