/*
 * Base drag-and-drop item: id, name, description, drag type, measured-value validity, tooltip and
 * small image.
 */
using System.Drawing;

namespace RaceCon.Model.Signals
{
    public interface IDragDropType
    {
        sId Id { get; }
        string Name { get; }
        string Description { get; }

        DragType getDragType();
        bool isMeasuredValueValid();
        string toToolTipText();
        Image getImageSmall2D();
    }
}
