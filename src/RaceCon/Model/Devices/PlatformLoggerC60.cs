using System;
using System.Drawing;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.ProgramArchive;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.Licensing;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model.Devices
{
	/// <summary>
	/// This class is a logger platform representation
	/// it has standard RaceCon behaviour
	/// </summary>
	public class PlatformLoggerC60 : PlatformLogger
	{
		#region Public Statics
		/// <summary>
		/// get the display name of the device
		/// </summary>
		/// <returns></returns>
		public static string getDisplayTypeName()
		{
			return App.Properties.Resources.strC60Name;
		}
		#endregion Public Statics

		/// <summary>
		/// Restricts validation to A2L files declaring the ECU type "LPM", on top of the base
		/// options.
		/// </summary>
		private protected override RaceCon.Core.ProgramArchive.Validation.Options MakeValidationOptions() => base.MakeValidationOptions() with
		{
			SupportedA2LEcuTypes = new() { "LPM" },
		};

		#region Constructors
		/// <summary>
		/// Default LPM constructor
		/// </summary>
		public PlatformLoggerC60() : base()
		{
			mName = getTypeName();
			// Both public constructors set the same default address; the copy constructor takes
			// the address from the source logger.
			mIPAddress = "10.10.0.205";
		}

		/// <summary>
		/// Init-Type constructor
		/// </summary>
		/// <param name="a2lFile"></param>
		/// <param name="hexFile"></param>
		/// <param name="eccFile"></param>
		/// <param name="seedFilename"></param>
		/// <param name="errorTextFile"></param>
		public PlatformLoggerC60(DevicePids pid, string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, string pathToStaticFiles) : base(pid, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, Guid.NewGuid(), pathToStaticFiles)
		{
			mName = getTypeName();
			mIPAddress = "10.10.0.205";
		}

		private protected PlatformLoggerC60(PlatformLoggerC60 logger)
			: base(logger)
		{
		}
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Returns the licensing issue exception.
		/// </summary>
		protected internal override Exception LicenseIssueException
		{
			get
			{
				// An exception is returned only when the DLP license is absent; null means there
				// is no licensing issue.
				return !LicenseVerifier.LicenseProperties.LicenseDLP
					? new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()))
					: null;
			}
		}

		/// <summary>
		/// returns the path of the C60 device description files
		/// </summary>
		/// <returns></returns>
		protected internal override String getDeviceDescriptionPath()
		{
			return "\\DeviceDescriptions\\C60";
		}

		/// <summary>
		/// return the the Ribbon Symbol for a C60 
		/// </summary>
		/// <returns></returns>
		public override Image getImageRibbonLarge()
		{
			return App.Properties.Resources.rcfl_device_c60_up_32px;
		}
		#endregion Overrides
	}
}
