/*
 * Holds two string constants for project files, DlpProjectFile and StylePath.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Project
{
    public static class ProjectFileDefinition
    {
        public const string DlpProjectFile = "DLP";
        public const string StylePath = "style";
    }
}
