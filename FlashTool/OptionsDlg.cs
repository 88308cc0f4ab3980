/*
 * Lets the user choose a license, a ping time to live and the CAN device configuration. On OK, the
 * TTL and CAN settings are written straight into RcSettings, while the chosen license is only
 * exposed through License for the caller to apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using static RaceCon.GuiLayer.OptionCAN;


namespace FlashTool
{
	internal sealed partial class OptionsDlg: DialogForm
	{
		#region Private fields

		private readonly CANDeviceCfgCtrl cfgCtrl;

		#endregion

		#region Public properties

		/// <summary>
		/// Read by FlashDlg only after ShowDialog returns OK.
		/// </summary>
		public LicensePropertiesCtrl.LicenseAndFile License => (LicensePropertiesCtrl.LicenseAndFile)cmbLicense.SelectedItem;

		#endregion


		public OptionsDlg(IEnumerable<LicensePropertiesCtrl.LicenseAndFile> licenses, LicensePropertiesCtrl.LicenseAndFile selected)
		{
			InitializeComponent();

			Icon = Icon.FromHandle(((Bitmap)App.Properties.Resources.Toolbox).GetHicon());
			cmbLicense.Items.AddRange(licenses.ToArray());
			// The combo box is sorted, so entries may appear in a different order from the list,
			// but the selection is made by item and not by position.
			cmbLicense.SelectedItem = selected;

			// Value must lie between Minimum and the default Maximum of 100, otherwise assigning
			// it throws ArgumentOutOfRangeException.
			nudTTL.Minimum = 1;
			nudTTL.Value = RcSettings.Default.PingTTL;
			toolTip.SetToolTip(nudTTL, App.Properties.Resources.strTTPingTTLDesc);

			//
			// CAN device configuration
			//
			gbCANCfg.Controls.Add(cfgCtrl = new CANDeviceCfgCtrl { Dock=DockStyle.Fill });
		}


		private void Dlg_ButtonClicked(object sender, EventArgs e)
		{
			// Each button's Tag holds its ButtonsType; only Ok writes settings, and any other
			// button leaves them untouched.
			switch((ButtonsType)((Button)sender).Tag)
			{
				// The lambda returns true so that All visits every entry and clears IsActive on
				// each one. Afterwards at most the chosen type is active.
				case ButtonsType.Ok:
					//
					// Get settings enumeration from RcSettigns
					//
					var configs = CANDevice.GetSettings();

					//
					// Initially disable all settings
					//
					configs.All(x => { x.IsActive = false; return true; });

					//
					// Get selected device type
					//
					var type = cfgCtrl.Type;

					//
					// Do not store a none selected device
					//
					if (type>CANConfiguration.HWType.None)
					{
						// First throws if no stored configuration has the selected type.
						var cfg=configs.First(x => x.Type == type);
						cfg.IsActive=true;
						cfg.Port = cfgCtrl.Port;
						cfg.NomRate = cfgCtrl.NomRate;
						cfg.DataRate = cfgCtrl.DataRate;
					}
					// When None is selected, every configuration is stored as inactive. The TTL
					// below is narrowed to short.
					RcSettings.Default.CANCfg = configs;

					//
					// Save ping TTL
					//
					RcSettings.Default.PingTTL = (short)nudTTL.Value;
					break;
			}
		}
	}
}
