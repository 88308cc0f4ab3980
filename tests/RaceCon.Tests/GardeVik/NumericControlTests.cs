using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GardeVik;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    [Collection("GardeVik forms")]
    public class NumericControlTests
    {
        public NumericControlTests()
        {
            // The invariant culture makes '.' the decimal separator the texts below rely on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        private sealed class TypedNumericTextBox : MSRNumericTextBox
        {
            /// <summary>
            /// False at the first refused character.
            /// </summary>
            public bool Type(string text)
            {
                Text = string.Empty;
                foreach (var c in text)
                {
                    var e = new KeyPressEventArgs(c);
                    SelectionStart = TextLength;
                    OnKeyPress(e);
                    if (e.Handled)
                        return false;
                    AppendText(c.ToString());
                }
                return true;
            }
        }

        [Fact]
        public void WholeNumbersStayWithinTheirLimits()
        {
            using (var box = new TypedNumericTextBox { DecimalMin = 0, DecimalMax = 65535 })
            {
                Assert.True(box.Type("65535"));
                // "65536" is refused at its last digit for exceeding DecimalMax. The sign and the
                // decimal point are refused for whole numbers.
                Assert.False(box.Type("65536"));
                Assert.False(box.Type("-1"));
                Assert.False(box.Type("1.5"));
            }
            using (var box = new TypedNumericTextBox { DecimalMin = 100, DecimalMax = 200 })
                Assert.True(box.Type("150"));
        }

        [Fact]
        public void FloatAndHexTypesTakeTheirOwnDigits()
        {
            using (var box = new TypedNumericTextBox { NumType = MSRNumericTextBox.NumberType.Float })
            {
                Assert.True(box.Type("-1.25e-3"));
                Assert.False(box.Type("1.2.3"));
            }
            using (var box = new TypedNumericTextBox { NumType = MSRNumericTextBox.NumberType.Hex })
            {
                Assert.True(box.Type("1FfA"));
                Assert.False(box.Type("1G"));
            }
        }

        [Fact]
        public void NumericalTextBoxReadsBackWhatItShows()
        {
            using (var box = new MSRNumericalTextBox())
            {
                box.setValue(1.23456, 3);
                // setValue rounds 1.23456 to three places, and getValue parses the shown "1.235",
                // not the value passed in.
                Assert.Equal("1.235", box.Text);
                Assert.True(box.getValue(out var value));
                Assert.Equal(1.235, value, 6);

                box.Text = "0x1F";
                // Hex text fails and yields NaN until AllowHexNumbers is set; 0x1F reads as 31.
                Assert.False(box.getValue(out value));
                Assert.True(double.IsNaN(value));
                box.AllowHexNumbers = true;
                Assert.True(box.getValue(out value));
                Assert.Equal(31.0, value);
            }
        }

        [Fact]
        public void UpDownChecksTypedTextAgainstItsLimits()
        {
            using (var nud = new MSRNumericUpDown { Minimum = 0, Maximum = 0x7FF, Hexadecimal = true })
            {
                // Typed into the edit box: the text stays as typed until the control validates it.
                var edit = nud.Controls.OfType<TextBox>().Single();
                edit.Text = "7FF";
                Assert.True(nud.IsValid);
                edit.Text = "800";
                Assert.Equal("800", nud.Text);
                Assert.False(nud.IsValid);
                // 0x800 (2048) is one over Maximum 0x7FF (2047). The control is invalid, yet the
                // unvalidated value still parses.
                Assert.Equal(0x800, nud.ValueNoValidation);
            }
        }

        [Fact]
        public void AutoDecimalPlacesFollowTheValue()
        {
            using (var nud = new MSRNumericUpDown { Minimum = -100, Maximum = 100, DecimalPlaces = 1, AutoDecimalPlaces = true })
            {
                nud.Value = 1.125m;
                // 1.125 needs three places, and 2 drops back to the configured one.
                Assert.Equal(3, nud.DecimalPlaces);
                nud.Value = 2m;
                Assert.Equal(1, nud.DecimalPlaces);
            }
        }

        [Fact]
        public void ClearedTextShowsNoValueUntilOneIsSet()
        {
            using (var nud = new MSRNumericUpDown { Maximum = 1000 })
            {
                nud.Value = 5;
                nud.ClearText();
                Assert.True(nud.IsTextCleared());
                Assert.Equal(string.Empty, nud.Text);
                nud.Value = 7;
                Assert.False(nud.IsTextCleared());
                Assert.Equal("7", nud.Text);
            }
        }

        [Fact]
        public void DisabledUpDownShowsItsTextAndKeepsItsValue()
        {
            using (var nud = new MSRNumericUpDownEx { Maximum = 10, DisabledText = "Not Used" })
            {
                nud.Value = 4;
                nud.Disabled = true;
                Assert.Equal("Not Used", nud.Text);
                // The up button does nothing while disabled.
                nud.UpButton();
                Assert.Equal(4, nud.Value);
                nud.Disabled = false;
                Assert.Equal("4", nud.Text);
            }
        }
    }
}
