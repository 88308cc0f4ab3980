/*
 * Wizard-style dialog that asks for one program archive per logger kind found among a vehicle's
 * platforms. The vehicle constructor creates a LoggerMigrationDeviceCtrl page for each distinct
 * platform class with a handled MsiType. It keys each page by that class in LoggerDict and stacks
 * the pages in pnlMain. setPage shows a single page, enables Previous and Next by its position,
 * and enables OpenInBrowser only when every page reports IsValid. It runs on load, on navigation,
 * and whenever a page reports a change through onChanged. LoggerDict exposes the pages, and
 * through them each chosen archive, by platform class.
 */
using RaceCon.Core;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using tlan = App.Properties.Resources;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// LoggerMigratonDlg
    /// </summary>
    internal class LoggerMigratonDlg : DialogForm
    {
        /// <summary>
        /// Index into pnlMain.Controls of the visible page; written only by setPage.
        /// </summary>
        private int mCurrentPage;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        private readonly List<LoggerMigrationDeviceCtrl> mWizardPanels =
            new List<LoggerMigrationDeviceCtrl>();

        /// <summary>
        /// One page per platform runtime class; the keys also stop a second platform of the same
        /// class from adding another page.
        /// </summary>
        private readonly Dictionary<Type, LoggerMigrationDeviceCtrl> mLoggerDict =
            new Dictionary<Type, LoggerMigrationDeviceCtrl>();

        /// <summary>
        /// Define what Logger Device should be migrated
        /// </summary>
        internal enum LoggerTypesToMigrate
        {
            /// <summary>
            /// C60
            /// </summary>
            [Description("C60")]
            C60,
            /// <summary>
            /// DDU8
            /// </summary>
            [Description("DDU8")]
            DDU8,
            /// <summary>
            /// M60
            /// </summary>
            [Description("M60")]
            M60,
            /// <summary>
            /// PLMS55Logger
            /// </summary>
            [Description("MS5.5 Logger")]
            PLMS55,
        }

        /// <summary>
        /// Logger Migration Dialog
        /// </summary>
        public LoggerMigratonDlg(Vehicle vehicle)
            : this()
        {
            List<Platform> platformList = vehicle.getDirectBoxElementList<Platform>();
            var pstvRulesOverride = new PSTVRulesOverrideController();
            foreach (Platform platform in platformList)
            {
                // Device is set before FileUsageWithOverride is read below, so each page gets the
                // file usage computed for its own platform.
                pstvRulesOverride.Device = platform;

                var platformType = platform.GetType();
                // Platforms whose class is already a key are skipped, so a second platform of the
                // same class adds no page.
                if (mLoggerDict.ContainsKey(platformType)) continue;
                // MsiType picks the page kind and the device class used for validation; platforms
                // with any MsiType not listed get no page.
                switch (platform.MsiType)
                {
                    // A C50 platform is offered as the C60 logger and validated with
                    // PlatformLoggerC60.
                    case DevicePids.C50:
                        LoggerMigrationDeviceCtrl c60 =
                            new LoggerMigrationDeviceCtrl(LoggerTypesToMigrate.C60, typeof(PlatformLoggerC60),
                                platform.MsiType, onChanged, pstvRulesOverride.FileUsageWithOverride);
                        mLoggerDict[platformType] = c60;
                        pnlMain.Controls.Add(c60);

                        break;
                    case DevicePids.DDU8:
                        LoggerMigrationDeviceCtrl ddu8 =
                            new LoggerMigrationDeviceCtrl(LoggerTypesToMigrate.DDU8, typeof(PlatformLoggerDDU8),
                                platform.MsiType, onChanged, pstvRulesOverride.FileUsageWithOverride);
                        mLoggerDict[platformType] = ddu8;
                        pnlMain.Controls.Add(ddu8);
                        break;

                    // All eight M60 positions share the M60 page kind and validate with M60;
                    // because the key is the platform class, they get separate pages only if their
                    // classes differ.
                    case DevicePids.M60_FL:
                    case DevicePids.M60_FR:
                    case DevicePids.M60_RL:
                    case DevicePids.M60_RR:
                    case DevicePids.M60_F:
                    case DevicePids.M60_R:
                    case DevicePids.M60_C:
                    case DevicePids.M60_GB:
                        LoggerMigrationDeviceCtrl m60 =
                            new LoggerMigrationDeviceCtrl(LoggerTypesToMigrate.M60, typeof(M60),
                                platform.MsiType, onChanged, pstvRulesOverride.FileUsageWithOverride);
                        mLoggerDict[platformType] = m60;
                        pnlMain.Controls.Add(m60);

                        break;
                    case DevicePids.PLMS55:
                        LoggerMigrationDeviceCtrl plms55 =
                            new LoggerMigrationDeviceCtrl(LoggerTypesToMigrate.PLMS55, typeof(PlatformLoggerMS55),
                                platform.MsiType, onChanged, pstvRulesOverride.FileUsageWithOverride);
                        pnlMain.Controls.Add(plms55);
                        mLoggerDict[platformType] = plms55;
                        pnlMain.Controls.Add(plms55);
                        break;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected LoggerMigratonDlg()
        {
            //required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Both window texts take the product name as their format argument.
            Text = string.Format(App.Properties.Resources.strLoggerMigrationText, System.Windows.Forms.Application.ProductName);
            HeaderText = string.Format(App.Properties.Resources.strLoggerMigrationHeader, System.Windows.Forms.Application.ProductName);
        }

        /// <summary>
        /// OnLoad
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Mandatory
            base.OnLoad(e);

            // Shows the first page once the form loads and sets the initial button states.
            setPage(0);
        }

        /// <summary>
        /// Returns the live dictionary, so its entries reflect each page's current archive and
        /// validity.
        /// </summary>
        internal Dictionary<Type, LoggerMigrationDeviceCtrl> LoggerDict
        {
            get { return mLoggerDict; }
        }

        /// <summary>
        /// onChanged
        /// </summary>
        private void onChanged(object sender, EventArgs e)
        {
            // Redisplays the same page, so a validity change on any page re-evaluates the
            // OpenInBrowser button.
            setPage(mCurrentPage);
        }

        /// <summary>
        /// ButtonClicked
        /// </summary>
        private void LoggerMigratonDlg_ButtonClicked(object sender, EventArgs e)
        {
            LoggerMigrationDeviceCtrl ctlLogger = pnlMain.Controls[mCurrentPage] as LoggerMigrationDeviceCtrl;
            // Each dialog button carries its ButtonsType in Tag; only Previous and Next are
            // handled here, and other buttons fall through the switch.
            ButtonsType type = (ButtonsType)((sender as Button).Tag);
            switch (type)
            {
                case ButtonsType.Previous: setPage(mCurrentPage - 1); break;
                case ButtonsType.Next: setPage(mCurrentPage + 1); break;
            }
        }

        /// <summary>
        /// setPage
        /// </summary>
        /// <param name="currentPage"></param>
        private void setPage(int currentPage)
        {
            try
            {
                // Layout is suspended while pages are hidden and one is shown, and resumed in
                // finally even if indexing throws.
                SuspendLayout();

                bool valid = true;
                int pCount = pnlMain.Controls.Count;
                LoggerMigrationDeviceCtrl ctl;
                // Every page is hidden and its IsValid folded into valid, so a single invalid page
                // disables OpenInBrowser.
                for (int i = pCount - 1; i >= 0; i--)
                {
                    ctl = pnlMain.Controls[i] as LoggerMigrationDeviceCtrl;
                    ctl.Visible = false;
                    if (!ctl.IsValid)
                    {
                        valid = false;
                    }
                }

                // Button rules by position: with one page both are off, on page 0 only Next is on,
                // on the last page only Previous is on, and otherwise both are on. For example,
                // with three pages and currentPage 2, Next is disabled and Previous enabled. The
                // single-page test comes first, so there page 0 being also the last page does not
                // matter.
                if (pCount == 1)
                {
                    // Only one -> no Next|Previous
                    SetButtonState(ButtonsType.Previous, false);
                    SetButtonState(ButtonsType.Next, false);
                }
                else if (currentPage == 0)
                {
                    // No previous
                    SetButtonState(ButtonsType.Previous, false);
                    SetButtonState(ButtonsType.Next, true);
                }
                else if (currentPage == pnlMain.Controls.Count - 1)
                {

                    // No Next
                    SetButtonState(ButtonsType.Next, false);
                    SetButtonState(ButtonsType.Previous, true);
                }
                else
                {
                    SetButtonState(ButtonsType.Previous, true);
                    SetButtonState(ButtonsType.Next, true);
                }
                SetButtonState(ButtonsType.OpenInBrowser, valid);

                // The page's Name, set from the logger type description, fills the description
                // text, e.g. "MS5.5 Logger" for a PLMS55 page.
                DescriptionText = string.Format(App.Properties.Resources.strLoggerMigrationDesc, pnlMain.Controls[currentPage].Name);
                // mCurrentPage is stored only after the lookup above succeeds, and then that page
                // alone is made visible.
                mCurrentPage = currentPage;
                pnlMain.Controls[mCurrentPage].Visible = true;
            }
            finally
            {
                ResumeLayout();
            }
        }

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: pnlMain hosts the pages, and the dialog offers Previous, Next,
        /// OpenInBrowser and Cancel, all routed through the ButtonClicked handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(15, 72);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(482, 268);
            this.pnlMain.TabIndex = 257;
            // 
            // LoggerMigratonDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Buttons = ButtonsType.Previous |
                           ButtonsType.Next |
                           ButtonsType.OpenInBrowser |
                           ButtonsType.Cancel ;
            this.ClientSize = new System.Drawing.Size(512, 406);
            this.Controls.Add(this.pnlMain);
            this.DisabledButtons = true;
            this.MinimumSize = new System.Drawing.Size(320, 240);
            this.Name = "LoggerMigratonDlg";
            this.ButtonClicked += new System.EventHandler(this.LoggerMigratonDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows.Forms Designer generated code
    }
}
