namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using RaceCon.Model.Signals;


    /// <summary>
    /// Element class for numeric display element.
    /// </summary>
    public class XmlDisplayNumericElement : XmlDisplayAlphaNumericElement
    {
        public XmlDisplayNumericElement()
        {
        }

        /// <summary>
        /// Converts the numeric element into a Xml numeric element.
        /// </summary>
        /// <param name="srcElement">The source numeric element</param>
        public XmlDisplayNumericElement(DisplayNumericElement srcElement) : base(srcElement)
        {
            // Base initialization runs first; the legacy format then overrides the display mode
            // and the format string.
            convertToNewFormat(srcElement);
        }

        /// <summary>
        /// Converts the large numeric element into a Xml numeric element.
        /// </summary>
        /// <param name="srcElement">The source large numeric element</param>
        public XmlDisplayNumericElement(DisplayNumericLargeElement srcElement) : base(srcElement)
        {
            convertToNewFormat(srcElement);
        }

        /// <summary>
        /// Returns the String representations for the properties grid.
        /// </summary>
        /// <returns>A list of name value pairs for all visible properties.</returns>
        public override List<string[]> getPropertiesStringRepresentations()
        {
            var propList = new List<string[]>();
            string formatStr = string.Empty;
            string decimals = string.Empty;

            if (isDataVisible(true))
            {
                formatStr       = getFormatStringWithPlaceHolder();
                if (mDispMode == UserDisplayMode.value)
                {              
                    getIntAndDecPlaces(mFormat, out var iCount);
                    decimals    = iCount.ToString();
                }
            }

            propList.Add(new string[] { "Text", formatStr });

            if (mDispMode == UserDisplayMode.value)
            {
                propList.Add(new string[] { "Decimal places", decimals });
            }

            propList.AddRange(base.getPropertiesStringRepresentations());

            return propList;
        }

        /// <summary>
        /// Converts the old format of the source element into a display mode and a format string.
        /// </summary>
        /// <param name="srcElement">The source element</param>
        private void convertToNewFormat(DisplayVisibleElement srcElement)
        {
            // Time and gear modes keep "%s"; only value mode replaces it with a numeric format
            // below.
            mFormat = "%s";
            switch (srcElement.Format.PublicFormat)
            {
                case "HH:MM:SS":
                    mDispMode = UserDisplayMode.time_hh_mm_ss;
                    return;
                case "MM:SS:MS":
                    mDispMode = UserDisplayMode.time_mm_ss_ms;
                    return;
                case "+SSS:MS":
                    mDispMode = UserDisplayMode.time_s_sss_ms;
                    return;
                case "SSS:MS":
                    mDispMode = UserDisplayMode.time_u_sss_ms;
                    return;
                case "Gear (1..6,N,R)":
                    mDispMode = UserDisplayMode.gear;
                    return;
                default:         
                    {
                        mDispMode = UserDisplayMode.value;
                        var linkCh = srcElement.getLinkedChannel();
                        bool isVerbal = false;

                        if (linkCh != null)
                        {
                            // Reading the conversion kind can throw for some channels; any
                            // exception is ignored and the channel is treated as non-verbal.
                            try
                            {
                                isVerbal = linkCh.isVerbalConversion();
                            }
                            catch { /* here we will get the exception 'Only channels of devices with valid CCP flash settings have valid Verbal/Linear dependency.' */}
                        }

                        // Verbal channels keep "%s" so they show text; numeric ones get a fixed
                        // decimal count.
                        if (!isVerbal)
                        {
                            // The split keeps the digit groups of the public format. For
                            // "-1234.00" the groups are "1234" and "00", which gives "%1.2f";
                            // without a fraction the result is "%1.0f".
                            string[] intDec = srcElement.Format.PublicFormat.Split(new char[] { '-', '+', '.' }, StringSplitOptions.RemoveEmptyEntries);
                            mFormat = string.Format("%1.{0}f", intDec.Length > 1 ? intDec[1].Length : 0);
                        }
                    }
                    break;
            }
        }
    }
}
