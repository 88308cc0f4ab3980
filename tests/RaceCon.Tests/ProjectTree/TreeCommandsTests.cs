using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.ProjectTree
{
    /// <summary>
    /// The tree's basic entries on the selected element (BoxElement.getBasicCMItems): move up and
    /// down, delete, copy and paste, each one undoable step.
    /// </summary>
    [Collection("User settings")]
    public class TreeCommandsTests : IDisposable
    {
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly Vehicle mVehicle;
        private readonly ChannelContainer mCanIn;
        /// <summary>
        /// CAN id 0x100 = 256, with the data in bytes 0 and 1.
        /// </summary>
        private readonly ChannelCan mRpm = new ChannelCan(false) { Name = "RPM", CanId = 0x100, DataStart = 0, DataLength = 2 };

        public TreeCommandsTests()
        {
            // Cleared before the setup, so an undo in a test takes back only the command that test
            // clicked.
            CmdStack.clear();
            mVehicle = ((IBoxModel)MainWindowTests.Get(mView, "mModel")).Box.getDirectBoxElement<Vehicle>();
            mCanIn = CanImportExportTests.AddLoggerWithBus(mView, mVehicle).getDirectBoxElement<ChannelContainer>();
            mCanIn.AddBoxElement(new BoxElement[] { mRpm }, false, -1);
        }

        public void Dispose()
        {
            // The selection is static. It is emptied so the next test does not start with an
            // element from this closed window.
            SelectionController.SelectedElements = new BoxElementSet();
            CmdStack.clear();
            MainWindowTests.Close(mView);
        }

        /// <summary>Selects the element and clicks its context-menu entry of that text.</summary>
        private static void Click(BoxElement element, string text)
        {
            // The entries act on the selection, so exactly this element is selected before the
            // menu is built.
            var set = new BoxElementSet();
            set.Add(element, null);
            SelectionController.SelectedElements = set;
            var items = element.getCMItems(RibbonPageType.System).OfType<ToolStripMenuItem>().ToList();
            var item = items.SingleOrDefault(i => i.Text == text);
            // When the entry is missing, the failure message lists the texts that were offered.
            // Two entries with the same text make SingleOrDefault throw.
            Assert.True(item != null, string.Join(", ", items.Select(i => i.Text)));
            item.PerformClick();
        }

        [Fact]
        public void A_page_moved_down_takes_the_next_pages_place_and_the_move_is_undone()
        {
            var pages = mVehicle.getBoxElement<MeasurementPage>().Parent.getDirectBoxElementList<MeasurementPage>();
            // Moving the first page down needs a second page.
            Assert.True(pages.Count > 1);

            Click(pages[0], App.Properties.Resources.strMenuMoveDown);

            var moved = pages[0].Parent.getDirectBoxElementList<MeasurementPage>();
            Assert.Same(pages[1], moved[0]);
            Assert.Same(pages[0], moved[1]);
            CmdStack.undo();
            // Equal compares the lists item by item, so the original order must come back.
            Assert.Equal(pages, pages[0].Parent.getDirectBoxElementList<MeasurementPage>());
        }

        [Fact]
        public void A_deleted_channel_is_removed_and_its_delete_undone()
        {
            Click(mRpm, App.Properties.Resources.strMenuDelete);

            Assert.Empty(mCanIn.getDirectBoxElementList<ChannelCan>());
            CmdStack.undo();
            Assert.Same(mRpm, mCanIn.getDirectBoxElementList<ChannelCan>().Single());
        }

        [Fact]
        public void A_logger_made_from_its_archive_is_deleted_undone_copied_and_pasted_on_its_vehicle()
        {
            var logger = Devices.DeviceFamilyTests.AddLogger<PlatformLoggerC60>(mVehicle, BoxElements.C60);
            // Counted before the delete, so the paste can be checked to add exactly one logger.
            int loggers = mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Count;

            Click(logger, App.Properties.Resources.strMenuDelete);
            Assert.DoesNotContain(logger, mVehicle.ChildElements);
            CmdStack.undo();
            Assert.Contains(logger, mVehicle.ChildElements);

            // The copy pasted on the logger goes where the insert rules take it: beside it on the vehicle.
            Click(logger, App.Properties.Resources.strMenuCopy);
            Click(logger, App.Properties.Resources.strMenuPaste);
            Assert.Equal(loggers + 1, mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Count);
        }

        [Fact]
        public void A_channel_copied_and_pasted_beside_itself_gets_a_name_of_its_own()
        {
            Click(mRpm, App.Properties.Resources.strMenuCopy);
            // Pasted on the container, so the copy lands beside the original channel.
            Click(mCanIn, App.Properties.Resources.strMenuPaste);

            var names = mCanIn.getDirectBoxElementList<ChannelCan>().Select(c => c.Name).ToList();
            Assert.Equal(2, names.Count);
            Assert.Contains("RPM", names);
            // Two distinct names: the copy does not keep "RPM".
            Assert.Equal(2, names.Distinct().Count());
            CmdStack.undo();
            Assert.Same(mRpm, mCanIn.getDirectBoxElementList<ChannelCan>().Single());
        }
    }
}
