/*
 * Builds a fixed catalogue of measurement-source templates for a tool box and hands out the icons
 * used to draw them. The constructor creates four categories, fills each through
 * AddMeasurementSourceToCategory, sorts all but the sensor category, and finally stores them in
 * the inherited root. Each template is paired with an image index that counts into the two icon
 * arrays, which list the same pictures at 48 and 16 pixel sizes in the same order.
 */
using System;
using System.Collections.Generic;

using RaceCon.Model;
using System.Drawing;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
  public sealed class MeasurementSourceTBProvider : ToolDataProvider
  {
    /// <summary>
    /// Order matters: the indexes passed in the constructor count into this array and mSmallImages
    /// alike, e.g. index 2 picks the bosch sensor pictures and 14 the GPS ones, so an entry added
    /// or moved here must be mirrored in the other array and in those indexes.
    /// </summary>
    private static readonly Image[] mLargeImages = 
      new Image[] 
      {
        App.Properties.Resources.sensor_analog_48,
        App.Properties.Resources.sensor_digital_48,
        App.Properties.Resources.sensor_bosch_48,
        App.Properties.Resources.rcfl_cs_fuel_48px,
        App.Properties.Resources.rcfl_cs_speed_48px,
        App.Properties.Resources.rcfl_cs_laptrigger_48px,
        App.Properties.Resources.rcfl_cs_hysteresis_48px,
        App.Properties.Resources.rcfl_cs_adjustch_48px,
        App.Properties.Resources.rcfl_cs_sensoffset_48px,
        App.Properties.Resources.rcfl_cs_pwmout_48px,
        App.Properties.Resources.rcfl_cs_geartable_48px,
        App.Properties.Resources.rcfl_cs_carcurve_48px,
        App.Properties.Resources.display_switch_48px,
        App.Properties.Resources.rcfl_cs_timer_48px,
        App.Properties.Resources.rcfl_cs_gps_48px
      };
    
    private static readonly Image[] mSmallImages = 
      new Image[] 
      {
        App.Properties.Resources.sensor_analog_16,
        App.Properties.Resources.sensor_digital_16,
        App.Properties.Resources.sensor_bosch_16,
        App.Properties.Resources.rcfl_cs_fuel_16px,
        App.Properties.Resources.rcfl_cs_speed_16px,
        App.Properties.Resources.rcfl_cs_laptrigger_16px,
        App.Properties.Resources.rcfl_cs_hysteresis_16px,
        App.Properties.Resources.rcfl_cs_adjustch_16px,
        App.Properties.Resources.rcfl_cs_sensoffset_16px,
        App.Properties.Resources.rcfl_cs_pwmout_16px,
        App.Properties.Resources.rcfl_cs_geartable_16px,
        App.Properties.Resources.rcfl_cs_carcurve_16px,
        App.Properties.Resources.display_switch_16px,
        App.Properties.Resources.rcfl_cs_timer_16px,
        App.Properties.Resources.rcfl_cs_gps_16px
      };

    public override string Name
    {
      get
      {
        return App.Properties.Resources.strProviderMeasurementSources;
      }
    }

    /// <summary>
    /// The shared static array itself is returned, so a caller that changes its entries changes
    /// them for every provider instance.
    /// </summary>
    public override Image[] getSmallTypeIcons()
    {
      return mSmallImages;
    }

    public override Image[] getLargeTypeIcons()
    {
      return mLargeImages;
    }
    
    public MeasurementSourceTBProvider()
    {
      var categories = new List<ToolDataCategory>();
      // This category is never sorted, so its two wizards keep the order they are added in: the
      // Bosch wizard first, then the custom sensor.
      var category = new ToolDataCategory("Sensors", false);
      category.Opened = true;

      categories.Add(category);

      // The PinType flags joined with | name the pin kinds a source accepts; the Bosch wizard also
      // takes Digital pins, which the custom sensor does not.
      AddMeasurementSourceToCategory(
        new IxdalinSensorSource(PinType.Analog | PinType.AnalogDual | PinType.Digital | PinType.Frequency | PinType.LVDT, "Bosch Wizard", "Wizard for selecting a Bosch sensor."),
        2, category);
      AddMeasurementSourceToCategory(
        new CustomSensorSource(PinType.Analog | PinType.AnalogDual | PinType.Frequency | PinType.LVDT, "Customized Sensor", "Wizard for creating a custom sensor."),
        0, category);

      category = new ToolDataCategory("Analog sources", false);
      // Each later category gets a new item list before anything is added, because
      // AddMeasurementSourceToCategory appends straight to category.ToolDataItems.
      category.ToolDataItems = new List<ToolDataItem>();
      category.Opened = true;

      categories.Add(category);
      AddMeasurementSourceToCategory(
        new MultipointAdjSource(PinType.Analog | PinType.AnalogDual | PinType.LVDT,
          App.Properties.Resources.strMpAdjustment, App.Properties.Resources.strMpAdjustmentDesc), 
        0, category);
      AddMeasurementSourceToCategory(
        new SensOffsetSource((PinType.Analog | PinType.AnalogDual | PinType.LVDT), 
          App.Properties.Resources.strSensOffset, App.Properties.Resources.strSensOffsetDesc), 
        0, category);
      AddMeasurementSourceToCategory(
        new CharCurveSource(PinType.Analog | PinType.AnalogDual | PinType.LVDT, 
          App.Properties.Resources.strCharCurve, App.Properties.Resources.strCharCurveDesc), 
        0, category);

      // Sorting uses ToolDataItem's own comparison, so the shown order follows that comparison and
      // not the order of the calls above.
      category.ToolDataItems.Sort();

      category = new ToolDataCategory("Frequency sources", false);
      category.ToolDataItems = new List<ToolDataItem>();
      category.Opened = true;

      categories.Add(category);
      AddMeasurementSourceToCategory(
        new RevolutionSource(PinType.Frequency, App.Properties.Resources.strRevolution, App.Properties.Resources.strRevolutionDesc), 
        1, category);
      AddMeasurementSourceToCategory(
        new VelocitySource(PinType.Frequency, App.Properties.Resources.strVelocity, App.Properties.Resources.strVelocityDesc), 
        1, category);
      // The char-curve source appears in two categories: with analog pin types and image 0 under
      // analog sources, and with Frequency pins and image 1 here.
      AddMeasurementSourceToCategory(
        new CharCurveSource(PinType.Frequency, App.Properties.Resources.strCharCurve, App.Properties.Resources.strCharCurveDesc), 
        1, category);

      category.ToolDataItems.Sort();

      category = new ToolDataCategory("Computed sources", false);
      category.ToolDataItems = new List<ToolDataItem>();
      category.Opened = true;

      categories.Add(category);

      // Only the PWM output among the computed sources is tied to a pin type, PinType.PWMOut; the
      // image indexes here run from 3 to 14, one per source, picking each source's own icon.
      AddMeasurementSourceToCategory(
        new LapTrigger(App.Properties.Resources.strLapTrigger, App.Properties.Resources.strLapTriggerDesc), 
        5, category);
      AddMeasurementSourceToCategory(
        new SpeedCalculated(App.Properties.Resources.strSpeedCalc, App.Properties.Resources.strSpeedCalcDesc), 
        4, category);
      AddMeasurementSourceToCategory(
        new FuelConsumption(App.Properties.Resources.strFuelConsumption, App.Properties.Resources.strFuelConsumptionDesc), 
        3, category);
      AddMeasurementSourceToCategory(
        new PWMOutSource(PinType.PWMOut, App.Properties.Resources.strPWMOut, App.Properties.Resources.strPWMOutDesc),
        9, category);
      AddMeasurementSourceToCategory(
        new ComputedCharCurveSource(App.Properties.Resources.strCharCurve, App.Properties.Resources.strCharCurveDesc), 
        11, category);
      AddMeasurementSourceToCategory(
        new ComputedSensOffsetSource(App.Properties.Resources.strSensOffset, App.Properties.Resources.strSensOffsetDesc), 
        8, category);
      AddMeasurementSourceToCategory(
        new PLGroupAdjustmentChannelSource(App.Properties.Resources.strAdjustmentChannel, App.Properties.Resources.strAdjustmentChannelDesc), 
        7, category);
      AddMeasurementSourceToCategory(
        new HysteresisSource(App.Properties.Resources.strHysteresisSource, App.Properties.Resources.strHysteresisSourceDesc), 
        6, category);
      AddMeasurementSourceToCategory(
        new GearLookupSource(App.Properties.Resources.strGearLookup, App.Properties.Resources.strGearLookupDesc), 
        10, category);
      AddMeasurementSourceToCategory(
        new DisplaySwitchSource(App.Properties.Resources.strDisplaySwitchSource, App.Properties.Resources.strDisplaySwitchSourceDescr),
        12, category);
      AddMeasurementSourceToCategory(
        new TimerSource(App.Properties.Resources.strTimer, App.Properties.Resources.strTimerDesc),
        13, category);
      AddMeasurementSourceToCategory(
        new GPSTriggerSource(App.Properties.Resources.strGPSTrigger, App.Properties.Resources.strGPSDesc),
        14, category);
      category.ToolDataItems.Sort();

      // The root is assigned once, after every category has been filled and sorted.
      mToolDataRoot = new ToolDataRoot() { ToolDataCategories = categories };
    }

    private void AddMeasurementSourceToCategory(MeasurementSourceBase source, int imageIndex, ToolDataCategory category)
    {
      // A null source is skipped without error, so nothing is added for it.
      if (source == null)
      {
        return;
      }
      source.Id = sId.Empty;
      // Set the name of the channels
      source.SensorTemplate = source.Name;
      // The item is labelled with the source's name and carries the given image index into the
      // icon arrays.
      category.ToolDataItems.Add(new ToolDataItem(source, source.Name, imageIndex, null, false));
    }
  }
}
