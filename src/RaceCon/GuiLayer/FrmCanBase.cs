/*
 * Base dialog for CAN signal editors, holding shared helpers. It builds an 8×8 grid whose rows are
 * the bytes and whose columns are the bits of a 64-bit payload. It draws a signal, optionally with
 * a multiplexer, either into that grid in bit mode or into a GraphicalCanControl in byte mode. It
 * also keeps the start and length up-down controls consistent when switching between bit and byte
 * units. Derived forms override UpdateMessageView, which each of the three change handlers calls
 * after adjusting values. IsInStartLengthSwitch stays set while RepresentationChanged rewrites the
 * up-downs, so the change handlers fired by those writes return at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.A2L;
using RaceCon.Model.Signals;
using App.Properties;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public class FrmCanBase : DialogForm
    {
        private bool IsInStartLengthSwitch;

        protected internal FrmCanBase()
        {
        }

        /// <summary>
        /// Empty hook; derived forms override it to redraw their message view.
        /// </summary>
        protected internal virtual void UpdateMessageView(object sender, EventArgs e)
        {
        }

        protected internal static void InitializeBitView(DataGridView dgvBitView)
        {
            // The size is split into nine parts: eight bits or bytes plus the header. For example,
            // a width of 300 gives 33-px columns, and the grid is resized to 297 px so the cells
            // fit exactly.
            int columnWidth = (int)Math.Floor(dgvBitView.Size.Width / 9.0), rowHeight = (int)Math.Floor(dgvBitView.Size.Height / 9.0);
            dgvBitView.Size = new Size(columnWidth * 9, rowHeight * 9);
            dgvBitView.RowHeadersWidth = columnWidth;
            dgvBitView.ColumnHeadersHeight = rowHeight;
            for (int col = 0; col < 8; col++)
            {
                dgvBitView.Columns.Add("col" + col, col.ToString());
                dgvBitView.Columns[col].Width = columnWidth;
            }
            for (int row = 0; row < 8; row++)
            {
                dgvBitView.Rows.Add();
                DataGridViewRow currentRow = dgvBitView.Rows[row];
                currentRow.Height = rowHeight;
                currentRow.HeaderCell.Value = row.ToString();
            }
            dgvBitView.ClearSelection();
        }

        private static void BitViewDrawSignal(DataGridView dgvBitView, DataConfig cfg)
        {
            // In byte mode, start and length are converted to bits; for example, start 2 with
            // length 1 covers bits 16 to 23.
            int bitPosition = cfg.Representation == BitOrByteType.BIT ? cfg.Start : cfg.Start * 8;
            int length = cfg.Representation == BitOrByteType.BIT ? cfg.Length : cfg.Length * 8;
            // The last bit is capped at 63, so a signal running past the 64-bit payload is cut
            // off.
            int maxBitPosition = Math.Min(63, bitPosition + length - 1);
            int startRow = bitPosition / 8;
            int endRow = maxBitPosition / 8;
            bool littleEndian = cfg.ByteOrder == ByteOrders.LittleEndian;
            for (int currentRow = startRow; currentRow <= endRow; currentRow++)
            {
                // Only the first row starts at a column offset. Example: bit start 6 with length 4
                // gives a last bit of 9, with row 0 covering columns 6 to 7 and row 1 covering
                // columns 0 to 1.
                int startColumn = currentRow == (bitPosition / 8) ? bitPosition % 8 : 0;
                // A row is filled to column 7 only if the signal continues past it; otherwise it
                // stops at the last bit's column.
                int endColumn = (currentRow + 1) * 8 <= maxBitPosition ? 7 : maxBitPosition % 8;
                for (int col = startColumn; col <= endColumn; col++)
                {
                    // For big-endian signals the column index is mirrored to 7 - col, matching the
                    // reversed headers set in UpdatesGraphics.
                    DataGridViewCell currentCell = dgvBitView.Rows[currentRow].Cells[littleEndian ? col : 7 - col];
                    currentCell.Style.BackColor = cfg.Color;
                    // Single-bit signals show no text; in longer signals, the cell in grid column
                    // 0 gets BitTypeLeft and every other cell gets BitType.
                    currentCell.Value = length > 1 ? ((littleEndian ? col : 7 - col) == 0 ? cfg.BitTypeLeft : cfg.BitType) : string.Empty;
                }
            }
        }

        /// <summary>
        /// Byte mode draws into gcc and hides the grid; bit mode hides gcc and uses dgvBitView
        /// without a null check, so callers must pass it in bit mode.
        /// </summary>
        internal static void UpdatesGraphics(DataConfig cfg, DataConfig muxCfg, GraphicalCanControl gcc, DataGridView dgvBitView = null)
        {
            switch (cfg.Representation)
            {
                case BitOrByteType.BYTE:
                    gcc.Visible = true;
                    if (dgvBitView != null) dgvBitView.Visible = false;
                    gcc.ByteMode = true;
                    gcc.setStartPosition(cfg.Start);
                    gcc.setLength(cfg.Length);
                    if (muxCfg != null)
                    {
                        gcc.RowCtrByteMode = muxCfg.Representation == BitOrByteType.BYTE;
                        gcc.setRowCtrStartPosition(muxCfg.Start);
                        gcc.setRowCtrLength(muxCfg.Length);
                    }
                    else
                    {
                        // Start and length of -1 are passed when there is no multiplexer.
                        gcc.setRowCtrStartPosition(-1);
                        gcc.setRowCtrLength(-1);
                    }
                    break;
                case BitOrByteType.BIT:
                    gcc.Visible = false;
                    dgvBitView.Visible = true;
                    // All 64 cells are cleared first so that no earlier drawing remains.
                    for (int col = 0; col < 8; col++)
                    {
                        for (int currentRow = 0; currentRow < 8; currentRow++)
                        {
                            DataGridViewCell cell = dgvBitView.Rows[currentRow].Cells[col];
                            cell.Value = null;
                            cell.Style.BackColor = SystemColors.Window;
                        }
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        // Headers read 0 to 7 for little-endian and 7 to 0 for big-endian.
                        dgvBitView.Columns[i].HeaderText = (cfg.ByteOrder == ByteOrders.LittleEndian ? i : 7 - i).ToString();
                    }
                    if (muxCfg != null)
                    {
                        // The multiplexer is drawn first, so the signal overwrites any cells the
                        // two share.
                        FrmCanBase.BitViewDrawSignal(dgvBitView, muxCfg);
                    }
                    FrmCanBase.BitViewDrawSignal(dgvBitView, cfg);
                    break;
            }
        }

        /// <summary>
        /// Immutable description of one signal for drawing. Start and Length are in the units of
        /// Representation, and Color is the fill for its cells.
        /// </summary>
        protected internal sealed class DataConfig
        {
            public readonly ByteOrders ByteOrder;
            public readonly BitOrByteType Representation;
            public readonly byte Start;
            public readonly byte Length;
            public readonly Color Color;
            public readonly string BitTypeLeft;
            public readonly string BitType;

            public DataConfig(ByteOrders bo, BitOrByteType rep, byte start, byte length, Color color, string bitTypeLeft = null, string bitType = null)
            {
                ByteOrder = bo;
                Representation = rep;
                Start = start;
                Length = length;
                Color = color;
                // The default labels are the first two characters of resource strings, so those
                // strings must have at least two characters or Substring throws.
                BitTypeLeft = bitTypeLeft ?? Resources.strCANOutNonConstLeft.Substring(0, 2);
                BitType = bitType ?? Resources.strCANOutNonConst.Substring(0, 2);
            }
        }

        protected internal void RepresentationChanged(NumericUpDown nudStart, NumericUpDown nudLength, BitOrByteType representation, ref int currentRepresentation)
        {
            // Returns early when this representation is already applied; a negative
            // currentRepresentation forces the conversion.
            if (currentRepresentation >= 0 && currentRepresentation == (int)representation) return;
            currentRepresentation = (int)representation;
            try
            {
                this.IsInStartLengthSwitch = true;
                switch (representation)
                {
                    case BitOrByteType.BYTE:
                        // Bits to bytes, rounded down, with the length at least 1. For example,
                        // start 13 with length 12 becomes start 1 with length 1.
                        nudStart.Value = (uint)(nudStart.Value / 8);
                        nudLength.Value = (uint)((nudLength.Value / 8) < 1 ? 1 : nudLength.Value / 8);
                        nudStart.Maximum = 7;
                        nudLength.Maximum = 4;
                        break;
                    case BitOrByteType.BIT:
                        // The maximums are raised before the values are multiplied by 8 so the new
                        // values fit; they are then capped. For example, start 7 with length 4
                        // becomes start 56 with length 32.
                        nudStart.Maximum = 63;
                        nudLength.Maximum = 32;
                        nudLength.Value = (nudLength.Value * 8) > nudLength.Maximum ? nudLength.Maximum : (nudLength.Value * 8);
                        nudStart.Value = nudStart.Value * 8 > nudStart.Maximum ? nudStart.Maximum : (nudStart.Value * 8);
                        break;
                }
            }

            finally
            {
                // Cleared in finally so the change handlers work again even if a conversion
                // throws.
                this.IsInStartLengthSwitch = false;
            }
            // One redraw is done after the conversion, in place of the redraws that the suppressed
            // handlers skipped.
            UpdateMessageView(this, EventArgs.Empty);
        }

        protected internal void StartValueChanged(BitOrByteType representation, NumericUpDown nudStart, NumericUpDown nudLength = null)
        {
            if (this.IsInStartLengthSwitch)
                return;
            // Without a length control, the signal is taken to be 1 unit long.
            decimal length = nudLength?.Value ?? 1;
            int max = representation == BitOrByteType.BIT ? 64 : 8;
            // If start plus length passes the end of the payload (64 bits or 8 bytes), start is
            // pulled back to max - length; for example, bit start 60 with length 8 becomes 56.
            if (nudStart.Value + length > max)
            {
                var val = max - length;
                // If the length alone exceeds max, max - length/8 is used instead; a result above
                // the control's Maximum falls back to its Minimum.
                if (val < 0) val = max - length / 8;
                nudStart.Value = val > nudStart.Maximum ? nudStart.Minimum : val;
            }
            UpdateMessageView(this, EventArgs.Empty);
        }
        protected internal void LengthValueChanged(BitOrByteType representation, NumericUpDown nudStart, NumericUpDown nudLength)
        {
            if (this.IsInStartLengthSwitch)
            {
                return;
            }

            // Length is trimmed so start plus length stays within the payload; for example, bit
            // start 40 with length 32 becomes length 24.
            var max = representation == BitOrByteType.BIT ? 64 : 8;
            if (nudStart.Value + nudLength.Value > max)
                nudLength.Value = max - nudStart.Value;

            UpdateMessageView(this, EventArgs.Empty);
        }
    }
}
