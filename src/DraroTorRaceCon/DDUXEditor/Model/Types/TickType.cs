/*
 * Holds axis tick settings that never change after construction: two bound strings, a tick
 * DataTable and a TickMarkMode. The set methods build a new instance through the public
 * constructor and pass the other values by reference. Clone goes through the private copy
 * constructor, which copies the table and the mark mode. Equals checks the bounds and the mode
 * first, then the table rows. CompareTo orders by the bounds and the mode only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DraroTorRaceCon.DDUXEditor.DLL.Views;

namespace DraroTorRaceCon.DDUXEditor.Model.Types
{
    /// <summary>
    /// Axis tick setup: textual min and max, a tick table and a mark mode. Changes produce new
    /// instances.
    /// </summary>
    public class TickType : IEquatable<TickType>, IComparable, IComparable<TickType>
    {
        /// <summary>
        /// Built by the private parameterless constructor, so all four properties are null. Equals
        /// treats its null table as unequal to any non-null table.
        /// </summary>
        public static readonly TickType Empty = new TickType();
        private TickType(TickType tickType) {
            Min = tickType.Min;
            Max = tickType.Max;
            // The copy owns its own tick table and mark mode, so edits on the clone don't reach
            // the source.
            Tics = tickType.Tics?.Copy();
            TickMarkMode = tickType.TickMarkMode?.Clone();
        }

        private TickType() { }

        /// <summary>
        /// The table and the mark mode are stored by reference. Later edits the caller makes to the
        /// DataTable show through this instance.
        /// </summary>
        public TickType(string min, string max, DataTable tics,  TickMarkMode tickMarkMode)
        {
            Min = min;
            Max = max;
            Tics = tics;
            TickMarkMode = tickMarkMode;
        }
        
        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (!(obj is TickType))
            {
                throw new ArgumentException("Object must be of type TickType");
            }

            return CompareTo((TickType)obj);
        }

        /// <inheritdoc />
        public int CompareTo(TickType other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            // The bounds compare as ordinal text, not as numbers. For example, "10" sorts before
            // "9" because '1' comes before '9'. A null string sorts before any non-null one.
            var result = string.Compare(Min, other.Min, StringComparison.Ordinal);
            if (result != 0)
            {
                return result;
            }

            result = string.Compare(Max, other.Max, StringComparison.Ordinal);
            if (result != 0)
            {
                return result;
            }

            // The tick table plays no part in ordering. Two instances that differ only in their
            // tables compare as 0, while Equals returns false for them.
            return Comparer<TickMarkMode>.Default.Compare(TickMarkMode, other.TickMarkMode);
        }

        /// <inheritdoc />
        public bool Equals(TickType other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static Equals handles a null mark mode on either side before it calls the mode's
            // own Equals.
            if (!string.Equals(Min, other.Min) || !string.Equals(Max, other.Max) || !Equals(TickMarkMode, other.TickMarkMode))
            {
                return false;
            }

            var otherDataTable = other.Tics;
            var dataTable = Tics;
            // This also covers the case where both tables are null, which counts as equal.
            if (ReferenceEquals(dataTable, otherDataTable))
            {
                return true;
            }

            // A null table on one side only, or a different row count, settles the result without
            // reading any cells.
            if (dataTable == null || otherDataTable == null || dataTable.Rows.Count != otherDataTable.Rows.Count)
            {
                return false;
            }

            // Rows are compared by position and cell values, so the same rows in a different order
            // are unequal.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                var row = dataTable.Rows[i].ItemArray;
                var otherRow = otherDataTable.Rows[i].ItemArray;
                
                // Each cell is compared with its default equality. A row with more or fewer
                // columns fails here, because the sequences differ in length.
                if (!row.SequenceEqual(otherRow))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type is never equal to
            // a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((TickType)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked block lets the multiply-by-397 steps overflow and wrap instead of
                // throwing.
                var hashCode = (Min != null ? Min.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Max != null ? Max.GetHashCode() : 0);
                // Hash uses the table's row count, so equal tables held in different DataTable
                // objects hash alike.
                hashCode = (hashCode * 397) ^ (Tics != null ? Tics.Rows.Count : 0);
                hashCode = (hashCode * 397) ^ (TickMarkMode != null ? TickMarkMode.GetHashCode() : 0);
                return hashCode;
            }
        }

        public string Min { get; }
        public string Max { get; }
        public DataTable Tics { get; }
        public TickMarkMode TickMarkMode { get; }

        /// <summary>
        /// The result has its own table copy and mark mode clone but shares the bound strings.
        /// </summary>
        public TickType Clone() => new TickType(this);

        /// <summary>
        /// The tick table is shared with the new instance, not copied.
        /// </summary>
        public TickType SetTickMarkMode(TickMarkMode tickMarkMode)
            => new TickType(Min, Max, Tics, tickMarkMode);

        /// <summary>
        /// The mark mode stays shared with this instance, and the given table is stored without a
        /// copy.
        /// </summary>
        public TickType SetTics(DataTable tics)
            => new TickType(Min, Max, tics, TickMarkMode);
    }
}
