using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using GardeVik;
using GardeVik.Dialogs.TaskDialog;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using AppProperties = App.Properties;
using Settings = Common.Properties.Settings;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Central visual element of RaceCon that hosts the core canvas as well as ribbon,
    /// live records, properties and log messages. Also implements observable interface for 
    /// tool box elements.
    /// </summary>
    internal sealed partial class MainView : ApplicationForm, IToolBoxObserver, IPropertyGrid, IExportAsSDF, IToolboxControlSwitch, IBoxElementObserver, ITaskDialogOwner, INotificationHandler
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart4()
        {
            var superToolTip2 = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            var superToolTip3 = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            var superToolTip4 = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            var superToolTip5 = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            var superToolTip6 = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            this.btnCMChgToNumeric.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            //
            // btnCMChgToBits
            //
            this.btnCMChgToBits.Caption = "Bit-LEDs";
            this.btnCMChgToBits.Id = 234;
            this.btnCMChgToBits.Name = "btnCMChgToBits";
            this.btnCMChgToBits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            //
            // btnCMChgToOsci
            //
            this.btnCMChgToOsci.Caption = "Oscilloscope";
            this.btnCMChgToOsci.Id = 235;
            this.btnCMChgToOsci.Name = "btnCMChgToOsci";
            this.btnCMChgToOsci.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            //
            // bsiCMArrangement
            //
            this.bsiCMArrangement.Caption = "Arrangement";
            this.bsiCMArrangement.Id = 193;
            this.bsiCMArrangement.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMBringToFront),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMBringForward),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSendBackward),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSendToBack)});
            this.bsiCMArrangement.Name = "bsiCMArrangement";
            this.bsiCMArrangement.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            //
            // btnCMBringToFront
            //
            this.btnCMBringToFront.Caption = "Bring to Front";
            this.btnCMBringToFront.Id = 194;
            this.btnCMBringToFront.Name = "btnCMBringToFront";
            toolTipTitleItem2.Text = "Bring to Front";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = global::App.Properties.Resources.strDisplayElementToolTipBringToFront;
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.btnCMBringToFront.SuperTip = superToolTip2;
            this.btnCMBringToFront.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMArrangement_Click);
            //
            // btnCMBringForward
            //
            this.btnCMBringForward.Caption = "Bring forward";
            this.btnCMBringForward.Id = 195;
            this.btnCMBringForward.Name = "btnCMBringForward";
            toolTipTitleItem3.Text = "Bring forward";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = global::App.Properties.Resources.strElementToolTipBringForward;
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.btnCMBringForward.SuperTip = superToolTip3;
            this.btnCMBringForward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMArrangement_Click);
            //
            // btnCMSendBackward
            //
            this.btnCMSendBackward.Caption = "Send backward";
            this.btnCMSendBackward.Id = 196;
            this.btnCMSendBackward.Name = "btnCMSendBackward";
            toolTipTitleItem4.Text = "Send backward";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = global::App.Properties.Resources.strElementToolTipSendBackward;
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.btnCMSendBackward.SuperTip = superToolTip4;
            this.btnCMSendBackward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMArrangement_Click);
            //
            // btnCMSendToBack
            //
            this.btnCMSendToBack.Caption = "Send to Back";
            this.btnCMSendToBack.Id = 197;
            this.btnCMSendToBack.Name = "btnCMSendToBack";
            toolTipTitleItem5.Text = "Send to Back";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = global::App.Properties.Resources.strDisplayElementToolTipSendToBack;
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.btnCMSendToBack.SuperTip = superToolTip5;
            this.btnCMSendToBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMArrangement_Click);
            //
            // bsiCMAlign
            //
            this.bsiCMAlign.Caption = "Alignment";
            this.bsiCMAlign.Id = 198;
            this.bsiCMAlign.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignTop),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignBottom),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignHorzCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMAlignVertCenter)});
            this.bsiCMAlign.Name = "bsiCMAlign";
            //
            // btnCMAlignLeft
            //
            this.btnCMAlignLeft.Caption = "Left";
            this.btnCMAlignLeft.Id = 205;
            this.btnCMAlignLeft.Name = "btnCMAlignLeft";
            this.btnCMAlignLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // btnCMAlignRight
            //
            this.btnCMAlignRight.Caption = "Right";
            this.btnCMAlignRight.Id = 206;
            this.btnCMAlignRight.Name = "btnCMAlignRight";
            this.btnCMAlignRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // btnCMAlignTop
            //
            this.btnCMAlignTop.Caption = "Top";
            this.btnCMAlignTop.Id = 207;
            this.btnCMAlignTop.Name = "btnCMAlignTop";
            this.btnCMAlignTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // btnCMAlignBottom
            //
            this.btnCMAlignBottom.Caption = "Bottom";
            this.btnCMAlignBottom.Id = 209;
            this.btnCMAlignBottom.Name = "btnCMAlignBottom";
            this.btnCMAlignBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // btnCMAlignHorzCenter
            //
            this.btnCMAlignHorzCenter.Caption = "Horizontal Center";
            this.btnCMAlignHorzCenter.Id = 210;
            this.btnCMAlignHorzCenter.Name = "btnCMAlignHorzCenter";
            this.btnCMAlignHorzCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // btnCMAlignVertCenter
            //
            this.btnCMAlignVertCenter.Caption = "Vertical Center";
            this.btnCMAlignVertCenter.Id = 211;
            this.btnCMAlignVertCenter.Name = "btnCMAlignVertCenter";
            this.btnCMAlignVertCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMAlign_Click);
            //
            // bsiCMSize
            //
            this.bsiCMSize.Caption = "Sizing";
            this.bsiCMSize.Id = 199;
            this.bsiCMSize.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSizeSameHeight),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSizeSameWidth),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSizeSameSize)});
            this.bsiCMSize.Name = "bsiCMSize";
            //
            // btnCMSizeSameHeight
            //
            this.btnCMSizeSameHeight.Caption = "Same Height";
            this.btnCMSizeSameHeight.Id = 212;
            this.btnCMSizeSameHeight.Name = "btnCMSizeSameHeight";
            this.btnCMSizeSameHeight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSize_Click);
            //
            // btnCMSizeSameWidth
            //
            this.btnCMSizeSameWidth.Caption = "Same Width";
            this.btnCMSizeSameWidth.Id = 213;
            this.btnCMSizeSameWidth.Name = "btnCMSizeSameWidth";
            this.btnCMSizeSameWidth.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSize_Click);
            //
            // btnCMSizeSameSize
            //
            this.btnCMSizeSameSize.Caption = "Same Size";
            this.btnCMSizeSameSize.Id = 214;
            this.btnCMSizeSameSize.Name = "btnCMSizeSameSize";
            this.btnCMSizeSameSize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSize_Click);
            //
            // bsiCMSpace
            //
            this.bsiCMSpace.Caption = "Spacing";
            this.bsiCMSpace.Id = 200;
            this.bsiCMSpace.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceHEqual),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceHInc),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceHDec),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceHNoGap),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceVEqual, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceVInc),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceVDec),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMSpaceVNoGap)});
            this.bsiCMSpace.Name = "bsiCMSpace";
            //
            // btnCMSpaceHEqual
            //
            this.btnCMSpaceHEqual.Caption = "Horizonzal Equal";
            this.btnCMSpaceHEqual.Id = 215;
            this.btnCMSpaceHEqual.Name = "btnCMSpaceHEqual";
            this.btnCMSpaceHEqual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceHInc
            //
            this.btnCMSpaceHInc.Caption = "Horizontal Increase";
            this.btnCMSpaceHInc.Id = 216;
            this.btnCMSpaceHInc.Name = "btnCMSpaceHInc";
            this.btnCMSpaceHInc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceHDec
            //
            this.btnCMSpaceHDec.Caption = "Horizontal Decrease";
            this.btnCMSpaceHDec.Id = 217;
            this.btnCMSpaceHDec.Name = "btnCMSpaceHDec";
            this.btnCMSpaceHDec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceHNoGap
            //
            this.btnCMSpaceHNoGap.Caption = "Horizontal no Gap";
            this.btnCMSpaceHNoGap.Id = 218;
            this.btnCMSpaceHNoGap.Name = "btnCMSpaceHorzNoGap";
            this.btnCMSpaceHNoGap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceVEqual
            //
            this.btnCMSpaceVEqual.Caption = "Vertical Equal";
            this.btnCMSpaceVEqual.Id = 219;
            this.btnCMSpaceVEqual.Name = "btnCMSpaceVertEqual";
            this.btnCMSpaceVEqual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceVInc
            //
            this.btnCMSpaceVInc.Caption = "Vertical Increase";
            this.btnCMSpaceVInc.Id = 220;
            this.btnCMSpaceVInc.Name = "btnCMSpaceVInc";
            this.btnCMSpaceVInc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceVDec
            //
            this.btnCMSpaceVDec.Caption = "Vertical Decrease";
            this.btnCMSpaceVDec.Id = 221;
            this.btnCMSpaceVDec.Name = "btnCMSpaceVDec";
            this.btnCMSpaceVDec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnCMSpaceVNoGap
            //
            this.btnCMSpaceVNoGap.Caption = "Vertical no Gap";
            this.btnCMSpaceVNoGap.Id = 222;
            this.btnCMSpaceVNoGap.Name = "btnCMSpaceVertNoGap";
            this.btnCMSpaceVNoGap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSpace_Click);
            //
            // btnDspPageSet
            //
            this.btnDspPageSet.ActAsDropDown = true;
            this.btnDspPageSet.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnDspPageSet.Caption = "Standard";
            this.btnDspPageSet.DropDownControl = this.ccDspPageSet;
            this.btnDspPageSet.Id = 227;
            this.btnDspPageSet.Name = "btnDspPageSet";
            this.btnDspPageSet.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            //
            // ccDspPageSet
            //
            this.ccDspPageSet.AutoSize = true;
            this.ccDspPageSet.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ccDspPageSet.Controls.Add(this.ctrlDspPageSet);
            this.ccDspPageSet.Location = new System.Drawing.Point(955, 65);
            this.ccDspPageSet.Name = "ccDspPageSet";
            this.ccDspPageSet.Ribbon = this.rbnMain;
            this.ccDspPageSet.Size = new System.Drawing.Size(303, 253);
            this.ccDspPageSet.TabIndex = 8;
            this.ccDspPageSet.Visible = false;
            this.ccDspPageSet.Popup += new System.EventHandler(this.ccDspPageSet_Popup);
            //
            // ctrlDspPageSet
            //
            this.ctrlDspPageSet.Location = new System.Drawing.Point(0, 0);
            this.ctrlDspPageSet.MinimumSize = new System.Drawing.Size(300, 250);
            this.ctrlDspPageSet.Name = "ctrlDspPageSet";
            this.ctrlDspPageSet.Size = new System.Drawing.Size(300, 250);
            this.ctrlDspPageSet.TabIndex = 5;
            //
            // beiProgressBar
            //
            this.beiProgressBar.Edit = this.progressBar;
            this.beiProgressBar.EditWidth = 120;
            this.beiProgressBar.Id = 244;
            this.beiProgressBar.Name = "beiProgressBar";
            //
            // progressBar
            //
            this.progressBar.Name = "progressBar";
            //
            // bsiStatus
            //
            this.bsiStatus.Caption = "Ready.";
            this.bsiStatus.Id = 245;
            this.bsiStatus.Name = "bsiStatus";
            this.bsiStatus.TextAlignment = StringAlignment.Near;
            //
            // bsiErrorNotification
            //
            this.bsiErrorNotification.Caption = "An error needs your attention";
            this.bsiErrorNotification.Id = 246;
            this.bsiErrorNotification.ItemAppearance.Disabled.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.bsiErrorNotification.ItemAppearance.Disabled.Options.UseFont = true;
            this.bsiErrorNotification.ItemAppearance.Disabled.Options.UseTextOptions = true;
            this.bsiErrorNotification.ItemAppearance.Disabled.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.bsiErrorNotification.ItemAppearance.Hovered.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.bsiErrorNotification.ItemAppearance.Hovered.Options.UseFont = true;
            this.bsiErrorNotification.ItemAppearance.Hovered.Options.UseTextOptions = true;
            this.bsiErrorNotification.ItemAppearance.Hovered.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.bsiErrorNotification.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.bsiErrorNotification.ItemAppearance.Normal.Options.UseFont = true;
            this.bsiErrorNotification.ItemAppearance.Normal.Options.UseTextOptions = true;
            this.bsiErrorNotification.ItemAppearance.Normal.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.bsiErrorNotification.ItemAppearance.Pressed.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.bsiErrorNotification.ItemAppearance.Pressed.Options.UseFont = true;
            this.bsiErrorNotification.ItemAppearance.Pressed.Options.UseTextOptions = true;
            this.bsiErrorNotification.ItemAppearance.Pressed.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.bsiErrorNotification.Name = "bsiErrorNotification";
            toolTipTitleItem6.Text = ".";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = App.Properties.Resources.strAnErrorNeedsYourAttentionDescription;
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.bsiErrorNotification.SuperTip = superToolTip6;
            this.bsiErrorNotification.TextAlignment = StringAlignment.Near;
            this.bsiErrorNotification.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bsiErrorNotification.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bsiErrorNotification_Click);
            //
            // bsiFaultMemoryStatus
            //
            this.bsiFaultMemoryStatus.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bsiFaultMemoryStatus.Caption = "No errors detected - all cleared or state unknown";
            this.bsiFaultMemoryStatus.Id = 247;
            this.bsiFaultMemoryStatus.Name = "bsiFaultMemoryStatus";
            this.bsiFaultMemoryStatus.Tag = false;
            this.bsiFaultMemoryStatus.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bsiFaultMemoryStatus.CloseUp += new System.EventHandler(this.bsiFaultMemoryStatus_CloseUp);
            this.bsiFaultMemoryStatus.Popup += new System.EventHandler(this.bsiFaultMemoryStatus_Popup);
            //
            // bsiSelectionContext
            //
            this.bsiSelectionContext.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bsiSelectionContext.Id = 248;
            this.bsiSelectionContext.Name = "bsiSelectionContext";
            this.bsiSelectionContext.TextAlignment = StringAlignment.Near;
            this.bsiSelectionContext.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            //
            // bsiCANIndicator
            //
            this.bsiCANIndicator.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bsiCANIndicator.Id = 249;
            this.bsiCANIndicator.Name = "bsiCANIndicator";
            this.bsiCANIndicator.TextAlignment = StringAlignment.Near;
            //
            // bsiLANIndicator
            //
            this.bsiLANIndicator.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bsiLANIndicator.Id = 250;
            this.bsiLANIndicator.Name = "bsiLANIndicator";
            this.bsiLANIndicator.TextAlignment = StringAlignment.Near;
            //
            // pagTools
            //
            this.pagTools.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgTools});
            this.pagTools.Name = "pagTools";
            this.pagTools.Text = "Tools";
            this.pagTools.Visible = false;
            //
            // rpgTools
            //
            this.rpgTools.ItemLinks.Add(this.bsiUpdateFw);
            this.rpgTools.ItemLinks.Add(this.btnUploadSyslog);
            this.rpgTools.ItemLinks.Add(this.btnFormatUsbStick);
            this.rpgTools.ItemLinks.Add(this.btnCreateEditSensor);
            this.rpgTools.ItemLinks.Add(this.btnOptions);
            this.rpgTools.ItemLinks.Add(this.bsiClone);
            this.rpgTools.ItemLinks.Add(this.btnPbxManager);
            this.rpgTools.Name = "rpgTools";
            this.rpgTools.ShowCaptionButton = false;
            this.rpgTools.Text = "Extras";
            //
            // pagWindow
            //
            this.pagWindow.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgWindow});
            this.pagWindow.Name = "pagWindow";
            this.pagWindow.Text = "Windows";
            this.pagWindow.Visible = false;
            //
            // rpgWindow
            //
            this.rpgWindow.ItemLinks.Add(this.btnHideAll);
            this.rpgWindow.ItemLinks.Add(this.btnDefaultLayout);
            this.rpgWindow.ItemLinks.Add(this.btnProjectTree, true);
            this.rpgWindow.ItemLinks.Add(this.btnDataView);
            this.rpgWindow.ItemLinks.Add(this.btnToolbox);
            this.rpgWindow.ItemLinks.Add(this.btnProperties);
            this.rpgWindow.ItemLinks.Add(this.btnCanLog);
            this.rpgWindow.ItemLinks.Add(this.btnXCPLog);
            this.rpgWindow.ItemLinks.Add(this.btnSysLog);
            this.rpgWindow.ItemLinks.Add(this.btnInfoLog);
            this.rpgWindow.ItemLinks.Add(this.bsiDummy);
            this.rpgWindow.Name = "rpgWindow";
            this.rpgWindow.ShowCaptionButton = false;
            //
            // rpDspFmt
            //
            this.rpDspFmt.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgDspFmt,
            this.rpgDspData,
            this.rpgDspFmtLower,
            this.rpgDspFmtUpper});
            this.rpDspFmt.Name = "rpDspFmt";
            this.rpDspFmt.Text = "Format";
            this.rpDspFmt.Visible = false;
            //
            // rpgDspFmt
            //
            this.rpgDspFmt.ItemLinks.Add(this.btnDspFmtWizard);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtFS, true);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtAlignment);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtBorderStyle);
            this.rpgDspFmt.ItemLinks.Add(this.beiDspFmtForeground);
            this.rpgDspFmt.ItemLinks.Add(this.beiDspFmtBackground);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtCopyTo, true);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtMoveTo);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtChangeTo);
            this.rpgDspFmt.ItemLinks.Add(this.bsiDspFmtArrangement);
            this.rpgDspFmt.Name = "rpgDspFmt";
            this.rpgDspFmt.ShowCaptionButton = false;
            this.rpgDspFmt.Text = "Format";
            //
            // rpgDspData
            //
            this.rpgDspData.ItemLinks.Add(this.beiDspDataLink);
            this.rpgDspData.ItemLinks.Add(this.beiDspDataText);
            this.rpgDspData.Name = "rpgDspData";
            this.rpgDspData.ShowCaptionButton = false;
            this.rpgDspData.Text = "Data";
            //
            // rpgDspFmtLower
            //
            this.rpgDspFmtLower.ItemLinks.Add(this.btnDspFmtLwrUse);
            this.rpgDspFmtLower.ItemLinks.Add(this.btnDspFmtLwrForecolor);
            this.rpgDspFmtLower.ItemLinks.Add(this.btnDspFmtLwrBackcolor);
            this.rpgDspFmtLower.ItemLinks.Add(this.bsiPlaceholder2);
            this.rpgDspFmtLower.ItemLinks.Add(this.btnDspFmtLwrBorderStyle);
            this.rpgDspFmtLower.ItemLinks.Add(this.btnDspFmtLwrLimit);
            this.rpgDspFmtLower.Name = "rpgDspFmtLower";
            this.rpgDspFmtLower.ShowCaptionButton = false;
            this.rpgDspFmtLower.Text = "Conditional Format Lower";
            //
            // rpgDspFmtUpper
            //
            this.rpgDspFmtUpper.ItemLinks.Add(this.btnDspFmtUprUse);
            this.rpgDspFmtUpper.ItemLinks.Add(this.btnDspFmtUprForecolor);
            this.rpgDspFmtUpper.ItemLinks.Add(this.btnDspFmtUprBackcolor);
            this.rpgDspFmtUpper.ItemLinks.Add(this.bsiPlaceholder1);
            this.rpgDspFmtUpper.ItemLinks.Add(this.btnDspFmtUprBorderStyle);
            this.rpgDspFmtUpper.ItemLinks.Add(this.btnDspFmtUprLimit);
            this.rpgDspFmtUpper.Name = "rpgDspFmtUpper";
            this.rpgDspFmtUpper.ShowCaptionButton = false;
            this.rpgDspFmtUpper.Text = "Conditional Format Upper";
            //
            // rpCMFmt
            //
            this.rpCMFmt.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgCMSettings,
            this.rpgCMArrangement});
            this.rpCMFmt.Name = "rpCMFmt";
            this.rpCMFmt.Text = "Format";
            this.rpCMFmt.Visible = false;
            //
            // rpgCMSettings
            //
            this.rpgCMSettings.ItemLinks.Add(this.btnCMWizard);
            this.rpgCMSettings.ItemLinks.Add(this.btnCMDefaultSize);
            this.rpgCMSettings.ItemLinks.Add(this.btnCMMoveTo);
            this.rpgCMSettings.ItemLinks.Add(this.btnCMCopyTo);
            this.rpgCMSettings.ItemLinks.Add(this.btnCMChgTo);
            this.rpgCMSettings.Name = "rpgCMSettings";
            this.rpgCMSettings.ShowCaptionButton = false;
            this.rpgCMSettings.Text = "Settings";
            //
            // rpgCMArrangement
            //
            this.rpgCMArrangement.ItemLinks.Add(this.bsiCMArrangement);
            this.rpgCMArrangement.ItemLinks.Add(this.bsiCMAlign);
            this.rpgCMArrangement.ItemLinks.Add(this.bsiCMSize);
            this.rpgCMArrangement.ItemLinks.Add(this.bsiCMSpace);
            this.rpgCMArrangement.Name = "rpgCMArrangement";
            this.rpgCMArrangement.ShowCaptionButton = false;
            this.rpgCMArrangement.Text = "Arrangement";
            //
            // pagSystem
            //
            this.pagSystem.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgStatus,
            this.rpgRaceMode,
            this.rpgClipboard,
            this.rpgSecurity,
            this.rpgSpecial,
            this.rpgAppearance});
            this.pagSystem.Name = "pagSystem";
            this.pagSystem.Text = "System";
            //
            // rpgStatus
            //
            this.rpgStatus.ItemLinks.Add(this.btnStatus);
            this.rpgStatus.Name = "rpgStatus";
            this.rpgStatus.ShowCaptionButton = false;
            this.rpgStatus.Text = "Status";
            //
            // rpgRaceMode
            //
            this.rpgRaceMode.ItemLinks.Add(this.btnRaceMode);
            this.rpgRaceMode.Name = "rpgRaceMode";
            this.rpgRaceMode.ShowCaptionButton = false;
            this.rpgRaceMode.Text = "Mode";
            //
            // rpgClipboard
            //
            this.rpgClipboard.ItemLinks.Add(this.btnPaste);
            this.rpgClipboard.ItemLinks.Add(this.btnCopy);
            this.rpgClipboard.ItemLinks.Add(this.btnCut);
            this.rpgClipboard.Name = "rpgClipboard";
            this.rpgClipboard.ShowCaptionButton = false;
            this.rpgClipboard.Text = "Clipboard";
            //
            // rpgSecurity
            //
            this.rpgSecurity.ItemLinks.Add(this.bsiLicenseRoles);
            this.rpgSecurity.ItemLinks.Add(this.bsiVisibility);
            this.rpgSecurity.ItemLinks.Add(this.btnProtected);
            this.rpgSecurity.ItemLinks.Add(this.bciSheetLocked);
            this.rpgSecurity.ItemLinks.Add(this.bciOverridePsvRules);
            this.rpgSecurity.Name = "rpgSecurity";
            this.rpgSecurity.ShowCaptionButton = false;
            this.rpgSecurity.Text = "Security";
            //
            // rpgSpecial
            //
            this.rpgSpecial.ItemLinks.Add(this.btnLicense);
            this.rpgSpecial.ItemLinks.Add(this.btnShowAll);
            this.rpgSpecial.Name = "rpgSpecial";
            this.rpgSpecial.ShowCaptionButton = false;
            this.rpgSpecial.Text = "Special";
            //
            // rpgAppearance
            //
            this.rpgAppearance.ItemLinks.Add(this.bsiAppearance);
            this.rpgAppearance.ItemLinks.Add(this.bciShowGrid);
            this.rpgAppearance.ItemLinks.Add(this.bciSnapToGrid);
            this.rpgAppearance.Name = "rpgAppearance";
            this.rpgAppearance.ShowCaptionButton = false;
            this.rpgAppearance.Text = "Appearance";
            //
            // pagLog
            //
            this.pagLog.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgLogStatus,
            this.rpgLogRaceMode,
            this.rpgLogClipboard,
            this.rpgLogRec,
            this.rpgLogGroup,
            this.rpgLogChn});
            this.pagLog.Name = "pagLog";
            this.pagLog.Text = "Logger";
            //
            // rpgLogStatus
            //
            this.rpgLogStatus.ItemLinks.Add(this.btnStatus);
            this.rpgLogStatus.Name = "rpgLogStatus";
            this.rpgLogStatus.ShowCaptionButton = false;
            this.rpgLogStatus.Text = "Status";
            //
            // rpgLogRaceMode
            //
            this.rpgLogRaceMode.ItemLinks.Add(this.btnRaceMode);
            this.rpgLogRaceMode.Name = "rpgLogRaceMode";
            this.rpgLogRaceMode.ShowCaptionButton = false;
            this.rpgLogRaceMode.Text = "Mode";
            //
            // rpgLogClipboard
            //
            this.rpgLogClipboard.ItemLinks.Add(this.btnPaste);
            this.rpgLogClipboard.ItemLinks.Add(this.btnCopy);
            this.rpgLogClipboard.ItemLinks.Add(this.btnCut);
            this.rpgLogClipboard.Name = "rpgLogClipboard";
            this.rpgLogClipboard.ShowCaptionButton = false;
            this.rpgLogClipboard.Text = "Clipboard";
            //
            // rpgLogRec
            //
            this.rpgLogRec.ItemLinks.Add(this.btnLogRecAdd);
            this.rpgLogRec.ItemLinks.Add(this.btnLogRecRename);
            this.rpgLogRec.ItemLinks.Add(this.btnLogRecDelete);
            this.rpgLogRec.Name = "rpgLogRec";
            this.rpgLogRec.ShowCaptionButton = false;
            this.rpgLogRec.Text = "Recording";
            //
            // rpgLogGroup
            //
            this.rpgLogGroup.ItemLinks.Add(this.btnLogGroupAdd);
            this.rpgLogGroup.ItemLinks.Add(this.btnLogGroupRename);
            this.rpgLogGroup.ItemLinks.Add(this.btnLogGroupDelete);
            this.rpgLogGroup.Name = "rpgLogGroup";
            this.rpgLogGroup.ShowCaptionButton = false;
            this.rpgLogGroup.Text = "Group";
            //
            // rpgLogChn
            //
            this.rpgLogChn.ItemLinks.Add(this.btnLogChnAdd);
            this.rpgLogChn.ItemLinks.Add(this.btnLogChnEdit);
            this.rpgLogChn.ItemLinks.Add(this.btnLogChnDelete);
            this.rpgLogChn.Name = "rpgLogChn";
            this.rpgLogChn.ShowCaptionButton = false;
            this.rpgLogChn.Text = "Channel";
            //
            // pagDsp
            //
            this.pagDsp.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgDspStatus,
            this.rpgDspRaceMode,
            this.rpgDspClipboard,
            this.rpgDspPage,
            this.rpgDspPageSet});
            this.pagDsp.Name = "pagDsp";
            this.pagDsp.Text = "Display";
            //
            // rpgDspRaceMode
            //
            this.rpgDspRaceMode.ItemLinks.Add(this.btnRaceMode);
            this.rpgDspRaceMode.Name = "rpgDspRaceMode";
            this.rpgDspRaceMode.ShowCaptionButton = false;
            this.rpgDspRaceMode.Text = "Mode";
            //
            // rpgDspStatus
            //
            this.rpgDspStatus.ItemLinks.Add(this.btnStatus);
            this.rpgDspStatus.Name = "rpgDspStatus";
            this.rpgDspStatus.ShowCaptionButton = false;
            this.rpgDspStatus.Text = "Status";
            //
            // rpgDspClipboard
            //
            this.rpgDspClipboard.ItemLinks.Add(this.btnPaste);
            this.rpgDspClipboard.ItemLinks.Add(this.btnCopy);
            this.rpgDspClipboard.ItemLinks.Add(this.btnCut);
            this.rpgDspClipboard.Name = "rpgDspClipboard";
            this.rpgDspClipboard.ShowCaptionButton = false;
            this.rpgDspClipboard.Text = "Clipboard";
            //
            // rpgDspPage
            //
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageAdd);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageRename);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageDelete);
            this.rpgDspPage.ItemLinks.Add(this.beiDspPageBackground, true);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageShowAlarms);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageShowIds);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageShowGrid);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageSnapToGrid);
            this.rpgDspPage.ItemLinks.Add(this.btnDspPageShowAll);
            this.rpgDspPage.Name = "rpgDspPage";
        }
        #endregion
    }
}
