/*
 * Column templated on DataGridViewLEDPatternCell; Orientation reads and writes that template,
 * reaching rows created afterward.
 */
using System;
using System.Windows.Forms;
namespace GardeVik {
	public class DataGridViewLEDPatternColumn:DataGridViewColumn {
		public DataGridViewLEDPatternColumn() : base(new DataGridViewLEDPatternCell()) {}

		public Orientation Orientation {
			get { return ((DataGridViewLEDPatternCell)CellTemplate).Orientation; }
			set { ((DataGridViewLEDPatternCell) CellTemplate).Orientation = value; }
		}

		public override DataGridViewCell CellTemplate {
			set {
				// Null passes; otherwise the runtime type must accept a
				// DataGridViewLEDPatternCell, so even a subclass is rejected.
				if ((value != null) && (!value.GetType().IsAssignableFrom(typeof (DataGridViewLEDPatternCell)))) {
					throw new InvalidCastException("Must be a DataGridViewLEDPatternCell");
				}
				base.CellTemplate = value;
			}
		}
	}
}
