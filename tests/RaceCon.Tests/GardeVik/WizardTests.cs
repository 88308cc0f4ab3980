using System.ComponentModel;
using System.Windows.Forms;
using GardeVik;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    /// <summary>
    /// Shares a collection with the other form tests, so xUnit never runs them at the same time.
    /// </summary>
    [Collection("GardeVik forms")]
    public class WizardTests
    {
        private sealed class Wizard : WizardForm
        {
            public Wizard() : base(new object())
            {
            }
        }

        /// <summary>
        /// A page whose validity and leave cancel the test sets, and which records the last leave
        /// action and how often InitPanel ran.
        /// </summary>
        private class Page : WizardPanel
        {
            public bool Valid = true;
            public bool CancelLeave;
            public LeaveAction? LastLeave;
            public int Inits;

            public override void InitPanel() => Inits++;
            public override bool IsInputValid(LeaveAction action) => Valid;

            public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
            {
                LastLeave = action;
                e.Cancel = CancelLeave;
            }

            public string Target { set { NavigateNextTarget = value; } }
        }

        /// <summary>
        /// Two types because a page is reached by its type name, and the controller refuses a
        /// second page with the same name.
        /// </summary>
        private sealed class First : Page { }
        private sealed class Second : Page { }

        /// <summary>
        /// Button.PerformClick does nothing unless the button can be selected, which needs a shown
        /// form and an enabled button.
        /// </summary>
        private static void Click(Control button) => ((Button)button).PerformClick();

        [Fact]
        public void NextPreviousAndFinishWalkThePages()
        {
            using (var wizard = new Wizard())
            {
                var first = new First();
                var second = new Second { NavigatePreviousTarget = typeof(First).ToString() };
                first.Target = second.NavigateName;
                wizard.Controller.AddPanel(first);
                wizard.Controller.AddPanel(second);
                // Shown before any click, since clicks on a hidden form's buttons are ignored.
                wizard.Show();
                wizard.Controller.StartWizard(0);

                Assert.Contains(first, wizard.Controls.Cast());
                Assert.True(wizard.NavigateNext.Enabled);
                Assert.False(wizard.NavigatePrevious.Enabled);
                Assert.False(wizard.NavigateFinish.Enabled);

                // A page that reports invalid input stays in place when Next is clicked.
                first.Valid = false;
                Click(wizard.NavigateNext);
                Assert.Contains(first, wizard.Controls.Cast());
                first.Valid = true;

                Click(wizard.NavigateNext);
                Assert.Equal(LeaveAction.Next, first.LastLeave);
                Assert.Contains(second, wizard.Controls.Cast());
                Assert.DoesNotContain(first, wizard.Controls.Cast());
                Assert.True(wizard.NavigatePrevious.Enabled);
                Assert.True(wizard.NavigateFinish.Enabled);
                Assert.False(wizard.NavigateNext.Enabled);

                Click(wizard.NavigatePrevious);
                Assert.Equal(LeaveAction.Back, second.LastLeave);
                Assert.Contains(first, wizard.Controls.Cast());
                // InitPanel runs each time a page is shown: once at the start, once on coming
                // back.
                Assert.Equal(2, first.Inits);

                Click(wizard.NavigateNext);
                // Cancelling in BeforePanelLeave stops the finish, so DialogResult stays None.
                second.CancelLeave = true;
                Click(wizard.NavigateFinish);
                Assert.Equal(DialogResult.None, wizard.DialogResult);
                second.CancelLeave = false;
                Click(wizard.NavigateFinish);
                Assert.Equal(LeaveAction.FinishButton, second.LastLeave);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }

        [Fact]
        public void NextToAnUnknownPageFinishes()
        {
            using (var wizard = new Wizard())
            {
                // A Next target that no page has ends the wizard with a Finish leave, not a
                // FinishButton leave.
                var first = new First { Target = "no such page" };
                wizard.Controller.AddPanel(first);
                wizard.Show();
                wizard.Controller.StartWizard(0);

                Click(wizard.NavigateNext);
                Assert.Equal(LeaveAction.Finish, first.LastLeave);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }

        [Fact]
        public void PagesNeedUniqueNamesAndTheWizardStartsOnce()
        {
            using (var wizard = new Wizard())
            {
                // StartWizard throws with no pages, and again when the wizard is already running.
                Assert.Throws<System.ApplicationException>(() => wizard.Controller.StartWizard(0));
                wizard.Controller.AddPanel(new First());
                Assert.Throws<System.ApplicationException>(() => wizard.Controller.AddPanel(new First()));
                wizard.Controller.StartWizard(0);
                Assert.Throws<System.ApplicationException>(() => wizard.Controller.StartWizard(0));
            }
        }
    }

    internal static class ControlCollectionExtensions
    {
        /// <summary>
        /// Lets the generic xUnit assertions run over a ControlCollection, which is only a
        /// non-generic IEnumerable.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Control> Cast(this Control.ControlCollection controls)
        {
            foreach (Control c in controls)
                yield return c;
        }
    }
}
