namespace RaceCon.Common
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml.Serialization;

	// The class used to serialize the XML used by RaceCon.
	// Path: LogDef/LogCfg/pin_cfg.xml
	[XmlRoot("PinCfgs")]
	public sealed class PinCfgXmlDefinition
	{
		/// <summary>
		/// The file name inside LogDef/LogCfg that this serializer writes.
		/// </summary>
		public const string PinCfgXmlFileName = "pin_cfg.xml";

		// Public and internal members
		public PinCfg[] PinCfgs;

		#region helpers when generating the xml

		/// <summary>
		/// Pin configuration.
		/// </summary>
		public struct PinCfg
		{
			/// <summary>
			/// Written as attributes, not elements; null values are left out.
			/// </summary>
			[XmlAttribute]
			public string Name;

			[XmlAttribute]
			public string Additional;
		}

		/// <summary>
		/// We store serializer in a static reference and create it on demand.
		/// </summary>
		private static readonly XmlSerializer Serializer = SafeXmlSerializerFactory.create(typeof(PinCfgXmlDefinition));

		#endregion // helpers when generating the PageInfo xml.

		#region helpers when generating all xmls

		/// <summary>
		///     Serializes the object to XML.
		/// </summary>
		/// <param name="pinCfgs">the configurations for the pins</param>
		/// <returns>XML of the pin configurations.</returns>
		internal static MemoryStream Serialize(IEnumerable<PinCfg> pinCfgs)
		{
			// The stream is left at the end after writing; callers must reset Position before
			// reading and must dispose it.
			MemoryStream newMemoryStream = new MemoryStream();

			// The sequence is copied to an array once, before serializing.
			var pinCfg = new PinCfgXmlDefinition { PinCfgs = pinCfgs.ToArray() };

			// We are not interested in the "xmlns:xsi"/"xmlns:xsd" namespaces added by default.
			XmlSerializerNamespaces ns;

			// Create a new struct with the name information that we want.
			ns = new XmlSerializerNamespaces(); // We will pass this serializer namespace struct to serialize below.
			// An empty prefix and namespace keep the default xsi and xsd declarations out of the
			// root.
			ns.Add("", "");

			// Write the XML.
			Serializer.Serialize(newMemoryStream, pinCfg, ns);

			// Ownership of the stream passes to the caller.
			return newMemoryStream;
		}

		#endregion // helpers when generating all xmls.
	}
}
