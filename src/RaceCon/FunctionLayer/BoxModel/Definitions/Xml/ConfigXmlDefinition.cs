/*
 * Holds the strings for config.xml: the file name, its Configuration and DLPResponsibilities tags,
 * the version and master attribute names, and the True/False flag text.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class ConfigXmlDefinition
    {
        public const string ConfigXmlVersion = "1";
        /// <summary>
        /// TimeMasterConfigProvider writes these same literals itself, so changing a value here
        /// doesn't change its output.
        /// </summary>
        public const string ActiveFlag = "True";
        public const string InactiveFlag = "False";
        public const string ConfigXmlFileName = "config.xml";
        public const string ConfigurationXmlTag = "Configuration";
        public const string ConfigXmlDlpResponsibilities = "DLPResponsibilities";
        public const string ConfigXmlVersionAttribute = "version";
        public const string ConfigXmlTimeMasterAttribute = "time_master";
        public const string ConfigXmlFuelconsMasterAttribute = "fuelcons_master";
        public const string ConfigXmlLaptriggerMasterAttribute = "laptrigger_master";
    }
}
