/*
 * A text column whose header cells are FilteredHeaderCell and whose cells are FilteredTextBoxCell.
 * The header cell stores the active filter in Tag as a FilterType. isFiltered reports whether a
 * value fails that filter. A GetPreferredWidthNeeded subscriber can take over the preferred width.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace GardeVik
{
    public class FilteredTextBoxColumn : DataGridViewTextBoxColumn
    {
        private bool mFilterEnabled = true;

        public FilteredTextBoxColumn()
        {
            // Cells are created from this template, and the grid builds FilteredHeaderCell headers
            // from DefaultHeaderCellType.
            CellTemplate = new FilteredTextBoxCell();
            DefaultHeaderCellType = typeof(FilteredHeaderCell);
        }

        public FilteredTextBoxColumn(bool filtereEnabled) : this()
        {
            mFilterEnabled = filtereEnabled;
        }

        public delegate int GetPreferredSizeNeededEH(object sender, System.EventArgs args);

        public event GetPreferredSizeNeededEH GetPreferredWidthNeeded;

        public override int GetPreferredWidth(DataGridViewAutoSizeColumnMode autoSizeColumnMode, bool fixedHeight)
        {
            // When a handler is attached, its result replaces the computed width, ignoring both
            // arguments. With several handlers, the last one's return value is used.
            if (GetPreferredWidthNeeded != null)
            {
                return GetPreferredWidthNeeded(this, System.EventArgs.Empty);
            }
            return base.GetPreferredWidth(autoSizeColumnMode, fixedHeight);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [Description("Enables the filter in the header cell")]
        public bool FilterEnabled
        {
            get { return mFilterEnabled; }
            set { mFilterEnabled = value; }
        }

        public bool isFiltered(string checkValue)
        {
            // Returns true when the value fails the filter. If filtering is off or no FilterType
            // is stored, it returns false and nothing is hidden.
            var ft = Tag as FilterType;

            if (!mFilterEnabled || ft == null)
            {
                return false;
            }

            switch (ft.FilterOperator)
            {
                case FilterOperators.Equals:
                    // Equals hides every value that differs, using a case-sensitive ordinal
                    // comparison.
                    return checkValue != ft.FilterValue; // Equals

                case FilterOperators.NotEquals:
                    return checkValue == ft.FilterValue; //  Not Equals

                case FilterOperators.Contains:
                    // Without word mode, a value is hidden unless it contains the text, ignoring
                    // case. A null FilterValue hides nothing.
                    if (ft.IsWordFilter == false)
                    {
                        return ft.FilterValue != null && (checkValue.IndexOf(ft.FilterValue, System.StringComparison.OrdinalIgnoreCase) < 0);
                    }

                    // In word mode, a null FilterValue hides everything. Otherwise a value is kept
                    // only if the text appears as a whole word. Regex.Escape makes regex
                    // characters literal. Example: 'cat' keeps "the cat sat" but hides "category".
                    if (ft.FilterValue == null)
                    {
                        return true;
                    }

                    if (checkValue.IndexOf(ft.FilterValue, System.StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(checkValue, "\\b" + System.Text.RegularExpressions.Regex.Escape(ft.FilterValue) + "\\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            return false;
                        }
                    }
                    return true;

                case FilterOperators.NotContains:
                    // NotContains hides values that contain the text, ignoring case.
                    return ft.FilterValue != null && !(checkValue.IndexOf(ft.FilterValue, System.StringComparison.OrdinalIgnoreCase) < 0);

                case FilterOperators.StartsWith:
                    return ft.FilterValue != null && !checkValue.StartsWith(ft.FilterValue, System.StringComparison.OrdinalIgnoreCase);

                case FilterOperators.EndsWith:
                    return ft.FilterValue != null && !checkValue.EndsWith(ft.FilterValue, System.StringComparison.OrdinalIgnoreCase);

                // Any other operator hides nothing.
                default:
                    return false;
            }
        }
    }
}
