namespace RaceCon.GuiLayer
{
    partial class OptionsDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ilTreeView = new System.Windows.Forms.ImageList(this.components);
            this.scVertical = new System.Windows.Forms.SplitContainer();
            this.treeView = new GardeVik.MSRTreeView();
            this.pChapter = new System.Windows.Forms.Panel();
            this.lChapter = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lChapters = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.scVertical)).BeginInit();
            this.scVertical.Panel1.SuspendLayout();
            this.scVertical.Panel2.SuspendLayout();
            this.scVertical.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 428);
            // 
            // lChapters
            // 
            lChapters.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            lChapters.Dock = System.Windows.Forms.DockStyle.Top;
            lChapters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lChapters.ForeColor = System.Drawing.SystemColors.WindowText;
            lChapters.Location = new System.Drawing.Point(0, 0);
            lChapters.Name = "lChapters";
            lChapters.Size = new System.Drawing.Size(186, 23);
            lChapters.TabIndex = 1;
            lChapters.Text = "Chapter";
            lChapters.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ilTreeView
            // 
            this.ilTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilTreeView.ImageSize = new System.Drawing.Size(16, 16);
            this.ilTreeView.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // scVertical
            // 
            this.scVertical.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scVertical.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scVertical.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scVertical.IsSplitterFixed = true;
            this.scVertical.Location = new System.Drawing.Point(0, 0);
            this.scVertical.Name = "scVertical";
            // 
            // scVertical.Panel1
            // 
            this.scVertical.Panel1.Controls.Add(this.treeView);
            this.scVertical.Panel1.Controls.Add(lChapters);
            // 
            // scVertical.Panel2
            // 
            this.scVertical.Panel2.Controls.Add(this.pChapter);
            this.scVertical.Panel2.Controls.Add(this.lChapter);
            this.scVertical.Size = new System.Drawing.Size(664, 428);
            this.scVertical.SplitterDistance = 190;
            this.scVertical.SplitterWidth = 1;
            this.scVertical.TabIndex = 0;
            this.scVertical.TabStop = false;
            // 
            // treeView
            // 
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.ilTreeView;
            this.treeView.Location = new System.Drawing.Point(0, 23);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(186, 401);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // pChapter
            // 
            this.pChapter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pChapter.Location = new System.Drawing.Point(0, 23);
            this.pChapter.Name = "pChapter";
            this.pChapter.Padding = new System.Windows.Forms.Padding(6);
            this.pChapter.Size = new System.Drawing.Size(469, 401);
            this.pChapter.TabIndex = 1;
            // 
            // lChapter
            // 
            this.lChapter.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.lChapter.Dock = System.Windows.Forms.DockStyle.Top;
            this.lChapter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lChapter.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lChapter.Location = new System.Drawing.Point(0, 0);
            this.lChapter.Name = "lChapter";
            this.lChapter.Size = new System.Drawing.Size(469, 23);
            this.lChapter.TabIndex = 0;
            this.lChapter.Text = "Test";
            this.lChapter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OptionsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 481);
            this.Controls.Add(this.scVertical);
            this.MinimumSize = new System.Drawing.Size(680, 520);
            this.Name = "OptionsDlg";
            this.ShowHeader = false;
            this.Text = "Options";
            this.ButtonClicked += new System.EventHandler(this.OptionsDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.scVertical, 0);
            this.scVertical.Panel1.ResumeLayout(false);
            this.scVertical.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scVertical)).EndInit();
            this.scVertical.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.SplitContainer scVertical;
        private System.Windows.Forms.Label lChapter;
        private System.Windows.Forms.Panel pChapter;
        private GardeVik.MSRTreeView treeView;
        private System.Windows.Forms.ImageList ilTreeView;
    }
}
