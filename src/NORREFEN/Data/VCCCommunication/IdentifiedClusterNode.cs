namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// A cluster node that answered an identify request; the event arguments name the node a
    /// reply came from.
    /// </summary>
    public class IdentifiedClusterNode
    {
    }
}
