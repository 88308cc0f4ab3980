using RaceCon.Common;

namespace RaceCon.Model
{
}
