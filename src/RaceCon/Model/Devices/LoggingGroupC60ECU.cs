/*
 * Gives user-created logging groups their editing rules and migrates older saved projects. Move,
 * delete, copy and paste are blocked while a group is protected. Position and sort letter are
 * counted only among LoggingGroupAny siblings, placed after the parent's LoggingGroupC60ECU
 * groups. When a project written by an older version loads, checkProjectLoadState swaps legacy
 * channel types for their replacements. The description line shows the number of logged channels
 * and an average data rate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
	public abstract class LoggingGroupAny : LoggingGroup
	{
		protected LoggingGroupAny()
		{
		}

		private protected LoggingGroupAny(string name) : base(name)
		{
		}

		protected sealed override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;

		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			var items = base.getCMItems(ribbonView);

			// Properties and move are always offered; editing tasks are added only for unprotected
			// groups.
			var taskSet = BasicBoxElementTasks.Properties | BasicBoxElementTasks.MoveUpDown;
			if (!IsProtected(false))
				taskSet |= BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste;
			getBasicCMItems(taskSet, items);
			return items;
		}

		private protected sealed override string getSortString()
		{
			var c60EcuGroups = Parent.getDirectBoxElementList<LoggingGroupC60ECU>();
			var anyGroups = Parent.getDirectBoxElementList<LoggingGroupAny>();
			// Letters continue after the C60ECU groups: with two such groups, the second Any group
			// (index 1) gets 65+2+1 = 68, 'D'.
			return ((char)(65 + c60EcuGroups.Count + anyGroups.IndexOf(this))).ToString();
		}

		public override Image getImageSmall2D() => App.Properties.Resources.blue_folder_16;

		public override bool canDelete() => !IsProtected(false);

		public sealed override bool canCopy() => true;

		public override bool canMoveUp()
		{
			if (IsProtected(false)) return false;
			// The index counts only LoggingGroupAny siblings, so other child types do not affect
			// whether the group can move.
			return this.getParentIndex<LoggingGroupAny>() > 0;
		}

		public override bool canMoveDown()
		{
			if (IsProtected(false)) return false;
			return Parent != null && this.getParentIndex<LoggingGroupAny>() <
				(Parent.getDirectBoxElementList<LoggingGroupAny>().Count - 1);
		}

		/// <summary>
		/// Reuses a group already in the parent or created earlier in the same batch. Otherwise it
		/// makes a new one and only queues a CmdAddNode, leaving Parent unchanged until the caller
		/// runs the commands. The dictionary prevents two groups of the same name within one batch.
		/// </summary>
		protected internal T CreateGroupIfRequired<T>(Dictionary<string, T> createdGroups, string groupName, List<ICmd> commands) where T : LoggingGroupAny, new()
		{
			var group = Parent.ChildElements.find<T>(groupName);

			if (group != null || createdGroups.TryGetValue(groupName, out group))
				return group;

			group = new T() { Name = groupName };
			commands.Add(new CmdAddNode(Parent, group));
			createdGroups[group.Name] = group;
			return group;
		}


	}

	[XmlInclude(typeof(LoggingGroupIXDALIN.LoggingChannelC55))]
	public abstract class LoggingGroupIXDALIN : LoggingGroupAny
	{
		public LoggingGroupIXDALIN()
		{
		}

		public LoggingGroupIXDALIN(string name) : base(name)
		{
		}

		public sealed override string getDescriptionLine1() =>
			$"{getCountRecordingChannels()} channels (Ø {getKbPerSecAvg():f2} KB/s)";

		public sealed override bool canAdd(Channel channel) =>
			LoggingContainer.getLinkedLoggingChannel(Parent, channel) == null;

		/// <summary>
		/// Only channels flagged Logged and linked to a channel count, unlike the base count, which
		/// ignores Logged.
		/// </summary>
		private protected sealed override int getCountRecordingChannels() =>
			getDirectBoxElementList<LoggingChannelIXDALIN>().Count(x => x.Logged && x.getLinkedChannel() != null);

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
			bool calledFromImport)
		{
			bool updated = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			// Projects up to this version stored C55 channels; under a Platform each is replaced
			// by a C60 channel built from it.
			if (versionLastWritten <= mRCVersion2_1_0_0)
			{
				if (getParent<Platform>() != null)
				{
					var oldIxdalinChannels = getDirectBoxElementList<LoggingChannelC55>();
					for (int i = 0; i < oldIxdalinChannels.Count; i++)
					{
						var oldBc = oldIxdalinChannels[i];
						var newBc = new LoggingChannelC60(oldBc);
						mChildElements.Remove(oldBc);
						mChildElements.Add(newBc);
						updated = true;
					}
				}
			}

			if (versionLastWritten < mRCVersion2_5_5_0)
			{
				// Channels linked to a ChannelMasterDevice become LoggingChannelC60Master. ToList
				// takes a snapshot first, so replacing children does not disturb the enumeration.
				var masterChannels =
					ChildElements.Where(e => e is LoggingChannelC60 && e.getLinkedElements()
							.FirstOrDefault(c => c is ChannelMasterDevice) != null).Cast<LoggingChannelC60>()
						.ToList();
				foreach (var masterChannel in masterChannels)
				{
					var newChn = new LoggingChannelC60Master(masterChannel);
					mChildElements.Remove(masterChannel);
					mChildElements.Add(newChn);
					updated = true;
				}
			}
			return updated;
		}

		public double getKbPerSecAvg()
		{
			var total = 0d;
			var limit = 0d;
			var map = new RecordingBlockMap(this);
			foreach (var dev in map.getDevices())
			{
				map.getDataRate(out var deviceTotal, out var deviceLimit, RateRequestType.Both, true, dev);
				total += deviceTotal;
				limit += deviceLimit;
			}

			// Midpoint of the summed total and limit rates: total 10 and limit 20 give 15.
			return total + (limit - total) / 2;
		}

		public sealed class LoggingChannelC55 : LoggingChannelIXDALIN
		{
			[XmlIgnore]
			public override string RateString => throw new NotSupportedException();

			public override void editChannel(bool flatView)
			{
				return;
			}

			internal override List<ICmd> getCommands(Channel newLinkedChannel, string newRateString,
				BoxElement newCondition,
				string newTrueRateString, uint pretrigger, object newTeleMode, LoggingGroup newGroup, bool newLogged,
				ushort rateRedFactor = 0) => throw new NotSupportedException();

			protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
				bool calledFromImport)
			{
				bool updated = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
				// For older versions any sampling-condition link is removed from channels that
				// record a master device, and updated is set even when nothing was removed.
				if (versionLastWritten < mRCVersion2_3_3_0)
				{
					var masterChannel = LinkedChannel as ChannelMasterDevice;
					if (masterChannel != null)
					{
						var sc = getLinkedElement<ConditionsContainer.SamplingCondition>();
						if (sc != null)
							removeLink(this, sc);
					}

					updated = true;
				}

				return updated;
			}
		}
	}

	[XmlType("LoggingGroup")]
	public sealed class LoggingGroupC55 : LoggingGroupIXDALIN
	{
		public override void addChannel() { }

		public override void pasteFromExcel(string text, bool isGroupView, char columnSeparator) {}
	}
}
