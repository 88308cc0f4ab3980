/*
 * RGB variant of the color picker: colors pack as 0x00RRGGBB, and the hex field takes 6 digits.
 */
using System.Drawing;

namespace DraroTorRaceCon.DDUXEditor.DLL.View
{
    internal sealed class ColorRGBPickerRepresenter : ColorPickerRepresenter
    {
        public override int TextEditMaxInputLength
        {
            get { return 6; }
        }

        public override uint ColorToUInt(Color color)
        {
            return ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
        }

        public override Color UIntToColor(uint color)
        {
            var r = (byte)(color >> 16);
            var g = (byte)(color >> 8);
            var b = (byte)(color >> 0);

            // Bits 24 to 31 are ignored, and the color comes back opaque.
            return Color.FromArgb(r, g, b);
        }
    }
}
