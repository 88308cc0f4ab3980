/*
 * Edits a FilterType from a modal dialog. The constructor fills the operator list from the
 * FilterOperators descriptions and the value list from the dictionary's keys, then preselects the
 * filter's current operator and value. On Ok, the ButtonClicked handler writes the chosen operator
 * and the typed value back into the same FilterType object, which the caller reads through the
 * FilterType property. Other buttons leave it unchanged.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using System.Collections.Generic;
using RaceCon.GuiLayer;


namespace GardeVik
{
    /// <summary>
    /// Class DORROVIKFilterDataGridDlg 
    /// </summary>
    internal sealed class DORROVIKFilterDataGridDlg : DialogForm
    {
        /// <summary>
        /// Gets the filter type.
        /// </summary>
        /// <value>
        /// The filter type.
        /// </value>
        internal FilterType FilterType
        {
            get { return this.mFilterType; }
        }

        /// <summary>
        /// The m filter type
        /// </summary>
        private readonly FilterType mFilterType;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The filter operator selection
        /// </summary>
        private ComboBox cbFilterOperator;

        /// <summary>
        /// The filter value selection
        /// </summary>
        private ComboBox cmbValues;

        /// <summary>
        /// The info panel
        /// </summary>
        private MSRInfoPanel pnlInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="DORROVIKFilterDataGridDlg"/> class.
        /// </summary>
        private DORROVIKFilterDataGridDlg()
        {
            // Must come first: it creates pnlInfo and the combo boxes that the next line and the
            // other constructor use.
            this.InitializeComponent();
            this.pnlInfo.InfoIcon = Resources.info;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DORROVIKFilterDataGridDlg"/> class.
        /// </summary>
        /// <param name="filterType">Type of the filter.</param>
        /// <param name="filterContents">Contents of the filter.</param>
        internal DORROVIKFilterDataGridDlg(FilterType filterType, SortedDictionary<string, object> filterContents)
            : this()
        {
            this.mFilterType = filterType;
            this.HeaderImage = Resources.filter_all;

            // Setup helper ui elements.
            this.cbFilterOperator.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FilterOperators)));
            // Assumes each operator's numeric value equals its position in the description list;
            // an operator with value 2 selects the third entry.
            this.cbFilterOperator.SelectedIndex = (int)this.mFilterType.FilterOperator;
            this.cmbValues.Text = this.mFilterType.FilterValue;
            // Only the dictionary's keys are offered; its values are not used here. cmbValues is
            // sorted, so they appear alphabetically.
            this.cmbValues.Items.AddRange(filterContents.Keys.ToArray());

            // select somehting 
            if (!string.IsNullOrEmpty(this.mFilterType.FilterValue))
            {
                // set editfield to currently set values
                this.cmbValues.SelectedItem = this.mFilterType.FilterValue;
            }
            else
                if (this.cmbValues.Items.Count > 0)
                {
                    // or assume starting at the zero index
                    this.cmbValues.SelectedIndex = 0;
                }
        }

        /// <summary>
        /// Handles the ButtonClicked event of the DORROVIKFilterDataGridDlg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DORROVIKFilterDataGridDlg_ButtonClicked(object sender, System.EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag, which tells Ok apart from the
            // other buttons.
            DialogForm.ButtonsType buttonClicked = (DialogForm.ButtonsType)(sender as Button).Tag;
            if (buttonClicked == DialogForm.ButtonsType.Ok)
            {
                // Reverses the index mapping used in the constructor, so the list order must match
                // the enum values.
                this.mFilterType.FilterOperator = (FilterOperators)this.cbFilterOperator.SelectedIndex;
                // Text is read instead of SelectedItem, so a value typed by hand that is not in
                // the list is kept as well.
                this.mFilterType.FilterValue = this.cmbValues.Text;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.cmbValues = new System.Windows.Forms.ComboBox();
            this.cbFilterOperator = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 236);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(13, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(48, 13);
            label1.TabIndex = 0;
            label1.Text = "&Operator";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(151, 10);
            label2.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(34, 13);
            label2.TabIndex = 1;
            label2.Text = "&Value";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(label1, 0, 0);
            tlpMain.Controls.Add(this.pnlInfo, 0, 2);
            tlpMain.Controls.Add(this.cmbValues, 1, 1);
            tlpMain.Controls.Add(this.cbFilterOperator, 0, 1);
            tlpMain.Controls.Add(label2, 1, 0);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 37);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(414, 199);
            tlpMain.TabIndex = 0;
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.pnlInfo, 2);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(13, 150);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(388, 36);
            this.pnlInfo.TabIndex = 4;
            this.pnlInfo.Text = "You can choose existing elements from the drop down list to create the custom colu" +
    "mn filter.";
            // 
            // cmbValues
            // 
            this.cmbValues.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbValues.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbValues.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbValues.Location = new System.Drawing.Point(151, 26);
            this.cmbValues.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.cmbValues.Name = "cmbValues";
            this.cmbValues.Size = new System.Drawing.Size(250, 21);
            this.cmbValues.Sorted = true;
            this.cmbValues.TabIndex = 3;
            // 
            // cbFilterOperator
            // 
            this.cbFilterOperator.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbFilterOperator.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbFilterOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFilterOperator.Location = new System.Drawing.Point(13, 26);
            this.cbFilterOperator.Name = "cbFilterOperator";
            this.cbFilterOperator.Size = new System.Drawing.Size(125, 21);
            this.cbFilterOperator.TabIndex = 2;
            // 
            // DORROVIKFilterDataGridDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 289);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "Choose a condition and enter a value for the user defined column filter.";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(422, 323);
            this.Name = "DORROVIKFilterDataGridDlg";
            this.Text = "Set user defined filter condition";
            this.ButtonClicked += new System.EventHandler(this.DORROVIKFilterDataGridDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
