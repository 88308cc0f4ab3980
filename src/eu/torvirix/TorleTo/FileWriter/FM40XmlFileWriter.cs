/*
 * Produces the same XML layout for an FM40 setup but overrides only the header step and the block
 * step. The condition step and the call order in Write are inherited. The header gains a TeleInfo
 * element whose attributes depend on the telemetry communication type. Over Ethernet with cloud
 * statistics enabled, it also depends on linked special channels. Blocks gain a tele_blk attribute
 * derived from BlockId, and failures are reported as in the base writer, by appending to msg and
 * returning false.
 */
using System;
using System.Text;
using System.Xml;
using RaceCon.Model.Devices;
using RaceCon.FileWriter;
using static RaceCon.FileWriter.AcquisitionInfoConverter;
using RaceCon.Model.Signals;
using static RaceCon.FileWriter.AcquisitionInfoConverter;

namespace eu.torvirix.TorleTo.FileWriter
{
    /// <summary>
    /// FM40 variant: adds a TeleInfo telemetry element in place of the global start and pretrigger
    /// elements, and adds a tele_blk number to each block.
    /// </summary>
    public sealed class FM40XmlFileWriter : DatFileXmlWriter
    {
        /// <summary>
        /// This override never reads recording, so a recording passed to Write has no effect on the
        /// output. The AcqInfo attributes keep the same names and order as the base header, and
        /// AcqInfo is again left open for the conditions and blocks.
        /// </summary>
        protected override bool WriteAcquisitionInfo(DatFileWriter datFileWriter, LoggingContainer recording, XmlTextWriter xmlTextWriter, StringBuilder msg, TelemetryFM40 telemetry)
        {
            try
            {
                AcquisitionInfo64Type acquisitionInfo = (AcquisitionInfo64Type)datFileWriter.AcquisitionInfoConverter.AcquisitionInfo;

                xmlTextWriter.WriteStartElement("AcqInfo");
                xmlTextWriter.WriteAttributeString("ident", acquisitionInfo.Ident);
                xmlTextWriter.WriteAttributeString("num_blocks", acquisitionInfo.NumBlocks.ToString());
                xmlTextWriter.WriteAttributeString("version", acquisitionInfo.Version.ToString());
                xmlTextWriter.WriteAttributeString("xmlns:xsi", App.Properties.Resources.strDatXmlNamespace);
                xmlTextWriter.WriteAttributeString("xsi:noNamespaceSchemaLocation", App.Properties.Resources.strDatXmlSchemaFile);
                xmlTextWriter.WriteAttributeString("num_conditions", acquisitionInfo.NumConditions.ToString());
                xmlTextWriter.WriteAttributeString("protocol", acquisitionInfo.Protocol.ToString());

                // TeleInfo is written only when a telemetry converter exists; the telemetry
                // argument is dereferenced inside, so it must be non-null then.
                if (datFileWriter.AcquisitionInfoConverter.IxdalinTeleConverter != null)
                {
                    // TeleType supplies the IDs, baud rate and block pause, while telemetry
                    // supplies the comm type and the Ethernet settings, so one element combines
                    // both sources.
                    IxdalinTeleConverter.IxdalinTeleType mBoschTeleType = datFileWriter.AcquisitionInfoConverter.IxdalinTeleConverter.TeleType;

                    xmlTextWriter.WriteStartElement("TeleInfo");
                    // Both IDs are lowercase hex without a prefix, so 4660 becomes "1234".
                    xmlTextWriter.WriteAttributeString("SoftwareID", mBoschTeleType.SoftwareID.ToString("x"));
                    xmlTextWriter.WriteAttributeString("projectCode", mBoschTeleType.ProjectCode.ToString("x"));

                    // Any other comm type writes only SoftwareID and projectCode.
                    switch (telemetry.CommType)
                    {
                        // RS232 and GSM write the same attributes and differ only in the
                        // TelemetrieMode value.
                        case TelemetryCommType.RS232:
                            xmlTextWriter.WriteAttributeString("TelemetrieMode", "FM40");
                            xmlTextWriter.WriteAttributeString("baudrate", mBoschTeleType.Baudrate.ToString());
                            xmlTextWriter.WriteAttributeString("pause", mBoschTeleType.PauseBetweenBlocks.ToString());
                            break;
                        case TelemetryCommType.GSM:
                            xmlTextWriter.WriteAttributeString("TelemetrieMode", "GSM");
                            xmlTextWriter.WriteAttributeString("baudrate", mBoschTeleType.Baudrate.ToString());
                            xmlTextWriter.WriteAttributeString("pause", mBoschTeleType.PauseBetweenBlocks.ToString());
                            break;
                        case TelemetryCommType.Ethernet:
                            xmlTextWriter.WriteAttributeString("TelemetrieMode", "ETHERNET");
                            // Ethernet takes IP, port and data rate from telemetry rather than
                            // from TeleType.
                            xmlTextWriter.WriteAttributeString("TeleIp", telemetry.IP);
                            xmlTextWriter.WriteAttributeString("TelePort", telemetry.Port.ToString());
                            xmlTextWriter.WriteAttributeString("DataRate", telemetry.DataRate.ToString());
                            // Ethernet has no serial link, so baudrate and pause are fixed at
                            // zero.
                            xmlTextWriter.WriteAttributeString("baudrate", "0");
                            xmlTextWriter.WriteAttributeString("pause", "0");
                            break;
                    }

                    // Cloud statistics apply only over Ethernet; each channel element is written
                    // only when a linked channel exists for that type.
                    if (telemetry.CloudStatistics && telemetry.CommType == TelemetryCommType.Ethernet)
                    {
                        // The CloudStatistic attribute must come before the SerializeChannel
                        // calls, because XmlTextWriter rejects further attributes on TeleInfo once
                        // any child content has been written into it.
                        xmlTextWriter.WriteAttributeString("CloudStatistic", "1");

                        var telemetryChannelDist = telemetry.GetSpecialChannel(TelemetryChannel.ChannelTypes.Dist);
                        // A missing special channel, or one without a linked channel, is skipped
                        // without output. The ones present are written in the order lapdist,
                        // GPSLat, GPSLong.
                        telemetryChannelDist?.getLinkedChannel()?.SerializeChannel(xmlTextWriter, "lapdist", false);

                        var telemetryChannelGPSLat = telemetry.GetSpecialChannel(TelemetryChannel.ChannelTypes.GPSLatitude);
                        telemetryChannelGPSLat?.getLinkedChannel()?.SerializeChannel(xmlTextWriter, "GPSLat", false);

                        var telemetryChannelGPSLong = telemetry.GetSpecialChannel(TelemetryChannel.ChannelTypes.GPSLongitude);
                        telemetryChannelGPSLong?.getLinkedChannel()?.SerializeChannel(xmlTextWriter, "GPSLong", false);
                    }

                    // Closes TeleInfo after the SerializeChannel children, so they are nested
                    // inside it.
                    xmlTextWriter.WriteEndElement();
                }

                // These three name children follow TeleInfo and are written whether or not
                // TeleInfo was.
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
        /// Keeps the base block structure but inserts tele_blk between type and cond_id in the
        /// attribute order. The division truncates toward zero, so a BlockId of 99 gives 0 and -150
        /// gives -1.
        /// </summary>
        protected override bool WriteBlockInfo(DatFileWriter datFileWriter, System.Xml.XmlTextWriter xmlTextWriter, StringBuilder msg)
        {
            try
            {
                int xmlBlockNumber = 0;
                foreach (BlockInfoConverter blockInfo in datFileWriter.BlockInfoList)
                {
                    xmlTextWriter.WriteStartElement("Block");
                    xmlTextWriter.WriteAttributeString("Raster", blockInfo.Raster.ToString());
                    xmlTextWriter.WriteAttributeString("idx", xmlBlockNumber.ToString());
                    xmlTextWriter.WriteAttributeString("false_div", blockInfo.FalseDivisor.ToString());
                    xmlTextWriter.WriteAttributeString("name", blockInfo.BlockName.Str);
                    xmlTextWriter.WriteAttributeString("type", App.Properties.Resources.strMeasByAddress);
                    // Integer division: a BlockId of 250 gives tele_blk 2.
                    xmlTextWriter.WriteAttributeString("tele_blk", (blockInfo.BlockId / 100).ToString());

                    // Everything below must stay in step with the base WriteBlockInfo so both
                    // formats keep the same block layout.
                    int xmlConditionId = -1;
                    if (blockInfo.Condition != null)
                    {
                        // The first condition with a matching address wins. A block whose
                        // condition address matches no entry also gets -1, the same as a block
                        // with no condition.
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

                        // Example: an EntrySize of 3 or 8 keeps this default of 4.
                        int alignment = 4;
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
                        xmlTextWriter.WriteAttributeString("idx", j.ToString());

                        for (int k = 0; k < copySequence.Channels.Count; k++)
                        {
                            Channel channel = copySequence.Channels[k].Channel;
                            xmlTextWriter.WriteStartElement("adr");
                            // Uses the same lowercase-hex format as the Condition adr attribute,
                            // so a channel used in both places shows the same string.
                            xmlTextWriter.WriteAttributeString("adr", channel.Address.ToString("x"));
                            xmlTextWriter.WriteAttributeString("idx", k.ToString());
                            xmlTextWriter.WriteEndElement();
                        }

                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                    // Block idx follows enumeration order, so it matches the BlockInfoList
                    // position even when BlockId values are sparse.
                    xmlBlockNumber++;
                }
            }
            catch (Exception exception)
            {
                msg.AppendFormat("Error writing xml dat file: {0}", exception.Message);
                return false;
            }

            // An empty BlockInfoList writes no Block elements and still returns true.
            return true;
        }

    }
}
