using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && mSeen.Add(f)).ToList())
                {
                    Seen.Add(form.GetType().Name + ": " + form.Text + ": " + string.Join(" | ", Texts(form)));
                    // answered after the tick, so a dialog the answer opens is seen by the next one
                    form.BeginInvoke((Action)(() =>
                    {
                        if (!answer(form))
                        {
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }));
                }
            };
            mTimer.Start();
        }

        private static IEnumerable<string> Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => (c is Label || c is TextBox ? new[] { c.Text } : new string[0]).Concat(Texts(c)));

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

        /// <summary>Answers Mono's file dialog (the program's shared instance) with a path and its OK button.</summary>
        public static bool Choose(Form form, FileDialog dialog, string path)
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            if (dialog == null)
            {
                return false;
            }
            var fileName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog);
            if (fileName.FindForm() != form)
            {
                return false;
            }
            fileName.Text = path;
            ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog)).PerformClick();
            return true;
        }

        public void Dispose()
        {
            mTimer.Stop();
            mTimer.Dispose();
        }
    }
}
