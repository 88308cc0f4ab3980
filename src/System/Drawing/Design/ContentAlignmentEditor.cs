using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace System.Drawing.Design
{
    /// <summary>
    /// Property grid editor for a ContentAlignment: drops down a three by three grid of buttons,
    /// one for each alignment, and returns the one clicked.
    /// </summary>
    public class ContentAlignmentEditor : UITypeEditor
    {
        /// <summary>
        /// Listed row by row: a three-column TableLayoutPanel fills its cells left to right, then
        /// top to bottom, so this order puts each button in the cell matching its alignment.
        /// </summary>
        private static readonly ContentAlignment[] Alignments =
        {
            ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight,
            ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
            ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight,
        };

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
            {
                // Without the editor service no drop-down can be shown, so the value stays
                // unchanged.
                return value;
            }

            var result = value;
            // Each of the 3 by 3 cells gets 28 pixels for a 24-pixel button.
            var panel = new TableLayoutPanel { ColumnCount = 3, RowCount = 3, Size = new Size(3 * 28, 3 * 28) };
            foreach (var alignment in Alignments)
            {
                var button = new RadioButton
                {
                    Appearance = Appearance.Button, Size = new Size(24, 24), Tag = alignment,
                    Checked = value is ContentAlignment current && current == alignment,
                };
                button.Click += (s, e) =>
                {
                    // Tag holds the button's ContentAlignment, so the result is always one of the
                    // nine values.
                    result = ((Control)s).Tag;
                    service.CloseDropDown();
                };
                panel.Controls.Add(button);
            }

            // Blocks until CloseDropDown or until the drop-down is dismissed; if no button was
            // clicked, result is still the incoming value.
            service.DropDownControl(panel);
            panel.Dispose();
            return result;
        }
    }
}
