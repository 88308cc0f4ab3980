using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.FunctionLayer.BoxModel.Utils;
using RaceCon.Model;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace DraroTorRaceCon.DDUXEditor.DLL.Model
{
    /// <summary>
    /// Converts element property values three ways: to raw SBEngine bytes, to device 'Var' XML
    /// fragments, and to and from project file XML. The overloads are picked by the compile-time
    /// type of the value, so every value type needs its own overload in each group.
    /// </summary>
    public static class ElementPropertyConverter
    {
        #region Private methods
        private static void LogProjectXmlMissingAttribute(string attributeName, Type type)
        {
            // Only the missing attribute's name and the target type are logged; the caller gets
            // false and has to decide what to do.
            RcLogger.ErrorFormat(typeof(ElementPropertyConverter), string.Format(App.Properties.Resources.strMissingAttribute, attributeName, type));
        }

        private static void LogProjectXmlFailedToReadNode(string nodeName, Type type)
        {
            RcLogger.ErrorFormat(typeof(ElementPropertyConverter), string.Format(App.Properties.Resources.strFailedToReadNode, nodeName, type));
        }
        #endregion

        #region SBEngineWriter overloads

        /// <summary>
        /// Get byte array of 'float' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(float value, IDeviceGappSource device)
        {
            // BitConverter uses the machine's byte order, so on x86 this gives 4 little-endian
            // bytes, e.g. 1.0f becomes 00 00 80 3F.
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of 'int' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(int value, IDeviceGappSource device)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of 'uint' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(uint value, IDeviceGappSource device)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of 'short' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(short value, IDeviceGappSource device)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of 'char' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(sbyte value, IDeviceGappSource device)
        {
            // An sbyte is widened to short, so it is sent as 2 bytes and not 1; for example, -1
            // becomes FF FF.
            var result = BitConverter.GetBytes((short)value);
            return result;
        }

        /// <summary>
        /// Get byte array of 'ushort' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(ushort value, IDeviceGappSource device)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of 'byte' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(byte value, IDeviceGappSource device)
        {
            // A byte is sent as itself, one byte long, with no conversion.
            return new [] { value };
        }

        /// <summary>
        /// Get byte array of 'bool' value including all SBEngine escape characters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static byte[] ToSBEngine(bool value, IDeviceGappSource device)
        {
            // BitConverter writes a bool as one byte, 1 or 0.
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Get byte array of string with terminator '\0'.
        /// </summary>
        /// <param name="value">Represent a string.</param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        public static byte[] ToSBEngine(string value, IDeviceGappSource device)
        {
            // The '\0' terminator is added before encoding, so the bytes end in a 0 byte. A null
            // value throws here.
            string parsingValue = value.WithTerminator();
            var result = Encoding.UTF8.GetBytes(parsingValue);
            return result;
        }

        /// <summary>
        /// Get byte array of FileType with terminator '\0'.
        /// </summary>
        /// <param name="value">Represent a FileType.</param>
        /// <param name="device">Need for get GAPP folder path.</param>
        /// <returns></returns>
        public static byte[] ToSBEngine(FileType value, IDeviceGappSource device)
        {
            // An empty filename or a missing device both give a single 0 byte, which is an empty
            // terminated string.
            if (!string.IsNullOrEmpty(value.Filename) && device != null)
            {
                // This is the full path on the device: GAPP root, then Images, then the style
                // folder, then the file name. The device version from ToDevice uses only the
                // relative part.
                string filePath = Path.Combine(device.GappDirectorySource, "Images", value.GetStyleDirectoryName() , value.Filename);
                string parsingValue = filePath.WithTerminator();
                var result = Encoding.UTF8.GetBytes(parsingValue);
                return result;
            }
            else
            {
                // A one-byte zeroed array is the same as an empty string with its terminator.
                return new byte[1];
            }
        }

        /// <summary>
        /// Get byte array of TickType.
        /// </summary>
        /// <param name="value">Represent a TickType.</param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        public static byte[] ToSBEngine(TickType value, IDeviceGappSource device)
        {
            var tics = new StringBuilder();
            var dataTable = value.Tics;

            // Each row becomes its cells joined by ';' and closed with '|'. Column 0 is skipped,
            // so it never reaches the device. For example, rows (k,0,A) and (k,10,B) give
            // "0;A;|10;B;|".
            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                foreach (System.Data.DataColumn col in dataTable.Columns)
                {
                    // Column 0 is left out of the output. ToDevice for TickType skips it in the
                    // same way.
                    if (col.Ordinal != 0)
                    {
                        tics.Append(string.Format("{0}", row[col.Ordinal]));
                        tics.Append(";");
                    }
                }

                tics.Append("|");
            }

            string parsingValue = tics.ToString().WithTerminator();
            var result = Encoding.UTF8.GetBytes(parsingValue);
            return result;
        }

        /// <summary>
        /// Get byte array of Rectangle.
        /// </summary>
        /// <param name="value">Represent RectangleType.</param>
        /// <param name="device">Not used for that type, so it should be null.</param>
        /// <returns></returns>
        public static byte[] ToSBEngine(RectangleType value, IDeviceGappSource device)
        {
            // The layout is four 2-byte fields in the order X, Width, Y, Height, not X, Y, Width,
            // Height. Only the low 2 bytes of each value are copied.
            var result = new byte[8];
            Buffer.BlockCopy(BitConverter.GetBytes(value.X.Value), 0, result, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(value.Width.Value), 0, result, 2, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(value.Y.Value), 0, result, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(value.Height.Value), 0, result, 6, 2);
            return result;
        }
        #endregion

        #region Device methods

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'float' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(float value, string name)
        {
            // Invariant culture keeps '.' as the decimal separator whatever the locale is, so 1.5
            // is written as "1.5" and never "1,5".
            return ToDevice(value.ToString(CultureInfo.InvariantCulture), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'int' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(int value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'uint' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(uint value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'short' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(short value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'ushort' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(ushort value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'char' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(sbyte value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }


        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'byte' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(byte value, string name)
        {
            return ToDevice(value.ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'bool' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(bool value, string name)
        {
            // A bool is written as 0 or 1, not True or False.
            return ToDevice(Convert.ToInt32(value).ToString(), name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'string' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(string value, string name)
        {
            // A null value throws here, because GetType is called on it.
            return ToDevice(value, name, value.GetType());
        }

        /// <summary>
        /// Get xml string format '(Name, DataType, Value)' of 'FileType' value.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(FileType value, string name)
        {
            var valuePath = string.Empty;

            // The path uses forward slashes, is relative to the GAPP root, and is sent with type
            // string.
            if (value?.Filename != null)
            {
                valuePath = Path.Combine("Images", value.GetStyleDirectoryName(), value.Filename).WithForwardSlashes();
            }

            // Both a null FileType and an empty filename give an empty value string.
            return ToDevice(!string.IsNullOrEmpty(value?.Filename) ? valuePath : string.Empty, name, typeof(string));
        }

        /// <summary>
        /// Get xml string format of TickType.
        /// </summary>
        /// <param name="value">Represent property, that will be converted</param>
        /// <param name="name">Pass name of the 'Var' tag.</param>
        /// <returns></returns>
        public static string ToDevice(TickType value, string name)
        {
            var outXml = new StringBuilder();
            var innerValue = new StringBuilder();

            // This writes two sibling Var elements. The fragment conformance level allows more
            // than one root element.
            using (XmlWriter writer = XmlWriter.Create(outXml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                // Var 1 TickMarkMode
                writer.WriteStartElement("Var");
                // The tick mode is always written under the fixed name "tick_mode", whatever name
                // is passed in.
                writer.WriteAttributeString("name", "tick_mode");
                writer.WriteAttributeString("type", TypeConversion.ToDisplayDataType(value.TickMarkMode.ModeNumber.GetType()).ToString());
                writer.WriteAttributeString("value", value.TickMarkMode.ModeNumber.ToString());
                writer.WriteEndElement();

                // Var 2 TickType
                writer.WriteStartElement("Var");
                writer.WriteAttributeString("name", name);

                var dataTable = value.Tics;

                // This uses the same row and column encoding as ToSBEngine(TickType), but without
                // the '\0' terminator.
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    foreach (System.Data.DataColumn col in dataTable.Columns)
                    {
                        if (col.Ordinal != 0)
                        {
                            innerValue.Append(string.Format("{0}",row[col.Ordinal]));
                            innerValue.Append(";");
                        }
                    }

                    innerValue.Append("|");
                }

                var tics = innerValue.ToString();
                writer.WriteAttributeString("type", TypeConversion.ToDisplayDataType(tics.GetType()).ToString());
                writer.WriteAttributeString("value", tics);
                writer.WriteEndElement();

                writer.Flush();
            }

            return outXml.ToString();
        }

        public static string ToDevice(ChannelType value, string name)
        {
            var xml = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment
            }))
            {
                // A linked channel is written under the element name passed in. An unlinked
                // AlarmInput is still written with its fields. Any other unlinked channel gives
                // either an empty "channel" Var (for ChInput) or nothing.
                if (value.LinkId != 0)
                {
                    writer.WriteStartElement(name);
                }
                else if(name.Equals("AlarmInput"))
                {
                    writer.WriteStartElement("AlarmInput");
                }
                else
                {
                    // This return happens inside the using block, so the writer is disposed
                    // without anything being written.
                    if(name.Equals("ChInput"))
                        return ToDevice(string.Empty, "channel", typeof(string));

                    return string.Empty;
                }

                writer.WriteAttributeString("name", value.Name);
                writer.WriteAttributeString("type", TypeConversion.ToDisplayDataType(value.DataType).ToString());
                writer.WriteAttributeString("a", value.QuantA.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("b", value.QuantB.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("c", value.QuantC.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("d", value.QuantD.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("e", value.QuantE.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("f", value.QuantF.ToString(CultureInfo.InvariantCulture));
                // The address and mask are written in hexadecimal with no prefix; for example, 255
                // becomes "FF".
                writer.WriteAttributeString("adr", value.Address.ToString("X"));
                writer.WriteAttributeString("mask", value.Mask.ToString("X"));

                // The vtab attribute is left out completely when there is no value table.
                if(!value.VTab.IsEmpty)
                    writer.WriteAttributeString("vtab", value.VTab.Name);

                writer.WriteEndElement();

                writer.Flush();
            }

            return xml.ToString();
        }

        // Generic methods
        private static string ToDevice(string value, string name, Type type)
        {
            //  <Var name="Property Name" type="Data Type" value="Value" />
            var xml = new StringBuilder();

            // This is the shared form for scalar values: a single empty element, <Var name type
            // value/>.
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("Var");
                writer.WriteAttributeString("name", name);
                writer.WriteAttributeString("type", TypeConversion.ToDisplayDataType(type).ToString());
                writer.WriteAttributeString("value", value);
                writer.WriteEndElement();
            }

            return xml.ToString();
        }
        #endregion

        #region Project xml parsing methods

        /// <summary>
        /// Get string format of 'float' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(float value)
        {
            // The "R" format round-trips, so reading the value back gives exactly the same float.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get string format of 'int' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(int value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'uint' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(uint value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'short' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(short value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'ushort' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(ushort value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'byte' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(byte value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'char' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(sbyte value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Get string format of 'bool' value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(bool value)
        {
            // This writes "True" or "False", which bool.TryParse accepts when the project is read
            // back.
            return value.ToString();
        }

        /// <summary>
        /// Get xml string format of 'string' value.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(string value)
        {
            // This escapes &, <, >, quotes and apostrophes for XML text, and returns null when the
            // value is null.
            return SecurityElement.Escape(value);
        }

        /// <summary>
        /// Get xml string format of 'FileType'.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(FileType value)
        {
            var xml = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("FileType");
                writer.WriteAttributeString("Filename", value.Filename);
                writer.WriteAttributeString("StyleIndex", value.StyleIndex.ToString());
                writer.WriteEndElement();

                writer.Flush();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Get xml string format of 'TickType'.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(TickType value)
        {
            var xml = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("TickType");
                writer.WriteAttributeString("Min", value.Min);
                writer.WriteAttributeString("Max", value.Max);
                value.TickMarkMode.WriteXml(writer);
                // The DataTable is written together with its schema, so FromProjectXml can rebuild
                // it without knowing the columns beforehand.
                value.Tics.WriteXml(writer, System.Data.XmlWriteMode.WriteSchema);
                writer.WriteEndElement();

                writer.Flush();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Get xml string format of 'ChannelType'.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(ChannelType value)
        {
            var xml = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("ChannelType");
                // Only the link id is stored. The rest of the channel has to be resolved again
                // from that id when the project is loaded.
                writer.WriteAttributeString("LinkId", value.LinkId.Id.ToString());
                writer.WriteEndElement();

                writer.Flush();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Get xml string format of 'RectangleType'.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
        public static string ToProjectXml(RectangleType value)
        {
            var xml = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("RectangleType");
                // MinBounds and MaxBounds are written as child elements, so this element is never
                // empty. On reading, an empty element means an older layout that has only the
                // rectangle.
                writer.WriteAttributeString("X", value.X.Value.ToString());
                writer.WriteAttributeString("Y", value.Y.Value.ToString());
                writer.WriteAttributeString("Width", value.Width.Value.ToString());
                writer.WriteAttributeString("Height", value.Height.Value.ToString());

                writer.WriteStartElement("MinBounds");
                writer.WriteAttributeString("X", value.Minimum.X.ToString());
                writer.WriteAttributeString("Y", value.Minimum.Y.ToString());
                writer.WriteAttributeString("Width", value.Minimum.Width.ToString());
                writer.WriteAttributeString("Height", value.Minimum.Height.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("MaxBounds");
                writer.WriteAttributeString("X", value.Maximum.X.ToString());
                writer.WriteAttributeString("Y", value.Maximum.Y.ToString());
                writer.WriteAttributeString("Width", value.Maximum.Width.ToString());
                writer.WriteAttributeString("Height", value.Maximum.Height.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            return xml.ToString();
        }

        /// <summary>
        /// Get 'float' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out float value)
        {
            // The typed read comes first. If it fails, the content is read again as a
            // culture-dependent string. This relies on the reader still being on the element after
            // the first failure.
            try
            {
                value = data.ReadElementContentAsFloat();
                return true;
            }
            catch (Exception)
            {
                return float.TryParse(data.ReadElementContentAsString(), out value);
            }
        }

        /// <summary>
        /// Get 'int' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out int value)
        {
            return int.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'uint' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out uint value)
        {
            return uint.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'short' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out short value)
        {
            return short.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'ushort' value from xml string format.
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out ushort value)
        {
            return ushort.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'byte' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out byte value)
        {
            return byte.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'char' value from xml string format.
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out sbyte value)
        {
            return sbyte.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'bool' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out bool value)
        {
            return bool.TryParse(data.ReadElementContentAsString(), out value);
        }

        /// <summary>
        /// Get 'string' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out string value)
        {
            // When the reader is null the result is an empty string, and the method still returns
            // true.
            value = data?.ReadElementContentAsString() ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Get 'FileType' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out FileType value)
        {
            // Every failure path leaves value as FileType.Empty and logs the reason.
            value = FileType.Empty;

            // Expected format:
            // <FileType Filename="Test.bmp" />
            if (!data.Read())
            {
                LogProjectXmlFailedToReadNode("FileType", typeof(FileType));
                return false;
            }

            string filename = data.GetAttribute("Filename");

            if (filename == null)
            {
                LogProjectXmlMissingAttribute("Filename", typeof(FileType));
                return false;
            }

            string styleIndexText = data.GetAttribute("StyleIndex");

            if (styleIndexText == null)
            {
                LogProjectXmlMissingAttribute("StyleIndex", typeof(FileType));
                return false;
            }

            uint styleIndex;

            try
            {
                // Convert.ToUInt32 throws on text that is not a number or is out of range, for
                // example "-1". That exception is turned into a logged false.
                styleIndex = Convert.ToUInt32(styleIndexText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                RcLogger.ErrorFormat(typeof(ElementPropertyConverter), App.Properties.Resources.strWrongValue, "StyleIndex", typeof(FileType));
                return false;
            }

            // Unknown reason, bug?
            // Descriptor is read in some reason 2 times, for that case doing workaround by ignoring 2nd time reading.
            do
            {
                // This skips the node that was just read, along with any "Item" nodes that follow
                // it, so the reader ends up past the duplicate descriptor.
                data.Skip();
            } while (data.NodeType != XmlNodeType.Element && data.Name == "Item");

            value = new FileType(filename, styleIndex);
            return true;
        }

        /// <summary>
        /// Get 'TickType' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out TickType value)
        {
            value = TickType.Empty;

            // Expected format:
            // < Min = range_min >
            //   < Max = range_max >
            //     < Tics >
            //       Tick mark value string, separated by ';'

            // TickType attribute
            if (!data.Read())
            {
                LogProjectXmlFailedToReadNode("TickType", typeof(TickType));
                return false;
            }

            string minValue = data.GetAttribute("Min");

            if (minValue == null)
            {
                LogProjectXmlMissingAttribute("Min", typeof(TickType));
                return false;
            }

            string maxValue = data.GetAttribute("Max");

            if (maxValue == null)
            {
                LogProjectXmlMissingAttribute("Max", typeof(TickType));
                return false;
            }

            // TickMarkMode element
            if (!data.Read())
            {
                LogProjectXmlFailedToReadNode("TickMarkMode", typeof(TickType));
                return false;
            }

            // TickMarkMode and the Tics table can come in either order in the file, so both orders
            // are accepted.
            DataTable tics = new DataTable();
            TickMarkMode tickMarkMode;

            if (data.Name == "TickMarkMode")
            {
                tickMarkMode = TickMarkMode.ReadXml(data);

                if (tickMarkMode == null)
                {
                    return false;
                }

                // Reads DataSet scheme and data.
                tics.ReadXml(data);
            }
            else
            {
                // Reads DataSet scheme and data.
                tics.ReadXml(data);

                tickMarkMode = TickMarkMode.ReadXml(data);

                if (tickMarkMode == null)
                {
                    return false;
                }
            }

            // Unknown reason, bug?
            // Descriptor is read in some reason 2 times, for that case doing workaround by ignoring 2nd time reading.
            do
            {
                // This is the same skip of the duplicate descriptor as in the FileType reader.
                data.Skip();
            } while (data.NodeType != XmlNodeType.Element && data.Name == "Item");

            value = new TickType(minValue, maxValue, tics, tickMarkMode);
            return true;
        }

        /// <summary>
        /// Get 'ChannelType' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out ChannelType value)
        {
            // Expected format:
            // < LinkId="12345" />

            value = ChannelType.Empty;

            // ChannelType attribute
            if (!data.Read())
            {
                LogProjectXmlFailedToReadNode("ChannelType", typeof(ChannelType));
                return false;
            }

            string linkIdText = data.GetAttribute("LinkId");

            if (linkIdText == null)
            {
                LogProjectXmlMissingAttribute("LinkId", typeof(ChannelType));
                return false;
            }

            uint linkId;

            try
            {
                // A link id that is not a valid uint is logged, and the method returns false.
                linkId = Convert.ToUInt32(linkIdText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                RcLogger.ErrorFormat(typeof(ElementPropertyConverter), App.Properties.Resources.strWrongValue, "LinkId", typeof(ChannelType));
                return false;
            }
            
            // Unknown reason, bug?
            // Descriptor is read in some reason 2 times, for that case doing workaround by ignoring 2nd time reading.
            do
            {
                data.Skip();
            } while (data.NodeType != XmlNodeType.Element && data.Name == "Item");

            value = new ChannelType(new sId(linkId));

            return true;
        }

        /// <summary>
        /// Get 'RectangleType' value from xml string format..
        /// </summary>
        /// <param name="data">Xml encoded string.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True if parsing was successful otherwise false.</returns>
        public static bool FromProjectXml(XmlReader data, out RectangleType value)
        {
            // Expected format:
            // <Rectangle X="-12345" Y="1234" Width="123" Height="1234">
            //   <MinBounds X="-12345" Y="1234" Width="123" Height="1234">
            //   <MaxBounds X="-12345" Y="1234" Width="123" Height="1234">

            value = new RectangleType();
            // Index 0 holds the rectangle itself, index 1 the minimum bounds, and index 2 the
            // maximum bounds. This matches the names array, which is used from index 1.
            Rectangle[] rectangles = new Rectangle[3];

            // Rectangle element
            if (!data.Read())
            {
                LogProjectXmlFailedToReadNode("RectangleType", typeof(RectangleType));
                return false;
            }

            // Standard rectangle
            if (!FromProjectXmlRectangle(data, ref rectangles[0]))
            {
                return false;
            }

            // No bounds in file
            if (data.IsEmptyElement)
            {
                value = RectangleType.FromRectangle(rectangles[0]);
                return true;
            }

            // Has bounds
            var names = new[] { "MinBounds", "MaxBounds" };

            // Each bound is read with its own Read call, so the child elements must come in the
            // order MinBounds and then MaxBounds.
            for (int idx = 1; idx < rectangles.Length; idx++)
            {
                if (!data.Read())
                {
                    LogProjectXmlFailedToReadNode(names[idx], typeof(RectangleType));
                    return false;
                }

                if (!FromProjectXmlRectangle(data, ref rectangles[idx]))
                {
                    return false;
                }
            }

            value = RectangleType.FromRectangle(rectangles[0], rectangles[1], rectangles[2]);
            return true;
        }

        /// <summary>
        /// Get 'Rectangle' from node data.
        /// </summary>
        /// <param name="data">Reader pointed at the Rectangle element.</param>
        /// <param name="value">Result rectangle.</param>
        /// <returns>True on success.</returns>
        private static bool FromProjectXmlRectangle(XmlReader data, ref Rectangle value)
        {
            string xText = data.GetAttribute("X");

            if (xText == null)
            {
                LogProjectXmlMissingAttribute("X", typeof(RectangleType));
                return false;
            }

            string yText = data.GetAttribute("Y");

            if (yText == null)
            {
                LogProjectXmlMissingAttribute("Y", typeof(RectangleType));
                return false;
            }

            string widthText = data.GetAttribute("Width");

            if (widthText == null)
            {
                LogProjectXmlMissingAttribute("Width", typeof(RectangleType));
                return false;
            }

            string heightText = data.GetAttribute("Height");

            if (heightText == null)
            {
                LogProjectXmlMissingAttribute("Height", typeof(RectangleType));
                return false;
            }

            // This uses the current culture. X and Y may be negative; Width and Height use ushort,
            // so negative text or a value above 65535 for them throws here instead of returning false.
            value.X = Convert.ToInt32(xText);
            value.Y = Convert.ToInt32(yText);
            value.Width = Convert.ToUInt16(widthText);
            value.Height = Convert.ToUInt16(heightText);
            return true;
        }
        #endregion
    }
}
