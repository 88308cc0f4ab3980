using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.Model
{
    /// <summary>
    ///     Base class of menu elements
    /// </summary>
    public abstract class MenuElement : BoxElement, IImportElement
    {
        private string name; // value member

        #region Private members

        /// <summary>
        ///     Handler for add menu page event
        /// </summary>
        private void AddMenuPageClick(object sender, EventArgs e)
        {
            // An empty name is passed first; AddNewMenuElement assigns a unique name based on the
            // desired name before the node is added.
            AddNewMenuElement(new MenuPage(string.Empty), App.Properties.Resources.strMenuPageName);
        }


        /// <summary>
        ///     Handler for add menu item event
        /// </summary>
        private void AddMenuItemClick(object sender, EventArgs e)
        {
            AddNewMenuElement(new MenuItem(string.Empty, new MenuFunctionLabel(App.Properties.Resources.strMnuFncDefault)),
                App.Properties.Resources.strMnuItemName);
        }

        private void AddNewMenuElement(MenuElement newMenuElement, string desiredName)
        {
            // Subclasses override this so that adding from an item or an ABS menu puts the new
            // element into the enclosing page instead. A null parent makes the add a silent no-op.
            var element = GetNewMenuElementParent();

            if (element != null)
            {
                // Uniqueness is checked within the target parent, not within this element, so the
                // name is valid where the element will actually live.
                newMenuElement.Name = newMenuElement.GetValidName(desiredName, element);
                CmdStack.add(new CmdAddNode(element, newMenuElement));
            }
        }


        /// <summary>
        ///     Gets parent element for newly added menu element
        /// </summary>
        /// <returns>New parent element of menu element</returns>
        private protected virtual BoxElement GetNewMenuElementParent()
        {
            return this;
        }

        #endregion

        public static List<ICmd> SynchronizeMenuTriggeredChannels(Menu menu, List<ICmd> commandList)
        {
            return menu.SynchronizeMenuTriggeredChannels(commandList);
        }

        #region Constructors

        protected internal MenuElement()
        {
        }

        protected internal MenuElement(string name)
        {
            this.name = name;
        }

        #endregion

        #region general

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        #endregion

        #region context menu

        /// <summary>
        ///     Handles editor events of menu elements: expand node
        /// </summary>
        /// <param name="testHidden">Indicates whether to test if element is hidden (via config param)</param>
        /// <returns>Indicator whether there is something to load in respective editor</returns>
        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        /// <summary>
        ///     Handles operations needed after new tree nodes are added: add node to edit control
        /// </summary>
        /// <param name="elements">Collection of elements already added</param>
        /// <param name="isFromImport"></param>
        public sealed override void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            base.addedBoxElement(elements, isFromImport);

            configurationChanged();
        }

        /// <summary>
        ///     Handles operations needed after removed tree nodes are removed: removes node from edit control
        /// </summary>
        /// <param name="elements">Collection of elements already removed</param>
        public sealed override void removedBoxElement(BoxElement[] elements)
        {
            base.removedBoxElement(elements);

            configurationChanged();
        }


        /// <summary>
        ///     Handles operations needed after new tree node index has been changed: change node index in edit control
        /// </summary>
        /// <param name="elements">Collection of elements already moved</param>
        public sealed override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);

            configurationChanged();
        }

        protected override NameUniqueType NameUniqueType
        {
            // Names only need to be unique among siblings of the same type under one parent.
            get { return NameUniqueType.OwnChildLevelThisType; }
        }

        /// <summary>
        /// The space is the separator used when a numeric suffix is appended to make a name unique.
        /// </summary>
        protected sealed override char NameDelimiter => ' ';

        public override bool canMoveUp()
        {
            return !IsProtected() && getParentIndex<MenuElement>() > 0;
        }

        public override bool canMoveDown()
        {
            return !IsProtected() &&
                   getParentIndex<MenuElement>() < Parent.getDirectBoxElementList<MenuElement>().Count - ( Parent is MenuPage ? 2 : 1);
        }

        public override bool canCopy()
        {
            return !IsProtected();
        }

        public override bool canDelete()
        {
            return !IsProtected();
        }

        /// <summary>
        ///     Gets context menu items of this element
        /// </summary>
        /// <param name="ribbonView">The ribbon view</param>
        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete |
                            BasicBoxElementTasks.CutAndCopy |
                            BasicBoxElementTasks.Paste |
                            BasicBoxElementTasks.Properties |
                            BasicBoxElementTasks.MoveUpDown, items);

            // Each Insert(0, ...) puts its item before the earlier ones, so the final order is:
            // Add page, Add item, separator, then the base items.
            items.Insert(0, new ToolStripSeparator());

            var isProtected = IsProtected();
            items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strAddMenuItem,
                App.Properties.Resources.menuItemAdd_16x, AddMenuItemClick) { Enabled = !isProtected });

            items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strAddMenuPage,
                App.Properties.Resources.menuPageAdd_16x, AddMenuPageClick) { Enabled = !isProtected });

            return items;
        }

        #endregion

        #region on change / on event


        /// <summary>
        ///     On delete commands assemble removing of bindings from Transformation Triggers.
        /// </summary>
        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
        {
            base.addCommandsOnDelete(commandList, selectedElements);

            // Reassigning the parameter has no effect on the caller; only changes the method makes
            // to the passed list itself are seen.
            commandList = SynchronizeMenuTriggeredChannels(getParent<Menu>(), commandList);
        }

        #endregion

        #region properties

        /// <summary>
        ///     Gets and sets Name
        /// </summary>
        public sealed override string Name
        {
            get => name;
            set
            {
                // The new value is stored even during deserialization; only the change
                // notifications are skipped then, or when the value is equal.
                var isChanged = name != value;

                name = value;

                if (IsDeserializing || !isChanged)
                    return;

                changedBoxElementName(new[] { this });
                deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
                configurationChanged();
            }
        }

        /// <summary>
        ///     Returns true, if this element has no parent element.
        /// </summary>
        /// <returns>True, if this is the root element</returns>
        public bool IsRootElement => Parent is Menu;

        /// <summary>
        ///     The hierarchy level of this menu item.
        /// </summary>
        public int Level => (Parent as MenuPage)?.Level + 1 ?? 0;

        #endregion

        public abstract T Accept<T>(IImportVisitor<T> visitor);

        /// <summary>
        /// Menu elements write nothing by default; only subclasses that produce device output
        /// override this.
        /// </summary>
        internal virtual void SerializeTo(IList<IConfigurationFileBuilder.LocationInfo> files, System.Xml.XmlWriter tw,
            int index, bool onlyForChecksum)
        {
        }
    }
}
