/*
 * Edits a constant CAN output. Set loads the signal's name, hex value and right shift into the
 * controls, and each control change runs UpdateFromUI to write them back. The InInit flag blocks
 * that write-back while code fills the controls. With the adjust box checked, each value edit also
 * rewrites the name's suffix.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Signals;

#pragma warning disable IDE1006

// ReSharper disable InconsistentNaming
namespace RaceCon.GuiLayer
{
	internal sealed partial class FrmCanOutConstant : FrmCanOutBase
	{
		public FrmCanOutConstant()
		{
			this.InitializeComponent();

			// This guard stops the checkbox load from firing chkAdjust_CheckedChanged, which would
			// write the setting straight back.
			this.InInit = true;
			this.nudRightShift.Maximum = ushort.MaxValue;
			this.chkAdjust.Checked = RcSettings.Default.ConstantAdjustName;
			this.InInit = false;
		}

		internal override void Set(CANMsgCtrl.Signal signal, byte dlc)
		{
			this.InInit = true;
			base.Set(signal, dlc);
			this.txtName.Text = signal.Name;
			this.txtValue.Text = this.canOut.ConstValue.ToString("X");
			this.nudRightShift.Value = this.canOut.RightShift;
			this.InInit = false;
			this.UpdateFromUI(this, EventArgs.Empty);
		}

		internal override void UpdateFromUI(object sender, EventArgs e)
		{
			if (this.InInit) return;
			this.Signal.Name = this.txtName.Text;
			this.canOut.RightShift = (ushort)this.nudRightShift.Value;
			// An unparsable value leaves the previous ConstValue in place, while the name and
			// shift still update.
			if (this.txtValue.getValue(out ulong val, 64))
			{
				this.canOut.ConstValue = val;
			}

			base.UpdateFromUI(sender, e);
		}

		private void TxtValueTextChanged(object sender, EventArgs e)
		{
			if (this.chkAdjust.Checked)
			{
				var wasInInit = this.InInit;
				this.InInit = true;
				// Everything from the last underscore is replaced, so name "Const_1F" with value
				// "20" becomes "Const_20", and "Const" also becomes "Const_20".
				var idx = this.txtName.Text.LastIndexOf('_');
				if (idx > -1)
				{
					this.txtName.Text = this.txtName.Text.Substring(0, idx);
				}

				if (!string.IsNullOrEmpty(this.txtValue.Text))
				{
					this.txtName.Text += "_" + this.txtValue.Text;
				}

				this.InInit = wasInInit;
			}

			this.UpdateFromUI(sender, e);
		}

		private void chkAdjust_CheckedChanged(object sender, EventArgs e)
		{
			if (this.InInit) return;
			// Storing the choice and re-running the rename applies it at once.
			RcSettings.Default.ConstantAdjustName = this.chkAdjust.Checked;
			this.TxtValueTextChanged(sender, e);
		}

		private void txtName_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.txtName.Text)) 
				this.txtName.Text = CANOutType.Constant.ToString();
		}
	}
}
