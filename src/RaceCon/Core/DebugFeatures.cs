/*
 * Gates debug-only features and provides one of them: exporting a device's characteristic values
 * to a CSV file picked in a save dialog. Enabled requires both the project-open flag, which is set
 * elsewhere, and a master license.
 */
using RaceCon.Common;

using System.Linq;
using Microsoft.IO;
using RaceCon.Licensing;

namespace RaceCon.Core
{
    public static class DebugFeatures
    {
        /// <summary>
        /// Set by code outside this class; it only turns debug features on when combined with the
        /// license check in Enabled.
        /// </summary>
        public static bool ProjectOpenedWithCtrlShiftAlt;

        public static bool Enabled
        {
            get
            {
                return ProjectOpenedWithCtrlShiftAlt && LicenseVerifier.LicenseProperties.IsMasterLicense;
            }
        }

        public static void SaveCharacteristicValues(Model.Devices.Device device)
        {
            var fileDlg = ApplicationPaths.GetSaveFileDlg();
            fileDlg.Title = "Save Characteristic Values";
            fileDlg.FileName = $"{device.Name}_CharacteristicValues.csv";
            fileDlg.OverwritePrompt = true;
            // If the dialog is cancelled or closed, nothing is written.
            if (fileDlg.ShowDialog(GuiLayer.TaskDialog.MainFormHandle)
                != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var content = new System.Text.StringBuilder();

            content.AppendLine("A2L Name,Name,Value");
            // Rows are sorted by A2L name, so the same device always exports in the same order.
            foreach (var cha in device.getBoxElementList<Model.Signals.Characteristic>().OrderBy(c => c.A2LName))
            {
                content.AppendLine($"{cha.A2LName},{cha.Name},{cha.ValueRP}");
            }

            File.WriteAllText(fileDlg.FileName, content.ToString());
        }
    }
}
