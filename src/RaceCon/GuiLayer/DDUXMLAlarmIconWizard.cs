/*
 * Lets the user edit an alarm icon display element and then either commit or undo the edits. The
 * constructor snapshots the element with Clone and keeps its LinkedChannel, fills the channel
 * pickers from the owning Platform, loads the controls, and only then subscribes the change
 * handlers. From then on each handler writes its control's value straight into the live element,
 * so the element reflects the dialog while it is open. When a dialog button is clicked,
 * setElementChanges compares the live element with the snapshot. OK turns each difference into one
 * undoable command group, and Cancel or Close copies the snapshot values back.
 */
namespace RaceCon.GuiLayer
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	using App.Properties;

	using GardeVik;

	using RaceCon.Common;
	using RaceCon.FileWriter.DDUXMLSupport;
	using RaceCon.Model;
	using RaceCon.Model.Devices;
	using RaceCon.Model.DisplayElements;
	using RaceCon.Model.Signals;

	///<summary>
	/// This class defines the wizard for the dynamic alarm icon Element
	/// </summary>
	public sealed partial class DDUXMLAlarmIconWizard : DialogForm
	{
		#region Class/Method Summary <<ClassInfo>>

		/**
		@class DDUXMLAlarmIconWizard
		@brief Element-Wizard for alarm icon element. 
		@ingroup GuiLayer
		<BR><BR>
		*/

		#endregion

		#region Methods <<Methods>>

		#region Constructor <<Constructor>>

		///<summary>
		/// Constructor
		///</summary>
		///<param name="element">The DDUXML-Display element for which the element-wizard should be displayed.</param>
		public DDUXMLAlarmIconWizard(XmlDisplayAlarmIconElement element)
		{
			InitializeComponent();
			HeaderImage = Resources.alert_48;
			btnBrowse.Image = Resources.picture_16;
			if (element != null)
			{
				// The group display owns the alarm reset channel. It is the target of the
				// reset-channel command in setElementChanges and the source of the device used by
				// the reset-channel "add" actions.
				this.mGroupDisplay = element.getParent<GroupDisplay>();
			}

			btnBrowse.Text = string.IsNullOrEmpty(element.ImageName) ? "..." : element.ImageName;

			this.mElement = element;

			// The clone supplies the "old" values for every property compared in setElementChanges
			// and the values written back on revert.
			this.mClonedElement = element.Clone() as XmlDisplayAlarmIconElement;
			// The starting LinkedChannel is held separately. The common-tab check in
			// setElementChanges compares the live value with it.
			this.mClonedLimitChannel = element.LinkedChannel;

			// An image change is tracked by this flag rather than by comparing images; only
			// updateImage sets it.
			this.mBitmapChanged = false;

			// The channel pickers are filled only when the element's parent sits on a Platform.
			// Otherwise both pickers and their labels are disabled and keep no items.
			if (element.Parent.getDevice() is Platform platform)
			{
				var itemList = new List<ClickListItem>();

				// These entries are passed to fillItemList alongside the channels. Each one points
				// at a handler that creates a new condition source and then selects its channel.
				itemList.Add(new ClickListItem(Resources.strAddCondition, this.addCondition, Resources.AddCondition, null));
				itemList.Add(new ClickListItem(Resources.strAddConditionCombination, this.addConditionCombination, Resources.AddCondition, null));

				var conditionChannels = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels) as IEnumerable<object>);
				// A blank entry is put first so the condition picker offers an empty choice at the
				// top.
				conditionChannels.Insert(0, string.Empty);
				cbxConditionChannel.fillItemList(conditionChannels, itemList.ToArray());

				itemList = new List<ClickListItem>();
				itemList.Add(new ClickListItem(Resources.strAddCondition, this.AddAlertConditionChannels, Resources.AddCondition, null));
				itemList.Add(new ClickListItem(Resources.strAddConditionCombination, this.AddAlertConditionCombinationChannels, Resources.AddCondition, null));

				var conditions = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels) as IEnumerable<object>);
				// Here the blank entry goes at the end of the reset-channel list instead of the
				// start.
				conditions.Add(string.Empty);
				cmbAlarmResetChannel.fillItemList(conditions, itemList.ToArray());

				// The picker starts on the group display's current reset channel.
				// setElementChanges later compares the picker's selection with this same property.
				cmbAlarmResetChannel.SelectedItem = mGroupDisplay.LinkedConditionChannel;
			}
			else
			{
				cbxConditionChannel.Enabled = false;
				label3.Enabled = false;
				cmbAlarmResetChannel.Enabled = false;
				label4.Enabled = false;
			}

			pnlAlertChannelInfo.InfoIcon = Resources.info;

			// The transparency panel gets both the snapshot and the live element. It records or
			// reverts its own edits when setElementChanges hands it the shared command list.
			pnlTransparency.Intialize(this.toolTip, this.mClonedElement, this.mElement);

			//ToolTip
			this.toolTip.SetToolTip(this.btnBrowse, Resources.strToolTipBrowseImage);
			this.toolTip.SetToolTip(this.cbxConditionChannel.getToolTipControl(), Resources.strToolTipConditionChannel);

			//Set Common and Mark values
			this.cbxConditionChannel.SelectedItem = this.mElement.LimitChannel;

			//Alarm representation
			alarmRepresCtrl.cmbResetMode.SelectedItem = EnumDesc.GetDescription(this.mElement.VisMode);
			// Combo items are enum descriptions, so values are shown through
			// EnumDesc.GetDescription. The handlers map the text back with EnumDesc.GetValue.
			alarmRepresCtrl.cmbBlinkMode.SelectedItem = EnumDesc.GetDescription(this.mElement.BlinkMode);

			// The chained assignment ticks the checkbox and enables its numeric box from the same
			// stored flag, so a box is editable only while its option is on.
			alarmRepresCtrl.chbMinDispTime.Checked = alarmRepresCtrl.nudMinDispTime.Enabled = this.mElement.IsMinDispTimeChecked;
			alarmRepresCtrl.chbAutoResetTime.Checked = alarmRepresCtrl.nudAutoResetTime.Enabled = this.mElement.IsAutoResetTimeCheckted;
			alarmRepresCtrl.chbRetriggerTime.Checked = alarmRepresCtrl.nudRetriggerTime.Enabled = this.mElement.IsRetriggerTimeChecked;

			// Initial values are loaded before the handlers below are attached, so loading them
			// does not write back into the element.
			alarmRepresCtrl.setTimingValues(this.mElement.MinDispTime, this.mElement.AutoResetTime, this.mElement.RetriggerTime);

			//register eventhandlers
			cbxConditionChannel.ValueChanged += new EventHandler(cbxConditionChannel_ValueChanged);
			// The handlers are attached only after every control holds its initial value.
			alarmRepresCtrl.cmbResetMode.SelectedIndexChanged += new EventHandler(cbxResetable_SelectedIndexChanged);
			alarmRepresCtrl.cmbBlinkMode.SelectedIndexChanged += new EventHandler(cbxBlinkMode_SelectedIndexChanged);
			alarmRepresCtrl.nudMinDispTime.ValueChanged += new EventHandler(nudMinDisplayTime_ValueChanged);
			alarmRepresCtrl.nudAutoResetTime.ValueChanged += new EventHandler(nudAutoResetTime_ValueChanged);
			alarmRepresCtrl.nudRetriggerTime.ValueChanged += new EventHandler(nudRetriggerTime_ValueChanged);
			alarmRepresCtrl.chbMinDispTime.CheckedChanged += new EventHandler(chbxMinDispTime_CheckedChanged);
			alarmRepresCtrl.chbAutoResetTime.CheckedChanged += new EventHandler(chbxAutoResetTime_CheckedChanged);
			alarmRepresCtrl.chbRetriggerTime.CheckedChanged += new EventHandler(chbxRetriggerTime_CheckedChanged);
		}
		#endregion Constructor <<Constructor>>

		#region Public Methods <<PublicMethods>>

		/// <summary>
		/// Stores changes of the element by adding a Command to command stack.
		/// But, if parameter revertChanges is set then all changes are reverted and no Command is added to command stack.
		/// </summary>
		/// <param name="revertChanges">if true then all changes are reverted and no Command is added to command stack</param>
		public void setElementChanges(bool revertChanges)
		{
			// Every detected change is collected here so that one commit becomes a single
			// command-stack entry.
			var cmdList = new List<ICmd>();

			//PropertyGrid changes Background and Transp Tab are saved
			pnlTransparency.SetElementChanges(revertChanges, cmdList);

			//GraphicsTab
			if (this.mBitmapChanged)
			{
				// On revert, Image and ImageName are copied back from the snapshot. On commit, the
				// snapshot value is the old value and the live value is the new one.
				if (revertChanges)
				{
					mElement.Image = this.mClonedElement.Image;
					mElement.ImageName = this.mClonedElement.ImageName;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(this.mElement, "Image", this.mClonedElement.Image, this.mElement.Image, null));
					cmdList.Add(new CmdValueChanged(this.mElement, "ImageName", this.mClonedElement.ImageName, this.mElement.ImageName, null));
				}
			}

			//Alarm representation tab
			if (mElement.VisMode != mClonedElement.VisMode)
			{
				// Each block below follows the same pattern: it acts only when the live value
				// differs from the snapshot. For example, if MinDispTime started at 500 and was
				// set to 800, OK records a change from 500 to 800, and Cancel writes 500 back.
				if (revertChanges)
				{
					mElement.VisMode = this.mClonedElement.VisMode;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "VisMode", this.mClonedElement.VisMode, mElement.VisMode, null));
				}
			}
			if (mElement.BlinkMode != mClonedElement.BlinkMode)
			{
				if (revertChanges)
				{
					mElement.BlinkMode = this.mClonedElement.BlinkMode;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "BlinkMode", this.mClonedElement.BlinkMode, mElement.BlinkMode, null));
				}
			}
			if (mElement.MinDispTime != mClonedElement.MinDispTime)
			{
				if (revertChanges)
				{
					mElement.MinDispTime = this.mClonedElement.MinDispTime;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "MinDispTime", this.mClonedElement.MinDispTime, mElement.MinDispTime, null));
				}
			}
			if (mElement.AutoResetTime != mClonedElement.AutoResetTime)
			{
				if (revertChanges)
				{
					mElement.AutoResetTime = this.mClonedElement.AutoResetTime;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "AutoResetTime", this.mClonedElement.AutoResetTime, mElement.AutoResetTime, null));
				}
			}
			if (mElement.RetriggerTime != mClonedElement.RetriggerTime)
			{
				if (revertChanges)
				{
					mElement.RetriggerTime = this.mClonedElement.RetriggerTime;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "RetriggerTime", this.mClonedElement.RetriggerTime, mElement.RetriggerTime, null));
				}
			}
			if (mElement.IsMinDispTimeChecked != mClonedElement.IsMinDispTimeChecked)
			{
				if (revertChanges)
				{
					mElement.IsMinDispTimeChecked = this.mClonedElement.IsMinDispTimeChecked;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "IsMinDispTimeChecked", this.mClonedElement.IsMinDispTimeChecked, mElement.IsMinDispTimeChecked, null));
				}
			}
			if (mElement.IsAutoResetTimeCheckted != mClonedElement.IsAutoResetTimeCheckted)
			{
				if (revertChanges)
				{
					mElement.IsAutoResetTimeCheckted = this.mClonedElement.IsAutoResetTimeCheckted;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "IsAutoResetTimeCheckted", this.mClonedElement.IsAutoResetTimeCheckted, mElement.IsAutoResetTimeCheckted, null));
				}
			}
			if (mElement.IsRetriggerTimeChecked != mClonedElement.IsRetriggerTimeChecked)
			{
				if (revertChanges)
				{
					mElement.IsRetriggerTimeChecked = this.mClonedElement.IsRetriggerTimeChecked;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "IsRetriggerTimeChecked", this.mClonedElement.IsRetriggerTimeChecked, mElement.IsRetriggerTimeChecked, null));
				}
			}

			//common tab
			if (mElement.LinkedChannel != mClonedLimitChannel)
			{
				if (revertChanges)
				{
					mElement.LinkedChannel = mClonedLimitChannel;
				}
				else
				{
					cmdList.Add(new CmdValueChanged(mElement, "LinkedChannel", mClonedLimitChannel, mElement.LinkedChannel, null));
				}
			}

			// The reset channel is handled only on commit. No handler writes it to the group
			// display while the dialog is open, so there is nothing to undo on revert. Equals is
			// used because the selection may be a channel, the blank string or null.
			if (!revertChanges && this.mGroupDisplay != null && !Equals(cmbAlarmResetChannel.SelectedItem, this.mGroupDisplay.LinkedConditionChannel))
			{
				var scanChannel = cmbAlarmResetChannel.SelectedItem;
				cmdList.Add(new CmdValueChanged(this.mGroupDisplay, "LinkedConditionChannel", this.mGroupDisplay.LinkedConditionChannel, scanChannel, null));
			}

			// When nothing differs, no empty command is pushed onto the stack.
			if (cmdList.Count == 0)
			{
				return;
			}

			// All collected changes go into one CmdActionList, so a single undo reverses the whole
			// dialog session.
			CmdStack.add(new CmdActionList(cmdList, string.Format(Resources.strDisplayElementChanged, this.mElement.Name)), true);
		}
		#endregion

		#region Private Event Handler <<PrivateEvents>>

		private void addCondition(object sender, EventArgs e)
		{
			// A new condition is created only for a Platform device. When addPinlessSource returns
			// nothing of the expected type, the picker is left as it was.
			if (this.mElement.Parent.getDevice() is Platform platform)
			{
				if (platform.addPinlessSource<ConditionSourceEvaluation>(ParentForm) is ConditionSourceEvaluation conditionSourceEvaluation)
				{
					// The list is rebuilt from the platform so the newly created source's channel
					// is present before it is selected.
					var conditions = new List<object>();
					conditions.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
					cbxConditionChannel.fillItemList(conditions);
					cbxConditionChannel.SelectedItem = conditionSourceEvaluation.getDirectBoxElement<Channel>();
				}
			}
		}

		private void addConditionCombination(object sender, EventArgs e)
		{
			if (this.mElement.Parent.getDevice() is Platform platform)
			{
				// Same flow as addCondition, but it creates a combination source.
				if (platform.addPinlessSource<ConditionSourceCombination>(ParentForm) is ConditionSourceCombination conditionSourceCombination)
				{
					var conditions = new List<object>();
					conditions.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
					cbxConditionChannel.fillItemList(conditions);
					cbxConditionChannel.SelectedItem = conditionSourceCombination.getDirectBoxElement<Channel>();
				}
			}
		}

		/// <summary>
		/// ButtonsType values other than OK, Cancel and Close fall through the switch, so the
		/// element is left as it is.
		/// </summary>
		private void DDUXMLAlarmIconWizard_ButtonClicked(object sender, EventArgs e)
		{
			// Each dialog button carries its ButtonsType in Tag. OK commits the edits, while
			// Cancel and Close both revert them.
			switch ((ButtonsType)(sender as Button).Tag)
			{
				case ButtonsType.OK:
					{
						setElementChanges(false);
						break;
					}
				case ButtonsType.Cancel:
				case ButtonsType.Close:
					{
						setElementChanges(true);
						break;
					}
			}
		}

		private void cbxResetable_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The selected description text is converted back into a VisMode value. The property
			// is set only when it actually differs.
			var visMode = (DDUXMLDisplay.VisMode)EnumDesc.GetValue(typeof(DDUXMLDisplay.VisMode), alarmRepresCtrl.cmbResetMode.SelectedItem.ToString());
			if (this.mElement.VisMode != visMode)
			{
				mElement.VisMode = visMode;
			}
		}

		///<summary>
		/// Eventhandler for the Valuechanged event of the buttonEdit window.
		///</summary>
		private void cbxConditionChannel_ValueChanged(object sender, EventArgs e)
		{
			// A reference check skips the write when the selection already matches the element.
			if (ReferenceEquals(this.mElement.LimitChannel, cbxConditionChannel.SelectedItem))
			{
				return;
			}
			this.mElement.LimitChannel = (Channel)cbxConditionChannel.SelectedItem;
		}

		private void cbxChannel_EditButton_Clicked(object sender, EventArgs e)
		{
			// Both channel pickers share this handler, and sender tells them apart. Only a
			// selected BoxElement is edited, and the picker is refreshed only when RequestEditing
			// returns true, so an edited name shows at once.
			var comboBox = sender as ComboBoxEdit;
			if (comboBox?.SelectedItem is BoxElement dataObject && dataObject.RequestEditing(sender))
			{
				comboBox.Refresh();
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			var oFile = ApplicationPaths.GetOpenFileDlg();
			oFile.Title = Resources.strBitmapDialogDesc;
			oFile.Filter = Resources.strImageFileFilter;
			oFile.InitialDirectory = ApplicationPaths.AppLastBackgroundImageFilePath;
			oFile.CheckFileExists = true;
			if (DialogResult.OK != oFile.ShowDialog(this))
			{
				return;
			}
			// The chosen folder is saved before loading, so the next browse starts there even if
			// the image cannot be read.
			this.mSourceImage = oFile.FileName;
			ApplicationPaths.AppLastBackgroundImageFilePath = oFile.FileName;
			updateImage();
		}

		private void updateImage()
		{
			try
			{
				//Using stream makes handling of really large images possible (with Image.FromFile() only small ones can be handled).
				using (var fileStream = new FileStream(mSourceImage, FileMode.Open, FileAccess.Read))
				{
					// The memory stream is not disposed because Image.FromStream needs its stream
					// for the image's lifetime. The file itself is released when the using block
					// ends.
					var memoryStream = new MemoryStream();
					fileStream.CopyTo(memoryStream);
					// CopyTo leaves the position at the end, so it is rewound before decoding.
					memoryStream.Position = 0;
					// The image goes into the live element at once. Only after ImageName and the
					// button text are set is the change flag raised for setElementChanges.
					this.mElement.Image = Image.FromStream(memoryStream);
					this.mElement.ImageName = Path.GetFileNameWithoutExtension(mSourceImage);
					btnBrowse.Text = this.mElement.ImageName;
					this.mBitmapChanged = true;
				}
			}
			catch (Exception ex)
			{
				// The message shows the inner exception's text when there is one. Clearing
				// mSourceImage leaves mBitmapChanged untouched, so a failed load adds no image
				// command.
				TaskDialog.MessageBox(this, Resources.strBitmapDialogDesc, string.Format(Resources.strOpenImageFileFailedMain, Path.GetFileName(mSourceImage)), ex.InnerException != null ? ex.InnerException.Message : ex.Message, TaskDialogButtons.OK, SysIcons.Error, false);
				mSourceImage = null;
			}
		}

		private void nudRetriggerTime_ValueChanged(object sender, EventArgs e)
		{
			// NumericUpDown.Value is decimal, and the int cast drops any fraction; for example,
			// 2.7 becomes 2.
			this.mElement.RetriggerTime = (int)this.alarmRepresCtrl.nudRetriggerTime.Value;
		}

		private void nudAutoResetTime_ValueChanged(object sender, EventArgs e)
		{
			this.mElement.AutoResetTime = (int)this.alarmRepresCtrl.nudAutoResetTime.Value;
		}

		private void nudMinDisplayTime_ValueChanged(object sender, EventArgs e)
		{
			this.mElement.MinDispTime = (int)this.alarmRepresCtrl.nudMinDispTime.Value;
		}

		/// <summary>
		/// As with the reset mode, the description text is mapped back to the enum. Here it is
		/// assigned without first checking whether it differs.
		/// </summary>
		private void cbxBlinkMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			var blinkMode = (DDUXMLDisplay.BlinkModes)EnumDesc.GetValue(typeof(DDUXMLDisplay.BlinkModes), alarmRepresCtrl.cmbBlinkMode.SelectedItem.ToString());
			this.mElement.BlinkMode = blinkMode;
		}

		private void chbxRetriggerTime_CheckedChanged(object sender, EventArgs e)
		{
			// One chained assignment enables or disables the numeric box and stores the flag in
			// the element, so the two cannot disagree.
			this.mElement.IsRetriggerTimeChecked = this.alarmRepresCtrl.nudRetriggerTime.Enabled = this.alarmRepresCtrl.chbRetriggerTime.Checked;
		}

		private void chbxAutoResetTime_CheckedChanged(object sender, EventArgs e)
		{
			this.mElement.IsAutoResetTimeCheckted = this.alarmRepresCtrl.nudAutoResetTime.Enabled = this.alarmRepresCtrl.chbAutoResetTime.Checked;
		}

		private void chbxMinDispTime_CheckedChanged(object sender, EventArgs e)
		{
			this.mElement.IsMinDispTimeChecked = this.alarmRepresCtrl.nudMinDispTime.Enabled = this.alarmRepresCtrl.chbMinDispTime.Checked;
		}

		private void AddAlertConditionChannels(object sender, EventArgs e)
		{
			// The reset-channel actions use the group display's device, not the element's parent.
			// When there is no group display, the null-conditional makes the action do nothing.
			if (this.mGroupDisplay?.getDevice() is Platform platform)
			{
				if (platform.addPinlessSource<ConditionSourceEvaluation>(ParentForm) is ConditionSourceEvaluation conditionSourceEvaluation)
				{
					var conditions = new List<object>();
					conditions.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
					// The list is refilled from the platform before the new condition's channel is
					// selected.
					cmbAlarmResetChannel.fillItemList(conditions);
					cmbAlarmResetChannel.SelectedItem = conditionSourceEvaluation.getDirectBoxElement<Channel>();
				}
			}
		}

		private void AddAlertConditionCombinationChannels(object sender, EventArgs e)
		{
			if (this.mGroupDisplay?.getDevice() is Platform platform)
			{
				if (platform.addPinlessSource<ConditionSourceCombination>(ParentForm) is ConditionSourceCombination conditionSourceCombination)
				{
					var conditions = new List<object>();
					conditions.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
					cmbAlarmResetChannel.fillItemList(conditions);
					cmbAlarmResetChannel.SelectedItem = conditionSourceCombination.getDirectBoxElement<Channel>();
				}
			}
		}
		#endregion
		#endregion Methods <<Methods>>

		#region Attributes

		/// <summary>
		/// The live element that the handlers change while the dialog is open.
		/// </summary>
		private readonly XmlDisplayAlarmIconElement mElement;
		/// <summary>
		/// The snapshot taken when the dialog opened, used as the baseline for commit and revert.
		/// </summary>
		private readonly XmlDisplayAlarmIconElement mClonedElement;
		/// <summary>
		/// Set only after updateImage succeeds. It decides whether the image and its name take part
		/// in setElementChanges.
		/// </summary>
		private bool mBitmapChanged;
		/// <summary>
		/// The LinkedChannel value captured when the dialog opened.
		/// </summary>
		private readonly Channel mClonedLimitChannel;
		/// <summary>
		/// The path of the last chosen image file; it is cleared when loading fails.
		/// </summary>
		private string mSourceImage;
		/// <summary>
		/// The group display found above the element; it is null when no element was passed in.
		/// </summary>
		private readonly GroupDisplay mGroupDisplay;
		#endregion Attributes
	}
}
