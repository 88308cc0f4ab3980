/*
 * Holds one version string, set in the constructor and read-only afterwards.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox
{
    public class Metadata
    {
        public Metadata(string mxaVersion)
        {
            MxaVersion = mxaVersion;
        }

        public string MxaVersion { get; }
    }

}
