/*
 * Event payload that carries one RectangleType value, set in the constructor and read-only
 * afterwards as Bounds.
 */
using DraroTorRaceCon.DDUXEditor.Model.Types;
using System;

namespace DraroTorRaceCon.DDUXEditor
{
    public sealed class BoundsEventArgs : EventArgs
    {
        public BoundsEventArgs(RectangleType value)
        {
            Bounds = value;
        }
        public RectangleType Bounds { get; }
    }
}
