namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using FastColoredTextBoxNS;

    using RaceCon.Common;

    /// <summary>
    /// Formula editor of the math and conditional function dialogs: the formula with its
    /// functions, constants and channel references highlighted, and beside it the channels and
    /// constants the formula may use (a double click inserts one). checkFormula validates the
    /// formula as the math module compiles it.
    /// </summary>
    public sealed class MathExpressionCtrl : UserControl
    {
        private static readonly TextStyle FunctionStyle = new TextStyle(Brushes.Blue, null, FontStyle.Bold);
        private static readonly TextStyle ConstantStyle = new TextStyle(Brushes.DarkMagenta, null, FontStyle.Regular);
        /// <summary>
        /// A channel reference looks like "#Engine#oil_temp[2]": any text without '#' or line
        /// breaks between two '#', then an identifier that may contain brackets.
        /// </summary>
        private const string ChannelReferencePattern = @"#[^#\r\n]*#[A-Za-z_][A-Za-z0-9_\[\]]*";

        private readonly GardeVik.ColoredTextBox txtFormula = new GardeVik.ColoredTextBox { Dock = DockStyle.Fill };
        private readonly ListBox lstChannels = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        /// <summary>
        /// One empty formula at index 0 lets checkFormula run before initialize.
        /// </summary>
        private string[] mFormulas = { string.Empty };
        private int mFormulaIndex;
        private List<string> mVehicleSourceChannelNames = new List<string>();
        private IEnumerable<MathSourceChannelModel> mChannels = new List<MathSourceChannelModel>();
        private bool mAllowEnhFunc;

        public MathExpressionCtrl()
        {
            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 400 };
            split.Panel1.Controls.Add(txtFormula);
            split.Panel2.Controls.Add(lstChannels);
            Controls.Add(split);
            lstChannels.DoubleClick += (s, e) =>
            {
                // Replaces the current selection, or inserts at the caret when nothing is
                // selected.
                if (lstChannels.SelectedItem is string reference)
                    txtFormula.SelectedText = reference;
            };
        }

        public string OwnerName { get; set; }

        public string Formula => txtFormula.Text;

        /// <summary>The formula with references inside the owner's device written as hashtags, set by checkFormula when that differs.</summary>
        public string UpgradedFormula { get; private set; }

        /// <summary>The formula uses enhanced functions (set by checkFormula).</summary>
        public bool ContainsEnhFunc { get; private set; }

        /// <summary>
        /// formulaIndex must be a valid index into formulas. Only that entry is edited; the others
        /// are kept and passed along when the formula is checked.
        /// </summary>
        public void initialize(string[] formulas, int formulaIndex, string ownerName, IConstantsStorage constants,
            IEnumerable<MathSourceChannelModel> channelList, List<string> vehicleSourceChannelNames, object mathSourceContainer, bool allowEnhFunc)
        {
            mFormulas = formulas;
            mFormulaIndex = formulaIndex;
            OwnerName = ownerName;
            mChannels = channelList ?? new List<MathSourceChannelModel>();
            mVehicleSourceChannelNames = vehicleSourceChannelNames ?? new List<string>();
            mAllowEnhFunc = allowEnhFunc;
            txtFormula.Text = formulas[formulaIndex] ?? string.Empty;
            lstChannels.Items.Clear();
            lstChannels.Items.AddRange(mChannels.Select(c => (object)string.Format(MathSourceModule.HashtagPatternFormat, c.ParentDeviceName, c.Name)).ToArray());
            if (constants != null)
                lstChannels.Items.AddRange(constants.Select(c => (object)c.Name).ToArray());
            // Each call adds one more TextChanged handler to txtFormula.
            setSyntaxHighlighter(txtFormula, constants, mChannels);
        }

        /// <summary>Checks the formula; shows why it fails and returns false then.</summary>
        public bool checkFormula(IEnumerable<MathSourceChannelModel> channels, IConstantsStorage constants)
        {
            // Works on a copy, so the caller's array keeps its old text until the caller takes
            // Formula.
            var formulas = (string[])mFormulas.Clone();
            formulas[mFormulaIndex] = Formula;
            if (!MathSourceModule.checkMathFormula(OwnerName, formulas, mVehicleSourceChannelNames, channels, mFormulaIndex, mAllowEnhFunc,
                    out var containsEnhFunc, out var errMsg, constants))
            {
                // On failure, ContainsEnhFunc and UpgradedFormula keep their earlier values.
                MessageBox.Show(this, errMsg, OwnerName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            ContainsEnhFunc = containsEnhFunc;
            var upgraded = MathSourceModule.UpgradeFormula(OwnerName, formulas, mVehicleSourceChannelNames, channels, mFormulaIndex, mAllowEnhFunc, out _, constants);
            // Null means the formula needs no upgrade.
            UpgradedFormula = upgraded != Formula ? upgraded : null;
            return true;
        }

        /// <summary>Highlights functions, the given constants and channel references in tbx while it is edited.</summary>
        public static void setSyntaxHighlighter(GardeVik.ColoredTextBox tbx, IReadOnlyConstantItemCollection constants, IEnumerable<MathSourceChannelModel> channels)
        {
            var channelList = channels?.ToList() ?? new List<MathSourceChannelModel>();
            var channelStyle = new MathSourceTextStyle(channelList.Select(c => c.ParentDeviceName).Distinct().ToList(), channelList);
            // Names are escaped so that regex characters in them match literally.
            var constantNames = constants?.Select(c => System.Text.RegularExpressions.Regex.Escape(c.Name)).ToList() ?? new List<string>();
            // With no constants there is no pattern, because "\b()\b" would match the empty string
            // at every word boundary.
            var constantPattern = constantNames.Count > 0 ? @"\b(" + string.Join("|", constantNames) + @")\b" : null;

            void Highlight()
            {
                var range = tbx.Range;
                // The whole text is cleared and styled again, so styles on edited or removed text
                // do not linger.
                range.ClearStyle(FunctionStyle, ConstantStyle, channelStyle);
                range.SetStyle(channelStyle, ChannelReferencePattern);
                // Function names match regardless of case.
                range.SetStyle(FunctionStyle, "(?i)" + MathSourceModule.regExMathFunc);
                if (constantPattern != null)
                    range.SetStyle(ConstantStyle, constantPattern);
            }

            tbx.TextChanged += (s, e) => Highlight();
            // The current text is highlighted at once, without waiting for the first edit.
            Highlight();
        }
    }
}
