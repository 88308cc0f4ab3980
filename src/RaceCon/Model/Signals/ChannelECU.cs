/*
 * Defines an A2L-backed ECU channel that is serialized under the XML type name "ChannelRamDDU". It
 * never exports. Its address and byte order are not stored: they are worked out from the owning
 * device and the A2L measurement. It hides configuration and burst channels depending on the
 * license and the logger setup. On project load it splits old array-style names into a name and an
 * index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

using DX = RaceCon.A2L;

using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
	[XmlType("ChannelRamDDU")]
	public sealed class ChannelECU : ChannelA2L
	{
		public static string getDisplayTypeName()
		{
			return Resources.strDisplayTypeChannelECU;
		}

		public ChannelECU()
			: base()
		{
		}

		internal ChannelECU(string a2LName, int a2LIndex)
			: base(a2LName, a2LIndex)
		{
		}

		[XmlIgnore]
		public override bool IsExport
		{
			get
			{
				return false;
			}
			set
			{
				// Dummy property to ignore IsExport setting
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override uint Address
		{
			get
			{
				// With no device the address is 0. With no measurement the device builds the
				// address from 0. For index n > 0 the offset is width*(n-1), so a 4-byte value at
				// index 3 sits at base + 8.
				uint address = getDevice()?.BuildDeviceAddress(getA2LMeasurement()?.Address ?? 0) ?? uint.MinValue;
				if (A2LIndex > 0)
				{
					address += getDataWidthInBytes() * (uint)(A2LIndex - 1);
				}

				return address;
			}
			set
			{ }
		}

		[XmlIgnore]
		public override DX::ByteOrders ByteOrder
		{
			get
			{
				// The byte order always comes from the A2L measurement, and the setter ignores any
				// value.
				return getA2LMeasurement().Byteorder;
			}
			set
			{ }
		}

		[XmlIgnore]
		public override SamplingRateTypesLog SupportedHslRates
		{
			get
			{
				// The binary | operator binds tighter than ??. With a parent device, its rates for
				// this A2L name are OR-ed into the base flags. Without one, the lifted | gives
				// null and only the base rates are returned.
				return getParent<Device>()?.GetSupportedHslRates(A2LName) | base.SupportedHslRates ?? base.SupportedHslRates;
			}
		}

		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			List<ToolStripItem> retval = base.getCMItems(ribbonView);

			getBasicCMItems(BasicBoxElementTasks.Properties, retval);

			return retval;
		}

		public override VisibilityType getVisibilityType(bool testHidden = true)
		{
			VisibilityType retval = base.getVisibilityType(testHidden);
			// Only channels that are still visible are checked further. Without a master license,
			// channels on a Platform whose name starts with "Cfg" are hidden.
			if (retval > VisibilityType.None)
			{
				Device dev = getDevice();
				if (!LicenseVerifier.LicenseProperties.IsMasterLicense
					&& dev is Platform
					&& Name.StartsWith("Cfg"))
				{
					return VisibilityType.None;
				}
				else
				{
					PlatformLogger logger = dev as PlatformLogger;
					// A burst channel on a PlatformLogger that has no ECU is shown only on the
					// vehicle's system logger, and only while the vehicle allows burst channels.
					if (   logger != null
						&& logger.ECU == null
						&& IsBT60Burst(A2LName))
					{
						Vehicle system = getParent<Vehicle>();
						if (logger != system.SystemLogger
							|| getParent<Vehicle>()?.BurstChannelsVisible() == false)
						{
							return VisibilityType.None;
						}
					}
				}
			}

			return retval;
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool breakFree = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

			if (versionLastWritten < mRCVersion1_2_1_5)
			{
				// + migrate array name & index to separate A2L name sections (pre 1.2.1.5)
				Match m = mA2LArrayMatcher.Match(A2LName);
				// For example, "SPEED_12" becomes the name "SPEED" with index 12, and the project
				// is flagged. Names that end in more than three digits do not match the pattern
				// and stay as they are.
				if (m.Success && A2LName.EndsWith(m.Value))
				{
					A2LName = A2LName.Substring(0, m.Index);
					A2LIndex = int.Parse(m.Value.Substring(1, m.Value.Length - 1));
					breakFree = true;
				}
			}

			return breakFree;
		}

		internal static bool IsBT60Burst(string name)
		{
			// The prefix test uses the current culture and ignores case, so "burst_x" also counts
			// as a burst channel.
			return name.StartsWith(strBurstElement, StringComparison.CurrentCultureIgnoreCase);
		}
		private static readonly Regex mA2LArrayMatcher = new Regex(@"_\d{1,3}$");
		private const string strBurstElement = "BURST_";


	}


}
