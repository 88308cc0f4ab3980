/*
 * Models a lap trigger measurement source. Its settings are child box elements; it writes them as
 * device characteristics under one prefix, and it builds the device track list from installed and
 * user-defined tracks. The wizard constructor and checkProjectLoadState add the child elements.
 * CreateCharacteristics later reads them with getDirectBoxElement, so they must be present before
 * characteristics are created. The installed tracks and the two suffix tables are static: the
 * static constructor fills them once and every instance shares them. rebuildChannels pairs user
 * channels with device outputs by suffix before the base resynchronisation. The static IsSupported
 * decides which segment timing modes the device and inputs allow, and both CreateCharacteristics
 * and InitGpsLaptrigger consult it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.FileWriter;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using App.Properties;
using Channel = RaceCon.Model.Signals.Channel;

namespace RaceCon.Model.Signals
{
  /// <summary>
  /// A few flags, the maximum segment count and the user track list are held in fields. Every other
  /// setting is a child box element that getDirectBoxElement finds by its type.
  /// </summary>
  public class LapTrigger : VehicleMeasurementSource
  {
    /// <summary>
    /// The possible origins of the lap trigger signal, as worked out by GetSourceSignalType from
    /// the GPS flag and the trigger signal source element.
    /// </summary>
    public enum SourceSignalTypes
    {
      Channel,
      LapTriggerPin,
      GPSLaptriggerPin,
    }

    /// <summary>
    /// A race track the user can edit. Its fields are written as XML attributes, and IsDeactivated
    /// is left out of the XML while it is false because of its DefaultValue.
    /// </summary>
    public sealed class Track
    {
      [XmlAttribute] public string Name;
      [XmlAttribute] public double Latitude;
      [XmlAttribute] public double Longitude;
      [XmlAttribute] public Int32 Length;
      [XmlAttribute]
      [DefaultValue(false)]
      public bool IsDeactivated;

      public Track()
      { }

      /// <summary>
      /// Copy constructor used by UserDefinedTracks.Clone; it copies all five fields, including
      /// IsDeactivated.
      /// </summary>
      public Track(Track track)
      {
        Name = track.Name;
        Latitude = track.Latitude;
        Longitude = track.Longitude;
        Length = track.Length;
        IsDeactivated = track.IsDeactivated;
      }

      /// <summary>
      /// Converts an installed track entry. IsDeactivated stays false, and the installed track id
      /// is not carried over because this class has no id field.
      /// </summary>
      public Track(TracksFile.Track track)
      {
        Name = track.name;
        Latitude = track.latitude;
        Longitude = track.longitude;
        Length = track.tracklen;
      }
    }

    /// <summary>
    /// The user's own tracks plus the ids of installed tracks that the user switched off.
    /// BuildDeviceTracksFile and GetAllDefinedTracks both read the two lists.
    /// </summary>
    public sealed class UserDefinedTracks : ICloneable
    {
      public List<int> DeactivatedIds = new List<int>();
      public List<Track> Tracks = new List<Track>();

      /// <summary>
      /// DeactivatedIds stays null in the clone if it is null in the source; every track is copied
      /// so edits to the clone do not reach the original.
      /// </summary>
      public object Clone()
      {
        UserDefinedTracks cloneTracks = new UserDefinedTracks
        {
          DeactivatedIds = DeactivatedIds?.ToList(),
        };

        foreach (Track track in Tracks)
        {
          cloneTracks.Tracks.Add(new Track(track));
        }

        return cloneTracks;
      }
    }

    /// <summary>
    /// Maps a user channel suffix in one naming to the matching device output suffix in the other
    /// naming. rebuildChannels tries this table before the reverse one.
    /// </summary>
    private static readonly Dictionary<string, string> mMsiToC60SuffixDict =
      new Dictionary<string, string>();

    /// <summary>
    /// Holds the same three pairs as mMsiToC60SuffixDict with key and value swapped, so a match is
    /// found whichever naming the user channel uses.
    /// </summary>
    private static readonly Dictionary<string, string> mC60ToMsiSuffixDict =
      new Dictionary<string, string>();

    /// <summary>
    /// The static constructor reads this file from the unversioned application data folder.
    /// </summary>
    public const string InstalledRaceTracksFile = "RaceTracks.xml";
    public const string DeviceTracksFile = "rtracks.xml";
    /// <summary>
    /// Parameter names that are appended to the prefix from getPrefix before each lookup on the
    /// device or in the characteristic list.
    /// </summary>
    public const string StrGpsTrigOvwriteName = "GPSTRIG_OVERWRITE";
    private const string StrLapSegAutoName = "LAPSEG_AUTO";
    private const string StrCntGpsSegsName = "CNT_GPS_SEGMENTS";
    private const string StrUseSegGpsPosName = "USE_SEGMENT_GPSPOS";
    public const string StrGpsLapTrigDist = "GPS_LAPTRIG_DIST";
    public const string StrLapTimeSegPred = "LAPTIMESEG_PRED";

    /// <summary>
    /// Chooses between the plain and the predicted lap segment characteristics in
    /// CreateCharacteristics. It also turns on the zero check for segment times.
    /// </summary>
    private bool mUsePredictedLaptime;
    /// <summary>
    /// When true, GetSourceSignalType reports GPS and InitGpsLaptrigger writes the GPS trigger
    /// point. The wizard sets it only if the device has GPS_LAPTRIG_DIST.
    /// </summary>
    private bool mUseGspLaptrigger;
    /// <summary>
    /// Starts at 16. It is replaced by the element count of the device's LAPSEG parameter, which
    /// may be 0, whenever a platform is known.
    /// </summary>
    private int mMaxLapSegments = 16;
    /// <summary>
    /// Written to GPSTRIG_OVERWRITE as 1.0 when true and 0.0 when false, on devices that have that
    /// parameter.
    /// </summary>
    private bool overwriteTrackLen;
    private UserDefinedTracks tracks = new UserDefinedTracks();
    /// <summary>
    /// Hides the base static method with new, so this name is returned only when the call is made
    /// through LapTrigger.
    /// </summary>
    public static new string getDisplayTypeName()
    {
      return Resources.strDisplayTypeSensorLaptrigger;
    }

    /// <summary>
    /// Adds no child elements. An instance made this way depends on its children being loaded or
    /// being added by checkProjectLoadState.
    /// </summary>
    public LapTrigger()
    { }

    /// <summary>
    /// Sets only the category index and adds no child elements, like the parameterless constructor.
    /// </summary>
    internal LapTrigger(string name, string description)
      : base(PinType.None, name, description)
    {
      mCategoryIndex = 2;
    }

    /// <summary>
    /// Builds a complete lap trigger from wizard input: first all fixed setting elements, then the
    /// GPS and predicted-lap elements the device allows, then channels from the device outputs.
    /// </summary>
    internal LapTrigger(LapTriggerWizardData wizardData, string name, string description)
      : base(PinType.None, name, description)
    {
      mMaxLapSegments = 16;
      tracks = new UserDefinedTracks();
      // The signal source, speed input and track distance come from the wizard. Every other
      // element starts with its own default values.
      AddBoxElement(new SimpleReference { Name = "ConfigDevice" },
                    new TriggerSignalSource(wizardData.SignalSource),
                    new TriggerSpeedSource(wizardData.SpeedInput),
                    new TrackDistance(wizardData.TrackDistanceValue),
                    new SignalThresholdLevel(),
                    new ReleaseThreshold(),
                    new LaptriggerDetectionTime(),
                    new LaptriggerLockTime(),
                    new UseSegtriggerSwitch(),
                    new SegtriggerDetectionTime(),
                    new SegtriggerLockTime(),
                    new SegmentTimingMode(),
                    new LapSegments(),
                    new CountdownMode(),
                    new CountdownStartTime(),
                    new MinSpeed(),
                    new MinDistance(),
                    new EnforceLaptriggerSwitch(),
                    new MaxDistance(),
                    new LapCounter(),
                    new OutingCounter(),
                    new LapTimeThreshold(),
                    new LapTimePreset(),
                    new GpsLatitudeSource(),
                    new GpsLongitudeSource(),
                    new GpsDirectionSource(),
                    new GpsSpeedSource(),
                    new OutIncrSource());

      // Without a platform, mMaxLapSegments stays at 16 and no GPS element, predicted-lap element
      // or channel is created.
      Platform platform = wizardData.Device as Platform;

      if (platform != null)
      {
        // The maximum number of lap segments comes from the element count of the device's LAPSEG
        // parameter; 0 if the device lacks it.
        string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(platform, null));
        int lapSegments = platform.getA2LCharacteristic(prefix + "LAPSEG")?.Number ?? 0;
        mMaxLapSegments = lapSegments;

        // GPS and predicted-lap elements are added only when the device defines the matching
        // parameters.
        if (platform?.getA2LCharacteristic(prefix + StrGpsLapTrigDist) != null)
        {
          AddBoxElement(new GpsLaptrigger());

          if (wizardData.UseGpsLaptrigger)
          {
            mUseGspLaptrigger = true;
          }
        }

        if (platform?.getA2LCharacteristic(prefix + StrLapTimeSegPred) != null)
        {
          AddBoxElement(new PredictedLaptime());
        }

        Ecu ecu = (Ecu)wizardData.Device;
        // rebuildChannels only returns commands; Execute runs them here, so the channels exist as
        // soon as the wizard finishes.
        rebuildChannels(ecu).Execute();
      }
    }

    /// <summary>
    /// Runs once before LapTrigger is first used. It loads the installed tracks and fills both
    /// suffix tables; InstalledTracks has only a getter, so this is the only place it is set.
    /// </summary>
    static LapTrigger()
    {
      string file = Path.Combine(ApplicationPaths.UnversionedAppDataPath,
                                 InstalledRaceTracksFile);

      InstalledTracks = TracksFile.Deserialize(file);

      // Each pair is entered in both directions. The two tables must stay mirror images for
      // rebuildChannels to match either naming.
      mMsiToC60SuffixDict.Add("_vfzg_dls", "_speed_dls");
      mMsiToC60SuffixDict.Add("_lapcnt_dls", "_lapctr_dls");
      mMsiToC60SuffixDict.Add("_segtrig_dls", "_imtrig_dls");

      mC60ToMsiSuffixDict.Add("_speed_dls", "_vfzg_dls");
      mC60ToMsiSuffixDict.Add("_lapctr_dls", "_lapcnt_dls");
      mC60ToMsiSuffixDict.Add("_imtrig_dls", "_segtrig_dls");
    }

    #region MeasurementSourceBase overload

    /// <summary>
    /// Every lap trigger uses evaluation module 8 whatever the logger or pin, so all its parameter
    /// names share one prefix. IsSupported relies on this when it passes nulls.
    /// </summary>
    public override int getEvaluationModule(Platform logger, Pin pin)
    {
      return 8;
    }

    /// <summary>
    /// Returns 769 only when a signal source element exists but has no channel, meaning the pin is
    /// used. It returns 0 when a channel is set or when the element is missing.
    /// </summary>
    internal override ushort GetBoardChannelType(Pin pin)
    {
      TriggerSignalSource triggerSignalSource = getDirectBoxElement<TriggerSignalSource>();

      return triggerSignalSource != null && triggerSignalSource.Channel == null
        ? (ushort)769
        : (ushort)0;
    }

    /// <summary>
    /// Takes the base AWM and resets its config to defaults for this source's unit, with the
    /// Fixed32All data type.
    /// </summary>
    protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx,
                                              IDictionary<Pin, hwConfig> configDict,
                                              IList<BoxElement> inputChannels)
    {
      AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
      awm.config.SetToDefault(Unit, ConfigBase.DataType.Fixed32All);
      return awm;
    }

    /// <summary>
    /// Starts from the base characteristics and overwrites them with the values of the child
    /// elements. A find without a null-conditional expects the device to define that parameter.
    /// </summary>
    internal override CharacteristicDynamicList CreateCharacteristics(Platform logger,
                                          out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
    {
      CharacteristicDynamicList childs =
        base.CreateCharacteristics(logger, out sensorSizeInBytes);

      string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));
      MeasurementSourceBase.SetOutputCoeffs(childs, prefix, 2, ECC.StandardCoeffs);
      SegmentTimingMode segTimeMode = getDirectBoxElement<SegmentTimingMode>();

      // The speed input is required only in Distance or Auto segment timing, since those modes
      // measure segments by distance.
      InitInput<TriggerSpeedSource>(this, childs, prefix, "SPEED",
        segTimeMode.Mode == SegmentTimingModes.Distance || segTimeMode.Mode == SegmentTimingModes.Auto, true);

      // The trigger channel is never required, because without a channel the trigger pin is used,
      // as GetBoardChannelType and GetSourceSignalType show.
      InitInput<TriggerSignalSource>(this, childs, prefix, "TRIGGER", false, true);

      // Each value is written raw, as the number the setting element holds; no unit conversion
      // happens in this method.
      double trackDistance = getDirectBoxElement<TrackDistance>().TrackDistanceValue;
      CharacteristicDynamic cd = childs.find(prefix + "TRACK_LEN");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, trackDistance, false);

      double minSpeed = getDirectBoxElement<MinSpeed>().MinSpeedValue;
      cd = childs.find(prefix + "CND_SPEED_MIN");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, minSpeed, false);

      // MinDistance and MaxDistance are written as their Percentage values and not as distances.
      double minDistance = getDirectBoxElement<MinDistance>().Percentage;
      cd = childs.find(prefix + "CND_DIST_MIN");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, minDistance, false);

      double maxDistance = getDirectBoxElement<MaxDistance>().Percentage;
      cd = childs.find(prefix + "CND_DIST_MAX");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, maxDistance, false);

      double lapTrigDetectionTimeVal = getDirectBoxElement<LaptriggerDetectionTime>().DetectionTimeValue;
      cd = childs.find(prefix + "MAIN_TRIG_TIME_MIN");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lapTrigDetectionTimeVal, false);

      double lapTrigTimeOutVal = getDirectBoxElement<LaptriggerLockTime>().TimeOutValue;
      cd = childs.find(prefix + "RETRIG_LOCK");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lapTrigTimeOutVal, false);

      // With segment triggering switched off, both segment trigger times are written as 0 and not
      // as the stored values.
      bool segTrigEnabled = getDirectBoxElement<UseSegtriggerSwitch>().SegmentTrigger;
      double segTrigDetectionTimeVal = segTrigEnabled ? getDirectBoxElement<SegtriggerDetectionTime>().Time : 0.0;
      cd = childs.find(prefix + "SEG_TRIG_TIME_MIN");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, segTrigDetectionTimeVal, false);

      double segTrigTimeOutVal = segTrigEnabled ? getDirectBoxElement<SegtriggerLockTime>().TimeOutValue : 0.0;
      cd = childs.find(prefix + "SEGRETRIG_LOCK");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, segTrigTimeOutVal, false);

      // The preset lap time is rounded to two decimals before it is written.
      double lapPresetValue = (double)Conversion.round(getDirectBoxElement<LapTimePreset>().PresetValue, 2);
      cd = childs.find(prefix + "LAPTIBEST_SET");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lapPresetValue, false);

      double lapThresholdValue = getDirectBoxElement<LapTimeThreshold>().ThresholdValue;
      cd = childs.find(prefix + "LAPTIBEST_PL");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lapThresholdValue, false);

      // The predicted-lap characteristics are used only when the option is on and the device
      // provides a PredictedLaptime element; otherwise plain lap segments are written.
      if (!mUsePredictedLaptime || getDirectBoxElement<PredictedLaptime>() == null)
      {
        CreateLapSegmentCharacteristic(childs, prefix);
      }
      else
      {
        CreatePredictedLapSegmentCharacteristic(childs, prefix);
      }

      // The enum is written as its integer value, so reordering CountdownMode would change the
      // numbers sent to the device.
      double countdownMode = (int)getDirectBoxElement<CountdownMode>().Mode;
      cd = childs.find(prefix + "CNTDOWNTIME_MODE");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, countdownMode, false);

      double countdownStartTime = getDirectBoxElement<CountdownStartTime>().StartTime;
      cd = childs.find(prefix + "CNTDOWNTIME_SET");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, countdownStartTime, false);

      // cd holds SEGTIME_MODE here. The Auto branch below reuses cd for LAPSEG_AUTO, and every
      // later find reassigns it.
      cd = childs.find(prefix + "SEGTIME_MODE");

      // A mode the device cannot support leaves SEGTIME_MODE at its current value. None is not
      // listed, so it writes nothing here either.
      switch (segTimeMode.Mode)
      {
        // IsSupported is called without a label here, so an unsupported mode is skipped silently
        // and no message is logged.
        case SegmentTimingModes.IntermediateTrigger:
        case SegmentTimingModes.Distance:
        case SegmentTimingModes.GpsTrigger:

          if (IsSupported(logger, this, segTimeMode.Mode))
          {
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)segTimeMode.Mode, false);
          }

          break;

        // Auto is sent to the device as Distance mode, with LAPSEG_AUTO set to 1 when the device
        // has that parameter.
        case SegmentTimingModes.Auto:

          if (IsSupported(logger, this, SegmentTimingModes.Distance))
          {
            cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)SegmentTimingModes.Distance, false);
          }

          cd = childs.find(prefix + StrLapSegAutoName);
          cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, 1.0, false);
          break;
      }

      // The threshold level type is written as its integer enum value.
      double signalType = (int)getDirectBoxElement<SignalThresholdLevel>().ThresholdLevelType;
      cd = childs.find(prefix + "SIG_ACT_LVL");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, signalType, false);

      double lapCounterReset = getDirectBoxElement<LapCounter>().ResetValue;
      cd = childs.find(prefix + "LAP_CTR_SET");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lapCounterReset, false);

      double outingCounterReset = getDirectBoxElement<OutingCounter>().ResetValue;
      cd = childs.find(prefix + "OUT_CTR_SET");
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, outingCounterReset, false);

      // The release threshold is written only for an analogue trigger channel; digital and pin
      // triggers skip SIG_THRESHOLD.
      if (ReleaseThresholdIsUsed)
      {
        double releaseThreshold = getDirectBoxElement<ReleaseThreshold>().SignalThresholdValue;
        cd = childs.find(prefix + "SIG_THRESHOLD");
        cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, releaseThreshold, false);
      }

      // GPSTRIG_OVERWRITE and the other null-conditional finds cover parameters that some devices
      // do not have.
      cd = childs.find(prefix + StrGpsTrigOvwriteName);
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, overwriteTrackLen ? 1.0 : 0.0, false);

      // Each helper checks for itself whether its parameters apply and returns early when they do
      // not.
      InitGpsLaptrigger(logger, childs, prefix, segTimeMode);
      InitOutingIncr(childs, prefix);

      return childs;
    }

    /// <summary>
    /// Writes the GPS trigger point and GPS inputs only when the element exists and GPS lap
    /// triggering is on.
    /// </summary>
    private void InitGpsLaptrigger(Platform logger, CharacteristicDynamicList childs, string prefix, SegmentTimingMode segTimeMode)
    {
      GpsLaptrigger laptrigger = getDirectBoxElement<GpsLaptrigger>();

      if (laptrigger == null || !mUseGspLaptrigger)
      {
        return;
      }

      // Address -1 with bitmask 0 turns off the hardware trigger pin, so only the GPS position
      // triggers laps.
      CharacteristicDynamic cd = childs.find(prefix + "TRIGGERP_ADDRESS");
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, -1.0, false);

      cd = childs.find(prefix + "TRIGGERP_BITMASK");
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, 0.0, false);

      cd = childs.find(prefix + "GPS_LAPTRIG_LONG");
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, laptrigger.Longitude, false);

      cd = childs.find(prefix + "GPS_LAPTRIG_LAT");
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, laptrigger.Latitude, false);

      cd = childs.find(prefix + StrGpsLapTrigDist);
      cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, laptrigger.DetectionRange, false);

      // Latitude and longitude inputs are passed as required once GPS triggering is on; direction
      // and speed are optional.
      InitInput<GpsLatitudeSource>(this, childs, prefix, "GPS_LAT_IN", true, true);
      InitInput<GpsLongitudeSource>(this, childs, prefix, "GPS_LONG_IN", true, true);
      InitInput<GpsDirectionSource>(this, childs, prefix, "GPS_DIR_IN", false, true);
      InitInput<GpsSpeedSource>(this, childs, prefix, "GPS_SPEED_IN", false, true);

      var segTimeModeValue = segTimeMode.Mode;

      // Only GpsTrigger mode writes the GPS segment count and position mode, and only when
      // IsSupported agrees. Other modes leave both parameters untouched.
      switch (segTimeModeValue)
      {
        case SegmentTimingModes.GpsTrigger:
          if (IsSupported(logger, this, segTimeMode.Mode))
          {
            cd = childs.find(prefix + StrCntGpsSegsName);
            cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)segTimeMode.CntGpsSegments, false);

            cd = childs.find(prefix + StrUseSegGpsPosName);
            // GpsTriggerMode is narrowed to UInt16 before it is converted to double.
            cd?.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)(UInt16)segTimeMode.GpsTriggerMode, false);
          }
          break;
      }
    }

    /// <summary>
    /// The edge setting is written only if the device has OUTINCR_EDGE and an outing-increment
    /// input channel was set up.
    /// </summary>
    private void InitOutingIncr(CharacteristicDynamicList childs, string prefix)
    {
      Characteristic outIncrEdge = childs.find(prefix + "OUTINCR_EDGE");

      if (outIncrEdge == null)
      {
        return;
      }

      // If InitInput returns no channel, OUTINCR_EDGE keeps whatever value it already had.
      Channel outIncrIn = InitInput<OutIncrSource>(this, childs, prefix, "OUTINCR_IN", false, true);

      if (outIncrIn == null)
      {
        return;
      }

      OutIncrSource outIncr = getDirectBoxElement<OutIncrSource>();
      // Writes 1.0 when RisingEdge is set and 0.0 otherwise.
      outIncrEdge.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, outIncr.RisingEdge ? 1.0 : 0.0, false);
    }

    #endregion

    #region Wizard

    public override WizardMeasurementSourceBase getWizard(BoxElement be)
    {
      // Each call creates a new wizard bound to this lap trigger and the given element.
      return new WizardLapTrigger(this, be);
    }

    #endregion


    public override bool getUnitFixed()
    {
      return true;
    }

    public override short getMeasurementIndex()
    {
      Platform platform = getLoggerDevice() as Platform;

      // Returns 0 when no Platform logger is attached; otherwise the platform works out the index
      // of this source.
      return (platform == null) ? (short)0 : platform.getMeasurementIndex(this);
    }

    public override System.Drawing.Image getImageSmall2D()
    {
      return Resources.rcfl_cs_laptrigger_16px;
    }

    public override System.Drawing.Image getImageSmall3D()
    {
      return Resources.rcfl_cs_laptrigger_48px;
    }

    public override void getHTMLPropertiesRepresentation(StringBuilder htmlRepresentation, bool embedded)
    {
      // Groups printable properties by category and skips those without one. The category names
      // are not printed; grouping only keeps the rows of one category together.
      Dictionary<string, List<PropertyDescriptor>> descriptorsByCategory =
        new Dictionary<string, List<PropertyDescriptor>>();
      foreach (PropertyDescriptor descriptor in getPrintProperties())
      {
        if (descriptor.Category != null)
        {
          if (!descriptorsByCategory.ContainsKey(descriptor.Category))
          {
            descriptorsByCategory[descriptor.Category] = new List<PropertyDescriptor>();
          }
          descriptorsByCategory[descriptor.Category].Add(descriptor);
        }
      }

      htmlRepresentation.Append("<table>");
      foreach (string category in descriptorsByCategory.Keys)
      {
        foreach (PropertyDescriptor descriptor in descriptorsByCategory[category])
        {
          htmlRepresentation.AppendFormat("<tr><td>{0}</td><td> = </td><td>{1}</td></tr>{2}",
            BoxElement.getPropertyPrintName(descriptor),
            BoxElement.getPropertyValueString(descriptor, this),
            Environment.NewLine);
        }
      }

      htmlRepresentation.Append(Resources.strHTMLCloseTable);
    }

    internal override void resynchronizeChannelsFromNewECC(Platform logger)
    {
      // After the base resynchronisation, refreshes mMaxLapSegments from the new device
      // description. A null logger keeps the old value.
      base.resynchronizeChannelsFromNewECC(logger);

      if (logger != null)
      {
        string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));
        int segments = logger.getA2LCharacteristic(prefix + "LAPSEG")?.Number ?? 0;
        mMaxLapSegments = segments;
      }
    }

    /// <summary>
    /// Matches user channels to device outputs by suffix. ResynchroniseChannels then handles the
    /// unmatched ones, and the link restoration commands are appended. Both loops run backwards so
    /// that RemoveAt never shifts an index still to be visited.
    /// </summary>
    protected internal override IEnumerable<ICmd> rebuildChannels(Ecu ecu)
    {
      IList<ECC.BCOutput> ecuOutputs = GetDefinedOutputs(ecu);
      List<UserChannel> userChannels = getDirectBoxElementList<UserChannel>();

      // this removes user created channels that end up with the same suffix as a just exported computed channel
      for (int chIdx = ecuOutputs.Count - 1; chIdx >= 0; chIdx--)
      {
        // After a match, break leaves the inner loop, so each output pairs with at most one user
        // channel.
        for (int userIdx = userChannels.Count - 1; userIdx >= 0; userIdx--)
        {
          bool itsAMatch = false;

          if (userChannels[userIdx].Suffix == ecuOutputs[chIdx].Suffix)
          {
            itsAMatch = true;
          }
          else
          {
            // The suffix is tried as written, then through each suffix mapping table in turn. For
            // example, a user channel "_vfzg_dls" matches an output "_speed_dls". TryGetValue
            // leaves mappedSuffix null for unknown suffixes.
            string mappedSuffix;
            mMsiToC60SuffixDict.TryGetValue(userChannels[userIdx].Suffix, out mappedSuffix);

            if (mappedSuffix == ecuOutputs[chIdx].Suffix)
            {
              itsAMatch = true;
            }
            else
            {
              mC60ToMsiSuffixDict.TryGetValue(userChannels[userIdx].Suffix, out mappedSuffix);

              if (mappedSuffix == ecuOutputs[chIdx].Suffix)
              {
                itsAMatch = true;
              }
            }
          }

          if (itsAMatch)
          {
            // initFromA2l runs before the suffix is reassigned, so it still sees the user
            // channel's old suffix.
            userChannels[userIdx].initFromA2l();
            // The user channel takes the output's suffix and both are removed from the lists, so
            // ResynchroniseChannels never sees either of them.
            userChannels[userIdx].Suffix = ecuOutputs[chIdx].Suffix;
            userChannels.RemoveAt(userIdx);
            ecuOutputs.RemoveAt(chIdx);
            break;
          }
        }
      }

      // Concat combines the two command sequences lazily; nothing runs until a caller executes
      // them, as the wizard constructor does.
      return ResynchroniseChannels(userChannels, ecuOutputs)
      .Concat(TryRestoreChannelLinks());
    }

    /// <summary>
    /// Upgrades older projects step by step by version; changed reports whether anything was added so
    /// the project is marked as changed.
    /// </summary>
    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten,
                                                  BoxElement parentElement, bool calledFromImport)
    {
      bool changed = false;

      if (versionLastWritten <= mRCVersion1_5_0_0)
      {
        changed |= ConvertDatabaseToVersion1_5_0_0();
      }

      changed |= base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

      if (versionLastWritten <= mRCVersion2_5_1_200)
      {
        Platform platform = getLoggerDevice() as Platform;
        if (platform != null)
        {
          string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(platform, null));

          if (platform?.getA2LCharacteristic(prefix + StrGpsLapTrigDist) != null)
          {
            AddBoxElement(new GpsLaptrigger());

            changed = true;
          }

          if (platform?.getA2LCharacteristic(prefix + StrLapTimeSegPred) != null)
          {
            AddBoxElement(new PredictedLaptime());

            changed = true;
          }
        }
      }

      if (versionLastWritten <= mRCVersion2_5_1_500)
      {
        Platform platform = getLoggerDevice() as Platform;

        if (platform != null)
        {
          string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(platform, null));
          int lapSegments = platform.getA2LCharacteristic(prefix + "LAPSEG")?.Number ?? 0;
          mMaxLapSegments = lapSegments;
        }

        if (getDirectBoxElement<GpsLatitudeSource>() == null)
        {
          AddBoxElement(new GpsLatitudeSource());
          changed = true;
        }
        if (getDirectBoxElement<GpsLongitudeSource>() == null)
        {
          AddBoxElement(new GpsLongitudeSource());
          changed = true;
        }
        if (getDirectBoxElement<GpsDirectionSource>() == null)
        {
          AddBoxElement(new GpsDirectionSource());
          changed = true;
        }
        if (getDirectBoxElement<GpsSpeedSource>() == null)
        {
          AddBoxElement(new GpsSpeedSource());
          changed = true;
        }
      }

      // An OutIncrSource is added regardless of version but does not set changed.
      if (getDirectBoxElement<OutIncrSource>() == null)
      {
        AddBoxElement(new OutIncrSource());
      }

      return changed;
    }

    #region public

    [XmlAttribute]
    [Browsable(false)]
    [DefaultValue(false)]
    public bool UsePredictedLaptime
    {
      get { return mUsePredictedLaptime; }
      set { SetValue(ref mUsePredictedLaptime, value, DeviceConfigPart.SensorConfig); }
    }

    [XmlAttribute]
    [Browsable(false)]
    [DefaultValue(false)]
    public bool UseGpsLaptrigger
    {
      get { return mUseGspLaptrigger; }
      set { SetValue(ref mUseGspLaptrigger, value, DeviceConfigPart.SensorConfig); }
    }

    [XmlAttribute]
    [Browsable(false)]
    public int MaxLapSegments
    {
      get { return mMaxLapSegments; }
      set { mMaxLapSegments = value; }
    }

    [XmlAttribute]
    [Browsable(false)]
    public bool OverwriteTrackLen
    {
      get { return overwriteTrackLen; }
      set { SetValue(ref overwriteTrackLen, value, DeviceConfigPart.SensorConfig); }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool ReleaseThresholdIsUsed
    {
      get
      {
        TriggerSignalSource triggerSignalSource = getDirectBoxElement<TriggerSignalSource>();
        if (triggerSignalSource != null && triggerSignalSource.Channel != null)
        {
          // A trigger counts as digital when the channel is boolean, or when it belongs to a
          // measurement source but not to a pin channel.
          bool isPinDigit = triggerSignalSource.Channel.IsBoolean() ||
                            triggerSignalSource.Channel.getParent<MeasurementSourceBase>() != null &&
                            triggerSignalSource.Channel.getParent<PinChannelMsi>() == null;
          return !isPinDigit;
        }

        return false;
      }
    }

    public override string GetTypeDisplayName()
    {
      return Resources.strLapTrigger;
    }

    public static TracksFile InstalledTracks
    {
      get;
    }

    [Browsable(false)]
    public UserDefinedTracks Tracks
    {
      get { return tracks; }
      set { SetValue(ref tracks, value, DeviceConfigPart.SensorConfig); }
    }

    #endregion public

    /// <summary>
    /// When GPS lap triggering is on, it takes priority over the channel or pin setting.
    /// </summary>
    public SourceSignalTypes GetSourceSignalType()
    {
      if (!UseGpsLaptrigger)
      {
        TriggerSignalSource triggerSignalSource = getDirectBoxElement<TriggerSignalSource>();
        return triggerSignalSource?.Channel == null
          ? SourceSignalTypes.LapTriggerPin
          : SourceSignalTypes.Channel;
      }
      else
      {
        return SourceSignalTypes.GPSLaptriggerPin;
      }
    }

    #region private

    /// <summary>
    /// Adds each element that an old project lacks, with a fresh id, straight into mChildElements
    /// and not through AddBoxElement. Returns true if it added at least one.
    /// </summary>
    private bool ConvertDatabaseToVersion1_5_0_0()
    {
      bool result = false;

      if (this.getDirectBoxElement<SegtriggerLockTime>() == null)
      {
        TransformationItem tmp = new SegtriggerLockTime();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<SegmentTimingMode>() == null)
      {
        TransformationItem tmp = new SegmentTimingMode();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<LapSegments>() == null)
      {
        TransformationItem tmp = new LapSegments();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<CountdownMode>() == null)
      {
        TransformationItem tmp = new CountdownMode();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<CountdownStartTime>() == null)
      {
        TransformationItem tmp = new CountdownStartTime();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<LapTimeThreshold>() == null)
      {
        TransformationItem tmp = new LapTimeThreshold();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      if (this.getDirectBoxElement<LapTimePreset>() == null)
      {
        TransformationItem tmp = new LapTimePreset();
        tmp.Id = BoxElement.getNewId();
        mChildElements.Add(tmp);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Clears every LAPSEG element first, then fills in the configured distances, so segments
    /// removed since last time are written as 0. Entries beyond the array length are dropped.
    /// </summary>
    private void CreateLapSegmentCharacteristic(CharacteristicDynamicList childs,
                                                string prefix)
    {
      // The LapSegments element is dereferenced at once; only a null SegmentList, a missing LAPSEG
      // or a non-double array makes the method do nothing.
      LapSegmentListType lapSegmentList = getDirectBoxElement<LapSegments>().SegmentList;
      bool invalidValue = false;

      if (lapSegmentList != null)
      {
        Characteristic character = childs.find(prefix + "LAPSEG");
        if (character != null)
        {
          double[] values =
                       character.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as
                         double[];
          if (values != null)
          {
            for (int i = values.Length - 1; i >= 0; i--)
            {
              values[i] = 0.0;
            }

            // With a 16-element LAPSEG and segments of 100, 250 and 400, values becomes 100, 250
            // and 400 followed by thirteen zeros. A 17th configured segment would be dropped.
            for (int i = 0; i < lapSegmentList.Count; i++)
            {
              if (i >= values.Length)
              {
                break;
              }

              values[i] = lapSegmentList[i].Distance;

              // A distance that rounds to 0 m or less gives a warning, but it is still written.
              if (Conversion.round(lapSegmentList[i].Distance, 0) <= 0)
              {
                invalidValue = true;
              }
            }

            if (invalidValue)
            {
              MessageModel.AddLogMessage(LogLevel.Warning, Resources.strPrediectedLapSegmentConfigContainsZeroValues, this);
            }

            character.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, values, false);
          }
        }
      }
    }

    /// <summary>
    /// Writes segment distances to LAPSEG, segment times to LAPTIMESEG_PRED and the whole-lap time
    /// to LAPTIME_PRED, each only if the device has that parameter. One warning covers both zero
    /// distances and zero times.
    /// </summary>
    private void CreatePredictedLapSegmentCharacteristic(CharacteristicDynamicList childs,
                                                         string prefix)
    {
      PredictedLaptime predictedLapTime = getDirectBoxElement<PredictedLaptime>();
      PredLapSegmentListType lapSegmentList = predictedLapTime.SegmentList;
      bool invalidValue = false;

      if (lapSegmentList != null)
      {
        Characteristic lapSegmentsCharacteristic = childs.find(prefix + "LAPSEG");
        if (lapSegmentsCharacteristic != null)
        {
          double[] values =
                       lapSegmentsCharacteristic.ValueWP.getValues(ValueObjectFormat.Raw,
                                                                   ValueRequestType.FncValues) as double[];
          if (values != null)
          {
            for (int i = values.Length - 1; i >= 0; i--)
            {
              values[i] = 0.0;
            }

            for (int i = 0; i < lapSegmentList.Count; i++)
            {
              // The limit here is the characteristic's Number and not the array length, unlike in
              // CreateLapSegmentCharacteristic.
              if (i >= lapSegmentsCharacteristic.Number)
              {
                break;
              }

              // Distances are checked at whole-number precision, as in
              // CreateLapSegmentCharacteristic.
              values[i] = lapSegmentList[i].Distance;

              if (Conversion.round(lapSegmentList[i].Distance, 0) <= 0)
              {
                invalidValue = true;
              }
            }

            lapSegmentsCharacteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, values, false);
          }
        }

        Characteristic lapTimeSegmentsCharacteristic = childs.find(prefix + StrLapTimeSegPred);
        if (lapTimeSegmentsCharacteristic != null)
        {
          double[] values =
                       lapTimeSegmentsCharacteristic.ValueWP.getValues(ValueObjectFormat.Raw,
                                                                       ValueRequestType.FncValues) as double[];
          if (values != null)
          {
            for (int i = values.Length - 1; i >= 0; i--)
            {
              values[i] = 0.0;
            }

            for (int i = 0; i < lapSegmentList.Count; i++)
            {
              if (i >= lapTimeSegmentsCharacteristic.Number)
              {
                break;
              }

              // A time of 0.0004 rounds to 0 at three decimals and triggers the warning; a time of
              // 0.002 does not.
              values[i] = lapSegmentList[i].Time;

              // Segment times are checked at millisecond precision, and only while predicted lap
              // time is in use.
              if (mUsePredictedLaptime &&
                  Conversion.round(lapSegmentList[i].Time, 3) <= 0)
              {
                invalidValue = true;
              }
            }

            lapTimeSegmentsCharacteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, values, false);
          }
        }

        if (invalidValue)
        {
          MessageModel.AddLogMessage(LogLevel.Warning, Resources.strPrediectedLapSegmentConfigContainsZeroValues, this);
        }

        // The whole-lap time is written as it is, without the zero check used for the segments.
        Characteristic entireLapTimeCharacteristic = childs.find(prefix + "LAPTIME_PRED");
        if (entireLapTimeCharacteristic != null)
        {
          entireLapTimeCharacteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues,
                                                        predictedLapTime.EntireLapTime, false);
        }
      }
    }

    #endregion private

    #region Device tracks

    public MemoryStream BuildDeviceTracksFile()
    {
      // Returns null when there are no installed and no user tracks, so no device track file gets
      // written.
      if (InstalledTracks.BaseTracks.Tracks.Count == 0 && tracks.Tracks.Count == 0)
      {
        return null;
      }

      // Only user tracks are added here. The installed tracks and the deactivated ids go to
      // SerializeTo separately.
      List<TracksFile.Track> deviceTracks = new List<TracksFile.Track>();
      // User tracks are numbered after the highest installed track id, one per list entry,
      // counting deactivated tracks as well, so ids stay the same when a track is switched off.
      // With a max installed id of 120 and three user tracks, they get 121, 122 and 123.
      int trackId = InstalledTracks.BaseTracks.GetMaxTrackId();
      foreach (Track track in tracks.Tracks)
      {
        ++trackId;

        if (!track.IsDeactivated)
        {
          deviceTracks.Add(new TracksFile.Track
          {
            name = track.Name,
            latitude = track.Latitude,
            longitude = track.Longitude,
            tracklen = track.Length,
            trackId = trackId,
          });
        }
      }

      return TracksFile.SerializeTo(InstalledTracks, tracks.DeactivatedIds, deviceTracks);
    }

    public Dictionary<long, string> GetAllDefinedTracks()
    {
      // Maps each active track id to its name: installed tracks whose id is not in DeactivatedIds,
      // then active user tracks.
      Dictionary<long, string> allTracks = new Dictionary<long, string>();

      foreach (TracksFile.Track track in InstalledTracks.BaseTracks.Tracks)
      {
        if (!tracks.DeactivatedIds.Contains(track.trackId))
        {
          // The indexer is used here, so a repeated installed id keeps the last name instead of
          // throwing.
          allTracks[track.trackId] = track.name;
        }
      }

      // Ids must be numbered exactly as in BuildDeviceTracksFile so the names listed here match
      // the ids written to the device.
      int trackId = InstalledTracks.BaseTracks.GetMaxTrackId();
      foreach (Track track in tracks.Tracks)
      {
        ++trackId;

        if (!track.IsDeactivated)
        {
          // Add throws if a user track id equals an installed id; that cannot happen because
          // numbering starts above the installed maximum.
          allTracks.Add(trackId, track.Name);
        }
      }

      return allTracks;
    }

    #endregion Device tracks

    #region Ecu Macros

    /// <summary>
    /// Each macro method asks the device to run the named macro through startMacro and returns that
    /// call's result.
    /// </summary>
    public bool ResetLapCounter()
    {
      return startMacro("MACRO_LAP_SET");
    }

    public bool ResetOutingCounter()
    {
      return startMacro("MACRO_OUT_SET");
    }

    public bool ResetLapDistance()
    {
      return startMacro("MACRO_LAPDIST_SET");
    }

    public bool ExecuteLaptriggerManually()
    {
      return startMacro("MACRO_LAPTRG_SET");
    }

    public bool ResetBestLaptime()
    {
      return startMacro("MACRO_LAPTIBEST_SET");
    }

    public bool ResetSegmentAndBestLaptimes()
    {
      return startMacro("MACRO_SEGTIME_SET");
    }

    #endregion Ecu Macros

    /// <summary>
    /// Checks whether a segment timing mode can be used with the given device and lap trigger; when
    /// userLabel is given, one "- " line per missing requirement is appended and the final line
    /// break is trimmed.
    /// </summary>
    public static bool IsSupported(Platform configDevice, LapTrigger lapTrigger,
                                   SegmentTimingModes mode, StringBuilder userLabel = null)
    {
      // Starts as true, so IntermediateTrigger and None are always reported as supported and add
      // no label lines.
      bool supported = true;
      // The evaluation module is always 8 for a lap trigger, so passing null for logger and pin
      // still gives the right prefix.
      string prefix = MeasurementSourceBase.getPrefix(lapTrigger.getEvaluationModule(null, null));
      switch (mode)
      {
        case SegmentTimingModes.Distance:
          // Distance mode needs only a speed input channel; it does not check the device for any
          // parameter.
          supported =
            lapTrigger.getDirectBoxElement<TriggerSpeedSource>()?.Channel != null;
          if (supported || userLabel == null) break;
          userLabel.AppendLine("- " + Resources.strSegTimeModeMissingSpeedInput);
          break;

        case SegmentTimingModes.Auto:
          bool hasSpeedInput = lapTrigger.getDirectBoxElement<TriggerSpeedSource>()?.Channel != null;
          // Auto mode needs both a speed input and LAPSEG_AUTO on the device. The device line is
          // appended before the speed line when both are missing.
          bool hasDeviceSupport = configDevice?.getA2LCharacteristic(prefix + StrLapSegAutoName) != null;
          supported =
            hasSpeedInput &&
            hasDeviceSupport;
          if (supported || userLabel == null) break;

          if (!hasDeviceSupport)
          {
            userLabel.AppendLine("- " + String.Format(Resources.strSegTimeModeMissingDevice,
                                                      configDevice.Name));
          }
          if (!hasSpeedInput)
          {
            userLabel.AppendLine("- " + Resources.strSegTimeModeMissingSpeedInput);
          }
          break;

        case SegmentTimingModes.GpsTrigger:
          // GpsTrigger needs a GPS trigger source among the device's computed channels and the
          // CNT_GPS_SEGMENTS parameter. Only one line is appended: the missing GPS source if there
          // is none, otherwise the missing device parameter.
          GPSTriggerSource gpsSource = GetGpsTrigger(configDevice);
          supported =
            gpsSource != null &&
            configDevice?.getA2LCharacteristic(prefix + StrCntGpsSegsName) != null;

          if (supported || userLabel == null) break;
          userLabel.AppendLine("- " +
            (gpsSource == null
              ? String.Format(Resources.strSegTimeModeMissingGPSTrigger, configDevice.Name)
              : String.Format(Resources.strSegTimeModeMissingDevice, configDevice.Name)));
          break;

        case SegmentTimingModes.IntermediateTrigger:
        case SegmentTimingModes.None:
          break;

        // Any mode not listed above throws, so a new SegmentTimingModes value must get its own
        // case here.
        default:
          throw new NotSupportedException(mode.ToString());
      }

      // AppendLine ends with Environment.NewLine, which is two characters on Windows, so the last
      // two characters are removed to drop the trailing line break.
      if (userLabel?.Length > 1)
      {
        userLabel.Remove(userLabel.Length - 2, 2);
      }

      return supported;
    }

    public static GPSTriggerSource GetGpsTrigger(Platform configDevice)
    {
      // Looks the source up under the device's ComputedChannelsContainer. The result is null if
      // the device, the container or the source is absent.
      var gpsSource = configDevice?.getDirectBoxElement<ComputedChannelsContainer>()?
                                   .getDirectBoxElement<GPSTriggerSource>();
      return gpsSource;
    }

    public override bool IsConfigurable(bool addLogMsg = false, bool includeDisabled = false)
    {
      // Only a pin-driven lap trigger is checked further; channel and GPS triggers keep the base
      // answer, and a false base answer is returned unchanged.
      bool result = base.IsConfigurable(addLogMsg, includeDisabled);

      if (result)
      {
        SourceSignalTypes sourceType = GetSourceSignalType();

        if (sourceType == SourceSignalTypes.LapTriggerPin)
        {
          string logMsg = null;
          // If ConfigDevice is not a PlatformLoggerPPM2, the ?? makes result false and a
          // pin-driven lap trigger counts as not configurable.
          result = !(ConfigDevice as PlatformLoggerPPM2)?.IsLapTriggerPinDisabled(out logMsg) ?? false;

          // On a PlatformLoggerPPM2, result is true only when IsLapTriggerPinDisabled returns
          // false. The skip message uses the logMsg that call returned, and logMsg stays null for
          // other devices.
          if (addLogMsg && !result)
          {
            MessageModel.AddLogMessage(LogLevel.Message,
                                       string.Format(Resources.strSkippedLaptrigger, logMsg), this);
          }
        }
      }

      return result;
    }

    public override T Accept<T>(IImportVisitor<T> visitor)
    {
      // The visitor's overload for LapTrigger handles the import, through double dispatch.
      return visitor.Visit(this);
    }
  }
}
