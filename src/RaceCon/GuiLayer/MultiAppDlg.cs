/*
 * Lists the multi-app entries of one device over a remote shell in a checked list and removes the
 * checked ones by the index that starts each line. RefreshAppList and RemoveSelectedApps each
 * build a shell service from the device's entry in ProfetFile.Instance.NameToECUIPMap and open
 * their own connection, and removal always ends with a fresh listing. Connection and listing
 * errors hide the list behind a large error label through ShowAndLogError. The Remove button is
 * enabled only while at least one line is checked.
 */
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.PROFET;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
	public partial class MultiAppDlg : DialogForm
	{
		private readonly string mDevice;
		private string mIpAddress;
		/// <summary>
		/// Accepts a listing line only if it starts with digits followed by spaces or tabs, e.g.
		/// "3\tname" matches but "name 3" does not.
		/// </summary>
		private readonly Regex mMatchMulitAppLine = new Regex("^[0-9][0-9]*?[ \t]+.*$");
		/// <summary>
		/// Always succeeds because it can match an empty string; "12 name" yields "12", while a
		/// line without leading digits yields "" and is then dropped by int.TryParse.
		/// </summary>
		private readonly Regex mMatchMultiAppIndexInLine = new Regex("^[0-9]*");

		public MultiAppDlg(string device, string ipAddress)
		{
			InitializeComponent();

			mDevice = device;
			mIpAddress = ipAddress;
			this.Text = App.Properties.Resources.strRemoveApps;
			HeaderText = string.Format(App.Properties.Resources.strRemoveDevicePartsHeader,mDevice);
			DescriptionText = App.Properties.Resources.strRemoveSelectedDevicePartsDesc;
			
			// Adds Refresh and Remove to the Close button the designer sets.
			Buttons |= (ButtonsType.Refresh | ButtonsType.Remove);
			SetButtonState(ButtonsType.Refresh, true);
			SetButtonVisibility(ButtonsType.Refresh, true);
			SetButtonLeftAligned(ButtonsType.Refresh);
			SetButtonLeftAligned(ButtonsType.Remove);
			SetButtonText(ButtonsType.Refresh, App.Properties.Resources.strRefresh);
			SetButtonText(ButtonsType.Remove, App.Properties.Resources.strRemoveSelectedApps);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RefreshAppList();
			// Nothing is checked right after loading, so Remove starts disabled.
			SetButtonState(ButtonsType.Remove, false);
		}

		private void MultiAppDlg_ButtonClicked(object sender, EventArgs e)
		{
			// Refresh stays disabled for the duration of the action; the finally block re-enables
			// it and disables Remove, since both actions end with a reloaded list that has no
			// checked lines.
			SetButtonState(ButtonsType.Refresh, false);

			try
			{
				switch ((ButtonsType)((Button)sender).Tag)
				{
				case ButtonsType.Refresh:
					RefreshAppList();
					SetButtonState(ButtonsType.Refresh, true);					
					break;
				case ButtonsType.Remove:
					RemoveSelectedApps();
					break;
				}
			}
			finally
			{
				SetButtonState(ButtonsType.Refresh, true);
				SetButtonState(ButtonsType.Remove, false);
			}
		}

		private void RefreshAppList()
		{
			lblErrorMultiApp.Enabled = lblErrorMultiApp.Visible = false;
			ECUIPADDRESS ecuShell = ProfetFile.Instance.NameToECUIPMap[mDevice];
			// An empty address falls back to the one stored for the device and is kept in the
			// field, so later refreshes and removals use it too.
			if (string.IsNullOrEmpty(mIpAddress)) mIpAddress = ecuShell.IPAddress;

			IRemoteShellService service = ecuShell.MakeRemoteShellService(mIpAddress);

			// The list is cleared before connecting, so a failed connection leaves it empty under
			// the error label.
			lbxApps.Items.Clear();

			// connect 
			Result<IRemoteShellService.Connection, string> connection = service.Connect();
			if (!connection.IsSuccess)
			{
				ShowAndLogError(App.Properties.Resources.strErrorRefreshingListNoConnection, App.Properties.Resources.strErrorConnectingToDevice);
				return;
			}

			// read list of apps
			using (IRemoteShellService.Connection conn = connection.Force())
			{
				try
				{
					List<string> list = conn.ListMultiApps();

					// HACK: display Error if the list is empty or list doesn't match a multi app group list formation (e.g. /MultiApps > Interactive shell not started yet ?)
					if (list.Count == 0 || (list.Count > 0 && !mMatchMulitAppLine.IsMatch(list[0])))
					{
						ShowAndLogError(App.Properties.Resources.strErrorRefreshingListFunctionNotSupported, App.Properties.Resources.strErrorRefreshingMultiAppListFunctionNotSupported);
						return;
					}

					foreach (string line in list)
					{
						lbxApps.Items.Add(line);
					}
				}
				catch (Exception exc)
				{
					ShowAndLogError(App.Properties.Resources.strErrorRefreshingList, App.Properties.Resources.strErrorRefreshingMultiAppListOfDevice);
					RcLogger.Error(this, exc);
				}

				return;
			}
		}

		private void ShowAndLogError(string uiMsg, string logMsg)
		{
			lblErrorMultiApp.Enabled = lblErrorMultiApp.Visible = true;
			lblErrorMultiApp.Text = uiMsg;
			// logMsg is a format string receiving the device name and IP address as arguments 0
			// and 1.
			RcLogger.ErrorFormat(this, logMsg, mDevice, mIpAddress);
		}

		private void RemoveSelectedApps()
		{
			List<int> indexToRemove = new List<int>();
			foreach (object line in lbxApps.CheckedItems)
			{
				Match selectedIndex = mMatchMultiAppIndexInLine.Match(line.ToString());
				int index;
				if (selectedIndex.Success && int.TryParse(selectedIndex.Value, out index)) indexToRemove.Add(index);
			}

			// If no checked line yields an index, no connection is opened, but the list is still
			// refreshed below.
			if (indexToRemove.Count > 0)
			{
				ECUIPADDRESS ecuShell = ProfetFile.Instance.NameToECUIPMap[mDevice];
				IRemoteShellService service = ecuShell.MakeRemoteShellService(mIpAddress);

				// connect 
				Result<IRemoteShellService.Connection, string> connection = service.Connect();
				if (!connection.IsSuccess)
				{
					ShowAndLogError(App.Properties.Resources.strErrorRemovingAppNoConnection, App.Properties.Resources.strErrorConnectingToDevice);
					return;
				}

				// use connection
				using (IRemoteShellService.Connection conn = connection.Force())
				{
					try
					{
						foreach (int index in indexToRemove)
						{
							conn.RemoveMultiApp(index);
						}
					}
					catch (Exception exc)
					{
						// An exception stops the remaining removals; it is only logged, and the
						// refresh that follows shows what is left.
						RcLogger.Error(this, "Error removing multi app: ", exc);
					}
				}
			}
			
			RefreshAppList();
		}

		private void lbxApps_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check state changes, so CheckedItems still holds the old
			// count: unchecking the only checked line (count 1) disables Remove, while unchecking
			// one of two keeps it enabled.
			bool enableRemove = !(lbxApps.CheckedItems.Count == 1 && e.NewValue == CheckState.Unchecked);
			SetButtonState(ButtonsType.Remove, enableRemove);
		}
	}
}
