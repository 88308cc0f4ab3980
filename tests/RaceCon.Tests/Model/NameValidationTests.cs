using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Model
{
    // Renaming an element runs BoxElement.ValidateName, which first asks Conversion.ValidateName
    // for the rule of the element's NameValidationType; GetValidName mends a name the same way.
    public class NameValidationTests
    {
        /// <summary>
        /// The reservedAllowed flag only lets reserved formula words through. An empty name is
        /// refused even with it set and with no type rule.
        /// </summary>
        [Theory]
        [InlineData("", true, NameValidationType.None)]
        [InlineData("and", false, NameValidationType.None)]            // reserved formula word
        [InlineData("Oil temp", true, NameValidationType.Identifier)] // no identifier
        [InlineData("1st", true, NameValidationType.Huge)]           // channels need identifiers
        [InlineData("Page#1", true, NameValidationType.Text)]        // '#' is refused
        public void Names_breaking_the_rule_are_refused(string name, bool reservedAllowed, NameValidationType type)
        {
            Assert.Throws<NameValidationException>(() => Conversion.ValidateName(name, reservedAllowed, type));
        }

        /// <summary>
        /// "and" passes once reserved words are allowed. PlainText takes spaces and '#', which Text
        /// and Identifier refuse.
        /// </summary>
        [Theory]
        [InlineData("and", true, NameValidationType.Identifier)]
        [InlineData("Oil temp #1", true, NameValidationType.PlainText)]
        [InlineData("Oil_temp", false, NameValidationType.Identifier)]
        public void Names_keeping_the_rule_pass(string name, bool reservedAllowed, NameValidationType type)
        {
            Assert.Null(Record.Exception(() => Conversion.ValidateName(name, reservedAllowed, type)));
        }

        [Fact]
        public void Mended_names_pass_their_rule()
        {
            string text = Conversion.BuildValidTextWithoutHash("Page#1");
            // Only the mended text is pinned, "Page#1" to "Page_1". The identifier only has to
            // pass its own rule.
            string identifier = Conversion.BuildValidIdentifier("1st gear");

            Assert.Equal("Page_1", text);
            Conversion.ValidateName(text, true, NameValidationType.Text);
            Conversion.ValidateName(identifier, true, NameValidationType.Identifier);
        }
    }
}
