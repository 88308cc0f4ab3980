using GardeVik;

namespace RaceCon.GuiLayer
{
  partial class CharacteristicsDlg
  {
    private sealed class ExTreeView : MSRTreeView
    {
      protected override void OnMouseDown (System.Windows.Forms.MouseEventArgs e)
      {
        base.OnMouseDown(e);

        var node = GetNodeAt(e.Location);
        if (node != null) {
          SelectedNode = node;
        }
      }

    }
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.SplitContainer scVert;
    private ExTreeView treeView;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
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
      this.scVert = new System.Windows.Forms.SplitContainer();
      this.treeView = new RaceCon.GuiLayer.CharacteristicsDlg.ExTreeView();
      System.Windows.Forms.Panel panel1;
      panel1 = new System.Windows.Forms.Panel();
      panel1.SuspendLayout();
      this.scVert.Panel1.SuspendLayout();
      this.scVert.SuspendLayout();
      this.SuspendLayout();
      panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                                             | System.Windows.Forms.AnchorStyles.Left
                                                             | System.Windows.Forms.AnchorStyles.Right;
      panel1.Controls.Add(this.scVert);
      panel1.Location = new System.Drawing.Point(12, 74);
      panel1.Name = "pnlMain";
      panel1.Size = new System.Drawing.Size(608, 316);
      panel1.TabIndex = 7;
      this.scVert.Dock = System.Windows.Forms.DockStyle.Fill;
      this.scVert.Location = new System.Drawing.Point(0, 0);
      this.scVert.Name = "scVert";
      this.scVert.Panel1.Controls.Add(this.treeView);
      this.scVert.Size = new System.Drawing.Size(608, 316);
      this.scVert.SplitterDistance = 201;
      this.scVert.TabIndex = 0;
      this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeView.Location = new System.Drawing.Point(0, 0);
      this.treeView.Name = "treeView";
      this.treeView.ShowNodeToolTips = true;
      this.treeView.Size = new System.Drawing.Size(201, 316);
      this.treeView.TabIndex = 0;
      this.treeView.AfterSelect +=
        new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
      //
      // CharacteristicsDlg
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Buttons = GardeVik.DialogForm.ButtonsType.Close;
      this.ClientSize = new System.Drawing.Size(632, 453);
      this.Controls.Add(panel1);
      this.DescriptionText = "Select a characteristic(leaf) from the tree to show values for.";
      this.HeaderText = "Shows all existing characteristics within the project.";
      this.MaximizeBox = true;
      this.MinimumSize = new System.Drawing.Size(21, 144);
      this.Name = "CharacteristicsDlg";
      this.Text = "Existing characteristics";
      this.Controls.SetChildIndex(panel1, 0);
      panel1.ResumeLayout(false);
      this.scVert.Panel1.ResumeLayout(false);
      this.scVert.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
