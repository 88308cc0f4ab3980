using App.Properties;
using System;
using System.Windows.Forms;

using GardeVik;

using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
  {
  /// <summary>
  /// Format USB Stick
  /// </summary>
  public sealed partial class FormatUSBStickDlg : DialogForm, IDeviceControllerObserver
    {
    #region Data Members

    /// <summary>
    /// USB/BFS device
    /// </summary>
    private readonly BFSDevice mBFSDevice;  

    /// <summary>
    /// error code which is occure if there is an error
    /// </summary>
    private uint mErrorCode;

    #endregion

    #region Constructor & Destructor

    /// <summary>
    /// Constructor: init global values and register to wait for events
    /// </summary>
    public FormatUSBStickDlg(PlatformLogger systemLogger)
      {
      InitializeComponent();

      GroupLogger group = systemLogger?.getDirectBoxElement<GroupLogger>();

      // Without a logger, a single fallback count is offered, so the selection row is hidden below
      // and that value is used silently.
      uint [] counts = systemLogger?.GetMeasPartitionMaxFileCounts(0) ?? new uint [] { 679 };
      foreach( uint count in counts )
        cmbMaxFiles.Items.Add( count);

      // A choice is shown only when more than one count exists; otherwise the first entry is
      // selected and the row hidden.
      if( cmbMaxFiles.Items.Count > 1 )
        {
        // If the logger's current value is not among the items, SelectedItem stays null and the
        // uint cast when formatting throws.
        cmbMaxFiles.SelectedItem = systemLogger?.GetMaxFilesOnMeasPartition( 0);
        lblLogger.Text = string.Format( Resources.strUSBFormatSysLoggerMsg, systemLogger?.Name);

        toolTip.SetToolTip( cmbMaxFiles, Resources.strTTBFSMaXFileCountDesc);
        }
      else
        {
        cmbMaxFiles.SelectedIndex = 0;
        lblMaxFiles.Visible = cmbMaxFiles.Visible = lblLogger.Visible = false;
        }

      // do further GUI initialize work
      HeaderImage = Resources.FormatUsbStick;
      Buttons = DialogForm.ButtonsType.Cancel | DialogForm.ButtonsType.Apply;
      DisabledButtons = true;

      SetButtonText( DialogForm.ButtonsType.Apply, "&" + Resources.strFmtUSBFmtBtnText);

      // init description panel
      pnlInfo.Text = Resources.strWaitingForUSBStickMsg;
      pnlInfo.InfoIcon = Resources.messages;

      pbFormatting.Style = ProgressBarStyle.Marquee;            

      // start watching on USB-Stick
      mBFSDevice = new BFSDevice( onBlockedFlashApi);
      mBFSDevice.registerObserver( this); 
      }  

    #endregion

    #region Event Handler
    /// <summary>
    /// Handle hanging off Blocked Flash API
    /// Falsch erkannte Schlüssel können den BFS-Api zum Absturz bringen. Auch die gültigen Schlüssel können Teiweise nicht erkannt werden.
    /// Im Blocked-Flash unter Windwos wurde eine Fehlerbenachrichtigung als Standard implementiert, die einen direkten Absturz der Software (Api) unterbindet.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void onBlockedFlashApi( object sender, EventArgs args)
      {
      // The API reports a hang through this callback, possibly from another thread, so the dialog
      // is hidden, the error shown and the dialog closed on the UI thread.
      Invoke( new Action( () =>
        {
        Hide();
        TaskDialog.MessageBox( this, Application.ProductName, App.Properties.Resources.strFlashApiErr, App.Properties.Resources.strFlashApiErrDesc,
          TaskDialogButtons.Cancel, SysIcons.Error);
        Close();
        }));
      }


    /// <summary>
    /// wait for USB-Stick and read the Device information
    /// </summary>
    private void timerUSBStick_Tick( object sender, EventArgs e)
      {
      // waiting ... until device is connected
      if( mBFSDevice.ConnectionState < ConnectionState.Connected)
        return;

      // Size and File System

      timerUSBStick.Stop();

      // Size in decimal megabytes, e.g. 16 000 000 000 bytes gives 16000.
      ulong bfsSize = mBFSDevice.CardSize64 / 1000000;
      lblSize.Text = string.Format( App.Properties.Resources.strFmtUSBSize, bfsSize);
      // A successful mount is taken as proof of an existing BFS file system; any other content
      // shows as unknown.
      lblFormat.Text = mBFSDevice.mountDataSource() 
                        ? App.Properties.Resources.strFmtUSBBFS
                        : App.Properties.Resources.strUnknown;
      lblStatus.Text = Resources.strFmtUSBPluggedIn;


      MessageModel.AddLogMessage( LogLevel.Message, $@"USB stick inserted ({bfsSize:N0} MB)");

      // set result -> not busy
      pbFormatting.Style = ProgressBarStyle.Blocks;

      pnlInfo.InfoIcon = Resources.messages;
      pnlInfo.Text = Resources.strFmtUSBMsg;

      SetButtonState( DialogForm.ButtonsType.Apply, true);
      }


    /// <summary>
    /// start formatting
    /// </summary>
    private void FormatUSBStickDlg_ButtonClicked( object sender, EventArgs e)
      {
      // Dialog buttons carry their ButtonsType in Tag; only Apply starts formatting, Cancel is
      // handled by the base dialog.
      ButtonsType dlgButton = (ButtonsType) (sender as Button).Tag;
      if( dlgButton == ButtonsType.Apply)
        {    
        // ask again ...
        if( DialogResult.Yes != TaskDialog.MessageBox( this, Application.ProductName, Resources.strFmtUSBStick, Resources.strFmtUSBStickDesc,
              TaskDialogButtons.YesNo, SysIcons.Question))
          return;

        // set result -> busy
        SetButtonState( DialogForm.ButtonsType.Cancel, false);
        // Both buttons stay disabled until progress reports completion, so the dialog cannot be
        // closed mid-format.
        SetButtonState( DialogForm.ButtonsType.Apply, false);

        lblStatus.Text = Resources.strFormatting;
        pnlInfo.InfoIcon = Resources.messages;
        pnlInfo.Text = Resources.strFmtUSBWait;

        // Do Format
        mErrorCode = 0;
        mBFSDevice.formatCard( (uint) cmbMaxFiles.SelectedItem);        
        }
      }


    private void FormattingFailed()
      {
      HeaderImage = Resources.fail;
      lblStatus.Text = Resources.strFmtUSBFailed;
      pnlInfo.Text = string.Format( Resources.strFmtUSBErr, mErrorCode);
      pnlInfo.InfoIcon = Resources.errors;

      MessageModel.AddLogMessage( LogLevel.Error, pnlInfo.Text);

      // After a failure both buttons are re-enabled so the user can retry or leave.
      SetButtonState( DialogForm.ButtonsType.Apply, true);
      SetButtonState( DialogForm.ButtonsType.Cancel, true);      
      }


    private void FormattingOk()
      {
      HeaderImage = Resources.success;
      lblFormat.Text = Resources.strFmtUSBBFS;
      lblStatus.Text = Resources.strFmtUSBStateOk;
      pnlInfo.InfoIcon = Resources.messages;
      pnlInfo.Text = string.Format( Resources.strFmtUSBInfo, cmbMaxFiles.SelectedItem);

      MessageModel.AddLogMessage( LogLevel.Message, pnlInfo.Text);

      SetButtonText( DialogForm.ButtonsType.Cancel, Resources.strClose);
      // Apply stays disabled after success; Cancel is renamed to close the dialog.
      SetButtonState( DialogForm.ButtonsType.Apply, false);
      SetButtonState( DialogForm.ButtonsType.Cancel, true);
      }

    #endregion
    #region PRIVATE Interface ProgressReceiver

    void IDeviceControllerObserver.onChangedState(IDeviceController device, DeviceState state) { }

    /// <summary>
    /// Observer callbacks can arrive off the UI thread, so all control updates are marshalled
    /// through Invoke. Completion is detected only when currentCount reaches maxCount; the result
    /// then depends on mErrorCode, which onError must have set before the final progress call.
    /// </summary>
    void IDeviceControllerObserver.onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
      {
      Invoke( new Action( () =>
        {
        pbFormatting.Maximum = (int) maxCount;
        pbFormatting.Value = (int) currentCount;
        if( maxCount != currentCount)
          return;

        //* Finish format function -> update GUI
        if( mErrorCode == 0)
          FormattingOk();
        else
          FormattingFailed();
        }));
      }


    void IDeviceControllerObserver.onError(IDeviceController device, uint deviceErrorCode)
      {
      // Only stored here; it is read when progress reaches its maximum. It is reset each time
      // a format is started.
      mErrorCode = deviceErrorCode;
      }


    void IDeviceControllerObserver.OnFinish(IDeviceController device)
      {

      }

    #endregion

    #region Dispose

    protected override void Dispose( bool disposing)
      {
      // The device is only released when the designer container exists, which InitializeComponent
      // always creates; the observer is removed first so no callback reaches a disposed form.
      if( disposing && (components != null))
        {
        mBFSDevice?.removeObserver( this);
        mBFSDevice?.Dispose();
        components.Dispose();
        }

      base.Dispose( disposing);
      }

    #endregion
    }
  }
