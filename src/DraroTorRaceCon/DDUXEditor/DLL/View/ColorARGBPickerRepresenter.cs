/*
 * ARGB variant of the color picker: colors pack as AARRGGBB in a uint, the hex field takes 8
 * digits, and the dialog allows transparency, which the base constructor turns off.
 */
using System.Drawing;

namespace DraroTorRaceCon.DDUXEditor.DLL.View
{
    internal sealed class ColorARGBPickerRepresenter : ColorPickerRepresenter
    {
        public ColorARGBPickerRepresenter()
        {
            Properties.ColorDialogOptions.AllowTransparency = true;
        }

        public override int TextEditMaxInputLength
        {
            get { return 8; }
        }

        public override uint ColorToUInt(Color color)
        {
            // e.g. A=0x80, R=0x12, G=0x34, B=0x56 gives 0x80123456.
            return ((uint) color.A << 24) | ((uint) color.R << 16) | ((uint) color.G << 8) | color.B;
        }

        public override Color UIntToColor(uint color)
        {
            var a = (byte)(color >> 24);
            var r = (byte)(color >> 16);
            var g = (byte)(color >> 8);
            var b = (byte)(color >> 0);

            return Color.FromArgb(a, r, g, b);
        }
    }
}
