using System.Windows.Forms;
using System.Drawing;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Devices;

using GardeVik;

using App.Properties;
using System.Xml.Serialization;

namespace RaceCon.GuiLayer
{
    #region TelemetryFM40 Settings - SHEET
    /// <summary>
    /// This class implements the GUI for the telemetry device settings. The right settings to be displayed corresponding to selected CAN device board is decided dynamically.
    /// </summary>
    public sealed class FM40SettingsSheet : BaseSheet
    {
        #region constructor
        /// <summary>
        /// A collection of all settings necessary for the selected CAN device.
        /// </summary>
        /// <param name="view">Required to initiate the sheet.</param>
        /// <param name="_telemetry">Required to initiate the sheet.</param>
        public FM40SettingsSheet(BaseView view, BoxElement _telemetry)
            : base(view, _telemetry)
        {
            // InitializeComponent creates pnlHeader, so it must run first. The settings control
            // added next must stay pnlHeader.Controls[0], which the settings property reads.
            InitializeComponent();

            //........................ initialize telemetry controls ........................ 
            pnlHeader.Controls.Add(new TelemetrySettingsCtrl(telemetry) { Dock = DockStyle.Fill });

            pnlHeader.HeaderImage = telemetry.getDevice().getImageSmall3D();
            pnlHeader.LabelText = string.Format(Resources.strDevSettings, telemetry.Name);
            pnlHeader.GetContextMenuItems += onGetContextMenuItems;
        }
        #endregion

        #region overwrite Sheet methods
        /// <summary>
        /// This sheet reports no support for any element.
        /// </summary>
        public override bool IsSupported(object element)
        {
            return false;
        }

        /// <summary>
        /// reacts on signal and characteristic status change
        /// </summary>
        /// <param name="element"></param>
        /// <param name="action"></param>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // The own telemetry is also a TelemetryFM40, so it matches the check below as well. On
            // AfterLoad, ForceUpdate runs both here and there.
            if (element == telemetry)
            {
                if (action == BoxElementAction.AfterMigration)
                {
                    // The header label is built from the name, so it is rebuilt after migration.
                    pnlHeader.LabelText = string.Format(Resources.strDevSettings, telemetry.Name);
                }
                else if (action == BoxElementAction.AfterLoad)
                {
                    // Rebuild list of baudrates and sample points
                    settings.ForceUpdate();
                }
            }
            // Changes to the logger, channels, lap triggers or anything under this telemetry can
            // affect the listed settings, so they refresh the control.
            if (element is PlatformLogger || element is TelemetryFM40 || element is Channel || element is LapTrigger || element.isChild(telemetry))
            {
                if (action == BoxElementAction.AfterChangeValue || action == BoxElementAction.AfterLoad || 
                    action == BoxElementAction.AfterSave || action == BoxElementAction.AfterAccessorUpdate ||
                    action == BoxElementAction.AfterMigration)
                {
                    // Rebuild list of baudrates and sample points
                    settings.ForceUpdate();
                }
            }
        }

        /// <summary>
        /// The base idle handling runs before the settings control gets its idle call.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            settings.onIdle();
        }

        #endregion

        #region properties
        TelemetryFM40 telemetry
        {
            // This throws InvalidCastException if the sheet was built for an element that is not a
            // TelemetryFM40.
            get { return (TelemetryFM40)BoxElement; }
        }

        TelemetrySettingsCtrl settings
        {
            get { return (TelemetrySettingsCtrl)pnlHeader.Controls[0]; }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GardeVik.HeaderPanel pnlHeader;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(800, 520);
            this.pnlHeader.TabIndex = 0;
            // 
            // FM40SettingsSheet
            // 
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.DoubleBuffered = true;
            this.Name = "FM40SettingsSheet";
            this.Size = new System.Drawing.Size(700, 486);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
    #endregion
}
