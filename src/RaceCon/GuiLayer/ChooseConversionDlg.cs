using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Lists the conversion methods the description files of the project's devices hold; on OK
    /// Method is the chosen one.
    /// </summary>
    internal sealed class ChooseConversionDlg : DialogForm
    {
        /// <summary>
        /// A listed conversion method, giving factor and offset as the description channels do.
        /// </summary>
        internal sealed class ConversionItem
        {
            public ConversionItem(string name, A2LCompuMethod method)
            {
                Name = name;
                Method = method;
            }

            public string Name { get; }

            public A2LCompuMethod Method { get; }

            /// <summary>
            /// A rational conversion gives offset -c/b and factor f/b; any other is the identity.
            /// </summary>
            public double GetFactorOffset(out double offset)
            {
                double[] coeffs = (Method as A2LCompuMethodRational)?.Coeffs;
                if (coeffs != null && coeffs[1] != 0)
                {
                    offset = -1.0 * (coeffs[2] / coeffs[1]);
                    return coeffs[5] / coeffs[1];
                }
                offset = 0;
                return 1;
            }

            public override string ToString() => Name;
        }

        private readonly ListBox lbMethods = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Sorted = true };

        public ChooseConversionDlg()
        {
            Text = "Conversion";
            Buttons = ButtonsType.OkCancel;
            ClientSize = new Size(360, 320);

            foreach (var entry in Box.Instance.getAvailableA2lCompuMethods())
            {
                lbMethods.Items.Add(new ConversionItem(entry.Key, entry.Value));
            }
            lbMethods.SelectedIndexChanged += (s, e) => SetButtonState(ButtonsType.OK, lbMethods.SelectedItem != null);
            lbMethods.DoubleClick += (s, e) => { if (lbMethods.SelectedItem != null) { DialogResult = DialogResult.OK; } };
            SetButtonState(ButtonsType.OK, false);

            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(lbMethods);
            Controls.Add(panel);
            panel.BringToFront();
        }

        /// <summary>The chosen conversion method.</summary>
        public ConversionItem Method => lbMethods.SelectedItem as ConversionItem;
    }
}
