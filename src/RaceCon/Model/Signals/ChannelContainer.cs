using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.GuiLayer.Ribbon;
using ApplicationPaths = RaceCon.Common.ApplicationPaths;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// This is a sheet channel container. Use it for the grouping of signals.
    /// </summary>
    public sealed class ChannelContainer : BoxElement, IImportElement
    {
        /// <summary>
        /// Fixed name of the shared condition that getAlwaysOnCondition looks up or creates, so
        /// every migrated alert reuses one condition instead of each making its own.
        /// </summary>
        private const string strAlwaysTrueCondition = "_AlwaysTrueCondition";
        /// <summary>
        /// Category shared by CanIdsLeft and CanChannelsLeft so both capacity values are grouped
        /// together in the property grid.
        /// </summary>
        private const string CANInputProperties = "CAN input properties";
        
        /// <summary>
        /// Name of the container
        /// </summary>
        [Description("Name of the container")]
        [ReadOnly(true)]
        [Filter]
        [Category("Channel container properties")]
        public override string Name
        {
            get { return mName; }
            set
            {
                SetValue(ref this.mName, value, false);
            }
        }

        /// <inheritdoc/>
        public override bool canExport()
        {
            return true;
        }
        
        private string mName = string.Empty;
        
        /// <summary>
        /// Navigation sort level
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel => 3050;

        /// <inheritdoc/>
        public override bool CanChangeProtectionState => true;
        
        /// <inheritdoc/>
        public override bool CanChangeVisibility => true;

        /// <inheritdoc/>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.ProjectView;
        }
        /// <inheritdoc/>
        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }
        /// <inheritdoc/>
        public override bool hasDocument()
        {
            return true;
        }
        /// <inheritdoc/>
        public override bool isNameEditable()
        {
            return false;
        }

        /// <inheritdoc/>
        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.can_folder_16;
        }

        /// <inheritdoc />
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // The base add runs first, so the cache refresh and config check below already see the
            // new children.
            base.AddBoxElement(elements, isFromImport, index);
            
            var platform = this.getParent<Devices.Platform>();
            // Without a parent platform there is no CAN-in cache to refresh, so only the base add
            // takes effect.
            if (platform == null)
            {
                return;
            }
            
            platform.updateCANInCache();
            
            // The configuration check runs only when at least one added element is a ChannelCan;
            // other element types only refresh the cache.
            if (elements.OfType<ChannelCan>().Any())
            {
                platform.getCanInCheck(this).checkCanConfig();
            }
        }
        
        /// <inheritdoc />
        public override void recreateResources()
        {
            base.recreateResources();
            
            var devicePlatform = this.getParent<Devices.Platform>();
            // Both the platform and the check object may be null here, in which case nothing
            // beyond the base recreation happens.
            devicePlatform?.getCanInCheck(this)?.checkCanConfig();
        }

        /// <inheritdoc/>
        public override PrintType getPrintType()
        {
            return PrintType.TableContainer;
        }

        /// <inheritdoc/>
        public override void getHTMLTableRepresentation(List<BoxElement> childElements, StringBuilder htmlRepresentation)
        {
            // Two CAN channels sort by name, then by CAN id when names match; for example two
            // channels named Speed with ids 0x100 and 0x0FF end up with 0x0FF first. Any pair
            // involving a non-CAN element compares equal.
            int compareByNameAndCanId(BoxElement l, BoxElement m)
            {
                ChannelCan left = l as ChannelCan;
                ChannelCan right = m as ChannelCan;

                if (left != null && right != null)
                {
                    int result = left.Name.CompareTo(right.Name);

                    if (result != 0)
                    {
                        return result;
                    }

                    return left.CanId.CompareTo(right.CanId);
                }

                return 0;
            }

            // Works on a copy so that filtering out invisible objects and sorting do not change
            // the caller's list.
            var elements = new List<BoxElement>(childElements);
            BoxElement.removeInvisibleObjectsFromList(elements);

            // With no visible children nothing is appended, not even an empty table.
            if (elements.Count == 0)
            {
                return;
            }

            elements.Sort(compareByNameAndCanId);

            var builder = new StringBuilder();

            foreach (var channel in elements)
            {
                var can = channel as ChannelCan;

                // isDataVisible is only asked of CAN channels; other children are skipped by the
                // null test below.
                bool inputValid = (can != null) && can.isDataVisible();

                // A row is written only for CAN channels that are marked for printing and visible;
                // inputValid then decides whether the row gets signal data or placeholders.
                if ((can != null) && can.Print && can.isObjectVisible())
                {
                    builder.Append(App.Properties.Resources.strHTMLOpenTableRow);

                    builder.AppendFormat(App.Properties.Resources.strHTMLTableRowFormatted, can.getHTMLNameRepresentation());

                    if (inputValid)
                    {
                        builder.AppendFormat(App.Properties.Resources.strHTMLTableRowRightAlignFormatted, CanMessage.CanIdToHexStr(can.getRawCANId()));
                        builder.AppendFormat(App.Properties.Resources.strHTMLTableRowRightAlignFormatted, can.getStartBit());
                        builder.AppendFormat(App.Properties.Resources.strHTMLTableRowRightAlignFormatted, can.getBitLength());

                        // The grid column is always written as an empty cell.
                        builder.AppendFormat(App.Properties.Resources.strHTMLTableRowFormatted, string.Empty);

                        // The multiplexer column shows True only for multiplexed signals, while
                        // the multiplexer value is written for every row with data.
                        if (can.SignalType == CanBus.CanSignalTypes.MultiplexedSignal)
                        {
                            builder.AppendFormat(App.Properties.Resources.strHTMLTableRowFormatted, "True");
                        }
                        else
                        {
                            builder.AppendFormat(App.Properties.Resources.strHTMLTableRowFormatted, "False");
                        }

                        builder.AppendFormat(App.Properties.Resources.strHTMLTableRowRightAlignFormatted, can.MultiplexerValue);
                    }
                    else
                    {
                        // When the channel's data is not visible, the name cell is followed by
                        // empty placeholder cells instead of id, bits and multiplexer data.
                        for (int i = 0; i < 7; i++)
                        {
                            builder.AppendFormat(App.Properties.Resources.strHTMLTableRowFormatted, string.Empty);
                        }
                    }

                    builder.Append(App.Properties.Resources.strHTMLCloseTableRow);
                }
            }

            // If no child produced a row, the table start, header and close are all left out.
            if (builder.Length == 0)
            {
                return;
            }

            {
                htmlRepresentation.Append(App.Properties.Resources.strHTMLTableStart);

                // The header columns follow the same order in which the cells of a row with data
                // are appended above.
                htmlRepresentation.Append(BoxElement.buildHTMLTableHeader(new string[]
                { App.Properties.Resources.strName,
                    App.Properties.Resources.strId,
                    App.Properties.Resources.strStartBit,
                    App.Properties.Resources.strLengthInBit,
                    App.Properties.Resources.strGrid,
                    App.Properties.Resources.strUseMultiplexer,
                    App.Properties.Resources.strMultiplexerValue }));
                
                htmlRepresentation.Append(builder);
                htmlRepresentation.Append(App.Properties.Resources.strHTMLCloseTable);
            }
        }

        [CoverageExcludeAttribute]
        /// <inheritdoc />
        public override System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Every item is inserted at index 0, so the last insert ends up on top: unprotected
            // with children gives New message, separator, Import, Export, separator, then the base
            // and basic items.
            var items = base.getCMItems(ribbonView);

            getBasicCMItems(BasicBoxElementTasks.Paste  | 
                            BasicBoxElementTasks.Properties, items);

            items.Insert(0, new ToolStripSeparator());

            if (ChildElements.Count > 0)
            {
                items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strExportCanInToDbcFile, null, OnExportCanInToDBCFile));
            }

            if (!IsProtected(false))
            {
                items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.onImportToDBCFile, null, OnImportToDBCFile));
                items.Insert(0, new ToolStripSeparator());
                items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strCANInNewMessage, null, OnCreateCANChannel));
            }

            return items;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool retVal = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < mRCVersion1_3_0)
            {
                retVal |= convertDatabaseToVersion1_3_0();
            }

            if (versionLastWritten < mRCVersion2_1_0_0)
            {
                // Migration runs only when the owning device is a Platform; otherwise the
                // container is left in place.
                if (getDevice() is Devices.Platform platform)
                {
                    retVal = migrateToMathConditions(platform);
                    // After migration the container itself is removed from its parent, so
                    // parentElement must not be null on this path.
                    parentElement.ChildElements.Remove(this);
                }
            }

            return retVal;
        }

        [Print("Remaining messages")]
        [XmlIgnore]
        [Filter]
        [ReadOnly(true)]
        [Category(CANInputProperties)]
        [DisplayName("Remaining messages")]
        public int CanIdsLeft
        {
            get
            {
                var device = getParent<Devices.Platform>();
                // Remaining capacity is the platform's maximum minus what is in use, clamped at
                // zero; for example 32 allowed and 35 used gives 0, not -3. Without a parent
                // platform it is 0.
                return Math.Max(0, (device?.getNumCanInMessages() ?? 0) - (device?.getCanInIdsCount() ?? 0));
            }
        }

        [Print("Remaining channels")]
        [XmlIgnore]
        [Filter]
        [ReadOnly(true)]
        [Category(CANInputProperties)]
        [DisplayName("Remaining channels")]
        public int CanChannelsLeft
        {
            get
            {
                var device = getParent<Devices.Platform>();

                // Same clamped difference as CanIdsLeft, but for channels instead of message ids.
                return Math.Max(0, (device?.getNumCanInChannels() ?? 0) - (device?.getCanInChannelsCount() ?? 0));
            }
        }
        
        public ChannelContainer()
        {
        }

        /// <summary>
        /// Sets the name field directly, bypassing the SetValue call used by the Name setter.
        /// </summary>
        internal ChannelContainer(string name)
        {
            mName = name;
        }


        private void OnCreateCANChannel(object sender, EventArgs e)
        {
            CreateChannel();
        }
        
        private void OnExportCanInToDBCFile(object sender, System.EventArgs e)
        {
            // Export is handed to the enclosing CanBus together with this container; without one
            // the menu item does nothing.
            getParent<CanBus>()?.OnExportToDBCFile(this, null);
        }
        
        private void OnImportToDBCFile(object sender, System.EventArgs e)
        {
            ImportToDBCFile();
        }

        private bool migrateToMathConditions(Devices.Platform logger)
        {
            bool changed = false;

            // Both target containers are used below without a null check, so the platform must
            // hold each one whenever a computation of the matching type is present.
            var mathSourceContainer = logger.getDirectBoxElement<MathSourceContainer>();
            var conditionSourceContainer = logger.getDirectBoxElement<ConditionSourceContainer>();

            // Each loop walks back from the end and skips children that are not a
            // ChannelComputation. Going backward keeps
            // RemoveAt(i) from shifting entries still to be visited.
            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                // Each of the three passes walks backward so that RemoveAt(i) does not shift the
                // children still to be visited; plain computations are moved first.
                if (!(mChildElements[i] is ChannelComputation math))
                {
                    continue;
                }

                switch (math.Type)
                {
                    case ChannelComputation.ComputationType.Computation:
                        var mathSource = new MathSource(math)
                                         {
                                             Parent = mathSourceContainer
                                         };
                        
                        mathSourceContainer.ChildElements.Add(mathSource);
                        mChildElements.RemoveAt(i);
                        changed = true;
                        break;
                }
            }

            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                if (!(mChildElements[i] is ChannelComputation conditionalFunction))
                {
                    continue;
                }

                switch (conditionalFunction.Type)
                {
                    case ChannelComputation.ComputationType.ConditionalFunction:
                        // Conditional functions also go into the math source container, not the
                        // condition container, and each gets a fresh id.
                        var conditionSourceFunction = new ConditionalSourceFunction(conditionalFunction)
                                                      {
                                                          Id = getNewId(),
                                                          Parent = mathSourceContainer
                                                      };

                        mathSourceContainer.ChildElements.Add(conditionSourceFunction);
                        mChildElements.RemoveAt(i);
                        changed = true;
                        break;
                }
            }

            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                if (!(mChildElements[i] is ChannelComputation alert))
                {
                    continue;
                }

                switch (alert.Type)
                {
                    case ChannelComputation.ComputationType.Alert:
                        // The alert's links are collected before the alert is removed, because
                        // they are needed afterwards to relink the same elements to the shared
                        // condition.
                        var linkedElementsBefore = ((Box)mBox).getDirectLinkedElements(alert);

                        foreach (var linkedElement in linkedElementsBefore)
                        {
                            var name = linkedElement.Name;

                            // If we do not remove the link the name will be appended by _LINKED. We do not want this to happen.
                            mBox.removeLink(alert, linkedElement);

                            // If the link changes the name it is expected, not an error.
                            linkedElement.Name = name;
                        }

                        createAlwaysOnConditions(logger, conditionSourceContainer, alert, linkedElementsBefore);
                        mChildElements.RemoveAt(i);
                        break;
                }
            }

            return changed;
        }

        private void createAlwaysOnConditions(Devices.Platform logger, ConditionSourceContainer dstConditionContainer, ChannelComputation compChannel,
            List<BoxElement> linkedElements)
        {
            // All elements that were linked to one alert are linked to the same channel of the
            // shared always-true condition. Each relink is logged with the alert's former limit
            // expression and the condition's name.
            var condition = getAlwaysOnCondition(logger, dstConditionContainer);

            foreach (var linkedElement in linkedElements)
            {
                Channel channel = condition.getDirectBoxElement<Channel>();
                dstConditionContainer.addLink(channel, linkedElement);

                MessageModel.AddLogMessage(LogLevel.Message,
                    String.Format(App.Properties.Resources.strMigrationAlarmConditionChanged, compChannel.LimitExpression,
                        condition.getLogMessageName()), linkedElement, false);
            }
        }

        internal static ConditionSourceEvaluation getAlwaysOnCondition(Devices.Platform logger, ConditionSourceContainer dstConditionContainer)
        {
            // Reusing an existing condition of that name keeps repeated migrations from adding
            // duplicates.
            var condition = dstConditionContainer.ChildElements.find<ConditionSourceEvaluation>(strAlwaysTrueCondition, false);

            if (condition == null)
            {
                // The new condition is parented and added before its input is set, and its input
                // is bound to the platform channel named time_sec.
                condition = new ConditionSourceEvaluation(strAlwaysTrueCondition, 0, ConditionSourceEvaluation.Operators.GreaterAs, 0);
                condition.Parent = dstConditionContainer;
                dstConditionContainer.ChildElements.Add(condition);
                condition.InputChannelRef.Channel = logger.ChildElements.find<Channel>("time_sec", true);
            }

            return condition;
        }

        private bool convertDatabaseToVersion1_3_0()
        {
            bool changed = false;

            // The query is lazy, so ToArray materializes the unlinked alerts before
            // removeBoxElement changes the child list.
            var limits = ChildElements.OfType<ChannelComputation>().Where(x => x.Type == ChannelComputation.ComputationType.Alert && x.getLinks().Count == 0);
            if (limits.Any())
            {
                removeBoxElement(limits.ToArray());
                changed = true;
            }

            return changed;
        }
        
        internal void ImportToDBCFile()
        {
            OpenFileDialog ofd = ApplicationPaths.GetOpenFileDlg();
            ofd.InitialDirectory = ApplicationPaths.AppLastDbcFilePath;
            ofd.Title = App.Properties.Resources.strImportFromDbcFile;

            //dbc, cfx
            ofd.Filter = App.Properties.Resources.strDbcFileFilter;
            ofd.CheckFileExists = true;

            // Cancelling leaves the remembered DBC path unchanged.
            if (ofd.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
            {
                return;
            }
            // The path is remembered as soon as a file is chosen, even if parsing later fails.
            ApplicationPaths.AppLastDbcFilePath = ofd.FileName;

            // The extension check is case-insensitive: .CIF and .cif take the CIF branch, and
            // every other extension, including .dbc, is parsed as DBC.
            if (Path.GetExtension(ofd.FileName).ToLower() != ".cif")
            {
                // Besides the file, parsing reports counts of normal and extended ids and the
                // largest start bit, which are passed on to the import dialog.
                DBCFile file = DBCFile.parse(this, ofd.FileName, out int numNormalIds, out int numExtendedIds, out int maximalStartBit);
                // A file that fails to parse or has no signals shows an error and imports nothing.
                if ((file == null) || (file.Signals.Count == 0))
                {
                    TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                                          System.Windows.Forms.Application.ProductName,
                                          App.Properties.Resources.strInvalidDBCFile,
                                          App.Properties.Resources.strInvalidDBCFileDesc,
                                          TaskDialogButtons.Ok,
                                          SysIcons.Error);
                    return;
                }

                using (DbcChannelImportDlg dlg = new DbcChannelImportDlg(file, this, numNormalIds, numExtendedIds, maximalStartBit))
                {
                    if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                    {
                        return;
                    }

                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // A command list is pushed only when the dialog produced changes, and the
                        // multiplexer conflict check runs only after such a push.
                        var wasChanged = dlg.CreateImportCmdList();
                        if (wasChanged.Count > 0)
                        {
                            CmdStack.add(new CmdActionList(wasChanged, App.Properties.Resources.strImportFromDbcProcess));
                            dlg.CheckForMultiplexerConflict();
                        }
                    }
                    finally
                    {
                        // The finally block restores the cursor even when building the command
                        // list throws.
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            else
            {
                CIFFile channelShareFile = null;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Deserialization errors are logged and swallowed; channelShareFile then stays
                    // null and the check below shows the invalid-file message.
                    channelShareFile = CIFFile.Deserialize(ofd.FileName);
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, "An error occurred during CIFFile deserialization", ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                if (channelShareFile == null || channelShareFile.CANInput.Count == 0)
                {
                    TaskDialog.MessageBox(
                        App.Properties.Resources.strInvalidCIFFIle,
                        App.Properties.Resources.strInvalidCIFFIleDesc,
                        TaskDialogButtons.Ok,
                        SysIcons.Error);

                    return;
                }

                using (CIFChannelImportDlg dlg = new CIFChannelImportDlg(channelShareFile))
                {
                    if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                    {
                        return;
                    }

                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        List<ICmd> cmdStack = new List<ICmd>();

                        var createdChannel = dlg.createCanChannels();

                        foreach (var channel in createdChannel)
                        {
                            // Each created channel becomes a CmdAddNode on this container, and all
                            // of them are pushed together as one action list.
                            cmdStack.Add(new CmdAddNode(this, channel));
                        }
                        CmdStack.add(new CmdActionList(cmdStack, "Imported CAN channels."), true);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        public void CreateChannel()
        {
            using (CANInMsgDlg dlg = new CANInMsgDlg(this))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                {
                    // The dialog's changes are pushed as a single command list, and only if there
                    // is at least one.
                    var stack = dlg.GetChangeSet();

                    if (stack.Any())
                    {
                        CmdStack.add(new CmdActionList(stack, App.Properties.Resources.strCanInChg));
                    }
                }
            }
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for ChannelContainer decides the result.
            return visitor.Visit(this);
        }
    }
}
