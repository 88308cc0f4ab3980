using System;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals.Transformations;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class PatternGeneratorTests
    {
        [Fact]
        public void ARecordingIsNamedFromItsPatternAndAdvancesTheCounter()
        {
            uint counter = 7;
            // ### pads the counter to three digits (7 gives 007), the extension gets a leading
            // dot, and the counter goes up by one after use.
            string name = PatternGenerator.createFilenameFromPattern("[Project]_[Sheet]_###", ref counter, "dat", "Car7", "Main");

            Assert.Equal("Car7_Main_007.dat", name);
            Assert.Equal(8u, counter);

            // Without an extension (the recording options' preview) and with the EPK of a macro.
            Assert.Equal("Run_8", PatternGenerator.createFilenameFromPattern("Run_#", ref counter, "Car7", "Main"));
            // An extension given with its dot, as .par, does not get a second one.
            Assert.Equal("P_EPK1.par", PatternGenerator.createFilenameFromPattern("P_[EPK]", ref counter, ".par", "Car7", "Main", "EPK1"));
        }

        [Theory]
        [InlineData("Run_[Nope]")]
        [InlineData("Run_[Sheet")]
        [InlineData("Run/[Sheet]")]
        public void ABadPatternIsRefusedAndLeavesTheCounter(string pattern)
        {
            uint counter = 3;
            // An unknown placeholder, an unclosed bracket and a path separator are all refused
            // before the counter moves.
            Assert.Throws<ArgumentException>(() => PatternGenerator.createFilenameFromPattern(pattern, ref counter, "dat", "Car7", "Main"));
            Assert.Equal(3u, counter);
        }

        [Fact]
        public void SortedDescriptionsFollowTheirSortKeysWithoutTheExcludedOnes()
        {
            // The order comes from the sort keys, not from declaration order; null excludes
            // nothing.
            Assert.Equal(new[] { "Single Ended", "Differential" }, SortedEnumDesc.GetSortedDescriptionArray(typeof(InputSignal), null));
            Assert.Equal(new[] { "Differential" }, SortedEnumDesc.GetSortedDescriptionArray(typeof(InputSignal), new[] { "Single Ended" }));
        }
    }
}
