/*
 * Lists the DisplayStyle children of a GroupDisplayDDU10 inside a popup and lets the user switch
 * to, delete or add them. UpdateOnPopup rebuilds one StyleItemControl per style and subscribes to
 * its events. Each handler first closes the owning popup, whose container must be this control's
 * parent. Switching sets the group's ActivePageSetName and selects a page of the chosen set, and
 * adding ends by switching to the new set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Common;
using RaceCon.GuiLayer;

namespace DisplayCtrl.GuiLayer.UserControls.Style
{
    public sealed partial class StyleNavigation : UserControl
    {
        /// <summary>The form the main window's designer creates.</summary>
        public StyleNavigation() : this(null)
        {
        }

        /// <summary>
        /// The group may be null here, and it must be set, directly or through GroupDisplay, before
        /// UpdateOnPopup runs, since that method dereferences it.
        /// </summary>
        public StyleNavigation(GroupDisplayDDU10 _groupDisplay) : base()
        {
            this.groupDisplay = _groupDisplay;
            this.InitializeComponent();
        }

        internal GroupDisplayDDU10 GroupDisplay
        {
            get => this.groupDisplay;
            set => this.groupDisplay = value;
        }

        internal void UpdateOnPopup()
        {
            // ToList takes a snapshot because disposing a child removes it from the collection
            // being walked.
            foreach (Control item in flpStyleNavigation.Controls.Cast<Control>().ToList())
            {
                item.Dispose();
            }
            flpStyleNavigation.Controls.Clear();

            DisplayStyle activePageSet = this.groupDisplay.GetActivePageSet() as DisplayStyle;
            List<DisplayStyle> list = this.groupDisplay.getDirectBoxElementList<DisplayStyle>();
            foreach (DisplayStyle style in list)
            {
                // An item starts checked when its name equals the active page set's name.
                var newStyleItemControl = new StyleItemControl(style, activePageSet.Name.Equals(style.Name)) { MinimumSize = new Size(100, 40), Dock = DockStyle.Top };
                newStyleItemControl.StyleCheckedChangedEvent += this.StyleCheckedChangedEvent;
                newStyleItemControl.StyleDeleteEvent += this.StyleDeleteEvent;
                flpStyleNavigation.Controls.Add(newStyleItemControl);
            }
            // Adding is allowed only for an unprotected group that is below the style limit; with
            // a limit of 5 and 5 styles, the button is disabled.
            buttAddStyle.Enabled = !this.groupDisplay.IsProtected(false) && list.Count < RcSettings.Default.MaxAllowedStyleItems;
        }

        void StyleDeleteEvent(object sender, EventArgs e)
        {
            StyleItemControl ctrl = sender as StyleItemControl;
            if (ctrl != null)
            {
                (((DevExpress.XtraEditors.PopupContainerControl)this.Parent).OwnerEdit as DevExpress.XtraEditors.PopupBaseEdit)?.ClosePopup();

                if (ctrl.Style.canDelete())
                {
                    // The handlers are detached and the style is made the sole selection before
                    // its own delete handler runs; a style that fails canDelete keeps its item as
                    // it is.
                    ctrl.StyleCheckedChangedEvent -= this.StyleCheckedChangedEvent;
                    ctrl.StyleDeleteEvent -= this.StyleDeleteEvent;
                    SelectionController.SelectedElements = new BoxElementSet(ctrl.Style);
                    ctrl.Style.menuHandlerDelete(this, EventArgs.Empty);
                }
            }
        }

        void StyleCheckedChangedEvent(object sender, EventArgs e)
        {
            (((DevExpress.XtraEditors.PopupContainerControl)this.Parent).OwnerEdit as DevExpress.XtraEditors.PopupBaseEdit)?.ClosePopup();
            StyleItemControl ctrl = sender as StyleItemControl;
            if (ctrl != null)
            {
                this.SwitchToPageSet(ctrl.Style.Name);
            }
        }

        void SwitchToPageSet(string name)
        {
            DisplayStyle activePageSet = this.groupDisplay.GetActivePageSet() as DisplayStyle;
            // If the set is already active, nothing changes, not even the selected element.
            if (Object.Equals(activePageSet.Name, name)) return;

            this.groupDisplay.ActivePageSetName = name;
            DisplayStyle pageSet = this.groupDisplay.ChildElements.find<DisplayStyle>(name, false);
            // Selects a direct DisplayPage of the set, but only if the set is found and has one.
            DisplayPage page = pageSet?.getDirectBoxElement<DisplayPage>();
            if (page != null)
            {
                this.groupDisplay.selectedBoxElement(this, page);
            }
        }

        void ShowDlgOfAddStyleEventHandler(object sender, EventArgs e)
        {
            (((DevExpress.XtraEditors.PopupContainerControl)this.Parent).OwnerEdit as DevExpress.XtraEditors.PopupBaseEdit)?.ClosePopup();

            var newName = string.Empty;
            DisplayStyle newStyle = null;
            using (var form = new FrmAddEditStyle(this.groupDisplay, App.Properties.Resources.strPageSetAddNewPageSetTitle, App.Properties.Resources.strPageSetAddNewPageSetDescription))
            {
                var result = form.ShowDialog(TaskDialog.MainFormHandle);
                // Cancelling leaves everything as it was, including the active page set.
                if (result != DialogResult.OK)
                {
                    return;
                }
                newName = form.StyleName;
                newStyle = form.StyleTemplate;
            }

            // Without a template, an empty DisplayStyle is added through a CmdAddNode command.
            if (null == newStyle)
            {
                CmdStack.add(new CmdAddNode(this.groupDisplay, new DisplayStyle((Platform)this.groupDisplay.Parent, newName), string.Format(App.Properties.Resources.strPageSetAddedNewPageSet, newName)), true);
            }
            else
            {
                // With a template, every element is prepared for copying, wrapped in ClipboardData
                // and pasted into the group, and the callback renames the first pasted element to
                // the chosen name.
                foreach (BoxElement element in newStyle.getBoxElementList<BoxElement>())
                {
                    element.BeforeCopySingleExecute();
                }
                List<BoxElement> pasteDataElements = new ClipboardData(new List<BoxElement>() { newStyle }).getBoxElementList();
                this.groupDisplay.PasteClipboardData(false, pasteDataElements, (List<BoxElement> styles) =>
                {
                    styles[0].Name = newName;
                });
            }

            this.SwitchToPageSet(newName);
        }
    }
}
