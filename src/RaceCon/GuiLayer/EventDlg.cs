/*
 * A Windows Forms dialog that edits one event through an EventController. The constructor copies
 * the controller's values into the name, description, category, trigger-channel, edge and
 * reset-delay controls, and only then subscribes the change handlers. Each handler writes its
 * control's value straight back into the controller. When the dialog closes with OK, the
 * controller decides whether to refuse; if it does, its validation errors are shown next to the
 * name or trigger-channel control. Two extra entries in the trigger-channel list create a new
 * condition source on the platform and select its channel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed class EventDlg : DialogForm
    {
        private IContainer components;
        private GardeVik.Controls.Panels.StackPanel stackPanel1;
        private Label lblName;
        private MSRTextBox txtDescription;
        private Label label2;
        private MSRTextBox txtName;
        private Label lblTriggerChannel;
        private ComboBoxEdit cmbTriggerChannel;
        private Label lblResetDelay;
        private Label label4;
        private MSRComboBox cmbCategory;
        private Label label5;
        private MSRComboBox cmbEdge;
        private MSRNumericUpDown numResetDelay;
        private Label label7;
        private TableLayoutPanel tableLayoutPanel1;
        private MSRErrorProvider msrErrorProvider;

        public EventDlg(EventController controller)
        {
            InitializeComponent();
            Controller = controller ?? throw new ArgumentNullException(nameof(controller));

            // These entries are listed in the trigger-channel box alongside the channels, and each
            // runs a handler that adds a new source to the platform.
            var clickItems = new List<ClickListItem>
            {
                new ClickListItem(App.Properties.Resources.strAddCondition, AddChannelCondition, App.Properties.Resources.AddCondition, null),
                new ClickListItem(App.Properties.Resources.strAddConditionCombination, AddChannelConditionCombination, App.Properties.Resources.AddCondition, null)
            };

            Text = Controller.ViewTitle;
            HeaderText = Controller.ViewHeader;
            DescriptionText = Controller.ViewDescription;

            txtName.Text = Controller.Name;
            txtDescription.Text = Controller.EventDescription;

            cmbCategory.Items.AddRange(Controller.AvailableCategories);
            // Categories and edges pass through the controller's display conversion here; the
            // selection handlers convert the shown string back with DisplayToCategory and
            // DisplayToEdge.
            cmbCategory.SelectedItem = Controller.CategoryToDisplay(Controller.SelectedCategory);

            cmbTriggerChannel.fillItemList(Controller.AvailableChannels.Cast<object>().ToList(), clickItems.ToArray());
            cmbTriggerChannel.SelectedItem = Controller.SelectedChannel;

            cmbEdge.Items.AddRange(Controller.AvailableEdges);
            cmbEdge.SelectedItem = Controller.EdgeToDisplay(Controller.SelectedEdge);

            numResetDelay.Value = Controller.ResetDelay;

            // The maximum name and description lengths come from the ECU features of the enclosing
            // PlatformLoggerPPM2. Without such a parent, the text boxes keep their designer
            // limits.
            PlatformLoggerPPM2 logger = Controller.Parent?.getParent<PlatformLoggerPPM2>();
            if (logger != null)
            {
                txtName.MaxLength = logger.ECU.Features.Events.NameLen;
                txtDescription.MaxLength = logger.ECU.Features.Events.TextLen;
            }

            // The handlers are attached after the initial values are set, so filling the controls
            // above does not write those values back into the controller.
            txtName.TextChanged += TxtName_TextChanged;
            txtDescription.TextChanged += TxtDescription_TextChanged;
            cmbCategory.SelectedIndexChanged += CmbCategory_SelectedIndexChanged;
            cmbTriggerChannel.ValueChanged += CmbTriggerChannel_ValueChanged;
            cmbTriggerChannel.EditButton_Clicked += CmbTriggerChannel_EditButtonClicked;
            cmbEdge.SelectedIndexChanged += CmbEdge_SelectedIndexChanged;
            numResetDelay.ValueChanged += NumResetDelay_ValueChanged;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Refusal is only considered when the dialog closes with OK, so Cancel or closing the
            // window is never blocked. Errors are refreshed only when closing is refused.
            e.Cancel = DialogResult == DialogResult.OK && Controller.ShouldClosingBeCancelled();
            if (e.Cancel)
            {
                UpdateErrors();
            }
        }

        private EventController Controller { get; }

        private void NumResetDelay_ValueChanged(object sender, EventArgs e)
        {
            // The designer caps this control at 250 ms, so the value fits in an int.
            Controller.ResetDelay = (int)numResetDelay.Value;
        }

        private void CmbEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            Controller.SelectedEdge = Controller.DisplayToEdge(cmbEdge.SelectedItem.ToString());
        }

        private void CmbTriggerChannel_ValueChanged(object sender, EventArgs e)
        {
            Controller.SelectedChannel = (BoxElement)cmbTriggerChannel.SelectedItem;
        }

        private void CmbTriggerChannel_EditButtonClicked(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            // RequestEditing is only called when the selected item is a BoxElement. A false or
            // null result skips the refresh.
            if ((comboBox?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
            {
                comboBox.Refresh();
            }
        }

        private void CmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            Controller.SelectedCategory = Controller.DisplayToCategory(cmbCategory.SelectedItem.ToString());
        }

        private void TxtDescription_TextChanged(object sender, EventArgs e)
        {
            Controller.EventDescription = txtDescription.Text;
        }

        private void TxtName_TextChanged(object sender, EventArgs e)
        {
            Controller.Name = txtName.Text;
        }

        private void UpdateErrors()
        {
            msrErrorProvider.Clear();
            // DistinctBy keeps only the first message for each property key, so each control gets
            // a single error. Any key other than Name or SelectedChannel makes MapControl throw.
            IEnumerable<Tuple<string, string>> errors = Controller.GetValidationErrors().DistinctBy(t => t.Item1);
            foreach (Tuple<string, string> error in errors)
            {
                IMnemonicControl control = MapControl(error.Item1);
                msrErrorProvider.SetError(control, error.Item2);
            }
        }

        private IMnemonicControl MapControl(string key)
        {
            switch (key)
            {
                case "Name":
                    return txtName;
                case "SelectedChannel":
                    return cmbTriggerChannel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(key));
            }
        }

        private void AddChannelCondition(object sender, EventArgs e)
        {
            // If the controller's parent device is not a Platform, the click does nothing.
            var platform = Controller.Parent.getDevice() as Platform;
            if (platform != null)
            {
                ConditionSourceEvaluation source = platform.addPinlessSource<ConditionSourceEvaluation>(ParentForm);
                var channels = new List<object>();
                // The item list is rebuilt from the platform's boolean input channels, so the
                // channel of the newly added source can be found and selected.
                channels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).ToArray());
                cmbTriggerChannel.fillItemList(channels);
                // The selection is changed only when a source is returned, and it is set to that
                // source's channel box element.
                if (source != null)
                {
                    cmbTriggerChannel.SelectedItem = source.getDirectBoxElement<Channel>();
                }
            }
        }

        private void AddChannelConditionCombination(object sender, EventArgs e)
        {
            // Same steps as AddChannelCondition, but the source added is a
            // ConditionSourceCombination.
            var platform = Controller.Parent.getDevice() as Platform;
            if (platform != null)
            {
                ConditionSourceCombination source = platform.addPinlessSource<ConditionSourceCombination>(ParentForm);
                var channels = new List<object>();
                channels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).ToArray());
                cmbTriggerChannel.fillItemList(channels);
                if (source != null)
                {
                    cmbTriggerChannel.SelectedItem = source.getDirectBoxElement<Channel>();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the error provider created with it in InitializeComponent, so
            // disposing the container releases the provider as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.stackPanel1 = new GardeVik.Controls.Panels.StackPanel();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new GardeVik.MSRTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new GardeVik.MSRTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbCategory = new GardeVik.MSRComboBox();
            this.lblTriggerChannel = new System.Windows.Forms.Label();
            this.cmbTriggerChannel = new GardeVik.ComboBoxEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbEdge = new GardeVik.MSRComboBox();
            this.lblResetDelay = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.numResetDelay = new GardeVik.MSRNumericUpDown();
            this.msrErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            this.stackPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numResetDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // stackPanel1
            // 
            this.stackPanel1.Controls.Add(this.lblName);
            this.stackPanel1.Controls.Add(this.txtName);
            this.stackPanel1.Controls.Add(this.label2);
            this.stackPanel1.Controls.Add(this.txtDescription);
            this.stackPanel1.Controls.Add(this.label4);
            this.stackPanel1.Controls.Add(this.cmbCategory);
            this.stackPanel1.Controls.Add(this.lblTriggerChannel);
            this.stackPanel1.Controls.Add(this.cmbTriggerChannel);
            this.stackPanel1.Controls.Add(this.label5);
            this.stackPanel1.Controls.Add(this.cmbEdge);
            this.stackPanel1.Controls.Add(this.lblResetDelay);
            this.stackPanel1.Controls.Add(this.tableLayoutPanel1);
            this.stackPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stackPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.stackPanel1.Location = new System.Drawing.Point(0, 59);
            this.stackPanel1.Name = "stackPanel1";
            this.stackPanel1.Size = new System.Drawing.Size(529, 308);
            this.stackPanel1.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(11, 11);
            this.lblName.Margin = new System.Windows.Forms.Padding(11, 11, 11, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(11, 29);
            this.txtName.Margin = new System.Windows.Forms.Padding(11, 5, 11, 7);
            this.txtName.MnemonicControl = this.lblName;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(507, 20);
            this.txtName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 56);
            this.label2.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(11, 74);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(11, 5, 11, 7);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(507, 20);
            this.txtDescription.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 101);
            this.label4.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Category";
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new System.Drawing.Point(11, 119);
            this.cmbCategory.Margin = new System.Windows.Forms.Padding(11, 5, 11, 7);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(507, 21);
            this.cmbCategory.TabIndex = 5;
            // 
            // lblTriggerChannel
            // 
            this.lblTriggerChannel.AutoSize = true;
            this.lblTriggerChannel.Location = new System.Drawing.Point(11, 147);
            this.lblTriggerChannel.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this.lblTriggerChannel.Name = "lblTriggerChannel";
            this.lblTriggerChannel.Size = new System.Drawing.Size(82, 13);
            this.lblTriggerChannel.TabIndex = 6;
            this.lblTriggerChannel.Text = "Trigger Channel";
            // 
            // cmbTriggerChannel
            // 
            this.cmbTriggerChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbTriggerChannel.Location = new System.Drawing.Point(11, 165);
            this.cmbTriggerChannel.Margin = new System.Windows.Forms.Padding(11, 5, 11, 7);
            this.cmbTriggerChannel.MnemonicControl = this.lblTriggerChannel;
            this.cmbTriggerChannel.Name = "cmbTriggerChannel";
            this.cmbTriggerChannel.Size = new System.Drawing.Size(507, 23);
            this.cmbTriggerChannel.TabIndex = 7;
            this.cmbTriggerChannel.UseLabelTooltip = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 195);
            this.label5.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Edge";
            // 
            // cmbEdge
            // 
            this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEdge.FormattingEnabled = true;
            this.cmbEdge.Location = new System.Drawing.Point(11, 213);
            this.cmbEdge.Margin = new System.Windows.Forms.Padding(11, 5, 11, 7);
            this.cmbEdge.Name = "cmbEdge";
            this.cmbEdge.Size = new System.Drawing.Size(507, 21);
            this.cmbEdge.TabIndex = 9;
            // 
            // lblResetDelay
            // 
            this.lblResetDelay.AutoSize = true;
            this.lblResetDelay.Location = new System.Drawing.Point(11, 241);
            this.lblResetDelay.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this.lblResetDelay.Name = "lblResetDelay";
            this.lblResetDelay.Size = new System.Drawing.Size(65, 13);
            this.lblResetDelay.TabIndex = 10;
            this.lblResetDelay.Text = "Reset Delay";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label7, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.numResetDelay, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 254);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(529, 32);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(498, 7);
            this.label7.Margin = new System.Windows.Forms.Padding(0, 7, 11, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "ms";
            // 
            // numResetDelay
            // 
            this.numResetDelay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.numResetDelay.GroupMouseWheelNotifications = true;
            this.numResetDelay.Location = new System.Drawing.Point(11, 5);
            this.numResetDelay.Margin = new System.Windows.Forms.Padding(11, 5, 5, 7);
            this.numResetDelay.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numResetDelay.MnemonicControl = this.lblResetDelay;
            this.numResetDelay.Name = "numResetDelay";
            this.numResetDelay.Size = new System.Drawing.Size(482, 20);
            this.numResetDelay.TabIndex = 0;
            this.numResetDelay.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // EventDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 420);
            this.Controls.Add(this.stackPanel1);
            this.DescriptionText = "Initialized in ctor";
            this.HeaderText = "Initialized in ctor";
            this.MinimumSize = new System.Drawing.Size(545, 459);
            this.Name = "EventDlg";
            this.Text = "Initialized in ctor";
            this.Controls.SetChildIndex(this.stackPanel1, 0);
            this.stackPanel1.ResumeLayout(false);
            this.stackPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numResetDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
