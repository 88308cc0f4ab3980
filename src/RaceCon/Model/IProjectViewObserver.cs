/*
 * Observer told when a box element is opened, or when box elements or dragged data are dropped.
 */
using System.Windows.Forms;

namespace RaceCon.Model
{
    public interface IProjectViewObserver
    {
        void open(BoxElement boxElement);

        void drop(object sender, BoxElementSet boxElements);

        void drop(object sender, DragEventArgs dropElement);
    }
}
