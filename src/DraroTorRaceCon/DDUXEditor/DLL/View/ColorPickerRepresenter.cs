/*
 * Base for DevExpress color editors that show an element property as a color and edit it through a
 * modal color dialog instead of a dropdown. Subclasses decide how a Color maps to the stored uint
 * and how many hex digits the dialog's hexadecimal field accepts. The control's Tag must be a
 * TagOfControl, since SetValue and InjectProperties pass it the displayed elements' properties.
 * The tag's value-changed delegate is detached whenever the code itself sets EditValue, so only
 * user changes reach it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ColorPick;
using DevExpress.XtraEditors.ColorPick.Picker;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using GardeVik;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;


namespace DraroTorRaceCon.DDUXEditor.DLL.View
{
    internal abstract class ColorPickerRepresenter: ColorPickEdit, IItem
    {
        private const string ctrlNameOfHexadecimalInput = "txtHexadecimal";
        /// <summary>
        /// Mask text used to recognise the dialog's hexadecimal field when its name does not match.
        /// </summary>
        private const string ctrlMaskedTextOfHexadecimalInput = "00000000";

        public abstract int TextEditMaxInputLength { get; }

        public abstract uint ColorToUInt(Color color);
        public abstract Color UIntToColor(uint color);

        protected ColorPickerRepresenter()
        {
            Properties.Buttons[0].Caption = "SetColors";
            Properties.TextEditStyle = TextEditStyles.Standard;

            // Aussehen 
            Properties.Buttons[0].Kind = ButtonPredefines.Close;
            Properties.ButtonsStyle = BorderStyles.UltraFlat;

            Properties.ShowSystemColors = false;
            Properties.ShowWebColors = false;
            Properties.ShowColorDialog = false;
            Properties.ShowCustomColors = false;
            // The dropdown is never shown; choosing a color goes through ShowColorChoiceDialog.
            Properties.ShowDropDown = ShowDropDown.Never;
            Properties.ShowPopupShadow = false;
            Properties.ShowSystemColors = false;

            Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            Properties.LookAndFeel.UseWindowsXPTheme = true;

            Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            // Transparency is off by default; the ARGB subclass turns it back on after this
            // constructor.
            Properties.ColorDialogOptions.AllowTransparency = false;
            Properties.ColorDialogOptions.ShowPreview = true;
        }

        public void SetValue(IList<PropertyDictionary> currentDisplayElementProperties,
            IDeviceDynConfig device)
        {
            var toc = (TagOfControl)Tag;
            toc.InjectProperties(currentDisplayElementProperties, device);
            // With several elements selected no single value is shown, so the editor keeps its
            // current color.
            if (toc.IsMultiselectActive)
            {
                return;
            }
            // The key comes from the CtrId bytes of the first value of the first element, read as
            // UTF-8; the list must hold at least one element with one value.
            toc.KeyStrId =
                   System.Text.Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);
            var value = Convert.ToUInt32(toc.GetValueHelper(toc.KeyStrId).GetValue);
            // Detaching the handler while EditValue is set keeps this load from being reported
            // back as a user change.
            ColorChanged -= toc.DelegateValueChanged.Invoke;
            EditValue = UIntToColor(value);
            ColorChanged += toc.DelegateValueChanged.Invoke;
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties,
            IDeviceDynConfig device)
        {
            var tag = (TagOfControl)Tag;
            tag.InjectProperties(currentDisplayElementProperties, device);
        }

        protected  override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                var ctrl = ControlsHelper.getChild<TextBoxBase>(this, true) as TextBox;
                if (ctrl != null)
                {
                    // Delete is handled here on the inner text box: it removes the selection, or
                    // one character at the caret, and keeps the caret in place; e.g. "FF00AA" with
                    // the caret at 2 becomes "FF0AA". True is returned even at the end of the
                    // text, so the base does not handle the key.
                    if (ctrl.Text.Length > 0 &&
                    ctrl.SelectionStart < ctrl.Text.Length)
                    {
                        var start = ctrl.SelectionStart;
                        ctrl.Text = ctrl.Text.Remove(ctrl.SelectionStart, ctrl.SelectionLength == 0 ? 1 : ctrl.SelectionLength);
                        ctrl.SelectionStart = start;
                    }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool ShowColorChoiceDialog(out uint resultColor)
        {
            var owner = Properties;
            owner.ColorDialogOptions.ShowTabs = ShowTabs.RGBModel;

            try
            {
                // Events stay locked while the dialog is open and are released in finally, also
                // when the dialog throws.
                owner.LockEventsCore();
                using (var form = new FrmColorPicker(owner))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    // EditValue must hold a Color here, since it is cast directly.
                    form.SelectedColor = (Color)owner.OwnerEdit.EditValue;
                    initAppearanceProperties(form.Controls);

                    if (form.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                    {
                        //Hier muss der Aufrufer über das Signal den Visualsignalaufruf einstossen. Dafür wird der 
                        //Mechanismus der einheitlichen Click-Event-Aufrufe genutzt
                        var toc = (TagOfControl) Tag;
                        ColorChanged -= toc.DelegateValueChanged.Invoke;
                        owner.OwnerEdit.EditValue = form.SelectedColor;
                        ColorChanged += toc.DelegateValueChanged.Invoke;
                      
                        // The chosen color is put at the front of the recent colors.
                        owner.RecentColors.InsertColor(form.SelectedColor, 0);
                        resultColor = ColorToUInt((Color)EditValue);
                        return true;
                    }
                }
            }
            finally
            {
                owner.ReleaseEventsCore(true);
            }

            // On cancel the current color is returned unchanged together with false.
            resultColor = ColorToUInt((Color) EditValue);
            return false;
        }

        // Aussehen von Hexadezimal-Feld im DevExp-Dialog beim ColorPicker einstellen.
        private void initAppearanceProperties(Control.ControlCollection colorPickerControls)
        {
            foreach (Control ctrl in colorPickerControls)
            {
                if (ctrl is XtraTabControl)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        // Only the first RGBModelUserControl found is adjusted; the loops stop
                        // after it and after the first tab control.
                        if (!(ctrl.Controls[i].Controls[i] is RGBModelUserControl rGBModelUserControl))
                        {
                            continue;
                        }

                        if (!(rGBModelUserControl.Controls[i] is Panel ctrlBasis)) 
                            break;
                        foreach (Control control in ctrlBasis.Controls)
                        {
                            if(!(control is TextEdit ctrlTextEdit))
                                continue;
                            // A text edit is adjusted if either its name or its mask text matches.
                            if (!ctrlTextEdit.Name.Equals(ctrlNameOfHexadecimalInput) &&
                                !ctrlTextEdit.MaskBox.MaskBoxText.Equals(ctrlMaskedTextOfHexadecimalInput))
                                continue;
                            ctrlTextEdit.Properties.MaxLength = TextEditMaxInputLength;
                            if (ctrlTextEdit.Text.Length > TextEditMaxInputLength)
                            {
                                // Text that is too long keeps its rightmost digits; e.g. with a
                                // limit of 6, "FF112233" becomes "112233".
                                ctrlTextEdit.Text =
                                    ctrlTextEdit.Text.Substring(ctrlTextEdit.Text.Length - TextEditMaxInputLength);
                            }
                        }
                        break;
                    }
                    break;
                }
            }
        }
    }
}
