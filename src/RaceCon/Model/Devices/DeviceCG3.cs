/*
 * Builds a PPM2 platform logger device from a program archive. Create extracts the archive's files
 * for the logger's data path into a CG3 subfolder of the target path. It then hands the extractor,
 * PID, IP, outing counter mode, GUID and logger description to the private constructor, which
 * passes them to the base class. The remaining members supply resource images and the license
 * check. They also supply validation options that demand unique IPs, and a new remote file
 * configuration service and RAUC update service on each property read.
 */
using System;
using System.Drawing;
using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices;

public class DeviceCG3 : PlatformLoggerPPM2
{

	public static string getDisplayTypeName()
	{
		return App.Properties.Resources.strCG3Name;
	}

	internal static DeviceCG3 Create(string ip, MS6DeviceDescription.DLP dlp, string srcPath, string targetPath, OutingCounterModes mode, Guid guid)
	{
		string mPn = dlp.DataPath;
		PaExtractor ex = new PaExtractor();
		ex.Extract(srcPath, mPn, targetPath, "\\CG3", FileTypeCategory.PST_EDS_DCP_A2L_SGO_ECC);
		// The PID is cast through int to DevicePids, so the enum value equals the numeric PID in
		// the description.
		return new DeviceCG3((DevicePids)(int)dlp.PID, ip, ex, mode, guid, dlp);
	}

	public DeviceCG3()
		: base()
	{
	}

	private DeviceCG3(DevicePids pid, string ipAddress, PaExtractor ex, OutingCounterModes outingCounterMode, Guid devicePartGuid, MS6DeviceDescription.DLP dlp)
		: base(pid, ipAddress, ex, outingCounterMode, devicePartGuid, dlp)
	{
	}

	/// <summary>
	/// The lock name follows the localized display name, so it changes with the resource string.
	/// </summary>
	private protected override string PstLockName => getDisplayTypeName();

	public override Image getImageSmall2D()
	{
		return App.Properties.Resources.CG3_16;
	}

	public override Image getImageSmall3D()
	{
		return App.Properties.Resources.CG3_48;
	}

	public override Image getImageDevice2D()
	{
		return App.Properties.Resources.CG3_48x48;
	}

	public override Image getImageRibbonLarge()
	{
		return App.Properties.Resources.CG3_48;
	}

	public override bool isEngineController()
	{
		// Without an ECU description the device is never an engine controller; with one, only the
		// engine device type qualifies.
		if (ECU == null)
		{
			return false;
		}
		return (ECU.DeviceType == MS6DeviceDescription.DEVICETYPE.engine);
	}

	protected internal override Exception LicenseIssueException
	{
		get
		{
			if (!LicenseVerifier.LicenseProperties.LicenseCG3)
			{
				return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
			}
			return null;
		}
	}

	private protected override RaceCon.Core.ProgramArchive.Validation.Options MakeValidationOptions()
	{
		// These options are built new here, not from the base options, so base settings do not
		// carry over; unique IPs are checked across devices.
		return new RaceCon.Core.ProgramArchive.Validation.Options()
		{
			AllowedFileExtensions = FileUsage,
			ObjectToUseAsErrorSource = this,
			DeviceTypeName = getTypeName(),
			CheckForUniqueIPs = true
		};
	}

	public override bool requiresV21Archive() => false;

	/// <summary>
	/// Each read of these two properties creates a new service object bound to this device, so
	/// callers should not expect the same instance twice.
	/// </summary>
	public override RaceCon.Core.RemoteFileConfiguration.IFileConfigurationService FileConfigurationService => new RaceCon.Core.RemoteFileConfiguration.PPM4FileConfigurationService(this);
	public override RaceCon.Core.FirmwareUpdate.IFirmwareUpdateService RaucUpdateService => new RaceCon.Core.TorleTo.RaucUpdateService(this);
}
