/*
 * Observer that receives box elements added to the toolbox.
 */
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    public interface IToolBoxObserver
    {
        void addElement(BoxElement element);
    }

}
