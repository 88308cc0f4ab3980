/*
 * Builds a tabbed document for a logger element. It adds one tab per LoggingContainer found under
 * a GroupLogger child, then fixed Settings and Statistics tabs, and a second statistics tab when
 * the logger offers HSL rates. When a GroupLogger exists, the tabs are wrapped in a panel with a
 * warning strip. The strip is shown while the view's element is a PlatformLogger with logging
 * switched off. Update keeps this current: added containers get a new tab, and property changes
 * re-check whether the strip is visible.
 */
using GardeVik;
using App.Properties;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.TabbedDocuments {
    internal sealed class DataLoggerView : BaseView {
        private Control pnlLoggerIsDisabled;
        public override Control InitializeAndGetBaseControl() {
            base.InitializeAndGetBaseControl();

            var ctrl = new BaseTabControl {
                Sortable = false,
                Dock = DockStyle.Fill
            };

            // Without a GroupLogger child, the view shows only the empty tab control, with no
            // wrapper and no warning strip, and pnlLoggerIsDisabled stays null.
            var logger = BoxElement.getDirectBoxElement<GroupLogger>();
            if(logger != null) {
                LoggerTabPage fixedTabPage;

                // Sheets of LoggingContainer
                foreach(LoggingContainer container in logger.getDirectBoxElementList<LoggingContainer>()) {
                    var page = new LoggerTabPage(container);
                    page.Controls.Add(new LoggingSheet(this, container) {
                        Dock = DockStyle.Fill
                    });
                    ctrl.TabPages.Add(page);
                }

                // Settings
                fixedTabPage = new LoggerTabPage(Resources.strSettings, Resources.Settings);
                fixedTabPage.Controls.Add(new LoggerSettingsSheet(this, logger));
                ctrl.TabPages.Add(fixedTabPage);

                // Statistics
                fixedTabPage = new LoggerTabPage(Resources.strStats, Resources.Statistics);
                fixedTabPage.Controls.Add(new StatisticsSheetIXDALIN(this, logger, false) { Dock = DockStyle.Fill });
                ctrl.TabPages.Add(fixedTabPage);

                var availableRates = logger.GetAvailableLoggingRates();
                // The HSL statistics tab appears only when the RatesHsl bit is set in the returned
                // flags; passing true selects that variant of the statistics sheet.
                if((availableRates & SamplingRateTypesLog.RatesHsl) > 0) {
                    fixedTabPage = new LoggerTabPage(Resources.strHSLStats, Resources.Statistics);
                    fixedTabPage.Controls.Add(new StatisticsSheetIXDALIN(this, logger, true) { Dock = DockStyle.Fill });
                    ctrl.TabPages.Add(fixedTabPage);
                }

                // Visible only when the element is a PlatformLogger whose EnableLogging is false;
                // when the element is not a PlatformLogger, the conditional access yields null,
                // which is not equal to false, so the strip stays hidden.
                var info = new MSRInfoPanel {
                    BackColor = System.Drawing.SystemColors.Info,
                    BorderColor = System.Drawing.SystemColors.ControlDark,
                    Dock = DockStyle.Top,
                    ForeColor = System.Drawing.SystemColors.InfoText,
                    Margin = new Padding(0),
                    ShowInfoIcon = true,
                    Text = Resources.strLogDisabled,
                    Height = 28,
                    Visible = (this.BoxElement as PlatformLogger)?.EnableLogging == false,
                    InfoIcon = Resources.warnings
                };
                pnlLoggerIsDisabled = info;

                var wrapper = new Panel();
                // WinForms docks the last-added control first, so the Top strip takes its 28
                // pixels before the Fill tab control gets the rest; adding them in the other order
                // would let the tab control cover the strip.
                wrapper.Controls.Add(ctrl);
                wrapper.Controls.Add(pnlLoggerIsDisabled);
                return wrapper;
            }

            return ctrl;
        }

        public override Type[] GetSupportedTypes() {
            return new Type[] { typeof(PlatformLogger), typeof(GroupLogger) };
        }

        public override void Update(BoxElement element, BoxElementAction action) {
            switch(action) {
            case BoxElementAction.Add:
                LoggingContainer container = element as LoggingContainer;
                if(container != null) {
                    // Only containers under this view's logger get a tab. Container tabs come
                    // first in the control, so the element's index in its parent is used directly
                    // as the insert position, and the new tab is selected.
                    if(element.isChild(BoxElement)) {
                        var tabControl = GetTabControl(Control);
                        if(tabControl != null) {
                            LoggingSheet loggingSheet = new LoggingSheet(this, container) { Dock = DockStyle.Fill };
                            LoggerTabPage tabPage = new LoggerTabPage(container);
                            tabPage.Controls.Add(loggingSheet);
                            int position = element.getParentIndex<BoxElement>();
                            tabControl.TabPages.Insert(position, tabPage);
                            tabControl.SelectedTabPage = tabPage;
                        }
                    }
                }
                break;

            case BoxElementAction.PropertyChange:
                // Null when no GroupLogger was found at initialization, so there is nothing to
                // toggle.
                if(pnlLoggerIsDisabled != null) {
                    pnlLoggerIsDisabled.Visible = (this.BoxElement as PlatformLogger)?.EnableLogging == false;
                }
                break;
            }
            base.Update(element, action);
        }

        /// <summary>
        /// Each element goes through the single-element overload, which calls base.Update itself,
        /// so the base array overload is never reached.
        /// </summary>
        public override void Update(BoxElement[] elements, BoxElementAction action) {
            foreach(var element in elements) {
                Update(element, action);
            }
        }
    }
}
