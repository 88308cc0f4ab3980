using System.Collections.Generic;
using RaceCon.Common.CmdLine;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class CmdLineTests
    {
        public sealed class FlashArguments
        {
            public string Mode { get; set; }
            public string Device { get; set; }
            public string Path { get; set; }
            public string Location { get; set; }
            public bool DoNotZip { get; set; }
        }

        // the console flash tool's definitions, with the rules the definitions offer
        private static ArgumentDefinition[] Definitions()
        {
            // Kept in a variable because the --path definition refers to it: --path is required
            // only while --mode has the value flash.
            var mode = new ArgumentDefinition("--mode", true).Map<FlashArguments>(a => a.Mode);
            return new[]
            {
                mode,
                new ArgumentDefinition("--device", true).Map<FlashArguments>(a => a.Device),
                new ArgumentDefinition("--path", mode, "flash").Map<FlashArguments>(a => a.Path),
                new ArgumentDefinition("--location", false, "/tmp").Map<FlashArguments>(a => a.Location),
                new FlagArgumentDefinition("--doNotZip").Map<FlashArguments>(a => a.DoNotZip),
            };
        }

        [Fact]
        public void NameValuePairsAndFlagsAreSetAnywhereInTheLine()
        {
            var arguments = new FlashArguments();
            // The flag sits between name/value pairs to show that order is free, and --location is
            // left out so that its /tmp default applies.
            var result = Argument.Parse(Definitions(), new[] { "--mode", "flash", "--doNotZip", "--device", "MS6", "--path", "a.pst" }, arguments);

            Assert.True(result.IsSuccess);
            Assert.Equal("flash", arguments.Mode);
            Assert.Equal("MS6", arguments.Device);
            Assert.Equal("a.pst", arguments.Path);
            Assert.True(arguments.DoNotZip);
            Assert.Equal("/tmp", arguments.Location);
        }

        [Fact]
        public void MissingRequiredAndUnknownArgumentsAreAllReported()
        {
            var arguments = new FlashArguments();
            // FLASH in capitals still makes --path required. The unknown --speed and its value
            // count as one error, so the total is three.
            var result = Argument.Parse(Definitions(), new[] { "--mode", "FLASH", "--speed", "1" }, arguments);

            Assert.False(result.IsSuccess);
            List<string> errors = result.ForceError();
            Assert.Contains("--speed is not a supported argument.", errors);
            Assert.Contains("Argument --device was not set", errors);
            // --path is required when --mode is flash, whatever the case
            Assert.Contains("Argument --path was not set", errors);
            Assert.Equal(3, errors.Count);
        }

        [Fact]
        public void AConditionalArgumentIsOptionalForOtherValues()
        {
            var arguments = new FlashArguments();
            // log is not flash, so leaving out --path is no error.
            var result = Argument.Parse(Definitions(), new[] { "--mode", "log", "--device", "MS6" }, arguments);

            Assert.True(result.IsSuccess);
            Assert.Null(arguments.Path);
            Assert.False(arguments.DoNotZip);
        }
    }
}
