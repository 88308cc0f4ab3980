/*
 * Shows a CAN message layout as a grid whose columns are bytes and whose rows are the message's
 * rows, each cell split into eight bit slots, and lets the user move and resize elements by
 * dragging them. initialize gives every cell a CellData that lists the elements touching that
 * byte. Painting draws those elements and records in CellData.Bits which element owns each slot.
 * Hit testing and the collision walks read those recorded slots, so they reflect the last paint. A
 * drag runs from OnMouseDown through OnMouseMove and repeated OnDragOver calls that keep the
 * proposed row, start and length in mDragData for OnCellPainting to preview, and OnDragDrop writes
 * them back to the element and rebuilds the cells.
 */
namespace RaceCon.GuiLayer
{
    using App.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Linq;
    using System.Windows.Forms;
    using RaceCon.A2L;
    using global::Common.Logging;
    using RcLogger = RaceCon.Common.RcLogger;
    using GardeVik;
    using RaceCon.Common;
    using RaceCon.Model.Signals;
    using static RaceCon.Model.Signals.CanBus;
    using static RaceCon.Model.Signals.CanOutElementHelpers;

    /// <summary>
    /// Message is null until initData runs, and OnCellPainting falls back to default drawing until
    /// then.
    /// </summary>
    internal sealed class CanOutTable : DataGridView
    {
        public CanOutTable()
        {
            // Opaque skips erasing the background, because OnCellPainting fills every cell itself.
            // Double buffering composes each frame offscreen before showing it.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.OptimizedDoubleBuffer, true);

            // Labels are centred vertically, and text too long for its span of bytes or bits ends
            // in an ellipsis.
            this.mFormat.LineAlignment = StringAlignment.Center;
            this.mFormat.Trimming = StringTrimming.EllipsisCharacter;

            // The 7-point font takes the control's font family at construction time and draws the
            // bit numbers in the column headers. The control owns it and releases it in Dispose.
            this.mSmallFont = new Font(this.Font.FontFamily, 7f);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The StringFormat and the small font are released only on managed disposal, then
                // the grid disposes its own resources.
                this.mFormat?.Dispose();
                this.mSmallFont?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            DataGridViewCell col;
            int bitPos;
            // The last argument is false only while a non-multiplexed element is being dragged.
            // That lets the hit test accept a point in any row, because such elements span every
            // row. col and bitPos receive the cell and slot under the pointer even when no element
            // is found there.
            var canOut = GetICanOutChannelByLocation(this.PointToClient(new Point(e.X, e.Y)), out col, out bitPos, this.mDragData == null || this.mDragData.IsMultiplexedSignal) as CanChannelDummy;
            // The element under the pointer is only a fallback: whenever the drag payload carries
            // a CanChannelDummy, the payload is used instead.
            if (canOut == null || e.Data.GetDataPresent(typeof(CanChannelDummy)))
            {
                canOut = e.Data.GetData(typeof(CanChannelDummy)) as CanChannelDummy;
            }
            // With no cell under the pointer or nothing to move, the drop is refused at this spot.
            if (col == null || canOut == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            var tableRow = this.Rows[col.RowIndex];
            // Despite the name, BigEndian here means bit indices run left to right within a byte.
            // Any other order mirrors the bit inside the byte. Example: column 2, slot 1 gives 17
            // for BigEndian and 2*8+6 = 22 otherwise.
            bool isLSB = canOut.ByteOrder == ByteOrders.BigEndian;
            int position = col.ColumnIndex * 8 + (isLSB ? bitPos : 7 - bitPos);

            // On the first DragOver the offset is the distance from the element's start bit to the
            // grabbed bit, and it is kept for the rest of the drag so the element follows the
            // grabbed bit. Example: StartBit 10 grabbed at bit 12 gives offset 2.
            int offset = this.mDragData?.Offset ?? position - canOut.StartBit;

            // Checksums move in whole bytes, and every other source type moves bit by bit.
            var representation = (canOut.SourceType == CANOutChannelSourceType.Checksum) ? BitOrByteType.BYTE : BitOrByteType.BIT;
            byte length = canOut.BitLength;
            if (representation == BitOrByteType.BIT)
            {
                // Example in BigEndian order with BitLength 4, offset 2 and the pointer at bit 20:
                // DragFromRight grows the length from 1 to 3 over bits 19 and 18, then stops once
                // the length exceeds the offset. The start becomes 20 - 3 + 1 = 18. DragFromLeft
                // then checks slot 19 and reaches 4, so the proposal is start 18, length 4. A
                // collision ends either walk early and shortens the proposal.
                length = this.DragFromRight(tableRow, canOut, 1, position, offset, isLSB);
                // The start is capped at bit 63.
                position = Math.Min(63, position - length + 1);

                length = this.DragFromLeft(tableRow, canOut, length, position, isLSB);
            }
            else
            {
                // Snaps to the start of the byte, for example bit 22 becomes 16.
                position = (position / 8) * 8;
            }
            // The overlap helper receives the row's data and whether the element is multiplexed.
            // Any returned name refuses the drop at this spot.
            string overlapingElement = GetNameOfOverlapingElement(canOut, this.Message, (CanRowDummy)tableRow.Tag, 
                canOut.SignalType == CanSignalTypes.MultiplexedSignal, position, length, canOut.ByteOrder);
            if (overlapingElement != null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The first accepted DragOver creates the drag state and remembers the original length
            // in bits, the start in the element's own units and the row. OnDragDrop restores these
            // if the user declines.
            if (this.mDragData == null)
            {
                this.mDragData = new DragData(col.RowIndex, canOut, position, length, offset, representation);
                this.OrgDataLength = canOut.BitLength;
                this.OrgStartPos = canOut.StartPosition;
                this.OrgRowIndex = col.RowIndex;
            }
            else if (!Equals(this.mDragData.CanOut, canOut) ||
                    this.mDragData.Length != length ||
                    this.mDragData.Offset != offset ||
                    this.mDragData.RowIndex != col.RowIndex ||
                    this.mDragData.Start != position)
            {
                this.mDragData.Set(col.RowIndex, position, length, offset);
            }

            // Accepting the move and repainting lets the preview follow the pointer.
            e.Effect = e.AllowedEffect;
            this.Invalidate();

        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            // The row-header column, and every cell while no message is loaded, keep the grid's
            // default painting.
            if (e.ColumnIndex < 0 || Message == null)
            {
                return;
            }

            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // Handled suppresses the default cell painting, so everything below draws the whole
            // cell.
            e.Handled = true;

            if (e.RowIndex < 0)
            {
                this.drawColumnHeaderCell(e);
                return;
            }

            // Rows in the grid's selection get a light tint, and all other rows are white.
            var rowColor = this.SelectedRows.Contains(this.Rows[e.RowIndex]) ? 
                mColorSelectedRow : Color.White;

            using (var rowBrush = new SolidBrush(rowColor))
            {
                e.Graphics.FillRectangle(rowBrush, e.CellBounds);
            }

            // Only the bottom and right edges are drawn, so neighbouring cells share single grid
            // lines.
            using (var borderPen = new Pen(Color.LightGray))
            {
                e.Graphics.DrawLine(borderPen, e.CellBounds.X, e.CellBounds.Y + e.CellBounds.Height - 1,
                    e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height - 1);

                e.Graphics.DrawLine(borderPen, e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y, e.CellBounds.X + e.CellBounds.Width - 1,
                    e.CellBounds.Y + e.CellBounds.Height - 1);
            }

            var cellData = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as CellData;
            if (cellData != null)
            {
                // Slot ownership is rebuilt on every paint of the cell. Elements drawn later
                // overwrite earlier ones in Bits, so where two share a slot the later one in
                // Channels owns it.
                cellData.resetBits();
                for (int channelIndex = 0; channelIndex < cellData.Channels.Count; channelIndex++)
                {
                    ICanOutElement channelElement = cellData.Channels[channelIndex];
                    // The dragged element is skipped here and drawn at its proposed place below.
                    // Its old slots therefore stay at -1, and DragFromLeft and DragFromRight see
                    // them as free.
                    if (channelElement != null && (this.mDragData == null ||
                            !Equals(channelElement, this.mDragData.CanOut)))
                    {
                        if (channelElement.Representation == BitOrByteType.BYTE)
                        {
                            this.drawByteRepresentation(channelElement, cellData, channelIndex, e);
                        }
                        else
                        {
                            this.drawBitRepresentation(channelElement, cellData, channelIndex, e);
                        }
                    }

                }
            }
            if (this.mDragData != null)
            {
                // A multiplexed preview appears only on its target row, and any other element's
                // preview appears on every row.
                if (this.mDragData.RowIndex == e.RowIndex || !this.mDragData.IsMultiplexedSignal)
                {
                    // A BYTE preview is converted to bits for the overlap test. Example: start 2,
                    // length 1 becomes bits 16..23, which overlaps only column 2.
                    int start = this.mDragData.Representation == BitOrByteType.BIT ? this.mDragData.Start : this.mDragData.Start * 8;
                    int length = this.mDragData.Representation == BitOrByteType.BIT ? this.mDragData.Length : this.mDragData.Length * 8;
                    // The cell's own range is its byte, column * 8 for 8 bits, in left-to-right
                    // order.
                    if (CanInCheck.overlaps((byte)(e.ColumnIndex * 8), 8, ByteOrders.BigEndian, (byte)start, (byte)length, this.mDragData.ByteOrder))
                    {
                        var type = this.mDragData.IsMultiplexedSignal ? CanSignalTypes.MultiplexedSignal : CanSignalTypes.Signal;
                        if (this.mDragData.Representation == BitOrByteType.BYTE)
                        {
                            // The preview is drawn as selected, with no Bits array and channel
                            // index -1, so it claims no slots and hit testing cannot find it.
                            this.drawByteRepresentation(type, this.mDragData.ByteOrder, true, this.mDragData.Start, this.mDragData.Length, 
                                this.mDragData.CanOut.getDisplayName(), this.mDragData.CanOut.getImageSmall2D(), null, -1, e);
                        }
                        else
                        {
                            this.drawBitRepresentation(type, this.mDragData.ByteOrder, true, this.mDragData.Start, this.mDragData.Length, 
                                this.mDragData.CanOut.getDisplayName(), this.mDragData.CanOut.getImageSmall2D(), null, -1, true, e);
                        }
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            DataGridViewCell cell;
            int bitIndex;
            // A right click moves the current cell to the clicked row. A click on the row header
            // uses column 0.
            if (e.Button == MouseButtons.Right)
            {
                var hti = this.HitTest(e.X, e.Y);
                if (hti.RowIndex >= 0)
                {
                    this.CurrentCell = this.Rows[hti.RowIndex].Cells[hti.ColumnIndex == -1 ? 0 : hti.ColumnIndex];
                }
            }

            // Any button selects the element under the pointer. Null clears the selection, and the
            // event is raised in both cases.
            this.mSelectedElement = this.GetICanOutChannelByLocation(e.Location, out cell, out bitIndex);

            this.RaiseChannelSelectEvent(this.mSelectedElement);
            // Any leftover drag state is dropped before a new gesture starts.
            this.mDragData = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hti = this.HitTest(e.X, e.Y);
            // A drag starts only with the left button over a byte column, with an element selected
            // at mouse down, no drag running, and a pointer that moved since the last event. A
            // stored position of Point.Empty also blocks the start.
            if (hti.ColumnIndex >= 0 && e.Button == MouseButtons.Left &&
                    this.mDragData == null && this.mSelectedElement != null &&
                    this.mLastMousePos != Point.Empty &&
                    (Math.Abs(this.mLastMousePos.X - e.X) > 0 ||
                    Math.Abs(this.mLastMousePos.Y - e.Y) > 0))
            {
                if (this.Message.CanRows.Count >= 1 || this.mSelectedElement.SignalType == CanSignalTypes.MultiplexedSignal)
                {
                    // DoDragDrop runs the drag loop and returns when the drag ends. The early
                    // return skips updating the stored mouse position.
                    this.DoDragDrop(this.mSelectedElement, DragDropEffects.Move);
                    return;
                }
            }

            this.mLastMousePos = e.Location;

            // While hovering with no button pressed, movable elements show a hand cursor, and
            // multiplexer elements and empty slots show the default cursor.
            if (e.Button == MouseButtons.None)
            {
                DataGridViewCell col;
                int bitPos;
                var channel = this.GetICanOutChannelByLocation(e.Location, out col, out bitPos);
                this.Cursor = (channel != null && channel.SignalType != CanSignalTypes.MultiplexerSignal) ? Cursors.Hand : Cursors.Default;
            }
        }

        /// <summary>
        /// newStart is a byte index, because checksum drags use BYTE representation and DragData
        /// divides by 8. ConstValue is tested and changed as an 8-bit mask indexed by byte
        /// position.
        /// </summary>
        private void HandleChecksumMove(CanChannelDummy canOut, byte newStart)
        {
            if (canOut.StartPosition == newStart)
            {
                return;
            }

            // Example: newStart 3 gives the mask 0x08.
            int bit = 1 << newStart;
            int count = canOut.GetConstValueBitCount();

            // A count of 0 skips all mask handling and just moves the checksum.
            if (count != 0)
            {
                if (count == 7)
                {
                    // With a count of 7 the mask becomes 0xFF with the new position cleared. For
                    // newStart 3 that is 0xF7.
                    canOut.ConstValue = (byte)(0xFF & ~bit);
                }
                else if ((((byte)canOut.ConstValue) & bit) > 0)
                {
                    var result = TaskDialog.MessageBox(this, Application.ProductName,
                        string.Format(Resources.strCANOutChecksumMovedMain, canOut.Name), Resources.strCANOutChecksumMoved,
                        TaskDialogButtons.YesNoCancel, SysIcons.Warning);
                    switch (result)
                    {
                        // Cancel leaves both the position and the mask unchanged.
                        case DialogResult.Cancel:
                            return;
                        // Yes moves the checksum, clears the bit and opens the parent dialog's
                        // editor. If EditElement returns false, both the start and the mask are
                        // restored.
                        case DialogResult.Yes:
                            var oldStart = canOut.StartPosition;
                            var value = canOut.ConstValue;
                            canOut.StartPosition = newStart;
                            canOut.ConstValue = (byte)(((byte)canOut.ConstValue) & ~bit);

                            if (!ControlsHelper.getParent<FrmNewCANOutMsgDlg>(this).EditElement(canOut))
                            {
                                canOut.StartPosition = oldStart;
                                canOut.ConstValue = value;
                            }
                            return;
                        // No clears the bit and then falls through to the move below.
                        case DialogResult.No:
                            canOut.ConstValue = (byte)(((byte)canOut.ConstValue) & ~bit);
                            break;
                    }
                }
            }

            canOut.StartPosition = newStart;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Clearing the state and repainting removes the preview once the pointer leaves the
            // grid.
            this.mDragData = null;
            this.Invalidate();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // A drag that never changed row, start, length or offset only clears the preview.
            if (this.mDragData?.IsChanged != true)
            {
                this.mDragData = null;
                this.Invalidate();
                return;
            }
            // The remaining work runs in a callback passed to ControlsHelper.BeginInvoke. It reads
            // mDragData, so the state must stay set until the finally block clears it.
            ControlsHelper.BeginInvoke(this, drgevent, delegate (object o, DragEventArgs e)
            {
                var canOut = this.mDragData?.CanOut;
                try
                {
                    var type = this.mDragData.CanOut.SourceType;
                    // Checksums are handled separately, and the finally block still runs after the
                    // return.
                    if (type == CANOutChannelSourceType.Checksum)
                    {
                        this.HandleChecksumMove(canOut, (byte)this.mDragData.Start);
                        return;
                    }

                    // A changed length needs confirmation, with No as the default button.
                    // Declining discards the whole move, not only the length. The original length
                    // in bits is converted back to bytes for a BYTE element, and the start and row
                    // are restored.
                    if (this.OrgDataLength != this.mDragData.Length &&
                            DialogResult.Yes != MessageBox.Show(this, string.Format(Resources.strCANOutLenghtShortened,
                                    canOut.Name, this.OrgDataLength, this.mDragData.Length),
                                    Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    {
                        canOut.DataLength = (byte)(this.OrgDataLength / (canOut.Representation == BitOrByteType.BIT ? 1 : 8));
                        canOut.StartPosition = (byte)this.OrgStartPos;
                        if (this.mDragData.RowIndex != this.OrgRowIndex)
                        {
                            this.Message.CanRows[this.mDragData.RowIndex].CanChannels.Remove(canOut);
                            this.mDragData.RowIndex = this.OrgRowIndex;
                        }
                        return;
                    }

                    // Non-checksum drags are held in bits. The element is stored in bytes only
                    // when the start and the length are byte aligned and the full length is kept.
                    // Example: start 16 and length 16 with BitLength 16 become BYTE start 2,
                    // length 2. Start 18 stays BIT 18, 16.
                    bool isIntGranular = (this.mDragData.Start % 8 == 0 && this.mDragData.Length % 8 == 0);
                    if (isIntGranular && this.mDragData.Length == canOut.BitLength)
                    {
                        canOut.Representation = BitOrByteType.BYTE;
                        canOut.StartPosition = (byte)(this.mDragData.Start / 8);
                        canOut.DataLength = (byte)(this.mDragData.Length / 8);
                    }
                    else
                    {
                        canOut.Representation = BitOrByteType.BIT;
                        canOut.StartPosition = (byte)this.mDragData.Start;
                        canOut.DataLength = (byte)this.mDragData.Length;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, and the grid is still rebuilt in the
                    // finally block.
                    RcLogger.Error(this, ex);
                }
                finally 
                {
                    // A multiplexed element is moved from the first row whose list holds it to the
                    // target row. If it already sits in the target row, nothing moves.
                    if (canOut.SignalType == CanSignalTypes.MultiplexedSignal)
                    {
                        for (int i = 0; i < Message.CanRows.Count; i++)
                        {
                            if (Message.CanRows[i].CanChannels.Contains(canOut))
                            {
                                if (i == this.mDragData.RowIndex)
                                {
                                    break;
                                }

                                Message.CanRows[i].CanChannels.Remove(canOut);
                                Message.CanRows[this.mDragData.RowIndex].CanChannels.Add(canOut);
                                break;
                            }
                        }
                    }

                    // The drag ends, and the cells are rebuilt from the model, which also drops
                    // every recorded slot.
                    this.mDragData = null;
                    this.initialize();
                }
            });
        }

        /// <summary>
        /// Message holds the wrapper built by initData, which is the object the grid edits.
        /// </summary>
        public CanMessageDummy Message { get; private set; }

        /// <summary>
        /// The setter repaints only when the value changes, and it never raises OnChannelSelect.
        /// Only a mouse press raises that event.
        /// </summary>
        [Browsable(false)]
        public ICanOutElement SelectedElement
        {
            get => this.mSelectedElement;
            set
            {
                if (!Equals(this.mSelectedElement, value))
                {
                    this.mSelectedElement = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The event is raised on every mouse press, with the element under the pointer or with
        /// null.
        /// </summary>
        public event EventHandler<CanOutSelectArgs> OnChannelSelect;

        private void RaiseChannelSelectEvent(ICanOutElement element)
        {
            // Repaints before notifying, so the new selection outline is queued before listeners
            // react.
            this.Invalidate();
            this.OnChannelSelect?.Invoke(this, new CanOutSelectArgs(element));
        }

        private void drawColumnHeaderCell(DataGridViewCellPaintingEventArgs e)
        {
            // White is painted first, then a grey band that leaves a line at the top, at the
            // bottom and at the right, so header cells look separated.
            using (var mainBrush = new SolidBrush(Color.White))
            {
                e.Graphics.FillRectangle(mainBrush, e.CellBounds);
            }

            using (var mainBrush = new SolidBrush(mColorColumnHeader))
            {
                e.Graphics.FillRectangle(mainBrush, e.CellBounds.X, e.CellBounds.Y + 1,
                    e.CellBounds.Width - 1, e.CellBounds.Height - 2);
            }

            var r = e.CellBounds;
            r.Inflate(-1, -1);
            r.Offset(-1, -1);
            // The upper half shows "Byte n" for the column index.
            TextRenderer.DrawText(e.Graphics, "Byte " + e.ColumnIndex,
                   this.Font, new Rectangle(r.X, r.Y, r.Width, r.Height / 2 + 1),
                   Color.Black, TextFormatFlags.HorizontalCenter |
                   TextFormatFlags.NoClipping | TextFormatFlags.SingleLine);

            // The lower half is split into eight slots. Each edge is rounded on its own, so the
            // slots tile without gaps.
            float individualColWidth = r.Width / 8f;
            int top = r.Y + r.Height / 2;
            int bottom = r.Y + r.Height;

            for (int q = 0; q < 8; q++)
            {
                int left = (int)Math.Round(individualColWidth * q) + r.X;
                int right = (int)Math.Round(individualColWidth * (q + 1)) + r.X;

                // The setting only reverses the header numbers, and the shown slot geometry does
                // not read it.
                int i = RcSettings.Default.CANOutBitIndexInverted ? (7 - q) : q;
                TextRenderer.DrawText(e.Graphics, i.ToString(),
                    this.mSmallFont, new Rectangle(left, top,
                    right - left, bottom - top),
                    Color.DarkGray, TextFormatFlags.HorizontalCenter |
                    TextFormatFlags.NoClipping | TextFormatFlags.SingleLine);
            }
        }

        private void drawByteRepresentation(ICanOutElement channel, CellData cellData, int channelIndex, DataGridViewCellPaintingEventArgs e)
        {
            string rowIndex;
            Image image;
            // A multiplexer is labelled with the row counter value of the painted row and has no
            // icon. Any other element is cast to CanChannelDummy for its display name and small
            // icon.
            switch (channel.SignalType)
            {
                case CanSignalTypes.MultiplexerSignal:
                    rowIndex = this.Message.CanRows[e.RowIndex].RowCounterValue.ToString();
                    image = null;
                    break;
                default:
                    rowIndex = ((CanChannelDummy)channel).getDisplayName();
                    image = ((CanChannelDummy)channel).getImageSmall2D();
                    break;
            }
            // The element counts as selected only when it is the same reference as
            // mSelectedElement.
            this.drawByteRepresentation(channel.SignalType, channel.ByteOrder, channel == this.mSelectedElement,
        channel.StartPosition, channel.DataLength, rowIndex, image, cellData.Bits, channelIndex, e);
        }

        private void drawBitRepresentation(ICanOutElement channel, CellData cellData, int channelIndex, DataGridViewCellPaintingEventArgs e)
        {
            string rowIndex;
            Image image;

            switch (channel.SignalType)
            {
                case CanSignalTypes.MultiplexerSignal:
                    rowIndex = this.Message.CanRows[e.RowIndex].RowCounterValue.ToString();
                    image = null;
                    break;
                default:
                    rowIndex = ((CanChannelDummy)channel).getDisplayName();
                    image = ((CanChannelDummy)channel).getImageSmall2D();
                    break;
            }
            this.drawBitRepresentation(channel.SignalType, channel.ByteOrder, channel == this.mSelectedElement,
         channel.StartPosition, channel.DataLength, rowIndex, image, cellData.Bits, channelIndex, false, e);
        }

        private void drawByteRepresentation(CanSignalTypes signalType, ByteOrders byteOrder,
            bool selected, int byteStart, int byteLength, string name, Image image, int[] bits, int channelIndex, DataGridViewCellPaintingEventArgs e)
        {
            bool isMuxSignal = signalType == CanSignalTypes.MultiplexerSignal;
            bool isSignalRow = signalType == CanSignalTypes.Signal;
            int start = byteStart;
            // The span is clipped to byte 7. Example: start 6 and length 4 end at 7, while start 8
            // gives start > end and nothing is drawn.
            int end = Math.Min(byteStart + byteLength - 1, 7);
            if (start > end)
            {
                return;
            }

            var r = e.CellBounds;
            r.Inflate(-1, -1);
            r.Offset(-1, -1);

            // Multiplexer bytes get an opaque fill and outline in one colour.
            if (isMuxSignal)
            {
                using (Brush mBackBrush = new SolidBrush(mColorMux))
                {
                    e.Graphics.FillRectangle(mBackBrush, r);
                }
                using (Pen p = new Pen(mColorMux))
                {
                    e.Graphics.DrawRectangle(p, r);
                }
            }
            else
            {
                // Other elements get a translucent fill at alpha 25 with an outline. The colour is
                // red when selected, and otherwise follows the byte order.
                var color = selected ? mColorSelected : 
                    (byteOrder == ByteOrders.BigEndian ? mColorBigEndian : mColorLittleEndian);
                using (Brush mBackBrush = new SolidBrush(Color.FromArgb(25, color)))
                {
                    e.Graphics.FillRectangle(mBackBrush, r);
                }
                using (Pen p = new Pen(color))
                {
                    int left = r.X;
                    int right = r.X + r.Width;
                    int top = r.Y;
                    int bottom = r.Y + r.Height;

                    // For plain signals the top edge is drawn only in the first row and the bottom
                    // edge only in the last row, so the signal reads as one box down all rows.
                    // Other types are boxed in each row.
                    if (!isSignalRow || e.RowIndex == 0)
                    {
                        e.Graphics.DrawLine(p, left, top, right, top);
                    }

                    if (!isSignalRow || e.RowIndex == (this.Rows.Count - 1))
                    {
                        e.Graphics.DrawLine(p, left, bottom, right, bottom);
                    }

                    // Vertical edges appear only at the first and last byte, so consecutive bytes
                    // merge into one box.
                    if (start == e.ColumnIndex)
                    {
                        e.Graphics.DrawLine(p, left, top, left, bottom);
                    }

                    if (end == e.ColumnIndex)
                    {
                        e.Graphics.DrawLine(p, right, top, right, bottom);
                    }
                }
            }
            // A byte element claims all eight slots of the cell for hit testing.
            if (bits != null)
            {
                for (int i = 0; i < bits.Length; i++)
                {
                    bits[i] = channelIndex;
                }
            }

            // A plain signal is labelled only once, in the first row.
            if (isSignalRow && e.RowIndex != 0)
            {
                return;
            }

            // The label is drawn into a bitmap covering the whole byte span, and then only this
            // cell's slice at columnOffset is copied. Each cell of the span paints its own slice,
            // so the text runs across cell borders.
            var channelRect = this.GetCellDisplayRectangle(start, e.RowIndex, false);
            int columnOffset = e.CellBounds.X - channelRect.X;

            for (int j = start + 1; j <= end; j++)
            {
                channelRect = Rectangle.Union(channelRect, this.GetCellDisplayRectangle(j, e.RowIndex, false));
            }

            using (var cellImage = new Bitmap(channelRect.Width, channelRect.Height, e.Graphics))
            {
                using (var cellImageGraphics = Graphics.FromImage(cellImage))
                {
                    cellImageGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                    if (!isMuxSignal && image != null)
                    {
                        // The icon sits 2 px in and 3 px down, and the text then starts 20 px in.
                        // Multiplexer text starts at 0 and is centred.
                        cellImageGraphics.DrawImage(image,2, 3);
                    }

                    using (var brush = new SolidBrush( Color.Black))  
                    {
                        int imageOffset = isMuxSignal ? 0 : 20;
                        string text = isMuxSignal ? this.Message.CanRows[e.RowIndex].RowCounterValue.ToString() : name;
                        // mFormat is shared by all label drawing, so its alignment and flags are
                        // set again on every draw.
                        this.mFormat.Alignment = isMuxSignal ? StringAlignment.Center : StringAlignment.Near;
                        this.mFormat.FormatFlags = 0;
                        cellImageGraphics.DrawString(text, this.Font, brush, new Rectangle(imageOffset, -1, channelRect.Width - imageOffset, channelRect.Height), this.mFormat);
                    }
                }

                var croppedCellRect = new Rectangle(new Point(columnOffset, 0),e.CellBounds.Size);
                // The slice is copied only when it lies inside the span bitmap.
                if (new Rectangle(Point.Empty,channelRect.Size).Contains(croppedCellRect))
                {
                    using (var clone = cellImage.Clone(croppedCellRect, PixelFormat.Undefined))
                    {
                        e.Graphics.DrawImageUnscaled(clone, e.CellBounds);
                    }
                }
            }
        }

        private void drawBitRepresentation(CanSignalTypes signalType, ByteOrders byteOrder, bool selected,
            int bitStart, int bitLength, string name, Image image, int[] bits, int channelIndex, bool isDragChannel, DataGridViewCellPaintingEventArgs e)
        {
            bool isMuxSignal = signalType == CanSignalTypes.MultiplexerSignal;
            bool isSignalRow = signalType == CanSignalTypes.Signal;
            // The first and last byte that the bit range touches decide which columns need end
            // edges.
            int bitEnd = bitStart + bitLength - 1;
            int byteFirst = bitStart / 8;
            int byteLast = bitEnd / 8;

            var rect = e.CellBounds;
            rect.Inflate(-1, -1);
            rect.Offset(-1, -1);

            // Same inverted naming as in OnDragOver: BigEndian means left-to-right bit slots.
            bool isLittleEndian = byteOrder == ByteOrders.BigEndian;
            // Inner bytes of a long element use local bits 0..7, and only the first and last byte
            // are partial.
            int localBitStart = e.ColumnIndex == byteFirst ? (bitStart % 8) : 0;
            int localBitEnd = e.ColumnIndex == byteLast ? (bitEnd % 8) : 7;
            // Local bit range inside this byte, mirrored when the order is not BigEndian.
            // Example: non-BigEndian bits 2..4 occupy slots 3..5.
            int leftBit = isLittleEndian ? localBitStart : (7 - localBitEnd);
            int rightBit = isLittleEndian ? localBitEnd : (7 - localBitStart);

            float individualColWidth = rect.Width / 8f;
            // A 1 px inset is kept on sides that are not at slot 0 or slot 7, so neighbouring
            // elements in the same byte keep a visible gap.
            int offCol = (leftBit == 0) ? 0 : 1;
            int onCol = (rightBit == 7) ? 0 : 1;
            int left = (int)Math.Round(individualColWidth * leftBit) + rect.X + offCol;
            int right = (int)Math.Round(individualColWidth * (rightBit + 1)) + rect.X - onCol;
            int top = rect.Y;
            int bottom = rect.Y + rect.Height;
            // Multiplexer bits get an outline and an opaque fill in one colour.
            if (isMuxSignal)
            {
                using (var p = new Pen(mColorMux))
                {
                    e.Graphics.DrawRectangle(p, left, top, right - left, rect.Height); 
                }

                using (Brush mBackBrush = new SolidBrush(mColorMux))
                {
                    e.Graphics.FillRectangle(mBackBrush, left, top, right - left, rect.Height);
                }
            }
            else
            {
                var color = selected ? mColorSelected : (isLittleEndian ? mColorBigEndian : mColorLittleEndian);

                using (var p = new Pen(color))
                {
                    if (!isSignalRow || e.RowIndex == 0)
                    {
                        e.Graphics.DrawLine(p, left, top, right, top);
                    }

                    if (!isSignalRow || e.RowIndex == (this.Rows.Count - 1))
                    {
                        e.Graphics.DrawLine(p, left, bottom, right, bottom);
                    }


                    // In the first byte the left edge is always drawn. In mirrored order, the
                    // pieces in different bytes do not touch, so partial bytes get extra edges.
                    // Example: bits 4..11 fill slots 0..3 of byte 0 and slots 4..7 of byte 1, and
                    // each piece gets both edges.
                    if (byteFirst == e.ColumnIndex ||  (!isLittleEndian && ((byteLast == e.ColumnIndex && ((bitEnd + 1) % 8) != 0 ) || byteFirst == e.ColumnIndex - 1 && (bitStart % 8) != 0)))
                    {
                        e.Graphics.DrawLine(p, left, top, left, bottom);
                    }


                    if (byteLast == e.ColumnIndex || (!isLittleEndian && (( byteFirst == e.ColumnIndex && (bitStart % 8) != 0) || (byteLast == e.ColumnIndex + 1 && ((bitEnd + 1) % 8) != 0))))
                    {
                        e.Graphics.DrawLine(p, right, top, right, bottom);
                    }
                }
            }

            // Separators are drawn between adjacent slots of the element. They stay 1 px clear of
            // any top or bottom edge drawn above.
            int topOffset = isMuxSignal || (isSignalRow && e.RowIndex != 0) ? 0 : 1;
            int bottomOffset = isMuxSignal || (isSignalRow && e.RowIndex != (this.Rows.Count - 1)) ? 0 : 1;
            using (var p = new Pen(isMuxSignal ? mColorBitSeparatorMux : mColorBitSeparator))
            {
                for (int i = leftBit + 1; i <= rightBit; i++)
                {
                    int x = (int)Math.Round((individualColWidth * i + rect.X));
                    e.Graphics.DrawLine(p, x, top + topOffset, x, bottom - bottomOffset);
                }
            }
            // The claimed entries are display slots, the same indices that
            // GetICanOutChannelByLocation tests.
            if (bits != null)
            {
                for (int i = leftBit; i <= rightBit; i++)
                {
                    bits[i] = channelIndex;
                }
            }

            // A single bit gets no label.
            if (bitLength < 2)
            {
                return;
            }

            if (isSignalRow && e.RowIndex != 0)
            {
                return;
            }

            // In mirrored order an unaligned element is split into pieces, and its label goes on
            // the longest contiguous piece. Example: bits 4..11 are labelled only in column 0,
            // over slots 0..3.
            if (!isLittleEndian && ((bitStart % 8) != 0 || (bitLength % 8) != 0))
            {
                getChannelNameBits(ref bitStart, ref bitLength);

                bitEnd = bitStart + bitLength - 1;
                byteFirst = bitStart / 8;
                byteLast = bitEnd / 8;

                if (e.ColumnIndex < byteFirst || e.ColumnIndex > byteLast)
                {
                    return;
                }
            }

            this.drawNameBitRepresentation(isMuxSignal, byteFirst, byteLast, bitStart, bitLength, bitEnd, name, image, e);
        }

        private void drawNameBitRepresentation(bool isMuxSignal, int colStart, int colEnd, int bitStart, int bitLength, int bitEnd, string name, Image image, DataGridViewCellPaintingEventArgs e)
        {
            // The left inset comes from the first column and the right inset from the last column.
            // Both use width - 2 split into eight slots. Example: an 82 px column gives 10 px per
            // slot, so a start slot of 3 gives offLeft 30.
            var labelRectangle = this.GetCellDisplayRectangle(colStart, e.RowIndex, false);
            var channelRectangle = labelRectangle;
            int columnOffset = e.CellBounds.X - channelRectangle.X;

            float individualColWidth = (labelRectangle.Width - 2) / 8f;
            int offLeft = (int)Math.Round(individualColWidth * (bitStart % 8));

            for (int j = colStart + 1; j <= colEnd; j++)
            {
                labelRectangle = this.GetCellDisplayRectangle(j, e.RowIndex, false);
                channelRectangle = Rectangle.Union(channelRectangle, labelRectangle);
            }

            individualColWidth = (labelRectangle.Width - 2) / 8f;
            int offRight = (int)Math.Round(individualColWidth * (8 - ((bitEnd % 8) + 1)));

            using (var cellImage = new Bitmap(channelRectangle.Width, channelRectangle.Height, e.Graphics))
            {
                using (var cellImageGraphics = Graphics.FromImage(cellImage))
                {
                    cellImageGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                    int offsetImage = 0;
                    if (image != null)
                    {
                        cellImageGraphics.DrawImage(image, offLeft + 2, 3);
                        offsetImage = 20;
                    }

                    // The icon is always drawn, but text needs at least 3 bits, or 2 for a
                    // multiplexer, which is centred without wrapping.
                    if (bitLength >= (isMuxSignal ? 2 : 3))
                    {
                        using (var brush = new SolidBrush(Color.Black))
                        {
                            this.mFormat.Alignment = isMuxSignal ? StringAlignment.Center : StringAlignment.Near;
                            this.mFormat.FormatFlags = isMuxSignal ? StringFormatFlags.NoWrap : 0;
                            cellImageGraphics.DrawString(name, this.Font, brush, new Rectangle(offLeft + offsetImage, -1, channelRectangle.Width - offLeft - offRight - offsetImage, channelRectangle.Height), this.mFormat);
                        }
                    }
                }

                
                // As for byte elements, only this cell's slice of the span bitmap is drawn.
                var croppedCellRect = new Rectangle(new Point(columnOffset, 0), e.CellBounds.Size);
                if (new Rectangle(Point.Empty, channelRectangle.Size).Contains(croppedCellRect))
                {
                    using (var clone = cellImage.Clone(croppedCellRect, PixelFormat.Undefined))
                    {
                        e.Graphics.DrawImageUnscaled(clone, e.CellBounds);
                    }
                }
            }
        }

        private byte DragFromLeft(DataGridViewRow row, CanChannelDummy canOut, byte length, int position, bool isBigEndian)
        {
            var size = canOut.BitLength;
            // Extends length one bit at a time until canOut's full BitLength is reached, bit 63 is
            // passed, or a bit owned by another element is hit. The non-BigEndian order maps a
            // logical bit to its mirrored slot.
            for (int leftCol = position + 1; leftCol < 64 && length < size; leftCol++)
            {
                // The logical bit is mapped to its display slot. The slot's byte picks the cell,
                // and p % 8 is the slot index into Bits.
                int p = isBigEndian ? leftCol : (leftCol / 8) * 8 + (7 - leftCol % 8);
                int index = p / 8;
                // A multiplexed element collides only with its own row. Any other element collides
                // with content in any row, because it occupies all of them.
                var data = (this.mDragData?.IsMultiplexedSignal ?? false) ? 
                    GetCollitionToChannelOnRow(row, index, canOut) : 
                    GetCollitionToChannelOnRow(row.DataGridView, index, canOut);

                if (data != null)
                {
                    int result = data.Bits[p % 8];
                    int channel = (canOut != null) ? data.Channels.IndexOf(canOut) : -1;

                    // A slot owned by another element stops the walk. A slot owned by canOut
                    // itself, compared by its index in the same cell's list, does not.
                    if (result != -1 && result != channel)
                    {
                        break;
                    }
                    ++length;
                }
                else
                {
                    ++length;
                }
            }
            return length;
        }

        private byte DragFromRight(DataGridViewRow row, CanChannelDummy canOut, byte length, int position, int offset, bool isBigEndian)
        {
            // The walk goes downward from the bit below the pointer and stops once the length
            // exceeds the offset, so at most offset bits below the grabbed bit are collected.
            for (int rightCol = position - 1; rightCol >= 0 && length <= offset; rightCol--)
            {
                int p = isBigEndian ? rightCol : (rightCol / 8) * 8 + (7 - rightCol % 8);
                int index = p / 8;
                var data = (this.mDragData?.IsMultiplexedSignal ?? false) ? 
                    GetCollitionToChannelOnRow(row, index, canOut) : 
                    GetCollitionToChannelOnRow(row.DataGridView, index, canOut);

                if (data != null)
                {
                    int result = data.Bits[p % 8];
                    int channel = (canOut != null) ? data.Channels.IndexOf(canOut) : -1;
                    if (result != -1 && result != channel)
                    {
                        break;
                    }
                    ++length;
                }
                else
                {
                    ++length;
                }
            }

            return length;
        }

        /// <summary>
        /// Returns the first row's cell at this byte that counts as occupied under the per-row
        /// rule, or null when no row has one.
        /// </summary>
        private static CellData GetCollitionToChannelOnRow(DataGridView dgv, int index, ICanOutElement exception)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                var result = GetCollitionToChannelOnRow(row, index, exception);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the cell data when any slot is claimed, unless the only element listed is the
        /// excepted one. Example: a cell listing just the dragged element returns null.
        /// </summary>
        private static CellData GetCollitionToChannelOnRow(DataGridViewRow row, int index, ICanOutElement exception)
        {
            var cellData = row.Cells[index].Tag as CellData;
            if (cellData != null)
            {
                if (exception == null ||
                    !cellData.Channels.Contains(exception) || cellData.Channels.Count > 1)
                {
                    for (int i = 0; i < cellData.Bits.Length; i++)
                    {
                        if (cellData.Bits[i] != -1)
                        {
                            return cellData;
                        }
                    }
                }
            }

            return null;
        }

        public CanMessageDummy initData(CanMessage message)
        {
            // The caller receives the same wrapper the grid shows, so edits made through it appear
            // after the next initialize.
            this.Message = new CanMessageDummy(message);
            this.initialize();
            return this.Message;
        }

        public void initialize()
        {
            this.SuspendLayout();
            // Extra rows are removed from the end, and missing rows are added in the loop, so the
            // grid matches the message's rows.
            while (this.Rows.Count > this.Message.CanRows.Count)
            {
                this.Rows.RemoveAt(this.Rows.Count - 1);
            }

            for (int i = 0; i < this.Message.CanRows.Count; i++)
            {
                if (this.Rows.Count <= i)
                {
                    this.Rows.Add();
                }
                var tableRow = this.Rows[i];
                tableRow.Tag = this.Message.CanRows[i];
                // The fixed height of 24 matters because the all-rows hit area in
                // GetICanOutChannelByLocation is built from Rows[0].Height.
                tableRow.Height = 24;
                tableRow.HeaderCell.Value = (i + 1).ToString();

                for (int j = 0; j < tableRow.Cells.Count; j++)
                {
                    // Every cell gets fresh CellData, so slot ownership is empty until the next
                    // paint.
                    tableRow.Cells[j].Tag = new CellData(new System.Collections.Generic.List<ICanOutElement>());
                }
                // The order of this list sets each element's position in a cell's Channels. The
                // multiplexer config comes first when the row counter is used, then plain signals
                // on every row, then this row's multiplexed signals.
                var list = new System.Collections.Generic.List<ICanOutElement>();
                if (this.Message.UseRowCounter)
                {
                    list.Add(this.Message.MultiplexerConfig);
                }
                list.AddRange(this.Message.GetCanOutChannelsTypeSignal());
                list.AddRange(this.Message.CanRows[i].GetMultiplexedSignals());

                for (int l = 0; l < list.Count; l++)
                {
                    var channel = list[l];
                    // Positions are converted to bits. Example: BYTE start 2, length 3 gives bits
                    // 16..39, listed in cells 2, 3 and 4.
                    int start = channel.Representation == BitOrByteType.BIT ? channel.StartPosition : channel.StartPosition * 8;
                    int length = channel.Representation == BitOrByteType.BIT ? channel.DataLength : channel.DataLength * 8;

                    int end = start + length - 1;
                    int byteFirst = start / 8;
                    int byteLast = end / 8;

                    // The span is clipped to the last column, so ranges beyond the grid are listed
                    // only up to its end.
                    for (int m = System.Math.Min(byteLast, tableRow.Cells.Count - 1), byteIndex = byteFirst; byteIndex <= m; byteIndex++)
                    {
                        ((CellData)tableRow.Cells[byteIndex].Tag).Channels.Add(channel);
                    }
                }
            }
            // Repainting after the rebuild fills the slot ownership that hit testing needs.
            this.ResumeLayout();
            this.Invalidate();
        }

        /// <summary>
        /// Returns the element owning the slot under the point according to the last paint. cell
        /// and bitIndex return the hit cell and slot.
        /// </summary>
        private ICanOutElement GetICanOutChannelByLocation(Point location, out DataGridViewCell cell, out int bitIndex, bool isMultiplexed = true)
        {
            cell = null;
            bitIndex = -1;
            var hti = this.HitTest(location.X, location.Y);
            // Headers and points outside the cells return null, with cell null and bitIndex -1.
            if (hti.RowIndex < 0 || hti.ColumnIndex < 0)
            {
                return null;
            }

            var r = this.GetCellDisplayRectangle(hti.ColumnIndex, hti.RowIndex, false);
            // Integer division means a width of 100 gives 12 px slots covering 96 px, and the last
            // 4 px match no slot.
            int individualColWidth = r.Width / 8;

            if (isMultiplexed)
            {
                cell = this.Rows[hti.RowIndex].Cells[hti.ColumnIndex];
            }
            else
            {
                // While a non-multiplexed element is dragged, the search takes the first row whose
                // cell lists a different element first. The hit area then starts one row height
                // down and spans all rows, so a point in any row matches. This path reads
                // mDragData, which must be set. If no row matches, the cell is the last row's cell
                // and the area is unchanged.
                foreach (DataGridViewRow row in this.Rows)
                {
                    cell = row.Cells[hti.ColumnIndex];

                    if (cell != null &&
                            (cell.Tag is CellData) &&
                            ((CellData)cell.Tag).Channels.Count > 0 &&
                            !Equals(((CellData)cell.Tag).Channels[0], this.mDragData.CanOut))
                    {
                        r.Y = this.Rows[0].Height;
                        r.Height = this.Rows[0].Height * this.RowCount;
                        break;
                    }
                }
            }

            for (int q = 0; q < 8; q++)
            {
                Rectangle rect = new Rectangle(r.X + individualColWidth * q, r.Y, individualColWidth, r.Height);
                if (rect.Contains(location))
                {
                    // bitIndex is set to the slot even when the slot is empty.
                    bitIndex = q;
                    var data = cell?.Tag as CellData;
                    if (data == null || data.Bits[q] < 0)
                    {
                        break;
                    }

                    // Bits holds an index into the same cell's Channels list.
                    return data.Channels[data.Bits[q]];
                }
            }

            return null;
        }

        /// <summary>
        /// Fill and outline colours. The big- and little-endian colours are chosen by ByteOrder,
        /// and mColorSelected overrides both for the selected element and the drag preview.
        /// </summary>
        private static readonly Color mColorColumnHeader = Color.FromArgb(231, 231, 231);
        private static readonly Color mColorLittleEndian = Color.FromArgb(128, 255, 128);
        private static readonly Color mColorBigEndian = Color.FromArgb(128, 192, 255);
        private static readonly Color mColorSelected = Color.Red;
        private static readonly Color mColorMux = Color.FromArgb(255, 192, 192);
        private static readonly Color mColorBitSeparator = Color.LightGray;
        private static readonly Color mColorBitSeparatorMux = Color.White;
        private static readonly Color mColorSelectedRow = Color.FromArgb(230, 230, 255);

        /// <summary>
        /// Position from the previous mouse move. Point.Empty means unknown and blocks a drag
        /// start.
        /// </summary>
        private Point mLastMousePos = Point.Empty;
        /// <summary>
        /// Shared by all label drawing, with alignment and flags set before each use.
        /// </summary>
        private readonly StringFormat mFormat = new StringFormat();
        private ICanOutElement mSelectedElement;
        /// <summary>
        /// Non-null from the first accepted DragOver until a drop, a drag leave or the next mouse
        /// press.
        /// </summary>
        private DragData mDragData;
        private readonly Font mSmallFont;
        /// <summary>
        /// Captured at the first DragOver. OrgDataLength is in bits, and OrgStartPos is in the
        /// element's own units, for restoring when a length change is declined.
        /// </summary>
        private int OrgDataLength;
        private int OrgStartPos;
        private int OrgRowIndex;

        /// <summary>
        /// Event data carrying the element under a mouse press, which can be null.
        /// </summary>
        internal sealed class CanOutSelectArgs : EventArgs
        {
            public CanOutSelectArgs(ICanOutElement element)
            {
                this.Element = element;
            }

            public ICanOutElement Element { get; private set; }
        }

        /// <summary>
        /// In mirrored order, this finds the longest run of adjacent display slots. Each byte's
        /// piece is expressed as a slot-space start (byte * 8 + slot) and a length. Example: bits
        /// 4..27 give pieces (0,4), (8,8) and (28,4), and byte 2 merges into (8,16), which is
        /// chosen.
        /// </summary>
        private static void getChannelNameBits(ref int bitStart, ref int bitLength)
        {
            int bitEnd = bitStart + bitLength - 1;
            int byteFirst = bitStart / 8;
            int byteLast = bitEnd / 8;

            System.Collections.Generic.List<int> byteStresk = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int> lenghts = new System.Collections.Generic.List<int>();

            for (int i = byteFirst; i <= byteLast; i++)
            {
                // These are display slots inside byte i: the last byte starts at the mirror of its
                // end bit, and the first byte ends at the mirror of its start bit.
                int start = i == byteLast ? 7 - bitEnd % 8 : 0;
                int end = i == byteFirst ? (7 - (bitStart % 8)) : 7;
                int length = end - start + 1;
                // A full byte joins the previous piece when that piece is itself made of whole
                // bytes, because such pieces are contiguous on screen.
                if (length == 8 && lenghts.Count > 0 && (lenghts[lenghts.Count - 1] % 8) == 0)
                {
                    lenghts[lenghts.Count - 1] += 8;
                    continue;
                }
                byteStresk.Add(start + i * 8);
                lenghts.Add(length);
            }
            int index = byteStresk.Count - 1;
            // Scanning backwards with >= makes the earliest piece win a tie. Bits 4..11 give (0,4)
            // and (12,4), and (0,4) is chosen.
            for (int i = byteStresk.Count - 2; i >= 0; i--)
            {
                if (lenghts[i] >= lenghts[index])
                {
                    index = i;
                }
            }

            bitStart = byteStresk[index];
            bitLength = lenghts[index];
        }

        /// <summary>
        /// Proposed row, start, length and offset of the element being dragged. For BYTE
        /// representation they are stored in bytes.
        /// </summary>
        private sealed class DragData
        {
            public readonly CanChannelDummy CanOut;
            public readonly BitOrByteType Representation;
            /// <summary>
            /// RowIndex stays writable so a declined drop can point it back at the original row.
            /// </summary>
            public int RowIndex;

            public bool IsMultiplexedSignal => this.CanOut.SignalType == CanSignalTypes.MultiplexedSignal;

            public ByteOrders ByteOrder => this.CanOut.ByteOrder;

            /// <summary>
            /// Once set, IsChanged stays true for the rest of the drag, even if the element returns
            /// to its original place.
            /// </summary>
            public bool IsChanged { get; private set; }

            public int Start { get; private set; }

            public int Length { get; private set; }

            public int Offset { get; private set; }

            public DragData(int rowIndex, CanChannelDummy canOut, int start, int length, int offset, BitOrByteType representation)
            {
                this.CanOut = canOut;
                this.Representation = representation;
                // The constructor's values are the starting point, so they do not count as a
                // change.
                this.Set(rowIndex, start, length, offset, false);
            }

            public void Set(int rowIndex, int start, int length, int offset, bool checkChanged=true)
            {
                // BYTE values arrive in bits and are stored in bytes. Example: start 16, length
                // 16, offset 8 become 2, 2 and 1.
                if (this.Representation == BitOrByteType.BYTE)
                {
                    start /= 8;
                    length /= 8;
                    offset /= 8;
                }

                if (checkChanged && !this.IsChanged)
                {
                    this.IsChanged = this.Start != start || this.Length != length ||
                                this.RowIndex != rowIndex || this.Offset != offset;
                }

                this.RowIndex = rowIndex;
                this.Start = start;
                this.Length = length;
                this.Offset = offset;
            }
        }
        /// <summary>
        /// Per-cell data: the elements touching the byte, and for each of the eight display slots
        /// the index of its owner in Channels, or -1 when free. The slots are filled only while
        /// painting.
        /// </summary>
        private sealed class CellData
        {
            public readonly System.Collections.Generic.List<ICanOutElement> Channels;
            public readonly int[] Bits;

            public CellData(System.Collections.Generic.List<ICanOutElement> channels)
            {
                this.Bits = Enumerable.Repeat(-1, 8).ToArray();
                this.Channels = channels;
            }

            public void resetBits()
            {
                for (int q = 0; q < this.Bits.Length; q++)
                {
                    this.Bits[q] = -1;
                }
            }
        }
    }
}
