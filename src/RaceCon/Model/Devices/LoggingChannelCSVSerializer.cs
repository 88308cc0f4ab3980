/*
 * Builds CSV text for a set of logging channels and can save it to a file the user picks. A header
 * row holds the quoted description of each LogColumn, with the Telemetry column left out when the
 * device has no telemetry. The header is followed by one row per channel of its escaped table
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.Licensing;
using System.Text;
using RaceCon.GuiLayer;
using System.Windows.Forms;
using System.IO;
using RaceCon.Model.LicenseRoles;

namespace RaceCon.Model.Devices
{
	public sealed class LoggingChannelCSVSerializer
	{
		private readonly char separator;
		private readonly IEnumerable<LoggingChannelBase> loggingChannelsToExport;
		public LoggingChannelCSVSerializer(char separator, IEnumerable<LoggingChannelBase> loggingChannelsToExport)
		{
			this.separator = separator;
			this.loggingChannelsToExport = loggingChannelsToExport;
		}

		public string ExportChannels(Device device)
		{
			if (loggingChannelsToExport == null)
				return string.Empty;
			var sb = new StringBuilder();


			LicenseRolesController lrc = BoxElement.LicenseRolesController;

			// Retrieve column settings
			var columnsToDisplay = System.Enum.GetValues(typeof(LoggingChannelBase.LogColumn)).Cast<LoggingChannelBase.LogColumn>().ToList();
			// Any device other than a TelemetryFM40 is treated as a PlatformLogger, and its
			// telemetry is looked up from there.
			if ((device as TelemetryFM40 ?? ((PlatformLogger)device).GetTelemetry(true)) == null)
				columnsToDisplay.Remove(LoggingChannelBase.LogColumn.Telemetry);


			foreach (var col in columnsToDisplay)
			{
				sb.Append($"\"{EnumDesc.GetDescription(col)}\"{separator}");
			}
			// Drops the separator appended after the last column.
			sb.Remove(sb.Length - 1, 1);
			sb.Append(System.Environment.NewLine);
			foreach (var channel in loggingChannelsToExport)
			{
				// License roles decide whether GetTableValue is told the channel's data is
				// visible.
				var isDataVisible = lrc.IsDataVisible(channel, true) && lrc.IsVisible(channel);
				foreach (var col in columnsToDisplay)
				{
					sb.Append($"{channel.GetTableValue(col, isDataVisible).EscapeCSV()}{separator}");
				}
				sb.Remove(sb.Length - 1, 1);
				sb.Append(System.Environment.NewLine);
			}

			return sb.ToString();
		}

		public void ExportChannelsToFile(IWin32Window uiOwner, string defaultFileName, Device device)
		{
			var dlg = ApplicationPaths.GetSaveFileDlg();
			dlg.Title = App.Properties.Resources.strExport_to_csv_file;
			dlg.InitialDirectory = ApplicationPaths.AppLastExportLoggerTablePath;
			dlg.FileName = defaultFileName;
			dlg.Filter = App.Properties.Resources.strCSVFileFilter;
			dlg.DefaultExt = App.Properties.Resources.strCSV;
			if (DialogResult.OK != dlg.ShowDialog(uiOwner))
				return;

			// The path is saved before writing, so a failed write still changes the next initial
			// directory.
			ApplicationPaths.AppLastExportLoggerTablePath = dlg.FileName;

			// Write errors are shown in a message box instead of propagating, and the cursor is
			// restored in every case.
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				using (var file = new StreamWriter(dlg.FileName))
				{
					// The "sep=" first line tells spreadsheet programs which separator the file
					// uses.
					file.WriteLine($"\"sep={separator}\"");
					file.Write(ExportChannels(device));
				}
			}
			catch (System.Exception ex)
			{
				TaskDialog.MessageBox(uiOwner, Application.ProductName, App.Properties.Resources.strErrLogExport, ex.Message, TaskDialogButtons.Ok, SysIcons.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
