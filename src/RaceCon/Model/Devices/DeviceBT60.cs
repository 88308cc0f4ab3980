/*
 * Models a device whose A2L file, EPK and measuring-media text are hidden from property grids, and
 * which reports no connection state and no document. Its display name and icons come from
 * application resources. Its license check returns an exception object rather than throwing one.
 * Its context menu is the base menu for no ribbon page with the copy, paste and delete items
 * removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;

namespace RaceCon.Model.Devices;

public class DeviceBT60 : Device
{

	public static string getDisplayTypeName()
	{
		return App.Properties.Resources.strCustomECUName;
	}

	public DeviceBT60()
		: base()
	{
		// Each new instance gets the fixed name and a freshly generated part GUID, so instances
		// never share a part identifier.
		mName = "BT60";
		DevicePartGuid = Guid.NewGuid();
	}

	[XmlIgnore]
	[Browsable(false)]
	public override string A2LFile
	{
		get { return string.Empty; }
		// The setter discards any value, so the getter keeps returning an empty string; XmlIgnore
		// also keeps it out of serialized files.
		set { return; }
	}

	public override bool HasConnectionState
	{
		get { return false; }
	}

	[Browsable(false)]
	public override string EPK
	{
		get { return string.Empty; }
	}

	[XmlIgnore]
	[Browsable(false)]
	public override string CurrentMeasuringMediaStr
	{
		get
		{
			return base.CurrentMeasuringMediaStr;
		}
	}

	protected internal override Exception LicenseIssueException
	{
		get
		{
			// A null result means the BT60 license flag is set; otherwise an exception naming this
			// type is returned to the caller, not thrown here.
			if (!LicenseVerifier.LicenseProperties.LicenseBT60)
			{
				return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
			}
			return null;
		}
	}

	public override bool hasDocument()
	{
		return false;
	}

	public override DocumentType getDocumentType()
	{
		return DocumentType.Unknown;
	}

	public override Image getImageSmall2D()
	{
		return App.Properties.Resources.bt55_16;
	}

	public override Image getImageSmall3D()
	{
		return App.Properties.Resources.bt55_48;
	}

	public override Image getImageDevice2D()
	{
		return App.Properties.Resources.bt55_48x48;
	}

	[CoverageExclude]
	public override List<ToolStripItem> getDeviceCMItems()
	{
		return removeItemsCopyPasteDelete(getCMItems(RibbonPageType.None));
	}

	public override Image getImageRibbonLarge()
	{
		return App.Properties.Resources.rcfl_device_bt55_32px;
	}

	public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
}
