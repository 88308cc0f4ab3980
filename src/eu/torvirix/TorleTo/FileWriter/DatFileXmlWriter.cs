/*
 * Serializes the acquisition setup held by a DatFileWriter into one XML document whose AcqInfo
 * root holds header children, then Condition elements, then Block elements with nested CopySeq and
 * adr entries. WriteFile opens the target file and passes the stream to Write, which creates the
 * XML writer and runs the three protected virtual steps in turn, stopping at the first one that
 * returns false. Conditions are identified by their position in ConditionInfoList. Blocks and the
 * global start condition find that index by matching channel addresses. Every step catches its own
 * exceptions and appends text to the shared msg builder, so callers check the bool result and read
 * msg for the reason.
 */
using System;
using System.Text;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.FileWriter;
using static RaceCon.FileWriter.AcquisitionInfoConverter;
using RaceCon.Model;
using System.Xml;
using System.IO;
using RaceCon.Common;

namespace eu.torvirix.TorleTo.FileWriter
{
    /// <summary>
    /// Writes the acquisition setup as XML: AcqInfo, then conditions, then blocks. Each step
    /// reports errors into msg and returns false.
    /// </summary>
    public class DatFileXmlWriter
    {
        /// <summary>
        /// Creates or replaces the file and delegates to Write. The using block disposes the file
        /// stream on every exit, including a false result, so the handle is released before the
        /// caller sees the outcome. FileShare.Read lets other readers open the file while it is
        /// being written.
        /// </summary>
        public bool WriteFile(DatFileWriter datFileWriter, LoggingContainer recording, string filePath, StringBuilder msg, TelemetryFM40 telemetry)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failure partway leaves an
                // incomplete file behind.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    return Write(datFileWriter, recording, fileStream, msg, telemetry);
                }
            }
            catch (Exception exception)
            {
                // This catch covers failures that happen before Write runs, such as a missing
                // directory or denied access. It uses the same message prefix as the step methods,
                // so callers see one format.
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the setup into the stream, which stays open for the caller to read back.
        /// </summary>
        public bool Write(DatFileWriter datFileWriter, LoggingContainer recording, Stream stream, StringBuilder msg = null, TelemetryFM40 telemetry = null)
        {
            // A null msg is replaced by a local builder so the steps can append without checks. In
            // that case the error text is lost to the caller, and only the false result remains.
            msg ??= new StringBuilder();
            try
            {
                // The XmlTextWriter is neither closed nor disposed, because closing it would also
                // close the underlying stream. Flush at the end pushes its buffered output into
                // the stream instead.
                XmlTextWriter xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                // Emits the XML declaration, which names utf-8 because an encoding was passed to
                // the writer.
                xmlTextWriter.WriteStartDocument();

                // Order matters, because block cond_id values and the global start index refer
                // to positions in ConditionInfoList.
                if (!WriteAcquisitionInfo(datFileWriter, recording, xmlTextWriter, msg, telemetry))
                    return false;

                if (!WriteConditionInfo(datFileWriter, xmlTextWriter, msg))
                    return false;

                if (!WriteBlockInfo(datFileWriter, xmlTextWriter, msg))
                    return false;

                // Closes the AcqInfo element that WriteAcquisitionInfo left open, which holds
                // the conditions and blocks.
                xmlTextWriter.WriteEndElement();
                // WriteEndDocument closes any elements still open, and Flush follows so the stream
                // holds the complete document when true is returned.
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
            }
            catch (Exception exception)
            {
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens AcqInfo and writes its attributes and header children, leaving AcqInfo open for
        /// the conditions and blocks. The cast throws if the converter holds another type, and the
        /// catch turns that into a false result. The telemetry parameter is not read in this
        /// version.
        /// </summary>
        protected virtual bool WriteAcquisitionInfo(DatFileWriter datFileWriter, LoggingContainer recording, XmlTextWriter xmlTextWriter, StringBuilder msg, TelemetryFM40 telemetry)
        {
            try
            {
                AcquisitionInfo64Type acquisitionInfo = (AcquisitionInfo64Type)datFileWriter.AcquisitionInfoConverter.AcquisitionInfo;

                xmlTextWriter.WriteStartElement("AcqInfo");
                xmlTextWriter.WriteAttributeString("ident", acquisitionInfo.Ident);
                xmlTextWriter.WriteAttributeString("num_blocks", acquisitionInfo.NumBlocks.ToString());
                xmlTextWriter.WriteAttributeString("version", acquisitionInfo.Version.ToString());
                // The namespace and schema location come from application resources, so every
                // written document follows whatever those resource strings hold.
                xmlTextWriter.WriteAttributeString("xmlns:xsi", App.Properties.Resources.strDatXmlNamespace);
                xmlTextWriter.WriteAttributeString("xsi:noNamespaceSchemaLocation", App.Properties.Resources.strDatXmlSchemaFile);
                xmlTextWriter.WriteAttributeString("num_conditions", acquisitionInfo.NumConditions.ToString());
                xmlTextWriter.WriteAttributeString("protocol", acquisitionInfo.Protocol.ToString());

                // With a null recording, GlobStartCond and PreTriggerTime are left out entirely
                // instead of being written with defaults.
                if(recording != null)
                {
                    xmlTextWriter.WriteStartElement("GlobStartCond");
                    var channel = recording.GetStartCondition();
                    // -1 is written when there is no global start condition or no condition has
                    // the same address.
                    var xmlGlobStartCondition = -1;
                    if (channel != null)
                    {
                        // Example: conditions at addresses 0x10, 0x20 and 0x20 with a start
                        // channel at 0x20 give idx 1.
                        for(int i = 0; i < datFileWriter.ConditionInfoList.Count; i++)
                        {
                            // Conditions are matched by address only, so the first condition
                            // sharing that address wins.
                            if (datFileWriter.ConditionInfoList[i].ConditionChannel.Address == channel.Address)
                            {
                                xmlGlobStartCondition = i;
                                break;
                            }
                        }
                    }
                    xmlTextWriter.WriteAttributeString("idx", xmlGlobStartCondition.ToString());
                    xmlTextWriter.WriteEndElement();

                    xmlTextWriter.WriteStartElement("PreTriggerTime");
                    // PreTrigger is divided by 1000 with three decimals in invariant culture, so
                    // 1500 becomes "1.500" whatever the locale.
                    xmlTextWriter.WriteAttributeString("time", (recording.PreTrigger / 1000.0).ToString("N3", System.Globalization.CultureInfo.InvariantCulture));
                    xmlTextWriter.WriteEndElement();
                }

                // AsapName, PstName and UserInfo are written whether or not a recording was given.
                xmlTextWriter.WriteStartElement("AsapName");
                xmlTextWriter.WriteAttributeString("name", acquisitionInfo.AsapName);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("PstName");
                xmlTextWriter.WriteAttributeString("name", acquisitionInfo.PstName);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("UserInfo");
                xmlTextWriter.WriteAttributeString("name", acquisitionInfo.UserInfo);
                xmlTextWriter.WriteEndElement();
            }
            catch (Exception exception)
            {
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one Block per BlockInfoList entry. Its idx is the enumeration position 0, 1, 2
        /// and so on, not any id stored on the block. Each Block nests its CopySeq elements, and
        /// each CopySeq nests one adr element per channel. The num_seqs and num attributes equal
        /// the number of child elements written.
        /// </summary>
        protected virtual bool WriteBlockInfo(DatFileWriter datFileWriter, XmlTextWriter xmlTextWriter, StringBuilder msg)
        {
            try
            {
                int xmlBlockNumber = 0;
                foreach (BlockInfoConverter blockInfo in datFileWriter.BlockInfoList)
                {
                    xmlTextWriter.WriteStartElement("Block");
                    xmlTextWriter.WriteAttributeString("Raster", blockInfo.Raster.ToString());
                    xmlTextWriter.WriteAttributeString("idx", xmlBlockNumber.ToString());
                    // FalseDivisor goes out as false_div and TrueDivisor as true_div.
                    xmlTextWriter.WriteAttributeString("false_div", blockInfo.FalseDivisor.ToString());
                    xmlTextWriter.WriteAttributeString("name", blockInfo.BlockName.Str);
                    xmlTextWriter.WriteAttributeString("type", App.Properties.Resources.strMeasByAddress);

                    // -1 means the block has no trigger condition, or none matches by address.
                    int xmlConditionId = -1;
                    // A block without a condition skips the search and keeps -1. Otherwise the
                    // same first-match-by-address search as GlobStartCond is used.
                    if (blockInfo.Condition != null)
                    {
                        for (int i = 0; i < datFileWriter.ConditionInfoList.Count; i++)
                        {
                            if (datFileWriter.ConditionInfoList[i].ConditionChannel.Address == blockInfo.Condition.Address)
                            {
                                xmlConditionId = i;
                                break;
                            }
                        }
                    }
                    xmlTextWriter.WriteAttributeString("cond_id", xmlConditionId.ToString());
                    xmlTextWriter.WriteAttributeString("true_div", blockInfo.TrueDivisor.ToString());
                    xmlTextWriter.WriteAttributeString("num_seqs", blockInfo.CopySequenceList.Count.ToString());

                    for (int j = 0; j < blockInfo.CopySequenceList.Count; j++)
                    {
                        CopySequenceConverter copySequence = blockInfo.CopySequenceList[j];
                        xmlTextWriter.WriteStartElement("CopySeq");
                        // Alignment follows the channel size: 1 byte gives 1, 2 bytes give 2,
                        // anything larger gives 4, so 3-byte channels are aligned to 4.
                        int alignment = 4;
                        // An EntrySize of 0 also falls into the first branch and gives alignment
                        // 1.
                        if (copySequence.EntrySize < 2)
                        {
                            alignment = 1;
                        }
                        else if (copySequence.EntrySize < 3)
                        {
                            alignment = 2;
                        }

                        xmlTextWriter.WriteAttributeString("align", alignment.ToString());
                        xmlTextWriter.WriteAttributeString("num", copySequence.Channels.Count.ToString());
                        xmlTextWriter.WriteAttributeString("size", copySequence.EntrySize.ToString());
                        // The CopySeq idx restarts at 0 for each block, and the adr idx restarts
                        // for each CopySeq.
                        xmlTextWriter.WriteAttributeString("idx", j.ToString());

                        for (int k = 0; k < copySequence.Channels.Count; k++)
                        {
                            Channel channel = copySequence.Channels[k].Channel;
                            xmlTextWriter.WriteStartElement("adr");
                            // Addresses are written as lowercase hex without a prefix.
                            xmlTextWriter.WriteAttributeString("adr", channel.Address.ToString("x"));
                            xmlTextWriter.WriteAttributeString("idx", k.ToString());
                            xmlTextWriter.WriteEndElement();
                        }

                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                    xmlBlockNumber++;
                }
            }
            catch (Exception exception)
            {
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one flat Condition element per ConditionInfoList entry, in list order, directly
        /// inside the still-open AcqInfo. With an empty list nothing is written, and every cond_id
        /// and GlobStartCond lookup yields -1.
        /// </summary>
        protected virtual bool WriteConditionInfo(DatFileWriter datFileWriter, XmlTextWriter xmlTextWriter, StringBuilder msg)
        {
            try
            {
                int xmlConditionNumber = 0;

                foreach (ConditionInfoConverter conditionInfo in datFileWriter.ConditionInfoList)
                {
                    Channel channel = conditionInfo.ConditionChannel;

                    xmlTextWriter.WriteStartElement("Condition");
                    // This idx is the list position that cond_id and GlobStartCond refer to.
                    xmlTextWriter.WriteAttributeString("idx", xmlConditionNumber.ToString());
                    xmlTextWriter.WriteAttributeString("pretrigger", channel.GetPretriggerValue().ToString());
                    xmlTextWriter.WriteAttributeString("adr", channel.Address.ToString("x"));
                    xmlTextWriter.WriteAttributeString("size", channel.getDataWidthInBytes().ToString());
                    xmlTextWriter.WriteEndElement();
                    xmlConditionNumber++;
                }
            }
            catch (Exception exception)
            {
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }

            return true;
        }
    }
}
