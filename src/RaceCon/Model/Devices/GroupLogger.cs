/*
 * Models a device's logger node, which owns the recording containers (LoggingContainer) and checks
 * them against the device's limits. Recordings are created from the device description (DLP) found
 * on the parent PlatformLoggerPPM2, either up front by the DLP constructor or one at a time
 * through the context menu and the command stack. GetAvailableLoggingRates and canAddRecording
 * fall back to built-in defaults when no description is reachable. CheckRecordingLimits gathers
 * every limit failure into one message, and link and removal changes are reported as configuration
 * changes.
 */
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    public sealed class GroupLogger : BoxElement, IImportElement
    {
        public override bool canExport()
        {
            return true;
        }

        [XmlIgnore, Browsable(false)]
        public override int SortLevel { get { return 3010; } }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Logger";
            }
            set { }
        }

        public override bool CanChangeProtectionState { get { return true; } }
        public override bool CanChangeVisibility { get { return true; } }

        /// <summary>
        /// Hidden elements stay hidden; anything else is shown only in the project view.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visibility = base.getVisibilityType(testHidden);
            if (visibility == VisibilityType.None)
            {
                return VisibilityType.None;
            }
            return VisibilityType.ProjectView;
        }
       
        public override DocumentType getDocumentType()
        {
            return DocumentType.TabbedDocument;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.c55_16;
        }

		public override bool isNameEditable()
		{
			return false;
		}

        public GroupLogger() : base()
        { }

		/// <summary>
		/// Seeds recordings from the device description: none when MaxRecordings is 0, otherwise
		/// one per described recording, or a single dynamic one when the description lists none.
		/// Each recording gets the current child count as its index (0, 1, ...) and the first
		/// logging stream target, which may be null.
		/// </summary>
		internal GroupLogger(DLP dlp) : base()
        {
            var logger = dlp.Features.Logger;
			if (logger.MaxRecordings == 0)
			{
                return;
			}

			//Add recording(s) automaticlly.
			var target = dlp.Features.LoggingStream?.Targets?.FirstOrDefault();

			if (logger.Recordings != null)
			{
				foreach (var recording in logger.Recordings)
				{
					mChildElements.Add(new LoggingContainer(mChildElements.Count, target, (RecType)recording.Type, recording.Name) { Parent = this });
				}
			}
			else
			{
				mChildElements.Add(new LoggingContainer(mChildElements.Count, target, RecType.Dynamic) { Parent = this });
			}
        }

		/// <summary>
		/// Returns null when the logger is not under a PlatformLoggerPPM2.
		/// </summary>
		internal DLP GetDlp()
		{
			return getParent<PlatformLoggerPPM2>()?.DLP;
		}

		#region Commands

		/// <summary>
		/// Items are inserted at position 0, so the menu starts with "Add recording" and its
		/// separators when another recording is allowed, followed by the Paste and Properties
		/// entries.
		/// </summary>
		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var dropDown = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, dropDown);

            dropDown.Insert(0, new ToolStripSeparator());

            if (canAddRecording())
            {
                dropDown.Insert(0, new ToolStripSeparator());
                dropDown.Insert(0, new ToolStripMenuItem("Add recording", App.Properties.Resources.LogRecAdd, onAddRecording));
            }

            return dropDown;
        }

		/// <summary>
		/// configurationChanged runs once for each removed LoggingContainer, so removing two
		/// recordings reports twice, while removing other elements reports nothing.
		/// </summary>
		public override void removeBoxElement(BoxElement[] elements)
		{
			base.removeBoxElement(elements);

			foreach (var element in elements)
			{
				if (element is LoggingContainer)
				{
					configurationChanged();
				}
			}
		}

        /// <summary>
        /// Any link change is treated as a change to the device's recording or display
        /// configuration.
        /// </summary>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);
            this.deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
        }

        #endregion Commands

        #region Recording

        /// <summary>
        /// A protected logger accepts no new recordings. Without a device description the limit is
        /// 2, so a third recording is refused.
        /// </summary>
        public bool canAddRecording()
        {
            if (IsProtected(false))
            {
                return false;
            }

			byte maxRecords = GetDlp()?.Features.Logger?.MaxRecordings ?? 2;

			if (getDirectBoxElementList<LoggingContainer>().Count >= maxRecords)
			{
				return false;
			}

			return true;
        }

        /// <summary>
        /// Does nothing when canAddRecording refuses; otherwise the new recording is added as a
        /// CmdAddNode through CmdStack.
        /// </summary>
        public void onAddRecording(object sender, EventArgs e)
        {
            if (!canAddRecording())
            {
                return;
            }

            var recordings = getDirectBoxElementList<LoggingContainer>();

            var dlp = GetDlp();
            var target = dlp?.Features.LoggingStream?.Targets?.FirstOrDefault();
            var type = RecType.Dynamic;
            string name = null;

            if (dlp?.Features.Logger?.Recordings != null)
            {
				// With described recordings, the new recording is DatFile_m02 only when the first
				// existing one is m01, and DatFile_m01 in every other case. For example, an
				// existing m01 yields m02, while an existing m02 or no recording yields m01. The
				// name comes from the matching description entry, or else the default
				// new-recording text.
				type = recordings.Count == 0 || recordings[0].DatFile != RecType.DatFile_m01 ? RecType.DatFile_m01 : RecType.DatFile_m02;
				name = dlp?.Features.Logger.GetRecording((MS6DeviceDescription.RECORDINGTYPE)type)?.Name ?? App.Properties.Resources.strNewRecording;
            }

			var recording = new LoggingContainer(recordings.Count, target, type, name);
            var a = new CmdAddNode(this, recording);
            CmdStack.add(a, true);
        }

        #endregion Recording

        #region IOConfiguration

        public override LinkType getLinkType()
        {
            return LinkType.Source;
        }

        /// <summary>
        /// Returns a flag set of logging rates. The built-in set, 1 ms to 1000 ms plus Rate_1_sync,
        /// is used when there is no description, no logger feature, or the described rates come out
        /// as zero. When a recording is given, its own described rates are used, with the logger's
        /// combined rates as the fallback.
        /// </summary>
        public SamplingRateTypesLog GetAvailableLoggingRates(LoggingContainer recording = null)
        {
			var myrates = SamplingRateTypesLog.Rate_1_ms | SamplingRateTypesLog.Rate_2_ms | SamplingRateTypesLog.Rate_5_ms | SamplingRateTypesLog.Rate_10_ms | SamplingRateTypesLog.Rate_20_ms | SamplingRateTypesLog.Rate_50_ms | SamplingRateTypesLog.Rate_100_ms | SamplingRateTypesLog.Rate_200_ms | SamplingRateTypesLog.Rate_500_ms | SamplingRateTypesLog.Rate_1000_ms | SamplingRateTypesLog.Rate_1_sync;
			
            var dlp = GetDlp();
			if (dlp == null)
			{
				return myrates;
			}

			var logger = dlp.Features.Logger;
			if (logger == null)
            {
                return myrates;
            }

			var available = recording == null
				? logger.GetCombinedRates()
				: logger.GetRecording((MS6DeviceDescription.RECORDINGTYPE)recording.DatFile)?.GetCombinedRates() ?? logger.GetCombinedRates();
			if ((uint)available <= 0)
			{
				return myrates;
			}

			return (SamplingRateTypesLog)available;
        }

		#endregion IOConfiguration

        /// <summary>
        /// When there is more than one child and the first recording is an m01/m02 file using any
        /// M01 setting, it is moved to the end of the child list and the load reports a change.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

			if (ChildElements.Count > 1)
			{
				var first = getDirectBoxElementList<LoggingContainer>().FirstOrDefault();
				// M01 or M2
				if (first != null && first.DatFile > RecType.Dynamic)
				{
					// Updates from MS43 with recording settings..
					if (first.UseM01ConfigurationFile || first.UseM01Password || first.UseM01StartCondition)
					{
						ChildElements.Remove(first);
						ChildElements.Add(first);
						ret = true;
					}
				}
			}

            return ret;
        }

        /// <summary>
        /// Returns false when any limit fails and puts every failure text, each headed by this
        /// logger's name, into msg; msg is empty text when all checks pass. Parent must be a
        /// PlatformLogger, or the cast throws.
        /// </summary>
        internal bool CheckRecordingLimits(out string msg)
        {
            using (SimpleTracer.Push("CheckRecordingLimits"))
            {
                msg = null;

                var map = new RecordingBlockMap(this);
                var result = true;
				var builder = new StringBuilder();

				foreach (var recording in getDirectBoxElementList<LoggingContainer>())
				{
					// Each recording may use at most 254 blocks in the map.
					if (map.getBlockCount(recording) > 254)
					{
						result = false;
						builder.AppendLine($"{this}:");
						builder.AppendLine(string.Format(App.Properties.Resources.strTooManyBlocks, recording));
					}
				}

				var system = ((PlatformLogger)Parent).getSystemDataRateMax(false);

				// A NaN maximum means no system data rate limit applies. The header line is added
				// here only if no earlier check has failed.
				if (!double.IsNaN(system))
                {
                    map.getDataRate(out _, out var used, RateRequestType.Standard, false);
                    if (used > system)
                    {
						if (result)
						{
							builder.AppendLine($"{this}:");
						}
						builder.Append(App.Properties.Resources.strSystemDatarateExceeded);
                        result = false;
                    }
                }

                // Same check for the HSL data rate, against the HSL maximum.
                system = ((PlatformLogger)Parent).getSystemDataRateMax(true);

                if (!double.IsNaN(system))
                {
                    map.getDataRate(out _, out var used, RateRequestType.Hsl, false);
                    if (used > system)
                    {
						if (result)
						{
							builder.AppendLine($"{this}:");
						}
						builder.Append(App.Properties.Resources.strSystemDatarateHSLExceeded);
                        result = false;
                    }
                }

				// Each device in the map checks its own limits and writes its details into a fresh
				// builder.
				foreach (var device in map.getDevices())
				{
					var details = new StringBuilder();
					if (!device.CheckRecordingLimits(map, details))
					{
						builder.AppendLine($"{this}:");
						builder.AppendLine(details.ToString());
						details.Length = 0;
						result = false;
					}
				}

                msg = builder.ToString();

                return result;
            }
        }

		public T Accept<T>(IImportVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}
	}
}
