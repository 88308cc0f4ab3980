/*
 * Shows a warning dialog with a four-column table of the channels whose measurement rate a request
 * would change. The public constructor chains to the private one, which runs InitializeComponent
 * and sets the title, header image and texts from resources. It then fills a table panel in order:
 * a bold header row, one row per result for its selected channel, an empty spacer row, a second
 * bold header, and one row for each replaced channel of each result. The finished table goes into
 * the scrollable panel1 created by InitializeComponent. The dialog offers Cancel, Yes and No
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A dialog to display a table of related measuring devices that would be disabled if a certain request would be accepted by RaceCon.
    /// </summary>
    internal sealed class MeasurementRateChangeDlg : GardeVik.DialogForm
    {
        private System.ComponentModel.IContainer components;
        private Panel panel1;

        /// <summary>
        /// A dialog constructor that takes the results of trying to break a sampling rate restriction to build a dialog display.
        /// </summary>
        /// <param name="results">Results listing the selected and the replaced channels.</param>
        public MeasurementRateChangeDlg(IEnumerable<MeasuringDeviceController.AvailabilityResult> results) : this()
        {
            // The table is built with layout suspended; the finally block resumes it even if
            // filling the rows throws.
            var panel = new ExTableLayoutPanel();
            try
            {
                panel.SuspendLayout();
                panel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                // Four columns with percent widths 10, 20, 35 and 35, which add up to 100.
                panel.ColumnCount = 4;
                panel.AutoSize = true;
                panel.BackColor = System.Drawing.SystemColors.Window;
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));

                // i is the column index and k the row index; each Add places a label at cell (i,
                // k), and i++ moves to the next column.
                var i = 0;
                var k = 0;
                // A single bold font, derived from the dialog's Font, is shared by every header
                // label.
                var bold = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
                panel.Controls.Add(new ExLabel("Device", bold), i++, k);
                panel.Controls.Add(new ExLabel("Channel (selected)", bold), i++, k);
                panel.Controls.Add(new ExLabel("Yes", bold), i++, k);
                panel.Controls.Add(new ExLabel("No (fallback)", bold), i++, k);

                // Header rows have a fixed height of 26 px and data rows 22 px; each row style is
                // added as its row is filled.
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
                k++;
                // results is enumerated here and again for the replaced channels below, so it must
                // give the same items on each pass.
                foreach (var res in results)
                {
                    i = 0;
                    for (; i < 4; i++)
                    {
                        string s;
                        // Maps the column index to the cell text; the default case cannot be
                        // reached because the loop keeps i between 0 and 3.
                        switch (i)
                        {
                            case 0:
                                // SelectedChannel is cast to Model.Signals.Channel to reach its
                                // device name; a selected channel of another type throws
                                // InvalidCastException here.
                                s = ((Model.Signals.Channel)res.SelectedChannel).getDevice().Name;
                                break;
                            case 1:
                                s = res.SelectedChannel.Name;
                                break;
                            case 2:
                                // For a selected channel, the Yes column shows the target rate and
                                // the No column shows the fallback rate.
                                s = res.TargetRateStr;
                                break;
                            case 3:
                                s = res.FallbackRateStr;
                                break;
                            default:
                                throw new InvalidOperationException();
                        }

                        panel.Controls.Add(new ExLabel(s), i, k);
                    }

                    panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
                    k++;
                }

                // Adds a row style and advances k without placing labels, which leaves an empty
                // 26-px spacer row between the two sections.
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
                k++;
                i = 0;
                panel.Controls.Add(new ExLabel("Device", bold), i++, k);
                panel.Controls.Add(new ExLabel("Channel (other)", bold), i++, k);
                panel.Controls.Add(new ExLabel("Yes", bold), i++, k);
                panel.Controls.Add(new ExLabel("No (fallback)", bold), i++, k);
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
                k++;
                // Second section: one row for every replaced channel of every result; a result
                // with no replaced channels adds no row.
                foreach (var res in results)
                {
                    foreach (var rch in res.ReplacedChannels)
                    {
                        i = 0;
                        for (; i < 4; i++)
                        {
                            string s;
                            switch (i)
                            {
                                case 0:
                                    s = ((Model.Signals.Channel)rch).getDevice().Name;
                                    break;
                                case 1:
                                    s = rch.Name;
                                    break;
                                case 2:
                                    // For the other channels, the Yes column shows the result's
                                    // fallback rate and the No column shows "unchanged".
                                    s = res.FallbackRateStr;
                                    break;
                                case 3:
                                    s = "unchanged";
                                    break;
                                default:
                                    throw new InvalidOperationException();
                            }

                            panel.Controls.Add(new ExLabel(s), i, k);
                        }

                        panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
                        k++;
                    }
                }

                // panel1 has AutoScroll set, so a table taller than the panel can be scrolled.
                this.panel1.Controls.Add(panel);
            }
            finally
            {
                // ResumeLayout followed by PerformLayout applies all the batched cell additions in
                // one layout pass.
                panel.ResumeLayout();
                panel.PerformLayout();
            }
        }

        /// <summary>
        /// Called by the public constructor through this(); the resource texts are set after the
        /// designer code so they replace its placeholder Text.
        /// </summary>
        private MeasurementRateChangeDlg()
        {
            InitializeComponent();
            Text = App.Properties.Resources.strChangeMeasRateTitle;
            HeaderImage = App.Properties.Resources.warnings32;
            HeaderText = App.Properties.Resources.strChangeMeasRateHdr;
            DescriptionText = App.Properties.Resources.strChangeMeasRateDesc;
        }

        /// <summary>
        /// Disposes the designer container when it exists and disposing is true, then lets the base
        /// form release its own resources.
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
        /// panel1 is anchored on all four sides, so it grows and shrinks with the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.AutoScroll = true;
            this.panel1.Location = new System.Drawing.Point(16, 86);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(924, 376);
            this.panel1.TabIndex = 257;
            // 
            // MeasurementRateChangeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Buttons = ButtonsType.Cancel | ButtonsType.Yes | ButtonsType.No;
            this.ClientSize = new System.Drawing.Size(955, 541);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(973, 588);
            this.Name = "MeasurementRateChangeDlg";
            this.Padding = new Padding(0, 0, 0, 15);
            this.Text = "MeasurementRateChangeDlg";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Double buffering reduces flicker while the many labels draw; docking to the top lets the
        /// table span panel1's width and grow downward.
        /// </summary>
        private sealed class ExTableLayoutPanel : TableLayoutPanel
        {
            public ExTableLayoutPanel()
            {
                DoubleBuffered = true;
                Dock = DockStyle.Top;
            }
        }

        /// <summary>
        /// Each label fills its cell's width, centres its text vertically and shows an ellipsis
        /// when truncated; the font is replaced only when one is passed, otherwise the label keeps
        /// its inherited font.
        /// </summary>
        private sealed class ExLabel : Label
        {
            public ExLabel(string text, System.Drawing.Font f = null)
            {
                Dock = DockStyle.Top;
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                AutoEllipsis = true;
                Text = text;
                if (f != null)
                {
                    Font = f;
                }
            }
        }
    }
}
