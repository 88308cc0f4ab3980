namespace ObmeTor.GuiLayer
{
    partial class Toolbox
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBox = new ObmeTor.GuiLayer.Toolbox.ToolListBox();
            this.cmsCategoryMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiLargeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCategoryMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.BackColor = System.Drawing.SystemColors.Window;
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(462, 685);
            this.listBox.TabIndex = 0;
            this.listBox.ToolDataRoot = null;
            // 
            // cmsCategoryMenu
            // 
            this.cmsCategoryMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLargeIcons});
            this.cmsCategoryMenu.Name = "contextMenuStrip";
            this.cmsCategoryMenu.Size = new System.Drawing.Size(135, 26);
            // 
            // tsmiLargeIcons
            // 
            this.tsmiLargeIcons.CheckOnClick = true;
            this.tsmiLargeIcons.Name = "tsmiLargeIcons";
            this.tsmiLargeIcons.Size = new System.Drawing.Size(134, 22);
            this.tsmiLargeIcons.Text = "Large Icons";
            this.tsmiLargeIcons.Click += new System.EventHandler(this.tsmiLargeIcons_Click);
            // 
            // Toolbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.listBox);
            this.DoubleBuffered = true;
            this.Name = "Toolbox";
            this.Size = new System.Drawing.Size(462, 685);
            this.cmsCategoryMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmsCategoryMenu;
        public Toolbox.ToolListBox listBox;
        private System.Windows.Forms.ToolStripMenuItem tsmiLargeIcons;
    }
}
