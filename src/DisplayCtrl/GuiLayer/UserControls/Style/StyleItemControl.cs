/*
 * Shows one DisplayStyle as a row with a radio button carrying its name, plus edit and delete
 * buttons. Becoming checked raises StyleCheckedChangedEvent and the delete button raises
 * StyleDeleteEvent, so the subscriber carries out both actions. Editing closes the enclosing
 * popup, shows a rename dialog and records a changed name as a CmdValueChanged on CmdStack.
 */
using System;
using System.Windows.Forms;

using RaceCon.Model.Devices;
using RaceCon.Model;
using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;

namespace DisplayCtrl.GuiLayer.UserControls.Style
{
	internal sealed partial class StyleItemControl : UserControl
	{
		public event EventHandler<EventArgs> StyleCheckedChangedEvent;
		public event EventHandler<EventArgs> StyleDeleteEvent;

		internal DisplayStyle Style { get; private set; }
		public string StyleName
		{
			get
			{
				return checkBoxStyle.Text;
			}
		}

		public StyleItemControl(DisplayStyle style, bool selected)
			:this()
		{
            Style = style;
            checkBoxStyle.Text = style.Name;
			checkBoxStyle.Checked = selected;
            // The selected style cannot be deleted, and a protected style can be neither deleted
            // nor renamed.
            buttDelete.Enabled = !selected && !style.IsProtected(false);
            buttEdit.Enabled = !style.IsProtected(false);
		}
		
		private StyleItemControl()
		{
			InitializeComponent();
			buttDelete.Image = Resources.Delete;
			buttEdit.Image = Resources.Edit;
		}
		
		void CheckBoxStyleCheckedChanged(object sender, EventArgs e)
		{
			// Unchecking raises nothing, so a subscriber hears only about the newly chosen style.
			if (checkBoxStyle.Checked)
				this.StyleCheckedChangedEvent?.Invoke(this, e);
        }

		void SimpButtEditClick(object sender, EventArgs e)
		{
			((this.Parent.Parent.Parent.Parent.Parent as DevExpress.XtraEditors.PopupContainerControl).OwnerEdit as DevExpress.XtraEditors.PopupBaseEdit)?.ClosePopup(); using (var form = new FrmAddEditStyle(this.Style, Resources.strPageSetEditPageSetTitle, Resources.strPageSetEditPageSetDescription))
			{
				// Cancelling, or keeping the same name, records nothing.
				if (form.ShowDialog(RaceCon.GuiLayer.TaskDialog.MainFormHandle) == DialogResult.OK
                    && !this.Style.Name.Equals(form.StyleName))
				{
					CmdStack.add(new CmdValueChanged(this.Style, "Name", this.Style.Name, form.StyleName, string.Format(Resources.strPageSetEditedPageSet, form.StyleName)), true);
				}
			}
		}

		void SimpButtDeleteClick(object sender, EventArgs e)
		{
			StyleDeleteEvent?.Invoke(this, e);
		}
	}
}
