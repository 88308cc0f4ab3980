/*
 * Orders XCP channels for a grid view by whichever column was last selected, and keeps that
 * column's header glyph in step with the order. SetSortIndex picks the column and flips the
 * direction when the same column is chosen again. Compare reads mSortIndex and mIsDescending on
 * every call, so SetSortIndex must run before a sort for the new column or direction to apply.
 * Ties on any column other than index 0 fall back to SortByElement, and descending order comes
 * from inverting the sign of the finished result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Channel comparer used during sorting
    /// </summary>
    public sealed class XCPChannelComparer : IComparer<ChannelXCP>
    {
        /// <summary>
        /// Grid whose column headers carry the sort glyph; it is indexed by mSortIndex, so it needs
        /// a column at every index ever passed to SetSortIndex.
        /// </summary>
        private readonly DataGridView mDGV;
        /// <summary>
        /// Starts at 0, so the first column is the initial sort key.
        /// </summary>
        private int mSortIndex;
        private bool mIsDescending;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dgv">DataGridView</param>
        public XCPChannelComparer(DataGridView dgv)
        {
            mDGV = dgv;
            // mSortIndex is still its default 0 and mIsDescending is false, so the first column is
            // marked ascending to match the initial sort state.
            mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
        }

        /// <summary>
        /// Used for comparing of ChannelXCP objects
        /// </summary>
        /// <param name="x">ChannelXCP</param>
        /// <param name="y">ChannelXCP</param>
        /// <returns>x-y</returns>
        public int Compare(ChannelXCP x, ChannelXCP y)
        {
            // The identity check also returns 0 when both are null; past it, a null channel sorts
            // before any non-null one.
            if (ReferenceEquals(x, y)) return 0;
            if (y == null) return 1;
            if (x == null) return -1;

            var comparisonBase = 0;

            // An index matching no case leaves comparisonBase at 0, so the order then rests only
            // on the tie-break below.
            switch (mSortIndex)
            {
                case (int)VarColumnsXCP.VARIABLE_NAME:
                    comparisonBase = x.SortByElement(y);
                    break;
                case (int)VarColumnsXCP.WORD_LENGTH:
                    var xLength = x.getDataWidthInBytes();
                    var yLength = y.getDataWidthInBytes();
                    // Three-way comparison that yields only -1, 0 or 1 rather than a difference.
                    comparisonBase = (xLength < yLength) ? -1 : ((xLength > yLength) ? 1 : 0);
                    break;
                case (int)VarColumnsXCP.RASTER:
                    var xRate = x.Rate;
                    var yRate = y.Rate;
                    comparisonBase = (xRate < yRate) ? -1 : ((xRate > yRate) ? 1 : 0);
                    break;
                case (int)VarColumnsXCP.TIMEOUT:
                    // Ordinal comparison orders by character code and is case-sensitive, so "B"
                    // sorts before "a".
                    comparisonBase = string.Compare(x.TimeoutStr, y.TimeoutStr, StringComparison.Ordinal);
                    break;
                case (int)VarColumnsXCP.DEFAULT_VALUE:
                    // Data types not listed below leave their value at 0, so such channels all tie
                    // on this column.
                    UInt64 xValue = 0;
                    UInt64 yValue = 0;

                    var channelDataType1 = x.DataType;
                    // Signed and float types share the cast of the unsigned type of the same
                    // width, so default values are compared as unsigned numbers of that width, not
                    // by sign.
                    switch(channelDataType1)
                    {
                        case RaceCon.A2L.DataTypes.SBYTE:
                            xValue = (byte)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.BYTE:
                            xValue = (byte)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.SWORD:
                            xValue = (UInt16)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.WORD:
                            xValue = (UInt16)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.SLONG:
                            xValue = (UInt32)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.LONG:
                            xValue = (UInt32)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.FLOAT32:
                            xValue = (UInt32)x.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.FLOAT64:
                            xValue = (UInt64)x.DefaultValue;
                            break;
                    }

                    // y goes through the same mapping as x so that both values are widened the
                    // same way before comparing.
                    var channelDataType2 = y.DataType;
                    switch (channelDataType2)
                    {
                        case RaceCon.A2L.DataTypes.SBYTE:
                            yValue = (byte)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.BYTE:
                            yValue = (byte)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.SWORD:
                            yValue = (UInt16)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.WORD:
                            yValue = (UInt16)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.SLONG:
                            yValue = (UInt32)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.LONG:
                            yValue = (UInt32)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.FLOAT32:
                            yValue = (UInt32)y.DefaultValue;
                            break;
                        case RaceCon.A2L.DataTypes.FLOAT64:
                            yValue = (UInt64)y.DefaultValue;
                            break;
                    }

                    // Comparison is unsigned over UInt64, using the values built above.
                    comparisonBase = (xValue < yValue) ? -1 : ((xValue > yValue) ? 1 : 0);
                    break;
                case (int)VarColumnsXCP.DESCRIPTION:
                    comparisonBase = string.Compare(x.Description, y.Description, StringComparison.Ordinal);
                    break;
            }

            // Equal keys on any column but index 0 are broken by SortByElement, giving a stable
            // order within groups of equal values.
            if (mSortIndex > 0 && comparisonBase == 0)
            {
                comparisonBase = x.SortByElement(y);
            }

            if (mIsDescending)
            {
                // Flips the sign and normalizes it, so -5 becomes 1, 3 becomes -1 and 0 stays 0.
                comparisonBase = (comparisonBase < 0) ? 1 : ((comparisonBase > 0) ? -1 : 0);
            }

            return comparisonBase;
        }

        /// <summary>
        /// Set sort index
        /// </summary>
        /// <param name="sortIndex">Sort index</param>
        public void SetSortIndex(int sortIndex)
        {
            // Choosing the current column again toggles the direction instead of resetting it.
            if (mSortIndex == sortIndex)
            {
                // Column is already clicked, change sort mode (ASC => DESC => ASC)
                mIsDescending = !mIsDescending;

                // Corresponding column header gets glyph to indicate the sort
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection =
                    mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                // New column is clicked, Ascending mode is applied

                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                // The old column's glyph is cleared before mSortIndex moves, because its index is
                // lost afterwards; a new column always starts ascending.
                mIsDescending = false;
                mSortIndex = sortIndex;

                // Corresponding column header gets glyph to indicate ASC 
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }
    }
}
