/*
 * Shows the outcome of an import as a resizable OK-only dialog: a read-only, vertically scrolling
 * text box holds the report text, and the description line above it states how many values were
 * written. The fixed description set during layout is a default that the parameterized constructor
 * replaces.
 */
namespace RaceCon.GuiLayer
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using GardeVik;

  /// <summary>Provides a modal dialog to report the characteristic and axis point values updated by an import.</summary>
  public class ImportReportDlg : DialogForm
  {
    #region Construction

    /// <summary>Creates an instance of a <see cref="ImportReportDlg"/> type.</summary>
    public ImportReportDlg()
    {
      this.InitializeComponent();
    }

    /// <summary>Creates an instance of a <see cref="ImportReportDlg"/> type.</summary>
    public ImportReportDlg(string importedCharacteristicsAndAxisPointValues, int valuesWritten, int entireValueCount)
    {
      this.InitializeComponent();
      // Overwrites the default description; valuesWritten is format argument {0} and
      // entireValueCount is {1}.
      this.DescriptionText = string.Format(App.Properties.Resources.strImportDesc, valuesWritten, entireValueCount);
      this.txtReportResult.Text = importedCharacteristicsAndAxisPointValues;
    }

    #endregion

    #region Methods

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

    /// <summary>
    /// The text box is anchored to all four edges, so the report area grows and shrinks with the
    /// dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this.txtReportResult = new System.Windows.Forms.TextBox();
      this.SuspendLayout();

      this.txtReportResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtReportResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.txtReportResult.Location = new System.Drawing.Point(13, 65);
      this.txtReportResult.Multiline = true;
      this.txtReportResult.Name = "txtReportResult";
      this.txtReportResult.ReadOnly = true;
      this.txtReportResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtReportResult.Size = new System.Drawing.Size(601, 317);
      this.txtReportResult.TabIndex = 257;

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Buttons = DialogForm.ButtonsType.OK;
      this.ClientSize = new System.Drawing.Size(624, 441);
      this.Controls.Add(this.txtReportResult);
      this.DescriptionText = "RaceCon updated successfully following characteristics or axis point values.";
      this.FocusedButton = DialogForm.ButtonsType.OK;
      this.HeaderText = "Import result";
      this.MinimumSize = new System.Drawing.Size(480, 320);
      this.Name = "ImportReportDlg";
      this.Text = "Import result";
      this.Controls.SetChildIndex(this.txtReportResult, 0);

      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
    #endregion

    #region Fields

    private IContainer components;
    private TextBox txtReportResult;
    #endregion
  }
}
