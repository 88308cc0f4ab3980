/*
 * Reference to a connector by id, with a settable disabled flag and a configurability check.
 */
namespace RaceCon.Model.Signals
{
    public interface IConnectorReference
    {
        string ConnectorId { get; }
        bool IsDisabled { get; set; }

        bool IsConfigurable();
    }
}
