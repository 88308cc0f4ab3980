/*
 * Hosts an expression editor control in a dialog: the public constructor hands the channel list,
 * formulas and logger to the control, and the caller reads the edited text back through Formula.
 * Pressing OK only closes the dialog once the control's formula check passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class ConditionaFunctionExpressionDlg : DialogForm
    {
        public ConditionaFunctionExpressionDlg(List<Model.BoxElement> channelList, string ownerName, string[] formulas, int formulaIndex, bool allowEnhFunc, Model.Devices.Platform logger)
            : this()
        {
            // This runs after this() has called InitializeComponent, which is where ctrlExpression
            // is created.
            ctrlExpression.initialize(logger, formulas, formulaIndex, ownerName, channelList, allowEnhFunc);
            this.HeaderImage = App.Properties.Resources.FunctionHS;
        }

        /// <summary>
        /// Constructor for the designer
        /// </summary>
        private ConditionaFunctionExpressionDlg()
        {
            InitializeComponent();
        }

        internal string Formula
        {
            get
            {
                return ctrlExpression.Formula;
            }
        }
        
        /// <summary>
        /// Close("exit") the dialogue
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Figure out what the user selected
            ButtonsType id = (ButtonsType)(sender as Button).Tag;

            if (id == ButtonsType.OkButton)
            {
                // A failed check sets DialogResult to None, which keeps the form open so the user
                // can correct the formula.
                if (!ctrlExpression.checkFormula())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
