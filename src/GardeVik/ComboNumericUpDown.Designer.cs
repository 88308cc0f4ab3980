using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik.Controls.ComboBoxes;

namespace GardeVik
{
	public class ComboNumericUpDown : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboNumericUpDown));
			_comboBox = new CustomComboBox();
			_numericUpDown = new FlatNumericUpDown();
			_editButton = new Button();
			((System.ComponentModel.ISupportInitialize)(_numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			_comboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
			                    | AnchorStyles.Right);
			_comboBox.DrawMode = DrawMode.OwnerDrawFixed;
			_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_comboBox.FlatStyle = FlatStyle.Flat;
			_comboBox.FormattingEnabled = true;
			_comboBox.ItemHeight = 14;
			_comboBox.Location = new Point(2, 2);
			_comboBox.Name = "_comboBox";
			_comboBox.Size = new Size(142, 21);
			_comboBox.TabIndex = 0;
			_comboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
			_comboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
			// 
			// _numericUpDown
			// 
			_numericUpDown.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
			                    | AnchorStyles.Right);
			_numericUpDown.BackColor = SystemColors.Window;
			_numericUpDown.BorderColor = Color.Gray;
			_numericUpDown.BorderStyle = BorderStyle.FixedSingle;
			_numericUpDown.ButtonHighlightColor = Color.Silver;
			_numericUpDown.Location = new Point(2, 2);
			_numericUpDown.Name = "_numericUpDown";
			_numericUpDown.Size = new Size(125, 20);
			_numericUpDown.TabIndex = 1;
			_numericUpDown.ValueChanged += new EventHandler(NumericUpDown_ValueChanged);
			// 
			// _editButton
			// 
			_editButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_editButton.BackgroundImage = App.Properties.Resources.PencilAngled;
			_editButton.BackgroundImageLayout = ImageLayout.Center;
			_editButton.FlatAppearance.BorderColor = Color.DimGray;
			_editButton.FlatStyle = FlatStyle.Flat; 
			_editButton.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_editButton.Location = new Point(110, 2);
			_editButton.Margin = new Padding(0);
			_editButton.Name = "_editButton";
			_editButton.Size = new Size(17, 20);
			_editButton.TabIndex = 2;
			_editButton.UseVisualStyleBackColor = false;
			_editButton.Click+=new EventHandler(_editButton_Click);

			Controls.Add(_editButton);
			Controls.Add(_numericUpDown);
			Controls.Add(_comboBox);
			MinimumSize = new Size(0, 24);
			Name = "ComboNumericUpDown";
			Size = new Size(146, 24);
			((System.ComponentModel.ISupportInitialize)(_numericUpDown)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private CustomComboBox _comboBox = null;
		private FlatNumericUpDown _numericUpDown;
		private Button _editButton;
		protected Func<object, object> _editItem = null;
		protected Func<object> _addItem = null;
		protected Func<object, string> _getDisplayValue = null;
		protected IList<object> _itemList = new List<object>();

		[System.ComponentModel.Description("Format for displaying explicit value of numericupdown value in combobox")]
		[System.ComponentModel.DefaultValue("Explicit value - {0}")]
		public string ExplicitValueFormat { get; set; } = "Explicit value - {0}";

		private const string DefaultExplicitValue = "Explicit value - {0}";
		private bool _isSelectingIndex = false;

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public IList<object> ItemList { 
			get { return _itemList; }
			set { 
				
				_itemList = value ?? new List<object>();
				UpdateComboBoxItems();
				SetVisibilityFromFlags();
			}
		}

		protected override CreateParams CreateParams {
			get {
				CreateParams createParams = base.CreateParams;
				createParams.ExStyle |= 0x02000000;
				return createParams;
			}
		}

		private bool _isAddAvailable {
			get { return _addItem != null; }
		}

		private bool _isEditAvailable {
			get { return _editItem != null; }
		}

		[System.ComponentModel.DefaultValue(typeof (decimal), "0")]
		public decimal Minimum {
			get { return _numericUpDown.Minimum; }
			set { _numericUpDown.Minimum = value; }
		}

		[System.ComponentModel.DefaultValue(typeof (decimal), "79228162514264337593543950335")]
		public decimal Maximum {
			get { return _numericUpDown.Maximum; }
			set { _numericUpDown.Maximum = value; }
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public decimal Value {
			set {
				_numericUpDown.Value = value;
				_comboBox.SelectedIndex = 0;
				UpdateNumericUpDownItem();
			}
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public object ItemValue {
			set {
				if (value == null) {
					return;
				}
				// Checks if value is assigned to the numeric up down value
				decimal? numericUpdownValue = value is decimal ? (decimal)value
					: value is double ? Convert.ToDecimal((double)value)
					: (decimal?)null;
				if (numericUpdownValue.HasValue) {
					_numericUpDown.Value = numericUpdownValue.Value;
					_comboBox.SelectedIndex = 0;
					UpdateNumericUpDownItem();
					return;
				}
				// Checks if value is contained in the combo box
				int index = _itemList.ToList().FindIndex(item => item.Equals(value));
				if (index >= 0) {
					_comboBox.SelectedIndex = index + (_isAddAvailable ? 2 : 1);
					return;
				}
				// Otherwise directly adds the value in the combobox and selects it
				_itemList.Add(value);
				_comboBox.Items.Add(_getDisplayValue != null ? _getDisplayValue(value) : value.ToString());
				_comboBox.SelectedIndex = _comboBox.Items.Count - 1;
			}
			get {
				return _comboBox.SelectedIndex > 0
					? (IsAddSelected ? null : _itemList[_selectedItemIndex])
					: _comboBox.SelectedIndex == 0 ? (object)_numericUpDown.Value
					: null;
			}
		}

		[System.ComponentModel.DefaultValue(typeof (decimal), "1")]
		public decimal Increment {
			get { return _numericUpDown.Increment; }
			set { _numericUpDown.Increment = value; }
		}

		[System.ComponentModel.DefaultValue(0)]
		public int DecimalPlaces {
			get { return _numericUpDown.DecimalPlaces; }
			set { _numericUpDown.DecimalPlaces = value; }
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool AutoDecimalPlaces {
			get { return _numericUpDown.AutoDecimalPlaces; }
			set { _numericUpDown.AutoDecimalPlaces = value; }
		}

		[System.ComponentModel.DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign {
			get { return _numericUpDown.TextAlign; }
			set { _numericUpDown.TextAlign = value; }
		}

		public static implicit operator MSRNumericUpDown(ComboNumericUpDown comboNumericUpDown)
		{
			return comboNumericUpDown._numericUpDown;
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public double? SelectedExplicitValue {
			get { return _comboBox.SelectedIndex == 0 ? (double?) (double) _numericUpDown.Value : null; }
		}

		public bool IsExplicitValueSelected {
			get { return _comboBox.SelectedIndex == 0; }
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public object SelectedDropdownValue {
			get { return _comboBox.SelectedIndex > 0
						? (IsAddSelected ? null : _itemList[_selectedItemIndex])
						: null;
			}
		}

		private int _selectedItemIndex {
			get {
				int selectedItemIndex = _comboBox.SelectedIndex;
				// Remove explicit value index
				selectedItemIndex -= 1;
				// Remove add index
				if (_isAddAvailable) {
					selectedItemIndex -= 1;
				}
				return selectedItemIndex;
			}
		}

		public bool IsAddSelected {
			get { return _comboBox.SelectedIndex == 1 && _isAddAvailable; }
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public object SelectedValue {
			get {
				return IsExplicitValueSelected ? SelectedExplicitValue : SelectedDropdownValue;
			}
		}

		private int _previousComboBoxIndex = -1;

		public ComboNumericUpDown()
		{
			InitializeComponent();
			UpdateComboBoxItems();
			SetVisibilityFromFlags();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			_comboBox.KeyDown += ComboBox_KeyDown;
		}

		public ComboNumericUpDown(Func<object> addItem = null, 
			Func<object, object> editItem = null, Func<object, string> getDisplayValue = null)
			: this()
		{
			_addItem = addItem;
			_editItem = editItem;
			_getDisplayValue = getDisplayValue;
			UpdateComboBoxItems();
			SetVisibilityFromFlags();
		}

		public void Initialize(IEnumerable<object> items, Func<object> addItem = null, 
			Func<object, object> editItem = null, Func<object, string> getDisplayValue = null)
		{
			_addItem = addItem;
			_editItem = editItem;
			_getDisplayValue = getDisplayValue;
			ItemList = items.ToList();
		}

		private void UpdateNumericUpDownItem()
		{
			var numericUpDownText = string.Format(ExplicitValueFormat, _numericUpDown.Value);
			if (_comboBox.Items.Count == 0) {
				_comboBox.Items.Add(numericUpDownText);
			}
			else {
				_comboBox.Items[0] = numericUpDownText;
			}
			if (_comboBox.SelectedIndex == -1) {
				_comboBox.SelectedIndex = 0;
			}
		}

		private void SetVisibilityFromFlags()
		{
			_editButton.Visible = _isEditAvailable && _comboBox.SelectedIndex > 0;
			_comboBox.Visible = _isAddAvailable || ItemList.Any();
			CreateAddButton();
		}

		private void CreateAddButton()
		{
			if (!_isAddAvailable) {
				return;
			}
			if (_comboBox.Items.Count < 2) {
				_comboBox.Items.Add("Add");
			}
			else {
				_comboBox.Items[1] = "Add";
			}
		}

		private void AddItemsToComboBox()
		{
			if (_itemList == null || !_itemList.Any()) {
				return;
			}
			foreach (var item in _itemList) {
				_comboBox.Items.Add(_getDisplayValue == null ? item.ToString() : _getDisplayValue(item));
			}
		}

		private void UpdateComboBoxItems()
		{
			_comboBox.Items.Clear();
			UpdateNumericUpDownItem();
			CreateAddButton();
			AddItemsToComboBox();
		}

		private void NumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			UpdateNumericUpDownItem();
		}

		private void ComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index < 0) {
				return;
			}
			e.DrawBackground();
			var brush = new SolidBrush(e.ForeColor);
			if (e.Index == 1 && _isAddAvailable) {
				e.Graphics.FillRectangle(new SolidBrush(Color.LightGreen), e.Bounds);
				brush = new SolidBrush(Color.Black);
			}
			e.Graphics.DrawString(_comboBox.Items[e.Index].ToString(), e.Font, brush, e.Bounds, StringFormat.GenericDefault);
		}

		// Need to override key down event to skip Add if available
		private void ComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down) {
				return;
			}
			int newIndex = _comboBox.SelectedIndex + (e.KeyCode == Keys.Up ? -1 : 1);
			if (newIndex != 1 || !_isAddAvailable) {
				return;
			}
			e.Handled = true;
			newIndex += (e.KeyCode == Keys.Up ? -1 : 1);
			if (newIndex < 0 || newIndex >= _comboBox.Items.Count) {
				return;
			}
			_comboBox.SelectedIndex = newIndex;
		}

		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_isSelectingIndex) {
				return;
			}
			var selectedIndex = _comboBox.SelectedIndex;
			if (selectedIndex < 0) {
				return;
			}
			if (IsAddSelected) {
				object newValue = _addItem();
				if (newValue == null) {
					_comboBox.SelectedIndex = _previousComboBoxIndex;
					if (_previousComboBoxIndex > 1) {
						_comboBox.Focus();
					}
					else {
						_numericUpDown.Focus();
					}
				}
				else {
					_itemList.Add(newValue);
					string newDisplayValue = _getDisplayValue != null ? _getDisplayValue(newValue) : newValue.ToString();
					_comboBox.Items.Add(newDisplayValue);
					_isSelectingIndex = true;
					_comboBox.SelectedIndex = _comboBox.Items.Count - 1;
					_isSelectingIndex = false;
					ComboBox_SelectedIndexChanged(sender, e);
				}
				return;
			}
			else if (selectedIndex > 0 && ItemList.Any()) {
				_numericUpDown.Hide();
				if (_isEditAvailable) {
					_editButton.Show();
				}
			}
			else if (selectedIndex == 0) {
				ShowNumericUpDown();
			}
			_previousComboBoxIndex = selectedIndex;
		}

		private void ShowNumericUpDown()
		{
			_numericUpDown.Show();
			_editButton.Hide();
		}

		private void _editButton_Click(object sender, EventArgs e)
		{
			var newValue = _editItem(SelectedDropdownValue);
			if (newValue == null) {
				return;
			}
			int selectedIndex = _selectedItemIndex;
			_itemList[selectedIndex++] = newValue;
			UpdateComboBoxItems();
			if (_isAddAvailable) {
				selectedIndex++;
			}
			_comboBox.SelectedIndex = selectedIndex;
		}

		internal sealed class CustomComboBox : System.Windows.Forms.ComboBox
		{
			protected override bool ShowFocusCues { get { return false; } }

			[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Appearance"),
				System.ComponentModel.DefaultValue(typeof(Color), "Gray")]
			public Color BorderColor { get; set; }

			public CustomComboBox()
			{
				SetStyle(ControlStyles.Selectable, false);
				BorderColor = Color.Gray;
				DoubleBuffered = true;
				ResizeRedraw = true;
			}

			protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
			{
				base.OnMeasureItem(e);
				e.ItemHeight = ItemHeight;
			}

			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				base.WndProc(ref m);
				if (m.Msg == 0x000F) {
					using (Graphics g = Graphics.FromHwnd(Handle))
					using (Pen pen = new Pen(BorderColor, 1)) {
						g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
					}
				}
			}
		}
	}
}
