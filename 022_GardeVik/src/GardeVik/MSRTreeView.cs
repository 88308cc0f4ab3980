using System.ComponentModel;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The program's tree view.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRTreeView : TreeView
    {
    }
}
