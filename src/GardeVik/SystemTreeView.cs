using System.ComponentModel;

namespace GardeVik
{
    /// <summary>
    /// The tree view of the system overview.
    /// </summary>
    [ToolboxItem(true)]
    public class SystemTreeView : MSRTreeView
    {
    }
}
