// Stand-in for Microsoft.Office.Interop.Excel (Excel's object model), with the members the add-in (028) calls,
// its cells held in memory: an Application with its active workbook, the workbook's worksheets, a worksheet's
// UsedRange and Range["A1:D1"], and a Range's Value2 and Clear(). Value2 reads as Excel gives it: one cell's
// value, or for more cells a 1-based 2-D array; written, a 2-D array fills the range from its first cell, one
// value fills every cell, text that reads as a number is kept as the number (a double) and a leading apostrophe
// keeps the rest as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbook ActiveWorkbook { get; set; }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> mSheets = new List<Worksheet>();

        /// <summary>Adds a new worksheet, named as Excel names it ("Sheet" and its number).</summary>
        public object Add()
        {
            var sheet = new Worksheet { Name = "Sheet" + (mSheets.Count + 1) };
            mSheets.Add(sheet);
            return sheet;
        }

        public IEnumerator GetEnumerator() => mSheets.GetEnumerator();
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), object> Cells = new Dictionary<(int Row, int Column), object>();

        public string Name { get; set; }

        /// <summary>The range from the first to the last used row and column; A1 on an empty sheet.</summary>
        public Range UsedRange => Cells.Count == 0
            ? new Range(this, 1, 1, 1, 1)
            : new Range(this, Cells.Keys.Min(c => c.Row), Cells.Keys.Min(c => c.Column), Cells.Keys.Max(c => c.Row), Cells.Keys.Max(c => c.Column));

        /// <summary>Range["A1"] or Range["A1:D1"].</summary>
        public RangeByAddress Range => new RangeByAddress(this);
    }

    public class RangeByAddress
    {
        private readonly Worksheet mSheet;

        internal RangeByAddress(Worksheet sheet)
        {
            mSheet = sheet;
        }

        public Range this[string address]
        {
            get
            {
                var corners = address.Split(':').Select(Cell).ToList();
                var first = corners.First();
                var last = corners.Last();
                return new Range(mSheet, Math.Min(first.Row, last.Row), Math.Min(first.Column, last.Column), Math.Max(first.Row, last.Row), Math.Max(first.Column, last.Column));
            }
        }

        /// <summary>"D12" as (12, 4).</summary>
        private static (int Row, int Column) Cell(string address)
        {
            int column = 0, i = 0;
            for (; i < address.Length && char.IsLetter(address[i]); i++)
                column = column * 26 + char.ToUpperInvariant(address[i]) - 'A' + 1;
            return (int.Parse(address.Substring(i), CultureInfo.InvariantCulture), column);
        }
    }

    public class Range
    {
        private readonly Worksheet mSheet;
        private readonly int mTop, mLeft, mBottom, mRight;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right)
        {
            mSheet = sheet;
            mTop = top;
            mLeft = left;
            mBottom = bottom;
            mRight = right;
        }

        public dynamic Value2
        {
            get
            {
                if (mTop == mBottom && mLeft == mRight) return Get(mTop, mLeft);
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { mBottom - mTop + 1, mRight - mLeft + 1 }, new[] { 1, 1 });
                for (int row = mTop; row <= mBottom; row++)
                    for (int column = mLeft; column <= mRight; column++)
                        values[row - mTop + 1, column - mLeft + 1] = Get(row, column);
                return values;
            }
            set
            {
                object given = value;
                var values = given as Array;
                for (int row = mTop; row <= mBottom; row++)
                    for (int column = mLeft; column <= mRight; column++)
                    {
                        int r = row - mTop, c = column - mLeft;
                        if (values == null || values.Rank != 2)
                            Set(row, column, given);
                        else if (r < values.GetLength(0) && c < values.GetLength(1))
                            Set(row, column, values.GetValue(r + values.GetLowerBound(0), c + values.GetLowerBound(1)));
                    }
            }
        }

        public void Clear()
        {
            foreach (var cell in mSheet.Cells.Keys.Where(c => c.Row >= mTop && c.Row <= mBottom && c.Column >= mLeft && c.Column <= mRight).ToList())
                mSheet.Cells.Remove(cell);
        }

        private object Get(int row, int column) => mSheet.Cells.TryGetValue((row, column), out var value) ? value : null;

        private void Set(int row, int column, object value)
        {
            if (value is string text)
            {
                if (text.StartsWith("'")) value = text.Substring(1);
                else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) value = number;
            }
            if (value == null || value as string == "") mSheet.Cells.Remove((row, column));
            else mSheet.Cells[(row, column)] = value;
        }
    }
}
