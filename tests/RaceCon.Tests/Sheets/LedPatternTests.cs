using System;
using System.Collections.Generic;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>The LED source sheet's pattern paste (LEDSourceSheet → LEDSource.PasteLEDPattern).</summary>
    [Collection("Project model")]
    public class LedPatternTests : IDisposable
    {
        private readonly BoxModel mModel;

        public LedPatternTests()
        {
            CmdStack.clear();
            mModel = new BoxModel();
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        [Fact]
        public void Pasted_LED_patterns_are_fitted_to_the_strip_stored_and_undone()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var leds = new LEDSource { NumLeds = 4, HasShiftLeds = true };
            CmdStack.add(new CmdAddNode(vehicle, leds), true);

            leds.PasteLEDPattern(new List<LEDSource.LEDPattern>
            {
                new LEDSource.LEDPattern { Style = LEDPatternCtrl.LEDPatternStyle.SlowBlinking, LEDColorIndizes = new[] { 1, 2, 3, 4, 5, 6 } },
                new LEDSource.LEDPattern { IsShiftLED = true, LEDColorIndizes = new[] { 2 } },
                new LEDSource.LEDPattern { IsShiftLED = true, LEDColorIndizes = new[] { 3, 3, 3, 3 } },
            });

            // LEDs beyond the strip are cut, missing ones are off, a second shift pattern is dropped.
            Assert.Equal(2, leds.LedPattern.Count);
            Assert.Equal(LEDPatternCtrl.LEDPatternStyle.SlowBlinking, leds.LedPattern[0].Style);
            Assert.Equal(new[] { 1, 2, 3, 4 }, leds.LedPattern[0].LEDColorIndizes);
            Assert.Equal(new[] { 2, 0, 0, 0 }, leds.getShiftLEDPattern().LEDColorIndizes);

            CmdStack.undo();
            Assert.Empty(leds.LedPattern);
        }
    }
}
