using System.Drawing;

namespace GardeVik
{
    /// <summary>
    /// An item that image lists and combo boxes show with an icon, a source icon and a tooltip.
    /// </summary>
    public interface IImageListObject
    {
        /// <summary>Icon of the source (device or vehicle) the item belongs to.</summary>
        Image SourceSmallImage { get; }

        /// <summary>Icon of the item itself.</summary>
        Image SmallImage { get; }

        bool IsProtected { get; }

        bool IsVisible { get; }

        string getListToolTipText();

        /// <summary>Name of the source (device or vehicle) the item belongs to.</summary>
        string getSourceName();
    }
}
