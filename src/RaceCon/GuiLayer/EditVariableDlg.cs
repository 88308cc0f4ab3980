using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Creates a variable in a container (no variable given) or edits one: name, initial value,
    /// minimum, maximum and description. OK stores the entries as one undoable command, after the
    /// name has passed the model's name check and the numbers read as min &lt;= initial &lt;= max.
    /// Result is the created or edited variable, or null when the dialog was cancelled.
    /// </summary>
    internal sealed class EditVariableDlg : DialogForm
    {
        private readonly BoxElement mParent;
        private readonly ChannelVariable mVariable;
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtInitial = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtMin = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtMax = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill };

        public EditVariableDlg(BoxElement parent, ChannelVariable variable)
        {
            mParent = parent;
            mVariable = variable;
            // A new variable has no name yet, so the header shows a fixed title.
            Text = HeaderText = variable?.Name ?? "New variable";
            Buttons = ButtonsType.Ok | ButtonsType.Cancel;
            Size = new Size(420, 320);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            AddRow(table, "Name", txtName);
            AddRow(table, "Initial value", txtInitial);
            AddRow(table, "Minimum", txtMin);
            AddRow(table, "Maximum", txtMax);
            AddRow(table, "Description", txtDescription);
            Controls.Add(table);
            // Brought to front so the fill-docked table is laid out last and takes only the space
            // left by controls already docked on the form.
            table.BringToFront();

            txtName.Text = variable?.Name ?? string.Empty;
            // Formatted in the current culture, the same culture Store parses with, so the shown
            // numbers read back unchanged. With a comma culture, 0.5 shows as "0,5".
            txtInitial.Text = (variable?.Initial ?? 0d).ToString(CultureInfo.CurrentCulture);
            txtMin.Text = (variable?.Min ?? 0d).ToString(CultureInfo.CurrentCulture);
            // A new variable starts at initial 0 in the range 0..1, which passes the range check
            // as it stands.
            txtMax.Text = (variable?.Max ?? 1d).ToString(CultureInfo.CurrentCulture);
            txtDescription.Text = variable?.Description ?? string.Empty;
        }

        public object Result { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Only OK stores. When the base handler or another handler has already cancelled the
            // close, nothing is stored.
            if (DialogResult != DialogResult.OK || e.Cancel)
            {
                return;
            }

            string error = Store();
            if (error != null)
            {
                // Refused entries keep the dialog open with the user's input, and Result stays
                // unset.
                e.Cancel = true;
                TaskDialog.MessageBox(this, Application.ProductName, HeaderText, error);
            }
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            // RowCount serves as the index of the new row before it is incremented, so rows appear
            // in call order.
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }

        /// <summary>
        /// Checks the entries and stores them; returns the reason when they are refused.
        /// </summary>
        private string Store()
        {
            string name = txtName.Text.Trim();
            if (!double.TryParse(txtInitial.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double initial)
                || !double.TryParse(txtMin.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double min)
                || !double.TryParse(txtMax.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double max))
            {
                return "Initial value, minimum and maximum must be numbers.";
            }

            if (min > max || initial < min || initial > max)
            {
                return "The initial value must lie between minimum and maximum.";
            }

            // A new variable is created before the name check. If the name is refused, it is
            // dropped without touching the command stack.
            var variable = mVariable ?? new ChannelVariable(name, initial, min, max, txtDescription.Text);
            try
            {
                // An unchanged name of an existing variable is not checked again.
                if (mVariable == null || name != mVariable.Name)
                {
                    variable.ValidateName(name, mParent);
                }
            }
            catch (NameValidationException ex)
            {
                return ex.Description;
            }

            if (mVariable == null)
            {
                CmdStack.add(new CmdAddNode(mParent, variable, "Added variable " + name), true);
            }
            else
            {
                // Only fields that differ become commands. They go into one list, so a single undo
                // reverts them together. When nothing differs, no command is added but Result is
                // still set.
                var cmds = new List<ICmd>();
                if (name != mVariable.Name) cmds.Add(new CmdValueChanged(mVariable, "Name", mVariable.Name, name));
                if (initial != mVariable.Initial) cmds.Add(new CmdValueChanged(mVariable, "Initial", mVariable.Initial, initial));
                if (min != mVariable.Min) cmds.Add(new CmdValueChanged(mVariable, "Min", mVariable.Min, min));
                if (max != mVariable.Max) cmds.Add(new CmdValueChanged(mVariable, "Max", mVariable.Max, max));
                // A null description counts as empty, so an empty box over a null description is
                // no change.
                if (txtDescription.Text != (mVariable.Description ?? string.Empty)) cmds.Add(new CmdValueChanged(mVariable, "Description", mVariable.Description, txtDescription.Text));
                if (cmds.Count > 0)
                {
                    CmdStack.add(new CmdActionList(cmds, "Changed variable " + name), true);
                }
            }

            Result = variable;
            return null;
        }
    }
}
