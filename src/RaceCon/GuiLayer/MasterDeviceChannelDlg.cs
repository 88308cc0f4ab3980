/*
 * Lets the user configure one or more channels of a master device. The channels fill a sorted list
 * whose selection drives a property grid, a combo box offers the measurement rates available for
 * them, and a check box turns a timeout with its default value on or off. The constructor seeds
 * every control from the first channel, turning stored raw timeout and default values into
 * physical ones through the A2L conversion methods of two platform characteristics. The public
 * properties read the controls back, convert physical input to raw values, and return sentinel
 * maxima while the timeout is off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using NORREFEN.A2L;


namespace RaceCon.GuiLayer
{
  internal sealed partial class MasterDeviceChannelDlg : DialogForm
  {

    private MasterDeviceChannelDlg()
    {
      InitializeComponent();
    }

    /// <summary>
    /// channels must hold at least one entry, because the device, rate, unit and timeout settings
    /// all come from channels[0]; an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    public MasterDeviceChannelDlg(List<ChannelMasterDevice> channels)
      : this()
    {
      mMasterDevice = (MasterDeviceBase)channels[0].getDevice();
      this.Text = String.Format(App.Properties.Resources.strConfigureChannels, mMasterDevice.Name);
      this.HeaderImage = mMasterDevice.getImageSmall3D();

      mPropGrid = new FilteredPropertyGrid();
      mPropGrid.Dock = DockStyle.Fill;
      pnlProperties.Controls.Add(mPropGrid);
      
      RenderManager.Instance.ApplyDefaultRenderer(this, true);
      
      mChannels = channels;
      lbChannels.BeginUpdate();
      lbChannels.Items.AddRange(mChannels.ToArray());
      lbChannels.EndUpdate();

      cmbGrid.Items.AddRange(MeasuredSource.getAvailableMeasurementShortRates(mChannels.ToArray()).ToArray());
      // Setting the index raises lbChannels_SelectedIndexChanged, which fills mPropGrid, so the
      // grid must already exist. The list box is sorted, so index 0 need not be mChannels[0].
      lbChannels.SelectedIndex = 0;

      var firstChannel = mChannels[0];

      if (cmbGrid.Items.Count > 0)
      {
        cmbGrid.SelectedItem = firstChannel.RateStr;
      }
      else
      {
        cmbGrid.Enabled = false;
      }

      // Several channels may not share one unit, so the label stays empty for them.
      lblDefaultValueUnit.Text = (mChannels.Count == 1) ? firstChannel.Unit : String.Empty;

      // Both lookups must come before TimeOut and DefaultValue are read below, since those getters
      // use these characteristics once the box is checked.
      mChrCHNDefault = platform.ChildElements.find<CharacteristicECU>(mMasterDevice.DefaultCharName, true);
      mChrCHNTimeout = platform.ChildElements.find<CharacteristicECU>(mMasterDevice.TimeoutCharName, true);

      cbUseTimeout.Checked = firstChannel.UseTimeout;

      // With the box unchecked TimeOut returns uint.MaxValue, so the field starts at 1000, ready
      // for when the user turns the timeout on.
      if (TimeOut == uint.MaxValue)
      {
        nudTimeout.Value = new Decimal(1000);
      }
      // If the default value of the source is not set, set the MAX value of the source as default.
      // In case of an error try to set 100 if the unit of the backing a2l conversion is % or the current default value.
      if (DefaultValue == 4294967295.0)
      {
        try
        {
          // Convert.ToDecimal throws when Max lies outside decimal's range, which leads into the
          // catch.
          nudDefaultValue.Value = System.Convert.ToDecimal(firstChannel.Max);
        }
        catch (Exception exc)
        {
          var a2lCM = mChrCHNTimeout.getA2LCompuMethod();
          double val = (a2lCM != null && Object.Equals(a2lCM.Unit, "%")) ? 100 : DefaultValue;
          RcLogger.Error(this, String.Format("Unable to cast the MAX value {0} of the channel {1} to a decimal. Assuming {2}", firstChannel.Max, firstChannel.Name, val), exc);
          nudDefaultValue.Value = (decimal)val;
        }
      }

      // Setting Checked above raises CheckedChanged only if the value changed, so the handler is
      // called directly to bring the panel into step when the box stays unchecked.
      cbUseTimeout_CheckedChanged(this, EventArgs.Empty);

      if (firstChannel != null)
      {
        // Only with the timeout in use are the stored raw values turned into physical ones, with
        // step sizes and decimal places taken from the characteristic and the channel.
        if (firstChannel.UseTimeout)
        {
          lblUnitTimeout.Text = mChrCHNTimeout.getA2LCompuMethod().Unit;
          nudTimeout.Increment = (decimal)mChrCHNTimeout.getQuantisation();
          nudTimeout.Value = (decimal)mChrCHNTimeout.getA2LCompuMethod().ToPhysical(firstChannel.Timeout);

          nudDefaultValue.Increment = (decimal)firstChannel.getQuantisation();
          nudDefaultValue.Value = (decimal)mChrCHNDefault.getA2LCompuMethod().ToPhysical(firstChannel.DefaultValue);
          nudDefaultValue.AutoDecimalPlaces = false;
          nudDefaultValue.DecimalPlaces = (int)firstChannel.getFormatValueDecimalCount();
        }
      }
    }

    public bool UseTimeout
    {
      get { return cbUseTimeout.Checked; }
    }
 
    /// <summary>
    /// Gets the default value. Only valid if <see cref="UseTimeout"/> is true.
    /// If UseTimeout is false this property always returns 4294967295.
    /// </summary>
    /// <value>The default value.</value>
    public double DefaultValue
    { 
      get
      {
        if (cbUseTimeout.Checked == false)
        {
          return 4294967295.0;
        }

        // The physical value typed by the user is turned back into a raw value through the
        // default-value characteristic.
        return mChrCHNDefault.getA2LCompuMethod().ToRaw((double)nudDefaultValue.Value, true);
      }
    }
 
    /// <summary>
    /// Gets the time out. Only valid if <see cref="UseTimeout"/> is true.
    /// If UseTimeout is false this property always returns uint.MaxValue.
    /// </summary>
    /// <value>The time out.</value>
    public uint TimeOut
    {
      get
      {
        if (cbUseTimeout.Checked == false)
        {
          return uint.MaxValue;
        }
        return (uint)mChrCHNTimeout.getA2LCompuMethod().ToRaw((double)nudTimeout.Value, false);
      }
    }

    public string DesiredMeasurementRate
    {
      get
      {
        // Null when nothing is selected, as when the combo box was disabled for lack of rates.
        return (cmbGrid.SelectedItem as string);
      }
    }

    #region EventHandlers

    private void lbChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
      // All selected channels go into one array so the grid edits them together; with none
      // selected the grid is cleared.
      var channelArray = new Object[lbChannels.SelectedItems.Count];
      if (lbChannels.SelectedItems.Count > 0)
      {
        lbChannels.SelectedItems.CopyTo(channelArray, 0);
        mPropGrid.SelectedObjects = channelArray;
      }
      else
      {
        mPropGrid.SelectedObject = null;
      }
    }

    private void cbUseTimeout_CheckedChanged(object sender, EventArgs e)
    {
      // The panel and each numeric control's own Disabled flag follow the check box together.
      pnlTimeout.Enabled = cbUseTimeout.Checked;
      nudTimeout.Disabled = !cbUseTimeout.Checked;
      nudDefaultValue.Disabled = !cbUseTimeout.Checked;
    }

    #endregion

    #region Private members

    private readonly MasterDeviceBase mMasterDevice;
    private readonly List<ChannelMasterDevice> mChannels;
    private readonly FilteredPropertyGrid mPropGrid;

    private CharacteristicECU mChrCHNDefault;
    private CharacteristicECU mChrCHNTimeout;

    private Platform platform
    {
      get
      {
        return mMasterDevice.getParent<Platform>();
      }
    }

    #endregion
  }
}
