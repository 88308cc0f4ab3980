/*
 * Starts the flash tool. It first checks the temp drive, user settings and required files, and
 * returns silently if any check fails. It then sets up DPI, visual styles, culture, assembly
 * resolution and logging, installs fatal exception handlers and runs FlashDlg. Settings are saved
 * only after the form closes normally. Both handlers log the exception, show it, shut logging down
 * and exit with code 1, so the save is skipped in that case.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using LogConfiguration = Common.Logging.LogConfiguration;
using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.GuiLayer;
using TaskDialog = RaceCon.GuiLayer.TaskDialog;


namespace FlashTool
{
	static class Program
	{
		#region Private consts

		/// <summary>
		/// Prefix handed to CreateAssemblyResolver.
		/// </summary>
		private const string EMBEDDED_PREFIX="FlashTool.Embedded";

		#endregion

		#region Private fields

		private static FlashDlg mMainView;

		#endregion

		#region Event handling

		private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
		{
			// Only one level of InnerException is unwrapped.
			var exception = e.Exception.InnerException ?? e.Exception;
			RcLogger.Fatal(typeof(Program), App.Properties.Resources.strCaughtException, exception);
			TaskDialog.MessageBox(App.Properties.Resources.strCaughtException, exception.Message, RaceCon.GuiLayer.TaskDialogButtons.OK, RaceCon.GuiLayer.SysIcons.Error);
			// Environment.Exit ends the process without returning, so logging is shut down before
			// it.
			LogConfiguration.ShutdownRepository();
			Environment.Exit(1);
		}


		private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var exception = e.ExceptionObject as Exception;
			exception = exception?.InnerException ?? exception;
			RcLogger.Fatal(typeof(Program), App.Properties.Resources.strCaughtException, exception);
			TaskDialog.MessageBox(App.Properties.Resources.strCaughtException, exception.Message, RaceCon.GuiLayer.TaskDialogButtons.OK, RaceCon.GuiLayer.SysIcons.Error);
			LogConfiguration.ShutdownRepository();
			Environment.Exit(1);
		}

		#endregion

		#region Main

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main()
		{
			//
			// Check for accessibility
			//
			if (!ApplicationPaths.IsTempDriveAvailable()
				|| !RcSettings.LoadUserSettings()
				|| !RaceCon.Common.Extensions.LoadRequiredFiles(true))
				return;

			//
			// Earliest point of UI configuration
			//
			ConfigureUI();

			//
			// Third earliest point of configuration
			//
			RaceCon.Common.Extensions.CreateAssemblyResolver(EMBEDDED_PREFIX);
			// The logger is configured before the handlers below are installed, because they log
			// through RcLogger.
			RaceCon.Common.Extensions.ConfigureLogger();

			//
			// Catch exceptions leaving dialog handler
			//
			Application.ThreadException += OnApplicationThreadException;
			// Catches exceptions that Application.ThreadException does not see, such as those
			// thrown on other threads.
			AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

			//
			// Create main dialog
			//
			Application.Run(mMainView = new FlashDlg());

			//
			// Write user settings
			//
			RcSettings.Save();
		}

		#endregion

		#region Private methods

		private static void ConfigureUI()
		{
			//
			// Maintain DPI
			//
			Interop.ProcessDpiAwareness dpiFlags = Interop.ProcessDpiAwareness.PROCESS_DPI_UNAWARE;
			// Requests DPI-unaware mode; if the call fails, the exception is ignored and the
			// process keeps its default setting.
			try
			{
				Interop.SetProcessDpiAwareness(dpiFlags);
			}
			catch
			{
				// seems dpiFlags are not accepted
			}

			//
			// Enable xp style
			//
			Application.EnableVisualStyles();
			// WinForms requires this call before the first window is created, which is why
			// ConfigureUI runs ahead of FlashDlg.
			Application.SetCompatibleTextRenderingDefault(false);

			//
			// Change culture to enforce hh:mm date/time even if .NET settings are different
			//
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US")
			{
				NumberFormat=(NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone()
			};
			// Uses en-US for dates and text but keeps a clone of the previous culture's number
			// format, so number formatting is unchanged.
			Thread.CurrentThread.CurrentUICulture=Thread.CurrentThread.CurrentCulture;
		}

		#endregion
	}
}
