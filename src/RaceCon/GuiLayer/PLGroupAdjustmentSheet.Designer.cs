using System.ComponentModel;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model.Signals;
using System.Collections.Generic;
using RaceCon.Model;
using System;

namespace RaceCon.GuiLayer
{
    public sealed partial class PLGroupAdjustmentSheet : MeasurementBaseSheet
    {
        #region Components

        private IContainer components;
        private MSRVirtualDataGridView dgvAdjustmentSensors;
        private ComboBoxEdit cmbTriggerChannel;
        private ComboBox cmbTriggerEdge;
        private HeaderPanel pnlHeader;
        private Button btnAdjustNow;
        private readonly ChannelComparer mChannelComparer;
        private ContextMenuStrip cmsAdjustmentSensors;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripSeparator tss1;
        private bool mForceInvalidate;
        private bool mForceRebuild;
        private static void getColumnText(MeasurementSourceBase sensor, int columnIndex, out string text)
        {
            switch (columnIndex)
            {
                case 0:
                    {
                        // 0 -> channel

                        text = sensor.Name;
                        break;
                    }
                case 1:
                    {
                        // 1 -> adjust value

                        text = sensor.AdjustmentValue.ToString("f3");
                        break;
                    }
                case 2:
                    {
                        // 2 -> unit

                        text = sensor.Unit;
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException(string.Format("column {0}", columnIndex));
                    }
            }
        }
        private PLGroupAdjustmentSource gaSource
        {
            get { return BoxElement as PLGroupAdjustmentSource; }
        }

        private RaceCon.Model.Devices.Platform platformDevice
        {
            get { return BoxElement?.getDevice() as RaceCon.Model.Devices.Platform; }
        }

        private readonly List<MeasurementSourceBase> mAdjustableSensors = new List<MeasurementSourceBase>();
        private List<MeasurementSourceBase> mDisplayedAdjustableSensors = new List<MeasurementSourceBase>();
        private sealed class ChannelComparer : IComparer<MeasurementSourceBase>
        {
            private readonly DataGridView mDGV;

            private int mSortIndex;

            private bool mIsDescending;

            public ChannelComparer(DataGridView dgv)
            {
                mDGV = dgv;

                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            public int Compare(MeasurementSourceBase x, MeasurementSourceBase y)
            {
                if (x == y)
                    return 0;

                int result = 0;

                switch (mSortIndex)
                {
                    case 3:
                        {
                            break;
                        }
                    default:
                        {
                            getColumnText(x, mSortIndex, out string xText);

                            getColumnText(y, mSortIndex, out string yText);

                            result = xText.CompareTo(yText);

                            break;
                        }
                }

                if ((mSortIndex > 0) && (result == 0))
                {
                    result = x.Name.CompareTo(y.Name);
                }

                if (mIsDescending)
                    result = result < 0 ? 1 : result > 0 ? -1 : 0;

                return result;
            }

            public void setSortIndex(int sortIndex)
            {
                if (mSortIndex == sortIndex)
                {
                    mIsDescending = !mIsDescending;

                    mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;

                    mIsDescending = false;

                    mSortIndex = sortIndex;

                    mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            mForceInvalidate = false;
            mForceRebuild = false;
            mAdjustableSensors.Clear();
            mDisplayedAdjustableSensors.Clear();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblTriggerChannel;
            System.Windows.Forms.Label lblTriggerEdge;
            System.Windows.Forms.TableLayoutPanel tblForm;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colChannel;
            GardeVik.FilteredTextBoxColumn colAdjustToValue;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            GardeVik.FilteredTextBoxColumn colUnit;
            GardeVik.DataGridViewDisableCheckBoxColumn colAdjust;
            this.btnAdjustNow = new System.Windows.Forms.Button();
            this.cmbTriggerChannel = new GardeVik.ComboBoxEdit();
            this.cmbTriggerEdge = new System.Windows.Forms.ComboBox();
            this.dgvAdjustmentSensors = new GardeVik.MSRVirtualDataGridView();
            this.cmsAdjustmentSensors = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.pnlHeader = new GardeVik.HeaderPanel();
            lblTriggerChannel = new System.Windows.Forms.Label();
            lblTriggerEdge = new System.Windows.Forms.Label();
            tblForm = new System.Windows.Forms.TableLayoutPanel();
            colChannel = new GardeVik.FilteredTextBoxColumn();
            colAdjustToValue = new GardeVik.FilteredTextBoxColumn();
            colUnit = new GardeVik.FilteredTextBoxColumn();
            colAdjust = new GardeVik.DataGridViewDisableCheckBoxColumn();
            tblForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAdjustmentSensors)).BeginInit();
            this.cmsAdjustmentSensors.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTriggerChannel
            // 
            lblTriggerChannel.AutoSize = true;
            lblTriggerChannel.Location = new System.Drawing.Point(3, 5);
            lblTriggerChannel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblTriggerChannel.Name = "lblTriggerChannel";
            lblTriggerChannel.Size = new System.Drawing.Size(84, 13);
            lblTriggerChannel.TabIndex = 0;
            lblTriggerChannel.Text = "Trigger &channel:";
            // 
            // lblTriggerEdge
            // 
            lblTriggerEdge.AutoSize = true;
            lblTriggerEdge.Location = new System.Drawing.Point(371, 5);
            lblTriggerEdge.Margin = new System.Windows.Forms.Padding(23, 5, 3, 0);
            lblTriggerEdge.Name = "lblTriggerEdge";
            lblTriggerEdge.Size = new System.Drawing.Size(43, 13);
            lblTriggerEdge.TabIndex = 1;
            lblTriggerEdge.Text = "&Trigger:";
            // 
            // tblForm
            // 
            tblForm.ColumnCount = 4;
            tblForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblForm.Controls.Add(lblTriggerChannel, 0, 0);
            tblForm.Controls.Add(this.btnAdjustNow, 0, 2);
            tblForm.Controls.Add(this.cmbTriggerChannel, 1, 0);
            tblForm.Controls.Add(lblTriggerEdge, 2, 0);
            tblForm.Controls.Add(this.cmbTriggerEdge, 3, 0);
            tblForm.Controls.Add(this.dgvAdjustmentSensors, 0, 1);
            tblForm.Dock = System.Windows.Forms.DockStyle.Fill;
            tblForm.Location = new System.Drawing.Point(0, 20);
            tblForm.Name = "tblLayout";
            tblForm.RowCount = 3;
            tblForm.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tblForm.Size = new System.Drawing.Size(676, 294);
            tblForm.TabIndex = 0;
            // 
            // btnAdjustNow
            // 
            tblForm.SetColumnSpan(this.btnAdjustNow, 4);
            this.btnAdjustNow.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAdjustNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdjustNow.Location = new System.Drawing.Point(3, 267);
            this.btnAdjustNow.Name = "btnAdjustNow";
            this.btnAdjustNow.Size = new System.Drawing.Size(670, 24);
            this.btnAdjustNow.TabIndex = 5;
            this.btnAdjustNow.Text = "Execute adjustment manually...";
            this.btnAdjustNow.UseVisualStyleBackColor = true;
            this.btnAdjustNow.Click += new System.EventHandler(this.btnAdjustNow_Click);
            // 
            // cmbTriggerChannel
            // 
            this.cmbTriggerChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbTriggerChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbTriggerChannel.Location = new System.Drawing.Point(93, 3);
            this.cmbTriggerChannel.MnemonicControl = null;
            this.cmbTriggerChannel.Name = "cmbTriggerChannel";
            this.cmbTriggerChannel.Size = new System.Drawing.Size(252, 21);
            this.cmbTriggerChannel.TabIndex = 2;
            this.cmbTriggerChannel.EditButton_Clicked += new System.EventHandler(this.cmbTriggerChannel_EditButton_Clicked);
            this.cmbTriggerChannel.ValueChanged += new System.EventHandler(this.cmbTriggerChannel_ValueChanged);
            // 
            // cmbTriggerEdge
            // 
            this.cmbTriggerEdge.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbTriggerEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTriggerEdge.Location = new System.Drawing.Point(420, 3);
            this.cmbTriggerEdge.Name = "cmbTriggerEdge";
            this.cmbTriggerEdge.Size = new System.Drawing.Size(253, 21);
            this.cmbTriggerEdge.TabIndex = 3;
            this.cmbTriggerEdge.SelectionChangeCommitted += new System.EventHandler(this.cmbTriggerEdge_SelectionChangeCommitted);
            // 
            // dgvAdjustmentSensors
            // 
            this.dgvAdjustmentSensors.AllowUserToAddRows = false;
            this.dgvAdjustmentSensors.AllowUserToDeleteRows = false;
            this.dgvAdjustmentSensors.AllowUserToResizeRows = false;
            this.dgvAdjustmentSensors.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAdjustmentSensors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvAdjustmentSensors.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAdjustmentSensors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAdjustmentSensors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvAdjustmentSensors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            colChannel,
            colAdjustToValue,
            colUnit,
            colAdjust});
            tblForm.SetColumnSpan(this.dgvAdjustmentSensors, 4);
            this.dgvAdjustmentSensors.ContextMenuStrip = this.cmsAdjustmentSensors;
            this.dgvAdjustmentSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAdjustmentSensors.EnableHeadersVisualStyles = false;
            this.dgvAdjustmentSensors.Location = new System.Drawing.Point(0, 30);
            this.dgvAdjustmentSensors.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.dgvAdjustmentSensors.Name = "dgvAdjustmentSensors";
            this.dgvAdjustmentSensors.ReadOnly = true;
            this.dgvAdjustmentSensors.RowHeadersVisible = false;
            this.dgvAdjustmentSensors.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvAdjustmentSensors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAdjustmentSensors.ShowCellErrors = false;
            this.dgvAdjustmentSensors.ShowCellToolTips = false;
            this.dgvAdjustmentSensors.ShowEditingIcon = false;
            this.dgvAdjustmentSensors.ShowRowErrors = false;
            this.dgvAdjustmentSensors.Size = new System.Drawing.Size(676, 234);
            this.dgvAdjustmentSensors.TabIndex = 4;
            this.dgvAdjustmentSensors.FilterUpdate += new System.EventHandler(this.dgvAdjustmentSensors_FilterUpdate);
            this.dgvAdjustmentSensors.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAdjustmentSensors_CellContentClick);
            this.dgvAdjustmentSensors.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAdjustmentSensors_CellMouseDoubleClick);
            this.dgvAdjustmentSensors.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAdjustmentSensors_ColumnHeaderMouseClick);
            this.dgvAdjustmentSensors.SelectionChanged += new System.EventHandler(this.dgvAdjustmentSensors_SelectionChanged);
            // 
            // colChannel
            // 
            colChannel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colChannel.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colChannel.FillWeight = 60F;
            colChannel.HeaderText = "Channel";
            colChannel.MinimumWidth = 40;
            colChannel.Name = "colChannel";
            colChannel.ReadOnly = true;
            colChannel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colAdjustToValue
            // 
            colAdjustToValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            colAdjustToValue.DefaultCellStyle = dataGridViewCellStyle2;
            colAdjustToValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colAdjustToValue.FillWeight = 10F;
            colAdjustToValue.HeaderText = "Adjust value";
            colAdjustToValue.MinimumWidth = 60;
            colAdjustToValue.Name = "colAdjustToValue";
            colAdjustToValue.ReadOnly = true;
            colAdjustToValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colUnit
            // 
            colUnit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colUnit.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            colUnit.FillWeight = 10F;
            colUnit.HeaderText = "Unit";
            colUnit.MinimumWidth = 60;
            colUnit.Name = "colUnit";
            colUnit.ReadOnly = true;
            colUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colAdjust
            // 
            colAdjust.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colAdjust.FillWeight = 10F;
            colAdjust.HeaderText = "Adjust";
            colAdjust.MinimumWidth = 60;
            colAdjust.Name = "colAdjust";
            colAdjust.ReadOnly = true;
            colAdjust.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            colAdjust.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            colAdjust.ToolTipText = "Check to adjust the sensor\nautomatically with this group";
            // 
            // cmsAdjustmentSensors
            // 
            this.cmsAdjustmentSensors.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsAdjustmentSensors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpen,
            this.tss1});
            this.cmsAdjustmentSensors.Name = "cmsAdjustmentSensors";
            this.cmsAdjustmentSensors.Size = new System.Drawing.Size(114, 32);
            this.cmsAdjustmentSensors.Opening += new System.ComponentModel.CancelEventHandler(this.cmsAdjustmentSensors_Opening);
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.Size = new System.Drawing.Size(113, 22);
            this.tsmiOpen.Text = "Open...";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // tss1
            // 
            this.tss1.Name = "tss1";
            this.tss1.Size = new System.Drawing.Size(110, 6);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(tblForm);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(676, 314);
            this.pnlHeader.TabIndex = 0;
            // 
            // PLGroupAdjustmentSheet
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlHeader);
            this.Name = "PLGroupAdjustmentSheet";
            this.Size = new System.Drawing.Size(676, 314);
            tblForm.ResumeLayout(false);
            tblForm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAdjustmentSensors)).EndInit();
            this.cmsAdjustmentSensors.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
