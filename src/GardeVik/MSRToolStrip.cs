using System.ComponentModel;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The program's tool strip; the renderer comes from RenderManager.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRToolStrip : ToolStrip
    {
    }
}
