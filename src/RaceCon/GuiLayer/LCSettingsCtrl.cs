/*
 * Provides the settings panel for one logging container, covering its global start condition,
 * pretrigger time, statusblock configuration file and password. updateFromData copies the
 * container's state into the controls while mInitialized is false, so change events raised during
 * that copy are ignored. After that, each user edit goes through updateFromGUI, the combo handlers
 * or the menu handlers. These never write the model directly: they wrap each change in a
 * CmdValueChanged, CmdReplaceLink or CmdActionList and hand it to ExcuteCmd or CmdStack. A
 * container that is not first in its parent's list can inherit each setting from that first
 * container through the "Use configuration from" checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
  internal sealed partial class LCSettingsCtrl : LCBaseCfg
  {
    #region Member variables

    /// <summary>
    /// Button captions; updateFromData picks one depending on whether lc.Password is empty.
    /// </summary>
    private const string SetPwTxt = "Set password";
    private const string ChgPwTxt = "Change password";
    /// <summary>
    /// Extra entries appended to the start-condition dropdown; built in OnHandleCreated, so null
    /// before the handle exists.
    /// </summary>
    private ClickListItem[] addItems;
    /// <summary>
    /// The container's parent logger, which supplies capability flags, recording format, channels
    /// and new condition sources.
    /// </summary>
    private readonly PlatformLogger logger;

    #endregion

    #region Construction and destruction

    internal LCSettingsCtrl(LoggingContainer lc) : base(lc)
    {
      InitializeComponent();
      logger = lc.getParent<PlatformLogger>();
    }

    /// <summary>
    /// Images and addItems are set up here rather than in the constructor, then updateFromData
    /// fills the controls for the first time.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      lblPWNote.InfoIcon = App.Properties.Resources.info;
      cmsDelete.Image = App.Properties.Resources.Delete;
      cmsExport.Image = App.Properties.Resources.Export;
      cmsImport.Image = App.Properties.Resources.Import;
      cmsEdit.Image = App.Properties.Resources.Edit;
      // Both entries run addCondition, each with a different condition source type, and both are
      // attached to cmbSC.
      addItems = new[]
                 {
                   new ClickListItem(App.Properties.Resources.strAddCondition,
                                     addCondition<ConditionSourceEvaluation>,
                                     App.Properties.Resources.AddCondition, cmbSC),
                   new ClickListItem(App.Properties.Resources.strAddConditionCombination,
                                     addCondition<ConditionSourceCombination>,
                                     App.Properties.Resources.AddCondition, cmbSC)
                 };
      updateFromData();
    }

    #endregion

    #region Private methods

    internal void updateFromData()
    {
      // While this is false, updateFromGUI and cmbSC_ValueChanged return early, so setting
      // controls here records no commands.
      mInitialized = false;
      flpMain.SuspendDrawing();
      flpMain.Size = Size.Empty;
      ForeColor = GetRecordingForeColor();
      // A protected container gets every control disabled as a whole.
      flpMain.Enabled = !lc.IsProtected();

      var lcList = lc.Parent.getDirectBoxElementList<LoggingContainer>();
      var firstLC = lcList.First();
      var isPrimaryLC = firstLC == lc;
      // Hidden for Dynamic recordings; for a secondary container it also needs the logger's
      // IsSecondStblAv.
      gbSB.Visible = lc.DatFile != RecType.Dynamic && (isPrimaryLC || logger.IsSecondStblAv);

      var isSecondary = !isPrimaryLC;

      cbSB.Text = cbSC.Text = cbPW.Text = $"Use configuration from {firstLC}";

      if (gbSB.Visible)
      {
        cbSB.Visible = isSecondary;
        // Only secondary containers show cbSB, so the primary one is never marked as inheriting.
        cbSB.Checked = cbSB.Visible && lc.UseM01ConfigurationFile;
        // The file controls stay editable for the primary container, or for a secondary one that
        // is not inheriting.
        lblSBCfgFile.Enabled = cbSBUseIni.Enabled = btnSBImport.Enabled = isPrimaryLC || !cbSB.Checked;
        // Edit, Export and Delete need existing statusblock content.
        cmsEdit.Enabled = cmsExport.Enabled = cmsDelete.Enabled = btnSBImport.Enabled && !string.IsNullOrEmpty(lc.StatusBlockContent);
        cbSBUseIni.Checked = lc.StatusBlockUsage == LoggingContainer.StatusBlockOrigin.PstContent;
        // The source file name is shown only for UserEdited content; every other origin shows
        // "---".
        lblSBCfgFile.Text = lc.StatusBlockUsage == LoggingContainer.StatusBlockOrigin.UserEdited ? string.Format(App.Properties.Resources.strImportedSBCfg, lc.StatusBlockIniFileSrc) : "---";
      }
      cbSC.Visible = cbPW.Visible = isSecondary;
      cbSC.Checked = lc.UseM01StartCondition;
      // When inheriting, the combo shows the first container's linked channel instead of this
      // container's own.
      cmbSC.SelectedItem = cbSC.Checked ? firstLC.getLinkedElement<Channel>() : lc.getLinkedElement<Channel>();
      cmbSC.Enabled = !cbSC.Checked;

      cbPW.Checked = lc.UseM01Password;
      var recFmt = logger.RecordingFormat;
      btnPW.Text = lc.Password == string.Empty ? SetPwTxt : ChgPwTxt;
      // Shows the lock state of the container whose password actually applies.
      pbPW.Image = GetPWStateImage(lc.UseM01Password ? firstLC : lc, recFmt);
      btnPW.Enabled = pbPW.Enabled = !cbPW.Checked;

      // Stays hidden unless the logger is a PlatformLoggerPPM2 whose DLP is an ECU with a logger
      // feature.
      gbPT.Visible = false;
      var model = logger as PlatformLoggerPPM2;
      var logFeature = (model?.DLP as ECU)?.Features.Logger;
      if (logFeature != null)
      {
        gbPT.Visible = logger.IsPreTriggerSupported();
        // PreTrigger is stored in milliseconds and shown in seconds, e.g. 2500 becomes 2.5.
        var preT = (decimal) (lc.PreTrigger/1000.0);
        nudPT.Minimum = 0;
        // Maximum is raised to the stored value so assigning Value cannot fall outside the range,
        // e.g. PreTriggerMax 10 with a stored 12000 gives a maximum of 12.
        nudPT.Maximum = Math.Max((decimal) logFeature.PreTriggerMax, preT);
        nudPT.Value = preT;
      }
      flpMain.ResumeDrawing(true);
      mInitialized = true;
    }

    /// <summary>
    /// Shared change handler: it compares the sender's state with the model and issues a command
    /// only on a real difference, so no-op undo entries are avoided.
    /// </summary>
    private void updateFromGUI(object sender, EventArgs e)
    {
      if (!mInitialized)
      {
        return;
      }
      var c = (Control) sender;
      if (sender == cbSB && cbSB.Checked != lc.UseM01ConfigurationFile)
      {
        ExcuteCmd(new CmdValueChanged(lc, nameof(lc.UseM01ConfigurationFile), lc.UseM01ConfigurationFile, cbSB.Checked, null), c);
      }
      if (sender == cbSBUseIni)
      {
        // Unchecking falls back to UserEdited if imported content exists, otherwise to None.
        var ubIni = cbSBUseIni.Checked
                      ? LoggingContainer.StatusBlockOrigin.PstContent
                      : string.IsNullOrEmpty(lc.StatusBlockContent)
                          ? LoggingContainer.StatusBlockOrigin.None
                          : LoggingContainer.StatusBlockOrigin.UserEdited;
        if (ubIni != lc.StatusBlockUsage)
        {
          ExcuteCmd(new CmdValueChanged(lc, nameof(lc.StatusBlockUsage), lc.StatusBlockUsage, ubIni, null), c);
        }
      }
      else if (sender == cbSC && cbSC.Checked != lc.UseM01StartCondition)
      {
        ExcuteCmd(new CmdValueChanged(lc, nameof(lc.UseM01StartCondition), lc.UseM01StartCondition, cbSC.Checked, null), c);
      }
      else if (sender == cbPW && cbPW.Checked != lc.UseM01Password)
      {
        ExcuteCmd(new CmdValueChanged(lc, nameof(lc.UseM01Password), lc.UseM01Password, cbPW.Checked, null), c);
      }
      else if (sender == nudPT)
      {
        // Converts seconds back to milliseconds, e.g. 2.5 becomes 2500; the minimum of 0 keeps the
        // value non-negative for the unsigned conversion.
        var preT = decimal.ToUInt32(nudPT.Value * 1000);
        if (preT != lc.PreTrigger)
        {
          ExcuteCmd(new CmdValueChanged(lc, nameof(lc.PreTrigger), lc.PreTrigger, preT, null), c);
        }
      }
    }

    private void addCondition<T>(object sender, ImageItemEventArgs e) where T : ConditionSourceBase
    {
      // The logger creates the new source with ParentForm as owner; null means nothing was
      // created.
      var source = logger.addPinlessSource<T>(ParentForm);
      if (source == null)
      {
        return;
      }
      // The list is cleared before the new source's channel is selected.
      cmbSC.fillItemList(new List<object>());
      cmbSC.SelectedItem = ((BoxElement)source).getDirectBoxElement<Channel>();
    }

    private void cmbSC_DropDown(object sender, EventArgs e)
    {
      var ecu = logger.GetEngineController() as Ecu;
      // The list is rebuilt on every drop-down; the leading empty string serves as a "no
      // condition" entry.
      var all = new List<object> { string.Empty };
      // The DLS flag is true only when the engine controller is an Ecu reporting isDLSEcu.
      all.AddRange(logger.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, ecu?.isDLSEcu() ?? false));
      cmbSC.fillItemList(all, addItems);
    }

    private void cmbSC_EditButton_Clicked(object sender, EventArgs e)
    {
      // Repaints only when the selected element reports that editing changed it.
      if ((cmbSC.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
      {
        cmbSC.Refresh();
      }
    }

    private void cmbSC_ValueChanged(object sender, EventArgs e)
    {
      if (!mInitialized)
      {
        return;
      }
      var oldCh = lc.getLinkedElement<Channel>();
      // A non-Channel selection, such as the empty entry, becomes null and so removes the link.
      var newCh = cmbSC.SelectedItem as Channel;
      if (newCh != oldCh)
      {
        CmdStack.add(new CmdReplaceLink(lc, oldCh, newCh), true);
      }
    }

    private void cmsImport_Click(object sender, EventArgs e)
    {
      var openFile = ApplicationPaths.GetOpenFileDlg();
      openFile.Title = App.Properties.Resources.strImportConfigurationFile;
      openFile.InitialDirectory = ApplicationPaths.AppLastStatusBlockIniFilePath;
      openFile.Filter = App.Properties.Resources.strIniFileFilter;
      openFile.CheckFileExists = true;
      if (openFile.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      // The folder is remembered before reading, so it is kept even if the read fails.
      ApplicationPaths.AppLastStatusBlockIniFilePath = openFile.FileName;
      try
      {
        var text = File.ReadAllText(openFile.FileName);
        // Content, source name and origin change together in one CmdActionList, so a single undo
        // restores all three.
        var cmdList = new List<ICmd>(new ICmd[]
                                     {
                                       new CmdValueChanged(lc, nameof(lc.StatusBlockContent), lc.StatusBlockContent, text),
                                       new CmdValueChanged(lc, nameof(lc.StatusBlockIniFileSrc), lc.StatusBlockIniFileSrc, Path.GetFileName(openFile.FileName)),
                                       new CmdValueChanged(lc, nameof(lc.StatusBlockUsage), lc.StatusBlockUsage, LoggingContainer.StatusBlockOrigin.UserEdited)
                                     });
        CmdStack.add(new CmdActionList(cmdList,
                                       string.Format(App.Properties.Resources.strStatusblockDeleted, lc.Name)), true);
      }
      catch
      {
        // Any read failure is only logged; no command is added.
        MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strFailedCopyFileToLocalStore, Path.GetFileName(openFile.FileName)), logger, false);
      }
    }

    private void cmsExport_Click(object sender, EventArgs e)
    {
      var iniFile = lc.StatusBlockContent;
      // Without content there is nothing to export and no dialog opens.
      if (string.IsNullOrEmpty(iniFile))
      {
        return;
      }
      var saveFile = ApplicationPaths.GetSaveFileDlg();
      saveFile.Title = App.Properties.Resources.strExportConfigurationFile;
      saveFile.InitialDirectory = ApplicationPaths.AppLastStatusBlockIniFilePath;
      // Suggests the name of the originally imported file.
      saveFile.FileName = lc.StatusBlockIniFileSrc;
      saveFile.Filter = App.Properties.Resources.strIniFileFilter;
      saveFile.DefaultExt = "ini";
      if (saveFile.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      ApplicationPaths.AppLastStatusBlockIniFilePath = saveFile.FileName;
      try
      {
        File.WriteAllText(saveFile.FileName, iniFile);
      }
      catch
      {
        MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strFailedCopyFile, lc.StatusBlockIniFileSrc, lc.DatFile.GetDescription(), Path.GetFileName(saveFile.FileName)), logger, false);
      }
    }

    private void cmsEdit_Click(object sender, EventArgs e)
    {
      var sbc = lc.StatusBlockContent;
      using (var dlg = new EditConfigurationFileDlg(sbc, logger))
      {
        // A command is recorded only when the dialog is confirmed and reports a change.
        if (dlg.ShowDialog(this) != DialogResult.OK || !dlg.IsChanged)
        {
          return;
        }
        CmdStack.add(new CmdValueChanged(lc, nameof(lc.StatusBlockContent), lc.StatusBlockContent,
                                         dlg.ConfigurationFileText, string.Format(App.Properties.Resources.strStatusblockChanged, lc.Name)), true);
      }
    }

    private void cmsDelete_Click(object sender, EventArgs e)
    {
      // Clears the content, resets the source label to "---" and returns the origin to PstContent,
      // all as one undo step.
      var cmdList = new List<ICmd>(new ICmd[]
                                   {
                                     new CmdValueChanged(lc, nameof(lc.StatusBlockContent), lc.StatusBlockContent, string.Empty),
                                     new CmdValueChanged(lc, nameof(lc.StatusBlockIniFileSrc), lc.StatusBlockIniFileSrc, "---"),
                                     new CmdValueChanged(lc, nameof(lc.StatusBlockUsage), lc.StatusBlockUsage,
                                                         LoggingContainer.StatusBlockOrigin.PstContent)
                                   });
      CmdStack.add(new CmdActionList(cmdList,
                                     string.Format(App.Properties.Resources.strStatusblockDeleted, lc.Name)), true);
    }

    private void btnPW_Click(object sender, EventArgs e)
    {
      using (var pwDlg = new PasswordDlg(lc.Password, lc.PasswordHint, logger.IsPreTriggerSupported()))
      {
        if (pwDlg.ShowDialog(this) != DialogResult.OK)
        {
          return;
        }
        // Only the fields that actually changed become commands; if none changed, nothing is
        // pushed.
        var cmdList = new List<ICmd>();
        if (!Equals(lc.Password, pwDlg.Password))
        {
          cmdList.Add(new CmdValueChanged(lc, nameof(lc.Password), lc.Password, pwDlg.Password));
        }
        if (!Equals(lc.PasswordHint, pwDlg.Hint))
        {
          cmdList.Add(new CmdValueChanged(lc, nameof(lc.PasswordHint), lc.PasswordHint, pwDlg.Hint));
        }
        if (cmdList.Count > 0)
        {
          CmdStack.add(new CmdActionList(cmdList, string.Format(App.Properties.Resources.strPWModified, lc.Name)), true);
        }
      }
    }

    private static Image GetPWStateImage(LoggingContainer lc, RecordingFormats recFmt)
    {
      // The locked image needs a recording format of at least WinDarabV7 and a non-empty password;
      // a null container gives the unlocked image.
      if (recFmt >= RecordingFormats.WinDarabV7)
      {
        if (!string.IsNullOrEmpty(lc?.Password))
        {
          return App.Properties.CachedResources.FeatLocked;
        }
      }
      return App.Properties.CachedResources.FeatUnlocked;
    }

    #endregion Private methods
  }
}
