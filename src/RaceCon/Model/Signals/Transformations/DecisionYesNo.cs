/*
 * Yes/no choice where No is 0 and Yes is 1.
 */
namespace RaceCon.Model.Signals.Transformations
{
    public enum DecisionYesNo
    {
        No,
        Yes
    }
}
