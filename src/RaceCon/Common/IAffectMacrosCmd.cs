using System.Collections.Generic;
using RaceCon.Model.Devices;

namespace RaceCon.Common
{
    /// <summary>
    /// A command whose execution touches macros; the command stack asks the macro engine before
    /// it runs such a command.
    /// </summary>
    public interface IAffectMacrosCmd
    {
        IEnumerable<IMacroReference> GetAffectedMacros();
    }
}
