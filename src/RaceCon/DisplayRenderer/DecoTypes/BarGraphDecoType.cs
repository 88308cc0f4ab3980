/*
 * Extends the BaseDecoType colours with a bar background, a bar foreground and a ticks colour.
 * DecoType.ConvertDeco builds this type from an AlphaNumDecoType and turns it back into one.
 */
using System.Drawing;

namespace RaceCon.DisplayRenderer.DecoTypes
{
    public sealed class BarGraphDecoType : BaseDecoType
    {
        /// <summary>
        /// Leaves every ColorType property null; only the other constructor or the property setters
        /// fill them.
        /// </summary>
        public BarGraphDecoType()
        {
        }

        public BarGraphDecoType(StyleType style, Color bg, Color titleBg, Color titleFg, Color borderBg, Color borderFg,
            Color barBg, Color barFg, Color ticksCol)
            : base(style, bg, titleBg, titleFg, borderBg, borderFg)
        {
            BarBGCol = new ColorType(barBg);
            BarFGCol = new ColorType(barFg);
            TicksCol = new ColorType(ticksCol);
        }

        /// <summary>
        /// Copies through ToColor, so the clone owns new ColorType objects for all nine colours,
        /// TicksCol included.
        /// </summary>
        public override object Clone()
        {
            return new BarGraphDecoType(style, BGCol.ToColor(), TitleBGCol.ToColor(), TitleFGCol.ToColor(),
                BorderBGCol.ToColor(), BorderFGCol.ToColor(), BarBGCol.ToColor(), BarFGCol.ToColor(),
                TicksCol.ToColor());
        }

        public ColorType BarBGCol { get; set; }
        public ColorType BarFGCol { get; set; }
        public ColorType TicksCol { get; set; }
    }
}
