/*
 * Implementers expose a read-only MeasSheet string.
 */
namespace RaceCon.Model
{
    public interface IMeasSheetDefinition
    {
        string MeasSheet { get; }
    }
}
