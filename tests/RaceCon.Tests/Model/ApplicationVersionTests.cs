using RaceCon.Licensing;
using Xunit;

namespace RaceCon.Tests.Model
{
    // The project load migrations compare the version a project was written with against fixed
    // versions (versionLastWritten < mRCVersion2_5_0_1001 and the like); opening checks
    // IsCompatible against the running application.
    public class ApplicationVersionTests
    {
        [Theory]
        [InlineData("2.10.0.300", "2.5.5.6")]      // numeric, not text order
        [InlineData("2.5.4828.04", "2.5.2.400")]   // leading zero in a part
        [InlineData("1.3.0.82", "1.3.0")]          // missing part counts as 0
        [InlineData("2.5.0.1001", "2.5.0.1000 beta")]
        public void Versions_compare_part_by_part(string newer, string older)
        {
            Assert.True(new ApplicationVersion(newer) > new ApplicationVersion(older));
            Assert.True(new ApplicationVersion(older) < new ApplicationVersion(newer));
            Assert.False(new ApplicationVersion(newer) <= new ApplicationVersion(older));
        }

        [Fact]
        public void Missing_parts_equal_zero_and_unreadable_versions_are_oldest()
        {
            Assert.True(new ApplicationVersion("1.7") == new ApplicationVersion("1.7.0.0"));
            Assert.True(new ApplicationVersion("1.7.0.18") >= new ApplicationVersion("1.7.0.18"));
            // A project without a written version must run every load migration.
            Assert.True(new ApplicationVersion(null) <= new ApplicationVersion("1.3.0.82"));
            Assert.True(new ApplicationVersion("") < new ApplicationVersion("0.0.0.1"));
        }

        [Theory]
        [InlineData("2.5.3.100", "2.5.1.0", true)]   // newer build of the same release opens
        [InlineData("2.4.9.9", "2.5.0.0", true)]     // older release opens
        [InlineData("2.6.0.0", "2.5.9.9", false)]    // newer minor release is refused
        [InlineData("3.0.0.0", "2.9.0.0", false)]    // newer major release is refused
        public void A_project_of_a_newer_release_is_not_compatible(string project, string application, bool compatible)
        {
            Assert.Equal(compatible, new ApplicationVersion(project).IsCompatible(new ApplicationVersion(application)));
        }
    }
}
