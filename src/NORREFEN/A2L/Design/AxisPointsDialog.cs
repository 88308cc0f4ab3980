/*
 * Edits a working copy of an axis points' values in a chart and a grid that show the same points
 * and keep their selected point in step. Edits from either control arrive in CurveChanged, which
 * validates each point into the copy and, on the last event of a change, redraws both controls
 * from it through FillValue. On OK, OnClosing runs a monotony check and then writes the copy back
 * to the axis points and to every depending characteristic axis that references them by name.
 * Limit violations from either control ask the user with a yes/no box before the control applies
 * the constrained value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;

namespace NORREFEN.A2L.Design
{
    public class AxisPointsDialog : Form
    {
        private NORREFEN.Ixdalin.Controls.Chart2D chartCurve;
        private NORREFEN.Ixdalin.Controls.DataGridView gridView;

        private AxisPoints AxisPoints;
        private bool ReadOnly;
        private CopyModes CopyMode;
        private bool FormattedValue;
        private int DecimalPlaces;

        /// <summary>
        /// Working copy of the axis points values, one element per point, holding Double or String
        /// elements as FillValue expects; null when Valid is false.
        /// </summary>
        private Object[] EditValue;
        private CompuMethod CompuMethod;
        /// <summary>
        /// Set by FillValue only for String values whose conversion has a verbal table; while
        /// non-null, chart edits are turned back into texts and the grid is made read-only.
        /// </summary>
        private CompuVTab CompuVTab;

        private bool Valid;
        /// <summary>
        /// Set by every CurveChanged and never cleared; OnClosing writes nothing back unless it is
        /// set.
        /// </summary>
        private bool Dirty;

        /// <summary>
        /// Filled by InitializeGUI; a characteristic whose X and Y axes both reference these axis
        /// points is listed twice.
        /// </summary>
        private List<Characteristic> DependingCharacteristics;
        private AxisDescription AxisDesc;
        private AxisTypes AxisType;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewDepChars;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.Panel panelDataGridView;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label lbl_Note;
        private System.Windows.Forms.Label lbl_Caption;

        /// <summary>
        /// Creates the chart and grid in code after the designer layout exists, because they are
        /// added into the designer's panels.
        /// </summary>
        protected AxisPointsDialog()
        {
            this.InitializeComponent();
			            
            this.chartCurve = new NORREFEN.Ixdalin.Controls.Chart2D();
            this.chartCurve.AutoScale = true;
            this.chartCurve.BorderStyle = BorderStyle.None;
            this.chartCurve.Dock = DockStyle.Fill;
            this.chartCurve.FocusVisible = false;
            this.chartCurve.TitleVisible = false;
            this.chartCurve.CurveChanged += new EventHandler<CurveValueChangedEventArgs>(this.CurveChanged);
            this.chartCurve.ConstrainLimitViolation += new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);
            this.panelChart.Controls.Add(this.chartCurve);

            this.gridView = new NORREFEN.Ixdalin.Controls.DataGridView();
            this.gridView.BorderStyle = BorderStyle.None;
            this.gridView.ColorSpectrum = null;
            this.gridView.Dock = DockStyle.Fill;
            this.gridView.FocusVisible = false;
            this.gridView.XAxisFormat = ValueObjectTypes.Numeric;
            this.gridView.YAxisFormat = ValueObjectTypes.Numeric;
            this.gridView.Format = ValueObjectTypes.Numeric;
            this.gridView.FormatVisible = false;
            this.gridView.TitleVisible = false;
            this.gridView.ConstrainLimitViolation += new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);
            this.gridView.EditTextValidating += new EventHandler<EditTextEventArgs>(this.ValidateEditText);
            this.gridView.CurveChanged += new EventHandler<CurveValueChangedEventArgs>(this.CurveChanged);
            this.panelDataGridView.Controls.Add(this.gridView);

            // Each control receives the other's modification point changes, so selecting a point
            // in one selects it in the other.
            this.chartCurve.ModificationPointChanged += new EventHandler<ModificationPointChangedEventArgs>(this.gridView.ModificationPointChangedReceive);
            this.gridView.ModificationPointChanged += new EventHandler<ModificationPointChangedEventArgs>(this.chartCurve.ModificationPointChangedReceive);
            
            return;
        }

        private AxisPointsDialog(AxisPoints axisPoints, bool readOnly, CopyModes copyMode, bool formattedValue)
            : this()
        {
            // Initialization.
            this.AxisPoints = axisPoints;
            this.ReadOnly = readOnly;
            this.CopyMode = copyMode;
            this.FormattedValue = formattedValue;
            // Both the axis points and their Value must be non-null; otherwise EditValue stays
            // null and FillValue only clears the controls.
            this.Valid = this.AxisPoints != null && this.AxisPoints.Value != null;

            // Copy value in local array
            if (this.Valid)
            {
                // Array.Clone makes a new array, so edits go to EditValue and not to
                // AxisPoints.Value until OK.
                this.EditValue = this.AxisPoints.Value.Clone() as Object[];
            }
            // Runs before the public constructor assigns AxisDesc and AxisType, so those fields
            // are not yet set here.
            this.InitializeGUI();

            return;
        }

        public AxisPointsDialog(AxisPoints axisPoints, AxisDescription axisDesc, AxisTypes type, bool readOnly, CopyModes copyMode, bool formattedValue)
            : this(axisPoints, readOnly, copyMode, formattedValue)
        {
            this.AxisDesc = axisDesc;
            this.AxisType = type;
        }
        
        /// <summary>
        /// Accepts any text Double.TryParse reads in the current culture with NumberStyles.Any,
        /// e.g. "1.5e2" gives 150, and stores that number unchanged as value, physical and raw
        /// value.
        /// </summary>
        private void ValidateEditText(object sender, EditTextEventArgs e)
        {
            Double value = Double.NaN;

            if (Double.TryParse(e.EditedText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            {
                // It's a numeric value
                e.ParseSuccessful = true;
                e.ParsedValue = value;
                e.ParsedPhysicalValue = value;
                e.ParsedRawValue = value;                
            }
            else
            {
                throw new Exception(Globals.ValidationError);
            }
        }

        /// <summary>
        /// Both controls raise this handler, but only the chart subscription is detached while the
        /// question box is open; the grid subscription stays attached.
        /// </summary>
        private void ConstrainLimit(object sender, CharacteristicInfoLimitEventArgs e)
        {
            // Unsubscribe the limit event handler to avoid recursive calls.
            this.chartCurve.ConstrainLimitViolation -= new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);

            // Cancel if the user doesn't agree with the setter
            if (!this.ApplyLimitViolationConstraints(e))
            {
                // Cancel tells the raising control that the user declined the constrained value.
                e.Cancel = true;
            }

            // Re-register the limit event handler.
            this.chartCurve.ConstrainLimitViolation += new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);

            return;
        }

        /// <summary>
        /// Every violation type other than SoftLimit gets the hard-limit text; ConstraintValue
        /// fills its format placeholder, and only a Yes answer returns true.
        /// </summary>
        private bool ApplyLimitViolationConstraints(CharacteristicInfoLimitEventArgs e)
        {
            String msg = Globals.ConstrainHardLimitMessage;
            if (e.ViolatedType == ViolationType.SoftLimit)
            {
                msg = Globals.ConstrainSoftLimitMessage;
            }
            String content = String.Format(msg, e.ConstraintValue);

            return Ixdalin.CustomMessageBox.ShowSync(Ixdalin.WindowTypes.YesNo, Ixdalin.HeaderImages.Question, content, String.Empty, false, false) == DialogResult.Yes;
        }

        /// <summary>
        /// Nothing is written unless the dialog closes with OK after at least one edit; a failed
        /// monotony check keeps the dialog open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (this.DialogResult == DialogResult.OK)
            {
                if (this.Dirty)
                {
                    CopyMessage message;
                    if (!this.AxisPoints.MonotonyCheck(this.EditValue, this.CopyMode, out message))
                    {                        
                        MessageBox.Show("The value can't be set to the axis points!" + Environment.NewLine + message.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A fresh copy of the stored values, so further edits still leave
                        // AxisPoints.Value unchanged until OK.
                        this.EditValue = this.AxisPoints.Value.Clone() as Object[];
                        // Redraws both controls from the restored copy, so the rejected edits
                        // disappear from the view too.
                        this.FillValue();
                        e.Cancel = true;
                        return;
                    }

                    // The edited array itself becomes the stored value, with no further copy.
                    this.AxisPoints.Value = this.EditValue;

                    // Only characteristics found by InitializeGUI are visited; one listed twice is
                    // simply updated twice with the same array.
                    if (this.DependingCharacteristics != null && this.DependingCharacteristics.Count > 0)
                    {
                        foreach (Characteristic characteristic in this.DependingCharacteristics)
                        {
                            // Each axis that refers to these axis points takes the values, whichever
                            // axis the dialog was opened for.
                            foreach (AxisDescription axis in new[] { characteristic.XAxisDescription, characteristic.YAxisDescription })
                            {
                                if (axis != null && axis.AxisPointsReference == this.AxisPoints.Name)
                                {
                                    axis.Value = this.EditValue;
                                }
                            }
                        }
                    }
                }
            }
            return;
        }       

        /// <summary>
        /// Does nothing when Valid is false, leaving the header empty and the controls without
        /// values.
        /// </summary>
        private void InitializeGUI()
        {
            if (this.Valid)
            {
                // Initialize header.
                this.lbl_Caption.Text = this.AxisPoints.Name;
                if (!String.IsNullOrEmpty(this.AxisPoints.Description))
                {
                    this.lbl_Caption.Text += " - " + this.AxisPoints.Description;
                }

                // Initialize min and max.
                Double hardLowerLimit = Double.NaN;
                Double hardUpperLimit = Double.NaN;
                // Without hard limits, the soft LowerLimit and UpperLimit also serve as the hard
                // range, so alarm lines lie on the scale edges.
                if (!this.AxisPoints.GetHardLimits(true, ref hardLowerLimit, ref hardUpperLimit))
                {
                    hardLowerLimit = this.AxisPoints.LowerLimit;
                    hardUpperLimit = this.AxisPoints.UpperLimit;
                }
                Double tempValue;
                // An assignment expression yields the assigned value, so chart Minimum, Y scale
                // minimum and grid Minimum all get the hard lower limit; the next lines do the
                // same for the maximum and the alarm limits.
                this.chartCurve.Minimum = tempValue = this.gridView.Minimum = hardLowerLimit;
                this.chartCurve.YAxisScaleMin = tempValue;
                this.chartCurve.Maximum = tempValue = this.gridView.Maximum = hardUpperLimit;
                this.chartCurve.YAxisScaleMax = tempValue;
                this.chartCurve.AlarmLow = tempValue = this.gridView.AlarmLow = this.AxisPoints.LowerLimit;
                this.chartCurve.AlarmHigh = tempValue = this.gridView.AlarmHigh = this.AxisPoints.UpperLimit;

                // Initialize the decimal places.
                this.DecimalPlaces = -1;
                if (this.FormattedValue)
                {
                    A2LObject.TryGetDecimalPlaces(this.AxisPoints.GetFormat(), out this.DecimalPlaces);
                }
                this.chartCurve.DecimalPlaces = this.DecimalPlaces;
                this.gridView.DecimalPlaces = this.DecimalPlaces;

                // Initialize the axis description.
                this.DependingCharacteristics = new List<Characteristic>();
                // Only StandardAxis descriptions count, matched by the axis points name.
                foreach (Characteristic characteristic in this.AxisPoints.Module.Characteristics.Values)
                {
                    if (characteristic.XAxisDescription != null
                        && characteristic.XAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis
                        && characteristic.XAxisDescription.AxisPointsReference == this.AxisPoints.Name)
                    {
                        this.DependingCharacteristics.Add(characteristic);
                    }

                    if (characteristic.YAxisDescription != null
                        && characteristic.YAxisDescription.Attribute == AxisDescriptionTypes.StandardAxis
                        && characteristic.YAxisDescription.AxisPointsReference == this.AxisPoints.Name)
                    {
                        this.DependingCharacteristics.Add(characteristic);
                    }
                }

                // Initialize depending characteristics.
                this.listViewDepChars.BeginUpdate();
                foreach (Characteristic characteristic in this.DependingCharacteristics)
                {
                    ListViewItem item = new ListViewItem(characteristic.Name);
                    this.listViewDepChars.Items.Add(item);
                }
                this.listViewDepChars.Sort();
                this.listViewDepChars.EndUpdate();

                // Initialize the value.
                Double[] xAxis = new Double[this.EditValue.Length];
                for (Int32 i = 0; i < xAxis.Length; i++)
                {
                    xAxis[i] = i + 1;
                }
                this.chartCurve.XAxisValue = xAxis;
                this.gridView.XAxisValue = xAxis;
                this.gridView.Increment = this.AxisPoints.Increment;
                this.FillValue();

                // Overrides the chart read-only state FillValue has just set, so after start-up
                // only the dialog and axis points flags decide it for the chart.
                this.chartCurve.IsReadOnly = this.ReadOnly || this.AxisPoints.ReadOnly;
                this.gridView.ReadOnly = this.ReadOnly || this.AxisPoints.ReadOnly || this.CompuVTab != null;
            }

            return;
        }

        /// <summary>
        /// The first element decides the type, and every element is then cast to it, so a mixed
        /// array throws InvalidCastException.
        /// </summary>
        private void FillValue()
        {
            Boolean setValueRange = true;
            Double value;

            if (this.Valid)
            {
                if (this.EditValue.Length > 0)
                {
                    if (this.EditValue[0] is Double)
                    {
                        Double[][] chartValues = new Double[1][];
                        chartValues[0] = new Double[this.EditValue.Length];
                        Double[,] gridValues = new Double[this.EditValue.Length, 1];
                        String[,] displayValues = new String[this.EditValue.Length, 1];

                        for (Int32 i = 0; i < this.EditValue.Length; i++)
                        {
                            value = (Double)this.EditValue[i];

                            chartValues[0][i] = value;
                            gridValues[i, 0] = value;
                            // E.g. 2.5 with 3 decimal places is shown as "2.500".
                            displayValues[i, 0] = GetFormattedString(value, this.DecimalPlaces);
                        }
                        this.chartCurve.Value = chartValues;
                        this.gridView.Value = gridValues;
                        this.gridView.DisplayValue = displayValues;
                        this.gridView.VerbalValue = null;
                    }
                    else if (this.EditValue[0] is String)
                    {
                        // Texts are converted to raw numbers with ToRaw for the chart and grid
                        // values, while the grid still shows the texts and gets every text of the
                        // table as VerbalValue.
                        this.CompuMethod = this.AxisPoints.GetConversion();
                        if (this.CompuMethod != null)
                        {
                            this.CompuVTab = this.CompuMethod.GetConversionTable() as CompuVTab;
                            if (this.CompuVTab != null)
                            {
                                String[] verbalValues = new String[this.CompuVTab.ValuePairs.Count];
                                for (Int32 i = 0; i < this.CompuVTab.ValuePairs.Count; i++)
                                {
                                    verbalValues[i] = this.CompuVTab.ValuePairs[i].OutValue;
                                }
                                Double[][] chartValues = new Double[1][];
                                chartValues[0] = new Double[this.EditValue.Length];
                                Double[,] gridValues = new Double[this.EditValue.Length, 1];
                                String[,] displayValues = new String[this.EditValue.Length, 1];

                                for (Int32 i = 0; i < this.EditValue.Length; i++)
                                {
                                    value = this.CompuMethod.ToRaw((String)this.EditValue[i]);

                                    chartValues[0][i] = value;
                                    gridValues[i, 0] = value;
                                    displayValues[i, 0] = (String)this.EditValue[i];
                                }
                                this.chartCurve.Value = chartValues;
                                this.gridView.Value = gridValues;
                                this.gridView.DisplayValue = displayValues;
                                this.gridView.VerbalValue = verbalValues;
                            }
                            else
                            {
                                setValueRange = false;
                            }
                        }
                        else
                        {
                            setValueRange = false;
                        }
                    }
                    else
                    {
                        setValueRange = false;
                    }

                }
                else
                {
                    setValueRange = false;
                }
            }
            else
            {
                setValueRange = false;
            }

            // Only readonly because data too many for Verbal values
            this.chartCurve.IsReadOnly = this.CompuVTab != null;

            // Any case without displayable values clears both controls rather than leaving old
            // values shown.
            if (!setValueRange)
            {
                this.chartCurve.Value = null;
                this.gridView.Value = null;
                this.gridView.DisplayValue = null;
                this.gridView.VerbalValue = null;
            }
            return;
        }

        /// <summary>
        /// Uses the fixed-point "F" format when decimalPlaces is zero or more, e.g. 3.14159 with 2
        /// gives "3.14" with the culture's separator; negative values use the default format.
        /// </summary>
        private static String GetFormattedString(Double value, Int32 decimalPlaces)
        {
            String formattedValue;
            if (decimalPlaces >= 0)
            {
                formattedValue = value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
            }
            else
            {
                formattedValue = value.ToString(CultureInfo.CurrentCulture);
            }
            return formattedValue;
        }



        /// <summary>
        /// Each handler is removed with a new delegate for the same target and method, which event
        /// removal treats as equal to the one added.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (this.gridView != null)
                {
                    this.gridView.ConstrainLimitViolation -= new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);
                    this.gridView.EditTextValidating -= new EventHandler<EditTextEventArgs>(this.ValidateEditText);
                    this.gridView.CurveChanged -= new EventHandler<CurveValueChangedEventArgs>(this.CurveChanged);
                    this.gridView.ModificationPointChanged -= new EventHandler<ModificationPointChangedEventArgs>(this.chartCurve.ModificationPointChangedReceive);
                    this.gridView.Dispose();
                }

                if (this.chartCurve != null)
                {
                    this.chartCurve.CurveChanged -= new EventHandler<CurveValueChangedEventArgs>(this.CurveChanged);
                    this.chartCurve.ModificationPointChanged -= new EventHandler<ModificationPointChangedEventArgs>(this.gridView.ModificationPointChangedReceive);
                    this.chartCurve.ConstrainLimitViolation -= new EventHandler<CharacteristicInfoLimitEventArgs>(this.ConstrainLimit);
                    this.chartCurve.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Chart values of a verbal axis come as numbers, so they are turned back into texts with
        /// ToVerbal to keep EditValue in the same form as the stored value; grid edits pass
        /// unchanged.
        /// </summary>
        private void CurveChanged(object sender, CurveValueChangedEventArgs e)
        {
            this.Dirty = true;
            Object value = e.Value;

            if (sender == this.chartCurve
                && this.CompuVTab != null
                && value is Double)
            {
                Double v = (Double)value;
                value = this.CompuMethod.ToVerbal(v);
            }

            // e.X is a 0-based index, e.g. with 5 points 0 to 4 are accepted and 5 throws,
            // although the X axis shows 1 to 5.
            if (e.X < 0 || e.X >= this.EditValue.Length)
            {
                throw new ArgumentOutOfRangeException("index", "Index was out of range. Must be non-negative and less than the size of the value.");
            }
            Object checkedValue = this.AxisPoints.GetValidatedValue(value, this.CopyMode);
            // A null result from GetValidatedValue leaves the point unchanged while Dirty stays
            // set.
            if (checkedValue != null)
            {
                this.EditValue[e.X] = checkedValue;
            }
            // Redrawing only on the last event means a change to many points refreshes both
            // controls once.
            if (e.LastEvent)
            {
                this.FillValue();
            }
        }

        /// <summary>
        /// OK and Cancel set DialogResult through their button properties and act as accept and
        /// cancel buttons, and OnClosing reads that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewDepChars = new System.Windows.Forms.ListView();
            System.Windows.Forms.ColumnHeader headerDepChars;
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.panelChart = new System.Windows.Forms.Panel();
            this.panelDataGridView = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lbl_Note = new System.Windows.Forms.Label();
            this.lbl_Caption = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeaderDepChars
            // 
            headerDepChars = new ColumnHeader();
            headerDepChars.Text = "Depending characteristics";
            headerDepChars.Width = 193;
            // 
            // listViewDepChars
            // 
            this.listViewDepChars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listViewDepChars.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewDepChars.Columns.AddRange(new ColumnHeader[] {headerDepChars});
            this.listViewDepChars.FullRowSelect = true;
            this.listViewDepChars.GridLines = true;
            this.listViewDepChars.HideSelection = false;
            this.listViewDepChars.Location = new System.Drawing.Point(12, 76);
            this.listViewDepChars.MultiSelect = false;
            this.listViewDepChars.Name = "listViewDepChars";
            this.listViewDepChars.ShowItemToolTips = true;
            this.listViewDepChars.Size = new System.Drawing.Size(194, 246);
            this.listViewDepChars.TabIndex = 0;
            this.listViewDepChars.UseCompatibleStateImageBehavior = false;
            this.listViewDepChars.View = System.Windows.Forms.View.Details;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(469, 337);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "&OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(550, 337);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "&Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // panelChart
            // 
            this.panelChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelChart.Location = new System.Drawing.Point(212, 76);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(413, 163);
            this.panelChart.TabIndex = 3;
            // 
            // panelDataGridView
            // 
            this.panelDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDataGridView.Location = new System.Drawing.Point(212, 245);
            this.panelDataGridView.Name = "panelDataGridView";
            this.panelDataGridView.Size = new System.Drawing.Size(413, 77);
            this.panelDataGridView.TabIndex = 4;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.lbl_Note);
            this.panelHeader.Controls.Add(this.lbl_Caption);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(637, 61);
            this.panelHeader.TabIndex = 5;
            // 
            // lbl_Note
            // 
            this.lbl_Note.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Note.Location = new System.Drawing.Point(12, 35);
            this.lbl_Note.Name = "lbl_Note";
            this.lbl_Note.Size = new System.Drawing.Size(613, 13);
            this.lbl_Note.TabIndex = 1;
            this.lbl_Note.Text = "Changing the axis points data below will change one or more depending characteris" +
    "tics!";
            // 
            // lbl_Caption
            // 
            this.lbl_Caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Caption.AutoEllipsis = true;
            this.lbl_Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Caption.Location = new System.Drawing.Point(12, 12);
            this.lbl_Caption.Name = "lbl_Caption";
            this.lbl_Caption.Size = new System.Drawing.Size(613, 13);
            this.lbl_Caption.TabIndex = 0;
            // 
            // AxisPointsDialog
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(637, 372);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelDataGridView);
            this.Controls.Add(this.panelChart);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.listViewDepChars);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AxisPointsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Axis Points";
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
