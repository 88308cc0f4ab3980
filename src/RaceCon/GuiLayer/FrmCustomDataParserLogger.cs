/*
 * Maps the columns of pasted data logger text to logging-channel fields and turns the mapped grid
 * into a fixed 13-column string matrix. The constructor adds one header menu entry for each
 * LogColumn value, named by its description. When the form is shown, the first data row is matched
 * against those names to map the columns automatically. On OK, closing is refused until both Name
 * and Source are mapped. GetParserResult then reads each mapped column by the same description
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using Common;
using RaceCon.Common;
using RaceCon.GuiLayer.Excel;
using RaceCon.Model.Devices;
using Common.CustomParser;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A custom version of <see cref="FrmCustomDataParserBase"/> tailored for Datalogger.
    /// </summary>
    public sealed class FrmCustomDataParserLogger : FrmCustomDataParserBase
    {
        #region Fields
        //*******************************************************************
        private readonly string loggingGroupName;
        #endregion

        #region Construction
        //*******************************************************************
        public FrmCustomDataParserLogger(string loggingGroupName, string data, char columnSeparator) : base(data, columnSeparator)
        {
            // Default for the group-name column when the data has no mapped GroupName value for a
            // row.
            this.loggingGroupName = loggingGroupName;

            DescriptionText = Resources.strColumnNotMapped;

            // Each LogColumn's description becomes a menu entry text, and that same text later
            // identifies the mapped grid column in GetParserResult and OnShown.
            IEnumerable<string> names = from LoggingChannelBase.LogColumn x in Enum.GetValues(typeof(LoggingChannelBase.LogColumn)) select GetName(x);

            foreach (string name in names)
            {
                ToolStripMenuItem item = new ToolStripMenuItem { Size = new Size(154, 22), Text = name };
                // The click handler is inherited from the base form; choosing an entry assigns
                // that field name to the clicked grid column.
                item.Click += CmsColumnHeaderItemClick;
                cmsColumnHeader.Items.Add(item);
            }
        }
        #endregion

        #region Overriden Methods
        //*******************************************************************
        public override string[,] GetParserResult()
        {
            // Columns are looked up by header text, so an unmapped field yields null entries that
            // the loop below replaces.
            string[] GetColumn(LoggingChannelBase.LogColumn col)
            {
                return GetColumnDataOf(GetName(col), dgvDataMapping);
            }

            string[] groupNames = GetColumn(LoggingChannelBase.LogColumn.GroupName);
            string[] logged = GetColumn(LoggingChannelBase.LogColumn.Logged);
            string[] names = GetColumn(LoggingChannelBase.LogColumn.Name);
            string[] sources = GetColumn(LoggingChannelBase.LogColumn.Source);
            string[] rates = GetColumn(LoggingChannelBase.LogColumn.RateTrueRate);
            string[] timeouts = GetColumn(LoggingChannelBase.LogColumn.Timeout);
            string[] defaults = GetColumn(LoggingChannelBase.LogColumn.DefaultValue);
            string[] triggerSources = GetColumn(LoggingChannelBase.LogColumn.ConditionSource);
            string[] conditions = GetColumn(LoggingChannelBase.LogColumn.Condition);
            string[] pretrigger = GetColumn(LoggingChannelBase.LogColumn.Pretrigger);
            string[] tma = GetColumn(LoggingChannelBase.LogColumn.Telemetry);
            string[] datatypes = GetColumn(LoggingChannelBase.LogColumn.Datatype);
            string[] descriptions = GetColumn(LoggingChannelBase.LogColumn.Description);

            // Output column order is fixed: 0 group, 1 logged, 2 name, 3 source, 4 rate, 5
            // timeout, 6 default, 7 condition source, 8 condition, 9 pretrigger, 10 telemetry, 11
            // datatype, 12 description. The consumer relies on these indices.
            string[,] parsedData = new string[dgvDataMapping.RowCount, 13];
            for (int r = 0; r < dgvDataMapping.RowCount; r++)
            {
                // The group name falls back first to the constructor's loggingGroupName and then
                // to an empty string. For example, an unmapped GroupName with loggingGroupName
                // "Group1" gives "Group1".
                parsedData[r, 0] = groupNames[r] ?? loggingGroupName ?? string.Empty;
                parsedData[r, 1] = logged[r] ?? string.Empty;
                parsedData[r, 2] = names[r] ?? string.Empty;
                parsedData[r, 3] = sources[r] ?? string.Empty;
                parsedData[r, 4] = rates[r] ?? string.Empty;
                parsedData[r, 5] = timeouts[r] ?? string.Empty;
                parsedData[r, 6] = defaults[r] ?? string.Empty;
                parsedData[r, 7] = triggerSources[r] ?? string.Empty;
                parsedData[r, 8] = conditions[r] ?? string.Empty;
                parsedData[r, 9] = pretrigger[r] ?? string.Empty;
                parsedData[r, 10] = tma[r] ?? string.Empty;
                parsedData[r, 11] = datatypes[r] ?? string.Empty;
                parsedData[r, 12] = descriptions[r] ?? string.Empty;
            }

            return parsedData;
        }

        //*******************************************************************
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Only an OK close is checked, so Cancel always closes.
            if (DialogResult == DialogResult.OK)
            {
                // Necesary Headers are Name and Source
                if (!IsHeaderMappedTo(GetName(LoggingChannelBase.LogColumn.Name)) ||
                    !IsHeaderMappedTo(GetName(LoggingChannelBase.LogColumn.Source)))
                {
                    TaskDialog.MessageBox(this,
                        Application.ProductName,
                        Resources.strColumnNotMappedInstr,
                        expandedInformation: Resources.strColumnNotMapped, icon: SysIcons.Warning);
                    // Setting Cancel before calling base.OnClosing lets the base see the refused
                    // close and keeps the form open for further mapping.
                    e.Cancel = true;
                }
            }

            base.OnClosing(e);
        }

        //*******************************************************************
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Automatically map Logger Channel data since they're easily auto mappable
            try
            {
                // Row 0 of the parsed matrix is treated as a header row and compared with the
                // field names.
                string[,] buffer = ClipboardParserBase.ConvertDataToValueMatrix(dataToParse, ColumnSeparator);

                for (int x = 0; x < buffer.GetLength(1); x++)
                {
                    // Matching starts at menu index 2, so the first two menu entries are never
                    // used for automatic mapping. The first matching name wins.
                    for (int i = 2; i < cmsColumnHeader.Items.Count; i++)
                    {
                        string header = cmsColumnHeader.Items[i].Text;
                        if (Equals(header, buffer[0, x]))
                        {
                            // Only the grid header is changed, which is what GetColumnDataOf looks
                            // up later.
                            dgvDataMapping.Columns[x].HeaderText = header;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If parsing or indexing fails, for example because there are fewer grid columns
                // than data columns, mapping stops. Headers already set stay as they are, and the
                // user maps the rest by hand.
                RcLogger.Warn(this, "Unable to automatcally map the data to the columns.", ex);
            }
        }
        #endregion

        #region Private Methods
        //*******************************************************************
        static string GetName(LoggingChannelBase.LogColumn column)
        {
            // The enum's description is the single naming source, so menu texts, auto-mapped
            // headers and column lookups all stay consistent.
            return column.GetDescription();
        }
        #endregion
    }
}
