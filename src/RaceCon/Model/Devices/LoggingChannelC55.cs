/*
 * Logging channel type whose rate string and command building throw NotSupportedException and
 * whose editing does nothing, so its only state is the linked sampling condition. When a project
 * last written before mRCVersion2_3_3_0 loads, the channel drops that condition link if its linked
 * channel is a ChannelMasterDevice.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
	public sealed class LoggingChannelC55 : LoggingChannelIXDALIN
	{
		[XmlIgnore]
		public override string RateString
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Never null. Without a linked condition it returns the shared empty condition, whose Id
		/// is then compared with sId.Empty.
		/// </summary>
		[XmlIgnore]
		public BoxElement LinkedCondition => getLinkedElement<SamplingCondition>() ?? SamplingCondition.mEmptySamplingCondition;

		[XmlIgnore]
		public sId LinkedConditionId => LinkedCondition.Id;

		public LoggingChannelC55()
		{
		}

		public override void editChannel(bool flatView)
		{
		}

		internal override System.Collections.Generic.List<ICmd> getCommands(Channel newLinkedChannel, string newRateString, BoxElement newCondition, string newTrueRateString, uint pretrigger, object newTeleMode, LoggingGroup newGroup, bool newLogged, ushort rateRedFactor = 0)
		{
			throw new NotSupportedException();
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			// The base check runs first, and its result is returned unchanged for newer projects.
			bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			if (versionLastWritten < mRCVersion2_3_3_0)
			{
				ChannelMasterDevice channelMasterDevice = LinkedChannel as ChannelMasterDevice;
				// The Id test skips channels whose LinkedCondition is only the shared empty
				// fallback.
				if (channelMasterDevice != null && LinkedConditionId != sId.Empty)
				{
					removeLink(this, LinkedCondition);
				}
				// This is set for every project older than that version, even when no link was
				// removed.
				result = true;
			}
			return result;
		}
	}
}
