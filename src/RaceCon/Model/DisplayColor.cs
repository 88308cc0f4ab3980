/*
 * Wraps a byte index into one colour table that all instances share. Initialize fills the table
 * once from a GDI+ ColorPalette, and later calls only re-check the palette size. An instance holds
 * nothing but its index, which is serialized as an XML attribute. ToColor looks that index up in
 * the shared table, and ToString gives a localized name for indices 0 to 15 or the bare number
 * otherwise. Colors and getIndex read the table directly, so they need Initialize to have run;
 * ToColor instead falls back to black while the table is missing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using AppResources = App.Properties.Resources;

namespace RaceCon.Model
{
    /// <summary>
    /// Enum für Display Farben. 0-15 wird von DDU unterstützt
    /// </summary>
    public sealed class DisplayColor
    {
        /// <summary>
        /// Table size; any byte index from 0 to 255 fits, so ToColor cannot index out of range once
        /// the table exists.
        /// </summary>
        private const int CountDDUDisplayColors = 256;

        // target Farben
        private static Color[] mColors;

        // derzeit eingestellte Farbe
        private byte index;

        /// <summary>
        /// Exposed through CountColorsSupported; it holds the same value as the table size but is a
        /// separate field.
        /// </summary>
        private static readonly int countColorsSupported = 256;

        public static object[] Colors
        {
            get
            {
                // Returns a boxed copy, so callers get the colours as object[] and cannot replace
                // entries in the shared table.
                object[] rv = new object[mColors.Length];
                Array.Copy(mColors, rv, mColors.Length);
                return rv;
            }
        }

        public static int CountColorsSupported => countColorsSupported;

        public static void Initialize(ColorPalette cp)
        {
            // Rejects palettes with more than 256 entries: 257 entries give 255 < 256 and throw,
            // while exactly 256 give 255 < 255, which is false and passes.
            if ((CountDDUDisplayColors - 1) < (cp.Entries.Length - 1))
            {
                // The size check comes before the early return, so an oversized palette throws
                // even when the table was filled earlier.
                throw new ArgumentException($"ColorPalette size to big for the DDU Color class");
            }

            //workaround mColors wird in aktuellen Datenmodel Aufruf von Initialize 
            //mehrfach überschrieben
            if (mColors != null)
                return;

            // Allocated at full size whatever the palette length, so every byte index is valid in
            // ToColor.
            mColors = new Color[CountDDUDisplayColors];
            // Copies the palette entries; slots beyond a smaller palette keep their default value.
            for (int i = cp.Entries.Length - 1; i >= 0; i--)
            {
                mColors[i] = cp.Entries[i];
            }
        }

        /// <summary>
        /// The names do not depend on the palette: 0 to 15 get fixed localized names (4 gives
        /// strColorRed), and any other value such as 200 returns the text "200".
        /// </summary>
        public static string getName(byte index)
        {
            String rv = String.Empty;
            switch (index)
            {
                case 0:
                    rv = AppResources.strColorBlack;
                    break;
                case 1:
                    rv = AppResources.strColorBlue;
                    break;
                case 2:
                    rv = AppResources.strColorGreen;
                    break;
                case 3:
                    rv = AppResources.strColorCyan;
                    break;
                case 4:
                    rv = AppResources.strColorRed;
                    break;
                case 5:
                    rv = AppResources.strColorMagenta;
                    break;
                case 6:
                    rv = AppResources.strColorBrown;
                    break;
                case 7:
                    rv = AppResources.strColorLightgrey;
                    break;
                case 8:
                    rv = AppResources.strColorDarkgrey;
                    break;
                case 9:
                    rv = AppResources.strColorLightblue;
                    break;
                case 10:
                    rv = AppResources.strColorLightgreen;
                    break;
                case 11:
                    rv = AppResources.strColorLightcyan;
                    break;
                case 12:
                    rv = AppResources.strColorLightred;
                    break;
                case 13:
                    rv = AppResources.strColorLightmagenta;
                    break;
                case 14:
                    rv = AppResources.strColorYellow;
                    break;
                case 15:
                    rv = AppResources.strColorWhite;
                    break;
                default:
                    rv = index.ToString();
                    break;
            }
            return rv;
        }

        /// <summary>
        /// Index 0 is the first palette slot and the one getName calls black.
        /// </summary>
        public DisplayColor()
        {
            this.index = 0;
        }

        public DisplayColor(byte Index)
        {
            this.index = Index;
        }

        public override String ToString()
        {
            return DisplayColor.getName(this.index);
        }

        /// <summary>
        /// Only the index is stored in XML, so the colour a loaded object shows depends on the
        /// palette that Initialize received in this process.
        /// </summary>
        [XmlAttributeAttribute()]
        public byte Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public Color ToColor()
        {
            // Lets callers ask for a colour before Initialize; they get black for every index.
            if (mColors == null)
            {
                return Color.Black;
            }
            return mColors[this.index];
        }

        /// <summary>
        /// Linear search that returns the first slot equal to the colour, or -1 if none matches.
        /// System.Drawing.Color.Equals also compares whether a colour is a named or known colour,
        /// not only its ARGB value. With a 16-entry palette, searching for Color.Empty returns 16,
        /// the first slot that was never filled.
        /// </summary>
        public int getIndex(Color color)
        {
            int rv = -1;
            for (int i = 0; i < mColors.Length; i++)
            {
                if (mColors[i].Equals(color))
                {
                    return rv = i;
                }
            }
            return rv;
        }
    }
}
