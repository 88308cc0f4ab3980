/*
 * Base for the pages and items of a display menu tree, holding the move, copy, delete and
 * context-menu rules they share. An element for which IsProtected(false) is true cannot be moved,
 * copied or deleted, and its add-page and add-item menu entries are disabled. The add commands
 * build a new page or item and name it through GetValidName under the parent chosen by
 * GetNewMenuElementParent. They then push an add-node command onto the command stack. Deleting a
 * menu element also runs the owning Menu's menu-triggered channel synchronization.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TorleTo.Display.Menu;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Displays;
using RaceCon.Model.Displays.Direktanzeige;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using CmdAdd = RaceCon.Model.CmdAddNode;

using System;
using System.Xml.Serialization;
using RaceCon.GuiLayer;

namespace TorleTo.Display.Menu
{
    public abstract class MenuElement : BoxElement, IImportElement
    {
        public abstract int Level { get; }

        public abstract T Accept<T>(IImportVisitor<T> visitor);

        /// <summary>
        /// Finds the Device above the menu and passes its direct CalibrationItemsContainer, with
        /// the command list, to the menu's own overload. Returns that overload's result.
        /// </summary>
        public static List<ICmd> SynchronizeMenuTriggeredChannels(Display.Menu.Menu menu, List<ICmd> commandList)
        {
            var deviceElement = menu.getParent<Device>();
            return menu.SynchronizeMenuTriggeredChannels(
                deviceElement.getDirectBoxElement<CalibrationItemsContainer>(),
                commandList);
        }

        protected override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;

        protected override char NameDelimiter => ' ';

        public override bool canMoveUp()
        {
            // Index 0 is already first among the MenuElement siblings, so only elements after it
            // can move up.
            return !IsProtected(false) && getParentIndex<MenuElement>() > 0;
        }
        public override bool canMoveDown()
        {
            if (IsProtected(false))
                return false;
            // Under a MenuPage the last two positions cannot move down. Example: a page has 4
            // MenuElement children at indices 0 to 3, so the limit is 4 - 2 = 2 and only indices 0
            // and 1 pass. Under any other parent with 4 children, indices 0 to 2 pass.
            return getParentIndex<MenuElement>() < Parent.getDirectBoxElementList<MenuElement>().Count - (Parent is MenuPage ? 2 : 1);
        }
        public override bool canCopy()
        {
            return !IsProtected(false);
        }
        public override bool canDelete()
        {
            return !IsProtected(false);
        }

        [CoverageExclude]
        public override List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var cmItems = base.getCMItems(ribbonView);

            // The standard entries are added first. The separator and the two add entries are then
            // each inserted at index 0, so the top of the menu reads add page, add item,
            // separator.
            getBasicCMItems((BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties | BasicBoxElementTasks.MoveUpDown), cmItems);

            cmItems.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            var addMenuPageItem = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strAddMenuPage, App.Properties.Resources.addMenuItem, AddMenuPageClick);
            var addMenuItemItem = new System.Windows.Forms.ToolStripMenuItem(App.Properties.Resources.strAddMenuItem, App.Properties.Resources.addSubMenuItem, AddMenuItemClick)
            {
                Enabled = !IsProtected(false)
            };
            addMenuPageItem.Enabled = !IsProtected(false);
            cmItems.Insert(0, addMenuItemItem);
            cmItems.Insert(0, addMenuPageItem);
            return cmItems;
        }

        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElement.BoxElementList selectedElements)
        {
            base.addCommandsOnDelete(commandList, selectedElements);
            // Runs after the base has added its delete commands, handing that list to the menu
            // synchronization.
            commandList = SynchronizeMenuTriggeredChannels(getParent<Display.Menu.Menu>(), commandList);
        }

        private void AddMenuPageClick(object sender, EventArgs e)
        {
            AddNewMenuElement(new MenuPage(string.Empty),
                              App.Properties.Resources.strDisplayMenuPageDefaultName);
        }
        private void AddMenuItemClick(object sender, EventArgs e)
        {
            AddNewMenuElement(new MenuItem(string.Empty, new Functions.MenuFunctionLabel(App.Properties.Resources.strFunctionLabelDefaultValue)),
                              App.Properties.Resources.strDisplayMenuItemDefaultName);
        }

        private void AddNewMenuElement(MenuElement newMenuElement, string desiredName)
        {
            var newElementParent = GetNewMenuElementParent();
            // No add command is pushed when GetNewMenuElementParent returns null.
            if (newElementParent != null)
            {
                newMenuElement.Name = newMenuElement.GetValidName(desiredName, newElementParent);
                CmdStack.add(new CmdAddNode(newElementParent, newMenuElement), true);
            }
        }

        /// <summary>
        /// By default a new element becomes a child of this element. MenuItem overrides this to
        /// return its page instead.
        /// </summary>
        protected virtual BoxElement GetNewMenuElementParent()
        {
            return this;
        }
    }
}
