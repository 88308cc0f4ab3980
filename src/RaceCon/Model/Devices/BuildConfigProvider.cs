/*
 * Writes a platform's build configuration as an XML file and registers it for packaging.
 * BuildConfiguration creates a temporary file with a Configuration root and a version attribute.
 * The time-master provider writes its part into it only when the platform supports a time master.
 * The temporary path is then added to the caller's dictionary, mapped to the name config.xml.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaceCon.Common;

namespace RaceCon.Model.Devices
{
    sealed class BuildConfigProvider
    {
        private readonly Platform platform;
        /// <summary>
        /// Null when the platform does not support a time master; the constructor decides this
        /// once.
        /// </summary>
        private readonly IBuildConfigProvider timeMasterConfigProvider;

        // adding a new configProvider here
        public BuildConfigProvider(Platform plf)
        {
            platform = plf;
            if (plf.SupportsTimeMaster)
            {
                timeMasterConfigProvider = new TimeMasterConfigProvider();
            }
        }

        /// <summary>
        /// Returns true after writing the file and adding it to files. Any exception is logged and
        /// gives false, including Add finding the temporary path already present as a key.
        /// </summary>
        public bool BuildConfiguration(Dictionary<string, string> files)
        {
            try
            {
                // create the configuration into a temporary file
                string tmpFileName = RaceCon.Common.GuiLayer.ApplicationPaths.GetTemporaryFile();

                using (FileStream fileStream = new FileStream(tmpFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(fileStream, System.Text.Encoding.UTF8)
                    {
                        Formatting = Formatting.Indented
                    };
                    //here we create a new XML document.
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("Configuration");
                    xmlTextWriter.WriteAttributeString("version", RcSettings.Default.ConfigXmlVersion.ToString());

                    // adding a new Configuration Provider here
                    timeMasterConfigProvider?.BuildPartialConfiguration(xmlTextWriter, platform);

                    // Without a time-master provider nothing is written before this, so
                    // Configuration holds only its version attribute.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();

                    xmlTextWriter.Flush();
                    // Closed inside the using block so all XML is written before the file stream
                    // is disposed.
                    xmlTextWriter.Close();
                }

                files.Add(tmpFileName, "config.xml");

                return true;
            }
            catch (System.Exception ex)
            {
                global::Common.Logging.RcLogger.Error(this, "caught exception on creating config.xml file: " + ex.Message, ex);
                return false;
            }
        }
    }
}
