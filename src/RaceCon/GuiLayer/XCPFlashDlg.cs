namespace RaceCon.GuiLayer
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using GardeVik;
  using RaceCon.Model;
  using RaceCon.Model.Devices;

  /// <summary>Provides a modal dialog to perform a firmware update of a device.</summary>
  public sealed class XCPFlashDlg : DialogForm
  {
    #region Fields

    /// <summary>
    /// Holds the flash control that does the actual update work; this dialog only hosts it and
    /// forwards its results and button clicks.
    /// </summary>
    private readonly XCPFlashCtrl flashCtrl;
    private IContainer components;

    #endregion

    #region Construction

    /// <summary>Creates an instance of a <see cref="XCPFlashDlg"/> type.</summary>
    public XCPFlashDlg(IDeviceA2LBased device)
    {
      this.InitializeComponent();
      this.HeaderImage = App.Properties.Resources.UpdateFw;
      // The control gets this dialog as its owner and fills the client area, so it must exist
      // before the header text is read from it below.
      this.flashCtrl = new XCPFlashCtrl(device, this) { Dock = DockStyle.Fill };
      this.Text = this.flashCtrl.GetHeader();
      this.Controls.Add(this.flashCtrl);
      // Brings the control above the bottom button panel added by the base form, so that panel
      // does not cover it.
      this.flashCtrl.BringToFront();
    }

    /// <summary>Gets the path of the selected PST file.</summary>
    public string PstFile
    {
      get { return this.flashCtrl.PstFile; }
    }

    /// <summary>Gets a value indicating if characteristic values of current dataset shall be merged into the new PST.</summary>
    public bool MergeCharacteristics
    {
      get { return this.flashCtrl.MergeCharacteristics; }
    }

    /// <summary>Gets a value indicating if the current dataset shall be preserved.</summary>
    public bool PreserveDataset
    {
      get { return this.flashCtrl.PreserveDataset; }
    }

    #endregion

    #region Methods
    #region Event handling

    /// <summary>
    /// Buttons are handled by the flash control, which decides how each click affects the update.
    /// </summary>
    private void Dlg_ButtonClicked(object sender, EventArgs e)
    {
      ((IDialogFormSubCtrl)this.flashCtrl).DialogFormButton_Clicked(sender, e);
    }

    /// <summary>Evokes the <see cref="E:System.Windows.Forms.Form.FormClosing" /> event.</summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.FormClosingEventArgs" /> that contains the event data.</param>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The base handlers run first, then the flash control sees the same event args and can still
      // set Cancel to keep the dialog open.
      base.OnFormClosing(e);
      ((IDialogFormSubCtrl)this.flashCtrl).OnFormClosing(this, e);
    }

    #endregion

    #region Private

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

    #region Instanziierung Controls

    private void InitializeComponent()
    {
      this.SuspendLayout();

      this.pnlBottom.Location = new System.Drawing.Point(0, 354);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Buttons = DialogForm.ButtonsType.OkCancelHelp;
      this.ClientSize = new System.Drawing.Size(550, 407);
      this.DescriptionText = "Perform a firmware update of a device.";
      this.DisabledButtons = true;
      this.HeaderText = "Flash program firmware";
      this.MinimumSize = new System.Drawing.Size(558, 441);
      this.Name = "XCPFlashDlg";
      this.ButtonClicked += this.Dlg_ButtonClicked;

      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
    #endregion

    #endregion
  }
}
