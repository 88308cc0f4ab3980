namespace System.Windows.Forms
{
    /// <summary>
    /// Text box column for numbers: its cells hold doubles, parsed from what is typed (the grid
    /// reports text that is no number through its DataError event) and shown right-aligned.
    /// </summary>
    public class DataGridViewNumericBoxColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewNumericBoxColumn()
        {
            ValueType = typeof(double);
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }
    }
}
