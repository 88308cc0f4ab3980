/*
 * Edits the channel condition and on/off state of six power supply children of the sheet's box
 * element, one row each. Each row's combo box and check box carry the same power supply in their
 * Tag. The constructor fills the Tags, the channel lists and the controls, in that order. User
 * edits reach the model only as undoable commands on CmdStack. The resulting notifications arrive
 * in ElementUpdate, which calls UpdateFromData to copy the model back into the controls.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Properties;

namespace RaceCon.GuiLayer
{
	// en:	For Vehicle Dynamcis Shaker Systems
	// de:	Für Fahrdynamische Shaker Systeme
	public sealed partial class QuarterSuspensionPowerSupplySheet : BaseSheet
	{
		/// <summary>
		/// Builds the designer controls only; no power supply is stored in any Tag.
		/// </summary>
		private QuarterSuspensionPowerSupplySheet()
		{
			InitializeComponent();
		}

		public QuarterSuspensionPowerSupplySheet(BaseView view, BoxElement cg65Device)
			: base(view, cg65Device)
		{
			InitializeComponent();
			Dock = DockStyle.Fill;

			pnlHeader.BackColor = IxdalinColors.getDefaultBackgroundColor();
			tblLayout.BackColor = IxdalinColors.getBrightBackgroundColor();

			// Sort power supplies by Id
			List<QuarterSuspensionPowerSupply> powerSupplies = BoxElement.getDirectBoxElementList<QuarterSuspensionPowerSupply>();
			// Sorting by Id fixes which child lands in which row; the six index reads below need
			// at least six children, or the list indexer throws.
			powerSupplies.Sort((ps1, ps2) => ps1.Id.CompareTo(ps2.Id));

			// store backing refs
			cmbcondPowSply1.Tag = chkActivePwrSply1.Tag = powerSupplies[0];
			cmbcondPowSply2.Tag = chkActivePwrSply2.Tag = powerSupplies[1];
			cmbcondPowSply3.Tag = chkActivePwrSply3.Tag = powerSupplies[2];
			cmbcondPowSply4.Tag = chkActivePwrSply4.Tag = powerSupplies[3];
			cmbcondPowSply5.Tag = chkActivePwrSply5.Tag = powerSupplies[4];
			cmbcondPowSply6.Tag = chkActivePwrSply6.Tag = powerSupplies[5];

			// Tags must be set before these calls, because UpdateFromData and the change handlers
			// cast each Tag to QuarterSuspensionPowerSupply.
			InitializeChannelComboBoxes();
			UpdateFromData();
		}

		/// <summary>
		/// Refreshes for three cases: the sheet's own element with any action, a child power supply
		/// whose value or name changed, and any Channel with any action, so created, deleted or
		/// renamed channels show up.
		/// </summary>
		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			base.ElementUpdate(element, action);

			if (Equals(element, BoxElement))
			{
				UpdateFromData();
			}
			else if ( element.isChild( BoxElement) && 
				element is QuarterSuspensionPowerSupply &&
				(action == BoxElementAction.ValueChanged || action == BoxElementAction.NameChanged))
			{
				UpdateFromData();
			}
			// MC2-31814:Create, delete, rename channel updates GUI box power supply mapping list
			else if (element is Channel)
			{
				UpdateFromData();
			}
		}

		/// <summary>
		/// Only the sheet's own element counts as supported; children and channels do not.
		/// </summary>
		public override bool IsSupported(object element)
		{
			return Equals(element, BoxElement);
		}

		#region Channel/Condition Control Initialization
		private void AddChannelCondition(object sender, ImageItemEventArgs e)
		{
			AddChannelCondition<ConditionSourceEvaluation>(e.Control);
		}

		private void AddChannelConditionCombination(object sender, ImageItemEventArgs e)
		{
			AddChannelCondition<ConditionSourceCombination>(e.Control);
		}

		/// <summary>
		/// The new source is created through platformDevice, which is null when BoxElement is not a
		/// Platform; then nothing is added. On success the list is rebuilt, so it contains the
		/// channel owned by the new condition, and that channel is selected.
		/// </summary>
		private void AddChannelCondition<T>(ComboBoxEdit comboBoxEdit)
			where T : ConditionSourceBase
		{
			T newCondition = platformDevice?.addPinlessSource<T>(ParentForm);
			if (newCondition == null)
				return;

			FillCombobox(comboBoxEdit);
			comboBoxEdit.SelectedItem = newCondition.getDirectBoxElement<Channel>();
		}


		// en:	Put in an extra function initializing the channel ComboBoxes.
		//		Constructor is getting far too complex.
		// de:	Eine extra Funktion, um die Channel ComboBoxes zu initialisieren.
		//		Der Konstruktor wird dabei unübersichtlich.
		private void InitializeChannelComboBoxes()
		{
			// These two entries sit in every list beside the channels; both end in
			// AddChannelCondition<T>, with the evaluation or combination type and the clicked
			// control.
			List<ClickListItem> clickListItems = new List<ClickListItem>
			{
				new ClickListItem( Resources.strAddCondition, AddChannelCondition, Resources.AddCondition),
				new ClickListItem( Resources.strAddConditionCombination, AddChannelConditionCombination, Resources.AddCondition)
			};

			// Built once and shared by all six boxes at setup; each DropDown then rebuilds its
			// list from the current channels.
			List<object> inputChannelItems = GetInputChannelItems();

			// Fill all comboboxes
			FillCombobox(cmbcondPowSply1, inputChannelItems, clickListItems);
			cmbcondPowSply1.DropDown += FillCombobox;
			FillCombobox(cmbcondPowSply2, inputChannelItems, clickListItems);
			cmbcondPowSply2.DropDown += FillCombobox;
			FillCombobox(cmbcondPowSply3, inputChannelItems, clickListItems);
			cmbcondPowSply3.DropDown += FillCombobox;
			FillCombobox(cmbcondPowSply4, inputChannelItems, clickListItems);
			cmbcondPowSply4.DropDown += FillCombobox;
			FillCombobox(cmbcondPowSply5, inputChannelItems, clickListItems);
			cmbcondPowSply5.DropDown += FillCombobox;
			FillCombobox(cmbcondPowSply6, inputChannelItems, clickListItems);
			cmbcondPowSply6.DropDown += FillCombobox;
		}

		/// <summary>
		/// DropDown handler; the cast requires the sender to be a ComboBoxEdit.
		/// </summary>
		private void FillCombobox(object sender, EventArgs e)
		{
			FillCombobox((ComboBoxEdit)sender);
		}

		private void FillCombobox(ComboBoxEdit comboBoxEdit, List<ClickListItem> clickListItems = null)
		{
			FillCombobox(comboBoxEdit, GetInputChannelItems(), clickListItems);
		}

		/// <summary>
		/// With null click items only the channels are passed to fillItemList.
		/// </summary>
		private void FillCombobox(ComboBoxEdit comboBoxEdit, List<object> inputChannelItems, List<ClickListItem> clickListItems)
		{
			if (clickListItems == null)
			{
				comboBoxEdit.fillItemList(inputChannelItems);
			}
			else
			{
				comboBoxEdit.fillItemList(inputChannelItems, clickListItems.ToArray());
			}
		}

		private List<object> GetInputChannelItems()
		{
			List<object> inputChannelItems = platformDevice
				.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels)
				.Cast<object>()
				.ToList();

			// The empty string at index 0 is the "no channel" choice; because it is not a
			// BoxElement, picking it makes CmdValueChanged set Channel to null.
			inputChannelItems.Insert(0, string.Empty);

			return inputChannelItems;
		}

		#endregion

		#region UI methods

		void UpdateFromData()
		{
			// The constructor sets all twelve Tags together, so checking the last one covers them;
			// when it is unset, only the header and enabled state are refreshed.
			if (chkActivePwrSply6.Tag != null)
			{
				cmbcondPowSply1.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply1.Tag).getRefElement<Channel>();
				cmbcondPowSply2.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply2.Tag).getRefElement<Channel>();
				cmbcondPowSply3.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply3.Tag).getRefElement<Channel>();
				cmbcondPowSply4.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply4.Tag).getRefElement<Channel>();
				cmbcondPowSply5.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply5.Tag).getRefElement<Channel>();
				cmbcondPowSply6.SelectedItem = ((QuarterSuspensionPowerSupply)cmbcondPowSply6.Tag).getRefElement<Channel>();

				chkActivePwrSply1.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply1.Tag).Active;
				chkActivePwrSply2.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply2.Tag).Active;
				chkActivePwrSply3.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply3.Tag).Active;
				chkActivePwrSply4.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply4.Tag).Active;
				chkActivePwrSply5.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply5.Tag).Active;
				chkActivePwrSply6.Checked = ((QuarterSuspensionPowerSupply)chkActivePwrSply6.Tag).Active;
			}

			// Header image and title are read from BoxElement on every call, so a rename of the
			// element shows here.
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			pnlHeader.LabelText = string.Format(Resources.strPowerSupplyDesc, BoxElement.Name);

			// protected element?
			tblLayout.Enabled = !BoxElement.IsProtected();
		}
		#endregion

		#region Events
		/// <summary>
		/// A null selection or the empty entry yields no BoxElement, so the ?? false skips editing.
		/// Only when RequestEditing returns true are the combo and the rows refreshed.
		/// </summary>
		void CmbcondPowSplyEditButtonClicked(object sender, EventArgs e)
		{
			ComboBoxEdit combo = sender as ComboBoxEdit;
			if ((combo?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
			{
				combo.Refresh(); // needed to update name in combobox
				UpdateFromData();
			}
		}

		void CmbcondPowSplyValueChanged(object sender, EventArgs e)
		{
			ComboBoxEdit combo = (ComboBoxEdit)sender;
			QuarterSuspensionPowerSupply powerSupply = (QuarterSuspensionPowerSupply)combo.Tag;

			// Equal when UpdateFromData just set this selection from the model; returning here
			// keeps a model refresh from pushing a second command.
			if (Equals(combo.SelectedItem, powerSupply.getRefElement<Channel>()))
				return;

			// The channel is not written here; the command carries the power supply, property
			// name, old and new value, and CmdStack applies it.
			CmdStack.add(new CmdValueChanged(powerSupply, "Channel", powerSupply.Channel, combo.SelectedItem as BoxElement,
					string.Format(Resources.strChangedCondition, powerSupply.Name)));
		}

		void ChkActivePwrSplyCheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			QuarterSuspensionPowerSupply powerSupply = (QuarterSuspensionPowerSupply)checkBox.Tag;

			// Same guard as for the combo: a Checked value set from the model matches Active, so
			// no command is added.
			if (checkBox.Checked == powerSupply.Active)
				return;

			CmdStack.add(new CmdValueChanged(powerSupply, "Active", powerSupply.Active, checkBox.Checked,
					string.Format(Resources.strChangedActiveState, powerSupply.Name)));
		}
		#endregion
	}
}
