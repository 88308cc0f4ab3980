/*
 * Validation state: valid, warning or error, ordered 0 to 2.
 */
namespace RaceCon.Model
{
    public enum State
    {
        valid, warning, error
    }
}
