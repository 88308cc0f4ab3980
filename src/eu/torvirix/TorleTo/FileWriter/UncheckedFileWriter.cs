using System;
using System.IO;
using System.Text;
using System.Xml;

namespace eu.torvirix.TorleTo.FileWriter
{
    /// <summary>
    /// Methoden zum Aufbereiten einer UncheckedContent-Datei im RCP, in der die Anforderungen an den Testlauf definiert werden.
    /// </summary>
    public static class UncheckedFileWriter
    {
        /// <summary>
        /// Speichert eine Datei mit der aktuellen RaceCon-Testlaufbeschreibung.
        /// </summary>
        /// <param name="fileNameDatContent">Dateiname des Testlaufs, welcher als Entschlüsselung für den SteuerCon fungiert.</param>
        /// <param name="filePath">Speicherort</param>
        /// <param name="msg">Referenzierte Rückgabe als String, welche das Ergebnis erläutert!</param>
        /// <returns>Rückmeldung über den erfolgreichen Vorgang mit true</returns>
        public static bool WriteUncheckedFile(string fileNameDatContent, string filePath, StringBuilder msg)
        {
            // Every exception from opening or writing the file ends in the catch below, so callers
            // only ever see true or false plus a text appended to msg.
            try
            {
                // FileMode.Create truncates an existing file, so a previous run's description is
                // replaced, not appended to.
                using (FileStream fstream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    XmlTextWriter xmlWriter = new XmlTextWriter(fstream, Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.WriteStartDocument();

                    xmlWriter.WriteStartElement("UncheckedContent");

                    xmlWriter.WriteStartElement("RaceConProjectFileName");
                    xmlWriter.WriteAttributeString("name", fileNameDatContent);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    // Flush before Close so the buffered XML reaches the stream before the using
                    // block disposes it.
                    xmlWriter.Flush();
                    xmlWriter.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // msg is appended to, not cleared, so earlier text in the caller's builder stays
                // in front.
                msg.AppendFormat(App.Properties.Resources.strErrorWritingUncheckedXmlFile, ex.Message);
                return false;
            }
        }
    }
}
