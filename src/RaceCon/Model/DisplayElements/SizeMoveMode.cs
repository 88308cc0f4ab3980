/*
 * Flags for a move or size drag. Corner values are sums of edges, so SizeTopLeft 6 is SizeTop 2
 * plus SizeLeft 4.
 */
using System;

namespace RaceCon.Model.DisplayElements
{
    [Flags]
    public enum SizeMoveMode
    {
        None = 0,
        Move = 1,
        SizeTop = 2,
        SizeLeft = 4,
        SizeRight = 8,
        SizeBottom = 16,
        SizeTopLeft = 6,
        SizeTopRight = 10,
        SizeBottomLeft = 20,
        SizeBottomRight = 24,
    }
}
