/*
 * Declares an operation whose Set methods take a SetParameters and the new data for one kind of
 * characteristic. Maps get function values with X and Y axes, and curves get function values with
 * only an X axis. Run is its only asynchronous member.
 */
using System.Threading.Tasks;

namespace RaceCon.Api.CharacteristicService
{
    public interface ISetCharacteristicsOperation
    {
        Task Run();

        void SetValue(SetParameters setParameters, double value);
        void SetValue(SetParameters setParameters, string value);
        void SetAscii(SetParameters setParameters, string value);
        void SetValBlk(SetParameters setParameters, CharacteristicValues values);
        void SetMap(SetParameters setParameters, CharacteristicValues fncValues, CharacteristicValues xAxis, CharacteristicValues yAxis);
        void SetCurve(SetParameters setParameters, CharacteristicValues fncValues, CharacteristicValues xAxis);
    }
}
