/*
 * Pull-up on or off, serialized to XML under the type name PullUpType; Off is 16.
 */
namespace RaceCon.Model.Signals.Transformations
{
    [System.Xml.Serialization.XmlType("PullUpType")]
    public enum MSIPullUpType
    {
        On = 0b0,
        Off = 0b1_0000
    }
}
