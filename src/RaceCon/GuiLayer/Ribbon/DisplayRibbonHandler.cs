/*
 * Drives the ribbon while the display editor is active. Show opens a display document for every
 * platform whose display group is visible, then opens the sheet for the chosen element. Handle
 * runs on each selection change: it sets which ribbon pages and groups are visible, then
 * HandleDisplayElementCategory refreshes the format, change-to, copy/move, data and limit controls
 * from the single selected display element. Hide stores the docking layout and restores the
 * toolbox. The refresh methods only read the model and write into mainView controls; page moves
 * and copies go through CmdStack. The layout string and the saved toolbox visibility are state
 * shared by Show, Handle and Hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;
using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.GuiLayer.Controls;
using RaceCon.GuiLayer.WizardPages;
using RaceCon.GuiLayer.Windows;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using App = RaceCon.App;

// ReSharper disable InconsistentNaming

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// Ribbon handler for the display page type. It relies on the base RibbonHandler for mainView,
    /// BoxElement, ActiveSheet, layout, CmdStack and SelectionController, which are used here but
    /// set elsewhere.
    /// </summary>
    sealed class DisplayRibbonHandler : RibbonHandler
    {
        /// <summary>
        /// Channel picker popup for the linked-element editor. LinkCtrl_BeforePopup fills it from
        /// the selected element's device each time it opens, and Hide empties it.
        /// </summary>
        readonly PopupContainerChannelControl ctrlChannels;

        /// <summary>
        /// Toolbox visibility recorded by HandleDisplayElementCategory while the toolbox is not
        /// hidden. Hide uses it to bring the toolbox back if it was hidden while this ribbon was
        /// shown.
        /// </summary>
        private DockVisibility _toolboxPrevVisibilityType;

        /// <summary>
        /// Device kinds for which this handler is offered, returned unchanged by
        /// GetSupportedDevices. The list is static and shared by all instances.
        /// </summary>
        private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>
        {
            BoxElements.CTRL_DASHBOARD,
            BoxElements.CTRL_DASHBOARDBJ,
            BoxElements.CTRL_PLATFORM,
            BoxElements.CTRL_DASHBOARDSHIFTER,
            BoxElements.CTRL_DASHBOARDGRIP,
            BoxElements.CTRL_PANELREF,
            BoxElements.CTRL_DASHBOARD15CAM
        };

        /// <summary>
        /// Refreshes the change to.
        /// </summary>
        /// <param name="selection">The selection.</param>
        private void RefreshChangeTo(XmlDisplayElementBase selection)
        {
            // Only the three convertible kinds disable their own target, so a numeric element can
            // become a label or a bargraph but not a numeric element. Alarm, alarm icon and
            // picture elements can become any of the three. Anything else, including null,
            // disables the whole menu. Cases are tested in order, so a type matching two patterns
            // takes the first branch.
            switch (selection)
            {
                case XmlDisplayNumericElement _:
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeTo.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToNumericElement.Enabled = false;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToLabelElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToBargraphElement.Enabled = true;
                    break;
                case XmlDisplayLabelElement _:
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeTo.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToNumericElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToLabelElement.Enabled = false;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToBargraphElement.Enabled = true;
                    break;
                case XmlDisplayBargraphElement _:
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeTo.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToNumericElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToLabelElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToBargraphElement.Enabled = false;
                    break;
                case XmlDisplayAlarmElement _:
                case XmlDisplayAlarmIconElement _:
                case XmlDisplayPictureElement _:
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeTo.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToNumericElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToLabelElement.Enabled = true;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToBargraphElement.Enabled = true;
                    break;
                default:
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeTo.Enabled = false;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToNumericElement.Enabled = false;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToLabelElement.Enabled = false;
                    mainView.rbnMainCategoryDisplayElementGroupFormatChangeToBargraphElement.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the copy to move to.
        /// </summary>
        /// <param name="selection">The selection.</param>
        [SuppressMessage("Code Analysis", "Microsoft.Design", Justification = "<pending>")]
        private void RefreshCopyToMoveTo(XmlDisplayElementBase selection)
        {
            // Both menus start disabled and empty, so a null selection or a selection on the
            // all-pages page leaves them disabled.
            mainView.rbnMainCategoryDisplayElementGroupFormatCopyTo.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.Enabled = false;

            mainView.rbnMainCategoryDisplayElementGroupFormatCopyTo.ItemLinks.Clear();
            mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.ItemLinks.Clear();

            if (selection == null)
                return;

            // Sibling pages are taken from the parent of the page that holds the selection. This
            // means the selection must sit under a DisplayPageBase whose parent exists.
            List<DisplayPageBase> pages = selection.getParent<DisplayPageBase>().Parent.getDirectBoxElementList<DisplayPageBase>();
            foreach (DisplayPageBase page in pages)
            {
                // Protected pages and the element's own page are skipped. If the element lives on
                // the all-pages page, every page is skipped, so both menus stay empty.
                if (page.IsProtected() || Equals(selection.Parent, page) || selection.Parent is DisplayPageAll)
                    continue;

                // The caption number is one more than the index from getParentIndex; an index of 0
                // shows as "1-Name".
                int idx = page.getParentIndex<DisplayPage>() + 1;
                // The all-pages page is offered only as a move target and is put first in the Move
                // To menu. It gets no Copy To entry.
                if (page is DisplayPageAll)
                {
                    var menuItem1 = new BarButtonItem(mainView.rbnMain.Manager, $@"{idx}-{page.Name}");

                    menuItem1.Tag = page;
                    // The target page travels in the item's Tag, so the handler reads it from the
                    // clicked item rather than from the loop variable.
                    menuItem1.ItemClick += delegate (object _, ItemClickEventArgs e) { MoveToDisplyPage((DisplayPageBase)e.Item.Tag); };

                    mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.ItemLinks.Insert(0, menuItem1);
                }
                else
                {
                    // Regular pages get two separate items with the same caption, one for each
                    // menu, because each item carries its own click handler.
                    string sTmp = $@"{idx}-{page.Name}";

                    var menuItem1 = new BarButtonItem(mainView.rbnMain.Manager, sTmp);

                    menuItem1.Tag = page;

                    var menuItem2 = new BarButtonItem(mainView.rbnMain.Manager, sTmp);

                    menuItem2.Tag = page;

                    menuItem1.ItemClick += delegate (object _, ItemClickEventArgs e) { MoveToDisplyPage((DisplayPageBase)e.Item.Tag); };
                    menuItem2.ItemClick += delegate (object _, ItemClickEventArgs e) { CopyToDisplyPage((DisplayPageBase)e.Item.Tag); };

                    mainView.rbnMainCategoryDisplayElementGroupFormatCopyTo.ItemLinks.Add(menuItem2);
                    mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.ItemLinks.Add(menuItem1);
                }
            }

            // Each menu is enabled only if at least one target page was added to it.
            mainView.rbnMainCategoryDisplayElementGroupFormatCopyTo.Enabled = mainView.rbnMainCategoryDisplayElementGroupFormatCopyTo.ItemLinks.Count > 0;
            mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.Enabled = mainView.rbnMainCategoryDisplayElementGroupFormatMoveTo.ItemLinks.Count > 0;
        }

        /// <summary>
        /// Refreshes the format.
        /// </summary>
        /// <param name="selection">The selection.</param>
        [SuppressMessage("Code Analysis", "Microsoft.Design", Justification = "<pending>")]
        private void RefreshFormat(XmlDisplayElementBase selection)
        {
            // Every format group starts disabled and is switched on below only for element kinds
            // that have that property. The wizard needs nothing more than a non-null selection.
            mainView.rbnMainCategoryDisplayElementGroupFormatFontSize.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatAlignment.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyle.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatForeground.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatBackground.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatArrangement.Enabled = false;
            mainView.rbnMainCategoryDisplayElementGroupFormatWizard.Enabled = selection != null;

            if (selection == null)
                return;

            bool isProtected = selection.IsProtected();

            // Font size and alignment are shared by alpha-numeric and label elements. The pattern
            // tests below pick whichever of the two types the selection is.
            if (selection is XmlDisplayAlphaNumericElement ||
                selection is XmlDisplayLabelElement)
            {
                var fontSize = (selection is XmlDisplayAlphaNumericElement element) ? element.FontSize : ((XmlDisplayLabelElement)selection).FontSize;
                var alignment = (selection is XmlDisplayAlphaNumericElement numericElement) ? numericElement.Alignment : ((XmlDisplayLabelElement)selection).Alignment;

                mainView.rbnMainCategoryDisplayElementGroupFormatFontSize.Enabled = !isProtected;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignment.Enabled = !isProtected;

                // Exactly one font-size button is checked, the one that matches the element's
                // value. If the value matches none of the seven, none is checked.
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeTiny.Checked = fontSize == FontSize.Tiny;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeSmall.Checked = fontSize == FontSize.Small;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeNormal.Checked = fontSize == FontSize.Normal;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeLarge.Checked = fontSize == FontSize.Large;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeXLarge.Checked = fontSize == FontSize.XLarge;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeXXLarge.Checked = fontSize == FontSize.XXLarge;
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSizeXXXLarge.Checked = fontSize == FontSize.XXXLarge;

                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentTopLeft.Checked = alignment == ContentAlignment.TopLeft;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentTopCenter.Checked = alignment == ContentAlignment.TopCenter;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentTopRight.Checked = alignment == ContentAlignment.TopRight;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentMiddleLeft.Checked = alignment == ContentAlignment.MiddleLeft;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentMiddleCenter.Checked = alignment == ContentAlignment.MiddleCenter;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentMiddleRight.Checked = alignment == ContentAlignment.MiddleRight;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentBottomLeft.Checked = alignment == ContentAlignment.BottomLeft;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentBottomCenter.Checked = alignment == ContentAlignment.BottomCenter;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignmentBottomRight.Checked = alignment == ContentAlignment.BottomRight;
            }

            // Border style and foreground/background colours apply to any channel-source element,
            // and all three are enabled or disabled together.
            if (selection is XmlDisplayChannelSourceElement csElement)
            {
                mainView.rbnMainCategoryDisplayElementGroupFormatForeground.Enabled = mainView.rbnMainCategoryDisplayElementGroupFormatBackground.Enabled =
                    mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyle.Enabled = !isProtected;

                mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyleNone.Checked = csElement.BorderStyle == StyleType.none;
                mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyleSingleLine.Checked = csElement.BorderStyle == StyleType.single_line;
                mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyleDoubleLine.Checked = csElement.BorderStyle == StyleType.double_line;
                mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyleHorizontalSingleLine.Checked = csElement.BorderStyle == StyleType.hor_single_lines;
                mainView.rbnMainCategoryDisplayElementGroupFormatBorderStyleVerticalSingleLine.Checked = csElement.BorderStyle == StyleType.vert_single_lines;

                mainView.rbnMainCategoryDisplayElementGroupFormatForeground.EditValue = csElement.ForeGround;
                mainView.rbnMainCategoryDisplayElementGroupFormatBackground.EditValue = csElement.BackGround;
            }

            // Bargraphs never offer font size or alignment, even if an earlier branch switched
            // those groups on.
            if (selection is XmlDisplayBargraphElement)
            {
                mainView.rbnMainCategoryDisplayElementGroupFormatFontSize.Enabled = false;
                mainView.rbnMainCategoryDisplayElementGroupFormatAlignment.Enabled = false;
            }

            // Elements that sit under the all-pages page can be arranged in general, but all four
            // z-order buttons are disabled for them, and their tooltips gain an extra hint.
            var isProtectedAll = selection.getParent<DisplayPageAll>() != null;
            mainView.rbnMainCategoryDisplayElementGroupFormatArrangement.Enabled = !isProtected;
            if (mainView.rbnMainCategoryDisplayElementGroupFormatArrangement.Enabled)
            {
                // The z-order buttons depend on the element's position among its siblings. With
                // three children, index 0 disables bring-to-front and bring-forward, and index 2
                // disables the two send buttons.
                int idx = selection.getParentIndex<XmlDisplayElementBase>();

                mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringToFront.Enabled = !isProtectedAll && idx > 0;
                mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringForward.Enabled = !isProtectedAll && idx > 0;
                mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendBackward.Enabled = !isProtectedAll && idx < selection.Parent.ChildElements.Count - 1;
                mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendToBack.Enabled = !isProtectedAll && idx < selection.Parent.ChildElements.Count - 1;

                if (!isProtectedAll)
                {
                    // The tooltips are rebuilt on every refresh so that a hint added for an
                    // all-pages element does not stay after the selection changes.
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringToFront.SuperTip.RecreateToolTip(App.Properties.Resources.strButtonBringToFront, App.Properties.Resources.strDisplayElementToolTipBringToFront);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringForward.SuperTip.RecreateToolTip(App.Properties.Resources.strButtonBringForward, App.Properties.Resources.strElementToolTipBringForward);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendToBack.SuperTip.RecreateToolTip(App.Properties.Resources.strButtonSendToBack, App.Properties.Resources.strDisplayElementToolTipSendToBack);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendBackward.SuperTip.RecreateToolTip(App.Properties.Resources.strButtonSendBackward, App.Properties.Resources.strElementToolTipSendBackward);
                }
                else
                {
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringToFront.SuperTip.RecreateToolTip(
                        App.Properties.Resources.strButtonBringToFront,
                        App.Properties.Resources.strDisplayElementToolTipBringToFront,
                        App.Properties.Resources.strDisplayElementBringToFrontSendToBackDisabledHint);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementBringForward.SuperTip.RecreateToolTip(
                        App.Properties.Resources.strButtonBringForward,
                        App.Properties.Resources.strElementToolTipBringForward,
                        App.Properties.Resources.strDisplayElementBringToFrontSendToBackDisabledHint);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendToBack.SuperTip.RecreateToolTip(
                        App.Properties.Resources.strButtonSendToBack,
                        App.Properties.Resources.strDisplayElementToolTipSendToBack,
                        App.Properties.Resources.strDisplayElementBringToFrontSendToBackDisabledHint);
                    mainView.rbnMainCategoryDisplayElementGroupFormatArrangementSendBackward.SuperTip.RecreateToolTip(
                        App.Properties.Resources.strButtonSendBackward,
                        App.Properties.Resources.strElementToolTipSendBackward,
                        App.Properties.Resources.strDisplayElementBringToFrontSendToBackDisabledHint);
                }
            }
        }

        /// <summary>
        /// Fills the text and linked-channel editors from the selection. Each editor's change
        /// handler is removed while its value is set by code, so refreshing is not treated as a
        /// user edit.
        /// </summary>
        private void RefreshData(XmlDisplayElementBase selection)
        {
            var barTextValue = mainView.rbnMainCategoryDisplayElementGroupDataText;
            barTextValue.EditValueChanged -= mainView.rbnMainCategoryDisplayElementGroupDataText_EditValueChanged;
            switch (selection)
            {
                // A label edits its Name. An alpha-numeric element edits its format string with
                // placeholders. Either one is read-only when protected.
                case XmlDisplayLabelElement label:
                    barTextValue.Enabled = !selection.IsProtected();
                    barTextValue.EditValue = label.Name;
                    break;
                case XmlDisplayAlphaNumericElement numeric:
                    barTextValue.Enabled = !selection.IsProtected();
                    barTextValue.EditValue = numeric.getFormatStringWithPlaceHolder();
                    break;
                default:
                    barTextValue.Enabled = false;
                    barTextValue.EditValue = string.Empty;
                    break;
            }
            // The text handler is added back after the switch. Since the switch has no early exit,
            // a plain remove/add pair is enough here.
            barTextValue.EditValueChanged += mainView.rbnMainCategoryDisplayElementGroupDataText_EditValueChanged;

            var barLinkedElem = mainView.rbnMainCategoryDisplayElementGroupDataLinkedElement;
            // try/finally is used because the default branch returns early, and the linked-element
            // handler must still be added back.
            try
            {
                barLinkedElem.EditValueChanged -= mainView.rbnMainCategoryDisplayElementGroupDataLinkedElement_EditValueChanged;
                // The editor starts disabled. It is enabled only after one of the channel-bearing
                // cases has set a value, so the default branch leaves it disabled and empty.
                barLinkedElem.Enabled = false;
                switch (selection)
                {
                    case XmlDisplayNumericElement _:
                    case XmlDisplayBargraphElement _:
                        barLinkedElem.EditValue = selection.LinkedChannel;
                        break;
                    // For an alarm element the shown channel comes from its value-channel
                    // reference, not from LinkedChannel.
                    case XmlDisplayAlarmElement alarm:
                        barLinkedElem.EditValue = alarm.ValChannelRef.Channel;
                        break;
                    default:
                        barLinkedElem.EditValue = string.Empty;
                        return;
                }

                barLinkedElem.Enabled = !selection.IsProtected();
            }
            finally
            {
                barLinkedElem.EditValueChanged += mainView.rbnMainCategoryDisplayElementGroupDataLinkedElement_EditValueChanged;
            }
        }

        /// <summary>
        /// Before the channel popup opens, fills it with the A2L input channels available on the
        /// selected element's device and passes in the element's current linked channel. Nothing is
        /// filled unless the first selected item is a display element.
        /// </summary>
        private void LinkCtrl_BeforePopup(object sender, EventArgs e)
        {
            if (!(SelectionController.SelectedElements.getFirstKey() is XmlDisplayElementBase displayElem))
                return;

            // The element's device is cast directly to IDeviceDynConfig, so this code expects
            // every such device to implement that interface.
            ctrlChannels.fillChannelList(((IDeviceDynConfig)displayElem.getDevice()).getAvailableInputChannels(AvailableChannelsMode.A2L, false, true, null).ToArray(), displayElem.LinkedChannel);
        }

        public override void ResetLayout()
        {
            // Replaces the stored layout with the default display layout from settings. The change
            // takes effect the next time Show deserializes it.
            layout = RcSettings.Default.DockingDisplayDefaultLayout;
        }

        /// <summary>
        /// Fills the lower and upper conditional-format (limit) editors from a channel-source
        /// element. The lower and upper halves follow the same steps, and a final pass sets each
        /// limit's toggle and whether its editors are enabled.
        /// </summary>
        private void RefreshLimit(XmlDisplayElementBase selection)
        {
            var linkedElement = selection as XmlDisplayChannelSourceElement;

            // Every group of the element format category is enabled only for channel-source
            // elements. For anything else, including null, the method stops here.
            foreach (DevExpress.XtraBars.Ribbon.RibbonPageGroup group in mainView.rbnMainCategoryDisplayElementFormat.Groups)
                group.Enabled = linkedElement != null;

            if (linkedElement == null)
                return;

            // Labels are treated as protected here, so their limit editors remain disabled
            // whatever the element's own protection is.
            bool isProtected = selection.IsProtected() || selection is XmlDisplayLabelElement;

            mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerUse.Enabled = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperUse.Enabled =
                !isProtected;

            var lowFGCol = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerForecolor;
            var lowBGCol = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBackcolor;
            var lowStyleNone = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyle;
            var lowValue = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerLimit;


            var lowerDeco = linkedElement.LowerLimitDeco;
            if (lowerDeco != null)
            {
                // format_INT stays 0 unless the alpha-numeric or bargraph branch sets it, so for a
                // label the mask below always comes out as "F0".
                int format_INT = 0;
                int limitDec = lowerDeco.Limit.GetDecimalsCount();

                switch (selection)
                {
                    // For a label the colours and border styles are left untouched; its limit
                    // editors are disabled further below.
                    case XmlDisplayLabelElement _:
                        break;
                    case XmlDisplayAlphaNumericElement numericElement:
                        lowFGCol.EditValue = lowerDeco.AlphaNumDeco.TextFGCol.ToColor();
                        lowBGCol.EditValue = lowerDeco.AlphaNumDeco.TextBGCol.ToColor();

                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleNone.Checked = lowerDeco.AlphaNumDeco.style == StyleType.none;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleSingleLine.Checked = lowerDeco.AlphaNumDeco.style == StyleType.single_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleDoubleLine.Checked = lowerDeco.AlphaNumDeco.style == StyleType.double_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleHorizontalSingleLine.Checked = lowerDeco.AlphaNumDeco.style == StyleType.hor_single_lines;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleVerticalSingleLine.Checked = lowerDeco.AlphaNumDeco.style == StyleType.vert_single_lines;

                        // The format string goes to getIntAndDecPlaces, and its out value feeds
                        // the spin-edit mask below.
                        XmlDisplayAlphaNumericElement.getIntAndDecPlaces(numericElement.Format, out format_INT);

                        break;
                    case XmlDisplayBargraphElement bargraph:
                        lowFGCol.EditValue = lowerDeco.BarGraphDeco.BarFGCol.ToColor();
                        lowBGCol.EditValue = lowerDeco.BarGraphDeco.BarBGCol.ToColor();

                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleNone.Checked = lowerDeco.BarGraphDeco.style == StyleType.none;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.single_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleDoubleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.double_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleHorizontalSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.hor_single_lines;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerBorderStyleVerticalSingleLine.Checked = lowerDeco.BarGraphDeco.style == StyleType.vert_single_lines;

                        // For a bargraph the value comes from the linked channel's format with "f"
                        // appended. Without a linked channel it stays 0.
                        if (bargraph.LinkedChannel != null)
                            XmlDisplayAlphaNumericElement.getIntAndDecPlaces(bargraph.LinkedChannel.Format + "f", out format_INT);

                        break;
                }

                ((RepositoryItemSpinEdit)mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerLimit.Edit).Mask.EditMask = limitDec < format_INT ? $"F{format_INT}" : "F0";
                // The mask is F followed by format_INT when the limit has fewer decimals than
                // that, otherwise F0. With format_INT 2, a limit of 1.5 (one decimal) gives "F2",
                // while a limit of 1.234 (three decimals) gives "F0".
                mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerLimit.EditValue = linkedElement.LowerLimitDeco?.Limit;
            }

            // The upper section repeats the lower one, using the element's UpperLimitDeco.
            var upFGCol = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperForecolor;
            var upBGCol = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBackcolor;
            var upStyleNone = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyle;
            var upValue = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperLimit;

            var upperDeco = linkedElement.UpperLimitDeco;
            if (upperDeco != null)
            {
                int format_INT = 0;
                int limitDec = upperDeco.Limit.GetDecimalsCount();

                switch (selection)
                {
                    // As above, a label is left untouched; the default branch would write 0 into
                    // its limits.
                    case XmlDisplayLabelElement _:
                        break;
                    case XmlDisplayAlphaNumericElement numericElement:
                        upFGCol.EditValue = upperDeco.AlphaNumDeco.TextFGCol.ToColor();
                        upBGCol.EditValue = upperDeco.AlphaNumDeco.TextBGCol.ToColor();

                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleNone.Checked = upperDeco.AlphaNumDeco.style == StyleType.none;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleSingleLine.Checked = upperDeco.AlphaNumDeco.style == StyleType.single_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleDoubleLine.Checked = upperDeco.AlphaNumDeco.style == StyleType.double_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleHorizontalSingleLine.Checked = upperDeco.AlphaNumDeco.style == StyleType.hor_single_lines;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleVerticalSingleLine.Checked = upperDeco.AlphaNumDeco.style == StyleType.vert_single_lines;

                        XmlDisplayAlphaNumericElement.getIntAndDecPlaces(numericElement.Format, out format_INT);

                        break;
                    case XmlDisplayBargraphElement bargraph:
                        upFGCol.EditValue = upperDeco.BarGraphDeco.BarFGCol.ToColor();
                        upBGCol.EditValue = upperDeco.BarGraphDeco.BarBGCol.ToColor();

                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleNone.Checked = upperDeco.BarGraphDeco.style == StyleType.none;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleSingleLine.Checked = upperDeco.BarGraphDeco.style == StyleType.single_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleDoubleLine.Checked = upperDeco.BarGraphDeco.style == StyleType.double_line;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleHorizontalSingleLine.Checked = upperDeco.BarGraphDeco.style == StyleType.hor_single_lines;
                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperBorderStyleVerticalSingleLine.Checked = upperDeco.BarGraphDeco.style == StyleType.vert_single_lines;

                        if (bargraph.LinkedChannel != null)
                            XmlDisplayAlphaNumericElement.getIntAndDecPlaces(bargraph.LinkedChannel.Format + "f", out format_INT);

                        break;
                    // Reached for a channel-source element that is no label, alpha-numeric or
                    // bargraph. Both limit sections are blanked, switched off and disabled. Lines
                    // 439-450 then set Down and Enabled again from the element.
                    default:
                        lowFGCol.EditValue = upFGCol.EditValue = lowBGCol.EditValue = upBGCol.EditValue = Color.Transparent;
                        lowValue.EditValue = upValue.EditValue = 0;

                        mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperUse.Down = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperUse.Enabled =
                            upValue.Enabled = upStyleNone.Enabled =
                            mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerUse.Enabled = mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerUse.Down =
                            lowValue.Enabled = lowStyleNone.Enabled = upFGCol.Enabled = upBGCol.Enabled = lowFGCol.Enabled = lowBGCol.Enabled = false;
                        break;
                }

                ((RepositoryItemSpinEdit)mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperLimit.Edit).Mask.EditMask = limitDec < format_INT ? $"F{format_INT}" : "F0";
                // The upper limit value is set after the mask, so it is shown with the mask that
                // was just chosen.
                mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperLimit.EditValue = linkedElement.UpperLimitDeco?.Limit;
            }

            // The toggles always show the element's flags, even after the default branch above has
            // turned them off.
            mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatLowerUse.Down = linkedElement.UseLowerLimit;
            mainView.rbnMainCategoryDisplayElementGroupDataConditionalFormatUpperUse.Down = linkedElement.UseUpperLimit;

            // Each colour, border and value editor is enabled only when its limit is in use and
            // the element is neither protected nor a label.
            lowFGCol.Enabled = linkedElement.UseLowerLimit && !isProtected;
            lowBGCol.Enabled = linkedElement.UseLowerLimit && !isProtected;
            lowStyleNone.Enabled = linkedElement.UseLowerLimit && !isProtected;
            lowValue.Enabled = linkedElement.UseLowerLimit && !isProtected;

            upFGCol.Enabled = linkedElement.UseUpperLimit && !isProtected;
            upBGCol.Enabled = linkedElement.UseUpperLimit && !isProtected;
            upStyleNone.Enabled = linkedElement.UseUpperLimit && !isProtected;
            upValue.Enabled = linkedElement.UseUpperLimit && !isProtected;
        }

        /// <summary>
        /// Finds which display element, if any, the ribbon should describe, then runs all five
        /// refresh methods with it. Only the DDU8 control sheet and the alarms sheet ever yield an
        /// element. On any other sheet the methods get null and disable their controls.
        /// </summary>
        private void HandleDisplayElementCategory(BoxElement selection)
        {
            XmlDisplayElementBase displayElement = null;
            if (ActiveSheet is DisplayCtrlSheetDDU8 || ActiveSheet is DisplayAlarmsSheet)
            {
                // An element under an all-pages page is accepted if that page belongs to the
                // active sheet's device. Otherwise it must be a child of the sheet's own box
                // element. A non-display element becomes null through the cast.
                var parent = selection?.getParent<DisplayPageAll>();
                if (parent != null && parent.isChild(ActiveSheet.BoxElement.getDevice()))
                    displayElement = selection as XmlDisplayElementBase;
                else if (selection?.isChild(ActiveSheet.BoxElement) == true)
                    displayElement = selection as XmlDisplayElementBase;
            }

            // While the toolbox is visible, its current state and the whole dock layout are
            // recorded, so Hide can restore them.
            if (mainView.dpToolbox.Visibility != DockVisibility.Hidden)
            {
                _toolboxPrevVisibilityType = mainView.dpToolbox.Visibility;
                layout = mainView.DockManager.SerializeToString();
            }

            // Each refresh method resets its own controls first, so the order of these calls does
            // not carry values between them.
            RefreshFormat(displayElement);
            RefreshChangeTo(displayElement);
            RefreshCopyToMoveTo(displayElement);
            RefreshData(displayElement);
            RefreshLimit(displayElement);
        }

        /// <summary>
        /// Moves every selected display element to the chosen page as one undoable CmdActionList,
        /// and names the element count and the page in its description. Elements on the all-pages
        /// page are skipped and are not counted.
        /// </summary>
        private void MoveToDisplyPage(DisplayPageBase page)
        {
            var displayElems = SelectionController.SelectedElements.getElements<XmlDisplayElementBase>();

            var cmds = new List<ICmd>();
            foreach (var displayElem in displayElems)
            {
                if (displayElem.Parent is DisplayPageAll)
                    continue;

                cmds.Add(new CmdMoveNode(page, displayElem));
            }

            CmdStack.add(new CmdActionList(cmds.ToArray(), string.Format(App.Properties.Resources.strMoveDisplayElementToPage,cmds.Count, page.Name)), true);
            // Selecting the active sheet's own box element afterwards replaces the selection of
            // the moved elements.
            ActiveSheet.BoxElement.selectedBoxElement(this, ActiveSheet.BoxElement);
        }

        /// <summary>
        /// Copies each selected display element to the chosen page by wrapping it on its own in
        /// ClipboardData and pasting it, all inside one undoable command list. Elements on the
        /// all-pages page are skipped, and unlike a move the selection is left unchanged.
        /// </summary>
        private void CopyToDisplyPage(DisplayPageBase page)
        {
            var displayElems = SelectionController.SelectedElements.getElements<XmlDisplayElementBase>();

            var cmds = new List<ICmd>();
            foreach (var displayElem in displayElems)
            {
                if (displayElem.Parent is DisplayPageAll)
                    continue;

                cmds.Add(new CmdPasteNode(page, new ClipboardData(new List<BoxElement>{displayElem}).getBoxElementList()));
            }

            CmdStack.add(new CmdActionList(cmds.ToArray(), string.Format(App.Properties.Resources.strCopyDisplayElementToPage, cmds.Count, page.Name)), true);
        }

        public override void Hide(DockManager manager)
        {
            // The toolbox is restored only if it is hidden now but was recorded as visible. Then
            // the layout is saved both in the field and in user settings.
            base.Hide(manager);
            if (mainView.dpToolbox.Visibility == DockVisibility.Hidden &&
                _toolboxPrevVisibilityType != DockVisibility.Hidden)
            {
                mainView.dpToolbox.Visibility = _toolboxPrevVisibilityType;
            }
            layout = mainView.DockManager.SerializeToString();
            RcSettings.Default.DockingDisplayLayout = layout;

            ctrlChannels.clearChannelList();

            // The linked-element editor is cleared while an empty temporary selection is active,
            // so the change event it raises runs against no selection. The real selection is
            // restored afterwards.
            SelectionController.setTempSelection(new BoxElementSet());
            mainView.rbnMainCategoryDisplayElementGroupDataLinkedElement.EditValue = null;
            SelectionController.resetTempSelection();
        }

        /// <summary>
        /// Updates ribbon visibility for the current selection and then refreshes the display
        /// element controls. It stops after the base call if no box element has been set.
        /// </summary>
        public override void Handle(BoxElementSet selection)
        {
            base.Handle(selection);
            if (BoxElement == null)
                return;

            // The system windows, tools and measurement format pages are hidden, and the display
            // element format page is shown.
            mainView.rbnMainPageSystemCategorySystemPageWindows.Visible = 
            mainView.rbnMainCategoryMeasurementElementFormat.Visible = false;
            mainView.rbnMainPageSystemCategorySystemPageTools.Visible = false;

            mainView.rbnMainCategoryDisplayElementFormat.Visible = true;
            var group = BoxElement.getParent<GroupDisplay>();
            // The page-set group is shown only for a DDU10 display group that is not limited to
            // LED configuration. It is enabled only when the group is not protected, and its
            // caption is the active page set's display name.
            if (group is GroupDisplayDDU10 groupDisplayDdu && !group.IsLedConfigOnly)
            {
                mainView.rbnMainPageDisplayGroupPageSet.Visible = true;
                mainView.rbnMainPageDisplayGroupPageSet.Enabled = !group.IsProtected();
                mainView.rbnMainPageDisplayGroupPageSetSelect.Caption = groupDisplayDdu.ActivePageSet?.DisplayName;
            }
            else
            {
                mainView.rbnMainPageDisplayGroupPageSet.Visible = false;
            }

            switch (ActiveSheet)
            {
                case DisplayCtrlSheetDDU10 _:
                case DisplayCtrlSheetDDU8 _:
                    // A display group limited to LED configuration hides both the clipboard and
                    // the page groups on these sheets.
                    if(group.IsLedConfigOnly)
                    {
                        mainView.rbnMainPageDisplayGroupClipboard.Visible =
                            mainView.rbnMainPageDisplayGroupPage.Visible = false;
                    }
                    else
                    {
                        mainView.rbnMainPageDisplayGroupClipboard.Visible = true;
                        var activeElement = ActiveSheet.BoxElement.Parent;
                        mainView.rbnMainPageDisplayGroupPage.Visible = true;
                        // The show-IDs button is visible only on the DDU8 sheet.
                        mainView.rbnMainPageDisplayGroupPageShowIds.Visibility = ActiveSheet is DisplayCtrlSheetDDU8
                            ? BarItemVisibility.Always
                            : BarItemVisibility.Never;
                        // pageCounts is nullable. If the sheet element has no parent, the
                        // comparison with the maximum page count is false and Add is disabled.
                        var pageCounts = activeElement?.getDirectBoxElementList<DisplayPage>()?.Count;
                        mainView.rbnMainPageDisplayGroupPageAdd.Enabled = !activeElement.IsProtected() && pageCounts < @group.GetMaxPages();
                        if (ActiveSheet.BoxElement is DisplayPage spage)
                        {
                            mainView.rbnMainPageDisplayGroupPageBackground.EditValue = spage.XmlBackColorGUI;
                            bool isProtected = spage.IsProtected();
                            mainView.rbnMainPageDisplayGroupPageRename.Enabled =
                            mainView.rbnMainPageDisplayGroupPageBackground.Enabled = !isProtected;
                            // Delete also needs more than one page, so the last page can never be
                            // deleted from here.
                            mainView.rbnMainPageDisplayGroupPageDelete.Enabled = !isProtected && pageCounts > 1;
                            mainView.rbnMainPageDisplayGroupPageShowAllPageElements.Enabled = true;
                        }
                        else
                        {
                            mainView.rbnMainPageDisplayGroupPageRename.Enabled =
                            mainView.rbnMainPageDisplayGroupPageDelete.Enabled =
                            mainView.rbnMainPageDisplayGroupPageBackground.Enabled =
                            mainView.rbnMainPageDisplayGroupPageShowAllPageElements.Enabled = false;
                        }

                        // The view toggles show the stored user settings, not any state of the
                        // sheet.
                        mainView.rbnMainPageDisplayGroupPageShowAlarms.Down =
                            RcSettings.Default.ShowLimits;
                        mainView.rbnMainPageDisplayGroupPageShowIds.Down =
                            RcSettings.Default.ShowElementIDs;
                        mainView.rbnMainPageDisplayGroupPageShowGrid.Down =
                            RcSettings.Default.DisplayShowGrid;
                        mainView.rbnMainPageDisplayGroupPageSnapToGrid.Down =
                            RcSettings.Default.Snap2Grid;
                        mainView.rbnMainPageDisplayGroupPageShowAllPageElements.Down =
                            RcSettings.Default.ShowAllPageElements;
                    }

                    break;
                // Other sheets keep the clipboard group but hide the page group.
                default:
                    mainView.rbnMainPageDisplayGroupClipboard.Visible = true;
                    mainView.rbnMainPageDisplayGroupPage.Visible = false;
                    break;
            }

            HandleDeviceContext(BoxElement.getDevice(), BoxElement.getVehicle());


            // Only a selection of exactly one item is passed on. Multiple selections or none
            // become null, which disables the element controls.
            var activeSel = (selection?.Count == 1) ? selection?.getFirstKey() : null;
            HandleDisplayElementCategory(activeSel);
        }

        /// <summary>
        /// Returns null when there is no box element or its device is not a Device.
        /// </summary>
        public override Device GetCurrentDevice() => BoxElement?.getDevice() as Device;

       
        public override void Show(BoxElement selected, bool deserializeLayout = true)
        {
            // The stored layout is applied first, so the documents opened below appear in the
            // restored docking arrangement.
            if(deserializeLayout)
                mainView.DockManager.DeserializeFromString(layout);
        
            // Every platform whose group display is both object-visible and data-visible gets its
            // display document opened, and that document cannot be closed by the user.
            var dev = GetDevices();
            var listDevices = dev.Select(d => new {platform = d, groupDisplay = d.getDirectBoxElement<GroupDisplay>()}).Where(t =>
                    t.groupDisplay != null && t.groupDisplay.isObjectVisible() && t.groupDisplay.isDataVisible()).ToList();

            foreach (var groupDisplay in listDevices)
            {
                 var view =  mainView.CreateOrOpenDisplayDocument(groupDisplay.groupDisplay);
                 view.Properties.AllowClose = DefaultBoolean.False;
            }

            // Opens the editor that matches the selected item's type. Cases are tested in order,
            // so a type matching an earlier pattern never reaches a later one. Unmatched or null
            // selections open nothing extra.
            switch (selected)
            {
                //GroupDisplay
                case GroupDisplay group:
                    mainView.CreateOrOpenDisplayDocument(selected as GroupDisplay);
                    break;
                //DisplayPageBase
                case DisplayPageBase _:
                    mainView.CreateOrOpenDisplayPage(selected as DisplayPageBase);
                    break;
                //XmlDisplayElementBase
                case XmlDisplayElementBase displayElement:
                    mainView.CreateOrOpenDisplayElement(displayElement);
                    break;
                case DDUXAlarmElement alarmElement:
                    mainView.CreateOrOpenDDUXDisplayAlarmElement(alarmElement);
                    break;
                //DisplayAlarmArea
                case DisplayAlarmArea area:
                    mainView.CreateOrOpenDisplayAlarmArea(area);
                    break;
                //DDUElement
                case DDUXElement displayElement:
                    mainView.CreateOrOpenDisplayElement(displayElement);
                    break;
                //AlarmContainer
                case DisplayAlarmContainer container:
                    mainView.CreateAndOpenDisplayAlarmContainerSheet(container);
                    break;
                //LED
                case LEDSource led:
                    mainView.CreateAndOpenLEDSourceEditor(led);
                    break;
                case RaceCon.Model.Menu menu:
                    mainView.CreateAndOpenMenuEditor(menu);
                    break;
            }

            // A pending sheet activator takes priority over the default sheet choice. It is
            // cleared before it is invoked, so it runs only once.
            if (lastSheetActivator != null)
            {
                Action activator = lastSheetActivator;
                lastSheetActivator = null;
                activator?.Invoke();
                return;
            }

            // The document to focus belongs to the selected item's device. If there is none, the
            // last platform that is not CASM3 is used, and failing that the last platform of any
            // kind. If nothing is found, the method does nothing more.
            Device selectedDevice = selected?.getParent<Device>();
            var displayContainer = listDevices.FirstOrDefault(t => t.platform == selectedDevice) ?? 
                                   listDevices.LastOrDefault(t => !(t.platform is CASM3)) ?? listDevices.LastOrDefault();

            var display = displayContainer?.groupDisplay;
            if(display == null)
                return;
            var displayView = mainView.CreateOrOpenDisplayDocument(display);
            // The document is asked for the sheet matching the selection, and that sheet is
            // activated only if one exists.
            BaseSheet sheet = displayView.OpenSpecificSheet<BaseSheet>(selected);
            if (sheet != null)
                mainView.DocumentsContainer.ActivateDocument(sheet);
        }

        public override IEnumerable<BoxElements> GetSupportedDevices()
        {
            return SupportedDevices;
        }

        /// <summary>
        /// Collects the platforms directly under the box's vehicle that have a group display, in
        /// list order. The list is empty when there is no box or no vehicle.
        /// </summary>
        public override IList<Device> GetDevices()
        {
            List<Device> devices = new List<Device>();
            List<Platform> listPlatforms =
                BoxElement.mBox?.getDirectBoxElement<Vehicle>()?.getDirectBoxElementList<Platform>();
            if (listPlatforms != null)
            {
                foreach (var platform in listPlatforms)
                {
                    if (platform.HasGroupDisplay)
                        devices.Add(platform);
                }
            }

            return devices;
        }

        /// <summary>
        /// Links this handler to the XmlDisplays ribbon page type.
        /// </summary>
        public override RibbonPageType Page => RibbonPageType.XmlDisplays;
    }
}
