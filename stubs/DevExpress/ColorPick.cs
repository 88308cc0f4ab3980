// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The colour picker form: the colour is typed as hexadecimal ARGB or chosen in a colour dialog.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ColorPick.Picker
{
    public enum ShowTabs { All, RGBModel, HSBModel }

    /// <summary>The page of the colour picker that edits the red, green and blue parts.</summary>
    public class RGBModelUserControl : UserControl { }

    /// <summary>A dialog that picks a colour: SelectedColor holds it.</summary>
    public class FrmColorPicker : XtraForm
    {
        private readonly TextEdit txtHexadecimal = new TextEdit { Name = "txtHexadecimal", Dock = DockStyle.Top };
        private readonly Panel preview = new Panel { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };
        private Color selectedColor;

        public FrmColorPicker(RepositoryItemColorEdit properties)
        {
            Properties = properties;
            Text = "Color";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(260, 190);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var more = new Button { Text = "\u2026", Width = 30 };
            more.Click += (s, e) =>
            {
                using (var d = new ColorDialog { Color = SelectedColor, FullOpen = true })
                    if (d.ShowDialog(this) == DialogResult.OK) SelectedColor = d.Color;
            };
            buttons.Controls.AddRange(new Control[] { cancel, ok, more });
            AcceptButton = ok;
            CancelButton = cancel;
            txtHexadecimal.EditValueChanged += (s, e) =>
            {
                if (uint.TryParse(txtHexadecimal.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
                {
                    selectedColor = Color.FromArgb(unchecked((int)(txtHexadecimal.Text.Length <= 6 ? argb | 0xFF000000 : argb)));
                    preview.BackColor = Color.FromArgb(255, selectedColor);
                }
            };
            // tab "RGB" > RGB model control > panel > hexadecimal field and preview
            var basis = new Panel { Dock = DockStyle.Fill };
            basis.Controls.Add(preview);
            basis.Controls.Add(txtHexadecimal);
            var model = new RGBModelUserControl { Dock = DockStyle.Fill };
            model.Controls.Add(basis);
            var page = new XtraTab.XtraTabPage { Text = "RGB" };
            page.Controls.Add(model);
            var tabs = new XtraTab.XtraTabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(page);
            Controls.Add(tabs);
            Controls.Add(buttons);
        }

        public RepositoryItemColorEdit Properties { get; }

        public Color SelectedColor
        {
            get => selectedColor;
            set
            {
                selectedColor = value;
                preview.BackColor = Color.FromArgb(255, value);
                txtHexadecimal.Text = value.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
            }
        }
    }
}

namespace DevExpress.XtraEditors.ColorPick
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, DateTime, RegEx, Simple, Regular }

    /// <summary>The input mask of a text editor; a numeric mask such as "F2" gives the decimal places.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
