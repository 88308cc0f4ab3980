/*
 * Shared base for the Deco colour sets: it stores a StyleType and five ColorType colours. Each
 * subclass must supply its own Clone, so a copy keeps its concrete type.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.DisplayRenderer.DecoTypes
{
    public abstract class BaseDecoType : ICloneable
    {
        public abstract object Clone();

        /// <summary>
        /// Needed for the XmlSerializer.
        /// </summary>
        protected BaseDecoType()
        {
        }

        /// <summary>
        /// Wraps each System.Drawing.Color in a new ColorType; every subclass constructor passes
        /// its first six arguments straight through to here.
        /// </summary>
        protected BaseDecoType(StyleType _style, Color bg, Color titleBg, Color titleFg, Color borderBg, Color borderFg)
        {
            style = _style;
            BGCol = new ColorType(bg);
            TitleBGCol = new ColorType(titleBg);
            TitleFGCol = new ColorType(titleFg);
            BorderBGCol = new ColorType(borderBg);
            BorderFGCol = new ColorType(borderFg);
        }

        /// <summary>
        /// XmlSerializer writes style as an attribute, while the ColorType properties below become
        /// child elements by default.
        /// </summary>
        [XmlAttribute]
        public StyleType style { get; set; }
        public ColorType BGCol { get; set; }
        public ColorType TitleBGCol { get; set; }
        public ColorType TitleFGCol { get; set; }
        public ColorType BorderBGCol { get; set; }
        public ColorType BorderFGCol { get; set; }
    }
}
