/*
 * Collects the element names, attribute names and fixed values of an XML format as compile-time
 * string constants. It is internal and static, holds no state and has no methods. Several names
 * differ only in spelling or casing, so each constant must be used exactly as written.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;


namespace eu.torvirix.BoxElement.Definitions.Xml
{
	internal static class DatXmlDefinition
	{
		/// <summary>
		/// The text written for a true flag is the digit one, not a boolean word.
		/// </summary>
		public const string TrueValue = "1";
		/// <summary>
		/// These three constants are the accepted text values of the telemetry mode.
		/// </summary>
		public const string TeleModeTypeFM40 = "FM40";
		public const string TeleModeTypeGSM = "GSM";
		public const string TeleModeTypeEthernet = "ETHERNET";
		public const string AcquisitionInfo = "AcqInfo";
		public const string RaceConProjectFileName = "RaceConProjectFileName";

		public const string AsapName = "AsapName";
		public const string PstName = "PstName";

		public const string UserInfo = "UserInfo";
		public const string GlobStartCondition = "GlobStartCond";
		public const string PreTriggerTime = "PreTriggerTime";

		public const string Block = "Block";
		public const string CopySequence = "CopySeq";

		/// <summary>
		/// XML names are case-sensitive, so the mixed casing here must be kept exactly, such as
		/// adr, Condition and lapdist.
		/// </summary>
		public const string Address = "adr";
		public const string Condition = "Condition";
		public const string UncheckedContent = "UncheckedContent";
		public const string TeleInfo = "TeleInfo";
		public const string Lapdist = "lapdist";
		public const string GPSLat = "GPSLat";
		public const string GPSLong = "GPSLong";
		public const string StartCond = "StartCond";
		public const string RemoteLogging = "RemoteLogging";

		// BoxElement xmlns:xsi Update
		public const string XmlNamespace = "xmlns:xsi";
		/// <summary>
		/// The xsi prefix in this name resolves only where the xmlns:xsi declaration above is
		/// present on the same element or an enclosing one.
		/// </summary>
		public const string XmlSchemaLocation = "xsi:noNamespaceSchemaLocation";

		// Identification
		public const string Identification = "ident";

		// Version:100
		public const string NumberOfBlocks = "num_blocks";
		public const string Version = "version";

		// Conditions
		public const string NumberOfConditions = "num_conditions";

		public const string Name = "name";
		public const string Idx = "idx";

		public const string Time = "time";

		public const string ConditionId = "cond_id";

		/// <summary>
		/// FalseDiv and TrueDiv are a pair of attribute names used alongside ConditionId.
		/// </summary>
		public const string FalseDiv = "false_div";
		public const string TrueDiv = "true_div";

		public const string Type = "type";

		public const string Raster = "Raster";
		public const string NumberOfSequences = "num_seqs";
		public const string Align = "align";
		public const string Number = "num";
		public const string Size = "size";

		public const string Protocol = "protocol";
		public const string SoftwareId = "SoftwareID";
		public const string TelemetrieMode = "TelemetrieMode";
		public const string TeleIp = "TeleIp";
		public const string TelePort = "TelePort";
		public const string Baudrate = "baudrate";
		public const string ProjectCode = "projectCode";

		public const string Pause = "pause";

		public const string CloudStatistic = "CloudStatistic";
		public const string DataRate = "DataRate";
		/// <summary>
		/// This is a separate name from PreTriggerTime, since both spelling and casing differ, and
		/// the two must not be swapped.
		/// </summary>
		public const string Pretrigger = "pretrigger";
		public const string TeleBlock = "tele_blk";

		/// <summary>
		/// These plain lowercase names are distinct from TeleIp and TelePort above.
		/// </summary>
		public const string IP = "ip";
		public const string Port = "port";
		public const string DcpSendAtFrag = "dcpSendAtFrag";
		public const string DcpRepetitionCount = "dcpRepetitionCount";
		public const string RateLimit = "rateLimit";
		public const string Device = "device";
	}
}
