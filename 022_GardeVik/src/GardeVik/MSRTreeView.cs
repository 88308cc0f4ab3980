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
        /// <summary>Whether the nodes show the state image list's pictures (set in the designer).</summary>
        [DefaultValue(false)]
        public bool UseStateImageList { get; set; }
    }
}
