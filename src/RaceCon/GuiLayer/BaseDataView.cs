/*
 * Base user control for data views, with an empty virtual initialize hook for subclasses.
 */
namespace RaceCon.GuiLayer
{
    using RaceCon.Model;
    using System.Windows.Forms;

    public class BaseDataView : UserControl
    {
        public virtual void initialize(IProjectViewController controller)
        {
        }
    }
}
