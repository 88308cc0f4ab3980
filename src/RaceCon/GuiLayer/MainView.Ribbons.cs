/*
 * Ribbon click and edit handlers for the main window. Each handler finds out which button fired by
 * comparing e.Item or sender with the form's ribbon item fields. It then forwards the request to
 * the active sheet, the current device from RibbonManager, the first selected element, or the
 * RcSettings flags. Display limit edits are pushed onto CmdStack as CmdValueChanged commands that
 * carry the old and new values. Layout edits on a measurement sheet run inside a
 * NorrefenCmdStackWrapper built over the designer's selected controls. Every handler returns
 * quietly when the sheet, selection or device is not of the type it needs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;
using GardeVik.Dialogs;
using RaceCon.DisplayRenderer.DecoTypes;
using static RaceCon.Common.ECCFile;
using RaceCon.Common;
using App.Properties;
using RaceCon.GuiLayer.Measurement;
using RaceCon.Model;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal sealed partial class MainView : ApplicationForm,
        IToolBoxObserver, IPropertyGrid, IExportAsSDF, IToolboxControlSwitch, IBoxElementObserver,
        TaskDialog.ITaskDialogOwner, INotificationHandler
    {
        #region Dockpanel helper

        /// <summary>
        /// Serves both limit editors, and sender decides which one applies. Only the first selected
        /// element is looked at. Nothing happens if that element is not an
        /// XmlDisplayChannelSourceElement or if the matching limit deco is null.
        /// </summary>
        private void btnDspFmtLimit_Changed(object sender, EventArgs e)
        {
            XmlDisplayChannelSourceElement el = SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if (el == null)
                return;

            bool isLowerLimit = sender == btnDspFmtLwrLimit;
            DecoULType v = isLowerLimit ? el.LowerLimitDeco : el.UpperLimitDeco;
            if (v == null)
                return;

            // Convert.ToSingle turns a null edit value into 0 and throws on text it cannot parse.
            float newLimit = Convert.ToSingle(((BarEditItem)sender).EditValue);
            // An unchanged value pushes no command. For example, typing 5 over a limit that is
            // already 5 returns here.
            if (v.Limit == newLimit)
                return;

            // The current deco is cloned rather than changed in place, so the command keeps
            // separate old (v) and new (nV) objects. The nameof string names the property that the
            // command sets.
            DecoULType nV =  (DecoULType)v.Clone();
            nV.Limit = newLimit;
            CmdValueChanged c = isLowerLimit ? new CmdValueChanged(el, nameof(el.LowerLimitDeco), v, nV) : new CmdValueChanged(el, nameof(el.UpperLimitDeco), v, nV);
            CmdStack.add(c, true);
        }

        private void btnCMAlign_Click(object sender, ItemClickEventArgs e)
        {
            if (!(DocumentsContainer.GetActiveSheet() is NORREFENMeasurementSheet pg))
                return;

            // The wrapper is built from the selected controls and the button caption before the
            // designer call and disposed after it, so the whole alignment happens inside its
            // scope.
            using (new NorrefenCmdStackWrapper(pg.Designer.SelectedControls, e.Item.Caption))
            {
                // If no button matches, the wrapper is still created and disposed, but no designer
                // call is made.
                if (e.Item == btnCMAlignLeft)
                    pg.Designer.AlignLeft();
                else if (e.Item == btnCMAlignRight)
                    pg.Designer.AlignRight();
                else if (e.Item == btnCMAlignTop)
                    pg.Designer.AlignTop();
                else if (e.Item == btnCMAlignBottom)
                    pg.Designer.AlignBottom();
                else if (e.Item == btnCMAlignHorzCenter)
                    pg.Designer.AlignCenter();
                else if (e.Item == btnCMAlignVertCenter)
                    pg.Designer.AlignMiddle();
            }
        }

        /// <summary>
        /// Works like the align handler: the size operation runs on the designer inside a
        /// NorrefenCmdStackWrapper.
        /// </summary>
        private void btnCMSize_Click(object sender, ItemClickEventArgs e)
        {
            if (!(DocumentsContainer.GetActiveSheet() is NORREFENMeasurementSheet pg))
                return;

            using (new NorrefenCmdStackWrapper(pg.Designer.SelectedControls, e.Item.Caption))
            {
                if (e.Item == btnCMSizeSameHeight)
                    pg.Designer.SizeToControlHeight();
                else if (e.Item == btnCMSizeSameWidth)
                    pg.Designer.SizeToControlWidth();
                else if (e.Item == btnCMSizeSameSize)
                    pg.Designer.SizeToControl();
            }
        }

        /// <summary>
        /// Each horizontal and vertical spacing button maps to one designer call, and all of them
        /// run inside the same wrapper scope.
        /// </summary>
        private void btnCMSpace_Click(object sender, ItemClickEventArgs e)
        {
            if (!(DocumentsContainer.GetActiveSheet() is NORREFENMeasurementSheet pg))
                return;

            using (new NorrefenCmdStackWrapper(pg.Designer.SelectedControls, e.Item.Caption))
            {
                if (e.Item == btnCMSpaceHEqual)
                    pg.Designer.MakeHorizontalSpacingEqual();
                else if (e.Item == btnCMSpaceHInc)
                    pg.Designer.IncreaseHorizontalSpacing();
                else if (e.Item == btnCMSpaceHDec)
                    pg.Designer.DecreaseHorizontalSpacing();
                else if (e.Item == btnCMSpaceHNoGap)
                    pg.Designer.RemoveHorizontalSpacing();
                else if (e.Item == btnCMSpaceVEqual)
                    pg.Designer.MakeVerticalSpacingEqual();
                else if (e.Item == btnCMSpaceVInc)
                    pg.Designer.IncreaseVerticalSpacing();
                else if (e.Item == btnCMSpaceVDec)
                    pg.Designer.DecreaseVerticalSpacing();
                else if (e.Item == btnCMSpaceVNoGap)
                    pg.Designer.RemoveVerticalSpacing();
            }
        }

        private void btnCMArrangement_Click(object sender, ItemClickEventArgs e)
        {
            if (!(DocumentsContainer.GetActiveSheet() is NORREFENMeasurementSheet pg))
                return;
            var controls = pg.Designer.SelectedControls;
            // bto is true for both Bring to Front and Bring Forward. So Send Backward gives bto
            // false, and the controls go fully to the back with the send-to-back caption.
            var bto = e.Item == btnCMBringToFront || e.Item == btnCMBringForward;
            var st = e.Item == btnCMBringForward || e.Item == btnCMSendBackward;
            // The sheet moves the controls all the way; it has no single-step move (st).
            pg.SendControlsToBackOrFront(controls, null, pg.BoxElement, bto,
                bto ? Resources.strMeasurementElementBringToFront : Resources.strMeasurementElementSendToBack);
        }

        /// <summary>
        /// Creates new elements of the Type stored in the clicked item's Tag on the selected
        /// element's parent page. They are fed by the Channel and Characteristic elements linked
        /// from the selected measurement element and its enumerated elements, sized to the
        /// designer, and placed at the default point (0,0).
        /// </summary>
        private void btnCMCopyTo_Click(object sender, ItemClickEventArgs e)
        {
            if (!(DocumentsContainer.GetActiveSheet() is NORREFENMeasurementSheet sheet))
                return;

            if (!(SelectionController.SelectedElements.getFirstKey() is MeasurementElement mel))
                return;

            if (!(e.Item.Tag is Type target))
                return;

            // Links are gathered from every enumerated element and then filtered down to Channel
            // or Characteristic.
            var sigs = BoxElement.enumerate(mel).SelectMany(x=>x.getLinkedElements<BoxElement>()).Where(x=> x is Channel || x is Characteristic).ToList();
            mel.getParent<MeasurementPage>().createElements(sheet.Designer.Size, new BoxElementSet(sigs), new System.Drawing.Point(), target);
        }

        /// <summary>
        /// The clicked item's Tag carries the target Type, and the parent page swaps the selected
        /// measurement element to that type.
        /// </summary>
        private void btnCMChgTo_Click(object sender, ItemClickEventArgs e)
        {
            if (!(SelectionController.SelectedElements.getFirstKey() is MeasurementElement meas))
                return;

            if (!(e.Item.Tag is Type type))
                return;

            meas.getParent<MeasurementPage>().ChangeType(meas, type);
        }

        private void btnLog_Click(object sender, ItemClickEventArgs e)
        {
            // Add Recording is handled by the current device's direct GroupLogger when one exists,
            // so it works without a logging sheet. If there is no such logger, it falls through to
            // the sheet check below.
            if (e.Item == btnLogRecAdd)
            {
                var d = RibbonManager.GetCurrentDevice();
                var gl = d?.getDirectBoxElement<GroupLogger>();
                if (gl != null)
                {
                    gl.onAddRecording(sender, EventArgs.Empty);
                    return;
                }
            }

            // Every other logging button needs an active LoggingSheet and forwards to that sheet's
            // own menu handlers.
            if (!(DocumentsContainer.GetActiveSheet() is LoggingSheet sheet))
                return;

            if (e.Item == btnLogRecRename)
                sheet.tmiRenameRecording_Click(sender, e);
            else if (e.Item == btnLogRecDelete)
                sheet.tmiDeleteRecording_Click(sender, e);
            else if (e.Item == btnLogGroupAdd)
                sheet.tmiAddGroup_Click(sender, e);
            else if (e.Item == btnLogGroupRename)
                sheet.tmiRenameGroup_Click(sender, e);
            else if (e.Item == btnLogGroupDelete)
                sheet.tmiDeleteGroup_Click(sender, e);
            else if (e.Item == btnLogChnAdd)
                sheet.tsbAddChannel_Click(sender, e);
            else if (e.Item == btnLogChnEdit)
                sheet.tsbEditChannel_Click(sender, e);
            else if (e.Item == btnLogChnDelete)
                sheet.tsbDeleteChannel_Click(sender, e);
        }

        private void btnCMData_Click(object sender, ItemClickEventArgs e)
        {
            // All data buttons act on the current device, and only when it is an Ecu. The Diff
            // Count and Merge/Compare buttons both call onMergeCompareWPRP.
            if (!(RibbonManager.GetCurrentDevice() is Ecu e5))
                return;

            if (e.Item == btnCMDataWP2RP)
                e5.OnCopyWP2RP(sender, e);
            else if (e.Item == btnCMDataDiffCount)
                e5.onMergeCompareWPRP(sender, e);
            else if (e.Item == btnCMDataRP2WP)
                e5.OnCopyRP2WP(sender, e);
            else if (e.Item == btnCMDataRP)
                e5.SwitchToRefPage();
            else if (e.Item == btnCMDataWP)
            {
                // A null result counts as success. On failure, the toggle buttons are set back to
                // the reference page state and the error text is shown.
                var res = e5.SwitchToWorkPage();
                if (res != null && !res.IsSuccess)
                {
                    btnCMDataWP.Down = false;
                    btnCMDataRP.Down = true;
                    TaskDialog.MessageBox(res.ForceError(), String.Empty, TaskDialogButtons.ButtonOk,
                        SysIcons.Information);
                }
            }
            else if (e.Item == btnCMDataCreateDataset)
                e5.onCreateDataset(sender, e);
            else if (e.Item == btnCMDataOpenDataset)
                e5.onSelectAndActivateDataset(sender, e);
            else if (e.Item == btnCMDataMergeCompare)
                e5.onMergeCompareWPRP(sender, e);
        }

        private void btnCMSaveLoad_Click(object sender, ItemClickEventArgs e)
        {
            if (!(RibbonManager.GetCurrentDevice() is Ecu e5))
                return;

            // Load From File calls onWriteDataToECU and Save To File calls onReadDataFromECU. Each
            // call runs inside an ItemDisabler scope for the clicked item.
            if (e.Item == btnCMLoadFromFile)
            {
                using (var d = new RibbonManager.ItemDisabler(e.Item))
                    e5.onWriteDataToECU(sender, e);
            }
            else if (e.Item == btnCMSaveToFile)
            {
                using (var d = new RibbonManager.ItemDisabler(e.Item))
                    e5.onReadDataFromECU(sender, e);
            }
            else if (e.Item == btnCMImportFile)
                e5.onParameterImport(sender, e);
            else if (e.Item == btnCMExportFile)
            {
                // Export needs the active sheet to be a BaseSheet whose BoxElement is a
                // MeasurementPage. Otherwise nothing is exported.
                if (!((DocumentsContainer.GetActiveSheet() as BaseSheet)?.BoxElement is MeasurementPage sheet))
                    return;
                e5.OnParameterExport(sheet);
            }
        }

        private void rbnWindow_Click(object sender, ItemClickEventArgs e)
        {
            // The click has already toggled Down, so v is the new requested state: true shows the
            // panel and false closes it.
            var btn = (BarCheckItem)e.Item;
            var v = btn.Down;
            DockPanel dp;
            // Any item not matched below falls through to the info log panel.
            if (e.Item == btnProjectTree)
                dp = dpProject;
            else if (e.Item == btnDataView)
                dp = dpData;
            else if (e.Item == btnToolbox)
                dp = dpToolbox;
            else if (e.Item == btnProperties)
                dp = dpProperties;
            else if (e.Item == btnCanLog)
                dp = dpCANLog;
            else if (e.Item == btnXCPLog)
                dp = dpXCPLog;
            else if (e.Item == btnSysLog)
                dp = dpSYSLog;
            else
                dp = dpInfoLog;
            // Layout is suspended around the show or close, and resumed once the toolbox
            // visibility has been recorded.
            rbnMain.SuspendLayout();
            if (v)
                dp.Show();
            else
                dp.Close();
            // The toolbox panel's visibility is stored under the Project ribbon page type.
            if (e.Item == btnToolbox)
                dpToolboxVisibility[RibbonPageType.Project] = dp.Visibility;
            rbnMain.ResumeLayout();
        }

        private void btnDspPageShow_Click(object sender, ItemClickEventArgs e)
        {
            // Each button flips one setting. Only the grid toggle also invalidates the active
            // sheet so that it redraws, and it does nothing extra when no sheet is open.
            if (e.Item == btnDspPageShowAlarms)
                RcSettings.Default.ShowLimits = !RcSettings.Default.ShowLimits;
            else if (e.Item == btnDspPageShowIds)
                RcSettings.Default.ShowElementIDs = !RcSettings.Default.ShowElementIDs;
            else if (e.Item == btnDspPageShowGrid)
            {
                RcSettings.Default.DisplayShowGrid = !RcSettings.Default.DisplayShowGrid;
                DocumentsContainer.GetActiveSheet()?.Invalidate();
            }
            else if (e.Item == btnDspPageSnapToGrid)
                RcSettings.Default.Snap2Grid = !RcSettings.Default.Snap2Grid;
            else if (e.Item == btnDspPageShowAll)
                RcSettings.Default.ShowAllPageElements = !RcSettings.Default.ShowAllPageElements;
        }

        #endregion
    }
}
