/*
 * Menu is the root of a device's display menu tree. It holds five channel-reference children
 * (show, hide, key up, key down, select), a tree of MenuPage and MenuItem elements, and
 * ChannelECUMenu tool channels. The tool channels are generated for each distinct trigger-event
 * name that a menu item uses. SynchronizeMenuTriggeredChannels builds undoable commands that keep
 * those tool channels linked to the Cfg_displayMenu_arr calibration channel, each with an index
 * taken from the sorted names. SerializeTo writes the tree as display XML with pages ordered by
 * depth, and the trigger-event functions then read the indices assigned here. Structural changes
 * and the channel setters report back through configurationChanged.
 */
using Unity.Builder;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FileWriter.DDUXMLSupport;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using AppResources = App.Properties.Resources;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model
{
    /// <summary>
    /// Lets XmlSerializer read and write these derived types wherever they appear among the menu's
    /// children.
    /// </summary>
    [XmlInclude(typeof(ChannelECUMenu))]
    [XmlInclude(typeof(MenuPage))]
    [XmlInclude(typeof(MenuItem))]
    [XmlInclude(typeof(MenuABS))]
    public sealed class Menu : BoxElement
    {
        // name of the CFG for the selected menu item
        private const string strCfgMenuChannelName = "Cfg_displayMenu_arr";

        /// <summary>
        /// Used by XmlSerializer; the children then come from the XML, not from the named
        /// constructor.
        /// </summary>
        public Menu()
        {
        }

        /// <summary>
        /// Builds a new menu with the five input-channel references and one top-level page, which
        /// is the single top-level MenuElement that checkProjectLoadState expects.
        /// </summary>
        internal Menu(string name)
        {
            Name = name;
            AddBoxElement(new BoxElement[]
            {
                new ShowMenuChannelRef(),
                new HideMenuChannelRef(),
                new KeyUpChannelRef(),
                new KeyDownChannelRef(),
                new SelectChannelRef(),
                new MenuPage(AppResources.strUim)  // Dummy Page,, später gegen Unterpunkte austauschen
            });
        }

        /// <summary>
        /// Each MenuItem whose trigger-event name equals oldChannelName gets a command that swaps
        /// in a new function object carrying newChannelName. Synchronization through
        /// MenuElement.SynchronizeMenuTriggeredChannels runs only when cmdList is non-empty
        /// afterwards, which also covers commands the caller put there earlier; otherwise an empty
        /// list is returned.
        /// </summary>
        internal List<ICmd> AdaptMenuFunctionTriggerEvents(string oldChannelName, string newChannelName, List<ICmd> cmdList)
        {
            foreach (MenuItem item in this.getBoxElementList<MenuItem>())
            {
                MenuFunctionTriggerEvent function = item.Function as MenuFunctionTriggerEvent;

                if (function != null && Equals(function.Value, oldChannelName))
                {
                    // A new MenuFunctionTriggerEvent is needed because Value has a private setter;
                    // the command keeps the old function so the rename can be undone.
                    cmdList.Add(new CmdValueChanged(item, nameof(MenuItem.Function), item.Function, new MenuFunctionTriggerEvent(newChannelName)));
                }
            }


            if (cmdList.Count > 0)
            {
                return MenuElement.SynchronizeMenuTriggeredChannels(this, cmdList);
            }

            return new List<ICmd>();
        }

        /// <summary>
        /// The setter discards every assignment, so the menu's name is always the localized
        /// resource string, including the one passed to the named constructor.
        /// </summary>
        public override string Name
        {
            get => AppResources.strUim;
            set { }
        }

        public override int SortLevel => 0x0CDA;

        public override bool CanChangeProtectionState => true;

        public override bool CanChangeVisibility => true;

        [CoverageExcludeAttribute]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);

            // On top of the base items, the context menu offers only Paste and Properties.
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);

            return items;
        }

        public override Image getImageSmall2D() => AppResources.menuItem_16x;

        public override bool canCopy() => false;

        public override bool canDelete() => false;

        public override bool isNameEditable() => false;

        public override DocumentType getDocumentType() => DocumentType.Sheet;

        /// <summary>
        /// Each structural change below the menu runs the base handling first and then raises
        /// configurationChanged; the same applies to removal and reordering below.
        /// </summary>
        public override void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            base.addedBoxElement(elements, isFromImport);
            configurationChanged();
        }

        public override void removedBoxElement(BoxElement[] elements)
        {
            base.removedBoxElement(elements);
            configurationChanged();
        }

        public override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);
            configurationChanged();
        }

        /// <summary>
        /// A hidden menu stays None; any other visibility is promoted to ProjectView.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visibilityType = base.getVisibilityType(testHidden);
            if (visibilityType == VisibilityType.None)
                return visibilityType;
            return VisibilityType.ProjectView;
        }

        /// <summary>
        /// Projects that do not have exactly one top-level MenuElement are restructured. All of
        /// them are wrapped in one new page, and with none at all an empty page is added. For
        /// example, top-level pages A, B and C become children of the new page, which becomes the
        /// only top-level MenuElement. Children that are not MenuElements stay where they are.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool loadedOldVersion = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Fange den Spezialfall ab, dass ein altes Projekt mehrere Top-Level-Elemente besessen hat.
            List<MenuElement> directElements = this.getDirectBoxElementList<MenuElement>();
            if (directElements.Count != 1)
            {
                MenuPage dummy = new MenuPage(AppResources.strUim);
                // The children are added to the new page before they are removed from the menu;
                // directElements is a separate list, so the removal loop still visits each of
                // them.
                dummy.ChildElements.AddRange(directElements);

                // The wrapper page did not exist in the file, so it needs a new id.
                dummy.Id = getNewId();

                foreach (MenuElement element in directElements)
                {
                    element.Parent = dummy;
                    ChildElements.Remove(element);
                }

                ChildElements.Add(dummy);
                dummy.Parent = this;

                // Returns true to report the altered structure, even when the base check saw
                // nothing to change.
                return true;
            }

            return loadedOldVersion;
        }

        public override void recreateResources()
        {
            base.recreateResources();

            // Reruns synchronization so the tool channels are re-initialised against the
            // calibration channel; the commands it returns are not used here.
            SynchronizeMenuTriggeredChannels();
        }

        /// <summary>
        /// The channel lives in the ShowMenuChannelRef child, hence XmlIgnore. If that child is
        /// missing, the setter does nothing; otherwise it raises value, device and configuration
        /// change notifications in that order. The other four input channels below follow the same
        /// pattern.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [Print("Show menu channel")]
        public Channel ShowMenuChannel
        {
            get => getDirectBoxElement<ShowMenuChannelRef>()?.Channel;
            set
            {
                ShowMenuChannelRef showRef = getDirectBoxElement<ShowMenuChannelRef>();
                if (showRef != null)
                {
                    showRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Print("Hide menu channel")]
        public Channel HideMenuChannel
        {
            get => getDirectBoxElement<HideMenuChannelRef>()?.Channel;
            set
            {
                HideMenuChannelRef hideRef = getDirectBoxElement<HideMenuChannelRef>();
                if (hideRef != null)
                {
                    hideRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Print("Key up channel")]
        public Channel KeyUpChannel
        {
            get => getDirectBoxElement<KeyUpChannelRef>()?.Channel;
            set
            {
                KeyUpChannelRef upRef = getDirectBoxElement<KeyUpChannelRef>();
                if (upRef != null)
                {
                    upRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Print("Key down channel")]
        public Channel KeyDownChannel
        {
            get => getDirectBoxElement<KeyDownChannelRef>()?.Channel;
            set
            {
                KeyDownChannelRef downRef = getDirectBoxElement<KeyDownChannelRef>();
                if (downRef != null)
                {
                    downRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Print("Select channel")]
        public Channel SelectChannel
        {
            get => getDirectBoxElement<SelectChannelRef>()?.Channel;
            set
            {
                SelectChannelRef selectRef = getDirectBoxElement<SelectChannelRef>();
                if (selectRef != null)
                {
                    selectRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        /// <summary>
        /// Packs Level into the high 16 bits and the page's index within its parent into the low 16
        /// bits. Level 1 with index 3 gives 65539 and level 2 with index 0 gives 131072, so every
        /// shallower page sorts before any deeper one and siblings keep their order. This holds
        /// while parent indices stay below 65536.
        /// </summary>
        private static int Compare(MenuPage x, MenuPage y)
        {
            // sortiere erst nach Menü-Ebene, damit alle die 2. Ebene vor der 3. angelegt werden.
            int xSort = (x.Level << 16) | x.getParentIndex<MenuPage>();
            int ySort = (y.Level << 16) | y.getParentIndex<MenuPage>();

            return xSort.CompareTo(ySort);
        }

        /// <summary>
        /// Writes the Menu element with its input channels and one MenuPage element per page. Each
        /// page's items follow: subpages as "nav" jump entries, other elements through their own
        /// SerializeTo. onlyForChecksums is passed through to those elements.
        /// </summary>
        internal void SerializeTo(DLP dlp, IList<IConfigurationFileBuilder.LocationInfo> files, XmlWriter tw, bool onlyForChecksums)
        {
            List<MenuPage> pages = this.getBoxElementList<MenuPage>();
            // After sorting, every page's parent comes earlier in the list, so the parent
            // attribute refers to a page that has already been written.
            pages.Sort(Compare);

            tw.WriteStartElement("Menu");
            // Counts every page at every depth; dropping a MenuABS item later does not change this
            // count.
            tw.WriteAttributeString("num", pages.Count.ToString());

            // Each input channel is written only when it is set.
            ShowMenuChannel?.SerializeChannel(tw, "StartInput");
            HideMenuChannel?.SerializeChannel(tw, "EndInput");
            KeyUpChannel?.SerializeChannel(tw, "UpInput");
            KeyDownChannel?.SerializeChannel(tw, "DownInput");
            SelectChannel?.SerializeChannel(tw, "SelectInput");

            foreach (MenuPage element in pages)
            {
                int idx = pages.IndexOf(element);
                // A top-level page, whose parent is this Menu, gets parent 0, the same value as
                // the first page's own idx.
                int parentIdx = element.Parent is MenuPage ? pages.IndexOf((MenuPage)element.Parent) : 0;

                // Only MenuElement children are written as items; other child types are ignored.
                List<BoxElement> items = element.ChildElements.Where(x => x is MenuElement).ToList();

                // Only the first MenuABS of a page is checked. It is dropped, with a log message,
                // when it is not available for dlp or its CAN bus is disabled, and the num
                // attribute then counts the remaining items.
                MenuABS menuAbs = items.FirstOrDefault(x => x is MenuABS) as MenuABS;
                if (menuAbs != null)
                {
                    if (!MenuABS.IsAvailable(dlp) || menuAbs.GetConfiguredCANBus().IsDisabled)
                    {
                        items.Remove(menuAbs);
                        MessageModel.AddLogMessage(LogLevel.Message, AppResources.strSkippedMenuABS, this);
                    }
                }

                tw.WriteStartElement("MenuPage");
                tw.WriteAttributeString("idx", idx.ToString());
                tw.WriteAttributeString("num", items.Count.ToString());
                tw.WriteAttributeString("parent", parentIdx.ToString());
                tw.WriteAttributeString("title", element.Name);

                element.HyperlinkChannel?.SerializeChannel(tw, "LinkInput");

                foreach (BoxElement item in items)
                {
                    if (item is MenuPage page)
                    {
                        // A page that lists itself among its own children is not written as a jump
                        // entry.
                        if (page.Equals(element))
                        {
                            continue; // cyclic reference... skip :(
                        }

                        // A subpage becomes a "nav" element. Its idx is its position among its
                        // MenuElement siblings, and its jumpto value is the target page's idx in
                        // the sorted page list.
                        tw.WriteStartElement("MenuElement");
                        tw.WriteAttributeString("idx", page.getParentIndex<MenuElement>().ToString());
                        tw.WriteAttributeString("type", "nav");

                        tw.WriteStartElement("Var");
                        tw.WriteAttributeString("name", "text");
                        tw.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                        tw.WriteAttributeString("value", page.Name ?? String.Empty);
                        tw.WriteEndElement();

                        tw.WriteStartElement("Var");
                        tw.WriteAttributeString("name", "jumpto");
                        tw.WriteAttributeString("type", DisplayDataType.UINT16.ToString());
                        tw.WriteAttributeString("value", pages.IndexOf(page).ToString());
                        tw.WriteEndElement();

                        tw.WriteEndElement();
                    }
                    else if (item is MenuElement menuElement)
                    {
                        // All other menu elements write their own XML, given their index among
                        // their siblings.
                        menuElement.SerializeTo(files, tw, item.getParentIndex<MenuElement>(), onlyForChecksums);
                    }
                }
                tw.WriteEndElement();
            }
            tw.WriteEndElement();
        }

        /// <summary>
        /// Builds commands that make this menu's ChannelECUMenu children match the distinct
        /// non-empty trigger-event names. Missing channels are added, and each channel gets the
        /// calibration channel as BaseChannel and its position in the sorted names as A2LIndex.
        /// Unused channels are removed. When a list is passed in, it is pushed onto CmdStack as a
        /// CmdActionList for the duration and popped again before returning.
        /// </summary>
        internal List<ICmd> SynchronizeMenuTriggeredChannels(List<ICmd> commandList = null)
        {
            Device device = getParent<Device>();
            List<ICmd> commands = commandList ?? new List<ICmd>();
            if (commandList != null)
            {
                commands = commandList;
                CmdStack.add(new CmdActionList(commands, string.Empty));
            }

            // Collects the tool channels still in use; every other ChannelECUMenu child is removed
            // at the end.
            HashSet<ChannelECUMenu> menuChannels = new HashSet<ChannelECUMenu>();

            // With no parent device, container or calibration channel, no channel is created or
            // updated, and the cleanup loop then removes every existing tool channel.
            ChannelECU displayMenuChannel = device
                ?.getDirectBoxElement<CalibrationItemsContainer>()
                ?.ChildElements.find<ChannelECU>(strCfgMenuChannelName, false);

            if (displayMenuChannel != null)
            {
                // Items with the names "Lap", "Reset", "Lap" and "" give ["Lap", "Reset"].
                List<string> triggeredChannelNames = this.getBoxElementList<MenuItem>()
                    .Where(x => x.Function is MenuFunctionTriggerEvent && !string.IsNullOrEmpty(((MenuFunctionTriggerEvent)x.Function).Value))
                    .Select(x => ((MenuFunctionTriggerEvent)x.Function).Value).Distinct().ToList();

                // List<string>.Sort uses a culture-sensitive comparison. The A2L index follows
                // this order, so "Lap" gets 0 and "Reset" gets 1. Adding "Boost" makes it 0 and
                // shifts Lap to 1 and Reset to 2.
                triggeredChannelNames.Sort();

                uint a2lIndex = 0;

                foreach (string triggeredChannelName in triggeredChannelNames)
                {
                    // Looked up by name among this menu's children.
                    ChannelECUMenu triggeredChannel = mChildElements.find<ChannelECUMenu>(triggeredChannelName, false);
                    if (triggeredChannel == null)
                    {
                        // neuen Channel als Tool anlegen
                        triggeredChannel = new ChannelECUMenu();
                        triggeredChannel.Name = triggeredChannelName;

                        // The new channel is attached only through this CmdAddNode command in the
                        // list.
                        commands.Add(new CmdAddNode(this, triggeredChannel));
                    }

                    menuChannels.Add(triggeredChannel);

                    // aktualisiere ChannelMenu wenn nötig (undo/redo unterstützende Kommandos nutzen)
                    if (!Equals(triggeredChannel.BaseChannel, displayMenuChannel))
                    {
                        // Value-change commands are added only when the value really differs, and
                        // they keep the old value for undo.
                        commands.Add(new CmdValueChanged(triggeredChannel, nameof(ChannelECUMenu.BaseChannel), triggeredChannel.BaseChannel, displayMenuChannel));
                    }

                    if (triggeredChannel.A2LIndex != a2lIndex)
                    {
                        commands.Add(new CmdValueChanged(triggeredChannel, nameof(ChannelECUMenu.A2LIndex), triggeredChannel.A2LIndex, a2lIndex));
                    }

                    // ggf. überschüssige Verweise auf den BaseChanel
                    triggeredChannel.Init(displayMenuChannel, a2lIndex);
                    // The index advances once per distinct name, so indices run 0, 1, 2 and so on
                    // without gaps.
                    ++a2lIndex;
                }
            }

            foreach (BoxElement child in mChildElements)
            {
                ChannelECUMenu menuChannel = child as ChannelECUMenu;
                // entferne alle ChannelMenu (Tools), die nicht mehr benutzt werden
                if (menuChannel != null && !menuChannels.Contains(menuChannel))
                {
                    // Every ChannelECUMenu child that no current trigger-event name claims gets a
                    // remove command.
                    commands.Add(new CmdRemoveNode(menuChannel, this, false));
                }
            }

            if (commandList != null)
            {
                CmdStack.removeLastCommand(false);
            }

            return commands;
        }

        /// <summary>
        /// Returns the menu's tool channels. Unless includeInvisibleObjects is set, channels whose
        /// isObjectVisible is false are dropped by walking backwards, so RemoveAt does not skip the
        /// next entry.
        /// </summary>
        public List<BoxElement> GetAvailableMenuTriggeredChannels(bool includeInvisibleObjects)
        {
            List<ChannelECUMenu> menuChannels = this.getBoxElementList<ChannelECUMenu>();

            if (!includeInvisibleObjects)
            {
                for (int i = menuChannels.Count - 1; i >= 0; i--)
                {
                    BoxElement obj = menuChannels[i];
                    if (!obj.isObjectVisible())
                    {
                        menuChannels.RemoveAt(i);
                    }
                }
            }

            // List<T> is not covariant, so the list is converted to List<BoxElement> rather than
            // cast.
            return menuChannels.ConvertAll(x => (BoxElement)x);
        }

        /// <summary>
        /// Adds a VerbalValue entry for each page's hyperlink channel and each item's display
        /// channel. Only the first channel seen for a key is stored, channels without a verbal
        /// dictionary are skipped, and other MenuElement types contribute nothing.
        /// </summary>
        internal void UpdateVerbalsDict(IDictionary<string, DDUXMLDisplay.VerbalValue> verbalsDict)
        {
            foreach (MenuElement menuElement in this.getBoxElementList<MenuElement>())
            {
                Channel verbalChannel = null;

                switch (menuElement)
                {
                    case MenuPage page:
                        verbalChannel = page.HyperlinkChannel;
                        break;
                    case MenuItem menuItem:
                        verbalChannel = menuItem.ChannelToDisplay;
                        break;
                }

                if (verbalChannel != null)
                {
                    var verbalDict = verbalChannel.getVerbalDict();
                    string verbalKey = verbalChannel.GetVerbalDictionaryKey();

                    if (verbalDict != null && !verbalsDict.ContainsKey(verbalKey))
                    {
                        verbalsDict[verbalKey] = new DDUXMLDisplay.VerbalValue(verbalChannel.GetVerbalDictionaryDefaultValue(), verbalDict);
                    }
                }
            }
        }
    }
}
