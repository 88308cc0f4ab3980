using System.Drawing;
using System.Windows.Forms;

namespace GardeVik.Controls.ToolStrips
{
    /// <summary>
    /// The professional tool strip look with its own colours, not the system's: the default
    /// renderer of the program's tool strips.
    /// </summary>
    public class WhidbeyColorTable : ProfessionalColorTable
    {
        public WhidbeyColorTable()
        {
            UseSystemColors = false;
        }
    }

    /// <summary>
    /// A flat tool strip look: no gradients, no border, the control colour throughout, for tool
    /// strips that sit inside panels and grids.
    /// </summary>
    public class FlatColorTable : ProfessionalColorTable
    {
        public override Color ToolStripGradientBegin => SystemColors.Control;
        public override Color ToolStripGradientMiddle => SystemColors.Control;
        public override Color ToolStripGradientEnd => SystemColors.Control;
        public override Color ToolStripBorder => SystemColors.Control;
        public override Color MenuStripGradientBegin => SystemColors.Control;
        public override Color MenuStripGradientEnd => SystemColors.Control;
        public override Color ImageMarginGradientBegin => SystemColors.Control;
        public override Color ImageMarginGradientMiddle => SystemColors.Control;
        public override Color ImageMarginGradientEnd => SystemColors.Control;
    }
}
