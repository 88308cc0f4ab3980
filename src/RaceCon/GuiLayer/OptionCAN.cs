/*
 * Lets the user pick one CAN interface and set its options inside an options dialog. The nested
 * table panel builds the hardware, port and baud-rate pickers. Once its window handle exists, it
 * preselects the stored active hardware, and it rebuilds the dependent pickers whenever the
 * hardware changes. A timer refreshes a status label every ten seconds. On apply, the outer
 * control clears every stored entry's active flag, copies the panel's selections into the entry
 * for the chosen hardware and writes the whole list back to the application settings.
 */
#region Using Directives

using App.Properties;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace RaceCon.GuiLayer
{
    public sealed class OptionCAN : UserControl, IOptionView
    {
        #region Nested Classes

        /// <summary>
        /// Four-row, three-column grid: column 0 holds labels, column 1 the pickers, and column 2
        /// the status text beside the hardware picker. The pickers show enum descriptions, and the
        /// properties below map the current selection back to values.
        /// </summary>
        public sealed class CANDeviceCfgCtrl : TableLayoutPanel
        {
            #region Instance Fields

            private readonly ComboBox cmbHardware;
            private readonly ComboBox cmbPort;
            private readonly ComboBox cmbNomRate;
            private readonly ComboBox cmbDataRate;
            private readonly Label lblState;
            private readonly Label lblPort;
            private readonly Label lblNomRate;
            private readonly Label lblDataRate;
            /// <summary>
            /// Created when the handle is created rather than in the constructor, and released in
            /// Dispose.
            /// </summary>
            private Timer timer;

            #endregion

            #region Properties ***********************************************

            /// <summary>
            /// Looks up the enum value whose description equals the selected text, so the hardware
            /// list must hold exactly those descriptions.
            /// </summary>
            public CANConfiguration.HWType Type => EnumDesc.GetValue<CANConfiguration.HWType>((string)cmbHardware.SelectedItem);
            /// <summary>
            /// Zero-based, because the list shows 1..PortCount: the entry "1" gives 0, and no
            /// selection gives -1.
            /// </summary>
            public int Port => cmbPort.SelectedIndex;
            public int NomRate => (int)EnumDesc.GetValue<CANDevice.Baudrate>((string)cmbNomRate.SelectedItem);
            /// <summary>
            /// Reports 0 when no hardware is picked or the device lacks CAN FD, so a hidden
            /// data-rate selection is never saved.
            /// </summary>
            public int DataRate => Type == CANConfiguration.HWType.None || !CANDevice.Get(Type).CanUseFD ? 0 : (int)EnumDesc.GetValue<CANDevice.BaudrateData>((string)cmbDataRate.SelectedItem);

            #endregion

            #region Construction and Destruction ******************************

            public CANDeviceCfgCtrl()
            {
                AutoSize = true;
                RowCount = 4;
                ColumnCount = 3;

                ColumnStyles.Add(new ColumnStyle());             // 0: Labels, w/o ellipsis
                ColumnStyles.Add(new ColumnStyle());             // 1: Combo box 
                ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100)); // 2: Status label

                var padding = new Padding(3, 5, 3, 0);
                var size = new System.Drawing.Size(105, 21);
                var i = 0;

                // Column 0 is auto-sized, so this label's 70-pixel right margin widens it for
                // every row and sets where all the pickers begin.
                var lbl = new Label { Text = "&Hardware:", AutoSize = true, Margin = new Padding(3, 5, 70, 0) };
                Controls.Add(lbl, 0, i);

                cmbHardware = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = size };
                cmbHardware.SelectedIndexChanged += cmbHardware_SelectedIndexChanged;
                cmbHardware.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANConfiguration.HWType)));
                Controls.Add(cmbHardware, 1, i);

                lblState = new Label { AutoSize = true, AutoEllipsis = true, Margin = padding };
                Controls.Add(lblState, 2, i++);

                lblPort = new Label { Text = "&Port:", AutoSize = true, Margin = padding };
                Controls.Add(lblPort, 0, i);

                cmbPort = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = size };
                Controls.Add(cmbPort, 1, i++);

                lblNomRate = new Label { Text = "&Nominal Baudrate:", AutoSize = true, Margin = padding };
                Controls.Add(lblNomRate, 0, i);

                cmbNomRate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = size };
                Controls.Add(cmbNomRate, 1, i++);

                lblDataRate = new Label { Text = "&Data Baudrate, CAN FD:", AutoSize = true, Margin = padding };
                Controls.Add(lblDataRate, 0, i);

                cmbDataRate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = size };
                // The data-rate choices do not depend on the device, so they are filled once here,
                // while nominal rates and ports are refilled on each hardware change.
                cmbDataRate.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CANDevice.BaudrateData)));
                Controls.Add(cmbDataRate, 1, i++);
            }

            protected override void Dispose(bool disposing)
            {
                timer?.Dispose();
                timer = null;

                base.Dispose(disposing);
            }

            #endregion

            #region Windows Event Members *************************************

            /// <summary>
            /// Preselection waits for the handle. Setting SelectedItem from the initial -1 index
            /// raises SelectedIndexChanged, which fills the dependent pickers and the status. With
            /// no active stored entry, the None entry is chosen.
            /// </summary>
            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);

                var ciCfg = CANDevice.GetSettings();

                cmbHardware.SelectedItem = ciCfg.FirstOrDefault(x => x.IsActive)?.Type.GetDescription() ?? CANConfiguration.HWType.None.GetDescription();

                // Device state can change without user action, so the label is re-polled every
                // 10000 ms.
                timer = new Timer { Interval = 10000 };
                timer.Tick += timer_Tick;
                timer.Start();
            }

            #endregion

            #region Message Handlers in Alphabetical Order ********************

            /// <summary>
            /// Rebuilds the dependent pickers from the stored entry of the newly chosen type, so
            /// switching hardware shows that hardware's saved settings rather than the previous
            /// picks.
            /// </summary>
            private void cmbHardware_SelectedIndexChanged(object sender, EventArgs e)
            {
                var ciHWType = Type;

                if (ciHWType == CANConfiguration.HWType.None)
                    lblDataRate.Visible
                        = cmbDataRate.Visible
                        = false;
                else
                {
                    var device = CANDevice.Get(ciHWType);
                    // Indexes by the enum's integer value, so the settings list must hold each
                    // entry at the position of its type.
                    var ciCfg = CANDevice.GetSettings()[(int)ciHWType];

                    cmbNomRate.BeginUpdate();
                    cmbNomRate.Items.Clear();
                    // The list is refilled between BeginUpdate and EndUpdate so it is not
                    // repainted per item; the stored rate is then reselected by its description.
                    var items = new List<string>(EnumDesc.GetDescriptionArray(typeof(CANDevice.Baudrate)));
                    cmbNomRate.Items.AddRange(items.ToArray());
                    cmbNomRate.SelectedItem = ((CANDevice.Baudrate)ciCfg.NomRate).GetDescription();
                    cmbNomRate.EndUpdate();

                    cmbDataRate.SelectedItem = ((CANDevice.BaudrateData)ciCfg.DataRate).GetDescription();
                    lblDataRate.Visible
                        = cmbDataRate.Visible
                        = device.CanUseFD;

                    cmbPort.BeginUpdate();
                    cmbPort.Items.Clear();
                    for (var i = 0; i < device.PortCount; i++)
                        cmbPort.Items.Add($"{i + 1}");
                    // Clamps the stored port to the new device: stored index 3 on a two-port
                    // device gives Min(1, 3) = 1, showing "2". With no ports the index becomes -1
                    // and nothing is selected.
                    cmbPort.SelectedIndex = Math.Min(cmbPort.Items.Count - 1, ciCfg.Port);
                    // With a single port there is nothing to choose, so the picker is disabled but
                    // still shows that port.
                    cmbPort.Enabled
                        = cmbPort.Items.Count > 1;
                    cmbPort.EndUpdate();

                    lblDataRate.Visible
                        = cmbDataRate.Visible
                        = device.CanUseFD;
                }

                // These rows and the status only apply once hardware is chosen; the data-rate
                // row's visibility was already set above.
                lblPort.Visible
                    = cmbPort.Visible
                    = lblNomRate.Visible
                    = cmbNomRate.Visible
                    = lblState.Visible
                    = ciHWType != CANConfiguration.HWType.None;

                // Updates the status at once instead of waiting up to ten seconds for the next
                // tick.
                timer_Tick(timer, EventArgs.Empty);
            }

            /// <summary>
            /// Clears the status for None. Otherwise, an unknown state reports whether the device
            /// is installed, and a known state reports "connected." above Registered or
            /// "accessible." at or below it, placed inside the resource format.
            /// </summary>
            private void timer_Tick(object sender, EventArgs e)
            {
                var ciHwType = Type;

                if (ciHwType == CANConfiguration.HWType.None)
                {
                    lblState.Text = null;
                    return;
                }

                var dev = CANDevice.Get(ciHwType);

                lblState.Text = string.Format(Resources.strCANDeviceState,
                    dev.DeviceState == DeviceState.Unknown
                        ? dev.IsInstalled() ? "installed." : "not installed!"
                        : dev.DeviceState > DeviceState.Registered ? "connected." : "accessible.");
            }

            #endregion
        }

        #endregion

        public OptionCAN()
        {
            InitializeComponent();

            // The panel fills the whole control, which holds nothing else.
            Controls.Add(cfgCtrl = new CANDeviceCfgCtrl { Dock = DockStyle.Fill, Padding = new Padding(6) });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "OptionCAN";
            Size = new System.Drawing.Size(174, 155);
            ResumeLayout(false);
        }

        #region Implementation of IOptionView *******************************

        /// <summary>
        /// Selections come only from fixed lists, so nothing is validated before applying.
        /// </summary>
        bool IOptionView.canApply() => true;

        OptionRequirement IOptionView.apply()
        {
            var ciCfg = CANDevice.GetSettings();

            // All is used only for its side effect: the lambda always returns true, so every entry
            // is visited and deactivated, leaving at most one active entry after this method.
            ciCfg.All(x => { x.IsActive = false; return true; });

            var ciHwType = cfgCtrl.Type;

            if (ciHwType != CANConfiguration.HWType.None)
            {
                // First throws if no stored entry matches the chosen type.
                var ciTmp = ciCfg.First(x => x.Type == ciHwType);
                ciTmp.IsActive = true;
                ciTmp.Port = cfgCtrl.Port;
                ciTmp.NomRate = cfgCtrl.NomRate;
                ciTmp.DataRate = cfgCtrl.DataRate;
            }

            // The whole list is written back, so the other types keep their stored port and rate
            // values.
            RcSettings.Default.CANCfg = ciCfg;

            return OptionRequirement.None;
        }

        #endregion

        #region Fields *******************************************************

        /// <summary>
        /// Created in the constructor; apply reads the chosen values from it.
        /// </summary>
        private readonly CANDeviceCfgCtrl cfgCtrl;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
