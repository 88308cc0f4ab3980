using System.Windows.Forms;
using System.Security.Permissions;
using RaceCon.Common;

namespace GardeVik
{
}
