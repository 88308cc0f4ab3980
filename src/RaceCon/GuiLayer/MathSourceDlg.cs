/*
 * Builds the two-page wizard dialog that creates a new math source or edits an existing one. The
 * formula page (ctrlMathExpression) and the output page (ctrlMathOutput) take turns in row 2 of
 * tlpMain; mCurrentPage records which one is shown. The constructor fills both controls from
 * mathSource, or from defaults when it is null. Forward checks the formula and rebuilds the raster
 * list before showing the output page. OK checks the formula and the inputs, then passes
 * mathSource to CreateOrChangeSource. CreateSource builds a fresh MathSource from the controls,
 * and GetChanges turns each difference from the edited source into a CmdValueChanged command.
 */
using log4net;
using GardeVik;
using GardeVik;
using App.Properties;
using static GardeVik.DialogForm;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Core.MathSourceModule.GuiLayer;

namespace RaceCon.GuiLayer
{
    internal sealed class MathSourceDlg : PinlessSourceDlg
    {
        /// <summary>
        /// Input channels offered to the expression control, taken from the logger with master
        /// device channels excluded.
        /// </summary>
        private readonly List<BoxElement> mChannelList;

        /// <summary>
        /// The source being edited; null when the dialog creates a new one.
        /// </summary>
        private readonly MathSource mathSource;

        private enum WizardPages {
            Formula,
            Output
        }

        /// <summary>
        /// Starts at Formula, the first enum value, so the constructor's first
        /// setWizardPage(Formula) call does not suspend drawing.
        /// </summary>
        private WizardPages mCurrentPage;

        private MathExpressionCtrl ctrlMathExpression;
        private MathOutputCtrl ctrlMathOutput;
        private MSRTextBox tbxName;
        private MSRTextBox tbxDescription;
        private TableLayoutPanel tlpMain;
        private Label lblName;

        /// <summary>
        /// Uses the source's Parent as the container; if Parent is not a MathSourceContainer, the
        /// 'as' cast passes null to the base.
        /// </summary>
        public MathSourceDlg(MathSource mathSource) : this(mathSource.Parent as MathSourceContainer, mathSource)
        {
        }
        public MathSourceDlg(MathSourceContainer container, MathSource mathSource = null) : base(container)
        {
            InitializeComponent();
            this.mathSource = mathSource;

            mChannelList = mLogger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false);

            // Fills the data type combo with enum descriptions and preselects FLOAT; an existing
            // source overwrites this selection further down.
            ctrlMathOutput.DataTypes.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
            ctrlMathOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(OutputDataTypeMath.FLOAT);

            ctrlMathOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));

            // The stored formula is converted to the hashtag pattern for editing; CreateSource and
            // GetChanges convert it back to channel refs.
            ctrlMathExpression.initialize(mLogger, new string[]
            {
                this.mathSource != null ? this.mathSource.ReplaceMathChannelRefsToHashtagPattern(this.mathSource.Formula, typeof(MathChannelRef)) : string.Empty
            }, 0, this.mathSource?.Name ?? string.Empty, mChannelList);

            // The page is set before the controls are filled, which also sets the button states
            // for the formula page.
            setWizardPage(WizardPages.Formula);

            if (this.mathSource != null) {
                tbxName.Text = this.mathSource.Name;
                tbxDescription.Text = this.mathSource.Description;
                // Explicit double-to-decimal casts throw OverflowException for NaN, infinity or
                // values outside the decimal range.
                ctrlMathOutput.MinimumValue = (decimal)this.mathSource.Min;
                ctrlMathOutput.MaximumValue = (decimal)this.mathSource.Max;
                ctrlMathOutput.FactorValue = (decimal)this.mathSource.Factor;
                ctrlMathOutput.OffsetValue = (decimal)this.mathSource.Offset;
                ctrlMathOutput.ForceQuantization = this.mathSource.ForceQuantization;
                ctrlMathOutput.SourceDataTypeMath = this.mathSource.MathOutputType;
                ctrlMathOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(this.mathSource.MathOutputType);
                int raster = (int)this.mathSource.MathRaster;
                // Treats the enum's integer value as a list position and selects it only if that
                // many items exist; for example, raster value 3 with only 2 items leaves the
                // selection unchanged.
                if (ctrlMathOutput.Raster.Items.Count > raster) {
                    ctrlMathOutput.Raster.SelectedIndex = (int)this.mathSource.MathRaster;
                }
                ctrlMathOutput.UnitGroup = mathSource.UnitGroup;
                ctrlMathOutput.Unit = mathSource.Unit;
            }
            // Called after all values are assigned, so the control starts from the loaded state.
            ctrlMathOutput.Init();
        }

        private string SourceName => tbxName.Text.Trim();
        private string SourceDescription => tbxDescription.Text.Trim();
        private string SourceFormula => ctrlMathExpression.Formula.Trim();

        #region Event Handling

        /// <summary>
        /// F3 moves focus to the channel list; returning true stops the key from being processed
        /// further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F3)
            {
                ctrlMathExpression.lstChannels.Focus();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows one page by placing its control in column 0, row 2, spanning both columns. Drawing
        /// is suspended only when the page actually changes, so a repeated call to the current page
        /// is not repainted.
        /// </summary>
        private void setWizardPage(WizardPages page) {
            if (mCurrentPage != page) {
                this.SuspendDrawing();
            }

            // Both controls are removed first so that only the chosen page sits in the shared
            // cell.
            tlpMain.Controls.Remove(ctrlMathOutput);
            tlpMain.Controls.Remove(ctrlMathExpression);

            switch (page) {
                case WizardPages.Formula:
                    tlpMain.Controls.Add(ctrlMathExpression, 0, 2);
                    tlpMain.SetColumnSpan(ctrlMathExpression, 2);

                    // Forward is enabled on the formula page only when the expert user interface
                    // setting is on.
                    SetButtonState(ButtonsType.Forward, RcSettings.Default.UserInterfaceExpert);
                    SetButtonState(ButtonsType.Back, false);
                    break;

                case WizardPages.Output:
                    tlpMain.Controls.Add(ctrlMathOutput, 0, 2);
                    tlpMain.SetColumnSpan(ctrlMathOutput, 2);

                    SetButtonState(ButtonsType.Forward, false);
                    SetButtonState(ButtonsType.Back, true);
                    break;
                default:
                    break;
            }

            if (mCurrentPage != page) {
                this.ResumeDrawing(true);
            }

            // Updated last, because the two checks above compare against the previous page.
            mCurrentPage = page;
        }

        /// <summary>
        /// Rebuilds the raster list. It keeps defaultSelection if the list contains it; otherwise
        /// it selects _1 when the formula has enhanced functions and On_Demand when it does not. It
        /// then removes On_Demand for formulas with enhanced functions.
        /// </summary>
        private void InitializeMathRaster(string defaultSelection)
        {
            ctrlMathOutput.Raster.Items.Clear();
            ctrlMathOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));
            string superSample16 = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand);
            if (!string.IsNullOrEmpty(defaultSelection) && ctrlMathOutput.Raster.Items.Contains(defaultSelection)) {
                ctrlMathOutput.Raster.SelectedItem = defaultSelection;
            }
            if (ctrlMathOutput.Raster.SelectedItem == null) {
                ctrlMathOutput.Raster.SelectedItem = ctrlMathExpression.ContainsEnhFunc ? EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._1) : superSample16;
            }
            {
                // Passes the enhanced-function flag to the output control.
                ctrlMathOutput.containsEnhFunc = ctrlMathExpression.ContainsEnhFunc;
                //SuperSample is not allowed for enhanced hysteresis function(s) - switch to default raster 1ms
                if (!RcSettings.Default.UserInterfaceExpert && ctrlMathExpression.ContainsEnhFunc && Equals(ctrlMathOutput.Raster.SelectedItem, superSample16)) {
                    ctrlMathOutput.Raster.SelectedItem = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._1);
                }

                // Example: the edited source has raster On_Demand and the formula now has an
                // enhanced function. A non-expert user was already switched to _1 above; for an
                // expert user, index 0 is selected here, and then the On_Demand item is removed
                // either way.
                if (ctrlMathExpression.ContainsEnhFunc && ctrlMathOutput.Raster.Items.Contains(superSample16)) {
                    if (Equals(ctrlMathOutput.Raster.SelectedItem, superSample16)) {
                        ctrlMathOutput.Raster.SelectedIndex = 0;  //select first - 1ms
                    }
                    ctrlMathOutput.Raster.Items.Remove(superSample16);
                }
            }
        }

        /// <summary>
        /// Returns true when all inputs are valid. Errors are cleared first, so only the problems
        /// from this call remain marked.
        /// </summary>
        private bool CheckUserInputs()
        {
            bool mustReturn = false;
            errProvider.Clear();

            if (string.IsNullOrEmpty(SourceName))
            {
                errProvider.SetError(lblName, Resources.strPleaseEnterMathSourceName);
                mustReturn = true;
            }
            else
            {
                try
                {
                    // Name validation runs only for a new source or a changed name; a new source
                    // uses a temporary MathSource(true) to validate against mContainer.
                    if (mathSource == null || mathSource.Name != SourceName)    //skip name validation when editing unchanged name
                    {
                        (mathSource ?? new MathSource(true)).ValidateName(SourceName, mContainer);
                    }
                }
                catch (NameValidationException valExp)
                {
                    errProvider.SetError(lblName, valExp.Message);
                    mustReturn = true;
                }
            }

            if (!ctrlMathOutput.checkUserInput()) {
                mustReturn = true;

                // Switches to the output page so that the control's error is visible.
                if (mCurrentPage != WizardPages.Output) {
                    setWizardPage(WizardPages.Output);
                }
            }

            return mustReturn == false;
        }

        #endregion

        #region Overriden PinlessSourceDlg methods

        /// <summary>
        /// Builds a new source from the controls. A missing raster selection falls back to
        /// GetDefaultMathRaster. Min, max, unit and quantization fields are copied only in expert
        /// mode; in other modes the new source keeps its own defaults.
        /// </summary>
        private protected override PinLessMeasurementSource CreateSource()
        {
            MathSource mathSource = new MathSource(mLogger, SourceName, SourceDescription);
            mathSource.Formula = SourceFormula;
            mathSource.MathOutputType = EnumDesc.GetValue<OutputDataTypeMath>(
                (string)ctrlMathOutput.DataTypes.SelectedItem);

            mathSource.MathRaster = ctrlMathOutput.Raster.SelectedItem == null ? GetDefaultMathRaster() :
                EnumDesc.GetValue<PinLessMeasurementSource.GridTypesMath>((string)ctrlMathOutput.Raster.SelectedItem);

            List<Channel> channels;
            string bError;
            // When the formula's referenced channels can't be resolved, the channel refs stay
            // unassigned.
            if (mLogger.getFormulaReferencedChannels(new[] { SourceFormula }, out channels, out bError))
            {
                List<MathChannelRef> existingMathChannelRef = mathSource.getDirectBoxElementList<MathChannelRef>();

                // The i-th referenced channel goes into the i-th existing MathChannelRef, so the
                // source must already hold a ref at each index used. A channel that is a child of
                // this source is taken out of the list and not assigned.
                for (int i = 0, j = 1; i < channels.Count; ++i, ++j)
                {
                    Channel refChannel = channels[i];
                    if (!refChannel.isChild(mathSource))
                    {
                        MathChannelRef existingRef = existingMathChannelRef[i];
                        existingRef.Channel = refChannel;
                    }
                    else
                    {
                        channels.RemoveAt(i);
                    }
                }
            }

            // The formula is upgraded before the hashtag patterns are turned back into channel
            // refs, the form in which the formula is stored.
            mathSource.UpgradeFormula(mLogger);

            mathSource.Formula = mathSource.ReplaceHashtagPatternToMathChannelRefs(mathSource.Formula, typeof(MathChannelRef));

            if (RcSettings.Default.UserInterfaceExpert)
            {
                mathSource.Min = (double)ctrlMathOutput.MinimumValue;
                mathSource.Max = (double)ctrlMathOutput.MaximumValue;
                mathSource.ForceQuantization = ctrlMathOutput.ForceQuantization;
                if (ctrlMathOutput.ForceQuantization)
                {
                    // Factor and offset are copied only when quantization is forced.
                    mathSource.Factor = (double)ctrlMathOutput.FactorValue;
                    mathSource.Offset = (double)ctrlMathOutput.OffsetValue;
                }

                mathSource.UnitGroup = ctrlMathOutput.UnitGroup;
                mathSource.Unit = ctrlMathOutput.Unit;
            }

            return mathSource;
        }

        /// <summary>
        /// Same default that InitializeMathRaster uses: _1 with enhanced functions, otherwise
        /// On_Demand.
        /// </summary>
        private PinLessMeasurementSource.GridTypesMath GetDefaultMathRaster()
        {
            return ctrlMathExpression.ContainsEnhFunc
                       ? PinLessMeasurementSource.GridTypesMath._1
                       : PinLessMeasurementSource.GridTypesMath.On_Demand;
        }

        /// <summary>
        /// Compares the controls with the edited mathSource and adds a CmdValueChanged (object,
        /// property, old value, new value) for each difference. It dereferences mathSource, so it
        /// is only meaningful in edit mode. Unlike CreateSource, every field is compared whatever
        /// the expert setting.
        /// </summary>
        private protected override IList<ICmd> GetChanges()
        {
            List<ICmd> list = new List<ICmd>();
            if (SourceName != mathSource.Name)
            {
                list.Add(new CmdValueChanged(mathSource, "Name", mathSource.Name, SourceName));
            }
            if (SourceDescription != mathSource.Description)
            {
                list.Add(new CmdValueChanged(mathSource, "Description", mathSource.Description, SourceDescription));
            }
            {
                List<MathChannelRef> existingMathChannelRef = mathSource.getDirectBoxElementList<MathChannelRef>();
                // Ref indexes are fixed before refs are matched by position below.
                PinLessMeasurementSource.FixRefIndexes(existingMathChannelRef);

                List<Channel> channels;
                string bError;
                if (mLogger.getFormulaReferencedChannels(new[] { SourceFormula }, out channels, out bError))
                {
                    // A temporary source upgrades the edited formula the same way CreateSource
                    // does, so that the resulting formula can be compared with the stored one.
                    MathSource convertSource = new MathSource(mLogger, SourceName, SourceDescription) { Formula = SourceFormula };
                    convertSource.UpgradeFormula(mLogger);

                    string newFormula =
                        PinLessMeasurementSource.ReplaceHashtagPatternToMathChannelRefs(convertSource.Formula, channels, existingMathChannelRef);
                    if (newFormula != mathSource.Formula)
                    {
                        list.Add(new CmdValueChanged(mathSource, "Formula", mathSource.Formula, newFormula));
                    }

                    // Exactly four refs are visited, so the source must hold at least four.
                    // Example: a formula with 2 channels compares refs 0 and 1 by reference and
                    // clears refs 2 and 3 if they still point to a channel.
                    for (int j = 0; j < 4; j++)
                    {
                        MathChannelRef existingRef = existingMathChannelRef[j];
                        if (j < channels.Count)
                        {
                            if (!ReferenceEquals(existingRef.Channel, channels[j]))
                            {
                                list.Add(new CmdValueChanged(existingRef, "Channel", existingRef.Channel, channels[j]));
                            }
                        }
                        else if (existingRef.Channel != null)
                        {
                            list.Add(new CmdValueChanged(existingRef, "Channel", existingRef.Channel, null));
                        }
                    }
                }
            }

            if ((double)ctrlMathOutput.MinimumValue != mathSource.Min)
            {
                list.Add(new CmdValueChanged(mathSource, "Min", mathSource.Min, (double)ctrlMathOutput.MinimumValue));
            }
            if ((double)ctrlMathOutput.MaximumValue != mathSource.Max)
            {
                list.Add(new CmdValueChanged(mathSource, "Max", mathSource.Max, (double)ctrlMathOutput.MaximumValue));
            }
            if (ctrlMathOutput.ForceQuantization != mathSource.ForceQuantization)
            {
                list.Add(new CmdValueChanged(mathSource, "ForceQuantization", mathSource.ForceQuantization, ctrlMathOutput.ForceQuantization));
            }
            if ((double)ctrlMathOutput.FactorValue != mathSource.Factor)
            {
                list.Add(new CmdValueChanged(mathSource, "Factor", mathSource.Factor, (double)ctrlMathOutput.FactorValue));
            }
            if ((double)ctrlMathOutput.OffsetValue != mathSource.Offset)
            {
                list.Add(new CmdValueChanged(mathSource, "Offset", mathSource.Offset, (double)ctrlMathOutput.OffsetValue));
            }

            // Assumes a data type is selected; the constructor always preselects one.
            OutputDataTypeMath outputDataType = EnumDesc.GetValue<OutputDataTypeMath>(ctrlMathOutput.DataTypes.SelectedItem.ToString());
            if (outputDataType != mathSource.MathOutputType)
            {
                list.Add(new CmdValueChanged(mathSource, "MathOutputType", mathSource.MathOutputType, outputDataType));
            }

            // Same fallback as in CreateSource, so an unselected raster compares as the default.
            var newMathRaster = ctrlMathOutput.Raster.SelectedItem == null ? GetDefaultMathRaster() :
                EnumDesc.GetValue<PinLessMeasurementSource.GridTypesMath>(ctrlMathOutput.Raster.SelectedItem.ToString());
            if (newMathRaster != mathSource.MathRaster)
            {
                list.Add(new CmdValueChanged(mathSource, "MathRaster", mathSource.MathRaster, newMathRaster));
            }

            // Static Equals also handles null units and unit groups on either side.
            if (!Equals(mathSource.UnitGroup, ctrlMathOutput.UnitGroup))
            {
                list.Add(new CmdValueChanged(mathSource, "UnitGroup", mathSource.UnitGroup, ctrlMathOutput.UnitGroup));
            }

            if (!Equals(mathSource.Unit, ctrlMathOutput.Unit))
            {
                HandleUnitChanged(mathSource, ctrlMathOutput.Unit, list);
            }

            return list;
        }

        /// <summary>
        /// For each user channel directly under src, every linked element that implements
        /// IDependingOnUnitChange adds its own commands. The Unit change is appended after these
        /// commands. The method is static and uses no dialog state.
        /// </summary>
        internal static void HandleUnitChanged(MeasurementSourceBase src, string newUnit, IList<ICmd> cmdList)
        {
            var channels = src.getDirectBoxElementList<UserChannel>();
            channels.ForEach(chn =>
            {
                chn.getLinkedElements<BoxElement>()
                    .ForEach(element => (element as IDependingOnUnitChange)?.AdjustDependentUnits(chn, newUnit, cmdList));
            });
            cmdList.Add(new CmdValueChanged(src, "Unit", src.Unit, newUnit));
        }

        #endregion

        #region UI EventHandling

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Each button's Tag holds its ButtonsType.
            ButtonsType bt = (ButtonsType)((Button)sender).Tag;
            switch (bt)
            {
                case ButtonsType.Back:
                    if (mCurrentPage != WizardPages.Formula)
                    {
                        setWizardPage(WizardPages.Formula);
                    }
                    // Forward is enabled here even when the expert setting disabled it on the
                    // first visit to the formula page.
                    SetButtonState(ButtonsType.Forward, true);
                    break;
                case ButtonsType.Forward:
                    if (mCurrentPage == WizardPages.Formula && ctrlMathExpression.checkFormula())
                    {
                        // The list is rebuilt on each Forward so that it reflects the current
                        // formula; an existing source's raster is offered as the default
                        // selection.
                        InitializeMathRaster(mathSource != null ? EnumDesc.GetDescription(mathSource.MathRaster) : null);
                        setWizardPage(WizardPages.Output);
                        SetButtonState(ButtonsType.Back, true);
                    }
                    break;
                case ButtonsType.OkClose:
                case ButtonsType.OkNew:
                    // Both checks run before they are combined, so errors from both are shown at
                    // once.
                    bool valFormula = ctrlMathExpression.checkFormula() == true;
                    bool valInputs = CheckUserInputs() == true;
                    if (!valFormula || !valInputs)
                    {
                        // DialogResult.None keeps the dialog open after a failed check.
                        DialogResult = DialogResult.None;
                        return;
                    }
                    CreateOrChangeSource(mathSource);
                    break;
                default:
                    return;
            }
        }

        private void tbxName_TextChanged(object sender, EventArgs e)
        {
            // Keeps the expression control's owner name in step with the name box.
            ctrlMathExpression.OwnerName = SourceName;
        }


        #endregion

        #region Designer

        /// <summary>
        /// Both page controls are added to row 2 here; the constructor's setWizardPage call then
        /// leaves only one of them in place.
        /// </summary>
        private void InitializeComponent()
        {
            lblName = new Label();
            ctrlMathExpression = new MathExpressionCtrl();
            ctrlMathOutput = new MathOutputCtrl();
            tbxName = new MSRTextBox();
            tbxDescription = new MSRTextBox();
            tlpMain = new TableLayoutPanel();
            Label lblDesc = new Label();
            tlpMain.SuspendLayout();
            SuspendLayout();

            pnlBottom.Location = new Point(0, 518);

            lblDesc.AutoSize = true;
            lblDesc.Location = new Point(9, 37);
            lblDesc.Margin = new Padding(3, 5, 3, 0);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(63, 13);
            lblDesc.TabIndex = 2;
            lblDesc.Text = "&Description:";

            lblName.AutoSize = true;
            lblName.Location = new Point(9, 11);
            lblName.Margin = new Padding(3, 5, 3, 0);
            lblName.Name = "lblName";
            lblName.Size = new Size(38, 13);
            lblName.TabIndex = 0;
            lblName.Text = "Na&me:";

            ctrlMathExpression.AutoSize = true;
            ctrlMathExpression.Dock = DockStyle.Fill;
            ctrlMathExpression.Location = new Point(78, 61);
            ctrlMathExpression.Name = "ctrlMathExpression";
            ctrlMathExpression.Size = new Size(617, 389);
            ctrlMathExpression.TabIndex = 1;

            ctrlMathOutput.Dock = DockStyle.Fill;
            ctrlMathOutput.Location = new Point(9, 61);
            ctrlMathOutput.Name = "ctrlMathOutput";
            ctrlMathOutput.Size = new Size(63, 389);
            ctrlMathOutput.TabIndex = 2;

            tbxName.Dock = DockStyle.Top;
            tbxName.Location = new Point(78, 9);
            tbxName.MnemonicControl = lblName;
            tbxName.Name = "tbxName";
            tbxName.Size = new Size(617, 20);
            tbxName.TabIndex = 1;
            tbxName.TextChanged += tbxName_TextChanged;

            tbxDescription.Dock = DockStyle.Top;
            tbxDescription.Location = new Point(78, 35);
            tbxDescription.MnemonicControl = lblDesc;
            tbxDescription.Name = "tbxDescription";
            tbxDescription.Size = new Size(617, 20);
            tbxDescription.TabIndex = 3;

            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMain.Controls.Add(lblName, 0, 0);
            tlpMain.Controls.Add(ctrlMathExpression, 1, 2);
            tlpMain.Controls.Add(ctrlMathOutput, 0, 2);
            tlpMain.Controls.Add(lblDesc, 0, 1);
            tlpMain.Controls.Add(tbxName, 1, 0);
            tlpMain.Controls.Add(tbxDescription, 1, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new Point(0, 59);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(6);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.Size = new Size(704, 459);
            tlpMain.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = SystemColors.Control;
            Buttons = ButtonsType.OkNew | ButtonsType.Forward | ButtonsType.Back | ButtonsType.Cancel;
            ClientSize = new Size(704, 571);
            Controls.Add(tlpMain);
            DescriptionText = "Define the math channel's general properties and it's calculation rule.";
            HeaderText = "Create / edit math channel";
            MaximizeBox = true;
            MinimumSize = new Size(720, 610);
            Name = "MathSourceDlg";
            Text = "Create / edit math channel";
            ButtonClicked += Dlg_ButtonClicked;
            Controls.SetChildIndex(pnlTop, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
