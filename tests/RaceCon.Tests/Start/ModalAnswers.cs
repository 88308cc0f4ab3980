using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// Answers the modal dialogs a job opens (the program's task dialogs, file dialogs, its own
    /// dialogs): a timer on the UI thread, which keeps ticking in a dialog's modal loop, hands each
    /// new dialog to the test's answer and notes its texts, so a test never waits on a dialog.
    /// </summary>
    internal sealed class ModalAnswers : IDisposable
    {
        private readonly Timer mTimer = new Timer { Interval = 100 };
        private readonly HashSet<Form> mSeen = new HashSet<Form>();

        /// <summary>Each dialog seen: its type name and the texts of its labels.</summary>
        public List<string> Seen { get; } = new List<string>();

        public ModalAnswers(Func<Form, bool> answer)
        {
            mTimer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (mSeen.Add(form))
                    {
                        Seen.Add(form.GetType().Name + ": " + string.Join(" | ", Texts(form)));
                    }
                    if (!answer(form))
                    {
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            mTimer.Start();
        }

        private static IEnumerable<string> Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => (c is Label ? new[] { c.Text } : new string[0]).Concat(Texts(c)));

        /// <summary>Closes a task dialog with the button of that name (btnYes, btnNo, btnOK, ...).</summary>
        public static bool Press(Form form, string button)
        {
            Control[] found = form.Controls.Find(button, true);
            if (found.Length == 0)
            {
                return false;
            }
            ((Button)found[0]).PerformClick();
            return true;
        }

        public void Dispose()
        {
            mTimer.Stop();
            mTimer.Dispose();
        }
    }
}
