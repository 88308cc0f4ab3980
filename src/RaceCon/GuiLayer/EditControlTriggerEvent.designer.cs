namespace RaceCon.GuiLayer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    internal sealed class EditControlTriggerEvent : EditControl
    {
        /// <summary>
        /// Click list spawning creation dialog for menu triggered channels.
        /// </summary>
        private readonly GardeVik.ClickListItem[] clickList;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private DevExpress.XtraEditors.LabelControl labCtrTooltip;
        private GardeVik.ComboBoxEdit cmbChannel;

        /// <summary>
        /// Checks if a channel exists, adds a new channel if not, rewriter new channel in function, returns a command list.
        /// </summary>
        /// <param name="commandAction">original action</param>
        /// <param name="menu">menu containing triggered channels</param>
        /// <returns>A list containing the original command and, if needed, another command to create a new channel.</returns>
        public static List<Common.ICmd> CreateCmdList(Model.CmdValueChanged commandAction, Model.Menu menu)
        {
            List<Common.ICmd> cmdBaseList = new List<Common.ICmd> { commandAction };
            cmdBaseList = Model.MenuElement.SynchronizeMenuTriggeredChannels(menu, cmdBaseList);
            return cmdBaseList;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditControlTriggerEvent" /> class.
        /// </summary>
        public EditControlTriggerEvent()
        {
            this.InitializeComponent();
            this.clickList = new GardeVik.ClickListItem[]
            {
                new GardeVik.ClickListItem(
                    App.Properties.Resources.strAddMenuTriggerChannel,
                    this.AddMenuTriggerChannel,
                    App.Properties.Resources.addnewchannel,
                    null)
            };
        }

        /// <summary>
        /// Initialize the control's fields using the given menu element.
        /// </summary>
        /// <param name="element">Menu element to edit.</param>
        /// <param name="uim">Device version of the element.</param>
        internal override void Initialize(Model.MenuElement element, Common.MS6DeviceDescription.UIM uim)
        {
            // call base
            base.Initialize(element, uim);

            Model.Menu menu = element.getParent<Model.Menu>();
            List<Model.BoxElement> menuTriggeredChannelList = menu.GetAvailableMenuTriggeredChannels(false);

            this.cmbChannel.SelectedItem = null; // reset the SelectedItem to be able to re-add the same item.

            this.cmbChannel.fillItemList(menuTriggeredChannelList.Cast<object>().ToList(), (uim.MaxEvents > (ulong)menuTriggeredChannelList.Count) ? this.clickList : null);
            Model.MenuFunctionTriggerEvent triggerFunction = (Model.MenuFunctionTriggerEvent)this.item.Function;
            if (!string.IsNullOrEmpty(triggerFunction.Value))
            {
                this.cmbChannel.ValueChanged -= this.cmbChannel_ValueChanged;

                foreach (Model.BoxElement item in menuTriggeredChannelList)
                {
                    if (item.Name.Equals(triggerFunction.Value))
                    {
                        this.cmbChannel.SelectedItem = item;
                        break;
                    }
                }

                this.cmbChannel.ValueChanged += this.cmbChannel_ValueChanged;
            }
        }

        private void AddMenuTriggerChannel(object sender, EventArgs e)
        {
            using (CreateChannelDlg channelForm = new CreateChannelDlg(new Model.Signals.ChannelECUMenu(), this.item.getParent<Model.Menu>()))
            {
                channelForm.DescriptionText = App.Properties.Resources.strCreateMenuChannelDesc;
                if (channelForm.ShowDialog(this) == DialogResult.OK)
                {
                    List<Common.ICmd> cmdList = CreateCmdList(new Model.CmdValueChanged(this.item, "Function", this.item.Function, new Model.MenuFunctionTriggerEvent(channelForm.ChannelName), null), this.item.getParent<Model.Menu>());
                    Common.CmdStack.add(new Common.CmdActionList(cmdList, string.Format(App.Properties.Resources.strMnuFncTrgChg, channelForm.ChannelName)), true);
                }
            }
        }

        private void cmbChannel_ValueChanged(object sender, System.EventArgs e)
        {
            GardeVik.ComboBoxEdit cb = this.cmbChannel;
            Model.BoxElement selectedItem = cb.SelectedItem as Model.BoxElement;
            if (selectedItem != null)
            {
                Model.MenuFunctionTriggerEvent msf = (Model.MenuFunctionTriggerEvent)this.item.Function;
                if (!object.Equals(selectedItem.Name, msf.Value))
                {
                    List<Common.ICmd> cmdList = CreateCmdList(new Model.CmdValueChanged(this.item, "Function", this.item.Function, new Model.MenuFunctionTriggerEvent(selectedItem.Name), null), this.item.getParent<Model.Menu>());
                    Common.CmdStack.add(new Common.CmdActionList(cmdList, string.Format(App.Properties.Resources.strMnuFncTrgChg, selectedItem.Name)), true);
                }
            }
        }

        private void cmbChannel_EditButtonClicked(object sender, System.EventArgs e)
        {
            GardeVik.ComboBoxEdit cb = sender as GardeVik.ComboBoxEdit;
            if (null != cb)
            {
                Model.BoxElement box = cb.SelectedItem as Model.BoxElement;
                if (null != box)
                {
                    box.RequestEditing(sender);
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.Windows.Forms.TableLayoutPanel tlpMain;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditControlTriggerEvent));
            this.cmbChannel = new GardeVik.ComboBoxEdit();
            this.labCtrTooltip = new DevExpress.XtraEditors.LabelControl();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.cmbChannel, 0, 0);
            tlpMain.Controls.Add(this.labCtrTooltip, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(241, 357);
            tlpMain.TabIndex = 3;
            // 
            // cmbChannel
            // 
            this.cmbChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbChannel.Location = new System.Drawing.Point(3, 3);
            this.cmbChannel.MnemonicControl = null;
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new System.Drawing.Size(235, 23);
            this.cmbChannel.TabIndex = 1;
            this.cmbChannel.EditButton_Clicked += new System.EventHandler(this.cmbChannel_EditButtonClicked);
            this.cmbChannel.ValueChanged += new System.EventHandler(this.cmbChannel_ValueChanged);
            // 
            // labCtrTooltip
            // 
            this.labCtrTooltip.AllowHtmlString = true;
            this.labCtrTooltip.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.labCtrTooltip.Appearance.Options.UseBackColor = true;
            this.labCtrTooltip.Appearance.Options.UseTextOptions = true;
            this.labCtrTooltip.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labCtrTooltip.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labCtrTooltip.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labCtrTooltip.Dock = System.Windows.Forms.DockStyle.Top;
            this.labCtrTooltip.Location = new System.Drawing.Point(3, 32);
            this.labCtrTooltip.Name = "labCtrTooltip";
            this.labCtrTooltip.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.labCtrTooltip.Size = new System.Drawing.Size(235, 244);
            this.labCtrTooltip.TabIndex = 2;
            this.labCtrTooltip.Text = resources.GetString("labCtrTooltip.Text");
            // 
            // EditControlTriggerEvent
            // 
            this.Controls.Add(tlpMain);
            this.Location = new System.Drawing.Point(3, 15);
            this.Name = "EditControlTriggerEvent";
            this.Size = new System.Drawing.Size(241, 357);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
