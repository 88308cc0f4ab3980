/*
 * Provides a base settings panel for logging groups: the designer builds a grey panel with a
 * caption and a one-pixel white divider, and derived controls fill in behaviour through the
 * virtual hooks. With the two-argument constructor, it listens to the shared settings object, so a
 * SamplingRateUnit change reaches updateControls. A right mouse release on the panel opens the
 * logging sheet's page context menu at the cursor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base for logging-group settings panels; the virtual hooks do nothing here and are meant to
    /// be overridden.
    /// </summary>
    internal class GroupSettingsCtrlBase : UserControl
    {
        /// <summary>
        /// Readonly and set only by the two-argument constructor, so derived panels see the same
        /// element for their whole life.
        /// </summary>
        private protected readonly BoxElement mBoxElement;

        private protected readonly LoggingSheet mLoggingSheet;

        private protected bool mInitialized;

        private IContainer components;

        protected Panel pnlGroupSettings;

        protected Label lbGroupSettings;

        protected Panel panel1;

        internal GroupSettingsCtrlBase()
        {
            InitializeComponent();
        }

        internal GroupSettingsCtrlBase(BoxElement boxElement, LoggingSheet loggingSheet)
            : this()
        {
            // Only this constructor subscribes and sets the fields; the parameterless one leaves
            // mLoggingSheet null.
            RcSettings.Default.PropertyChanged += Default_PropertyChanged;
            mBoxElement = boxElement;
            mLoggingSheet = loggingSheet;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribed whatever the disposing flag, so the static settings object no longer
            // references this control after disposal.
            RcSettings.Default.PropertyChanged -= Default_PropertyChanged;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public virtual void OnIdle()
        {
        }

        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a sampling rate unit change refreshes the controls.
            if (e.PropertyName == "SamplingRateUnit")
            {
                updateControls();
            }
        }

        private void pnlGroupSettings_MouseUp(object sender, MouseEventArgs e)
        {
            pnlGroupSettings.Focus();
            if (e.Button == MouseButtons.Right)
            {
                // Needs mLoggingSheet, so right-click works only on instances made with the
                // two-argument constructor.
                mLoggingSheet.getPageCM().Show(pnlGroupSettings.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Called from the settings handler on each SamplingRateUnit change; the base does nothing,
        /// so a derived panel overrides it to refresh whatever depends on that unit.
        /// </summary>
        internal virtual void updateControls()
        {
        }

        /// <summary>
        /// Receives a changed logging group with its action; the base ignores both.
        /// </summary>
        internal virtual void updateLoggingGroup(LoggingGroupC60ECU loggingGroup, BoxElementAction action)
        {
        }

        internal virtual void updateConditionChannel(Channel channel, BoxElementAction action)
        {
        }

        /// <summary>
        /// The divider at y 21 spans the full 175-pixel width just below the caption label.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlGroupSettings = new System.Windows.Forms.Panel();
            this.lbGroupSettings = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlGroupSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGroupSettings
            // 
            this.pnlGroupSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.pnlGroupSettings.Controls.Add(this.lbGroupSettings);
            this.pnlGroupSettings.Controls.Add(this.panel1);
            this.pnlGroupSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGroupSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlGroupSettings.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.pnlGroupSettings.Name = "pnlGroupSettings";
            this.pnlGroupSettings.Size = new System.Drawing.Size(175, 376);
            this.pnlGroupSettings.TabIndex = 0;
            this.pnlGroupSettings.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlGroupSettings_MouseUp);
            // 
            // lbGroupSettings
            // 
            this.lbGroupSettings.AutoSize = true;
            this.lbGroupSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbGroupSettings.Location = new System.Drawing.Point(3, 4);
            this.lbGroupSettings.Name = "lbGroupSettings";
            this.lbGroupSettings.Size = new System.Drawing.Size(75, 13);
            this.lbGroupSettings.TabIndex = 0;
            this.lbGroupSettings.Text = "Group settings";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(0, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(175, 1);
            this.panel1.TabIndex = 1;
            // 
            // GroupSettingsCtrlBase
            // 
            this.Controls.Add(this.pnlGroupSettings);
            this.DoubleBuffered = true;
            this.Name = "GroupSettingsCtrlBase";
            this.Size = new System.Drawing.Size(175, 376);
            this.pnlGroupSettings.ResumeLayout(false);
            this.pnlGroupSettings.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
