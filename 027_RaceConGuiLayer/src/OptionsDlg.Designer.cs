namespace RaceCon.GuiLayer
{
    partial class OptionsDlg
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ImageList ilTreeView;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDlg));
            System.Windows.Forms.Label lChapters;
            System.Windows.Forms.TreeNode workspaceNode = new System.Windows.Forms.TreeNode("Workspace", 1, 1);
            System.Windows.Forms.TreeNode elronexNode = new System.Windows.Forms.TreeNode("ELRONEX", 3, 3);
            System.Windows.Forms.TreeNode communicationsNode = new System.Windows.Forms.TreeNode("Communications", 3, 3, new System.Windows.Forms.TreeNode[] {
            elronexNode});
            System.Windows.Forms.TreeNode recordingNode = new System.Windows.Forms.TreeNode("Recording", 4, 4);
            System.Windows.Forms.TreeNode displaySheetNode = new System.Windows.Forms.TreeNode("Display sheet", 2, 2);
            System.Windows.Forms.TreeNode sheetCreationNode = new System.Windows.Forms.TreeNode("Sheet creation", 2, 2);
            System.Windows.Forms.TreeNode measurementSheetNode = new System.Windows.Forms.TreeNode("Measurement sheet", 2, 2, new System.Windows.Forms.TreeNode[] {
            sheetCreationNode});
            System.Windows.Forms.TreeNode loggerNode = new System.Windows.Forms.TreeNode("Logger & Pins", 5, 5);
            System.Windows.Forms.TreeNode generalNode = new System.Windows.Forms.TreeNode("General", 0, 0, new System.Windows.Forms.TreeNode[] {
            workspaceNode,
            communicationsNode,
            recordingNode,
            displaySheetNode,
            measurementSheetNode,
            loggerNode});
            this.scVertical = new System.Windows.Forms.SplitContainer();
            this.treeView = new GardeVik.MSRTreeView();
            this.pChapter = new System.Windows.Forms.Panel();
            this.lChapter = new System.Windows.Forms.Label();
            ilTreeView = new System.Windows.Forms.ImageList(this.components);
            lChapters = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.scVertical)).BeginInit();
            this.scVertical.Panel1.SuspendLayout();
            this.scVertical.Panel2.SuspendLayout();
            this.scVertical.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilTreeView
            // 
            ilTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeView.ImageStream")));
            ilTreeView.TransparentColor = System.Drawing.Color.Transparent;
            ilTreeView.Images.SetKeyName(0, "app.ico");
            ilTreeView.Images.SetKeyName(1, "Project_16.png");
            ilTreeView.Images.SetKeyName(2, "page_16.png");
            ilTreeView.Images.SetKeyName(3, "connectMsi.png");
            ilTreeView.Images.SetKeyName(4, "RecordOptionsHS.png");
            ilTreeView.Images.SetKeyName(5, "recordings_folder.png");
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
            this.scVertical.Size = new System.Drawing.Size(704, 528);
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
            this.treeView.ImageList = ilTreeView;
            this.treeView.Location = new System.Drawing.Point(0, 23);
            this.treeView.Name = "treeView";
            workspaceNode.ImageIndex = 1;
            workspaceNode.Name = "Workspace";
            workspaceNode.SelectedImageIndex = 1;
            workspaceNode.Text = "Workspace";
            elronexNode.ImageIndex = 3;
            elronexNode.Name = "ELRONEX";
            elronexNode.SelectedImageIndex = 3;
            elronexNode.Text = "ELRONEX";
            communicationsNode.ImageIndex = 3;
            communicationsNode.Name = "Communications";
            communicationsNode.SelectedImageIndex = 3;
            communicationsNode.Text = "Communications";
            recordingNode.ImageIndex = 4;
            recordingNode.Name = "Recording";
            recordingNode.SelectedImageIndex = 4;
            recordingNode.Text = "Recording";
            displaySheetNode.ImageIndex = 2;
            displaySheetNode.Name = "DisplaySheet";
            displaySheetNode.SelectedImageIndex = 2;
            displaySheetNode.Text = "Display sheet";
            sheetCreationNode.ImageIndex = 2;
            sheetCreationNode.Name = "SheetCreation";
            sheetCreationNode.SelectedImageIndex = 2;
            sheetCreationNode.Text = "Sheet creation";
            measurementSheetNode.ImageIndex = 2;
            measurementSheetNode.Name = "MeasurementSheet";
            measurementSheetNode.SelectedImageIndex = 2;
            measurementSheetNode.Text = "Measurement sheet";
            loggerNode.ImageIndex = 5;
            loggerNode.Name = "Logger";
            loggerNode.SelectedImageIndex = 5;
            loggerNode.Text = "Logger & Pins";
            generalNode.ImageIndex = 0;
            generalNode.Name = "General";
            generalNode.SelectedImageIndex = 0;
            generalNode.Text = "General";
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            generalNode});
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(186, 501);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // pChapter
            // 
            this.pChapter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pChapter.Location = new System.Drawing.Point(0, 23);
            this.pChapter.Name = "pChapter";
            this.pChapter.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            this.pChapter.Size = new System.Drawing.Size(509, 501);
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
            this.lChapter.Size = new System.Drawing.Size(509, 23);
            this.lChapter.TabIndex = 0;
            this.lChapter.Text = "Test";
            this.lChapter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OptionsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 581);
            this.Controls.Add(this.scVertical);
            this.MinimumSize = new System.Drawing.Size(720, 620);
            this.Name = "OptionsDlg";
            this.ShowHeader = false;
            this.Text = "Options";
            this.ButtonClicked += new System.EventHandler(this.OptionsDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.scVertical, 0);
            this.scVertical.Panel1.ResumeLayout(false);
            this.scVertical.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scVertical)).EndInit();
            this.scVertical.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer scVertical;
        private System.Windows.Forms.Label lChapter;
        private System.Windows.Forms.Panel pChapter;
        private GardeVik.MSRTreeView treeView;
    }
}
