/*
 * Implementers supply a double increment that is used for migration.
 */
namespace RaceCon.Model
{
    public interface IIncrementSupport
    {
        double GetIncrementForMigration();
    }
}
