using GardeVik;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using static RaceCon.Model.Reflection;

namespace RaceCon.GuiLayer
{
    internal sealed class DataViewCtrlSelectColumnDlg : DialogForm
    {
        #region Fields (1) 

        private readonly DataGridView mDGV;

        #endregion Fields  (1) 

        #region Constructors (2) 

        public DataViewCtrlSelectColumnDlg(DataGridView dgv) : this()
        {
            HeaderImage = App.Properties.Resources.PropertiesHH;
            mDGV = dgv;

            if (DesignMode)
                return;

            lvPropColumns.BeginUpdate();
            try
            {
                foreach (var dict in PropCache)
                {
                    var sbDisplayType = new System.Text.StringBuilder();
                    string DisplayName = string.Empty;
                    foreach (KeyValuePair<Type, BEPropInfo> dType in dict.Value)
                    {
                        DisplayName = dType.Value.DisplayName;
                        var t = dType.Key;
                        var dn = string.Empty;

                        var GetDisplayNameMethod = t.GetMethod("getDisplayTypeName", BindingFlags.Public | BindingFlags.Static);
                        if (null != GetDisplayNameMethod)
                            dn = t.InvokeMember("getDisplayTypeName", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, t, null) as string;

                        if (!string.IsNullOrEmpty(dn) && !sbDisplayType.ToString().Contains(dn))
                        {
                            sbDisplayType.Append(dn);
                            sbDisplayType.Append(", ");
                        }
                    }

                    if (DisplayName == "Name")
                        continue;

                    if (sbDisplayType.Length > 2)
                    {
                        sbDisplayType.Remove(sbDisplayType.Length - 2, 2); // remove ", " at the end

                        ListViewItem item = new System.Windows.Forms.ListViewItem(new[] { DisplayName, sbDisplayType.ToString() })
                        {
                            Tag = dict.Key,
                            Checked = -1 == columnExists(dict.Key) ? false : true
                        };

                        lvPropColumns.Items.Add(item);
                    }
                }
            }
            finally
            {
                for (int i = 0; i < lvPropColumns.Columns.Count; i++)
                    lvPropColumns.Columns[i].Width = -1;
                lvPropColumns.EndUpdate();
            }
        }

        private DataViewCtrlSelectColumnDlg()
        {
            InitializeComponent();
        }

        #endregion Constructors  

        #region Methods (5) 

        // Private Methods (5) 

        /// <summary>
        /// Sucht die Property heraus und liefert den Index der Datagridview Spalte zurück oder -1 wenn sie nicht vorhanden ist
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        private int columnExists(string property)
        {
            for (int index = 0; index < mDGV.Columns.Count; index++)
                if (mDGV.Columns[index].HeaderCell.Tag as string == property)
                    return index;

            return -1;
        }

        private void lnkDeselectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem lvItem in lvPropColumns.Items)
                lvItem.Checked = false;
        }

        private void lnkSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem lvItem in lvPropColumns.Items)
                lvItem.Checked = true;
        }

        private void PropertyDag_ButtonClicked(object sender, EventArgs e)
        {
            DialogForm.ButtonsType DialogResult = (ButtonsType)((Button)sender).Tag;

            if (DialogResult == ButtonsType.OK)
            {
                for (int index = lvPropColumns.Items.Count - 1; index >= 0; index--)
                {
                    var lvItem = lvPropColumns.Items[index];

                    var prop = lvItem.Tag as string;
                    var colPos = columnExists(prop);

                    // add column
                    if (-1 == colPos && lvItem.Checked)
                    {
                        var col = new FilteredTextBoxColumn(true);
                        col.GetPreferredWidthNeeded += ControlsHelper.getParent<DataViewCtrlEx>(mDGV).col_GetPreferredWidthNeeded;
                        col.DefaultCellStyle = new DataGridViewCellStyle(mDGV.Columns[0].DefaultCellStyle)
                        {
                            BackColor = SystemColors.Window
                        };
                        col.Name = "col" + prop;
                        col.SortMode = DataGridViewColumnSortMode.Programmatic;
                        col.HeaderText = lvItem.Text;
                        col.HeaderCell.ContextMenuStrip = mDGV.Columns[0].HeaderCell.ContextMenuStrip;
                        col.HeaderCell.Tag = prop;
                        mDGV.Columns.Insert(mDGV.Columns.Count - 1, col);
                    }
                    else if (-1 < colPos && !lvItem.Checked)
                        mDGV.Columns.RemoveAt(colPos);
                }
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lvPropColumns = new MSRListView();
            LinkLabel lnkDeselectAll = new LinkLabel();
            LinkLabel lnkSelectAll = new LinkLabel();
            System.Windows.Forms.ColumnHeader colName = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader colType = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lnkDeselectAll
            // 
            lnkDeselectAll.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            lnkDeselectAll.AutoSize = true;
            lnkDeselectAll.Location = new System.Drawing.Point(65, 322);
            lnkDeselectAll.Name = "lnkDeselectAll";
            lnkDeselectAll.Size = new System.Drawing.Size(62, 13);
            lnkDeselectAll.TabIndex = 5;
            lnkDeselectAll.TabStop = true;
            lnkDeselectAll.Text = "Deselect all";
            lnkDeselectAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkDeselectAll_LinkClicked);
            // 
            // lnkSelectAll
            // 
            lnkSelectAll.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            lnkSelectAll.AutoSize = true;
            lnkSelectAll.Location = new System.Drawing.Point(9, 322);
            lnkSelectAll.Name = "lnkSelectAll";
            lnkSelectAll.Size = new System.Drawing.Size(50, 13);
            lnkSelectAll.TabIndex = 6;
            lnkSelectAll.TabStop = true;
            lnkSelectAll.Text = "Select all";
            lnkSelectAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
            // 
            // colName
            // 
            colName.Text = "Property Name";
            colName.Width = 150;
            // 
            // colType
            // 
            colType.Text = "Object Type";
            colType.Width = 340;
            // 
            // lvPropColumns
            // 
            this.lvPropColumns.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.lvPropColumns.CheckBoxes = true;
            this.lvPropColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colName,
            colType});
            this.lvPropColumns.FullRowSelect = true;
            this.lvPropColumns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPropColumns.LabelWrap = false;
            this.lvPropColumns.Location = new System.Drawing.Point(12, 49);
            this.lvPropColumns.MultiSelect = false;
            this.lvPropColumns.Name = "lvPropColumns";
            this.lvPropColumns.ShowGroups = false;
            this.lvPropColumns.ShowItemToolTips = true;
            this.lvPropColumns.Size = new System.Drawing.Size(501, 268);
            this.lvPropColumns.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvPropColumns.TabIndex = 4;
            this.lvPropColumns.UseCompatibleStateImageBehavior = false;
            this.lvPropColumns.View = System.Windows.Forms.View.Details;
            // 
            // DataViewCtrlSelectColumnDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(524, 381);
            this.Controls.Add(lnkSelectAll);
            this.Controls.Add(lnkDeselectAll);
            this.Controls.Add(this.lvPropColumns);
            this.DescriptionText = "Select the properties of elements that should be shown in the data window.";
            this.HeaderText = "";
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(532, 415);
            this.Name = "DataViewCtrlSelectColumnDlg";
            this.Text = "Select property columns";
            this.ButtonClicked += new System.EventHandler(this.PropertyDag_ButtonClicked);
            this.Controls.SetChildIndex(this.lvPropColumns, 0);
            this.Controls.SetChildIndex(lnkDeselectAll, 0);
            this.Controls.SetChildIndex(lnkSelectAll, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private MSRListView lvPropColumns;

        #endregion Methods
    }
}
