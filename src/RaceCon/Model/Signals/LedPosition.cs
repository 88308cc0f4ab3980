/*
 * Where an LED sits: top, left or right, numbered from 1.
 */
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    public enum LedPosition
    {
        Top = 1,
        Left = 2,
        Right = 3
    }
}
