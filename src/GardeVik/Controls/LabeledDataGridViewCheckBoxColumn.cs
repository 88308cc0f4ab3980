using System.Windows.Forms;

namespace GardeVik.Controls
{
    /// <summary>
    /// Check box column for the routing tables; its header text labels the checked state.
    /// </summary>
    public class LabeledDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
    }
}
