/*
 * Shows the settings of an analog pin read in dual mode. After the base graph is set up, it looks
 * up the pin's pull-up, dual input, electrical gain and electrical offset elements and writes
 * their values into read-only labels. updateProps refills the labels, shows the sensor panel only
 * when a sensitivity is present, and then hands over to the base class. Dispose drops the
 * looked-up element references before releasing the designer components.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using ZedGraph;


namespace RaceCon.GuiLayer
{
  public sealed partial class AnalogDualPinCtrl : AnalogPinCtrl
  {
    /// <summary>
    /// Set in initGraph; updateProps reads all three, so initGraph must have run first.
    /// </summary>
    private InputDual mInputDual;
    private ElectricalGainBase mElectricalGain;
    private ElectricalOffsetBase mElectricalOffset;

    public AnalogDualPinCtrl()
    {
      InitializeComponent();
    }

    protected override void OnLoad( EventArgs e )
    {
      base.OnLoad( e );
      mInitialized = true;
    }

    protected override void initGraph()
    {
      base.initGraph();

      // find special workers
      mPullup = mPin.getDirectBoxElement<PinPullUp>();
      mInputDual = mPin.getDirectBoxElement<InputDual>();
      mElectricalGain = mPin.getDirectBoxElement<ElectricalGainBase>();
      mElectricalOffset = mPin.getDirectBoxElement<ElectricalOffsetBase>();

      // Runs after the lookups so the labels show the elements just found.
      updateProps();
    }

    protected override void updateProps()
    {
      // my props
      lblPullupValue.Text = EnumDesc.GetDescription( mPullup.Value );
      lblInputTypeValue.Text = EnumDesc.GetDescription( mInputDual.SignalType );
      lblElectricalGainValue.Text = mElectricalGain.getGainStr();
      lblElectricalOffsetValue.Text = mElectricalOffset.getOffsetStr();

      if( mSensitivity != null )
      {
        pnlSensorSettings.Visible = true;
        // With sensitivity 2.5 and unit "bar" the text is "2.50 ", then the configured millivolt
        // unit, then "/bar". A unit of "none" drops both the slash and the unit.
        lblSensitivityValue.Text = string.Format( "{0:F2} {1}{2}{3}",
                                                  (float)mSensitivity.SensitivityValue,
                                                  RcSettings.Default.strDefUnitmV,
                                                  "none" == mPhysicalChannel.Unit ? string.Empty : "/",
                                                  "none" == mPhysicalChannel.Unit ? string.Empty : mPhysicalChannel.Unit
                                                  );
        // The offset is printed with default formatting, unlike the two-decimal sensitivity.
        lblOffsetValue.Text = string.Format( "{0} mV", mOffset.OffsetValue );
      }
      else
      {
        pnlSensorSettings.Visible = false;
      }

      base.updateProps();
    }

    protected override void Dispose( bool disposing )
    {
      // The references are cleared before base.Dispose runs.
      mInputDual = null;
      mElectricalGain = null;
      mElectricalOffset = null;

      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }
  }
}
