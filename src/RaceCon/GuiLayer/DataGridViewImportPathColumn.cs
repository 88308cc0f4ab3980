/*
 * Grid column whose cells are DataGridViewImportPathCell: the constructor sets the template again
 * through the checked setter, which accepts null or a cell whose runtime type is assignable from
 * DataGridViewImportPathCell and throws InvalidCastException for anything else.
 */
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed class DataGridViewImportPathColumn : DataGridViewColumn
    {
        public DataGridViewImportPathColumn() : base(new DataGridViewImportPathCell())
        {
            CellTemplate = new DataGridViewImportPathCell();
        }

        public sealed override DataGridViewCell CellTemplate
        {
            get => base.CellTemplate;
            set
            {
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewImportPathCell)))
                    throw new InvalidCastException("Must be a DataGridViewImportPathCell");
                base.CellTemplate = value;
            }
        }
    }
}
