/*
 * Implementers expose a read-write MissingLinkString text property.
 */
namespace RaceCon.Model
{
    public interface IMissingLinkString
    {
        string MissingLinkString { get; set; }
    }
}
