/*
 * Drives the measurement ribbon page. Show opens one document per visible measurement folder and
 * then a sheet, and Handle runs on each selection change to set which ribbon items are enabled,
 * visible, checked or labelled. It works from the settings, the active sheet, the selected
 * measurement elements and the device the vehicle's MeasurementFolderContainer reports as active.
 * Two menus are rebuilt at run time, the move-to-list menu and the device switch menu, and each
 * item's Tag holds its target object. Their click handlers push undoable commands onto CmdStack.
 * Before a menu is rebuilt, and again in Hide, each old item has its click handler detached and
 * its Tag cleared so the discarded items keep no references to model objects. Hide stores the dock
 * layout in the settings, and the next Show restores it when it is asked to deserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Common.GuiHelper;
using Common.Logging;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Interfaces;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.MultipleElementAlign;
using RaceCon.GuiLayer.MultipleElementSizeAdjust;
using RaceCon.GuiLayer.MultipleElementSpaceEdit;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.GuiLayer.Wizards;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Vehicles;
using Resources;

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    ///     Measurement menu
    /// </summary>
    internal sealed class MeasurementRibbonHandler : RibbonHandler
    {
        /// <summary>
        /// The box element kinds GetSupportedDevices reports for this page. It is static, so every
        /// handler instance and every call returns this same list instance.
        /// </summary>
        private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>
        {
            BoxElements.CalibrationDescriptionFile,
            BoxElements.CalibrationDescriptionFileForPlus,
            BoxElements.CalibrationDescriptionFileOEMRAMver,
            BoxElements.KLineECU,
            BoxElements.KLineECUForPlus,
            BoxElements.OPM128,
            BoxElements.PWMECU,
            BoxElements.PWMECUForPlus,
            BoxElements.CalibrationConnectedJumpstarts,
            BoxElements.CalibrationBackUpFile,
            BoxElements.CalibrationBackUpFileForPlus,
            BoxElements.HiveMind,
            BoxElements.KoPeDeMeasurementFile,
            BoxElements.MeasurementPBX90Small,
            BoxElements.NeedleSensorECU,
            BoxElements.GenericCanDevice,
            BoxElements.MeasurementBackUp,
            BoxElements.CalibrationMultibyteProtocolECU,
            BoxElements.CalibrationUdsECU,
            BoxElements.MeasurementLogger,
            BoxElements.CalibrationXcpECU
        };

        /// <summary>
        ///     <see cref="MeasurementContainerListElement" /> menu item needs a different event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveToMeasurementListClick(object sender, ItemClickEventArgs e)
        {
            // RefreshMoveTo puts the target list in each item's Tag. The as-cast yields null for
            // any other Tag, including one already cleared to null, and then the click does
            // nothing.
            MeasurementContainerListElement dest = e.Item.Tag as MeasurementContainerListElement;
            if (dest != null)
            {
                // One CmdMoveNode per selected element, built in the order SelectedElements
                // enumerates its keys.
                List<CmdMoveNode> moveList = new List<CmdMoveNode>();
                foreach (BoxElement boxElement in SelectionController.SelectedElements.Keys)
                {
                    moveList.Add(new CmdMoveNode(dest, boxElement));
                }

                ICmd[] arrCmdMoveNode = moveList.ToArray();
                // All the moves are pushed as a single CmdActionList whose caption is formatted
                // from the destination title. A selection of several elements therefore goes onto
                // the command stack as one entry, not one per element.
                CmdStack.add(new CmdActionList(arrCmdMoveNode, string.Format(App.Properties.Resources.strMoveElements, dest.Title)), true);
            }
        }

        /// <summary>
        ///     Fills the dropdown menu which lists possible lists to move elements to
        /// </summary>
        /// <param name="selection"></param>
        private void RefreshMoveTo(BoxElement selection)
        {
            /* Remove menu entries */
            foreach (BarButtonItemLink itemLink in this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.ItemLinks)
            {
                // Detaching the handler before the links are cleared stops the discarded
                // BarButtonItems from calling back into this handler. Clearing Tag drops their
                // reference to the list element.
                itemLink.Item.ItemClick -= MoveToMeasurementListClick;
                itemLink.Item.Tag = null;
            }

            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.ItemLinks.Clear();

            /* Collect target list(s) */
            HashSet<BoxElement> targets = new HashSet<BoxElement>();
            // Gathers the lists that currently hold selected elements. Only elements whose parent
            // is a MeasurementContainerListElement and that lie under this.BoxElement count. Those
            // parent lists are later left out as destinations.
            foreach (BoxElement boxElement in SelectionController.SelectedElements.Keys)
            {
                // Check if childs are selected as well
                if ((boxElement.Parent is MeasurementContainerListElement) && boxElement.isChild(this.BoxElement))
                    targets.Add(boxElement.Parent);
            }

            /* Disable if nothing selected */
            if (targets.Count == 0)
            {
                // When no selected element sits inside a list, for example when only elements
                // placed directly on a page are selected, the whole move-to menu is disabled and
                // left with no items.
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.Enabled = false;
                return;
            }

            /* Collect possible target list(s) */
            List<MeasurementContainerListElement> lists = this.BoxElement?.getBoxElementList<MeasurementContainerListElement>();
            // getBoxElementList is reached through ?., so the list is null when BoxElement is
            // null. Using an empty list keeps the loop below safe in that case.
            if (lists is null)
                lists = new List<MeasurementContainerListElement>();

            foreach (MeasurementContainerListElement list in lists)
            {
                // Lists that already hold part of the selection are skipped. Example: the
                // selection spans lists A and B, and A, B and C exist under the box element; only
                // C is offered.
                if (targets.Contains(list))
                    continue;

                // Each entry is created on the main ribbon's manager with the list title as its
                // caption. Its Tag carries the list so that MoveToMeasurementListClick can read
                // the destination back.
                BarButtonItem itemList = new BarButtonItem(this.mainView.rbnMain.Manager, list.Title) { Tag = list };
                itemList.ItemClick += MoveToMeasurementListClick;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.ItemLinks.Add(itemList);
            }

            /* Disable if nothing can be moved */
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.Enabled = this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsMoveToMeasurementList.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Sets which "copy to new" element types are offered for the current selection. The eight
        /// display types are first reset to visible, and then the first element's type hides its
        /// own kind plus Value and Knob. The if-chain is tested from the top and the first matching
        /// type wins, so an element matching several of these types takes the earliest branch.
        /// </summary>
        private void RefreshCopyToNew(List<MeasurementElement> selection)
        {
            // The menu is usable only for exactly one element. A null selection gives null == 1,
            // which is false, so the menu is disabled.
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNew.Enabled = selection?.Count == 1;

            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewCircularGauge.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewHorizontalBargraph.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewTemperatureBargraph.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewVerticalBargraph.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewMeasurementLabel.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewNumericIndicator.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewOscilloscope.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewBitLeds.Visibility = BarItemVisibility.Always;

            MeasurementElement first = selection?.FirstOrDefault();
            // A knob element can only be copied to a Value element, so every other target, Knob
            // included, is hidden.
            if (first is MeasurementKnobElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewCircularGauge.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewHorizontalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewTemperatureBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewVerticalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewMeasurementLabel.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewNumericIndicator.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewOscilloscope.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewBitLeds.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Always;
            }
            else if (first is MeasurementNumericUpDownElement)
            {
                // A numeric up-down element is the reverse case: only the Knob target stays
                // visible.
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewCircularGauge.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewHorizontalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewTemperatureBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewVerticalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewMeasurementLabel.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewNumericIndicator.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewOscilloscope.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewBitLeds.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Always;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementGaugeElement)
            {
                // Example: for a circular gauge the CircularGauge, Value and Knob items are
                // hidden. The other seven display types stay visible from the reset above.
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewCircularGauge.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementHorizBargraphElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewHorizontalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementTempElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewTemperatureBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementVertBargraphElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewVerticalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementChannelElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewMeasurementLabel.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementNumericElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewNumericIndicator.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementBitElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewBitLeds.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementZGChartElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewOscilloscope.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNewKnob.Visibility = BarItemVisibility.Never;
            }
            else
            {
                // This branch handles unlisted element types and also an empty or null selection,
                // because first is then null and null matches no "is" test. The whole copy-to-new
                // menu is disabled.
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsCopyToNew.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors RefreshCopyToNew for "change to". It enables the menu for exactly one element,
        /// resets the eight display targets to visible, and hides the element's own type together
        /// with Value and Knob.
        /// </summary>
        private void RefreshChangeTo(List<MeasurementElement> selection)
        {
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeTo.Enabled = selection?.Count == 1;

            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToCircularGauge.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToHorizontalBargraph.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToTemperatureGauge.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToVerticalBargraph.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToMeasurementLabel.Visibility =
                BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToNumericIndicator.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToOscilloscope.Visibility = BarItemVisibility.Always;
            this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToBitLeds.Visibility = BarItemVisibility.Always;

            MeasurementElement first = selection?.FirstOrDefault();
            // Knob and numeric up-down elements cannot be changed to another type at all, so the
            // whole menu is disabled rather than some items being hidden.
            if (first is MeasurementKnobElement || first is MeasurementNumericUpDownElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeTo.Enabled = false;
            }
            else if (first is MeasurementGaugeElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToCircularGauge.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementHorizBargraphElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToHorizontalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementTempElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToTemperatureGauge.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementVertBargraphElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToVerticalBargraph.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementChannelElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToMeasurementLabel.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementNumericElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToNumericIndicator.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementBitElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToBitLeds.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else if (first is MeasurementZGChartElement)
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToOscilloscope.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToValue.Visibility = BarItemVisibility.Never;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeToKnob.Visibility = BarItemVisibility.Never;
            }
            else
            {
                // Unlisted types, and a null or empty selection (first is null), disable the
                // change-to menu.
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsChangeTo.Enabled = false;
            }
        }

        /// <summary>
        /// Sets the working page and reference page toggles, their status glyphs, the page copy
        /// buttons, the difference counter and the dataset and file items from the given device. A
        /// null device means no device is active.
        /// </summary>
        private void RefreshWpRp(Device ecu)
        {
            /* Disable WP/RP selection ribbons if no ECU */
            if (ecu is null)
            {
                // With no device, both page toggles are released and the page, dataset and diff
                // items are disabled. The method then returns before any device member is read.
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.Down = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.Down = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadLoadFromFile.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadSaveToFile.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP2RP.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP2WP.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataCreateDataset.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataOpenDataset.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataMergeCompare.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataDiffCount.Enabled = false;
                return;
            }

            /* Enable WP/RP selection ribbons */
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.Enabled = true;
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.Enabled = true;

            /* Set WP/RP selection status */
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.Down = ecu.ActivePage == DevicePage.WORKING_PAGE;
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.Down = ecu.ActivePage == DevicePage.REFERENCE_PAGE;

            /* Enable/Disable WP2RP/RP2WP and WP/RP image change according to communication state */
            if (ecu.ConnectionState >= ConnectionState.CONNECTED)
            {
                // The outer test depends on the enum order, since every state ordered at or after
                // CONNECTED enters this branch. Only exactly CONNECTED combines with the
                // page-differs flags. Example: connected with a differing working page disables
                // WP2RP and shows the red WP glyph. Any later state gives both green glyphs and
                // both copy buttons enabled.
                bool connected = ecu.ConnectionState == ConnectionState.CONNECTED;
                bool rpDiffers = ecu.IsPageDiffering(DevicePage.REFERENCE_PAGE);
                bool wpDiffers = ecu.IsPageDiffering(DevicePage.WORKING_PAGE);

                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP2RP.Enabled = !(connected && wpDiffers);
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP2WP.Enabled = !(connected && rpDiffers);
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.LargeGlyph = connected && wpDiffers ? App.Properties.Resources.rcfl_wp_red_32px : App.Properties.Resources.rcfl_wp_green_32px;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.LargeGlyph = connected && rpDiffers ? App.Properties.Resources.rcfl_rp_red_32px : App.Properties.Resources.rcfl_rp_green_32px;
            }
            else
            {
                // Below CONNECTED, both pages show the "off" glyph and both copy directions stay
                // available.
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP.LargeGlyph = App.Properties.Resources.rcfl_wp_off_32px;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP.LargeGlyph = App.Properties.Resources.rcfl_rp_off_32px;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataWP2RP.Enabled = true;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDataRP2WP.Enabled = true;
            }

            /* Count diffs, disable if not relevant */
            int countDiffs = (ecu as IDeviceSyncSupport)?.getWPRPDiffCount() ?? 0;
            // The A2L check reads GetA2LModule().ModPar.Ecu and needs an A2L module to be
            // returned. countDiffs above falls back to 0 for devices that do not implement
            // IDeviceSyncSupport.
            bool hasA2LWithECU = ecu.GetA2LModule().ModPar.Ecu != null;
            // Either a master license or the dataset comparer feature is enough to allow the diff
            // counter and merge/compare.
            bool hasCurrentLicense = LicenseVerifier.LicenseProperties.IsMasterLicense || LicenseVerifier.LicenseProperties.UseDatasetComparer;
            // The counter is enabled only with both an A2L ECU entry and a license. Its caption is
            // still updated with the count when it is disabled, so it shows 0 for devices without
            // sync support.
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDiffCount.Enabled = hasA2LWithECU && hasCurrentLicense;
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDiffCount.Caption = string.Format(App.Properties.Resources.strDiffCountFormat, countDiffs);

            /* Enable dataset import/export where available */
            if (ecu is IDeviceDataExchangeSupport)
            {
                // Parameter file import and export depend only on the device's data exchange
                // support. Loading and saving the page from a file additionally need the A2L ECU
                // entry.
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadImportParameterFile.Enabled = true;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadExportParameterFile.Enabled = true;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadLoadFromFile.Enabled = hasA2LWithECU;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadSaveToFile.Enabled = hasA2LWithECU;
            }
            else
            {
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadImportParameterFile.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadExportParameterFile.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadLoadFromFile.Enabled = false;
                this.mainView.rbnMainPageCalibrationMeasurementGroupDateWPSaveLoadSaveToFile.Enabled = false;
            }

            /* Enable/Disable dataset ribbons (also compare) according to A2L/license */
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataCreateDataset.Enabled = hasA2LWithECU;
            // Opening and creating datasets need the A2L ECU entry. Merge/compare also needs the
            // license checked above.
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataOpenDataset.Enabled = hasA2LWithECU;
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataMergeCompare.Enabled = hasA2LWithECU && hasCurrentLicense;
        }

        /// <summary>
        /// Sets the settings and arrangement items for the selected measurement elements, using the
        /// first element as representative. It then refreshes the move-to, copy-to-new and
        /// change-to menus.
        /// </summary>
        private void HandleMeasurementElementCategory(List<MeasurementElement> selection)
        {
            // Null and empty selections both give a null selectedElement, which takes the
            // all-disabled branch below.
            MeasurementElement selectedElement = selection != null && selection.Count > 0 ? selection[0] : null;
            if (selectedElement != null)
            {
                //---- check if element configuration is disabled
                MeasurementElement el = selectedElement;
                // Only the first element's protection is tested. When it is protected, the wizard,
                // default size and every arrangement group are disabled whatever else is selected.
                if (!el.IsProtected(false))
                { //enabled
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsWizard.Enabled = el.SupportsConfigurationWizard;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsDefaultSize.Enabled = true;
                    // Alignment, sizing and spacing act between elements, so they need at least
                    // two selected.
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementAlignment.Enabled = selection.Count > 1;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSizing.Enabled = selection.Count > 1;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSpacing.Enabled = selection.Count > 1;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangement.Enabled = selection.Count >= 1;
                    // The index is compared against 0 and against the parent's ChildElements.Count
                    // - 1. Example with three children and a single selection: index 0 disables
                    // BringToFront and BringForward and enables SendBackward and SendToBack; index
                    // 2 gives the reverse.
                    int selectionLowestIndex = selectedElement.getParentIndex<MeasurementElement>();

                    // With two or more elements selected, BringToFront and SendToBack stay enabled
                    // whatever the position, while the one-step moves need exactly one element.
                    bool oneOrMoreElementsSelected = selection.Count >= 2 || selectionLowestIndex > 0;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangementBringToFront.Enabled = oneOrMoreElementsSelected;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangementBringForward.Enabled = selection.Count == 1 && selectionLowestIndex > 0;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangementSendBackward.Enabled =
                        selection.Count == 1 && selectionLowestIndex < selectedElement.Parent.ChildElements.Count - 1;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangementSendToBack.Enabled = selection.Count >= 2 || selectionLowestIndex < selectedElement.Parent.ChildElements.Count - 1;
                }
                else
                {
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsWizard.Enabled = false;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsDefaultSize.Enabled = false;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementAlignment.Enabled = false;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangement.Enabled = false;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSizing.Enabled = false;
                    this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSpacing.Enabled = false;
                }
            }
            else
            {
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsWizard.Enabled = false;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupSettingsDefaultSize.Enabled = false;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementAlignment.Enabled = false;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementArrangement.Enabled = false;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSizing.Enabled = false;
                this.mainView.rbnMainCategoryMeasurementElementFormatGroupArrangementSpacing.Enabled = false;
            }

            // These three run on every path, including a null selection, because each one handles
            // a null or empty argument itself.
            RefreshMoveTo(selectedElement);
            RefreshCopyToNew(selection);
            RefreshChangeTo(selection);
        }

        /// <inheritdoc />
        public override Device GetCurrentDevice()
        {
            // Every step after mBox uses ?., so a missing vehicle, folder container or active
            // device gives null. Callers treat null as "no device".
            return BoxElement.mBox?.getVehicle()?.getDirectBoxElement<MeasurementFolderContainer>()?.GetActiveMuVDevice();
        }

        /// <inheritdoc />
        public override void ResetLayout()
        {
            // Only the stored string is replaced. The dock manager picks it up on the next Show
            // that deserializes the layout.
            this.layout = RcSettings.Default.DockingCMDefaultLayout;
        }

        /// <inheritdoc />
        public override void Hide(DockManager manager)
        {
            // base.Hide runs first, and the layout string it leaves is then written to the
            // settings. This is the string Show restores later.
            base.Hide(manager);

            RcSettings.Default.DockingCMLayout = this.layout;

            // Clears the device cached by Handle and detaches the device menu handlers so the
            // hidden page holds no ECU references.
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.Tag = null; // Clear cached device
            foreach (BarCheckItemLink itemLink in this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.ItemLinks)
            {
                itemLink.Item.ItemClick -= SwitchEcuButtonClick;
                itemLink.Item.Tag = null;
            }
        }

        /// <inheritdoc />
        public override void Handle(BoxElementSet selection)
        {
            // Runs on every selection change. It sets page and category visibility, measuring
            // state, folder and sheet commands, the device menu, then the WP/RP items and the
            // element category items.
            base.Handle(selection);

            RibbonPage measurementsPage = this.mainView.rbnMainPageSystemCategorySystemPageTools;
            // The chained assignment hides three items at once: the windows page, the display
            // element format category and the page held in measurementsPage. The measurement
            // element category is shown instead.
            this.mainView.rbnMainPageSystemCategorySystemPageWindows.Visible = this.mainView.rbnMainCategoryDisplayElementFormat.Visible = measurementsPage.Visible = false;
            this.mainView.rbnMainCategoryMeasurementElementFormat.Visible = true;

            try
            {
                // The image swap is guarded so a failure while setting it is only logged and the
                // rest of the ribbon update still runs.
                this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringMeasuring.ImageOptions.LargeImage = RcSettings.Default.AutoStartMeasuring ? App.Properties.Resources.rcfl_calmeas_meas_measuring_32px : App.Properties.Resources.rcfl_calmeas_meas_measuring_stop_32px;
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, @"An error occurred while updating the measuring button image.", ex);
            }

            // Grid and measuring toggles mirror the settings. Recording can only be used while
            // auto-start measuring is on, and its toggle reflects the controller's live recording
            // state.
            this.mainView.rbnMainPageCalibrationMeasurementGroupSheetShowGrid.Down = RcSettings.Default.ShowGrid;
            this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringMeasuring.Down = RcSettings.Default.AutoStartMeasuring;
            this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringRecording.Enabled = RcSettings.Default.AutoStartMeasuring;
            this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringRecording.Down = MeasuringDeviceController.IsRecording;

            MeasurementFolderContainer mfc = BoxElement.mBox.getVehicle().getDirectBoxElement<MeasurementFolderContainer>();
            // Without an active sheet, the folder falls back to the container's first direct
            // MeasurementFolder and the page to that folder's first direct MeasurementPage.
            MeasurementFolder selectedFolder = ActiveSheet?.BoxElement?.getParent<MeasurementFolder>() ?? mfc.getDirectBoxElement<MeasurementFolder>();
            BoxElement selectedPage = ActiveSheet?.BoxElement ?? selectedFolder.getDirectBoxElement<MeasurementPage>();

            // Folder and sheet commands are enabled only for a NORREFENMeasurementSheet. Any other
            // sheet, or no sheet, disables all of them.
            switch (ActiveSheet)
            {
                case NORREFENMeasurementSheet activeSheet:
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderRename.Enabled = !selectedFolder.IsProtected();
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderDelete.Enabled = selectedFolder.canDelete();
                    // Adding a sheet needs an unprotected folder and the license feature for
                    // adding measurement folders.
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetAdd.Enabled = !selectedFolder.IsProtected() && LicenseVerifier.LicenseProperties.AddMeasurementFolders;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetRename.Enabled = !selectedPage.IsProtected();
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetDelete.Enabled = selectedPage.canDelete();

                    bool rateAltChoices = false;
                    // Per the existing remark, numeric measurements are not returned here, so they
                    // never affect the rates item.
                    IChannelMeasurement[] measurements = activeSheet.getConfiguredMeasurements<IChannelMeasurement>(); //excludes numerics
                    if (measurements != null)
                    {
                        // Each distinct measuring device is checked once. The loop stops at the
                        // first device offering more than one short rate. Example: with device A
                        // offering one rate and device B two, the rates item is enabled after B.
                        IEnumerable<IDevice> devices = measurements.Select(x => (IDevice)x.GetMeasuringDevice()).Distinct();
                        foreach (IDevice device in devices)
                        {
                            string[] rates = device?.GetDeviceConfiguration()?.GetMeasurementShortRates();
                            if (rates != null && rates.Length > 1)
                            {
                                rateAltChoices = true;
                                break;
                            }
                        }
                    }

                    // A null measurement array makes the comparison false, so rates stay disabled.
                    // Rates are offered only when a channel is configured and some device has a
                    // choice of rate.
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringRates.Enabled = measurements?.Count() > 0 && rateAltChoices;
                    break;

                default:
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderAdd.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderRename.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderDelete.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetAdd.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetRename.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringSheetDelete.Enabled = false;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringRates.Enabled = false;
                    break;
            }

            // This runs after the switch and overrides the false the default branch set. Adding a
            // folder depends only on the container's protection and the license, not on the active
            // sheet.
            this.mainView.rbnMainPageCalibrationMeasurementGroupMeasuringFolderAdd.Enabled = !mfc.IsProtected() && LicenseVerifier.LicenseProperties.AddMeasurementFolders;

            Device currentDevice = this.GetCurrentDevice();
            // The device is cached in the dropdown's Tag and cleared again in Hide.
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.Tag = currentDevice; // Cache currently active device
            // Without a device, the dropdown shows the "no ECU" glyph and the "none" caption.
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.LargeGlyph = currentDevice?.getImageRibbonLarge() ?? App.Properties.Resources.rcfl_noecu_32px;
            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.Caption = currentDevice?.Name ?? App.Properties.Resources.strNone;
            // The menu is rebuilt first so its check marks follow the device just read. The WP/RP,
            // device context and element category updates then use the same device and selection.
            RebuildDeviceSwitchMenu(currentDevice);

            RefreshWpRp(currentDevice);
            HandleDeviceContext(currentDevice, this.BoxElement?.getVehicle());
            // A null ActiveSheet passes null here, which disables the element settings and
            // arrangement items.
            HandleMeasurementElementCategory(ActiveSheet?.GetSelection().getElements<MeasurementElement>());
        }

        /// <summary>
        /// Rebuilds the device dropdown with one check item per visible ECU of the vehicle and
        /// checks the item equal to the given device.
        /// </summary>
        private void RebuildDeviceSwitchMenu(Device ecu)
        {
            foreach (BarCheckItemLink itemLink in this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.ItemLinks)
            {
                // Each old item is detached and its Tag cleared before the links are dropped, so
                // discarded items no longer route clicks here or hold an ECU.
                itemLink.Item.ItemClick -= SwitchEcuButtonClick; // Remove event handler
                itemLink.Item.Tag = null; // Clear references
            }

            this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.ItemLinks.Clear();
            foreach (Ecu item in BoxElement.mBox.getVehicle()?.getDirectBoxElementList<Ecu>())
            {
                // Platform devices are left out of the menu, except those that are also
                // DevicePBX90OEM.
                if (!(item is Platform) || item is DevicePBX90OEM)
                {
                    if (!item.isObjectVisible(checkParents: true))
                        continue; // skip devices set to be not visible

                    // The ECU is stored in the item's Tag, which SwitchEcuButtonClick reads back.
                    // Equals also covers a null device, in which case no item is checked.
                    BarCheckItem itemEcu = new BarCheckItem(this.mainView.rbnMain.Manager, false)
                    {
                        Caption = item.Name,
                        Tag = item,
                        Checked = Equals(item, ecu)
                    };

                    itemEcu.ItemClick += SwitchEcuButtonClick;
                    this.mainView.rbnMainPageCalibrationMeasurementGroupDataDevice.AddItem(itemEcu);
                }
            }
        }

        /// <inheritdoc />
        public override void Show(BoxElement selected, bool deserializeLayout = true)
        {
            // Every open document is closed before the measurement folders are opened.
            Extensions.CloseDocuments(this.mainView.DocumentsContainer);

            if (deserializeLayout)
            {
                // Callers can pass false to keep the current dock arrangement instead of the
                // stored layout string.
                this.mainView.DockManager.DeserializeFromString(this.layout);
            }

            // With no container, or an invisible one, nothing is opened. The documents closed
            // above stay closed.
            MeasurementFolderContainer folderContainer = BoxElement.mBox.getDirectBoxElement<Vehicle>()?.getDirectBoxElement<MeasurementFolderContainer>();
            if (folderContainer is null || !folderContainer.isObjectVisible(checkParents: true))
                return;

            // Only folders that are visible, with all their parents visible, get documents. If
            // none are left, Show stops here.
            List<MeasurementFolder> container = folderContainer.getDirectBoxElementList<MeasurementFolder>().FindAll(x => x.isObjectVisible(checkParents: true));
            if (container.Count == 0)
                return;

            // Opens or reuses one MeasurementFolderView per visible folder, in container order.
            this.mainView.CreateOrOpenDocuments<MeasurementFolderView>(container.ToArray());

            if (selected != null)
            {
                //the ribbon can only be used if the element is in my measurementFolderContainer (also child elements of earlier selection)
                if (!Equals(selected?.getParent<MeasurementFolderContainer>(), folderContainer))
                {
                    selected = folderContainer.getBoxElement<MeasurementPage>();
                }
                switch (selected)
                {
                    // The selected object decides which sheet opens. A page opens itself, a folder
                    // opens its first visible page, and an element opens its parent page. Each
                    // case returns, skipping the fallbacks below.
                    case MeasurementPage selectedPage:
                        this.mainView.CreateOrOpenMeasurementSheet(selectedPage);
                        return;

                    case MeasurementFolder selectedFolder:
                        // If the folder has no visible page, nothing opens. The method still
                        // returns without trying the last sheet or the first page.
                        MeasurementPage page = selectedFolder.getDirectBoxElementList<MeasurementPage>().FirstOrDefault(x => x.isObjectVisible(checkParents: true));
                        if (page?.isObjectVisible(checkParents: true) == true)
                            this.mainView.CreateOrOpenMeasurementSheet(page);
                        return;

                    case MeasurementElement selectedElement:
                        this.mainView.CreateOrOpenMeasurementSheet(selected.getParent<MeasurementPage>());
                        return;
                }
            }

            // The activator is cleared before it runs, so it is used at most once. If something is
            // selected after it runs, the default page is not opened.
            if (this.lastSheetActivator != null)
            {
                Action delegt = this.lastSheetActivator;
                this.lastSheetActivator = null;
                delegt?.Invoke();

                if (SelectionController.SelectedElements?.Count > 0)
                    return;
            }

            //open 1st Page in tree order for default
            MeasurementFolder firstFolder = container.Count > 0 ? container[0] : null;
            // The default is the first visible page of the first visible folder. A folder with no
            // visible page leaves no sheet open.
            MeasurementPage firstPage = firstFolder?.getDirectBoxElementList<MeasurementPage>().FirstOrDefault(x => x.isObjectVisible(checkParents: true));
            if (firstPage != null)
                this.mainView.CreateOrOpenMeasurementSheet(firstPage);
        }

        /// <inheritdoc />
        public override IEnumerable<BoxElements> GetSupportedDevices()
        {
            // Returns the shared static list; see SupportedDevices.
            return SupportedDevices;
        }

        /// <summary>
        /// Called if a user has selected a device from the device menu
        /// </summary>
        private void SwitchEcuButtonClick(object sender, ItemClickEventArgs e)
        {
            // Clicking the device that is already active only rebuilds the menu, so each item's
            // Checked state again matches the current device.
            Device oldECU = this.GetCurrentDevice();
            if (Equals(e.Item.Tag, oldECU))
            {
                RebuildDeviceSwitchMenu(oldECU);
                return; // Still the same, no reason to react
            }

            // The command targets the folder container of the new ECU's vehicle. A Tag that is not
            // an Ecu, or an ECU without that container, changes nothing.
            if (e.Item.Tag is Ecu newECU)
            {
                MeasurementFolderContainer mfc = newECU?.getVehicle()?.getDirectBoxElement<MeasurementFolderContainer>();
                if (mfc != null)
                {
                    // ActiveMuVDevice is changed through CmdValueChanged with the old value and
                    // the new ECU's Id, so the switch goes onto CmdStack as an undoable step with
                    // a caption naming the device.
                    CmdStack.add(new CmdValueChanged(mfc, "ActiveMuVDevice", mfc.ActiveMuVDevice, newECU.Id, string.Format(App.Properties.Resources.strActiveMuVDeviceChanged, newECU.Name)), true);
                }
            }
        }

        /// <inheritdoc />
        public override RibbonPageType Page => RibbonPageType.Measurement;
    }
}
