using System;
using System.Linq;
using System.Windows.Forms;
using RaceCon.GuiLayer;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    [Collection("GardeVik forms")]
    public class TaskDialogTests
    {
        /// <summary>
        /// Acts on the dialog once it is open (it runs modal), then the dialog's answer is read.
        /// </summary>
        private static T Answer<T>(Func<T> show, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread while the modal dialog pumps messages, so
            // act runs inside show(). It is stopped before acting so act runs only once.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The dialog is found by type name, taking the most recently opened visible one.
                var dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "TaskDialogForm" && f.Visible);
                if (dlg == null)
                    return;
                timer.Stop();
                act(dlg);
            };
            timer.Start();
            try
            {
                return show();
            }
            finally
            {
                // Disposed even if show throws, so no tick reaches a later test.
                timer.Dispose();
            }
        }

        private static void Click(Form dlg, string name) => ((Button)dlg.Controls.Find(name, true).Single()).PerformClick();

        [Fact]
        public void TheButtonPressedIsTheAnswer()
        {
            var result = Answer(() => TaskDialog.MessageBox("Replace?", "The old link goes.", TaskDialogButtons.YesNo, SysIcons.Question),
                                dlg =>
                                {
                                    Assert.NotEmpty(dlg.Controls.Find("btnYes", true));
                                    Assert.Empty(dlg.Controls.Find("btnOK", true));
                                    Click(dlg, "btnNo");
                                });
            Assert.Equal(DialogResult.No, result);
            // TaskDialogResult compares directly with a DialogResult.
            Assert.True(TaskDialogResult.No == result);

            result = Answer(() => TaskDialog.MessageBox(null, "App", "Save?", "Changes are lost otherwise.", TaskDialogButtons.YesNoCancel, SysIcons.Warning),
                            dlg => Click(dlg, "btnCancel"));
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void CommandBoxGivesTheChosenCommandAndTheVerification()
        {
            var index = Answer(() => TaskDialog.ShowCommandBox(null, "App", "Emergency file found", "Open it?", string.Empty, string.Empty,
                                                                "Don't ask again", "Open|Delete", true, SysIcons.Warning, SysIcons.None, true),
                               dlg =>
                               {
                                   ((CheckBox)dlg.Controls.Find("chkVerification", true).Single()).Checked = true;
                                   Click(dlg, "cmd1");
                               });
            // The command list "Open|Delete" is split at '|', and clicking cmd1 answers 1.
            Assert.Equal(1, index);
            Assert.True(TaskDialog.VerificationChecked);

            index = Answer(() => TaskDialog.ShowCommandBox(null, "App", "Emergency file found", "Open it?", string.Empty, string.Empty,
                                                            string.Empty, "Open|Delete", true, SysIcons.Warning, SysIcons.None, true),
                           dlg => Click(dlg, "btnCancel"));
            // Cancel answers -1, and the verification reads false here.
            Assert.Equal(-1, index);
            Assert.False(TaskDialog.VerificationChecked);
        }

        [Fact]
        public void RadioChoiceIsKeptAfterTheDialogCloses()
        {
            var result = Answer(() => TaskDialog.ShowTaskDialogBox(null, "App", "Select the channel", string.Empty, string.Empty, string.Empty, string.Empty,
                                                                    "CAN1|CAN2|ETH", string.Empty, TaskDialogButtons.OK, SysIcons.Question, SysIcons.Information,
                                                                    false, false),
                                dlg =>
                                {
                                    ((RadioButton)dlg.Controls.Find("rb2", true).Single()).Checked = true;
                                    Click(dlg, "btnOK");
                                });
            Assert.Equal(DialogResult.OK, result);
            // The radio choice is kept in a static member after the dialog closes.
            Assert.Equal(2, TaskDialog.RadioButtonResult);
        }

        [Fact]
        public void WaitDialogClosesWhenTheSlowWorkEnds()
        {
            System.Threading.SynchronizationContext previous = null;
            // Reading the context throws ApplicationException when none is set; previous then
            // stays null and is restored as null.
            try { previous = global::RaceCon.Common.GlobalSyncHandler.SyncContext; } catch (ApplicationException) { }
            using (var control = new Control())
            using (var watchdog = new Timer { Interval = 5000 })
            {
                var handle = control.Handle; // the UI context the work runs on
                // Creating the control installs the WinForms synchronization context on this
                // thread, which is then taken from Current.
                global::RaceCon.Common.GlobalSyncHandler.SetSyncHandler(System.Threading.SynchronizationContext.Current);
                // A wait dialog still open after 5 s is disposed here and counts as stuck.
                bool stuck = false;
                // Disposes the topmost open form, which ends a stuck modal dialog so the test
                // fails instead of hanging.
                watchdog.Tick += (s, e) => { watchdog.Stop(); stuck = true; Application.OpenForms.Cast<Form>().Last().Dispose(); };
                watchdog.Start();
                try
                {
                    // The work's result, 7, comes back through the dialog run.
                    Assert.Equal(7, DialogUtils.RunWithDialogIfNeeded(FrmWait.Instance, () => { System.Threading.Thread.Sleep(500); return 7; }, 50));
                    Assert.False(stuck);
                }
                finally
                {
                    global::RaceCon.Common.GlobalSyncHandler.SetSyncHandler(previous);
                }
            }
        }
    }
}
