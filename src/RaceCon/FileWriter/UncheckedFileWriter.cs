/*
 * Defines shared numeric constants and a Latin-1 encoding, and writes a small UTF-8 XML file that
 * records one project file name. WriteUncheckedFile creates or overwrites the target file and
 * writes an UncheckedContent root holding one RaceConProjectFileName element with the name as an
 * attribute. It reports success through its return value and never throws: on an exception it
 * appends a formatted message to the caller's builder.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using App.Properties;

namespace RaceCon.FileWriter
{
    public static class PLConstants
    {
        public const int LENGTH_PASSWORD = 32;
        public const int LENGTH_PASSWORDHINT_V2 = 200;
        public const int LENGTH_PASSWORDHINT = 222;
        internal const int CRYPT_PASSWORD_MULTIPLIER = 17;
        internal const int CRYPT_PASSWORDHINT_MULTIPLIER = 19;
        internal const int LENGTH_IDENT = 16;
        internal const int LENGTH_FILENAME = 258;
        internal const int LENGTH_ASAPNAME = 32;
        internal const int LENGTH_PSTNAME = 32;
        internal const int LENGTH_USERINFO = 32;
        internal const int ENTRY_SIZE = 4;
        internal const int MAX_BLOCKS = 254;
        public const int MAX_BYTES_TELEMETRYBLOCK = 247;
        internal const int C40_LENGTH_8 = 8;
        internal const ushort ACQ_INFO_VERSION16 = 2;
        internal const ushort ACQ_INFO_VERSION64 = 3;
        public const int MAX_BYTES_C60_ECU_BLOCK = 53;
        /// <summary>
        /// ISO-8859-1 maps each byte 0–255 to one character, so text converts to bytes one-for-one.
        /// </summary>
        public static Encoding DarabEncoding = Encoding.GetEncoding("ISO-8859-1");
    }
    internal static class UncheckedFileWriter
    {
        internal static bool WriteUncheckedFile(string fileNameDatContent, string filePath, StringBuilder msg)
        {
            try
            {
                // FileMode.Create truncates an existing file; FileShare.Read lets other readers
                // open it while writing.
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    XmlTextWriter writer = new XmlTextWriter(fs, Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("UncheckedContent");
                    writer.WriteStartElement("RaceConProjectFileName");
                    // The writer escapes markup characters in the name, so any string yields valid
                    // XML.
                    writer.WriteAttributeString("name", fileNameDatContent);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    // Closing the writer also closes the stream, before the using block disposes
                    // it.
                    writer.Close();
                }
            }
            catch (Exception exc)
            {
                // The exception text fills the resource's format placeholder; earlier contents of
                // msg are kept.
                msg.AppendFormat(Resources.strErrorWritingUncheckedXmlFile, exc.Message);
                return false;
            }
            return true;
        }
    }
}
