/*
 * Edits a counter CAN output. Set copies the name, counter range and right shift into the controls
 * under InInit, and each control change runs UpdateFromUI to copy them back into the signal.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model.Signals;

#pragma warning disable IDE1006

// ReSharper disable InconsistentNaming
namespace RaceCon.GuiLayer
{
	internal sealed partial class FrmCanOutCounter : FrmCanOutBase
	{
		public FrmCanOutCounter()
		{
			this.InitializeComponent();

			this.InInit = true;
			// These maximums match the ushort and uint casts in UpdateFromUI, so those casts never
			// overflow.
			this.nudRightShift.Maximum = ushort.MaxValue;
			this.nudCounterStart.Maximum = this.nudCounterEnd.Maximum = uint.MaxValue;
			// Raising the minimum clamps the initial 0 up to 1, and InInit blocks the ValueChanged
			// that this fires.
			this.nudCounterEnd.Minimum = 1;
			this.InInit = false;
		}

		internal override void Set(CANMsgCtrl.Signal signal, byte dlc)
		{
			this.InInit = true;
			base.Set(signal, dlc);
			this.txtName.Text = signal.Name;
			this.nudCounterStart.Value = this.canOut.CounterStart;
			this.nudCounterEnd.Value = this.canOut.CounterEnd;
			this.nudRightShift.Value = this.canOut.RightShift;
			this.InInit = false;
		}

		internal override void UpdateFromUI(object sender, EventArgs e)
		{
			if (this.InInit) return;
			this.Signal.Name = this.txtName.Text;
			this.canOut.RightShift = (ushort)this.nudRightShift.Value;
			this.canOut.CounterStart = (uint)this.nudCounterStart.Value;
			this.canOut.CounterEnd = (uint)this.nudCounterEnd.Value;
			base.UpdateFromUI(sender, e);
		}

		private void txtName_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.txtName.Text)) 
				this.txtName.Text = CANOutType.Counter.ToString();
		}
	}
}
