using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Core.DataPanel;

namespace RaceCon.GuiLayer.DataView
{
    /// <summary>
    /// Comparer for list items of the different data widgets
    /// </summary>
    public sealed class ElementComparer : IComparer<DataPanelModel>
    {
        /// <summary>
        /// Name of the property that holds the description
        /// </summary>
        internal const string DescriptionProperty = "Description";
        /// <summary>
        /// Only the text before the first of these characters takes part in the description sort.
        /// </summary>
        internal readonly char StringSplit = '\n';
        /// <summary>
        /// Temporary cache of sortable values for incoming objects, to prevent computing them all over and over again for the same object
        /// </summary>
        private readonly DataPanelModelSet _valueCache;
        private readonly DataGridView _dgv;
        private readonly IDataViewController _dataViewController;
        private int _sortIndex;
        private bool _isDescending;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementComparer"/> class.
        /// </summary>
        /// <param name="dgv">The DGV.</param>
        /// <param name="dataViewController"></param>
        public ElementComparer(DataGridView dgv, IDataViewController dataViewController)
        {
            // The cache maps each model to one sortable value, so it must be cleared whenever the
            // sort column or the data changes.
            _valueCache = new DataPanelModelSet();
            _dgv = dgv;
            _dataViewController = dataViewController;

            // Picks up a sort column already marked in the grid so that a newly created comparer
            // keeps the visible order and direction.
            DataGridViewColumn sortColumn = _dgv.Columns.Cast<DataGridViewColumn>().FirstOrDefault(x => x.HeaderCell.SortGlyphDirection!=SortOrder.None);
            if (sortColumn != null)
            {
                _sortIndex = sortColumn.Index;
                _isDescending = sortColumn.HeaderCell.SortGlyphDirection == SortOrder.Descending;
            }
            else
            {
                // With no marked column the index is still 0, so the first column is shown as
                // sorted ascending.
                _dgv.Columns[_sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Compares two elements
        /// </summary>
        /// <param name="x">first element</param>
        /// <param name="y">second element</param>
        /// <returns>
        /// meaning x is less than, equal to or greater than y
        /// </returns>
        public int Compare(DataPanelModel x, DataPanelModel y)
        {
            // Reference-equal items return 0 at once, which skips the controller lookups.
            if (x == y)
                return 0;

            int compare = 0;
            switch (_sortIndex)
            {
                case 0: //Sort by names

                    string xName = _dataViewController.GetName(x);
                    string yName = _dataViewController.GetName(y);
                    compare = _isDescending ? yName.CompareTo(xName) : xName.CompareTo(yName);

                    break;

                case 1: // sort by source

                    object xSource;
                    // Source names are cached per model because the source lookup runs on every
                    // comparison a sort makes.
                    if (!_valueCache.TryGetValue(x, out xSource))
                        _valueCache[x] = (xSource = _dataViewController.GetName(_dataViewController.GetSource(x)));

                    object ySource;
                    if (!_valueCache.TryGetValue(y, out ySource))
                        _valueCache[y] = (ySource = _dataViewController.GetName(_dataViewController.GetSource(y)));

                    // Both cached values must be of one IComparable type, otherwise CompareTo
                    // throws.
                    compare = _isDescending ? ((IComparable)ySource).CompareTo(xSource) : ((IComparable)xSource).CompareTo(ySource);
                    break;
                case 2: // sort by description

                    // For example, "Oil temp\nsensor 2" sorts as "Oil temp".
                    string description = _dataViewController.GetPropertyString(x, DescriptionProperty);
                    string[] strings = description.Split(StringSplit);
                    string xFirstLine = strings.Length > 0 ? strings[0] : string.Empty;
                    description = _dataViewController.GetPropertyString(y, DescriptionProperty);
                    strings = description.Split(StringSplit);
                    string yFirstLine = strings.Length > 0 ? strings[0] : string.Empty;
                    compare = _isDescending ? yFirstLine.CompareTo(xFirstLine) : xFirstLine.CompareTo(yFirstLine);
                    break;

                default: // sort by custom attributes
                    
                    // Columns after the fixed three carry the property name in the header tag; an
                    // untagged column leaves compare at 0, so the name tie-break below decides.
                    string colTag = _dgv.Columns[_sortIndex].HeaderCell.Tag as string;
                    if (colTag != null)
                        compare = SortProperty(x, y, colTag);
                    break;
            }

            // Initial sorted values are equal, try to sort by channelname
            if (compare == 0)
            {
                // The names are compared in the same direction as the main key, so ties follow the
                // chosen direction too.
                string xName = _dataViewController.GetName(x);
                string yName = _dataViewController.GetName(y);
                compare = _isDescending ? yName.CompareTo(xName) : xName.CompareTo(yName);
            }
            return compare;
        }

        /// <summary>
        /// Set the sort index for comparison.
        /// </summary>
        /// <param name="sortIndex">index for sorting value</param>
        public void SetSortIndex(int sortIndex)
        {
            // Cached values belong to the old column, so they are dropped before the index
            // changes.
            ResetValueCache();

            // Clicking the current sort column again only flips the direction.
            if (_sortIndex == sortIndex)
            {
                _isDescending = !_isDescending;
                _dgv.Columns[_sortIndex].HeaderCell.SortGlyphDirection = _isDescending ? SortOrder.Descending : SortOrder.Ascending;
                return;
            }

            //Remove old header icon
            _dgv.Columns.Cast<DataGridViewColumn>().All(x => { x.HeaderCell.SortGlyphDirection = SortOrder.None; return true; });
            // This clamped value is overwritten on the next assignment, so the index used is
            // always the requested one.
            _sortIndex = Math.Min(_dgv.ColumnCount-1,sortIndex);
            _isDescending = false;
            _sortIndex = sortIndex;
            _dgv.Columns[_sortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
        }

        /// <summary>
        /// Sort the objects by a specific Property of a DependencyObject
        /// </summary>
        /// <param name="x">first DependencyObject</param>
        /// <param name="y">second DependencyObject</param>
        /// <param name="property">name of the property</param>
        /// <returns>meaning x is less than, equal to or greater than y</returns>
        private int SortProperty(DataPanelModel x, DataPanelModel y, string property)
        {
            object xPropertyValue;
            if (!_valueCache.TryGetValue(x, out xPropertyValue))
            {
                xPropertyValue = _dataViewController.GetPropertyObject(x, property);
                _valueCache[x] = xPropertyValue;
            }

            object yPropertyValue;
            if (!_valueCache.TryGetValue(y, out yPropertyValue))
            {
                yPropertyValue = _dataViewController.GetPropertyObject(y, property);
                _valueCache[y] = yPropertyValue;
            }
            // A value that is null or not comparable sorts after the other item, whatever the
            // direction; two such values are equal.
            if (xPropertyValue == null || !(xPropertyValue is IComparable))
                return (yPropertyValue == null || !(yPropertyValue is IComparable)) ? 0 : 1;
            // A null value, or one of a different type from x, sorts before x, so mixed columns
            // still give a result without throwing.
            if (yPropertyValue == null || yPropertyValue.GetType() != xPropertyValue.GetType())
                return -1;

            return _isDescending ? ((IComparable)yPropertyValue).CompareTo(xPropertyValue) :
                                   ((IComparable)xPropertyValue).CompareTo(yPropertyValue);
        }

        /// <summary>
        /// Value cache must be recreated if the underlying datagrid view data model changed.
        /// </summary>
        internal void ResetValueCache()
        {
            // Called from SetSortIndex and must also be called when the grid rows are replaced.
            _valueCache.Clear();
        }
    }
}
