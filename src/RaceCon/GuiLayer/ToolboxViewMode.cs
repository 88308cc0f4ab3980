/*
 * Two toolbox display sizes: small icons (0) and large icons (1).
 */
namespace RaceCon.GuiLayer
{
    public enum ToolboxViewMode
    {
        SmallIcons = 0,
        LargeIcons = 1,
    }
}
