using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace GardeVik 
{
    public class MathSourceHint : Hints
    {
        /// <summary>
        /// Adds hint.
        /// </summary>
        public new void Add(Hint hint)
        {
            base.Add(hint);

            // Layout has to run after the base Add, once the hint has a host panel.
            DoLayout(hint);
        }

        /// <summary>
        /// Moves the hint to the top of the text box.
        /// </summary>
        private void DoLayout(Hint hint)
        {
            hint.HostPanel.Top = 0;
            // Shifts the hint one pixel right of its current spot.
            hint.HostPanel.Left += 1;
        }

        public MathSourceHint(FastColoredTextBox tb)
            : base(tb)
        {
        }
    }
}
