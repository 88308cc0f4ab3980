/*
 * Anything that can give its extended A2L name as a string.
 */
namespace RaceCon.Model.Signals
{
    public interface IExtendedA2lName
    {
        string getExtendedA2lName();
    }
}
