/*
 * Declares an import service: two loadImport overloads read a file, or a file together with
 * error-text and binary files, into an ImportResult; executeImport runs the import with copy,
 * undo-group and restore options; and getImportSummary returns a text plus counts through out
 * parameters.
 */
using System.Windows.Forms;
using TorleTo;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
  public interface IImportManager
  {
    ElementToElementDict ReplaceDict { get; }
    ElementToElementsDict InsertDict { get; }
    BoxElement ImportBox { get; }
    bool UsedDuringUploadConfiguration { get; set; }


    ImportResult loadImport(string filename, bool doLicenseCheck, bool checkFileAccess);
    ImportResult loadImport(string filename, string eccFile, string errorTextFile, string[] binFiles);
    bool executeImport(bool copyFromImport, object undoStackGroup = null, bool callRestoreSettingsAfterImport = true);
    Form createImportConfigWizard(bool ambigousLabels);
    bool addReplacement(BoxElement device);
    string getImportSummary(out int importedElements, out int restoredLabels, out int ambigousLabelsSelected, out int ambigousLabels, out int missingLabels, out bool devPartConsistency);
  }
}
