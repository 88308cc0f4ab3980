using System.Drawing;

namespace GardeVik
{
    /// <summary>
    /// An element that draws its own picture for the drag cursor.
    /// </summary>
    public interface IVisualDrag
    {
        void CreateDragImage(Graphics grfx, Point offset, Font font);
    }
}
