/*
 * Holds the alarm section's areas and element templates. Both lists start null, so callers must
 * assign them before adding to them or iterating.
 */
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.AlarmTag
{
    public class MxeAlarms
    {
        public MxeAlarms()
        {
            Areas = null;
            Templates = null;
        }

        public List<MxeArea> Areas { get; set; }

        public List<MxeElement> Templates { get; set; }

    }
}
