/*
 * Hosts an A2L handler control in a maximized form for merging or comparing datasets, and carries
 * that control's display and compare options to and from stored settings. The public constructor
 * runs the designer setup, docks the handler, hooks its hover event and copies stored options into
 * the handler's Settings. Only after that does it add the handler to the form and give it focus.
 * While the form is open, each hover raised by the handler is turned into a multi-line description
 * of the hovered characteristic, function or group. On closing, the hook is removed, the handler
 * is notified, the current options are written back, and every dirty dataset in the list is closed
 * through the handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
  /// <summary>
  /// Its only designer control is an off-screen cancel button; the A2L handler passed in is added
  /// at run time and fills the client area.
  /// </summary>
  internal sealed class CompareDatasetDlg : Form
  {
    /// <summary>
    /// Passed in by the caller; it is docked, configured and hooked here, and its Settings are read
    /// back when the form closes.
    /// </summary>
    private readonly A2LHandler mA2lHandler;
    /// <summary>
    /// The caller's list of datasets; on closing, the entries flagged Dirty are handed to the
    /// handler's CloseDataSet.
    /// </summary>
    private readonly List<XDataSet> mXDataSets;
    private readonly int filterCount;
    private readonly string allowedDataFileFilter;
    /// <summary>
    /// Designer container, disposed in Dispose when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Joins the non-empty texts of an annotation collection, each as a tab-indented line, and
    /// reports whether anything was collected. For texts "a", "" and "b" the output is "\ta\n\tb\n"
    /// and the result is true. An empty collection, or one whose texts are all null or empty, gives
    /// an empty string and false.
    /// </summary>
    private static bool GetAnnotations(Collection<Annotation> annotations, out string annotation)
    {
      annotation = string.Empty;
      if (annotations.Count > 0)
      {
        foreach (Annotation anno in annotations)
        {
          if (!string.IsNullOrEmpty(anno.Text))
          {
            annotation += "\t" + anno.Text + "\n";
          }
        }
        // Testing the built string rather than the count means a collection holding only blank
        // annotations still returns false.
        if (!string.IsNullOrEmpty(annotation))
        {
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Chains to the private constructor so the designer controls exist before the handler is wired
    /// in. Settings are loaded before the control is added to Controls, and Select gives the
    /// handler keyboard focus once it belongs to the form.
    /// </summary>
    public CompareDatasetDlg(A2LHandler handler, List<XDataSet> xDataSets, int filterCnt, string dataFilter)
        : this()
    {
      mA2lHandler = handler;
      mXDataSets = xDataSets;
      mA2lHandler.Dock = DockStyle.Fill;

      // Removed again in OnFormClosing; the add and remove must stay paired, or a handler that
      // outlives the form would keep invoking this form's callback.
      mA2lHandler.HoverCharacteristic += mA2lHandler_HoverCharacteristic;

      this.filterCount = filterCnt;
      this.allowedDataFileFilter = dataFilter;

      loadA2lHandlerSettings();
      Controls.Add(mA2lHandler);
      mA2lHandler.Select();

    }
    /// <summary>
    /// Runs InitializeComponent; the public constructor chains to it.
    /// </summary>
    private CompareDatasetDlg()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Runs the base handling first, then detaches the hover callback, notifies the handler, saves
    /// its options and closes each dataset whose Dirty flag is set.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      mA2lHandler.HoverCharacteristic -= mA2lHandler_HoverCharacteristic;
      mA2lHandler.ParentForm_Closing();
      saveA2lHandlerSettings();

      // Where is lazy, so the Dirty filter is evaluated while the loop below runs, after the
      // settings have already been saved.
      var datasetsToClose = mXDataSets.Where(x => x.Dirty);

      foreach (var dataset in datasetsToClose)
      {
        mA2lHandler.CloseDataSet(dataset);
      }
    }

    /// <summary>
    /// Copies each stored option onto the handler's Settings. InEvents is true for the whole copy
    /// and is reset to false at the end, so new assignments belong between those two lines.
    /// </summary>
    private void loadA2lHandlerSettings()
    {
      mA2lHandler.InEvents = true;
      mA2lHandler.Settings.CopyWithAxes = RcSettings.Default.NORREFENCopyWithAxes;
      mA2lHandler.Settings.ShowToolBar = RcSettings.Default.NORREFENShowToolBar;
      mA2lHandler.Settings.ShowNavigation = RcSettings.Default.NORREFENShowNavigation;
      mA2lHandler.Settings.ShowFooter = RcSettings.Default.NORREFENShowFooter;
      mA2lHandler.Settings.CustomFormattedValueDecimalPlaces = RcSettings.Default.NORREFENCustomFormattedValueDecimalPlaces;
      mA2lHandler.Settings.ShowColumnValue = RcSettings.Default.NORREFENShowColumnValue;
      mA2lHandler.Settings.ShowColumnFormat = RcSettings.Default.NORREFENShowColumnFormat;
      mA2lHandler.Settings.ShowColumnType = RcSettings.Default.NORREFENShowColumnType;
      mA2lHandler.Settings.ShowColumnAddress = RcSettings.Default.NORREFENShowColumnAddress;
      mA2lHandler.Settings.ShowColumnConversion = RcSettings.Default.NORREFENShowColumnConversion;
      mA2lHandler.Settings.ShowColumnReadOnly = RcSettings.Default.NORREFENShowColumnReadOnly;
      mA2lHandler.Settings.ShowColumnUnit = RcSettings.Default.NORREFENShowColumnUnit;
      mA2lHandler.Settings.ShowColumnMaxDiff = RcSettings.Default.NORREFENShowColumnMaxDiff;
      mA2lHandler.Settings.ShowColumnUpperLimit = RcSettings.Default.NORREFENShowColumnUpperLimit;
      mA2lHandler.Settings.ShowColumnLowerLimit = RcSettings.Default.NORREFENShowColumnLowerLimit;
      mA2lHandler.Settings.ColorOfMissing = RcSettings.Default.NORREFENColorOfMissing;
      mA2lHandler.Settings.ColorOfDifferences = RcSettings.Default.NORREFENColorOfDifferences;
      mA2lHandler.Settings.ColorOfAdded = RcSettings.Default.NORREFENColorOfAdded;
      mA2lHandler.Settings.ShowMonitor = RcSettings.Default.NORREFENShowMonitor;
      mA2lHandler.Settings.ShowDetails = RcSettings.Default.NORREFENShowDetails;
      mA2lHandler.Settings.ShowPathAsColumn = RcSettings.Default.NORREFENShowPathAsColumn;
      // The stored flag has the opposite sense: an always-show value of true becomes
      // BindTooltipToShortCut false.
      mA2lHandler.Settings.BindTooltipToShortCut = !global::Common.Properties.Settings.Default.AppShowChannelTooltipsAlways;
      // Compare base and copy option are stored as numbers and cast back to their enums here.
      // saveA2lHandlerSettings narrows them to byte, so their enum values must fit in a byte.
      mA2lHandler.Settings.CompareValueBase = (CompareValue)global::Common.Properties.Settings.Default.NORREFENCompareValueBase;
      mA2lHandler.Settings.CompareFormat = RcSettings.Default.NORREFENCompareFormat;
      mA2lHandler.Settings.CompareUnit = RcSettings.Default.NORREFENCompareUnit;
      mA2lHandler.Settings.CompareType = RcSettings.Default.NORREFENCompareType;
      mA2lHandler.Settings.CompareMatrixDim = RcSettings.Default.NORREFENCompareMatrixDim;
      mA2lHandler.Settings.CompareNumber = RcSettings.Default.NORREFENCompareNumber;
      mA2lHandler.Settings.CompareInputQuantity = RcSettings.Default.NORREFENCompareInputQuantity;
      mA2lHandler.Settings.CopyOption = (NORREFEN.A2L.CopyModes)global::Common.Properties.Settings.Default.NORREFENCopyOption;
      mA2lHandler.InEvents = false;
    }

    /// <summary>
    /// Mirrors loadA2lHandlerSettings by writing the handler's current Settings back to RcSettings
    /// one field at a time. A new option must be added to both methods to make the round trip.
    /// </summary>
    private void saveA2lHandlerSettings()
    {
      RcSettings.Default.NORREFENCopyWithAxes = mA2lHandler.Settings.CopyWithAxes;
      RcSettings.Default.NORREFENShowToolBar = mA2lHandler.Settings.ShowToolBar;
      RcSettings.Default.NORREFENShowNavigation = mA2lHandler.Settings.ShowNavigation;
      RcSettings.Default.NORREFENShowFooter = mA2lHandler.Settings.ShowFooter;
      RcSettings.Default.NORREFENCustomFormattedValueDecimalPlaces = mA2lHandler.Settings.CustomFormattedValueDecimalPlaces;
      RcSettings.Default.NORREFENShowColumnValue = mA2lHandler.Settings.ShowColumnValue;
      RcSettings.Default.NORREFENShowColumnFormat = mA2lHandler.Settings.ShowColumnFormat;
      RcSettings.Default.NORREFENShowColumnType = mA2lHandler.Settings.ShowColumnType;
      RcSettings.Default.NORREFENShowColumnAddress = mA2lHandler.Settings.ShowColumnAddress;
      RcSettings.Default.NORREFENShowColumnConversion = mA2lHandler.Settings.ShowColumnConversion;
      RcSettings.Default.NORREFENShowColumnReadOnly = mA2lHandler.Settings.ShowColumnReadOnly;
      RcSettings.Default.NORREFENShowColumnUnit = mA2lHandler.Settings.ShowColumnUnit;
      RcSettings.Default.NORREFENShowColumnMaxDiff = mA2lHandler.Settings.ShowColumnMaxDiff;
      RcSettings.Default.NORREFENShowColumnUpperLimit = mA2lHandler.Settings.ShowColumnUpperLimit;
      RcSettings.Default.NORREFENShowColumnLowerLimit = mA2lHandler.Settings.ShowColumnLowerLimit;
      RcSettings.Default.NORREFENColorOfMissing = mA2lHandler.Settings.ColorOfMissing;
      RcSettings.Default.NORREFENColorOfDifferences = mA2lHandler.Settings.ColorOfDifferences;
      RcSettings.Default.NORREFENColorOfAdded = mA2lHandler.Settings.ColorOfAdded;
      RcSettings.Default.NORREFENShowMonitor = mA2lHandler.Settings.ShowMonitor;
      RcSettings.Default.NORREFENShowDetails = mA2lHandler.Settings.ShowDetails;
      RcSettings.Default.NORREFENShowPathAsColumn = mA2lHandler.Settings.ShowPathAsColumn;
      RcSettings.Default.AppShowChannelTooltipsAlways = !mA2lHandler.Settings.BindTooltipToShortCut;
      RcSettings.Default.NORREFENCompareValueBase = (byte)mA2lHandler.Settings.CompareValueBase;
      RcSettings.Default.NORREFENCompareFormat = mA2lHandler.Settings.CompareFormat;
      RcSettings.Default.NORREFENCompareUnit = mA2lHandler.Settings.CompareUnit;
      RcSettings.Default.NORREFENCompareType = mA2lHandler.Settings.CompareType;
      RcSettings.Default.NORREFENCompareMatrixDim = mA2lHandler.Settings.CompareMatrixDim;
      RcSettings.Default.NORREFENCompareNumber = mA2lHandler.Settings.CompareNumber;
      RcSettings.Default.NORREFENCompareInputQuantity = mA2lHandler.Settings.CompareInputQuantity;
      RcSettings.Default.NORREFENCopyOption = (byte)mA2lHandler.Settings.CopyOption;
    }

    #region NorrefenHandler Callbacks
    /// <summary>
    /// Builds the description of the hovered item in a StringBuilder. The flags are checked in the
    /// order characteristic, function, group, so only the first true one is described. In each
    /// branch the hovered object is obtained with an as-cast to the matching type.
    /// </summary>
    private void mA2lHandler_HoverCharacteristic(object sender, HoverCharacteristicEventArgs e)
    {
      StringBuilder tooltipBuilder = new StringBuilder();
      if (e.IsCharacteristic)
      {
        var tempChar = e.HoveredObject as Characteristic;

        // A2L Description
        if (!string.IsNullOrEmpty(tempChar.Description))
        {
          tooltipBuilder.AppendFormat("{0}\n\n", tempChar.Description);
        }

        // ReadOnly
        if (tempChar.ReadOnly)
        {
          tooltipBuilder.AppendFormat("Readonly!\n");
        }

        // Characteristic type
        tooltipBuilder.AppendFormat("Type:\t\t{0}\n", EnumDesc.GetDescription(tempChar.CharacteristicType));

        CompuMethod calculation = tempChar.GetConversion();
        RecordLayout recordLayout = tempChar.GetDeposit();

        // showValueInfo stays true for curves, maps, values and value blocks. Any other type,
        // ASCII included, falls to default and skips the quantisation, limits, step size and
        // CompuMethod lines.
        bool showValueInfo = true;
        switch (tempChar.CharacteristicType)
        {
          case CharacteristicTypes.Curve:
          case CharacteristicTypes.Map:
            var xAxis = tempChar.XAxisDescription;
            string inputQuantity;
            // Axis sections are optional: a missing X or Y description simply leaves out its
            // lines.
            if (xAxis != null)
            {
              tooltipBuilder.AppendFormat("\nX-Axis type:\t{0}\n", EnumDesc.GetDescription(xAxis.Attribute));
              tooltipBuilder.AppendFormat("X-Axis size:\t{0}\n", xAxis.MaximumAxisPoints);
              tooltipBuilder.AppendFormat("X-Axis method:\t{0}\n", xAxis.Conversion);
              inputQuantity = xAxis.InputQuantity;
              // The literal NO_INPUT_QUANTITY is treated like an empty input quantity, so no
              // channel line is written for it.
              if (!string.IsNullOrEmpty(inputQuantity) && inputQuantity != "NO_INPUT_QUANTITY")
              {
                tooltipBuilder.Append("X-Axis channel:\t" + inputQuantity + "\n");
              }
            }
            // Maps share the curve case and add a Y-axis block; curves stop after the X axis.
            if (tempChar.CharacteristicType == CharacteristicTypes.Map)
            {
              var yAxis = tempChar.YAxisDescription;
              if (yAxis != null)
              {
                tooltipBuilder.AppendFormat("\nY-Axis type:\t{0}\n", EnumDesc.GetDescription(yAxis.Attribute));
                tooltipBuilder.AppendFormat("Y-Axis size:\t{0}\n", yAxis.MaximumAxisPoints);
                tooltipBuilder.AppendFormat("Y-Axis method:\t{0}\n", yAxis.Conversion);
                inputQuantity = yAxis.InputQuantity;
                if (!string.IsNullOrEmpty(inputQuantity) && inputQuantity != "NO_INPUT_QUANTITY")
                {
                  tooltipBuilder.Append("Y-Axis channel:\t" + inputQuantity + "\n");
                }
              }
            }
            tooltipBuilder.Append('\n');
            break;

          case CharacteristicTypes.Value:
          case CharacteristicTypes.ValueBlock:
            break;

          default:
            showValueInfo = false;
            break;
        }
        if (showValueInfo)
        {
          if (calculation != null)
          {
            double quantisation = calculation.Quantisation;
            // A NaN quantisation prints None. Otherwise the unit, when present, is bracketed, so
            // 0.5 with unit rpm gives "0.5 [rpm]/inc".
            if (double.IsNaN(quantisation))
            {
              tooltipBuilder.AppendFormat("Quantisation:\t{0}\n", "None");
            }
            else if (!string.IsNullOrEmpty(calculation.Unit))
            {
              tooltipBuilder.AppendFormat("Quantisation:\t{0}\n", quantisation.ToString(CultureInfo.CurrentCulture) + " [" + calculation.Unit + "]/inc");
            }
            else
            {
              tooltipBuilder.AppendFormat("Quantisation:\t{0}\n", quantisation.ToString(CultureInfo.CurrentCulture) + "/inc");
            }
            // Soft and hard limits are listed only for rational-function conversions.
            if (calculation.ConversionType == ConversionTypes.RationalFunction)
            {
              tooltipBuilder.AppendFormat("Soft limits:\t{0}\n", tempChar.LowerLimit.ToString(CultureInfo.CurrentCulture) + App.Properties.Resources.str3Dots + tempChar.UpperLimit.ToString(CultureInfo.CurrentCulture));
              double hardLower = 0, hardUpper = 0;
              // When GetHardLimits returns false, the soft limits are shown as the hard limits, so
              // both lines then print the same range.
              if (!tempChar.GetHardLimits(true, ref hardLower, ref hardUpper))
              {
                hardLower = tempChar.LowerLimit;
                hardUpper = tempChar.UpperLimit;
              }
              tooltipBuilder.AppendFormat("Hard limits:\t{0}\n", hardLower.ToString(CultureInfo.CurrentCulture) + App.Properties.Resources.str3Dots + hardUpper.ToString(CultureInfo.CurrentCulture));
            }
          }
          // The step size appears only for a scalar double value with a non-zero increment.
          if (tempChar.Value is double && tempChar.Increment != 0D)
          {
            tooltipBuilder.AppendFormat("StepSize:\t{0}\n", tempChar.Increment);
          }
          tooltipBuilder.AppendFormat("CompuMethod:\t{0}\n", tempChar.Conversion);
        }
        // Format and conversion text need a rational-function conversion and a non-ASCII
        // characteristic. Unlike the block above, this test also covers types that skipped the
        // value info.
        if (tempChar.CharacteristicType != CharacteristicTypes.ASCII &&
            calculation != null && calculation.ConversionType == ConversionTypes.RationalFunction)
        {
          tooltipBuilder.AppendFormat("Format:\t\t{0}\n", tempChar.Format);
          tooltipBuilder.AppendFormat("Conversion:\t{0}\n", calculation.ToString(tempChar.Name));
        }
        // The null-conditional covers both a missing record layout and one without function
        // values.
        if (recordLayout?.FunctionValues != null)
        {
          tooltipBuilder.AppendFormat("Data type:\t{0}\n", EnumDesc.GetDescription(recordLayout.FunctionValues.DataType));
        }
        // The address is zero-padded to eight hex digits, so 4096 becomes 0x00001000.
        tooltipBuilder.AppendFormat("Address:\t{0}\n", "0x" + tempChar.Address.ToString("X8", CultureInfo.CurrentCulture));
        if (tempChar.Value != null)
        {
          if (tempChar.CharacteristicType == CharacteristicTypes.ASCII ||
              tempChar.CharacteristicType == CharacteristicTypes.ValueBlock)
          {
            // Applies only to ASCII and value-block characteristics that have a value. Number is
            // used first; when it is zero, the matrix dimension's value count is taken instead,
            // and nothing is printed unless the result is positive.
            long numOfValues = tempChar.Number;
            if (numOfValues == 0 && tempChar.MatrixDimension != null)
            {
              numOfValues = tempChar.MatrixDimension.NumberOfValues;
            }
            if (numOfValues > 0)
            {
              tooltipBuilder.AppendFormat("Count values:\t{0}\n", numOfValues);
            }
          }
        }
        MaxRefresh refresh = tempChar.MaxRefresh;
        if (refresh != null)
        {
          tooltipBuilder.AppendFormat("Adaptive rate:\t{0} [{1}]\n", refresh.Rate, refresh.ScalingUnit);
        }

        // Functions is treated as a delimiter-wrapped list: the last and first characters are
        // dropped and the pipe-separated names are rejoined with commas, so "|F1|F2|" gives
        // "F1,F2".
        var functionNames = string.Empty;
        if (!string.IsNullOrEmpty(e.Functions))
        {
          string functions = e.Functions.Remove(e.Functions.Length - 1, 1);
          functions = functions.Remove(0, 1);
          string[] names = functions.Split('|');
          functionNames = string.Join(",", names);
        }

        if (!string.IsNullOrEmpty(functionNames))
        {
          tooltipBuilder.AppendFormat("\nFunctions:\t{0}\n", functionNames);
        }

        string annotation;
        if (GetAnnotations(tempChar.Annotations, out annotation))
        {
          tooltipBuilder.AppendFormat("\nAnnotation:\n{0}", annotation);
        }
      }
      else if (e.IsFunction)
      {
        var tempFunction = e.HoveredObject as Function;
        if (!string.IsNullOrEmpty(tempFunction.Description))
        {
          tooltipBuilder.AppendFormat("{0}\n\n", tempFunction.Description);
        }
        if (!string.IsNullOrEmpty(tempFunction.Version))
        {
          tooltipBuilder.AppendFormat("Version:\t{0}\n", tempFunction.Version);
        }
        // Each name list is capped by length. A name is appended while the text so far is at most
        // 100 characters, and once the text exceeds 100 a tab and an ellipsis end the list, so the
        // output can run one name past the limit. With 30-character names each entry adds 33
        // characters: after three entries the length is 99, a fourth is still added to reach 132,
        // and the fifth pass writes the ellipsis.
        if (tempFunction.SubFunctions.Count > 0)
        {
          string subFuncs = string.Empty;
          foreach (string funcName in tempFunction.SubFunctions)
          {
            if (subFuncs.Length > 100)
            {
              subFuncs += "\t...";
              break;
            }
            subFuncs += "\t" + funcName + ",\n";
          }
          tooltipBuilder.AppendFormat("Subfunctions:\t\n{0}\n", subFuncs);
        }
        // Uses the same 100-character cap as the subfunction list.
        if (tempFunction.DefineCharacteristics.Count > 0)
        {
          string defChars = string.Empty;
          foreach (string charName in tempFunction.DefineCharacteristics)
          {
            if (defChars.Length > 100)
            {
              defChars += "\t...";
              break;
            }
            defChars += "\t" + charName + ",\n";
          }
          tooltipBuilder.AppendFormat("Defined Characteristics:\t\n{0}\n", defChars);
        }
        if (tempFunction.ReferenceCharacteristics.Count > 0)
        {
          string refChars = string.Empty;
          foreach (string charName in tempFunction.ReferenceCharacteristics)
          {
            if (refChars.Length > 100)
            {
              refChars += "\t...";
              break;
            }
            refChars += "\t" + charName + ",\n";
          }
          tooltipBuilder.AppendFormat("Referenced Characteristics:\t\n{0}\n", refChars);
        }
        string annotation;
        if (GetAnnotations(tempFunction.Annotations, out annotation))
        {
          tooltipBuilder.AppendFormat("\nAnnotation:\n{0}", annotation);
        }
      }
      else if (e.IsGroup)
      {
        var tempGroup = e.HoveredObject as Group;
        if (!string.IsNullOrEmpty(tempGroup.Description))
        {
          tooltipBuilder.AppendFormat("{0}\n\n", tempGroup.Description);
        }
        // Group lists use the same 100-character cap as the function lists.
        if (tempGroup.SubGroups.Count > 0)
        {
          string subGroups = string.Empty;
          foreach (string groupName in tempGroup.SubGroups)
          {
            if (subGroups.Length > 100)
            {
              subGroups += "\t...";
              break;
            }
            subGroups += "\t" + groupName + ",\n";
          }
          tooltipBuilder.AppendFormat("Subgroups:\t\n{0}\n", subGroups);
        }
        if (tempGroup.Characteristics.Count > 0)
        {
          string chars = string.Empty;
          foreach (string charName in tempGroup.Characteristics)
          {
            if (chars.Length > 100)
            {
              chars += "\t...";
              break;
            }
            chars += "\t" + charName + ",\n";
          }
          tooltipBuilder.AppendFormat("Characteristics:\t\n{0}\n", chars);
        }
        string annotation;
        if (tempGroup.Annotations.Count > 0)
        {
          if (GetAnnotations(tempGroup.Annotations, out annotation))
          {
            tooltipBuilder.AppendFormat("\nAnnotation:\n{0}", annotation);
          }
        }
      }
      return;
    }
    #endregion

    /// <summary>
    /// Disposes the designer container only on an explicit Dispose, not from a finalizer, then lets
    /// the base form release its own resources, including the controls in its Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The cancel button sits at -100,-100, outside the client area, but is registered as
    /// CancelButton, so Escape closes the form with DialogResult.Cancel. KeyPreview lets the form
    /// see keys before the focused handler does. The form opens maximized, with a 640x480 minimum
    /// size.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.Button btnCancel;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareDatasetDlg));
      btnCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      btnCancel.Location = new System.Drawing.Point(-100, -100);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(137, 64);
      btnCancel.TabIndex = 0;
      btnCancel.Text = "button1";
      btnCancel.UseVisualStyleBackColor = true;
      // 
      // CompareDatasetDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = btnCancel;
      this.ClientSize = new System.Drawing.Size(892, 686);
      this.Controls.Add(btnCancel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(640, 480);
      this.Name = "CompareDatasetDlg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Merge/Compare datasets...";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.ResumeLayout(false);
    }
  }
}
