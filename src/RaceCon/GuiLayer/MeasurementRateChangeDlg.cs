/*
 * Shows a warning dialog listing how a measurement rate change affects channels. The public
 * constructor first runs the private one, which loads the designer layout and the resource texts,
 * and then fills a four-column table inside panel1. The first section has one row per result: the
 * selected channel's device, its name, the target rate and the fallback rate. After an empty
 * spacer row, a second section lists each replaced channel of every result, with that result's
 * fallback rate and the word unchanged. Layout stays suspended while rows are added and is resumed
 * in a finally block, so it resumes even if building a row throws.
 */
#region Using directives

using GardeVik;
using static RaceCon.DeviceLayer.MeasuringDeviceController;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace RaceCon.GuiLayer
{
    internal sealed partial class MeasurementRateChangeDlg : DialogForm
    {
        /// <summary>
        /// The results are enumerated twice, once per section, so the sequence must yield the same
        /// items each time. Example: two results with one replaced channel each give seven row
        /// styles: a header, two data rows, the spacer, a second header and two more data rows.
        /// </summary>
        public MeasurementRateChangeDlg(IEnumerable<AvailabilityResult> results) : this()
        {
            // The table is created before the try so that the finally block can always resume its
            // layout.
            ExTableLayoutPanel tableLayoutPanel = new ExTableLayoutPanel();

            try
            {
                tableLayoutPanel.SuspendLayout();

                tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                tableLayoutPanel.ColumnCount = 4;
                tableLayoutPanel.AutoSize = true;
                tableLayoutPanel.BackColor = SystemColors.Window;
                // The percentages sum to 100: 10 for the device, 20 for the channel and 35 for
                // each of the two rate columns.
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10));
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));

                // The loops run over columnCount columns, matching ColumnCount. Header
                // rows are 26 px high, data rows 22 px.
                const int columnCount = 4;
                const int dataRowHeight = 22;
                const int headerRowHeight = 26;

                int col = 0;
                int row = 0;
                // A bold copy of the form's font, shared by every header label in both sections.
                Font boldFont = new Font(Font, FontStyle.Bold);

                // Each header call uses col++, so the four labels land in columns 0 to 3 of the
                // current row.
                tableLayoutPanel.Controls.Add(new ExLabel("Device", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("Channel (selected)", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("Yes", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("No (fallback)", boldFont), col++, row);
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, headerRowHeight));
                row++;

                foreach (AvailabilityResult result in results)
                {
                    col = 0;
                    for (int i = 0; i < columnCount; i++)
                    {
                        string text;
                        switch (i)
                        {
                            case 0: // Device Name
                                text = result.SelectedChannel.getDevice().Name;
                                break;
                            case 1: // Channel Name
                                text = result.SelectedChannel.Name;
                                break;
                            case 2: // Target Rate
                                text = result.TargetRateStr;
                                break;
                            case 3: // Fallback Rate
                                text = result.FallbackRateStr;
                                break;
                            default:
                                // This case is unreachable while the loop bound equals columnCount
                                // and the cases cover 0 to 3.
                                throw new System.InvalidOperationException();
                        }

                        tableLayoutPanel.Controls.Add(new ExLabel(text), i, row);
                    }
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, dataRowHeight));
                    row++;
                }
                // Adds a header-height row with no controls, which leaves an empty gap between the
                // two sections.
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, headerRowHeight));
                row++;
                col = 0;
                tableLayoutPanel.Controls.Add(new ExLabel("Device", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("Channel (other)", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("Yes", boldFont), col++, row);
                tableLayoutPanel.Controls.Add(new ExLabel("No (fallback)", boldFont), col++, row);
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, headerRowHeight));
                row++;

                // Results without replaced channels add nothing here. With no results at all, both
                // sections show only their headers.
                foreach (AvailabilityResult result in results)
                {
                    foreach (Channel chan in result.ReplacedChannels)
                    {
                        col = 0;
                        for (int i = 0; i < columnCount; i++)
                        {
                            string text;
                            switch (i)
                            {
                                case 0:
                                    text = chan.getDevice().Name;
                                    break;
                                case 1:
                                    text = chan.Name;
                                    break;
                                case 2:
                                    // A replaced channel shows the result's fallback rate under
                                    // Yes and always reads unchanged under No.
                                    text = result.FallbackRateStr;
                                    break;
                                case 3:
                                    text = "unchanged";
                                    break;
                                default:
                                    throw new System.InvalidOperationException();
                            }

                            tableLayoutPanel.Controls.Add(new ExLabel(text), i, row);
                        }
                        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, dataRowHeight));
                        row++;
                    }
                }
                // panel1 scrolls, while the table docks to the top and grows in height with its
                // rows because AutoSize is on.
                panel1.Controls.Add(tableLayoutPanel);
            }
            finally
            {
                tableLayoutPanel.ResumeLayout();
                tableLayoutPanel.PerformLayout();
            }
        }

        /// <summary>
        /// This constructor is private, so callers must supply results. The public constructor
        /// chains here so the designer controls exist before panel1 is filled.
        /// </summary>
        private MeasurementRateChangeDlg()
        {
            InitializeComponent();
            Text = App.Properties.Resources.strChangeMeasRateTitle;
            HeaderImage = App.Properties.Resources.warnings32;
            HeaderText = App.Properties.Resources.strChangeMeasRateHdr;
            DescriptionText = App.Properties.Resources.strChangeMeasRateDesc;
        }

        #region Private Class Methods

        private sealed class ExTableLayoutPanel : TableLayoutPanel
        {
            public ExTableLayoutPanel()
            {
                // Double buffering reduces flicker while the many label cells are painted.
                DoubleBuffered = true;
                Dock = DockStyle.Top;
            }
        }

        private sealed class ExLabel : Label
        {
            /// <summary>
            /// With font null the label keeps the inherited font. Data cells use that font, headers
            /// pass bold.
            /// </summary>
            public ExLabel(string text, Font font = null)
            {
                // Docking to the top fills the cell width. AutoEllipsis truncates overlong text
                // with an ellipsis instead of wrapping it.
                Dock = DockStyle.Top;
                TextAlign = ContentAlignment.MiddleLeft;
                AutoEllipsis = true;
                Text = text;
                if (font != null)
                    Font = font;
            }
        }

        #endregion Private Class Methods
    }
}
