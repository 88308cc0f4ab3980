/*
 * Holds one column filter: the operator, the text to compare and a whole-word flag, which
 * FilteredTextBoxColumn.isFiltered reads from a column's Tag. ToString gives, for example, Filter
 * <operator description> 'abc'.
 */
namespace GardeVik
{
    public sealed class FilterType
    {
        public FilterOperators FilterOperator;
        public string FilterValue;
        public bool IsWordFilter;

        public FilterType()
        {
        }
        /// <summary>
        /// FilterOperator keeps the enum's default value here.
        /// </summary>
        public FilterType(string filterValue)
        {
            FilterValue = filterValue;
            IsWordFilter = false;
        }

        public override string ToString()
        {
            return "Filter " + RaceCon.GuiLayer.EnumDesc.GetDescription(FilterOperator) + " '" + FilterValue + "'";
        }
    }
}
