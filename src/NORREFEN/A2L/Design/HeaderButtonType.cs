using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Header control buttons types
    /// </summary>
    public enum HeaderButtonType
    {
        /// <summary>
        /// Save button
        /// </summary>
        Save,
        /// <summary>
        /// Export button
        /// </summary>
        ExportTo,
        /// <summary>
        /// Pick color button
        /// </summary>
        PickColor,
        /// <summary>
        /// Close button
        /// </summary>
        Close
    }
}
