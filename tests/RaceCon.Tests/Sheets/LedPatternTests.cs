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
            // A strip of 4 LEDs with a shift pattern.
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
            // Six colours on four LEDs: the first four are kept, 1 to 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, leds.LedPattern[0].LEDColorIndizes);
            // A single shift colour is padded with zeros to four LEDs.
            Assert.Equal(new[] { 2, 0, 0, 0 }, leds.getShiftLEDPattern().LEDColorIndizes);

            CmdStack.undo();
            // One undo empties the patterns, so the paste was stored as one command.
            Assert.Empty(leds.LedPattern);
        }
    }
}

namespace RaceCon.Tests.Sheets
{
    /// <summary>The LED source sheet's pattern editor as a DDU8 made from its program archive opens it.</summary>
    [Collection("User settings")]
    public class LedPatternEditorTests
    {
        [Fact]
        public void A_ddu8s_add_pattern_dialog_names_the_new_pattern_and_keeps_its_condition_group_above_its_buttons()
        {
            System.Windows.Forms.Form mainView = Start.MainWindowTests.StartMainWindow();
            var model = (IBoxModel)Start.MainWindowTests.Get(mainView, "mModel");
            var bottoms = new List<int>();
            int footerTop = 0;
            string title = null;
            try
            {
                var ddu8 = Devices.DeviceFamilyTests.AddLogger<RaceCon.Model.Devices.PlatformLoggerDDU8>(model.Box.getDirectBoxElement<Vehicle>(), RaceCon.GuiLayer.BoxElements.DDU8);
                var view = DeviceSheets.DeviceSheetsTests.Open(mainView, "CreateOrOpenDisplayDocument", ddu8.getDirectBoxElement<RaceCon.Model.Devices.GroupDisplay>());
                var sheet = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<RaceCon.GuiLayer.LEDSourceSheet>(Start.MainWindowTests.Descendants(view.Control)));
                var page = (global::DevExpress.XtraTab.XtraTabPage)sheet.Parent;
                page.TabControl.SelectedTabPage = page;
                // Lets the selected tab create and lay out the sheet.
                System.Windows.Forms.Application.DoEvents();

                // The editor laid out again, as a chosen condition or a shown error lays it out.
                using (new Start.ModalAnswers(dialog =>
                {
                    var layout = dialog.Controls.Find("tlpMain", true)[0];
                    var condition = dialog.Controls.Find("gbCondition", true)[0];
                    // Three layout passes: the group's bottom must not move from one pass to the
                    // next.
                    for (int i = 0; i < 3; i++)
                    {
                        layout.PerformLayout();
                        // Taken in the dialog's client coordinates, the same frame as the footer's
                        // bounds.
                        bottoms.Add(dialog.RectangleToClient(condition.RectangleToScreen(condition.ClientRectangle)).Bottom);
                    }
                    footerTop = ((DialogForm)dialog).PnlFooterBounds.Top;
                    title = dialog.Text;
                    return false;
                }))
                {
                    ((System.Windows.Forms.ToolStripItem)Start.MainWindowTests.Get(sheet, "tsbAddLEDPattern")).PerformClick();
                }

                Assert.NotEmpty(bottoms);
                // Every bottom lies between 0 and the footer's top, so the group stays above the
                // buttons.
                Assert.All(bottoms, bottom => Assert.InRange(bottom, 0, footerTop));
                // Every pass gives the same bottom.
                Assert.Single(System.Linq.Enumerable.Distinct(bottoms));
                // The title names the new pattern's number, as the undo entry does.
                Assert.Equal(string.Format(App.Properties.Resources.strAddLedPattern, 1), title);
            }
            finally
            {
                // Marked clean so that closing the window meets no unsaved changes.
                model.IsDirty = false;
                mainView.Close();
                mainView.Dispose();
                CmdStack.clear();
            }
        }
    }
}
