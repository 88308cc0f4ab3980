/*
 * Provides a borderless form, hidden at start, that hosts one control as a drop-down for an
 * IWindowsFormsEditorService and sizes itself around that child. It closes the service's drop-down
 * on a left click, and on close or deactivation while visible. The file also holds MSRComboBox, a
 * ComboBoxImage carrying a label for mnemonics and error display.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GardeVik
{
	sealed class DropDownForm : Form
	{
		private DropDownForm() {}

		internal DropDownForm(IWindowsFormsEditorService service, Control ctrl)
		{
			StartPosition = FormStartPosition.Manual;
			ControlBox = ShowInTaskbar = MaximizeBox = MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.None;
			Visible = false;

			Service = service;
			Controls.Add(ctrl);
		}

		protected override void OnMouseDown(MouseEventArgs me)
		{
			if (me.Button == MouseButtons.Left) {
				Service.CloseDropDown();
			}
			base.OnMouseDown(me);
		}

		protected override void OnClosed(EventArgs args)
		{
			if (Visible) {
				Service.CloseDropDown();
			}
			base.OnClosed(args);
		}

		protected override void OnDeactivate(EventArgs args)
		{
			if (Visible) {
				Service.CloseDropDown();
			}
			base.OnDeactivate(args);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// The hosted control must be the first child. It fills the requested size less 2
			// pixels, then the form takes the control's actual size plus 2, so a control that
			// adjusts its own size wins. A ListBox left at height 0 gets one ItemHeight, say 13,
			// and the form becomes 15 high.
			var l     = Controls[0];
			l.SetBounds(0, 0, width - 2, height - 2);
			width     = l.Width;
			height    = l.Height;
			if (height == 0) {
				if (l is ListBox lb) {
					height = lb.ItemHeight;
					l.Height = height;
				}
			}
			width += 2;
			height += 2;
			base.SetBoundsCore(x, y, width, height, specified);
		}

		internal IWindowsFormsEditorService Service { get; private set; }
	}

	[DesignTimeVisible(true)]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof (System.Windows.Forms.ComboBox))]
	public class MSRComboBox : ComboBoxImage, IMnemonicControl
	{
		private System.Windows.Forms.Label mMnemonicControl;

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Always),
		 System.ComponentModel.Category("DORROVIK Gui Appearance")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("The coresponding description label for this control. Used for Mnemonic and Error Handler"),
		 System.ComponentModel.DefaultValue((string)null)]
		public System.Windows.Forms.Label MnemonicControl
		{
			get { return mMnemonicControl; }
			set { mMnemonicControl = value; }
		}

		protected override void OnEnter (EventArgs e)
		{
			ComboBoxStyle style=this.DropDownStyle;
			// Only editable styles have selectable text; selecting it all on entry lets typing
			// replace it.
			if(style!=ComboBoxStyle.DropDownList && this.Text.Length>0)
				SelectAll();
			base.OnEnter (e);
		}
	}
}
