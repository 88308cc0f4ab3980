/*
 * Lets the user edit the CAN bus settings of a power supply device, then either commit them to the
 * model through the undo command stack or program them into the device over XCP. The nested grid
 * control builds one row per configured bus and keeps each sample point and SJW box inside the
 * limits of the selected rate. Each edit raises DataChanged, which enables the OK button. OK
 * commits the edits through AcceptConfiguration. The write button also commits them, then builds
 * the device data image and hands it to the XCP programmer on a worker task while polling is
 * paused. Progress and error callbacks marshal label updates onto the UI thread, and closing is
 * refused while programming runs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.XCP;
using RaceCon.FileWriter;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal sealed class CANBusCfgDlg : DialogForm
    {
        private readonly DevicePSU mDevice;
        private readonly BusConfigCtrl busCfgCtrl;

        /// <summary>
        /// Created fresh for each write and disposed when the next write starts or the form closes;
        /// OnProgress reads it to pass a cancellation request to the programmer.
        /// </summary>
        private CancellationTokenSource cancelToken;
        /// <summary>
        /// True for the whole programming run, including the await; OnFormClosing uses it to refuse
        /// closing.
        /// </summary>
        private bool inProgress;

        private CANBusCfgDlg()
        {
            this.InitializeComponent();
        }

        public CANBusCfgDlg(DevicePSU device, string title)
            : this()
        {
            this.Text = title;
            this.mDevice = device;
            this.HeaderImage = this.mDevice.getImageSmall3D();
            // DataChanged is subscribed only after the grid's constructor has finished, so the
            // change events raised while it selects the initial rates reach no handler.
            this.busCfgCtrl = new BusConfigCtrl(device);
            this.busCfgCtrl.DataChanged += this.BusCfgCtrl_DataChanged;
            // The grid fills cell (0,0) across both columns, above the row that holds the write
            // button and its status label.
            this.tlpMain.Controls.Add(this.busCfgCtrl, 0, 0);
            this.tlpMain.SetColumnSpan(this.busCfgCtrl, 2);
            this.btnWrite.Text = string.Format("Write configuration to {0}...", this.mDevice);
            // Runs the tick handler once directly so the device state text appears before the
            // first timer interval elapses.
            timer_Tick(this.timer, EventArgs.Empty);
            this.timer.Interval = RcSettings.GuiUpdateRate;
            this.timer.Start();
        }

        private void BusCfgCtrl_DataChanged(object sender, EventArgs e)
        {
            this.getButton(ButtonsType.OK).Enabled = true;
        }

        /// <summary>
        /// Commits only when the grid reports edits, as a single undoable value change of CANCfg;
        /// the change flag and OK button are then reset, so a second call does nothing.
        /// </summary>
        private void AcceptConfiguration()
        {
            if (this.busCfgCtrl.IsChanged)
            {
                var newCfg = this.busCfgCtrl.GetCfg(mDevice);
                // Drops the last three characters of the title; for example, a title of "Bus
                // setup..." gives the action text "Bus setup changed".
                string actionInfo = this.Text.Substring(0, this.Text.Length - 3) + " changed";
                CmdStack.add(new CmdValueChanged(this.mDevice, "CANCfg", this.mDevice.CANCfg, newCfg, actionInfo), true);
                this.busCfgCtrl.IsChanged = false;
                this.getButton(ButtonsType.OK).Enabled = false;
            }
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            if ((DialogForm.ButtonsType)((Button)sender).Tag == DialogForm.ButtonsType.OK)
                AcceptConfiguration();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // While programming runs, closing is always cancelled; answering Yes only requests
            // cancellation, so the user must close again after the run ends.
            if (this.inProgress)
            {
                if (DialogResult.Yes == MessageBox.Show(this, App.Properties.Resources.strProgramInProgess, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
                {
                    this.cancelToken?.Cancel();
                }
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
                this.cancelToken?.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread up to the await; only the XCP programming call itself runs on a
        /// pool thread.
        /// </summary>
        private async void btnWriteCfg_Click(object sender, EventArgs e)
        {
            var devCtrl = mDevice.GetDeviceController();
            var xcp = devCtrl as XCPDevice;
            // Programming needs an XCP controller and a connection state past Offline;
            // anything else is refused before any change is made.
            if (xcp == null || mDevice.ConnectionState <= ConnectionState.Offline)
            {
                MessageBox.Show(this, string.Format(App.Properties.Resources.strPSUErr, mDevice.Name), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The whole device data image is written at the start address of the first CODE
            // segment; without such a segment there is no target, so the write is refused.
            var codeMemSeg = this.mDevice.A2LDataProvider.MemorySegments.Values.FirstOrDefault(x => x.PrgType == A2L.A2LPrgType.CODE);
            if (codeMemSeg == null)
            {
                MessageBox.Show(this, string.Format(App.Properties.Resources.strPSUCsErr, mDevice), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (DialogResult.OK != MessageBox.Show(this, string.Format(App.Properties.Resources.strTTPSUWrite, mDevice.Name), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
            {
                return;
            }
            // Pending grid edits are committed before the device data is created, so the
            // configuration being written is also recorded on the command stack.
            AcceptConfiguration();
            // The grid and write button stay disabled until the finally block, which prevents a
            // second run from starting during the await.
            this.busCfgCtrl.Enabled = this.btnWrite.Enabled = false;
            this.lblWrite.ForeColor = SystemColors.WindowText;
            this.lblWrite.Text = null;
            this.lblWrite.Visible = true;

            try
            {
                this.inProgress = true;
                // Polling is switched off, then the UI thread blocks for one poll period before
                // programming starts.
                DeviceController.setPolling(false);
                Thread.Sleep(DeviceController.PollTime);

                // The previous run's token is disposed here rather than in finally, because
                // OnProgress may still read cancelToken while the task runs.
                this.cancelToken?.Dispose();
                this.cancelToken = new CancellationTokenSource();

                var ms = mDevice.CreateDeviceData();
                var codeSegs = new MemorySegment[] { new MemorySegment(codeMemSeg.Address, ms.ToArray()) };
                // Program runs on a pool thread, so its error and progress callbacks are raised
                // there as well.
                await Task.Run(delegate
                {
                    xcp.Program(this.OnError, this.OnProgress, codeSegs);
                });
            }
            catch (Exception ex)
            {
                string msg = "caught exception";
                RcLogger.GetLogger(typeof(CANBusCfgDlg)).Fatal(msg, ex);
                MessageBox.Show(this, msg + "\r\n\r\nDetails: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs even after an exception, so the controls and polling are always restored;
                // lblWrite keeps the last progress or error text.
                this.inProgress = false;
                this.busCfgCtrl.Enabled = this.btnWrite.Enabled = true;
                DeviceController.setPolling(true);
            }
        }

        private void OnError(object sender, XCPLayer.ErrorEventArgs e)
        {
            // BeginInvoke queues the label update on the UI thread, because this handler is called
            // from the programming task.
            this.BeginInvoke((Action)delegate
            {
                this.lblWrite.ForeColor = Color.Red;
                this.lblWrite.Text = string.Format(App.Properties.Resources.strProgramFailed, e.Cmd, e.Result.GetDescription());
            });
        }

        private void OnProgress(object sender, XCPLayer.PrgProgressEventArgs e)
        {
            // Cancellation is handed to the programmer through the progress event's Cancel flag;
            // it is set here, before the event returns, and only the label update is deferred.
            e.Cancel = this.cancelToken?.IsCancellationRequested ?? false;
            this.BeginInvoke((Action)delegate
            {
                // The byte count appears only mid-transfer or after cancellation: 512 of 1024
                // shows "512 of 1024 bytes written", while 0 or 1024 of 1024 shows just the stage
                // text.
                string str = (e.Transferred > 0 && e.Transferred < e.TransferMax) || e.Cancel
                        ? $"{e.Transferred} of {e.TransferMax} bytes written"
                        : String.Empty;
                this.lblWrite.Text = e.Stage.GetDescription() + "..." + str;
            });
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Refreshed on every timer tick at the GUI update rate, since the connection state
            // changes without any event reaching this dialog.
            this.DescriptionText = "Device state is " + this.mDevice.ConnectionState.GetDescription();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Label lblWrite;
        private System.Windows.Forms.Timer timer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnWrite = new System.Windows.Forms.Button();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblWrite = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 230);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(22, 23, 22, 0);
            // 
            // btnWrite
            // 
            this.btnWrite.AutoSize = true;
            this.btnWrite.Location = new System.Drawing.Point(8, 162);
            this.btnWrite.Margin = new System.Windows.Forms.Padding(2);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(108, 23);
            this.btnWrite.TabIndex = 0;
            this.btnWrite.Text = "Configure Device...";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWriteCfg_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.btnWrite, 0, 1);
            this.tlpMain.Controls.Add(this.lblWrite, 1, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 37);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(6);
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(611, 193);
            this.tlpMain.TabIndex = 0;
            // 
            // lblWrite
            // 
            this.lblWrite.AutoEllipsis = true;
            this.lblWrite.AutoSize = true;
            this.lblWrite.Location = new System.Drawing.Point(121, 167);
            this.lblWrite.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblWrite.Name = "lblWrite";
            this.lblWrite.Size = new System.Drawing.Size(0, 13);
            this.lblWrite.TabIndex = 1;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // CANBusCfgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 283);
            this.Controls.Add(this.tlpMain);
            this.DisabledButtons = true;
            this.HeaderText = "";
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(627, 322);
            this.Name = "CANBusCfgDlg";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Seven-column grid: bus label, nominal rate, sample point, SJW, data rate, sample point,
        /// SJW; row 0 holds headers and each later row one bus. SetLimits and GetCfg find controls
        /// by these positions, so the column order must stay the same.
        /// </summary>
        private sealed class BusConfigCtrl : UserControl
        {
            private readonly MS6DeviceDescription.CANIO canIO;
            private readonly TableLayoutPanel tlp;
            internal bool IsChanged;
            private bool InUpdate;

            internal event EventHandler DataChanged;

            public BusConfigCtrl(DevicePSU device)
            {
                this.AutoScroll = true;
                this.Dock = DockStyle.Fill;
                var bussConfiguration = device.CANCfg;
                this.canIO = device.ECU.Features.CAN_IO;
                this.tlp = new TableLayoutPanel
                {
                    AutoSize = true,
                    RowCount = bussConfiguration.BusCfgs.Count + 1,
                };
                var padding = new Padding(3, 5, 3, 0);
                int row = 1;
                int col = 0;
                this.tlp.Controls.Add(new Label { Text = "Bus", AutoSize = true, Margin = padding }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "Nominal Rate", AutoSize = true, Margin = padding }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "SamplePoint", AutoSize = true, Margin = padding }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "SJW", AutoSize = true, Margin = padding }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "Data Rate", AutoSize = true, Margin = new Padding(13, 5, 3, 0) }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "SamplePoint", AutoSize = true, Margin = padding }, col++, 0);
                this.tlp.Controls.Add(new Label { Text = "SJW", AutoSize = true, Margin = padding }, col++, 0);

                var padding2 = new Padding(13, 3, 3, 3);

                foreach (var bus in bussConfiguration.BusCfgs)
                {
                    var interf = this.canIO.CANInterfaces.First(x => x.Num == bus.num);
                    col = 0;
                    Control control;
                    // The label's Tag carries the bus configuration; SetLimits and GetCfg read the
                    // bus number from it.
                    this.tlp.Controls.Add(control = new Label { Text = interf?.Description ?? bus.num.ToString(), Margin = padding, AutoSize = true, Tag = bus}, col++, row);
                    var rateBox = new ComboBox { Width = 90, DropDownStyle = ComboBoxStyle.DropDownList};
                    rateBox.Items.AddRange(this.canIO.FDRates.ToArray());
                    rateBox.SelectedIndexChanged += ValueChanged;
                    this.tlp.Controls.Add(rateBox, col++, row);
                    // An unbounded range lets any stored sample point load; the real limits are
                    // applied once a rate is selected.
                    this.tlp.Controls.Add(control = new NumericUpDown { Minimum = Decimal.MinValue, Maximum = Decimal.MaxValue, Value = (decimal)bus.samplepoint, Width = 74, DecimalPlaces = 1}, col++, row);
                    ((NumericUpDown)control).ValueChanged += ValueChanged;
                    this.tlp.Controls.Add(control = new NumericUpDown { Minimum = 1, Maximum = (decimal)uint.MaxValue, Value = bus.sjw, Width = 50 }, col++, row);
                    ((NumericUpDown)control).ValueChanged += ValueChanged;
                    var dataRateBox = new ComboBox { Margin = padding2, Width = 90, DropDownStyle = ComboBoxStyle.DropDownList};
                    dataRateBox.Items.AddRange(this.canIO.FDRates.ToArray());
                    dataRateBox.SelectedIndexChanged += ValueChanged;
                    this.tlp.Controls.Add(dataRateBox, col++, row);
                    this.tlp.Controls.Add(control = new NumericUpDown { Minimum = Decimal.MinValue, Maximum = Decimal.MaxValue, Value = (decimal)bus.samplepointData, Width = 74, DecimalPlaces = 1 }, col++, row);
                    ((NumericUpDown)control).ValueChanged += ValueChanged;
                    this.tlp.Controls.Add(control = new NumericUpDown { Minimum = 1, Maximum = (decimal)uint.MaxValue, Value = bus.sjwData, Width = 50 }, col++, row);
                    ((NumericUpDown)control).ValueChanged += ValueChanged;
                    // Setting the rates last raises ValueChanged, which applies the rate limits to
                    // the boxes already created; it also sets IsChanged, which is cleared again
                    // after the loop.
                    rateBox.SelectedIndex = this.canIO.FDRates.FindIndex(x => x.Rate == bus.baudrate);
                    dataRateBox.SelectedIndex = this.canIO.FDRates.FindIndex(x => x.Rate == bus.baudrateData);
                    row++;
                }
                this.Controls.Add(this.tlp);
                IsChanged = false;
            }

            private T GetControl<T>(int col, int row) where T : Control
            {
                return (T)this.tlp.GetControlFromPosition(col, row);
            }

            /// <summary>
            /// Reads the bus from the label in column 0, looks up its interface limits for the rate
            /// in the given column, and applies them to the sample point box one column to the
            /// right and the SJW box two columns to the right.
            /// </summary>
            private void SetLimits(TableLayoutPanelCellPosition position, bool nominal)
            {
                // The range is widened first so that assigning the clamped value never falls
                // outside the old limits; for example, 87.5 with new limits 50–80 becomes 80.
                bool SetLimits(NumericUpDown nud, decimal min, decimal max)
                {
                    decimal value = nud.Value;
                    nud.Minimum = Decimal.MinValue;
                    nud.Maximum = Decimal.MaxValue;
                    nud.Value = Math.Max(min, Math.Min(value, max));
                    nud.Minimum = min;
                    nud.Maximum = max;
                    return value != nud.Value;
                }

                var bus = (DevicePSU.CANCfgType.BusCfg)this.GetControl<Control>(0, position.Row).Tag;
                var interf = this.canIO.CANInterfaces.First(x => x.Num == bus.num);
                var rate = ((MS6DeviceDescription.CANIO.FDRate)this.GetControl<ComboBox>(position.Column, position.Row).SelectedItem).Rate;
                interf.GetLimits(rate, out decimal min, out decimal max, out uint sjwMax);

                NumericUpDown nudSp = this.GetControl<NumericUpDown>(position.Column + 1, position.Row);
                SetLimits(nudSp, min, max);
                NumericUpDown nudSjw = this.GetControl<NumericUpDown>(position.Column + 2, position.Row);
                SetLimits(nudSjw, 1, sjwMax);
            }

            private void ValueChanged(object sender, EventArgs e)
            {
                // Changing values inside SetLimits raises this handler again; the flag stops that
                // re-entry, and the outer call still marks the data as changed.
                if (this.InUpdate)
                {
                    return;
                }
                this.InUpdate = true;
                var position = this.tlp.GetCellPosition((Control)sender);
                // Columns 1 and 4 hold the nominal and data rate boxes; an edit in any other
                // column only marks the data as changed.
                switch (position.Column)
                {
                    case 1:
                        SetLimits(position, true);
                            break;
                    case 4:
                        SetLimits(position, false);
                        break;
                }
                this.InUpdate = false;
                this.IsChanged = true;
                this.DataChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Builds a new configuration from the current control values, one bus per grid row,
            /// reading the columns in the same order the constructor created them.
            /// </summary>
            public DevicePSU.CANCfgType GetCfg(DevicePSU device)
            {
                var cfg = new DevicePSU.CANCfgType();
                for (int row = 1; row < this.tlp.RowCount; row++)
                {
                    int col = 0;
                    var bus = (DevicePSU.CANCfgType.BusCfg)this.GetControl<Control>(col++, row).Tag;
                    cfg.BusCfgs.Add(new DevicePSU.CANCfgType.BusCfg
                    {
                        num = bus.num,
                        baudrate = ((MS6DeviceDescription.CANIO.FDRate)this.GetControl<ComboBox>(col++, row).SelectedItem).Rate,
                        samplepoint = (float)this.GetControl<NumericUpDown>(col++, row).Value,
                        sjw = (uint)this.GetControl<NumericUpDown>(col++, row).Value,
                        baudrateData = ((MS6DeviceDescription.CANIO.FDRate)this.GetControl<ComboBox>(col++, row).SelectedItem).Rate,
                        samplepointData = (float)this.GetControl<NumericUpDown>(col++, row).Value,
                        sjwData = (uint)this.GetControl<NumericUpDown>(col++, row).Value,
                    });
                }
                return cfg;
            }
        }
    }
}
