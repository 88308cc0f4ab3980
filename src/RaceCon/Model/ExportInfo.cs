namespace RaceCon.Model
{
	using System.Xml.Serialization;
	using RaceCon.Licensing;

	/// <summary>
	/// Export metadata serialized with the file.
	/// </summary>
	public class ExportInfo
	{
		/// <summary>
		/// Determines whether this instance is patch file.
		/// </summary>
		/// <remarks>
		///  <c> true </c> if this instance is patch file; otherwise, <c>false</c>.
		/// </remarks>
		[XmlAttribute]
		public bool IsPatchFile { set; get; }
		/// <summary>
		/// The license of the exporting side, as carried in the export.
		/// </summary>
		public LicenseProperties ExporterLicense { get; set; }
	}
}
