/*
 * Options page for the measurement sheet. The constructor copies the grid size, the default
 * background color and the element limit from RcSettings.Default into the editors. apply writes
 * the edited values back, and reset overwrites the settings with fixed values. Two buttons import
 * or export control defaults through MeasurementElement, using file dialogs that open in the
 * user's documents folder.
 */
using System;
using System.Windows.Forms;
using App.Properties;
using Common.Logging;
using DevExpress.XtraEditors;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer
{
  public sealed partial class OptionMeasurementSheet : UserControl, IOptionView
  {
    public OptionMeasurementSheet()
    {
      InitializeComponent();

      // The editors hold the shown values until apply runs; no handler writes to the settings
      // while the user edits.
      ctrlDefaultBackColor.EditValue = RcSettings.Default.SheetDefaultBackColor;
      nudMaxSheetElements.Value = RcSettings.Default.MeasurementSheetControlsLimit;
      nudGridSize.Value = RcSettings.Default.GridSize;
    }

    /// <summary>
    /// Nothing on this page needs validation, so apply may always run.
    /// </summary>
    public bool canApply() => true;


    public void apply()
    {
      // The up-down values are decimals. The designer limits grid size to 2–250 and the element
      // limit to 0–65535, so each fits an int cast.
      RcSettings.Default.GridSize = (int)nudGridSize.Value;
      RcSettings.Default.SheetDefaultBackColor = (System.Drawing.Color)ctrlDefaultBackColor.EditValue;
      RcSettings.Default.MeasurementSheetControlsLimit = (int)nudMaxSheetElements.Value;
    }

    public void reset()
    {
      RcSettings.Default.GridSize = 5;
      RcSettings.Default.SheetDefaultBackColor =  System.Drawing.Color.FromArgb(199, 207, 220);
      RcSettings.Default.MeasurementSheetControlsLimit = 10000;
    }

    private void btnImportDefaults_Click(object sender, EventArgs e)
    {
      var openDialog = ApplicationPaths.GetOpenFileDlg();
      openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      openDialog.Filter = Resources.strFilterControlDefaults;
      openDialog.CheckFileExists = true;
      openDialog.Multiselect = false;

      // Cancelling the dialog returns at once and leaves the current defaults untouched.
      if(openDialog.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      // A false result is only reported as an error entry in the message log; no dialog is shown.
      if (!MeasurementElement.tryImportDefaults(openDialog.FileName))
      {
        MessageModel.AddLogMessage(LogLevel.Error, Resources.strErrImportDefaults);
      }
    }

    private void btnExportDefaults_Click(object sender, EventArgs e)
    {
      var saveDialog = ApplicationPaths.GetSaveFileDlg();
      saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      saveDialog.Filter = Resources.strFilterControlDefaults;
      saveDialog.DefaultExt = "dconfig";
      saveDialog.FileName = "Controls.defaults";
      saveDialog.CheckPathExists = true;
      if (saveDialog.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      // A false result is logged as in import. An IOException, such as a path that cannot be
      // reached, also shows an error dialog and is then logged with the exception.
      try
      {
        if (!MeasurementElement.tryExportDefaults(saveDialog.FileName))
        {
          MessageModel.AddLogMessage(LogLevel.Error, Resources.strErrExportDefaults);
        }
      }
      catch (System.IO.IOException ex)
      {
        TaskDialog.MessageBox(this,
          Resources.strErrorExportDefaults,
          Resources.strSelectedPathNotAccessible,
          Resources.strMakeSurePathAvailable, 
          TaskDialogButtons.Cancel, SysIcons.Error);
        RcLogger.Error(this, "Catched Exception", ex);
      }
    }
  }
}
