using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The standard buttons of a task dialog; they combine. The callers name some of them in
    /// several ways: the aliases share the values.
    /// </summary>
    [Flags]
    public enum TaskDialogButtons
    {
        None = 0,
        OK = 1 << 0,
        Yes = 1 << 1,
        No = 1 << 2,
        Cancel = 1 << 3,
        Retry = 1 << 4,
        Close = 1 << 5,
        Abort = 1 << 6,

        YesNo = Yes | No,
        YesNoCancel = Yes | No | Cancel,
        OKCancel = OK | Cancel,
        RetryCancel = Retry | Cancel,

        Empty = None,
        Ok = OK,
        OKButton = OK,
        ButtonOk = OK,
        OkCancel = OKCancel,
        CancelOK = OKCancel,
        CancelRetry = RetryCancel
    }

    /// <summary>
    /// The icons a task dialog shows beside its main instruction and its footer.
    /// </summary>
    public enum SysIcons
    {
        None = 0,
        Information,
        Question,
        Warning,
        Error,
        Application,

        Info = Information,
        Exclamation = Warning,
        Stop = Error
    }

    /// <summary>
    /// How a task dialog offers its choices: as standard buttons, or as a column of command
    /// buttons (CommandLinks). WBF is shown as the standard dialog.
    /// </summary>
    public enum TaskDialogType
    {
        Standard = 0,
        CommandLinks,
        WBF
    }

    /// <summary>
    /// The answers of a task dialog, as MessageBox returns them.
    /// </summary>
    public static class TaskDialogResult
    {
        public const DialogResult None = DialogResult.None;
        public const DialogResult OK = DialogResult.OK;
        public const DialogResult Cancel = DialogResult.Cancel;
        public const DialogResult Abort = DialogResult.Abort;
        public const DialogResult Retry = DialogResult.Retry;
        public const DialogResult Yes = DialogResult.Yes;
        public const DialogResult No = DialogResult.No;
    }

    /// <summary>
    /// Asks the user: a main instruction with content, optional details, footer, radio
    /// buttons, command buttons and a verification check box, answered by standard buttons.
    /// Drawn by the program itself, so it looks and works the same on every system.
    /// After a dialog closes, VerificationChecked and RadioButtonResult tell its other choices.
    /// </summary>
    public static class TaskDialog
    {
        /// <summary>
        /// Lets MainView name itself, as TaskDialog.ITaskDialogOwner, the owner of dialogs.
        /// </summary>
        public interface ITaskDialogOwner : GardeVik.Dialogs.TaskDialog.ITaskDialogOwner
        {
        }

        /// <summary>
        /// Name of the form that owns dialogs in programs whose main window carries no
        /// ITaskDialogOwner (the flash tools).
        /// </summary>
        public static string MainFormName { get; set; }

        /// <summary>Whether the verification box of the last dialog was ticked.</summary>
        public static bool VerificationChecked { get; private set; }

        /// <summary>Index of the radio button chosen in the last dialog; -1 for none.</summary>
        public static int RadioButtonResult { get; private set; } = -1;

        /// <summary>
        /// The main window: the open form named MainFormName, else the one that is an
        /// ITaskDialogOwner, else the first open form; null while no form is open.
        /// </summary>
        public static IWin32Window MainFormHandle
        {
            get
            {
                var forms = Application.OpenForms.Cast<Form>().Where(f => !f.IsDisposed).ToList();
                return (!string.IsNullOrEmpty(MainFormName) ? forms.FirstOrDefault(f => f.Name == MainFormName) : null)
                       ?? forms.FirstOrDefault(f => f is GardeVik.Dialogs.TaskDialog.ITaskDialogOwner)
                       ?? forms.FirstOrDefault();
            }
        }

        /// <summary>
        /// The form in front: the active form, else the last visible open one, else the main
        /// window.
        /// </summary>
        public static IWin32Window TopmostFormHandle
        {
            get
            {
                return Form.ActiveForm
                       ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => !f.IsDisposed && f.Visible)
                       ?? MainFormHandle;
            }
        }

        #region MessageBox

        /// <summary>A question: the callers giving only the instruction and its content answer it with Yes or No.</summary>
        public static DialogResult MessageBox(string mainInstruction, string content)
        {
            return MessageBox(mainInstruction, content, TaskDialogButtons.YesNo, SysIcons.Question);
        }

        public static DialogResult MessageBox(string mainInstruction, string content = null, TaskDialogButtons buttons = TaskDialogButtons.OK,
                                              SysIcons miniIcon = SysIcons.None)
        {
            return MessageBox(TopmostFormHandle, Application.ProductName, mainInstruction, content, buttons, miniIcon);
        }

        public static DialogResult MessageBox(IWin32Window owner, string applicationName, string title, string mainInstruction = null)
        {
            return MessageBox(owner, applicationName, title, mainInstruction, TaskDialogButtons.OK, SysIcons.None);
        }

        public static DialogResult MessageBox(IWin32Window owner, string applicationName, string title, string expandedInformation, SysIcons icon)
        {
            return ShowTaskDialogBox(owner, applicationName, title, string.Empty, expandedInformation, string.Empty, string.Empty, string.Empty,
                                     string.Empty, TaskDialogButtons.OK, icon, SysIcons.None, false, false);
        }

        public static DialogResult MessageBox(IWin32Window owner, string applicationName, string title, string mainInstruction,
                                              TaskDialogButtons commonButtons, SysIcons mainIcon = SysIcons.None, bool isMultiLine = false,
                                              bool topMost = false)
        {
            return ShowTaskDialogBox(owner, applicationName, title, mainInstruction, string.Empty, string.Empty, string.Empty, string.Empty,
                                     string.Empty, commonButtons, mainIcon, SysIcons.None, isMultiLine, topMost);
        }

        public static DialogResult MessageBox(IWin32Window owner, string applicationName, string title, string mainInstruction,
                                              string expandedInformation = null, string footer = null, string verificationText = null,
                                              TaskDialogButtons buttons = TaskDialogButtons.YesNoCancel, SysIcons mainIcon = SysIcons.None,
                                              SysIcons footerIcon = SysIcons.None, bool isMultiLine = false, bool topMost = false)
        {
            return ShowTaskDialogBox(owner, applicationName, title, mainInstruction, expandedInformation, footer, verificationText, string.Empty,
                                     string.Empty, buttons, mainIcon, footerIcon, isMultiLine, topMost);
        }

        public static DialogResult MessageBox(IWin32Window owner, string applicationName, string title, string mainInstruction,
                                              string expandedInformation, string footer, string verificationText, TaskDialogButtons buttons,
                                              SysIcons mainIcon, SysIcons footerIcon, bool isMultiLine, TaskDialogType type)
        {
            return ShowTaskDialogBox(owner, applicationName, title, mainInstruction, expandedInformation, footer, verificationText, string.Empty,
                                     string.Empty, buttons, mainIcon, footerIcon, isMultiLine, false);
        }

        #endregion

        /// <summary>
        /// Offers the '|' separated commandButtons as a column of buttons; returns the index of
        /// the one chosen, or -1 when the dialog is cancelled.
        /// </summary>
        public static int ShowCommandBox(IWin32Window owner, string applicationName, string title, string mainInstruction, string expandedInformation,
                                         string footer, string verificationText, string commandButtons, bool showCancelButton, SysIcons mainIcon,
                                         SysIcons footerIcon, bool isMultiLine, TaskDialogType type = TaskDialogType.CommandLinks)
        {
            int command = -1;
            Show(owner, dlg =>
            {
                dlg.Build(applicationName, title, mainInstruction, expandedInformation, footer, verificationText, string.Empty, commandButtons,
                          showCancelButton ? TaskDialogButtons.Cancel : TaskDialogButtons.None, mainIcon, footerIcon, isMultiLine, false);
                var result = dlg.ShowDialog(owner);
                command = result == DialogResult.Cancel ? -1 : dlg.CommandResult;
                return result;
            });
            return command;
        }

        /// <summary>
        /// The full dialog: '|' separated radioButtons (the choice lands in RadioButtonResult)
        /// and commandButtons (a command closes the dialog with OK) beside the standard buttons.
        /// </summary>
        public static DialogResult ShowTaskDialogBox(IWin32Window owner, string applicationName, string title, string mainInstruction,
                                                     string expandedInformation, string footer, string verificationText, string radioButtons,
                                                     string commandButtons, TaskDialogButtons buttons, SysIcons mainIcon, SysIcons footerIcon,
                                                     bool isMultiLine, bool topMost)
        {
            return Show(owner, dlg =>
            {
                dlg.Build(applicationName, title, mainInstruction, expandedInformation, footer, verificationText, radioButtons, commandButtons,
                          buttons, mainIcon, footerIcon, isMultiLine, topMost);
                return dlg.ShowDialog(owner);
            });
        }

        /// <summary>
        /// Runs the dialog on the owner's thread and keeps its other choices for the callers.
        /// </summary>
        private static DialogResult Show(IWin32Window owner, Func<TaskDialogForm, DialogResult> run)
        {
            if (owner is Control control && !control.IsDisposed && control.InvokeRequired)
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => Show(owner, run)));

            using (var dlg = new TaskDialogForm())
            {
                var result = run(dlg);
                VerificationChecked = dlg.VerificationChecked;
                RadioButtonResult = dlg.RadioResult;
                return result;
            }
        }

        internal static Icon GetIcon(SysIcons icon)
        {
            switch (icon)
            {
                case SysIcons.Information: return SystemIcons.Information;
                case SysIcons.Question: return SystemIcons.Question;
                case SysIcons.Warning: return SystemIcons.Warning;
                case SysIcons.Error: return SystemIcons.Error;
                case SysIcons.Application: return SystemIcons.Application;
                default: return null;
            }
        }
    }
}
