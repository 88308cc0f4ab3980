using System;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// The data page of the <see cref="DetailView"/> while no characteristic is selected.
    /// </summary>
    public sealed class NoValue : UserControl, ICharacteristicViewer
    {
        public NoValue()
        {
            Controls.Add(new Label { Text = "No characteristic selected.", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }

        /// <summary>
        /// Never raised; handlers are dropped, since this page holds no values.
        /// </summary>
        public event EventHandler<CompareRequiredEventArgs> CompareRequired { add { } remove { } }

        /// <summary>
        /// These properties are only kept so the page can stand in for any viewer; none of them
        /// changes the label.
        /// </summary>
        public int DataSetIndex { get; set; }

        public Characteristic Characteristic { get; set; }

        public bool ReadOnly { get; set; }

        public CopyModes CopyMode { get; set; }

        public bool FormattedValue { get; set; }

        public int FormattedValueDecimalPlaces { get; set; }
    }
}
