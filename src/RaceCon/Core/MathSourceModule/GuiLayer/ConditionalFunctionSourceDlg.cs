/*
 * Drives a two-page wizard dialog that creates a new conditional math function or edits an
 * existing one. The Function page holds the IF, THEN and ELSE formulas and a reset value, and the
 * Output page holds data type, raster, range, scaling and unit. The formula boxes share one
 * highlighting style built from the channel list, plus tooltip and cursor handlers that recognise
 * channel references. Next, Ok and Apply first run CheckUserInputs. A valid Ok or Apply then
 * either builds a new model, when none was passed in, or writes the inputs into the existing one,
 * which SourceModel returns.
 */
namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using App.Properties;
    using RaceCon.Common;
    using RaceCon.GuiLayer;
    using RaceCon.Model.Signals;
    using static RaceCon.Model.Signals.PinLessMeasurementSource;
    using MathSourceTextStyle = RaceCon.Core.MathSourceModule.MathSourceTextStyle;

    internal sealed partial class ConditionalFunctionSourceDlg : PinlessSourceModelDlg
    {
        /// <summary>
        /// Fallback used by ConResetValue when the reset text does not parse as a number.
        /// </summary>
        private const double DEFAULT_RESET_VALUE = 0.0;

        /// <summary>
        /// Opaque container passed on to name validation and to the expression editor dialog.
        /// </summary>
        private readonly object mMathSourceContainer;

        /// <summary>
        /// The model being edited. It is null when a new function is being created, until a valid
        /// Ok or Apply builds one in CreateConditionSource.
        /// </summary>
        private ConditionalSourceFunctionModel condition;

        /// <summary>
        /// A list of all channels that are used to create this condition.
        /// </summary>
        private readonly IEnumerable<MathSourceChannelModel> mChannelList = new List<MathSourceChannelModel>();

        /// <summary>
        /// Distinct parent device names of the channels, in order of first appearance, used to
        /// build the highlighting style.
        /// </summary>
        private readonly List<String> mDeviceList = new List<String>();

        /// <summary>
        /// Channel names passed through to formula checking, upgrading and the expression editor.
        /// </summary>
        private readonly List<String> mVehicleSourceChannelNames = new List<String>();

        /// <summary>
        /// Receives one flag per formula from checkMathFormula: index 0 for IF, 1 for THEN and 2
        /// for ELSE.
        /// </summary>
        private readonly Boolean[] mContainsEnhancedFunc = new Boolean[3];

        /// <summary>
        /// The two wizard pages; SetWizardPage shows exactly one of them at a time.
        /// </summary>
        private enum WizardPage
        {
            Function,
            Output
        }

        /// <summary>
        /// Starts at Function, the enum default, so the constructor's SetWizardPage(Function) call
        /// finds no page change and does not suspend drawing.
        /// </summary>
        private WizardPage mCurrentPage;

        /// <summary>
        /// Created in OnLoad. It must exist before any formula is highlighted, because
        /// tbxFormula_TextChanged passes it to the highlighter.
        /// </summary>
        private MathSourceTextStyle mathSourceTextStyle;

        private readonly IConstantsStorage constants;

        #region Interface methods

        /// <summary>
        /// Also chained from the public constructor, so all designer controls exist before any of
        /// them is touched.
        /// </summary>
        private ConditionalFunctionSourceDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null condition means create mode. The channel list and vehicle channel names are kept
        /// as given and shared by highlighting, validation and the expression editor.
        /// </summary>
        public ConditionalFunctionSourceDlg(
            ConditionalSourceFunctionModel condition,
            IConstantsStorage constants,
            IEnumerable<MathSourceChannelModel> channelList,
            List<String> vehicleSourceChannelNames,
            Object mathSourceContainer)
            : this()
        {
            this.constants = constants;

            // we set the images in code since wnen you use them in a tool strip only, 
            // you will be denied to use them via the properties dialog, 
            // because Bitmap derives from Image and the serializer will use the Image
            this.btnIf.Image = this.btnElse.Image = this.btnThen.Image = Resources.Edit;
            this.lblDesc.InfoIcon = Resources.messages;

            this.condition = condition;
            this.mChannelList = channelList;
            this.mVehicleSourceChannelNames = vehicleSourceChannelNames;
            this.mMathSourceContainer = mathSourceContainer;

            // build device list
            foreach (MathSourceChannelModel fs in this.mChannelList)
            {
                // Several channels can belong to one device, so each device name is added only
                // once.
                if (!this.mDeviceList.Contains(fs.ParentDeviceName))
                {
                    this.mDeviceList.Add(fs.ParentDeviceName);
                }
            }

            // Both dropdowns hold enum descriptions, not values. CreateConditionSource and the
            // commit method map the selected text back with EnumDesc.GetValue, so the items must
            // stay description strings.
            this.ctrlOutput.DataTypes.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
            this.ctrlOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(OutputDataTypeMath.FLOAT);
            this.ctrlOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));
            this.ctrlOutput.Raster.SelectedItem = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._10);
            // On_Demand is removed only after the default raster is selected, so it is offered
            // only when OnLoad adds it back for an existing model that uses it.
            this.ctrlOutput.Raster.Items.Remove(EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand));

            // Lays out the Function page and sets the Next and Back buttons for it.
            this.SetWizardPage(WizardPage.Function);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer there is no real data, so the highlighting and model loading below
            // are skipped.
            if (this.DesignMode)
            {
                return;
            }

            // The style is built before the highlighter is applied, because applying it
            // immediately re-runs tbxFormula_TextChanged, which uses the style.
            this.mathSourceTextStyle = new MathSourceTextStyle(this.mDeviceList, this.mChannelList);
            this.UpdateMathSyntaxHighlighter();

            // Edit mode copies every model field into the controls. In create mode the constructor
            // defaults stay and the boxes stay empty.
            if (this.condition != null)
            {
                this.tbxName.Text = this.condition.Name;
                this.tbxIF.Text = this.condition.FormulaIf;
                this.tbxTHEN.Text = this.condition.FormulaThen;
                this.tbxELSE.Text = this.condition.FormulaOther;
                // The invariant culture keeps the decimal point the same on every locale. The
                // value is parsed again by GardeVik.Parsers when it is committed.
                this.tbxResetValue.Text = this.condition.DefaultValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // The casts from double to decimal throw OverflowException for NaN, infinity or
                // values outside decimal's range.
                this.ctrlOutput.MinimumValue = (decimal)this.condition.Min;
                this.ctrlOutput.MaximumValue = (decimal)this.condition.Max;
                this.ctrlOutput.FactorValue = (decimal)this.condition.Factor;
                this.ctrlOutput.OffsetValue = (decimal)this.condition.Offset;
                this.ctrlOutput.ForceQuantization = this.condition.ForceQuantization;

                this.ctrlOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(this.condition.MathOutputType);
                // If the stored raster is missing from the list, for example On_Demand after the
                // constructor removed it, it is added back so that the selection succeeds.
                var rasterItem = EnumDesc.GetDescription(this.condition.MathRaster);
                if (!this.ctrlOutput.Raster.Items.Contains(rasterItem))
                    this.ctrlOutput.Raster.Items.Add(rasterItem);
                this.ctrlOutput.Raster.SelectedItem = rasterItem;

                // Clearing the undo history stops Undo from reverting the loaded formulas to empty
                // boxes.
                this.tbxIF.ClearUndo();
                this.tbxTHEN.ClearUndo();
                this.tbxELSE.ClearUndo();

                // Unit group and unit are set before Init, so the output control initialises with
                // the stored unit.
                this.ctrlOutput.UnitGroup = this.condition.UnitGroup;
                this.ctrlOutput.Unit = this.condition.Unit;
                this.ctrlOutput.Init();
            }

            this.UpdateDescriptionText();
        }

        /// <summary>
        /// After a valid Ok or Apply in create mode, this returns the newly built model instead of
        /// null.
        /// </summary>
        public ConditionalSourceFunctionModel SourceModel
        {
            get
            {
                return this.condition;
            }
        }

        #endregion

        #region Properties and reused methods

        /// <summary>
        /// The formula and name properties below return trimmed text, so leading and trailing
        /// spaces never reach validation or the model.
        /// </summary>
        private String ConName
        {
            get
            {
                return this.tbxName.Text.Trim();
            }
        }

        private String ConFormulaIf
        {
            get
            {
                return this.tbxIF.Text.Trim();
            }
        }
        
        private String ConFormulaThen
        {
            get
            {
                return this.tbxTHEN.Text.Trim();
            }
        }

        private String ConFormulaElse
        {
            get
            {
                return this.tbxELSE.Text.Trim();
            }
        }

        /// <summary>
        /// Returns 0.0 when the text does not parse. On the Function page CheckUserInputs rejects
        /// empty or unparsable text before any commit.
        /// </summary>
        private Double ConResetValue
        {
            get
            {
                Double sn;

                if (GardeVik.Parsers.TryParse(this.tbxResetValue.Text, out sn))
                {
                    return sn;
                }

                return DEFAULT_RESET_VALUE;
            }
        }

        /// <summary>
        /// Installs the math highlighter on each formula box. It then calls the text-changed
        /// handler directly, with null event args, to colour the current text and clear that box's
        /// error marker.
        /// </summary>
        private void UpdateMathSyntaxHighlighter()
        {
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxIF, this.constants, this.mChannelList);
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxTHEN, this.constants, this.mChannelList);
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxELSE, this.constants, this.mChannelList);

            this.tbxFormula_TextChanged(this.tbxIF, null);
            this.tbxFormula_TextChanged(this.tbxTHEN, null);
            this.tbxFormula_TextChanged(this.tbxELSE, null);
        }

        // change cursor to 'IBeam' if not over channel substitution syntax text-element
        private void TxtFormulaMouseMove(object sender, MouseEventArgs e)
        {
            var txtFormula = sender as GardeVik.ColoredTextBox;

            if (txtFormula != null)
            {
                // PointToPlace turns the mouse position into a character position; over channel
                // text the arrow cursor is shown.
                txtFormula.Cursor = IsChannelText(txtFormula, txtFormula.PointToPlace(e.Location)) ? Cursors.Default : 
                    Cursors.IBeam;
            }
        }

        /// <summary>
        /// A character counts as channel text only when the first style on it is a
        /// MathSourceTextStyle; a character with no styles returns false.
        /// </summary>
        private static bool IsChannelText(GardeVik.ColoredTextBox textBox, FastColoredTextBoxNS.Place place)
        {
            var charStyleAtMousePosition = textBox.GetStylesOfChar(place);
            return charStyleAtMousePosition.Count > 0 && charStyleAtMousePosition[0] as MathSourceTextStyle != null;
        }

        private void TxtFormulaToolTipNeeded(object sender, FastColoredTextBoxNS.ToolTipNeededEventArgs e)
        {
            var txtFormula = sender as GardeVik.ColoredTextBox;

            if (txtFormula != null && IsChannelText(txtFormula, e.Place))
            {
                // Rebuilt on every tooltip request: the channels grouped by parent device name, in
                // the form GetChannelFromString looks them up.
                var dictAllChannels =
                    new Dictionary<String, List<MathSourceChannelModel>>();

                foreach (MathSourceChannelModel chan in this.mChannelList)
                {
                    if (!dictAllChannels.ContainsKey(chan.ParentDeviceName))
                    {
                        dictAllChannels[chan.ParentDeviceName] = new List<MathSourceChannelModel> { chan };
                    }
                    else
                    {
                        dictAllChannels[chan.ParentDeviceName].Add(chan);
                    }
                }

                // Expands from the hovered position to the run of letters, digits, underscores,
                // '#', whitespace, dots and hyphens, so a name containing spaces or dots is read
                // whole.
                var chanName = txtFormula.GetRange(e.Place, e.Place).GetFragment(@"[A-Za-z0-9_\#\s\.\-]+").Text;
                var mathSourceChannel = MathSourceTextStyle.GetChannelFromString(chanName, dictAllChannels);

                // If no channel matches the text, the event args stay unchanged.
                if (mathSourceChannel != null)
                {
                    e.ToolTipIcon = ToolTipIcon.Info;
                    e.ToolTipTitle = mathSourceChannel.Name;
                    e.ToolTipText = mathSourceChannel.ToolTipString;
                }
            }
        }

        /// <summary>
        /// Fills the info panel from a resource format string. The three formulas go through
        /// getShortDescription with a limit of 50, and the reset value is inserted as typed, so the
        /// format must keep four arguments in this order.
        /// </summary>
        private void UpdateDescriptionText()
        {
            // do not forget to update the resource file
            lblDesc.Text = String.Format(
                App.Properties.Resources.strConditionFunctionDescription,
                MathSourceModule.getShortDescription(this.ConFormulaIf, 50, true),
                MathSourceModule.getShortDescription(this.ConFormulaThen, 50, true),
                MathSourceModule.getShortDescription(this.ConFormulaElse, 50, true),
                this.tbxResetValue.Text);
        }

        /// <summary>
        /// Drawing is suspended and resumed only when the page actually changes, so repeat calls
        /// for the current page only rebuild the layout.
        /// </summary>
        private void SetWizardPage(WizardPage wizardPage)
        {
            if (this.mCurrentPage != wizardPage)
            {
                this.SuspendDrawing();
            }

            // Both panels are removed first, so the cell at column 0, row 1 never holds both. The
            // chosen one is then added there spanning both columns, and the name row above stays
            // in place.
            this.tlpMain.Controls.Remove(this.ctrlOutput);
            this.tlpMain.Controls.Remove(this.ctrlExpression);

            switch (wizardPage)
            {
                case WizardPage.Function:
                    {
                        this.ctrlExpression.Dock = DockStyle.Fill;
                        this.tlpMain.Controls.Add(this.ctrlExpression, 0, 1);
                        this.tlpMain.SetColumnSpan(this.ctrlExpression, 2);

                        // On the Function page, Next is enabled only for expert users; Back is
                        // always disabled because there is no earlier page.
                        this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, RcSettings.Default.UserInterfaceExpert);
                        this.SetButtonState(GardeVik.DialogForm.ButtonsType.Back, false);
                    }

                    break;
                case WizardPage.Output:
                    {
                        this.ctrlOutput.Dock = DockStyle.Fill;
                        this.tlpMain.Controls.Add(this.ctrlOutput, 0, 1);
                        this.tlpMain.SetColumnSpan(this.ctrlOutput, 2);

                        this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, false);
                        this.SetButtonState(GardeVik.DialogForm.ButtonsType.Back, true);
                    }

                    break;
                default:
                    break;
            }

            if (this.mCurrentPage != wizardPage)
            {
                this.ResumeDrawing(true);
            }

            this.mCurrentPage = wizardPage;
        }

        /// <summary>
        /// Collects every error instead of stopping at the first, so all faulty fields are marked
        /// together. Returns true only when no check failed.
        /// </summary>
        private Boolean CheckUserInputs()
        {
            var isError = false;
            this.errProvider.Clear();

            if (String.IsNullOrEmpty(this.ConName))
            {
                this.errProvider.SetError(this.lblName, Resources.strPleaseEnterConditionName);
                isError = true;
            }
            else
            {
                try
                {
                    // The name is checked against the container only for a new function or a
                    // renamed one, so an unchanged name is not rejected as a clash with itself.
                    if (this.condition == null || this.condition.Name != this.ConName)
                    {
                        MathSourceModelConverter.ValidateMathSourceName(this.ConName, String.Empty, this.mMathSourceContainer);
                    }
                }
                catch (NameValidationException detailedEx)
                {
                    this.errProvider.SetError(this.lblName, detailedEx.Message);
                    isError = true;
                }
            }

            switch (this.mCurrentPage)
            {
                case WizardPage.Function:
                    {
                        String error;
                        // Each check gets all three formulas plus the index of the one being
                        // checked (0 for IF, 1 for THEN, 2 for ELSE), and its error is shown on
                        // the matching box.
                        String[] formulas = new String[] { this.ConFormulaIf, this.ConFormulaThen, this.ConFormulaElse };

                        if (!MathSourceModule.checkMathFormula(
                            this.ConName, formulas, this.mVehicleSourceChannelNames, this.mChannelList, 0, true, out this.mContainsEnhancedFunc[0], out error, this.constants))
                        {
                            this.errProvider.SetError(this.tbxIF, error);
                            isError = true;
                        }

                        if (!MathSourceModule.checkMathFormula(
                            this.ConName, formulas, this.mVehicleSourceChannelNames, this.mChannelList, 1, true, out this.mContainsEnhancedFunc[1], out error, this.constants))
                        {
                            this.errProvider.SetError(this.tbxTHEN, error);
                            isError = true;
                        }

                        if (!MathSourceModule.checkMathFormula(
                            this.ConName, formulas, this.mVehicleSourceChannelNames, this.mChannelList, 2, true, out this.mContainsEnhancedFunc[2], out error, this.constants))
                        {
                            this.errProvider.SetError(this.tbxELSE, error);
                            isError = true;
                        }

                        if (String.IsNullOrEmpty(this.tbxResetValue.Text))
                        {
                            this.errProvider.SetError(this.lblResetValue, Resources.strPleaseEnterReset);
                            isError = true;
                        }
                        else
                        {
                            Double sn;

                            if (!GardeVik.Parsers.TryParse(this.tbxResetValue.Text, out sn))
                            {
                                this.errProvider.SetError(this.lblResetValue, Resources.strPleaseEnterValidReset);
                                isError = true;
                            }
                        }
                    }

                    break;
                // The Output page leaves the error display to the output control and only takes
                // its result.
                case WizardPage.Output:
                    if (!this.ctrlOutput.checkUserInput())
                    {
                        isError = true;
                    }

                    break;
                default:
                    break;
            }

            return !isError;
        }

        /// <summary>
        /// Builds a fresh model from the current inputs for create mode. It leaves Description
        /// empty, and each formula is passed through UpgradeFormulaWrapper before it is stored.
        /// </summary>
        private void CreateConditionSource()
        {
            this.condition = new ConditionalSourceFunctionModel();

            this.condition.Name = this.ConName;
            this.condition.Description = String.Empty;
            this.condition.DefaultValue = this.ConResetValue;

            this.condition.MathOutputType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), (String)this.ctrlOutput.DataTypes.SelectedItem);
            this.condition.MathRaster = (PinLessMeasurementSource.GridTypesMath)EnumDesc.GetValue(typeof(PinLessMeasurementSource.GridTypesMath), (String)this.ctrlOutput.Raster.SelectedItem);

            this.condition.FormulaIf = this.UpgradeFormulaWrapper(this.ConFormulaIf);
            this.condition.FormulaOther = this.UpgradeFormulaWrapper(this.ConFormulaElse);
            this.condition.FormulaThen = this.UpgradeFormulaWrapper(this.ConFormulaThen);

            this.condition.Min = (Double)this.ctrlOutput.MinimumValue;
            this.condition.Max = (Double)this.ctrlOutput.MaximumValue;
            this.condition.ForceQuantization = this.ctrlOutput.ForceQuantization;

            this.condition.Factor = (Double)this.ctrlOutput.FactorValue;
            this.condition.Offset = (Double)this.ctrlOutput.OffsetValue;

            this.condition.UnitGroup = this.ctrlOutput.UnitGroup;
            this.condition.Unit = this.ctrlOutput.Unit;
        }

        #endregion

        #region Event-handling methods

        // Event Handler: Open math expression editor
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Any sender other than the IF or ELSE button is treated as the THEN button.
            var formula = sender == this.btnIf ? new String[] { this.ConFormulaIf } :
                sender == this.btnElse ? new String[] { this.ConFormulaElse } :
                new String[] { this.ConFormulaThen };

            // The editor gets only the chosen formula, as a one-element array, with index 0 and
            // the conditional flag set.
            using (var mathFuncDlg = 
                new ConditionaFunctionExpressionDlg(
                    this.constants, 
                    this.mChannelList, 
                    this.mVehicleSourceChannelNames, 
                    this.ConName,
                    formula,
                    0,          // 0 = math function if/then
                    true,       // true = conditional function
                    this.mMathSourceContainer))
            {
                var result = mathFuncDlg.ShowDialog(this);

                // Cancelling the editor leaves the formula box untouched.
                if (result != DialogResult.OK)
                {
                    return;
                }

                if (sender == this.btnIf)
                {
                    this.tbxIF.Text = mathFuncDlg.Formula;
                }
                else if (sender == this.btnElse)
                {
                    this.tbxELSE.Text = mathFuncDlg.Formula;
                }
                else
                {
                    this.tbxTHEN.Text = mathFuncDlg.Formula;
                }

                // Re-applies highlighting and clears that box's error after the new text is set.
                this.UpdateMathSyntaxHighlighter();
            }
        }

        /// <summary>
        /// Edit mode writes the inputs into the existing model instance in place, so callers
        /// holding that reference see the changes. Its Description is not touched.
        /// </summary>
        private void commitChangesToConditionalFunctionSourceModel()
        {
            this.SourceModel.Name = this.ConName;

            this.SourceModel.MathOutputType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), (String)this.ctrlOutput.DataTypes.SelectedItem);
            this.SourceModel.MathRaster = (PinLessMeasurementSource.GridTypesMath)EnumDesc.GetValue(typeof(PinLessMeasurementSource.GridTypesMath), (String)this.ctrlOutput.Raster.SelectedItem);

            this.SourceModel.FormulaIf = this.UpgradeFormulaWrapper(this.ConFormulaIf);
            this.SourceModel.FormulaThen = this.UpgradeFormulaWrapper(this.ConFormulaThen);
            this.SourceModel.FormulaOther = this.UpgradeFormulaWrapper(this.ConFormulaElse);
            this.SourceModel.DefaultValue = this.ConResetValue;

            this.SourceModel.Min = (Double)this.ctrlOutput.MinimumValue;
            this.SourceModel.Max = (Double)this.ctrlOutput.MaximumValue;
            this.SourceModel.ForceQuantization = this.ctrlOutput.ForceQuantization;

            this.SourceModel.Factor = (Double)this.ctrlOutput.FactorValue;
            this.SourceModel.Offset = (Double)this.ctrlOutput.OffsetValue;

            this.SourceModel.UnitGroup = this.ctrlOutput.UnitGroup;
            this.SourceModel.Unit = this.ctrlOutput.Unit;
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // The clicked dialog button carries its ButtonsType in Tag; the cast assumes this for
            // every button that raises ButtonClicked.
            var bt = (GardeVik.DialogForm.ButtonsType)((Button)sender).Tag;

            switch (bt)
            {
                case GardeVik.DialogForm.ButtonsType.Back:

                    if (this.mCurrentPage == WizardPage.Output)
                    {
                        this.SetWizardPage(WizardPage.Function);
                    }

                    // Next is re-enabled here unconditionally after going back.
                    this.SetButtonState(GardeVik.DialogForm.ButtonsType.Next, true);

                    break;
                case GardeVik.DialogForm.ButtonsType.Next:
                    {
                        // Next moves forward only from the Function page and only after that
                        // page's inputs pass validation.
                        if (this.mCurrentPage == WizardPage.Function &&
                            this.CheckUserInputs())
                        {
                            this.SetWizardPage(WizardPage.Output);
                            this.SetButtonState(GardeVik.DialogForm.ButtonsType.Back, true);
                        }
                    }

                    break;
                case GardeVik.DialogForm.ButtonsType.Ok:
                case GardeVik.DialogForm.ButtonsType.Apply:
                    {
                        // Validation covers the name plus only the page currently shown.
                        if (!this.CheckUserInputs())
                        {
                            // block the event handling by the base class and continue
                            this.DialogResult = DialogResult.None;
                        }
                        else
                        {
                            // A null model selects create mode, otherwise the existing model is
                            // updated.
                            if (this.condition == null)
                            {
                                this.CreateConditionSource();
                            }
                            else
                            {
                                this.commitChangesToConditionalFunctionSourceModel();
                            }
                            // Apply carries no dialog result of its own (as in MathSourceDlg).
                            this.DialogResult = DialogResult.OK;
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Upgrades one formula, passed alone at index 0. An upgrade error is only written to the
        /// debug log, and the upgraded text is returned either way.
        /// </summary>
        private String UpgradeFormulaWrapper(string formula)
        {
            String error;
            var upgraded = MathSourceModule.UpgradeFormula(
                this.ConName,
                new String[] { formula },
                this.mVehicleSourceChannelNames,
                this.mChannelList,
                0,
                true,
                out error,
                this.constants);
            if (!String.IsNullOrEmpty(error))
            {
                RcLogger.Debug(
                    typeof(ConditionalSourceFunctionModel), "Error upgrading formula " + formula + ": " + error);
            }

            return upgraded;
        }

        /// <summary>
        /// Typing in the reset box clears its error marker and refreshes the description panel,
        /// which shows the reset value.
        /// </summary>
        private void tbxResetValue_TextChanged(object sender, EventArgs e)
        {
            this.errProvider.SetError(this.lblResetValue, String.Empty);
            this.UpdateDescriptionText();
        }

        /// <summary>
        /// Shared by all three formula boxes and called directly by UpdateMathSyntaxHighlighter
        /// with null args. The highlight covers the whole text range, not just the edited part.
        /// </summary>
        private void tbxFormula_TextChanged(object sender, FastColoredTextBoxNS.TextChangedEventArgs e)
        {  
            var txtFormula = (GardeVik.ColoredTextBox)sender;
            var highlighter = txtFormula.SyntaxHighlighter as GardeVik.MathFormulaHiglighter;
            if (highlighter != null)
            {
                highlighter.HighlightMathSyntax(txtFormula.Range, this.mathSourceTextStyle);
            }

            // Any sender other than the IF or ELSE box is mapped to the THEN label.
            var label = sender == this.tbxIF ? this.lblIf :
                sender == this.tbxELSE ? this.lblElse : this.lblThen;
            this.errProvider.SetError(label, String.Empty);
        }

        #endregion
    }
}
