/*
 * Stores a link target as one slash-separated label and exposes its segments as properties. Only
 * Label is XML-serialised; the other properties re-split it on every read.
 */
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model
{
	public struct MissingLink
	{
		private string mLabel;

		/// <summary>
		/// For ("n","Cls","Dev") the label is "Cls/Dev/n", so DeviceFamily is "Cls", TypeName
		/// "Dev", Name "n".
		/// </summary>
		public MissingLink(string name, string deviceClass, string deviceName)
		{
			mLabel = $"{deviceClass}/{deviceName}/{name}";
		}

		public MissingLink(BoxElement element)
		{
			mLabel = LinkTargetGenerator.MakeLinkTarget(element);
		}

		public MissingLink(string label)
		{
			mLabel = label;
		}

		[XmlIgnore]
		public string Name => Label.Split('/').ElementAtOrDefault(2);

        [XmlIgnore]
        public string TypeName => Label.Split('/').ElementAtOrDefault(1);

        [XmlIgnore]
		public string DeviceFamily => Label.Split('/').FirstOrDefault();

		[XmlIgnore]
		public string DeviceName
		{
			get
			{
				string[] s = Label.Split('/');
				// DeviceName needs a fourth segment; the three-part constructor yields an empty
				// string here.
				if (s.Length <= 3)
				{
					return string.Empty;
				}

				return s[3];
			}
		}

		[XmlAttribute]
		public string Label
		{
			get { return mLabel ?? string.Empty; }
			set { mLabel = value; }
		}
	}
}
