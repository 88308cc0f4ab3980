/*
 * Adds PPM2-only files to the logger file set: an event list and a pin configuration. Each one is
 * built from the device description features and the device's box elements, written into a memory
 * stream and added as one entry, in the same checksum-only or full mode as the caller. A failure
 * in either step is logged and that file is left out, and the other step still runs.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using static RaceCon.Common.PinCfgXmlDefinition;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace RaceCon.Core.RemoteFileConfiguration
{
	using Checksum = IConfigurationFileBuilder.Checksum;
	using LocationInfo = IConfigurationFileBuilder.LocationInfo;

	internal class PlatformLoggerPPM2ConfigurationFileBuilder<T> : PlatformLoggerConfigurationFileBuilder<T> where T : PlatformLoggerPPM2
	{
		public PlatformLoggerPPM2ConfigurationFileBuilder(T device) : base(device)
		{
		}

		public override void BuildConfig(List<LocationInfo> files, bool onlyForChecksums = true)
		{
			// Calling the base first keeps all logger entries, including the no-check file on a
			// full build, ahead of the event and pin entries in the list.
			base.BuildConfig(files, onlyForChecksums);
			BuildEventConfiguration(files, onlyForChecksums);
			BuildPinConfiguration(files, onlyForChecksums);
		}

		private void BuildEventConfiguration(IList<LocationInfo> files, bool onlyForChecksums)
		{
			try
			{
				// A missing event feature counts as zero, which disables the event file.
				var maxEvents = ((Common.MS6DeviceDescription.ECU) Device.DLP).Features.Events?.Count ?? 0;
				// Event logging must be set to True. A missing logger feature gives null, which is
				// not equal to True, so it counts as disabled.
				var enaEvents = ((Common.MS6DeviceDescription.ECU) Device.DLP).Features.Logger?.EventLogging == Common.ECC.BoolType.True;
				if(!enaEvents || maxEvents == 0)
					return;
				var eventContainer = Device.getDirectBoxElement<EventContainer>();
				// With no event container the null-conditional gives null, which the next check
				// handles the same way as an empty list.
				var events = eventContainer?.getDirectBoxElementList<Event>().Where(x => x.Active).ToList();
				if(events == null || events.Count == 0)
					return;

				// Active events beyond the device maximum are cut from the end, so earlier events
				// take priority. For example, 12 active events with a maximum of 10 drops the last
				// 2.
				var excessItems = events.Count - maxEvents;
				if(excessItems > 0)
				{
					events.RemoveRange(maxEvents, excessItems);
					// After the cut, events.Count equals maxEvents, so both format arguments carry
					// the same number.
					MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strEventCountExceeded, maxEvents, events.Count), Device);
				}

				var memStream = new MemoryStream();
				// CloseOutput set to false keeps memStream open after the writer is disposed, so
				// it can still be handed on. UTF8Encoding(false) writes no byte-order mark.
				var xmlWriterSettings = new XmlWriterSettings
				{
					CheckCharacters = true,
					Indent = true,
					Encoding = new UTF8Encoding(false),
					CloseOutput = false,
				};

				using(var xmlWriter = XmlWriter.Create(memStream, xmlWriterSettings))
				{
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("EventList");
					foreach(var relEvent in events)
						relEvent.WriteXmlProperties(xmlWriter);
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
				}

				// Disposing the writer at the end of the using block flushes it, so the stream
				// holds the complete document by this point.
				files.Add(new LocationInfo(Checksum.EVENTS, "eventcfg.xml", onlyForChecksums, memStream));
			}
			catch(Exception ex)
			{
				RcLogger.Error(logger, $"{Device}: Error while creating event logging configuration.", ex);
			}
		}

		private void BuildPinConfiguration(IList<LocationInfo> files, bool onlyForChecksums)
		{
			try
			{
				RcLogger.Debug(logger, $"> BuildPinConfiguration {Device}");
				var connectors = ((Common.MS6DeviceDescription.ECU) Device.DLP).Features.GetConfigurableConnectors();
				// Disabled connector refs are dropped before any matching takes place.
				var connectorRefs = Device.GetConnectorRefs().Where(x => !x.IsDisabled);
				var pinCfg = new List<PinCfg>();
				foreach(var connectorRef in connectorRefs)
				{
					// Searches every connector group. Connector refs with no matching configurable
					// connector are skipped silently.
					var connector = connectors.SelectMany(x => x.Value).FirstOrDefault(y => y.ConnectorId == connectorRef.ConnectorId);
					if(connector != null)
						pinCfg.Add(new PinCfg {Name = connector.ConnectorId, Additional = connector.Additional});
				}

				// If no connector matches, no pin file is produced.
				if(pinCfg.Count == 0)
					return;
				var memStream = PinCfgXmlDefinition.Serialize(pinCfg.ToArray());
				files.Add(new LocationInfo(Checksum.PIN_CFG, "pin_cfg.xml", onlyForChecksums, memStream));
			}
			catch(Exception ex)
			{
				RcLogger.Error(logger, $"{Device}: Caught exception on creating" + "pin_cfg.xmlfile:", ex);
				// The user sees a warning only on a full build. Checksum-only runs just log the
				// error.
				if(!onlyForChecksums)
					MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strFailedToBuildPinCFg, Device);
			}
			finally
			{
				RcLogger.Debug(logger, $"< BuildPinConfiguration {Device}");
			}
		}
	}
}
