/*
 * Edits a display's alarm page. A clickable overlay of alarm areas picks the current area. A grid
 * lists that area's alarm elements in priority order. A preview box shows the renderer's output
 * cropped to the area. Changes in the shared element tree arrive through ElementUpdate and are
 * mirrored on the renderer and in the grid, while ElementSelect keeps the grid selection, the
 * preview and the buttons in step with the tree's selection. User actions do not edit the grid
 * directly; they push commands onto CmdStack or call element menu handlers. The renderer's
 * drawing-finished event stores a frame under a lock and marshals the crop onto the UI thread with
 * BeginInvoke.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using App.Properties;

using DisplayCtrl.GuiLayer.SBEngine;

using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;

using DraroTorRaceCon.DDUXEditor;
using DraroTorRaceCon.DDUXEditor.Communication;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using ChannelType = DraroTorRaceCon.DDUXEditor.Model.Types.ChannelType;

using wyDay.Controls;

namespace RaceCon.GuiLayer {
    public sealed class DisplayDDU10AlarmSheet : BaseSheet {
        #region Properties

        /// <summary>
        /// Created in OnHandleCreated, so it is null until the sheet has a handle. SelectedArea and
        /// ElementUpdate use ?. for that window, but ElementSelect dereferences it directly.
        /// </summary>
        DisplayAlarmAreaDDUx mDisplayAlarmAreaDDUx;
        /// <summary>
        /// Supplies the renderer, the toolbox templates, the app manager, the device type and the
        /// render size; every renderer call in this sheet goes through it.
        /// </summary>
        readonly DDU10DisplayHost DisplayHost;

        /// <summary>
        /// Latest frame of screen 0 from the renderer, held as this sheet's own copy. It is
        /// replaced and disposed only under Sync, and RefreshPreviewImage crops it into the
        /// preview.
        /// </summary>
        Bitmap BgBitmap;
        /// <summary>
        /// Set when a channel outside this page is renamed. onIdle clears it and refreshes the grid
        /// once, so several renames in a row cost one refresh.
        /// </summary>
        bool RefreshAlarms;
        /// <summary>
        /// Guards BgBitmap between the drawing-finished handler that replaces it, the UI-thread
        /// crop and Dispose.
        /// </summary>
        readonly object Sync = new object();

        /// <summary>
        /// Null when the sheet's element is not a DisplayAlarmPage; key handling and grid selection
        /// call through it without a null check.
        /// </summary>
        private DisplayAlarmPage Page => BoxElement as DisplayAlarmPage;

        #endregion

        #region Constructors

        /// <summary>
        /// Hide default ctor. Otherwise the InitializeComponent() won't be called.
        /// </summary>
        private DisplayDDU10AlarmSheet()
            : base() {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of display alarm editor sheet
        /// </summary>
        /// <param name="view">the view containing this editor sheet</param>
        /// <param name="displayHost">the display host instance (DDU8, DDU10 or DDU11)</param>
        /// <param name="page">the (display::page::ddu*:alarms) alarm page</param>
        public DisplayDDU10AlarmSheet(BaseView view, DDU10DisplayHost displayHost, DisplayAlarmPage page)
            : base(view, page) {
            InitializeComponent();

            // Stored before CreateAlarmElements runs, because that method reads
            // DisplayHost.Renderer.
            DisplayHost = displayHost;
            Dock = DockStyle.Fill;
            mDDU10ImagePanel.BackgroundImage = displayHost.BackImg;
            // The preview's width follows the rendered screen width, while its height keeps the
            // designer value; PreviewGroup_SizeChanged centres it by this width.
            pbxPreview.Width = displayHost.RenderSize.Width;
            mDDU10ImagePanel.BackgroundImageLayout = ImageLayout.Stretch;

            btnMoveUp.Image = Resources.MoveUp_16x;
            btnMoveDown.Image = Resources.MoveDown_16x;
            btnDelete.Image = Resources.Delete;

            // Binds each existing alarm element's properties to the renderer and creates its
            // control before the template menu is built.
            CreateAlarmElements(page);

            foreach (MxeElement template in DisplayHost.ToolBox.MxeAlarms.Templates) {
                // The template icon is base64 text decoded into a 48×48 Icon. It is converted to a
                // bitmap so the stream and icon can be disposed at the end of each pass. Tag keeps
                // the template for AlarmItemClick and BtnTemplateClick.
                using var ms = new MemoryStream(System.Convert.FromBase64String(template.MxeIcon));
                using var icon = new Icon(ms, 48, 48);
                var item = new ToolStripMenuItem(template.MxaAlias, icon.ToBitmap()) {
                    ToolTipText = template.MxeTooltip,
                    Tag = template
                };
                item.Click += AlarmItemClick;
                cmsTemplates.Items.Add(item);
            }

            // The split button's main face takes the first template, so a plain click adds that
            // kind of alarm. With no templates it shows the error text and stays disabled.
            if (cmsTemplates.Items.Count > 0) {
                btnTemplate.Image = cmsTemplates.Items[0].Image;
                btnTemplate.Text = cmsTemplates.Items[0].Text;
                btnTemplate.Tag = cmsTemplates.Items[0].Tag;
                btnTemplate.Enabled = true;
            }
            else {
                btnTemplate.Text = Resources.strErrTemplate;
                btnTemplate.Enabled = false;
            }

            // For each area, only its first direct alarm element is created and shown again on the
            // renderer, using the TemplateOfCtrl property as the template name; areas without one
            // are skipped.
            foreach (DisplayAlarmArea alarmArea in BoxElement.getDirectBoxElementList<DisplayAlarmArea>()) {
                DDUXAlarmElement ddux = alarmArea.getDirectBoxElement<DDUXAlarmElement>();
                if (ddux == null) {
                    continue;
                }

                displayHost.Renderer.CreateAlarmControl((byte)alarmArea.AreaIndex, ((ElementProperty<string>)ddux.Properties["TemplateOfCtrl"]).Value, ddux.Name);
                displayHost.Renderer.ShowAlarm(ddux.Name);
            }
        }

        #endregion

        protected override void OnHandleCreated(System.EventArgs e) {
            base.OnHandleCreated(e);

            // HACK: Adjust alarm area bounds for the DDU11.
            if (DisplayHost.Device is DDU11) {
                // With the designer bounds of 304×162 at (43,34), Inflate(-5,-5) gives 294×152 at
                // (48,39), and Offset(-2,-5) moves it to (46,34).
                Rectangle bounds = mAlarmAreaPanel.Bounds;
                bounds.Inflate(-5, -5);
                bounds.Offset(-2, -5);
                mAlarmAreaPanel.Bounds = bounds;
            }

            // The overlay needs a live handle, so it is built here; from now on SelectedArea
            // returns the overlay's selection instead of null.
            mDisplayAlarmAreaDDUx = new DisplayAlarmAreaDDUx();
            mAlarmAreaPanel.Controls.Add(mDisplayAlarmAreaDDUx);
            mDisplayAlarmAreaDDUx.AddAlarmAreas(Page, DisplayHost.RenderSize);

            // Dispose removes this subscription again; the handler itself also returns early while
            // there is no handle.
            DisplayHost.Renderer.SbEngineDrawingFinishedEvent += Renderer_SbEngineDrawingFinishedEvent;
        }

        #region BaseSheet Overrides

        public override void onIdle(uint idleCounter) {
            base.onIdle(idleCounter);

            // A rename that arrives before the handle exists stays pending in RefreshAlarms until
            // a later idle tick.
            if (!IsHandleCreated) {
                return;
            }

            if (RefreshAlarms) {
                RefreshAlarms = false;
                AlarmUpdate();
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action) {
            base.ElementUpdate(element, action);


            // For elements outside this page, only channel renames matter, because the grid shows
            // channel names; every other outside change is ignored.
            if (!element.isChild(BoxElement)) {
                if (element is Channel && action == BoxElementAction.NameChanged) {
                    RefreshAlarms = true;
                }
                return;
            }

            switch (element) {
                case DisplayAlarmArea alarmArea:
                    mDisplayAlarmAreaDDUx?.ElementUpdate(alarmArea, action);
                    break;
                default: {
                    // Other elements count only when they sit under the area currently shown in
                    // the grid.
                    if (SelectedArea == null || !element.isChild(SelectedArea)) {
                        return;
                    }

                    // A change to any element directly under an alarm element only refreshes the
                    // row texts.
                    if (element.Parent is DDUXAlarmElement parentAlarm) {
                        AlarmUpdate(parentAlarm);
                        return;
                    }

                    switch (element) {
                        case DDUXAlarmElement alarmElement: {
                            switch (action) {
                                case BoxElementAction.Created:
                                case BoxElementAction.Pasted:
                                    AlarmAdd(SelectedArea, alarmElement);
                                    break;
                                case BoxElementAction.Deleted:
                                    AlarmRemove(alarmElement);
                                    break;
                                // CustomHandler is treated as a reorder: the row follows the
                                // element's new position among its DDUXAlarmElement siblings.
                                case BoxElementAction.CustomHandler:
                                    AlarmMove(alarmElement, alarmElement.getParentIndex<DDUXAlarmElement>());
                                    break;
                                case BoxElementAction.Changed:
                                    AlarmUpdate(alarmElement);
                                    break;
                            }

                            break;
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Called when the page itself is selected. With no area selected yet, the page's first
        /// area is selected, which refills the grid through ElementSelect. Otherwise the
        /// highlighted grid row is re-selected, so focus moves from the page back down to an alarm.
        /// With an area but no selected row, nothing changes.
        /// </summary>
        void Preselect() {
            var selectedArea = SelectedArea;
            if (selectedArea == null) {
                // No alarm area is selected
                if ((selectedArea = BoxElement.getDirectBoxElement<DisplayAlarmArea>()) != null) {
                    BoxElement.selectedBoxElement(this, selectedArea);
                }
            }
            else if (dgvAlarms.SelectedRows.Count > 0) {
                BoxElement.selectedBoxElement(this, dgvAlarms.SelectedRows[0].Tag as BoxElement);
            }
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode) {
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);

            // Only single selections are handled; a null set or several elements leave the sheet
            // as it is.
            if (boxElementSet?.Count != 1) {
                return;
            }

            BoxElement selectedElement = boxElementSet.getFirstKey();
            if (selectedElement == BoxElement) {
                Preselect();
                return;
            }

            if (!selectedElement.isChild(BoxElement)) {
                return; // root is a child of every editorsheet...don't change the selection then.
            }

            switch (selectedElement) {
                // Selecting an area highlights it in the overlay and refills the grid. Passing
                // null as the alarm hides all of the area's alarms on the renderer. The buttons
                // are updated, and then the area's first alarm is selected, which re-enters this
                // method through the default branch.
                case DisplayAlarmArea selectedArea: {
                    mDisplayAlarmAreaDDUx.SelectedArea = selectedArea;

                    RebuildGrid(selectedArea);
                    UpdateAlarmPreviewArea(selectedArea, null);
                    UpdateButtonStates();

                    if (selectedArea.getDirectBoxElement<DDUXAlarmElement>() is DDUXAlarmElement childAlarm) {
                        BoxElement.selectedBoxElement(this, childAlarm);
                    }
                    break;
                }
                default: {
                    var selectedArea = mDisplayAlarmAreaDDUx.SelectedArea;
                    DataGridViewRow row = null;
                    // Elements of another area, or without a grid row, are ignored; the row lookup
                    // runs only after the first two checks pass.
                    if (selectedArea == null || !selectedElement.isChild(selectedArea) || (row = GetRow(selectedElement)) == null) {
                        return;
                    }

                    // Detached while the row is selected in code, so the grid does not push the
                    // same selection back into the tree.
                    dgvAlarms.SelectionChanged -= DgvAlarmsSelectionChanged;

                    row.Selected = true;
                    dgvAlarms.CurrentCell = row.Cells[0];

                    UpdateButtonStates();
                    // Only the selected alarm stays visible on the renderer; if the element is not
                    // an alarm, all of the area's alarms are hidden.
                    UpdateAlarmPreviewArea(selectedArea, selectedElement as DDUXAlarmElement);

                    dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;
                    break;
                }
            }
        }

        #endregion

        protected override void onVisibilityChanged(bool visible) {
            base.onVisibilityChanged(visible);

            // Screen 0 is also the only screen whose frames the drawing-finished handler keeps.
            // When the sheet is hidden, alarms stay on the renderer only if the ShowLimits setting
            // is on.
            if (visible) {
                DisplayHost.Renderer.ShowScreen(0);
                DisplayHost.Renderer.SetPageBackground(Color.Black);
                DisplayHost.Renderer.ShowAlarms();
            }
            else {
                if (!RcSettings.Default.ShowLimits) {
                    DisplayHost.Renderer.HideAlarms();
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Delete and Ctrl+C/X/V go to the page when the page itself is selected. If the
            // selection holds an alarm or an area, they go to the first selected element, where
            // other keys return false without base processing. In any other case they go to the
            // page path, which hands unknown keys to the base class.
            if (SelectionController.IsInCurrentSelection(Page)) {
                return ProcessCmdKeyOnPage(ref msg, keyData);
            }

            if (SelectionController.SelectedElements.contains<DDUXAlarmElement>() || SelectionController.SelectedElements.contains<DisplayAlarmArea>()) {
                return ProcessCmdKeyOnElement(SelectionController.SelectedElements.getFirstKey(), keyData);
            }

            return ProcessCmdKeyOnPage(ref msg, keyData);
        }

        #region Properties

        /// <summary>
        /// Null until OnHandleCreated has built the overlay.
        /// </summary>
        public DisplayAlarmArea SelectedArea => mDisplayAlarmAreaDDUx?.SelectedArea;

        #endregion

        #region Private Methods

        void AlarmAdd(DisplayAlarmArea selectedArea, DDUXAlarmElement alarm) {
            // Looked up before the loop below sets CtrId on every property, so it records whether
            // any property had a control id beforehand; the values are pushed to the renderer only
            // in that case.
            var prop = ((DDUXElement)alarm).Properties.Values.FirstOrDefault(x => x.CtrId != null);

            foreach (KeyValuePair<string, ElementPropertyBase> property in ((DDUXElement)alarm).Properties) {
                property.Value.CommunicationInstance = (IRendererCommunication)DisplayHost.Renderer;
                // The control id is the alarm's name with a "\0" terminator, as bytes; it ties
                // each property to its control on the renderer.
                property.Value.CtrId = alarm.Name.WithTerminator("\0").ToByteArray();
                property.Value.AssociatedElement = alarm;
            }

            ApiReturnType returnTyp = DisplayHost.Renderer.CreateAlarmControl(
                (byte)selectedArea.AreaIndex,
                ((ElementProperty<string>)((DDUXElement)alarm).Properties["TemplateOfCtrl"]).Value,
                alarm.Name);

            // Renderer failures are logged and the method carries on, so the grid row is still
            // added.
            if (!returnTyp.IsSuccess) {
                RcLogger.Error(this, $"Unable to create the Alarm element \"{alarm.Name}\" on the SBRenderer instance: {returnTyp.Message}");
            }

            returnTyp = DisplayHost.Renderer.ShowAlarm(alarm.Name);
            if (!returnTyp.IsSuccess) {
                RcLogger.Error(this, $"Unable to show the Alarm element \"{alarm.Name}\" on the SBRenderer instance: {returnTyp.Message}");
            }

            if (prop != null) {
                foreach (IElementPropertyValidation valueProp in ((DDUXElement)alarm).Properties.Values) {
                    valueProp.SendDataWithoutValueValidation();
                }
            }

            dgvAlarms.SelectionChanged -= DgvAlarmsSelectionChanged;
            dgvAlarms.SuspendLayout();
            dgvAlarms.ClearSelection();

            DataGridViewRow row = dgvAlarms.Rows[dgvAlarms.Rows.Add()];
            row.Tag = alarm;

            int i = 1;
            row.Cells[i++].Value = ((ChannelType)((DDUXElement)alarm).Properties["AlarmInput"].GetValue).Name;
            row.Cells[i++].Value = ((DDUXElement)alarm).Properties["text"].GetValue;


            // The row is first added at the end and then moved to the element's sibling index.
            // Example: with rows 0, 1, 2 and a new alarm at index 1, it becomes the fourth row,
            // moves to position 1, and the old rows 1 and 2 are renumbered 2 and 3.
            dgvAlarms.Rows.Remove(row);
            dgvAlarms.Rows.Insert(alarm.getParentIndex<DDUXAlarmElement>(), row);

            for (int rowIdx = 0; rowIdx < dgvAlarms.RowCount; rowIdx++) {
                dgvAlarms.Rows[rowIdx].Cells[0].Value = rowIdx;
            }

            dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;
            dgvAlarms.ResumeLayout();

            // Selecting the new alarm drives ElementSelect, which highlights its row and leaves
            // only this alarm visible in the preview.
            BoxElement.selectedBoxElement(this, alarm);
        }

        void AlarmUpdate(DDUXAlarmElement alarm = null) {
            // Rewrites the channel and text columns of every row. All serves as a loop here: its
            // lambda always returns true, so no row is skipped. The casts expect each row's Tag to
            // be an alarm and AlarmInput to hold a ChannelType.
            var _ = dgvAlarms.Rows.Cast<DataGridViewRow>().All(row => {
                DDUXAlarmElement alarmElement = (DDUXAlarmElement)row.Tag;

                int i = 1;
                row.Cells[i++].Value = ((ChannelType)((DDUXElement)alarmElement).Properties["AlarmInput"].GetValue).Name;
                row.Cells[i++].Value = ((DDUXElement)alarmElement).Properties["text"].GetValue;

                return true;
            });
        }

        /// <summary>
        /// Moves the row to newIndex and renumbers the Priority column. Example: in four rows,
        /// moving index 2 to 1 swaps the texts in positions 1 and 2, and the numbers stay 0 to 3.
        /// The finally block restores the layout, the buttons and the handler even if Insert
        /// throws.
        /// </summary>
        void AlarmMove(DDUXAlarmElement alarm, int newIndex) {
            DataGridViewRow row = GetRow(alarm);
            if (row == null) {
                return;
            }

            try {
                dgvAlarms.SelectionChanged -= DgvAlarmsSelectionChanged;

                dgvAlarms.SuspendLayout();
                dgvAlarms.ClearSelection();

                dgvAlarms.Rows.Remove(row);
                dgvAlarms.Rows.Insert(newIndex, row);
                row.Selected = true;

                for (int i = 0; i < dgvAlarms.RowCount; i++) {
                    dgvAlarms.Rows[i].Cells[0].Value = i;
                }
            }
            finally {
                dgvAlarms.ResumeLayout();
                UpdateButtonStates();

                dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;
            }
        }

        /// <summary>
        /// The control is hidden and deleted on the renderer first, with failures logged. Then the
        /// row is removed and the rest renumbered. Selection moves to the row above the removed
        /// one: removing index 2 selects row 1, and removing index 0 gives Max(0,-1)=0, the new
        /// first row. With an empty grid, the area itself is selected.
        /// </summary>
        void AlarmRemove(DDUXAlarmElement alarm) {
            DisplayHost.Renderer.HideAlarm(alarm.Name);

            ApiReturnType returnTyp = DisplayHost.Renderer.DeleteControl(alarm.Name);
            if (!returnTyp.IsSuccess) {
                RcLogger.Error(this, $"Unable to delete the Alarm element \"{alarm.Name}\" on the SBRenderer isntance: {returnTyp.Message}");
            }

            DataGridViewRow row = GetRow(alarm);
            if (row != null) {
                int index = row.Index;
                dgvAlarms.SelectionChanged -= DgvAlarmsSelectionChanged;

                dgvAlarms.Rows.Remove(row);
                for (int i = 0; i < dgvAlarms.RowCount; i++) {
                    dgvAlarms.Rows[i].Cells[0].Value = i;
                }

                dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;

                if (dgvAlarms.Rows.Count > 0) {
                    BoxElement.selectedBoxElement(this, dgvAlarms.Rows[System.Math.Max(0, index - 1)].Tag as BoxElement);
                }
                else {
                    BoxElement.selectedBoxElement(this, SelectedArea);
                }
            }
        }

        /// <summary>
        /// Matches rows by reference on Tag and returns null when no row belongs to the element.
        /// </summary>
        DataGridViewRow GetRow(BoxElement alarm) => dgvAlarms.Rows.Cast<DataGridViewRow>().FirstOrDefault(x => x.Tag == alarm);

        /// <summary>
        /// Adds all rows in one call, then fills them; the Priority cell is the position, starting
        /// at 0. In the finally block the selection is cleared before the handler is reattached, so
        /// rebuilding never sends a selection to the tree.
        /// </summary>
        void RebuildGrid(DisplayAlarmArea area) {
            try {
                dgvAlarms.SelectionChanged -= DgvAlarmsSelectionChanged;

                dgvAlarms.SuspendLayout();
                dgvAlarms.Rows.Clear();

                List<DDUXAlarmElement> alarms = area.getDirectBoxElementList<DDUXAlarmElement>();
                if (alarms.Count > 0) {
                    var idx = 0;
                    dgvAlarms.Rows.Add(alarms.Count);

                    foreach (DDUXAlarmElement alarm in alarms) {
                        DataGridViewRow row = dgvAlarms.Rows[idx];

                        var i = 0;
                        row.Cells[i++].Value = idx++;
                        row.Cells[i++].Value = ((ChannelType)((DDUXElement)alarm).Properties["AlarmInput"].GetValue).Name;
                        row.Cells[i++].Value = ((DDUXElement)alarm).Properties["text"].GetValue;

                        row.Tag = alarm;
                    }
                }
            }
            finally {
                dgvAlarms.ResumeLayout();
                dgvAlarms.ClearSelection();
                dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;
            }
        }

        /// <summary>
        /// The app manager builds the element from the template alias and default settings and
        /// hands it back through settings.CurrentDisplayedElement. The new alarm enters the tree
        /// through an undoable CmdAddNode with index -1. This method touches neither the grid nor
        /// the renderer; those are handled in ElementUpdate's Created and Pasted cases.
        /// </summary>
        void AddAlarmElement(DisplayAlarmArea alarmArea, MxeElement template) {
            var settings = new DefaultSettingsEventArgs(template.MxeSize, template.MxaTemplate);
            DisplayHost.AppManager.CreateElementInstance(template.MxaAlias, settings);

            var ddux = new DDUXAlarmElement(settings.CurrentDisplayedElement, alarmArea);

            string description = string.Format(Resources.strAddedNewAlarm, "alarm", alarmArea.Name);
            CmdStack.add(new CmdAddNode(alarmArea, ddux, description, -1), true);

            BoxElement.mBox.selectedBoxElement(this, ddux);
        }

        /// <summary>
        /// Painting is switched off during the show/hide batch and switched on again in finally,
        /// then redrawn with Rectangle.Empty, so an exception cannot leave the renderer with
        /// painting turned off.
        /// </summary>
        void UpdateAlarmPreviewArea(DisplayAlarmArea area, DDUXAlarmElement alarm) {
            IRenderer renderer = DisplayHost.Renderer;
            try {
                renderer.PaintOff();

                foreach (BoxElement child in area.ChildElements) {
                    if (Equals(child, alarm)) {
                        renderer.ShowAlarm(child.Name);
                    }
                    else {
                        renderer.HideAlarm(child.Name);
                    }
                }
            }
            finally {
                renderer.PaintOn();
                renderer.Redraw(Rectangle.Empty);
            }
        }

        /// <summary>
        /// Move up is disabled on the first row and move down on the last. Example: with three rows
        /// and index 2 selected, up is enabled and down is disabled.
        /// </summary>
        void UpdateButtonStates() {
            var hasSelection = dgvAlarms.SelectedRows.Count == 1;
            btnDelete.Enabled = hasSelection;
            btnMoveUp.Enabled = hasSelection && dgvAlarms.SelectedRows[0].Index > 0;
            btnMoveDown.Enabled = hasSelection && dgvAlarms.SelectedRows[0].Index < dgvAlarms.RowCount - 1;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Picking a menu entry makes that template the button's default, then adds one alarm if an
        /// area is selected.
        /// </summary>
        void AlarmItemClick(object sender, System.EventArgs e) {
            if (sender is ToolStripMenuItem menu) {
                btnTemplate.Image = menu.Image;
                btnTemplate.Text = menu.Text;
                btnTemplate.Tag = menu.Tag;

                if (SelectedArea is DisplayAlarmArea alarmArea) {
                    AddAlarmElement(alarmArea, menu.Tag as MxeElement);
                }
            }
        }

        void BtnTemplateClick(object sender, System.EventArgs e) {
            if (SelectedArea is DisplayAlarmArea alarmArea && (sender as Control)?.Tag is MxeElement mxe) {
                AddAlarmElement(alarmArea, mxe);
            }
        }

        /// <summary>
        /// Any selection other than exactly one row selects the area instead of an alarm.
        /// </summary>
        void DgvAlarmsSelectionChanged(object sender, System.EventArgs e) {
            if (dgvAlarms.SelectedRows.Count != 1) {
                Page.selectedBoxElement(this, SelectedArea);
                return;
            }

            Page.selectedBoxElement(this, dgvAlarms.SelectedRows[0].Tag as BoxElement);
        }

        /// <summary>
        /// Down adds 1 to the index and up subtracts 1; the button states keep the result inside
        /// the grid. The grid is not changed here; the CmdIndexChanged command carries the change,
        /// and moving up is described as raising priority, with index 0 shown first.
        /// </summary>
        void BtnMoveClick(object sender, System.EventArgs e) {
            if (dgvAlarms.SelectedRows.Count != 1) {
                return;
            }

            var alarm = (DDUXAlarmElement)dgvAlarms.SelectedRows[0].Tag;
            int oldIndex = dgvAlarms.SelectedRows[0].Index;

            bool markerHandling = sender == btnMoveDown;
            int newIndex = oldIndex + (markerHandling ? 1 : -1);

            CmdStack.add(new CmdIndexChanged(alarm, oldIndex, newIndex, $"{(markerHandling ? "Decreeased" : "Increased")} priority of alarm element \"{alarm.Name}\"."), true);
        }

        /// <summary>
        /// Deletion goes through the alarm's own menu handler rather than the grid, so the grid row
        /// is removed later in AlarmRemove.
        /// </summary>
        void BtnDeleteClick(object sender, System.EventArgs e) {
            if (dgvAlarms.SelectedRows.Count == 1) {
                (dgvAlarms.SelectedRows[0].Tag as DDUXAlarmElement)?.menuHandlerDelete(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It disposes the previous preview image and crops the selected
        /// area's Bounds out of the last frame; with no frame or no area, the preview is left
        /// unchanged.
        /// </summary>
        void RefreshPreviewImage() {
            lock (Sync) {
                DisplayAlarmArea selectedArea = SelectedArea;
                if (BgBitmap != null && selectedArea != null) {
                    pbxPreview.Image?.Dispose();
                    pbxPreview.Image = BgBitmap.Clone(selectedArea.Bounds, BgBitmap.PixelFormat);
                }
            }
        }

        void Renderer_SbEngineDrawingFinishedEvent(object sender, SBEngineDrawingFinishedArgs e) {
            if (e.ScreenIdx != 0) {
                return;
            }

            // A copy of e.Result is stored before the visibility check, so the stored frame stays
            // current even while the sheet is hidden.
            lock (Sync) {
                BgBitmap?.Dispose();
                BgBitmap = new Bitmap(e.Result);
            }

            if (!Visible || !IsHandleCreated) {
                return;
            }

            BeginInvoke(new MethodInvoker(RefreshPreviewImage));
        }

        private void PreviewGroup_SizeChanged(object sender, System.EventArgs e) {
            // Centres the box horizontally and places it at one third of the height, but only when
            // the group is wider than the box. Example: a group 1325 wide and a box 1067 wide give
            // x = 129.
            if (previewGroup.Width > pbxPreview.Width) {
                pbxPreview.Location = new Point((previewGroup.Width - pbxPreview.Width) / 2, (previewGroup.Height - pbxPreview.Height) / 3);
            }
        }

        #endregion

        #region Command key processing support methods

        private bool ProcessCmdKeyOnElement(BoxElement selectedElement, Keys keyData) {
            if (selectedElement == null) {
                return false;
            }

            // Maps Delete and Ctrl+C/X/V to the element's menu handlers; other keys return false.
            switch (keyData) {
                case Keys.Delete:
                    selectedElement.menuHandlerDelete(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.C:
                    selectedElement.menuHandlerCopy(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.X:
                    selectedElement.menuHandlerCut(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.V:
                    selectedElement.menuHandlerPaste(this, System.EventArgs.Empty);
                    return true;
            }

            return false;
        }

        private bool ProcessCmdKeyOnPage(ref Message msg, Keys keyData) {
            switch (keyData) {
                case Keys.Delete:
                    Page.menuHandlerDelete(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.C:
                    Page.menuHandlerCopy(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.X:
                    Page.menuHandlerCut(this, System.EventArgs.Empty);
                    return true;
                case Keys.Control | Keys.V:
                    Page.menuHandlerPaste(this, System.EventArgs.Empty);
                    return true;
            }

            // Only keys that are not mapped here reach the base class.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region CreateAlarmElements() procedure

        private void CreateAlarmElements(DisplayPageBase page) {
            IRenderer renderer = DisplayHost.Renderer;

            // For each area and each of its alarms, a renderer control is created. On failure the
            // message is logged and the rest of that area's alarms are skipped, and the loop goes
            // on with the next area. Properties with a Lua getter send their raw value to the
            // renderer as a variable, using the getter's event format.
            foreach (var alarmArea in page.getDirectBoxElementList<DisplayAlarmArea>()) {
                foreach (var alarmElement in alarmArea.getDirectBoxElementList<DDUXAlarmElement>()) {
                    string controlName = alarmElement.Name;
                    ApiReturnType returnTyp = renderer.CreateAlarmControl((byte)alarmArea.AreaIndex, ((ElementProperty<string>)((DDUXElement)alarmElement).Properties["TemplateOfCtrl"]).Value, controlName);
                    if (!returnTyp.IsSuccess) {
                        RcLogger.Error(this, returnTyp.Message);
                        break;
                    }

                    foreach (ElementPropertyBase property in ((DDUXElement)alarmElement).Properties.Values) {
                        property.CommunicationInstance = (IRendererCommunication)DisplayHost.Renderer;
                        property.CtrId = controlName.WithTerminator("\0").ToByteArray();
                        property.AssociatedElement = alarmElement;

                        if (property.GetLuaFunc != null) {
                            renderer.SetVariable(property.PropertyName, property.ToRaw(), property.GetLuaFunc.MxaEventFormat, controlName);
                        }
                    }
                }
            }
        }
        #endregion

        #region Dispose Method

        protected override void Dispose(bool disposing) {
            // Unsubscribes first so no new frame arrives during teardown. The preview image and
            // the panel's background image are disposed here, and BgBitmap is disposed under Sync
            // last.
            DisplayHost.Renderer.SbEngineDrawingFinishedEvent -= Renderer_SbEngineDrawingFinishedEvent;

            pbxPreview.Image?.Dispose();
            pbxPreview.Image = null;

            mDDU10ImagePanel.BackgroundImage?.Dispose();
            mDDU10ImagePanel.BackgroundImage = null;

            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
            lock (Sync) {
                BgBitmap?.Dispose();
                BgBitmap = null;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private ContextMenuStrip cmsTemplates;
        private PictureBox pbxPreview;
        private Panel mAlarmAreaPanel;
        private ExDataGridView dgvAlarms;
        private Button btnMoveUp;
        private Button btnMoveDown;
        private Button btnDelete;
        private GroupBox previewGroup;
        private Panel mDDU10ImagePanel;
        private SplitButton btnTemplate;

        /// <summary>
        /// The layout has three columns (389 px for the device image, the grid filling the middle,
        /// 245 px for the buttons) and five rows, with the preview spanning the 222 px bottom row.
        /// Grid column 0 holds priority, 1 the channel and 2 the text, and the row-filling code
        /// relies on that order.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            mDDU10ImagePanel = new Panel();
            mAlarmAreaPanel = new Panel();
            btnMoveUp = new Button();
            btnMoveDown = new Button();
            dgvAlarms = new ExDataGridView();
            btnDelete = new Button();
            btnTemplate = new SplitButton();
            cmsTemplates = new ContextMenuStrip(components);
            previewGroup = new GroupBox();
            pbxPreview = new PictureBox();
            var tableMain = new TableLayoutPanel();

            DataGridViewTextBoxColumn clmPriority = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn clmChannel = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn clmText = new DataGridViewTextBoxColumn();
            Panel panel1 = new Panel();
            tableMain.SuspendLayout();
            mDDU10ImagePanel.SuspendLayout();
            ((ISupportInitialize)dgvAlarms).BeginInit();
            previewGroup.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)pbxPreview).BeginInit();
            SuspendLayout();
            // 
            // tableMain
            // 
            tableMain.AutoScroll = true;
            tableMain.AutoScrollMinSize = new Size(880, 400);
            tableMain.AutoSize = true;
            tableMain.ColumnCount = 3;
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 389F));
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 245F));
            tableMain.Controls.Add(mDDU10ImagePanel, 0, 0);
            tableMain.Controls.Add(btnMoveUp, 2, 1);
            tableMain.Controls.Add(btnMoveDown, 2, 2);
            tableMain.Controls.Add(dgvAlarms, 1, 0);
            tableMain.Controls.Add(btnDelete, 2, 3);
            tableMain.Controls.Add(btnTemplate, 2, 0);
            tableMain.Controls.Add(previewGroup, 0, 4);
            tableMain.Dock = DockStyle.Fill;
            tableMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tableMain.Location = new Point(13, 12);
            tableMain.Margin = new Padding(0);
            tableMain.Name = "tableMain";
            tableMain.RowCount = 5;
            tableMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 69F));
            tableMain.RowStyles.Add(new RowStyle());
            tableMain.RowStyles.Add(new RowStyle());
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 222F));
            tableMain.Size = new Size(1331, 475);
            tableMain.TabIndex = 0;
            // 
            // mDDU10ImagePanel
            // 
            mDDU10ImagePanel.Controls.Add(mAlarmAreaPanel);
            mDDU10ImagePanel.Dock = DockStyle.Top;
            mDDU10ImagePanel.Location = new Point(3, 3);
            mDDU10ImagePanel.Name = "mDDU10ImagePanel";
            mDDU10ImagePanel.Padding = new Padding(43, 34, 43, 25);
            tableMain.SetRowSpan(mDDU10ImagePanel, 4);
            mDDU10ImagePanel.Size = new Size(383, 229);
            mDDU10ImagePanel.TabIndex = 0;
            // 
            // mAlarmAreaPanel
            // 
            mAlarmAreaPanel.Location = new Point(43, 34);
            mAlarmAreaPanel.Name = "mAlarmAreaPanel";
            mAlarmAreaPanel.Size = new Size(304, 162);
            mAlarmAreaPanel.TabIndex = 0;
            // 
            // btnMoveUp
            // 
            btnMoveUp.Enabled = false;
            btnMoveUp.Location = new Point(1089, 94);
            btnMoveUp.Margin = new Padding(3, 25, 3, 2);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new Size(239, 44);
            btnMoveUp.TabIndex = 3;
            btnMoveUp.UseVisualStyleBackColor = true;
            btnMoveUp.Click += BtnMoveClick;
            // 
            // btnMoveDown
            // 
            btnMoveDown.Enabled = false;
            btnMoveDown.Location = new Point(1089, 142);
            btnMoveDown.Margin = new Padding(3, 2, 3, 2);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new Size(239, 44);
            btnMoveDown.TabIndex = 4;
            btnMoveDown.UseVisualStyleBackColor = true;
            btnMoveDown.Click += BtnMoveClick;
            // 
            // dgvAlarms
            // 
            dgvAlarms.AllowUserToAddRows = false;
            dgvAlarms.AllowUserToDeleteRows = false;
            dgvAlarms.AllowUserToResizeColumns = false;
            dgvAlarms.AllowUserToResizeRows = false;
            dgvAlarms.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAlarms.Columns.AddRange(new DataGridViewColumn[] { clmPriority, clmChannel, clmText });
            dgvAlarms.Dock = DockStyle.Fill;
            dgvAlarms.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgvAlarms.Location = new Point(392, 3);
            dgvAlarms.MultiSelect = false;
            dgvAlarms.Name = "dgvAlarms";
            dgvAlarms.ReadOnly = true;
            dgvAlarms.RowHeadersVisible = false;
            dgvAlarms.RowHeadersWidth = 51;
            dgvAlarms.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            tableMain.SetRowSpan(dgvAlarms, 4);
            dgvAlarms.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvAlarms.ShowCellErrors = false;
            dgvAlarms.ShowEditingIcon = false;
            dgvAlarms.ShowRowErrors = false;
            dgvAlarms.Size = new Size(691, 247);
            dgvAlarms.TabIndex = 0;
            dgvAlarms.SelectionChanged += DgvAlarmsSelectionChanged;
            // 
            // clmPriority
            // 
            clmPriority.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clmPriority.FillWeight = 10F;
            clmPriority.HeaderText = "Priority";
            clmPriority.MinimumWidth = 60;
            clmPriority.Name = "clmPriority";
            clmPriority.ReadOnly = true;
            clmPriority.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // clmChannel
            // 
            clmChannel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clmChannel.FillWeight = 30F;
            clmChannel.HeaderText = "Alarm channel";
            clmChannel.MinimumWidth = 100;
            clmChannel.Name = "clmChannel";
            clmChannel.ReadOnly = true;
            clmChannel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // clmText
            // 
            clmText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clmText.FillWeight = 60F;
            clmText.HeaderText = "Alarm text";
            clmText.MinimumWidth = 80;
            clmText.Name = "clmText";
            clmText.ReadOnly = true;
            clmText.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // btnDelete
            // 
            btnDelete.Enabled = false;
            btnDelete.Location = new Point(1089, 190);
            btnDelete.Margin = new Padding(3, 2, 3, 2);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(239, 44);
            btnDelete.TabIndex = 5;
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += BtnDeleteClick;
            // 
            // btnTemplate
            // 
            btnTemplate.AutoSize = true;
            btnTemplate.ContextMenuStrip = cmsTemplates;
            btnTemplate.ImageAlign = ContentAlignment.MiddleLeft;
            btnTemplate.Location = new Point(1089, 2);
            btnTemplate.Margin = new Padding(3, 2, 3, 2);
            btnTemplate.MinimumSize = new Size(240, 69);
            btnTemplate.Name = "btnTemplate";
            btnTemplate.Size = new Size(240, 69);
            btnTemplate.SplitMenuStrip = cmsTemplates;
            btnTemplate.TabIndex = 6;
            btnTemplate.TextAlign = ContentAlignment.MiddleRight;
            btnTemplate.UseVisualStyleBackColor = true;
            btnTemplate.Click += BtnTemplateClick;
            // 
            // cmsTemplates
            // 
            cmsTemplates.ImageScalingSize = new Size(48, 48);
            cmsTemplates.Name = "cmsTemplates";
            cmsTemplates.Size = new Size(61, 4);
            // 
            // previewGroup
            // 
            tableMain.SetColumnSpan(previewGroup, 3);
            previewGroup.Controls.Add(panel1);
            previewGroup.Dock = DockStyle.Fill;
            previewGroup.Location = new Point(3, 256);
            previewGroup.Name = "previewGroup";
            previewGroup.Size = new Size(1325, 216);
            previewGroup.TabIndex = 2;
            previewGroup.TabStop = false;
            previewGroup.Text = "Alarm Area Preview";
            previewGroup.SizeChanged += PreviewGroup_SizeChanged;
            // 
            // panel1
            // 
            panel1.Controls.Add(pbxPreview);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(3, 18);
            panel1.Name = "panel1";
            panel1.Size = new Size(1319, 195);
            panel1.TabIndex = 1;
            // 
            // pbxPreview
            // 
            pbxPreview.Location = new Point(547, 22);
            pbxPreview.Name = "pbxPreview";
            pbxPreview.Size = new Size(1067, 148);
            pbxPreview.TabIndex = 0;
            pbxPreview.TabStop = false;
            // 
            // DisplayDDU10AlarmSheet
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            BackColor = SystemColors.Control;
            Controls.Add(tableMain);
            Name = "DisplayDDU10AlarmSheet";
            Padding = new Padding(13, 12, 13, 0);
            Size = new Size(1357, 487);
            tableMain.ResumeLayout(false);
            tableMain.PerformLayout();
            mDDU10ImagePanel.ResumeLayout(false);
            ((ISupportInitialize)dgvAlarms).EndInit();
            previewGroup.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)pbxPreview).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
