/*
 * Edits a macro action that writes to a characteristic cell, using a modal dialog. CreateAndShow
 * builds and shows the dialog, and only on OK copies the chosen characteristic, operator, value
 * type and either a raw value or a variable back into the action. The constructor fills the lists,
 * sets Initialized and calls the value-type handler once. That handler formats the action's stored
 * value into the text box and then calls ModeChangedFromUI, which rebuilds the value-type and
 * operator lists from the characteristic's data type and whether its conversion is verbal. The
 * Initialized flag stops these handlers from re-entering while the lists are being rebuilt.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using GardeVik;
using RaceCon.GuiLayer;
using Properties = App.Properties;

namespace RaceCon.GuiLayer
{
	internal sealed class ActionWriteCellDlg : ActionDialog
	{
		/// <summary>
		/// Character whitelists for TxtValueKeyPress. The '\b' entry lets backspace through. Each
		/// key is lowercased before the lookup, so 'A' to 'F' also pass the hex check.
		/// </summary>
		private const string VALID_PHYS_INPUT_CHARS = "1234567890.,-\b";
		private const string VALID_DECIMAL_INPUT_CHARS = "1234567890-\b";
		private const string VALID_HEX_INPUT_CHARS = "1234567890abcdef\b";
		/// <summary>
		/// The action being edited. The constructor and the value-type handler read it for initial
		/// values; CreateAndShow writes the results into the same object only after OK.
		/// </summary>
		private readonly MacroActionRepresentationWriteCell Action;
		/// <summary>
		/// Value-type descriptions without the first enum entry. ModeChangedFromUI refills
		/// cmbValueType from this array before it removes the types that are not allowed.
		/// </summary>
		private string[] ValidValueTypes;
		/// <summary>
		/// False during construction and while ModeChangedFromUI rebuilds the combo boxes. The
		/// change events that those rebuilds raise therefore return at once instead of recursing.
		/// </summary>
		private bool Initialized;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cmbValueType;
		private GardeVik.ComboBoxEdit cmbCharacteristics;
		private System.Windows.Forms.ComboBox cmbVerbalValues;
		private GardeVik.MSRTextBox txtValue;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.ComboBox cmbOperator;
		private GardeVik.ComboBoxEdit cmbVariables;
		private System.Windows.Forms.Label lblVariable;
		private System.Windows.Forms.Label lblCharacteristic;

		public static DialogResult CreateAndShow(Macro parentMacro, MacroActionRepresentationWriteCell action, Device parentDevice)
		{
			DialogResult dR;

			using (ActionWriteCellDlg actionWriteCellDlg = new ActionWriteCellDlg(parentMacro, action, parentDevice))
			{
				// Results are copied only on OK, so Cancel leaves the action untouched.
				if (DialogResult.OK == (dR = actionWriteCellDlg.ShowDialog(TaskDialog.MainFormHandle)))
				{
					action.ValueCell = actionWriteCellDlg.ValueCell;
					action.ValueType = actionWriteCellDlg.ValueType;
					action.Operator = EnumDesc.GetValue<ActionWriteCell.CellOperatorType>(((string) actionWriteCellDlg.cmbOperator.SelectedItem));
					// In VARIABLE mode only OperatorVariable is written and OperatorValue keeps
					// its old value. Otherwise OperatorValue receives the converted number and
					// OperatorVariable is left as it was.
					switch (action.ValueType)
					{
						case ActionWriteCell.VALUE_TYPE.VARIABLE:
							action.OperatorVariable = actionWriteCellDlg.cmbVariables.SelectedItem as IDragDropType;
							break;

						default:
							action.OperatorValue = actionWriteCellDlg.OperatorValue;
							break;
					}
				}
			}

			return dR;
		}

		private ActionWriteCellDlg(Macro parentMacro, MacroActionRepresentationWriteCell action, Device parentDevice)
			: base(parentMacro, action)
		{
			Action = action;
			InitializeComponent();

			mToolTip.SetToolTip(cmbCharacteristics, Properties.Resources.strMacroActionTTSelectChar);
			mToolTip.SetToolTip(cmbValueType, Properties.Resources.strMacroActionTTSelectType);
			txtValue.MaxLength = Int32.MaxValue;

			//fill the cmbOperator
			cmbOperator.Items.AddRange(EnumDesc.GetDescriptionArray(typeof (ActionWriteCell.CellOperatorType)));
			cmbOperator.SelectedItem = EnumDesc.GetDescription(action.Operator);

			//fill the cmbValueType
			var valueTypeStrings = new System.Collections.Generic.List<string>(EnumDesc.GetDescriptionArray(typeof (ActionWriteCell.VALUE_TYPE)));
			// Drops the first VALUE_TYPE description so that entry is never offered.
			valueTypeStrings.RemoveAt(0);
			ValidValueTypes = valueTypeStrings.ToArray();
			cmbValueType.Items.AddRange(ValidValueTypes);
			cmbValueType.SelectedItem = EnumDesc.GetDescription(action.ValueType);

			//fill the cmbCharacteristics
			System.Collections.Generic.List<CharacteristicECU> characteristics = parentDevice.getBoxElementList<CharacteristicECU>();
			// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
			// The goto chain makes each type also pass the checks of the simpler types. A MAP
			// needs axes 2, 1 and 0, then must be writable and visible; a CURVE starts at axis 1.
			// Any other type is dropped.
			for (int i = characteristics.Count - 1; i >= 0; i--)
			{
				Characteristic characteristic = characteristics[i];
				switch(characteristic.Type)
				{
					case A2LCharacteristicType.MAP:
						if (characteristic.getAxisChannel(2) == null)
						{
							characteristics.RemoveAt(i);
							continue;
						}
						goto case A2LCharacteristicType.CURVE;
					case A2LCharacteristicType.CURVE:
						if (characteristic.getAxisChannel(1) == null)
						{
							characteristics.RemoveAt(i);
							continue;
						}
						goto case A2LCharacteristicType.VAL_BLK;
					case A2LCharacteristicType.VAL_BLK:
						if (characteristic.getAxisChannel(0) == null)
						{
							characteristics.RemoveAt(i);
							continue;
						}
						goto case A2LCharacteristicType.VALUE;
					case A2LCharacteristicType.VALUE:
						if (characteristic.isReadOnly() || !characteristic.isObjectVisible(true))
						{
							characteristics.RemoveAt(i);
							continue;
						}
						break;
					default:
						characteristics.RemoveAt(i);
						continue;
				}
			}

			cmbCharacteristics.fillItemList(new System.Collections.Generic.List<object>(characteristics.ToArray()));
			// Keeps the action's current cell if it is a Characteristic; otherwise picks the first
			// filtered entry, or null when none remain.
			cmbCharacteristics.SelectedItem = action.ValueCell is Characteristic ? action.ValueCell : characteristics.Count > 0 ? characteristics[0] : (IDragDropCharacteristicType)null;

			System.Collections.Generic.IList<BoxElement> availableVars = parentDevice.getVehicle().GetAvailableMacroVariables(false, parentDevice);
			cmbVariables.fillItemList(new System.Collections.Generic.List<object>(availableVars));
			cmbVariables.SelectedItem = action.OperatorVariable;

			// Change events raised while the lists were filled returned early. This explicit call,
			// made after the flag is set, fills txtValue and runs ModeChangedFromUI once.
			Initialized = true;
			CmbValueTypeSelectedIndexChanged(this, EventArgs.Empty);
		}

		protected override void ActionDialogButtonClicked(object sender, EventArgs e)
		{
			// The button's Tag identifies OK; every other button goes to the base handler.
			if ((DialogForm.ButtonsType)(((Button)sender).Tag) == DialogForm.ButtonsType.OK)
			{
				Characteristic characteristic = cmbCharacteristics.SelectedItem as Characteristic;
				bool validInput = false;
				try
				{
					mErrorProvider.Clear();

					// With a verbal conversion the value comes from a drop-down, so only VARIABLE
					// mode needs a check and every other type counts as valid.
					A2LCompuMethodVerbal A2LCompuMethod = characteristic != null ? characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal : null;
					if (A2LCompuMethod != null)
					{
						validInput = true;
						switch(ValueType)
						{
							case ActionWriteCell.VALUE_TYPE.VARIABLE:
								validInput = cmbVariables.SelectedItem != null;
								if (validInput == false)
								{
									mErrorProvider.SetError(cmbVariables, Properties.Resources.strSetValidVariableValue);
								}
								break;
						}
					}
					else
					{
						// Stays 0 in VARIABLE mode, which is why the divide check below lists only
						// the numeric types.
						double value = 0;
						switch (ValueType)
						{
							case ActionWriteCell.VALUE_TYPE.PERCENT:

								if ((validInput = Parsers.TryParse(txtValue.Text, out value)) == false)
								{
									mErrorProvider.SetError(txtValue, Properties.Resources.strSetValidPercentageValue);
								}
								break;
							case ActionWriteCell.VALUE_TYPE.PHYSICAL:

								if ((validInput = Parsers.TryParse(txtValue.Text, out value)) == false)
								{
									mErrorProvider.SetError(txtValue, Properties.Resources.strSetValidPhysicalValue);
								}
								break;
							case ActionWriteCell.VALUE_TYPE.INTEGER:

								if ((validInput = Parsers.TryParseDecimal(txtValue.Text, out value)) == false)
								{
									mErrorProvider.SetError(txtValue, Properties.Resources.strSetValidDecimalValue);
								}
								break;
							case ActionWriteCell.VALUE_TYPE.HEX:

								if ((validInput = Parsers.TryParseHex(txtValue.Text, out value)) == false)
								{
									mErrorProvider.SetError(txtValue, Properties.Resources.strSetValidHexValue);
								}
								break;
							case ActionWriteCell.VALUE_TYPE.VARIABLE:
								validInput = cmbVariables.SelectedItem != null;
								if (validInput == false)
								{
									mErrorProvider.SetError(cmbVariables, Properties.Resources.strSetValidVariableValue);
								}
								break;
						}
						switch (OperatorType)
						{
							// Rejects division by zero. For example, Divide with INTEGER text "0"
							// parses to 0, so validInput becomes false and an error is placed on
							// txtValue.
							case ActionWriteCell.CellOperatorType.Divide:
								switch (ValueType)
								{
									case ActionWriteCell.VALUE_TYPE.PERCENT:
									case ActionWriteCell.VALUE_TYPE.PHYSICAL:
									case ActionWriteCell.VALUE_TYPE.INTEGER:
									case ActionWriteCell.VALUE_TYPE.HEX:
										if (value == 0)
										{
											validInput = false;
											mErrorProvider.SetError(txtValue, Properties.Resources.strSetValidDividerValue);
										}
										break;
								}
								break;
						}
					}
				}
				finally
				{
					// Runs even if validation throws. In that case validInput is still false and
					// the dialog result is left at None.
					if (validInput)
					{
						// For MAP, CURVE and VAL_BLK, a valid entry still closes the dialog but
						// first shows an operating-point notice. VALUE and a null characteristic
						// fall to default.
						switch (characteristic?.Type)
						{
							//if the characteristic is VALUE type, then we need to do nothing
							case A2LCharacteristicType.MAP:
							case A2LCharacteristicType.CURVE:
							case A2LCharacteristicType.VAL_BLK:
								TaskDialog.MessageBox(this, Application.ProductName, Properties.Resources.strValidOperatingPointNeededTitle,
									Properties.Resources.strValidOperatingPointNeededDescription, TaskDialogButtons.OK, SysIcons.Exclamation);
								break;
							default:
								break;
						}
					}
					// DialogResult.None keeps the modal dialog open so the user can correct the
					// fields that the error provider marked.
					DialogResult = validInput ? DialogResult.OK : DialogResult.None;
				}
			}
			else
			{
				base.ActionDialogButtonClicked(sender, e);
			}
		}

		public IDragDropCharacteristicType ValueCell
		{
			get
			{
				// A hard cast; a null selection passes through as null.
				return (Characteristic)cmbCharacteristics.SelectedItem;
			}
		}

		public ActionWriteCell.CellOperatorType OperatorType
		{
			get
			{
				// Recomputed from the displayed description on every read; there is no cached enum
				// value.
				return EnumDesc.GetValue<ActionWriteCell.CellOperatorType>((string)cmbOperator.SelectedItem);
			}
		}

		public ActionWriteCell.VALUE_TYPE ValueType
		{
			get
			{
				return EnumDesc.GetValue<ActionWriteCell.VALUE_TYPE>((string)cmbValueType.SelectedItem);
			}
		}

		/// <summary>
		/// Converts the dialog input into the number stored on the action. A verbal conversion maps
		/// the selected text back to its key. PHYSICAL converts the parsed text to raw through the
		/// compu method. PERCENT, INTEGER and HEX return the parsed number, and VARIABLE returns 0.
		/// The parse results are ignored here because the OK handler has already validated the
		/// text.
		/// </summary>
		public double OperatorValue
		{
			get
			{
				Characteristic characteristic = cmbCharacteristics.SelectedItem as Characteristic;
				A2LCompuMethod A2LCompuMethod = characteristic?.getA2LCompuMethod();
				A2LCompuMethodVerbal A2LCompuMethodVerbal = A2LCompuMethod as A2LCompuMethodVerbal;
				double value = 0;
				if (A2LCompuMethodVerbal != null)
				{
					string verbalValue = (string)cmbVerbalValues.SelectedItem;
					// For example, a table {0:"OFF", 1:"ON"} with "ON" selected yields 1. First
					// throws if no entry matches the selected text.
					value = A2LCompuMethodVerbal.VerbsDict.First(x => x.Value == verbalValue).Key;
				}
				else
				{
					switch (ValueType)
					{
						case ActionWriteCell.VALUE_TYPE.PERCENT:
							Parsers.TryParse(txtValue.Text, out value);
							break;
						case ActionWriteCell.VALUE_TYPE.PHYSICAL:
							Parsers.TryParse(txtValue.Text, out value);
							value = A2LCompuMethod.ToRaw(value, true);
							break;
						case ActionWriteCell.VALUE_TYPE.INTEGER:
							Parsers.TryParseDecimal(txtValue.Text, out value);
							break;
						case ActionWriteCell.VALUE_TYPE.HEX:
							Parsers.TryParseHex(txtValue.Text, out value);
							break;
					}
				}
				return value;
			}
		}

		private void ModeChangedFromUI(object sender, EventArgs e)
		{
			if (Initialized == false)
			{
				return;
			}

			try
			{
				// Cleared for the whole rebuild, because Items.Clear and the SelectedItem
				// assignments raise the events that route back here. The finally block restores
				// the flag even on the early return.
				Initialized = false;
				lblCharacteristic.Text = Properties.Resources.strCharacteristicLabel;
				Characteristic characteristic = cmbCharacteristics.SelectedItem as Characteristic;
				// OK is enabled only while a characteristic is selected. Without one, the lists
				// are left as they are.
				getButton(DialogForm.ButtonsType.OK).Enabled = characteristic != null;
				if (characteristic == null)
				{
					return;
				}
				A2LCompuMethodVerbal A2LCompuMethodVerbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
				// The label was reset just above, so the soft-limit text is appended once rather
				// than accumulating on each change.
				lblCharacteristic.Text += string.Format(Properties.Resources.strMacroActionLimitsMsg, characteristic.StrSoftLimits);

				mErrorProvider.Clear();

				// Captures the current selections before the lists are cleared, so they can be
				// restored afterwards if they are still offered.
				ActionWriteCell.VALUE_TYPE vType = ValueType;
				string valueOldType = (string)cmbValueType.SelectedItem;
				ActionWriteCell.CellOperatorType operatorType = OperatorType;
				string oldOpType = (string)cmbOperator.SelectedItem;

				cmbValueType.BeginUpdate();
				cmbValueType.Items.Clear();
				cmbValueType.Items.AddRange(ValidValueTypes);
				cmbOperator.BeginUpdate();
				cmbOperator.Items.Clear();
				cmbOperator.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ActionWriteCell.CellOperatorType)));
				// Float characteristics do not offer INTEGER or HEX entry.
				switch (characteristic.DataType)
				{
					case DataTypes.FLOAT32:
					case DataTypes.FLOAT64:
						cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.INTEGER));
						cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.HEX));
						break;
				}

				if (A2LCompuMethodVerbal != null)
				{
					// if the value is a string then only 'physical values' may be set
					cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.INTEGER));
					cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.HEX));
					cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.PERCENT));

					// only the 'Set Value' may be used
					cmbOperator.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.CellOperatorType.Add));
					cmbOperator.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.CellOperatorType.Divide));
					cmbOperator.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.CellOperatorType.Multiply));
					cmbOperator.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.CellOperatorType.Subtract));

					// check if CompuMethod of variable is identical to CompuMethod of characteristic, show warning otherwise
					A2LCompuMethod A2LCompuMethod = null;
					// Only in VARIABLE mode with a variable selected. The warning also appears
					// when the variable is neither a Characteristic nor a ChannelA2L, or when its
					// conversion is not verbal, because the CompuTab comparison then fails.
					if (cmbVariables.SelectedItem != null && vType == ActionWriteCell.VALUE_TYPE.VARIABLE)
					{
						object item = cmbVariables.SelectedItem;
						Characteristic c = item as Characteristic;
						if (c != null)
						{
							A2LCompuMethod = c.getA2LCompuMethod();
						}
						else
						{
							ChannelA2L ch = item as ChannelA2L;
							if (ch != null)
							{
								A2LCompuMethod = ch.getA2LCompuMethod();
							}
						}
						if (A2LCompuMethodVerbal.CompuTab != (A2LCompuMethod as A2LCompuMethodVerbal)?.CompuTab || A2LCompuMethod is A2LCompuMethodVerbal == false)
						{
							TaskDialog.MessageBox(this, Application.ProductName, string.Empty, Properties.Resources.strOperandTypesDiffer, TaskDialogButtons.OK, SysIcons.Warning);
						}
					}
				}
				else
				{
					// Uses the operator captured before the rebuild. For BitAnd and BitOr,
					// INTEGER, HEX and PERCENT are removed from the offered types.
					switch (operatorType)
					{
						case ActionWriteCell.CellOperatorType.BitAnd:
						case ActionWriteCell.CellOperatorType.BitOr:
							cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.INTEGER));
							cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.HEX));
							cmbValueType.Items.Remove(EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.PERCENT));
							break;
					}
				}


				cmbVerbalValues.Visible = false;
				cmbValueType.Enabled = true;
				// Based on the value type captured before the list rebuild.
				switch (vType)
				{
					case ActionWriteCell.VALUE_TYPE.VARIABLE:
						lblValue.Visible = false;
						txtValue.Visible = false;
						lblVariable.Visible = true;
						cmbVariables.Visible = true;
						// Restores the previous type if it is still listed, otherwise the first
						// entry. Initialized is false here, so this does not re-run the value-type
						// handler or reformat txtValue.
						cmbValueType.SelectedItem = cmbValueType.Items.Contains(valueOldType) ? valueOldType : cmbValueType.Items[0];
						break;

					default:
						lblValue.Visible = true;
						txtValue.Visible = true;
						lblVariable.Visible = false;
						cmbVariables.Visible = false;

						if (A2LCompuMethodVerbal != null)
						{
							FillCmbVerbalValues(A2LCompuMethodVerbal);

							cmbVerbalValues.Visible = true;
							txtValue.Visible = false;
							// A verbal characteristic always uses PHYSICAL, and the text box is
							// swapped for the verbal drop-down.
							cmbValueType.SelectedItem = EnumDesc.GetDescription(ActionWriteCell.VALUE_TYPE.PHYSICAL);
						}
						else
						{
							cmbValueType.SelectedItem = cmbValueType.Items.Contains(valueOldType) ? valueOldType : cmbValueType.Items[0];
						}
						break;
				}
				// For example, Add was selected and the user switches to a verbal characteristic:
				// Add is no longer listed, so the first remaining operator is selected.
				cmbOperator.SelectedItem = cmbOperator.Items.Contains(oldOpType) ? oldOpType : cmbOperator.Items[0];
				cmbOperator.EndUpdate();
				cmbValueType.EndUpdate();
			}
			finally
			{
				Initialized = true;
			}
		}

		private void CmbValueTypeSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (Initialized == false)
			{
				return;
			}

			// Each case reformats the action's stored OperatorValue rather than the current text,
			// so switching type discards typed input. With a stored 255, INTEGER shows "255", HEX
			// shows "FF" and PERCENT shows 255 with two decimals. PHYSICAL first converts through
			// the selected characteristic's compu method, or the default one when none is
			// selected.
			switch (ValueType)
			{
				case ActionWriteCell.VALUE_TYPE.PERCENT:
					mToolTip.SetToolTip(txtValue, Properties.Resources.strMacroActionTTEnterDecValue);
					txtValue.Text = Action.OperatorValue.ToString("f2");
					break;

				case ActionWriteCell.VALUE_TYPE.PHYSICAL:
					mToolTip.SetToolTip(txtValue, Properties.Resources.strMacroActionTTEnterPhysValue);
					A2LCompuMethod A2LCompuMethod = cmbCharacteristics.SelectedItem is Characteristic ? (((Characteristic)cmbCharacteristics.SelectedItem)).getA2LCompuMethod() : A2LCompuMethod.Default;
					txtValue.Text = Conversion.toRoundedFormattedString(A2LCompuMethod.ToPhysical(Action.OperatorValue), A2LCompuMethod.Format);
					break;

				case ActionWriteCell.VALUE_TYPE.INTEGER:
					mToolTip.SetToolTip(txtValue, Properties.Resources.strMacroActionTTEnterDecValue);
					txtValue.Text = Action.OperatorValue.ToString("G0");
					break;

				case ActionWriteCell.VALUE_TYPE.HEX:
					mToolTip.SetToolTip(txtValue, Properties.Resources.strMacroActionTTEnterHexValue);
					// Convert.ToInt64 rounds to nearest, with halves to even, so 10.5 shows as
					// "A".
					txtValue.Text = Convert.ToInt64(Action.OperatorValue).ToString("X");
					break;
			}

			// Rebuilds the lists and visibility for the newly chosen type.
			ModeChangedFromUI(sender, e);
		}

		private void TxtValueKeyPress(object sender, KeyPressEventArgs e)
		{
			// Setting Handled to true suppresses the key. VARIABLE and any other type not listed
			// block all typing.
			switch (ValueType)
			{
				case ActionWriteCell.VALUE_TYPE.PERCENT:
				case ActionWriteCell.VALUE_TYPE.PHYSICAL:
					e.Handled = VALID_PHYS_INPUT_CHARS.IndexOf(e.KeyChar.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(), StringComparison.Ordinal) == -1;
					break;
				case ActionWriteCell.VALUE_TYPE.INTEGER:
					e.Handled = VALID_DECIMAL_INPUT_CHARS.IndexOf(e.KeyChar.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(), StringComparison.Ordinal) == -1;
					break;
				case ActionWriteCell.VALUE_TYPE.HEX:
					e.Handled = VALID_HEX_INPUT_CHARS.IndexOf(e.KeyChar.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(), StringComparison.Ordinal) == -1;
					break;
				default:
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Keeps the current verbal selection if it still exists in the new table. Otherwise it
		/// selects the text for the stored OperatorValue rounded to a long key, and falls back to
		/// the first entry. BeginUpdate and EndUpdate bracket the refill, and the finally block
		/// ensures EndUpdate runs.
		/// </summary>
		private void FillCmbVerbalValues(A2LCompuMethodVerbal A2LCompuMethodVerbal)
		{
			try
			{
				cmbVerbalValues.BeginUpdate();
				object value = cmbVerbalValues.SelectedItem;
				cmbVerbalValues.Items.Clear();
				cmbVerbalValues.Items.AddRange(A2LCompuMethodVerbal.VerbsDict.Values.ToArray());
				if (value != null && cmbVerbalValues.Items.Contains(value))
				{
					cmbVerbalValues.SelectedItem = value;
				}
				else if (A2LCompuMethodVerbal.VerbsDict.TryGetValue(Convert.ToInt64(Action.OperatorValue), out string description))
				{
					cmbVerbalValues.SelectedItem = description;
				}
				else
				{
					cmbVerbalValues.SelectedIndex = 0;
				}
			}
			finally
			{
				cmbVerbalValues.EndUpdate();
			}
		}

		/// <summary>
		/// Disposes the designer component container, if present, before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent

		/// <summary>
		/// Builds a single-column table of eleven auto-sized rows. The characteristic and variable
		/// ValueChanged events and the operator change event go to ModeChangedFromUI. The
		/// value-type change goes to CmbValueTypeSelectedIndexChanged, and key presses go to the
		/// input filter. These handlers can fire during construction, before Initialized is set,
		/// which is why they check the flag.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCharacteristic = new System.Windows.Forms.Label();
			this.cmbCharacteristics = new GardeVik.ComboBoxEdit();
			this.cmbOperator = new System.Windows.Forms.ComboBox();
			this.cmbValueType = new System.Windows.Forms.ComboBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.txtValue = new GardeVik.MSRTextBox();
			this.cmbVerbalValues = new System.Windows.Forms.ComboBox();
			this.lblVariable = new System.Windows.Forms.Label();
			this.cmbVariables = new GardeVik.ComboBoxEdit();
			System.Windows.Forms.Label lblValueType = new Label();
			System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
			System.Windows.Forms.Label label1 = new Label();
			tlpMain.SuspendLayout();
			SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 358);
			// 
			// lblValueType
			// 
			lblValueType.AutoSize = true;
			lblValueType.Dock = System.Windows.Forms.DockStyle.Bottom;
			lblValueType.Location = new System.Drawing.Point(3, 91);
			lblValueType.Name = "lblValueType";
			lblValueType.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			lblValueType.Size = new System.Drawing.Size(371, 23);
			lblValueType.TabIndex = 4;
			lblValueType.Text = "Value &type:";
			// 
			// tlpMain
			// 
			tlpMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tlpMain.ColumnCount = 1;
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpMain.Controls.Add(this.lblCharacteristic, 0, 0);
			tlpMain.Controls.Add(this.cmbCharacteristics, 0, 1);
			tlpMain.Controls.Add(label1, 0, 2);
			tlpMain.Controls.Add(this.cmbOperator, 0, 3);
			tlpMain.Controls.Add(lblValueType, 0, 4);
			tlpMain.Controls.Add(this.cmbValueType, 0, 5);
			tlpMain.Controls.Add(this.lblValue, 0, 6);
			tlpMain.Controls.Add(this.txtValue, 0, 7);
			tlpMain.Controls.Add(this.cmbVerbalValues, 0, 8);
			tlpMain.Controls.Add(this.lblVariable, 0, 9);
			tlpMain.Controls.Add(this.cmbVariables, 0, 10);
			tlpMain.Location = new System.Drawing.Point(13, 77);
			tlpMain.Name = "tlpMain";
			tlpMain.RowCount = 11;
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.Size = new System.Drawing.Size(377, 314);
			tlpMain.TabIndex = 257;
			// 
			// lblCharacteristic
			// 
			this.lblCharacteristic.AutoSize = true;
			this.lblCharacteristic.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblCharacteristic.Location = new System.Drawing.Point(3, 0);
			this.lblCharacteristic.Name = "lblCharacteristic";
			this.lblCharacteristic.Size = new System.Drawing.Size(371, 13);
			this.lblCharacteristic.TabIndex = 0;
			this.lblCharacteristic.Text = "&Characteristic:";
			// 
			// cmbCharacteristics
			// 
			this.cmbCharacteristics.BackColor = System.Drawing.Color.Transparent;
			this.cmbCharacteristics.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbCharacteristics.Location = new System.Drawing.Point(3, 16);
			this.cmbCharacteristics.MnemonicControl = this.lblCharacteristic;
			this.cmbCharacteristics.Name = "cmbCharacteristics";
			this.cmbCharacteristics.Size = new System.Drawing.Size(371, 22);
			this.cmbCharacteristics.TabIndex = 1;
			this.cmbCharacteristics.ValueChanged += new System.EventHandler(this.ModeChangedFromUI);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			label1.Location = new System.Drawing.Point(3, 41);
			label1.Name = "label1";
			label1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			label1.Size = new System.Drawing.Size(371, 23);
			label1.TabIndex = 2;
			label1.Text = "&Operator:";
			// 
			// cmbOperator
			// 
			this.cmbOperator.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperator.Location = new System.Drawing.Point(3, 67);
			this.cmbOperator.Name = "cmbOperator";
			this.cmbOperator.Size = new System.Drawing.Size(371, 21);
			this.cmbOperator.TabIndex = 3;
			this.cmbOperator.SelectedIndexChanged += new System.EventHandler(this.ModeChangedFromUI);
			// 
			// cmbValueType
			// 
			this.cmbValueType.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbValueType.Location = new System.Drawing.Point(3, 117);
			this.cmbValueType.Name = "cmbValueType";
			this.cmbValueType.Size = new System.Drawing.Size(371, 21);
			this.cmbValueType.TabIndex = 5;
			this.cmbValueType.SelectedIndexChanged += new System.EventHandler(this.CmbValueTypeSelectedIndexChanged);
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblValue.Location = new System.Drawing.Point(3, 141);
			this.lblValue.Name = "lblValue";
			this.lblValue.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.lblValue.Size = new System.Drawing.Size(371, 23);
			this.lblValue.TabIndex = 6;
			this.lblValue.Text = "&Value:";
			// 
			// txtValue
			// 
			this.txtValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtValue.Location = new System.Drawing.Point(3, 167);
			this.txtValue.MnemonicControl = this.lblValue;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(371, 20);
			this.txtValue.TabIndex = 7;
			this.txtValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValueKeyPress);
			// 
			// cmbVerbalValues
			// 
			this.cmbVerbalValues.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbVerbalValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVerbalValues.Location = new System.Drawing.Point(3, 193);
			this.cmbVerbalValues.Name = "cmbVerbalValues";
			this.cmbVerbalValues.Size = new System.Drawing.Size(371, 21);
			this.cmbVerbalValues.TabIndex = 8;
			// 
			// lblVariable
			// 
			this.lblVariable.AutoSize = true;
			this.lblVariable.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblVariable.Location = new System.Drawing.Point(3, 217);
			this.lblVariable.Name = "lblVariable";
			this.lblVariable.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.lblVariable.Size = new System.Drawing.Size(371, 23);
			this.lblVariable.TabIndex = 9;
			this.lblVariable.Text = "Varia&ble:";
			// 
			// cmbVariables
			// 
			this.cmbVariables.BackColor = System.Drawing.Color.Transparent;
			this.cmbVariables.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbVariables.Location = new System.Drawing.Point(3, 243);
			this.cmbVariables.MnemonicControl = this.lblCharacteristic;
			this.cmbVariables.Name = "cmbVariables";
			this.cmbVariables.Size = new System.Drawing.Size(371, 22);
			this.cmbVariables.TabIndex = 10;
			this.cmbVariables.ValueChanged += new System.EventHandler(this.ModeChangedFromUI);
			// 
			// ActionWriteCellDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(402, 411);
			this.Controls.Add(tlpMain);
			this.DescriptionText = "Select a characteristic and define a value to write";
			this.MinimumSize = new System.Drawing.Size(418, 450);
			this.Name = "ActionWriteCellDlg";
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(tlpMain, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}
