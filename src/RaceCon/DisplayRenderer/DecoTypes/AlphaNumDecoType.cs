/*
 * Holds the colours for an AlphaNum Deco element. It takes the style, background, title and border
 * colours from BaseDecoType and adds a text background and a text foreground, each stored as a
 * ColorType.
 */
using System.Drawing;

namespace RaceCon.DisplayRenderer.DecoTypes
{
    public sealed class AlphaNumDecoType : BaseDecoType
    {
        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public AlphaNumDecoType()
        {
        }
        public AlphaNumDecoType(StyleType style, Color bg, Color titleBg, Color titleFg, Color borderBg, Color borderFg,
            Color textBg, Color textFg)
            : base(style, bg, titleBg, titleFg, borderBg, borderFg)
        {
            TextBGCol = new ColorType(textBg);
            TextFGCol = new ColorType(textFg);
        }

        /// <summary>
        /// Rebuilds the object from the ToColor value of every property, so the copy gets new
        /// ColorType objects instead of sharing this instance's.
        /// </summary>
        public override object Clone()
        {
            return new AlphaNumDecoType(style, BGCol.ToColor(), TitleBGCol.ToColor(), TitleFGCol.ToColor(),
                BorderBGCol.ToColor(), BorderFGCol.ToColor(), TextBGCol.ToColor(), TextFGCol.ToColor());
        }

        public ColorType TextFGCol { get; set; }
        public ColorType TextBGCol { get; set; }
    }
}
