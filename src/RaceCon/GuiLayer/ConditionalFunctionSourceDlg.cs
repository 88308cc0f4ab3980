/*
 * Runs a two-page wizard that creates or edits a conditional function source. The first page holds
 * the IF, THEN and ELSE formula editors and a reset value; the second hosts ctrlOutput for data
 * type, raster, range, quantization and unit. The constructor fills the lists and shows the first
 * page, and OnLoad adds syntax highlighting and, when editing, copies the stored function into the
 * controls. Next, Ok and Apply first run CheckUserInputs, which validates only the page on screen.
 * CreateSource builds a new function from the controls, and GetChanges returns one change command
 * per field that differs from the edited function.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using FastColoredTextBoxNS;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using Channel = RaceCon.Model.Signals.Channel;
using RcDeviceSettings = RaceCon.Common.RcSettings;

namespace RaceCon.GuiLayer
{
    internal sealed partial class ConditionalFunctionSourceDlg : PinlessSourceDlg
    {
        /// <summary>
        /// The two wizard pages. SetWizardPage shows one page at a time by putting its panel into
        /// row 1 of tlpMain, below the Name row.
        /// </summary>
        private enum WizardPage
        {
            /// <summary>
            /// IF, THEN and ELSE editors, their edit buttons, the reset value and the description
            /// panel, all inside ctrlExpression.
            /// </summary>
            Function,
            /// <summary>
            /// The ctrlOutput panel with the output data type, raster, min/max, quantization and
            /// unit.
            /// </summary>
            Output,
        }

        private const double DEFAULT_RESET_VALUE = 0.0;

        /// <summary>
        /// Input channels the formulas may use. They are handed to each syntax highlighter and to
        /// the expression editor opened by btnEdit_Click.
        /// </summary>
        private readonly List<BoxElement> mChannelList;
        /// <summary>
        /// The vehicle's devices as BoxElements. MathSourceTextStyle uses them, and the tooltip
        /// handler uses them to resolve a hovered name to a Channel.
        /// </summary>
        private readonly List<BoxElement> mDeviceList;
        /// <summary>
        /// One flag per branch, written through the out parameter of checkMathFormula in
        /// CheckUserInputs: index 0 is IF, 1 is THEN and 2 is ELSE.
        /// </summary>
        private readonly bool[] mContainsEnhancedFunc = new bool[3];

        /// <summary>
        /// The function being edited, or null when a new one is being created. GetChanges reads it
        /// without a null check, so it is only meaningful in edit mode.
        /// </summary>
        private RaceCon.Model.Signals.ConditionalSourceFunction condition;
        /// <summary>
        /// Starts as Function, the enum's default value. The constructor's first SetWizardPage call
        /// therefore sees no page change and does not suspend drawing.
        /// </summary>
        private WizardPage mCurrentPage;
        /// <summary>
        /// Created in OnLoad. Every formula TextChanged event passes it to the highlighter, so it
        /// is still null for any text change before OnLoad.
        /// </summary>
        private MathSourceTextStyle mathSourceTextStyle;

        /// <summary>
        /// Edit-mode entry. The container is the function's Parent, and the cast throws
        /// InvalidCastException if that parent is not a MathSourceContainer.
        /// </summary>
        public ConditionalFunctionSourceDlg(RaceCon.Model.Signals.ConditionalSourceFunction func)
            : this((RaceCon.Model.Signals.MathSourceContainer)func.Parent, func) { }

        /// <summary>
        /// Passing no condition puts the dialog in creation mode. mLogger, used just below, comes
        /// from the base constructor.
        /// </summary>
        public ConditionalFunctionSourceDlg(RaceCon.Model.Signals.MathSourceContainer container, RaceCon.Model.Signals.ConditionalSourceFunction condition = null)
            : base(container)
        {
            InitializeComponent();

            // The three formula edit buttons share one image. Their Tag values come from the
            // designer, but btnEdit_Click tells them apart by reference.
            this.btnIf.Image = this.btnElse.Image = this.btnThen.Image = App.Properties.Resources.Edit;
            this.lblDesc.InfoIcon = App.Properties.Resources.messages;

            this.condition = condition;

            this.mChannelList = this.mLogger.getAvailableInputChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, false, true);

            this.mDeviceList = this.mLogger.getParent<Vehicle>()
                .GetDevices(false).Cast<BoxElement>().ToList();

            // Populate controls
            ctrlOutput.DataTypes.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutputDataTypeMath)));
            // This default stays in effect for new functions. OnLoad replaces it with the stored
            // type when editing.
            ctrlOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(OutputDataTypeMath.FLOAT);

            ctrlOutput.Raster.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(PinLessMeasurementSource.GridTypesMath)));
            // Default raster for new functions. OnLoad overrides it when editing.
            ctrlOutput.Raster.SelectedItem = EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath._10);

            // On-demand is removed after the default selection is set. The raster list therefore
            // offers it only when OnLoad adds it back for an existing source that uses it.
            ctrlOutput.Raster.Items.Remove(EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand));

            // Initialize first page
            this.SetWizardPage(WizardPage.Function);
        }

        /// <summary>
        /// Fills the editors only after the form has loaded and mLogger data is reachable. In
        /// design mode it returns right after the base call.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.DesignMode) return;

            // Built before the editors receive text, because the highlighting in
            // tbxFormula_TextChanged needs it.
            this.mathSourceTextStyle = new MathSourceTextStyle(this.mDeviceList);

            // Set syntax highlighters
            List<string> definedConstants = this.mLogger.getDefinedConstants();
            FormulaEvaluator.DefinedFunctionDict definedFunctions = this.mLogger.getDefinedFunctions();

            // All three editors get the same constants, functions and channel list, so each branch
            // accepts the same names.
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxIF, definedConstants, definedFunctions, this.mChannelList);
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxTHEN, definedConstants, definedFunctions, this.mChannelList);
            MathExpressionCtrl.setSyntaxHighlighter(this.tbxELSE, definedConstants, definedFunctions, this.mChannelList);

            // Fill initial data
            if (this.condition != null)
            {
                tbxName.Text = condition.Name;

                // Stored formulas hold channel references. This call turns them back into the
                // editable hashtag form, using the reference type of each branch. Note that the
                // ELSE editor pairs with FormulaOTHER and the OTHER reference type, and
                // CreateSource reverses this mapping.
                tbxIF.Text = this.condition.ReplaceMathChannelRefsToHashtagPattern(
                    this.condition.FormulaIF, typeof(ConditionSourceFunctionIFChannelRef));
                tbxTHEN.Text = this.condition.ReplaceMathChannelRefsToHashtagPattern(
                    this.condition.FormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef));
                tbxELSE.Text = this.condition.ReplaceMathChannelRefsToHashtagPattern(
                    this.condition.FormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef));
                // Written in invariant culture, so a value of 2.5 appears as "2.5" whatever the
                // user's locale.
                tbxResetValue.Text = this.condition.DefaultValue.ToString(CultureInfo.InvariantCulture);

                ctrlOutput.MinimumValue = (decimal)this.condition.Min;
                ctrlOutput.MaximumValue = (decimal)this.condition.Max;
                ctrlOutput.FactorValue = (decimal)this.condition.Factor;
                ctrlOutput.OffsetValue = (decimal)this.condition.Offset;
                ctrlOutput.ForceQuantization = this.condition.ForceQuantization;

                // Replaces the constructor's FLOAT default with the stored type.
                ctrlOutput.DataTypes.SelectedItem = EnumDesc.GetDescription(this.condition.MathOutputType);
                var rasterItem = EnumDesc.GetDescription(this.condition.MathRaster);
                // The constructor removed On_Demand from the list. A stored raster that is missing
                // is added back here so the selection below can match an entry.
                if (!ctrlOutput.Raster.Items.Contains(rasterItem))
                    ctrlOutput.Raster.Items.Add(rasterItem);
                ctrlOutput.Raster.SelectedItem = rasterItem;

                // Clears undo history so the loaded text is not an undo step, and Ctrl+Z cannot
                // empty a freshly opened editor.
                tbxIF.ClearUndo();
                tbxTHEN.ClearUndo();
                tbxELSE.ClearUndo();

                ctrlOutput.UnitGroup = this.condition.UnitGroup;
                ctrlOutput.Unit = this.condition.Unit;
            }

		    // Runs once after the fields are filled. Of the handlers shown, only the reset value
		    // handler calls it again.
		    this.UpdateDescriptionText();
        }

        #region properties
        /// <summary>
        /// Trimmed name used by validation, CreateSource and GetChanges. A name made only of spaces
        /// counts as empty.
        /// </summary>
        private string ConName => this.tbxName.Text.Trim();

        /// <summary>
        /// The three formula properties trim the editor text the same way. Every check and every
        /// build step reads these properties, never the raw Text.
        /// </summary>
        private string ConFormulaIf => this.tbxIF.Text.Trim();

        private string ConFormulaThen => this.tbxTHEN.Text.Trim();

        private string ConFormulaElse => this.tbxELSE.Text.Trim();

        /// <summary>
        /// Returns 0.0 whenever the text does not parse. For example "abc" gives 0.0.
        /// CheckUserInputs rejects such text on the Function page before it is used.
        /// </summary>
        private double ConResetValue
        {
            get
            {
                double d;
                return !GardeVik.Parsers.TryParse(this.tbxResetValue.Text, out d) ? 0.0 : d;
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Shows the arrow cursor over text styled as a channel and the I-beam everywhere else.
        /// PointToPlace turns the mouse's pixel position into a character position.
        /// </summary>
        private void TxtFormulaMouseMove(object sender, MouseEventArgs e)
        {
            ColoredTextBox textBox = sender as ColoredTextBox;

            if (textBox != null)
            {
                textBox.Cursor = !IsChannelText(textBox, textBox.PointToPlace(e.Location))
                    ? Cursors.IBeam
                    : Cursors.Default;
            }
        }

        /// <summary>
        /// True only when the first style on the character is a MathSourceTextStyle. Styles layered
        /// after it do not count.
        /// </summary>
        private static bool IsChannelText(ColoredTextBox textBox, Place place)
        {
            var styles = textBox.GetStylesOfChar(place);
            return styles.Count > 0 && styles[0] is MathSourceTextStyle;
        }

        /// <summary>
        /// Shows a tooltip with a channel's name and details when the pointer rests on
        /// channel-styled text.
        /// </summary>
        private void TxtFormulaToolTipNeeded(object sender, ToolTipNeededEventArgs e)
        {
            ColoredTextBox textBox = sender as ColoredTextBox;

            if (textBox != null && IsChannelText(textBox, e.Place))
            {
                // Starts from an empty range at the hovered place. GetFragment grows it over
                // neighbouring letters, digits, underscore, '#', whitespace, '.' and '-'. For
                // example, hovering over "Speed" in "#Dev.Speed * 2" yields "#Dev.Speed " with its
                // trailing space, because growth stops at '*'.
                Range r = textBox.GetRange(e.Place, e.Place);
                string channelName = r.GetFragment("[A-Za-z0-9_\\#\\s\\.\\-]+").Text;
                Channel channel = MathSourceTextStyle.GetChannelFromString(channelName, this.mDeviceList);

                // A name that resolves to no channel leaves the tooltip fields unset.
                if (channel != null)
                {
                    e.ToolTipIcon = ToolTipIcon.Info;
                    e.ToolTipTitle = channel.Name;
                    e.ToolTipText = channel.GetToolTipString();
                }
            }
        }

        /// <summary>
        /// Fills the resource template with shortened versions of the three trimmed formulas and
        /// the raw, untrimmed reset text.
        /// </summary>
        private void UpdateDescriptionText()
        {
            this.lblDesc.Text =
                string.Format(Resources.strConditionFunctionDescription,
                    Model.Signals.ConditionalSourceFunction.getShortDescription(ConFormulaIf, 50, true),
                    Model.Signals.ConditionalSourceFunction.getShortDescription(ConFormulaThen, 50, true),
                    Model.Signals.ConditionalSourceFunction.getShortDescription(ConFormulaElse, 50, true),
                    tbxResetValue.Text);
        }

        /// <summary>
        /// Removes both panels and adds back only the one for the requested page, at column 0 and
        /// row 1 spanning both columns. This replaces the side-by-side layout from the designer.
        /// </summary>
        private void SetWizardPage(WizardPage wizardPage)
        {
            // Drawing is suspended and resumed only when the page really changes. The same
            // condition guards both calls, so they stay paired.
            if (mCurrentPage != wizardPage) 
                this.SuspendDrawing();

            tlpMain.Controls.Remove(ctrlOutput);
            tlpMain.Controls.Remove(ctrlExpression);

            switch (wizardPage)
            {
                case WizardPage.Function:
                    this.ctrlExpression.Dock = DockStyle.Fill;
                    tlpMain.Controls.Add(this.ctrlExpression, 0, 1);
                    tlpMain.SetColumnSpan(this.ctrlExpression, 2);

                    // Next is enabled only for expert users. Non-expert users never reach the
                    // Output page and finish with Ok or Apply from the Function page.
                    SetButtonState(ButtonsType.Next, RcDeviceSettings.Default.UserInterfaceExpert);
                    SetButtonState(ButtonsType.Back, false);
                    break;

                case WizardPage.Output:
                    this.ctrlOutput.Dock = DockStyle.Fill;
                    tlpMain.Controls.Add(this.ctrlOutput, 0, 1);
                    tlpMain.SetColumnSpan(this.ctrlOutput, 2);

                    SetButtonState(ButtonsType.Next, false);
                    SetButtonState(ButtonsType.Back, true);
                    break;
            }

            if (mCurrentPage != wizardPage)
                this.ResumeDrawing();

            // Updated last, so both comparisons above still see the previous page.
            mCurrentPage = wizardPage;
        }

        /// <summary>
        /// Clears all error marks, checks the name, then checks only the current page. Problems are
        /// collected rather than returned at the first failure, so every faulty field is marked at
        /// once. Returns true when nothing failed.
        /// </summary>
        private bool CheckUserInputs()
        {
            bool error = false;
            string err;
            this.errProvider.Clear();

            if (string.IsNullOrEmpty(ConName))
            {
                errProvider.SetError(lblName, Resources.strPleaseEnterConditionName);
                error = true;
            }
            else
            {
                try
                {
                    // The name is validated only for a new function or after a rename. For a new
                    // function, a temporary ConditionalSourceFunction(true) runs the check against
                    // the container.
                    if (this.condition == null || this.condition.Name != this.ConName)
                    {
                        (this.condition ?? new Model.Signals.ConditionalSourceFunction(true)).ValidateName(this.ConName, this.mContainer);
                    }
                }
                catch (NameValidationException ex)
                {
                    // Only NameValidationException is caught here. Any other exception from
                    // ValidateName propagates to the caller.
                    this.errProvider.SetError(lblName, ex.Message);
                    error = true;
                }
            }

            switch (this.mCurrentPage)
            {
                case WizardPage.Function:
                    // Each branch is checked on its own as a one-element array, and its
                    // enhanced-function flag is stored at the matching index.
                    if (!Model.Signals.MathSource.checkMathFormula(this.mLogger, this.ConName, new[] { this.ConFormulaIf }, 0, true, out this.mContainsEnhancedFunc[0], out err))
                    {
                        this.errProvider.SetError((Control)this.tbxIF, err);
                        error = true;
                    }

                    if (!Model.Signals.MathSource.checkMathFormula(this.mLogger, this.ConName, new[] { this.ConFormulaThen }, 0, true, out this.mContainsEnhancedFunc[1], out err))
                    {
                        this.errProvider.SetError((Control)this.tbxTHEN, err);
                        error = true;
                    }

                    if (!Model.Signals.MathSource.checkMathFormula(this.mLogger, this.ConName, new[] { this.ConFormulaElse }, 0, true, out this.mContainsEnhancedFunc[2], out err))
                    {
                        this.errProvider.SetError((Control)this.tbxELSE, err);
                        error = true;
                    }

                    // Empty text and unparsable text give different messages. The text is not
                    // trimmed, so input made only of spaces skips the emptiness test and reaches
                    // TryParse.
                    if (string.IsNullOrEmpty(this.tbxResetValue.Text))
                    {
                        this.errProvider.SetError(this.lblResetValue, Resources.strPleaseEnterReset);
                        error = true;
                    }
                    else
                    {
                        double d;
                        if (!GardeVik.Parsers.TryParse(this.tbxResetValue.Text, out d))
                        {
                            this.errProvider.SetError(this.lblResetValue, Resources.strPleaseEnterValidReset);
                            error = true;
                        }
                    }
                    break;

                case WizardPage.Output:
                    // The Output page delegates its checks to ctrlOutput.
                    if (!this.ctrlOutput.checkUserInput()) error = true;
                    break;
            }

            return !error;
        }

	    /// <summary>
	    /// Builds a fresh function from the controls. For each branch it first initializes that
	    /// branch's reference type, then sets the references from the trimmed formula, and only
	    /// then converts the hashtag text to reference form. The branches run in the order IF, ELSE
	    /// and THEN.
	    /// </summary>
	    private protected override PinLessMeasurementSource CreateSource()
        {
            var cf = new Model.Signals.ConditionalSourceFunction(mLogger, ConName, string.Empty);

            cf.DefaultValue = ConResetValue;
            cf.MathOutputType = EnumDesc.GetValue<OutputDataTypeMath>((string) ctrlOutput.DataTypes.SelectedItem);
            cf.MathRaster = EnumDesc.GetValue<PinLessMeasurementSource.GridTypesMath>((string) ctrlOutput.Raster.SelectedItem);

            cf.InitializeChannelReferences(typeof(ConditionSourceFunctionIFChannelRef));
            cf.SetChannelReferencesFromSource(this.mLogger, ConFormulaIf, typeof(ConditionSourceFunctionIFChannelRef));
            cf.FormulaIF =
                cf.ReplaceHashtagPatternToMathChannelRefs(this.ConFormulaIf, typeof(ConditionSourceFunctionIFChannelRef));

            cf.InitializeChannelReferences(typeof(ConditionSourceFunctionOTHERChannelRef));
            cf.SetChannelReferencesFromSource(this.mLogger, ConFormulaElse, typeof(ConditionSourceFunctionOTHERChannelRef));
            cf.FormulaOTHER =
                cf.ReplaceHashtagPatternToMathChannelRefs(this.ConFormulaElse, typeof(ConditionSourceFunctionOTHERChannelRef));

            cf.InitializeChannelReferences(typeof(ConditionSourceFunctionTHENChannelRef));
            cf.SetChannelReferencesFromSource(this.mLogger, ConFormulaThen, typeof(ConditionSourceFunctionTHENChannelRef));
            cf.FormulaTHEN =
                cf.ReplaceHashtagPatternToMathChannelRefs(this.ConFormulaThen, typeof(ConditionSourceFunctionTHENChannelRef));

            // For non-expert users, min, max, quantization and unit are not copied and keep the
            // new function's own values. Factor and offset are copied only when quantization is
            // forced.
            if (RcDeviceSettings.Default.UserInterfaceExpert)
            {
                cf.Min = (double) ctrlOutput.MinimumValue;
                cf.Max = (double) ctrlOutput.MaximumValue;

                cf.ForceQuantization = ctrlOutput.ForceQuantization;

                if (ctrlOutput.ForceQuantization)
                {
                    cf.Factor = (double) ctrlOutput.FactorValue;
                    cf.Offset = (double) ctrlOutput.OffsetValue;
                }
                
                cf.UnitGroup = ctrlOutput.UnitGroup;
                cf.Unit = ctrlOutput.Unit;
            }

            return cf;
        }

	    /// <summary>
	    /// Returns one CmdValueChanged per property of the edited function whose value differs from
	    /// the controls, or an empty list when nothing changed. Each branch fetches its reference
	    /// slots, fixes their indexes, resolves the channels its formula names, then compares the
	    /// formula and each slot. If channel resolution fails, that branch yields no commands at
	    /// all.
	    /// </summary>
	    private protected override IList<ICmd> GetChanges()
	    {
            var cmds = new List<ICmd>();

            // Check name change
            if (ConName != this.condition.Name)
            {
                // The comparison is exact and case-sensitive against the trimmed name.
                cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.Name), this.condition.Name, ConName));
            }

            // Formula If
            List<ConditionSourceFunctionIFChannelRef> refListIf = 
                condition.getDirectBoxElementList<ConditionSourceFunctionIFChannelRef>();

            // The IF, THEN and ELSE blocks are identical apart from the reference type and the
            // formula property.
            PinLessMeasurementSource.FixRefIndexes(refListIf);

            Channel relatedChannel;
            List<Channel> newReferences;
            string err;
            if (this.mLogger.getFormulaReferencedChannels(
                new[] { this.ConFormulaIf }, out newReferences, out err))
            {
                var newFormula =
                    PinLessMeasurementSource.ReplaceHashtagPatternToMathChannelRefs(this.ConFormulaIf,
                        newReferences, refListIf);
                if (newFormula != this.condition.FormulaIF)
                    cmds.Add(new CmdValueChanged(this.condition, nameof(condition.FormulaIF), this.condition.FormulaIF, newFormula));

                // Walks four slots, so the reference list must hold at least four entries. Slot i
                // receives the i-th referenced channel, or null once the references run out.
                // Example: slots A, C, D, null with a formula naming A and B give no command for
                // slot 0, C→B for slot 1 and D→null for slot 2, and slot 3 is already null.
                for (int i = 0; i < 4; i++)
                {
                    ConditionSourceFunctionIFChannelRef chRef = refListIf[i];

                    if (i < newReferences.Count)
                    {
                        relatedChannel = newReferences[i];

                        if (chRef.Channel != relatedChannel)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionIFChannelRef.Channel), chRef.Channel, relatedChannel));
                    }
                    else
                    {
                        if (chRef.Channel != null)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionIFChannelRef.Channel), chRef.Channel, null));
                    }
                }
            }




            // Formula then
            List<ConditionSourceFunctionTHENChannelRef> refListThen =
                this.condition.getDirectBoxElementList<ConditionSourceFunctionTHENChannelRef>();

            PinLessMeasurementSource.FixRefIndexes(refListThen);

            if (this.mLogger.getFormulaReferencedChannels(
                new[] { this.ConFormulaThen }, out newReferences, out err))
            {
                var newFormula = PinLessMeasurementSource.ReplaceHashtagPatternToMathChannelRefs(
                        this.ConFormulaThen, newReferences, refListThen);
                if (newFormula != this.condition.FormulaTHEN)
                    cmds.Add(new CmdValueChanged(this.condition, nameof(condition.FormulaTHEN), this.condition.FormulaTHEN, newFormula));

                for (int i = 0; i < 4; i++)
                {
                    ConditionSourceFunctionTHENChannelRef chRef = refListThen[i];

                    if (i < newReferences.Count)
                    {
                        relatedChannel = newReferences[i];

                        if (chRef.Channel != relatedChannel)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionTHENChannelRef.Channel), chRef.Channel, relatedChannel));
                    }
                    else
                    {
                        if (chRef.Channel != null)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionTHENChannelRef.Channel), chRef.Channel, null));
                    }
                }
            }



            // Formula Else
            List<ConditionSourceFunctionOTHERChannelRef> refListElse =
                this.condition.getDirectBoxElementList<ConditionSourceFunctionOTHERChannelRef>();

            PinLessMeasurementSource.FixRefIndexes(refListElse);

            if (this.mLogger.getFormulaReferencedChannels(
                new[] { this.ConFormulaElse }, out newReferences, out err))
            {
                var newFormula =
                    PinLessMeasurementSource.ReplaceHashtagPatternToMathChannelRefs(this.ConFormulaElse,
                        newReferences, refListElse);
                if (newFormula != this.condition.FormulaOTHER)
                    cmds.Add(new CmdValueChanged(this.condition, nameof(condition.FormulaOTHER), this.condition.FormulaOTHER,
                        newFormula));

                for (int i = 0; i < 4; i++)
                {
                    ConditionSourceFunctionOTHERChannelRef chRef = refListElse[i];

                    if (i < newReferences.Count)
                    {
                        relatedChannel = newReferences[i];

                        if (chRef.Channel != relatedChannel)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionOTHERChannelRef.Channel), chRef.Channel, relatedChannel));
                    }
                    else
                    {
                        if (chRef.Channel != null)
                            cmds.Add(new CmdValueChanged(chRef, nameof(ConditionSourceFunctionOTHERChannelRef.Channel), chRef.Channel, null));
                    }
                }
            }


            // Check constant value change
            if (Math.Abs(ConResetValue - this.condition.DefaultValue) > double.Epsilon)
            {
                // The test above uses double.Epsilon, the smallest positive double, so any nonzero
                // difference produces a command.
                cmds.Add(new CmdValueChanged(
                            this.condition, nameof(this.condition.DefaultValue), this.condition.DefaultValue, ConResetValue));
            }

	        // Min, max, factor and offset are compared here whatever the expert setting and
	        // whether or not quantization is forced, unlike in CreateSource.
	        if (Math.Abs((double)ctrlOutput.MinimumValue - this.condition.Min) > double.Epsilon)
	        {
	            cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.Min), this.condition.Min, (double)ctrlOutput.MinimumValue));
	        }

	        if (Math.Abs((double)ctrlOutput.MaximumValue - this.condition.Max) > double.Epsilon)
	        {
	            cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.Max), this.condition.Max, (double)ctrlOutput.MaximumValue));
	        }

	        if (ctrlOutput.ForceQuantization != this.condition.ForceQuantization)
	        {
	            cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.ForceQuantization), this.condition.ForceQuantization, ctrlOutput.ForceQuantization));
	        }

	        if (Math.Abs((double)ctrlOutput.FactorValue - this.condition.Factor) > double.Epsilon)
	        {
	            cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.Factor), this.condition.Factor, (double)ctrlOutput.FactorValue));
	        }

	        if (Math.Abs((double)ctrlOutput.OffsetValue - this.condition.Offset) > double.Epsilon)
	        {
	            cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.Offset), this.condition.Offset, (double)ctrlOutput.OffsetValue));
	        }

            // Check data type change
            var dataType = EnumDesc.GetValue<OutputDataTypeMath>(this.ctrlOutput.DataTypes.SelectedItem.ToString());
            // The selected item text is mapped back to the enum through its description.
            if (dataType != this.condition.MathOutputType)
            {
                cmds.Add(new CmdValueChanged(
                            this.condition, nameof(this.condition.MathOutputType), this.condition.MathOutputType, dataType));
            }

            // Check acq rate change
            PinLessMeasurementSource.GridTypesMath grid = EnumDesc.GetValue<PinLessMeasurementSource.GridTypesMath>(this.ctrlOutput.Raster.SelectedItem.ToString());
            if (grid != this.condition.MathRaster)
            {
                cmds.Add(new CmdValueChanged(
                            this.condition, nameof(this.condition.MathRaster), this.condition.MathRaster, grid));
            }

            // The static Equals lets either unit group be null without throwing.
            if (!Equals(this.condition.UnitGroup, this.ctrlOutput.UnitGroup))
                cmds.Add(new CmdValueChanged(this.condition, nameof(this.condition.UnitGroup), this.condition.UnitGroup, this.ctrlOutput.UnitGroup));

            // A unit change is passed to HandleUnitChanged together with cmds, rather than being
            // added here as a single command.
            if (!Equals(this.condition.Unit, this.ctrlOutput.Unit))
                MathSourceDlg.HandleUnitChanged(this.condition, this.ctrlOutput.Unit, cmds);

            return cmds;
        }

        #endregion

        #region EventHandler
        /// <summary>
        /// Opens the expression editor for the branch whose button was clicked. The branch is
        /// chosen by sender reference, and any sender other than btnIf or btnElse is treated as
        /// THEN. On OK the result replaces that editor's text, which fires its TextChanged handler;
        /// on Cancel nothing changes.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            string[] formula = sender == this.btnIf
                ? new[] { this.ConFormulaIf }
                : sender == this.btnElse
                    ? new[] { this.ConFormulaElse }
                    : new[] { this.ConFormulaThen };

            using (ConditionaFunctionExpressionDlg dlg =
                new ConditionaFunctionExpressionDlg(this.mChannelList, this.ConName, formula, 0, true, this.mLogger))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                if (sender == this.btnIf)
                {
                    tbxIF.Text = dlg.Formula;
                }
                else if (sender == this.btnElse)
                {
                    tbxELSE.Text = dlg.Formula;
                }
                else tbxTHEN.Text = dlg.Formula;
            }
        }

        /// <summary>
        /// Expects sender to be a Button whose Tag holds a ButtonsType; the cast throws otherwise.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            var type = (ButtonsType)((Button)sender).Tag;

            switch (type)
            {
                case ButtonsType.Back:
                    switch (mCurrentPage)
                    {
                        case WizardPage.Output:
                            this.SetWizardPage(WizardPage.Function);
                            break;
                    }

                    // Runs after SetWizardPage, so it overrides the expert-dependent Next state
                    // that call set.
                    this.SetButtonState(ButtonsType.Next, true);

                    break;

                case ButtonsType.Next:
                    switch (mCurrentPage)
                    {
                        case WizardPage.Function:
                            // On failure the page stays as it is, and the errors remain visible
                            // through errProvider.
                            if (!CheckUserInputs())
                                break;

                            this.SetWizardPage(WizardPage.Output);
                            this.SetButtonState(ButtonsType.Back, true);

                            break;
                    }

                    break;

                case ButtonsType.Ok:
                case ButtonsType.Apply:
                    if (!this.CheckUserInputs())
                    {
                        // Setting DialogResult back to None keeps the modal form open when the
                        // clicked button would otherwise close it.
                        this.DialogResult = DialogResult.None;
                        break;
                    }

                    // condition is null in creation mode, so the call receives null for a new
                    // function.
                    this.CreateOrChangeSource(this.condition);

                    break;
            }
        }

        #endregion

        /// <summary>
        /// Typing in the reset box removes its error mark and refreshes the description.
        /// </summary>
        private void tbxResetValue_TextChanged(object sender, EventArgs e)
        {
            this.errProvider.SetError(lblResetValue, string.Empty);
            this.UpdateDescriptionText();
        }

        /// <summary>
        /// Re-highlights the whole text on every change when the editor's highlighter is a
        /// MathFormulaHiglighter, then clears the error on that branch's label.
        /// </summary>
        private void tbxFormula_TextChanged(object sender, TextChangedEventArgs e)
        {
            ColoredTextBox txt = (ColoredTextBox) sender;

            var hl = txt.SyntaxHighlighter as MathFormulaHiglighter;
            if (hl != null)
                hl.HighlightMathSyntax(txt.Range, this.mathSourceTextStyle);

            // Maps the sender to its label: tbxIF to lblIf, tbxELSE to lblElse, and anything else
            // to lblThen.
            Label lbl = sender == this.tbxIF ? this.lblIf : sender == this.tbxELSE ? this.lblElse : this.lblThen;
            this.errProvider.SetError(lbl, string.Empty);
        }
    }
}
