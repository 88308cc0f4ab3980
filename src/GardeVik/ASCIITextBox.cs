using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Text box that takes printable ASCII characters only (for names a device stores as ASCII).
    /// </summary>
    public class ASCIITextBox : MSRTextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && (e.KeyChar < ' ' || e.KeyChar > '~'))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
