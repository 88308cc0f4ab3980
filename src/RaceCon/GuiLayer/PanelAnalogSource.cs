/*
 * Edits the limit range, output data type, adjustment offset and measurement sheet of an analog
 * measurement source held in the shared wizard data, and plots the source's characteristic with
 * the limit range shaded behind it. InitPanel copies the model into the controls and picks the
 * previous panel from the concrete wizard data type. The limit spin boxes' ValueChanged handlers
 * then keep the adjustment box's bounds and increment in step and redraw the chart. IsInputValid
 * orders and checks the limits, BeforePanelLeave writes every control back to the model, and
 * wantToFinish compares the written limits with the source's stored ones. Drawing goes through
 * drawZedGraph, which picks one of three curve builders and then overlays the limit band; mMinX
 * and mMaxX, set in InitPanel, give the X range for the sensitivity/offset line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using GardeVik;
using static GardeVik.Extensions;
using ZedGraph;
using DevExpress.XtraEditors;
using App.Properties;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;
using RaceCon.Model.Vehicles;
using RaceCon.Core.Variables;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Panel: Analog Source
    /// </summary>
    internal class PanelAnalogSource
        : PanelWizardBase
    {
        #region Constructors

        /// <summary>
        /// Parameterless form used by the designer: it only builds the controls and leaves the spin
        /// box ranges and tags at their designer values.
        /// </summary>
        public PanelAnalogSource()
        {
            InitializeComponent();
        }

        public PanelAnalogSource(WizardController controller)
        {
            InitializeComponent();

            // In the designer the panel stops after layout, so no range widening or tagging is
            // done there.
            if (DesignMode)
            {
                return;
            }

            // Decimal(-1, -1, -1, sign, 0) sets all 96 mantissa bits with scale 0, which is
            // decimal.MinValue or decimal.MaxValue. This opens the spin boxes to the full decimal
            // range before InitPanel assigns the stored limits, so those assignments cannot throw
            // ArgumentOutOfRangeException.
            nudMaximum.Minimum = nudMinimum.Minimum = 
                nudAdjustmentValue.Minimum = new Decimal(-1, -1, -1, true, 0);
            nudAdjustmentValue.Maximum = nudMinimum.Maximum = 
                nudMaximum.Maximum = new Decimal(-1, -1, -1, false, 0);

            // Each of these three controls gets a Type object as its Tag, pairing it with the
            // model type named there.
            nudMinimum.Tag = typeof(Saturation);
            cmbOutput.Tag = typeof(OutputDataType);
            nudAdjustmentValue.Tag = typeof(AdjustmentOffset);
        }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Loads the wizard data into the controls and draws the chart. The calls are ordered so
        /// that handlers fired by value assignments find their inputs already set.
        /// </summary>
        public override void InitPanel()
        {
            string unitX = string.Empty;
            var unitY = AnalogSourceWizardData.Unit.Name;

            // Only these three wizard data types set a back target and an X unit. Any other type
            // keeps the current NavigatePreviousTarget and an empty X axis title.
            if (AnalogSourceWizardData is CharCurveSourceWizardData)
            {
                NavigatePreviousTarget = AnalogSourceWizardData.isComputedSource() ?
                    typeof(PanelComputedCharCurveSource).ToString() :
                    typeof(PanelCharCurveSource).ToString();
                unitX = AnalogSourceWizardData.XAxisUnit;
            }
            else if (AnalogSourceWizardData is SensOffsetSourceWizardData)
            {
                NavigatePreviousTarget = AnalogSourceWizardData.isComputedSource() ?
                    typeof(PanelComputedSensOffsetSource).ToString() :
                    typeof(PanelSensOffsetSource).ToString();
                unitX = AnalogSourceWizardData.XAxisUnit;
            }
            else if (AnalogSourceWizardData is MultipointAdjSourceWizardData)
            {
                NavigatePreviousTarget = typeof(PanelMultiPointAdjSource).ToString();
                unitX = Resources.strMultiPointAdjXAxisUnit;
            }

            // The default X range for the plot is 0 to 5000. Computed sources with an input
            // channel replace it with that channel's range, and dual analog pins replace it with
            // the range for their electrical offset.
            mMinX = 0; mMaxX = 5000;
            // A computed source with no input channel keeps the 0 to 5000 default.
            if (AnalogSourceWizardData.isComputedSource())
            {
                if( AnalogSourceWizardData.InputChannel != null)
                {
                    mMinX = AnalogSourceWizardData.InputChannel.Min;
                    mMaxX = AnalogSourceWizardData.InputChannel.Max;
                }
            }
            else if (AnalogSourceWizardData.Pin is PinAnalogDual)
            {
                // The range is passed by ref and only overwritten by the helper. If the helper
                // leaves it unchanged, the 0 to 5000 default stays.
                AnalogSourceWizardData.getAnalogDiffPinMinMax(AnalogSourceWizardData.ElectricalOffsetStr, ref mMinX, ref mMaxX);
            }


            // The combo holds enum descriptions, not enum values, so the selection is made by
            // description here and mapped back by description in BeforePanelLeave.
            cmbOutput.Items.Clear();
            cmbOutput.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypes)));
            cmbOutput.SelectedItem = EnumDesc.GetDescription(AnalogSourceWizardData.OutputType);

            zedGraph.GraphPane.Title.Text = string.Empty;
            zedGraph.GraphPane.XAxis.Title.Text = unitX;
            zedGraph.GraphPane.YAxis.Title.Text = unitY;
            zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            zedGraph.GraphPane.XAxis.MajorGrid.Color = zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

            // Assigning Value fires nudMinimum_ValueChanged, which sets the adjustment box's lower
            // bound, recalculates the increment and redraws. At that point nudMaximum still holds
            // its previous value, and the next assignment fires the maximum handler in the same
            // way. The casts from double to decimal throw OverflowException for values outside the
            // decimal range.
            nudMinimum.Value = (decimal)AnalogSourceWizardData.Min;
            lblSatMinUnit.Text = unitY;
            nudMaximum.Value = (decimal)AnalogSourceWizardData.Max;
            lblSatMaxUnit.Text = unitY;

            // Setting Checked fires chkUseAdjustmentValue_CheckedChanged only when the state
            // changes, and unchecking resets the adjustment value. The stored offset is assigned
            // afterwards so this reset cannot overwrite it.
            chkUseAdjustmentValue.Checked = AnalogSourceWizardData.UseAdjustmentOffset;
            // The variable list and the add/edit actions are only attached when the platform
            // supports variables, so otherwise the box offers plain numbers only.
            if (platform.SupportsVariables())
            {
                var variables = platform.GetAvailableVariables(false).Cast<object>();
                this.nudAdjustmentValue.Initialize(variables, ChannelVariable.AddVariable(platform), ChannelVariable.EditVariable(platform));
            }
            // A null offset yields null here and the control is given no item value.
            nudAdjustmentValue.ItemValue = this.AnalogSourceWizardData.AdjustmentOffsetValue?.GetExplicitValueOrChannelVariable();
            lblAdjValueUnit.Text = unitY;
            // Sets the text directly, so a sheet name that is not among the items added in OnLoad
            // still shows.
            cmbMeasurementSheet.Text = AnalogSourceWizardData.MeasSheet;

            // This runs after the limits and the output type are loaded, because the increment
            // depends on all three.
            SetAdjustmentIncrement();
            drawZedGraph();
        }

        /// <summary>
        /// Returns false to keep the user on the panel. As a side effect, reversed limits are
        /// written into the model and the boxes before any error is reported.
        /// </summary>
        public override bool IsInputValid(LeaveAction action)
        {
            // Going back skips validation and drops any open error tip, so the user can leave with
            // limits that are still invalid.
            if (action == LeaveAction.Back)
            {
                errTip.RemoveAll();
                return true;
            }

            // Reversed limits are swapped silently instead of being rejected. The model is written
            // first and the boxes are then reloaded from it, so both hold the same ordered pair.
            if (nudMinimum.Value > nudMaximum.Value)
            {
                this.AnalogSourceWizardData.Min = (double)this.nudMaximum.Value;
                this.AnalogSourceWizardData.Max = (double)this.nudMinimum.Value;
                this.nudMinimum.Value = (decimal)AnalogSourceWizardData.Min;
                this.nudMaximum.Value = (decimal)AnalogSourceWizardData.Max;
            }

            // Equal limits leave a zero-width range and are refused. This check comes after the
            // swap, so it sees the ordered values.
            if (nudMinimum.Value == nudMaximum.Value)
            {
                // The error tip is placed under nudMaximum, 5 pixels below its bottom edge.
                errTip.ToolTipTitle = Resources.strInvalidValue;
                errTip.Show(@"Limit minimum/maximum must be different!", nudMaximum, 0, nudMaximum.Height + 5);
                return false;
            }

            // A valid pair clears any tip left from an earlier failed attempt.
            errTip.RemoveAll();
            return true;
        }

        /// <summary>
        /// The action is not checked here, so the control values are written back when going back
        /// as well as forward.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, System.ComponentModel.CancelEventArgs e)
        {
            // Looks the enum value up by the selected description, the reverse of the mapping used
            // in InitPanel.
            this.AnalogSourceWizardData.OutputType = (OutputDataTypes)EnumDesc.GetValue(typeof(OutputDataTypes), cmbOutput.SelectedItem.ToString());
            this.AnalogSourceWizardData.Min = (double)this.nudMinimum.Value;
            this.AnalogSourceWizardData.Max = (double)this.nudMaximum.Value;
            this.AnalogSourceWizardData.UseAdjustmentOffset = chkUseAdjustmentValue.Checked;
            // Converts the control's item, a number or a variable, into the model's
            // value-or-variable reference.
            this.AnalogSourceWizardData.AdjustmentOffsetValue = this.nudAdjustmentValue.ItemValue.ToValueOrVariableReference();
            this.AnalogSourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
        }

        /// <summary>
        /// Runs once the control is loaded, after the base class has handled the event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
            {
                return;
            }

            // The sheet label and combo are hidden in the designer and made visible only at run
            // time.
            lblMeasurementSheet.Visible = cmbMeasurementSheet.Visible = true;
            // Sheet names come from the vehicle that owns the device and are added on every load
            // without clearing, so a repeated OnLoad would add duplicate entries.
            cmbMeasurementSheet.Items.AddRange(this.AnalogSourceWizardData.Device.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts with as, so this is null when WizardData is not an AnalogSourceWizardData.
        /// </summary>
        internal AnalogSourceWizardData AnalogSourceWizardData
        {
            get { return WizardData as AnalogSourceWizardData; }
        }

        #endregion

        #region Control events

        /// <summary>
        /// Runs on every change to the minimum, whether typed by the user, loaded in InitPanel or
        /// set by the swap in IsInputValid.
        /// </summary>
        private void nudMinimum_ValueChanged(object sender, EventArgs e)
        {
            // The adjustment value is kept inside the current limits by tying its bounds to them.
            // Setting a bound can clamp the adjustment value that is already entered.
            nudAdjustmentValue.Minimum = nudMinimum.Value;
            SetAdjustmentIncrement();
            drawZedGraph();
        }

        /// <summary>
        /// Mirror of nudMinimum_ValueChanged for the upper bound of the adjustment value.
        /// </summary>
        private void nudMaximum_ValueChanged(object sender, EventArgs e)
        {
            nudAdjustmentValue.Maximum = nudMaximum.Value;
            SetAdjustmentIncrement();
            drawZedGraph();
        }

        /// <summary>
        /// Enabling follows the check, so the value can only be edited while the offset is in use.
        /// </summary>
        private void chkUseAdjustmentValue_CheckedChanged(object sender, EventArgs e)
        {
            this.nudAdjustmentValue.Enabled = chkUseAdjustmentValue.Checked;
            if(!chkUseAdjustmentValue.Checked)
            {
                // Clearing the check also resets the value to 0, or to the nearest limit when 0
                // lies outside them. The value is still saved in
                // BeforePanelLeave, and UseAdjustmentOffset tells whether it is used.
                this.nudAdjustmentValue.Value = Math.Min(Math.Max(0m, this.nudAdjustmentValue.Minimum), this.nudAdjustmentValue.Maximum);
            }
        }
                
        #endregion

        #region Private methods

        /// <summary>
        /// Any output type other than SSHORT or SLONG falls back to SBYTE, so the quantization is
        /// computed for the 8-bit range.
        /// </summary>
        private InputDataTypes ToInputDataType(OutputDataTypes dataType)
        {
            switch (dataType)
            {
                // The quantization helpers take InputDataTypes, so the output type is translated
                // to the matching signed input type.
                case OutputDataTypes.SSHORT: return InputDataTypes.SSHORT;
                case OutputDataTypes.SLONG: return InputDataTypes.SLONG;
                case OutputDataTypes.SBYTE:
                default:
                    return InputDataTypes.SBYTE;
            }
        }

        /// <summary>
        /// Sets the adjustment box's step and shown decimals from the quantization of the current
        /// limits over the internal range of the output type. It must run again whenever the limits
        /// or the output type change.
        /// </summary>
        private void SetAdjustmentIncrement()
        {
            // The output type is read from the model, not from cmbOutput. A new selection in the
            // combo therefore affects the increment only after BeforePanelLeave has written it and
            // InitPanel or a limit change runs again.
            var calcOutputDataType = ToInputDataType(this.AnalogSourceWizardData.OutputType);
            var outputValues = RaceCon.Extensions.CalculateQuantization((Double) nudMinimum.Value, (Double) nudMaximum.Value,
                 CalcOutputType.GetInternalMinValue(calcOutputDataType), CalcOutputType.GetInternalMaxValue(calcOutputDataType), 
                 CalcOutputType.GetSafetyFactor(calcOutputDataType));
            // The increment is the difference between the physical values of raw steps 2 and 1
            // under the same scale and offset, i.e. one quantization step. The offset terms
            // cancel, so it reduces to outputValues[5] / outputValues[1], rounded to 4 decimals.
            // A step below that, as a 32-bit output gives, spins by the smallest 4-decimal step.
            var diff = Math.Max(Math.Round((outputValues[5] * 2 - outputValues[2]) / outputValues[1] - ((outputValues[5] * 1 - outputValues[2]) / outputValues[1]), 4), 0.0001);
            // For example, outputValues[5] = 1 and outputValues[1] = 80 give 1 / 80 = 0.0125,
            // which becomes the increment.
            this.nudAdjustmentValue.Increment = (Decimal)diff;
            // Byte 2 of the decimal's flags word is its scale, the number of digits after the
            // point, so the spin box shows exactly as many decimals as the increment has. For
            // example, an increment of 0.0125 gives 4 decimal places.
            nudAdjustmentValue.DecimalPlaces = (Int32)BitConverter.GetBytes(Decimal.GetBits(nudAdjustmentValue.Increment)[3])[2];

        }

        /// <summary>
        /// Draw the ZedGraph.
        /// </summary>
        private void drawZedGraph()
        {
            // Picks the curve builder from the concrete wizard data type. Any other type leaves
            // the existing curves and gets only the limit band.
            if (AnalogSourceWizardData is CharCurveSourceWizardData)
            {
                updateCurveCharCurveSource();
            }
            else if (AnalogSourceWizardData is SensOffsetSourceWizardData)
            {
                updateCurveSensOffsetSource();
            }
            else if (AnalogSourceWizardData is MultipointAdjSourceWizardData)
            {
                updateCurveMultipointAdjSource();
            }
            // The band is added after the curves so its box uses the freshly computed Y scale.
            updateGraphicalObjects();
        }

        /// <summary>
        /// Draws the limit range as a light green band across the whole plot width.
        /// </summary>
        private void updateGraphicalObjects()
        {
            GraphPane pane = zedGraph.GraphPane;

            // Taking Min and Max keeps the box height positive even while the boxes hold a
            // reversed pair that IsInputValid has not yet swapped.
            double minLimitVal = (Double) Math.Min(this.nudMinimum.Value, this.nudMaximum.Value);
            double maxLimitVal = (Double) Math.Max(this.nudMinimum.Value, this.nudMaximum.Value);
            // The box spans the full chart width in chart-fraction X (0 to 1) and the limit range
            // in Y scale units, with its top-left corner at maxLimitVal. For example, limits of
            // -10 and 50 give a box at Y=50 that is 60 units tall.
            var boxObj = new BoxObj(0, maxLimitVal, 1, maxLimitVal - minLimitVal, Color.Empty, Color.FromArgb(255, Color.LightGreen));
            
            // Only the shaded box lives in GraphObjList, so it is cleared and rebuilt on every
            // redraw instead of being stacked.
            pane.GraphObjList.Clear();
            // Drawing behind the grid keeps the grid lines visible over the band, and clipping
            // hides any part of the band outside the plot area.
            boxObj.ZOrder = ZOrder.F_BehindGrid;
            boxObj.Location.CoordinateFrame = CoordType.XChartFractionYScale;
            boxObj.IsClippedToChartRect = true;
            pane.GraphObjList.Add(boxObj);
            // AxisChange recalculates the axis scales from the current curves before the control
            // repaints.
            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        /// <summary>
        /// Plots each sampling point in list order as red diamonds joined by a line. No transparent
        /// limit curve is added here, so the Y scale is fitted to the sampling points alone.
        /// </summary>
        private void updateCurveCharCurveSource()
        {
            SamplingPointListType samplingPoints = ((CharCurveSourceWizardData)this.AnalogSourceWizardData).SamplingPointList; 

            zedGraph.GraphPane.CurveList.Clear();
            PointPairList list = new PointPairList();
            foreach (SamplingPoint point in samplingPoints)
            {
                list.Add(new PointPair(point.XValue, point.YValue));
            }
            zedGraph.GraphPane.AddCurve(string.Empty, list, Color.Red, SymbolType.Diamond);
            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        private void updateCurveSensOffsetSource()
        {
            GraphPane pane = zedGraph.GraphPane;

            // Cast with as, so it relies on drawZedGraph having already checked the type.
            var data = this.AnalogSourceWizardData as SensOffsetSourceWizardData;
            PointPairList list = null;
            pane.CurveList.Clear();
            // A zero sensitivity would divide by zero, so no sensor line is drawn in that case. A
            // computed source without an input channel is also skipped, since it has no real X
            // range.
            if (data.SensitivityValue != 0)
            {
                // Either a measured source, which uses the pin range, or a computed source whose
                // channel supplied mMinX and mMaxX.
                if(!data.isComputedSource() || data.InputChannel != null)
                {
                    list = new PointPairList();
                    // Y is the inverse of the linear sensor relation, (x - offset) / sensitivity,
                    // at both ends of the X range. For example, offset 500 and sensitivity 10 over
                    // X 0 to 5000 give Y values of -50 and 450.
                    list.Add(new PointPair(this.mMinX, (this.mMinX - data.OffsetValue) / data.SensitivityValue));
                    list.Add(new PointPair(this.mMaxX, (this.mMaxX - data.OffsetValue) / data.SensitivityValue));
                    pane.AddCurve(String.Empty, list, Color.Red, SymbolType.Diamond);
                }
            }
            // This is an invisible two-point curve at x=0 spanning the limits. It makes AxisChange
            // include the limit range in the Y scale, so the shaded box stays in view.
            list = new PointPairList();
            list.Add(new PointPair(0, (Double)this.nudMinimum.Value));
            list.Add(new PointPair(0, (Double)this.nudMaximum.Value));
            pane.AddCurve(string.Empty, list, Color.Transparent, SymbolType.None);
            
            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        /// <summary>
        /// Plots each adjustment value against its 1-based position, with values rounded to 8
        /// decimal places before plotting.
        /// </summary>
        private void updateCurveMultipointAdjSource()
        {
            GraphPane pane = zedGraph.GraphPane;

            AdjustmentPoints multipointAdjValues = (this.AnalogSourceWizardData as MultipointAdjSourceWizardData).AdjustmentPoints;

            pane.CurveList.Clear();
            // With no adjustment points the curves are only cleared, and the X scale keeps
            // whatever settings it had before.
            if (multipointAdjValues != null)
            {
                PointPairList list = new PointPairList();
                for (int i = 0; i < multipointAdjValues.Count; i++)
                {
                    // For example, three values are plotted at X = 1, 2 and 3, and the axis then
                    // runs from 0.5 to 3.5.
                    list.Add(new PointPair(i + 1, Conversion.round(multipointAdjValues[i], 8)));
                }
                pane.AddCurve(string.Empty, list, Color.Red, SymbolType.Diamond);
                list = new PointPairList();
                list.Add(new PointPair(0, (Double)this.nudMinimum.Value));
                list.Add(new PointPair(0, (Double)this.nudMaximum.Value));
                pane.AddCurve(string.Empty, list, Color.Transparent, SymbolType.None);
                // The points sit at X = 1..Count, and the half-unit margins keep the outer points
                // off the chart edges. The integer steps and "f0" label the X axis by point index.
                pane.XAxis.Scale.Min = 0.5;
                pane.XAxis.Scale.Max = multipointAdjValues.Count + 0.5;
                pane.XAxis.Scale.MinorStep = pane.XAxis.Scale.MajorStep = 1;
                pane.XAxis.Scale.Format = "f0";
            }

            zedGraph.AxisChange();
            zedGraph.Refresh();
        }

        #endregion

        /// <summary>
        /// Returns true when the wizard may finish, and false when the user declines the warning
        /// about changed limits.
        /// </summary>
        public bool wantToFinish()
        {
            // Only edits of an existing source can invalidate calibration data. A new source
            // finishes without asking.
            if (this.AnalogSourceWizardData.IsEditMode())
            {
                // Cast with as, so a stored source that is not a MeasurementSource yields null.
                var measurementSource = this.AnalogSourceWizardData.MeasSource as MeasurementSource;
                // This compares the model values already written in BeforePanelLeave against the
                // source's stored limits. Any change asks for confirmation, and "No" cancels the
                // finish.
                if ((this.AnalogSourceWizardData.Min != measurementSource.Min) || (this.AnalogSourceWizardData.Max != measurementSource.Max))
                {
                    // The dialog is modal and owned by this panel. Only an explicit "No" stops the
                    // finish.
                    if (TaskDialog.MessageBox(this, Application.ProductName,
                        "Do you really want to finish?", "Changing limit minimum/maximum will harm the current calibration data.",
                        TaskDialogButtons.YesNo, SysIcons.Warning) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #region CodeASObject Widow Form designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the components created with it, such as errTip, so disposing it
            // releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMeasurementSheet = new System.Windows.Forms.Label();
            this.lblOffsetUnit = new System.Windows.Forms.Label();
            this.lblFactorUnit = new System.Windows.Forms.Label();
            this.nudFactor = new GardeVik.MSRNumericUpDown();
            this.chkForceQuantization = new System.Windows.Forms.CheckBox();
            this.nudOffset = new GardeVik.MSRNumericUpDown();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.tlpData = new System.Windows.Forms.TableLayoutPanel();
            this.nudMinimum = new GardeVik.MSRNumericUpDown();
            this.lblAdjValueUnit = new System.Windows.Forms.Label();
            this.lblSatMinUnit = new System.Windows.Forms.Label();
            this.cmbOutput = new System.Windows.Forms.ComboBox();
            this.nudMaximum = new GardeVik.MSRNumericUpDown();
            this.chkUseAdjustmentValue = new System.Windows.Forms.CheckBox();
            this.lblSatMaxUnit = new System.Windows.Forms.Label();
            this.nudAdjustmentValue = new GardeVik.ComboNumericUpDown();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.pnlForceQuant = new System.Windows.Forms.Panel();
            this.errTip = new System.Windows.Forms.ToolTip(this.components);
            var lblFactor = new System.Windows.Forms.Label();
            var lblOffset = new System.Windows.Forms.Label();
            var lblMinimum = new System.Windows.Forms.Label();
            var lblMaximum = new System.Windows.Forms.Label();
            var lblOutput = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            this.tlpData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximum)).BeginInit();
            this.pnlForceQuant.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFactor
            // 
            lblFactor.AutoSize = true;
            lblFactor.Location = new System.Drawing.Point(18, 31);
            lblFactor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblFactor.Name = "lblFactor";
            lblFactor.Size = new System.Drawing.Size(37, 13);
            lblFactor.TabIndex = 1;
            lblFactor.Text = "&Factor";
            // 
            // lblOffset
            // 
            lblOffset.AutoSize = true;
            lblOffset.Location = new System.Drawing.Point(18, 57);
            lblOffset.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblOffset.Name = "lblOffset";
            lblOffset.Size = new System.Drawing.Size(35, 13);
            lblOffset.TabIndex = 4;
            lblOffset.Text = "&Offset";
            // 
            // lblMinimum
            // 
            lblMinimum.AutoSize = true;
            this.tlpData.SetColumnSpan(lblMinimum, 3);
            lblMinimum.Location = new System.Drawing.Point(13, 0);
            lblMinimum.Name = "lblMinimum";
            lblMinimum.Size = new System.Drawing.Size(71, 13);
            lblMinimum.TabIndex = 0;
            lblMinimum.Text = "Limit m&inimum";
            // 
            // lblMaximum
            // 
            lblMaximum.AutoSize = true;
            this.tlpData.SetColumnSpan(lblMaximum, 3);
            lblMaximum.Location = new System.Drawing.Point(13, 45);
            lblMaximum.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblMaximum.Name = "lblMaximum";
            lblMaximum.Size = new System.Drawing.Size(74, 13);
            lblMaximum.TabIndex = 3;
            lblMaximum.Text = "Limit m&aximum";
            // 
            // lblOutput
            // 
            lblOutput.AutoSize = true;
            this.tlpData.SetColumnSpan(lblOutput, 3);
            lblOutput.Location = new System.Drawing.Point(13, 90);
            lblOutput.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblOutput.Name = "lblOutput";
            lblOutput.Size = new System.Drawing.Size(86, 13);
            lblOutput.TabIndex = 6;
            lblOutput.Text = "&Output data type";
            // 
            // lblMeasurementSheet
            // 
            this.lblMeasurementSheet.AutoSize = true;
            this.tlpData.SetColumnSpan(this.lblMeasurementSheet, 3);
            this.lblMeasurementSheet.Dock = DockStyle.Bottom;
            this.lblMeasurementSheet.Location = new System.Drawing.Point(13, 281);
            this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMeasurementSheet.Name = "lblMeasurementSheet";
            this.lblMeasurementSheet.Size = new System.Drawing.Size(192, 13);
            this.lblMeasurementSheet.TabIndex = 12;
            this.lblMeasurementSheet.Text = "&Measurement sheet";
            this.lblMeasurementSheet.Visible = false;
            // 
            // lblOffsetUnit
            // 
            this.lblOffsetUnit.AutoSize = true;
            this.lblOffsetUnit.Location = new System.Drawing.Point(134, 57);
            this.lblOffsetUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOffsetUnit.Name = "lblOffsetUnit";
            this.lblOffsetUnit.Size = new System.Drawing.Size(0, 13);
            this.lblOffsetUnit.TabIndex = 6;
            // 
            // lblFactorUnit
            // 
            this.lblFactorUnit.AutoSize = true;
            this.lblFactorUnit.Location = new System.Drawing.Point(134, 31);
            this.lblFactorUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblFactorUnit.Name = "lblFactorUnit";
            this.lblFactorUnit.Size = new System.Drawing.Size(31, 13);
            this.lblFactorUnit.TabIndex = 3;
            this.lblFactorUnit.Text = "x/inc";
            // 
            // nudFactor
            // 
            this.nudFactor.AutoDecimalPlaces = true;
            this.nudFactor.Enabled = false;
            this.nudFactor.Location = new System.Drawing.Point(59, 29);
            this.nudFactor.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudFactor.Name = "nudFactor";
            this.nudFactor.Size = new System.Drawing.Size(69, 20);
            this.nudFactor.TabIndex = 2;
            this.nudFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkForceQuantization
            // 
            this.chkForceQuantization.AutoSize = true;
            this.chkForceQuantization.Location = new System.Drawing.Point(0, 6);
            this.chkForceQuantization.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.chkForceQuantization.Name = "chkForceQuantization";
            this.chkForceQuantization.Size = new System.Drawing.Size(113, 17);
            this.chkForceQuantization.TabIndex = 0;
            this.chkForceQuantization.Text = "&Force quantization";
            this.chkForceQuantization.UseVisualStyleBackColor = true;
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.Enabled = false;
            this.nudOffset.Location = new System.Drawing.Point(59, 55);
            this.nudOffset.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(69, 20);
            this.nudOffset.TabIndex = 5;
            this.nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Location = new System.Drawing.Point(10, 10);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0D;
            this.zedGraph.ScrollMaxX = 0D;
            this.zedGraph.ScrollMaxY = 0D;
            this.zedGraph.ScrollMaxY2 = 0D;
            this.zedGraph.ScrollMinX = 0D;
            this.zedGraph.ScrollMinY = 0D;
            this.zedGraph.ScrollMinY2 = 0D;
            this.zedGraph.Size = new System.Drawing.Size(372, 321);
            this.zedGraph.TabIndex = 2;
            this.zedGraph.TabStop = false;
            // 
            // tlpData
            // 
            this.tlpData.ColumnCount = 3;
            this.tlpData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpData.Controls.Add(this.lblMeasurementSheet, 0, 9);
            this.tlpData.Controls.Add(lblMinimum, 0, 0);
            this.tlpData.Controls.Add(this.nudMinimum, 0, 1);
            this.tlpData.Controls.Add(this.lblAdjValueUnit, 2, 7);
            this.tlpData.Controls.Add(this.lblSatMinUnit, 2, 1);
            this.tlpData.Controls.Add(lblMaximum, 0, 2);
            this.tlpData.Controls.Add(this.cmbOutput, 0, 5);
            this.tlpData.Controls.Add(this.nudMaximum, 0, 3);
            this.tlpData.Controls.Add(lblOutput, 0, 4);
            this.tlpData.Controls.Add(this.chkUseAdjustmentValue, 0, 6);
            this.tlpData.Controls.Add(this.lblSatMaxUnit, 2, 3);
            this.tlpData.Controls.Add(this.nudAdjustmentValue, 0, 7);
            this.tlpData.Controls.Add(this.cmbMeasurementSheet, 0, 11);
            this.tlpData.Controls.Add(this.pnlForceQuant, 0, 8);
            this.tlpData.Dock = System.Windows.Forms.DockStyle.Right;
            this.tlpData.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tlpData.Location = new System.Drawing.Point(382, 10);
            this.tlpData.Margin = new System.Windows.Forms.Padding(0);
            this.tlpData.Name = "tlpData";
            this.tlpData.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tlpData.RowCount = 12;
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpData.Size = new System.Drawing.Size(208, 321);
            this.tlpData.TabIndex = 0;
            // 
            // nudMinimum
            // 
            this.nudMinimum.AutoDecimalPlaces = true;
            this.tlpData.SetColumnSpan(this.nudMinimum, 2);
            this.nudMinimum.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMinimum.Location = new System.Drawing.Point(13, 16);
            this.nudMinimum.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudMinimum.Name = "nudMinimum";
            this.nudMinimum.Size = new System.Drawing.Size(160, 20);
            this.nudMinimum.TabIndex = 1;
            this.nudMinimum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMinimum.ValueChanged += new System.EventHandler(this.nudMinimum_ValueChanged);
            // 
            // lblAdjValueUnit
            // 
            this.lblAdjValueUnit.AutoSize = true;
            this.lblAdjValueUnit.Location = new System.Drawing.Point(179, 159);
            this.lblAdjValueUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblAdjValueUnit.Name = "lblAdjValueUnit";
            this.lblAdjValueUnit.Size = new System.Drawing.Size(26, 13);
            this.lblAdjValueUnit.TabIndex = 10;
            this.lblAdjValueUnit.Text = "Unit";
            // 
            // lblSatMinUnit
            // 
            this.lblSatMinUnit.AutoSize = true;
            this.lblSatMinUnit.Location = new System.Drawing.Point(179, 19);
            this.lblSatMinUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblSatMinUnit.Name = "lblSatMinUnit";
            this.lblSatMinUnit.Size = new System.Drawing.Size(26, 13);
            this.lblSatMinUnit.TabIndex = 2;
            this.lblSatMinUnit.Text = "Unit";
            // 
            // cmbOutput
            // 
            this.cmbOutput.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbOutput.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlpData.SetColumnSpan(this.cmbOutput, 2);
            this.cmbOutput.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutput.Location = new System.Drawing.Point(13, 106);
            this.cmbOutput.Name = "cmbOutput";
            this.cmbOutput.Size = new System.Drawing.Size(160, 21);
            this.cmbOutput.TabIndex = 7;
            // 
            // nudMaximum
            // 
            this.nudMaximum.AutoDecimalPlaces = true;
            this.tlpData.SetColumnSpan(this.nudMaximum, 2);
            this.nudMaximum.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMaximum.Location = new System.Drawing.Point(13, 61);
            this.nudMaximum.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudMaximum.Name = "nudMaximum";
            this.nudMaximum.Size = new System.Drawing.Size(160, 20);
            this.nudMaximum.TabIndex = 4;
            this.nudMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMaximum.ValueChanged += new System.EventHandler(this.nudMaximum_ValueChanged);
            // 
            // chkUseAdjustmentValue
            // 
            this.chkUseAdjustmentValue.AutoSize = true;
            this.tlpData.SetColumnSpan(this.chkUseAdjustmentValue, 3);
            this.chkUseAdjustmentValue.Location = new System.Drawing.Point(13, 136);
            this.chkUseAdjustmentValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.chkUseAdjustmentValue.Name = "chkUseAdjustmentValue";
            this.chkUseAdjustmentValue.Size = new System.Drawing.Size(128, 17);
            this.chkUseAdjustmentValue.TabIndex = 8;
            this.chkUseAdjustmentValue.Text = "&Use adjustment value";
            this.chkUseAdjustmentValue.UseVisualStyleBackColor = true;
            this.chkUseAdjustmentValue.CheckedChanged += new System.EventHandler(this.chkUseAdjustmentValue_CheckedChanged);
            // 
            // lblSatMaxUnit
            // 
            this.lblSatMaxUnit.AutoSize = true;
            this.lblSatMaxUnit.Location = new System.Drawing.Point(179, 64);
            this.lblSatMaxUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblSatMaxUnit.Name = "lblSatMaxUnit";
            this.lblSatMaxUnit.Size = new System.Drawing.Size(26, 13);
            this.lblSatMaxUnit.TabIndex = 5;
            this.lblSatMaxUnit.Text = "Unit";
            // 
            // nudAdjustmentValue
            // 
            this.tlpData.SetColumnSpan(this.nudAdjustmentValue, 2);
            this.nudAdjustmentValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudAdjustmentValue.Enabled = false;
            this.nudAdjustmentValue.Location = new System.Drawing.Point(13, 156);
            this.nudAdjustmentValue.MinimumSize = new System.Drawing.Size(0, 24);
            this.nudAdjustmentValue.Name = "nudAdjustmentValue";
            this.nudAdjustmentValue.Size = new System.Drawing.Size(160, 24);
            this.nudAdjustmentValue.TabIndex = 9;
            this.nudAdjustmentValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlpData.SetColumnSpan(this.cmbMeasurementSheet, 3);
            this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(13, 297);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(192, 21);
            this.cmbMeasurementSheet.TabIndex = 13;
            this.cmbMeasurementSheet.Visible = false;
            // 
            // pnlForceQuant
            // 
            this.tlpData.SetColumnSpan(this.pnlForceQuant, 3);
            this.pnlForceQuant.Controls.Add(this.chkForceQuantization);
            this.pnlForceQuant.Controls.Add(this.lblOffsetUnit);
            this.pnlForceQuant.Controls.Add(lblOffset);
            this.pnlForceQuant.Controls.Add(lblFactor);
            this.pnlForceQuant.Controls.Add(this.nudOffset);
            this.pnlForceQuant.Controls.Add(this.lblFactorUnit);
            this.pnlForceQuant.Controls.Add(this.nudFactor);
            this.pnlForceQuant.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlForceQuant.Location = new System.Drawing.Point(13, 186);
            this.pnlForceQuant.Name = "pnlForceQuant";
            this.pnlForceQuant.Size = new System.Drawing.Size(192, 86);
            this.pnlForceQuant.TabIndex = 11;
            this.pnlForceQuant.Visible = false;
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // PanelAnalogSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(this.tlpData);
            this.Description = "Adjust the analog source properties.";
            this.FocusedControl = this.nudMinimum;
            this.Headline = "Analog Source Properties";
            this.Name = "PanelAnalogSource";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            this.tlpData.ResumeLayout(false);
            this.tlpData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximum)).EndInit();
            this.pnlForceQuant.ResumeLayout(false);
            this.pnlForceQuant.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Platform platform
        {
            // The owning device is cast directly to Platform, so a device of another type throws
            // InvalidCastException.
            get { return (Platform)AnalogSourceWizardData.Device; }
        }


        /// <summary>
        /// Owns the components created with it in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The limit spin boxes. Their ValueChanged events are wired in InitializeComponent to the
        /// handlers that update the adjustment bounds, the increment and the chart.
        /// </summary>
        protected GardeVik.MSRNumericUpDown nudMaximum;
        protected GardeVik.MSRNumericUpDown nudMinimum;
        protected System.Windows.Forms.Label lblSatMaxUnit;
        protected System.Windows.Forms.Label lblSatMinUnit;
        protected System.Windows.Forms.ComboBox cmbOutput;
        /// <summary>
        /// Accepts either a number or a variable. Its bounds follow the limits and its increment
        /// comes from SetAdjustmentIncrement.
        /// </summary>
        protected ComboNumericUpDown nudAdjustmentValue;
        protected System.Windows.Forms.Label lblAdjValueUnit;
        protected ZedGraphControl zedGraph;
        protected System.Windows.Forms.TableLayoutPanel tlpData;
        /// <summary>
        /// Shows validation errors next to the limit boxes and is cleared whenever validation
        /// passes or the user goes back.
        /// </summary>
        protected System.Windows.Forms.ToolTip errTip;
        protected System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private System.Windows.Forms.Label lblMeasurementSheet;
        protected System.Windows.Forms.CheckBox chkForceQuantization;
        protected GardeVik.MSRNumericUpDown nudOffset;
        protected GardeVik.MSRNumericUpDown nudFactor;
        protected System.Windows.Forms.Label lblFactorUnit;
        protected System.Windows.Forms.Label lblOffsetUnit;
        protected Panel pnlForceQuant;
        protected CheckBox chkUseAdjustmentValue;
        /// <summary>
        /// X range for the sensitivity/offset line. InitPanel resets it to 0 to 5000 and may then
        /// replace it before drawing.
        /// </summary>
        private double mMinX;
        private double mMaxX = 5000;
    }
}
