/*
 * Contract for importing and exporting box elements and refreshing the device toolbox.
 */
using System.Collections.Generic;

namespace RaceCon.Model
{
    public interface IGUIImportExport
    {
        void import(BoxElement importElement);
        void export(List<BoxElement> beList);
        void UpdateDeviceToolboxByNewLicense();
    }
}
