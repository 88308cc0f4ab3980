/*
 * Names the apps.xml file and its tag and attribute strings; DeviceName holds the attribute name
 * "name", not a device name.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class ApplicationXmlDefinition
    {
        public const string ApplicationXmlFileName = "apps.xml";
        public const string ApplicationListTag = "Applicationlist";
        public const string ApplicationTag = "Application";
        public const string PidAttribute = "pid";
        public const string DeviceName = "name";
    }
}
