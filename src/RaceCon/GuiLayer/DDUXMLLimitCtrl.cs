/*
 * Edits the lower and upper limit settings of one display channel element: whether each limit is
 * used, its value, its reset hysteresis, its border style and, through two DDUXMLColorCtrl
 * children, its colours. initializeCtrl must run first: it stores the live element and a clone,
 * fills the fields, and only then attaches the change handlers, so loading values does not write
 * back. From then on every handler writes edits straight into the live element. setElementChanges
 * compares the live element with the clone and either restores the clone's values or queues
 * CmdValueChanged commands. The extended-click handlers resize this control and the matching group
 * box when a colour child expands or collapses.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Common;
using App.Properties;
#endregion Imports

namespace RaceCon.GuiLayer
{
    internal sealed partial class DDUXMLLimitCtrl : UserControl
    {
        #region Constructors

        public DDUXMLLimitCtrl()
        {
            // Initialize.
            InitializeComponent();
            // Bottom edge of the lower group box as laid out by the designer (26 + 190 = 216). It
            // is the height restored when neither colour child is extended.
            mMinCtrlHeight = gbLowerLimit.Location.Y + gbLowerLimit.Height;

            // Set data.
            cbxUpperBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(StyleType)));
            // Both combo boxes hold StyleType description strings, and selections are mapped back
            // to enum values by matching these strings, so the item text must equal
            // EnumDesc.GetDescription output.
            cbxLowerBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(StyleType)));
           
            // Link events.
            upperColorCtrl.OnExtendedClick += upperColorCtrl_OnExtendedClick;
            lowerColorCtrl.OnExtendedClick += lowerColorCtrl_OnExtendedClick;
        }

        #endregion Constructors

        #region Private attributes

        /// <summary>
        /// Live element; the handlers change it directly while the user edits.
        /// </summary>
        private XmlDisplayChannelSourceElement mElement;
        /// <summary>
        /// Copy of the element's starting values, used as the baseline for change detection and for
        /// reverting.
        /// </summary>
        private XmlDisplayChannelSourceElement mClonedElement;
        private readonly int mMinCtrlHeight;
        /// <summary>
        /// Tracks whether each colour child is extended, so collapsing one keeps the height while
        /// the other still needs it.
        /// </summary>
        private bool mLowerExtended;
        private bool mUpperExtended;

        #endregion Private attributes

        #region Public methods
        internal void showDisabled(string reason)
        {
            // Before initializeCtrl there is no element, so the call does nothing.
            if(mElement == null)
                return;

            // Panel.
            lblNotSupported.Visible = true;
            lblNotSupported.Text = reason;
            
            // Set element values.
            mElement.UseLowerLimit = false;
            // Only the element's flags are cleared; the checkboxes keep their state so showEnabled
            // can copy it back.
            mElement.UseUpperLimit = false;

            // Disabling the user control also blocks input to every child control.
            this.Enabled = false;
        }
        
        internal void showEnabled()
        {
            if(mElement == null)
                return;
            
            // Panel.
            lblNotSupported.Visible = false;

            // Set element values.
            mElement.UseLowerLimit = cbUseLowerLimit.Checked;
            mElement.UseUpperLimit = cbUseUpperLimit.Checked;

            this.Enabled = true;
        }

        internal void initializeCtrl(XmlDisplayChannelSourceElement element,
            XmlDisplayChannelSourceElement clonedElement)
        {
            mElement = element;
            mClonedElement = clonedElement;

            // Sub controls.
            lowerColorCtrl.initializeCtrl(XmlDisplayElementBase.DecoStyleType.LowerLimit,
                mElement, mClonedElement);
            // Each colour child gets both the element and the clone, which lets it report its own
            // changes through isElementChanged.
            upperColorCtrl.initializeCtrl(XmlDisplayElementBase.DecoStyleType.UpperLimit,
                mElement, mClonedElement);

            // Layout.
            gbUpperLimit.Enabled = cbUseUpperLimit.Checked = element.UseUpperLimit;
            // Chained assignment: the element flag sets the checkbox and enables or disables the
            // matching group box. Setting Checked in code does not raise Click, so the shared
            // click handler does not run here.
            gbLowerLimit.Enabled = cbUseLowerLimit.Checked = element.UseLowerLimit;

            // Uses the alphanumeric decoration when present, otherwise the bar graph one. The cast
            // to the base type lets the ?? operator combine the two decoration types.
            BaseDecoType deco = (BaseDecoType)mElement.LowerLimitDeco.AlphaNumDeco ?? mElement.LowerLimitDeco.BarGraphDeco;
            cbxLowerBorderStyle.SelectedItem = EnumDesc.GetDescription(deco.style);
            // The handler is attached after the initial selection is set, so that selection is not
            // written back to the element.
            cbxLowerBorderStyle.SelectedIndexChanged += cbxLowerBorderStyle_SelectedIndexChanged;
            // Set the units
            XmlDisplayChannelSourceElement _element = element;
            if (_element != null)
            {
                Channel lChannel = _element.LinkedChannel;
                // All four unit labels show the same text. It is empty when there is no linked
                // channel or when the channel's unit equals the configured default unit.
                lblUnit1.Text = lblUnit2.Text = lblUnit3.Text = lblUnit4.Text = (lChannel != null ) ? (lChannel.Unit == RcSettings.Default.strDefUnitDefault) ? "" : lChannel.Unit : "";
                // set the precision
                int precision = 0;
                // Decimal places come from the alphanumeric element's format, otherwise from the
                // linked channel's format. The value stays 0 when neither applies.
                if (_element is XmlDisplayAlphaNumericElement)
                {
                    XmlDisplayAlphaNumericElement.getIntAndDecPlaces(((XmlDisplayAlphaNumericElement)_element).Format, out precision);
                }
                else if(lChannel != null)
                    precision = (int)lChannel.getFormatValueDecimalCount();
                nudLowerLimit.setValue(_element.LowerLimitDeco.Limit, precision);
                nudUpperLimit.setValue(_element.UpperLimitDeco.Limit, precision);
                nudLowerHyst.setValue(_element.LowerLimitDeco.hyst, precision);
                nudUpperHyst.setValue(_element.UpperLimitDeco.hyst, precision);
            }
            else
            {
                lblUnit1.Text = lblUnit2.Text = lblUnit3.Text = lblUnit4.Text = String.Empty;
            }
            // Attached only after setValue so that filling the boxes does not trigger writes to
            // the element.
            nudLowerLimit.TextChanged += nudLowerLimit_ValueChanged;
            nudUpperLimit.TextChanged += nudUpperLimit_ValueChanged;
            nudUpperHyst.TextChanged += nudUpperHyst_ValueChanged;
            nudLowerHyst.TextChanged += nudLowerHyst_ValueChanged;

            deco = (BaseDecoType)mElement.UpperLimitDeco.AlphaNumDeco ?? mElement.UpperLimitDeco.BarGraphDeco;
            cbxUpperBorderStyle.SelectedItem = EnumDesc.GetDescription(deco.style);
            cbxUpperBorderStyle.SelectedIndexChanged += cbxUpperBorderStyle_SelectedIndexChanged;
        }
        
        /// <summary>
        /// For each side, a change is detected when the use flag, limit or hysteresis differs from
        /// the clone, or when the colour child reports a change. On revert, the clone's flag and
        /// decoration object are assigned back to the element. Otherwise two commands are queued:
        /// one for the flag and one for the whole decoration, each recording the old clone value
        /// and the new element value by property name.
        /// </summary>
        public void setElementChanges(bool revertChanges, List<ICmd> commandList)
        {
            if(mElement == null)
                return;

            // Check upper limit changes.
            bool upperChanged = false;
            // The checks short-circuit: once a difference is found, later checks, including the
            // colour child's isElementChanged, are skipped.
            if(mElement.UseUpperLimit != mClonedElement.UseUpperLimit ||
                mElement.UpperLimitDeco.Limit != mClonedElement.UpperLimitDeco.Limit)
                upperChanged = true;

            if(!upperChanged && mElement.UpperLimitDeco.hyst != mClonedElement.UpperLimitDeco.hyst)
                upperChanged = true;

            if(!upperChanged && upperColorCtrl.isElementChanged())
                upperChanged = true;

            if(upperChanged)
            {
                if(revertChanges)
                {
                    mElement.UseUpperLimit = mClonedElement.UseUpperLimit;
                    mElement.UpperLimitDeco = mClonedElement.UpperLimitDeco;
                }
                else
                {
                    commandList.Add(new CmdValueChanged(mElement, "UseUpperLimit",
                        mClonedElement.UseUpperLimit, mElement.UseUpperLimit));
                    commandList.Add(new CmdValueChanged(mElement, "UpperLimitDeco",
                        mClonedElement.UpperLimitDeco, mElement.UpperLimitDeco));
                }
            }

            // Check lower limit changes.
            bool lowerChanged = false;
            if(mElement.UseLowerLimit != mClonedElement.UseLowerLimit ||
                mElement.LowerLimitDeco.Limit != mClonedElement.LowerLimitDeco.Limit)
                lowerChanged = true;

            if(!lowerChanged && mElement.LowerLimitDeco.hyst != mClonedElement.LowerLimitDeco.hyst)
                lowerChanged = true;

            if(!lowerChanged && lowerColorCtrl.isElementChanged())
                lowerChanged = true;

            if(lowerChanged)
            {
                if(revertChanges)
                {
                    mElement.UseLowerLimit = mClonedElement.UseLowerLimit;
                    mElement.LowerLimitDeco = mClonedElement.LowerLimitDeco;
                }
                else
                {
                    commandList.Add(new CmdValueChanged(mElement, "UseLowerLimit",
                        mClonedElement.UseLowerLimit, mElement.UseLowerLimit));
                    commandList.Add(new CmdValueChanged(mElement, "LowerLimitDeco",
                        mClonedElement.LowerLimitDeco, mElement.LowerLimitDeco));
                }
            }
        }

        /// <summary>
        /// The border style tooltip is formatted with the description of the limit side it belongs
        /// to.
        /// </summary>
        internal void setToolTips(ToolTip tooltip)
        {
            tooltip.SetToolTip(nudLowerHyst, Resources.strToolTipLowerLimitHyst);
            tooltip.SetToolTip(nudLowerLimit, Resources.strToolTipLowerLimitLimit);
            tooltip.SetToolTip(cbxLowerBorderStyle, string.Format(Resources.strToolTipBorderstyle,
                EnumDesc.GetDescription(XmlDisplayElementBase.DecoStyleType.LowerLimit)));


            tooltip.SetToolTip(nudUpperHyst, Resources.strToolTipUpperLimitHyst);
            tooltip.SetToolTip(nudUpperLimit, Resources.strToolTipUpperLimitLimit);
            tooltip.SetToolTip(cbxUpperBorderStyle, string.Format(Resources.strToolTipBorderstyle,
                EnumDesc.GetDescription(XmlDisplayElementBase.DecoStyleType.UpperLimit)));
            
            lowerColorCtrl.setToolTips(tooltip, XmlDisplayElementBase.DecoStyleType.LowerLimit);
            upperColorCtrl.setToolTips(tooltip, XmlDisplayElementBase.DecoStyleType.UpperLimit);
        }

        #endregion Public methods

        #region Event handling

        private void upperColorCtrl_OnExtendedClick(bool isExtended, Size size)
        {
            mUpperExtended = isExtended;
            // Extended: colour child top plus the reported height plus 40, e.g. 106 + 150 + 40 =
            // 296. Collapsed: keeps the current height if the lower child is still extended,
            // otherwise returns to mMinCtrlHeight (216).
            int height = mUpperExtended ? upperColorCtrl.Location.Y + size.Height + 40
                : (mLowerExtended ? this.Height : mMinCtrlHeight);
            this.Size = new Size(this.Width, height);

            // The group box always follows the reported size, e.g. 106 + 150 + 3 = 259 when
            // extended.
            gbUpperLimit.Size = new Size(gbUpperLimit.Width, upperColorCtrl.Location.Y + size.Height + 3);
        }

        private void lowerColorCtrl_OnExtendedClick(bool isExtended, Size size)
        {
            mLowerExtended = isExtended;
            // Mirrors the upper handler: extended gives lowerColorCtrl top + height + 40;
            // collapsed keeps the height while the upper child is extended, otherwise uses
            // mMinCtrlHeight.
            int height = mLowerExtended ? lowerColorCtrl.Location.Y + size.Height + 40
                : (mUpperExtended ? this.Height : mMinCtrlHeight);
            this.Size = new Size(this.Width, height);

            gbLowerLimit.Size = new Size(gbLowerLimit.Width, lowerColorCtrl.Location.Y + size.Height + 3);
        }

        private void nudUpperLimit_ValueChanged(object sender, EventArgs e)
        {
            ((GardeVik.MSRNumericalTextBox)sender).getValue(out double number);
            // The parsed double is narrowed to the element's float, and the element is written
            // only when that float value differs.
            float newVal = (float)number;
            if(mElement.UpperLimitDeco.Limit != newVal)
                mElement.UpperLimitDeco.Limit = newVal;
        }
        private void nudLowerLimit_ValueChanged(object sender, EventArgs e)
        {
            ((GardeVik.MSRNumericalTextBox)sender).getValue(out double number);
            float newVal = (float)number;
            if(mElement.LowerLimitDeco.Limit != newVal)
                mElement.LowerLimitDeco.Limit = newVal;
        }

        private void cbxUpperBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the selected description text back to its StyleType value, then applies it to
            // the same decoration initializeCtrl read from.
            StyleType style = (StyleType)EnumDesc.GetValue(typeof(StyleType),
                    cbxUpperBorderStyle.SelectedItem.ToString());
            BaseDecoType deco = (BaseDecoType)mElement.UpperLimitDeco.AlphaNumDeco ?? mElement.UpperLimitDeco.BarGraphDeco;
            if(deco.style != style)
                deco.style = style;
        }
        private void cbxLowerBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            StyleType style = (StyleType)EnumDesc.GetValue(typeof(StyleType),
                    cbxLowerBorderStyle.SelectedItem.ToString());
            BaseDecoType deco = (BaseDecoType)mElement.LowerLimitDeco.AlphaNumDeco ?? mElement.LowerLimitDeco.BarGraphDeco;
            if(deco.style != style)
                deco.style = style;
        }

        private void nudUpperHyst_ValueChanged(object sender, EventArgs e)
        {
            ((GardeVik.MSRNumericalTextBox)sender).getValue(out double number);
            float newVal = (float)number;
            // Same narrowing and compare-before-write as the limit handlers, applied to the upper
            // hysteresis.
            if(mElement.UpperLimitDeco.hyst != newVal)
                mElement.UpperLimitDeco.hyst = newVal;
        }
        private void nudLowerHyst_ValueChanged(object sender, EventArgs e)
        {
            ((GardeVik.MSRNumericalTextBox)sender).getValue(out double number);
            float newVal = (float)number;
            // Same as the upper hysteresis handler, for the lower decoration.
            if(mElement.LowerLimitDeco.hyst != newVal)
                mElement.LowerLimitDeco.hyst = newVal;
        }

        /// <summary>
        /// Common groupbox enable function.
        /// </summary>
        private void cbUseLowerLimit_Click(object sender, EventArgs e)
        {
            // Both checkboxes share this handler, which tells them apart by sender. By the time
            // Click fires, CheckBox has already toggled Checked, so the new state is copied to the
            // group box and to the element flag.
            if (sender == cbUseLowerLimit)
                mElement.UseLowerLimit = gbLowerLimit.Enabled = cbUseLowerLimit.Checked;
            if (sender == cbUseUpperLimit)
                mElement.UseUpperLimit = gbUpperLimit.Enabled = cbUseUpperLimit.Checked;
        }

        #endregion Event handling
    }
}
