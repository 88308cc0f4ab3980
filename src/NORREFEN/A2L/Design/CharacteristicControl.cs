/*
 * Base control whose handlers derived characteristic editors can attach to their value controls:
 * text parsing with an optional verbal table, a bridge from message box events to the custom
 * message box, and a yes/no prompt for limit violations. Derived classes supply the verbal table
 * by overriding GetCompuVTab and may override ConstrainLimit.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;

namespace NORREFEN.A2L.Design
{
    public abstract class CharacteristicControl : UserControl
    {
        /// <summary>
        /// Numbers are tried first; otherwise the text must equal a table text exactly, e.g. a pair
        /// "ON" with 1 yields ParsedValue 1 and target string "1", without setting a physical
        /// value.
        /// </summary>
        protected void ValidateEditText(Object sender, EditTextEventArgs e)
        {
            Double valueDouble = Double.NaN;

            if (Double.TryParse(e.EditedText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out valueDouble))
            {
                // It's a numeric value.
                e.ParseSuccessful = true;
                e.ParsedValue = valueDouble;
                e.ParsedPhysicalValue = valueDouble;
                e.ParsedRawValue = valueDouble;               
                e.ParsedTargetStringValue = valueDouble.ToString();
            }
            else
            {
                CompuVTab vTab = this.GetCompuVTab(e.RequestTypes);
                if (vTab == null)
                {
                    throw new FormatException(Globals.ValidationError);
                }
                else
                {
                    // The comparison is case-sensitive, and with duplicate texts the first pair
                    // wins.
                    if (vTab.ValuePairs.Any(x => x.OutValue == e.EditedText))
                    {
                        Int64 value = vTab.ValuePairs.FirstOrDefault(x => x.OutValue == e.EditedText).InValue;
                        e.ParseSuccessful = true;
                        e.ParsedValue = (Double)value;
                        e.ParsedRawValue = (Double)value;
                        e.ParsedTargetStringValue = value.ToString();
                    }
                    else
                    {
                        throw new FormatException(Globals.ValidationError);
                    }
                }
            }
        }

        /// <summary>
        /// Returning null makes ValidateEditText accept numeric text only.
        /// </summary>
        protected virtual CompuVTab GetCompuVTab(ValueRequestTypes request)
        {
            return null;
        }

        /// <summary>
        /// The icon chooses both the window type and the header image; MessageBoxIcon.Error,
        /// Warning and Information share values with Hand, Exclamation and Asterisk, so they map
        /// too.
        /// </summary>
        protected void MessageBoxEvent(object sender, MessageBoxEventArgs e)
        {
            // show info dialog
            e.Result = Ixdalin.CustomMessageBox.ShowAsync(this.GetTaskDialogWindow(e.Icon), this.GetSysIcons(e.Icon), e.MainInstruction, e.Content, true, true);
            // set result to event args            
        }

        private Ixdalin.HeaderImages GetSysIcons(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                    return Ixdalin.HeaderImages.Information;
                case MessageBoxIcon.Hand:
                    return Ixdalin.HeaderImages.Error;
                case MessageBoxIcon.Question:
                    return Ixdalin.HeaderImages.Question;
                case MessageBoxIcon.Exclamation:
                    return Ixdalin.HeaderImages.Warning;
                case MessageBoxIcon.Asterisk:
                    return Ixdalin.HeaderImages.Information;
                default:
                    // Any other icon value throws before a box is shown.
                    throw new ArgumentOutOfRangeException("icon", icon, null);
            }
        }

        private Ixdalin.WindowTypes GetTaskDialogWindow(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                case MessageBoxIcon.Asterisk:
                    return Ixdalin.WindowTypes.OK;
                case MessageBoxIcon.Question:
                case MessageBoxIcon.Exclamation:
                    return Ixdalin.WindowTypes.YesNo;
                case MessageBoxIcon.Hand:
                    return Ixdalin.WindowTypes.Error;
                default:
                    throw new ArgumentOutOfRangeException("icon", icon, null);
            }
        }

        protected virtual void ConstrainLimit(object sender, LimitEventArgs e)
        {
            // Only in case that apply is true the control can set the value
            if (!this.ApplyLimitViolationConstraints(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Chooses among three texts by violation type, with the hard-limit text for all other
        /// types, and returns true only when the user answers Yes.
        /// </summary>
        private Boolean ApplyLimitViolationConstraints(LimitEventArgs e)
        {
            // Ask the user if he wants to constrain the value or not.
            String msg = Globals.ConstrainHardLimitMessage;
            if (e.ViolatedType == ViolationType.SoftLimit)
            {
                msg = Globals.ConstrainSoftLimitMessage;
            }
            else if (e.ViolatedType == ViolationType.HardSoftLimit)
            {
                msg = Globals.ConstrainHardSoftLimitMessage;
            }
            String content = String.Format(msg, new Object[] { e.ConstraintValue });

            return Ixdalin.CustomMessageBox.ShowSync(Ixdalin.WindowTypes.YesNo, Ixdalin.HeaderImages.Question, content, String.Empty, false, false) == DialogResult.Yes;
        }
    }
}
