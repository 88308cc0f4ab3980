/*
 * Lists the analog inputs of the owning device whose AdjustmentOffsetSwitch is on, with their
 * name, device and pin or channel, and a Calibrate checkbox bound to UseWithGroupAdjustment. init
 * rebuilds every row and stores the AnalogInputSource in each row's Tag, which ElementUpdate,
 * ElementSelect and the grid handlers use to match model elements to rows. Checkbox edits are
 * committed at once and pushed onto CmdStack as CmdValueChanged commands. OnLoad must run before
 * an Add or Change update arrives, since those branches dereference mLinkedGA.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using DevExpress.XtraTab;

namespace RaceCon.GuiLayer
{
	public sealed partial class GroupAdjustmentCtrl : BaseSheet
	{
		/// <summary>
		/// Linked element of the GroupAdjustment this sheet shows; set in OnLoad and released in
		/// Dispose.
		/// </summary>
		private GroupAdjustmentSource mLinkedGA;
		private readonly DataGridViewCellStyle mDisabledStyle = new DataGridViewCellStyle();

		public GroupAdjustmentCtrl()
		{
			mDisabledStyle.BackColor = System.Drawing.Color.DarkGray;
			mDisabledStyle.ForeColor = System.Drawing.Color.DarkGray;
			mDisabledStyle.SelectionBackColor = System.Drawing.Color.DarkGray;
			mDisabledStyle.SelectionForeColor = System.Drawing.Color.DarkGray;

			InitializeComponent();
			Dock = DockStyle.Fill;
		}

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			BoxElement device = BoxElement.getDevice();

			switch (action)
			{
				case BoxElementAction.Clear:
					// Clearing the linked element disposes the whole tab page instead of removing
					// rows.
					if (element == mLinkedGA)
					{
						XtraTabControl tabCtrl = GetTabControl();
						XtraTabPage tabPage = GetTabPage();

						if ((tabCtrl == null) || (tabPage == null)) break;

						tabPage.Dispose();
					}

					else if ((device == element.Parent) || (element is AnalogInputSource))
					{
						// Walks backwards so RemoveAt does not shift the rows still to be visited;
						// drops each row whose tagged element is the cleared one or for which
						// isChild(element) is true.
						for (int i = dgvGroupAdjustment.Rows.Count - 1; i >= 0; i--)
						{
							BoxElement parent = dgvGroupAdjustment.Rows[i].Tag as BoxElement;
							if ((parent == element) || parent.isChild(element)) dgvGroupAdjustment.Rows.RemoveAt(i);
						}
					}
					
					break;

				case BoxElementAction.Add:
				case BoxElementAction.Change:
					// A changed offset switch alters which inputs qualify, so the grid is rebuilt;
					// a changed input only needs its name cell refreshed.
					if ((element is AdjustmentOffsetSwitch) && element.isChild(mLinkedGA.getDevice()))
					{
						init();
					}

					else if ((element is AnalogInputSource) && (element.isChild(mLinkedGA.getDevice())))
					{
						AnalogInputSource analog = element as AnalogInputSource;

						for (int i = dgvGroupAdjustment.Rows.Count - 1; i >= 0; i--)
						{
							DataGridViewRow row = dgvGroupAdjustment.Rows[i];

							if (row.Tag == analog)
							{
								row.Cells[colName.Index].Value = analog.Name;
								break;
							}
						}
					}

					else if (mLinkedGA == element)
					{
						// A change to the linked element retitles the hosting tab with this
						// sheet's element name.
						Parent.Text = BoxElement.Name;
					}

					break;

				default:
					init();

					break;
			}
			
			base.ElementUpdate(element, action);
		}

		public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
		{
			// Skips selections this sheet raised itself, so dataGridView1_SelectionChanged and
			// this method do not echo each other.
			if (this == sender) return;

			IEnumerator<BoxElement> enumerator = boxElementSet.Keys.GetEnumerator();

			while (enumerator.MoveNext())
			{
				if (enumerator.Current is MeasurementSourceBase)
				{
					for (int i = dgvGroupAdjustment.Rows.Count - 1; i >= 0; i--)
					{
						if (dgvGroupAdjustment.Rows[i].Tag == enumerator.Current)
						{
							dgvGroupAdjustment.Rows[i].Selected = true;
							break;
						}
					}
				}
			}

			base.ElementSelect(sender, boxElementSet, selectionChangeMode);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			GetTabPage().IsNameFixed = false;

			// In the designer there is no model, so only the header image and tab setup run.
			if (DesignMode) return;

			mLinkedGA = (BoxElement as GroupAdjustment).LinkedElement;

			init();
		}

		private void init()
		{
			// Keeps the selection and dirty-state handlers idle while rows are cleared and
			// re-added.
			mInitialized = false;
			dgvGroupAdjustment.Rows.Clear();

			List<AnalogInputSource> analogInputCol = BoxElement.getParent<Device>().getBoxElementList<AnalogInputSource>();

			for (int i = 0; i < analogInputCol.Count; i++)
			{
				AnalogInputSource analogInput = analogInputCol[i];
				AdjustmentOffsetSwitch aoSwitch = analogInput.getDirectBoxElement<AdjustmentOffsetSwitch>();

				// Inputs whose offset switch is off are left out of the grid.
				if (aoSwitch.AdjustmentOffset == false) continue;
				
				Pin pin = analogInput.getParent<Pin>();
				// Input column shows the enclosing Pin if there is one, otherwise the channel of
				// the InputChannelRef, otherwise an empty string.
				BoxElement channel = (BoxElement)pin ?? ((analogInput.getDirectBoxElement<InputChannelRef>().Channel == null) ? null : analogInput.getDirectBoxElement<InputChannelRef>().Channel);

				DataGridViewRow row = dgvGroupAdjustment.Rows[dgvGroupAdjustment.Rows.Add()];
				row.Tag = analogInput;
				row.Cells[colName.Index].Value = analogInput.Name;

				BoxElement device = analogInput.getDevice();
				row.Cells[colSourceDevice.Index].Value = device.Name;
				row.Cells[colSourceInput.Index].Value = (channel != null) ? channel.Name : string.Empty;

				DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)row.Cells[colCalibrate.Index];
				// Typing the cell as bool with indeterminate mapped to false lets the handler cast
				// the committed value straight to bool.
				chkCell.ValueType = typeof(bool);
				chkCell.FalseValue = chkCell.IndeterminateValue = false;
				chkCell.TrueValue = true;
				chkCell.Value = analogInput.UseWithGroupAdjustment;
			}

			mInitialized = true;
		}

		private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			if (!mInitialized) return;
			// Only broadcasts selection made by the user in the grid, not rows selected
			// programmatically by ElementSelect.
			if (dgvGroupAdjustment.Focused == true)
			{
				if (dgvGroupAdjustment.SelectedRows.Count > 0)
				{
					BoxElement element = dgvGroupAdjustment.SelectedRows[0].Tag as BoxElement;
					if (element != null) element.selectedBoxElement(this, element);
				}
			}
		}

		private void dgvGroupAdjustment_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (!mInitialized || !dgvGroupAdjustment.IsCurrentCellDirty) return;

			// Commits the checkbox immediately so the cell already holds the new value, instead of
			// waiting for the cell to lose focus.
			dgvGroupAdjustment.CommitEdit(DataGridViewDataErrorContexts.Commit);

			for (int i = dgvGroupAdjustment.SelectedRows.Count - 1; i >= 0; i--)
			{
				DataGridViewRow selectedRow = dgvGroupAdjustment.SelectedRows[i];
				AnalogInputSource analogInput = selectedRow.Tag as AnalogInputSource;

				// Old value comes from the model and new value from the committed cell, so the
				// command records the change being made.
				CmdStack.add(new CmdValueChanged(analogInput, "UseWithGroupAdjustment", analogInput.UseWithGroupAdjustment, (bool)selectedRow.Cells[colCalibrate.Index].Value), true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			mLinkedGA = null;
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
	}
}
