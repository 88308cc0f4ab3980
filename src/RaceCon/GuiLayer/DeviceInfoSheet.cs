/*
 * Shows a read-only summary of one device's identity and usage data inside a sheet. When the sheet
 * loads, it fills the header from the device, starts a timer and hooks the header's context-menu
 * event. On each tick, if the sheet is shown and the controller is a MeasuringDeviceController,
 * the controller refreshes the device properties and the device data is copied into the info
 * panels. Empty values and a missing data record both display as "---".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GardeVik;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Common;
using App.Properties;

namespace RaceCon.GuiLayer
{
    public sealed class DeviceInfoSheet : BaseSheet
    {
        private IContainer components;
        private HeaderPanel pnlHeader;
        private RichTextBox rtbInfo;
        private MSRInfoPanel tbxOperatingTime;
        private MSRInfoPanel tbxMaxTemp;
        private MSRInfoPanel tbEPK;
        private MSRInfoPanel tbxSerial;
        private MSRInfoPanel tbxBNumber;
        private MSRInfoPanel tbxDataVersion;
        private MSRInfoPanel tbxProgramVersion;
        private Timer timerUpdate;

        /// <summary>
        /// Swaps each "\n" for the platform line break so the rich text box shows the info text on
        /// separate lines; on Windows "A\nB" becomes "A\r\nB".
        /// </summary>
        static string fixNewLineCharacter(string inputString)
        {
            var stringBuilder = new StringBuilder(inputString);
            stringBuilder.Replace("\n", Environment.NewLine);
            return stringBuilder.ToString();
        }

        public DeviceInfoSheet()
        {
            InitializeComponent();
        }

        public DeviceInfoSheet(BaseView view, BoxElement element)
            : base(view, element)
        {
            InitializeComponent();
        }

        public override void enableSheet()
        {
        }

        /// <summary>
        /// Static object.Equals, so the sheet accepts its own BoxElement or any element that
        /// compares equal to it.
        /// </summary>
        public override bool IsSupported(object element)
        {
            return Equals(element, BoxElement);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.updateHeaderControl();
            // The panels are first filled on the first tick, one ReadDevicePropertiesCycle
            // interval after load, not here.
            this.timerUpdate.Start();
            this.pnlHeader.GetContextMenuItems += this.onGetContextMenuItems;
        }

        private void updateHeaderControl()
        {
            Device dev = this.BoxElement.getDevice();
            // Without a device the header keeps the designer's default text and image.
            if (dev == null) return;
            this.pnlHeader.LabelText = String.Format("{0} Device info", dev);
            this.pnlHeader.HeaderImage = dev.getImageSmall3D();
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            if (!isShown()) return;
            MeasuringDeviceController controller = this.BoxElement.GetDeviceController() as MeasuringDeviceController;
            // With a controller of any other type nothing is polled and the panels keep their last
            // values.
            if (controller == null) return;
            controller.updateDeviceProperties();
            updateData();
        }

        private void updateData()
        {
            Device dev = this.BoxElement.getDevice();
            if (dev == null) return;
            RaceCon.Model.BoxElement.DeviceDataType deviceData = dev.getDeviceData();
            updateHeaderControl();
            // A device without a data record sets every field, the info text included, to "---".
            if (deviceData == null)
            {
                tbxBNumber.Text =
                tbxDataVersion.Text =
                tbxMaxTemp.Text =
                tbxOperatingTime.Text =
                tbxProgramVersion.Text =
                tbxSerial.Text =
                tbEPK.Text =
                rtbInfo.Text = "---";
                return;
            }
            // Each field is compared with string.Empty, so only an empty value is replaced by
            // "---".
            tbxBNumber.Text = ((deviceData.BNumber == string.Empty) ? "---" : deviceData.BNumber);
            tbxDataVersion.Text = ((deviceData.DataVersionName == string.Empty) ? "---" : deviceData.DataVersionName);
            tbxMaxTemp.Text = ((deviceData.MaxTemperature == string.Empty) ? "---" : deviceData.MaxTemperature);
            tbxOperatingTime.Text = ((deviceData.OperatingTime == string.Empty) ? "---" : deviceData.OperatingTime);
            tbxProgramVersion.Text = ((deviceData.ProgVersionName == string.Empty) ? "---" : deviceData.ProgVersionName);
            tbxSerial.Text = ((deviceData.Serial == string.Empty) ? "---" : deviceData.Serial);
            this.rtbInfo.Text = ((deviceData.Info == string.Empty) ? "---" : DeviceInfoSheet.fixNewLineCharacter(deviceData.Info));
            this.tbEPK.Text = ((deviceData.EPK == string.Empty) ? "---" : deviceData.EPK);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the update timer, so disposing it also stops and releases the timer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer interval is read once here from the ReadDevicePropertiesCycle setting, in
        /// milliseconds as the WinForms Timer expects.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.rtbInfo = new RichTextBox();
            this.pnlHeader = new HeaderPanel();
            this.tbxOperatingTime = new MSRInfoPanel();
            this.tbxMaxTemp = new MSRInfoPanel();
            this.tbEPK = new MSRInfoPanel();
            this.tbxSerial = new MSRInfoPanel();
            this.tbxBNumber = new MSRInfoPanel();
            this.tbxDataVersion = new MSRInfoPanel();
            this.tbxProgramVersion = new MSRInfoPanel();
            this.timerUpdate = new Timer(this.components);
            Panel pnlInfo = new Panel();
            Label label6 = new Label();
            Label label9 = new Label();
            Label label7 = new Label();
            Label label5 = new Label();
            Label label4 = new Label();
            Label label3 = new Label();
            Label label2 = new Label();
            Label label1 = new Label();
            pnlInfo.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            pnlInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlInfo.BackColor = SystemColors.Info;
            pnlInfo.BorderStyle = BorderStyle.FixedSingle;
            pnlInfo.Controls.Add(this.rtbInfo);
            pnlInfo.Location = new Point(142, 314);
            pnlInfo.Name = "pnlInfo";
            pnlInfo.Size = new Size(476, 151);
            pnlInfo.TabIndex = 52;
            // 
            // rtbInfo
            // 
            this.rtbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtbInfo.BackColor = SystemColors.Info;
            this.rtbInfo.BorderStyle = BorderStyle.None;
            this.rtbInfo.Location = new Point(3, 3);
            this.rtbInfo.Name = "rtbInfo";
            this.rtbInfo.ReadOnly = true;
            this.rtbInfo.ShortcutsEnabled = false;
            this.rtbInfo.Size = new Size(468, 143);
            this.rtbInfo.TabIndex = 17;
            this.rtbInfo.Text = "";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(17, 207);
            label6.Name = "label6";
            label6.Size = new Size(71, 13);
            label6.TabIndex = 44;
            label6.Text = "EPK Identifier";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(17, 314);
            label9.Name = "label9";
            label9.Size = new Size(25, 13);
            label9.TabIndex = 43;
            label9.Text = "Info";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(17, 243);
            label7.Name = "label7";
            label7.Size = new Size(113, 13);
            label7.TabIndex = 41;
            label7.Text = "Max. Temperature [°C]";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(17, 278);
            label5.Name = "label5";
            label5.Size = new Size(94, 13);
            label5.TabIndex = 42;
            label5.Text = "Operating Time [h]";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(17, 138);
            label4.Name = "label4";
            label4.Size = new Size(54, 13);
            label4.TabIndex = 39;
            label4.Text = "Part Number";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(17, 173);
            label3.Name = "label3";
            label3.Size = new Size(73, 13);
            label3.TabIndex = 40;
            label3.Text = "Serial Number";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(17, 103);
            label2.Name = "label2";
            label2.Size = new Size(68, 13);
            label2.TabIndex = 38;
            label2.Text = "Data Version";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(17, 68);
            label1.Name = "label1";
            label1.Size = new Size(84, 13);
            label1.TabIndex = 37;
            label1.Text = "Program Version";
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(label1);
            this.pnlHeader.Controls.Add(label2);
            this.pnlHeader.Controls.Add(label3);
            this.pnlHeader.Controls.Add(label4);
            this.pnlHeader.Controls.Add(label5);
            this.pnlHeader.Controls.Add(label7);
            this.pnlHeader.Controls.Add(label9);
            this.pnlHeader.Controls.Add(label6);
            this.pnlHeader.Controls.Add(this.tbxProgramVersion);
            this.pnlHeader.Controls.Add(this.tbxDataVersion);
            this.pnlHeader.Controls.Add(this.tbxBNumber);
            this.pnlHeader.Controls.Add(this.tbxSerial);
            this.pnlHeader.Controls.Add(this.tbEPK);
            this.pnlHeader.Controls.Add(this.tbxMaxTemp);
            this.pnlHeader.Controls.Add(this.tbxOperatingTime);
            this.pnlHeader.Controls.Add(pnlInfo);
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.HeaderImage = Resources.ms5_48;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(640, 480);
            this.pnlHeader.TabIndex = 0;
            // 
            // tbxOperatingTime
            // 
            this.tbxOperatingTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxOperatingTime.BackColor = SystemColors.Info;
            this.tbxOperatingTime.BorderColor = Color.Black;
            this.tbxOperatingTime.ForeColor = SystemColors.InfoText;
            this.tbxOperatingTime.Location = new Point(142, 275);
            this.tbxOperatingTime.Name = "tbxOperatingTime";
            this.tbxOperatingTime.Size = new Size(476, 22);
            this.tbxOperatingTime.TabIndex = 47;
            // 
            // tbxMaxTemp
            // 
            this.tbxMaxTemp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxMaxTemp.BackColor = SystemColors.Info;
            this.tbxMaxTemp.BorderColor = Color.Black;
            this.tbxMaxTemp.ForeColor = SystemColors.InfoText;
            this.tbxMaxTemp.Location = new Point(142, 240);
            this.tbxMaxTemp.Name = "tbxMaxTemp";
            this.tbxMaxTemp.Size = new Size(476, 22);
            this.tbxMaxTemp.TabIndex = 51;
            // 
            // tbEPK
            // 
            this.tbEPK.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbEPK.BackColor = SystemColors.Info;
            this.tbEPK.BorderColor = Color.Black;
            this.tbEPK.ForeColor = SystemColors.InfoText;
            this.tbEPK.Location = new Point(142, 204);
            this.tbEPK.Name = "tbEPK";
            this.tbEPK.Size = new Size(476, 22);
            this.tbEPK.TabIndex = 50;
            // 
            // tbxSerial
            // 
            this.tbxSerial.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxSerial.BackColor = SystemColors.Info;
            this.tbxSerial.BorderColor = Color.Black;
            this.tbxSerial.ForeColor = SystemColors.InfoText;
            this.tbxSerial.Location = new Point(142, 170);
            this.tbxSerial.Name = "tbxSerial";
            this.tbxSerial.Size = new Size(476, 22);
            this.tbxSerial.TabIndex = 46;
            // 
            // tbxBNumber
            // 
            this.tbxBNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxBNumber.BackColor = SystemColors.Info;
            this.tbxBNumber.BorderColor = Color.Black;
            this.tbxBNumber.ForeColor = SystemColors.InfoText;
            this.tbxBNumber.Location = new Point(142, 135);
            this.tbxBNumber.Name = "tbxBNumber";
            this.tbxBNumber.Size = new Size(476, 22);
            this.tbxBNumber.TabIndex = 49;
            // 
            // tbxDataVersion
            // 
            this.tbxDataVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxDataVersion.BackColor = SystemColors.Info;
            this.tbxDataVersion.BorderColor = Color.Black;
            this.tbxDataVersion.ForeColor = SystemColors.InfoText;
            this.tbxDataVersion.Location = new Point(142, 100);
            this.tbxDataVersion.Name = "tbxDataVersion";
            this.tbxDataVersion.Size = new Size(476, 22);
            this.tbxDataVersion.TabIndex = 48;
            // 
            // tbxProgramVersion
            // 
            this.tbxProgramVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxProgramVersion.BackColor = SystemColors.Info;
            this.tbxProgramVersion.BorderColor = Color.Black;
            this.tbxProgramVersion.ForeColor = SystemColors.InfoText;
            this.tbxProgramVersion.Location = new Point(142, 65);
            this.tbxProgramVersion.Name = "tbxProgramVersion";
            this.tbxProgramVersion.Size = new Size(476, 22);
            this.tbxProgramVersion.TabIndex = 45;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = RcSettings.Default.ReadDevicePropertiesCycle;
            this.timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);
            // 
            // DeviceInfoSheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlHeader);
            this.Name = "DeviceInfoSheet";
            this.Size = new Size(640, 480);
            pnlInfo.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
