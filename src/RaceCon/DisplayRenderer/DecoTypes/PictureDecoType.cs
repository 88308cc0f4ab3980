/*
 * Carries only the style and the five base colours of BaseDecoType and adds no fields of its own.
 * DecoType.ConvertDeco does not handle it and throws NotSupportedException.
 */
using System.Drawing;

namespace RaceCon.DisplayRenderer.DecoTypes
{
    public sealed class PictureDecoType : BaseDecoType
    {
        public PictureDecoType()
        {
        }

        public PictureDecoType(StyleType style, Color bg, Color titleBg, Color titleFg, Color borderBg, Color borderFg)
            :
                base(style, bg, titleBg, titleFg, borderBg, borderFg)
        {
        }

        /// <summary>
        /// Rebuilds the object from ToColor values, so the copy holds new ColorType objects.
        /// </summary>
        public override object Clone()
        {
            return new PictureDecoType(style, BGCol.ToColor(), TitleBGCol.ToColor(), TitleFGCol.ToColor(),
                BorderBGCol.ToColor(), BorderFGCol.ToColor());
        }
    }
}
