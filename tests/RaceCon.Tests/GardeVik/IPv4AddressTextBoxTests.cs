using System.Windows.Forms;
using GardeVik;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    [Collection("GardeVik forms")]
    public class IPv4AddressTextBoxTests
    {
        /// <summary>
        /// Exposes the protected OnKeyPress so keys can be fed without a window.
        /// </summary>
        private sealed class TypedAddressBox : MSRIPV4AddressTextBox
        {
            /// <summary>Types each character at the end; returns what the box took.</summary>
            public string Type(string keys)
            {
                Text = string.Empty;
                foreach (var c in keys)
                {
                    var e = new KeyPressEventArgs(c);
                    // The caret is put at the end so each key is judged as appended.
                    SelectionStart = TextLength;
                    OnKeyPress(e);
                    if (!e.Handled)
                        AppendText(c.ToString());
                }
                return Text;
            }

            public bool Takes(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return !e.Handled;
            }
        }

        [Theory]
        [InlineData("192.168.0.10", "192.168.0.10")]
        [InlineData("256", "25")]
        [InlineData("1..2", "1.2")]
        [InlineData("10.0.0.1.5", "10.0.0.15")]
        [InlineData("1a2.x3", "12.3")]
        [InlineData("1234", "123")]
        public void OnlyTheStartOfAnAddressIsTaken(string keys, string expected)
        {
            using (var box = new TypedAddressBox())
                Assert.Equal(expected, box.Type(keys));
        }

        [Fact]
        public void TypingOverASelectionIsCheckedOnTheResult()
        {
            using (var box = new TypedAddressBox())
            {
                box.Text = "10.0.0.1";
                box.SelectionStart = 0;
                box.SelectionLength = 2;
                Assert.True(box.Takes('9'));
                box.SelectionStart = 3;
                box.SelectionLength = 0;
                Assert.False(box.Takes('.'));
            }
        }
    }
}
