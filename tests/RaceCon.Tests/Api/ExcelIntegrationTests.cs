/*
 * Runs the add-in's Characteristics commands against an Excel Application object published through
 * ExcelDnaUtil.Application and checks the sheet they leave. In the first test, the main window is
 * started with a logger holding two characteristics and the API switched on. Get fills the
 * Characteristics sheet, and a cell edited there is written back with Set. The second test has no
 * API and checks that a failed Get leaves a row already on the sheet. Both commands finish
 * asynchronously, so Run pumps messages until the status in A1 settles.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ExcelDna.Integration;
using Microsoft.Office.Interop.Excel;
using RaceCon.Common;
using RaceCon.ExcelIntegration;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.ProjectTree;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.Api
{
    /// <summary>
    /// The Excel add-in (028) in a stand-in Excel, against RaceCon's API as the main window starts it with
    /// the API right: Get lists the open project's characteristics on the add-in's sheet, Set writes a value
    /// edited there into the project.
    /// </summary>
    [Collection("User settings")]
    public class ExcelIntegrationTests
    {
        [Fact]
        public void GetListsTheProjectsCharacteristicsAndSetWritesAnEditedOneBack()
        {
            Form view = MainWindowTests.StartMainWindow();
            bool enabled = RcSettings.Default.EnableAPI;
            var excel = new Microsoft.Office.Interop.Excel.Application { ActiveWorkbook = new Workbook() };
            ExcelDnaUtil.Application = excel;
            try
            {
                // AddLoggerWithBus returns the bus; its parent is the logger device that receives
                // the characteristics.
                Device logger = CanImportExportTests.AddLoggerWithBus(view, ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getDirectBoxElement<Vehicle>()).getParent<Device>();
                var boost = new CharacteristicECUUser { Name = "Boost" };
                var gear = new CharacteristicECUUser { Name = "Gear" };
                logger.AddBoxElement(boost);
                logger.AddBoxElement(gear);
                // Starts the API as the main window's idle pass does, with the API right granted.
                ApiControllerTests.StartApi(view);

                Characteristics.GetCharacteristics(true);
                Worksheet sheet = excel.ActiveWorkbook.Worksheets.Cast<Worksheet>().Single(s => s.Name == "Characteristics");
                object[,] cells = Run(sheet, "Characteristics loaded successfully");
                // The characteristics start at row 4 in the order added, with the device name in
                // column A and the characteristic name in column B.
                Assert.Equal(new[] { "Logger/Boost", "Logger/Gear" }, new[] { 4, 5 }.Select(row => cells[row, 1] + "/" + cells[row, 2]));

                object boostValue = boost.ValueWP.getValues();
                // D5 is the value cell of Gear's row; the text "7" is stored as the number 7.
                sheet.Range["D5"].Value2 = "7";
                Characteristics.SetCharacteristics();
                Run(sheet, "Characteristics written successfully");
                Assert.Equal(7d, gear.ValueWP.getValues());
                // Boost, on row 4, keeps its value.
                Assert.Equal(boostValue, boost.ValueWP.getValues());
            }
            finally
            {
                // Cleared so that no later test reaches this workbook through the shared static.
                ExcelDnaUtil.Application = null;
                RcSettings.Default.EnableAPI = enabled;
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void AGetOfTheListedCharacteristicsThatFailsKeepsThemOnTheSheet()
        {
            // No main window, so RaceCon's API is off and loading fails; the command still runs on this thread's messages.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            var excel = new Microsoft.Office.Interop.Excel.Application { ActiveWorkbook = new Workbook() };
            ExcelDnaUtil.Application = excel;
            try
            {
                // Prepares the sheet as the add-in does, then writes a row 4 entry like one a
                // previous Get would list.
                Worksheet sheet = RaceConSheet.InitializeSheet(excel, "Characteristics");
                sheet.Range["A4:B4"].Value2 = new object[,] { { "Logger", "Boost" } };

                Characteristics.GetCharacteristics(false);
                object[,] cells = Run(sheet, "Error occurred while loading characteristics");
                // The used range still ends at row 4, so no row was added or removed.
                Assert.Equal(4, cells.GetLength(0));
                Assert.Equal("Logger/Boost", cells[4, 1] + "/" + cells[4, 2]);
            }
            finally
            {
                ExcelDnaUtil.Application = null;
            }
        }

        /// <summary>The add-in's command runs on the window's messages until its status (A1) is no longer "...".</summary>
        private static object[,] Run(Worksheet sheet, string status)
        {
            var until = DateTime.Now.AddSeconds(20);
            // Stops when A1 no longer ends with "..." or after 20 seconds; the status is checked
            // in either case.
            while (((object)sheet.Range["A1"].Value2).ToString().EndsWith("...") && DateTime.Now < until)
                System.Windows.Forms.Application.DoEvents();
            // A1 holds the status, so the used range starts at A1 and the 1-based array indices
            // equal sheet rows and columns.
            object[,] cells = sheet.UsedRange.Value2;
            // The expected text is matched against A1 and A2 joined by a space, so it may run over
            // both cells.
            Assert.StartsWith(status, cells[1, 1] + " " + cells[2, 1]);
            return cells;
        }
    }
}
