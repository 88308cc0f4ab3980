/*
 * Shows a question dialog during flashing and turns the button the user pressed into success or
 * failure by matching the button's name against a pattern. The options text must parse as
 * TaskDialogButtons; otherwise the node is skipped and counts as successful.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RaceCon.Common
{
    public class MessageNode : FlashingNodeBase
    {
        private readonly string mTitle;
        private readonly string mText;
        private readonly string mOptions;
        private readonly Regex mDialogResultRegEx;

        public MessageNode(string title, string text, string options, string pattern, int position) : base(position)
        {
            mTitle = title;
            mText = text;
            mOptions = options;
            mDialogResultRegEx = new Regex(pattern);
        }

        public override bool Execute()
        {
            if (System.Enum.TryParse<TaskDialogButtons>(mOptions, out var buttons))
            {
                var mainView = Application.OpenForms["MainView"];
                var dialogResult = DialogResult.OK;

                // Off the UI thread, the dialog is shown through the open MainView form's Invoke
                // so it runs on that form's thread; if no such form is open, it is shown on the
                // calling thread.
                if (mainView != null && mainView.InvokeRequired)
                {
                    mainView.Invoke(new MethodInvoker(() => { dialogResult = ShowMessageToUser(buttons); }));
                }
                else
                {
                    dialogResult = ShowMessageToUser(buttons);
                }
                
                // The match is made against the DialogResult name, so a pattern such as "Yes|OK"
                // passes for either button.
                return mDialogResultRegEx.IsMatch(dialogResult.ToString());
            }
            RcLogger.ErrorFormat(this, "Parameter {0} could not be parsed to possible message box options! The defined message node has been ignored!", mOptions);
            return true;
        }

        private DialogResult ShowMessageToUser(TaskDialogButtons buttons)
        {
            return TaskDialog.MessageBox(TaskDialog.MainFormHandle, mTitle, mText, string.Empty, buttons, SysIcons.Question, false);
        }
    }
}
