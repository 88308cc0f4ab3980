/*
 * Holds one of three Deco colour sets (AlphaNum, BarGraph or Picture) as a nullable property each,
 * and DecoULType adds a Limit and a hyst value on top. The public constructors clone their
 * argument rather than keep the caller's object, and Clone rebuilds through those same
 * constructors, so a copy shares no Deco with its source. ConvertDeco turns a colour set from the
 * AlphaNum form into the BarGraph form or back, carrying the style and the five base colours over
 * unchanged.
 */
using System;
using System.ComponentModel;

namespace RaceCon.DisplayRenderer.DecoTypes
{
    public class DecoType : System.ICloneable
    {
        /// <summary>
        /// Throws ArgumentException when the input already is a T. Converting BarGraph to AlphaNum
        /// maps BarBGCol to TextBGCol and BarFGCol to TextFGCol, and TicksCol is dropped.
        /// Converting AlphaNum to BarGraph maps TextBGCol to BarBGCol and uses TextFGCol for both
        /// BarFGCol and TicksCol. Any other input, such as a PictureDecoType, ends in
        /// NotSupportedException.
        /// </summary>
        public static T ConvertDeco<T>(BaseDecoType deco) where T : BaseDecoType
        {
            if (deco is T)
                throw new ArgumentException();
            if (deco is BarGraphDecoType)
            {
                BarGraphDecoType bar = (BarGraphDecoType)deco;
                return new AlphaNumDecoType(bar.style, bar.BGCol.ToColor(), bar.TitleBGCol.ToColor(),
                    bar.TitleFGCol.ToColor(), bar.BorderBGCol.ToColor(), bar.BorderFGCol.ToColor(),
                    bar.BarBGCol.ToColor(),
                    bar.BarFGCol.ToColor()) as T;
            }
            else if (deco is AlphaNumDecoType)
            {
                AlphaNumDecoType alpha = (AlphaNumDecoType)deco;
                return new BarGraphDecoType(alpha.style, alpha.BGCol.ToColor(), alpha.TitleBGCol.ToColor(),
                    alpha.TitleFGCol.ToColor(), alpha.BorderBGCol.ToColor(), alpha.BorderFGCol.ToColor(),
                    alpha.TextBGCol.ToColor(),
                    alpha.TextFGCol.ToColor(), alpha.TextFGCol.ToColor()) as T;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The argument is cloned by calling Clone on it directly, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public DecoType(AlphaNumDecoType numDeco)
        {
            AlphaNumDeco = numDeco.Clone() as AlphaNumDecoType;
        }

        public DecoType(BarGraphDecoType barDeco)
        {
            BarGraphDeco = barDeco.Clone() as BarGraphDecoType;
        }

        public DecoType(PictureDecoType pictureDeco)
        {
            PictureDeco = pictureDeco.Clone() as PictureDecoType;
        }

        protected DecoType()
        {
        }

        /// <summary>
        /// Checks AlphaNumDeco first, then BarGraphDeco, and otherwise uses PictureDeco. If all
        /// three are null, the PictureDeco constructor receives null and throws
        /// NullReferenceException.
        /// </summary>
        public virtual object Clone()
        {
            if (AlphaNumDeco == null)
            {
                if (BarGraphDeco == null)
                    return new DecoType(PictureDeco);
                return new DecoType(BarGraphDeco);
            }
            return new DecoType(AlphaNumDeco);
        }

        /// <summary>
        /// DefaultValue(null) lets XmlSerializer leave out a Deco property that is null, so the XML
        /// normally holds only the one that is set.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public AlphaNumDecoType AlphaNumDeco { get; set; }
        [System.ComponentModel.DefaultValue(null)]
        public BarGraphDecoType BarGraphDeco { get; set; }
        [System.ComponentModel.DefaultValue(null)]
        public PictureDecoType PictureDeco { get; set; }
    }

    /// <summary>
    /// Represents a upper limit that has a <see cref="DecoType"/>.
    /// </summary>
    public sealed class DecoULType : DecoType
    {
        public DecoULType(float limit, float _hyst, AlphaNumDecoType numDeco)
            : base(numDeco)
        {
            Limit = limit;
            hyst = _hyst;
        }

        public DecoULType(float limit, float _hyst, BarGraphDecoType barDeco)
            : base(barDeco)
        {
            Limit = limit;
            hyst = _hyst;
        }

        internal DecoULType()
        {
        }

        /// <summary>
        /// Copies Limit and hyst, then rebuilds through the matching constructor, which clones the
        /// Deco again. AlphaNumDeco is used when it is set; otherwise BarGraphDeco is used.
        /// </summary>
        public override object Clone()
        {
            if (AlphaNumDeco == null)
            {
                return new DecoULType(Limit, hyst, this.BarGraphDeco);
            }
            return new DecoULType(Limit, hyst, this.AlphaNumDeco);
        }

        /// <summary>
        /// Limit and hyst are written as attributes of the DecoULType element, not as child
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public float Limit { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public float hyst { get; set; }
    }
}
