/*
 * Pairs a 64-bit flag value with the caption shown for it in a checked list. It also provides a
 * property-grid editor that edits an enum by dropping down a FlagCheckedListBox and reading back
 * its EnumValue.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RaceCon.Licensing.UIExtensions
{
	public class FlagCheckedListBoxItem
	{
	public ulong value;
	public string caption;
	public FlagCheckedListBoxItem(ulong v, string c) {
		value = v;
		caption = c;
		}
	public override string ToString() {
		return caption;
		}
	/// <summary>
	/// Also true for zero, since 0 - 1 wraps to ulong.MaxValue and 0 &amp; ulong.MaxValue is 0.
	/// </summary>
	public bool IsFlag {
		// returns true if 1, 2, 4, 8, 16, 32...
		get { return ((value & (value -1)) == 0); }
		}
	// check if value fits in composite 
	public bool IsMemberFlag(FlagCheckedListBoxItem composite) {
		// True when this single-bit value is fully set in the composite; for example, 4 is a
		// member of 6.
		return (IsFlag && ( (value & composite.value) == value));
		}
	}


public class FlagEnumUIEditor : UITypeEditor
{

    FlagCheckedListBox flagEnumCB;

    public FlagEnumUIEditor()
    {
	flagEnumCB = new FlagCheckedListBox();
	flagEnumCB.BorderStyle = BorderStyle.None;
	}

    public override object EditValue(ITypeDescriptorContext context,
                                     IServiceProvider provider,
                                     object value)
    {
	if (context == null ||
	    context.Instance == null ||
            provider == null) {
		return null;
		}
        
        IWindowsFormsEditorService service = (IWindowsFormsEditorService)
        	provider.GetService(typeof(IWindowsFormsEditorService));

        if (service != null) {
            Enum val = (Enum)Convert.ChangeType(value, context.PropertyDescriptor.PropertyType);

            flagEnumCB.EnumValue = val;

            // Blocks until the drop-down closes. The one list box instance is reused across edits,
            // and its EnumValue then holds the result.
            service.DropDownControl(flagEnumCB);

            return flagEnumCB.EnumValue;
            }
        return null;
    }

	// Displays the UI for value selection

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
		return UITypeEditorEditStyle.DropDown;	
		}

}
}
