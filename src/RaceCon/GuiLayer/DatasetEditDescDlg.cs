using System.Drawing;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Edits the description of a dataset, whose name is shown in the header.
    /// </summary>
    internal sealed class DatasetEditDescDlg : DialogForm
    {
        private readonly TextBox txtDesc = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public DatasetEditDescDlg(string datasetName, string description)
        {
            Text = App.Properties.Resources.strEditDatasetDesc;
            HeaderText = datasetName;
            DescriptionText = App.Properties.Resources.strDescription;
            Buttons = ButtonsType.OkCancel;
            ClientSize = new Size(430, 240);
            // MinimumSize includes the window frame and ClientSize does not, hence the larger
            // numbers.
            MinimumSize = new Size(446, 279);

            txtDesc.Text = description;
            // The padding leaves a 10-pixel margin around the text box.
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(txtDesc);
            Controls.Add(panel);
            panel.BringToFront();
        }

        /// <summary>
        /// Read by the caller after closing; whether it was OK is the caller's check.
        /// </summary>
        public string Description => txtDesc.Text;
    }
}
