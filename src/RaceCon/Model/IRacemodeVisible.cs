/*
 * Items with a settable race-mode visibility flag and a folder name.
 */
namespace RaceCon.Model
{

    public interface IRacemodeVisible
    {
        bool RacemodeVisible { get; set; }

        string FolderName { get; }
    }

}
