/*
 * Gathers a bus's CAN output messages into one sheet document. It reports the message and channel
 * capacity left on the parent Platform and renders an HTML table of the printable output channels.
 * Its context menu offers creating a message, importing from a DBC file and exporting to one.
 * Edits are pushed to CmdStack as a single CmdActionList, so each action undoes as one step. DBC
 * import runs through a file dialog, parsing, a selection dialog and then replacement of existing
 * messages that share a raw CAN id. On project load, broken links on linked output channels are
 * repaired by name, and constant channels have their links stripped.
 */
using App.Properties;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Container for canconfig definitions (mainly specifying which content will be sent via CAN)
    /// </summary>
    public sealed class CanOutChannelContainer : BoxElement, IImportElement
    {
        public override bool canExport()
        {
            return true;
        }
        
        [XmlIgnore, Browsable(false)]
        public override int SortLevel => 3060;

        [Filter]
        [Category(CANOutputProperties), ReadOnly(true), Browsable(true), XmlIgnore]
        public override string Name { get => "CAN Outputs"; set { } }
        public override bool CanChangeProtectionState => true;

        public override bool CanChangeVisibility => true;

        private const string CANOutputProperties = "CAN output properties";

        [Print("Remaining messages")]
        [XmlIgnore]
        [Filter]
        [Category(CANOutputProperties), ReadOnly(true), DisplayName("Remaining messages")]
        public int CANMessagesLeft
        { 
            // Capacity minus usage, clamped at zero. For example, 32 allowed and 35 used gives 0,
            // not -3. Without a parent Platform, both terms are 0.
            get
            {
                Platform platform = getParent<Platform>();
                return Math.Max(0, (platform?.getNumCanOutMessages() ?? 0)
                    - (platform?.getCanOutIdsCount() ?? 0));
            }
        }

        [Print("Remaining channels")]
        [XmlIgnore]
        [Filter]
        [Category(CANOutputProperties), ReadOnly(true), DisplayName("Remaining channels")]
        public int CanChannelsLeft
        {
            // Same clamped calculation as CANMessagesLeft, but for output channels instead of
            // messages.
            get
            {
                Platform platform = getParent<Platform>();
                return Math.Max(0, (platform?.getNumCanOutChannels() ?? 0)
                    - (platform?.getCanOutChannelsCount() ?? 0));
            }
        }

        public override bool isNameEditable()
        {
            return false;
        }

        public override bool hasDocument()
        {
            return true;
        }

        public override Image getImageSmall2D()
        {
            return Resources.can_folder_16;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType type = base.getVisibilityType(testHidden);
            // Only ProjectAndDataView is narrowed to ProjectView, so the container never appears
            // in the data view. All other visibility types pass through unchanged.
            return type == VisibilityType.ProjectAndDataView ? VisibilityType.ProjectView : type;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public override PrintType getPrintType()
        {
            return PrintType.TableContainer;
        }

        public override void getHTMLTableRepresentation(List<BoxElement> childElements, StringBuilder htmlRepresentation)
        {
            List<CanOutChannel> canOutChannels = getBoxElementList<CanOutChannel>();
            // Returning here writes nothing at all, so an empty container produces no table
            // header.
            if (canOutChannels.Count == 0)
                return;

            // Sorting puts rows in CAN id order, then by name within each id.
            canOutChannels.Sort(compareByCanIdAndName);

            StringBuilder report = new StringBuilder();
            foreach (var channel in canOutChannels)
            {
                // When data is hidden, the row still prints the name but leaves the id and all bit
                // and multiplexer cells blank.
                bool includeCanData = channel.isDataVisible();
                // Unprintable or invisible channels add no row. If every channel is skipped, the
                // report stays empty and the check below suppresses the table.
                if (channel == null || !channel.Print || !channel.isObjectVisible())
                    continue;

                report.Append(Resources.strHTMLOpenTableRow);

                var canOutMessage = channel.getParent<CanMessage>();
                var channelReference = channel.getLinkedElement<Channel>();

                if (canOutMessage != null && includeCanData)
                    report.AppendFormat(Resources.strHTMLTableRowRightAlignFormatted, canOutMessage.CanIdToHex);
                else
                    report.AppendFormat(Resources.strHTMLTableRowFormatted, string.Empty);
                // The linked channel's HTML name is preferred, with the output channel's own name
                // as the fallback when no link resolves.
                report.AppendFormat(Resources.strHTMLTableRowFormatted, (object)channelReference?.getHTMLNameRepresentation() ?? channel.Name);
                // Each row must have seven cells to match the seven header titles: id, name, then
                // exactly five more from either branch below.
                if (includeCanData)
                {
                    report.AppendFormat(Resources.strHTMLTableRowRightAlignFormatted, channel.getStartBit());
                    report.AppendFormat(Resources.strHTMLTableRowRightAlignFormatted, channel.getBitLength());
                    if (canOutMessage != null)
                        report.AppendFormat(Resources.strHTMLTableRowRightAlignFormatted, canOutMessage.Grid.GetDescription());
                    else
                        report.AppendFormat(Resources.strHTMLTableRowFormatted, string.Empty);
                    if (canOutMessage != null)
                        report.AppendFormat(Resources.strHTMLTableRowFormatted, canOutMessage.UseRowCounter);
                    else
                        report.AppendFormat(Resources.strHTMLTableRowFormatted, string.Empty);
                    // The multiplexer value is shown only when the channel's direct parent is a
                    // CanRow; otherwise the cell is blank.
                    if (channel.Parent is CanRow parent)
                        report.AppendFormat(Resources.strHTMLTableRowRightAlignFormatted, parent.RowCounterValue);
                    else
                        report.AppendFormat(Resources.strHTMLTableRowFormatted, string.Empty);
                }
                else
                {
                    // remaining 5 columns present in header
                    for (int i = 0; i < 5; i++)
                        report.AppendFormat(Resources.strHTMLTableRowFormatted, string.Empty);
                }
                report.Append(Resources.strHTMLCloseTableRow);
            }

            if (report.Length == 0)
                return;

            htmlRepresentation.Append(Resources.strHTMLTableStart);
            // The header order must match the order in which cells are appended in the loop above.
            htmlRepresentation.Append(buildHTMLTableHeader(
                Resources.strId,
                Resources.strName,
                Resources.strStartBit,
                Resources.strLengthInBit,
                Resources.strGrid,
                Resources.strUseMultiplexer,
                Resources.strMultiplexerValue));
            htmlRepresentation.Append(report);
            htmlRepresentation.Append(Resources.strHTMLCloseTable);
        }

        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Items are inserted at index 0 in reverse order. The resulting menu reads: new
            // message, separator, import (unprotected only), export (only when messages exist),
            // separator, then the base and paste/properties items.
            var mnItems = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, mnItems);
            mnItems.Insert(0, new ToolStripSeparator());
            if (getDirectBoxElementList<CanMessage>().Count > 0)
                mnItems.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strExportCanOutToDbcFile, null, OnExportCanOutToDBCFile));

            if (!IsProtected(false))
            {
                mnItems.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strImportToCANOut, null, OnImportDBCToCanOut));
                mnItems.Insert(0, new ToolStripSeparator());
                mnItems.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strCANOutNewMessage, null, OnCreateCanOutMessage));
            }
            return mnItems;
        }

        public override void recreateResources()
        {
            base.recreateResources();
            // After resources are rebuilt, the platform's CAN output check for this container is
            // re-run, if the platform provides one.
            getParent<Platform>()?.getCanOutCheck(this)?.checkCanConfig(null);
        }

        private void OnCreateCanOutMessage(object sender, EventArgs e)
        {
            CreateMsg();
        }

        private void OnExportCanOutToDBCFile(object sender, EventArgs e)
        {
            // Export is handled by the parent CanBus, which receives this container as the
            // argument to export. Nothing happens without a CanBus parent.
            getParent<CanBus>()?.OnExportToDBCFile(null, this);
        }

        internal void OnImportDBCToCanOut(object sender, EventArgs e)
        {
            var openFileDialog = ApplicationPaths.GetOpenFileDlg();
            openFileDialog.InitialDirectory = ApplicationPaths.AppLastDbcFilePath;
            openFileDialog.Title = App.Properties.Resources.strImportToCANOutFile;
            openFileDialog.Filter = App.Properties.Resources.strDbcFileFilter;
            openFileDialog.CheckFileExists = false;
            if (openFileDialog.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                return;
            Cursor.Current = Cursors.WaitCursor;

            // The three extra outputs of the parser are discarded. Only the parsed file is used.
            var file = DBCFile.parse(this, openFileDialog.FileName, out var _, out var _, out var _);
            // A file that parses but contains zero devices triggers a warning and stops the import
            // before the last-used path is updated.
            if (file?.Devices?.Count == 0)
            {
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, string.Empty,
                                      string.Format(Resources.strDBCFileNoContent,
                                                    Path.GetFileName(openFileDialog.FileName)),
                                      TaskDialogButtons.Ok, SysIcons.Warning);
                return;
            }
            ApplicationPaths.AppLastDbcFilePath = openFileDialog.FileName;

            using var dlgDbcCanOutImport = new DbcImportToCanOutDlg(this, file);
            if (DialogResult.OK != dlgDbcCanOutImport.ShowDialog(TaskDialog.MainFormHandle))
                return;
            // Only the messages chosen in the selection dialog, with their signal-to-channel
            // pairs, reach the model.
            SynchronizeFromDBCImport(openFileDialog.FileName, dlgDbcCanOutImport.GetMessagesToImport());
        }
        /// <summary>
        /// Existing direct messages are grouped by raw CAN id. An imported message removes every
        /// existing message with its id, then adds a new CanMessage. For example, with two existing
        /// messages at id 0x100, importing one 0x100 message yields two removals and one addition.
        /// A second imported message with the same id only adds, because the group was already
        /// taken out of the dictionary. Messages with ids not in the import are left in place.
        /// </summary>
        private void SynchronizeFromDBCImport(string fileName, IDictionary<DBCFile.DBCMessage, IEnumerable<Tuple<DBCFile.DBCSignal, Channel>>> import)
        {
            var toRemove = new Dictionary<uint, IList<CanMessage>>();
            foreach (var box in getDirectBoxElementList<CanMessage>())
            {
                var id = box.getRawCANId();
                if (!toRemove.TryGetValue(box.getRawCANId(), out var l))
                {
                    toRemove[id] = l = new List<CanMessage>();
                }
                l.Add(box);
            }

            // The platform's CAN output version is passed into each new CanMessage, or 0 when
            // there is no platform.
            var version = getParent<Platform>()?.GetCanOutVersion() ?? 0;

            var changes = new List<ICmd>();
            foreach (var elem in import)
            {
                var msg = elem.Key;
                if (toRemove.TryGetValue(msg.RawId, out var currMessages))
                {
                    toRemove.Remove(msg.RawId);
                    foreach (var curr in currMessages)
                        changes.Add(new CmdRemoveNode(curr, this, false));
                }
                changes.Add(new CmdAddNode(this, new CanMessage(msg, elem.Value, version), -1));
            }
            if (changes.Count == 0)
                return;

            // All removals and additions become one undoable step, labelled with the file name and
            // the grandparent/parent path.
            CmdStack.add(new CmdActionList(changes, string.Format(Resources.strDBCImported, Path.GetFileName(fileName), $"{Parent.Parent}/{Parent}")));
        }

        /// <summary>
        /// The dialog builds a change set. Cancelling, or confirming with no commands, changes
        /// nothing. Otherwise, the commands are pushed as one step labelled with the first
        /// command's description.
        /// </summary>
        public void CreateMsg()
        {
            using var newMsgDlg = new CANOutMsgDlg(this);
            if (newMsgDlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK) return;
            var cmds = newMsgDlg.GetChangeSet();
            if (cmds.Any())
                CmdStack.add(new CmdActionList(cmds, cmds[0].Description));
        }

        [CoverageExclude]
        protected override PropertyDescriptorCollection prepareProperties()
        {
            var testedPropDescrs = new List<PropertyDescriptor>();

            // This drops the CanRowsLeft property from the descriptors shown for this element and
            // keeps all others.
            foreach (PropertyDescriptor descriptor in base.prepareProperties())
                if (descriptor.Name != "CanRowsLeft")
                    testedPropDescrs.Add(descriptor);

            return new PropertyDescriptorCollection(testedPropDescrs.ToArray());
        }

        /// <summary>
        /// Each direct message contributes the reciprocal of its grid. For example, one _10 message
        /// and two _100 messages give 0.1 + 0.01 + 0.01 = 0.12. A grid value not listed below adds
        /// nothing.
        /// </summary>
        public double GetBusRate()
        {
            var busrate = 0d;
            foreach (var box in getDirectBoxElementList<CanMessage>())
            {
                switch (box.Grid)
                {
                    case CanMessage.GridTypes._1:
                        busrate += 1;
                        break;
                    case CanMessage.GridTypes._2:
                        busrate += 0.5;
                        break;
                    case CanMessage.GridTypes._5:
                        busrate += 0.2;
                        break;
                    case CanMessage.GridTypes._10:
                        busrate += 0.1;
                        break;
                    case CanMessage.GridTypes._20:
                        busrate += 0.05;
                        break;
                    case CanMessage.GridTypes._50:
                        busrate += 0.02;
                        break;
                    case CanMessage.GridTypes._100:
                        busrate += 0.01;
                        break;
                    case CanMessage.GridTypes._200:
                        busrate += 0.005;
                        break;
                    case CanMessage.GridTypes._500:
                        busrate += 0.002;
                        break;
                    case CanMessage.GridTypes._1000:
                        busrate += 0.001;
                        break;
                }
            }
            return busrate;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var fileIsValid = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Only check message/channel definitions from files loaded from disk
            if (calledFromImport)
                return fileIsValid;

            var canOutChannels = getBoxElementList<CanOutChannel>();
            BoxElementList channels = null;

            foreach (var channel in canOutChannels)
            {
                switch (channel.SourceType)
                {
                    case CANOutType.Linked:
                    {
                        var targetChannel = channel.getLinkedElement<Channel>();
                        if (targetChannel == null)
                        {
                            if (channels == null)
                            {
                                // The lookup list of every Channel in the box is built lazily,
                                // only when the first unresolved link is found, and then reused.
                                channels = new BoxElementList(mBox.getBoxElementList<Channel>().ToArray());
                            }

                            // An unresolved link is matched by the output channel's name. A hit
                            // logs a warning naming both elements and the device, records the new
                            // link, and marks the load as valid even if the base check returned
                            // false.
                            var link = channels.find<Channel>(channel.Name, false);
                            if (link != null)
                            {
                                var curDevice = link.getDevice();
                                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCANOutRelink,
                                                                                           channel.getLogMessageName(),
                                                                                           link.getLogMessageName(),
                                                                                           curDevice?.getLogMessageName()), this, false);
                                addLink(channel.Id, link.Id);
                                fileIsValid = true;
                            }
                        }

                        break;
                    }
                    case CANOutType.Constant:
                        {
                            // A constant output channel keeps no links: any recorded for its id
                            // are removed.
                            var references = mBox.LinkList.getLinks(channel.Id);
                            if (references.Count > 0)
                            {
                                mBox.LinkList.removeLinks(channel.Id);
                            }
                            break;
                        }
                }
            }

            return fileIsValid;
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        internal void CheckForMissingLinks()
        {
            // Walks every output channel of each direct message and logs one warning per linked
            // channel whose reference does not resolve. The warning is attached to that channel.
            List<CanMessage> canMessages = getDirectBoxElementList<CanMessage>();

            foreach (CanMessage canMessage in canMessages)
            {
                List<CanOutChannel> canOutChannels = canMessage.getBoxElementList<CanOutChannel>();

                foreach (CanOutChannel canOutChannel in canOutChannels)
                {
                    if (canOutChannel.SourceType == CANOutType.Linked && canOutChannel.getRefElement<Channel>() == null)
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strMissingInput, canOutChannel.Name), canOutChannel, true);
                    }
                }
            }
        }

        private static int compareByCanIdAndName(CanOutChannel a, CanOutChannel b)
        {
            var canMessageA = a.getParent<CanMessage>();
            var canMessageB = b.getParent<CanMessage>();

            // If either channel has no parent message, the pair compares as equal. Names are
            // compared with string.CompareTo, which is culture-sensitive.
            if (canMessageA != null && canMessageB != null)
            {
                // Sort ascending by CAN-ID and name
                var idCmp = canMessageA.CanId.CompareTo(canMessageB.CanId);
                return idCmp != 0 ? idCmp : a.Name.CompareTo(b.Name);
            }

            return 0;
        }
    }
}
