using GardeVik;
using Xunit;

namespace RaceCon.Tests.Resources
{
    public class FormResourcesTests
    {
        [Fact]
        public void DialogFormLoadsItsOwnResources()
        {
            // Constructing the form alone must find the header image among its own resources.
            using (var dialog = new DialogForm())
            {
                Assert.NotNull(dialog.HeaderImage);
            }
        }
    }
}
