/*
 * Builds one ribbon page per ECU with three groups (configuration sync, data and firmware actions,
 * and PIN handling) and wires each button to the ECU or its authority system. The constructor
 * creates the designer items, composes icons and attaches click handlers that test the ECU's
 * runtime type before calling type-specific operations. Button enabled, pressed and caption states
 * are recomputed only in UpdateControls, so it has to be called again after the ECU, its
 * connection state or the vehicle changes. Dispose frees the two composed images the constructor
 * created.
 */
namespace RaceCon.GuiLayer
{
   using System;
   using System.Drawing;
   using System.Linq;

   using DevExpress.XtraBars;
   using DevExpress.XtraBars.Ribbon;

   using RaceCon.Common;
   using RaceCon.DeviceLayer;
   using RaceCon.GuiLayer.Authority;
   using RaceCon.Model;
   using RaceCon.Model.Devices;
   using RaceCon.Model.Vehicles;

   using App.Properties;

   using static System.Diagnostics.Debug;

   /// <summary>
   /// Represents a page in the ribbon control.
   /// </summary>
   internal sealed class DeviceRibbonPage : RibbonPage
   {
      /// <summary>
      /// Gets the element for which this page is created.
      /// </summary>
      internal readonly Ecu Ecu;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Create A2L file dependent ECU parameter settings
      /// </summary>
      private BarButtonItem rSendCfg;

      /// <summary>
      /// Read A2L file dependent ECU parameter settings from ECU
      /// </summary>
      private BarButtonItem rGetCfg;

      /// <summary>
      /// Changes the A2l file.
      /// </summary>
      private BarButtonItem rChangeArchive;

      /// <summary>
      /// Updates the firmware.
      /// </summary>
      private BarButtonItem rUpdateFirmware;

      /// <summary>
      /// Sets the date.
      /// </summary>
      private BarButtonItem rSetDate;

      /// <summary>
      /// Writes the file to ECU.
      /// </summary>
      private BarButtonItem rWriteFileTo;

      /// <summary>
      /// Reads file from ECU.
      /// </summary>
      private BarButtonItem rReadFileFrom;

      /// <summary>
      /// Allow logging.
      /// </summary>
      private BarCheckItem rEnableLogging;

      /// <summary>
      /// Makes an ECU to time master or logger.
      /// </summary>
      private BarButtonItem rTimeMaster;

      /// <summary>
      /// Save Write Page data RAM-ROM.
      /// </summary>
      private BarButtonItem rSaveWpRp;

      /// <summary>
      /// Modifies the pin.
      /// </summary>
      private BarButtonItem rModifyPin;

      /// <summary>
      /// Removes the pin.
      /// </summary>
      private BarButtonItem rRemovePin;

      /// <summary>
      /// Modifies the super pin.
      /// </summary>
      private BarButtonItem rModifySuperPin;

      /// <summary>
      /// Unlocks the pin.
      /// </summary>
      private BarButtonItem rPinUnlock;

      /// <summary>
      /// Emergency unlock pin.
      /// </summary>
      private BarButtonItem rPinEmergencyUnlock;

      /// <summary>
      /// The r synchronize.
      /// </summary>
      private RibbonPageGroup rSynch;

      /// <summary>
      /// The r data.
      /// </summary>
      private RibbonPageGroup rData;

      /// <summary>
      /// The r pin.
      /// </summary>
      private RibbonPageGroup rPin;

      /// <summary>
      /// Initializes a new instance of the <see cref="DeviceRibbonPage"/> class.
      /// </summary>
      /// <param name="view">
      /// The view.
      /// </param>
      /// <param name="ecu">
      /// The ECU.
      /// </param>
      public DeviceRibbonPage(MainView view, Ecu ecu)
      {
         // Must run first: it creates every button field and group that the following lines assign
         // images and handlers to.
         this.InitializeComponent();

         this.Ecu = ecu;
         // Replaces the "Device" caption set in InitializeComponent; UpdateControls refreshes it
         // again later.
         this.Text = this.Ecu.Name;

         // Captured once for the PIN handlers below, which use null-conditional calls, so a null
         // authority system makes those clicks do nothing; UpdateControls reads its own copy each
         // time.
         AuthoritySystem authSys = this.Ecu.getAuthoritySystem();

         Image deviceImageLarge = this.Ecu.getImageRibbonLarge();

         // These two large icons are composed by overlaying a small image onto the device image at
         // offset 16,16; Dispose frees these two images but none of the other icons.
         this.rGetCfg.ImageOptions.LargeImage = GraphicLib.overlayBitmap(deviceImageLarge, Resources.GetCfg, new Point(16, 16));
         this.rSendCfg.ImageOptions.LargeImage = GraphicLib.overlayBitmap(deviceImageLarge, Resources.SendCfg, new Point(16, 16));
         this.rChangeArchive.ImageOptions.Image = Resources.ChangeArchive;
         this.rUpdateFirmware.ImageOptions.Image = Resources.UpdateFirmware;
         this.rSetDate.ImageOptions.Image = Resources.SetDate;
         this.rWriteFileTo.ImageOptions.Image = Resources.WriteFileTo;
         this.rReadFileFrom.ImageOptions.Image = Resources.ReadFileFrom;
         this.rEnableLogging.ImageOptions.Image = Resources.Logging;
         this.rTimeMaster.ImageOptions.LargeImage = Resources.SysLogger;
         this.rSaveWpRp.ImageOptions.Image = Resources.SaveWpRp;
         this.rModifyPin.ImageOptions.Image = Resources.PinChange;
         this.rRemovePin.ImageOptions.Image = Resources.PinDelete;
         this.rModifySuperPin.ImageOptions.Image = Resources.ModifySuperPin;
         this.rPinUnlock.ImageOptions.Image = Resources.FeatUnlocked;
         this.rPinEmergencyUnlock.ImageOptions.Image = Resources.EmergencyUnlock;

         // If the ECU does not implement the optional support interface, the cast yields null and
         // the click does nothing; UpdateControls enables these buttons based on Platform and
         // connection state, not on these interfaces.
         this.rSendCfg.ItemClick += (o, e) => (this.Ecu as IConfigDownloadSupport)?.onCreateAndDownloadDataVersion(o, e);

         this.rGetCfg.ItemClick += (o, e) => (this.Ecu as IConfigUploadSupport)?.onUploadConfiguration(o, e);

         this.rChangeArchive.ItemClick += (o, e) =>
                                          {
                                             // Archive-based ECUs change their program archive;
                                             // every other ECU type falls to the default and
                                             // changes its A2L file.
                                             switch (this.Ecu)
                                             {
                                                // @formatter:off
                                                case EcuArchiveBased iec61131_3: { iec61131_3.onChangeProgramArchive(o,e); break; }
                                                default: { this.Ecu.onChangeA2LFile(o,e); break; }
                                                // @formatter:on
                                             }
                                          };

         // Enabled only when IsFirmwareUpdatePossible returns true in UpdateControls.
         this.rUpdateFirmware.ItemClick += (o, e) => this.Ecu.FirmwareUpdateService.Run();

         this.rSetDate.ItemClick += (o, e) =>
                                    {
                                       // The dialog is shown modally, owned by the ribbon, and
                                       // disposed as soon as it closes.
                                       using (SetDateTimeDlg dlg = new SetDateTimeDlg(this.Ecu))
                                       {
                                          dlg.ShowDialog(this.Ribbon);
                                       }
                                    };

         // Read and write share one handler, which tells them apart by comparing the clicked item.
         this.rWriteFileTo.ItemClick += this.rReadWriteData_Click;
         this.rReadFileFrom.ItemClick += this.rReadWriteData_Click;

         this.rEnableLogging.ItemClick += (o, e) =>
                                          {
                                             if (this.Ecu is PlatformLogger device)
                                             {
                                                // The toggle goes through CmdStack as a value-change
                                                // command that records the property name, the
                                                // current value and its negation, not by setting the
                                                // property directly; the button's Down state is
                                                // re-synced from EnableLogging in UpdateControls.
                                                CmdStack.add(new CmdValueChanged(device, nameof(device.EnableLogging), device.EnableLogging, !device.EnableLogging));
                                             }
                                          };

         this.rTimeMaster.ItemClick += (o, e) =>
                                       {
                                          if (this.Ecu is Platform device)
                                          {
                                             // Any Platform, logger or not, is handed to the
                                             // controller; UpdateControls then presses this button
                                             // when this ECU equals the vehicle's SystemLogger.
                                             view.mController.SetSystemLogger(device);
                                          }
                                       };

         this.rSaveWpRp.ItemClick += (o, e) => this.Ecu.OnCopyWP2RP(o, e);

         // The ribbon is passed as the owner for any dialog the authority system shows.
         this.rModifyPin.ItemClick += (o, e) => authSys?.ChangePins(this.Ribbon);

         this.rRemovePin.ItemClick += (o, e) => authSys?.DeletePinsFromProject();


         this.rModifySuperPin.ItemClick += (o, e) => authSys?.ChangeSuperPin(this.Ribbon);

         this.rPinUnlock.ItemClick += (o, e) => authSys?.Unlock();

         this.rPinEmergencyUnlock.ItemClick += (o, e) => authSys?.EmergencyUnlock(this.Ribbon);
      }

      /// <summary>
      /// Handles a read or write data from/to ECU event.
      /// </summary>
      /// <param name="sender">
      /// The sender.
      /// </param>
      /// <param name="e">
      /// The e.
      /// </param>
      internal void rReadWriteData_Click(object sender, ItemClickEventArgs e)
      {
         // The clicked item is wrapped in an ItemDisabler that spans the whole ECU call and is
         // disposed on exit, including when that call throws.
         using (new RibbonManager.ItemDisabler(e.Item))
         {
            // Reference comparison against this page's own items; an item that matches neither
            // field falls through both branches and nothing happens.
            if (e.Item == this.rWriteFileTo)
            {
               this.Ecu.onWriteDataToECU(sender, e);
            }
            else if (e.Item == this.rReadFileFrom)
            {
               this.Ecu.onReadDataFromECU(sender, e);
            }
         }
      }


      /// <summary>
      /// Updates the controls.
      /// </summary>
      /// <param name="vehicle">
      /// The vehicle.
      /// </param>
      internal void UpdateControls(Vehicle vehicle)
      {
         this.Text = this.Ecu.Name;

         // The archive or A2L change is blocked while the ECU reports itself protected.
         this.rChangeArchive.Enabled = !this.Ecu.IsProtected();

         // Time-master and logging controls are considered only when the vehicle has at least one
         // available time master and is not protected; otherwise both are disabled in the else
         // branch.
         if (vehicle.GetAvailableTimeMasters(true).Any() && !vehicle.IsProtected())
         {
            if (this.Ecu is Platform dev)
            {
               // A time-master-capable Platform shows the Time Master caption and icon; any other
               // Platform is offered as a system logger.
               this.rTimeMaster.Caption = dev.SupportsTimeMaster ? Resources.strButtonTimeMaster : Resources.strButtonSetSystemLogger;
               this.rTimeMaster.ImageOptions.LargeImage = dev.SupportsTimeMaster ? Resources.Tm : Resources.SysLogger;
               // Unprotected real loggers or time-master-capable devices qualify; for non-logger
               // platforms the else branch below overrides this with SupportsTimeMaster alone.
               this.rTimeMaster.Enabled = !dev.IsProtected() && (dev.IsRealLoggerDevice || dev.SupportsTimeMaster);

               if (this.Ecu is PlatformLogger logger)
               {
                  Platform currentMaster = vehicle.SystemLogger as Platform;

                  // Example: a logger that supports time master, while the vehicle's system logger
                  // is not a Platform, gets currentMaster null, the ?? yields false, and logging
                  // stays disabled.
                  bool enabled = !logger.IsProtected() && logger.SupportsTimeMaster && (currentMaster?.SupportsTimeMaster ?? false);

                  this.rEnableLogging.Enabled = enabled;
                  // Down mirrors the logger's EnableLogging value even when the button is
                  // disabled.
                  this.rEnableLogging.Down = logger.EnableLogging;
               }
               else
               {
                  // Here the protection and real-logger checks above no longer apply; only
                  // time-master support decides.
                  this.rTimeMaster.Enabled = dev.SupportsTimeMaster;
                  this.rEnableLogging.Enabled = this.rEnableLogging.Down = false;
               }
            }
            else
            {
               // vehicle devices
               this.rTimeMaster.Caption = Resources.strButtonSetSystemLogger;
               this.rTimeMaster.ImageOptions.LargeImage = Resources.SysLogger;
               // Chained assignment sets all three states to false, so an ECU that is not a
               // Platform can never be picked here.
               this.rTimeMaster.Enabled = this.rEnableLogging.Enabled = this.rEnableLogging.Down = false;
            }
         }
         else
         {
            this.rEnableLogging.Enabled = this.rEnableLogging.Down = false;
            this.rTimeMaster.Enabled = false;
         }

         // Computed after all branches, so the button shows the current system logger even when it
         // is disabled.
         this.rTimeMaster.Down = Equals(this.Ecu, vehicle.SystemLogger);

         this.rUpdateFirmware.Enabled = this.Ecu.IsFirmwareUpdatePossible();
         this.rSaveWpRp.Enabled = this.Ecu.DeviceController != null && this.Ecu.AllowCopyWP2RP;
         this.rReadFileFrom.Enabled = this.rWriteFileTo.Enabled = this.Ecu is IDeviceDataExchangeSupport;
         // Needs a MeasuringDeviceController that reports SetDateTimeAvailable, plus a connection
         // state at or above ConnectedFailsafe in the enum's order.
         this.rSetDate.Enabled = (this.Ecu.GetDeviceController() as MeasuringDeviceController)?.SetDateTimeAvailable == true && this.Ecu.ConnectionState >= ConnectionState.ConnectedFailsafe;

         if (this.Ecu is Platform c)
         {
            // Get needs at least ConnectedFailsafe and the ECU's upload permission, while Send
            // uses the ConnectedLockedConfiguration threshold and no permission check.
            bool getCfgEnabled = c.ConnectionState >= ConnectionState.ConnectedFailsafe && c.IsUploadConfigurationAllowed();

            bool sendCfgEnabled = c.ConnectionState >= ConnectionState.ConnectedLockedConfiguration;

            this.rGetCfg.Enabled = getCfgEnabled;
            this.rSendCfg.Enabled = sendCfgEnabled;
         }
         else
         {
            this.rGetCfg.Enabled = this.rSendCfg.Enabled = false;
         }

         // PIN buttons need PEP support, an authority system and at least a failsafe connection;
         // the early return skips the final line that disables all five.
         if (this.Ecu.isPepSupported())
         {
            AuthoritySystem authSys = this.Ecu.getAuthoritySystem();

            if (authSys != null && this.Ecu.ConnectionState >= ConnectionState.ConnectedFailsafe)
            {
               this.rModifyPin.Enabled = this.rModifySuperPin.Enabled = this.rPinEmergencyUnlock.Enabled = true;

               // Unlock requires at least one existing PIN and a non-zero LockedSections value in
               // the ECU status.
               this.rPinUnlock.Enabled = authSys.AtLeastOnePinExists && authSys.EcuStatus.LockedSections != 0;
               this.rRemovePin.Enabled = authSys.HasSavedPasswords;
               return;
            }
         }

         // Reached for every ECU that fails any of the checks above, leaving all PIN actions
         // unavailable.
         this.rModifyPin.Enabled = this.rRemovePin.Enabled = this.rModifySuperPin.Enabled = this.rPinUnlock.Enabled = this.rPinEmergencyUnlock.Enabled = false;
      }


      #region IDisposable

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing">
      /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
      /// </param>
      protected override void Dispose(bool disposing)
      {
         // components is disposed only on the managed path; InitializeComponent never assigns it,
         // so it stays null here.
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }

         // The composed images are disposed and cleared whether or not disposing is true, and
         // before base.Dispose, so the items no longer reference a disposed bitmap.
         this.rGetCfg.ImageOptions.LargeImage?.Dispose();
         this.rGetCfg.ImageOptions.LargeImage = null;

         this.rSendCfg.ImageOptions.LargeImage?.Dispose();
         this.rSendCfg.ImageOptions.LargeImage = null;


         base.Dispose(disposing);
      }

      #endregion

      #region Windows Form Designer generated code


      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.rSendCfg = new DevExpress.XtraBars.BarButtonItem();
         this.rGetCfg = new DevExpress.XtraBars.BarButtonItem();
         this.rChangeArchive = new DevExpress.XtraBars.BarButtonItem();
         this.rUpdateFirmware = new DevExpress.XtraBars.BarButtonItem();
         this.rSetDate = new DevExpress.XtraBars.BarButtonItem();
         this.rWriteFileTo = new DevExpress.XtraBars.BarButtonItem();
         this.rReadFileFrom = new DevExpress.XtraBars.BarButtonItem();
         this.rEnableLogging = new DevExpress.XtraBars.BarCheckItem();
         this.rTimeMaster = new DevExpress.XtraBars.BarButtonItem();
         this.rSaveWpRp = new DevExpress.XtraBars.BarButtonItem();
         this.rModifyPin = new DevExpress.XtraBars.BarButtonItem();
         this.rRemovePin = new DevExpress.XtraBars.BarButtonItem();
         this.rModifySuperPin = new DevExpress.XtraBars.BarButtonItem();
         this.rPinUnlock = new DevExpress.XtraBars.BarButtonItem();
         this.rPinEmergencyUnlock = new DevExpress.XtraBars.BarButtonItem();
         this.rSynch = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
         this.rData = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
         this.rPin = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
         //
         // rSendCfg
         //
         this.rSendCfg.Caption = "Send";
         this.rSendCfg.Name = "rSendCfg";
         this.rSendCfg.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rGetCfg
         //
         this.rGetCfg.Caption = "Get";
         this.rGetCfg.Name = "rGetCfg";
         this.rGetCfg.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rChangeArchive
         //
         this.rChangeArchive.Caption = "Change Archive";
         this.rChangeArchive.Name = "rChangeArchive";
         this.rChangeArchive.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rUpdateFirmware
         //
         this.rUpdateFirmware.Caption = "UpdateFirmware";
         this.rUpdateFirmware.Name = "rUpdateFirmware";
         this.rUpdateFirmware.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rSetDate
         //
         this.rSetDate.Caption = "Set Date";
         this.rSetDate.Name = "rSetDate";
         this.rSetDate.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rWriteFileTo
         //
         this.rWriteFileTo.Caption = "Write File to...";
         this.rWriteFileTo.Name = "rWriteFileTo";
         this.rWriteFileTo.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rReadFileFrom
         //
         this.rReadFileFrom.Caption = "Read File from...";
         this.rReadFileFrom.Name = "rReadFileFrom";
         this.rReadFileFrom.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rEnableLogging
         //
         this.rEnableLogging.Caption = "Enable Logging";
         this.rEnableLogging.Name = "rEnableLogging";
         this.rEnableLogging.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rTimeMaster
         //
         this.rTimeMaster.ButtonStyle = ((DevExpress.XtraBars.BarButtonStyle)(DevExpress.XtraBars.BarButtonStyle.Check));
         this.rTimeMaster.Caption = "Time Master";
         this.rTimeMaster.LargeWidth = 70;
         this.rTimeMaster.Name = "rTimeMaster";
         this.rTimeMaster.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rSaveWpRp
         //
         this.rSaveWpRp.Caption = "Save WP/RP";
         this.rSaveWpRp.Name = "rSaveWpRp";
         this.rSaveWpRp.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rModifyPin
         //
         this.rModifyPin.Caption = "Modify PIN";
         this.rModifyPin.Name = "rModifyPin";
         this.rModifyPin.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rRemovePin
         //
         this.rRemovePin.Caption = "Remove PIN";
         this.rRemovePin.Name = "rRemovePin";
         this.rRemovePin.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rModifySuperPin
         //
         this.rModifySuperPin.Caption = "Modify SuperPIN";
         this.rModifySuperPin.Name = "rModifySuperPin";
         this.rModifySuperPin.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Small));
         //
         // rPinUnlock
         //
         this.rPinUnlock.Caption = "Unlock";
         this.rPinUnlock.Name = "rPinUnlock";
         this.rPinUnlock.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rPinEmergencyUnlock
         //
         this.rPinEmergencyUnlock.Caption = "Emergency Unlock";
         this.rPinEmergencyUnlock.Name = "rPinEmergencyUnlock";
         this.rPinEmergencyUnlock.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
         //
         // rSynch
         //
         this.rSynch.ItemLinks.Add(this.rSendCfg);
         this.rSynch.ItemLinks.Add(this.rGetCfg);
         this.rSynch.Name = "rSynch";
         this.rSynch.ShowCaptionButton = false;
         this.rSynch.Text = "Synchronization";
         //
         // rData
         //
         this.rData.ItemLinks.Add(this.rChangeArchive);
         this.rData.ItemLinks.Add(this.rUpdateFirmware);
         this.rData.ItemLinks.Add(this.rSetDate);
         this.rData.ItemLinks.Add(this.rWriteFileTo);
         this.rData.ItemLinks.Add(this.rReadFileFrom);
         this.rData.ItemLinks.Add(this.rEnableLogging);
         this.rData.ItemLinks.Add(this.rTimeMaster);
         this.rData.ItemLinks.Add(this.rSaveWpRp, true);
         this.rData.Name = "rData";
         this.rData.ShowCaptionButton = false;
         this.rData.Text = "Data";
         //
         // rPin
         //
         this.rPin.ItemLinks.Add(this.rModifyPin);
         this.rPin.ItemLinks.Add(this.rRemovePin);
         this.rPin.ItemLinks.Add(this.rModifySuperPin);
         this.rPin.ItemLinks.Add(this.rPinUnlock, true);
         this.rPin.ItemLinks.Add(this.rPinEmergencyUnlock);
         this.rPin.Name = "rPin";
         this.rPin.ShowCaptionButton = false;
         this.rPin.Text = "Pin";
         // 
         // rDevicePage
         // 
         this.Groups.AddRange(new RibbonPageGroup[] {
            this.rSynch,
            this.rData,
            this.rPin});
         this.Name = "rDevicePage";
         this.Text = "Device";
      }

      #endregion
   }
}
