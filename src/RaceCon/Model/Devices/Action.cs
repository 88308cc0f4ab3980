using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using Crypt;
using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model.Devices
{
  /// <summary>
  /// Class providing action that calls another macro
  /// </summary>
  public sealed class ActionCall : MacroAction
  {
    private Macro mMacro;

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMACall; }
    }

    /// <summary>
    /// Gets the name of the linked macro.
    /// </summary>
    public override String ValueString
    {
      get
      {
        var linkedMacro = GetLinkedMacro();
        if (linkedMacro != null)
        {
          return linkedMacro.Name;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// The action has no value cell.
    /// </summary>
    [XmlIgnore]
    public override Channel ValueCell
    {
      get { return null; }
    }

    /// <summary>
    /// The action has no action cell.
    /// </summary>
    [XmlIgnore]
    public override Characteristic ActionCell
    {
      get { return null; }
    }

    /// <summary>
    /// Executes the linked macro
    /// </summary>
    /// <param name="cancelEvent">Event to cancel the execution.</param>
    /// <returns>Operation results</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      var macro = Macro;
      if (macro == null)
      {
        return MacroExecState.Fail(Resources.strMacroCallNoLink);
      }

      // The called macro runs with the same cancel event, so cancelling the outer macro also stops
      // the inner one. This always reports success, whatever the inner macro's result.
      MacroExecutionEngine.Instance.Execute(macro, cancelEvent);
      return MacroExecState.Success();
    }

    /// <summary>
    /// Gets or sets the macro that is called by this action.
    /// </summary>
    [XmlIgnore]
    public Macro Macro
    {
      // The linked macro is looked up lazily and cached. After that, the getter does not follow
      // later link changes made outside the setter.
      get { return mMacro ?? (mMacro = GetLinkedMacro()); }
      set
      {
        // The current link is removed before the new one is added, so the action always links to
        // at most one macro.
        var linkedMacro = GetLinkedMacro();
        if (linkedMacro != null)
        {
          BoxElement.mBox.removeLink(this, linkedMacro);
        }

        if (value != null)
        {
          BoxElement.mBox.addLink(new Link(Id, value.Id));
        }
        mMacro = value;

        // Observers are notified even when value is null, which clears the link.
        changedBoxElementValue(new BoxElement[] { this });
      }
    }

    /// <summary>
    /// Gets the name of the called macro.
    /// </summary>
    [Browsable(false)]
    [DefaultValue("")]
    public string MacroName
    {
      // This reads only the cached field and never resolves the link, so it stays empty until
      // Macro has been read or set.
      get
      {
        if (mMacro == null)
        {
          return string.Empty;
        }

        return mMacro.Name;
      }
    }

    /// <summary>
    /// Gets the channels that the actions of the called macro need to measure.
    /// </summary>
    /// <param name="usedSet">Set of already used actions.</param>
    /// <returns>The channels to measure.</returns>
    internal override IEnumerable<MeasChannelAndRate> GetChannelsToMeasure(HashSet<MacroAction> usedSet)
    {
      if (!usedSet.Add(this))
      {
        return Enumerable.Empty<MeasChannelAndRate>();
      }

      var macro = Macro;
      // Each nested action passes usedSet along. That set is what the actions use to avoid
      // measuring the same action twice and to avoid looping forever on macros that call each
      // other.
      IEnumerable<MeasChannelAndRate> channels = macro?.getDirectBoxElementList<MacroAction>()
        .SelectMany(x => x.GetChannelsToMeasure(usedSet));

      // With no linked macro the null-conditional gives null, which becomes an empty sequence.
      return channels ?? Enumerable.Empty<MeasChannelAndRate>();
    }

    /// <summary>
    /// Gets the macro linked to this action.
    /// </summary>
    /// <returns>The linked macro or null.</returns>
    private Macro GetLinkedMacro()
    {
      return this.getLinkedElement<Macro>();
    }
  }

  /// <summary>
  /// Class providing action thaht can save ECU data to dataset
  /// </summary>
  public sealed class ActionSaveDataset : MacroAction
  {
    private string mDatasetName = string.Empty;

    private string mDatasetCreator = string.Empty;

    private string mDatasetDescription = string.Empty;

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMASaveDataset; }
    }

    /// <summary>
    /// Gets the string that will be displayed in the ValueCell component.
    /// </summary>
    public override String ValueString
    {
      get { return mDatasetName; }
    }

    /// <summary>
    /// Creates and shows editor form and valuecell.
    /// </summary>
    /// <param name="parentMacro">Parent macro.</param>
    /// <param name="action">Parent action.</param>
    /// <param name="parentDevice">Device.</param>
    /// <returns>Operation result.</returns>
    public override DialogResult CreateAndShow(Macro parentMacro, MacroAction action, Device parentDevice)
    {
      var result = DialogResult.None;

      // The editor writes only to ActionSaveDataset instances. Any other action type returns
      // DialogResult.None without showing a dialog.
      if (!(action is ActionSaveDataset))
      {
        return result;
      }
      using (var editor = new CreateDatasetDlg(parentDevice, (ActionSaveDataset)action, Resources.macro_action))
      {
        // Name, creator and description are copied from the editor only on OK, so a cancelled
        // dialog leaves the action unchanged.
        result = editor.ShowDialog(TaskDialog.MainFormHandle);
        if (result == DialogResult.OK)
        {
          // cast and set dataset name
          var actionSaveDataset = action as ActionSaveDataset;

          actionSaveDataset.DatasetName = editor.DatasetName;
          actionSaveDataset.DatasetCreator = editor.DatasetCreator;
          actionSaveDataset.DatasetDescription = editor.DatasetDesc;
        }
      }

      return result;
    }

    /// <summary>
    /// Creates an dataset and adds it to an ecu.
    /// </summary>
    /// <param name="cancelEvent">Event to receive cancel event from menu or gui. (optional)</param>
    /// <returns>true if execution succeeded.</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      // get project to get datasmanager
      var project = BoxElement.mBox.ChildElements[0] as Vehicle;
      if (project == null)
      {
        return MacroExecState.Fail("Unable to get the project root.");
      }

      var manager = project.getDirectBoxElement<DatasetManager>();
      if (manager == null)
      {
        return MacroExecState.Fail("No datamanager instance available for the operation.");
      }

      var parent = Parent.getDevice();
      if (parent == null)
      {
        return MacroExecState.Fail("Unable to get the parent device.");
      }

      // A dataset is only created from device memory that reports valid data. Otherwise the error
      // is shown to the user, so the returned Fail message stays empty.
      if (parent.DeviceMemory.isDataValid())
      {
        // Create an Dataset from device
        manager.AddDataset(Dataset.FromDevice(parent, DateTime.Now.ToBinary(), mDatasetName, mDatasetDescription, mDatasetCreator));
      }
      else
      {
        ((Macro)Parent).showMessage(LogLevel.Error, String.Format(Resources.strActionErrorDataInvalid, parent.Name), this);
        return MacroExecState.Fail(string.Empty);
      }

      return MacroExecState.Success();
    }

    /// <summary>
    /// Gets or sets the name of the stored dataset
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String DatasetName
    {
      get { return mDatasetName; }
      set { SetValue(ref mDatasetName, value); }
    }

    /// <summary>
    /// Gets or sets the creator of the stored dataset
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String DatasetCreator
    {
      get { return mDatasetCreator; }
      set { SetValue(ref mDatasetCreator, value); }
    }

    /// <summary>
    /// Gets or sets the dataset description
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String DatasetDescription
    {
      get { return mDatasetDescription; }
      set { SetValue(ref mDatasetDescription, value); }
    }
  }

  /// <summary>
  /// Class providing action thaht can export a parameter file
  /// </summary>
  public sealed class ActionExportParFile : ActionSaveFileBase
  {
    private string mParameterDefinition;

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMAExportParFile; }
    }

    /// <summary>
    /// Gets or sets the name of the stored characteristic file
    /// </summary>
    [XmlAttribute]
    public string ParameterDefinition
    {
      get { return mParameterDefinition; }
      set { SetValue(ref mParameterDefinition, value); }
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    /// <param name="cancelEvent"></param>
    /// <returns>Operation results</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      CharFile parDefFile = null;
      var macro = Parent as Macro;

      // A definition that cannot be found, is not allowed, or cannot be read is only reported. The
      // export then goes on with parDefFile still null.
      if (!string.IsNullOrEmpty(mParameterDefinition))
      {
        if (!File.Exists(mParameterDefinition) || !LicenseVerifier.isAllowedDataFile(mParameterDefinition))
        {
          macro.showMessage(LogLevel.Error, String.Format(Resources.strActionErrorParDefinition, Path.GetFileName(mParameterDefinition)), this);
        }
        else if ((parDefFile = this.readParameterDefinition(mParameterDefinition)) == null)
        {
          macro.showMessage(LogLevel.Error, String.Format(Resources.strActionErrorParDefinition, Path.GetFileName(mParameterDefinition)), this);
        }
      }

      // create a new filename according to the pattern and options
      uint fileCount = RcSettings.Default.ActionSaveParFileCount;
      // createNewFileName returns null when the pattern is empty, and that case is reported below
      // as a pattern error.
      var fileName = ActionSaveFileBase.createNewFileName(mFileNamePattern, ref fileCount, mFileExtension, ActiveSheetName, ActionSaveFileBase.GetEPK(this));

      // pattern errors occur, if the creation of the filename failed.
      if (String.IsNullOrEmpty(fileName))
      {
        macro?.showMessage(LogLevel.Error, Resources.strActionErrorPattern, this);
        return MacroExecState.Fail(string.Empty);
      }
      string fullFileName = Path.Combine(mPathName, fileName);

      if (!LicenseVerifier.isAllowedDataFile(fullFileName))
      {
        String message = String.Format(Resources.strLicenseNotSupportsFileType, Path.GetExtension(fullFileName), Resources.strParameterFile, fullFileName);
        macro.showMessage(LogLevel.Error, message, this);
        return MacroExecState.Fail(string.Empty);
      }

      // The counter is saved before the directory is created and the file exists check is made. A
      // later failure or an existing file still leaves it advanced.
      RcSettings.Default.ActionSaveParFileCount = fileCount;

      // Generate path
      try
      {
        // CreateDirectory also creates any missing parent folders. An empty or invalid path throws
        // here and the exception message is shown to the user.
        if (!Directory.Exists(mPathName))
        {
          Directory.CreateDirectory(mPathName);
        }
      }
      catch (Exception ex)
      {
        macro?.showMessage(LogLevel.Error, ex.Message, this);
        return MacroExecState.Fail(string.Empty);
      }

      // save only, if force overwrite file is checked or file does not exist
      if (mForceToOverwriteFile || !File.Exists(fullFileName))
      {
        var deviceECU = this.getDevice() as Ecu;
        if (deviceECU == null)
        {
          return MacroExecState.Fail(Resources.strNoParent);
        }
        List<string> conversionErrorList;
        string exceptionMessage;
        // The export can fail, or it can succeed and still return an exception message or
        // conversion errors. Those two cases are handled separately below.
        if (false == deviceECU.onParameterExport(fullFileName, parDefFile, out conversionErrorList, out exceptionMessage))
        {
          string message = String.Format(Resources.strActionErrorSaving, fullFileName);
          if (!String.IsNullOrEmpty(exceptionMessage))
          {
            macro.showMessage(LogLevel.Error, message + Environment.NewLine + exceptionMessage, this);
          }
          else
          {
            macro.showMessage(LogLevel.Error, message, this);
          }
          return MacroExecState.Fail(string.Empty);
        }

        // When the export succeeded and also has an exception message, that message takes priority
        // and the conversion errors are not listed.
        if (!String.IsNullOrEmpty(exceptionMessage))
        {
          macro.showMessage(LogLevel.Error, String.Format(Resources.strActionErrorSaving, fullFileName) + Environment.NewLine + exceptionMessage, this);
        }
        else if (conversionErrorList.Count > 0)
        {
          showErrorList(string.Format(Resources.strActionErrorParHeader, "definition"), conversionErrorList);
        }

        // The success entry is logged even after the warnings above, because the file was written.
        MessageModel.AddLogMessage(LogLevel.Message, String.Format(Resources.strExportToFileSuccessful, fullFileName), Parent);
      }
      else
      {
        macro.showMessage(LogLevel.Error, String.Format(Resources.strActionErrorFileExists, fullFileName, Resources.strParameter), this);
        return MacroExecState.Fail(string.Empty);
      }

      // return success
      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Class providing action thaht can import parameter files
  /// </summary>
  public sealed class ActionImportParFile : MacroAction
  {
    private string mFileName;
    private bool mContinueIfNotFound;

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMAImportParFile; }
    }

    /// <summary>
    /// Get the name of the file to be imported
    /// </summary>
    public override string ValueString
    {
      get { return mFileName; }
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    /// <param name="cancelEvent"></param>
    /// <returns>Operation results</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      var deviceECU = this.getDevice() as Ecu;
      if (deviceECU == null)
      {
        return ShowError(Resources.strNoParent);
      }

      List<MacroExecState> errors = new List<MacroExecState>();

      // local function
      MacroExecState getResult()
      {
        // A single error is shown directly and several are shown as one list, so the user sees
        // each message once.
        if (errors.Count == 1)
        {
          this.ShowError(errors.First().Message);
        }
        else if (errors.Count > 1)
        {
          this.showErrorList(Resources.strMacroExecFailed, errors.Select(x => x.Message));
        }

        // With ContinueIfNotfound set, every collected error, not only a missing file, is shown
        // but the action still reports success.
        if ((0 != errors.Count) && !mContinueIfNotFound)
        {
          return MacroExecState.Fail(string.Empty);
        }
        else
        {
          return MacroExecState.Success();
        }
      };

      try
      {
        // if we have an absolute path
        if (File.Exists(mFileName))
        {
          var runResult = this.ImportParFile(mFileName, deviceECU);
          if (!runResult.IsSuccess)
          {
            errors.Add(runResult);
            return getResult();
          }
        }

        // if we have a relative path or a wildcard for the filename

        var directory = Path.GetDirectoryName(mFileName);
        var file = Path.GetFileName(mFileName);
        // GetFiles throws for a missing directory or an invalid mask. The catch below turns that
        // into an error message instead of letting the macro crash.
        var fileNames = Directory.GetFiles(directory, file);
        // GetFiles never returns null, so this check only catches the case where nothing matched.
        if (null != fileNames && fileNames.Length < 1)
        {
          errors.Add(MacroExecState.Fail(String.Format(Resources.strNoMatchingParameterFileFound, file)));
          return getResult();
        }

        // Cancel is checked once before the first import, so a cancel that is already pending
        // skips all imports.
        if (null != cancelEvent && cancelEvent.WaitOne(0))
        {
          return MacroExecState.Fail(string.Empty);
        }

        foreach (var fileName in fileNames)
        {
          // A failed file does not stop the loop. Errors are collected and reported together by
          // getResult.
          var runResult = this.ImportParFile(fileName, deviceECU);
          if (!runResult.IsSuccess)
          {
            errors.Add(runResult);
          }

          // The 1 ms wait is a cancel check between files. Files that were already imported stay
          // applied when the action stops.
          if (null != cancelEvent && cancelEvent.WaitOne(1))
          {
            // A cancelled import returns without calling getResult, so errors collected so far are
            // never shown.
            return MacroExecState.Fail(string.Empty);
          }

        }
      }
      catch (Exception e)
      {
        errors.Add(MacroExecState.Fail(e.Message));
      }

      return getResult();
    }

    /// <summary>
    /// Shows and then returns an error message.
    /// </summary>
    /// <param name="message">Error message</param>
    /// <returns>Fail state.</returns>
    private MacroExecState ShowError(string message)
    {
      (Parent as Macro)?.showMessage(LogLevel.Error, message, this);
      return MacroExecState.Fail(string.Empty);
    }

    /// <summary>
    /// Attempts to import an parameter file
    /// </summary>
    /// <param name="fileName">Filename to import from.</param>
    /// <param name="device">Device to import/modify.</param>
    /// <returns></returns>
    private MacroExecState ImportParFile(string fileName, Ecu device)
    {
      if (!LicenseVerifier.isAllowedDataFile(fileName))
      {
        return MacroExecState.Fail(String.Format(Resources.strLicenseNotSupportsFileType, Path.GetExtension(fileName), Resources.strParameterFile, fileName));
      }

      List<string> deviceResult;
      if (false == device.onParameterImport(fileName, out deviceResult))
      {
        return MacroExecState.Fail(String.Format(Resources.strActionErrorParImport, fileName));
      }

      // The device reports problems that were not fatal in deviceResult. Any entry makes this file
      // count as failed, with the entries joined one per line.
      if (deviceResult.Count > 0)
      {
        return MacroExecState.Fail(String.Join(Environment.NewLine, deviceResult));
      }

      return MacroExecState.Success();
    }

    /// <summary>
    /// Gets or sets the file path to the parameter file to import.
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public string FileName
    {
      get { return mFileName; }
      set { SetValue(ref mFileName, value); }
    }

    /// <summary>
    /// Gets or sets the flag if the failure to find the parameter file should be considered an error or not.
    /// </summary>
    [DefaultValue(false)]
    [XmlAttribute]
    public bool ContinueIfNotfound
    {
      get { return mContinueIfNotFound; }
      set { SetValue(ref mContinueIfNotFound, value); }
    }
  }

  /// <summary>
  /// Class providing action thaht can wait for a specific amount of time
  /// </summary>
  public sealed class ActionDelay : MacroAction
  {
    private int mDelayTime = 1000; // default timeout 

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMADelayTime; }
    }

    /// <summary>
    /// Gets the string that will be displayed in the ValueCell component.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public override String ValueString
    {
      get { return mDelayTime.ToString(); }
    }

    /// <summary>
    /// The action has no value cell.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public override Channel ValueCell
    {
      get { return null; }
    }

    /// <summary>
    /// The action has no action cell.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public override Characteristic ActionCell
    {
      get { return null; }
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    /// <param name="cancelEvent"></param>
    /// <returns>Operation results</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      // sleep for SleepTime ms
      RcLogger.Info(this, string.Format("Macro {0} is now sleeping for {1} ms.", Name, mDelayTime));
      // The wake-up time is an absolute tick value, so the total wait stays close to mDelayTime
      // however long each WaitOne(1) slice really takes. A zero or negative delay still runs the
      // loop body once, which means at least one 1 ms cancel check.
      long wakeupTime = (long)Kernel32Imports.GetTickCount64() + mDelayTime;
      do
      {
        // Waiting 1 ms on the event both paces the loop and checks for cancel, so a cancel stops
        // the delay within about a millisecond. With no event the loop spins on the tick count
        // until the deadline.
        if ((null != cancelEvent) && cancelEvent.WaitOne(1))
        {
          // A cancelled delay still reports success. Stopping the macro is left to whoever set the
          // event.
          break;
        }
      }
      while ((long)Kernel32Imports.GetTickCount64() < wakeupTime);

      return MacroExecState.Success();
    }

    /// <summary>
    /// Gets or sets the delay time for the TP
    /// </summary>
    [Browsable(false)]
    [DefaultValue(1000)]
    public int DelayTime
    {
      get { return mDelayTime; }
      set { SetValue(ref mDelayTime, value); }
    }
  }

  /// <summary>
  /// Class providing action that shows a message to the user
  /// </summary>
  public sealed class ActionMessage : MacroAction
  {
    private string mMessage = string.Empty;

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMAMessage; }
    }

    /// <summary>
    /// Gets the shortened message that will be displayed in the ValueCell component.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public override String ValueString
    {
      get
      {
        // The limit is 14 but 15 characters are kept. A 15-character message therefore comes back
        // in full with the dots added, and any message of 15 or more is cut to 15 plus dots.
        if (mMessage.Length > 14)
        {
          return mMessage.Substring(0, 15) + Resources.str3Dots;
        }

        return mMessage;
      }
    }

    /// <summary>
    /// Shows the message in the main window. Cancelling the message cancels the macro.
    /// </summary>
    /// <param name="cancelEvent">Event that is set when the user cancels.</param>
    /// <returns>Operation results</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      var state = MacroExecState.Success();
      var mainForm = Application.OpenForms["MainView"];
      if (mainForm != null)
      {
        DialogResult? result = null;
        // Invoke blocks until the dialog closes on the UI thread, so result is filled in before
        // the check below reads it.
        mainForm.Invoke(new MethodInvoker(() =>
        {
          result = MacroAction.ShowActionMessageToUser(mMessage, MessageBoxButtons.OKCancel);
        }));

        // Cancel does not fail this action. It sets the shared cancel event, which lets the
        // running macro stop at its next cancel check.
        if (result == DialogResult.Cancel)
        {
          cancelEvent?.Set();
        }
        else if (result != DialogResult.OK)
        {
          // Any result other than OK or Cancel counts as a failure, including the case where the
          // delegate never assigned result.
          state = MacroExecState.Fail("Unable to invoke the main window to display a message.");
        }
      }

      // With no open form named "MainView" the message is skipped and the action still succeeds.
      return state;
    }

    /// <summary>
    /// Gets or sets the message to show
    /// </summary>
    [Browsable(false)]
    [DefaultValue("")]
    public string Message
    {
      get { return mMessage; }
      set { SetValue(ref mMessage, value); }
    }
  }

  /// <summary>
  ///Class providing action thaht can copy the work page to the reference page
  /// </summary>
  public sealed class ActionCopyWp2Rp : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMACopyWp2Rp; }
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    /// <param name="cancelEvent"></param>
    /// <returns>Operation results</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      IDeviceSyncSupport tmpEcu = this.getDevice() as IDeviceSyncSupport;
      if (tmpEcu == null)
      {
        return MacroExecState.Fail(Resources.strNoParent);
      }

      // The page copy is refused until the device reports that its pages are synchronized.
      if (!tmpEcu.AllowCopyWP2RP)
      {
        return MacroExecState.Fail("Copying work page is not allowed as long as the device page is not synchronized.");
      }

      // The device's menu handler is called directly with no sender.
      tmpEcu.OnCopyWP2RP(null, EventArgs.Empty);

      return MacroExecState.Success();
    }
  }

  /// <summary>
  ///Class providing action thaht can copy the reference page to the work page
  /// </summary>
  public sealed class ActionCopyRp2Wp : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type
    /// </summary>
    [XmlIgnore]
    public override String Name
    {
      get { return Resources.strMACopyRp2Wp; }
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    /// <param name="cancelEvent"></param>
    /// <returns>Operation results</returns>
    [CoverageExclude]
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      IDeviceSyncSupport tmpEcu = this.getDevice() as IDeviceSyncSupport;
      if (tmpEcu == null)
      {
        return MacroExecState.Fail(Resources.strNoParent);
      }

      if (!tmpEcu.AllowCopyRP2WP)
      {
        return MacroExecState.Fail("Copying ref page is not allowed as long as the device page is not synchronized.");
      }

      tmpEcu.OnCopyRP2WP(null, EventArgs.Empty);

      return MacroExecState.Success();
    }
  }

  #region reset actions

  /// <summary>
  /// Action that resets the lap counter.
  /// </summary>
  public class ActionResetLapCounter : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strMAResetLapCtr; }
    }

    /// <summary>
    /// Resets the lap counter.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }

      if (!tmp.ResetLapCounter())
      {
        return MacroExecState.Fail(Resources.strLapCounterResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets the outing counter.
  /// </summary>
  public class ActionResetOutingCounter : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strMAResetOutCtr; }
    }

    /// <summary>
    /// Resets the outing counter.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }

      if (!tmp.ResetOutingCounter())
      {
        return MacroExecState.Fail(Resources.strOutingCounterResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets the lap distance.
  /// </summary>
  public class ActionResetLapDistance : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strLapDistReset; }
    }

    /// <summary>
    /// Resets the lap distance.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }

      if (!tmp.ResetLapDistance())
      {
        return MacroExecState.Fail(Resources.strLapDistResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets the best lap time.
  /// </summary>
  public class ActionResetBestLaptime : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strBestLaptimeReset; }
    }

    /// <summary>
    /// Resets the best lap time.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }

      if (!tmp.ResetBestLaptime())
      {
        return MacroExecState.Fail(Resources.strBestLaptimeResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets the fuelconsumption.
  /// </summary>
  public class ActionResetFuelConsumption : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strMAResetFuelCons; }
    }

    /// <summary>
    /// Resets the fuel consumption.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      FuelConsumption tmp = getParent<Vehicle>()?.getDirectBoxElement<FuelConsumption>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strFuelConsumptionNotFound);
      }

      if (!tmp.ResetFuelConsumption())
      {
        return MacroExecState.Fail(Resources.strFuelConsumptionResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets both the segment and best lap time.
  /// </summary>
  public class ActionResetSegAndBestLaptimes : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strSegmentAndBestLaptimesReset; }
    }

    /// <summary>
    /// Resets the segment and best lap times.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }

      if (!tmp.ResetSegmentAndBestLaptimes())
      {
        return MacroExecState.Fail(Resources.strSegmentAndBestLaptimesResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// Action that resets the total fuelconsumption.
  /// </summary>
  public class ActionResetTotalFuelConsumption : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strMAResetTotalFuelCons; }
    }

    /// <summary>
    /// Resets the total fuel consumption.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      FuelConsumption tmp = getParent<Vehicle>()?.getDirectBoxElement<FuelConsumption>();
      if (tmp == null)
      {
        return MacroExecState.Fail(Resources.strFuelConsumptionNotFound);
      }

      if (!tmp.ResetTotalFuelConsumption())
      {
        return MacroExecState.Fail(Resources.strFuelConsumptionResetFailed);
      }

      return MacroExecState.Success();
    }
  }

  /// <summary>
  /// This action executes the lap trigger manually.
  /// </summary>
  public class ActionExecuteManualTrigger : MacroAction
  {
    /// <summary>
    /// Gets whether the action supports a editor.
    /// </summary>
    public override bool HasEditor
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of the action type.
    /// </summary>
    [XmlIgnore]
    public override string Name
    {
      get { return Resources.strLapExecuteTriggerManually; }
    }

    /// <summary>
    /// Executes a vehicle laptrigger manually.
    /// </summary>
    /// <param name="cancelEvent">Not used.</param>
    /// <returns>Action result.</returns>
    internal override MacroExecState Run(ManualResetEvent cancelEvent)
    {
      LapTrigger tmp = getParent<Vehicle>()?.getDirectBoxElement<LapTrigger>();
      // A missing lap trigger fails the action, the same as in the reset actions.
      if (tmp != null)
      {
        if (!tmp.ExecuteLaptriggerManually())
        {
          return MacroExecState.Fail(Resources.strLapExecuteTriggerManuallyFailed);
        }

        return MacroExecState.Success();
      }
      else
      {
        return MacroExecState.Fail(Resources.strLapTriggerNotFound);
      }
    }
  }

  #endregion

  /// <summary>
  /// Parent class for save file actions
  /// </summary>
  public abstract class ActionSaveFileBase : MacroAction
  {
    /// <summary>
    /// Full path name to the directory
    /// </summary>
    private protected string mPathName;

    /// <summary>
    /// The template including patterns of the filename
    /// </summary>
    private protected string mFileNamePattern;

    /// <summary>
    /// The extension of the file, including the dot. (Example: ".par")
    /// </summary>
    private protected string mFileExtension;

    /// <summary>
    /// Flag to decide, whether a file that exists should be overwritten
    /// or not
    /// </summary>
    private protected bool mForceToOverwriteFile;

    /// <summary>
    /// Returns the filename of a storage file.
    /// </summary>
    /// <param name="pattern">The pattern of the filename with placeholders to be used.</param>
    /// <param name="fileCount">The current file counter to be used in the nex name. This parameter will be incremented.</param>
    /// <param name="ext">The file extension including the dot. (Example: ".par")</param>
    /// <param name="sheet">The name of the selected sheet.</param>
    /// <param name="epk">The name of the selected epk.</param>
    /// <returns>The name of the filename</returns>
    public static String createNewFileName(String pattern, ref uint fileCount, String ext, String sheet, String epk)
    {
      // generate the complete file name from it's pattern
      if (!string.IsNullOrEmpty(pattern))
      {
        var trText = ((Box)BoxElement.mBox).ProjectName;
        return PatternGenerator.createFilenameFromPattern(pattern, ref fileCount, ext, trText, sheet, epk);
      }

      // return null, if the filename pattern is empty
      return null;
    }

    /// <summary>
    /// Gets the string that will be displayed in the ValueCell component.
    /// </summary>
    public override String ValueString
    {
      get { return mFileNamePattern; }
    }

    /// <summary>
    /// Gets or sets the pattern of the filename
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String FileNamePattern
    {
      get { return mFileNamePattern; }
      set { SetValue(ref mFileNamePattern, value); }
    }

    /// <summary>
    /// Gets or sets the path name of the generated filename
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String PathName
    {
      get { return mPathName; }
      set { SetValue(ref mPathName, value); }
    }

    /// <summary>
    /// Gets or sets the extension of the generated filename
    /// </summary>
    [DefaultValue("")]
    [XmlAttribute]
    public String FileExtension
    {
      get { return mFileExtension; }
      set { SetValue(ref mFileExtension, value); }
    }

    /// <summary>
    /// Gets or sets the flag, whether a existing file should be overwritten or not.
    /// If this flag will be set, no error message will appear, if an file will be overwritten.
    /// </summary>
    [DefaultValue(false)]
    [XmlAttribute]
    public Boolean ForceToOverwriteFile
    {
      get { return mForceToOverwriteFile; }
      set { SetValue(ref mForceToOverwriteFile, value); }
    }

    /// <summary>
    /// Gets or sets the name of the active sheet.
    /// </summary>
    [XmlIgnore]
    public String ActiveSheetName { get; set; }

    /// <summary>
    /// Gets the epk of the device.
    /// </summary>
    /// <param name="element">An element of the ecu</param>
    /// <returns>The epk</returns>
    public static String GetEPK(BoxElement element)
    {
      var deviceECU = element.getParent<Ecu>();
      var epk = deviceECU?.EPK;
      // When the EPK is missing or empty, the name derived from the A2L file is used instead.
      // Without either of them the result is an empty string.
      if (epk == null || String.IsNullOrEmpty(epk))
      {
        var fileName = deviceECU?.A2LFile;
        if (fileName == null)
        {
          return String.Empty;
        }

        return deviceECU.GetUserA2LFilename(fileName);
      }
      else
      {
        return epk;
      }
    }

    /// <summary>
    /// Attempts to load a parameter definition file to check characteristics
    /// for text conversion.
    /// </summary>
    /// <param name="fileName">Name of the file</param>
    /// <returns>CharFile with parameter definition or null if not loaded.</returns>
    private protected CharFile readParameterDefinition(string fileName)
    {
      // Encrypted definition files are not read and are treated as not loaded. The caller then
      // exports without a definition.
      if (Cryptographer.IsEncrypted(fileName))
      {
        return null;
      }

      return CharFile.deserialize(fileName);
    }
  }
}
