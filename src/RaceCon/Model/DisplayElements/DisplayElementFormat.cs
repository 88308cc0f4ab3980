namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    using CoverageExcludeAttribute = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;


    /// <summary>
    /// Applicable classes: BargraphElementFormat, LargeElementFormat
    /// Classes not matching here have owen format class defintions.
    ///
    /// Inside the lists the attribute <b>Index</b> was used to display the 
    /// elements in ascending order in the GUI control.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(LargeElementFormat))]
    [System.Xml.Serialization.XmlInclude(typeof(BargraphElementFormat))]
    [global::CoverageExcludeAttribute]
    public class DisplayElementFormat : ICloneable
    {
        #region protected Attributes
        protected TimeDisplayFormat mTimeDisplayFormat;
        protected int mIndex = 1;
        protected string mInternalFormat = string.Empty;
        protected string mPublicFormat = string.Empty;
        #endregion  // protected Attributes

        #region Public Constructor

        /// <summary>
        /// Initialize the class with no arguments. Needed by the XML serializer.
        /// </summary>
        internal DisplayElementFormat()
        {
            mInternalFormat = "%5.0f";
            // The public format is always derived from the internal format, never set separately.
            mPublicFormat = this.getPublicFormat(this.mInternalFormat);
        }

        /// <summary>
        /// Initialize the 'InternalFormat' with the use of the parameter.
        /// </summary>
        /// <param name="deInternalFormat">The format string, which is set to 'InternalFormat'.</param>
        internal DisplayElementFormat(string deInternalFormat)
        {
            mInternalFormat = deInternalFormat;
            mPublicFormat = getPublicFormat(deInternalFormat);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone the format of the object.
        /// </summary>
        /// <returns>The format of the object.</returns>
        public object Clone()
        {
            DisplayElementFormat def = (DisplayElementFormat)this.MemberwiseClone();
            def.mIndex = this.mIndex;
            def.mTimeDisplayFormat = this.mTimeDisplayFormat;
            def.mInternalFormat = this.mInternalFormat;
            def.mPublicFormat = this.mPublicFormat;
            return def;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns the public format string.
        /// </summary>
        /// <returns>The public format string.</returns>
        public override string ToString()
        {
            return mPublicFormat;
        }
        #endregion // Overrides

        #region Public Properties

        /// <summary>
        /// Returns the index of the element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int Index
        {
            get => mIndex;
            set => mIndex = value;
        }

        /// <summary>
        /// Gets or sets the format string that is used internally.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string InternalFormat
        {
            get => mInternalFormat;

            set
            {
                mInternalFormat = value;
                // Setting the internal format always recomputes the public format. PublicFormat
                // has no setter, so it stays consistent with the internal format.
                mPublicFormat = getPublicFormat(mInternalFormat);
            }
        }

        /// <summary>
        /// Gets the format string that is displayed to the user.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string PublicFormat => mPublicFormat;

        /// <summary>
        /// Gets or sets the format to display the time.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public TimeDisplayFormat TimeDisplayFormat
        {
            get => mTimeDisplayFormat;
            set => mTimeDisplayFormat = value;
        }
        #endregion // Public Properties

        #region Protected Methods

        /// <summary>
        /// Calculates the digits/decimals from the internal format.
        /// </summary>
        /// <param name="basedInternalFormat">The based argument for the format calculation.</param>
        /// <returns>The public format string.</returns>
        protected string getPublicFormat(string basedInternalFormat)
        {
            StringBuilder publicFormat = new StringBuilder();
            string sign = "";
            string count = "";
            int MyCount = 1;
            string decimalPointSeparator = "";
            string FracCount = "0";

            // Matches printf-style specifiers such as "%+05.2f": sign, one or two width digits, an
            // optional point, at most one fraction digit, and a type u, d or f.
            Regex regEx_1 = new Regex(@"(%)([+|-]?)([0-9]{1,2})([\.]?)([0-9]?)([u|d|f])");            
            Match m_1 = regEx_1.Match(basedInternalFormat);
            if (m_1.Success)
            {
                #region public Regex Variables

                // A width with a leading zero, such as "05", sets the zero-padding marker; the
                // second digit becomes the width.
                if (m_1.Groups[3].Length == 2 && m_1.Groups[3].Value.Substring(0, 1) == "0")
                {
                    count = "0";
                    MyCount = Convert.ToInt32(m_1.Groups[3].Value.Substring(1, 1));
                }
                else
                {
                    MyCount = Convert.ToInt32(m_1.Groups[3].Value);
                }

                // Without an explicit sign, d and f are treated as signed and shown as "-"; u
                // stays unsigned.
                if (m_1.Groups[2].Value == "")
                {
                    if (m_1.Groups[6].Value == "d" || m_1.Groups[6].Value == "f")
                    {
                        sign = "-";
                    }
                    else
                    {
                        sign = m_1.Groups[2].Value;
                    }

                }
                else
                {
                    sign = m_1.Groups[2].Value;
                }

                decimalPointSeparator = m_1.Groups[4].Value;

                FracCount = (m_1.Groups[5].Value != "") ? m_1.Groups[5].Value : "0";

                #endregion

                #region Build Public Format

                if (FracCount != "")
                {
                    // The width includes the fraction digits and the point. For "%5.2f", 5 minus 2
                    // minus the point leaves 2, and one more is removed for the sign, giving one
                    // integer digit.
                    MyCount = MyCount - Convert.ToInt32(FracCount);
                }

                if (Convert.ToInt32(FracCount) != 0)
                {
                    // The subtraction of two covers the decimal point and the sign; without a
                    // fraction only one position is removed.
                    MyCount -= 2;
                }
                else
                {
                    MyCount--;
                }

                publicFormat.Append(sign);
                publicFormat.Append(count);

                // Integer positions are numbered 1, 2, 3 and so on. With zero padding the last
                // position is left out, because the "0" already stands for it.
                for (int i = 0; i < MyCount; i++)
                {
                    if (count == "0")
                    {
                        if (i == MyCount - 1)
                        {
                            break;
                        }
                    }

                    publicFormat.Append((i + 1).ToString());
                }
                

                if (Convert.ToInt32(FracCount) > 0)
                {
                    publicFormat.Append(decimalPointSeparator);

                    for (int i = 0; i < Convert.ToInt32(FracCount); i++)
                    {
                        // Fraction positions are numbered from 0. For example, "%5.0f" gives
                        // "-123" and "%5.2f" gives "-1.01".
                        publicFormat.Append(i.ToString());
                    }
                }
                #endregion
            }
            else
            {
                // Non-numeric formats are fixed marker codes; an unknown code is shown as
                // "Invisible".
                if (basedInternalFormat == String.Format("{0}h", "þ"))
                {
                    publicFormat.Append("HH:MM:SS");
                }
                else if (basedInternalFormat == String.Format("{0}m", "þ"))
                {
                    publicFormat.Append("MM:SS:MS");
                }
                else if (basedInternalFormat == String.Format("{0}l", "þ"))
                {
                    publicFormat.Append("SSS:MS");
                }
                else if (basedInternalFormat == String.Format("{0}d", "þ"))
                {
                    publicFormat.Append("+SSS:MS");
                }
                else if (basedInternalFormat == String.Format("{0}g", "þ") || basedInternalFormat == String.Format("{0}", "þ"))
                {
                    publicFormat.Append("Gear (1..6,N,R)");
                }
                else
                {
                    publicFormat.Append("Invisible");
                }
            }

            return publicFormat.ToString();
        }

        /// <summary>
        /// Method is needed for the problem of serializing only the list elements of the BargraphElementFormat class.
        /// Use of the class attributes of BargraphElementFormat entries.
        /// This method is overdriven from the derivded class.
        /// </summary>
        /// <returns>Null is returned - no impact.</returns>
        internal virtual string[] GetFormats()
        {
            return null;
        }
        #endregion // Private Methods
    }

    /// <summary>
    /// Format description for a large display element.
    /// </summary>
    [global::CoverageExcludeAttribute]
    public sealed class LargeElementFormat : DisplayElementFormat
    {
        #region Initial internal format and public format definition
        /// <summary>
        /// Initialize the class 'LargeElementFormat' with no arguments, which is 
        /// needed by the XML serializer.
        /// </summary>
        internal LargeElementFormat()
        {
            mInternalFormat = "%4.0f";
            mPublicFormat = this.getPublicFormat(this.mInternalFormat);
        }
        #endregion
    }

    /// <summary>
    /// Format description for a bar graph element.
    /// </summary>
    [global::CoverageExcludeAttribute]
    public sealed class BargraphElementFormat : DisplayElementFormat
    {
        #region Index and format definition
        /// <summary>
        /// Initialize the class with the use of the parameter.
        /// </summary>
        /// <param name="Index">Based on this argument the operations for listing and calculation are performed.</param>
        public BargraphElementFormat(int Index)
        {
            // Only the upper bound is checked, so indexes 0 to 5 are accepted; negative values are
            // not rejected.
            if (Index > 5)
            {
                throw new ArgumentException("only 5 formats for a bargraph available");
            }
            this.mIndex = Index;
        }
        #endregion

        #region Initializing
        /// <summary>
        /// Initialize the class with no arguments. Needed by the XML serializer.
        /// It is needed for class with no arguments by a list of them when using the XML serializer
        /// to restore to that concrete list.
        /// </summary>
        internal BargraphElementFormat()
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Perform the retrieve with the use of 'ResourceManager' which is used for 
        /// accessing the culture specific data.
        /// </summary>
        /// <returns>The resource text of the format with the current index.</returns>
        public override string ToString()
        {
            // Looks up the resource "strFormatBar" followed by the index. A missing resource key
            // yields null.
            return App.Properties.Resources.ResourceManager.GetString("strFormatBar" + mIndex.ToString());
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Method is needed for the problem of serializing only the list elements of the BargraphElementFormat class.
        /// Use of the class attributes of BargraphElementFormat entries.
        /// This method is overdriven from the derivded class.
        /// </summary>
        /// <returns>A string array is returned, which is used by the XML serializer.</returns>
        internal override string[] GetFormats()
        {
            // Always returns all six bar graph formats, 0 to 5, whatever this instance's index is.
            string[] BargraphFormats = new string[6];

            for (int i = 0; i < BargraphFormats.Length; i++)
            {
                BargraphFormats[i] = App.Properties.Resources.ResourceManager.GetString("strFormatBar" + Convert.ToString(i));
            }

            return BargraphFormats;
        }
        #endregion // public Method
    }
}
