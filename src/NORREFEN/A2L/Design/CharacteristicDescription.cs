using System;
using System.Globalization;
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// The description page of the <see cref="DetailView"/> for values and maps: the characteristic's
    /// description, type, limits, address and annotation.
    /// </summary>
    public abstract class CharacteristicDescription : DescriptionControl, ICharacteristicViewer
    {
        private readonly TextBox mText = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, BorderStyle = BorderStyle.None };

        protected CharacteristicDescription()
        {
            Controls.Add(mText);
        }

        /// <summary>
        /// Handlers are dropped and the event is never raised, because this page shows no values
        /// that could be edited.
        /// </summary>
        public event EventHandler<CompareRequiredEventArgs> CompareRequired { add { } remove { } }

        public int DataSetIndex { get; set; }

        public Characteristic Characteristic { get; set; }

        public bool ReadOnly { get; set; }

        public CopyModes CopyMode { get; set; }

        public bool FormattedValue { get; set; }

        public int FormattedValueDecimalPlaces { get; set; }

        public override void Refresh()
        {
            // Without a characteristic the text is emptied, so the previous characteristic's
            // description never stays on screen.
            mText.Text = Characteristic == null ? string.Empty : Describe(Characteristic);
            base.Refresh();
        }

        private static string Describe(Characteristic c)
        {
            // For data-invisible characteristics only the name is shown; description, limits,
            // address and annotation are withheld.
            if (c.Visibility == VisibilityState.DataInvisible)
            {
                return c.Name + Environment.NewLine + "The values of this characteristic are not visible.";
            }
            double lower = 0d, upper = 0d;
            // Without hard limits the soft limits are shown as hard limits too, so both lines show
            // the same range. The grid in Value falls back the same way.
            if (!c.GetHardLimits(true, ref lower, ref upper))
            {
                lower = c.LowerLimit;
                upper = c.UpperLimit;
            }
            string nl = Environment.NewLine;
            return c.Name + nl + c.Description + nl + nl
                + "Type: " + Globals.GetEnumDescription(c.CharacteristicType) + nl
                + "Conversion: " + c.Conversion + nl
                + "Soft limits: " + c.LowerLimit.ToString(CultureInfo.CurrentCulture) + "..." + c.UpperLimit.ToString(CultureInfo.CurrentCulture) + nl
                + "Hard limits: " + lower.ToString(CultureInfo.CurrentCulture) + "..." + upper.ToString(CultureInfo.CurrentCulture) + nl
                + "Address: 0x" + c.Address.ToString("X", CultureInfo.InvariantCulture) + nl + nl
                + Globals.GetAnnotation(c);
        }
    }

    /// <summary>The description page for single values and value blocks.</summary>
    public sealed class ValueDescription : CharacteristicDescription
    {
    }

    /// <summary>The description page for maps.</summary>
    public sealed class MapDescription : CharacteristicDescription
    {
    }
}
