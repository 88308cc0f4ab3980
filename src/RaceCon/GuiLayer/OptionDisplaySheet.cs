/*
 * Lets the user edit display settings: grid size, the initial sheet background and foreground
 * colors, and whether random values are shown. The constructor copies the current values from
 * RcSettings.Default into the controls. apply, called through IOptionView, writes the control
 * values back, and canApply accepts any input.
 */
using DevExpress.XtraEditors.Controls;
using RaceCon.Common;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal partial class OptionDisplaySheet : UserControl, IOptionView
    {
        #region Constructor
        #region Public Methods
        public OptionDisplaySheet()
        {
            this.InitializeComponent();
            this.nudGridSizeWidth.Value = RcSettings.Default.DisplayGridSize.Width;
            this.nudGridSizeHeight.Value = RcSettings.Default.DisplayGridSize.Height;
            this.ctrlBackColor.EditValue = RcSettings.Default.DefaultDisplayBgColor;
            this.ctrlForeColor.EditValue = RcSettings.Default.DefaultDisplayFgColor;
            // Only a stored value of 1 ticks the box; any other value leaves it unticked.
            if(RcSettings.Default.ValueTypeOnDisplay == 1)
            {
                chkShowRandomValues.Checked = true;
            }
            else
            {
                chkShowRandomValues.Checked = false;
            }
        }
        #endregion
        #endregion

        #region IOptionView メンバ

        #region Public Methods
        bool IOptionView.canApply()
        {
            return true;
        }
        OptionRequirement IOptionView.apply()
        {
            RcSettings.Default.DisplayGridSize = new Size((int)nudGridSizeWidth.Value, (int)nudGridSizeHeight.Value);
            // A color is stored only when its editor validates; otherwise the previously saved
            // color is kept.
            if(this.ctrlBackColor.DoValidate())
            {
                RcSettings.Default.DefaultDisplayBgColor = (Color)this.ctrlBackColor.EditValue;
            }
            if (this.ctrlForeColor.DoValidate())
            {
                RcSettings.Default.DefaultDisplayFgColor = (Color)this.ctrlForeColor.EditValue;
            }
            // Unticked writes 2, so a stored value other than 1 or 2 becomes 2 after apply.
            if (chkShowRandomValues.Checked)
            {
                RcSettings.Default.ValueTypeOnDisplay = 1;
            }
            else
            {
                RcSettings.Default.ValueTypeOnDisplay = 2;
            }
            return OptionRequirement.None;
        }
        #endregion

        #endregion
    }
}
