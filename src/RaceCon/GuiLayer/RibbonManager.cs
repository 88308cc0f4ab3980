/*
 * Coordinates the main window's ribbon, status bar and dock layout across four ribbon page types.
 * It keeps one handler object per page and forwards every selection change to the handler of the
 * current page. A page switch runs in a fixed order: the outgoing handler records a closure that
 * can reopen its active sheet, serializes the dock layout and closes all documents; then
 * CurrentPage changes, and the incoming handler restores its layout, opens its documents and
 * either runs its own stored closure or refreshes the ribbon from the selection. Before
 * delegating, Handle falls back to the system page when the measurement page has no folder, or
 * when the display or logger page has no visible device. As a command stack observer the manager
 * keeps the undo and redo buttons and their tooltips current, and switches the box's IP conflict
 * check off while an action list runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using System.Windows.Forms;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using DevExpress.XtraReports.Native;
using DevExpress.Xpo;
using static RaceCon.GuiLayer.Extensions;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System.CodeDom;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer.TabbedDocuments;
using static RaceCon.Common.Extensions;
using RaceCon.Model.LicenseRoles;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer.Common;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.Licensing;
using RaceCon.Model.Signals.Transformations;
using App.Properties;
using RaceCon.GuiLayer.Ribbon;

#endregion

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Registers itself with CmdStack at the end of construction, so from then on the command stack
    /// calls the undo, redo and action-list callbacks below. The handler list and the MainView it
    /// works on are fixed once the constructor has run.
    /// </summary>
    internal sealed class RibbonManager : ICmdStackObserver
    {
        #region Variables

        /// <summary>
        /// Animation length given to the ribbon when the system's selection fade is on. When fading
        /// is off, the constructor passes 0 to the same properties instead.
        /// </summary>
        private const int DEFAULT_ANIMATION_DURATION = -1;
        /// <summary>
        /// Static, so every RibbonManager instance shares it. It starts at Standard to match the
        /// standard skin the constructor applies, so a first SetSkinState call without a log id
        /// returns early.
        /// </summary>
        private static SkinType mCurrentSkin = SkinType.Standard;
        /// <summary>
        /// Holds one handler per RibbonPageType and is read by position: CurrentHandler, GetDevices
        /// and GetSupportedDevices index it with the enum's integer value. The order built in the
        /// constructor (system, logger, display, measurement) therefore has to match the enum's
        /// numeric order.
        /// </summary>
        private readonly List<RibbonHandler> handlers;
        private readonly MainView mainView;
        /// <summary>
        /// Resolved again on every access, so it follows CurrentPage as soon as PageChanged assigns
        /// it. Code that must reach the outgoing handler, such as Hide, has to run before that
        /// assignment.
        /// </summary>
        private RibbonHandler CurrentHandler => handlers[(int)CurrentPage];
        /// <summary>
        /// Built once from resources. Keys.Z interpolates as its enum name, so the tooltip title
        /// reads as the undo text followed by the control abbreviation, a plus sign and Z in
        /// parentheses. setUndoDescription uses it as the title item.
        /// </summary>
        private static string strUndo = $"{Resources.strUndo} ({Resources.strControlShort}+{Keys.Z})";
        private static string strRedo = $"{Resources.strRedo} ({Resources.strControlShort}+{Keys.Y})";

        #endregion


        #region Events

        /// <summary>
        /// Only toggles Enabled. setUndoDescription also writes Enabled, so whichever of the two
        /// runs last decides the button state.
        /// </summary>
        public void canUndo(bool possible) { mainView.btnUndo.Enabled = possible; }

        public void canRedo(bool possible) { mainView.btnRedo.Enabled = possible; }

        /// <summary>
        /// Rebuilds the undo tooltip from scratch. The old items are cleared and the button is
        /// disabled; only a non-empty description re-enables it and adds a title line plus the
        /// description. Null and empty text both leave the button disabled with an empty tooltip.
        /// SuperTip must already exist, which the constructor ensures before it registers as an
        /// observer.
        /// </summary>
        public void setUndoDescription(string text)
        {
            BarButtonItem undo = mainView.btnUndo;
            undo.SuperTip.Items.Clear();
            undo.Enabled = false;
            if (!string.IsNullOrEmpty(text))
            {
                undo.Enabled = true;
                undo.SuperTip.Items.Add(new ToolTipTitleItem { Text = strUndo });
                undo.SuperTip.Items.Add(text);
            }
        }

        /// <summary>
        /// Mirrors setUndoDescription for the redo button.
        /// </summary>
        public void setRedoDescription(string text)
        {
            BarButtonItem redo = mainView.btnRedo;
            redo.SuperTip.Items.Clear();
            redo.Enabled = false;
            if (!string.IsNullOrEmpty(text))
            {
                redo.Enabled = true;
                redo.SuperTip.Items.Add(new ToolTipTitleItem { Text = strRedo });
                redo.SuperTip.Items.Add(text);
            }
        }

        /// <summary>
        /// Pairs with actionListProcessed. The box's IP conflict check stays off from here until
        /// that call switches it back on. BoxElement.mBox must be a Box, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void actionListStarted()
        {
            Box box = (Box)BoxElement.mBox;
            box.EnableIpConflictCheck(false);
        }

        /// <summary>
        /// The flag is a plain boolean, not a counter, so a single processed call turns the check
        /// back on regardless of how many start calls came before it.
        /// </summary>
        public void actionListProcessed()
        {
            Box box = (Box)BoxElement.mBox;
            box.EnableIpConflictCheck(true);
        }

        /// <summary>
        /// Every handler first drops back to its built-in resource layout. All is given a predicate
        /// that always returns true, so it simply visits each handler. Only the current page's
        /// layout is pushed to the dock manager at once; the other pages apply theirs the next time
        /// they are shown.
        /// </summary>
        internal void ResetLayouts()
        {
            this.handlers.All(x => { x.ResetLayout(); return true; });
            this.mainView.DockManager.DeserializeFromString(this.CurrentHandler.Layout);
        }

        /// <summary>
        /// Each handler clears its stored sheet activator and extra device. The system handler also
        /// refreshes the protected-button tooltip before doing so.
        /// </summary>
        public void Reset()
        {
            this.handlers.All(x => { x.Reset(); return true; });
        }

        /// <summary>
        /// Checks that the current page has something to show before forwarding the selection. The
        /// measurement page needs a MeasurementFolder under the vehicle's
        /// MeasurementFolderContainer; the display and logger pages need at least one visible
        /// device of their kind. If the check fails, the method asks for the system page with the
        /// first selected element and returns. When that switch succeeds, PageChanged re-enters
        /// Handle with the global selection, which then reaches the system handler.
        /// </summary>
        public void Handle(BoxElementSet selection)
        {
            switch (CurrentPage)
            {
                case RibbonPageType.Measurement:
                    {
                        // Each ?. step yields null when the vehicle, the container or the folder
                        // is missing, so a gap anywhere in that chain counts as having no
                        // measurement folder.
                        var page = BoxElement.mBox.getVehicle()
                            ?.getDirectBoxElement<MeasurementFolderContainer>()?.getDirectBoxElement<MeasurementFolder>();
                        if (page == null)
                        {
                            this.ChangePage(RibbonPageType.SystemConfig, selection?.getFirstKey());
                            return;
                        }
                    }
                    break;
                //We need a device here
                case RibbonPageType.Display:
                case RibbonPageType.Logger:
                    {
                        // Only devices that are both object-visible and data-visible count. A
                        // vehicle whose loggers or displays are all hidden also falls back to the
                        // system page.
                        var devices = this.GetDevices(this.CurrentPage, true);
                        if (!devices.Any())
                        {
                            this.ChangePage(RibbonPageType.SystemConfig, selection?.getFirstKey());
                            return;
                        }
                        break;
                    }
            }
            // Reached when the page passed its check. The system page has no requirement, so it
            // always reaches this line.
            this.CurrentHandler.Handle(selection);
        }


        #endregion

        #region Internal API
        /// <summary>
        /// Selects the matching ribbon page when CurrentPage differs, then reports success by
        /// re-reading CurrentPage. CurrentPage has a private setter, and in this class only
        /// PageChanged assigns it, so true means CurrentPage equals the target at the time of the
        /// check. On that path PageChanged is called with the same category, takes its early branch
        /// and re-handles the global selection; selected is not passed on there. An enum value
        /// without a case leaves the ribbon unchanged.
        /// </summary>
        public bool ChangePage(RibbonPageType pageToSwitchTo, BoxElement selected = null)
        {
            if (this.CurrentPage != pageToSwitchTo)
            {
                switch (pageToSwitchTo)
                {
                    case RibbonPageType.SystemConfig:
                        this.mainView.rbnMain.SelectedPage = this.mainView.pagSystem;
                        break;
                    case RibbonPageType.Display:
                        this.mainView.rbnMain.SelectedPage = this.mainView.pagDsp;
                        break;
                    case RibbonPageType.Logger:
                        this.mainView.rbnMain.SelectedPage = this.mainView.pagLog;
                        break;
                    case RibbonPageType.Measurement:
                        this.mainView.rbnMain.SelectedPage = this.mainView.pagCM;
                        break;
                }
            }

            if (this.CurrentPage == pageToSwitchTo)
            {
                this.PageChanged(pageToSwitchTo, selected);
                return true;
            }

            return false;
        }

        /// <summary>
        /// For the same page, only the ribbon is refreshed from the global selection. Otherwise the
        /// order is fixed. Hide runs while CurrentHandler still points to the outgoing handler, so
        /// it stores that handler's layout and activator and closes its documents. Then CurrentPage
        /// moves, and Show asks the new handler to restore its layout and open its documents around
        /// selected, which may be null.
        /// </summary>
        public void PageChanged(RibbonPageType category, BoxElement selected = null)
        {
            if (this.CurrentPage == category)
            {
                Handle(SelectionController.SelectedElements);
                return;
            }

            Hide();
            this.CurrentPage = category;
            Show(selected);
        }

        /// <summary>
        /// Asks the handler of the given page, not the current one, so callers can inspect another
        /// page's devices before switching. page must be a valid index into handlers.
        /// </summary>
        public IEnumerable<Device> GetDevices(RibbonPageType page, bool onlyVisible = false)
        {
            return this.handlers[(int)page].GetDevices(onlyVisible);
        }

        public IEnumerable<BoxElements> GetSupportedDevices(RibbonPageType page)
        {
            return this.handlers[(int)page].GetSupportedDevices();
        }

        /// <summary>
        /// Chooses the error skin whenever a log message id is given and the standard skin
        /// otherwise, and does nothing if that skin is already active. Because of the early return,
        /// the notification item's Tag keeps the first id. Example: after a call with id 5, a call
        /// with id 7 returns before Tag is written, so Tag stays 5. Returning to Standard writes
        /// null into Tag and hides the item. The window changed is the mainView parameter, not the
        /// field.
        /// </summary>
        public void SetSkinState(MainView mainView, int? logMessageId = default)
        {
            var skin = logMessageId is not null ? SkinType.Error : SkinType.Standard;
            if (Equals(mCurrentSkin, skin))
            {
                return;
            }

            mainView.bsiErrorNotification.Tag = logMessageId;
            mainView.bsiErrorNotification.Visibility =
                skin == SkinType.Error ? BarItemVisibility.Always : BarItemVisibility.Never;
            string skinName = skin == SkinType.Error ? "RaceCon Black Error" : "RaceCon Black Standard";
            RaceConSkin.SetLookAndFeelSkin(mainView.rbnMain.GetController().LookAndFeel, skinName);

            mCurrentSkin = skin;
        }

        /// <summary>
        /// Null becomes an empty caption. Refresh repaints the item at once.
        /// </summary>
        public void UpdateProgramStatusText(string newStatusText)
        {
            this.mainView.bsiStatus.Caption = newStatusText ?? string.Empty;
            this.mainView.bsiStatus.Refresh();
        }

        /// <summary>
        /// Restores the idle state: the ready text, a hidden progress bar, and a repaint of the
        /// whole status bar.
        /// </summary>
        public void ResetProgramStatusText()
        {
            this.UpdateProgramStatusText(Resources.strProgramStatusReady);
            this.mainView.beiProgressBar.Visibility = BarItemVisibility.Never;
            this.mainView.rsbStatusBar.Refresh();
        }

        /// <summary>
        /// The maximum is the larger of the two counts, so EditValue never exceeds it, and the bar
        /// is visible only while work remains. Example: max 10 and current 3 give range 0..10,
        /// value 3, visible. Max 10 and current 12 give range 0..12, value 12, hidden. Max 0 and
        /// current 0 give range 0..0, hidden.
        /// </summary>
        public void SetupProgramStatusBar(uint maxCount, uint currentCount)
        {
            var progressBar = this.mainView.beiProgressBar;
            var progressEdit = (RepositoryItemProgressBar)progressBar.Edit;
            progressEdit.Maximum = (int)Math.Max(maxCount, currentCount);
            progressEdit.Minimum = 0;
            progressBar.EditValue = currentCount;

            this.mainView.beiProgressBar.Visibility = currentCount < maxCount
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;
            progressBar.Refresh();
        }

        #endregion
        /// <summary>
        /// Equals boxes both enum values and compares them, so this is a plain equality test that
        /// is true only on the system configuration page.
        /// </summary>
        public bool AddPropertiesItemToContextMenue => Equals(this.CurrentPage, RibbonPageType.SystemConfig);

        /// <summary>
        /// Each handler reads its saved layout from settings in its own constructor. The ribbon's
        /// minimized state and toolbar location also come from settings, and ribbon animations
        /// follow the system's selection-fade flag. The undo and redo SuperTips are created before
        /// registering with CmdStack, because the description callbacks clear and fill their items.
        /// Finally the dock manager gets the layout of handlers[0]: CurrentPage still holds
        /// default(RibbonPageType), whose integer value is 0, so that is the system handler.
        /// </summary>
        public RibbonManager(MainView mainView)
        {
            this.mainView = mainView;
            this.handlers = new List<RibbonHandler>
            {
                new SystemRibbonHandler(mainView),
                new LoggerRibbonHandler(mainView),
                new DisplayRibbonHandler(mainView),
                new MeasurementRibbonHandler(mainView)
            };
            this.mainView.rbnMain.Minimized = RcSettings.Default.RibbonMinimized;
            this.mainView.rbnMain.ToolbarLocation = (RibbonQuickAccessToolbarLocation)RcSettings.Default.RibbonToolbarLocation;

            // The same value, either DEFAULT_ANIMATION_DURATION or 0, goes to all five animation
            // lengths. Animated item highlighting follows the same system flag.
            int animTime = SystemInformation.IsSelectionFadeEnabled ? DEFAULT_ANIMATION_DURATION : 0;
            this.mainView.rbnMain.ApplicationButtonAnimationLength = animTime;
            this.mainView.rbnMain.GalleryAnimationLength = animTime;
            this.mainView.rbnMain.GroupAnimationLength = animTime;
            this.mainView.rbnMain.ItemAnimationLength = animTime;
            this.mainView.rbnMain.PageAnimationLength = animTime;
            this.mainView.rbnMain.Manager.AllowItemAnimatedHighlighting = SystemInformation.IsSelectionFadeEnabled;

            // Both connection indicators start with their offline images.
            this.mainView.bsiCANIndicator.ImageOptions.Image = Resources.MSAoffline;
            this.mainView.bsiLANIndicator.ImageOptions.Image = Resources.LANoffline;
            // The selection-context item is shown only when the matching setting is on.
            this.mainView.bsiSelectionContext.Visibility = RcSettings.Default.StatusDisplaySelectionContext
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;

            // Applies the standard skin, which agrees with the initial value of mCurrentSkin.
            RaceConSkin.SetSkin(mainView.rbnMain, "RaceCon Black Standard");

            this.mainView.btnUndo.SuperTip = new SuperToolTip();
            this.mainView.btnRedo.SuperTip = new SuperToolTip();
            CmdStack.registerObserver(this);
            this.mainView.DockManager.DeserializeFromString(this.CurrentHandler.Layout);
        }

        /// <summary>
        /// Copies each handler's Layout string into RcSettings; the settings are not saved here. A
        /// handler's Layout is read from the dock manager only in Hide, and overwritten in
        /// ResetLayout and the constructors. The current page therefore contributes the layout it
        /// held when it was last hidden or loaded.
        /// </summary>
        internal void StoreLayouts()
        {
            //Here we should store all exit layouts.
            this.handlers.All(x => { x.StoreLayout(); return true; });
        }

        /// <summary>
        /// Only the current handler is hidden. PageChanged relies on this running before
        /// CurrentPage changes.
        /// </summary>
        internal void Hide()
        {
            this.CurrentHandler.Hide(this.mainView.DockManager);
        }

        /// <summary>
        /// Passing false for deserializeLayout keeps the dock panels as they are; the handler then
        /// only opens documents and applies the selection.
        /// </summary>
        internal void Show(BoxElement selected, bool deserializeLayout = true)
        {
            this.CurrentHandler.Show(selected, deserializeLayout);
        }

        /// <summary>
        /// Forces the next Handle on the current page to refresh copy, cut and paste, even when the
        /// first selected element has not changed.
        /// </summary>
        internal void ResetSelectionHash()
        {
            this.CurrentHandler.ResetSelectionHash();
        }

        /// <summary>
        /// Each handler decides. The base uses the first selected element; the logger and display
        /// handlers use the active document's device; the measurement handler uses the active MuV
        /// device or one of its parts.
        /// </summary>
        internal Device GetCurrentDevice()
        {
            return this.CurrentHandler.GetCurrentDevice();
        }

        /// <summary>
        /// Assigned only by PageChanged. Its default value selects handlers[0], the system handler.
        /// </summary>
        public RibbonPageType CurrentPage { get; private set; }

        #region RibbonHandler

        /// <summary>
        /// Records which of the two named skins SetSkinState applied last.
        /// </summary>
        private enum SkinType
        {
            Standard,
            Error
        }

        /// <summary>
        /// Holds per-page state and behaviour. Layout is the page's serialized dock layout.
        /// lastSheetActivator is a one-shot closure that reopens the sheet that was active when the
        /// page was last hidden. selectionHashCode caches the element for which the clipboard
        /// buttons were last set. Subclasses supply layouts, supported devices and Show; Handle,
        /// Hide, GetDevices and GetCurrentDevice have base versions that subclasses extend.
        /// </summary>
        private abstract class RibbonHandler
        {
            private protected readonly MainView mainView;

            /// <summary>
            /// -1 means not yet computed. HandleBasicRibbonElements also uses -1 for a null
            /// selection, so after a reset a null selection matches the cache and the clipboard
            /// buttons keep their states.
            /// </summary>
            private int selectionHashCode = -1;

            /// <summary>
            /// Written in Hide and consumed once by the subclass Show methods, which set it to null
            /// before invoking it.
            /// </summary>
            private protected System.Action lastSheetActivator;

            /// <summary>
            /// GetCurrentDevice returns it only while its name equals the caption of the selected
            /// ribbon page. Reset clears it.
            /// </summary>
            private Device additionalDevice;

            private protected RibbonHandler(MainView mainView)
            {
                this.mainView = mainView;
            }

            internal abstract void ResetLayout();


            internal abstract void StoreLayout();

            internal abstract void Show(BoxElement selected, bool deserializeLayout = true);

            public abstract IEnumerable<BoxElements> GetSupportedDevices();

            /// <summary>
            /// The string given to DeserializeFromString when the page is shown. The subclass
            /// constructors fill it from settings or from the resource default.
            /// </summary>
            internal string Layout { get; private protected set; }

            /// <summary>
            /// The as-cast yields null both when no sheet is active and when the active sheet is
            /// not a BaseSheet.
            /// </summary>
            private protected BaseSheet GetActiveSheet() => this.mainView.DocumentsContainer.GetActiveSheet() as BaseSheet;

            /// <summary>
            /// Prefers the active sheet's element. If there is none, it falls back to the active
            /// document's element when that document is a BaseView, and returns null when neither
            /// applies.
            /// </summary>
            private protected BoxElement GetBoxElement()
            {
                BoxElement element = this.GetActiveSheet()?.BoxElement;
                if (element == null)
                {
                    if (!(this.mainView.DocumentsContainer.ActiveDocument is BaseView activeView))
                    {
                        return null;
                    }

                    element = activeView.BoxElement;
                }

                return element;
            }

            /// <summary>
            /// Captures only the id and resolves it against BoxElement.mBox when the returned
            /// action runs, so the action never holds an element object from earlier. An empty id,
            /// or an id that no longer resolves, makes the action do nothing.
            /// </summary>
            internal static System.Action DelayedElementAccess(sId id, System.Action<BoxElement> action)
            {
                return () =>
                {
                    if (id != sId.Empty)
                    {
                        var element = BoxElement.mBox.getBoxElement(id);
                        if (element != null)
                        {
                            action(element);
                        }
                    }
                };
            }

            /// <summary>
            /// Builds the closure Hide stores, so that Show can reopen the sheet that was active
            /// when the page was left. DelayWithId2 nests two delayed lookups: the outer one
            /// resolves the first id, then builds and invokes the inner one for the second id. The
            /// callback therefore runs only if both ids resolve. If the view's element still exists
            /// but the sheet's element was deleted, nothing opens. Null elements map to sId.Empty
            /// and make the closure a no-op.
            /// </summary>
            private System.Action MakeSheetActivator()
            {
                System.Action DelayWithElement(BoxElement element, System.Action<BoxElement> with) =>
                    DelayedElementAccess(element?.Id ?? sId.Empty, with);

                System.Action DelayWithId2(sId id1, sId id2,
                    System.Action<BoxElement, BoxElement> with) =>
                    DelayedElementAccess(id1, be1 => DelayedElementAccess(id2, be2 => with(be1, be2)).Invoke());

                System.Action DelayWithElement2(BoxElement element1, BoxElement element2,
                    System.Action<BoxElement, BoxElement> with) =>
                    DelayWithId2(element1?.Id ?? sId.Empty, element2?.Id ?? sId.Empty, with);

                // All details are read now, before Hide closes the documents. Only ids and types
                // go into the closures.
                var activeSheet = this.GetActiveSheet();
                var viewType = activeSheet?.View.GetType();
                var viewParentElement = activeSheet?.View?.BoxElement;
                System.Type sheetType = activeSheet?.GetType();
                var parElement = activeSheet?.BoxElement;
                // A null sheet or a system overview sheet yields no activator, so the next Show
                // uses its normal choice of document.
                switch (activeSheet)
                {
                    case null:
                    case SystemOverviewSheet _:
                        return null;

                    // These three sheet kinds are reopened by opening one element through the
                    // controller: the logger's selected group, the measurement sheet's own
                    // element, and the alarm sheet's selected area.
                    case LoggingSheet loggingSheet:
                        return DelayWithElement(loggingSheet.SelectedGroup,
                            be => this.mainView.Controller.open(be));
                    case NORREFENMeasurementSheet:
                        return DelayWithElement(parElement, be => this.mainView.Controller.open(be));
                    case DisplayDDU10AlarmSheet displayDDU10AlarmSheet:
                        return DelayWithElement(displayDDU10AlarmSheet.SelectedArea,
                            be => this.mainView.Controller.open(be));

                    // Statistics sheets also compare ForHslRates, captured now. Of two statistics
                    // sheets on the same element, the one with the same flag is reopened.
                    case StatisticsSheetIXDALIN statisticSheet:
                    {
                        var forHslRates = statisticSheet.ForHslRates;
                        return DelayWithElement2(viewParentElement, parElement,
                            (ve, se) => this.mainView.TryToOpenSheet(viewType, ve,
                                s => s is StatisticsSheetIXDALIN stat && Equals(stat.BoxElement, se) &&
                                     stat.ForHslRates == forHslRates));
                    }
                    // Any other sheet is found again by type and element. The sheet must be an
                    // instance of the captured sheet type (IsInstanceOfType also accepts subtypes)
                    // and show the captured element, inside a view of the captured view type
                    // opened for the view's element.
                    default:
                        return DelayWithElement2(viewParentElement, parElement,
                            (ve, se) => this.mainView.TryToOpenSheet(viewType, ve,
                                s => sheetType.IsInstanceOfType(s) && Equals(s.BoxElement, se)));
                }
            }

            /// <summary>
            /// Keeps one DeviceRibbonPage for each visible part of a selected Ecu. If an existing
            /// device page already belongs to this Ecu, the existing pages are kept and only
            /// refreshed. Otherwise all existing device pages are marked for deletion, and new
            /// pages are created and added. Any non-Ecu selection, including null, marks every
            /// device page for deletion and disables the appearance item. Layout stays suspended
            /// and the page-changed event off throughout; the finally block deletes the marked
            /// pages and restores both, even on return or exception.
            /// </summary>
            protected void HandleDeviceContext(BoxElement selection)
            {
                var untouchedButCreatedPreviously = new List<DeviceRibbonPage>();
                try
                {
                    this.mainView.rbnMain.SuspendLayout();
                    this.mainView.SetPageChangedEvent(false);

                    // Only DeviceRibbonPage instances are collected, so other ribbon pages are
                    // never removed here.
                    var currentPages = Enumerable.OfType<DeviceRibbonPage>(this.mainView.rbnMain.Pages).ToList();

                    if (selection is Ecu ecu)
                    {
                        this.mainView.bsiAppearance.Enabled = !ecu.IsProtected();

                        var vehicle = ecu.getParent<Vehicle>();
                        // The match is against the selected Ecu itself. A page created for a part
                        // counts only if its Ecu equals the selection.
                        var preparedPage = currentPages.FirstOrDefault(x => x.Ecu == ecu);
                        if (preparedPage == null)
                        {
                            untouchedButCreatedPreviously.AddRange(currentPages);
                            currentPages.Clear();

                            // Only object-visible parts get a page. Each part is cast to Ecu, so
                            // every part returned has to be an Ecu or the cast throws.
                            currentPages.AddRange(
                                ecu.GetDeviceParts(false).Where(d => d.isObjectVisible())
                                    .Cast<Ecu>().Select(x => new DeviceRibbonPage(this.mainView, x)));
                            this.mainView.rbnMain.Pages.AddRange(currentPages.ToArray());
                        }

                        // All serves as a for-each here. The predicate always returns true, so
                        // every page is refreshed with the Ecu's vehicle.
                        currentPages.All(x =>
                        {
                            x.UpdateControls(vehicle);
                            return true;
                        });
                        // Returning here still runs the finally block. That block deletes the
                        // pages collected above, and the list is empty when the existing pages
                        // were reused.
                        return;
                    }

                    untouchedButCreatedPreviously.AddRange(currentPages);
                    this.mainView.bsiAppearance.Enabled = false;
                }
                finally
                {
                    this.DeleteDevicePages(untouchedButCreatedPreviously);
                    this.mainView.SetPageChangedEvent(true);
                    this.mainView.rbnMain.ResumeLayout();
                }
            }

            /// <summary>
            /// Skips the update when the first selected element hashes like the previous one. Only
            /// the first element counts, so extending a selection that keeps the same first element
            /// does not refresh the clipboard buttons until ResetSelectionHash runs. A null
            /// selection disables all three buttons.
            /// </summary>
            protected virtual void HandleBasicRibbonElements(BoxElement selection)
            {
                var hash = selection?.GetHashCode() ?? -1;
                if (Equals(this.selectionHashCode, hash)) return;
                this.selectionHashCode = hash;

                this.mainView.btnCopy.Enabled = selection?.canCopy() ?? false;
                this.mainView.btnCut.Enabled = selection?.canCut() ?? false;
                this.mainView.btnPaste.Enabled = selection?.canPaste() ?? false;
            }

            /// <summary>
            /// Each page is removed from the ribbon before it is disposed, so the ribbon never
            /// holds a disposed page.
            /// </summary>
            private void DeleteDevicePages(IList<DeviceRibbonPage> pages)
            {
                foreach (DeviceRibbonPage page in pages)
                {
                    this.mainView.rbnMain.Pages.Remove(page);
                    page.Dispose();
                }
            }

            public void ResetSelectionHash()
            {
                this.selectionHashCode = -1;
            }

            /// <summary>
            /// The order matters. The activator must be built while the active sheet still exists,
            /// and the layout is captured before documents close. The selection is cleared last,
            /// with this handler as sender.
            /// </summary>
            internal virtual void Hide(DockManager manager)
            {
                this.lastSheetActivator = MakeSheetActivator();

                this.Layout = manager.SerializeToString();
                this.mainView.DocumentsContainer.CloseDocuments();
                BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet());
            }

            /// <summary>
            /// If the extra device's name equals the selected ribbon page's caption, that device is
            /// returned. Otherwise the result is the first selected element when it is a Device,
            /// else null.
            /// </summary>
            public virtual Device GetCurrentDevice()
            {
                var currentDevice = SelectionController.SelectedElements.getFirstKey() as Device;
                if (this.additionalDevice?.Name == this.mainView.rbnMain.SelectedPage.Text)
                {
                    return this.additionalDevice;
                }

                return currentDevice;
            }

            /// <summary>
            /// The base version only refreshes copy, cut and paste from the first selected element.
            /// Every subclass calls it first.
            /// </summary>
            public virtual void Handle(BoxElementSet selection)
            {
                HandleBasicRibbonElements(selection?.getFirstKey());
            }

            /// <summary>
            /// Devices come from the vehicle directly below the box. Without a vehicle an empty
            /// array is returned instead of null. When onlyVisible is true, only devices that are
            /// both object-visible and data-visible are kept.
            /// </summary>
            internal virtual IEnumerable<Device> GetDevices(bool onlyVisible)
            {
                var devices = BoxElement.mBox.getDirectBoxElement<Vehicle>()?.GetDevices(false);
                if (devices == null)
                {
                    return Array.Empty<Device>();
                }

                return onlyVisible ? devices.Where(x => x.isObjectVisible() && x.isDataVisible()) : devices;
            }

            /// <summary>
            /// Subclasses that override this call it last, so both fields end up null.
            /// </summary>
            public virtual void Reset()
            {
                this.lastSheetActivator = null;
                this.additionalDevice = null;
            }
        }

        /// <summary>
        /// Disables a bar item for the length of a using block. The constructor disables and
        /// repaints the item at once, and Dispose enables it again. Dispose is an explicit
        /// interface member, reached through IDisposable as a using statement does. It sets Enabled
        /// to true whatever the state was before construction.
        /// </summary>
        internal sealed record ItemDisabler : IDisposable
        {
            private readonly BarItem barItem;

            public ItemDisabler(BarItem barItem)
            {
                this.barItem = barItem;

                barItem.Enabled = false;
                barItem.Refresh();
            }

            void IDisposable.Dispose()
            {
                this.barItem.Enabled = true;
            }
        }

        /// <summary>
        /// Handler for the system configuration page. It supports every BoxElements value and opens
        /// a document chosen by the type of the selected element.
        /// </summary>
        private sealed class SystemRibbonHandler : RibbonHandler
        {
            private static readonly IEnumerable<BoxElements> SupportedDevices;

            public override void Reset()
            {
                this.mainView.SetProtectedButtonToolTip();
                base.Reset();
            }

            internal override void ResetLayout()
            {
                Layout = Resources.DockSysLayout;
            }

            internal override void StoreLayout()
            {
                RcSettings.Default.DockSysLayout = Layout;
            }

            /// <summary>
            /// Refreshes the security, visibility, grid, panel-toggle and license items for the
            /// first selected element, then the device pages. The security group is enabled only
            /// for a non-empty selection. A null selection compares as false, so the whole security
            /// block is skipped and its items keep their previous states; only the group's Enabled
            /// changes.
            /// </summary>
            public override void Handle(BoxElementSet selection = null)
            {
                base.Handle(selection);
                var licenseProperties = LicenseVerifier.LicenseProperties;

                this.mainView.rpDspFmt.Visible = this.mainView.rpCMFmt.Visible = false;
                this.mainView.pagTools.Visible = this.mainView.pagWindow.Visible = true;
                this.mainView.rpgSecurity.Enabled = selection?.Count > 0;
                if (this.mainView.rpgSecurity.Enabled)
                {
                    this.mainView.bsiLicenseRoles.Enabled = true;
                    var current = selection.getFirstKey();
                    var roleController = BoxElement.LicenseRolesController;
                    // Protection is read for the impersonated role. The toggle shows it, and the
                    // role's set and reset buttons are mutually exclusive through getIsProtected.
                    var getIsProtected = roleController.IsProtectedForImpersonatedRole(current);
                    this.mainView.btnProtected.Down = getIsProtected;
                    // Changing protection needs both the element's own permission and the
                    // license's ChangeProtection flag.
                    this.mainView.btnProtected.Enabled = current.CanChangeProtectionState &&
                                                   licenseProperties.ChangeProtection;
                    this.mainView.btnProtectionSet.Enabled = !getIsProtected;
                    this.mainView.btnProtectionSet.Visibility = roleController.ShowImpersonateRoleUI
                        ? BarItemVisibility.Always
                        : BarItemVisibility.Never;
                    this.mainView.btnProtectionSet.Caption =
                        "Set protection for " + roleController.ImpersonatedRole;
                    this.mainView.btnProtectionReset.Enabled = getIsProtected;
                    this.mainView.btnProtectionReset.Visibility = roleController.ShowImpersonateRoleUI
                        ? BarItemVisibility.Always
                        : BarItemVisibility.Never;
                    this.mainView.btnProtectionReset.Caption =
                        "Reset protection for " + roleController.ImpersonatedRole;
                    // ElementProtected is compared with all bits set and with no bits set.
                    // ulong.MaxValue disables set-all, 0 disables reset-all, and any other value
                    // enables both.
                    this.mainView.btnProtectionSetAll.Enabled =
                        current.ElementProtected != ulong.MaxValue;
                    this.mainView.btnProtectionResetAll.Enabled = current.ElementProtected != 0;

                    // The captions depend on whether the role-impersonation UI is shown. Without
                    // it the all-roles buttons read as plain set and reset.
                    if (!roleController.ShowImpersonateRoleUI)
                    {
                        this.mainView.btnProtectionSetAll.Caption = "Set protection";
                        this.mainView.btnProtectionResetAll.Caption = "Reset protection";
                    }
                    else
                    {
                        this.mainView.btnProtectionSetAll.Caption = "Set protection for all roles";
                        this.mainView.btnProtectionResetAll.Caption = "Reset protection for all roles";
                    }


                    this.mainView.bsiVisibility.Enabled =
                        BoxElement.LicenseRolesController.LicenceAllowsVisibilityChanges() &&
                        current.CanChangeVisibility &&
                        roleController.CanChangeVisibilityForRole();

                    var visibility = current.getVisibilityState();
                    // All three checks are cleared first, so exactly one ends up checked. Any
                    // state other than the two invisible ones is shown as visible.
                    this.mainView.btnVisible.Checked = this.mainView.btnDataInvisible.Checked =
                        this.mainView.btnObjectInvisible.Checked = false;
                    switch (visibility)
                    {
                        case VisibilityState.DataInvisible:
                            this.mainView.bsiVisibility.Caption = Resources.strButtonVisiblityDataInvisible;
                            this.mainView.btnDataInvisible.Checked = true;
                            break;

                        case VisibilityState.ObjectInvisible:
                            this.mainView.bsiVisibility.Caption = Resources.strButtonVisiblityObjectInvisible;
                            this.mainView.btnObjectInvisible.Checked = true;
                            break;

                        default:
                            this.mainView.bsiVisibility.Caption = Resources.strButtonVisibilityVisible;
                            this.mainView.btnVisible.Checked = true;
                            break;
                    }

                    // An element without a parent is treated as though its parent were
                    // object-invisible. The three buttons are therefore enabled only when a parent
                    // exists and is fully visible.
                    var parentState = current.Parent?.getVisibilityState() ?? VisibilityState.ObjectInvisible;
                    this.mainView.btnVisible.Enabled = this.mainView.btnDataInvisible.Enabled =
                        this.mainView.btnObjectInvisible.Enabled =
                            parentState == VisibilityState.Visible;

                    // Only measurement pages can be locked. For any other element the lock item is
                    // released and disabled.
                    if (current is MeasurementPage page)
                    {
                        this.mainView.bciSheetLocked.Down = page.isDesignModeLocked();
                        this.mainView.bciSheetLocked.Enabled =
                            licenseProperties.ChangeProtection || licenseProperties.IsMasterLicense;
                    }
                    else
                    {
                        this.mainView.bciSheetLocked.Down = this.mainView.bciSheetLocked.Enabled = false;
                    }

                    // The CheckedChanged handler is detached while Down is set, so this
                    // programmatic update does not run it. The finally block attaches it again
                    // even on exceptions. Removing a handler that is not attached does nothing, so
                    // afterwards the handler is attached exactly once.
                    var psvController = new PSTVRulesOverrideController();
                    try
                    {
                        this.mainView.bciOverridePsvRules.CheckedChanged -=
                            this.mainView.bciOverridePsvRules_CheckedChanged;
                        this.mainView.bciOverridePsvRules.Down = psvController.OverrideActive;
                        this.mainView.bciOverridePsvRules.Enabled =
                            psvController.ShowOverrideButton && psvController.EnableOverrideButton;
                    }
                    finally
                    {
                        this.mainView.bciOverridePsvRules.CheckedChanged +=
                            this.mainView.bciOverridePsvRules_CheckedChanged;
                    }
                }


                // The grid options always show the saved settings, but can be changed only while
                // the active sheet is the system overview.
                this.mainView.bciShowGrid.Down = RcSettings.Default.systemOverviewShowGrid;
                this.mainView.bciSnapToGrid.Down = RcSettings.Default.systemOverviewSnapToGrid;
                var isSystemOverview = this.mainView.DocumentsContainer.GetActiveSheet() is SystemOverviewSheet;
                this.mainView.bciShowGrid.Enabled = this.mainView.bciSnapToGrid.Enabled = isSystemOverview;
                
                // Each panel toggle's Down state reports whether its dock panel is not hidden.
                this.mainView.btnProjectTree.Down =
                    this.mainView.dpProject.Visibility != DockVisibility.Hidden;
                this.mainView.btnDataView.Down = this.mainView.dpData.Visibility != DockVisibility.Hidden;
                this.mainView.btnToolbox.Down = this.mainView.dpToolbox.Visibility != DockVisibility.Hidden;
                this.mainView.btnProperties.Down =
                    this.mainView.dpProperties.Visibility != DockVisibility.Hidden;
                this.mainView.btnCanLog.Down = this.mainView.dpCANLog.Visibility != DockVisibility.Hidden;
                this.mainView.btnXCPLog.Down = this.mainView.dpXCPLog.Visibility != DockVisibility.Hidden;
                this.mainView.btnSysLog.Down = this.mainView.dpSYSLog.Visibility != DockVisibility.Hidden;
                this.mainView.btnInfoLog.Down = this.mainView.dpInfoLog.Visibility != DockVisibility.Hidden;

                // While Hide All is checked, none of the eight panel toggles can be used.
                this.mainView.btnProjectTree.Enabled =
                    this.mainView.btnDataView.Enabled =
                        this.mainView.btnToolbox.Enabled =
                            this.mainView.btnProperties.Enabled =
                                this.mainView.btnCanLog.Enabled =
                                    this.mainView.btnXCPLog.Enabled =
                                        this.mainView.btnSysLog.Enabled =
                                            this.mainView.btnInfoLog.Enabled = !this.mainView.btnHideAll.Checked;

                // The device manager button needs either of two license flags, and Show All needs
                // a master license.
                this.mainView.btnPbxManager.Enabled = licenseProperties.LicensePBX190 || licenseProperties.LicensePBX90OEM;
                this.mainView.btnShowAll.Enabled = licenseProperties.IsMasterLicense;
                // The license button needs a vehicle that is not protected. && binds tighter than
                // ||, so the button is enabled for a master license, or for an OEM license when
                // the box names no license reference or names one contained in the allowed
                // licenses. Example: an OEM license with an empty reference enables the button; an
                // OEM license with a reference that is not contained leaves it disabled.
                var vehicle = BoxElement.mBox.getVehicle();
                if (vehicle != null && !vehicle.IsProtected())
                {
                    var licenseOem = licenseProperties.IsOEMLicense;
                    var allowedLicense = ((Box) BoxElement.mBox).LicenseNameReference;
                    this.mainView.btnLicense.Enabled = licenseProperties.IsMasterLicense || licenseOem && (string.IsNullOrEmpty(allowedLicense) ||
                                                                                                 LicenseVerifier
                                                                                                     .LicenseProperties
                                                                                                     .containedInAllowedLicenses(
                                                                                                         allowedLicense));
                }
                else
                {
                    this.mainView.btnLicense.Enabled = false;
                }

                // The device ribbon pages follow the first selected element, which has to be an
                // Ecu for the pages to stay.
                HandleDeviceContext(selection?.getFirstKey());
            }

            /// <summary>
            /// Restores the dock layout and lets the toolbox and data panels close and float. When
            /// no vehicle exists it creates a new project, so the cases below have a model to work
            /// with. It then opens a document chosen by the type of the selected element.
            /// </summary>
            internal override void Show(BoxElement selected, bool deserializeLayout = true)
            {
                if (deserializeLayout)
                {
                    this.mainView.DockManager.DeserializeFromString(this.Layout);
                    this.mainView.dpToolbox.Options.ShowCloseButton = this.mainView.dpToolbox.Options.AllowFloating =
                        this.mainView.dpData.Options.ShowCloseButton =
                            this.mainView.dpData.Options.AllowFloating = true;
                }

                if (BoxElement.mBox.getVehicle() == null)
                {
                    this.mainView.Controller.newProject();
                }

                // C# takes the first matching case, so a case for a derived type has to stay above
                // the case for its base type. Any type without a case, including null, opens the
                // system overview.
                switch (selected)
                {
                    case Vehicle vehicle:
                        this.mainView.CreateOrOpenSystemOverViewDocument(vehicle);
                        break;
                    case GroupAdjustment group:
                        this.mainView.CreateAndOpenGroupAdjustmentView(group);
                        break;
                    case PLGroupAdjustmentContainer plGroupAdjust:
                        this.mainView.CreateOrOpenGroupAdjustmentDocument(plGroupAdjust);
                        break;
                    case PLGroupAdjustmentSource plGroupAdjust:
                        this.mainView.CreateAndOpenGroupAdjustmentView(plGroupAdjust);
                        break;
                    case LapTrigger lapTrigger:
                        this.mainView.CreateOrOpenLapTriggerDocument(lapTrigger);
                        break;
                    case SpeedCalculated speed:
                        this.mainView.CreateOrOpenCalculatedSpeedDocument(speed);
                        break;
                    case FuelConsumption fuel:
                        this.mainView.CreateOrOpenFuelConsumptionDocument(fuel);
                        break;
                    case ChannelContainer ccontainer:
                        this.mainView.CreateAndOpenCanOverView(ccontainer);
                        break;
                    case MasterDeviceGroup group1:
                        this.mainView.CreateOrOpenGroupCCPMasterDocument(group1);
                        break;
                    case ChannelCCP _:
                    case ChannelXCP _:
                    case XCPMasterDevice _:
                    case CCPMasterDevice _:
                        // Channel and master-device selections all open the view of their
                        // MasterDeviceBase ancestor, found through getParent.
                        this.mainView.CreateAndOpenMasterDeviceView(selected.getParent<MasterDeviceBase>());
                        break;

                    case ChannelECU _:
                    case ChannelECUUser _:
                        this.mainView.CreateAndOpenEcuChannelView((Channel) selected);
                        break;
                    case MathSourceContainer msc:
                        this.mainView.CreateAndOpenMathSourceContainerSheet(msc);
                        break;
                    case ConditionSourceContainer csc:
                        this.mainView.CreateAndOpenConditionSourceContainerSheet(csc);
                        break;
                    case PlatformSensorBox box:
                        this.mainView.CreateOrOpenPLSensorBoxDocument(box);
                        break;
                    case DevicePBX90OEM device:
                        this.mainView.CreateOrOpenPowerboxDeviceDocument(device);
                        break;
                    case Device device:
                        this.mainView.CreateOrOpenDeviceDocument(device);
                        break;
                    case Macro _:
                    case MacroAction _:
                    case MacroContainer _:
                        this.mainView.CreateOrOpenMacroContainerSheet(selected.getParent<MacroContainer>());
                        break;
                    case RaceCon.Model.Devices.Events.Event _:
                    case EventContainer _:
                        this.mainView.CreateOrOpenEventContainerSheet(selected.getParent<EventContainer>());
                        break;
                    case CanRouting _:
                        this.mainView.CreateOrOpenCanRoutingSheet((CanRouting) selected);
                        break;
                    case Pin pin:
                        this.mainView.CreateAndOpenPinToChannelEditor(pin);
                        break;
                    case ChannelCan _:
                        this.mainView.CreateAndOpenCanOverViewForCanIn(selected.getParent<ChannelContainer>(),
                            selected);

                        break;
                    case CanOutChannel _:
                    case CanOutChannelContainer _:
                        this.mainView.CreateAndOpenCanOverView(selected.getParent<CanOutChannelContainer>());
                        break;
                    case CanBus bus:
                        this.mainView.CreateAndOpenCanOverView(bus);
                        break;
                    // A user channel under a PLGroupAdjustmentChannelSource is cast to
                    // PinChannelMsi and opens the group-adjustment channel view. Other user
                    // channels open the generic view.
                    case UserChannel uc:
                        if (uc.Parent is PLGroupAdjustmentChannelSource)
                        {
                            this.mainView.CreateAndOpenPLGAChannelView((PinChannelMsi) uc);
                        }
                        else
                        {
                            this.mainView.CreateAndOpenUserChannelView(uc);
                        }
                        break;
                    case MathSource _:
                    case ConditionalSourceFunction _:
                        this.mainView.CreateAndOpenMathSourceContainerSheet(selected.getParent<MathSourceContainer>(),
                            selected as PinLessMeasurementSource);
                        break;
                    case ConditionSourceBase _:
                        this.mainView.CreateAndOpenConditionSourceContainerSheet(
                            selected.getParent<ConditionSourceContainer>(), (ConditionSourceBase)selected);
                        break;
                    // Computed sources open the computed channel editor. All other sources open
                    // the pin editor of the Pin they belong to.
                    case MeasurementSourceBase componentSource:
                        if (componentSource.isComputedSource())
                        {
                            this.mainView.CreateAndOpenComputedChannelEditor(componentSource);
                        }
                        else
                        {
                            this.mainView.CreateAndOpenPinToChannelEditor(
                                componentSource.getParent<Pin>());
                        }
                        break;
                    case MeasurementFolderContainer folder:
                        this.mainView.CreateOrOpenMeasurementFolderContainerDocument(folder);
                        break;
                    case ChannelVariable _:
                    case VariableContainer _:
                        this.mainView.CreateOrOpenVariableContainerDocument(selected.getParent<VariableContainer>());
                        break;
                    default:
                        // mBox is null-checked here, and a missing vehicle is passed on as null.
                        this.mainView.CreateOrOpenSystemOverViewDocument(BoxElement.mBox?.getBoxElement<Vehicle>());
                        break;
                }

                // A stored activator takes precedence over the ribbon refresh. It is copied and
                // the field cleared before it is invoked, so it runs at most once even if invoking
                // it leads back into Show.
                if (this.lastSheetActivator != null)
                {
                    System.Action activator = this.lastSheetActivator;
                    this.lastSheetActivator = null;
                    activator?.Invoke();
                    return;
                }

                // Without an activator, the ribbon is refreshed from the global selection.
                Handle(SelectionController.SelectedElements);
            }

            public override IEnumerable<BoxElements> GetSupportedDevices()
            {
                return SupportedDevices;
            }

            /// <summary>
            /// SupportedDevices holds every value of BoxElements, computed once for the type.
            /// </summary>
            static SystemRibbonHandler()
            {
                SupportedDevices = Enum.GetValues(typeof(BoxElements)).Cast<BoxElements>();
            }

            /// <summary>
            /// An empty saved layout falls back to the built-in resource layout. Every handler
            /// constructor follows the same pattern.
            /// </summary>
            public SystemRibbonHandler(MainView mainView) : base(mainView)
            {
                Layout = string.IsNullOrEmpty(RcSettings.Default.DockSysLayout)
                    ? Resources.DockSysLayout
                    : RcSettings.Default.DockSysLayout;
            }
        }

        /// <summary>
        /// Handler for the logger page. It shows one non-closable document per visible logger or
        /// telemetry device, and enables recording, group and channel commands from the active
        /// sheet.
        /// </summary>
        private sealed class LoggerRibbonHandler : RibbonHandler
        {
            public LoggerRibbonHandler(MainView mainView) : base(mainView)
            {
                Layout = string.IsNullOrEmpty(RcSettings.Default.DockLogLayout)
                    ? Resources.DockLogLayout
                    : RcSettings.Default.DockLogLayout;
            }

            /// <summary>
            /// Returned by GetSupportedDevices. The capacity of 13 equals the number of entries.
            /// </summary>
            private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>(13)
            {
                BoxElements.C50,
                BoxElements.C60,
                BoxElements.C65,
                BoxElements.C70,
                BoxElements.C80,
                BoxElements.MSI60,
                BoxElements.DDU10,
                BoxElements.DDU11,
                BoxElements.DDU9,
                BoxElements.DDU7,
                BoxElements.MS55,
                BoxElements.MS56,
                BoxElements.Telemetry
            };

            internal override void ResetLayout()
            {
                Layout = Resources.DockLogLayout;
            }

            internal override void StoreLayout()
            {
                RcSettings.Default.DockLogLayout = Layout;
            }

            /// <summary>
            /// All logger groups and tool pages are hidden and all nine commands disabled up front.
            /// The early return for a missing sheet therefore leaves a fully disabled logger
            /// ribbon, and the code after it only re-enables items.
            /// </summary>
            public override void Handle(BoxElementSet selection)
            {
                base.Handle(selection);

                var groupBar = this.mainView.pagTools;
                var pageBar = this.mainView.pagWindow;
                var gridBar = this.mainView.rpDspFmt;
                var barRec = this.mainView.rpgLogRec;
                var barChn = this.mainView.rpgLogChn;

                this.mainView.rpCMFmt.Visible = this.mainView.rpgLogGroup.Visible =
                    barChn.Visible = barRec.Visible = gridBar.Visible = pageBar.Visible =
                        groupBar.Visible = false;

                var btnRecAdd = this.mainView.btnLogRecAdd;
                var btnRecRename = this.mainView.btnLogRecRename;
                var btnRecDelete = this.mainView.btnLogRecDelete;

                var btnGroupAdd = this.mainView.btnLogGroupAdd;
                var btnGroupRename = this.mainView.btnLogGroupRename;
                var btnGroupDelete = this.mainView.btnLogGroupDelete;

                var btnChnAdd = this.mainView.btnLogChnAdd;
                var btnWpChnEdit = this.mainView.btnLogChnEdit;
                var btnChnDelete = this.mainView.btnLogChnDelete;

                btnRecAdd.Enabled = btnRecRename.Enabled = btnRecDelete.Enabled =
                    btnGroupAdd.Enabled = btnGroupRename.Enabled = btnGroupDelete.Enabled =
                        btnChnAdd.Enabled = btnWpChnEdit.Enabled = btnChnDelete.Enabled = false;

                var sheet = GetActiveSheet();
                if (sheet == null) return;

                // The recording group appears when the sheet's element lies under a GroupLogger.
                // Adding depends on the group, deleting on the element.
                var group = sheet.BoxElement.getParent<GroupLogger>();
                if (group != null)
                {
                    var element = sheet.BoxElement;
                    this.mainView.rpgLogRec.Visible = true;
                    this.mainView.btnLogRecAdd.Enabled = group.canAddRecording();
                    mainView.btnLogRecDelete.Enabled = element.canDelete();
                }

                // Only logging sheets can rename the recording, and only when it is unprotected.
                // Their group and channel groups appear only while the sheet shows content, and
                // each button asks the sheet whether it may be used.
                if (sheet is LoggingSheet loggingSheet)
                {
                    this.mainView.btnLogRecRename.Enabled = !sheet.BoxElement.IsProtected();

                    if (loggingSheet.IsContentShown)
                    {
                        this.mainView.rpgLogGroup.Visible = this.mainView.rpgLogChn.Visible = true;
                        this.mainView.btnLogGroupAdd.Enabled = loggingSheet.IsAddGroupEnabled();
                        this.mainView.btnLogGroupRename.Enabled = loggingSheet.IsEditGroupEnabled();
                        this.mainView.btnLogGroupDelete.Enabled = loggingSheet.IsDeleteGroupEnabled();
                        this.mainView.btnLogChnAdd.Enabled = loggingSheet.IsAddChannelEnabled();
                        this.mainView.btnLogChnEdit.Enabled = loggingSheet.IsEditChannelEnabled();
                        this.mainView.btnLogChnDelete.Enabled = loggingSheet.IsDeleteChannelEnabled();
                    }
                }
                else
                {
                    this.mainView.btnLogRecRename.Enabled = false;
                }

                // The device pages follow the device of the active sheet or view, not the
                // selection.
                HandleDeviceContext(GetCurrentDevice());
            }

            /// <summary>
            /// Opens a document for every visible logger device and makes it non-closable. It then
            /// either runs the stored activator or activates a chosen document. Without a
            /// selection, the choice is the first logger with logging enabled, then the first
            /// logger, then the first view of any kind. With a selection, it is the view whose
            /// element equals the selection or is its ancestor as tested by isChild. Nothing is
            /// activated when no view matches.
            /// </summary>
            internal override void Show(BoxElement selected, bool deserializeLayout = true)
            {
                if (deserializeLayout)
                {
                    this.mainView.dpToolbox.Options.ShowCloseButton = true;
                    this.mainView.DockManager.DeserializeFromString(this.Layout);
                    this.mainView.dpData.Options.ShowCloseButton = this.mainView.dpData.Options.AllowFloating = false;
                }

                // The toolbox visibility is taken from MainView's per-page table entry for the
                // logger page.
                this.mainView.dpToolbox.Visibility = this.mainView.dpToolboxVisibility[RibbonPageType.Logger];
                var views = new List<BaseView>();
                foreach (Device device in GetDevices(true))
                {
                    BaseView view = null;
                    if (device is PlatformLogger logger)
                    {
                        views.Add(view = this.mainView.CreateOrOpenDataLoggerDocument(logger));
                    }
                    else
                    {
                        views.Add(view = this.mainView.CreateOrOpenTelemetryDocument(device));
                    }

                    // AllowClose set to False stops the user from closing a per-device document.
                    view.Properties.AllowClose = DevExpress.Utils.DefaultBoolean.False;
                }

                if (this.lastSheetActivator != null)
                {
                    System.Action activator = this.lastSheetActivator;
                    this.lastSheetActivator = null;
                    activator?.Invoke();
                    return;
                }

                var saveView =
                    selected == null
                        ? views.FirstOrDefault(x => x.BoxElement is PlatformLogger logger && logger.EnableLogging) ??
                          views.FirstOrDefault(x => x.BoxElement is PlatformLogger) ?? views.FirstOrDefault()
                        : views.FirstOrDefault(x => Equals(selected, x.BoxElement) || selected.isChild(x.BoxElement));

                // Both calls are skipped when no view matched.
                saveView?.Manager.View.Controller.Activate(saveView);
                saveView?.OpenSpecificSheet<BaseSheet>(selected);
            }

            public override IEnumerable<BoxElements> GetSupportedDevices()
            {
                return SupportedDevices;
            }

            
            /// <summary>
            /// Narrows the base list to devices that have a direct GroupLogger or are
            /// TelemetryFM40.
            /// </summary>
            internal override IEnumerable<Device> GetDevices(bool onlyVisible)
            {
                return base.GetDevices(onlyVisible)
                    .Where(x => x.getDirectBoxElement<GroupLogger>() != null || x is TelemetryFM40);
            }

            /// <summary>
            /// Uses the element of the active sheet or view, so the device pages follow the open
            /// document.
            /// </summary>
            public override Device GetCurrentDevice()
            {
                return GetBoxElement()?.getDevice();
            }
        }

        /// <summary>
        /// Handler for the display page. It opens a non-closable document for each visible display
        /// group, and keeps the format, data, limit and page commands in step with a single
        /// selected display element.
        /// </summary>
        private sealed class DisplayRibbonHandler : RibbonHandler
        {
            /// <summary>
            /// The link editor's popup list. It is created in the constructor and filled just
            /// before each popup from the selected element's device.
            /// </summary>
            private readonly PopupContainerChannelControl ctrlChannels;

            /// <summary>
            /// Enables conversion to the two element kinds other than the selected one. Alarm,
            /// alarm icon and picture elements may convert to all three kinds; null or any other
            /// type disables the menu.
            /// </summary>
            private void RefreshChangeTo(XmlDisplayElementBase selection)
            {
                switch (selection)
                {
                    case XmlDisplayNumericElement _:
                        this.mainView.bsiDspFmtChangeTo.Enabled = true;
                        this.mainView.btnDspFmtChangeToNumeric.Enabled = false;
                        this.mainView.btnDspFmtChangeToLabel.Enabled = true;
                        this.mainView.btnDspFmtChangeToBargraph.Enabled = true;
                        break;
                    case XmlDisplayLabelElement _:
                        this.mainView.bsiDspFmtChangeTo.Enabled = true;
                        this.mainView.btnDspFmtChangeToNumeric.Enabled = true;
                        this.mainView.btnDspFmtChangeToLabel.Enabled = false;
                        this.mainView.btnDspFmtChangeToBargraph.Enabled = true;
                        break;
                    case XmlDisplayBargraphElement _:
                        this.mainView.bsiDspFmtChangeTo.Enabled = true;
                        this.mainView.btnDspFmtChangeToNumeric.Enabled = true;
                        this.mainView.btnDspFmtChangeToLabel.Enabled = true;
                        this.mainView.btnDspFmtChangeToBargraph.Enabled = false;
                        break;
                    case XmlDisplayAlarmElement _:
                    case XmlDisplayAlarmIconElement _:
                    case XmlDisplayPictureElement _:
                        this.mainView.bsiDspFmtChangeTo.Enabled = this.mainView.btnDspFmtChangeToNumeric.Enabled =
                            this.mainView.btnDspFmtChangeToLabel.Enabled =
                                this.mainView.btnDspFmtChangeToBargraph.Enabled = true;
                        break;
                    default:
                        this.mainView.bsiDspFmtChangeTo.Enabled = this.mainView.btnDspFmtChangeToNumeric.Enabled =
                            this.mainView.btnDspFmtChangeToLabel.Enabled =
                                this.mainView.btnDspFmtChangeToBargraph.Enabled = false;
                        break;
                }
            }

            /// <summary>
            /// Rebuilds both menus from scratch on every call. The targets are the sibling display
            /// pages of the element's page that are unprotected and are not that page itself. An
            /// element that sits on a DisplayPageAll gets no targets at all. A DisplayPageAll
            /// target appears only in the move menu, inserted at the top. Each menu is enabled only
            /// if it ended up with items.
            /// </summary>
            private void RefreshCopyToMoveTo(XmlDisplayElementBase selection)
            {
                this.mainView.bsiDspFmtCopyTo.Enabled = this.mainView.bsiDspFmtMoveTo.Enabled = false;
                this.mainView.bsiDspFmtCopyTo.ItemLinks.Clear();
                this.mainView.bsiDspFmtMoveTo.ItemLinks.Clear();

                if (selection == null)
                {
                    return;
                }

                // The list holds every DisplayPageBase under the parent of the element's own page,
                // including that page, which is why the loop tests for it.
                var pages = selection.getParent<DisplayPageBase>().Parent.getDirectBoxElementList<DisplayPageBase>();

                foreach (DisplayPageBase page in pages)
                {
                    if (!page.IsProtected())
                    {
                        if (!Equals(selection.Parent, page) && !(selection.Parent is DisplayPageAll))
                        {
                            // Captions use a 1-based index. Example: a page at DisplayPage index 2
                            // named Main reads 3-Main.
                            var pageNr = page.getParentIndex<DisplayPage>() + 1;
                            if (page is DisplayPageAll)
                            {
                                var moveAllMenu =
                                    new BarButtonItem(this.mainView.rbnMain.Manager, $"{pageNr}-{page.Name}")
                                    {
                                        Tag = page
                                    };
                                // The target page travels in Tag and is read back in the click
                                // handler, so the lambda takes it from the clicked item instead of
                                // from the loop.
                                moveAllMenu.ItemClick += (_, e) => MoveToDisplayPage((DisplayPageBase) e.Item.Tag);

                                this.mainView.bsiDspFmtMoveTo.ItemLinks.Insert(0, moveAllMenu);
                            }
                            else
                            {
                                string name = $"{pageNr}-{page.Name}";
                                var moveMenu = new BarButtonItem(this.mainView.rbnMain.Manager,
                                    name)
                                {
                                    Tag = page
                                };

                                var copyMenu = new BarButtonItem(this.mainView.rbnMain.Manager,
                                    name)
                                {
                                    Tag = page
                                };

                                moveMenu.ItemClick += (_, e) => MoveToDisplayPage((DisplayPageBase) e.Item.Tag);
                                copyMenu.ItemClick += (_, e) => CopyToDisplayPage((DisplayPageBase) e.Item.Tag);
                                this.mainView.bsiDspFmtCopyTo.ItemLinks.Add(copyMenu);
                                this.mainView.bsiDspFmtMoveTo.ItemLinks.Add(moveMenu);
                            }
                        }
                    }
                }

                this.mainView.bsiDspFmtCopyTo.Enabled = this.mainView.bsiDspFmtCopyTo.ItemLinks.Count > 0;
                this.mainView.bsiDspFmtMoveTo.Enabled = this.mainView.bsiDspFmtMoveTo.ItemLinks.Count > 0;
            }

            /// <summary>
            /// Disables every format item first, so a null selection only writes the wizard state,
            /// which is disabled. Text-like elements then get font size and alignment; channel
            /// source elements get colours and border; bargraphs lose font size and alignment
            /// again; and arrangement is set for any unprotected element.
            /// </summary>
            private void RefreshFormat(XmlDisplayElementBase selection)
            {
                this.mainView.beiDspFmtBackground.Enabled = this.mainView.bsiDspFmtArrangement.Enabled =
                    this.mainView.beiDspFmtForeground.Enabled = this.mainView.bsiDspFmtBorderStyle.Enabled =
                        this.mainView.bsiDspFmtAlignment.Enabled = this.mainView.bsiDspFmtFS.Enabled = false;

                this.mainView.btnDspFmtWizard.Enabled = selection != null;

                if (selection == null)
                {
                    return;
                }

                var isProtected = selection.IsProtected();
                if (selection is XmlDisplayAlphaNumericElement || selection is XmlDisplayLabelElement)
                {
                    // The ternaries pick the cast that matches the type tested just above; any
                    // other type was already excluded by the if.
                    var aFontSize = selection is XmlDisplayAlphaNumericElement
                        ? ((XmlDisplayAlphaNumericElement) selection).FontSize
                        : ((XmlDisplayLabelElement) selection).FontSize;
                    var alignment = selection is XmlDisplayAlphaNumericElement
                        ? ((XmlDisplayAlphaNumericElement) selection).Alignment
                        : ((XmlDisplayLabelElement) selection).Alignment;
                    this.mainView.bsiDspFmtFS.Enabled =
                        this.mainView.bsiDspFmtAlignment.Enabled = !isProtected;

                    this.mainView.bciDspFmtFSTiny.Checked = aFontSize == FontSize.tiny;
                    this.mainView.bciDspFmtFSSmall.Checked = aFontSize == FontSize.small;
                    this.mainView.bciDspFmtFSNormal.Checked = aFontSize == FontSize.normal;
                    this.mainView.bciDspFmtFSLarge.Checked = aFontSize == FontSize.large;
                    this.mainView.bciDspFmtFSXLarge.Checked = aFontSize == FontSize.extralarge;
                    this.mainView.bciDspFmtFSXXLarge.Checked = aFontSize == FontSize.xxlarge;
                    this.mainView.bciDspFmtFSXXXLarge.Checked = aFontSize == FontSize.xxxlarge;

                    this.mainView.bciDspFmtTopLeft.Checked = alignment == ContentAlignment.TopLeft;
                    this.mainView.bciDspFmtTopCenter.Checked = alignment == ContentAlignment.TopCenter;
                    this.mainView.bciDspFmtTopRight.Checked = alignment == ContentAlignment.TopRight;
                    this.mainView.bciDspFmtMiddleLeft.Checked = alignment == ContentAlignment.MiddleLeft;
                    this.mainView.bciDspFmtMiddleCenter.Checked = alignment == ContentAlignment.MiddleCenter;
                    this.mainView.bciDspFmtMiddleRight.Checked = alignment == ContentAlignment.MiddleRight;
                    this.mainView.bciDspFmtBottomLeft.Checked = alignment == ContentAlignment.BottomLeft;
                    this.mainView.bciDspFmtBottomCenter.Checked = alignment == ContentAlignment.BottomCenter;
                    this.mainView.bciDspFmtBottomRight.Checked = alignment == ContentAlignment.BottomRight;
                }

                if (selection is XmlDisplayChannelSourceElement source)
                {
                    this.mainView.beiDspFmtBackground.Enabled = this.mainView.beiDspFmtForeground.Enabled =
                        this.mainView.bsiDspFmtBorderStyle.Enabled = !isProtected;

                    this.mainView.bciDspFmtNone.Checked = source.BorderStyle == StyleType.none;
                    this.mainView.bciDspFmtSingleLine.Checked = source.BorderStyle == StyleType.single_line;
                    this.mainView.bciDspFmtDoubleLine.Checked = source.BorderStyle == StyleType.double_line;
                    this.mainView.bciDspFmtHorzSingleLine.Checked =
                        source.BorderStyle == StyleType.single_top;
                    this.mainView.bciDspFmtVertSingleLine.Checked =
                        source.BorderStyle == StyleType.single_side;

                    this.mainView.beiDspFmtForeground.EditValue = source.ForeGround;
                    this.mainView.beiDspFmtBackground.EditValue = source.BackGround;
                }

                if (selection is XmlDisplayBargraphElement)
                {
                    this.mainView.bsiDspFmtFS.Enabled = this.mainView.bsiDspFmtAlignment.Enabled = false;
                }

                // Child index 0 is the front: an element at index 0 cannot move further forward,
                // and one at the last index cannot move further back. Example with three children:
                // index 0 enables only the two send buttons, index 1 all four, index 2 only the
                // two bring buttons. Elements on a DisplayPageAll get all four disabled, and their
                // tooltips carry the extra hint.
                var isAllPage = selection.getParent<DisplayPageAll>() != null;
                this.mainView.bsiDspFmtArrangement.Enabled = !isProtected;
                if (this.mainView.bsiDspFmtArrangement.Enabled)
                {
                    var index = selection.getParentIndex<XmlDisplayElementBase>();
                    this.mainView.btnDspBringToFront.Enabled = !isAllPage && index > 0;
                    this.mainView.btnDspBringForward.Enabled = !isAllPage && index > 0;
                    this.mainView.btnDspSendBackward.Enabled =
                        !isAllPage && index < selection.Parent.ChildElements.Count - 1;
                    this.mainView.btnDspSendToBack.Enabled =
                        !isAllPage && index < selection.Parent.ChildElements.Count - 1;

                    if (!isAllPage)
                    {
                        this.mainView.btnDspBringToFront.SuperTip.RecreateToolTip(Resources.strButtonBringToFront,
                            Resources.strDisplayElementToolTipBringToFront);
                        this.mainView.btnDspBringForward.SuperTip.RecreateToolTip(Resources.strButtonBringForward,
                            Resources.strElementToolTipBringForward);
                        this.mainView.btnDspSendToBack.SuperTip.RecreateToolTip(Resources.strButtonSendToBack,
                            Resources.strDisplayElementToolTipSendToBack);
                        this.mainView.btnDspSendBackward.SuperTip.RecreateToolTip(Resources.strButtonSendBackward,
                            Resources.strElementToolTipSendBackward);
                    }
                    else
                    {
                        var allPageHint = Resources.strAllPageHint;
                        this.mainView.btnDspBringToFront.SuperTip.RecreateToolTip(Resources.strButtonBringToFront,
                            Resources.strDisplayElementToolTipBringToFront, allPageHint);
                        this.mainView.btnDspBringForward.SuperTip.RecreateToolTip(Resources.strButtonBringForward,
                            Resources.strElementToolTipBringForward, allPageHint);
                        this.mainView.btnDspSendToBack.SuperTip.RecreateToolTip(Resources.strButtonSendToBack,
                            Resources.strDisplayElementToolTipSendToBack, allPageHint);
                        this.mainView.btnDspSendBackward.SuperTip.RecreateToolTip(Resources.strButtonSendBackward,
                            Resources.strElementToolTipSendBackward, allPageHint);
                    }
                }
            }

            /// <summary>
            /// Fills the text and link editors with their change handlers detached, so the update
            /// does not trigger them. Labels show their name, alphanumeric elements their format
            /// string with placeholder, and anything else an empty, disabled editor. The link
            /// editor shows the linked channel of bargraph and numeric elements, or an alarm's
            /// value channel. For other types the default branch returns from inside try, and
            /// finally still re-attaches the handler.
            /// </summary>
            private void RefreshData(XmlDisplayElementBase selection)
            {
                var recEdit = this.mainView.beiDspDataText;
                recEdit.EditValueChanged -= this.mainView.beiDspDataText_EditValueChanged;
                switch (selection)
                {
                    case XmlDisplayLabelElement element:
                    {
                        recEdit.Enabled = !selection.IsProtected();
                        recEdit.EditValue = element.Name;

                        break;
                    }
                    case XmlDisplayAlphaNumericElement anElement:
                    {
                        recEdit.Enabled = !selection.IsProtected();
                        recEdit.EditValue = anElement.getFormatStringWithPlaceHolder();
                        break;
                    }
                    default:
                        recEdit.Enabled = false;
                        recEdit.EditValue = string.Empty;
                        break;
                }

                recEdit.EditValueChanged += this.mainView.beiDspDataText_EditValueChanged;


                var recLink = this.mainView.beiDspDataLink;
                try
                {
                    recLink.EditValueChanged -= this.mainView.beiDspDataLink_EditValueChanged;
                    recLink.Enabled = false;
                    switch (selection)
                    {
                        case XmlDisplayBargraphElement _:
                        case XmlDisplayNumericElement _:
                            recLink.EditValue = selection.LinkedChannel;
                            break;
                        case XmlDisplayAlarmElement alarmElement:
                            recLink.EditValue = alarmElement.ValChannelRef.Channel;
                            break;
                        default:
                            recLink.EditValue = string.Empty;
                            return;
                    }

                    recLink.Enabled = !selection.IsProtected();
                }
                finally
                {
                    recLink.EditValueChanged += this.mainView.beiDspDataLink_EditValueChanged;
                }
            }

            /// <summary>
            /// Fills the popup with every available input channel of the selected element's device
            /// and marks the element's linked channel. The device has to implement IDeviceDynConfig
            /// for the cast to succeed. When the first selected element is not a display element,
            /// the list is left as it was.
            /// </summary>
            private void LinkCtrl_BeforePopup(object sender, EventArgs e)
            {
                if (SelectionController.SelectedElements.getFirstKey() is XmlDisplayElementBase element)
                {
                    this.ctrlChannels.fillChannelList(
                        ((IDeviceDynConfig) element.getDevice()).getAvailableInputChannels(AvailableChannelsMode.All,
                            false, true, null).ToArray(), element.LinkedChannel);
                }
            }

            /// <summary>
            /// The limit groups are enabled only for channel source elements. isLabel is true for
            /// labels and for any protected element, and it blocks the Use toggles and every limit
            /// editor. For each existing limit decoration, colours and border styles come from the
            /// alphanumeric or bargraph decoration, and the spin mask is set from the limit's
            /// decimals and the format's places. The closing block sets the Use toggles and the
            /// editors' enabled states from UseLowerLimit and UseUpperLimit.
            /// </summary>
            private void RefreshLimit(XmlDisplayElementBase selection)
            {
                var element = selection as XmlDisplayChannelSourceElement;
                foreach (RibbonPageGroup page in this.mainView.rpDspFmt.Groups)
                {
                    page.Enabled = element != null;
                }

                if (element == null)
                {
                    return;
                }

                var isLabel = element.IsProtected() || element is XmlDisplayLabelElement;
                this.mainView.btnDspFmtLwrUse.Enabled = this.mainView.btnDspFmtUprUse.Enabled = !isLabel;

                var lwrForeground = this.mainView.btnDspFmtLwrForecolor;
                var lwrBackground = this.mainView.btnDspFmtLwrBackcolor;
                var uprForeground = this.mainView.btnDspFmtUprForecolor;
                var uprBackground = this.mainView.btnDspFmtUprBackcolor;
                var lowerDeco = element.LowerLimitDeco;
                if (lowerDeco != null)
                {
                    var places = 0;
                    var decPlaces = lowerDeco.Limit.GetDecimalsCount();

                    switch (element)
                    {
                        case XmlDisplayLabelElement _:
                            // Labels keep their colours and styles; the enable states at the end
                            // disable their limit editors.
                            break;
                        case XmlDisplayAlphaNumericElement anElement:
                            lwrForeground.EditValue = lowerDeco.AlphaNumDeco.TextFGCol.ToColor();
                            lwrBackground.EditValue = lowerDeco.AlphaNumDeco.TextBGCol.ToColor();
                            this.mainView.bciDspFmtLwrNone.Checked = lowerDeco.AlphaNumDeco.style == StyleType.none;
                            this.mainView.bciDspFmtLwrSingleLine.Checked =
                                lowerDeco.AlphaNumDeco.style == StyleType.single_line;
                            this.mainView.bciDspFmtLwrDoubleLine.Checked =
                                lowerDeco.AlphaNumDeco.style == StyleType.double_line;
                            this.mainView.bciDspFmtLwrHSingleLine.Checked =
                                lowerDeco.AlphaNumDeco.style == StyleType.single_top;
                            this.mainView.bciDspFmtLwrVSingleLine.Checked =
                                lowerDeco.AlphaNumDeco.style == StyleType.single_side;

                            // places receives the decimal places taken from the element's format.
                            // For bargraphs, an f is appended to the linked channel's format
                            // first; without a linked channel, places stays 0.
                            XmlDisplayAlphaNumericElement.getIntAndDecPlaces(anElement.Format, out places);
                            break;
                        case XmlDisplayBargraphElement bargraphElement:
                            lwrForeground.EditValue = lowerDeco.BarGraphDeco.BarFGCol.ToColor();
                            lwrBackground.EditValue = lowerDeco.BarGraphDeco.BarBGCol.ToColor();
                            this.mainView.bciDspFmtLwrNone.Checked = lowerDeco.BarGraphDeco.style == StyleType.none;
                            this.mainView.bciDspFmtLwrSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.single_line;
                            this.mainView.bciDspFmtLwrDoubleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.double_line;
                            this.mainView.bciDspFmtLwrHSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.single_top;
                            this.mainView.bciDspFmtLwrVSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.single_side;
                            if(bargraphElement.LinkedChannel != null) XmlDisplayAlphaNumericElement.getIntAndDecPlaces(bargraphElement.LinkedChannel.Format + "f", out places);
                            break;
                    }
                    var repEdit = (RepositoryItemSpinEdit) this.mainView.btnDspFmtLwrLimit.Edit;
                    // Example: a limit of 12.5 has 1 decimal, so with places 2 the mask is F2. A
                    // limit with 2 or more decimals, or places 0, gives F0.
                    repEdit.Mask.EditMask = decPlaces < places ? $"F{places}" : "F0";

                    this.mainView.btnDspFmtLwrLimit.EditValue = element.LowerLimitDeco?.Limit;
                }

                var upperDeco = element.UpperLimitDeco;
                if (upperDeco != null)
                {
                    var places = 0;
                    var decPlaces = upperDeco.Limit.GetDecimalsCount();

                    switch (element)
                    {
                        // As above; the default branch would write 0 into a label's limits.
                        case XmlDisplayLabelElement _:
                            break;
                        case XmlDisplayAlphaNumericElement anElement1:
                            uprForeground.EditValue = upperDeco.AlphaNumDeco.TextFGCol.ToColor();
                            uprBackground.EditValue = upperDeco.AlphaNumDeco.TextBGCol.ToColor();
                            this.mainView.btnDspFmtUprNone.Checked = upperDeco.AlphaNumDeco.style == StyleType.none;
                            this.mainView.btnDspFmtUprSingleLine.Checked =
                                upperDeco.AlphaNumDeco.style == StyleType.single_line;
                            this.mainView.btnDspFmtUprDoubleLine.Checked =
                                upperDeco.AlphaNumDeco.style == StyleType.double_line;
                            this.mainView.btnDspFmtUprHSingleLine.Checked =
                                upperDeco.AlphaNumDeco.style == StyleType.single_top;
                            this.mainView.btnDspFmtUprVSingleLine.Checked =
                                upperDeco.AlphaNumDeco.style == StyleType.single_side;

                            XmlDisplayAlphaNumericElement.getIntAndDecPlaces(anElement1.Format, out places);
                            break;
                        case XmlDisplayBargraphElement bargraphElement:
                            uprForeground.EditValue = upperDeco.BarGraphDeco.BarFGCol.ToColor();
                            uprBackground.EditValue = upperDeco.BarGraphDeco.BarBGCol.ToColor();
                            this.mainView.btnDspFmtUprNone.Checked = upperDeco.BarGraphDeco.style == StyleType.none;
                            this.mainView.btnDspFmtUprSingleLine.Checked =
                                upperDeco.BarGraphDeco.style == StyleType.single_line;
                            this.mainView.btnDspFmtUprDoubleLine.Checked =
                                upperDeco.BarGraphDeco.style == StyleType.double_line;
                            this.mainView.btnDspFmtUprHSingleLine.Checked =
                                upperDeco.BarGraphDeco.style == StyleType.single_top;
                            this.mainView.btnDspFmtUprVSingleLine.Checked =
                                upperDeco.BarGraphDeco.style == StyleType.single_side;

                            if (bargraphElement.LinkedChannel != null)
                                XmlDisplayAlphaNumericElement.getIntAndDecPlaces(bargraphElement.LinkedChannel.Format + "f", out places);
                            break;
                        // Types other than labels, alphanumeric and bargraph elements blank all
                        // four colours and both limit values, and disable the limit items. The
                        // upper limit value, the Down states and the editors' enabled states are
                        // written again below. The colours, the lower limit value of 0 and the
                        // disabled Use toggles remain.
                        default:
                            lwrForeground.EditValue = lwrBackground.EditValue = uprForeground.EditValue =
                                uprBackground.EditValue = Color.Transparent;

                            this.mainView.btnDspFmtLwrLimit.EditValue = this.mainView.btnDspFmtUprLimit.EditValue = 0;
                            lwrForeground.Enabled = lwrBackground.Enabled =
                                this.mainView.btnDspFmtLwrBorderStyle.Enabled =
                                    this.mainView.btnDspFmtLwrLimit.Enabled =
                                        this.mainView.btnDspFmtLwrUse.Enabled =
                                            this.mainView.btnDspFmtUprUse.Enabled =
                                                this.mainView.btnDspFmtUprLimit.Enabled =
                                                    this.mainView.btnDspFmtUprBorderStyle.Enabled =
                                                        uprForeground.Enabled = uprBackground.Enabled = false;
                            this.mainView.btnDspFmtLwrUse.Down = this.mainView.btnDspFmtUprUse.Down = false;
                            break;
                    }

                    var uprRepEdit = (RepositoryItemSpinEdit) this.mainView.btnDspFmtUprLimit.Edit;
                    uprRepEdit.Mask.EditMask = decPlaces < places ? $"F{places}" : "F0";
                    this.mainView.btnDspFmtUprLimit.EditValue = element.UpperLimitDeco?.Limit;
                }

                // These lines set the final state of the limit items: each editor is usable only
                // when its limit is switched on and the element is neither a label nor protected.
                this.mainView.btnDspFmtLwrUse.Down = element.UseLowerLimit;
                this.mainView.btnDspFmtUprUse.Down = element.UseUpperLimit;
                lwrForeground.Enabled = element.UseLowerLimit && !isLabel;
                lwrBackground.Enabled = element.UseLowerLimit && !isLabel;
                this.mainView.btnDspFmtLwrBorderStyle.Enabled = element.UseLowerLimit && !isLabel;
                this.mainView.btnDspFmtLwrLimit.Enabled = element.UseLowerLimit && !isLabel;

                uprForeground.Enabled = element.UseUpperLimit && !isLabel;
                uprBackground.Enabled = element.UseUpperLimit && !isLabel;
                this.mainView.btnDspFmtUprBorderStyle.Enabled = element.UseUpperLimit && !isLabel;
                this.mainView.btnDspFmtUprLimit.Enabled = element.UseUpperLimit && !isLabel;
            }

            /// <summary>
            /// Treats the selection as a display element only on the two sheet types tested here,
            /// and only when it belongs to that sheet. Either its DisplayPageAll ancestor passes
            /// isChild against the device of the sheet's element, or the selection itself passes
            /// isChild against the sheet's element. Otherwise null is passed on, and each refresh
            /// method disables its items.
            /// </summary>
            private void HandleDisplayElementCategory(BoxElement selection)
            {
                XmlDisplayElementBase selectedElement = null;
                var sheet = GetActiveSheet();
                if (sheet is DisplayCtrlSheetDDU8 || sheet is DisplayAlarmsSheet)
                {
                    var page = selection?.getParent<DisplayPageAll>();
                    if (page?.isChild(sheet.BoxElement.getDevice()) == true)
                    {
                        selectedElement = selection as XmlDisplayElementBase;
                    }
                    else if (selection?.isChild(sheet.BoxElement) == true)
                    {
                        selectedElement = selection as XmlDisplayElementBase;
                    }
                }

                RefreshFormat(selectedElement);
                RefreshChangeTo(selectedElement);
                RefreshCopyToMoveTo(selectedElement);
                RefreshData(selectedElement);
                RefreshLimit(selectedElement);
            }

            /// <summary>
            /// Moves every selected display element that is not on a DisplayPageAll to the target
            /// page as one CmdActionList, so a single undo reverts all the moves. The description
            /// carries the number of moves and the page name. Afterwards the active sheet's element
            /// is selected again.
            /// </summary>
            private void MoveToDisplayPage(DisplayPageBase page)
            {
                var commands = new List<ICmd>();
                foreach (XmlDisplayElementBase element in SelectionController.SelectedElements.getElements<XmlDisplayElementBase>())
                {
                    if (!(element.Parent is DisplayPageAll))
                    {
                        commands.Add(new CmdMoveNode(page, element));
                    }
                }

                CmdStack.add(new CmdActionList(commands,
                        string.Format(Resources.strMoveDisplayElementToPage, commands.Count, page.Name)));
                var oldElement = GetActiveSheet()?.BoxElement;
                if (oldElement != null)
                {
                    BoxElement.mBox.selectedBoxElement(this, oldElement);
                }
            }

            /// <summary>
            /// Works like MoveToDisplayPage but copies. Each eligible element is wrapped in its own
            /// ClipboardData and pasted onto the target page, all in one action list.
            /// </summary>
            private void CopyToDisplayPage(DisplayPageBase page)
            {
                var commands = new List<ICmd>();
                foreach (XmlDisplayElementBase element in SelectionController.SelectedElements.getElements<XmlDisplayElementBase>())
                {
                    if (!(element.Parent is DisplayPageAll))
                    {
                        commands.Add(new CmdPasteNode(page,
                            new ClipboardData(new() {element}).getBoxElementList()));
                    }
                }

                CmdStack.add(new CmdActionList(commands,
                        string.Format(Resources.strCopyDisplayElementToPage, commands.Count, page.Name)), true);
            }

            internal override void ResetLayout()
            {
                Layout = Resources.DockDisplayLayout;
            }

            internal override void StoreLayout()
            {
                RcSettings.Default.DockDisplayLayout = Layout;
            }

            /// <summary>
            /// After the base hide, the channel popup is emptied, and the link editor is cleared
            /// while an empty temporary selection is in place; resetTempSelection then ends it. The
            /// editor's change handler stays attached here, so anything it does while EditValue
            /// becomes null runs against the empty selection.
            /// </summary>
            internal override void Hide(DockManager manager)
            {
                base.Hide(manager);
                this.ctrlChannels.clearChannelList();

                SelectionController.setTempSelection(new BoxElementSet());
                this.mainView.beiDspDataLink.EditValue = null;
                SelectionController.resetTempSelection();
            }

            /// <summary>
            /// Returns right after the base clipboard refresh when neither a sheet nor a view
            /// provides an element. GroupDisplayDDU10 groups get the page-set group and always hide
            /// and close the toolbox. Other groups take the toolbox visibility stored for the
            /// display page.
            /// </summary>
            public override void Handle(BoxElementSet selection)
            {
                base.Handle(selection);

                var box = GetBoxElement();
                if (box == null) return;

                var pageBar = this.mainView.pagTools;
                this.mainView.rpCMFmt.Visible = this.mainView.pagWindow.Visible = pageBar.Visible = false;
                this.mainView.rpDspFmt.Visible = true;

                var group = box.getParent<GroupDisplay>();
                var platform = group as GroupDisplayDDU10;
                if (platform != null)
                {
                    this.mainView.rpgDspPageSet.Visible = !group.IsLedConfigOnly;
                    this.mainView.rpgDspPageSet.Enabled = !group.IsProtected();
                    // A null ActivePageSet leaves the caption null.
                    this.mainView.btnDspPageSet.Caption = platform.ActivePageSet?.DisplayName;
                    this.mainView.dpToolbox.Visibility = DockVisibility.Hidden;
                    this.mainView.dpToolbox.Close();
                }
                else
                {
                    this.mainView.dpToolbox.Visibility =
                        this.mainView.dpToolboxVisibility[RibbonPageType.Display];
                    this.mainView.rpgDspPageSet.Visible = false;
                }

                var sheet = GetActiveSheet();
                // Page commands exist only on the two control sheet types. Adding needs an
                // unprotected parent, where a missing parent counts as protected, and fewer pages
                // than the group allows. Deleting needs an unprotected page and more than one
                // page. Example: a maximum of 8 with 8 pages disables add, and a single page
                // cannot be deleted.
                if (sheet is DisplayCtrlSheetDDU10 || sheet is DisplayCtrlSheetDDU8)
                {
                    if (group.IsLedConfigOnly)
                    {
                        this.mainView.rpgDspClipboard.Visible = this.mainView.rpgDspPage.Visible = false;
                    }
                    else
                    {
                        this.mainView.rpgDspClipboard.Visible = true;
                        var selected = sheet.BoxElement;
                        var parent = selected.Parent;

                        this.mainView.rpgDspPage.Visible = true;
                        // Element ids can be shown only on DisplayCtrlSheetDDU8 sheets.
                        this.mainView.btnDspPageShowIds.Visibility = sheet is DisplayCtrlSheetDDU8
                            ? BarItemVisibility.Always
                            : BarItemVisibility.Never;
                        var pageCount =
                            parent?.getDirectBoxElementList<DisplayPage>()?.Count;
                        this.mainView.btnDspPageAdd.Enabled = !(parent?.IsProtected() ?? true) &&
                                                        (pageCount ?? 0) < group.GetMaxPages();
                        if (selected is DisplayPage page)
                        {
                            this.mainView.beiDspPageBackground.EditValue = page.XmlBackColorGUI;
                            var isProtected = page.IsProtected();

                            this.mainView.btnDspPageRename.Enabled =
                                this.mainView.beiDspPageBackground.Enabled = !isProtected;

                            this.mainView.btnDspPageDelete.Enabled = !isProtected && (pageCount ?? 0) > 1;

                            this.mainView.btnDspPageShowAll.Enabled = true;
                        }
                        else
                        {
                            this.mainView.btnDspPageRename.Enabled = this.mainView.btnDspPageDelete.Enabled =
                                this.mainView.beiDspPageBackground.Enabled =
                                    this.mainView.btnDspPageShowAll.Enabled = false;
                        }

                        // The toggle states are copied from the display settings on every refresh.
                        this.mainView.btnDspPageShowAlarms.Down = RcSettings.Default.ShowLimits;
                        this.mainView.btnDspPageShowIds.Down = RcSettings.Default.ShowElementIDs;
                        this.mainView.btnDspPageShowGrid.Down = RcSettings.Default.DisplayShowGrid;
                        this.mainView.btnDspPageSnapToGrid.Down = RcSettings.Default.Snap2Grid;
                        this.mainView.btnDspPageShowAll.Down = RcSettings.Default.ShowAllPageElements;
                    }
                }
                else
                {
                    this.mainView.rpgDspClipboard.Visible = true;
                    this.mainView.rpgDspPage.Visible = false;
                }

                // Element-level items react only to a selection of exactly one element; a
                // multi-selection is treated like no selection.
                HandleDeviceContext(GetCurrentDevice());
                HandleDisplayElementCategory(selection?.Count == 1 ? selection.getFirstKey() : null);
            }

            public override Device GetCurrentDevice()
            {
                return GetBoxElement()?.getDevice();
            }

            /// <summary>
            /// Restores the layout with the toolbox and data panels fixed. It opens a non-closable
            /// document for every visible device whose GroupDisplay is both object-visible and
            /// data-visible, then opens the part matching the selected element's type. A stored
            /// activator then takes over; otherwise a display is picked, and its sheet for the
            /// selection is opened and activated.
            /// </summary>
            internal override void Show(BoxElement selected, bool deserializeLayout = true)
            {
                if (deserializeLayout)
                {
                    this.mainView.DockManager.DeserializeFromString(this.Layout);
                    this.mainView.dpToolbox.Options.ShowCloseButton = this.mainView.dpToolbox.Options.AllowFloating =
                        this.mainView.dpData.Options.ShowCloseButton =
                            this.mainView.dpData.Options.AllowFloating = false;
                }

                var devices = GetDevices(true);
                var displayDevices = devices.Select(d => Tuple.Create(d, d.getDirectBoxElement<GroupDisplay>()))
                    .Where(t => t.Item2 != null && t.Item2.isObjectVisible() &&
                                t.Item2.isDataVisible()).ToList();

                foreach (var g in displayDevices)
                {
                    var view = this.mainView.CreateOrOpenDisplayDocument(g.Item2);
                    view.Properties.AllowClose = DevExpress.Utils.DefaultBoolean.False;
                }

                switch (selected)
                {
                    case GroupDisplay groupDisplay:
                        this.mainView.CreateOrOpenDisplayDocument(groupDisplay);
                        break;
                    case DisplayPageBase displayPage:
                        this.mainView.CreateOrOpenDisplayPage(displayPage);
                        break;
                    case XmlDisplayElementBase element:
                        this.mainView.CreateOrOpenDisplayElement(element);
                        break;
                    case DDUXAlarmElement alarm:
                        this.mainView.CreateOrOpenDDUXDisplayAlarmElement(alarm);
                        break;
                    case DisplayAlarmArea displayAlarmArea:
                        this.mainView.CreateOrOpenDisplayAlarmArea(displayAlarmArea);
                        break;
                    case DDUXElement ddux:
                        this.mainView.CreateOrOpenDisplayElement(ddux);
                        break;
                    case DisplayAlarmContainer container:
                        this.mainView.CreateAndOpenDisplayAlarmContainerSheet(container);
                        break;
                    case LEDSource ledSource:
                        this.mainView.CreateAndOpenLEDSourceEditor(ledSource);
                        break;
                    case RaceCon.Model.Menu menu:
                        this.mainView.CreateAndOpenMenuEditor(menu);
                        break;
                }

                if (this.lastSheetActivator != null)
                {
                    System.Action activator = this.lastSheetActivator;
                    this.lastSheetActivator = null;
                    activator?.Invoke();
                    return;
                }

                var selectedDevice = selected?.getParent<Device>();
                // Preference order: the display whose device is the selection's device, then the
                // last one whose device is not CASM3, then the last one of all.
                var firstDisplay = displayDevices.FirstOrDefault(t => t.Item1 == selectedDevice) ?? 
                                   displayDevices.LastOrDefault(t => !(t.Item1 is CASM3)) ??
                                   displayDevices.LastOrDefault();
                var group = firstDisplay?.Item2;
                if (group != null)
                {
                    var view = this.mainView.CreateOrOpenDisplayDocument(group);
                    var sheet = view.OpenSpecificSheet<BaseSheet>(selected);
                    if (sheet != null)
                    {
                        this.mainView.DocumentsContainer.ActivateDocument(sheet);
                    }
                }
            }

           public override IEnumerable<BoxElements> GetSupportedDevices()
            {
                return SupportedDevices;
            }


            /// <summary>
            /// The capacity of 7 equals the number of entries.
            /// </summary>
            private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>(7)
            {
                BoxElements.CASM3,
                BoxElements.DDU7,
                BoxElements.DDU8,
                BoxElements.DDU10,
                BoxElements.DDU11,
                BoxElements.DDU9,
                BoxElements.DDUS2Plus
            };

            /// <summary>
            /// On top of the base visibility filter, only Platform devices that report a
            /// GroupDisplay pass.
            /// </summary>
            internal override IEnumerable<Device> GetDevices(bool onlyVisible)
            {
                return base.GetDevices(onlyVisible)
                    .Where(x => x is Platform platform && platform.HasGroupDisplay);
            }

            /// <summary>
            /// Wires the channel popup into the link editor's repository item and fills it only
            /// when a popup opens, through BeforePopup.
            /// </summary>
            public DisplayRibbonHandler(MainView mainView) : base(mainView)
            {
                Layout = string.IsNullOrEmpty(RcSettings.Default.DockDisplayLayout)
                    ? Resources.DockDisplayLayout
                    : RcSettings.Default.DockDisplayLayout;

                var repository = (RepositoryItemPopupContainerEdit) this.mainView.beiDspDataLink.Edit;
                repository.PopupControl = this.ctrlChannels = new();

                repository.BeforePopup += LinkCtrl_BeforePopup;
            }
        }

        /// <summary>
        /// Handler for the measurement page. It works from the vehicle's MeasurementFolderContainer
        /// and its active MuV device, opens folder views and measurement sheets, and keeps the
        /// data, copy-to, change-to and move-to commands current.
        /// </summary>
        private sealed class MeasurementRibbonHandler : RibbonHandler
        {

            /// <summary>
            /// Moves every selected element, without filtering, into the container stored in the
            /// clicked item's Tag. One action list keeps the move a single undo step.
            /// </summary>
            private void MoveToMeasurementListClick(object sender, ItemClickEventArgs e)
            {
                if (e.Item.Tag is MeasurementContainerListElement container)
                {
                    var commands = new List<ICmd>();
                    foreach(var element in SelectionController.SelectedElements.Keys)
                        commands.Add(new CmdMoveNode(container, element));

                    CmdStack.add(new CmdActionList(commands,
                        string.Format(Resources.strMoveElements, container.Title)));
                }
            }

            /// <summary>
            /// Disposes the old menu items, then collects the containers that hold selected
            /// elements inside the current element. With none, the menu is disabled. Otherwise it
            /// lists every container under the current element except those. Example: with elements
            /// selected from containers A and B, and containers A, B and C present, only C is
            /// offered.
            /// </summary>
            private void RefreshMoveTo()
            {
                InitMoveMenu();
                var selected = new HashSet<BoxElement>();
                var current = GetBoxElement();
                foreach(var e in SelectionController.SelectedElements.Keys)
                    if (e.Parent is MeasurementContainerListElement && e.isChild(current))
                        selected.Add(e.Parent);

                if (selected.Count == 0)
                {
                    this.mainView.btnCMMoveTo.Enabled = false;
                    return;
                }

                var containers = current?.getBoxElementList<MeasurementContainerListElement>() ?? new List<MeasurementContainerListElement>();
                foreach (var c in containers)
                {
                    if (!selected.Contains(c))
                    {
                        var container = new BarButtonItem(this.mainView.rbnMain.Manager, c.Title) {Tag = c};
                        container.ImageOptions.Image = Resources.container_16x16;
                        container.ItemClick += MoveToMeasurementListClick;
                        this.mainView.btnCMMoveTo.ItemLinks.Add(container);
                    }
                }

                this.mainView.btnCMMoveTo.Enabled = this.mainView.btnCMMoveTo.ItemLinks.Count > 0;
            }

            /// <summary>
            /// Copy-to needs exactly one element. Knob and numeric up-down elements can only be
            /// copied to the value and knob targets. All other elements see the eight other
            /// targets, and the command is disabled unless the element is one of the eight listed
            /// kinds.
            /// </summary>
            private void RefreshCopyTo(List<MeasurementElement> selection)
            {
                if (selection?.Count != 1)
                {
                    this.mainView.btnCMCopyTo.Enabled = false;
                    return;
                }
                this.mainView.btnCMCopyTo.Enabled = true;
                var current = selection?.FirstOrDefault();
                switch (current)
                {
                    case MeasurementKnobElement _:
                    case MeasurementNumericUpDownElement _:
                        this.mainView.btnCMCopyToValue.Visibility = this.mainView.btnCMCopyToKnob.Visibility =
                            BarItemVisibility.Always;
                        this.mainView.btnCMCopyToBits.Visibility = this.mainView.btnCMCopyToGauge.Visibility =
                            this.mainView.btnCMCopyToHBargraph.Visibility =
                                this.mainView.btnCMCopyToTemp.Visibility = this.mainView.btnCMCopyToVBargraph.Visibility =
                            this.mainView.btnCMCopyToMeas.Visibility = this.mainView.btnCMCopyToNumeric.Visibility =
                                this.mainView.btnCMCopyToOsci.Visibility = BarItemVisibility.Never;
                        break;
                    default:
                        this.mainView.btnCMCopyToKnob.Visibility = this.mainView.btnCMCopyToValue.Visibility =
                            BarItemVisibility.Never;
                        this.mainView.btnCMCopyToBits.Visibility = this.mainView.btnCMCopyToGauge.Visibility =
                            this.mainView.btnCMCopyToHBargraph.Visibility =
                                this.mainView.btnCMCopyToTemp.Visibility = this.mainView.btnCMCopyToVBargraph.Visibility =
                            this.mainView.btnCMCopyToMeas.Visibility = this.mainView.btnCMCopyToNumeric.Visibility =
                                this.mainView.btnCMCopyToOsci.Visibility = BarItemVisibility.Always;
                        if (!(current is MeasurementGaugeElement || current is MeasurementHorizBargraphElement ||
                              current is MeasurementTempElement || current is MeasurementVertBargraphElement ||
                              current is MeasurementChannelElement || current is MeasurementNumericElement ||
                              current is MeasurementBitElement || current is MeasurementZGChartElement))
                        {
                            this.mainView.btnCMCopyTo.Enabled = false;
                        }
                        
                        break;
                }
            }

            /// <summary>
            /// Change-to needs exactly one element. A knob can only become a value element, and a
            /// numeric up-down only a knob. Other elements see the eight kinds except their own,
            /// and a kind not listed disables the command.
            /// </summary>
            private void RefreshChangeTo(List<MeasurementElement> selection)
            {
                if (selection?.Count != 1)
                {
                    this.mainView.btnCMChgTo.Enabled = false;
                    return;
                }
                this.mainView.btnCMChgToKnob.Visibility = this.mainView.btnCMChgToValue.Visibility = BarItemVisibility.Never;
                this.mainView.btnCMChgTo.Enabled = true;
                switch (selection?.FirstOrDefault())
                {
                    case MeasurementKnobElement _:
                    case MeasurementNumericUpDownElement _:
                        this.mainView.btnCMChgToBits.Visibility
                            = this.mainView.btnCMChgToGauge.Visibility
                                = this.mainView.btnCMChgToHBargraph.Visibility
                                    = this.mainView.btnCMChgToTemp.Visibility = this.mainView.btnCMChgToVBargraph.Visibility
                                        = this.mainView.btnCMChgToMeas.Visibility
                                            = this.mainView.btnCMChgToNumeric.Visibility
                                                = this.mainView.btnCMChgToOsci.Visibility = BarItemVisibility.Never;
                        if (selection.FirstOrDefault() is MeasurementKnobElement)
                            this.mainView.btnCMChgToValue.Visibility = BarItemVisibility.Always;
                        else if (selection.FirstOrDefault() is MeasurementNumericUpDownElement)
                            this.mainView.btnCMChgToKnob.Visibility = BarItemVisibility.Always;
                        break;
                    default:
                        this.mainView.btnCMChgToKnob.Visibility = this.mainView.btnCMChgToValue.Visibility =
                            BarItemVisibility.Never;
                        this.mainView.btnCMChgToBits.Visibility
                            = this.mainView.btnCMChgToGauge.Visibility
                                = this.mainView.btnCMChgToHBargraph.Visibility
                                    = this.mainView.btnCMChgToTemp.Visibility = this.mainView.btnCMChgToVBargraph.Visibility
                                        = this.mainView.btnCMChgToMeas.Visibility
                                            = this.mainView.btnCMChgToNumeric.Visibility
                                                = this.mainView.btnCMChgToOsci.Visibility = BarItemVisibility.Always;
                        switch (selection.FirstOrDefault())
                        {
                            case MeasurementGaugeElement _:
                                this.mainView.btnCMChgToGauge.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementHorizBargraphElement _:
                                this.mainView.btnCMChgToHBargraph.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementTempElement _:
                                this.mainView.btnCMChgToTemp.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementVertBargraphElement _:
                                this.mainView.btnCMChgToVBargraph.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementChannelElement _:
                                this.mainView.btnCMChgToMeas.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementNumericElement _:
                                this.mainView.btnCMChgToNumeric.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementBitElement _:
                                this.mainView.btnCMChgToBits.Visibility = BarItemVisibility.Never;
                                break;
                            case MeasurementZGChartElement _:
                                this.mainView.btnCMChgToOsci.Visibility = BarItemVisibility.Never;
                                break;
                            default:
                                this.mainView.btnCMChgTo.Enabled = false;
                                break;
                        }

                        break;
                }
            }

            /// <summary>
            /// Null clears everything: all data buttons are disabled and both page toggles
            /// released. Otherwise the toggles show which page is active, and the glyphs depend on
            /// the connection state. States above ConnectedLockedConfiguration, by enum order, show
            /// red for a differing page only when Connected and green otherwise. Lower states show
            /// the off glyphs.
            /// </summary>
            private void RefreshWpRp(Device ecu)
            {
                if (ecu == null)
                {
                    this.mainView.btnCMDataWP.Enabled = this.mainView.btnCMDataRP.Enabled =
                        this.mainView.btnCMDataDiffCount.Enabled = this.mainView.btnCMDataCreateDataset.Enabled =
                            this.mainView.btnCMDataMergeCompare.Enabled = this.mainView.btnCMDataOpenDataset.Enabled = 
                                this.mainView.btnCMDataWP2RP.Enabled = this.mainView.btnCMDataRP2WP.Enabled =
                                    this.mainView.btnCMSaveToFile.Enabled = this.mainView.btnCMLoadFromFile.Enabled = 
                                        this.mainView.btnCMDataWP.Down = this.mainView.btnCMDataRP.Down = false;
                    return;
                }

                this.mainView.btnCMDataWP.Enabled = this.mainView.btnCMDataRP.Enabled = true;
                this.mainView.btnCMDataWP.Down = ecu.ActivePage == DevicePage.Working;
                this.mainView.btnCMDataRP.Down = ecu.ActivePage == DevicePage.Reference;

                // canHaveMuV is true for every non-Platform device and for DevicePBX90OEM. It
                // gates the diff, dataset and merge buttons.
                bool canHaveMuV = ecu is not Platform || ecu is DevicePBX90OEM;
                this.mainView.btnCMDataWP2RP.Enabled = ecu.AllowCopyWP2RP;
                this.mainView.btnCMDataRP2WP.Enabled = ecu.AllowCopyRP2WP;
                if (ecu.ConnectionState > ConnectionState.ConnectedLockedConfiguration)
                {
                    bool connected = ecu.ConnectionState == ConnectionState.Connected;
                    bool wpDiff = ecu.IsPageDiffering(DevicePage.Working);
                    bool rpDiff = ecu.IsPageDiffering(DevicePage.Reference);
                    this.mainView.btnCMDataWP.LargeGlyph =
                        (connected & wpDiff) ? Resources.WPRed : Resources.WPGreen;
                    this.mainView.btnCMDataRP.LargeGlyph =
                        (connected & rpDiff) ? Resources.RPRed : Resources.RPGreen;
                }
                else
                {
                    this.mainView.btnCMDataWP.LargeGlyph = Resources.WPOff;
                    this.mainView.btnCMDataRP.LargeGlyph = Resources.RPOff;
                }

                // Devices without IDeviceSyncSupport show a difference count of 0.
                var diffCount = (ecu as IDeviceSyncSupport)?.getWPRPDiffCount() ?? 0;

                // A2L parameters exist when the module's ModPar has an Ecu. They are required for
                // loading and saving files, for datasets and for comparison.
                var hasA2lParameters = ecu.GetA2LModule().ModPar.Ecu != null;
                var hasLicence = LicenseVerifier.LicenseProperties.IsMasterLicense ||
                                 LicenseVerifier.LicenseProperties.UseDatasetComparer;
                this.mainView.btnCMDataDiffCount.Enabled = hasA2lParameters && hasLicence && canHaveMuV;
                this.mainView.btnCMDataDiffCount.Caption = string.Format(Resources.strDiffCountFormat, diffCount);

                // Import and export need IDeviceDataExchangeSupport; load and save additionally
                // need A2L parameters.
                if (ecu is IDeviceDataExchangeSupport)
                {
                    this.mainView.btnCMImportFile.Enabled = this.mainView.btnCMExportFile.Enabled = true;
                    this.mainView.btnCMLoadFromFile.Enabled = hasA2lParameters;
                    this.mainView.btnCMSaveToFile.Enabled = hasA2lParameters;
                }
                else
                {
                    this.mainView.btnCMImportFile.Enabled = this.mainView.btnCMExportFile.Enabled =
                        this.mainView.btnCMLoadFromFile.Enabled = this.mainView.btnCMSaveToFile.Enabled = false;
                }

                this.mainView.btnCMDataCreateDataset.Enabled = this.mainView.btnCMDataOpenDataset.Enabled =
                    hasA2lParameters && canHaveMuV;
                this.mainView.btnCMDataMergeCompare.Enabled = hasA2lParameters && hasLicence && canHaveMuV;
            }

            /// <summary>
            /// Uses the first element for protection and index. Size, spacing and alignment need
            /// more than one element. With several elements, bring-to-front and send-to-back are
            /// always enabled and the one-step moves disabled; with one, index 0 is the front.
            /// Example: a single element at index 0 of 3 enables only the two send buttons. A null,
            /// empty or protected first element disables all of them. Move-to, copy-to and
            /// change-to are refreshed in every case.
            /// </summary>
            private void HandleMeasurementElementCategory(List<MeasurementElement> selection)
            {
                var element = selection?.FirstOrDefault();
                if (element != null && !element.IsProtected())
                {
                    var count = selection.Count;
                    this.mainView.btnCMWizard.Enabled = element.SupportsConfigurationWizard;
                    this.mainView.btnCMDefaultSize.Enabled = true;
                    this.mainView.bsiCMSize.Enabled = this.mainView.bsiCMSpace.Enabled =
                        this.mainView.bsiCMAlign.Enabled = count > 1;
                    this.mainView.bsiCMArrangement.Enabled = count >= 1;
                    var index = element.getParentIndex<MeasurementElement>();
                    this.mainView.btnCMBringToFront.Enabled = count >= 2 || index > 0;
                    this.mainView.btnCMBringForward.Enabled = count == 1 && index > 0;
                    this.mainView.btnCMSendBackward.Enabled =
                        count == 1 && index < element.Parent.ChildElements.Count - 1;
                    this.mainView.btnCMSendToBack.Enabled = count >= 2 || index < element.Parent.ChildElements.Count - 1;
                }
                else
                {
                    this.mainView.btnCMWizard.Enabled = this.mainView.btnCMDefaultSize.Enabled = 
                        this.mainView.bsiCMSize.Enabled = this.mainView.bsiCMSpace.Enabled =
                            this.mainView.bsiCMAlign.Enabled = this.mainView.bsiCMArrangement.Enabled = false;
                }
                RefreshMoveTo();
                RefreshCopyTo(selection);
                RefreshChangeTo(selection);
            }


            /// <summary>
            /// Returns the container's active MuV device while the measurement tab, or a tab
            /// captioned with that device's name, is selected. On any other tab it returns the
            /// first object-visible part of that device other than the device itself, or null.
            /// </summary>
            public override Device GetCurrentDevice()
            {
                var muVDevice = BoxElement.mBox.getVehicle()
                    ?.getDirectBoxElement<MeasurementFolderContainer>()?.GetActiveMuVDevice();

                var isMeasuringTab = Equals(this.mainView.rbnMain.SelectedPage, this.mainView.pagCM);
                
                if (!isMeasuringTab && this.mainView.rbnMain.SelectedPage.Text != muVDevice?.Name)
                {
                    return muVDevice?.GetDeviceParts()
                        .Where(d => d.isObjectVisible())
                        .FirstOrDefault(d => !Equals(d, muVDevice));
                }

                return muVDevice;
            }

            internal override void ResetLayout()
            {
                Layout = Resources.DockCMLayout;
            }

            internal override void StoreLayout()
            {
                RcSettings.Default.DockCMLayout = Layout;
            }

            /// <summary>
            /// Besides the base hide, disposes the items of the move-to and device-switch menus.
            /// </summary>
            internal override void Hide(DockManager manager)
            {
                base.Hide(manager);
                InitMoveMenu();
                InitDeviceSwitchMenu();
            }

            /// <summary>
            /// Sets the measurement toggles from settings and the folder and sheet commands from
            /// the active measurement sheet. It then sets the device menu, data buttons, device
            /// pages and element commands from the active MuV device and the sheet's selection.
            /// getVehicle() must return a vehicle here; RibbonManager.Handle leaves this page first
            /// when the vehicle, container or folder is missing.
            /// </summary>
            public override void Handle(BoxElementSet selection)
            {
                base.Handle(selection);

                this.mainView.pagTools.Visible = this.mainView.pagWindow.Visible =
                    this.mainView.rpDspFmt.Visible = false;
                this.mainView.rpCMFmt.Visible = true;

                this.mainView.btnCMMeasuring.ImageOptions.LargeImage = RcSettings.Default.AutoStartMeasuring
                    ? Resources.MeasStart
                    : Resources.MeasStop;
                this.mainView.btnCMShowGrid.Down = RcSettings.Default.ShowGrid;
                this.mainView.btnCMMeasuring.Down = RcSettings.Default.AutoStartMeasuring;
                this.mainView.btnCMRecording.Enabled = RcSettings.Default.AutoStartMeasuring;
                this.mainView.btnCMRecording.Down = MeasuringDeviceController.IsRecording;

                var folderContainer = BoxElement.mBox.getVehicle().getDirectBoxElement<MeasurementFolderContainer>();
                var sheet = GetActiveSheet();
                if (sheet is NORREFENMeasurementSheet measurementSheet)
                {
                    // The folder is the sheet element's folder, or else the container's first one.
                    // The page is the sheet's element, or else that folder's first page.
                    var folder = measurementSheet.BoxElement?.getParent<MeasurementFolder>() ??
                                 folderContainer.getDirectBoxElement<MeasurementFolder>();
                    var isProtected = folder.IsProtected();
                    this.mainView.btnCMFolderRename.Enabled = !isProtected;
                    this.mainView.btnCMFolderDelete.Enabled = folder.canDelete();
                    this.mainView.btnCMSheetAdd.Enabled =
                        !isProtected && LicenseVerifier.LicenseProperties.AddMeasurementFolders;

                    var page = measurementSheet.BoxElement ?? folder.getDirectBoxElement<MeasurementPage>();
                    this.mainView.btnCMSheetRename.Enabled = !page.IsProtected();
                    this.mainView.btnCMSheetDelete.Enabled = page.canDelete();
                    this.mainView.btnCMRates.Enabled = measurementSheet.MeasurementChannels.Count > 0;
                }
                else
                {
                    this.mainView.btnCMFolderAdd.Enabled = this.mainView.btnCMFolderRename.Enabled =
                        this.mainView.btnCMFolderDelete.Enabled = this.mainView.btnCMSheetAdd.Enabled =
                            this.mainView.btnCMSheetRename.Enabled = this.mainView.btnCMSheetDelete.Enabled =
                                this.mainView.btnCMRates.Enabled = false;
                }

                // Folder creation depends only on the container and the license, so it is computed
                // here whatever the sheet is, overriding the reset above.
                this.mainView.btnCMFolderAdd.Enabled =
                    !folderContainer.IsProtected() && LicenseVerifier.LicenseProperties.AddMeasurementFolders;

                var muVDevice = BoxElement.mBox?.getVehicle()
                    ?.getDirectBoxElement<MeasurementFolderContainer>()?.GetActiveMuVDevice();
                // The device menu is rebuilt before RefreshWpRp and the device pages. The
                // selection comes from the sheet; with no sheet the ?. chain passes null, and the
                // element commands are disabled.
                RebuildDeviceSwitchMenu(muVDevice);
                RefreshWpRp(muVDevice);
                HandleDeviceContext(muVDevice);
                HandleMeasurementElementCategory(sheet?.GetSelection().getElements<MeasurementElement>());
            }

            /// <summary>
            /// The links are copied into a list before their items are disposed, so the loop
            /// enumerates a snapshot even if disposing an item changes the links. ClearLinks then
            /// empties the menu.
            /// </summary>
            private void InitMoveMenu()
            {
                foreach (BarItemLink link in this.mainView.btnCMMoveTo.ItemLinks.Cast<BarItemLink>().ToList())
                {
                    link.Item.Dispose();
                }

                this.mainView.btnCMMoveTo.ClearLinks();
            }

            /// <summary>
            /// Uses the same disposal pattern for the device menu, and clears Tag so no device
            /// stays attached to it.
            /// </summary>
            private void InitDeviceSwitchMenu()
            {
                foreach (BarItemLink link in this.mainView.bsiCMDataDevice.ItemLinks.Cast<BarItemLink>().ToList())
                {
                    link.Item.Dispose();
                }

                this.mainView.bsiCMDataDevice.ClearLinks();
                this.mainView.bsiCMDataDevice.Tag = null;
            }

            /// <summary>
            /// Sets the menu's Tag, glyph and caption from the given device, using the fallback
            /// glyph and the none text for null. It then adds one check item per object-visible Ecu
            /// of the vehicle, checked when it equals the device.
            /// </summary>
            private void RebuildDeviceSwitchMenu(Device ecu)
            {
                InitDeviceSwitchMenu();
                this.mainView.bsiCMDataDevice.Tag = ecu;
                this.mainView.bsiCMDataDevice.LargeGlyph = ecu?.getImageRibbonLarge() ?? Resources.NoECU;
                this.mainView.bsiCMDataDevice.Caption = ecu?.Name ?? Resources.strNone;

                foreach (Ecu device in BoxElement.mBox.getVehicle()?.getDirectBoxElementList<Ecu>())
                {
                    if (device.isObjectVisible())
                    {
                        var item = new BarCheckItem(this.mainView.rbnMain.Manager, false)
                        {
                            Caption = device.Name,
                            Tag = device,
                            Checked = Equals(device, ecu)
                        };
                        item.ItemClick += SwitchEcuButtonClick;
                        this.mainView.bsiCMDataDevice.AddItem(item);
                    }
                }
            }

            /// <summary>
            /// The capacity of 24 equals the number of entries.
            /// </summary>
            private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>(24)
            {
                BoxElements.MSI60,
                BoxElements.CustomEcu,
                BoxElements.MS15,
                BoxElements.MS58,
                BoxElements.C60,
                BoxElements.C50,
                BoxElements.MS15Sport,
                BoxElements.MS3Sport,
                BoxElements.MS4Sport,
                BoxElements.MS50,
                BoxElements.MS51,
                BoxElements.MS52,
                BoxElements.MS24,
                BoxElements.MS24IP,
                BoxElements.MS25Sport,
                BoxElements.MS55,
                BoxElements.MS56,
                BoxElements.MS6,
                BoxElements.MS7,
                BoxElements.MS46,
                BoxElements.C65,
                BoxElements.PBX90,
                BoxElements.PBX190,
                BoxElements.Telemetry
            };

            /// <summary>
            /// Unlike the other handlers, closes the documents itself before restoring the layout.
            /// Without a visible folder container or any visible folder, it stops after the layout
            /// and toolbox step. Otherwise it opens a view for each visible folder and picks a
            /// sheet. A selection outside this container is replaced by the container's first
            /// MeasurementPage.
            /// </summary>
            internal override void Show(BoxElement selected, bool deserializeLayout = true)
            {
                this.mainView.DocumentsContainer.CloseDocuments();

                if (deserializeLayout)
                {
                    this.mainView.DockManager.DeserializeFromString(this.Layout);
                    this.mainView.dpToolbox.Options.ShowCloseButton = this.mainView.dpToolbox.Options.AllowFloating =
                        this.mainView.dpData.Options.ShowCloseButton =
                            this.mainView.dpData.Options.AllowFloating = false;
                }

                this.mainView.dpToolbox.Visibility =
                    this.mainView.dpToolboxVisibility[RibbonPageType.Measurement];

                var folderContainer =
                    BoxElement.mBox.getDirectBoxElement<Vehicle>()?.getDirectBoxElement<MeasurementFolderContainer>();

                if (folderContainer == null || !folderContainer.isObjectVisible())
                {
                    return;
                }

                var folders = folderContainer.getDirectBoxElementList<MeasurementFolder>().FindAll(x => x.isObjectVisible());
                if (folders.Count == 0)
                {
                    return;
                }

                this.mainView.CreateOrOpenDocuments<MeasurementFolderView>(folders.ToArray());

                if (selected != null)
                {
                    if (!Equals(selected?.getParent<MeasurementFolderContainer>(), folderContainer))
                    {
                        selected = folderContainer.getBoxElement<MeasurementPage>();
                    }
                }

                // A page opens directly, a folder opens its first visible page, and an element
                // opens its page. Anything else, including null, tries the stored activator and
                // stops there only if a selection exists afterwards; otherwise it opens the first
                // visible page of the first visible folder.
                switch (selected)
                {
                    case MeasurementPage page:
                        this.mainView.CreateOrOpenMeasurementSheet((MeasurementPage) selected);
                        break;
                    case MeasurementFolder folder:
                    {
                        var mainPage = folder.getDirectBoxElementList<MeasurementPage>()
                            .FirstOrDefault(x => x.isObjectVisible());
                        if (mainPage != null)
                        {
                            this.mainView.CreateOrOpenMeasurementSheet(mainPage);
                        }

                        break;
                    }
                    case MeasurementElement _:
                        this.mainView.CreateOrOpenMeasurementSheet(selected.getParent<MeasurementPage>());
                        break;
                    default:
                    {
                        if (this.lastSheetActivator != null)
                        {
                            System.Action activator = this.lastSheetActivator;
                            this.lastSheetActivator = null;
                            activator?.Invoke();
                            if (SelectionController.SelectedElements?.Count > 0)
                            {
                                return;
                            }
                        }

                        var mainFolder = folders.Count > 0 ? folders[0] : null;
                        var mainPage = mainFolder?.getDirectBoxElementList<MeasurementPage>()
                            .FirstOrDefault(x => x.isObjectVisible());
                        if (mainPage != null)
                        {
                            this.mainView.CreateOrOpenMeasurementSheet(mainPage);
                        }

                        break;
                    }
                }
            }

            public override IEnumerable<BoxElements> GetSupportedDevices()
            {
                return SupportedDevices;
            }

            /// <summary>
            /// BarCheckItem toggles its check on click, so clicking the current device just
            /// rebuilds the menu, which restores the marks. Choosing another Ecu pushes an undoable
            /// CmdValueChanged that sets ActiveMuVDevice to that Ecu's id. Nothing happens when the
            /// vehicle has no MeasurementFolderContainer.
            /// </summary>
            private void SwitchEcuButtonClick(object sender, ItemClickEventArgs e)
            {
                var current = GetCurrentDevice();
                if (Equals(e.Item.Tag, current))
                {
                    RebuildDeviceSwitchMenu(current);
                    return;
                }

                if (e.Item.Tag is Ecu ecu)
                {
                    var folderContainer = ecu?.getVehicle()?.getDirectBoxElement<MeasurementFolderContainer>();
                    if (folderContainer != null)
                    {
                        CmdStack.add(new CmdValueChanged(folderContainer,
                            nameof(MeasurementFolderContainer.ActiveMuVDevice),
                            folderContainer.ActiveMuVDevice, ecu.Id,
                            string.Format(Resources.strActiveMuVDeviceChanged, ecu.Name)));
                    }
                }
            }

            /// <summary>
            /// The layout comes from settings, or from the resource default when none is saved.
            /// </summary>
            public MeasurementRibbonHandler(MainView mainView) : base(mainView)
            {
                Layout = string.IsNullOrEmpty(RcSettings.Default.DockCMLayout)
                    ? Resources.DockCMLayout
                    : RcSettings.Default.DockCMLayout;
            }
        }

        #endregion
    }
}
