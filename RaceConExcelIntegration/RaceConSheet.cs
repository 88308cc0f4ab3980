using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;

namespace RaceCon.ExcelIntegration
{
    /// <summary>
    /// The add-in's worksheets: each command works on a sheet of its own name in the active workbook,
    /// with its status in A1 and the error of a failed command in A2, the rows above the header.
    /// </summary>
    public static class RaceConSheet
    {
        /// <summary>
        /// Finds the sheet by name or adds it; null when no workbook is open.
        /// </summary>
        public static Worksheet InitializeSheet(Application app, string name)
        {
            var workbook = app.ActiveWorkbook;
            if (workbook == null) return null;
            var sheet = workbook.Worksheets.Cast<Worksheet>().FirstOrDefault(s => s.Name == name);
            if (sheet == null)
            {
                sheet = (Worksheet)workbook.Worksheets.Add();
                sheet.Name = name;
            }
            return sheet;
        }

        public static void SetStatus(Worksheet sheet, string text, Exception exception = null)
        {
            sheet.Range["A1"].Value2 = text;
            sheet.Range["A2"].Value2 = exception?.Message;
        }
    }
}
