/*
 * Defines two grid columns whose cell templates are fixed: one uses DataGridViewBooleanCell for
 * true/false values and the other uses DataGridViewChannelCell for channel choices. Each
 * constructor passes a template to the base class. It then assigns a fresh template through the
 * guarded CellTemplate setter. The setter throws InvalidCastException for any non-null cell whose
 * type fails the check.
 */
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public class BooleanTextBoxColumn : DataGridViewColumn
    {
        public BooleanTextBoxColumn()
            :
            base(new DataGridViewBooleanCell())
        {
            CellTemplate = new DataGridViewBooleanCell();
        }

        public sealed override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate;}
            set 
            {
                // A null template passes without a check. Any other cell must pass the
                // IsAssignableFrom test against the expected cell type, or the setter throws.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewBooleanCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewBooleanCell");
                }
                base.CellTemplate = value;
            }
        }
    }

    public class ChannelComboBoxColumn : DataGridViewColumn
    {
        public ChannelComboBoxColumn()
            :
            base(new DataGridViewChannelCell())
        {
            CellTemplate = new DataGridViewChannelCell();
        }

        public sealed override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewChannelCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewChannelCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
