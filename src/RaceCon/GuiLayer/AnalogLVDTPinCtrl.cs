/*
 * Shows the settings of an LVDT analog pin. After the base graph is set up, it looks up the pin's
 * LVDT properties and fills the frequency, primary voltage, sensitivity and offset labels. The
 * sensor panel is shown only when a sensitivity exists. After the base update, it is moved into
 * the adjustment panel's place when the adjustment offset switch is hidden.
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
  public sealed partial class AnalogLVDTPinCtrl : AnalogPinCtrl
  {
    private LVDTProps mLVDTProps;

    public AnalogLVDTPinCtrl()
    {
      InitializeComponent();
    }

    protected override void OnLoad( EventArgs e )
    {
      base.OnLoad( e );

      // In the designer, mInitialized stays false.
      if( DesignMode )
        return;

      mInitialized = true;
    }

    protected override void initGraph()
    {
      base.initGraph();

      // find special workers
      mLVDTProps = mPin.getDirectBoxElement<LVDTProps>();

      updateProps();
    }

    protected override void updateProps()
    {
      // my props
      pnlPinSettings.Visible = true;
      // Without LVDT properties, the frequency and voltage labels keep their previous text.
      if( null != mLVDTProps )
      {
        lblFrequencyValue.Text = EnumDesc.GetDescription( mLVDTProps.Freq );
        lblVoltageValue.Text = EnumDesc.GetDescription( mLVDTProps.Voltage );
      }

      if( mSensitivity != null )
      {
        pnlSensorSettings.Visible = true;
        // Sensitivity 1.23456 with unit "mm" gives "1.235 mV/mm", and an offset of 12.34 gives
        // "12.3 mV".
        lblSensitivityValue.Text = string.Format( "{0:F3} {1}{2}{3}",
                                                  (float)mSensitivity.SensitivityValue,
                                                  "mV",
                                                  "none" == mPhysicalChannel.Unit ? string.Empty : "/",
                                                  "none" == mPhysicalChannel.Unit ? string.Empty : mPhysicalChannel.Unit
                                                  );
        lblOffsetValue.Text = string.Format( "{0:F1} mV", mOffset.OffsetValue );
      }
      else
      {
        pnlSensorSettings.Visible = false;
      }

      // The relocation check below reads the adjustment switch after this call, so the panel is
      // moved only once the base update has run.
      base.updateProps();

      // i know about our internal data - lot of logic goes into this call
      if( !mAdjustmentOffsetSwitch.VisibleInPinToChannel )
        pnlSensorSettings.Location = pnlAdjustment.Location;
    }

    protected override void Dispose( bool disposing )
    {
      mLVDTProps = null;
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
  }
}
