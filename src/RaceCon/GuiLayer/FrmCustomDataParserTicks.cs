/*
 * Shows tab-separated logger data and lets the user map it onto the columns of a template
 * DataTable. OnLoad adds one header-menu entry per template column, and the first column and any
 * other hidden columns become invisible entries. OnClosing refuses an OK close while a visible
 * column is still unmapped. GetParserResult then turns the mapped columns into a table with the
 * headers in row 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using Common.CustomParser;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// This class is used to show and to perform the tab delimited parsing of the data received from the logger device (PTM)
    /// </summary>
    internal sealed class FrmCustomDataParserTicks : FrmCustomDataParserBase
    {
        /// <summary>
        /// Tag for invisible entries built from hidden template columns. They cannot be picked but
        /// are still included in the result.
        /// </summary>
        private const string UserHeader = "UserHeader";
        /// <summary>
        /// Tag for visible entries. Each of these must be mapped before the dialog can close with
        /// OK.
        /// </summary>
        private const string UserHeaderMapped = "UserHeaderMapped";
        private readonly DataTable template;

        /// <summary>
        /// The base class splits the raw data on tab characters.
        /// </summary>
        public FrmCustomDataParserTicks(DataTable template, string data) : base(data, '\t')
        {
            this.template = template;
            DescriptionText = Resources.strTickParseCustomDataMandatorColumnNotMappedDescription;
        }

        /// <summary>
        /// This method is used the get the mapped data to the columns
        /// </summary>
        public override string[,] GetParserResult()
        {
            // Keys are the entry names (the column captions), so two columns with the same caption
            // make Add throw.
            var resultDictionary = new Dictionary<string, string[]>(cmsColumnHeader.Items.Count);
            for (int iTemp = 0; iTemp < cmsColumnHeader.Items.Count; iTemp++)
            {
                if (cmsColumnHeader.Items[iTemp] is ToolStripMenuItem item && item.Tag != null)
                {
                    if (item.Tag.Equals(UserHeader) || item.Tag.Equals(UserHeaderMapped))
                    {
                        resultDictionary.Add(item.Name, GetColumnDataOf(item.Name, dgvDataMapping));
                    }
                }
            }

            List<KeyValuePair<string, string[]>> resultArray = resultDictionary.ToList();
            // The row count comes from the first entry's values plus one header row. For example,
            // 4 columns over 3 data rows give a 4×4 array.
            var result = new String[resultArray[0].Value.Length + 1, resultDictionary.Keys.Count];

            for (int iTemp = 0; iTemp < resultArray.Count; iTemp++)
            {
                result[0, iTemp] = resultArray[iTemp].Key;
            }

            for (int iTemp = 0; iTemp < resultArray.Count; iTemp++)
            {
                for (int jTemp = 0; jTemp < resultArray[iTemp].Value.Length; jTemp++)
                {
                    // The first entry's cells are replaced by the 0-based row index: "0", "1" and
                    // "2" for three rows. Other null cells become empty strings.
                    result[jTemp + 1, iTemp] = iTemp == 0 ? jTemp.ToString() : resultArray[iTemp].Value[jTemp] ?? String.Empty;
                }
            }

            return result;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                for (int iTemp = 0; iTemp < cmsColumnHeader.Items.Count; iTemp++)
                {
                    // Only visible mandatory entries are checked, and the loop stops at the first
                    // unmapped one, so at most one warning is shown per close attempt.
                    if (cmsColumnHeader.Items[iTemp] is ToolStripMenuItem item &&
                        item.Tag != null &&
                        ((String)item.Tag).Equals(UserHeaderMapped) &&
                        !IsHeaderMappedTo(item.Name))
                    {
                        TaskDialog.MessageBox(this, Application.ProductName, Resources.strColumnNotMappedInstr, Resources.strTickParseCustomDataMandatorColumnNotMappedDescription, TaskDialogButtons.Ok, SysIcons.Warning, false);
                        e.Cancel = true;
                        break;
                    }
                }
            }

            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Hiding the first template column makes it an invisible UserHeader entry, which
            // GetParserResult fills with row indices.
            template.Columns[0].ColumnMapping = MappingType.Hidden;
            for (int iTemp = 0; iTemp < template.Columns.Count; iTemp++)
            {
                var tsItem = new ToolStripMenuItem
                {
                    Name = template.Columns[iTemp].Caption,
                    Size = new System.Drawing.Size(154, 22),
                    Text = template.Columns[iTemp].Caption,
                    Tag = UserHeaderMapped
                };
                if (template.Columns[iTemp].ColumnMapping == MappingType.Hidden)
                {
                    tsItem.Visible = false;
                    tsItem.Tag = UserHeader;
                }

                tsItem.Click += CmsColumnHeaderItemClick;
                cmsColumnHeader.Items.Add(tsItem);
            }

            // The menu entries are added before the base load runs.
            base.OnLoad(e);
        }
    }
}
