/*
 * Lets implementers say whether they should appear in the import GUI.
 */
namespace RaceCon.Model
{
    internal interface IExportPartialConfig
    {
        bool showInImportGui();
    }
}
