/*
 * Produces a config.xml file in a temporary location and registers it in the caller's dictionary,
 * with the temporary path as key and "config.xml" as value. The file has a Configuration root
 * element with a version attribute. When the platform supports a time master, a partial provider
 * writes its element inside the root. Any exception is logged and turned into a false return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

using RaceCon.Common;
using Common.Logging;
using TorleTo.Configuration.PartialConfigProvider;


namespace TorleTo.Configuration
{
    public class BuildConfigProvider
    {
        #region Fields
        private readonly Platform platform;
        /// <summary>
        /// Set only when the platform supports a time master. Otherwise it stays null, and the
        /// configuration holds just the root element.
        /// </summary>
        private readonly IBuildConfigProvider timeMasterConfigProvider;
        #endregion Fields
        #region Construction
        public BuildConfigProvider(Platform plf)
        {
            this.platform = plf;
            if (plf.SupportsTimeMaster== true)
            {
                this.timeMasterConfigProvider = new TimeMasterConfigProvider();
            }
        }
        #endregion Construction
        #region Public Methods
        public bool BuildConfiguration(Dictionary<string, string> files)
        {
            try
            {
                string configFilename = ApplicationPaths.GetTemporaryFile();

                // FileShare.Read lets other readers open the file while it is written; the writer
                // is closed inside the block, before the stream is disposed.
                using (var fs = new FileStream(configFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    var writer = new XmlTextWriter(fs, Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartDocument();
                    writer.WriteStartElement("Configuration");
                    writer.WriteAttributeString("version", RcSettings.Default.ConfigXmlVersion.ToString());

                    timeMasterConfigProvider?.BuildPartialConfiguration(writer, this.platform);

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }

                // Dictionary.Add throws on a duplicate key, and that exception is caught below, so
                // the method returns false. The temporary file has already been written by then.
                files.Add(configFilename, "config.xml");
                return true;
            }
            catch (Exception ex)
            {
                // If the failure happens before Add, the caller's dictionary is left unchanged.
                RcLogger.Error(this, "caught exception on creating config.xml file: " + ex.Message, ex);
                return false;
            }
        }
        #endregion Public Methods
    }
}
