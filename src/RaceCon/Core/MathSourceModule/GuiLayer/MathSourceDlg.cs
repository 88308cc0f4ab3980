/*
 * Runs a two-page wizard for creating or editing a math channel, in which the formula page and the
 * output page take turns in one table cell, swapped by setWizardPage. The constructor loads the
 * passed model into the name, description, expression and output controls, or leaves defaults when
 * it is null. Next validates the formula and rebuilds the raster list before showing the output
 * page. Ok/Apply validates the formula, the name and the output, then either builds a new model or
 * writes into the existing one, which SourceModel exposes afterwards. mCurrentPage tracks the
 * shown page and steers the Back and Next handling.
 */
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    internal sealed partial class MathSourceDlg : PinlessSourceModelDlg
    {
        /// <summary>
        /// Null means the dialog creates a new channel; after a successful Ok/Apply it holds either
        /// the newly built model or the same instance that was passed in, now updated in place.
        /// </summary>
        private MathSourceModel mathSourceModel = null;
        /// <summary>
        /// Replaced in the constructor by the caller's list, which is handed to the expression
        /// control and to each checkFormula call.
        /// </summary>
        private readonly IEnumerable<MathSourceChannelModel> mChannelList = new List<MathSourceChannelModel>();

        /// <summary>
        /// Starts at the enum default, Formula, so the constructor's first setWizardPage(Formula)
        /// counts as no page switch and skips the drawing suspension.
        /// </summary>
        private MathSourceDlg.WizardPages mCurrentPage;
        /// <summary>
        /// Handed on to the expression control and to name validation; this dialog never reads it
        /// itself.
        /// </summary>
        private object mMathSourceContainer;
        private readonly IConstantsStorage constants;

        /// <summary>
        /// Runs InitializeComponent only; the public constructor chains here so the controls exist
        /// before it fills them.
        /// </summary>
        private MathSourceDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// mathSourceModel may be null for a new channel; each read of it below is guarded, so an
        /// empty formula, an empty name and FLOAT output remain as defaults.
        /// </summary>
        public MathSourceDlg(MathSourceModel mathSourceModel, IConstantsStorage constants, IEnumerable<MathSourceChannelModel> channelList, List<string> vehicleSourceChannelNames, object mathSourceContainer)
            : this()
        {
            this.mathSourceModel = mathSourceModel;
            this.constants = constants;

            this.mChannelList = channelList;
            this.mMathSourceContainer = mathSourceContainer;

            // Output type defaults to FLOAT; for an existing model, its own type replaces this
            // selection further down.
            this.ctrlMathOutput.DataTypes.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
            this.ctrlMathOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(OutputDataTypeMath.FLOAT);
            // Initial raster list; InitializeMathRaster rebuilds it when the user moves on to the
            // output page.
            this.ctrlMathOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));

            // The expression control takes an array of formulas plus the index of the one to edit;
            // here there is a single entry at index 0.
            string[] formulas = new string[] {this.mathSourceModel != null ? this.mathSourceModel.Formula : string.Empty };
            this.ctrlMathExpression.initialize(formulas, 0, this.mathSourceModel != null ? this.mathSourceModel.Name : string.Empty, constants, mChannelList, vehicleSourceChannelNames, mMathSourceContainer, true);
            setWizardPage(MathSourceDlg.WizardPages.Formula);

            if (this.mathSourceModel != null)
            {
                this.tbxName.Text = this.mathSourceModel.Name;
                this.tbxDescription.Text = this.mathSourceModel.Description;
                this.ctrlMathOutput.MinimumValue = (decimal)this.mathSourceModel.Min;
                this.ctrlMathOutput.MaximumValue = (decimal)this.mathSourceModel.Max;
                this.ctrlMathOutput.FactorValue = (decimal)this.mathSourceModel.Factor;
                this.ctrlMathOutput.OffsetValue = (decimal)this.mathSourceModel.Offset;
                this.ctrlMathOutput.ForceQuantization = this.mathSourceModel.ForceQuantization;
                this.ctrlMathOutput.SourceDataTypeMath = this.mathSourceModel.MathOutputType;
                this.ctrlMathOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(this.mathSourceModel.MathOutputType);

                // MathRaster is cast to an index into the raster items. When it falls outside the
                // list, no raster is selected here, and the choice is left to InitializeMathRaster
                // or to the save-time fallback.
                if (this.ctrlMathOutput.Raster.Items.Count > (int)this.mathSourceModel.MathRaster)
                {
                    this.ctrlMathOutput.Raster.SelectedIndex = (int)this.mathSourceModel.MathRaster;
                }

                this.ctrlMathOutput.UnitGroup = mathSourceModel.UnitGroup;
                this.ctrlMathOutput.Unit = mathSourceModel.Unit;
            }

            // Called after all values are assigned, so the output control starts from the loaded
            // model rather than from its own defaults.
            this.ctrlMathOutput.Init();
        }

        #region Properties

        public MathSourceModel SourceModel
        {
            get { return this.mathSourceModel; }
        }

        /// <summary>
        /// Trimmed, so "  Speed " is stored as "Speed", and an entry of only spaces counts as empty
        /// in CheckUserInputs.
        /// </summary>
        private string SourceName
        {
            get { return this.tbxName.Text.Trim(); }
        }

        private string SourceDescription
        {
            get { return this.tbxDescription.Text.Trim(); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both page controls are removed first, and then only the one for the requested page goes
        /// into row 2, column 0, spanning both columns, so exactly one fills the body. Drawing is
        /// suspended only when the page actually changes, and mCurrentPage is updated last.
        /// </summary>
        private void setWizardPage(MathSourceDlg.WizardPages page)
        {
            bool isPageSwitch = mCurrentPage != page;
            if (isPageSwitch)
            {
                this.SuspendDrawing();
            }

            this.tlpMain.Controls.Remove(this.ctrlMathOutput);
            this.tlpMain.Controls.Remove(this.ctrlMathExpression);
            switch (page)
            {
                case MathSourceDlg.WizardPages.Formula:
                    this.tlpMain.Controls.Add(this.ctrlMathExpression, 0, 2);
                    this.tlpMain.SetColumnSpan(this.ctrlMathExpression, 2);
                    // On the formula page, Next follows the expert setting and Back is disabled;
                    // the output page does the reverse.
                    this.SetButtonState(ButtonsType.Customized1, RcSettings.Default.UserInterfaceExpert);
                    this.SetButtonState(ButtonsType.Customized2, false);
                    break;

                case MathSourceDlg.WizardPages.Output:
                    this.tlpMain.Controls.Add(this.ctrlMathOutput, 0, 2);
                    this.tlpMain.SetColumnSpan(this.ctrlMathOutput, 2);
                    this.SetButtonState(ButtonsType.Customized1, false);
                    this.SetButtonState(ButtonsType.Customized2, true);
                    break;
            }

            if (isPageSwitch)
            {
                this.ResumeDrawing(true);
            }

            this.mCurrentPage = page;
        }

        /// <summary>
        /// (Re-)inits the Output Raster drop down.
        /// 
        /// (a) If Formula control contains volatile (enh) functions, the selection -On Demand- is removed. By doing so Datagateway calculates the math at 1Hz.
        /// </summary>
        private void InitializeMathRaster(string defaultSelection)
        {
            // First remove custom raster if any
            this.ctrlMathOutput.Raster.Items.Clear();
            // Rebuilding from the full enum brings back On Demand if an earlier pass removed it,
            // so the list matches the current formula each time.
            this.ctrlMathOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));

            string onDemand = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand);

            // Select default math raster
            if (!string.IsNullOrEmpty(defaultSelection) && this.ctrlMathOutput.Raster.Items.Contains(defaultSelection))
            {
                this.ctrlMathOutput.Raster.SelectedItem = defaultSelection;
            }

            // Select Irregular on demand (in order to honor see a)
            if (this.ctrlMathOutput.Raster.SelectedItem == null)
            {
                // When no default matched, this picks 1 Hz if enhanced functions are present and
                // On Demand otherwise.
                this.ctrlMathOutput.Raster.SelectedItem = this.ctrlMathExpression.ContainsEnhFunc ? EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._1) : onDemand;
            }
            {
                this.ctrlMathOutput.containsEnhFunc = this.ctrlMathExpression.ContainsEnhFunc;
                // Non-expert users with enhanced functions cannot keep On Demand: given
                // defaultSelection "On Demand", that item is first selected above and then
                // replaced here by the 1 Hz entry.
                if (!RcSettings.Default.UserInterfaceExpert && this.ctrlMathExpression.ContainsEnhFunc && this.ctrlMathOutput.Raster.SelectedItem.Equals(onDemand))
                {
                    this.ctrlMathOutput.Raster.SelectedItem = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._1);
                }
            }
            
            // Remove 'On-Demand' on demand (see a)
            if (this.ctrlMathExpression.ContainsEnhFunc && this.ctrlMathOutput.Raster.Items.Contains(onDemand))
            {
                // For expert users an On Demand selection survives the step above, so the
                // selection is moved to the first item here before that entry is removed from the
                // list.
                if (this.ctrlMathOutput.Raster.SelectedItem.Equals(onDemand))
                {
                    this.ctrlMathOutput.Raster.SelectedIndex = 0;  // select lowest raster -> Formula itself will be re-evaluated at least at 1Hz (because on demand would trigger re-evaluation - see a)
                }

                this.ctrlMathOutput.Raster.Items.Remove(onDemand);
            }
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so all errors are flagged at
        /// once. Errors from the previous call are cleared first, and the result is true only when
        /// both the name check and the output check pass.
        /// </summary>
        private bool CheckUserInputs()
        {
            this.errProvider.Clear();

            bool fInputErrors = false;

            if (string.IsNullOrEmpty(this.SourceName))
            {
                this.errProvider.SetError(this.lblName, Resources.strPleaseEnterMathSourceName);
                fInputErrors = true;
            }
            else
            {
                // Validation against the container runs only for a new channel or a renamed one;
                // an unchanged existing name is not validated again.
                try
                {
                    // if formerly existing measurement source name was modified let's check here...
                    if (null == this.mathSourceModel ||
                        this.mathSourceModel.Name != this.SourceName)
                    {
                        MathSourceModelConverter.ValidateMathSourceName(
                                            this.SourceName,
                                            this.SourceDescription,
                                            this.mMathSourceContainer);
                    }
                }
                catch (NameValidationException nameEx)
                {
                    this.errProvider.SetError(this.lblName, nameEx.Message);
                    fInputErrors = true;
                }
            }

            // Validate the output channel properties.
            bool isOutputCorrect = ctrlMathOutput.checkUserInput();
            // A failed output check switches to the output page so its control is visible, even
            // when Ok/Apply was pressed from the formula page.
            if (!isOutputCorrect)
            {
                fInputErrors = true;

                // Switch to the appropriate wizard page
                if (this.mCurrentPage != WizardPages.Output)
                {
                    this.setWizardPage(WizardPages.Output);
                }
            }

            return !fInputErrors;
        }

        /// <summary>
        /// Builds a fresh model from the controls with the same field mapping as
        /// commitChangesToSourceModel, so a field added to one must be added to the other.
        /// </summary>
        private void createMathSource()
        {
            this.mathSourceModel = new MathSourceModel
            {
                Name = this.SourceName,
                Description = this.SourceDescription,
            };

            this.mathSourceModel.MathOutputType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), (string)this.ctrlMathOutput.DataTypes.SelectedItem);
            // Falls back to GetDefaultMathRaster when no raster is selected, for example when a
            // new channel is saved without visiting the output page.
            this.mathSourceModel.MathRaster = this.ctrlMathOutput.Raster.SelectedItem == null
                                             ? this.GetDefaultMathRaster()
                                             : (PinLessMeasurementSource.GridTypesMath)EnumDesc.GetValue(typeof(PinLessMeasurementSource.GridTypesMath), (string)this.ctrlMathOutput.Raster.SelectedItem);

            // The upgraded formula is used when present, otherwise the edited text; both are
            // trimmed, so " a + b " is saved as "a + b".
            this.mathSourceModel.Formula = this.ctrlMathExpression.UpgradedFormula?.Trim() ?? this.ctrlMathExpression.Formula.Trim();

            this.mathSourceModel.Min = (double)this.ctrlMathOutput.MinimumValue;
            this.mathSourceModel.Max = (double)this.ctrlMathOutput.MaximumValue;
            this.mathSourceModel.ForceQuantization = this.ctrlMathOutput.ForceQuantization;
            this.mathSourceModel.Factor = (double)this.ctrlMathOutput.FactorValue;
            this.mathSourceModel.Offset = (double)this.ctrlMathOutput.OffsetValue;

            this.mathSourceModel.UnitGroup = this.ctrlMathOutput.UnitGroup;
            this.mathSourceModel.Unit = this.ctrlMathOutput.Unit;
        }

        /// <summary>
        /// Writes into the instance given to the constructor, so the caller's reference sees the
        /// edits without the model being replaced.
        /// </summary>
        private void commitChangesToSourceModel()
        {
            this.SourceModel.Name = this.SourceName;
            this.SourceModel.Description = this.SourceDescription;

            // Math
            this.SourceModel.MathOutputType = (OutputDataTypeMath)EnumDesc.GetValue(typeof(OutputDataTypeMath), (string)this.ctrlMathOutput.DataTypes.SelectedItem);
            this.SourceModel.MathRaster = this.ctrlMathOutput.Raster.SelectedItem == null
                                          ? this.GetDefaultMathRaster()
                                          : (PinLessMeasurementSource.GridTypesMath)EnumDesc.GetValue(typeof(PinLessMeasurementSource.GridTypesMath), (string)this.ctrlMathOutput.Raster.SelectedItem);

            this.SourceModel.Formula = this.ctrlMathExpression.UpgradedFormula?.Trim() ?? this.ctrlMathExpression.Formula.Trim();

            // Output
            this.SourceModel.Min = (double)this.ctrlMathOutput.MinimumValue;
            this.SourceModel.Max = (double)this.ctrlMathOutput.MaximumValue;
            this.SourceModel.ForceQuantization = this.ctrlMathOutput.ForceQuantization;
            this.SourceModel.Factor = (double)this.ctrlMathOutput.FactorValue;
            this.SourceModel.Offset = (double)this.ctrlMathOutput.OffsetValue;

            this.SourceModel.UnitGroup = this.ctrlMathOutput.UnitGroup;
            this.SourceModel.Unit = this.ctrlMathOutput.Unit;
        }

        /// <summary>
        /// Same rule InitializeMathRaster applies when nothing is selected: On Demand for plain
        /// formulas, the 1 Hz entry when enhanced functions are present.
        /// </summary>
        private PinLessMeasurementSource.GridTypesMath GetDefaultMathRaster()
        {
            if (!ctrlMathExpression.ContainsEnhFunc)
            {
                return PinLessMeasurementSource.GridTypesMath.On_Demand;
            }

            // expert UI setting is already considered by math editor / not relevant
            // ---->  no difference here expert vs not-expert

            return PinLessMeasurementSource.GridTypesMath._1;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// The clicked button's Tag carries its ButtonsType, which picks the Back, Next or Ok/Apply
        /// path; other button types take no action.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            ButtonsType tag = (ButtonsType)btn.Tag;

            switch (tag)
            {
                case ButtonsType.Customized2:    // Back button
                    {
                        switch (this.mCurrentPage)
                        {
                            case MathSourceDlg.WizardPages.Output:
                                this.setWizardPage(MathSourceDlg.WizardPages.Formula);
                                break;
                        }

                        this.SetButtonState(ButtonsType.Customized1, true);   // OK button is switched to 'NEXT'
                    }
                    break;

                case ButtonsType.Customized1:   // Next button
                    {
                        switch (this.mCurrentPage)
                        {
                            case MathSourceDlg.WizardPages.Formula:
                                // The page changes only when the formula passes its check,
                                // otherwise the dialog stays on the formula page. An existing
                                // model's raster, if any, becomes the preferred selection in the
                                // rebuilt list.
                                if (this.ctrlMathExpression.checkFormula(this.mChannelList, this.constants))
                                {
                                    // update raster available on the output page ...
                                    InitializeMathRaster(this.mathSourceModel != null ? EnumDesc.GetDescription(this.mathSourceModel.MathRaster) : null);

                                    // ... and display it
                                    this.setWizardPage(MathSourceDlg.WizardPages.Output);
                                    this.SetButtonState(ButtonsType.Customized2, true);   // Back button
                                }
                                break;
                        }
                    }
                    break;

                case ButtonsType.Ok:
                case ButtonsType.Apply:
                    {
                        // Both checks are evaluated before either result is tested, so formula
                        // errors and input errors are shown together rather than one at a time.
                        bool isFormulaCorrect = this.ctrlMathExpression.checkFormula(this.mChannelList, this.constants);
                        bool inputOK = this.CheckUserInputs();

                        if (!isFormulaCorrect || !inputOK)
                        {
                            // None keeps the dialog open so the user can correct the input.
                            this.DialogResult = DialogResult.None;
                            return;
                        }

                        // Null means the dialog was opened for a new channel.
                        if (null == this.mathSourceModel)
                        {
                            this.createMathSource();
                        }
                        else
                        {
                            this.commitChangesToSourceModel();
                        }
                        // Apply carries no dialog result of its own (ConditionSourceDlg sets OK the same way).
                        this.DialogResult = DialogResult.OK;
                    }
                    break;
            }             
        }

        private void tbxName_TextChanged(object sender, EventArgs e)
        {
            // Keeps the expression control's owner name in step with the trimmed name on each
            // edit.
            this.ctrlMathExpression.OwnerName = this.SourceName; 
        }

        #endregion

        #region WizardPages Enum

        /// <summary>
        /// Values for mCurrentPage; Formula = 0 is also the field's value before any page is set.
        /// </summary>
        private enum WizardPages
        {
            Formula = 0,
            Output = 1,
        }

        #endregion
    }
}
