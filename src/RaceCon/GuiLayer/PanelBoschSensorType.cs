/*
 * Wizard page that shows the chosen sensor's category, family, order number and picture, and lets
 * the user pick which measurement source to build from it. The constructor fills the list with
 * analog and/or frequency entries, depending on the pin's type. Each ImageItem carries the next
 * panel's type name (Tag), the wizard data type (Tag2) and the source type (Tag3); the frequency
 * curve entry also carries a pin type (Tag4). Selecting an entry sets the navigation target and
 * the frequency flag. IsInputValid asks the platform whether it can take a source of that type,
 * and BeforePanelLeave swaps the wizard data to the matching type and seeds curve defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
  internal partial class PanelBoschSensorType : PanelWizardBase
  {
    /// <summary>
    /// Set only at the end of the constructor, so selection events raised while the list is being
    /// filled are ignored.
    /// </summary>
    private readonly bool mInitialized;
    /// <summary>
    /// Taken from Tag4 of the selected entry and read in BeforePanelLeave to choose between Hz and
    /// mV defaults.
    /// </summary>
    private bool mIsFrequencyType;

    //======================================================================
    /// <summary>
    /// Shows the page for selecting the sensor (want to know).
    /// </summary>
    public PanelBoschSensorType(WizardController controller)
    {
      InitializeComponent();

      // The controller's wizard data is expected to be a SensorWizardData; its Pin decides which
      // entries are offered.
      SensorWizardData wizardData = controller.WizardData as SensorWizardData;
      Pin dataItem = wizardData.Pin;

      lstSensorTypes.Items.Clear();

      // With no pin, all six entries are listed; a pin flagged only Frequency gets just the three
      // frequency entries.
      if (null == dataItem || (dataItem.Type & (PinType.Analog | PinType.Voltage | PinType.Current)) > 0)
      {
        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Analog]\t\t" + App.Properties.Resources.strCharCurve,
          new Image[] { App.Properties.Resources.sensor_analog_16 },
          typeof(PanelCharCurveSource).ToString(),
          typeof(CharCurveSourceWizardData),
          typeof(CharCurveSource)));

        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Analog]\t\t" + App.Properties.Resources.strMpAdjustment,
          new Image[] { App.Properties.Resources.sensor_analog_16 },
          typeof(PanelMultiPointAdjSource).ToString(),
          typeof(MultipointAdjSourceWizardData),
          typeof(MultipointAdjSource)));

        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Analog]\t\t" + App.Properties.Resources.strSensOffset,
          new Image[] { App.Properties.Resources.sensor_analog_16 },
          typeof(PanelSensOffsetSource).ToString(),
          typeof(SensOffsetSourceWizardData),
          typeof(SensOffsetSource)));
      }

      if (null == dataItem || (dataItem.Type & PinType.Frequency) > 0)
      {
        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Frequency]\t" + App.Properties.Resources.strRevolution,
          new Image[] { App.Properties.Resources.sensor_digital_16 },
          typeof(PanelRevolutionSource).ToString(),
          typeof(RevolutionSourceWizardData),
          typeof(RevolutionSource)));

        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Frequency]\t" + App.Properties.Resources.strVelocity,
          new Image[] { App.Properties.Resources.sensor_digital_16 },
          typeof(PanelVelocitySource).ToString(),
          typeof(VelocitySourceWizardData),
          typeof(VelocitySource)));

        // Uses the same panel, data and source types as the analog curve entry; the extra
        // PinType.Frequency becomes Tag4, which switches the curve defaults to Hz with a maximum
        // of 10000.
        lstSensorTypes.Items.Add(
          new ImageItem(
          "[Frequency]\t" + App.Properties.Resources.strCharCurve,
          new Image[] { App.Properties.Resources.sensor_digital_16 },
          typeof(PanelCharCurveSource).ToString(),
          typeof(CharCurveSourceWizardData),
          typeof(CharCurveSource),
          PinType.Frequency));

      }

      mInitialized = true;
    } // PanelBoschSensorType

    //======================================================================
    #region PanelWizardBase overrides

    //======================================================================
    public override void InitPanel()
    {
      base.InitPanel();

      // Requires the IxdalinSensor to be set on the wizard data before this page is shown.
      SensorWizardData wizardData = WizardData as SensorWizardData;
      IxdalinSensor boschSensor = wizardData.IxdalinSensor;

      txtSensorCategory.Text = boschSensor.Category.Name;
      txtSensorGroup.Text = boschSensor.Family.Name;
      txtBNumber.Text = boschSensor.BNumber;
      picPreviewImage.Image = boschSensor.Family.Picture;
    }
    
    // InitPanel
    //======================================================================
    public override bool IsInputValid(LeaveAction action)
    {
      // Going back needs no selection and no platform check.
      if (LeaveAction.MoveBack == action)
      {
        return true;
      }
      else if (lstSensorTypes.SelectedItem == null)
      {
        msrErrorProvider1.SetError(lstSensorTypes, "Please select a sensor source before you continue.");
        return false;
      }
      else if (LeaveAction.MoveNext == action)
      {
        // Will be added to device via CanAddSensors()
        Platform platform = SensorWizardData.Device as Platform;
        // Tag3 holds the source type; a throwaway instance is built with its parameterless
        // constructor only to ask the platform whether such a source would fit, and it is not
        // kept.
        Type tagType = (lstSensorTypes.SelectedItem as ImageItem).Tag3 as Type;

        MeasurementSourceBase measurementSourceSample = Activator.CreateInstance(tagType) as MeasurementSourceBase;

        if (!platform.CanAddSensors(new BoxElement[] { measurementSourceSample }, false, true))
        {
          return false;
        }
      }

      return true;
    }


    // IsInputValid
    //======================================================================
    public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
    {
      // Rebuilds a plain SensorWizardData from the current one, so data of a derived source type
      // chosen earlier is replaced.
      if (LeaveAction.MoveBack == action)
      {
        // new Wizard Data necessary
        SensorWizardData = new SensorWizardData(SensorWizardData);
      }
      else if (LeaveAction.MoveNext == action)
      {
        // is there a new Sensor source selected?
        Type sourceType = (lstSensorTypes.SelectedItem as ImageItem).Tag2 as Type;
        // When the data already has the selected type, e.g. after coming back to this page and
        // keeping the same choice, the existing object is kept; otherwise a new one is built from
        // the current data.
        if (SensorWizardData.GetType() != sourceType)
        {
          SensorWizardData = Activator.CreateInstance(sourceType, SensorWizardData) as SensorWizardData;
        }

        // specific init for charcurvesource
        if (SensorWizardData is CharCurveSourceWizardData)
        {
          CharCurveSourceWizardData charCurveWizardData = SensorWizardData as CharCurveSourceWizardData;

          // Frequency curves get Hz with a 0–10000 range; analog curves get mV with a 0–5000
          // range.
          if (mIsFrequencyType)
          {              
            charCurveWizardData.XAxisUnit = RaceCon.Common.XAxisUnits.Hz.GetDescription();
            charCurveWizardData.Max = 10000;
          }
          else
          {
            charCurveWizardData.XAxisUnit = RaceCon.Common.XAxisUnits.mV.GetDescription(); 
            charCurveWizardData.Max = 5000;
          }
          charCurveWizardData.Min = 0;

          // now that min and max are correct, we can initialize the sampling point list
          var samplingPointList = charCurveWizardData.SamplingPointList;
          // Any earlier points are discarded on every forward move; an analog curve starts as
          // (0,0) and (5000,5000), a straight line from Min to Max.
          samplingPointList.Clear();
          samplingPointList.Add(new RaceCon.Common.SamplingPoint(charCurveWizardData.Min, charCurveWizardData.Min));
          samplingPointList.Add(new RaceCon.Common.SamplingPoint(charCurveWizardData.Max, charCurveWizardData.Max));
        }
      }
    }

    // BeforePanelLeave
    //======================================================================
    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      // Preselects the first entry once the page is placed in a parent, so Next is usable without
      // a click.
      if (null != Parent && lstSensorTypes.Items.Count > 0 && lstSensorTypes.SelectedIndex == -1)
      {
        lstSensorTypes.SelectedIndex = 0;
      }
    }

    #endregion PanelWizardBase overrides


    private void lstSensorTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!mInitialized)
        return;

      // Stays empty when the selection is cleared, which leaves no next page.
      string nextTarget = string.Empty;

      if (lstSensorTypes.SelectedItem != null)
      {
        msrErrorProvider1.SetError(lstSensorTypes, string.Empty);
        nextTarget = (lstSensorTypes.SelectedItem as ImageItem).Tag.ToString();

        object tag4 = (lstSensorTypes.SelectedItem as ImageItem).Tag4;
        // Only the frequency curve entry has a Tag4, so every other choice resets the flag to
        // false.
        mIsFrequencyType = tag4 != null && tag4 is PinType && (PinType)tag4 == PinType.Frequency;
      }

      NavigateNextTarget = nextTarget;
      UpdateNavigation();
    }

    private void picPreviewImage_Paint(object sender, PaintEventArgs e)
    {
      // With no family picture, draws a centered, wrapped gray placeholder text in the preview
      // box.
      if (picPreviewImage.Image == null)
      {
        TextRenderer.DrawText
        (
          e.Graphics,
          App.Properties.Resources.strNoPreviewAvailable, 
          this.Font,
          picPreviewImage.ClientRectangle,
          SystemColors.GrayText,
          TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak
        );
      }
    }

    /// <summary>
    /// Typed view of WizardData; reads null when the wizard data is not a SensorWizardData.
    /// </summary>
    internal SensorWizardData SensorWizardData
    {
      get { return this.WizardData as SensorWizardData; }
      set { this.WizardData = value; }
    }
  }
} // end namespace
