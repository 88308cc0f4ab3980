/*
 * Where a WD server folder comes from: the RaceCon project folder, or a destination the user
 * selects.
 */
using App.Properties;
using RaceCon.Model.Devices;
using System.ComponentModel;

namespace RaceCon.Model.Devices
{
    public enum WDServerFolderMode
    {
        [Description("Use RaceCon project folder")]
        ProjectPath,

        [Description("Select destination...")]
        QualifiedPath
    }
}
