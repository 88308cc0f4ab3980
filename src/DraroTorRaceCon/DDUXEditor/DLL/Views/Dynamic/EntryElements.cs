/*
 * Builds the editor control for one toolbox entry and binds it to the property dictionaries of
 * every element shown in the panel. CreateControl picks a builder from the runtime type of the
 * entry's edit type; each builder sets up a representer control, attaches a TagOfControl whose
 * handler pushes user edits through SetValueHelper to the device, and places the control in the
 * supplied layout item. Each builder then makes sure every displayed element has a property under
 * the entry's parameter key. Missing properties get a default value, the device's communication
 * renderer and a CtrId copied from the first element. The file-open path also loads, downsizes and
 * stores an image before recording its file name.
 */
namespace DraroTorRaceCon.DDUXEditor.DLL.Views.Dynamic
{
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraLayout;

	using DraroTorRaceCon.DDUXEditor.Model;
	using DraroTorRaceCon.DDUXEditor.Model.Types;
	using ChannelType = DraroTorRaceCon.DDUXEditor.Model.Types.ChannelType;

	using RaceCon.Common;
	using RaceCon.GuiLayer;
	using RaceCon.Model;
	using RaceCon.Model.Devices;
	using RaceCon.Model.Signals;

	using DraroTorRaceCon.DDUXEditor.DLL.Model;
	using DraroTorRaceCon.DDUXEditor.DLL.View;
	using DraroTorRaceCon.DDUXEditor.DLL.views.layoutControlItems;
	using DraroTorRaceCon.DDUXEditor.Interfaces;
	using DraroTorRaceCon.DDUXEditor.Views.Utilities;

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
	using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;

	/// <summary>
	/// Holds no fields; every builder works only on its arguments, so one instance can serve any
	/// number of entries and devices.
	/// </summary>
	internal sealed class EntryElements
	{
		/// <summary>
		/// Refills the channel combo each time its list drops down, so the choices follow the
		/// platform's current channels. The list always starts with an empty string as a blank
		/// choice, and master device channels are never offered. A filter naming BooleanChannel or
		/// ConditionalChannels yields boolean inputs, SpeedChannel yields speed inputs, and
		/// anything else, including a null filter, yields all input channels.
		/// </summary>
		private static void FillChannelCtrl(ChannelEditRepresenter cbEdit, MxeEntry entry, Platform platform)
		{
			cbEdit.Name = entry.MxaAlias;
			List<object> items = new List<object> { string.Empty };
			const AvailableChannelsMode availableChannelsMode = AvailableChannelsMode.AllButMasterDeviceChannels;
			// The hard cast assumes the entry's edit type is a combo box, which holds because this
			// is only reached from CreateChannelCtrl.
			var types = ((MxaEditTypeComboBox)entry.MxeEdit.MxaType).MxeFilter;
			if (types?.Contains("BooleanChannel") == true || types?.Contains("ConditionalChannels") == true)
			{
				items.AddRange(platform.getAvailableInputBooleanChannels(availableChannelsMode));
			}
			else if (types?.Contains("SpeedChannel") == true)
			{
				items.AddRange(platform.getAvailableSpeedInputChannels(availableChannelsMode, false, null));
			}
			else
			{
				items.AddRange(platform.getAvailableInputChannels(availableChannelsMode));
			}

			cbEdit.fillItemList(items);
		}

		/// <summary>
		/// An entry with no edit section gets no control and leaves the layout item untouched. A
		/// combo box whose source is neither "enum" nor "channel" also returns quietly, while any
		/// other unknown edit type throws ArgumentException.
		/// </summary>
		public void CreateControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			if (entry.MxeEdit == null)
				return;

			if (entry.MxeEdit.MxaType is MxaEditTypeTextBox)
			{
				CreateTextBoxControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeComboBox cbType)
			{
				switch (cbType.MxaSource)
				{
					case "enum":
						CreateDropDownCtrl(currentDisplayedElements, entry, lcItem, device);
						break;
					case "channel":
						CreateChannelCtrl(currentDisplayedElements, entry, lcItem, device);
						break;
				}

				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeNumericUpDown)
			{
				CreateNumericUpDownControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeTicDialogButton)
			{
				CreateTickEditControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeFileOpen)
			{
				CreateFileOpenControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeColorBox)
			{
				CreateColorBoxControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeCheckBox)
			{
				CreateCheckBoxControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			if (entry.MxeEdit.MxaType is MxaEditTypeRectangle)
			{
				CreateRectangleControl(currentDisplayedElements, entry, lcItem, device);
				return;
			}

			throw new ArgumentException($"Unsupported control type \"{entry.MxeEdit.MxaType}\".");
		}

		/// <summary>
		/// Checked state and the default for new properties both come from the same MxaValue
		/// string, which Convert.ToBoolean must be able to read as true or false.
		/// </summary>
		private void CreateCheckBoxControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			MxaEditTypeCheckBox cbType = (MxaEditTypeCheckBox)entry.MxeEdit.MxaType;
			CheckEditRepresenter representater = new CheckEditRepresenter
			{
				Checked = Convert.ToBoolean(cbType.MxaValue),
				Name = entry.MxaAlias
			};

			var tag = new TagOfControl(
				(sender, e) => ((TagOfControl)representater.Tag).SetValueHelper(representater.Checked, device),
				entry.MxaParam,
				entry.MxaType);

			representater.Tag = tag;
			representater.CheckedChanged += tag.DelegateValueChanged;

			lcItem.Control = representater;
			lcItem.Name = entry.MxaAlias;
			lcItem.TextVisible = true;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			var initValue = Convert.ToBoolean(cbType.MxaValue);

			// Elements that already hold this parameter keep their value; only missing entries get
			// the default, so the checkbox shows the template value, not the element's.
			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, initValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					// The CtrId is taken from the first property of the first element that has a
					// non-empty CtrId; if none has one, it stays null.
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// Extracts the colour hex digits from MxaValue with the entry's validation pattern. If
		/// nothing matches, it returns before creating any control, so the layout item keeps
		/// whatever control it had.
		/// </summary>
		private void CreateColorBoxControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			uint initialValue = 0;
			MxaEditTypeColorBox colorBoxEditType = (MxaEditTypeColorBox)entry.MxeEdit.MxaType;
			string matchResult = colorBoxEditType.MxaValue.GetRegexMatchResult(entry.MxeValidation.Value, RegexOptions.IgnoreCase);
			if (matchResult == string.Empty)
				return;

			// Six or fewer hex digits select an RGB picker, more select an ARGB picker. For
			// example "FF0000" (6 digits) gives RGB and "80FF0000" (8 digits) gives ARGB.
			ColorPickerRepresenter representer= matchResult.Length <= 6 ? 
				new ColorRGBPickerRepresenter() : (ColorPickerRepresenter)new ColorARGBPickerRepresenter();
			representer.Name = entry.MxaParam;

			// Hex parsing fills the bits directly, so "FF0000" becomes 0x00FF0000, an alpha of
			// zero, and "FFFFFFFF" parses to -1, which FromArgb reads as opaque white.
			int argb = int.Parse(matchResult, NumberStyles.HexNumber);
			Color color = Color.FromArgb(argb);
			initialValue = representer.ColorToUInt(color);

			var tag = new TagOfControlColorBox
			(
				(sender, e) =>
				{
					if (e != null)
					{
						ButtonPressedEventArgs buttonPressedEventArgs = e;
						// Only a click on the first editor button opens the colour dialog, and the
						// value is stored only when the dialog returns a colour.
						if (buttonPressedEventArgs.Button.Caption == representer.Properties.Buttons[0].Caption && representer.ShowColorChoiceDialog(out uint uintColor))
						{
							if (representer.Tag is TagOfControl tagOfControl)
								tagOfControl.SetValueHelper(uintColor, device);
						}
					}
				},
				(sender, e) =>
				{
					// Direct edits go through the control's EditValue, which is cast to Color and
					// converted with the same picker-specific ColorToUInt used for the default.
					if (representer.Tag is TagOfControl tagOfControl)
						tagOfControl.SetValueHelper(representer.ColorToUInt((Color)representer.EditValue), device);
				},
				entry.MxaParam,
				entry.MxaType
			);
			// Overwrites the name set from MxaParam above, so the control ends up named by the
			// alias.
			representer.Name = entry.MxaAlias;
			representer.Tag = tag;
			representer.ButtonClick += tag.DelegateButtonPressedChanged;
			representer.ColorChanged += tag.DelegateValueChanged;

			lcItem.Control = representer;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, initialValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}

		}

		/// <summary>
		/// The button opens a file dialog via OnFileOpenControlExecute; the tag carries the file
		/// mask, parameter and device that the handler reads back from the button.
		/// </summary>
		private void CreateFileOpenControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			MxaEditTypeFileOpen fileopenEditype = (MxaEditTypeFileOpen)entry.MxeEdit.MxaType;

			SimpleButtonRepresenter button = new SimpleButtonRepresenter()
			{
				Text = App.Properties.Resources.strDDUXFileOpenButtonText,
				FlatStyle = FlatStyle.System
			};

			var tag = new TagOfControlFileOpen(OnFileOpenControlExecute, fileopenEditype.MxaFilemask, entry.MxaParam, entry.MxaType, device);

			button.Name = entry.MxaAlias;
			button.Tag = tag;
			button.Click += tag.DelegateValueChanged;

			lcItem.Control = button;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					// File properties are built directly rather than through
					// ElementPropertyByDataType, starting at FileType.Empty with the shared
					// converters.
					property[entry.MxaParam] = property_ = new ElementProperty<FileType>(FileType.Empty, entry.MxaParam, entry.MxeFunc, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// A temporary tick dialog is built only to read the tick list's alias, parameter and
		/// default tick set; it is disposed when this method ends. Each click builds a fresh
		/// dialog.
		/// </summary>
		private void CreateTickEditControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			SimpleButtonRepresenter sb = new SimpleButtonRepresenter()
			{
				Text = App.Properties.Resources.strEdit,
				FlatStyle = FlatStyle.System
			};

			using (FrmTickMarks fd = new FrmTickMarks((MxaEditTypeTicDialogButton)entry.MxeEdit.MxaType))
			{
				fd.Init();

				lcItem.Control = sb;
				// The layout item and button take their name and key from the dialog's tick list
				// rather than from the entry.
				lcItem.Name = fd.GetTickList.MxaAlias;
				lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
				lcItem.Tag = new TagOfLayoutControlItem(fd.GetTickList.MxaParam);

				foreach (var property in currentDisplayedElements)
				{
					if (!property.TryGetValue(fd.GetTickList.MxaParam, out ElementPropertyBase property_))
					{
						property[fd.GetTickList.MxaParam] = property_ = new ElementPropertyTickType<TickType>(fd.TicksType, fd.GetTickList.MxaParam, fd.GetTickList.MxeFunc, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
						property_.CommunicationInstance = device.CommunicationRenderer;
						property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
					}
				}

				TagOfControl tag = new TagOfControl(
					(sender, e) =>
					{
						TagOfControl tagOfControl = (TagOfControl)sb.Tag;
						using (FrmTickMarks ticksDialog = new FrmTickMarks((MxaEditTypeTicDialogButton)entry.MxeEdit.MxaType))
						{
							ticksDialog.Text = entry.MxaAlias;
							ticksDialog.HeaderText = entry.MxaAlias;
							ticksDialog.DescriptionText = entry.MxeTooltip;
							ticksDialog.Init();

							// The dialog starts from the value currently stored for this key. A
							// NotSupportedException or ArgumentNullException while reading it
							// shows an error box and cancels the edit without opening the dialog.
							try { ticksDialog.TicksType = (TickType)tagOfControl.GetValueHelper(tagOfControl.KeyStrId).GetValue; }
							catch (NotSupportedException msg)
							{
								TaskDialog.MessageBox(App.Properties.Resources.strNotAllowed, msg.Message, TaskDialogButtons.OK, SysIcons.Error);
								return;
							}
							catch (ArgumentNullException msg)
							{
								TaskDialog.MessageBox(App.Properties.Resources.strNotAllowed, msg.Message, TaskDialogButtons.OK, SysIcons.Error);
								return;
							}

							if (ticksDialog.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
							{
								// The chosen ticks are stored under the invariant culture so that
								// number formatting while storing does not depend on the user's
								// locale.
								using (new CultureSwitch(CultureInfo.InvariantCulture))
								{
									((TagOfControl)sb.Tag).SetValueHelper(ticksDialog.TicksType, device);
								}
							}
						}
					},
					fd.GetTickList.MxaParam,
					fd.GetTickList.MxaType
				);

				sb.Name = lcItem.Name;
				sb.Tag = tag;
				sb.Click += tag.DelegateValueChanged;
			}
		}

		/// <summary>
		/// Builds a numeric box whose limits, decimal places and start value come from the
		/// template. A missing minimum or maximum falls back to the full int range. With a
		/// validation pattern, only the matched part of the limit text is converted to an integer.
		/// </summary>
		private void CreateNumericUpDownControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			string initialValue = "0";
			MxaEditTypeNumericUpDown nud = (MxaEditTypeNumericUpDown)entry.MxeEdit.MxaType;
			NumericUpDownRepresenter nup = new NumericUpDownRepresenter { Name = entry.MxaAlias };

			if (!string.IsNullOrEmpty(nud.MxaDecimalPlaces))
			{
				// A decimal-places text that Convert rejects with InvalidCastException is logged
				// and the control keeps its own default.
				try { nup.DecimalPlaces = Convert.ToInt32(nud.MxaDecimalPlaces); }
				catch (InvalidCastException) { RcLogger.Error(this, $"Convert the decimal place value {nud.MxaDecimalPlaces} from toolbox.xml file was failed. Hint: {entry.MxaParam}"); }
			}

			if (!string.IsNullOrEmpty(nud.MxaMin))
			{
				try
				{
					nup.Minimum = entry.MxeValidation == null
						? Convert.ToDecimal(nud.MxaMin)
						: Convert.ToInt32(nud.MxaMin.GetRegexMatchResult(entry.MxeValidation.Value, RegexOptions.IgnoreCase));
				}
				catch (InvalidCastException)
				{
					RcLogger.Error(this, $"Convert the min value {nud.MxaMin} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
					nup.Minimum = int.MinValue;
				}
			}
			else
				nup.Minimum = int.MinValue;

			if (!string.IsNullOrEmpty(nud.MxaMax))
			{
				try
				{
					nup.Maximum = entry.MxeValidation == null
						? Convert.ToDecimal(nud.MxaMax)
						: Convert.ToInt32(nud.MxaMax.GetRegexMatchResult(entry.MxeValidation.Value, RegexOptions.IgnoreCase));
				}
				catch (InvalidCastException)
				{
					RcLogger.Error(this, $"Convert the max value {nud.MxaMax} from toolbox.xml file was failed. Hint: {entry.MxaParam}");
					nup.Maximum = int.MaxValue;
				}
			}
			else
				nup.Maximum = int.MaxValue;

			decimal initValue = 0;
			// The template value wins when present; otherwise the value already stored in the
			// first element is used. Text that will not parse is logged and leaves the start value
			// at 0.
			if (nud.MxaValue != null)
			{
				if (!decimal.TryParse(nud.MxaValue, NumberStyles.Any, null, out initValue))
				{
					RcLogger.Error(this, $"An error occurred while converting the value {nud.MxaValue} to decimal.");
				}
			}
			else if (currentDisplayedElements[0].ContainsKey(entry.MxaParam))
			{
				string val = currentDisplayedElements[0][entry.MxaParam].GetValue.ToString();
				if (!decimal.TryParse(val, NumberStyles.Any, null, out initValue))
				{
					RcLogger.Error(this, $"An error occurred while converting the value {val} to decimal.");
				}
			}

			// Clamps the start value into the limits. With min 0, max 100 and a start of 150, the
			// box shows 100, and a start of -5 shows 0.
			nup.Value = initValue < nup.Minimum ? nup.Minimum : (initValue > nup.Maximum ? nup.Maximum : initValue);

			// Compares every other element with the shown value; on the first difference the text
			// is cleared, signalling a mixed selection while Value itself is unchanged.
			for (int i = 1; i < currentDisplayedElements.Count; i++)
			{
				if (currentDisplayedElements[i].ContainsKey(entry.MxaParam) && nup.Value != Convert.ToDecimal(currentDisplayedElements[i][entry.MxaParam].GetValue))
				{
					nup.ClearText();
					break;
				}
			}

			// The default for new properties is the clamped value formatted in the current
			// culture, so "1,5" rather than "1.5" on a German system.
			initialValue = nup.Value.ToString(CultureInfo.CurrentCulture);

			TagOfControl tag = new TagOfControl(
				(sender, e) => ((TagOfControl)nup.Tag).SetValueHelper(nup.Value, device),
				entry.MxaParam,
				entry.MxaType
			);

			nup.Tag = tag;
			nup.ValueChanged += tag.DelegateValueChanged;

			lcItem.Control = nup;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, initialValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// Builds a text box that pushes its text on every change. The default for missing
		/// properties is the template's MxaValue text.
		/// </summary>
		private void CreateTextBoxControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			MxaEditTypeTextBox tbType = (MxaEditTypeTextBox)entry.MxeEdit.MxaType;
			TextBoxRepresenter txtEdit = new TextBoxRepresenter
			{
				SelectionLength = Convert.ToInt32(tbType.MxaLength),
				Name = entry.MxaAlias
			};

			// A token passed with each text change. Changes made between two focus events share
			// one token, and gaining focus replaces it, so each focus session is tagged
			// separately.
			var stackGroup = new object();

			TagOfControl tag =
				new TagOfControl((sender, e) => ((TagOfControl)txtEdit.Tag).SetValueHelper(txtEdit.Text, device, stackGroup), entry.MxaParam, entry.MxaType);

			txtEdit.Tag = tag;
			txtEdit.TextChanged += tag.DelegateValueChanged;
			txtEdit.GotFocus += (_, __) => stackGroup = new object();

			lcItem.Control = txtEdit;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, tbType.MxaValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}

		}

		/// <summary>
		/// Builds a combo from the template's item list. Style "DropDown" locks the text editor so
		/// only listed items can be picked; any other style allows typing.
		/// </summary>
		private void CreateDropDownCtrl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			MxaEditTypeComboBox cbType = (MxaEditTypeComboBox)entry.MxeEdit.MxaType;

			ComboBoxEditRepresenter cbEdit = new ComboBoxEditRepresenter() { Name = entry.MxaAlias };
			Dictionary<string, string> items = new Dictionary<string, string>();

			cbEdit.Properties.TextEditStyle = cbType.MxaStyle == "DropDown" 
				? TextEditStyles.DisableTextEditor : TextEditStyles.Standard;

			var itemCollection = cbEdit.Properties.Items;

			itemCollection.BeginUpdate();
			try
			{
				// Each item is added both to the control, as key and display text, and to a lookup
				// keyed by the item value. A duplicate item value makes Dictionary.Add throw.
				foreach (MxeEntryEditItem item in cbType.MxeItem)
				{
					itemCollection.Add(new DropDownEntry(item.MxaValue, item.Value));
					items.Add(item.MxaValue, item.Value);
				}

				// Selects the display text of the default item; a default that is not among the
				// item values throws KeyNotFoundException.
				cbEdit.SelectedItem = items[cbType.MxaDefaultValue];
			}
			finally
			{
				itemCollection.EndUpdate();
			}

			if (cbEdit.Properties.TextEditStyle == TextEditStyles.Standard)
			{
				// Finds items whose display text differs from their value after trimming. The
				// typing handler is attached only when there are none, so an editable combo with
				// distinct display texts gets no value handler.
				var displayValues = items.Where(x => x.Key.Trim() != x.Value.Trim()).ToDictionary(y => y.Value, z => z.Key);
				if (displayValues.Count == 0)
				{
					TagOfControlComboBox tag = new TagOfControlComboBox(
						(sender, e) =>
						{
							if (entry.MxeValidation != null)
							{
								var input = e.NewValue.ToString();
								// Reduces the typed text to the part the validation pattern
								// matches and stores that part. If the match is shorter than what
								// was typed, the change is cancelled so the box keeps its previous
								// text.
								input = input.GetRegexMatchResult(entry.MxeValidation.Value, RegexOptions.IgnoreCase);
								if (!string.IsNullOrEmpty(input))
								{
									((TagOfControl)cbEdit.Tag).SetValueHelper(input, device);

									if (input != e.NewValue.ToString())
									{
										e.Cancel = true;
										return;
									}

								}
								else
								{
									string oldValue = e.OldValue?.ToString().Trim();
									string value = e.NewValue?.ToString().Trim();
									// When nothing matches and the previous text was not empty,
									// the last typed character is dropped; for example a rejected
									// "12x" becomes "12".
									if (!string.IsNullOrEmpty(oldValue) && value.Length >= 2)
									{
										e.NewValue = value.Remove(value.Length - 1);
										return;
									}
									else if (value.Length == 1)
									{
										for (int i = 0; i < 10; i++)
										{
											string args = value + (i.ToString().GetRegexMatchResult(entry.MxeValidation.Value, RegexOptions.IgnoreCase));
											if (!string.IsNullOrEmpty(args))
												return;
										}

										e.NewValue = value.Remove(value.Length - 1);
									}

								}
							}
						},
						null,
						entry.MxaParam,
						entry.MxaType
					);
					cbEdit.Tag = tag;
					cbEdit.EditValueChanging += tag.DelegateEditValueChanged;
				}

			}
			else
			{
				TagOfControlComboBox tag = new TagOfControlComboBox(
					null,
					(sender, e) =>
					{
						// Stores the item's key, not its display text, for the selected index.
						DropDownEntry selectedItem = (DropDownEntry)cbEdit.Properties.Items[cbEdit.SelectedIndex];
						((TagOfControl)cbEdit.Tag).SetValueHelper(selectedItem.Key, device);
					},
					entry.MxaParam,
					entry.MxaType
				);

				cbEdit.Tag = tag;
				cbEdit.SelectedIndexChanged += tag.DelegateValueChanged;
			}

			lcItem.Control = cbEdit;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					// New properties default to the template's default item value, the same key
					// that the locked style stores on selection.
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, cbType.MxaDefaultValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// The channel list is not filled here; it is filled on each drop-down. The device must be
		/// a Platform for that cast to succeed. No selection is stored as ChannelType.Empty.
		/// </summary>
		private void CreateChannelCtrl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			ChannelEditRepresenter cbEdit = new ChannelEditRepresenter();

			TagOfControl tag = new TagOfControl(
				(sender, e) => ((TagOfControl)cbEdit.Tag).SetValueHelper(cbEdit.SelectedItem == null ? ChannelType.Empty : new ChannelType((Channel)cbEdit.SelectedItem), device),
				entry.MxaParam,
				entry.MxaType
			);
			cbEdit.Tag = tag;
			cbEdit.ValueChanged += tag.DelegateValueChanged;
			cbEdit.DropDown += (object sender, EventArgs e) => FillChannelCtrl(cbEdit, entry, (Platform)device);

			lcItem.Control = cbEdit;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					// Channel properties start with a null value, which the data-type factory has
					// to turn into its own empty default.
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, null);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// Builds a rectangle editor whose limits and defaults come from limit entries named x, y,
		/// width and height. Other names are ignored, sides without a limit stay 0, and a limit
		/// with no value defaults to its minimum.
		/// </summary>
		private void CreateRectangleControl(IList<PropertyDictionary> currentDisplayedElements, MxeEntry entry, LayoutControlItem lcItem, IDeviceGappSource device)
		{
			MxaEditTypeRectangle rectType = (MxaEditTypeRectangle)entry.MxeEdit.MxaType;

			RectangleRepresenter rectCtrl = new RectangleRepresenter();

			Rectangle minValues = new Rectangle();
			Rectangle maxValues = new Rectangle();
			Rectangle defaultValues = new Rectangle();

			foreach (var limit in rectType.MxeLimit)
			{
				ushort minValue = Convert.ToUInt16(limit.MxaMin);
				ushort maxValue = Convert.ToUInt16(limit.MxaMax);
				ushort defaultSide = string.IsNullOrEmpty(limit.MxaValue) ? minValue : Convert.ToUInt16(limit.MxaValue);

				switch (limit.MxaName)
				{
					case "x": minValues.X = minValue; maxValues.X = maxValue; defaultValues.X = defaultSide; break;
					case "width": minValues.Width = minValue; maxValues.Width = maxValue; defaultValues.Width = defaultSide; break;
					case "y": minValues.Y = minValue; maxValues.Y = maxValue; defaultValues.Y = defaultSide; break;
					case "height": minValues.Height = minValue; maxValues.Height = maxValue; defaultValues.Height = defaultSide; break;
				}
			}

			// Starts from the first element's stored rectangle if it has one, otherwise from the
			// template defaults.
			RectangleType defaultRect = currentDisplayedElements[0].ContainsKey(entry.MxaParam) ? (RectangleType)currentDisplayedElements[0][entry.MxaParam].GetValue : RectangleType.FromRectangle(defaultValues);

			Number x = new Number(defaultRect.X.Value, true);
			Number y = new Number(defaultRect.Y.Value, true);
			Number width = new Number(defaultRect.Width.Value, true);
			Number height = new Number(defaultRect.Height.Value, true);

			// Walks the elements from last to first, so each side ends with the first element's
			// value. A side stays valid only while every element equals the start rectangle. With
			// elements at X=10 and X=20, X shows 10 and is marked invalid as a mixed value.
			for (int i = currentDisplayedElements.Count - 1; i >= 0; i--)
			{
				if (currentDisplayedElements[i].TryGetValue(entry.MxaParam, out ElementPropertyBase rect))
				{
					var elementRect = (RectangleType)rect.GetValue;
					x = new Number(elementRect.X.Value, x.IsValid && defaultRect.X.Equals(elementRect.X));
					y = new Number(elementRect.Y.Value, y.IsValid && defaultRect.Y.Equals(elementRect.Y));
					width = new Number(elementRect.Width.Value, width.IsValid && defaultRect.Width.Equals(elementRect.Width));
					height = new Number(elementRect.Height.Value, height.IsValid && defaultRect.Height.Equals(elementRect.Height));
				}
			}

			rectCtrl.Minimum = minValues;
			rectCtrl.Maximum = maxValues;

			RectangleType defaultValue = new RectangleType(x, y, width, height, minValues, maxValues);
			rectCtrl.Value = defaultValue;

			// The handler stores the bounds carried by the change event, so the event args must be
			// BoundsEventArgs.
			var tag = new TagOfControl(
				(sender, e) => ((TagOfControl)rectCtrl.Tag).SetValueHelper(((BoundsEventArgs)e).Bounds, device),
				entry.MxaParam,
				entry.MxaType
			);
			rectCtrl.Tag = tag;
			rectCtrl.ValueChanged += tag.DelegateValueChanged.Invoke;

			lcItem.Control = rectCtrl;
			lcItem.Name = entry.MxaAlias;
			lcItem.OptionsToolTip.ToolTip = entry.MxeTooltip;
			lcItem.Tag = new TagOfLayoutControlItem(entry.MxaParam);

			foreach (var property in currentDisplayedElements)
			{
				if (!property.TryGetValue(entry.MxaParam, out ElementPropertyBase property_))
				{
					property[entry.MxaParam] = property_ = ElementPropertyByDataType.GetElementPropertyByDataType(entry.MxaType, entry.MxaParam, entry.MxeFunc, defaultValue);
					property_.CommunicationInstance = device.CommunicationRenderer;
					property_.CtrId = currentDisplayedElements[0].Values.FirstOrDefault(e => e.CtrId?.Length > 0)?.CtrId;
				}
			}
		}

		/// <summary>
		/// Scales the image to fit inside width by height with its aspect ratio kept. For example
		/// 1600×1200 into 800×480 gives ratios 0.5 and 0.4, uses 0.4 and yields 640×480. The
		/// original bitmap is disposed, so callers must use only the returned one.
		/// </summary>
		private static Bitmap Resize(Bitmap originalImage, int width, int height)
		{

			int originalHeight = originalImage.Height;
			int originalWidth = originalImage.Width;

			double widthRatio = (double)width / (double)originalWidth;
			double heightRatio = (double)height / (double)originalHeight;

			double ratio = Math.Min(widthRatio, heightRatio);

			int newWidth = Convert.ToInt32(originalWidth * ratio);
			int newHeight = Convert.ToInt32(originalHeight * ratio);

			Bitmap outputImage = new Bitmap(newWidth, newHeight);
			using (Graphics graphics = Graphics.FromImage(outputImage))
			{
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics.Clear(Color.Transparent);
				graphics.DrawImage(originalImage, 0, 0, newWidth, newHeight);

				originalImage.Dispose();

				return outputImage;
			}
		}

		/// <summary>
		/// Lets the user pick an image, downsizes it to the device resolution after confirmation if
		/// it exceeds the allowed maximum, and saves it as PNG under the device's Images folder.
		/// Only the stored file name is recorded in the property. A cancelled dialog or
		/// confirmation returns without change.
		/// </summary>
		private void OnFileOpenControlExecute(object sender, EventArgs e)
		{
			void ShowErrorMessageBox(string path, Exception ex)
			{
				TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strBitmapDialogDesc, string.Format(App.Properties.Resources.strOpenImageFileFailedMain, Path.GetFileName(path)), ex.InnerException != null ? ex.InnerException.Message : ex.Message, TaskDialogButtons.Cancel, SysIcons.Error, false);
			}

			if (!(sender is SimpleButtonRepresenter button))
				return;
			TagOfControlFileOpen tagOfControl = (TagOfControlFileOpen)button.Tag;

			string path;
			using (OpenFileDialog fileOpenDialog = new OpenFileDialog())
			{
				fileOpenDialog.Filter = tagOfControl.FileMask;
				fileOpenDialog.Title = tagOfControl.PropertyName;
				if (fileOpenDialog.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
					return;
				path = fileOpenDialog.FileName;
			}

			// errorMsg is advanced before each stage so the log names the stage that failed:
			// opening, decoding or saving.
			string errorMsg = $"An error occurred while opening the selected file \"{path}\".";
			Bitmap img = null;
			try
			{
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					errorMsg = $"An error occurred while loading the selected file \"{path}\" as image.";
					img = (Bitmap)Image.FromStream(fs);

					Size maxResolution = tagOfControl.Device.MaximumAllowedResolution;
					if (img.Width > maxResolution.Width || img.Height > maxResolution.Height)
					{
						// Declining the resize returns from inside the try block; the finally
						// block still disposes the loaded image.
						if (DialogResult.OK != TaskDialog.MessageBox(App.Properties.Resources.strResolutionAdjustmentHeader, string.Format($"{App.Properties.Resources.strResolutionAdjustmentMessage}", maxResolution.Width, maxResolution.Height), TaskDialogButtons.OKCancel, SysIcons.Warning))
						{
							RcLogger.Info(this, $"User cancelled the selection of file \"{path}\".");
							return;
						}

						// resize image to DDUX screen resolution
						Size size = tagOfControl.Device.DeviceResolution;
						// The resize target is the device resolution, not the allowed maximum that
						// triggered it; Resize disposes the decoded image and img then refers to
						// the copy.
						img = Resize(img, size.Width, size.Height);
					}

					errorMsg = $"An error occurred while storing the selected file \"{path}\" to png format.";
					FileType fileType = new FileType(string.Empty, 0);

					string imageDir = Path.Combine(tagOfControl.Device.GappDirectorySource, "Images", fileType.GetStyleDirectoryName());
					if (!Directory.Exists(imageDir))
						Directory.CreateDirectory(imageDir);

					// The unique name is generated inside the style directory, and only the bare
					// file name, not the full path, is passed to SetValueHelper.
					string fileName = TagOfControl.GetSecureUniqueFileName(fileType, imageDir + Path.DirectorySeparatorChar);
					img.Save(Path.Combine(imageDir, fileName), ImageFormat.Png);

					tagOfControl.SetValueHelper(new FileType(fileName, 0), tagOfControl.Device);
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged with the stage message and shown to the user, preferring
				// the inner exception's message when there is one.
				RcLogger.Error(this, errorMsg, ex);
				ShowErrorMessageBox(path, ex);
			}
			finally
			{
				img?.Dispose();
			}
		}
	}
}
