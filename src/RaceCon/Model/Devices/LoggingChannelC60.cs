/*
 * Models a logging channel that records a linked channel at a logging rate. When a condition
 * channel is linked through its LCConditionRef child, it also records at a second "true" rate with
 * a pretrigger rate switch. getCommands turns the values from the channel dialog into undoable
 * commands, and editChannel pushes them as one action onto the command stack. When the linked
 * channel moves between a master (primary) device and another device, the whole element is
 * replaced by a new LoggingChannelC60 or LoggingChannelC60Master rather than relinked. linkChanged
 * syncs master rates or replaces rates the logging container rejects with fallback rates, and
 * checkProjectLoadState migrates older project files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.LicenseRoles;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.ExceptionServices;
using DevExpress.Data.Extensions;

namespace RaceCon.Model.Devices
{
	/// <summary>
	/// Lets the XML serializer recognise LCConditionRef children when they are stored among the
	/// base-typed child elements.
	/// </summary>
	[XmlInclude(typeof(LoggingChannelC60.LCConditionRef))]
	public class LoggingChannelC60 : LoggingChannelIXDALIN, IPretriggerRateSwitchSupport, IImportElement
	{
		public static string getDisplayTypeName()
		{
			return App.Properties.Resources.strDisplayTypeLoggingChannel;
		}

		/// <summary>
		/// Kept so older files can be read; checkProjectLoadState converts it into mTrueRateTypeLog
		/// for files older than mRCVersion2_3_3_0.
		/// </summary>
		[Obsolete("The sampling rate type 'not logged' is no longer supported.", false)]
		private SamplingRateTypes mTrueRateType = SamplingRateTypes.Rate_10_ms;
		/// <summary>
		/// Rate used while the condition channel is true; shown after the slash in the combined
		/// rate string.
		/// </summary>
		private SamplingRateTypesLog mTrueRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
		public LoggingChannelC60() { }

		/// <summary>
		/// Every channel built this way gets an LCConditionRef child, which holds the link to the
		/// condition channel. The true rate starts equal to the current logging rate.
		/// </summary>
		internal LoggingChannelC60(Channel channel)
			: base(channel)
		{
			mTrueRateTypeLog = mRateTypeLog;
			mChildElements.Add(new LCConditionRef { Parent = this });
		}

		/// <summary>
		/// The rates and the logged flag are overwritten after the chained constructor has already
		/// created the condition reference.
		/// </summary>
		public LoggingChannelC60(Channel channel, SamplingRateTypesLog rateType = SamplingRateTypesLog.Rate_10_ms, SamplingRateTypesLog trueRateType = SamplingRateTypesLog.Rate_10_ms, bool logged = false) : this(channel)
		{
			mRateTypeLog = rateType;
			mTrueRateTypeLog = trueRateType;
			mLogged = logged;
		}

		/// <summary>
		/// Converts a LoggingChannelC55 by keeping its id, parent and rate and passing it to
		/// add2MissingLinkLabels. The condition reference is created new, so it starts unlinked.
		/// </summary>
		internal LoggingChannelC60(LoggingGroupIXDALIN.LoggingChannelC55 loggingChannelC55)
		{
			Id = loggingChannelC55.Id;
			Parent = loggingChannelC55.Parent;
			add2MissingLinkLabels(loggingChannelC55);
			mRateTypeLog = loggingChannelC55.RateTypeLog;
			LCConditionRef lcConditionRef = new LCConditionRef();
			// A fresh reference gets a new id when it has none yet.
			if (lcConditionRef.Id == sId.Empty)
				lcConditionRef.Id = getNewId();
			lcConditionRef.Parent = this;
			mChildElements.Add(lcConditionRef);
		}

		#region properties
		[XmlAttribute]
		[DefaultValue(0)]
		public UInt32 PreTriggerRateSwitch
		{
			get
			{
				return preTriggerRateSwitch;
			}
			set
			{
				// Only a real change is stored; during deserialization the value is set without
				// change notification or configuration change.
				if (preTriggerRateSwitch != value)
				{
					preTriggerRateSwitch = value;
					if (!IsDeserializing)
					{
						changedBoxElementValue(this);
						configurationChanged();
					}
				}
			}
		}
		private UInt32 preTriggerRateSwitch;

		[XmlIgnore]
		public override sealed string RateString
		{
			get { return SamplingRate.getRate(RateTypeLog).Name; }
		}

		public override sealed string GetPreTriggerTableValue()
		{
			// Empty unless both a nonzero switch time and a condition channel exist; for example,
			// 500 gives "500 ms".
			if (PreTriggerRateSwitch == 0 || GetConditionChannel() == null)
				return string.Empty;
			return string.Format("{0} ms", PreTriggerRateSwitch);
		}

		public override string getCombinedRateString()
		{
			// With a condition channel both rates are shown as "logging/true", otherwise only the
			// logging rate.
			if (GetConditionChannel() != null)
				return SamplingRate.toRateToString(RateTypeLog) + "/" + SamplingRate.toRateToString(mTrueRateTypeLog);
			return SamplingRate.toRateToString(mRateTypeLog);
		}

		public override sealed string getConditionName()
		{
			return GetConditionChannel()?.Name ?? string.Empty;
		}

		public override sealed string getConditionSourceName()
		{
			return GetConditionChannel()?.getDevice()?.Name ?? string.Empty;
		}
		#endregion

		#region dialog, get/set commands
		public override sealed void editChannel(bool flatView)
		{
			// Only channels inside a LoggingGroupC60 can be edited with this dialog; any other
			// parent makes the call do nothing.
			LoggingGroupC60 lgc60 = Parent as LoggingGroupC60;
			if (lgc60 == null) return;

			using (LoggingChannelC60Dlg dlg = new LoggingChannelC60Dlg(flatView, lgc60, this))
			{
				if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
					return;
				List<ICmd> commands = getCommands(
						dlg.RefChannel
					  , dlg.RateString
					  , dlg.Condition
					  , dlg.TrueRateString
					  , dlg.Pretrigger
					  , dlg.TeleMode
					  , dlg.Group
					  , dlg.Logged
					  , dlg.RateRedFactor
				);
				// An OK without changes pushes nothing, so no empty undo entry appears.
				if (commands.Count == 0) return;
				CmdActionList cmd = new CmdActionList(commands, App.Properties.Resources.strEditRecChns);
				CmdStack.add(cmd, true);
			}
		}


		/// <summary>
		/// Builds the commands that bring this channel to the given values but applies none of
		/// them. A null rate string, tele mode or group leaves that value unchanged. Link and name
		/// changes come first, followed by the logged flag, tele mode, group move, rate, condition
		/// link, true rate and pretrigger.
		/// </summary>
		internal override sealed List<ICmd> getCommands(Channel newLinkedChannel, string newRateString,
			BoxElement newCondition, string newTrueRateString, uint newPretrigger, object newTeleMode, LoggingGroup newGroup, bool newLogged, ushort rateRedFactor = 0)
		{
			List<ICmd> cmds = new List<ICmd>();
			Channel oldlinkedChannel = getLinkedChannel();
			Channel linkedChannel = null;
			LoggingGroup oldLoggingGroup = Parent as LoggingGroup;
			// Expects the parent to be a LoggingGroup under a PlatformLogger; telemetry may be
			// null, and tele modes then read as None.
			TelemetryFM40 telemetry = oldLoggingGroup.getParent<PlatformLogger>().GetTelemetry(false);

			if (newLinkedChannel != null && newLinkedChannel != oldlinkedChannel)
			{
				// Is the old channel a member of a primary device?
				bool isOldPrimaryDevice = oldlinkedChannel?.getDevice() is MasterDeviceBase;
				// Is the new channel a member of a primary device?
				bool isNewPrimaryDevice = newLinkedChannel.getDevice() is MasterDeviceBase;
				// Has to replace the logging channel?
				bool replaceChannel = oldlinkedChannel != null && !(isOldPrimaryDevice == isNewPrimaryDevice);
				// Moving between a master-device channel and another device's channel needs the
				// other element type. This element is therefore removed and a new one added at the
				// same order index in the chosen group, and the method returns early. With no old
				// link the channel is relinked in place instead.
				if (replaceChannel)
				{
					cmds.Add(new CmdRemoveLink(this, oldlinkedChannel));
					cmds.Add(new CmdRemoveNode(this, Parent));
					SamplingRateTypesLog rateType = SamplingRate.getSamplingRateType(newRateString);
					// Without a condition the true rate simply equals the logging rate.
					SamplingRateTypesLog trueRateType = (newCondition == null) ? rateType : SamplingRate.getSamplingRateType(newTrueRateString);
					// replace the logging channel
					LoggingChannelC60 lc = isNewPrimaryDevice ? new LoggingChannelC60Master(newLinkedChannel, rateType, trueRateType, newLogged) : new LoggingChannelC60(newLinkedChannel, rateType, trueRateType, newLogged);
					cmds.Add(new CmdAddNode(newGroup, lc, OrderIndex));
					cmds.Add(new CmdAddLink(lc, newLinkedChannel));
					if (newCondition != null)
					{
						cmds.Add(new CmdAddLink(lc.getDirectBoxElement<LCConditionRef>(), newCondition));
						cmds.AddRange(((Channel)newCondition).SetPretriggerValue(lc, newPretrigger));
					}
					// The new element is compared with what telemetry reports for the new linked
					// channel, with Slow as the default; without telemetry it is None.
					TeleModes actual = telemetry?.GetTeleMode(newLinkedChannel, TeleModes.Slow) ?? TeleModes.None;
					if (!Equals(newTeleMode, actual))
					{
						cmds.Add(new CmdValueChanged(lc, nameof(TeleMode), actual, newTeleMode));
					}

					// For master channels the rate lives on the device channel, so it is set
					// through the new element.
					if (isNewPrimaryDevice)
					{
						cmds.AddRange(lc.SetNewRateFromUi(newRateString, newLinkedChannel, rateRedFactor));
					}
					return cmds;
				}
				else
				{
					// Relinking in place renames the channel after its new source, made unique
					// within the parent.
					string name = GetValidName(newLinkedChannel.Name, Parent);
					cmds.Add(new CmdValueChanged(this, nameof(Name), Name, name));

					if (oldlinkedChannel != null)
					{
						cmds.Add(new CmdRemoveLink(this, oldlinkedChannel));
					}
					cmds.Add(new CmdAddLink(this, newLinkedChannel));
					linkedChannel = newLinkedChannel;
				}
			}
			if (newLogged != mLogged)
			{
				cmds.Add(new CmdValueChanged(this, nameof(Logged), mLogged, newLogged));
			}
			if (newTeleMode != null)
			{
				// The tele mode is read for the old linked channel, so a relink in the same edit
				// compares against the previous source.
				var actual = telemetry?.GetTeleMode(oldlinkedChannel, TeleModes.None) ?? TeleModes.None;

				if ((TeleModes)newTeleMode != actual)
				{
					cmds.Add(new CmdValueChanged(this, nameof(TeleMode), actual, (TeleModes)newTeleMode));
				}

			}
			if (newGroup != null && newGroup != oldLoggingGroup)
			{
				cmds.Add(new CmdMoveNode(newGroup, this));
			}

			// A null rate string returns here, so condition, true rate and pretrigger stay
			// unchanged too.
			if (newRateString == null)
				return cmds;

			// linkedChannel is set only when this edit relinked the channel above; otherwise it is
			// null.
			cmds.AddRange(SetNewRateFromUi(newRateString, linkedChannel, rateRedFactor));

			Channel oldCondition = GetConditionChannel();
			// The condition link is swapped only for logged channels; the old link is removed
			// before the new one is added, so at most one condition stays linked.
			if (newLogged && newCondition != oldCondition)
			{
				LCConditionRef refE = this.getDirectBoxElement<LCConditionRef>();
				if (oldCondition != null)
					cmds.Add(new CmdRemoveLink(refE, oldCondition));
				if (newCondition != null)
					cmds.Add(new CmdAddLink(refE, newCondition));
			}
			if (newTrueRateString != null)
			{
				SamplingRateTypesLog trueRateType = SamplingRate.getSamplingRateType(newTrueRateString);
				if (trueRateType != TrueRateTypeLog)
				{
					cmds.Add(new CmdValueChanged(this, nameof(TrueRateTypeLog), TrueRateTypeLog, trueRateType));
				}
			}
			// Without a condition the pretrigger switch is set to zero, and this command is added
			// even when it already is zero.
			if (newCondition != null)
			{
				cmds.AddRange(((Channel)newCondition).SetPretriggerValue(this, newPretrigger));
			}
			else
			{
				cmds.Add(new CmdValueChanged(this, nameof(PreTriggerRateSwitch), PreTriggerRateSwitch, 0U));
			}

			return cmds;
		}
		#endregion

		/// <summary>
		/// After base handling, a changed link to a master-device channel pulls that channel's rate
		/// string into this element. Other changes, additions and pastes check both rates against
		/// the logging container and apply fallback rates.
		/// </summary>
		public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
		{
			base.linkChanged(linkedElement, linkAction);

			switch (linkAction)
			{
				case LinkAction.Changed:
					if (linkedElement is ChannelMasterDevice linkedChannel)
					{
						SetNewRateStringToProperty(linkedChannel.RateStr);
					}
					else goto case LinkAction.Added;

					break;
				case LinkAction.Added:
				case LinkAction.Pasted:
					List<ICmd> commands = TestForFallbackRates(getParent<LoggingContainer>());
					if (commands.Count > 0) {
						// The fallback commands run through the command stack, and the last
						// command is removed from it again right away.
						CmdStack.add(new CmdActionList(commands, string.Empty), true);
						CmdStack.removeLastCommand(false);
					}
					break;
			}

			// Any link event concerning a Channel refreshes the element and marks the
			// configuration changed.
			if (linkedElement is Channel)
			{
				changedBoxElementValue(this);
				configurationChanged();
			}
		}

		#region load project compatibility handling
		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

			// Files older than mRCVersion2_1_0_26 lack the condition reference, so one is created.
			// A ConditionSourceBase linked directly to this channel is relinked so that its
			// Channel child points to the new reference.
			if (versionLastWritten < mRCVersion2_1_0_26)
			{
				LCConditionRef lcConditionRef = this.getDirectBoxElement<LCConditionRef>();

				if (lcConditionRef == null)
				{
					result = true;
					lcConditionRef = new LCConditionRef();
					lcConditionRef.Id = getNewId();
					lcConditionRef.Parent = this;
					mChildElements.Add(lcConditionRef);
					ConditionSourceBase cs = this.getLinkedElement<ConditionSourceBase>();
					if (cs != null)
					{
						removeLink(cs, this);
						addLink(cs.getDirectBoxElement<Channel>(), lcConditionRef);
					}
				}
			}

			// Files older than mRCVersion2_3_3_0 store the true rate in the obsolete enum. "Not
			// logged" becomes 10 ms, and any other value is cast numerically into the log rate
			// enum.
			if (versionLastWritten < mRCVersion2_3_3_0)
			{
				if (TrueRateType == SamplingRateTypes.Rate_not_logged)
					mTrueRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
				else
					mTrueRateTypeLog = (SamplingRateTypesLog)TrueRateType;

				// Channels linked to a master device lose their conditional rate: the condition
				// link is removed and the true rate reset to 10 ms.
				if (LinkedChannel is ChannelMasterDevice)
				{
					// Force migration
					var switchon = this.getDirectBoxElement<LCConditionRef>();
					if (switchon != null)
					{
						var refChannel = switchon.Channel;
						// Disable the conditional rate
						if (refChannel != null)
							removeLink(switchon, refChannel);

						// Set master rate
						TrueRateTypeLog = SamplingRateTypesLog.Rate_10_ms;
					}
				}

				// result is true for every file older than this version, whether or not anything
				// was altered.
				result = true;
			}

			return result;
		}
		#endregion

		#region Find Fallback Consumer Rates after Config Switch

		public SamplingRateTypes TrueRateType
		{
			get
			{
				return mTrueRateType;
			}
			set
			{
				// Values above 0x100000 are clamped; for example, 0x200000 is stored as 0x100000.
				mTrueRateType = (SamplingRateTypes)Math.Min(0x100000, (int)value);
			}
		}

		[PrintAttribute("True rate")]
		[Category("Channel properties")]
		[DisplayName("Condition true rate")]
		[Description("Sampling rate of the channel on true condition")]
		[ReadOnly(true)]
		[TypeConverter(typeof(TrueRateConverter))]
		[Filter]
		public SamplingRateTypesLog TrueRateTypeLog
		{
			get
			{
				return mTrueRateTypeLog;
			}
			set
			{
				// Same clamp on the unsigned value before storing it through SetValue.
				var rate = (SamplingRateTypesLog)Math.Min(0x100000u, (uint)value);
				SetValue(ref mTrueRateTypeLog, rate, DeviceConfigPart.RecordingOrDisplayConfig, true);
			}
		}

		[XmlAttribute]
		[DefaultValue(typeof(ushort), "0")]
		[Browsable(false)]
		public ushort RateRedFactor
		{
			get
			{
				return mRateRedFactor;
			}
			set
			{
				SetValue(ref mRateRedFactor, value, DeviceConfigPart.RecordingOrDisplayConfig, false);
			}
		}
		private ushort mRateRedFactor;

		/// <summary>
		/// Shows the true rate in the property grid by its rate name rather than the enum
		/// identifier; other values use the default conversion.
		/// </summary>
		public sealed class TrueRateConverter : TypeConverter
		{
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (value is SamplingRateTypesLog)
				{
					return SamplingRate.getRate((SamplingRateTypesLog)value).Name;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		/// <summary>
		/// Replaces the logging rate and the true rate by the best fitting valid rates
		/// </summary>
		/// <param name="lc">Logging container providing the valid rates</param>
		/// <returns>The commands found by this call</returns>
		internal List<ICmd> TestForFallbackRates(LoggingContainer lc)
		{
			List<ICmd> cmds = new List<ICmd>();
			// Master channels and channels without a referenced channel yield no commands.
			if (this is LoggingChannelC60Master) return cmds;

			var linkedRef = this.getRefElement<Channel>();
			if (linkedRef == null) return cmds;

			var oldRateTypeLog = RateTypeLog;
			// ConvertToValidRate maps the rate to one the container accepts for the linked
			// channel. Only a different result adds a command and a warning naming the new and old
			// rate.
			SamplingRateTypesLog newRateType = LoggingContainer.ConvertToValidRate(lc, linkedRef, RateTypeLog);

			if (oldRateTypeLog != newRateType)
			{
				cmds.Add(new CmdValueChanged(this, nameof(RateTypeLog), oldRateTypeLog, newRateType));
				MessageModel.AddLogMessage(LogLevel.Warning,
					string.Format(App.Properties.Resources.strRateConvertedToFallback,
					SamplingRate.toRateToString(newRateType), SamplingRate.toRateToString(oldRateTypeLog)),
					this
				);
			}

			// The true rate is checked the same way, whether or not a condition is set.
			oldRateTypeLog = TrueRateTypeLog;
			newRateType = LoggingContainer.ConvertToValidRate(lc, linkedRef, TrueRateTypeLog);
			if (oldRateTypeLog != newRateType)
			{
				cmds.Add(new CmdValueChanged(this, nameof(TrueRateTypeLog), oldRateTypeLog, newRateType));
				MessageModel.AddLogMessage(LogLevel.Warning,
					string.Format(App.Properties.Resources.strRateConvertedToFallback,
					SamplingRate.toRateToString(newRateType), SamplingRate.toRateToString(oldRateTypeLog)),
					this
				);
			}
			return cmds;
		}

		#endregion


		public override T Accept<T>(IImportVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Child element that carries the link to the condition channel. Its name is fixed,
		/// assigning a name is ignored, and it belongs to the recording part of the device
		/// configuration.
		/// </summary>
		public sealed class LCConditionRef : BaseChannelRef
		{
			[XmlIgnore]
			[Browsable(false)]
			public override string Name
			{
				get { return nameof(LCConditionRef); }
				set { }
			}

			public override SingleChannelReference.DeviceConfigurationPart getDeviceConfigurationPart()
			{
				return SingleChannelReference.DeviceConfigurationPart.Recording;
			}
		}
	}
}
