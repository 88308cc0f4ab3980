/*
 * A dialog that hosts a math expression editor for conditional formulas with an optional reset
 * value. The public constructor hands the formulas, the selected index, the constants and the
 * channel lists to the embedded control. When OK is clicked, the formula is checked against the
 * same channels and constants, and the dialog closes only if the check passes. Callers read the
 * result through Formula afterwards.
 */
namespace RaceCon.GuiLayer
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;
  using Common;
  using GardeVik;
  using RaceCon.Core;
  using RaceCon.Core.MathSourceModule;

  /// <summary>
  /// Dialog for defining condtional math expressions with an optional reset value.
  /// </summary>
  internal sealed class ConditionalFunctionExpressionDlg : DialogForm
  {
    private readonly IConstantsStorage definedConstants;
    private System.ComponentModel.IContainer components;
    private MathExpressionCtrl ctrlExpression;
    /// <summary>
    /// Starts as an empty list, so the field is non-null even if only the private constructor runs.
    /// The public constructor replaces it with the caller's list.
    /// </summary>
    private IEnumerable<MathSourceModule.MathSourceChannelModel> mChannelList = new List<MathSourceModule.MathSourceChannelModel>();    
    /// <summary>
    /// The public constructor chains to this one, so InitializeComponent creates ctrlExpression
    /// before initialize is called on it.
    /// </summary>
    private ConditionalFunctionExpressionDlg()
    {
      this.InitializeComponent();
    }

    public ConditionalFunctionExpressionDlg(IConstantsStorage constants,
                                            IEnumerable<MathSourceModule.MathSourceChannelModel> channelList,
                                            List<string> vehicleSourceChannelList,
                                            string ownerName,
                                            string[] formulas,
                                            int formulaIndex,
                                            bool allowEnhFunc,
                                            object mathSourceContainer)
    : this()
    {
      this.mChannelList = channelList;
      this.definedConstants = constants;
      this.ctrlExpression.initialize(formulas, formulaIndex, ownerName, constants, channelList, vehicleSourceChannelList, mathSourceContainer, allowEnhFunc);
      this.HeaderImage = App.Properties.Resources.FunctionHS;
    }

    /// <summary>
    /// Gets a valid for math conditional expression.
    /// </summary>
    internal string Formula
    {
      get
      {
        // Returns whatever the embedded control currently holds. It has only been validated if the
        // dialog closed with OK.
        return this.ctrlExpression.Formula;
      }
    }

    private void ConditionaFunctionExpressionDlg_ButtonClicked(object sender, EventArgs e)
    {
      // Each button's Tag holds its ButtonsType. A sender that isn't a Button, or a Tag of another
      // type, makes this cast throw.
      DialogForm.ButtonsType key = (DialogForm.ButtonsType)((Button)sender).Tag;

      if (key == DialogForm.ButtonsType.OK)
      {
        if (!this.ctrlExpression.checkFormula(mChannelList, definedConstants))
        {
          // Setting None keeps the dialog open so the user can correct the formula.
          DialogResult = System.Windows.Forms.DialogResult.None;
          return;
        }
        DialogResult = System.Windows.Forms.DialogResult.OK;
      }
    }

    /// <summary>
    /// Disposes designer-created components only on an explicit dispose, then lets the base form
    /// clean up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.ctrlExpression = new MathExpressionCtrl();
      this.SuspendLayout();
      // 
      // pnlBottom
      // 
      this.pnlBottom.Location = new Point(0, 518);
      // 
      // ctrlExpression
      // 
      this.ctrlExpression.Dock = DockStyle.Fill;
      this.ctrlExpression.Location = new Point(0, 59);
      this.ctrlExpression.Name = "ctrlExpression";
      this.ctrlExpression.Padding = new Padding(6);
      this.ctrlExpression.Size = new Size(704, 459);
      this.ctrlExpression.TabIndex = 0;
      // 
      // ConditionaFunctionExpressionDlg
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.ClientSize = new Size(704, 571);
      this.Controls.Add(this.ctrlExpression);
      this.DescriptionText = "Define the expression for (if/then/else or reset value).";
      this.HeaderText = "Define the conditional function expression.";
      this.MaximizeBox = true;
      this.MinimumSize = new Size(720, 610);
      this.Name = "ConditionaFunctionExpressionDlg";
      this.Text = "Define the condtional function expression";
      this.ButtonClicked += new EventHandler(this.ConditionaFunctionExpressionDlg_ButtonClicked);
      this.Controls.SetChildIndex(this.pnlTop, 0);
      this.Controls.SetChildIndex(this.pnlBottom, 0);
      this.Controls.SetChildIndex(this.ctrlExpression, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
