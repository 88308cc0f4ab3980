/*
 * A Label that shows a double rounded to a configurable number of decimal places, or "-" while the
 * value is NaN. Setting Value or Decimal reassigns Text, whose setter does not store the string.
 * Instead it rescales the font so the getter's formatted text fits the client area. OnPaint draws
 * that getter string right-aligned and vertically centred. mFormatString must stay in step with
 * mDecimal, which RebuildFormatString does on each Decimal change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GardeVik
{
    public class MSRNumberLabel : Label
    {
        private const string INVALID_VALUE_REPR = "-";

        [System.ComponentModel.SettingsBindable(true)]
        [System.ComponentModel.Browsable(false)]
        public override string Text
        {
            get
            {
                // object.Equals on two doubles treats NaN as equal to NaN, unlike ==, so an unset
                // value shows INVALID_VALUE_REPR. For example, 3.14159 with Decimal 2 gives
                // "3.14".
                if (!Equals(mValue, double.NaN))
                    return mValue.ToString(mFormatString);
                else
                    return INVALID_VALUE_REPR;
            }
            set
            {
                // The assigned string is discarded, because the getter always recomputes the text
                // from mValue. Any assignment only resizes the font to fit that text.
                ReScaleFont();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if ((Width > 0) && (Height > 0))
            {
                // The text box is shifted 3 px right and 2 px down but keeps the full client size.
                TextRenderer.DrawText(e.Graphics, Text,
                       Font,
                       new Rectangle(3, 2, ClientRectangle.Width, ClientRectangle.Height),
                       ForeColor, BackColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            }


        }



        [System.ComponentModel.Browsable(true)]
        [DefaultValue(5)]
        public int Decimal
        {
            get
            {
                return mDecimal;
            }
            set
            {
                if (mDecimal != value)
                {
                    mDecimal = value;
                    RebuildFormatString();
                }
            }
        }
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(double.NaN)]
        public double Value
        {
            get { return mValue; }
            set
            {
                // Because Equals treats NaN as equal to NaN, setting NaN again causes no rescale
                // or repaint.
                if (!Equals(mValue, value))
                {
                    mValue = value;
                    Text = mValue.ToString(mFormatString, System.Globalization.CultureInfo.InvariantCulture);

                    Invalidate();
                }
            }
        }

        private void RebuildFormatString()
        {
            // Builds "0" plus one zero per decimal, so Decimal 3 gives "0.000". Zero or a negative
            // count gives "0", which rounds to a whole number.
            mFormatString = "0";
            if (mDecimal > 0)
            {
                mFormatString += ".";
                for (int i = 0; i < mDecimal; i++)
                {
                    mFormatString += "0";
                }
            }

            Text = mValue.ToString(mFormatString);
        }

        private int mDecimal = 5;
        private double mValue = Double.NaN;
        /// <summary>
        /// Matches the default mDecimal of 5, so the format is correct before Decimal is ever set.
        /// </summary>
        private string mFormatString = "0.00000";

        // Function for resizing our label
        // so it always fit in our control
        private void ReScaleFont()
        {
            // Create a graphic object to measure the text's width and height.
            Graphics objGraphics = this.CreateGraphics();
            SizeF objStringSize = objGraphics.MeasureString(this.Text, this.Font);
            objGraphics.Dispose();

            // Calculating the height resize factor
            float textHeightRatio = this.ClientRectangle.Height / objStringSize.Height;

            // Calculating the width resize factor
            float textWidthRatio = this.ClientRectangle.Width / objStringSize.Width;

            // The smaller ratio makes the text fit both ways. With a 100x20 client and 50x40 text,
            // the ratios are 0.5 and 2, so the font is halved.
            float textResizeRatio = (textHeightRatio < textWidthRatio) ? textHeightRatio : textWidthRatio;

            // A new Font replaces the old one on each Text assignment, scaled from the current
            // size.
            this.Font = new Font(this.Font.FontFamily, this.Font.Size * textResizeRatio, this.Font.Style);
        }
    }
}
