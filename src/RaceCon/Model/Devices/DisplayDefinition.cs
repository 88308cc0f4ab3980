/*
 * Holds a display's size, its grid size and a floating-point factor pair.
 */
using System.Drawing;

namespace RaceCon.Model.Devices
{
    public struct DisplayDefinition
    {
        public Size size;
        public Size sizeGrid;
        public PointF Factor;
    }
}
