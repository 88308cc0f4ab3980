using System;
using NORREFEN.A2L;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class A2LRulesTests
    {
        /// <summary>
        /// A module with one record layout, RL_UBYTE, holding function values and X axis points as
        /// unsigned bytes; the characteristics below name it through Deposit.
        /// </summary>
        private static Module NewModule()
        {
            var module = new Module();
            var layout = new RecordLayout { Name = "RL_UBYTE", Module = module };
            layout.FunctionValues = new FunctionValuesLayout(1, DataTypes.UByte);
            layout.AxisPointsX = new AxisPointsLayout(1, DataTypes.UByte);
            module.RecordLayouts.Add(layout.Name, layout);
            return module;
        }

        /// <summary>
        /// A Value characteristic with limits 0 to 100, added to the module under its name.
        /// </summary>
        private static Characteristic NewValue(Module module, string name)
        {
            var characteristic = new Characteristic(name)
            {
                Module = module,
                CharacteristicType = CharacteristicTypes.Value,
                Conversion = "NO_COMPU_METHOD",
                Deposit = "RL_UBYTE",
                LowerLimit = 0,
                UpperLimit = 100,
                Value = 0d
            };
            module.Characteristics.Add(name, characteristic);
            return characteristic;
        }

        [Fact]
        public void ValuesKeepToHardAndSoftLimits()
        {
            var characteristic = NewValue(NewModule(), "Gain");
            CopyMessage message;

            // Inside the limits even Exact mode takes the value as given.
            Assert.True(characteristic.SetValue(50d, CopyModes.Exact, out message));
            Assert.Equal(50d, characteristic.Value);

            // Beyond the soft limit the value is taken with a warning.
            Assert.True(characteristic.SetValue(150d, CopyModes.Tolerant, out message));
            Assert.Equal(CopyMessageTypes.Warning, message.Type);
            Assert.Equal(150d, characteristic.Value);

            // Beyond what the data type holds the value is cut to the hard limit and reported.
            characteristic.SetValue(300d, CopyModes.Exact, out message);
            // The UByte deposit holds only 0 to 255, so 300 lies past the hard limit and is an
            // error even though the result isn't asserted.
            Assert.Equal(CopyMessageTypes.Error, message.Type);
        }

        [Fact]
        public void OnlyTheThreeCopyModesAreSupported()
        {
            var characteristic = NewValue(NewModule(), "Gain");
            CopyMessage message;
            // Any value other than the three modes throws instead of returning false.
            Assert.Throws<NotSupportedException>(() => characteristic.SetValue(1d, (CopyModes)7, out message));
        }

        [Fact]
        public void CopyBetweenCharacteristicsChecksTypeAndReadOnly()
        {
            var module = NewModule();
            var source = NewValue(module, "A");
            var destination = NewValue(module, "B");
            source.Value = 42d;
            CopyMessage message;

            Assert.True(source.CopyTo(destination, CopyModes.Exact, false, out message));
            Assert.Equal(42d, destination.Value);

            destination.ReadOnly = true;
            // A read-only destination refuses even a Tolerant copy and reports an error.
            Assert.False(source.CopyTo(destination, CopyModes.Tolerant, false, out message));
            Assert.Equal(CopyMessageTypes.Error, message.Type);

            destination.ReadOnly = false;
            destination.CharacteristicType = CharacteristicTypes.Curve;
            // A Value does not go into a Curve, whatever the copy mode.
            Assert.False(source.CopyTo(destination, CopyModes.Calculated, false, out message));
        }

        [Fact]
        public void AxisPointsMustRiseStrictly()
        {
            var module = NewModule();
            var axis = new AxisPoints { Name = "X", Module = module, Conversion = "NO_COMPU_METHOD", Deposit = "RL_UBYTE", LowerLimit = 0, UpperLimit = 255 };

            // Points must rise strictly: a repeat (1, 1) or a falling run fails, and null gives
            // false instead of throwing.
            Assert.True(axis.CheckMonotony(new object[] { 1d, 2d, 10d }));
            Assert.False(axis.CheckMonotony(new object[] { 1d, 1d, 10d }));
            Assert.False(axis.CheckMonotony(new object[] { 10d, 2d, 1d }));
            Assert.False(axis.CheckMonotony(null));
        }

        private static Characteristic NewCurve(Module module, string name, AxisDescriptionTypes axisType)
        {
            var curve = NewValue(module, name);
            curve.CharacteristicType = CharacteristicTypes.Curve;
            // Three function values of shape 3 x 1 x 1, one per X axis point, matching
            // MaximumAxisPoints = 3.
            curve.Value = new double[,,] { { { 1 } }, { { 2 } }, { { 3 } } };
            curve.XAxisDescription = new AxisDescription
            {
                Module = module,
                Attribute = axisType,
                Conversion = "NO_COMPU_METHOD",
                MaximumAxisPoints = 3,
                Value = new object[] { 10d, 20d, 30d }
            };
            return curve;
        }

        [Fact]
        public void FixedAxisIsCopiedOnlyWhenNotExact()
        {
            var module = NewModule();
            var source = NewCurve(module, "Src", AxisDescriptionTypes.FixedAxis);
            var destination = NewCurve(module, "Dst", AxisDescriptionTypes.FixedAxis);
            source.Value = new double[,,] { { { 7 } }, { { 8 } }, { { 9 } } };
            CopyMessage message;

            // With fixed axes on both sides Exact refuses the copy; Tolerant copies the values and
            // warns, so index [1, 0, 0] becomes 8.
            Assert.False(source.CopyTo(destination, CopyModes.Exact, false, out message));
            Assert.Equal(CopyMessageTypes.Error, message.Type);

            Assert.True(source.CopyTo(destination, CopyModes.Tolerant, false, out message));
            Assert.Equal(CopyMessageTypes.Warning, message.Type);
            Assert.Equal(8d, ((double[,,])destination.Value)[1, 0, 0]);
        }

        [Fact]
        public void AxesOfDifferentTypesAreNotCopied()
        {
            var module = NewModule();
            var source = NewCurve(module, "Src", AxisDescriptionTypes.StandardAxis);
            var destination = NewCurve(module, "Dst", AxisDescriptionTypes.FixedAxis);
            CopyMessage message;

            // A standard axis does not go onto a fixed one, even in Calculated mode with the flag
            // set.
            Assert.False(source.CopyTo(destination, CopyModes.Calculated, true, out message));
            Assert.Equal(CopyMessageTypes.Error, message.Type);
        }
    }
}
