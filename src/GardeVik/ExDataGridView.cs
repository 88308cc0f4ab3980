using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// Data grid view with double buffered painting.
    /// </summary>
    public class ExDataGridView : DataGridView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExDataGridView"/> class.
        /// </summary>
        public ExDataGridView()
            : base()
        {
            // Painting through an off-screen buffer cuts flicker when many cells repaint.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
