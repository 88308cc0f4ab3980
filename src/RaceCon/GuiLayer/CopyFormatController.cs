using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The element whose format is being copied: while one is held, the measurement sheet applies
    /// its format to the elements selected next instead of passing the selection on.
    /// </summary>
    internal static class CopyFormatController
    {
        public static BoxElement SelectedFormatElement { get; set; }
    }
}
