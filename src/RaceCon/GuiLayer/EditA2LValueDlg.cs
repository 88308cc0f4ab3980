/*
 * Shows a modal form for creating or editing an ECU user element: its name, description, unit
 * group and unit, address, data type, display decimals, factor, offset and physical limits. The
 * constructor fills every control from the element and, for characteristics, limits the address to
 * the ecu's RAM page. Changing the unit group refills the unit list, and changing the unit updates
 * the unit labels beside the limits. On OK the name is validated first. A new element then
 * receives all values directly, while an edited one gets a single undoable command list holding
 * only the properties that differ.
 */
using App.Properties;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// DialogForm supplies HeaderText, the pnlTop and pnlBottom panels and the ButtonClicked event
    /// this form hooks into.
    /// </summary>
    internal sealed class EditA2LValueDlg : DialogForm
    {

        #region (private) fields

        /// <summary>
        /// Ecu that owns the element; it supplies the RAM page borders for the address range and
        /// the parent against which name uniqueness is checked.
        /// </summary>
        Ecu mEcu;

        /// <summary>
        /// The VIEW or the VIEW MODEL instance.
        /// </summary>
        IECUUser Element;

        /// <summary>
        /// True, if an existing user element is edited, otherwise false.
        /// </summary>
        readonly Boolean IsEditMode;
        #endregion

        #region constructors

        private EditA2LValueDlg()
        {
            // Builds all controls, so the public constructor, which chains here through this(),
            // can fill them straight away.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="element">The given and to be changed user element.</param>
        /// <param name="ecu">The own ecu.</param>
        public EditA2LValueDlg(IECUUser element, Ecu ecu = null) : this()
        {
            // Element is kept for the whole dialog lifetime; on OK it is either written directly
            // or wrapped in commands.
            Element = element;
            // Edit mode is inferred from the missing ecu argument: callers creating a new element
            // pass the ecu, callers editing pass only the element, whose parent ecu is looked up
            // below.
            IsEditMode = ecu == null;
            if (mEcu == null)
            {
                // Without an ecu argument the element must be a BoxElement with an Ecu ancestor,
                // or this line fails.
                mEcu = ecu ?? (element as BoxElement).getParent<Ecu>();
            }

            if (Element is CharacteristicECUUser)
            {
                // The designer header text names a measurement; for characteristics that word is
                // swapped, so the header text must keep containing it.
                HeaderText = HeaderText.Replace("measurement", "characteristic");
                Icon = Icon.FromHandle(Resources.charcteristicvalue.GetHicon());
            }
            else
            {
                Icon = Icon.FromHandle(Resources.messlabel.GetHicon());
            }

            // general
            tbName.Text = Element.Name;
            tbDescription.Text = element.Description;

            // Groups are added before any selection so that the lookup below finds the matching
            // group object in the list.
            cbUnitGroup.Items.AddRange(Units.getSortedUnitGroups());
            // Selecting the group raises cbUnitGroup_SelectedIndexChanged, which refills cbUnit;
            // the unit can only be selected after that, so these two lines must stay in this
            // order.
            cbUnitGroup.SelectedItem = ECCFile.Instance.BaseCon.UnitGroupNamesDict[Element.UnitGroup];
            cbUnit.SelectedItem = ECCFile.Instance.BaseCon.UnitNamesDict[Element.Unit];

            List<string> _data_type = EnumDesc.GetDescriptionArray(typeof(DataTypes)).ToList<string>();
            // The last three DataTypes descriptions are dropped, so the combo index equals the
            // enum value only for the leading entries; the SelectedIndex assignment below relies
            // on this.
            _data_type.RemoveRange(_data_type.Count - 3, 3);
            // The combo holds description strings, not enum values; saving maps the selected
            // description back through EnumDesc.GetValue.
            cbDatatype.Items.AddRange(_data_type.ToArray());

            // raw data
            cbDatatype.SelectedIndex = (int)Element.DataType;
            nudDecimals.Minimum = 0;
            nudDecimals.Maximum = 17; // there exist 17 decimal digits in double !
            // Minimum and Maximum are set first because NumericUpDown throws when Value is
            // assigned outside its range.
            nudDecimals.Value = (decimal)Conversion.getDecimalCountFromFormat(Element.Format);

            // phys. conversion
            tbFactor.setValue(Element.Factor, 3);
            tbOffset.setValue(Element.Offset, 3);
            // A new element starts with the widest float range as limits rather than its own Min
            // and Max.
            tbMin.setValue(IsEditMode ? Element.Min : float.MinValue, 3);
            // Float limits are passed into a double-valued text box, so a new element shows the
            // full float range as its default limits.
            tbMax.setValue(IsEditMode ? Element.Max : float.MaxValue, 3);

            // set proper margins
            uint address_start = 0;
            // Non-characteristic elements keep the full 32-bit address range; only characteristics
            // are narrowed to the RAM page.
            uint address_end = uint.MaxValue;

            var s = Element as CharacteristicECUUser;
            // The cast result serves only as the characteristic test; the page borders come from
            // the ecu.
            if (s != null)
            {
                // limit the address entry to current page boundaries
                mEcu.getPageBorders(DevicePage.Ram, out address_start, out address_end);
            }

            // The stored address is clamped into [start, Maximum] by the last constructor line;
            // with Maximum 0xFFFA an address of 0xFFFE shows as 0xFFFA, so saving in edit mode
            // records an Address change.
            nudAddress.Minimum = address_start;
            // The upper bound reserves the value's width plus one more byte below the last
            // address, so a value placed at the maximum still ends inside the range; with a 4-byte
            // type and a range ending at 0xFFFF the maximum is 0xFFFA.
            nudAddress.Maximum = address_end - element.DataType.GetDataWidthInBytes() - 1; // already specify space for two-byte access

            // make sure it is in correct range
            nudAddress.Value = Math.Max(address_start, Math.Min(nudAddress.Maximum, Element.Address));
        }
        #endregion

        private void cbUnitGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Suppresses redrawing while the whole unit list is replaced.
            cbUnit.BeginUpdate();
            cbUnit.Items.Clear();
            var group = cbUnitGroup.SelectedItem as UnitGroup;
            // cbUnit is Sorted, so the units appear ordered by their text, and index 0 below is
            // the first in that order, not the first dictionary value.
            cbUnit.Items.AddRange(group.UnitsDict.Values.ToArray());

            if (cbUnit.Items.Count > 0)
            {
                // The first unit is selected on every group change, which also overwrites the unit
                // chosen from the element during construction unless that line runs after this
                // handler.
                cbUnit.SelectedIndex = 0; // always select first unit of new group!
            }

            cbUnit.EndUpdate();
        }

        private void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            var unit = cbUnit.SelectedItem as Unit;
            // Both limit labels show the same unit, because Min and Max share the element's unit.
            lblUnitMax.Text = lblUnitMin.Text = unit.ToString();
        }

        /// <summary>
        /// Ensures the input query is valid and displays feedback if not.
        /// </summary>
        /// <returns>True if the input is valid, false otherwise.</returns>
        bool isInputValid()
        {
            // Errors from an earlier OK attempt are removed so that only the current result is
            // shown.
            errorProvider.Clear(); // clear feedback
            try
            {
                // Names are checked for uniqueness inside the calibration items container when the
                // ecu has one, otherwise directly under the ecu.
                var parent = mEcu.getDirectBoxElement<CalibrationItemsContainer>() ?? (BoxElement)mEcu;

                // optional validations
                ((BoxElement)Element).ValidateName(tbName.Text, parent);
            }
            catch (Exception se)
            {
                errorProvider.SetIconAlignment(tbName, ErrorIconAlignment.MiddleLeft);
                // Any exception from the name check is treated as a validation failure and its
                // message is shown next to the name box.
                errorProvider.SetError(tbName, se.Message);
                return false;
            }
            return true;
        }


        private void btnConversion_Click(object sender, EventArgs e)
        {
            // The chooser is disposed when the block ends; the fields change only when the chooser
            // returns OK.
            using (var d = new ChooseConversionDlg())
                if (DialogResult.OK == d.ShowDialog(this))
                {
                    // NOTE: We don't make success dependant from unit compatibility!

                    var method = d.Method;
                    double off;
                    // The method returns its factor and hands the offset back through the out
                    // parameter.
                    double f = method.GetFactorOffset(out off);
                    tbFactor.setValue(f, 3);
                    tbOffset.setValue(off, 3);
                    // The decimal count is taken from the chosen method's format, so the method
                    // must be an A2LCompuMethod.
                    nudDecimals.Value = (decimal)Conversion.getDecimalCountFromFormat(((A2LCompuMethod)method.Method).Format);
                }
        }

        /// <summary>
        /// Reads the numeric value of a text box; the value is whatever getValue leaves in the out
        /// parameter.
        /// </summary>
        internal static double apt(MSRNumericalTextBox tb) { double val; tb.getValue(out val); return val; }

        /// <summary>
        /// Every dialog button raises this handler; the button's Tag holds its ButtonsType.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Only OK applies changes; every other button closes the dialog untouched.
            if ((ButtonsType)(sender as Button).Tag != ButtonsType.OK)
            {
                return;
            }

            if (!isInputValid())
            {
                // Resetting DialogResult keeps the dialog open so the user can correct the name.
                DialogResult = DialogResult.None; // abort closing!
                return;
            }

            // The address box has no decimal places and is bounded by the constructor, so the cast
            // takes a whole value inside the allowed range.
            uint Address = (uint)nudAddress.Value;
            // Unit group and unit are stored as their display strings; the constructor maps them
            // back through the BaseCon name dictionaries.
            string Name = tbName.Text, Description = tbDescription.Text, UnitGroup = cbUnitGroup.SelectedItem.ToString(), Unit = cbUnit.SelectedItem.ToString();
            DataTypes DataType = EnumDesc.GetValue<DataTypes>(cbDatatype.SelectedItem.ToString());

            // properties
            double Factor = apt(tbFactor), Offset = apt(tbOffset), Min = apt(tbMin), Max = apt(tbMax);
            // The format is rebuilt from the decimal count, e.g. 3 decimals gives "%8.3";
            // comparing it with the stored format can record a change even when only the width
            // differs.
            string Format = string.Format("%8.{0}", nudDecimals.Value);

            // Create a new label
            if (!IsEditMode)
            {
                // A new element is written without undo commands.
                Element.Address = Address;
                Element.DataType = DataType;
                Element.Name = Name;
                Element.Description = Description;
                Element.UnitGroup = UnitGroup;
                Element.Unit = Unit;
                Element.Format = Format;
                Element.Min = Min;
                Element.Max = Max;
                Element.Factor = Factor;
                Element.Offset = Offset;
                return;
            }

            // Modify an existing element
            BoxElement boxElement = (BoxElement)Element;
            // Each changed property becomes one command, and all of them are pushed as a single
            // undo step.
            var cmds = new List<ICmd>();     // Command for undo/redo

            // general
            if (Element.Address != Address) { cmds.Add(new CmdValueChanged(boxElement, "Address", Element.Address, Address)); } // update on model
            // Each comparison is exact, so a limit or factor that only re-parses slightly
            // differently from the text box also counts as a change.
            if (Element.Name != Name) { cmds.Add(new CmdValueChanged(boxElement, "Name", Element.Name, Name)); }
            if (Element.DataType != DataType) { cmds.Add(new CmdValueChanged(boxElement, "DataType", Element.DataType, DataType)); }
            if (Element.Description != Description) { cmds.Add(new CmdValueChanged(boxElement, "Description", Element.Description, Description)); }

            // conversion properties
            if (Element.UnitGroup != UnitGroup) { cmds.Add(new CmdValueChanged(boxElement, "UnitGroup", Element.UnitGroup, UnitGroup)); }
            if (Element.Unit != Unit) { cmds.Add(new CmdValueChanged(boxElement, "Unit", Element.Unit, Unit)); }
            if (Element.Format != Format) { cmds.Add(new CmdValueChanged(boxElement, "Format", Element.Format, Format)); }
            if (Element.Min != Min) { cmds.Add(new CmdValueChanged(boxElement, "Min", Element.Min, Min)); }
            if (Element.Max != Max) { cmds.Add(new CmdValueChanged(boxElement, "Max", Element.Max, Max)); }
            if (Element.Factor != Factor) { cmds.Add(new CmdValueChanged(boxElement, "Factor", Element.Factor, Factor)); }
            if (Element.Offset != Offset) { cmds.Add(new CmdValueChanged(boxElement, "Offset", Element.Offset, Offset)); }

            // Nothing is pushed when no property changed, so an unchanged OK leaves the undo stack
            // as it was.
            if (cmds.Count > 0)
            {
                // The whole list is added as one entry, so a single undo reverts every property
                // changed in this dialog together.
                CmdStack.add(new CmdActionList(cmds, "changed properties"), true);
            }
        }

        #region designer

        /// <summary>
        /// Container that owns the error provider; it is released in Dispose.
        /// </summary>
        private IContainer components;
        private MSRNumericalTextBox tbMax;
        private MSRNumericalTextBox tbMin;
        private NumericUpDown nudAddress;
        private TextBox tbDescription;
        private MSRTextBox tbName;
        private ComboBox cbUnitGroup;
        private ComboBox cbUnit;
        private ComboBox cbDatatype;
        private Button btnConversion;
        private MSRNumericalTextBox tbOffset;
        private MSRNumericalTextBox tbFactor;
        private Label lblUnitMax;
        private Label lblUnitMin;
        private ErrorProvider errorProvider;
        private NumericUpDown nudDecimals;
        private Label lblName;

        /// <summary>
        /// Disposes the component container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three group boxes docked Top inside pnlMain; gbGeneral is added last and so
        /// docks topmost, giving the order General, Raw data, Physical conversion. It also wires
        /// the conversion button, both unit combos and ButtonClicked to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnConversion = new System.Windows.Forms.Button();
            this.nudDecimals = new System.Windows.Forms.NumericUpDown();
            this.lblUnitMax = new System.Windows.Forms.Label();
            this.lblUnitMin = new System.Windows.Forms.Label();
            this.tbMax = new GardeVik.MSRNumericalTextBox();
            this.tbMin = new GardeVik.MSRNumericalTextBox();
            this.tbOffset = new GardeVik.MSRNumericalTextBox();
            this.tbFactor = new GardeVik.MSRNumericalTextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.cbUnitGroup = new System.Windows.Forms.ComboBox();
            this.cbUnit = new System.Windows.Forms.ComboBox();
            this.tbName = new GardeVik.MSRTextBox();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.nudAddress = new System.Windows.Forms.NumericUpDown();
            this.cbDatatype = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox gbPhysical = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tlpPhysical = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox gbGeneral = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tlpGeneral = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.GroupBox gbRawData = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tlpRawData = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Panel pnlMain = new System.Windows.Forms.Panel();
            gbPhysical.SuspendLayout();
            tlpPhysical.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).BeginInit();
            gbGeneral.SuspendLayout();
            tlpGeneral.SuspendLayout();
            gbRawData.SuspendLayout();
            tlpRawData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
            pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.TabIndex = 0;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 361);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(3, 57);
            label8.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(29, 13);
            label8.TabIndex = 4;
            label8.Text = "&Unit:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 86);
            label6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(95, 13);
            label6.TabIndex = 8;
            label6.Text = "Physical m&aximum:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(3, 60);
            label7.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(92, 13);
            label7.TabIndex = 5;
            label7.Text = "Physical m&inimum:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(216, 5);
            label5.Margin = new System.Windows.Forms.Padding(30, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(56, 13);
            label5.TabIndex = 3;
            label5.Text = "Data &type:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 5);
            label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(48, 13);
            label3.TabIndex = 0;
            label3.Text = "Add&ress:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 31);
            label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(63, 13);
            label2.TabIndex = 2;
            label2.Text = "&Description:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(159, 5);
            label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(24, 13);
            label4.TabIndex = 2;
            label4.Text = "hex";
            // 
            // gbPhysical
            // 
            gbPhysical.AutoSize = true;
            gbPhysical.Controls.Add(tlpPhysical);
            gbPhysical.Dock = System.Windows.Forms.DockStyle.Top;
            gbPhysical.Location = new System.Drawing.Point(6, 150);
            gbPhysical.Name = "gbPhysical";
            gbPhysical.Size = new System.Drawing.Size(478, 152);
            gbPhysical.TabIndex = 2;
            gbPhysical.TabStop = false;
            gbPhysical.Text = "Physical conversion";
            // 
            // tlpPhysical
            // 
            tlpPhysical.AutoSize = true;
            tlpPhysical.ColumnCount = 4;
            tlpPhysical.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpPhysical.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpPhysical.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpPhysical.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpPhysical.Controls.Add(this.btnConversion, 3, 0);
            tlpPhysical.Controls.Add(label1, 0, 4);
            tlpPhysical.Controls.Add(this.nudDecimals, 1, 4);
            tlpPhysical.Controls.Add(label10, 0, 0);
            tlpPhysical.Controls.Add(label11, 0, 1);
            tlpPhysical.Controls.Add(this.lblUnitMax, 2, 3);
            tlpPhysical.Controls.Add(label7, 0, 2);
            tlpPhysical.Controls.Add(this.lblUnitMin, 2, 2);
            tlpPhysical.Controls.Add(label6, 0, 3);
            tlpPhysical.Controls.Add(this.tbMax, 1, 3);
            tlpPhysical.Controls.Add(this.tbMin, 1, 2);
            tlpPhysical.Controls.Add(this.tbOffset, 1, 1);
            tlpPhysical.Controls.Add(this.tbFactor, 1, 0);
            tlpPhysical.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpPhysical.Location = new System.Drawing.Point(3, 16);
            tlpPhysical.Name = "tlpPhysical";
            tlpPhysical.RowCount = 5;
            tlpPhysical.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPhysical.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPhysical.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPhysical.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPhysical.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPhysical.Size = new System.Drawing.Size(472, 133);
            tlpPhysical.TabIndex = 0;
            // 
            // btnConversion
            // 
            this.btnConversion.AutoSize = true;
            this.btnConversion.Location = new System.Drawing.Point(352, 3);
            this.btnConversion.Name = "btnConversion";
            this.btnConversion.Size = new System.Drawing.Size(117, 23);
            this.btnConversion.TabIndex = 2;
            this.btnConversion.Text = "&Choose conversion...";
            this.btnConversion.UseVisualStyleBackColor = true;
            this.btnConversion.Click += new System.EventHandler(this.btnConversion_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(2, 90);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(53, 13);
            label1.TabIndex = 11;
            label1.Text = "Decima&ls:";
            // 
            // nudDecimals
            // 
            this.nudDecimals.Location = new System.Drawing.Point(104, 110);
            this.nudDecimals.Name = "nudDecimals";
            this.nudDecimals.Size = new System.Drawing.Size(140, 20);
            this.nudDecimals.TabIndex = 12;
            this.nudDecimals.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(3, 5);
            label10.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(40, 13);
            label10.TabIndex = 0;
            label10.Text = "&Factor:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(3, 34);
            label11.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(38, 13);
            label11.TabIndex = 3;
            label11.Text = "&Offset:";
            // 
            // lblUnitMax
            // 
            this.lblUnitMax.AutoSize = true;
            this.lblUnitMax.Location = new System.Drawing.Point(250, 86);
            this.lblUnitMax.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblUnitMax.Name = "lblUnitMax";
            this.lblUnitMax.Size = new System.Drawing.Size(24, 13);
            this.lblUnitMax.TabIndex = 10;
            this.lblUnitMax.Text = "unit";
            // 
            // lblUnitMin
            // 
            this.lblUnitMin.AutoSize = true;
            this.lblUnitMin.Location = new System.Drawing.Point(250, 60);
            this.lblUnitMin.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblUnitMin.Name = "lblUnitMin";
            this.lblUnitMin.Size = new System.Drawing.Size(24, 13);
            this.lblUnitMin.TabIndex = 7;
            this.lblUnitMin.Text = "unit";
            // 
            // tbMax
            // 
            this.tbMax.Location = new System.Drawing.Point(104, 84);
            this.tbMax.Name = "tbMax";
            this.tbMax.Size = new System.Drawing.Size(140, 20);
            this.tbMax.TabIndex = 9;
            this.tbMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbMin
            // 
            this.tbMin.Location = new System.Drawing.Point(104, 58);
            this.tbMin.Name = "tbMin";
            this.tbMin.Size = new System.Drawing.Size(140, 20);
            this.tbMin.TabIndex = 6;
            this.tbMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbOffset
            // 
            this.tbOffset.Location = new System.Drawing.Point(104, 32);
            this.tbOffset.Name = "tbOffset";
            this.tbOffset.Size = new System.Drawing.Size(140, 20);
            this.tbOffset.TabIndex = 4;
            this.tbOffset.Text = "0.000";
            this.tbOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbFactor
            // 
            this.tbFactor.Location = new System.Drawing.Point(104, 3);
            this.tbFactor.Name = "tbFactor";
            this.tbFactor.Size = new System.Drawing.Size(140, 20);
            this.tbFactor.TabIndex = 1;
            this.tbFactor.Text = "1.000";
            this.tbFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbGeneral
            // 
            gbGeneral.AutoSize = true;
            gbGeneral.Controls.Add(tlpGeneral);
            gbGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            gbGeneral.Location = new System.Drawing.Point(6, 6);
            gbGeneral.Name = "gbGeneral";
            gbGeneral.Size = new System.Drawing.Size(478, 98);
            gbGeneral.TabIndex = 0;
            gbGeneral.TabStop = false;
            gbGeneral.Text = "General";
            // 
            // tlpGeneral
            // 
            tlpGeneral.AutoSize = true;
            tlpGeneral.ColumnCount = 3;
            tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpGeneral.Controls.Add(this.lblName, 0, 0);
            tlpGeneral.Controls.Add(label8, 0, 2);
            tlpGeneral.Controls.Add(this.cbUnitGroup, 1, 2);
            tlpGeneral.Controls.Add(this.cbUnit, 2, 2);
            tlpGeneral.Controls.Add(this.tbName, 1, 0);
            tlpGeneral.Controls.Add(label2, 0, 1);
            tlpGeneral.Controls.Add(this.tbDescription, 1, 1);
            tlpGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpGeneral.Location = new System.Drawing.Point(3, 16);
            tlpGeneral.Name = "tlpGeneral";
            tlpGeneral.RowCount = 3;
            tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpGeneral.Size = new System.Drawing.Size(472, 79);
            tlpGeneral.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(3, 5);
            this.lblName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Name:";
            // 
            // cbUnitGroup
            // 
            this.cbUnitGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitGroup.Location = new System.Drawing.Point(72, 55);
            this.cbUnitGroup.Name = "cbUnitGroup";
            this.cbUnitGroup.Size = new System.Drawing.Size(111, 21);
            this.cbUnitGroup.TabIndex = 5;
            this.cbUnitGroup.SelectedIndexChanged += new System.EventHandler(this.cbUnitGroup_SelectedIndexChanged);
            // 
            // cbUnit
            // 
            this.cbUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnit.Location = new System.Drawing.Point(189, 55);
            this.cbUnit.Name = "cbUnit";
            this.cbUnit.Size = new System.Drawing.Size(280, 21);
            this.cbUnit.Sorted = true;
            this.cbUnit.TabIndex = 6;
            this.cbUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
            // 
            // tbName
            // 
            tlpGeneral.SetColumnSpan(this.tbName, 2);
            this.tbName.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbName.Location = new System.Drawing.Point(72, 3);
            this.tbName.MnemonicControl = this.lblName;
            this.tbName.Name = "tbName";
            this.tbName.PromptText = "Type a unique label name";
            this.tbName.Size = new System.Drawing.Size(397, 20);
            this.tbName.TabIndex = 1;
            // 
            // tbDescription
            // 
            this.tbDescription.AcceptsReturn = true;
            tlpGeneral.SetColumnSpan(this.tbDescription, 2);
            this.tbDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbDescription.Location = new System.Drawing.Point(72, 29);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(397, 20);
            this.tbDescription.TabIndex = 3;
            // 
            // gbRawData
            // 
            gbRawData.AutoSize = true;
            gbRawData.Controls.Add(tlpRawData);
            gbRawData.Dock = System.Windows.Forms.DockStyle.Top;
            gbRawData.Location = new System.Drawing.Point(6, 104);
            gbRawData.Name = "gbRawData";
            gbRawData.Size = new System.Drawing.Size(478, 46);
            gbRawData.TabIndex = 1;
            gbRawData.TabStop = false;
            gbRawData.Text = "Raw data";
            // 
            // tlpRawData
            // 
            tlpRawData.AutoSize = true;
            tlpRawData.ColumnCount = 5;
            tlpRawData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRawData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRawData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRawData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRawData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpRawData.Controls.Add(label4, 2, 0);
            tlpRawData.Controls.Add(label3, 0, 0);
            tlpRawData.Controls.Add(this.nudAddress, 1, 0);
            tlpRawData.Controls.Add(label5, 3, 0);
            tlpRawData.Controls.Add(this.cbDatatype, 4, 0);
            tlpRawData.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpRawData.Location = new System.Drawing.Point(3, 16);
            tlpRawData.Name = "tlpRawData";
            tlpRawData.RowCount = 1;
            tlpRawData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRawData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            tlpRawData.Size = new System.Drawing.Size(472, 27);
            tlpRawData.TabIndex = 0;
            // 
            // nudAddress
            // 
            this.nudAddress.Hexadecimal = true;
            this.nudAddress.Location = new System.Drawing.Point(57, 3);
            this.nudAddress.Name = "nudAddress";
            this.nudAddress.Size = new System.Drawing.Size(96, 20);
            this.nudAddress.TabIndex = 1;
            this.nudAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbDatatype
            // 
            this.cbDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatatype.Location = new System.Drawing.Point(278, 3);
            this.cbDatatype.Name = "cbDatatype";
            this.cbDatatype.Size = new System.Drawing.Size(120, 21);
            this.cbDatatype.TabIndex = 4;
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(gbPhysical);
            pnlMain.Controls.Add(gbRawData);
            pnlMain.Controls.Add(gbGeneral);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 42);
            pnlMain.Name = "pnlMain";
            pnlMain.Padding = new System.Windows.Forms.Padding(6);
            pnlMain.Size = new System.Drawing.Size(490, 319);
            pnlMain.TabIndex = 1;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // EditA2LValueDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 414);
            this.Controls.Add(pnlMain);
            this.DescriptionText = "";
            this.HeaderText = "Create or modify an additional A2L measurement";
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(506, 453);
            this.Name = "EditA2LValueDlg";
            this.Text = "Create or modify A2L value...";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(pnlMain, 0);
            gbPhysical.ResumeLayout(false);
            gbPhysical.PerformLayout();
            tlpPhysical.ResumeLayout(false);
            tlpPhysical.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).EndInit();
            gbGeneral.ResumeLayout(false);
            gbGeneral.PerformLayout();
            tlpGeneral.ResumeLayout(false);
            tlpGeneral.PerformLayout();
            gbRawData.ResumeLayout(false);
            gbRawData.PerformLayout();
            tlpRawData.ResumeLayout(false);
            tlpRawData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
