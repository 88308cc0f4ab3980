/*
 * Shows a display element's pages as draggable tabs and keeps them in step with the model.
 * DisplayView builds the tabs in this order: display pages, all-page, LEDs, alarms, settings. Its
 * Update inserts, sorts or relabels tabs as child elements are added, replaced, changed or moved.
 * DisplayBaseTabControl orders tabs by each element's index in its parent and turns Delete and F2
 * on a display page into deleting and renaming it. DisplayViewCASM3 reuses the layout with its own
 * sheet type, zero padding and no LED or alarm tabs, and disposes itself on removals that concern
 * its element.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using App.Properties;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using ObmeTor.GuiLayer;

namespace RaceCon.GuiLayer.TabbedDocuments {
    /// <summary>
    /// This class derivates from DragableTabControl and also captures the keys Del and F2
    /// on display pages.
    /// </summary>
    internal sealed class DisplayBaseTabControl : DragableTabControl {

        /// <summary>
        /// Tab order follows the model: tabs are compared by the parent index of each sheet's
        /// element, and when either tab holds no BaseSheet the base comparison decides.
        /// </summary>
        public override int Compare(BaseTabPage x, BaseTabPage y) {
            // Compare the sheets which owns the boxelements
            var xSheet = x.GetSheet(true) as BaseSheet;
            if(xSheet != null) {
                var ySheet = y.GetSheet(true) as BaseSheet;
                if(ySheet != null) {
                    return xSheet.BoxElement.getParentIndex<BoxElement>().CompareTo(ySheet.BoxElement.getParentIndex<BoxElement>());
                }
            }
            return base.Compare(x, y);
        }

        /// <summary>
        /// Keys are handled only while the selected tab holds a sheet for a DisplayPage. Delete
        /// removes the page unless it is protected, and F2 starts renaming the tab; returning true
        /// consumes the key. Any other key, or a refused action, falls through to the base
        /// handling.
        /// </summary>
        protected override sealed bool ProcessCmdKey(ref Message msg, Keys keyData) {
            var selectedTabPage = this.SelectedTabPage as BaseTabPage;
            if(selectedTabPage != null) {
                var displaySheet = selectedTabPage.GetSheet(true) as BaseSheet;

                var displayPage = displaySheet?.BoxElement as DisplayPage;
                if(displayPage != null) {
                    switch(keyData) {
                    case Keys.Delete:
                        if(!displaySheet.BoxElement.IsProtected()) {
                            displaySheet.BoxElement.menuHandlerDelete(displaySheet, EventArgs.Empty);
                            return true;
                        }
                        break;
                    case Keys.F2:
                        if(StartTabRenaming()) {
                            return true;
                        }
                        break;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

    }

    internal class DisplayView : BaseView {
        internal protected DisplayBaseTabControl mTabCtrl;

        public override Control InitializeAndGetBaseControl() {

            base.InitializeAndGetBaseControl();
            UpdateCaption();

            mTabCtrl = new DisplayBaseTabControl();
            mTabCtrl.SuspendLayout();

            // if its a DDU10 use the activePageSet as starting point
            BoxElement parent = BoxElement;
            GroupDisplayDDU10 groupDisplayDDU10 = BoxElement as GroupDisplayDDU10;
            // For this group type the pages come from the active page set, or from the element
            // itself when none is set; the LED and alarm tabs still come from the element itself.
            if(groupDisplayDDU10 != null) {
                parent = groupDisplayDDU10.ActivePageSet ?? BoxElement;
            }
            // display the all pages sheet
            var allPage = parent.getDirectBoxElement<DisplayPageAll>();
            if(allPage != null) {
                AddAllPageSheet(0, allPage);
            }

            // add the alarm and led sheets
            AddAlarmAndLedSheet();

            // display the other pages sheets
            int position = 0;
            // Page tabs are inserted at 0, 1, 2 and so on, ahead of the tabs already present. With
            // two pages, an all-page and LEDs, the order goes from [All, LEDs] to [P1, All, LEDs]
            // to [P1, P2, All, LEDs], which is the layout that Update's position arithmetic relies
            // on.
            foreach(DisplayPage displayPage in parent.getDirectBoxElementList<DisplayPage>()) {

                BaseTabPage pageCtrl = new BaseTabPage(false, false, displayPage) {
                    Padding = new Padding(DefaultPadding),
                    Text = displayPage.Name
                };

                BaseSheet ctrlSheet = CreateCtrlSheet(this, displayPage, this.Toolbox);

                pageCtrl.Controls.Add(ctrlSheet);
                mTabCtrl.TabPages.Insert(position++, pageCtrl);
                // initBasics runs only after the sheet sits on its page and the page is in the tab
                // control.
                ctrlSheet.initBasics();
            }

            // display group specific settings
            var groupDisplay = BoxElement as GroupDisplay;
            if(groupDisplay != null) {
                FixedTabPage srlTabPage = new FixedTabPage(Resources.strSettings, Resources.Settings);
                BaseSheet displaySettingSheet;
                // Groups under a DDUS2Plus device get their own settings sheet, and all others use
                // the generic one; the settings tab is appended last.
                if(groupDisplay.getParent<DDUS2Plus>() == null) {
                    displaySettingSheet = new DisplaySettingsSheet(this, groupDisplay);
                }
                else {
                    displaySettingSheet = new DDUS2PlusDisplaySettingsSheet(this, groupDisplay);
                }
                srlTabPage.Controls.Add(displaySettingSheet);
                mTabCtrl.TabPages.Add(srlTabPage);
            }

            if(mTabCtrl.TabPages.Count > 0) {
                // Clearing first makes the first tab a fresh selection even if it was already
                // selected.
                mTabCtrl.SelectedTabPage = null;
                mTabCtrl.SelectedTabPage = mTabCtrl.TabPages[0];
            }
            mTabCtrl.ResumeLayout();
            return mTabCtrl;
        }

        public override Type[] GetSupportedTypes() {
            return new Type[0];
        }

        private protected virtual int DefaultPadding { get; } = 20;

        public override void Update(BoxElement element, BoxElementAction action) {
            switch(action) {
            case BoxElementAction.Add:
            case BoxElementAction.Replace:
                // Only direct children of the view's element change the tabs.
                if(object.Equals(element.Parent, BoxElement)) {
                    var position = -1;
                    BaseTabPage displayPageTab = null;

                    // insert a display page into the view
                    if(element is DisplayPage displayPage) {
                        // A new or replaced page gets a tab at its index among the DisplayPage
                        // children.
                        displayPageTab = new BaseTabPage(false, false, element) { Text = element.Name };
                        displayPageTab.Controls.Add(new DisplayCtrlSheetDDU8(this, displayPage, this.Toolbox));
                        position = element.getParentIndex<DisplayPage>();
                    }

                    // insert the all page after the new page was added if one exists and select this tab
                    var allPage = element as DisplayPageAll;
                    if(allPage != null) {
                        // With n display page tabs, the all-page goes at index n and the LED tab
                        // at n + 1, matching the order built at initialization; each inserted tab
                        // is then selected.
                        int pos = element.Parent.getDirectBoxElementList<DisplayPage>().Count;
                        AddAllPageSheet(pos, allPage);
                        mTabCtrl.SelectedTabPageIndex = pos;
                    }

                    // insert the LED sheet after the new all page was added if one exists
                    var ledRoot = element as LEDSource;
                    if(ledRoot != null) {
                        int pos = element.Parent.getDirectBoxElementList<DisplayPage>().Count + 1;
                        AddLedSheet(pos, ledRoot);
                        mTabCtrl.SelectedTabPageIndex = pos;
                    }

                    // insert the new display view
                    if(position == -1 || position > mTabCtrl.TabPages.Count) {
                        position = mTabCtrl.TabPages.Count;
                    }

                    if(displayPageTab != null) {
                        mTabCtrl.TabPages.Insert(position, displayPageTab);
                        mTabCtrl.SelectedTabPageIndex = position;
                        mTabCtrl.SortPages();
                    }
                }
                break;
            case BoxElementAction.PropertyChange:
            case BoxElementAction.Position:
                if(BoxElement.isChild(element)) {

                    //this str.. if we change the name from our displayPageAll, then also the name of our device should be changed
                    UpdateCaption();
                }
                break;
            case BoxElementAction.Move:
                if(element is DisplayPage && object.Equals(element.Parent, BoxElement)) {
                    mTabCtrl.SortPages();
                }
                break;
            }
            // After any action on a direct child, the tab images are refreshed.
            if(object.Equals(element.Parent, BoxElement)) {
                OnUpdateDirectChildImages(mTabCtrl);
            }
            base.Update(element, action);
        }

        /// <summary>
        /// Sheet factory for page and all-page tabs; DisplayViewCASM3 overrides it with its own
        /// sheet type.
        /// </summary>
        private protected virtual BaseSheet CreateCtrlSheet(BaseView view, DisplayPageBase page, Toolbox toolBox) {
            return new DisplayCtrlSheetDDU8(view, page, toolBox);
        }

        /// <summary>
        /// Returns the alarm sheet for a container; this implementation uses only the container
        /// argument.
        /// </summary>
        protected virtual BaseSheet CreateDisplayAlarmheetInstance(DisplayAlarmContainer displayAlarmContainer, Toolbox libraryToolBox, DisplayPageBase page) {
            return new DisplayAlarmsSheet(this, displayAlarmContainer);
        }

        protected void AddAllPageSheet(int position, DisplayPageAll allPage) {
            BaseTabPage allPageTab = new FixedTabPage(allPage.Name, allPage) {
                Padding = new Padding(DefaultPadding),
                Text = allPage.Name
            };

            BaseSheet ctrlSheet = CreateCtrlSheet(this, allPage, this.Toolbox);

            allPageTab.Controls.Add(ctrlSheet);
            mTabCtrl.TabPages.Insert(position, allPageTab);
            ctrlSheet.initBasics();
        }

        /// <summary>
        /// creates and add a ledSheet to the mTabCtrl
        /// </summary>
        /// <param name="position">the position in mTabCtrl</param>
        /// <param name="ledSource">the ledSource object</param>
        protected void AddLedSheet(int position, LEDSource ledSource) {
            // A null source, as when the element has no LEDSource child, adds nothing.
            if(ledSource != null) {
                BaseSheet ledSheet = new LEDSourceSheet(this, ledSource) {
                    Dock = DockStyle.Fill
                };
                var fixedTabPage = new FixedTabPage("LEDs", ledSource);
                fixedTabPage.Controls.Add(ledSheet);
                mTabCtrl.TabPages.Insert(position, fixedTabPage);
            }
        }

        /// <summary>
        /// Appends the LED tab and then the alarm tab, each only when the element has that child;
        /// this runs before the page tabs are inserted ahead of them.
        /// </summary>
        private protected virtual void AddAlarmAndLedSheet() {
            // add led sheet if one exists
            var ledRoot = BoxElement.getDirectBoxElement<LEDSource>();
            AddLedSheet(mTabCtrl.TabPages.Count, ledRoot);

            // add alarm sheet if one exists
            var alarmsContainer = BoxElement.getDirectBoxElement<DisplayAlarmContainer>();
            if(alarmsContainer != null) {
                BaseSheet alarmSheet = new DisplayAlarmsSheet(this, alarmsContainer);
                var fixedTabPage = new FixedTabPage("Alarms", alarmsContainer);
                fixedTabPage.Controls.Add(alarmSheet);
                mTabCtrl.TabPages.Add(fixedTabPage);
            }
        }

        private protected void UpdateCaption() {
            // Requires a Device ancestor. The caption joins the string forms of that device and of
            // the element, and the image is the device's small image.
            Device displayParent = BoxElement.getParent<Device>();
            Image = displayParent.getImageSmall2D();
            Caption = $"{displayParent} {BoxElement}";
        }
    }

    internal sealed class DisplayViewCASM3 : DisplayView {
        /// <summary>
        /// Tabs in this variant get no padding.
        /// </summary>
        private protected override int DefaultPadding { get; } = 0;

        public override void Update(BoxElement element, BoxElementAction action) {
            switch(action) {
            case BoxElementAction.Add:
            case BoxElementAction.Replace:
                if(object.Equals(element.Parent, BoxElement)) {
                    var position = -1;
                    BaseTabPage displayPageTab = null;
                    DisplayPage displayPage = element as DisplayPage;
                    if(displayPage != null) {
                        displayPageTab = new BaseTabPage(false, false, element) { Text = element.Name };
                        displayPageTab.Controls.Add(CreateCtrlSheet(this, displayPage, null));
                        position = element.getParentIndex<DisplayPage>();
                    }

                    // insert the new display view
                    if(position == -1) {
                        position = mTabCtrl.TabPages.Count;
                    }

                    if(displayPageTab != null) {
                        mTabCtrl.TabPages.Insert(position, displayPageTab);
                        mTabCtrl.SelectedTabPageIndex = position;
                    }
                }
                break;
            case BoxElementAction.Remove:
                // The view disposes itself and returns at once when isChild on its element returns
                // true for the removed element, or when that element itself is removed;
                // UpdateSheet is then skipped.
                if(this.BoxElement.isChild(element) ||
                   this.BoxElement.Equals(element)) {
                    this.Dispose();
                    return;
                }
                break;
            }
            // Calls UpdateSheet instead of base.Update, so DisplayView's caption, sort and image
            // handling does not run for this variant.
            this.UpdateSheet(element, action);
        }

        private protected override BaseSheet CreateCtrlSheet(BaseView view, DisplayPageBase page, Toolbox toolBox) {
            return new DisplayCtrlSheetCASM3(view, page, toolBox);
        }

        /// <summary>
        /// Empty override: this variant gets no LED or alarm tabs.
        /// </summary>
        private protected override void AddAlarmAndLedSheet() { }
    }
}
