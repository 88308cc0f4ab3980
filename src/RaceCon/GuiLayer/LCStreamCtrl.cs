/*
 * Shows the logging-stream settings of lc in one panel and turns each user edit back into an
 * undoable command. updateFromData copies lc's values into the controls while mInitialized is
 * cleared, so the change events this raises are ignored by updateFromGUI. Afterwards updateFromGUI
 * compares the sending control with lc and sends a CmdValueChanged through ExcuteCmd, or for a
 * device change a CmdActionList to CmdStack. The stream property looks up the target list on each
 * read. OnHandleCreated fills the device list and runs the first load. IP text is rewritten by the
 * Validating handler before Validated passes it to updateFromGUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
   /// <summary>
   /// Settings panel for the logging stream of lc, where every user edit goes through CmdStack so
   /// that it can be undone.
   /// </summary>
   internal sealed class LCStreamCtrl : LCBaseCfg
   {
      #region Data Members
      private System.ComponentModel.IContainer components;
      private CheckBox cbEnable;
      private ComboBox cmbVersion;
      private MSRIPV4AddressTextBox txtIp;
      private ComboBox cmbDevice;
      private NumericUpDownEx nudPort;
      private Label lblRep;
      private NumericUpDownEx nudRep;
      private Label lblDelayU;
      private CheckBox cbSend;
      private NumericUpDownEx nudDelay;
      private Label lblDelay;
      private TableLayoutPanel tlpMain;

      /// <summary>
      /// Looked up anew on every read, so OnHandleCreated and updateFromData each walk lc's parent
      /// chain again.
      /// </summary>
      LOGGINGSTREAM stream
      {
         get
         {
            // Null when lc has no PlatformLogger parent or its ECU is not a DLP.
            return (lc.getParent<PlatformLogger>()
               ?.ECU as Common.MS6DeviceDescription.DLP)?.Features.LoggingStream;
         }
      }
      #endregion

      #region Construction
      /// <summary>
      /// Only builds the controls; nothing is read from lc until the handle exists and
      /// OnHandleCreated calls updateFromData.
      /// </summary>
      internal LCStreamCtrl(LoggingContainer lc)
         : base(lc)
      {
         InitializeComponent();
      }
      #endregion

      #region Event Handler
      protected override void OnHandleCreated(EventArgs e)
      {
         base.OnHandleCreated(e);
         LOGGINGSTREAM.TARGET[] targets = stream?.Targets;
         if (targets != null)
         {
            // These are the same target references that updateFromData reads, so its
            // index-by-index comparison matches and the list is not rebuilt during the first load.
            cmbDevice.Items.AddRange(targets);
         }

         updateFromData();
      }
      #endregion

      #region Update Methods
      internal void updateFromData()
      {
         bool isProtected = lc.IsProtected(false);
         // With no targets this is overwritten to false below, whatever the protection state.
         cbEnable.Enabled = !isProtected;

         LOGGINGSTREAM.TARGET[] targets = stream?.Targets;
         // No targets means no DLP with a logging stream, so the panel is hidden and the method
         // returns before drawing is suspended.
         if (targets == null)
         {
            cbEnable.Enabled = tlpMain.Visible = false;
            return;
         }

         // Cleared while the controls are loaded from lc, so the change events this raises are
         // ignored by updateFromGUI and push no commands.
         mInitialized = false;
         // Paired with ResumeDrawing at the end; any early return added between them must also
         // resume drawing and set mInitialized back to true, or the panel stays frozen and ignores
         // edits.
         UIExtensions.SuspendDrawing(this);

         // Update foreground
         ForeColor = GetRecordingForeColor();

         // Update control data
         // Enable logging stream
         cbEnable.Checked = lc.EnableLoggingStream;
         tlpMain.Visible = true;
         // Settings stay editable only while lc is unprotected and the stream is enabled.
         tlpMain.Enabled = !isProtected && cbEnable.Checked;

         // delays for expert users only
         lblDelay.Visible = nudDelay.Visible = lblDelayU.Visible = cbSend.Visible =
            lblRep.Visible = nudRep.Visible = RcSettings.Default.UserInterfaceExpert;
         // These spin boxes throw on values outside their designer ranges: delay 0..1000,
         // repetitions 0..10 and port 0..65535.
         nudDelay.Value = lc.LoggingStreamInterMessageDelay;
         cbSend.Checked = lc.LoggingStreamSendDcpForEachFragment;

         // Repetition count
         nudRep.Value = lc.LoggingStreamRepetitionCount;

         // Version
         if (cmbVersion.Items.Count == 0)
         {
            // The version list is filled once with the current version and is not refreshed
            // afterwards.
            cmbVersion.Items.Add(lc.LoggingStreamVersion);
            // Selects the single entry just added; cmbVersion has no event handler, so the version
            // shown is never written back.
            cmbVersion.SelectedIndex = 0;
         }

         // Targets are compared by reference, index by index, and the list is rebuilt only when
         // they differ, so otherwise the current selection stays.
         bool targetsAreSame = cmbDevice.Items.Count == targets.Length &&
            !targets.Where((t, v) => t != cmbDevice.Items[v]).Any();
         // The length check runs first and short-circuits, so Items[v] is never indexed past its
         // end; for example, 2 items against 3 targets gives false without running Where.
         if (!targetsAreSame)
         {
            cmbDevice.Items.Clear();
            cmbDevice.Items.AddRange(targets);
         }

         // select device and update IP address and port
         if (cmbDevice.Items.Count > 0)
         {
            // Holds the matching TARGET, not a name; with duplicate names the first match wins.
            var deviceName = cmbDevice.Items.Cast<LOGGINGSTREAM.TARGET>()
               .FirstOrDefault(x => x.Name == lc.LoggingStreamDestinationDevice);
            // A stored device name that is not among the targets falls back to the first target,
            // whose IP and port are written to lc directly rather than through CmdStack.
            if (deviceName == null)
            {
               // does not exist
               cmbDevice.SelectedIndex = 0;
               // targets[0] exists here because cmbDevice holds exactly the entries of targets and
               // its count is above zero.
               txtIp.Text = lc.LoggingStreamDestinationIpAddress = targets[0].IP;
               nudPort.Value = lc.LoggingStreamDestinationPort = targets[0].Port;
            }
            else
            {
               // exists
               cmbDevice.SelectedItem = deviceName;
               // Assigning Text raises no Validated event, and the port's ValueChanged is ignored
               // while mInitialized is false.
               txtIp.Text = lc.LoggingStreamDestinationIpAddress;
               nudPort.Value = lc.LoggingStreamDestinationPort;
            }
         }

         UIExtensions.ResumeDrawing(this, true);
         // From here on, control events become commands again.
         mInitialized = true;
      }

      /// <summary>
      /// Every editable control shares this handler and sender picks the branch. Each branch acts
      /// only when the control differs from lc, so an event that repeats the value lc already holds
      /// adds nothing to the undo history.
      /// </summary>
      void updateFromGUI(object sender, EventArgs e)
      {
         if (!mInitialized)
         {
            return;
         }

         // Read before the sender is known but dereferenced only in the device branch, which runs
         // on SelectionChangeCommitted after the user has picked an item.
         LOGGINGSTREAM.TARGET device = (LOGGINGSTREAM.TARGET)cmbDevice.SelectedItem;
         var ctrl = (Control)sender;

         #region Enable Controls
         // enable logging stream
         if (ctrl == cbEnable && cbEnable.Checked != lc.EnableLoggingStream)
         {
            var cmd = new CmdValueChanged(lc, nameof(LoggingContainer.EnableLoggingStream),
               lc.EnableLoggingStream, cbEnable.Checked);

            ExcuteCmd(cmd, ctrl);
         }

         // ip adress
         if (ctrl == txtIp && txtIp.Text != lc.LoggingStreamDestinationIpAddress)
         {
            var cmd = new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamDestinationIpAddress),
               lc.LoggingStreamDestinationIpAddress, txtIp.Text);

            ExcuteCmd(cmd, ctrl);
         }

         // port
         if (ctrl == nudPort && (int)nudPort.Value != lc.LoggingStreamDestinationPort)
         {
            // The designer sets no decimal places on these spin boxes, so the int cast drops no
            // fraction.
            var cmd = new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamDestinationPort),
               lc.LoggingStreamDestinationPort, (int)nudPort.Value);

            ExcuteCmd(cmd, ctrl);
         }

         // delay
         if (ctrl == nudDelay && (int)nudDelay.Value != lc.LoggingStreamInterMessageDelay)
         {
            var cmd = new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamInterMessageDelay),
               lc.LoggingStreamInterMessageDelay, (int)nudDelay.Value);

            ExcuteCmd(cmd, ctrl);
         }

         // cbSend
         if (ctrl == cbSend && cbSend.Checked != lc.LoggingStreamSendDcpForEachFragment)
         {
            var cmd = new CmdValueChanged(lc,
               nameof(LoggingContainer.LoggingStreamSendDcpForEachFragment),
               lc.LoggingStreamSendDcpForEachFragment, cbSend.Checked);

            ExcuteCmd(cmd, ctrl);
         }

         // Repetition count
         if (ctrl == nudRep && (int)nudRep.Value != lc.LoggingStreamRepetitionCount)
         {
            var cmd = new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamRepetitionCount),
               lc.LoggingStreamRepetitionCount, (int)nudRep.Value);

            ExcuteCmd(cmd, ctrl);
         }
         #endregion

         #region Select Device
         // Select Device
         if (ctrl == cmbDevice && device.Name != lc.LoggingStreamDestinationDevice)
         {
            // Device, IP address and port go into one action list so that a single undo restores
            // all three.
            List<ICmd> cmdList = new List<ICmd>
            {
               new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamDestinationDevice),
                  lc.LoggingStreamDestinationDevice, device.Name),
               new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamDestinationIpAddress),
                  lc.LoggingStreamDestinationIpAddress, device.IP),
               new CmdValueChanged(lc, nameof(LoggingContainer.LoggingStreamDestinationPort),
                  lc.LoggingStreamDestinationPort, device.Port)
            };

            // The undo description is built from lc and the old and new device names.
            CmdActionList cmdActionList = new CmdActionList(cmdList,
               string.Format(App.Properties.Resources.strChgLSFmt,
               lc,
               lc.LoggingStreamDestinationDevice, device.Name));

            // Goes straight to CmdStack rather than through ExcuteCmd, as in the single-value
            // branches.
            CmdStack.add(cmdActionList, true);
         }
         #endregion
      }
      #endregion

      #region GUI Event Handler
      void txtIp_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         TextBox tb = (TextBox)sender;
         // Only IPv4 is kept, rewritten in canonical form; IPv6 or unparsable text becomes
         // 0.0.0.0. Validated then passes the result on to updateFromGUI.
         if (IPAddress.TryParse(tb.Text, out IPAddress ip))
         {
            byte[] bytes = ip.GetAddressBytes();
            if (bytes != null && bytes.Length == 4)
            {
               tb.Text = ip.ToString();
               return;
            }
         }

         tb.Text = IPAddress.Any.ToString();
      }
      #endregion

      #region Component Designer generated code
      /// <summary>
      /// Disposes the designer container when one exists, then lets the base class release the
      /// controls.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Wires CheckedChanged, ValueChanged, SelectionChangeCommitted and Validated to
      /// updateFromGUI; SelectionChangeCommitted fires only on user picks, so setting SelectedIndex
      /// in code creates no command. The designer values for port 10000, repetitions 2 and delay 1
      /// are replaced by lc's values on the first updateFromData.
      /// </summary>
      private void InitializeComponent()
      {
         this.txtIp = new GardeVik.MSRIPV4AddressTextBox();
         this.cmbDevice = new System.Windows.Forms.ComboBox();
         this.nudPort = new GardeVik.NumericUpDownEx();
         this.cbEnable = new System.Windows.Forms.CheckBox();
         this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
         this.cmbVersion = new System.Windows.Forms.ComboBox();
         this.lblRep = new System.Windows.Forms.Label();
         this.nudRep = new GardeVik.NumericUpDownEx();
         this.lblDelayU = new System.Windows.Forms.Label();
         this.cbSend = new System.Windows.Forms.CheckBox();
         this.nudDelay = new GardeVik.NumericUpDownEx();
         this.lblDelay = new System.Windows.Forms.Label();
         System.Windows.Forms.GroupBox group1 = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.TableLayoutPanel tlp1 = new System.Windows.Forms.TableLayoutPanel();
         System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
         System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
         System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
         System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
         System.Windows.Forms.FlowLayoutPanel flpMain = new System.Windows.Forms.FlowLayoutPanel();
         group1.SuspendLayout();
         tlp1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
         flpMain.SuspendLayout();
         this.tlpMain.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudRep)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
         this.SuspendLayout();
         // 
         // group1
         // 
         group1.AutoSize = true;
         this.tlpMain.SetColumnSpan(group1, 3);
         group1.Controls.Add(tlp1);
         group1.Dock = System.Windows.Forms.DockStyle.Top;
         group1.Location = new System.Drawing.Point(3, 30);
         group1.Name = "group1";
         group1.Size = new System.Drawing.Size(279, 98);
         group1.TabIndex = 2;
         group1.TabStop = false;
         group1.Text = "Destination";
         // 
         // tlp1
         // 
         tlp1.AutoSize = true;
         tlp1.ColumnCount = 2;
         tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tlp1.Controls.Add(this.txtIp, 1, 0);
         tlp1.Controls.Add(label1, 0, 2);
         tlp1.Controls.Add(this.cmbDevice, 1, 2);
         tlp1.Controls.Add(this.nudPort, 1, 1);
         tlp1.Controls.Add(label2, 0, 0);
         tlp1.Controls.Add(label3, 0, 1);
         tlp1.Dock = System.Windows.Forms.DockStyle.Fill;
         tlp1.Location = new System.Drawing.Point(3, 16);
         tlp1.Name = "tlp1";
         tlp1.RowCount = 3;
         tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlp1.Size = new System.Drawing.Size(273, 79);
         tlp1.TabIndex = 0;
         // 
         // txtIp
         // 
         this.txtIp.Location = new System.Drawing.Point(111, 3);
         this.txtIp.Name = "txtIp";
         this.txtIp.Size = new System.Drawing.Size(143, 20);
         this.txtIp.TabIndex = 1;
         this.txtIp.Validating += new System.ComponentModel.CancelEventHandler(this.txtIp_Validating);
         this.txtIp.Validated += new System.EventHandler(this.updateFromGUI);
         // 
         // label1
         // 
         label1.AutoSize = true;
         label1.Location = new System.Drawing.Point(3, 57);
         label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         label1.Name = "label1";
         label1.Size = new System.Drawing.Size(44, 13);
         label1.TabIndex = 4;
         label1.Text = "Device:";
         // 
         // cmbDevice
         // 
         this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbDevice.FormattingEnabled = true;
         this.cmbDevice.Location = new System.Drawing.Point(111, 55);
         this.cmbDevice.Name = "cmbDevice";
         this.cmbDevice.Size = new System.Drawing.Size(143, 21);
         this.cmbDevice.TabIndex = 5;
         this.cmbDevice.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
         // 
         // nudPort
         // 
         this.nudPort.GroupMouseWheelNotifications = true;
         this.nudPort.Location = new System.Drawing.Point(111, 29);
         this.nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
         this.nudPort.Name = "nudPort";
         this.nudPort.Size = new System.Drawing.Size(143, 20);
         this.nudPort.TabIndex = 3;
         this.nudPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.nudPort.Value = new decimal(new int[] { 10000, 0, 0, 0 });
         this.nudPort.ValueChanged += new System.EventHandler(this.updateFromGUI);
         // 
         // label2
         // 
         label2.AutoSize = true;
         label2.Location = new System.Drawing.Point(3, 5);
         label2.Margin = new System.Windows.Forms.Padding(3, 5, 44, 0);
         label2.Name = "label2";
         label2.Size = new System.Drawing.Size(61, 13);
         label2.TabIndex = 0;
         label2.Text = "IP Address:";
         // 
         // label3
         // 
         label3.AutoSize = true;
         label3.Location = new System.Drawing.Point(3, 31);
         label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         label3.Name = "label3";
         label3.Size = new System.Drawing.Size(29, 13);
         label3.TabIndex = 2;
         label3.Text = "Port:";
         // 
         // label4
         // 
         label4.AutoSize = true;
         label4.Location = new System.Drawing.Point(3, 5);
         label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         label4.Name = "label4";
         label4.Size = new System.Drawing.Size(45, 13);
         label4.TabIndex = 0;
         label4.Text = "Version:";
         // 
         // flpMain
         // 
         flpMain.AutoSize = true;
         flpMain.Controls.Add(this.cbEnable);
         flpMain.Controls.Add(this.tlpMain);
         flpMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
         flpMain.Location = new System.Drawing.Point(0, 0);
         flpMain.Name = "flpMain";
         flpMain.Size = new System.Drawing.Size(291, 235);
         flpMain.TabIndex = 0;
         // 
         // cbEnable
         // 
         this.cbEnable.AutoSize = true;
         this.cbEnable.Location = new System.Drawing.Point(3, 3);
         this.cbEnable.Name = "cbEnable";
         this.cbEnable.Size = new System.Drawing.Size(136, 17);
         this.cbEnable.TabIndex = 0;
         this.cbEnable.Text = "Enable Logging Stream";
         this.cbEnable.UseVisualStyleBackColor = true;
         this.cbEnable.CheckedChanged += new System.EventHandler(this.updateFromGUI);
         // 
         // tlpMain
         // 
         this.tlpMain.AutoSize = true;
         this.tlpMain.ColumnCount = 3;
         this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tlpMain.Controls.Add(this.cmbVersion, 1, 0);
         this.tlpMain.Controls.Add(group1, 0, 1);
         this.tlpMain.Controls.Add(this.lblRep, 0, 4);
         this.tlpMain.Controls.Add(this.nudRep, 1, 4);
         this.tlpMain.Controls.Add(this.lblDelayU, 2, 2);
         this.tlpMain.Controls.Add(label4, 0, 0);
         this.tlpMain.Controls.Add(this.cbSend, 0, 3);
         this.tlpMain.Controls.Add(this.nudDelay, 1, 2);
         this.tlpMain.Controls.Add(this.lblDelay, 0, 2);
         this.tlpMain.Location = new System.Drawing.Point(3, 26);
         this.tlpMain.Name = "tlpMain";
         this.tlpMain.RowCount = 5;
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tlpMain.Size = new System.Drawing.Size(285, 206);
         this.tlpMain.TabIndex = 1;
         // 
         // cmbVersion
         // 
         this.cmbVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbVersion.FormattingEnabled = true;
         this.cmbVersion.Location = new System.Drawing.Point(117, 3);
         this.cmbVersion.Name = "cmbVersion";
         this.cmbVersion.Size = new System.Drawing.Size(139, 21);
         this.cmbVersion.TabIndex = 1;
         // 
         // lblRep
         // 
         this.lblRep.AutoSize = true;
         this.lblRep.Location = new System.Drawing.Point(3, 185);
         this.lblRep.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         this.lblRep.Name = "lblRep";
         this.lblRep.Size = new System.Drawing.Size(108, 13);
         this.lblRep.TabIndex = 7;
         this.lblRep.Text = "DCP repetition count:";
         this.lblRep.Visible = false;
         // 
         // nudRep
         // 
         this.tlpMain.SetColumnSpan(this.nudRep, 2);
         this.nudRep.GroupMouseWheelNotifications = true;
         this.nudRep.Location = new System.Drawing.Point(117, 183);
         this.nudRep.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
         this.nudRep.Name = "nudRep";
         this.nudRep.Size = new System.Drawing.Size(139, 20);
         this.nudRep.TabIndex = 8;
         this.nudRep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.nudRep.Value = new decimal(new int[] { 2, 0, 0, 0 });
         this.nudRep.Visible = false;
         this.nudRep.ValueChanged += new System.EventHandler(this.updateFromGUI);
         // 
         // lblDelayU
         // 
         this.lblDelayU.AutoSize = true;
         this.lblDelayU.Location = new System.Drawing.Point(262, 136);
         this.lblDelayU.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         this.lblDelayU.Name = "lblDelayU";
         this.lblDelayU.Size = new System.Drawing.Size(20, 13);
         this.lblDelayU.TabIndex = 5;
         this.lblDelayU.Text = "ms";
         // 
         // cbSend
         // 
         this.cbSend.AutoSize = true;
         this.tlpMain.SetColumnSpan(this.cbSend, 3);
         this.cbSend.Location = new System.Drawing.Point(3, 160);
         this.cbSend.Name = "cbSend";
         this.cbSend.Size = new System.Drawing.Size(165, 17);
         this.cbSend.TabIndex = 6;
         this.cbSend.Text = " Send DCP for each fragment";
         this.cbSend.UseVisualStyleBackColor = true;
         this.cbSend.CheckedChanged += new System.EventHandler(this.updateFromGUI);
         // 
         // nudDelay
         // 
         this.nudDelay.GroupMouseWheelNotifications = true;
         this.nudDelay.Location = new System.Drawing.Point(117, 134);
         this.nudDelay.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
         this.nudDelay.Name = "nudDelay";
         this.nudDelay.Size = new System.Drawing.Size(139, 20);
         this.nudDelay.TabIndex = 4;
         this.nudDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.nudDelay.Value = new decimal(new int[] { 1, 0, 0, 0 });
         this.nudDelay.ValueChanged += new System.EventHandler(this.updateFromGUI);
         // 
         // lblDelay
         // 
         this.lblDelay.AutoSize = true;
         this.lblDelay.Location = new System.Drawing.Point(3, 136);
         this.lblDelay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
         this.lblDelay.Name = "lblDelay";
         this.lblDelay.Size = new System.Drawing.Size(104, 13);
         this.lblDelay.TabIndex = 3;
         this.lblDelay.Text = "Inter-message delay:";
         // 
         // LCStreamCtrl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoScroll = true;
         this.Controls.Add(flpMain);
         this.Name = "LCStreamCtrl";
         this.Size = new System.Drawing.Size(308, 246);
         group1.ResumeLayout(false);
         group1.PerformLayout();
         tlp1.ResumeLayout(false);
         tlp1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
         flpMain.ResumeLayout(false);
         flpMain.PerformLayout();
         this.tlpMain.ResumeLayout(false);
         this.tlpMain.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudRep)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
