using System;
using System.Drawing;

namespace GardeVik
{
    /// <summary>
    /// A list or combo entry drawn with images and colours; Color.Empty keeps the control's own.
    /// A click handler, when set, runs instead of the plain selection.
    /// </summary>
    public interface IImageItem
    {
        Image[] Images { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
        object Tag { get; set; }
        object Tag2 { get; set; }
        object Tag3 { get; set; }
        EventHandler<ImageItemEventArgs> ClickHandler { get; }
    }
}
