using System;
using System.Linq;
using System.Threading;
using ExcelDna.Integration;
using Microsoft.Office.Interop.Excel;
using RaceCon.ExcelIntegration;

namespace ExcelExample
{
    /// <summary>
    /// Does Excel's part for the add-in and no more: an Application with one workbook goes into
    /// ExcelDnaUtil.Application, the add-in's Get fills its sheet from RaceCon's API (localhost:30060), the
    /// first characteristic's value (D4) is edited to the argument (default 1), Set writes the sheet back, and
    /// the sheet is printed. Without a running API the sheet shows the add-in's error status.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var app = new Application { ActiveWorkbook = new Workbook() };
            ExcelDnaUtil.Application = app;

            Characteristics.GetCharacteristics(true);
            var sheet = app.ActiveWorkbook.Worksheets.Cast<Worksheet>().Single(s => s.Name == "Characteristics");
            Wait(sheet);
            sheet.Range["D4"].Value2 = args.FirstOrDefault() ?? "1";
            Characteristics.SetCharacteristics();
            Wait(sheet);

            object cells = sheet.UsedRange.Value2;
            if (cells is object[,] rows)
            {
                for (int row = 1; row <= rows.GetLength(0); row++)
                    Console.WriteLine(row + "\t" + string.Join("\t", Enumerable.Range(1, rows.GetLength(1)).Select(column => rows[row, column])));
            }
            else
            {
                Console.WriteLine("1\t" + cells);
            }
        }

        /// <summary>The add-in's commands run on until their status (A1) no longer reads "...ing characteristics...".</summary>
        private static void Wait(Worksheet sheet)
        {
            while (((object)sheet.Range["A1"].Value2)?.ToString().EndsWith("...") == true)
                Thread.Sleep(50);
        }
    }
}
