/*
 * Models one recording of a logger: its child logging groups and channels, a linked global start
 * condition channel, password and hint, status-block text, pre-trigger and logging-stream
 * settings. Several settings can come from the LoggingContainer that Parent.getDirectBoxElement
 * returns (the m01 container) instead of this one, controlled by the UseM01 flags.
 * checkProjectLoadState migrates data saved by older versions step by step. GetRecordingCfg feeds
 * this container to DatFileWriter, writes a DCP file and then a DAT or XML configuration, and
 * returns their checksums as LocationInfo entries. GUI edits such as add, drop and paste are
 * issued as commands on CmdStack.
 */
#region

using App.Properties;
using DevExpress.XtraEditors;
using RaceCon.Api;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.ECC;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FileWriter;
using eu.torvirix.TorleTo.FileWriter;
using static RaceCon.FileWriter.AcquisitionInfoConverter;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;
using NameUniqueType = RaceCon.FunctionLayer.BoxModel.NameUniqueType;
using Device = RaceCon.Model.Devices.Device;
using Resources = App.Properties.Resources;

#endregion

namespace RaceCon.Model.Devices;

public sealed class LoggingContainer : BoxElement, IDependingOnNameChange, IMissingLinkString, IImportElement
{
    /// <summary>
    /// Selects the source GetStatusBlockContent reads. PstContent takes the engine controller's
    /// original status block, UserEdited takes StatusBlockContent, and None makes it return null.
    /// The Description texts are display strings.
    /// </summary>
    public enum StatusBlockOrigin
    {
        [Description("Use PST content")]
        PstContent,
        [Description("Use by user edited content")]
        UserEdited,
        [Description("Use no Statusblock file")]
        None
    }

    /// <summary>
    /// Extension that GetRecordingCfg puts on the log configuration filename for the DCP entry.
    /// </summary>
    internal const string DCPFileExt = ".dcp";
    private string mName = string.Empty;
    [Obsolete]
    private string mStatusBlockIniFile = string.Empty;
    private string mStatusBlockContent = string.Empty;
    private string mStatusBlockIniFileSrc = "---";
    private string mPassword = string.Empty;
    private string mPasswordHint = string.Empty;
    /// <summary>
    /// Native, NUL-terminated form of mPassword built by CopySaveToNativeByteString, so at most 31
    /// encoded bytes of the password fit.
    /// </summary>
    private byte[] mDCPPassword = new byte[32];
    /// <summary>
    /// Native form of mPasswordHint, with room for at most 221 encoded bytes plus the terminating
    /// zero.
    /// </summary>
    private byte[] mDCPPasswordHint = new byte[222];
    /// <summary>
    /// These three flags default to true, but their getters force them to false for the m01
    /// container or when it is the only container.
    /// </summary>
    private bool mUseM01ConfigurationFile = true;
    private bool mUseM01StartCondition = true;
    private bool mUseM01Password = true;
    private const string Category = "Recording properties";
    private RecType mDatFile;
    /// <summary>
    /// Pre-trigger value, written to the XML configuration divided by 1000 with three decimals.
    /// </summary>
    private uint preTrigger;
    /// <summary>
    /// Both stream defaults (delay 1, repetitions 2) are restored by SynchronizeStreamSettings when
    /// no stream targets exist.
    /// </summary>
    private int loggingStreamInterMessageDelay = 1;
    private int loggingStreamRepetitionCount = 2;
    /// <summary>
    /// Starts as PstContent, the first enum value, unless a load or the setter changes it.
    /// </summary>
    private StatusBlockOrigin mStatusBlockUsage;
    private bool enableLoggingStream;
    private string? loggingStreamDestinationDevice;
    private string? loggingStreamDestinationIpAddress;
    private int loggingStreamDestinationPort;
    private bool loggingStreamSendDcpForEachFragment;

    public override bool canExport() => true;

    /// <summary>
    /// Leaves every field at its initializer and creates no groups.
    /// </summary>
    public LoggingContainer()
    {
    }

    /// <summary>
    /// Builds a new recording. An explicit name wins; otherwise a negative idx gives the bare
    /// strRecName, and idx 2 gives strRecName followed by "3". Without a stream target, the
    /// destination device and IP stay null and the port stays 0.
    /// </summary>
    internal LoggingContainer(int idx, MS6DeviceDescription.LOGGINGSTREAM.TARGET? stream = null, RecType datFile = RecType.Dynamic, string? name = null)
    {
        mDatFile                        = datFile;
        mName                           = !string.IsNullOrEmpty(name) ? name : idx < 0 ? Resources.strRecName ?? "" : $"{Resources.strRecName}{idx + 1}";
        loggingStreamDestinationDevice  = stream?.Name;
        loggingStreamDestinationIpAddress = stream?.IP;
        loggingStreamDestinationPort    = stream?.Port ?? 0;

        // Groups are collected first so they are attached in one AddBoxElement call.
        var groups = new List<LoggingGroup>();
        // Only the container created with index 0 gets ECU groups, and only when the engine
        // controller is an Ecu that is not a DLS ECU. In that case eight LoggingGroupC60ECU
        // groups, numbered 0 to 7, come before the ordinary group.
        if (idx == 0)
        {
            if (GetEngineController() is Ecu ecu && !ecu.isDLSEcu())
            {
                for (var i = 0; i < 8; ++i)
                {
                    groups.Add(new LoggingGroupC60ECU(i));
                }
            }
        }

        // Every container created here gets one LoggingGroupC60 whose name is strGroup formatted
        // with 1.
        groups.Add(new LoggingGroupC60(string.Format(Resources.strGroup, 1)));

        AddBoxElement(groups.ToArray());
    }

    #region Context menu events

    /// <summary>
    /// Adds the group through a CmdAddNode command on CmdStack rather than by calling AddBoxElement
    /// directly.
    /// </summary>
    public void onAddGroup( object sender, EventArgs args ) => CmdStack.add(new CmdAddNode(this, new LoggingGroupC60(Resources.strNewGroup)), true);

    #endregion

    #region Internals

    /// <summary>
    /// Collects the distinct source channels of every LoggingChannel at any depth below this
    /// container. Unlinked logging channels are skipped, and a channel logged twice appears once
    /// because of the HashSet.
    /// </summary>
    internal HashSet<Channel> getLoggedChannelList()
    {
        var result = new HashSet<Channel>();

        var chnList = getBoxElementList<LoggingChannel>();
        foreach (var chn in chnList)
        {
            var tmp = chn.getLinkedChannel();
            if (tmp != null)
            {
                result.Add(tmp);
            }
        }

        return result;
    }

    /// <summary>
    /// With UseM01StartCondition set, the m01 container's linked Channel is the start condition;
    /// otherwise this container's own link is. For the m01 container itself the getter reports
    /// false, so it reads its own link.
    /// </summary>
    internal Channel? GetStartCondition() => mUseM01StartCondition ? Parent.getDirectBoxElement<LoggingContainer>()?.getLinkedElement<Channel>() : getLinkedElement<Channel>();

    /// <summary>
    /// Hands out the password and hint arrays themselves, not copies. They come from the m01
    /// container when UseM01Password is set, falling back to this container if Parent is null or
    /// has no container.
    /// </summary>
    internal void GetPasswordAndHint(out byte[] pw, out byte[] hint)
    {
        var container = this;
        if (UseM01Password)
        {
            container = Parent?.getDirectBoxElement<LoggingContainer>() ?? this;
        }

        pw   = container.DCPPassword;
        hint = container.DCPPasswordHint;
    }

    /// <summary>
    /// Returns status-block text only for the m01 container, or for any container when the
    /// PlatformLogger reports IsSecondStblAv. UseM01ConfigurationFile decides whether the m01
    /// container's or this container's StatusBlockUsage and content apply.
    /// </summary>
    internal string? GetStatusBlockContent()
    {
        var firstContainer = Parent.getDirectBoxElement<LoggingContainer>();
        if ( ReferenceEquals( this, firstContainer ) == false && getParent<PlatformLogger>().IsSecondStblAv == false )
        {
            return null;
        }

        var container = UseM01ConfigurationFile ? firstContainer : this;
        switch (container.StatusBlockUsage)
        {
            case StatusBlockOrigin.PstContent:
                // PstContent yields text only when the engine controller is a DeviceMS5x; any
                // other controller gives null.
                var sourcedeviceContent = (GetEngineController() as DeviceMS5x)?.StatusBlockContentOriginal;
                return sourcedeviceContent;

            case StatusBlockOrigin.UserEdited:
                return container.StatusBlockContent;

            default:
                return null;
        }
    }

    /// <summary>
    /// With zero or one linked start-condition channel nothing changes. With two or more, every one
    /// of those links is removed, not just the extra ones, and a warning is logged. It returns true
    /// so that checkProjectLoadState reports a modification.
    /// </summary>
    private bool CheckGlobalStartConditionChannelLink()
    {
        var channels = getLinkedElements<Channel>();

        if (channels.Count <= 1)
        {
            return false;
        }

        foreach (var linkedChannel in channels)
        {
            removeLink(this, linkedChannel);
        }

        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strAmbiguousSCs, Name), this);
        return true;
    }

    /// <summary>
    /// Sums only the direct LoggingGroupC60ECU groups, so a container without them reports 0.
    /// </summary>
    public double computeCANUtilization()
    {
        var utilization = (double)0;
        var groups      = getDirectBoxElementList<LoggingGroupC60ECU>();

        foreach (var group in groups)
        {
            utilization += group.computeCANUtilization(false, out _);
        }

        return utilization;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Names clash when their first 32 characters match. For example, two 40-character names that
    /// differ only after character 32 are rejected with an error dialog, and the name stays
    /// unchanged.
    /// </summary>
    public override bool setNewName( string newName )
    {
        var nameConflicts = Parent.getDirectBoxElementList<LoggingContainer>().Except(new[] { this });
        foreach (var conflicts in nameConflicts)
        {
            if (conflicts.Name.Substring(0, conflicts.Name.Length < 32 ? conflicts.Name.Length : 32)
                == newName.Substring(0, newName.Length < 32 ? newName.Length : 32))
            {
                TaskDialog.MessageBox(Resources.strErrName, Resources.strRecNameInvalid, TaskDialogButtons.OK, SysIcons.Error);
                return false;
            }
        }

        return base.setNewName(newName);
    }

    public override LinkType getLinkType() => LinkType.Destination;

    /// <summary>
    /// Rebuilds the property grid list when needed. DatFile becomes read-only if any
    /// LoggingContainer under Parent is protected or has ECU groups. For the m01 container, the
    /// three UseM01 properties are dropped. In all other cases the base collection is returned
    /// unchanged.
    /// </summary>
    protected override PropertyDescriptorCollection prepareProperties()
    {
        var parent              = getParent<PlatformLogger>();
        var propertyDescriptors = base.prepareProperties();
        var pdList              = new List<PropertyDescriptor>();
        var globalContainers    = Parent.getBoxElementList<LoggingContainer>();
        var lockDatFile         = false;
        foreach (var cont in globalContainers)
        {
            if (cont.IsProtected() || cont.getDirectBoxElementList<LoggingGroupC60ECU>().Count > 0)
            {
                lockDatFile = true;
            }
        }

        if (mDatFile == RecType.DatFile_m01 || lockDatFile)
        {
            Attribute[]? datOldAttributes = null;

            foreach (PropertyDescriptor property in propertyDescriptors)
            {
                if (mDatFile == RecType.DatFile_m01 && (property.Name == nameof(UseM01Password) || property.Name == nameof(UseM01ConfigurationFile) || property.Name == nameof(UseM01StartCondition)))
                {
                    continue;
                }

                if (lockDatFile && property.Name == nameof(DatFile))
                {
                    // The original attributes are copied so the read-only wrapper keeps the same
                    // category, display name and description.
                    datOldAttributes = new Attribute[property.Attributes.Count];
                    property.Attributes.CopyTo(datOldAttributes, 0);

                    pdList.Add(new ReadOnlyPropertyDescriptor(property, datOldAttributes));
                }
                else
                {
                    pdList.Add(property);
                }
            }

            return new PropertyDescriptorCollection(pdList.ToArray());
        }

        return propertyDescriptors;
    }

    protected override bool checkProjectLoadState( ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport )
    {
        var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

        if (versionLastWritten < mRCVersion1_5_0_28)
        {
            var idx = getParentIndex<LoggingContainer>();
            if (idx >= 0)
            {
                mDatFile = (RecType)idx;
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strDatFileAssigned, mDatFile.GetDescription()), this);
                result = true;
            }
        }

        // A CustomEcu with hex id 0 loses all ECU groups. The loop runs backwards so each removal
        // leaves the indexes still to be visited unchanged.
        if (versionLastWritten <= mRCVersion2_3_0_8 && GetEngineController() is CustomEcu customEcu && customEcu.getHexId() == 0)
        {
            var removed = false;

            for (var i = mChildElements.Count - 1; i >= 0; --i)
            {
                if (mChildElements[i] is LoggingGroupC60ECU loggingGroup)
                {
                    removeBoxElement(new BoxElement[] { loggingGroup });
                    removed = true;
                }
            }

            if (removed)
            {
                result = true;
            }
        }

        var logger = getParent<PlatformLogger>();

        if (logger != null)
        {
            if (versionLastWritten <= mRCVersion1_7_0_0 && mDatFile == RecType.DatFile_m01)
            {
#pragma warning disable CS0618
                mStatusBlockIniFile = logger.StatusBlockIniFile;
#pragma warning restore CS0618
                result              = true;
            }

            if (versionLastWritten <= mRCVersion2_1_0_0)
            {
                CopySaveToNativeByteString(mPassword, 32, ref mDCPPassword);
                CopySaveToNativeByteString(mPasswordHint, 222, ref mDCPPasswordHint);

                if (logger != null)
                {
                    // Each old C55 group is replaced by a C60 group built from it. The new groups
                    // are appended at the end of the child list, so they move behind other
                    // children.
                    var lc55GroupList = getDirectBoxElementList<LoggingGroupC55>();
                    for (var i = 0; i < lc55GroupList.Count; i++)
                    {
                        var old         = lc55GroupList[i];
                        var lc60_group  = new LoggingGroupC60(old);
                        mChildElements.Remove(old);
                        mChildElements.Add(lc60_group);
                        result = true;
                    }
                }
            }

            if (versionLastWritten < mRCVersion2_1_0_26 && logger != null)
            {
                var sourceLG = getLinkedElement<ConditionSourceBase>();
                if (sourceLG != null)
                {
                    removeLink(sourceLG, this);
                    addLink(sourceLG.getDirectBoxElement<Channel>(), this);
                    result = true;
                }
            }

            // Runs for every version: a LoggingChannel whose source channel already appeared
            // earlier in this container is unlinked, removed from its parent and reported with a
            // warning. The first occurrence is kept.
            var lochnList     = getBoxElementList<LoggingChannel>();
            var srcChannelSet = new HashSet<Channel>();

            foreach (var lochn in lochnList)
            {
                var srcChannel = lochn.getLinkedElement<Channel>();

                if (srcChannel == null)
                {
                    continue;
                }

                if (!srcChannelSet.Contains(srcChannel))
                {
                    srcChannelSet.Add(srcChannel);
                    continue;
                }

                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strLCRemovedDuplicate, lochn.Name, lochn.Parent.Name), this);

                foreach (var linkedChannel in lochn.getLinkedElements())
                {
                    mBox.LinkList.removeLink(lochn.Id, linkedChannel.Id);
                }

                lochn.Parent.ChildElements.Remove(lochn);

                result = true;
            }

            // Converts the old ini reference into stored content. If the file exists, its text
            // becomes mStatusBlockContent and its file name becomes the displayed source; if not,
            // the source shows strNoEntry. The reference is cleared either way.
            if (versionLastWritten < mRCVersion2_2_0_4 && !string.IsNullOrEmpty(mStatusBlockIniFile))
            {
                // ExpandedFilesPath is joined by plain concatenation, so it must already end with
                // a separator.
                var extractPath = ((Box)mBox).ExpandedFilesPath + Path.Combine(logger.getDeviceDescriptionPath(), mStatusBlockIniFile);
                if (!File.Exists(extractPath))
                {
                    mStatusBlockIniFileSrc = strNoEntry;
                }
                else
                {
                    RcLogger.DebugFormat(this, "Converting status block ini file, reference:{0}", extractPath);
                    mStatusBlockContent = File.ReadAllText(extractPath);
                    mStatusBlockIniFileSrc = Path.GetFileName(mStatusBlockIniFile);
                }

                mStatusBlockIniFile = string.Empty;
                result              = true;
            }

            if (versionLastWritten < mRCVersion2_3_0_0 && mStatusBlockContent != String.Empty)
            {
                mStatusBlockUsage = StatusBlockOrigin.UserEdited;
                result            = true;
            }
        }

        // Runs after all migrations, so links moved above are included in the ambiguity check.
        result |= CheckGlobalStartConditionChannelLink();

        return result;
    }

    /// <summary>
    /// Adds the group entry above the base items only when the container is unprotected. The
    /// separator is inserted first, so the menu item ends up at index 0. Cut and copy are offered
    /// only when DatFile has value 0 and there is no direct ECU group.
    /// </summary>
    public override List<ToolStripItem> getCMItems( RibbonPageType ribbonView )
    {
        var result = base.getCMItems(ribbonView);

        if (IsProtected() == false)
        {
            result.Insert(0, new ToolStripSeparator());
            result.Insert(0, new ToolStripMenuItem(Resources.strAddGroup, Resources.LogGroupAdd, onAddGroup));
        }

        var selection = BasicBoxElementTasks.Delete | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties;
        if (mDatFile == 0 && getDirectBoxElement<LoggingGroupC60ECU>() == null)
        {
            selection |= BasicBoxElementTasks.CutAndCopy;
        }

        getBasicCMItems(selection, result);
        return result;
    }

    public override VisibilityType getVisibilityType( bool testHidden = true )
    {
        var result = base.getVisibilityType(testHidden);
        // Any visibility other than None is reported as ProjectView.
        return result == VisibilityType.None ? VisibilityType.None : VisibilityType.ProjectView;
    }

    public override DocumentType getDocumentType() => DocumentType.Sheet;

    public override bool canDelete()
    {
        // Deleting needs an unprotected container without ECU groups and at least one sibling
        // container. With a null Parent, the lifted comparison is false, so deletion is refused.
        return !IsProtected() && getDirectBoxElementList<LoggingGroupC60ECU>().Count == 0 &&  Parent?.getDirectBoxElementList<LoggingContainer>().Count > 1;
    }

    public override bool canCopy() => true;

    /// <summary>
    /// Sorts by zero-padded sibling index: index 3 becomes "03", so text order matches index order
    /// for indexes 0 to 99.
    /// </summary>
    private protected override string getSortString() => getParentIndex<LoggingContainer>().ToString("D2");

    public override bool isNameEditable() => !IsProtected();

    public override Image getImageSmall2D() => Resources.recordings_folder;

    /// <summary>
    /// Reacts only to Channel links or to a null element. Add records a missing-link label and the
    /// removing actions drop it. Every such call, whatever the action, then marks the value changed
    /// and the configuration changed.
    /// </summary>
    public override void linkChanged( BoxElement? linkedElement, LinkAction linkAction )
    {
        if (linkedElement == null || linkedElement is Channel)
        {
            switch (linkAction)
            {
                case LinkAction.Add:
                    if (linkedElement != null)
                    {
                        add2MissingLinkLabels(linkedElement);
                    }
                    break;

                case LinkAction.Remove:
                case LinkAction.Replace:
                case LinkAction.Reset:
                    RemoveMissingLinkLabel(linkedElement);
                    break;
            }

            changedBoxElementValue(this);
            configurationChanged();
        }
    }

    /// <summary>
    /// Accepts a drag only of a single LoggingGroupC60 whose container belongs to the same
    /// PlatformLogger. A drop onto the group's own container passes here, and dropFromGui then
    /// ignores it.
    /// </summary>
    public override bool canDropFromGui( DragDropEffects effect, IDataObject data )
    {
        if (!IsProtected() && isEffectAllowed(effect, data))
        {
            if (data.GetDataPresent(typeof(BoxElementSet)))
            {
                if (data.GetData(typeof(BoxElementSet)) is BoxElementSet set && set.Count == 1)
                {
                    if (set.contains<LoggingGroupC60>())
                    {
                        // The drag check tests for C60 but reads the element as
                        // LoggingGroupIXDALIN, so it relies on C60 being such a group.
                        var cont = set.getElements<LoggingGroupIXDALIN>()[0].getParent<LoggingContainer>();
                        if (cont != null && cont.getParent<PlatformLogger>() == getParent<PlatformLogger>())
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves a group from another container of the same logger into this one. Channels whose source
    /// is already logged here are removed from the group and announced as failed. C60 channels get
    /// the rate-fallback commands from TestForFallbackRates. Everything is pushed as one
    /// CmdActionList.
    /// </summary>
    public override void dropFromGui( BoxElementSet? set )
    {
        if (IsProtected())
        {
            return;
        }

        LoggingGroupIXDALIN group;
        if (set is { Count: 1 } && set.getElements<BoxElement>()[0] is LoggingGroupIXDALIN loggingGroup)
        {
            group = loggingGroup;

            var lc = group.getParent<LoggingContainer>();
            if (lc == null || lc == this || !ReferenceEquals(lc.getParent<PlatformLogger>(), getParent<PlatformLogger>()))
            {
                return;
            }
        }
        else
        {
            return;
        }

        // The removal and rate commands go into the list before CmdMoveNode, so they act on the
        // group before it moves.
        var cmds   = new List<ICmd>();
        var noCopy = new List<Channel>();
        foreach (var loggingChannel in group.getDirectBoxElementList<LoggingChannelIXDALIN>())
        {
            var chn = loggingChannel.getRefElement<Channel>();

            if (getLinkedLoggingChannel(this, chn) != null)
            {
                noCopy.Add(chn);
                cmds.Add(new CmdRemoveNode(loggingChannel, group, false));
            }
            else if (loggingChannel is LoggingChannelC60 lc60)
            {
                cmds.AddRange(lc60.TestForFallbackRates(this));
            }
        }

        cmds.Add(new CmdMoveNode(this, group));
        CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strMoveRecGroup, group.Name, mName)));

        group.announceFailedChannels(noCopy);
    }

    /// <summary>
    /// Only the first pasted element is used. It is cast with as, so a non-group element arrives at
    /// Paste as null.
    /// </summary>
    public sealed override void paste(List<BoxElement> elements) => Paste(this, elements[0] as LoggingGroup);

    public sealed override PrintType getPrintType() => PrintType.TableContainer;

    /// <summary>
    /// Adds two rows. The start-condition row stays empty when data is not visible, shows
    /// strNoEntry when no channel is linked, and otherwise shows the channel name.
    /// </summary>
    public sealed override List<string[]> getPropertiesStringRepresentations()
    {
        var result  = base.getPropertiesStringRepresentations();
        var logMode = string.Empty;
        var dataVis = isDataVisible();

        if (dataVis)
        {
            logMode = strNoEntry;

            var conditionChannel = getLinkedElement<Channel>();
            if (conditionChannel != null)
            {
                logMode = conditionChannel.Name;
            }
        }

        result.Add(new[] { "Configuration file", mStatusBlockIniFileSrc });
        result.Add(new[] { "Global start condition", logMode });

        return result;
    }

    /// <summary>
    /// Builds one HTML table: a header row joining the group header and the child header, then one
    /// row per group. A group with three printed children gets rowspan 3 on its cells, its first
    /// child on the same row and the other two on rows of their own.
    /// </summary>
    public sealed override void getHTMLTableRepresentation( List<BoxElement> childElements, StringBuilder htmlRepresentation )
    {
        var elements = new List<BoxElement>(childElements);

        removeInvisibleObjectsFromList(elements);

        if (elements.Count == 0)
        {
            return;
        }

        elements.Sort(boxElementCompare);

        var mappingRows = getHTMLRowRepresentations(elements);

        if (mappingRows.Count == 0)
        {
            return;
        }

        var allChildren = new List<BoxElement>();

        foreach (var element in elements)
        {
            var tmp = new List<BoxElement>(element.ChildElements);
            removeInvisibleObjectsFromList(tmp);
            tmp.Sort(boxElementCompare);
            allChildren.AddRange(tmp);
        }

        var allMappingRows = getHTMLRowRepresentations(allChildren);

        var htmlDataRows = mappingRows.GetEnumerator();
        var htmlDataTmp  = new StringBuilder();

        while (htmlDataRows.MoveNext())
        {
            // mappingRows also holds the header under the key this, which is written separately
            // below.
            if (htmlDataRows.Current.Key != this)
            {
                var mappings = new List<string>();
                var tmp      = new List<BoxElement>(htmlDataRows.Current.Key.ChildElements);
                tmp.Sort(boxElementCompare);

                foreach (var element in tmp)
                {
                    if (allMappingRows.ContainsKey(element))
                    {
                        mappings.Add(allMappingRows[element]);
                    }
                }

                var currentRow = htmlDataRows.Current.Value;

                if (mappings.Count > 1)
                {
                    var strExtraNameSpan = "<td valign=\"top\" rowspan=\"" + mappings.Count + "\">";
                    // Every plain "<td>" cell in the group row is widened, so the group's cells
                    // span all of its child rows.
                    currentRow = currentRow.Replace("<td>", strExtraNameSpan);
                }

                htmlDataTmp.Append("<tr>");
                htmlDataTmp.Append(currentRow);

                if (mappings.Count > 0)
                {
                    htmlDataTmp.Append(mappings[0]);
                }

                htmlDataTmp.Append("</tr>");

                for (var i = 1; i < mappings.Count; i++)
                {
                    htmlDataTmp.Append("<tr>");
                    htmlDataTmp.Append(mappings[i]);
                    htmlDataTmp.Append("</tr>");
                }
            }
        }

        if (htmlDataTmp.Length == 0)
        {
            return;
        }

        htmlRepresentation.Append(Resources.strHTMLTableStart);

        htmlRepresentation.Append("<tr>");
        // Both dictionaries are non-empty at this point, so each holds its header under this.
        htmlRepresentation.Append(mappingRows[this]);

        if (allMappingRows.Count > 0)
        {
            htmlRepresentation.Append(allMappingRows[this]);
        }

        htmlRepresentation.Append("</tr>");

        htmlRepresentation.Append(htmlDataTmp);

        htmlRepresentation.Append(Resources.strHTMLCloseTable);
    }

    /// <summary>
    /// Works in two passes. The first collects the union of printable properties across the
    /// distinct element types, keeping the first display name seen for each property name. The
    /// second gives each printable element a name cell plus one cell per collected property, in the
    /// same key order that the header uses. A type lacking a property gets a null descriptor for
    /// that cell. Empty TableContainers get no row, and the header is stored under this.
    /// </summary>
    private Dictionary<BoxElement, string> getHTMLRowRepresentations( List<BoxElement> elements )
    {
        if (elements.Count == 0)
        {
            return new Dictionary<BoxElement, string>();
        }

        var allPrintRelatedChildTypes = new List<Type>();
        var allPrintRelatedProperties = new Dictionary<string, string>();

        foreach (var element in elements)
        {
            var printType = element.getPrintType();
            if (!element.Print || printType == PrintType.Invisible)
            {
                continue;
            }

            var type = element.GetType();
            if (!allPrintRelatedChildTypes.Contains(type))
            {
                allPrintRelatedProperties.AddRangeOverride(element.getPrintProperties().Cast<PropertyDescriptor>().Where(prop => !allPrintRelatedProperties.ContainsKey(prop.Name)).Select(prop => new KeyValuePair<string, string>(prop.Name, getPropertyPrintName(prop))));
                allPrintRelatedChildTypes.Add(type);
            }
        }

        var mappingRows = new Dictionary<BoxElement, string>();

        foreach (var element in elements)
        {
            var printType = element.getPrintType();
            if (!element.Print || printType == PrintType.Invisible)
            {
                continue;
            }

            if (printType == PrintType.TableContainer && element.ChildElements.Count == 0)
            {
                continue;
            }

            var row = string.Empty;

            row += "\n\t\t<td>" + element.getHTMLNameRepresentation() + "</td>";

            var classProps = element.getPrintProperties();

            foreach (var prop in allPrintRelatedProperties.Keys)
            {
                var descr = classProps.Find(prop, false);
                row += "\n\t\t<td>" + getPropertyValueString(descr, element) + "</td>";
            }

            mappingRows[element] = row;
        }

        if (mappingRows.Count == 0)
        {
            return new Dictionary<BoxElement, string>();
        }

        var header = string.Empty;
        header += "\n\t\t<th>Name</th>";


        foreach (var prop in allPrintRelatedProperties.Values)
        {
            header += "\n\t\t<th>" + prop + "</th>";
        }


        mappingRows[this] = header;

        return mappingRows;
    }

    /// <summary>
    /// Fills all size bytes with values from Conversion.Rnd, then copies at most size minus 1 bytes
    /// of the Encoding.Default form of src and writes a zero after them. For example, "abc" with
    /// size 32 gives bytes 0 to 2 as the text, byte 3 as 0, and bytes 4 to 31 as random values. dst
    /// must hold at least size bytes.
    /// </summary>
    private static void CopySaveToNativeByteString( string src, int size, ref byte[] dst )
    {
        for (var i = 0; i < size; ++i)
        {
            dst[i] = (byte)Conversion.Rnd.Next(0, 255);
        }

        var tmp = Encoding.Default.GetBytes(src);

        var copy = Math.Min(tmp.Length, size - 1);

        Conversion.memcpy(dst, tmp, copy);
        dst[copy] = 0;
    }

    /// <summary>
    /// After the base removal, configurationChanged fires once for each removed C60 group that
    /// still had children.
    /// </summary>
    public override void removeBoxElement( BoxElement[] elements )
    {
        base.removeBoxElement(elements);

        foreach (var element in elements)
        {
            if (element is LoggingGroupC60 && element.ChildElements.Count > 0)
            {
                configurationChanged();
            }
        }
    }

    #endregion

    #region IDependingOnNameChange Implementation

    /// <summary>
    /// When a device is renamed, its #name# tokens in the status-block text follow the rename. For
    /// example, "#ECU1#" becomes "#ECU2#". Renames of other element kinds, or an empty text, change
    /// nothing.
    /// </summary>
    public void adjustDependentNames( BoxElement sourceElement, string oldName, string newName )
    {
        var isIDevice = sourceElement is IDevice;

        if (!isIDevice || string.IsNullOrEmpty(StatusBlockContent))
        {
            return;
        }

        StatusBlockContent = StatusBlockContent.Replace($"#{oldName}#", $"#{newName}#");
    }

    #endregion

    #region IMissingLinkString Implementation

    public string MissingLinkString { get; set; }

    #endregion

    #region Rates

    /// <summary>
    /// Master rates are offered only when all reference channels come from one device, which is
    /// then cast to MasterDeviceBase. No channels or channels from mixed devices give an empty
    /// list.
    /// </summary>
    public List<string> GetAvailableMasterRates( IEnumerable<Channel> refChannels )
    {
        if (refChannels.Any() == false)
        {
            return new List<string>();
        }

        var devices = new HashSet<BoxElement>();
        foreach (var channel in refChannels)
        {
            devices.Add(channel.getDevice());
        }

        if (devices.Count != 1)
        {
            return new List<string>();
        }

        return ((MasterDeviceBase)refChannels.First().getDevice()).GetAvailableMasterRates();
    }

    /// <summary>
    /// Starts with all bits set and ANDs in each channel's SupportedHslRates, then the rates the
    /// GroupLogger allows for lc. If any distinct non-null device has no data-logging sync
    /// channels, the sync rates are also cleared. A null lc or an empty channel list gives 0.
    /// </summary>
    public static SamplingRateTypesLog GetAvailableRates( LoggingContainer? lc, IEnumerable<Channel> refChannels )
    {
        if (lc == null || refChannels.Any() == false)
        {
            return 0;
        }

        var             allDevicesSyncCapable = true;
        var             devices               = new HashSet<Device>();
        var             availableRates        = (SamplingRateTypesLog)uint.MaxValue;

        foreach (var channel in refChannels)
        {
            var device = channel.getDevice();

            if (device != null && !devices.Contains(device))
            {
                devices.Add(device);
                // Once one device reports no sync channels, the flag stays false for all later
                // devices.
                if (allDevicesSyncCapable)
                {
                    allDevicesSyncCapable = device.getDataLoggingSyncChannelsMax() > 0;
                }
            }

            availableRates &= channel.SupportedHslRates;
        }

        var types = lc.getParent<GroupLogger>().GetAvailableLoggingRates(lc) & availableRates;

        if (allDevicesSyncCapable)
        {
            return types;
        }

        var fast = SamplingRateTypesLog.Rate_1_sync;

        // Clears each single-bit flag from Rate_1_sync upward while its value is at most 1048576.
        // Flags above that value remain.
        while ((uint)fast <= 1048576u)
        {
            types &= ~fast;
            fast  =  (SamplingRateTypesLog)((uint)fast << 1);
        }

        return types;
    }

    public List<string> GetAvailableMeasurementRates( IEnumerable<Channel> refChannels )
    {
        var rates = GetAvailableRates(this, refChannels);
        return SamplingRate.ToStringList(rates);
    }

    internal static SamplingRateTypesLog ConvertToValidRate( LoggingContainer lc, Channel refChannel, SamplingRateTypesLog desiredRate )
    {
        var rate = GetAvailableRates(lc, new[] { refChannel });

        // Keeps desiredRate if it shares any bit with the available mask. Otherwise it returns
        // Rate_10_ms, which is not itself checked against the mask.
        return (uint)(rate & desiredRate) > 0 ? desiredRate : SamplingRateTypesLog.Rate_10_ms;
    }

    /// <summary>
    /// Checks the logging rate and the true rate of every C60 channel separately. Each one that is
    /// no longer available is reset to the 10 ms rate with a warning. Channels without a reference
    /// channel are skipped.
    /// </summary>
    internal void UpdateLoggingRates()
    {
        var defaultRate = SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms);

        var chList = getBoxElementList<LoggingChannelC60>();
        foreach (var chn in chList)
        {
            var refcn = chn.getRefElement<Channel>();
            if (refcn == null)
            {
                continue;
            }

            var actRate = GetAvailableRates(this, new[] { refcn });
            if ((chn.RateTypeLog & actRate) == 0)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strRateNotAvailableAnymore, defaultRate.Name, SamplingRate.toRateToString(chn.RateTypeLog)), chn);
                chn.RateTypeLog = defaultRate.Type;
            }

            if ((chn.TrueRateTypeLog & actRate) == 0)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strConditionRateNotAvailableAnymore, defaultRate.Name, SamplingRate.toRateToString(chn.TrueRateTypeLog)), chn);
                chn.TrueRateTypeLog = defaultRate.Type;
            }
        }
    }

    #endregion

    #region Paste/ Misc

    /// <summary>
    /// Returns the first logging channel linked to channel that lies under groupParent, or null
    /// when channel is null or none is found.
    /// </summary>
    internal static LoggingChannelBase? getLinkedLoggingChannel( BoxElement groupParent, Channel? channel ) => channel == null ? null : groupParent.getLinkedElements<LoggingChannelBase>(channel).FirstOrDefault( x => x.isChild(groupParent) );

    /// <summary>
    /// Pastes group into target, then removes from the pasted copy every channel whose copied link
    /// points at a channel already logged under target. Those channels are announced as failed.
    /// ToDictionary throws if two logging channels under target link the same channel.
    /// </summary>
    internal static void Paste( BoxElement target, LoggingGroup group )
    {
        var dicCopy = target.getBoxElementList<LoggingChannelBase>()
                            .Select(x => x.getLinkedChannel())
                            .Where(x => x != null)
                            .ToDictionary(x => x!.Id, x => x!);

        var toRemove = new Dictionary<LoggingChannelBase, Channel>();
        var cmds     = new List<ICmd> { new CmdPasteNode(target, group) };

        foreach (var lc in group.getDirectBoxElementList<LoggingChannelBase>())
        {
            // Only the first copy link list is consulted. It falls back to sId.Empty when the
            // group has none.
            var tmpLink = group.CopyLinkList.FirstOrDefault()?.getLinkedId(lc.Id) ?? sId.Empty;

            if (!dicCopy.TryGetValue(tmpLink, out var chn))
            {
                continue;
            }

            toRemove[lc] = chn;
        }

        cmds.AddRange(toRemove.Keys.Select(x => new CmdRemoveNode(x, group, false)));
        CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strPasteRecGroup, group.Name, target.Name)));

        group.announceFailedChannels(toRemove.Values);
    }

    #endregion

    /// <see cref="Common.ECC.SGType"/>
    internal ushort GetSGType()
    {
        // Returns the fixed value 4062 without an Ecu controller, 49 for an Ecu that is not a DLS
        // ECU, and otherwise the Ecu's hex id cast to ushort.
        var controller = GetEngineController();
        if (controller is not Ecu ecu)
        {
            return 4062;
        }

        return !ecu.isDLSEcu() ? (ushort)49 : (ushort)ecu.getHexId();
    }

    /// <summary>
    /// Applies only while streaming is enabled. With no target array, every stream setting returns
    /// to its default and streaming is turned off. If the chosen device is not among the targets,
    /// the first target's name is taken, or null for an empty array. IP and port are left unchanged
    /// here.
    /// </summary>
    internal void SynchronizeStreamSettings( MS6DeviceDescription.LOGGINGSTREAM.TARGET[]? lStreams )
    {
        if (!EnableLoggingStream)
        {
            return;
        }

        if (lStreams == null)
        {
            LoggingStreamDestinationDevice      = LoggingStreamDestinationIpAddress = null;
            LoggingStreamDestinationPort        = 0;
            LoggingStreamInterMessageDelay      = 1;
            LoggingStreamSendDcpForEachFragment = false;
            LoggingStreamRepetitionCount        = 2;
            EnableLoggingStream                 = false;
            return;
        }

        if (!lStreams.Any(x => x.Name == LoggingStreamDestinationDevice))
        {
            LoggingStreamDestinationDevice = lStreams.FirstOrDefault()?.Name;
        }
    }

    /// <summary>
    /// Returns 0 for a null condition channel, or when any condition reference to it inside this
    /// container belongs to a channel outside lcList. Otherwise it counts the distinct condition
    /// channels referenced from this container by channels not in lcList.
    /// </summary>
    internal int GetConditionCount( Channel? conditionChannel, IList<LoggingChannelC60> lcList )
    {
        if (conditionChannel == null)
        {
            return 0;
        }

        foreach (var c in conditionChannel.getLinkedElements<LoggingChannelC60.LCConditionRef>())
        {
            // c.Parent is cast with as, so a parent that is not a LoggingChannelIXDALIN is looked
            // up in lcList as null.
            if (ReferenceEquals( c.getParent<LoggingContainer>(), this ) && !lcList.Contains(c.Parent as LoggingChannelIXDALIN))
            {
                return 0;
            }
        }

        return this.getBoxElementList<LoggingChannelC60.LCConditionRef>()
                   .Where( x => x.Channel != null && !lcList.Contains( x.getParent<LoggingChannelC60>() ) )
                   .Select( x => x.Channel! ).Distinct().Count();
    }

    #region Configuration File generation

    #region DAT-XML Configuration File generation

    internal static AcqInfo XmlCreateDefault( AcquisitionInfo64Type info )
    {
        // Copies the acquisition header fields and wraps the three name strings in AcqInfo.Name
        // objects.
        return new AcqInfo
               {
                   ident = info.Ident,
                   num_blocks = info.NumBlocks,
                   version = info.Version,
                   num_conditions = info.NumConditions,
                   protocol = info.Protocol,
                   AsapName = new AcqInfo.Name { name = info.AsapName },
                   PstName = new AcqInfo.Name { name = info.PstName },
                   UserInfo = new AcqInfo.Name { name = info.UserInfo }
               };
    }

    /// <summary>
    /// Adds one block per BlockInfo, indexed 0, 1, 2 and so on. cond_id is the position of the
    /// condition with the same address in ConditionInfoList, or -1. tele_blk uses integer division,
    /// so BlockId 1234 gives 12. Name-addressed blocks list all signals flat. Address-addressed
    /// blocks group them per copy sequence and carry the device's MsiType as pid.
    /// </summary>
    internal static void XmlAddBlockInfo( AcqInfo result, DatFileWriter fw )
    {
        var blockCount = 0;
        foreach (var bi in fw.BlockInfoList)
        {
            var block = new AcqInfo.BlockType
                        {
                            idx = blockCount++,
                            adrType = bi.Type,
                            name = bi.BlockName!.Str,
                            Raster = bi.Raster,
                            false_div = bi.FalseDivisor,
                            cond_id = bi.Condition != null
                                ? fw.ConditionInfoList.FindIndex( x => x.ConditionChannel!.Address == bi.Condition.Address )
                                : -1,
                            true_div = bi.TrueDivisor,
                            tele_blk = bi.BlockId / 100,
                        };

            switch (bi.Type)
            {
                case ConfigBase.AdrType.name:
                    block.device = bi.Device!.Name!;
                    block.sig = bi.CopySequenceList.SelectMany( x => x.Channels ).Select( x => atd( x.Channel!, bi.Device, ConfigBase.AdrType.name ) ).ToList();
                    block.num_sigs = block.sig.Count;
                    break;

                case ConfigBase.AdrType.address:
                    var copyseq     = new List<AcqInfo.BlockType.CopySeqType>();
                    var copyseqsIdx = 0;
                    foreach (var seq in bi.CopySequenceList)
                    {
                        var chnIdx = 0;
                        // chnIdx is captured by the lambda, and ToList runs it at once, so each
                        // copy sequence numbers its channels 0 to n-1.
                        var adrs   = seq.Channels.Select( x => atd( x.Channel!, bi.Device!, bi.Type, chnIdx++ ) ).ToList();

                        copyseq.Add( new AcqInfo.BlockType.CopySeqType
                                     {
                                         align = seq.Align,
                                         num = adrs.Count,
                                         size = seq.EntrySize,
                                         idx = copyseqsIdx++,
                                         adr = adrs
                                     } );
                    }

                    block.pid = (int)bi.Device!.MsiType;
                    block.num_seqs = copyseq.Count;
                    block.CopySeq = copyseq;
                    break;
            }

            result.Block.Add( block );
        }
    }

    /// <summary>
    /// Outside the sink case, DatFileXmlWriter writes the whole file. For a sink, AcqInfo is
    /// assembled here in a fixed order: conditions, global start condition index, pre-trigger,
    /// optional stream settings, then blocks, and finally it is serialized.
    /// </summary>
    private MemoryStream XmlBuildCfg( DatFileWriter fileWriter, bool isSink )
    {
        if (!isSink)
        {
            var ms = new MemoryStream();
            new DatFileXmlWriter().Write(fileWriter, this, ms);
            return ms;
        }

        var info   = (AcquisitionInfo64Type)fileWriter.Info.AcquisitionInfo!;
        var result = XmlCreateDefault(info);

        var counter = 0;
        foreach (var condition in fileWriter.ConditionInfoList.Select( x => x.ConditionChannel! ))
        {
            var device = condition.getDevice() as Ecu;
            var input = new ConfigBase.Input
                        {
                            parName = null,
                            idx = counter++,
                            pretrigger = (int)condition.GetPretriggerValue()
                        };

            // Name addressing is used only for a measure-by-name source Ecu. Any other device,
            // including null, takes the address path.
            if (device?.IsMeasByNameSource() == true)
            {
                input.adrType = ConfigBase.AdrType.name;
                input.name = condition.GetMbnName();
                input.device = device.Name;
            }
            else
            {
                condition.GetAddressAndPid(device, out var addr, out var pid);
                input.adrType = ConfigBase.AdrType.address;
                input.adr = ConfigBase.ToHexString(addr);
                input.pid = pid;
                input.size = (int)condition.getDataWidthInBytes();
            }

            result.Condition.Add(input);
        }

        // The start condition index is matched by address within ConditionInfoList, giving -1 when
        // there is no start condition or no match.
        result.GlobStartCond = new AcqInfo.StartCondIdx
                               {
                                   idx = GetStartCondition() is { } c
                                       ? fileWriter.ConditionInfoList.FindIndex( x => x.ConditionChannel!.Address == c.Address )
                                       : -1
                               };
        // 2500 becomes "2.500". f3 formatting follows the current culture's decimal separator.
        result.PreTriggerTime = new AcqInfo.PreTrigger
                                {
                                    time = (PreTrigger / 1000.0).ToString( "f3" )
                                };

        // The stream block is written only when streaming is enabled and a destination device is
        // named.
        if (EnableLoggingStream && !string.IsNullOrEmpty(LoggingStreamDestinationDevice))
        {
            result.RemoteLogging = new AcqInfo.LogStream
                                   {
                                       version = LoggingStreamVersion,
                                       device = LoggingStreamDestinationDevice,
                                       ip = loggingStreamDestinationIpAddress,
                                       port = loggingStreamDestinationPort,
                                       rateLimit = LoggingStreamInterMessageDelay,
                                       dcpRepetitionCount = LoggingStreamRepetitionCount,
                                       dcpSendAtFrag = LoggingStreamSendDcpForEachFragment ? BoolType.TRUE : BoolType.FALSE
                                   };
        }

        XmlAddBlockInfo(result, fileWriter);
        return result.Serialize();
    }

    #endregion

    /// <summary>
    /// Returns no entries when the user cancels the name-length dialog, when DatFileWriter.InitData
    /// fails, when there are no blocks, or when an exception occurs. On success it returns two
    /// entries: the DCP file, then the DAT or XML file. Each entry has its checksum type and
    /// checksum. With onlyForChecksums, the dialog and error messages are suppressed.
    /// </summary>
    internal IEnumerable<IConfigurationFileBuilder.LocationInfo> GetRecordingCfg( PlatformLogger logger, bool onlyForChecksums, LogCfgFormat fileFmt, bool useDCPV4, int idx )
    {
        using (SimpleTracer.Push())
        {
            var             fileLocations = new List<IConfigurationFileBuilder.LocationInfo>();
            var             logName       = PlatformLogger.GetLogCfgFilename(fileFmt, mDatFile, idx);
            // Only the V3 DCP format limits channel names to 32 characters.
            int             maxNameLen    = useDCPV4 ? int.MaxValue : 32;
            IEnumerable<LoggingChannelIXDALIN>? tooLong = null;
            if (maxNameLen < int.MaxValue)
            {
                // tooLong is a lazy query, re-evaluated each time it is enumerated by Any, the
                // dialog loop and the name list below.
                tooLong = getBoxElementList<LoggingChannelIXDALIN>().Where( x => x.Name.Length > maxNameLen );
            }

            if (!onlyForChecksums && tooLong != null && tooLong.Any())
            {
                var sb = new StringBuilder(Resources.strAffChn);
                foreach (var lc in tooLong)
                {
                    sb.AppendLine($"{lc.DeviceName} -> {lc.Name}");
                }

                var dlgResult = TaskDialog.MessageBox(Resources.strTooLongTitle, string.Format(Resources.strTooLongDesc, maxNameLen, sb), TaskDialogButtons.OKCancel);
                if (dlgResult == DialogResult.Cancel)
                {
                    return fileLocations!;
                }
            }

            var loggerName          = getLogMessageName();
            var genericErrorMessage = string.Format(Resources.strDCPFailed, loggerName);

            try
            {
                var fw = new DatFileWriter();
                if (fw.InitData(this, logger.MaxConditionCount, out StringBuilder? builder) == false)
                {
                    if (!onlyForChecksums)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, builder!.ToString(), logger);
                    }

                    return fileLocations!;
                }

                if (fw.BlockInfoList.Count == 0)
                {
                    return fileLocations!;
                }

                var writer            = useDCPV4 ? (IDcpFileWriter)new DcpFileWriterV4() : new DcpFileWriterV3();
                var xchannelNameTooBig = tooLong?.Select( x => x.Name ).ToList();

                var fwParameter = new DcpFileWriterParameters(fw.BlockInfoList, this, onlyForChecksums, xchannelNameTooBig);
                writer.Write(fwParameter);

                var locationInfo = fwParameter.LocationToolInfo;
                locationInfo.TargetFile = Path.ChangeExtension(logName, DCPFileExt);
                // The DCP checksum type depends on fileFmt, not on useDCPV4. A numeric format
                // value below 2 gives DCP01 for the m01 slot and DCP03 otherwise, and anything
                // else gives Dcp4.
                locationInfo.Type       = (int)fileFmt < 2
                    ? DatFile == RecType.DatFile_m01
                        ? IConfigurationFileBuilder.Checksum.DCP01
                        : IConfigurationFileBuilder.Checksum.DCP03
                    : IConfigurationFileBuilder.Checksum.Dcp4;

                fileLocations.Add(locationInfo);
                // The message is switched after the DCP step, so a later failure is reported as a
                // DAT failure.
                genericErrorMessage = string.Format(Resources.strDATFailed, loggerName);

                // A fileFmt value above zero goes through the XML builder, and zero writes the
                // binary form with fw.Write.
                var ms = fileFmt > 0 ? XmlBuildCfg(fw, logger.IsMeasByNameSink()) : fw.Write();

                var chksumType = fileFmt switch
                {
                    LogCfgFormat.XML => DatFile == RecType.DatFile_m01 ? IConfigurationFileBuilder.Checksum.XMLDAT01 : IConfigurationFileBuilder.Checksum.XMLDAT03,
                    LogCfgFormat.DAT => DatFile == RecType.DatFile_m01 ? IConfigurationFileBuilder.Checksum.DAT01 : IConfigurationFileBuilder.Checksum.DAT03,
                    _ => IConfigurationFileBuilder.Checksum.Dcp4
                };

                // The DAT format uses DatFileWriter's own checksum, and every other format uses
                // CRC32 over the stream.
                var chk = fileFmt == LogCfgFormat.DAT ? DatFileWriter.GetChecksum(ms) : Crc32.getChecksumFromStream(ms);

                fileLocations.Add(new IConfigurationFileBuilder.LocationInfo(chksumType, logName, onlyForChecksums, ms, chk));
                return fileLocations;
            }
            catch (Exception ex)
            {
                RcLogger.Fatal( this, $"{logger} {genericErrorMessage}", ex );
                if (!onlyForChecksums)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, genericErrorMessage, logger);
                }
            }

            // Clearing drops a DCP entry that was added before the exception, so a failure returns
            // nothing.
            fileLocations.Clear();
            return fileLocations;
        }
    }

    #endregion

    #region Import Export Code

    public T Accept<T>( IImportVisitor<T> visitor ) => visitor.Visit(this);

    /// <summary>
    /// Builds one ConfigBase.Input for a channel. The name type uses the channel's MBN name, and
    /// the address type writes the address masked with mAdrPIDMask as hex. Other types set neither.
    /// </summary>
    internal static ConfigBase.Input atd( Channel chn, BoxElement device, ConfigBase.AdrType type, int idx = -1 )
    {
        var input = new ConfigBase.Input
                    {
                        parName = null,
                        adrType = type,
                        idx = idx
                    };

        switch (type)
        {
            case ConfigBase.AdrType.name:
                input.name = chn.GetMbnName();
                break;

            case ConfigBase.AdrType.address:
                input.adr = ConfigBase.ToHexString(chn.Address & mAdrPIDMask);
                break;
        }

        return input;
    }

    #endregion

    #region Backwards compatibility: special properties

    /// <summary>
    /// Hidden from the property grid but kept as a public property. XmlSerializer omits it when it
    /// equals Dynamic.
    /// </summary>
    [DefaultValue(RecType.Dynamic)]
    [Browsable(false)]
    public RecType DatFile
    {
        get => mDatFile;
        set => mDatFile = value;
    }

    [Browsable(false)]
    [DefaultValue("")]
    public string StatusBlockIniFile
    {
        // The getter always returns an empty string, so the default "" keeps it out of saved
        // files. The setter still accepts the value from older files for migration.
        get => string.Empty;
        set => mStatusBlockIniFile = value;
    }

    #endregion

    #region Properties

    [Category( Category )]
    [Description( "The name of the recording." )]
    [Filter]
    public override string Name
    {
        get => mName;
        set
        {
            SetValue(ref mName, value);
            // Changes made while the project is loading do not raise configurationChanged.
            if (!IsDeserializing)
            {
                configurationChanged();
            }
        }
    }

    [DefaultValue( "" )]
    [Browsable(false)]
    public string StatusBlockContent
    {
        get => mStatusBlockContent;
        set => SetValue(ref mStatusBlockContent, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [Category( Category )]
    [DisplayName( "Status block file" )]
    [Description( "The original filename of the status block configuration file" )]
    [ReadOnly( true )]
    [Filter]
    [DefaultValue( "---" )]
    public string StatusBlockIniFileSrc
    {
        get => mStatusBlockIniFileSrc;
        set => SetValue(ref mStatusBlockIniFileSrc, value, false);
    }

    [DefaultValue( "" )]
    public string Password
    {
        get => mPassword;
        set
        {
            // Outside deserialization, every set rebuilds the native bytes, so setting the same
            // password again produces new random padding.
            if (!IsDeserializing)
            {
                CopySaveToNativeByteString(value, 32, ref mDCPPassword);
            }

            SetValue(ref mPassword, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }
    }

    [DefaultValue( "" )]
    public string PasswordHint
    {
        get => mPasswordHint;
        set
        {
            if ( !IsDeserializing )
            {
                CopySaveToNativeByteString(value, 222, ref mDCPPasswordHint);
            }

            SetValue(ref mPasswordHint, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }
    }

    /// <summary>
    /// Returned by reference; GetPasswordAndHint passes these same arrays on.
    /// </summary>
    public byte[] DCPPassword
    {
        get => mDCPPassword;
        set => mDCPPassword = value;
    }

    public byte[] DCPPasswordHint
    {
        get => mDCPPasswordHint;
        set => mDCPPasswordHint = value;
    }

    [Category( Category )]
    [DisplayName( "Use m01 configuration file" )]
    [Description( "Indicates if the configuration file of the first recording should be used." )]
    [Filter]
    [ReadOnly( true )]
    [DefaultValue( true )]
    public bool UseM01ConfigurationFile
    {
        get
        {
            // The getter writes false into the field for the m01 container or a sole container.
            // That value persists, so it stays false even after more containers are added.
            if (mDatFile == RecType.DatFile_m01 || Parent?.getDirectBoxElementList<LoggingContainer>().Count == 1)
            {
                mUseM01ConfigurationFile = false;
            }

            return mUseM01ConfigurationFile;
        }
        set => SetValue(ref mUseM01ConfigurationFile, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [Category( Category )]
    [DisplayName( "Use m01 start condition" )]
    [Description( "Indicates if the start condition of the first recording should be used." )]
    [Filter]
    [ReadOnly( true )]
    [DefaultValue( true )]
    public bool UseM01StartCondition
    {
        get
        {
            if (mDatFile == RecType.DatFile_m01 || Parent?.getDirectBoxElementList<LoggingContainer>().Count == 1)
            {
                mUseM01StartCondition = false;
            }

            return mUseM01StartCondition;
        }
        set => SetValue(ref mUseM01StartCondition, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [Category( Category )]
    [DisplayName( "Use m01 password" )]
    [Description( "Indicates if the password of the first recording should be used." )]
    [Filter]
    [ReadOnly( true )]
    [DefaultValue( true )]
    public bool UseM01Password
    {
        get
        {
            if (mDatFile == RecType.DatFile_m01 || Parent?.getDirectBoxElementList<LoggingContainer>().Count == 1)
            {
                mUseM01Password = false;
            }

            return mUseM01Password;
        }
        set => SetValue(ref mUseM01Password, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [Category( Category )]
    [DisplayName( "Pre trigger" )]
    [Description( "Defining a time for which data should be logged before the global start condition of a measurement starts." )]
    [Filter]
    [DefaultValue( 0 )]
    public uint PreTrigger
    {
        get => preTrigger;
        set => SetValue(ref preTrigger, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    #region Logging stream properties

    [Category("Logging Stream properties")]
    [DisplayName("Enable Logging Stream")]
    [Description("Determines whether the logging stream feature of this recording is enabled or not.")]
    [Filter]
    [DefaultValue(false)]
    public bool EnableLoggingStream
    {
        get => enableLoggingStream;
        set => SetValue(ref enableLoggingStream, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    /// <summary>
    /// Fixed stream protocol version written into the XML stream block.
    /// </summary>
    public int LoggingStreamVersion => 1;

    [XmlAttribute]
    [DefaultValue(2)]
    public int LoggingStreamRepetitionCount
    {
        get => loggingStreamRepetitionCount;
        set => SetValue(ref loggingStreamRepetitionCount, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [DefaultValue(null)]
    public string? LoggingStreamDestinationDevice
    {
        get => loggingStreamDestinationDevice;
        set => SetValue(ref loggingStreamDestinationDevice, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [DefaultValue(null)]
    public string? LoggingStreamDestinationIpAddress
    {
        get => loggingStreamDestinationIpAddress;
        set => SetValue(ref loggingStreamDestinationIpAddress, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [DefaultValue(0)]
    public int LoggingStreamDestinationPort
    {
        get => loggingStreamDestinationPort;
        set => SetValue(ref loggingStreamDestinationPort, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [DefaultValue(1)]
    public int LoggingStreamInterMessageDelay
    {
        get => loggingStreamInterMessageDelay;
        set => SetValue(ref loggingStreamInterMessageDelay, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    [DefaultValue(false)]
    public bool LoggingStreamSendDcpForEachFragment
    {
        get => loggingStreamSendDcpForEachFragment;
        set => SetValue(ref loggingStreamSendDcpForEachFragment, value, DeviceConfigPart.RecordingOrDisplayConfig);
    }

    #endregion
    public override bool CanChangeVisibility => true;
    public override bool CanChangeProtectionState => true;

    protected override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;

    /// <summary>
    /// When SetValue returns false, nothing else happens. Otherwise every available logger device
    /// of the vehicle is told that its recording configuration changed. Without a parent Vehicle,
    /// only the value is updated.
    /// </summary>
    [XmlAttribute]
    public StatusBlockOrigin StatusBlockUsage
    {
        get => mStatusBlockUsage;
        set
        {
            if (!SetValue(ref mStatusBlockUsage, value, DeviceConfigPart.RecordingOrDisplayConfig))
            {
                return;
            }

            var vehicle = getParent<Vehicle>();
            if (vehicle == null)
            {
                return;
            }

            foreach (var logger in vehicle.GetAvailableLoggerDevices(false))
            {
                logger.deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }
    }

    #endregion
}
