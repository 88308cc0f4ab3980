/*
 * Last wizard page, showing the outcome of a clone action in a heading and two detail lines. Init
 * rewrites all three labels from the cancel flag and an optional error state, so the page can be
 * reused across runs.
 */
using App.Properties;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed partial class CloneEcuFinish : UserControl
    {
        private readonly CloneAction Action;

        public CloneEcuFinish(CloneAction action)
        {
            InitializeComponent();
            Action = action;
        }

        internal void Init(bool isCancelled, CloneEcuBase.CloneEcuEventArgs errorState = null)
        {
            // Cancel wins over an error: the detail lines stay empty, and the heading is red
            // whenever an error state is passed.
            lblFinish1.Text = lblFinish2.Text = null;
            lblHeadMsg.ForeColor = errorState == null ? SystemColors.WindowText
                                                      : Color.Red;

            var action = EnumDesc.GetDescription(Action);
            if (isCancelled)
            {
                lblHeadMsg.Text = string.Format(Resources.strActCanceled, action);
                return;
            }

            if (errorState == null)
            {
                lblHeadMsg.Text = string.Format(Resources.strActSuccess, action);
            }
            else
            {
                lblHeadMsg.Text = action + " " + errorState.ErrorTitle;

                lblFinish1.Text = errorState.ErrorMessage;
                lblFinish2.Text = errorState.ErrorDetails;
            }
        }
    }
}
