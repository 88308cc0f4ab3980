/*
 * Defines a channel that follows the CCP conventions on top of ChannelMasterDevice. It fixes the
 * byte order to little endian. It stores the rate under its own XML element name and groups the
 * rate, timeout and default value texts in one property grid category. It also makes the project
 * load check report older projects.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using A2L = RaceCon.A2L;

using App.Properties;
using RaceCon.Licensing;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
	public sealed class ChannelCCP : ChannelMasterDevice
	{
		public static string getDisplayTypeName()
		{
			return Resources.strDisplayTypeChannelECU;
		}

		public ChannelCCP()
			: base()
		{
		}

		public ChannelCCP(string a2LName, int a2LIndex)
			: base(a2LName, a2LIndex)
		{
		}

		[XmlIgnore]
		[ReadOnly(true)]
		public override A2L.ByteOrders ByteOrder
		{
			get
			{
				// The byte order is always little endian, and the empty setter discards any value
				// that is assigned.
				return A2L.ByteOrders.LittleEndian;
			}
			set
			{
				// Dummy read-only property
			}
		}

		/// <summary>
		/// Writing the base rate under the "CCPRate" element gives this class its own XML element
		/// name for the value.
		/// </summary>
		[XmlElement("CCPRate")]
		public override int Rate
		{
			get
			{
				return base.Rate;
			}
			set
			{
				base.Rate = value;
			}
		}

		[XmlIgnore]
		[Category("CCP Channel properties")]
		public override string RateStr
		{
			get
			{
				return base.RateStr;
			}
			set
			{
				base.RateStr = value;
			}
		}

		protected internal override uint MasterType
		{
			get
			{
				return 116u;
			}
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			// The check is true when the base check is true, or when the project was last written
			// before mRCVersion2_5_1_1700.
			return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport)
				|| (versionLastWritten < mRCVersion2_5_1_1700);
		}

		[Category("CCP Channel properties")]
		public override string TimeoutStr
		{
			get
			{
				return base.TimeoutStr;
			}
		}

		[Category("CCP Channel properties")]
		public override string DefaultValueStr
		{
			get
			{
				return base.DefaultValueStr;
			}
		}

		private const string CATEGORY = "CCP Channel properties";
	}
}
