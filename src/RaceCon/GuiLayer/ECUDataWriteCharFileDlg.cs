/*
 * Writes the values of a parsed characteristic file into an ECU's working page and shows progress
 * while doing so. The constructor stores the inputs and, if the ECU is on its reference page,
 * switches it to the work page. It then starts a background worker, unless the run comes from a
 * macro; in that case the caller invokes downloadSync, which runs the same work routine on its own
 * thread and returns the collected warnings. The work routine matches each file value to an ECU
 * characteristic or A2L axis-points entry, checks type and writability, and sets physical values.
 * Closing waits for the worker, then restores the reference page if this dialog left it.
 */
namespace RaceCon.GuiLayer
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using App.Properties;
  using RaceCon.Common;
  using RaceCon.A2L;
  using static RaceCon.FileWriter.CharFile;
  using RaceCon.Model;
  using RaceCon.Model.Devices;
  using RaceCon.Model.Signals;
  using static RaceCon.Model.Signals.Characteristic;
  using GardeVik;
  using RaceCon.FunctionLayer.BoxModel;
  using CharFileValueType = RaceCon.FileWriter.CharFile.ValueType;
  using A2LAxisPts = RaceCon.A2L.A2LAxisPts;

  internal sealed class ECUDataWriteCharFileDlg : DialogForm
  {
    private readonly Ecu mEcu;
    /// <summary>
    /// Replaced by an empty array when the switch to the work page fails, so the work loop then
    /// writes nothing.
    /// </summary>
    private readonly IEnumerable<BaseValue> characteristics;
    /// <summary>
    /// Looked up by value name only when no ECU characteristic of that name exists.
    /// </summary>
    private readonly IDictionary<string, A2LAxisPts> mA2LAxisPtsDict;
    /// <summary>
    /// Counts both characteristics and axis points that were set; skipped values are not counted.
    /// </summary>
    private int mValuesWritten;
    /// <summary>
    /// Filled by reportWarning only in macro mode and handed out by downloadSync.
    /// </summary>
    private readonly List<string> mMessages = new List<string>();
    private readonly bool mExecutionFromMacro;
    /// <summary>
    /// Set only when the constructor itself switched pages, so OnClosing switches back only in that
    /// case.
    /// </summary>
    private readonly bool mSwitchedToWorkpage;
    private IContainer components;
    private ProgressBar pgDownload;
    private Label lblCharacteristicCount;
    private BackgroundWorker bgwDownload;

    private ECUDataWriteCharFileDlg()
    {
      this.InitializeComponent();
    }

    internal ECUDataWriteCharFileDlg(
      Ecu ecu,
      IDictionary<string, A2LAxisPts> a2lAxisPtsDict,
      string fileName,
      IEnumerable<BaseValue> characteristics,
      bool executionFromMacro)
      : this()
    {
      this.characteristics = characteristics;
      this.mEcu = ecu;
      this.mA2LAxisPtsDict = a2lAxisPtsDict;
      this.mExecutionFromMacro = executionFromMacro;
      this.Text = string.Format(Resources.strWriteFileToECU, ecu.Name);
      this.HeaderImage = ecu.getImageSmall3D();
      this.HeaderText = string.Format(Resources.strWriteFileToECUHdr, Path.GetFileName(fileName), ecu.Name);
      // Values are written through the work page, so a reference-page ECU must be switched first.
      if (this.mEcu.ActivePage == DevicePage.Reference)
      {
        if (this.mEcu.SwitchToWorkPage().IsSuccess)
          this.mSwitchedToWorkpage = true;
        else
          this.characteristics = Array.Empty<BaseValue>();
      }
      // Macro mode starts no worker; the caller must call downloadSync instead.
      if (executionFromMacro)
        return;
      this.bgwDownload.RunWorkerAsync();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      // While the worker runs, closing is vetoed and cancellation requested; RunWorkerCompleted
      // calls Close again, and that call gets through.
      if (this.bgwDownload.IsBusy)
      {
        if (!this.bgwDownload.CancellationPending)
          this.bgwDownload.CancelAsync();
        e.Cancel = true;
        return;
      }
      if (!this.mSwitchedToWorkpage)
        return;
      this.mEcu.SwitchToRefPage();
    }

    public int ValuesWritten => this.mValuesWritten;

    public string CharacteristicsUpdated { get; private set; }

    public string AxisPointsUpdated { get; private set; }

    /// <summary>
    /// download routine used from RC Scrpting
    /// </summary>
    internal void downloadSync(out List<string> messages)
    {
      // Runs the work routine directly with null event args, which it never reads; progress is
      // reported only while the form is visible.
      this.bgwDownload_DoWork(this, null);
      messages = this.mMessages;
    }

    /// <summary>
    /// Every warning is logged, and in macro mode it is also kept for the caller.
    /// </summary>
    private void reportWarning(string message)
    {
      if (this.mExecutionFromMacro)
        this.mMessages.Add(message);
      MessageModel.AddLogMessage(LogLevel.Warning, message, this.mEcu, false);
    }

    private void bgwDownload_DoWork(object sender, DoWorkEventArgs e)
    {
      // Example: with 12 values, the report before the fourth value (index 3) is 3 * 100 / 12 = 25
      // percent. With zero values the loop never divides.
      int count = this.characteristics.Count<BaseValue>();
      int index = 0;
      StringBuilder characteristicsUpdated = new StringBuilder();
      StringBuilder axisPointsUpdated = new StringBuilder();
      try
      {
        foreach (BaseValue value in this.characteristics)
        {
          if (this.bgwDownload.CancellationPending)
            return;
          if (this.Visible)
            this.bgwDownload.ReportProgress((int) ((double) index * 100.0 / (double) count), index);
          ++index;
          // A value with no recorded error but an invalid value is treated as InvalidValue.
          Ecu.CharValueState state = value.FirstErrorState;
          if (state == Ecu.CharValueState.Valid && !value.IsValueValid)
            state = Ecu.CharValueState.InvalidValue;
          // States numerically above 5 are skipped, except ValueNotFound, which still goes on to
          // the lookup below.
          if ((int) state > 5 && state != Ecu.CharValueState.ValueNotFound)
          {
            this.reportWarning(string.Format(Resources.strImportCharSkippedValue, value.Name, EnumDesc.GetDescription(state)));
            continue;
          }
          CharacteristicECUBase characteristic = this.mEcu.ChildElements.find<CharacteristicECUBase>(value.Name, true);
          if (characteristic == null)
          {
            // No characteristic matches, so the name may refer to standalone axis points instead.
            A2LAxisPts axisPts;
            if (this.mA2LAxisPtsDict.TryGetValue(value.Name, out axisPts))
            {
              if (value.Type != CharFileValueType.AxisPts)
              {
                this.reportWarning(string.Format(Resources.strTypeDoesntFitMsg, value.Name));
              }
              else if (axisPts.Readonly)
              {
                // Unlike reportWarning, this goes only to the log, so macro callers do not receive
                // it.
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strErrorValueReadonlyMsg, value.Name), this.mEcu, false);
              }
              else
              {
                CharAxisPts axisPtsValue = value as CharAxisPts;
                // The X axis is converted with the axis points' own compu method and set on a new
                // work-page AxisValue; this branch makes no write2ECU call.
                AxisValue axisValue = new AxisValue(this.mEcu, axisPts, DevicePage.WorkPage);
                axisValue.setValues(CharacteristicValue.convertToDouble(axisPts.RefCompuMethod, axisPtsValue.XAxis), ValueObjectFormat.Physical);
                axisPointsUpdated.AppendLine("  • " + value.Name);
                ++this.mValuesWritten;
              }
            }
            else if (state == Ecu.CharValueState.ValueNotFound)
            {
              this.reportWarning(string.Format(Resources.strImportCharSkippedValue, value.Name, EnumDesc.GetDescription(state)));
            }
            continue;
          }
          // Any file type not listed below leaves typeMatches false and is reported as a type
          // mismatch. ValueBlock accepts both VAL_BLK and ASCII targets.
          bool typeMatches = false;
          switch (value.Type)
          {
            case CharFileValueType.Value:
              typeMatches = characteristic.Type == A2LCharacteristicType.VALUE;
              break;
            case CharFileValueType.ValueBlock:
              typeMatches = characteristic.Type == A2LCharacteristicType.VAL_BLK || characteristic.Type == A2LCharacteristicType.ASCII;
              break;
            case CharFileValueType.String:
              typeMatches = characteristic.Type == A2LCharacteristicType.ASCII;
              break;
            case CharFileValueType.Curve:
              typeMatches = characteristic.Type == A2LCharacteristicType.CURVE;
              break;
            case CharFileValueType.Map:
              typeMatches = characteristic.Type == A2LCharacteristicType.MAP;
              break;
          }
          if (!typeMatches)
          {
            this.reportWarning(string.Format(Resources.strTypeDoesntFitMsg, value.Name));
            continue;
          }
          if (characteristic.isReadOnly())
          {
            this.reportWarning(string.Format(Resources.strErrorValueReadonlyMsg, value.Name));
            continue;
          }
          // Block, curve and map values are converted to doubles with this compu method; single
          // values and strings are passed unconverted.
          A2LCompuMethod compuMethod = characteristic.getA2LCompuMethod();
          switch (value.Type)
          {
            case CharFileValueType.Value:
              CharValue charValue = value as CharValue;
              characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, charValue.Value, false);
              break;
            case CharFileValueType.String:
              CharString charString = value as CharString;
              characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, charString.Value, false);
              break;
            case CharFileValueType.ValueBlock:
              CharValueBlock valueBlock = value as CharValueBlock;
              characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, CharacteristicValue.convertToDouble(compuMethod, valueBlock.Values), false);
              break;
            case CharFileValueType.Curve:
              CharCurve curve = value as CharCurve;
              characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, CharacteristicValue.convertToDouble(compuMethod, curve.Values), false);
              // Each axis is converted with the compu method of its own axis description, and the
              // file's axis length is passed as the point count.
              A2LAxisDescription curveXAxis = characteristic.getA2LAxisDescription(0);
              characteristic.ValueWP.setAxisPtsValue(ValueObjectFormat.Physical, ValueRequestType.XAxis, CharacteristicValue.convertToDouble(curveXAxis.RefCompuMethod, curve.XAxis), curve.XAxis.Length);
              break;
            case CharFileValueType.Map:
              CharMap map = value as CharMap;
              characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, CharacteristicValue.convertToDouble(compuMethod, map.Values), false);
              // Axis descriptions 0 and 1 supply the X and Y axes of a map.
              A2LAxisDescription mapXAxis = characteristic.getA2LAxisDescription(0);
              A2LAxisDescription mapYAxis = characteristic.getA2LAxisDescription(1);
              characteristic.ValueWP.setAxisPtsValue(ValueObjectFormat.Physical, ValueRequestType.XAxis, CharacteristicValue.convertToDouble(mapXAxis.RefCompuMethod, map.XAxis), map.XAxis.Length);
              characteristic.ValueWP.setAxisPtsValue(ValueObjectFormat.Physical, ValueRequestType.YAxis, CharacteristicValue.convertToDouble(mapYAxis.RefCompuMethod, map.YAxis), map.YAxis.Length);
              break;
            default:
              this.reportWarning(string.Format(Resources.strTypeDoesntFitMsg, value.Name));
              continue;
          }
          // The value is counted once it is set in the work page; it is sent to the ECU only when
          // the ECU is set to write at import and is connected.
          characteristicsUpdated.AppendLine(string.Format("  • {0}", characteristic));
          ++this.mValuesWritten;
          if (this.mEcu.WriteCharacteristicsToECUAtParFileImport() && this.mEcu.ConnectionState == ConnectionState.Connected)
            characteristic.write2ECU(null);
        }
      }
      catch (Exception ex)
      {
        MessageModel.AddLogMessage(LogLevel.Error, Resources.strWriteCharErrorMsg, this.mEcu, false);
        RcLogger.Error(this, Resources.strWriteCharErrorMsg, ex);
      }
      finally
      {
        // Runs also after a cancellation return, so the summaries list everything handled up to
        // that point.
        this.CharacteristicsUpdated = characteristicsUpdated.ToString();
        this.AxisPointsUpdated = axisPointsUpdated.ToString();
        if (this.Visible)
          this.bgwDownload.ReportProgress(100, count);
      }
    }

    private void bgwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (this.bgwDownload.CancellationPending)
        return;
      // The label shows values written, not values visited, so skipped entries make it lag the
      // bar. For example, it may read "3 of 10" at 50 percent.
      this.lblCharacteristicCount.Text = string.Format("{0} of {1}", this.mValuesWritten, this.characteristics.Count<BaseValue>());
      this.pgDownload.Value = e.ProgressPercentage;
    }

    /// <summary>
    /// By the time this runs the worker is no longer busy, so OnClosing lets the form close and
    /// restores the page.
    /// </summary>
    private void bgwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) => this.Close();

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The worker is configured to report progress and accept cancellation, and its three events
    /// are wired to the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
      this.pgDownload = new ProgressBar();
      this.lblCharacteristicCount = new Label();
      this.bgwDownload = new BackgroundWorker();
      Label label1 = new Label();
      this.SuspendLayout();
      label1.AutoSize = true;
      label1.Location = new Point(10, 78);
      label1.Name = "label1";
      label1.Size = new Size(109, 13);
      label1.TabIndex = 258;
      label1.Text = "Writing characteristic:";
      this.pgDownload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.pgDownload.Location = new Point(13, 94);
      this.pgDownload.Name = "pgDownload";
      this.pgDownload.Size = new Size(502, 23);
      this.pgDownload.TabIndex = 257;
      this.lblCharacteristicCount.AutoSize = true;
      this.lblCharacteristicCount.Location = new Point(125, 78);
      this.lblCharacteristicCount.Name = "lblCharacteristicCount";
      this.lblCharacteristicCount.Size = new Size(109, 13);
      this.lblCharacteristicCount.TabIndex = 259;
      this.lblCharacteristicCount.Text = "lblCharacteristicCount";
      this.bgwDownload.WorkerReportsProgress = true;
      this.bgwDownload.WorkerSupportsCancellation = true;
      this.bgwDownload.DoWork += new DoWorkEventHandler(this.bgwDownload_DoWork);
      this.bgwDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgwDownload_RunWorkerCompleted);
      this.bgwDownload.ProgressChanged += new ProgressChangedEventHandler(this.bgwDownload_ProgressChanged);
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.Buttons = DialogForm.ButtonsType.Close;
      this.ClientSize = new Size(525, 197);
      this.Controls.Add(this.lblCharacteristicCount);
      this.Controls.Add(label1);
      this.Controls.Add(this.pgDownload);
      this.DescriptionText = "Please wait while characteristics are being sent.";
      this.MinimumSize = new Size(533, 231);
      this.Name = nameof (ECUDataWriteCharFileDlg);
      this.Controls.SetChildIndex(this.pgDownload, 0);
      this.Controls.SetChildIndex(label1, 0);
      this.Controls.SetChildIndex(this.lblCharacteristicCount, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
