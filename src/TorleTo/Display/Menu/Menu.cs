/*
 * Models the single display menu as a box element that owns five input-channel references and a
 * tree of menu pages and items. Its XML writer flattens the page tree into an indexed list, sorted
 * by level and parent index, so that page numbers, parent links and jump targets all point into
 * that one list. It also keeps one ChannelECUMenu child per distinct trigger-event channel name
 * used by the menu items. It does this by building undo commands (ICmd) rather than editing the
 * tree directly. Every add, remove or reorder of children, and every channel change, ends in
 * configurationChanged so that dependent configuration is refreshed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SollaTro.Interfaces;
using Common.Resources;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Resources;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System;
using System.Windows.Forms;
using TorleTo.Display.Menu.Functions;
using RaceCon.Model.CalibrationManagement;
using App.Properties;
using Common.Resources.GuiLayer;

namespace TorleTo.Display.Menu
{
    /// <summary>
    /// This object is the main container for the Menu
    /// The Menu element ist only allowed once the root in an ordinary display binary
    /// </summary>
    public sealed class Menu : BoxElement, IMenuAdaption
    {
        #region nested class

        /// <summary>
        /// Class helps to sort the MenuPageList
        /// uint16:  Level&Parent|Index
        ///     |      |   |__|
        ///     |Level----|   Parent + Index
        ///    MSB           LSB
        /// </summary>
        private class MenuPageComparer : IComparer<MenuPage>
        {
            /// <summary>
            /// Level goes into the upper 16 bits and the parent index into the lower bits, so level
            /// stays the primary key while the index is below 65536. Example: level 1, index 3
            /// gives 65539, and level 2, index 0 gives 131072, so every level-1 page sorts before
            /// every level-2 page.
            /// </summary>
            public int Compare(MenuPage x, MenuPage y)
            {
                return (x.Level << 16 | x.getParentIndex<MenuPage>()).CompareTo(y.Level << 16 | y.getParentIndex<MenuPage>());
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Creater a new device in box
        /// </summary>
        public Menu()
            : base() { ;}

        /// <summary>
        /// Creater a new device in box
        /// </summary>
        public Menu(string name)
            : this()
        {
            Name = name;
            // Creates the five channel reference children and a root page. The channel properties
            // below find these references with getDirectBoxElement, so without them the getters
            // return null and the setters do nothing.
            AddBoxElement(
                            new BoxElement[] {
                            new ShowMenuChannelRef(),
                            new HideMenuChannelRef(),
                            new KeyUpChannelRef(),
                            new KeyDownChannelRef(),
                            new SelectChannelRef(),
                            new MenuPage(Resources.strDisplayMenuName)
                            }, true, -1
                         );
        }
        #endregion

        #region IMenuAdaption implementation

        /// <summary>
        /// Appends commands to the caller's cmdList in place, one for each MenuItem returned by
        /// getBoxElementList whose trigger-event function names oldChannelName. Each command swaps
        /// that function for a new trigger event on newChannelName. The combined list is then
        /// handed to MenuElement.SynchronizeMenuTriggeredChannels.
        /// </summary>
        public List<ICmd> AdaptMenuFunctionTriggerEvents(string oldChannelName, string newChannelName, List<ICmd> cmdList)
        {
            string txtChangingAction = string.Format(Resources.strMenuFunctionTriggerEventChanged, newChannelName);
            
            // change/adapt old channels 
            foreach (MenuItem menuItem in getBoxElementList<MenuItem>())
            {
                MenuFunctionTriggerEvent triggerEventFunc = menuItem.Function as MenuFunctionTriggerEvent;
                // object.Equals compares by value and also accepts a null Value without throwing.
                if (triggerEventFunc != null
                    && object.Equals(triggerEventFunc.Value, oldChannelName))
                {
                    cmdList.Add(new CmdValueChanged(menuItem, "Function", menuItem.Function, new MenuFunctionTriggerEvent(newChannelName), txtChangingAction));
                }
            }
            // The count includes any commands the caller passed in, so a non-empty incoming list
            // still goes on to synchronization even when no item matched.
            if (cmdList.Count <= 0)
            {
                return new List<ICmd>();
            }

            return MenuElement.SynchronizeMenuTriggeredChannels(this, cmdList);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Return the sheetname in the software, not the box name
        /// </summary>
        /// <value></value>
        /// <returns>Returns the name of the sheet in the software</returns>
        public override string Name
        {
            get
            {
                return Resources.strDisplayMenuSheetName;
            }
            // Assignments are discarded; the getter returns the resource sheet name whatever was
            // set.
            set
            {
            }
        }

        /// <summary>
        /// Return the priority of sorting in the tree view
        /// </summary>
        /// <value></value>
        /// <returns>Returns the lower number of the new item in the tree</returns>
        public override int SortLevel
        {
            get
            {
                return 3290;
            }
        }


        /// <summary>
        /// Return the box element type
        /// </summary>
        /// <value></value>
        /// <returns>Returns the type of the used display type</returns>
        public override BoxElementType BoxElementType
        {
            get { return BoxElementType.Menu; }
        }

        /// <summary>
        /// Create the content menu
        /// </summary>
        /// <param name="ribbonView">the current ribbon page type</param>
        /// <returns>List of specific tool strip items</returns>
        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            // Adds only the Paste and Properties basic tasks on top of the base items.
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);
            return items;
        }

        /// <summary>
        /// Return the small image for the 2D view in object tree with dimension 16x16
        /// </summary>
        /// <returns>Returns the type specific image</returns>
        public override Image getImageSmall2D()
        {
            return Resources.menuItem_16x;
        }

        /// <summary>
        /// This method controls wether an object can be copied
        /// </summary>
        /// <returns>Returns if an object can be copied</returns>
        public override bool canCopy()
        {
            return false;
        }

        /// <summary>
        /// This method controls wether an object can be deleted
        /// </summary>
        /// <returns>Returns if an object can be deleted</returns>
        public override bool canDelete()
        {
            return false;
        }

        /// <summary>
        /// This methods controls if the name is editable
        /// </summary>
        /// <returns>Returns if name is editable</returns>
        public override bool isNameEditable()
        {
            return false;
        }

        /// <summary>
        /// returns the calibration sheet type
        /// </summary>
        /// <returns></returns>
        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        /// <summary>
        /// Eventhandler when a new boxelement is added
        /// </summary>
        /// <param name="elements">new element</param>
        /// <param name="isFromImport">true if the element comes from an import</param>
        public override void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            // The base handler runs first; configurationChanged then reports the structural
            // change. The remove and reorder handlers below follow the same order.
            base.addedBoxElement(elements, isFromImport);
            configurationChanged();

        }

        /// <summary>
        /// Eventhandler when a boxelement is removed
        /// </summary>
        /// <param name="elements">old element</param>
        public override void removedBoxElement(BoxElement[] elements)
        {
            base.removedBoxElement(elements);
            configurationChanged();
        }

        /// <summary>
        /// Eventhandler when a boxelement as the index changed
        /// </summary>
        /// <param name="elements">elements with changed index</param>
        public override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);
            configurationChanged();
        }


        /// <summary>    
        /// Return the current visibilty of the node
        /// </summary>    
        /// <returns>Returns the current visibility</returns>
        public override VisibilityType getVisibilityType()
        {
            VisibilityType visibility = base.getVisibilityType();
            // Any visibility other than None is narrowed to ProjectView.
            if (visibility == VisibilityType.None) { return VisibilityType.None; }
            return VisibilityType.ProjectView;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // When there are several direct MenuElement children, or none, they are wrapped in one
            // new root page so that the menu again has a single container.
            bool isRestoringNeeded = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // implements support for multiple Menu containers
            // It will be fixed here and restructured into a single container again
            List<MenuElement> myBE=getDirectBoxElementList<MenuElement>();
            // Zero also counts as a mismatch, so a menu with no direct elements gets an empty root
            // page. Example: three direct pages become the children of one new page.
            if (myBE.Count!=1) 
            {
                // restructure
                MenuPage base_mp = new MenuPage(Resources.strDisplayMenuName);
                // The elements are copied into the new page before the loop removes them from this
                // menu. The loop walks the separate myBE list, so removing entries from
                // ChildElements does not disturb it.
                base_mp.ChildElements.AddRange(myBE);
                // The page is created here rather than loaded, so it needs a fresh id.
                base_mp.Id = getNewId();
                foreach (var item in myBE)
                {
                    item.Parent = base_mp;
                    this.ChildElements.Remove(item);
                }
                this.ChildElements.Add(base_mp);
                base_mp.Parent = this;
                // Returns true whenever restructuring happened, whatever the base check returned.
                return true;
            }
            return isRestoringNeeded;
        }

        public override void recreateResources()
        {
            base.recreateResources();
            // Only a menu placed under a Device is synchronized. The null command list means
            // nothing is pushed onto CmdStack, and the returned commands are not used here.
            Device parentDevice = getParent<Device>();
            if (parentDevice != null)
            {
                SynchronizeMenuTriggeredChannels(parentDevice.getDirectBoxElement<CalibrationItemsContainer>(), null);
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// The value lives in the ShowMenuChannelRef child, and the property itself is excluded
        /// from XML. The getter returns null when the child is missing or its channel is not a
        /// Channel. The other four channel properties follow the same pattern.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [PrintAttribute("Show menu channel")]
        public Channel ShowMenuChannel
        {
            get
            {
                ShowMenuChannelRef showChannel = this.getDirectBoxElement<ShowMenuChannelRef>();
                return showChannel == null ? null : showChannel.Channel as Channel;
            }
            set
            {
                ShowMenuChannelRef showChannel = this.getDirectBoxElement<ShowMenuChannelRef>();
                if (showChannel != null)
                {
                    // After the channel is assigned, the element change, the device configuration
                    // change and the general configuration change are each signalled.
                    showChannel.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [PrintAttribute("Hide menu channel")]
        public Channel HideMenuChannel
        {
            get
            {
                HideMenuChannelRef hideChannel = this.getDirectBoxElement<HideMenuChannelRef>();
                return hideChannel == null ? null : hideChannel.Channel as Channel;
            }
            set
            {
                HideMenuChannelRef hideChannel = this.getDirectBoxElement<HideMenuChannelRef>();
                if (hideChannel != null)
                {
                    hideChannel.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [PrintAttribute("Key up channel")]
        public Channel KeyUpChannel
        {
            get
            {
                KeyUpChannelRef keyUpChannel = this.getDirectBoxElement<KeyUpChannelRef>();
                return keyUpChannel == null ? null : keyUpChannel.Channel as Channel;
            }
            set
            {
                KeyUpChannelRef keyUpChannel = this.getDirectBoxElement<KeyUpChannelRef>();
                if (keyUpChannel != null)
                {
                    keyUpChannel.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [PrintAttribute("Key down channel")]
        public Channel KeyDownChannel
        {
            get
            {
                KeyDownChannelRef keyDownChannel = this.getDirectBoxElement<KeyDownChannelRef>();
                return keyDownChannel == null ? null : keyDownChannel.Channel as Channel;
            }
            set
            {
                KeyDownChannelRef keyDownChannel = this.getDirectBoxElement<KeyDownChannelRef>();
                if (keyDownChannel != null)
                {
                    keyDownChannel.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [PrintAttribute("Select channel")]
        public Channel SelectChannel
        {
            get
            {
                SelectChannelRef selectChannel = this.getDirectBoxElement<SelectChannelRef>();
                return selectChannel == null ? null : selectChannel.Channel as Channel;
            }
            set
            {
                SelectChannelRef selectChannel = this.getDirectBoxElement<SelectChannelRef>();
                if (selectChannel != null)
                {
                    selectChannel.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged();
                    configurationChanged();
                }
            }
        }
        #endregion
        #region write XML methods

        /// <summary>
        /// This function serializes the menu element in XML format just as it should be displayed on the HMI.
        /// NOTE: It writes the menu in its way: if not compiled with DR, use packMenu before calling this function!
        /// </summary>
        /// <param name="xmlTextWriter">The current XmlTextWriter</param>
        /// <param name="index">The index of this object.
        ///                     This is the select channel if the key events are enabled.</param>        
        public void SerializeTo(XmlTextWriter xmlTextWriter, int index)
        {
            // Collects every MenuPage and sorts it with MenuPageComparer. A page's position in
            // this sorted list is the number written as idx, parent and jumpto below.
            List<MenuPage> mpl = getBoxElementList<MenuPage>();
            mpl.Sort(new MenuPageComparer());
            xmlTextWriter.WriteStartElement("Menu");
            // num holds the total page count.
            xmlTextWriter.WriteAttributeString("num", mpl.Count.ToString());

            // display the Input/Output variables
            if(ShowMenuChannel != null)
            {
                ShowMenuChannel.SerializeChannel(xmlTextWriter, "StartInput");
            }
            if(HideMenuChannel != null)
            {
                HideMenuChannel.SerializeChannel(xmlTextWriter, "EndInput");
            }
            if(KeyUpChannel != null)
            {
                KeyUpChannel.SerializeChannel(xmlTextWriter, "UpInput");
            }
            if (KeyDownChannel != null)
            {
                KeyDownChannel.SerializeChannel(xmlTextWriter, "DownInput");
            }
            if (SelectChannel != null) 
            {
                SelectChannel.SerializeChannel(xmlTextWriter, "SelectInput");
            }

            foreach (MenuPage mp in mpl)
            {
                // Combines the direct MenuPage count minus one with the direct MenuItem count. The
                // minus one matches the self-skip in the loop below. Example: a direct page list
                // of 3 and 2 items gives num 4.
                int size = (mp.getDirectBoxElementList<MenuPage>().Count - 1) + mp.getDirectBoxElementList<MenuItem>().Count;
                int idx = mpl.IndexOf(mp);
                // A page whose parent is another page gets that parent's sorted position; a page
                // whose parent is not a MenuPage gets 0.
                int parent = (mp.Parent is MenuPage) ? mpl.IndexOf(mp.Parent as MenuPage) : 0;

                xmlTextWriter.WriteStartElement("MenuPage");
                xmlTextWriter.WriteAttributeString("idx", idx.ToString());
                xmlTextWriter.WriteAttributeString("num", size.ToString());
                xmlTextWriter.WriteAttributeString("parent", parent.ToString());
                xmlTextWriter.WriteAttributeString("title", mp.Name);

                // display the Input/Output variables of one page
                if(mp.HyperlinkChannel != null)  
                {
                    mp.HyperlinkChannel.SerializeChannel(xmlTextWriter, "LinkInput");
                }

                // Sub-pages become nav elements that carry a text and a jumpto value. Every other
                // element must implement IDisplayXmlWriter and writes itself.
                foreach (MenuElement me in mp.getDirectBoxElementList<MenuElement>())
                {
                    if (me is MenuPage)
                    {
                        if (!me.Equals(mp))
                        {
                            xmlTextWriter.WriteStartElement("MenuElement");
                            // idx here is the element's position among its parent's MenuElements,
                            // while jumpto below is the target's position in the global sorted
                            // page list.
                            xmlTextWriter.WriteAttributeString("idx", me.getParentIndex<MenuElement>().ToString());
                            xmlTextWriter.WriteAttributeString("type", "nav");

                            xmlTextWriter.WriteStartElement("Var");
                            xmlTextWriter.WriteAttributeString("name", "text");
                            xmlTextWriter.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                            // A null page name is written as an empty string.
                            xmlTextWriter.WriteAttributeString("value", me.Name ?? string.Empty);
                            xmlTextWriter.WriteEndElement();

                            xmlTextWriter.WriteStartElement("Var");
                            xmlTextWriter.WriteAttributeString("name", "jumpto");
                            xmlTextWriter.WriteAttributeString("type", DisplayDataType.UINT16.ToString());
                            xmlTextWriter.WriteAttributeString("value", mpl.IndexOf((MenuPage)me).ToString());
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndElement();
                        }
                    }
                    else
                    {
                        (me as IDisplayXmlWriter).SerializeTo(xmlTextWriter, me.getParentIndex<MenuElement>());
                    }
                }
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }
        #endregion

        #region functions

        /// <summary>
        /// Rebuilds the ChannelECUMenu children from the menu items' trigger-event names. A null
        /// container gives an empty list. When commanmdList is given, it becomes the output list
        /// and is pushed onto CmdStack as one action while this method runs; it is taken off again
        /// at the end. If that push throws, the last command is removed and an empty list is
        /// returned.
        /// </summary>
        public List<ICmd> SynchronizeMenuTriggeredChannels(CalibrationItemsContainer calContainer, List<ICmd> commanmdList)
        {
            List<ICmd> cmdList = new List<ICmd>();

            if (calContainer == null) { return cmdList; }

            try
            {
                if (commanmdList != null)
                {
                    cmdList = commanmdList;
                    CmdStack.add(new CmdActionList(cmdList.ToArray(), Resources.strMenuNormalizeCommandStack), true);
                }
            }
            catch
            {
                CmdStack.removeLastCommand(true);
                return new List<ICmd>();
            }

            // Looks up the base ECU channel whose name is taken from settings. When it is missing,
            // no channel is kept and the removal pass below queues every ChannelECUMenu child.
            ChannelECU menuChannel = calContainer.ChildElements.find<ChannelECU>(Common.Properties.Settings.Default.strCfgMenuChannelName, false);
            List<MenuItem> menuItems = this.getBoxElementList<MenuItem>();
            HashSet<ChannelECUMenu> usedMenuTriggeredChannels = new HashSet<ChannelECUMenu>();

            // adapt existing MenuChannels
            if (menuChannel != null)
            {

                // Sort Channel names.
                List<string> sortedChannelNames = new List<string>();
                foreach (MenuItem menuItem in menuItems)
                {
                    MenuFunctionTriggerEvent triggerEventFunc = menuItem.Function as MenuFunctionTriggerEvent;
                    // Skips items without a trigger-event function or with an empty value, and
                    // skips names already collected, so each name appears once. Example: "b", "a",
                    // "b" and "" give the sorted list ["a", "b"].
                    if (string.IsNullOrEmpty(triggerEventFunc?.Value) || sortedChannelNames.Contains(triggerEventFunc.Value))
                    {
                        continue;
                    }

                    sortedChannelNames.Add(triggerEventFunc.Value);
                }
                sortedChannelNames.Sort();

                uint currentIndex = 0;
                foreach (string sortedName in sortedChannelNames)
                {
                    // Only this menu's direct children are searched. A name with no match gets a
                    // new ChannelECUMenu, which is added through a queued CmdAddNode.
                    ChannelECUMenu channelEcuMenu = mChildElements.find<ChannelECUMenu>(sortedName, false);
                    if (channelEcuMenu == null)
                    {
                        channelEcuMenu = new ChannelECUMenu();
                        channelEcuMenu.Name = sortedName;
                        cmdList.Add(new CmdAddNode(this, channelEcuMenu));
                    }

                    usedMenuTriggeredChannels.Add(channelEcuMenu);

                    // Commands are queued only for values that differ, so an already consistent
                    // channel adds nothing to the list.
                    if (!object.Equals(channelEcuMenu.BaseChannel, menuChannel))
                    {
                        cmdList.Add(new CmdValueChanged(channelEcuMenu, "BaseChannel", channelEcuMenu.BaseChannel, menuChannel));
                    }
                    // currentIndex follows alphabetical order. In the example above, "a" gets
                    // A2LIndex 0 and "b" gets 1.
                    if (channelEcuMenu.A2LIndex != currentIndex)
                    {
                        cmdList.Add(new CmdValueChanged(channelEcuMenu, "A2LIndex", channelEcuMenu.A2LIndex, currentIndex));
                    }

                    // Init is called directly with the target base channel and index, in addition
                    // to the queued commands.
                    channelEcuMenu.Init(menuChannel, currentIndex);

                    currentIndex++;
                }
            }

            // remove unused channel
            List<BoxElement> notUsedMenuTriggeredChannels = new List<BoxElement>();
            // Any direct ChannelECUMenu child not reached in the loop above is queued for removal.
            foreach (BoxElement curElement in mChildElements)
            {
                ChannelECUMenu channelEcuMenu = curElement as ChannelECUMenu;
                if (channelEcuMenu != null && !usedMenuTriggeredChannels.Contains(channelEcuMenu))
                {
                    notUsedMenuTriggeredChannels.Add(channelEcuMenu);
                }
            }
            if (notUsedMenuTriggeredChannels.Count > 0)
            {
                foreach (BoxElement curElement in notUsedMenuTriggeredChannels)
                {
                    cmdList.Add(new CmdRemoveNode(curElement, this, false));
                }
            }

            if (commanmdList != null)
            {
                // Removes the entry pushed at the start, so only the caller decides what ends up
                // on the stack.
                CmdStack.removeLastCommand(false);
            }

            // When a caller list was given, this is the same instance, now extended.
            return cmdList;
        }

        /// <summary>
        /// Returns a new List&lt;BoxElement&gt; of the ChannelECUMenu elements, dropping invisible
        /// ones unless they are requested.
        /// </summary>
        public List<BoxElement> GetAvailableMenuTriggeredChannels(bool includeInvisibleObjects)
        {
            List<ChannelECUMenu> menuTriggerEventChannels = getBoxElementList<ChannelECUMenu>();

            if (!includeInvisibleObjects)
            {
                // The loop runs backwards so that RemoveAt does not shift elements that are still
                // to be checked.
                for (int index = menuTriggerEventChannels.Count - 1; index >= 0; index--)
                {
                   BoxElement curElement = menuTriggerEventChannels[index];                  
                    if(!curElement.isObjectVisible())
                    {
                        menuTriggerEventChannels.RemoveAt(index);
                    }
                }
            }

                return menuTriggerEventChannels.ConvertAll<BoxElement>(x => x);
        }

        #endregion
    }
}
