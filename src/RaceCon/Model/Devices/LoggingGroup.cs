/*
 * Defines the shared behaviour of logging groups, which hold logging channels inside a device tree
 * and report their changes through configurationChanged. Pasting and adding channels filter out
 * channels the parent already logs. The reasons for dropping them are gathered into one sorted
 * dialog by announceFailedChannels. CSV import reads a file and hands its text to the subclass's
 * pasteFromExcel, and CSV export serializes the group's direct channels. The context menu gains
 * both CSV entries right after the existing import/export items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Excel;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
	[XmlType("BaseLoggingGroup")]
	public abstract class LoggingGroup : BoxElement
	{
		/// <summary>
		/// Backing field for Name; starts empty so a group built with the parameterless
		/// constructor, as during XML deserialization, never has a null name.
		/// </summary>
		protected string mName = string.Empty;

		protected LoggingGroup()
		{
		}

		private protected LoggingGroup(string name)
		{
			mName = name;
		}

		[Category("Group properties")]
		[Description("The name of the group.")]
		[global::RaceCon.GuiLayer.Filter]
		public override string Name
		{
			get
			{
				return mName;
			}
			set
			{
				// While deserializing, only the stored value changes, so loading a project does
				// not fire configurationChanged.
				SetValue(ref mName, value, true);
				if (!IsDeserializing)
					configurationChanged();
			}
		}

		public override bool CanChangeProtectionState => true;

		public override bool canExport() => true;

		/// <summary>
		/// Two ordinary groups compare by OrderIndex, but a ProtectedLoggingGroup argument always
		/// yields 1 whatever its index.
		/// </summary>
		public override int SortByElement(BoxElement element)
		{
			if (element is LoggingGroup)
			{
				if (element is ProtectedLoggingGroup)
					return 1;
				return OrderIndex.CompareTo(element.OrderIndex);
			}
			return base.SortByElement(element);
		}

		public sealed override VisibilityType getVisibilityType(bool testHidden = true)
		{
			if (base.getVisibilityType(testHidden) == VisibilityType.None)
				return VisibilityType.None;
			return VisibilityType.ProjectView;
		}

		public sealed override DocumentType getDocumentType() => DocumentType.Unknown;

		/// <summary>
		/// Maps the position among the parent's children to a letter: index 0 gives 'A' (65), index
		/// 2 gives 'C'.
		/// </summary>
		private protected override string getSortString()
		{
			if (Parent != null)
				return ((char)(65 + Parent.ChildElements.IndexOf(this))).ToString();
			return Name;
		}

		public override bool isNameEditable() => !IsProtected(false);

		public override bool canCopy() => false;

		/// <summary>
		/// Drops pasted channels that cannot be added before delegating to base.paste, which
		/// therefore only sees the remaining elements.
		/// </summary>
		public sealed override void paste(List<BoxElement> elements)
		{
			// Keyed by the id of each channel already logged anywhere under the parent, so a
			// pasted copy can be matched through its copy link.
			var loggedChannelsById = Parent.getBoxElementList<LoggingChannelBase>()
				.Where(lcb => lcb.getLinkedChannel() != null)
				.ToDictionary(lcb => lcb.getLinkedChannel().Id, lcb => lcb.getLinkedChannel());
			Channel chn = null;
			var notAddedChannels = new Dictionary<LoggingChannelBase, Channel>();
			foreach (var lc in elements.OfType<LoggingChannelBase>())
			{
				if (this is LoggingGroupTelemetry)
				{
					// Special telemetry channels cannot go into a telemetry group; the null value
					// marks them as rejected by kind rather than as duplicates.
					if (lc is TelemetryChannel {IsSpecialChannel: true})
					{
						notAddedChannels[lc] = null;
						continue;
					}
				}

				// The first copy link maps the pasted element's id back to the channel it was
				// copied from; without a link the empty id matches nothing and the channel is
				// kept.
				var id = lc.CopyLinkList.FirstOrDefault()?.getLinkedId(lc.Id) ?? sId.Empty;
				if (loggedChannelsById.TryGetValue(id, out chn))
					notAddedChannels[lc] = chn;
			}

			if (notAddedChannels.Count > 0)
			{
				// Non-null values are reported as already logged, null values by the pasted
				// channel's name as unavailable.
				announceFailedChannels(notAddedChannels.Where(x => x.Value != null).Select(x => x.Value),
					notAddedChannels.Where(x => x.Value == null).Select(x => x.Key.Name));
				foreach (var oldLc in notAddedChannels.Keys)
					elements.Remove(oldLc);
			}

			base.paste(elements);
		}

		public override PrintType getPrintType() => PrintType.TableContainer;

		public sealed override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
		{
			base.AddBoxElement(elements, isFromImport, index);
			configurationChanged();
		}

		public sealed override void removeBoxElement(BoxElement[] elements)
		{
			base.removeBoxElement(elements);
			configurationChanged();
		}

		public abstract void addChannel();

		public abstract bool canAdd(Channel channel);

		/// <summary>
		/// Builds one message per problem from up to four optional sources; every argument except
		/// the first may be null or empty.
		/// </summary>
		protected internal void announceFailedChannels(IEnumerable<Channel> notAddedChannels,
			IEnumerable<string> notFoundChannels = null, HashSet<Channel> fallbackChannels = null,
			Dictionary<Channel, string> additionalMessages = null)
		{
			var notAddMessages = new List<string>();

			if (notAddedChannels != null && notAddedChannels.Any())
			{
				var loggedChannels = Parent.getBoxElementList<LoggingChannelBase>()
					.Where(lc => lc.LinkedChannel != null)
					.ToDictionary(lc => lc.LinkedChannel, lc => lc);

				LoggingChannelBase lc = null;
				var fmtStr = App.Properties.Resources.strExistInGroup;
				// The Where clause's TryGetValue fills the captured lc, and Select reads it
				// straight away for the same element, because LINQ streams each item through both
				// steps in turn. Channels not found in the parent produce no message.
				notAddMessages.AddRange(notAddedChannels.Where(x => loggedChannels.TryGetValue(x, out lc)).Select(x =>
					string.Format(fmtStr, x.getLogMessageName(), x.getDevice(),
						lc.Parent.getLogMessageName() + "/" + lc.Parent.Parent.getLogMessageName())));
			}

			if (notFoundChannels != null && notFoundChannels.Any())
			{
				var fmtStr = App.Properties.Resources.strSrcNotAvail;
				notAddMessages.AddRange(notFoundChannels.Select(x => string.Format(fmtStr, x)));
			}

			if (fallbackChannels != null && fallbackChannels.Any())
			{
				var fmtStr = App.Properties.Resources.strCondRateLost;
				notAddMessages.AddRange(fallbackChannels.Select(x => x.getLogMessageName() + " " + fmtStr));
			}

			if (additionalMessages != null && additionalMessages.Any())
				notAddMessages.AddRange(additionalMessages.Values);


			// With no messages, or when running under unit tests, no dialog is shown.
			if (notAddMessages.Count == 0 || UnitTestDetector.IsRunningFromUnitTest)
				return;

			notAddMessages.Sort();

			using (var tmd = new TextBoxMsgDlg(App.Properties.Resources.strPasteLogChns,
				       string.Format(App.Properties.Resources.strPasteLogChnsHdr, this), notAddMessages))
				tmd.ShowDialog(TaskDialog.MainFormHandle);
		}

		private protected virtual int getCountRecordingChannels() =>
			getDirectBoxElementList<LoggingChannelBase>().Count(x => x.getLinkedChannel() != null);

		public virtual string getDescriptionLine1() => $"{getCountRecordingChannels()} channels";

		/// <summary>
		/// True as soon as any one of the given channels is recordable by this group on its
		/// platform; an empty array gives false.
		/// </summary>
		public virtual bool canRecord(Channel[] channels)
		{
			var availableChannels = (getDevice() as Platform)
				.getAvailableRecordableChannels(true, this, null, false, false);

			foreach (var c in channels)
			{
				if (availableChannels.Contains(c))
					return true;
			}

			return false;
		}

		/// <summary>
		/// A result other than None is passed through unchanged. A paste into a group with the same
		/// name also passes through. Otherwise the user sees a warning.
		/// </summary>
		protected internal DialogResult CheckGroupPaste(DialogResult result, string groupName)
		{
			if (result != DialogResult.None || groupName == Name)
				return result;
			return TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strPasteWarningTitle,
				App.Properties.Resources.strPasteWarningMain, App.Properties.Resources.strPasteWarningDesc,
				TaskDialogButtons.OK, SysIcons.Warning, false);

		}

		/// <summary>
		/// Maps each linked channel to the logging channel that records it; when several record the
		/// same channel, the last one listed wins.
		/// </summary>
		protected internal static Dictionary<Channel, T> BuildExistingReferences<T>(BoxElement parent) where T : LoggingChannelBase
		{
			var existingReferences = new Dictionary<Channel, T>();
			foreach (var lc in parent.getBoxElementList<T>())
			{
				var channel = lc.getLinkedChannel();
				if (channel != null)
					existingReferences[channel] = lc;
			}

			return existingReferences;
		}

		private protected static DialogResult CheckPasteOverwrite<T>(ClipboardParserResult pasteResult,
			Dictionary<Channel, T> existingReferences) where T : LoggingChannelBase
		{
			// Element 2 of each parsed row holds the target channel; rows whose channel is already
			// recorded are counted as skipped.
			var countSkippedChns = pasteResult.ChannelParams.Count(x => existingReferences.ContainsKey(x[2] as Channel));
			if (countSkippedChns != 0)
			{
				return TaskDialog.MessageBox(
					string.Format(App.Properties.Resources.strLCExists, countSkippedChns,
						pasteResult.ChannelParams.Count), App.Properties.Resources.strLCExistsDesc,
					TaskDialogButtons.OK, SysIcons.Information);
			}

			// No means no overlap was found, so the paste can proceed without asking.
			return DialogResult.No;
		}

		public abstract void pasteFromExcel(string text, bool isGroupView, char columnSeparator);

		public void SelectFileAndPasteFromExcel(IWin32Window uiOwner, bool isGroupView)
		{
			var dlg = ApplicationPaths.GetOpenFileDlg();
			dlg.Title = App.Properties.Resources.strImport_from_csv_file;
			dlg.InitialDirectory = ApplicationPaths.AppLastExportLoggerTablePath;
			dlg.Filter = App.Properties.Resources.strCSVFileFilter;
			dlg.DefaultExt = App.Properties.Resources.strCSV;
			if (dlg.ShowDialog(uiOwner) != DialogResult.OK)
				return;

			try
			{
				// The chosen path is stored before reading, so the next dialog opens there even if
				// the import fails.
				ApplicationPaths.AppLastExportLoggerTablePath = dlg.FileName;
				Cursor.Current = Cursors.WaitCursor;
				// The trimmed file text is passed on only if it is not empty, and always with a
				// comma as column separator.
				var rawText = System.IO.File.ReadAllText(dlg.FileName).Trim();
				if (!string.IsNullOrEmpty(rawText))
				{
					pasteFromExcel(rawText, isGroupView, ',');
				}
			}
			catch (Exception e)
			{
				TaskDialog.MessageBox(uiOwner, Application.ProductName, App.Properties.Resources.strErrLogImport,
					e.Message, TaskDialogButtons.OK | TaskDialogButtons.Cancel, SysIcons.Error, false);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		protected override void getBasicCMItems(BasicBoxElementTasks taskSet, List<ToolStripItem> toolStrips)
		{
			base.getBasicCMItems(taskSet, toolStrips);

			// FindIndex gives -1 for a missing entry, so with neither Export nor Import present
			// the new items go to the top (index 0).
			var insertIdx = new int[]
					{toolStrips.FindIndex(x => x.Text == App.Properties.Resources.strMenuExport), toolStrips.FindIndex(x => x.Text == App.Properties.Resources.strMenuImport)}
				.Max() + 1;

			var importFromCsv = new ToolStripMenuItem
			{
				Image = App.Properties.Resources.open, Text = App.Properties.Resources.strImport_from_csv_file
			};
			importFromCsv.Click += (_, _) =>
			{
				if (IsProtected(false))
					return;

				SelectFileAndPasteFromExcel(TaskDialog.TopmostFormHandle, RcSettings.Default.LogGroupView);
			};
			// Both items are inserted at the same index, so export, inserted second, ends up above
			// import.
			toolStrips.Insert(insertIdx, importFromCsv);

			var exportToCsv = new ToolStripMenuItem
			{
				Image = App.Properties.Resources.Save, Text = App.Properties.Resources.strExport_to_csv_file
			};
			exportToCsv.Click += (_, _) =>
			{
				var ser = new LoggingChannelCSVSerializer(',',
					getDirectBoxElementList<LoggingChannelBase>()
						.Where(c =>
						{
							// Telemetry channels of type Time are left out of the CSV; all other
							// channels are exported.
							if (c is TelemetryChannel)
							{
								var tc = c as TelemetryChannel;
								return tc != null && tc.ChannelType != TelemetryChannel.ChannelTypes.Time;
							}

							return true;
						}));
				ser.ExportChannelsToFile(TaskDialog.TopmostFormHandle, Name, getParent<Device>());
			};
			toolStrips.Insert(insertIdx, exportToCsv);
		}
	}
}
