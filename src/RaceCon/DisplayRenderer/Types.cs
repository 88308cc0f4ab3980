/*
 * Choices for how display elements are drawn: bar graph style, font size, fill orientation and
 * border line style. Each Description attribute gives a readable label for its member.
 */
namespace RaceCon.DisplayRenderer
{
    using System.ComponentModel;

    public enum BarGraphStyle
    {
        [Description("Solid")]
        solid,
        [Description("Stacked")]
        stacked
    }

    /// <summary>
    /// Members run from smallest to largest, so the underlying values 0 to 6 grow with size; normal
    /// is 2, and the comments give each size as a multiple of normal.
    /// </summary>
    public enum FontSize
    {
        [Description("Tiny")]  // 0.5 * normal
        tiny,            
        [Description("Small")]  // 0.75 * normal
        small,
        [Description("Normal")]
        normal,
        [Description("Large")]  // 1.5 * normal
        large,           
        [Description("XLarge")]  // 2 * normal
        extralarge,      
        [Description("XXLarge")]  // 3 * normal
        xxlarge,
        [Description("XXXLarge")]  // 4 * normal
        xxxlarge
    }

    public enum OrientationType
    {
        [Description("Horizontal, from the left to the right")]
        hori_lr,
        [Description("Horizontal, from the right to the left")]
        hori_rl,
        [Description("Vertical, from the bottom to the top")]
        vert_bt,
        [Description("Vertical, from the top to the bottom")]
        vert_tb
    }

    /// <summary>
    /// single_top and single_side draw a line on one side only, while single_line and double_line
    /// have no direction in their labels.
    /// </summary>
    public enum StyleType
    {
        [Description("None")]
        none,
        [Description("Single line")]
        single_line,
        [Description("Double line")]
        double_line,
        [Description("Horizontal single line")]
        single_top,
        [Description("Vertical single line")]
        single_side
    }
}
