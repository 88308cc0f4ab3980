/*
 * Holds an RGB colour as three bytes that XML serialization reads and writes as hex strings, and
 * converts it back to an opaque Color.
 */
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace RaceCon.DisplayRenderer
{
    public struct ColorType
    {
        private byte mRed;
        private byte mGreen;
        private byte mBlue;

        /// <summary>
        /// Copies only the red, green and blue channels, so any transparency in the source colour
        /// is lost.
        /// </summary>
        public ColorType(Color color)
        {
            mRed = color.R;
            mGreen = color.G;
            mBlue = color.B;
        }

        [XmlAttribute("red")]
        public string Red
        {
            get
            {
                // Writes uppercase hex with no padding, so 10 becomes "A" and 255 becomes "FF".
                return mRed.ToString("X");
            }
            set
            {
                // A failed parse sets the channel to 0, so both "ZZ" and "100" (256, too large for
                // a byte) give 0.
                byte.TryParse(value, NumberStyles.HexNumber, null, out mRed);
            }
        }
        [XmlAttribute("green")]
        public string Green
        {
            get
            {
                return mGreen.ToString("X");
            }
            set
            {
                byte.TryParse(value, NumberStyles.HexNumber, null, out mGreen);
            }
        }
        [XmlAttribute("blue")]
        public string Blue
        {
            get
            {
                return mBlue.ToString("X");
            }
            set
            {
                byte.TryParse(value, NumberStyles.HexNumber, null, out mBlue);
            }
        }

        public Color ToColor()
        {
            return Color.FromArgb(mRed, mGreen, mBlue);
        }
    }
}
