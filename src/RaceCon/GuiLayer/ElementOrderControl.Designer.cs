using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
	partial class ElementOrderControl
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private IContainer components;
		private CmdKeyDataGridView dgvDisplayElements;
		private ToolStrip tsElements;
		private ToolStripButton tsbBringForward;
		private ToolStripButton tsbSendBackward;
		private ToolStripSeparator tsSeperator1;
		private ToolStripButton tsbVisible;
		private ToolStripButton tsbBringToFront;
		private ToolStripButton tsbSendToBack;
		private DataGridViewImageColumn dataGridViewImageColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn clmName;
		private DataGridViewImageColumn clmVisible;
		private ToolStripButton tsbInvisible;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementOrderControl));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgvDisplayElements = new RaceCon.GuiLayer.ElementOrderControl.CmdKeyDataGridView();
			this.clmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clmVisible = new System.Windows.Forms.DataGridViewImageColumn();
			this.tsElements = new System.Windows.Forms.ToolStrip();
			this.tsbBringToFront = new System.Windows.Forms.ToolStripButton();
			this.tsbBringForward = new System.Windows.Forms.ToolStripButton();
			this.tsbSendBackward = new System.Windows.Forms.ToolStripButton();
			this.tsbSendToBack = new System.Windows.Forms.ToolStripButton();
			this.tsSeperator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbVisible = new System.Windows.Forms.ToolStripButton();
			this.tsbInvisible = new System.Windows.Forms.ToolStripButton();
			this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvDisplayElements)).BeginInit();
			this.tsElements.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvDisplayElements
			// 
			this.dgvDisplayElements.AllowUserToAddRows = false;
			this.dgvDisplayElements.AllowUserToDeleteRows = false;
			this.dgvDisplayElements.AllowUserToResizeColumns = false;
			this.dgvDisplayElements.AllowUserToResizeRows = false;
			this.dgvDisplayElements.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvDisplayElements.BorderStyle = BorderStyle.None;
			this.dgvDisplayElements.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			this.dgvDisplayElements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDisplayElements.ColumnHeadersVisible = false;
			this.dgvDisplayElements.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmName,
            this.clmVisible});
			this.dgvDisplayElements.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvDisplayElements.Location = new System.Drawing.Point(0, 25);
			this.dgvDisplayElements.Name = "dgvDisplayElements";
			this.dgvDisplayElements.RowHeadersVisible = false;
			this.dgvDisplayElements.ScrollBars = ScrollBars.Vertical;
			this.dgvDisplayElements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvDisplayElements.ShowCellErrors = false;
			this.dgvDisplayElements.ShowEditingIcon = false;
			this.dgvDisplayElements.ShowRowErrors = false;
			this.dgvDisplayElements.Size = new System.Drawing.Size(280, 315);
			this.dgvDisplayElements.TabIndex = 0;
			this.dgvDisplayElements.VirtualMode = true;
			this.dgvDisplayElements.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvDisplayElementsCellMouseClick);
			this.dgvDisplayElements.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvDisplayElementsCellValueNeeded);
			this.dgvDisplayElements.SelectionChanged += new System.EventHandler(this.DgvDisplayElementsSelectionChanged);
			// 
			// clmName
			// 
			this.clmName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.clmName.HeaderText = "Display Element";
			this.clmName.Name = "clmName";
			this.clmName.ReadOnly = true;
			this.clmName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// clmVisible
			// 
			this.clmVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.NullValue = ((object)(resources.GetObject("dataGridViewCellStyle1.NullValue")));
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightSteelBlue;
			this.clmVisible.DefaultCellStyle = dataGridViewCellStyle1;
			this.clmVisible.HeaderText = "Visible";
			this.clmVisible.Name = "clmVisible";
			this.clmVisible.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.clmVisible.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.clmVisible.Visible = false;
			this.clmVisible.Width = 20;
			// 
			// tsElements
			// 
			this.tsElements.AllowMerge = false;
			this.tsElements.CanOverflow = false;
			this.tsElements.GripStyle = ToolStripGripStyle.Hidden;
			this.tsElements.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbBringToFront,
            this.tsbBringForward,
            this.tsbSendBackward,
            this.tsbSendToBack,
            this.tsSeperator1,
            this.tsbVisible,
            this.tsbInvisible});
			this.tsElements.Location = new System.Drawing.Point(0, 0);
			this.tsElements.Name = "tsElements";
			this.tsElements.Size = new System.Drawing.Size(280, 25);
			this.tsElements.TabIndex = 1;
			this.tsElements.Text = "Element Tools";
			// 
			// tsbBringToFront
			// 
			this.tsbBringToFront.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbBringToFront.Enabled = false;
			this.tsbBringToFront.Image = ((System.Drawing.Image)(resources.GetObject("tsbBringToFront.Image")));
			this.tsbBringToFront.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbBringToFront.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.tsbBringToFront.Name = "tsbBringToFront";
			this.tsbBringToFront.Overflow = ToolStripItemOverflow.Never;
			this.tsbBringToFront.Size = new System.Drawing.Size(23, 22);
			this.tsbBringToFront.Text = "Bring to Front";
			this.tsbBringToFront.Click += new System.EventHandler(this.TsbBringToFrontClick);
			// 
			// tsbBringForward
			// 
			this.tsbBringForward.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbBringForward.Enabled = false;
			this.tsbBringForward.Image = ((System.Drawing.Image)(resources.GetObject("tsbBringForward.Image")));
			this.tsbBringForward.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbBringForward.Name = "tsbBringForward";
			this.tsbBringForward.Overflow = ToolStripItemOverflow.Never;
			this.tsbBringForward.Size = new System.Drawing.Size(23, 22);
			this.tsbBringForward.Text = "Bring forward";
			this.tsbBringForward.ToolTipText = "Bring forward";
			this.tsbBringForward.Click += new System.EventHandler(this.TsbBringForwardClick);
			// 
			// tsbSendBackward
			// 
			this.tsbSendBackward.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbSendBackward.Enabled = false;
			this.tsbSendBackward.Image = ((System.Drawing.Image)(resources.GetObject("tsbSendBackward.Image")));
			this.tsbSendBackward.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSendBackward.Name = "tsbSendBackward";
			this.tsbSendBackward.Overflow = ToolStripItemOverflow.Never;
			this.tsbSendBackward.Size = new System.Drawing.Size(23, 22);
			this.tsbSendBackward.Text = "Bring backward";
			this.tsbSendBackward.Click += new System.EventHandler(this.TsbSendBackwardClick);
			// 
			// tsbSendToBack
			// 
			this.tsbSendToBack.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbSendToBack.Enabled = false;
			this.tsbSendToBack.Image = ((System.Drawing.Image)(resources.GetObject("tsbSendToBack.Image")));
			this.tsbSendToBack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSendToBack.Name = "tsbSendToBack";
			this.tsbSendToBack.Overflow = ToolStripItemOverflow.Never;
			this.tsbSendToBack.Size = new System.Drawing.Size(23, 22);
			this.tsbSendToBack.Text = "Send to Back";
			this.tsbSendToBack.Click += new System.EventHandler(this.TsbSendToBackClick);
			// 
			// tsSeperator1
			// 
			this.tsSeperator1.Name = "tsSeperator1";
			this.tsSeperator1.Overflow = ToolStripItemOverflow.Never;
			this.tsSeperator1.Size = new System.Drawing.Size(6, 25);
			this.tsSeperator1.Visible = false;
			// 
			// tsbVisible
			// 
			this.tsbVisible.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbVisible.Enabled = false;
			this.tsbVisible.Image = ((System.Drawing.Image)(resources.GetObject("tsbVisible.Image")));
			this.tsbVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbVisible.Name = "tsbVisible";
			this.tsbVisible.Overflow = ToolStripItemOverflow.Never;
			this.tsbVisible.Size = new System.Drawing.Size(23, 22);
			this.tsbVisible.Text = "Visible";
			this.tsbVisible.Visible = false;
			this.tsbVisible.Click += new System.EventHandler(this.TsbVisibleClick);
			// 
			// tsbInvisible
			// 
			this.tsbInvisible.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbInvisible.Enabled = false;
			this.tsbInvisible.Image = ((System.Drawing.Image)(resources.GetObject("tsbInvisible.Image")));
			this.tsbInvisible.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbInvisible.Name = "tsbInvisible";
			this.tsbInvisible.Size = new System.Drawing.Size(23, 22);
			this.tsbInvisible.Text = "Invisible";
			this.tsbInvisible.Visible = false;
			this.tsbInvisible.Click += new System.EventHandler(this.TsbInvisibleClick);
			// 
			// dataGridViewImageColumn1
			// 
			this.dataGridViewImageColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.NullValue = ((object)(resources.GetObject("dataGridViewCellStyle2.NullValue")));
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightSteelBlue;
			this.dataGridViewImageColumn1.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewImageColumn1.HeaderText = "Visible";
			this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
			this.dataGridViewImageColumn1.Resizable = DataGridViewTriState.False;
			this.dataGridViewImageColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
			this.dataGridViewImageColumn1.Width = 20;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.HeaderText = "Display Element";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// ElementOrderControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvDisplayElements);
			this.Controls.Add(this.tsElements);
			this.Name = "ElementOrderControl";
			this.Size = new System.Drawing.Size(280, 340);
			((System.ComponentModel.ISupportInitialize)(this.dgvDisplayElements)).EndInit();
			this.tsElements.ResumeLayout(false);
			this.tsElements.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
