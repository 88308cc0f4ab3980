/*
 * Models a logging channel linked to a master-device channel, whose logging rate is not stored
 * here but read from and written to that channel's rate string. Without a live link, a box element
 * matching one of the missing link labels is found and cached in UnlinkedA2LChannel. Rate display,
 * rate setting and the timeout table columns then fall back to that cached element. The
 * conditional second rate is shown as a reduction factor of the master rate, formatted by
 * GetRateRedFactorStr.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
namespace RaceCon.Model.Devices
{

	public sealed class LoggingChannelC60Master : LoggingChannelC60
	{
		public static string getDisplayTypeName()
		{
			return App.Properties.Resources.strDisplayTypeLoggingChannel;
		}

		public LoggingChannelC60Master()
		{
		}

		public LoggingChannelC60Master(Channel channel, SamplingRateTypesLog rateType = SamplingRateTypesLog.Rate_10_ms, SamplingRateTypesLog trueRateType = SamplingRateTypesLog.Rate_10_ms, bool logged = false) : base(channel, rateType, trueRateType, logged)
		{
		}

		/// <summary>
		/// Upgrades a plain LoggingChannelC60 by copying, through reflection, each public
		/// read-write property whose value differs from this new instance's. Each element in
		/// mChildElements is then pointed back at this instance.
		/// </summary>
		public LoggingChannelC60Master(LoggingChannelC60 source)
		{
			// Copy base
			Id = source.Id;
			Parent = source.Parent;
			var properties = typeof(LoggingChannelC60).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			var props = properties
				// skip readonly
				.Where(p => p.CanRead && p.CanWrite)
				// retrieve source value
				.Select(p => new { p, fromSource = p.GetValue(source) })
				// retrieve recent value
				.Select(a => new { a, mine = a.p.GetValue(this) })
				// select different values only
				.Where(a => !Equals(a.a.fromSource, a.mine))
				// select source value to write
				.Select(a => Tuple.Create(a.a.p, a.a.fromSource));

			foreach (var i in props)
			{
				i.Item1.SetValue(this, i.Item2);
			}

			foreach (BoxElement child in mChildElements)
			{
				child.Parent = this;
			}
		}

		#region Properties

		[XmlIgnore]
		public override SamplingRateTypesLog RateTypeLog
		{
			get
			{
				// Derived from the linked master channel's rate string; without such a link the
				// rate reads as Rate_off.
				var core = getLinkedElement<ChannelMasterDevice>();
				return core == null ? SamplingRateTypesLog.Rate_off : SamplingRate.getSamplingRateType(core.RateStr);
			}
		}

		public override string getCombinedRateString()
		{
			var rate = GetRateStringFromProperty();
			// With a condition, the second part is the reduction factor applied to the master
			// rate: 1 repeats the rate, 0 shows off, and other values are formatted with
			// strRateRedFactor.
			if (GetConditionChannel() != null)
				return rate + "/" + GetRateRedFactorStr(RateRedFactor, rate);
			return rate;
		}

		public override string GetRateStringFromProperty()
		{
			// Unlinked channels fall back to the cached or found master channel. If its rate is
			// the "not set" text, the device's first available master rate is shown instead.
			if (LinkedChannel == null)
			{
				if (GetUnlinkedChannel() != null)
				{
					// Workaround to add a channel with rate 'off'
					if (!UnlinkedA2LChannel.RateStr.Equals(App.Properties.Resources.strNotSet))
						return UnlinkedA2LChannel.RateStr;
					else
						return ((MasterDeviceBase)UnlinkedA2LChannel.getDevice()).GetAvailableMasterRates(false)[0];
				}

				return string.Empty;
			}
			return (LinkedChannel as ChannelMasterDevice)?.RateStr;
		}

		/// <summary>
		/// Writes the rate index that the device configuration gives for the short rate name
		/// directly onto the linked channel, without a command. Nothing happens unless the link is
		/// to a master device.
		/// </summary>
		public override void SetNewRateStringToProperty(string newRate)
		{
			MasterDeviceBase device = LinkedChannel?.getDevice() as MasterDeviceBase;
			if (device == null)
				return;

			((ChannelMasterDevice)LinkedChannel).Rate = device.GetDeviceConfiguration().GetIndexFromMeasurementRateShortName(newRate);
		}

		/// <summary>
		/// Returns commands only: a reduction factor change, then a rate string change. The rate
		/// change goes to the first master channel found among the new link, the current link and
		/// the unlinked channel.
		/// </summary>
		public override List<ICmd> SetNewRateFromUi(string newSelectedItem, Channel newLinkedChannel = null, ushort rateRedFactor = 0)
		{
			List<ICmd> cmds = new List<ICmd>();

			// Process rate redfactor
			if (RateRedFactor != rateRedFactor)
			{
				cmds.Add(new CmdValueChanged(this, nameof(RateRedFactor), RateRedFactor, rateRedFactor));
			}

			// Process selected rate
			ChannelMasterDevice linkedChannel = newLinkedChannel as ChannelMasterDevice ?? LinkedChannel as ChannelMasterDevice ?? GetUnlinkedChannel();
			if (linkedChannel == null)
			{
				RcLogger.Warn(this, $"No master channel found to set the rate");
				return cmds;
			}

			if (linkedChannel.RateStr != newSelectedItem)
			{
				cmds.Add(new CmdValueChanged(linkedChannel, nameof(ChannelMasterDevice.RateStr), linkedChannel.RateStr, newSelectedItem));
			}

			// Restore A2L links after a rate change from not set > x
			if (linkedChannel.Rate == -1)
			{
				RcLogger.Info(this, $"Trying to restore links for Master channel {linkedChannel}");
				foreach (var element in enumerate(mBox))
				{
					if (element.tryLinkWith(linkedChannel))
					{
						cmds.AddRange(element.RemoveLinkFromMissingLinkList(linkedChannel));
						RcLogger.Info(this, $"Relinking channel {linkedChannel} with element {element}({element.GetType()})");
						cmds.Add(new CmdAddLink(linkedChannel, element));
					}
				}
			}
			return cmds;
		}
		#endregion

		public override string GetTableValue(LogColumn column, bool isDataVisible)
		{
			// Timeout and default value come from the master channel and are empty while its
			// timeout is off; all other columns use the base implementation.
			var masterChannel = (LinkedChannel as ChannelMasterDevice) ?? GetUnlinkedChannel();
			if (masterChannel != null)
			{
				switch (column)
				{
					case LogColumn.Timeout:
						if (!masterChannel.UseTimeout)
							return string.Empty;
						return masterChannel.Timeout.ToString(CultureInfo.InvariantCulture);
					case LogColumn.DefaultValue:
						if (!masterChannel.UseTimeout)
							return string.Empty;
						return masterChannel.DefaultValue.ToString(CultureInfo.InvariantCulture);
				}
			}

			return base.GetTableValue(column, isDataVisible);
		}

		public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
		{
			base.linkChanged(linkedElement, linkAction);

			// A newly added master link is also cached, so GetUnlinkedChannel keeps returning it.
			if (linkAction == LinkAction.Added)
			{
				if (linkedElement is ChannelMasterDevice masterChannel)
					UnlinkedA2LChannel = masterChannel;
			}
		}

		/// <summary>
		/// Returns the first box element whose generated link target equals any missing link label,
		/// or null when there are no missing links or no match.
		/// </summary>
		private BoxElement GetUnlinkedBoxElement()
		{
			if (MissingLinks == null)
				return null;

			// find unlinked A2L channels
			List<string> missingLinkA2L = new List<string>();
			foreach (var missingLink in MissingLinks)
			{
				missingLinkA2L.Add(missingLink.Label);
			}

			// find a matching A2L channel in the Box
			var ctrlElements = getParent<Box>().getBoxElementList<BoxElement>();
			foreach (var element in ctrlElements)
			{
				string targetStr = element != null ? LinkTargetGenerator.MakeLinkTarget(element) : null;
				if (!string.IsNullOrEmpty(targetStr))
				{
					foreach (var label in missingLinkA2L)
					{
						if (label.Equals(targetStr))
						{
							return element;
						}
					}
				}
			}

			return null;
		}

		public ChannelMasterDevice GetUnlinkedChannel()
		{
			// Searches only while nothing is cached; a null result is not cached, so the search
			// repeats on the next call.
			return UnlinkedA2LChannel ?? (UnlinkedA2LChannel = GetUnlinkedBoxElement() as ChannelMasterDevice);
		}

		private ChannelMasterDevice UnlinkedA2LChannel;

		public static string GetRateRedFactorStr(ushort rateRedFactor, string rate)
		{
			switch (rateRedFactor)
			{
				case 1: // Redfactor 1 keeps the rate itself
					return rate;
				case 0: // Redfactor 0 marks the rate switch off
					return SamplingRate.toRateToString(SamplingRateTypesLog.Rate_off);
				// Any other factor, such as 4, is formatted together with the rate through
				// strRateRedFactor.
				default:
					return string.Format(App.Properties.Resources.strRateRedFactor, rate, rateRedFactor);
			}
		}
	}
}
