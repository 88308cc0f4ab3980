using GardeVik;
using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    /// <summary>
    /// The conditional function expression dialog
    /// </summary>
    internal sealed partial class ConditionaFunctionExpressionDlg : DialogForm
    {
        private readonly IConstantsStorage definedConstants;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="constants">Constants</param>
        /// <param name="channelList">Source channels</param>
        /// <param name="vehicleSourceChannelList">Vehicle source channels</param>
        /// <param name="ownerName">Owner name</param>
        /// <param name="formulas">Formulas</param>
        /// <param name="formulaIndex">Index to formulas</param>
        /// <param name="allowEnhFunc">Shall enhances funcitons being allowed</param>
        /// <param name="mathSourceContainer">Math source container</param>
        public ConditionaFunctionExpressionDlg(IConstantsStorage constants, IEnumerable<MathSourceChannelModel> channelList, List<string> vehicleSourceChannelList, string ownerName, string[] formulas, int formulaIndex, bool allowEnhFunc, object mathSourceContainer)
          :  this()
        {
            this.mChannelList = channelList;
            definedConstants = constants;
            
            // The expression control receives every channel and constant list here, and
            // checkFormula later validates against mChannelList and definedConstants, which must
            // be the same sets the user was offered.
            this.ctrlExpression.initialize(formulas, formulaIndex, ownerName, constants, channelList, vehicleSourceChannelList, mathSourceContainer, allowEnhFunc);
            this.HeaderImage = App.Properties.Resources.FunctionHS;
        }
        /// <summary>
        /// The source channels
        /// </summary>
        private IEnumerable<MathSourceChannelModel> mChannelList = new List<MathSourceChannelModel>();

        /// <summary>
        /// Default constructor
        /// </summary>
        private ConditionaFunctionExpressionDlg()
        {
            // The public constructor chains here first, so ctrlExpression exists before it is
            // initialized.
            this.InitializeComponent();
        }

        /// <summary>
        /// The entered formula
        /// </summary>
        internal string Formula
        {
            get
            {
                // Read this only after the dialog returned OK; otherwise the text may be a formula
                // that failed the check.
                return ctrlExpression.Formula;
            }
        }

        /// <summary>
        /// Called when any button is clicked
        /// </summary>
        private void ConditionaFunctionExpressionDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The Tag is assumed to hold a ButtonsType on every button raising ButtonClicked; a
            // Button without such a Tag, or a non-Button sender, throws here.
            ButtonsType tag = (ButtonsType)(sender as Button).Tag;

            // Only OK is validated; other buttons fall through and keep whatever DialogResult they
            // already carry, so Cancel closes without a check.
            if (tag == ButtonsType.OK)
            {
                // run check on current formula expression
                if (!this.ctrlExpression.checkFormula(mChannelList, definedConstants))
                {
                    // reset dialog result, remain in dialog context
                    this.DialogResult = DialogResult.None;
                    // abort go back to event loop and let user fix the probelm
                    return;
                }
                // dialog result is ok
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
