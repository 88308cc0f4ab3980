/*
 * Keeps the main window's ribbon showing the right one of four page handlers and passes selection
 * changes to the current one. When the Logger or Display page has no devices, or the Measurement
 * page has no measurement folder, it falls back to the System page. As a command-stack observer it
 * enables the undo and redo buttons, rebuilds their tooltips, and switches IP conflict checking
 * off and on around action lists. It also drives the status bar: error or standard skin, progress,
 * selection context and the two indicator images. The constructor must run first, because it
 * builds the handlers, registers with the command stack and sets the initial handler.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using Common;
using Common.Logging;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using GardeVik;
using GardeVik.GuiLayer;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.Ribbon
{
    internal sealed class RibbonManager : ICmdStackObserver
    {
        #region ===================================================================================[ Fields ]===
        /// <summary>
        /// One handler per page type, filled once in the constructor; the indexer lookups below
        /// throw for any page type outside these four.
        /// </summary>
        private readonly IDictionary<RibbonPageType, RibbonHandler> handlerDictionary;
        private readonly MainView mainView;

        /// <summary>
        /// Keys combine skin and color name, for example "RaceCon Black Standard_ButtonTextColor";
        /// only colors that were found are stored, so a miss is looked up again on the next call.
        /// </summary>
        private readonly Dictionary<string, Color> mCachedSkinColors = new Dictionary<string, Color>();
        /// <summary>
        /// Used for every ribbon animation length when selection fade is enabled; zero is used
        /// otherwise.
        /// </summary>
        private const int DEFAULT_ANIMATION_DURATION = -1;

        private enum SkinType { Standard = 0, Error };

        /// <summary>
        /// Static, so all instances share it; the two state methods read it to skip a repeated
        /// switch when no control is passed.
        /// </summary>
        private static SkinType mCurrentSkin = SkinType.Standard;

        /// <summary>
        /// Assigned only in PageChanged, which the constructor calls with System, so it is set from
        /// then on.
        /// </summary>
        public RibbonHandler CurrentHandler { get; private set; }
        #endregion

        #region ================================================================[ ICmdStackObserver ]===
        public void canUndo(bool possible)
        {
            mainView.rbnMainUndo.Enabled = possible;
        }

        public void canRedo(bool possible)
        {
            mainView.rbnMainRedo.Enabled = possible;
        }

        /// <summary>
        /// Clearing first keeps repeated calls from piling up items; the title joins the undo text,
        /// the control abbreviation and Z, and a blank or whitespace description leaves only the
        /// title.
        /// </summary>
        public void setUndoDescription(string description)
        {
            mainView.rbnMainUndo.SuperTip.Items.Clear();
            mainView.rbnMainUndo.SuperTip.Items.Add(new ToolTipTitleItem { Text = string.Format("{0} ({1}+{2})", Resources.strUndo, Resources.strControlShort, Keys.Z) });

            if (!string.IsNullOrWhiteSpace(description))
            {
                mainView.rbnMainUndo.SuperTip.Items.Add(description);
            }
        }

        public void setRedoDescription(string description)
        {
            mainView.rbnMainRedo.SuperTip.Items.Clear();
            mainView.rbnMainRedo.SuperTip.Items.Add(new ToolTipTitleItem { Text = string.Format("{0} ({1}+{2})", Resources.strRedo, Resources.strControlShort, Keys.Y) });

            if (!string.IsNullOrWhiteSpace(description))
            {
                mainView.rbnMainRedo.SuperTip.Items.Add(description);
            }
        }

        /// <summary>
        /// Conflict checking stays off while an action list runs and comes back on when it has been
        /// processed, so the two calls need to arrive in pairs.
        /// </summary>
        public void actionListStarted() { BoxElement.mBox.EnableIpConflictCheck(false); }
        public void actionListProcessed() { BoxElement.mBox.EnableIpConflictCheck(true); }
        #endregion

        #region =======================================================================[ Measurement ]===
        /// <summary>
        /// Page types without a handler are skipped; the returned layout is always the current
        /// handler's, whether or not its page was in the list.
        /// </summary>
        public string ResetLayout(RibbonPageType[] pages)
        {
            foreach (var type in pages)
            {
                if (handlerDictionary.ContainsKey(type))
                {
                    handlerDictionary[type].ResetLayout();
                }
            }
            return CurrentHandler.GetLayout();
        }

        public void ClearLastSheetActivators()
        {
            foreach (var handler in handlerDictionary.Values)
            {
                handler.ClearLastSheetActivator();
            }
        }
        #endregion

        #region ==================================================================[ New Implemenation ]===
        /// <summary>
        /// Drawing is suspended so a page fallback and the handler update repaint once; the finally
        /// block resumes it on the early returns too.
        /// </summary>
        public void Handle(BoxElementSet selection)
        {
            mainView.rbnMain.SuspendDrawing();
            try
            {
                if (CurrentHandler?.Page == RibbonPageType.Logger ||
                    CurrentHandler?.Page == RibbonPageType.Display)
                {
                    // An empty device list on Logger or Display means the page has nothing to
                    // show, so the ribbon moves to System with the first selected element.
                    if (GetDevices(CurrentHandler.Page).Count == 0)
                    {
                        ChangePage(RibbonPageType.System, selection?.getFirstKey());
                        return;
                    }
                }

                if (CurrentHandler?.Page == RibbonPageType.Measurement &&
                    BoxElement.mBox.getBoxElement<MeasurementFolder>() == null)
                {
                    ChangePage(RibbonPageType.System, selection?.getFirstKey());
                    return;
                }

                // Reached only when no fallback happened.
                CurrentHandler?.Handle(selection);
            }
            finally
            {
                mainView.rbnMain.ResumeDrawing(true);
            }
        }

        /// <summary>
        /// The ribbon page is set only when it differs, and unknown page types set nothing. Nothing
        /// in this class changes CurrentHandler between the two checks, so after a real switch the
        /// result is true only if PageChanged ran while SelectedPage was being set. A call for the
        /// page already shown returns true and re-handles the selection.
        /// </summary>
        public bool ChangePage(RibbonPageType pageToSwitchTo, BoxElement selected = null)
        {
            if (CurrentHandler?.Page != pageToSwitchTo)
            {
                switch (pageToSwitchTo)
                {
                    case RibbonPageType.System: mainView.rbnMain.SelectedPage = mainView.rbnMainPageSystem; break;
                    case RibbonPageType.Display: mainView.rbnMain.SelectedPage = mainView.rbnMainPageDisplay; break;
                    case RibbonPageType.Logger: mainView.rbnMain.SelectedPage = mainView.rbnMainPageLogger; break;
                    case RibbonPageType.Measurement: mainView.rbnMain.SelectedPage = mainView.rbnMainPageCalibrationMeasurement; break;
                }
            }

            if (CurrentHandler?.Page == pageToSwitchTo)
            {
                PageChanged(pageToSwitchTo, selected);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For the page already active, the global selection is handled again and the selected
        /// argument is ignored. Otherwise the old handler is hidden through the dock manager and
        /// the new one is shown with the selected element; any category other than Logger, Display
        /// or Measurement maps to System.
        /// </summary>
        public void PageChanged(RibbonPageType category, BoxElement selected = null)
        {
            if (CurrentHandler?.Page == category)
            {
                Handle(SelectionController.SelectedElements);
            }
            else
            {
                CurrentHandler?.Hide(mainView.DockManager);

                switch (category)
                {
                    case RibbonPageType.Logger: CurrentHandler = handlerDictionary[RibbonPageType.Logger]; break;
                    case RibbonPageType.Display: CurrentHandler = handlerDictionary[RibbonPageType.Display]; break;
                    case RibbonPageType.Measurement: CurrentHandler = handlerDictionary[RibbonPageType.Measurement]; break;
                    default: CurrentHandler = handlerDictionary[RibbonPageType.System]; break;
                }
                CurrentHandler.Show(selected, true);
            }
        }
        #endregion

        #region ==============================================================[ Device-Access-Methods ]===
        /// <summary>
        /// Throws for a page type without a handler.
        /// </summary>
        public IList<Model.Devices.Device> GetDevices(RibbonPageType page)
        {
            return handlerDictionary[page].GetDevices();
        }

        public IEnumerable<BoxElements> GetSupportedDevices(RibbonPageType page)
        {
            return handlerDictionary[page].GetSupportedDevices();
        }
        #endregion

        #region ====================================================================[ Public-Methods ]===
        /// <summary>
        /// The early return applies only when no control is given and the error skin is already
        /// active; with a control, the skin is applied again so that control also receives it. The
        /// tag keeps the log message id on the notification item, and layout resumes in finally
        /// even if skinning throws.
        /// </summary>
        public void SetIntoErrorState(Control mainCtrl, int logMessageId)
        {
            if (mainCtrl == null && Equals(mCurrentSkin, SkinType.Error))
            {
                return;
            }
            mainView.SuspendLayout();
            try
            {
                mainView.rbnMainStatusBarErrorNotification.Tag = logMessageId;
                mainView.rbnMainStatusBarErrorNotification.Visibility = BarItemVisibility.Always;

                RaceConSkin.SetLookAndFellSkin(mainView.rbnMain.GetController().LookAndFeel, "RaceCon Black Error");

                var ctrl = mainCtrl as ISupportLookAndFeel;
                if (ctrl != null)
                {
                    RaceConSkin.SetLookAndFellSkin(ctrl.LookAndFeel, "RaceCon Black Error");
                }
                mCurrentSkin = SkinType.Error;
            }
            finally
            {
                mainView.ResumeLayout();
            }
        }

        /// <summary>
        /// Mirrors the error state: it clears the tag, hides the notification and applies the
        /// standard skin, returning early only when no control is given and the standard skin is
        /// already active.
        /// </summary>
        public void SetIntoDefaultState(Control mainCtrl)
        {
            if (mainCtrl == null && Equals(mCurrentSkin, SkinType.Standard))
            {
                return;
            }
            mainView.SuspendLayout();
            try
            {
                mainView.rbnMainStatusBarErrorNotification.Tag = null;
                mainView.rbnMainStatusBarErrorNotification.Visibility = BarItemVisibility.Never;

                RaceConSkin.SetLookAndFellSkin(mainView.rbnMain.GetController().LookAndFeel, "RaceCon Black Standard");

                var ctrl = mainCtrl as ISupportLookAndFeel;
                if (ctrl != null)
                {
                    RaceConSkin.SetLookAndFellSkin(ctrl.LookAndFeel, "RaceCon Black Standard");
                }
                mCurrentSkin = SkinType.Standard;
            }
            finally
            {
                mainView.ResumeLayout();
            }
        }

        /// <summary>
        /// Null becomes an empty caption.
        /// </summary>
        public void UpdateProgramStatusText(string newStatusText)
        {
            mainView.rbnMainStatusBarStatus.Caption = newStatusText ?? string.Empty;
            mainView.rbnMainStatusBarStatus.Refresh();
        }

        /// <summary>
        /// Shows the ready text and hides the progress bar.
        /// </summary>
        public void ResetProgramStatusText()
        {
            UpdateProgramStatusText(Resources.strProgramStatusReady);
            mainView.rbnMainStatusBarProgressBar.Visibility = BarItemVisibility.Never;
            mainView.rbnMainStatusBar.Refresh();
        }

        /// <summary>
        /// The maximum is the larger count, so the value never exceeds it. For example, max 10 and
        /// current 12 give maximum 12 and value 12. The bar is visible only while current is below
        /// max, so it hides when the work is done or has overshot.
        /// </summary>
        public void SetupProgramStatusBar(uint maxCount, uint currentCount)
        {
            ((RepositoryItemProgressBar) mainView.rbnMainStatusBarProgressBar.Edit).Maximum = (int) (maxCount > currentCount ? maxCount : currentCount);
            ((RepositoryItemProgressBar) mainView.rbnMainStatusBarProgressBar.Edit).Minimum = 0;
            mainView.rbnMainStatusBarProgressBar.EditValue = currentCount;
            mainView.rbnMainStatusBarProgressBar.Visibility = currentCount < maxCount ? BarItemVisibility.Always : BarItemVisibility.Never;
            mainView.rbnMainStatusBar.Refresh();
        }

        /// <summary>
        /// The old glyph is disposed before it is replaced, and a copy of the image is stored, so
        /// the caller keeps ownership of the one it passed. Errors are logged rather than thrown,
        /// and layout resumes in finally.
        /// </summary>
        public void UpdateSelectionContext(string text, Image image, bool visible)
        {
            try
            {
                mainView.rbnMainStatusBar.SuspendLayout();

                if (mainView.rbnMainStatusBarSelectionContext.Glyph != null)
                {
                    mainView.rbnMainStatusBarSelectionContext.Glyph.Dispose();
                    mainView.rbnMainStatusBarSelectionContext.Glyph = null;
                }

                mainView.rbnMainStatusBarSelectionContext.Caption = text ?? string.Empty;
                mainView.rbnMainStatusBarSelectionContext.Glyph = image != null ? new Bitmap(image) : null;
                UpdateSelectionContext(visible);
            }
            catch (System.Exception ex)
            {
                RcLogger.Error(this, "An error occurred while updating the status bar selection context.", ex);
            }
            finally
            {
                mainView.rbnMainStatusBar.ResumeLayout();
            }
        }

        /// <summary>
        /// Changes only visibility; caption and glyph stay as they are.
        /// </summary>
        public void UpdateSelectionContext(bool visible)
        {
            mainView.rbnMainStatusBarSelectionContext.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
            mainView.rbnMainStatusBarSelectionContext.Refresh();
        }

        /// <summary>
        /// Same dispose-and-copy pattern as the selection context; the refresh sits after the
        /// catch, so it runs even when the swap failed.
        /// </summary>
        public void UpdateElronexStateIndicator(Image image)
        {
            try
            {
                if (mainView.rbnMainStatusBarElronexIndicator.Glyph != null)
                {
                    mainView.rbnMainStatusBarElronexIndicator.Glyph.Dispose();
                    mainView.rbnMainStatusBarElronexIndicator.Glyph = null;
                }

                mainView.rbnMainStatusBarElronexIndicator.Glyph = image != null ? new Bitmap(image) : null;
            }
            catch (System.Exception ex)
            {
                RcLogger.Error(this, "An error occurred while updating the ELRONEX state indicator image.", ex);
            }
            mainView.rbnMainStatusBarElronexIndicator.Refresh();
        }

        /// <summary>
        /// Identical to the ELRONEX indicator update, applied to the LAN indicator item.
        /// </summary>
        public void UpdateLanStateIndicator(Image image)
        {
            try
            {
                if (mainView.rbnMainStatusBarLanIndicator.Glyph != null)
                {
                    mainView.rbnMainStatusBarLanIndicator.Glyph.Dispose();
                    mainView.rbnMainStatusBarLanIndicator.Glyph = null;
                }

                mainView.rbnMainStatusBarLanIndicator.Glyph = image != null ? new Bitmap(image) : null;
            }
            catch (System.Exception ex)
            {
                RcLogger.Error(this, "An error occurred while updating the LAN state indicator image.", ex);
            }
            mainView.rbnMainStatusBarLanIndicator.Refresh();
        }
        #endregion

        /// <summary>
        /// True only while the System page is current.
        /// </summary>
        public bool AddPropertiesItemToContextMenue()
        {
            return Equals(CurrentHandler.Page, RibbonPageType.System);
        }

        #region ================================================================[ constructors ]===
        /// <summary>
        /// Handlers are created before PageChanged needs them, and the tooltips are created before
        /// registering with the command stack so that the undo and redo callbacks have items to
        /// write into.
        /// </summary>
        public RibbonManager(MainView mainView)
        {
            this.mainView = mainView;

            handlerDictionary = new Dictionary<RibbonPageType, RibbonHandler> {
                { RibbonPageType.System, new SystemRibbonHandler(mainView) },
                { RibbonPageType.Logger, new LoggerRibbonHandler(mainView) },
                { RibbonPageType.Display, new DisplayRibbonHandler(mainView) },
                { RibbonPageType.Measurement, new MeasurementRibbonHandler(mainView) }
            };

            // The minimized state and the quick access toolbar location come from saved settings.
            mainView.rbnMain.Minimized = RcSettings.Default.RibbonMinimized;
            mainView.rbnMain.ToolbarLocation = (RibbonQuickAccessToolbarLocation)RcSettings.Default.RibbonToolbarLocation;

            // With selection fade off, every animation length is zero and animated highlighting is
            // disabled.
            var animationDuration = SystemInformation.IsSelectionFadeEnabled ? DEFAULT_ANIMATION_DURATION : 0;
            mainView.rbnMain.ApplicationButtonAnimationLength = animationDuration;
            mainView.rbnMain.GalleryAnimationLength = animationDuration;
            mainView.rbnMain.GroupAnimationLength = animationDuration;
            mainView.rbnMain.ItemAnimationLength = animationDuration;
            mainView.rbnMain.PageAnimationLength = animationDuration;
            mainView.rbnMain.Manager.AllowItemAnimatedHighlighting = SystemInformation.IsSelectionFadeEnabled;

            mainView.rbnMainStatusBarElronexIndicator.ImageOptions.Image = Resources.rcfl_status_msaoffline_16px;
            mainView.rbnMainStatusBarLanIndicator.ImageOptions.Image = Resources.rcfl_status_lanoffline_16px;

            // The color is read from whatever skin is active at this point, which is before the
            // standard skin is set below.
            mainView.rbnMainStatusBarFaultMemoryStatus.ItemAppearance.Normal.ForeColor = GetCustomSkinColor("ButtonTextColor");

            mainView.rbnMainStatusBarSelectionContext.Visibility = RcSettings.Default.StatusDisplaySelectionContext ? BarItemVisibility.Always : BarItemVisibility.Never;

            RaceConSkin.SetSkin(mainView.rbnMain, "RaceCon Black Standard");

            mainView.rbnMainUndo.SuperTip = new SuperToolTip();
            mainView.rbnMainRedo.SuperTip = new SuperToolTip();

            CmdStack.registerObserver(this);

            // Sets the initial current handler and shows the System page.
            PageChanged(RibbonPageType.System, null);
        }

        /// <summary>
        /// Returns Transparent when there is no look-and-feel or the skin lacks the property;
        /// because the cache key includes the skin name, a skin change leads to a fresh lookup.
        /// </summary>
        private Color GetCustomSkinColor(string colorName)
        {
            var lookAndFeel = mainView.rbnMain.GetController().LookAndFeel;
            if (lookAndFeel != null)
            {
                var key = $"{lookAndFeel.ActiveSkinName}_{colorName}";

                if (mCachedSkinColors.ContainsKey(key))
                {
                    return mCachedSkinColors[key];
                }

                var customSkin = FormSkins.GetSkin(lookAndFeel);
                if (customSkin?.Properties[colorName] != null)
                {
                    mCachedSkinColors.Add(key, (Color)customSkin.Properties[colorName]);
                    return mCachedSkinColors[key];
                }
            }
            return Color.Transparent;
        }

        #endregion
    }
}
