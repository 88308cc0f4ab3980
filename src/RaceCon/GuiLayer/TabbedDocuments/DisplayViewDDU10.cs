/*
 * Shows a DDU10 display device as a tab control inside a DDU10DisplayHost. The tabs are one per
 * display page of the active page set, then an all-pages sheet, an alarm sheet and a UIM menu
 * sheet. InitializeAndGetBaseControl creates or resets the host from the device's gapp directory
 * and builds the tabs. Update routes model change notifications to page inserts, re-sorts, full
 * rebuilds or disposal of the view. A rebuild removes and disposes the tab control and reruns
 * initialization while the host's drawing and layout are suspended.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using Menu = RaceCon.Model.Menu;
using ObmeTor.GuiLayer;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    internal sealed class DisplayViewDDU10 : DisplayView
    {
        private const string DisplayTemplateFile = "display.gapp";

        /// <summary>
        /// The page set the current tabs were built from; it is compared with the model's active
        /// page set to detect when the tabs must be rebuilt.
        /// </summary>
        private DisplayStyle ActivePageSet;

        private DDU10DisplayHost DisplayHost;

        /// <summary>
        /// Shared by all instances, so activating one view can first call SafeLayout on the host of
        /// the previously active one.
        /// </summary>
        private static DDU10DisplayHost LastActiveHost;

        private protected override int DefaultPadding => 0;

        /// <summary>
        /// Throws InvalidCastException if the box element is not a GroupDisplayDDU10.
        /// </summary>
        private GroupDisplayDDU10 Display => (GroupDisplayDDU10)base.BoxElement;

        public override Control InitializeAndGetBaseControl()
        {
            IDeviceGappSource deviceGappSource = (IDeviceGappSource)base.BoxElement.getDevice();
            string gappDirectory = deviceGappSource?.GappDirectorySource;
            try
            {
                // Builds only when the device has a toolbox and its gapp directory exists;
                // otherwise control falls through to the error log entry and null is returned.
                if (deviceGappSource.GetToolbox() != null && !string.IsNullOrEmpty(gappDirectory) && Directory.Exists(gappDirectory))
                {
                    // The host is created once and then reused, so a rebuild after a page set
                    // switch only resets it.
                    if (DisplayHost == null)
                    {
                        string templateFile = Path.Combine(gappDirectory, "display.gapp");
                        DisplayHost = new DDU10DisplayHost(deviceGappSource, templateFile);
                    }
                    else
                    {
                        DisplayHost.Reset();
                    }
                    // Captured before the base builds the tabs, because the sheet-adding methods
                    // read ActivePageSet.
                    ActivePageSet = Display.ActivePageSet as DisplayStyle;
                    base.InitializeAndGetBaseControl();
                    // Hands the freshly built tab control to the host, and the host, not the tab
                    // control, becomes the view's control.
                    DisplayHost.CreateTabCtrl(mTabCtrl);
                    return DisplayHost;
                }
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(typeof(DisplayViewDDU10), "Failed to initialize " + base.BoxElement.getDevice().Name + " display", ex);
            }
            // Reached both when the preconditions fail and after a logged exception.
            MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strErrRenderer, gappDirectory));
            return null;
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            if (base.IsActive)
            {
                // The previous host gets SafeLayout before this view's host is recorded and given
                // SetLayout; if this view was also the last active one, its own host receives both
                // calls.
                LastActiveHost?.SafeLayout(null);
                LastActiveHost = DisplayHost;
                DisplayHost?.SetLayout(null);
            }
        }

        public override void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            base.Select(sender, boxElementSet, selectionChangeMode);
            DisplayHost?.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        public override void Update(BoxElement element, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.Added:
                case BoxElementAction.Changed:
                case BoxElementAction.MultiChanged:
                    // Changes outside this display return early and so also skip the child-image,
                    // sheet and host updates at the end of the method.
                    if (!element.isChild(base.BoxElement))
                    {
                        return;
                    }

                    if (element is DisplayStyle displayStyle)
                    {
                        // A change to a page set that is not active is ignored, and this return
                        // also skips the trailing updates.
                        if (Display.ActivePageSet == displayStyle)
                        {
                            SwitchPageSet(displayStyle);
                        }

                        return;
                    }

                    if (element is Menu uimMenu)
                    {
                        // Places the UIM tab after the display pages, the all-pages tab and the
                        // alarm tab: with 3 display pages it lands at index 5. With no active page
                        // set the index falls back to 0.
                        var sheetPosition = ActivePageSet?.getDirectBoxElementList<DisplayPage>()?.Count + 2 ?? 0;
                        AddUimSheet(sheetPosition, uimMenu);
                        mTabCtrl.SelectedTabPageIndex = sheetPosition;
                    }
                    else
                    {
                        TryInsertPage(element);
                    }

                    break;
                // A sort below this display refreshes the caption; a sort of the display itself
                // may change the active page set, which SwitchPageSet then rebuilds.
                case BoxElementAction.Sorted:
                    if (base.BoxElement.isChild(element))
                    {
                        UpdateCaption();
                    }

                    if (object.Equals(element, base.BoxElement))
                    {
                        SwitchPageSet(Display.ActivePageSet as DisplayStyle);
                    }

                    break;
                case BoxElementAction.Changed2:
                    if (!object.Equals(element, base.BoxElement))
                    {
                        return;
                    }

                    // Rebuilds only when the model's active page set differs from the one the tabs
                    // were built from.
                    if (element is GroupDisplayDDU10 groupDisplayDDU10 && groupDisplayDDU10.ActivePageSet != ActivePageSet)
                    {
                        DisplayHost.SuspendDrawing();
                        DisplayHost.SuspendLayout();
                        DisplayHost.Controls.Remove(mTabCtrl);
                        mTabCtrl.Dispose();
                        InitializeAndGetBaseControl();
                        DisplayHost.ResumeLayout();
                        DisplayHost.ResumeDrawing();
                    }

                    break;
                case BoxElementAction.IndexChanged:
                    // Reordered display pages are re-sorted only if they belong to the active page
                    // set.
                    if (element is DisplayPage && element.isChild(ActivePageSet))
                    {
                        mTabCtrl.SortPages();
                    }

                    break;
                case BoxElementAction.Removed:
                    {
                        if (element is DisplayPage)
                        {
                            if (element.isChild(ActivePageSet))
                            {
                                mTabCtrl.SortPages();
                            }
                        }
                        else if (base.BoxElement.isChild(element) || object.Equals(base.BoxElement, element))
                        {
                            // Removing the display or any of its ancestors disposes the whole view
                            // and skips the trailing updates.
                            Dispose();
                            return;
                        }

                        break;
                    }
            }

            // Runs for every action that did not return early above, including actions the switch
            // does not list.
            if (object.Equals(element.Parent, base.BoxElement))
            {
                OnUpdateDirectChildImages(mTabCtrl);
            }

            UpdateSheet(element, action);
            DisplayHost?.ElementUpdate(element, action);
        }

        private void SwitchPageSet(DisplayStyle newPageSet)
        {
            // A null set, or the set already shown, leaves the tabs untouched.
            if (newPageSet == null || ActivePageSet == newPageSet)
            {
                return;
            }

            // Drawing and layout are suspended so the host does not repaint while the tab control
            // is disposed and recreated.
            DisplayHost.SuspendDrawing();
            DisplayHost.SuspendLayout();
            DisplayHost.Controls.Remove(mTabCtrl);
            mTabCtrl?.Dispose();
            InitializeAndGetBaseControl();
            DisplayHost.ResumeLayout();
            DisplayHost.ResumeDrawing();
        }

        private void TryInsertPage(BoxElement element)
        {
            // Only direct children of the active page set become tabs.
            if (element.Parent != ActivePageSet)
            {
                return;
            }

            if (element is DisplayPage displayPage)
            {
                var fixedTabPage = new BaseTabPage(isDynamic: false, isNameFixed: false, element)
                {
                    Padding = Padding.Empty,
                    Text = element.Name
                };
                fixedTabPage.Controls.Add(CreateCtrlSheet(this, displayPage, null));
                // The same index is used for insertion and selection, and SortPages then reorders
                // the tabs.
                int pageIndex = element.getParentIndex<DisplayPage>();
                mTabCtrl.TabPages.Insert(pageIndex, fixedTabPage);
                mTabCtrl.SelectedTabPageIndex = pageIndex;
                mTabCtrl.SortPages();
            }
            else if (element is DisplayPageAll displayPageAll)
            {
                // The all-pages tab sits right after the display pages: with 3 pages it goes to
                // index 3, and the alarm tab to index 4.
                int position = ActivePageSet.getDirectBoxElementList<DisplayPage>().Count;
                AddAllPageSheet(position, displayPageAll);
                mTabCtrl.SelectedTabPageIndex = position;
            }
            else if (element is DisplayAlarmPage displayAlarmPage)
            {
                int position2 = ActivePageSet.getDirectBoxElementList<DisplayPage>().Count + 1;
                AddAlarmPageSheet(position2, displayAlarmPage);
                mTabCtrl.SelectedTabPageIndex = position2;
            }
        }

        /// <summary>
        /// Every page sheet is bound to the shared display host, and the toolbox argument is not
        /// used.
        /// </summary>
        private protected override BaseSheet CreateCtrlSheet(BaseView view, DisplayPageBase page, Toolbox toolBox)
        {
            return new DisplayCtrlSheetDDU10(view, DisplayHost, page);
        }

        /// <summary>
        /// Appends the alarm tab and then the UIM tab at the current end of the tab list; each is
        /// skipped when its element is missing.
        /// </summary>
        private protected override void AddAlarmAndLedSheet()
        {
            DisplayAlarmPage displayAlarmPage = ActivePageSet?.getDirectBoxElement<DisplayAlarmPage>();
            AddAlarmPageSheet(mTabCtrl.TabPages.Count, displayAlarmPage);
            Menu menu = base.BoxElement.getDirectBoxElement<Menu>();
            AddUimSheet(mTabCtrl.TabPages.Count, menu);
        }

        /// <summary>
        /// Alarm sheets also render through the display host; the container and toolbox arguments
        /// are not used, and a page that is not a DisplayAlarmPage makes the cast throw.
        /// </summary>
        protected override BaseSheet CreateDisplayAlarmheetInstance(DisplayAlarmContainer displayAlarmContainer, Toolbox libraryToolBox, DisplayPageBase page)
        {
            return new DisplayDDU10AlarmSheet(this, DisplayHost, (DisplayAlarmPage)page);
        }

        /// <summary>
        /// Calls SafeLayout on the shared static host and clears it, whichever view it came from;
        /// this view's own host is disposed after the base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            LastActiveHost?.SafeLayout(null);
            LastActiveHost = null;
            base.OnDispose();
            DisplayHost?.Dispose();
            DisplayHost = null;
        }

        private void AddAlarmPageSheet(int position, DisplayAlarmPage alarmPage)
        {
            // A missing alarm page adds no tab.
            if (alarmPage != null)
            {
                FixedTabPage fixedTabPage = new FixedTabPage(App.Properties.Resources.strAlarms, alarmPage)
                {
                    Padding = new Padding(0)
                };
                BaseSheet value = CreateDisplayAlarmheetInstance(null, base.Toolbox, alarmPage);
                fixedTabPage.Controls.Add(value);
                mTabCtrl.TabPages.Insert(position, fixedTabPage);
            }
        }

        private void AddUimSheet(int position, Menu menu)
        {
            if (menu != null)
            {
                FixedTabPage fixedTabPage = new FixedTabPage(App.Properties.Resources.strUim, menu)
                {
                    Padding = Padding.Empty
                };
                fixedTabPage.Controls.Add(new DisplayMenuSheet(this, menu)
                {
                    Dock = DockStyle.Fill
                });
                mTabCtrl.TabPages.Insert(position, fixedTabPage);
            }
        }
    }
}
