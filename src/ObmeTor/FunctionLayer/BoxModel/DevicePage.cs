using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace ObmeTor.FunctionLayer.BoxModel
{
	/// <summary>
	/// Kennfeldseite
	/// </summary>
	[Flags]
	public enum DevicePage
	{
		/// <summary>
		/// Kennung spezifiziert (entspricht BM_PART[ATTR="WP, CP, RP"], siehe XSD)
		/// </summary>
		NotSet = 0x0000,
		/// <summary>
		/// Arbeits Kennfeldseite (WP)
		/// </summary>
		[Description("work page")]
		WorkPage = 0x0001,
		/// <summary>
		/// Referenz Kennfeldseite (RP)
		/// </summary>
		[Description("reference page")]
		RefPage = 0x0002,
		/// <summary>
		/// Equals WorkPage | RefPage, so a flag test against WorkPage or RefPage also matches
		/// UpDownLoad.
		/// </summary>
		UpDownLoad = 0x0003,  //!< used together with web service e.g.
		/// <summary>
		/// Calibration (CP)
		/// </summary>
		[Description("calibration page")]
		CalibPage = 0x0004,
	};
}
