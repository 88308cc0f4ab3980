namespace RaceCon.GuiLayer {
    internal sealed partial class MainView {
        private void InitializeComponentPart3() {
            #region rbnMain.Pages["pgeDisplayFormat"].Groups["grpDspFmtView"].ItemLinks

            this.bciDspFmtFSLarge.Caption = "Large";
            this.bciDspFmtFSLarge.Id = 103;
            this.bciDspFmtFSLarge.Name = "bciDspFmtFSLarge";
            this.bciDspFmtFSLarge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtFS_Changed);
            this.bciDspFmtFSXLarge.Caption = "XLarge";
            this.bciDspFmtFSXLarge.Id = 104;
            this.bciDspFmtFSXLarge.Name = "bciDspFmtFSXLarge";
            this.bciDspFmtFSXLarge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtFS_Changed);
            this.bciDspFmtFSXXLarge.Caption = "XXLarge";
            this.bciDspFmtFSXXLarge.Id = 105;
            this.bciDspFmtFSXXLarge.Name = "bciDspFmtFSXXLarge";
            this.bciDspFmtFSXXLarge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtFS_Changed);
            this.bciDspFmtFSXXXLarge.Caption = "XXXLarge";
            this.bciDspFmtFSXXXLarge.Id = 106;
            this.bciDspFmtFSXXXLarge.Name = "bciDspFmtFSXXXLarge";
            this.bciDspFmtFSXXXLarge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtFS_Changed);
            this.bsiDspFmtAlignment.Caption = "Alignment";
            this.bsiDspFmtAlignment.Id = 107;
            this.bsiDspFmtAlignment.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtTopLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtTopCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtTopRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtMiddleLeft, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtMiddleCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtMiddleRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtBottomLeft, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtBottomCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtBottomRight)});
            this.bsiDspFmtAlignment.Name = "bsiDspFmtAlignment";
            this.bciDspFmtTopLeft.Caption = "Top Left";
            this.bciDspFmtTopLeft.Id = 108;
            this.bciDspFmtTopLeft.Name = "bciDspFmtTopLeft";
            this.bciDspFmtTopLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtTopCenter.Caption = "Top Center";
            this.bciDspFmtTopCenter.Id = 109;
            this.bciDspFmtTopCenter.Name = "bciDspFmtTopCenter";
            this.bciDspFmtTopCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtTopRight.Caption = "Top Right";
            this.bciDspFmtTopRight.Id = 110;
            this.bciDspFmtTopRight.Name = "bciDspFmtTopRight";
            this.bciDspFmtTopRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtMiddleLeft.Caption = "Middle Left";
            this.bciDspFmtMiddleLeft.Id = 111;
            this.bciDspFmtMiddleLeft.Name = "bciDspFmtMiddleLeft";
            this.bciDspFmtMiddleLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtMiddleCenter.Caption = "Middel Center";
            this.bciDspFmtMiddleCenter.Id = 112;
            this.bciDspFmtMiddleCenter.Name = "bciDspFmtMiddleCenter";
            this.bciDspFmtMiddleCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtMiddleRight.Caption = "Mittle Right";
            this.bciDspFmtMiddleRight.Id = 113;
            this.bciDspFmtMiddleRight.Name = "bciDspFmtMiddleRight";
            this.bciDspFmtMiddleRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtBottomLeft.Caption = "Bottom Left";
            this.bciDspFmtBottomLeft.Id = 114;
            this.bciDspFmtBottomLeft.Name = "bciDspFmtBottomLeft";
            this.bciDspFmtBottomLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtBottomCenter.Caption = "Bottom Center";
            this.bciDspFmtBottomCenter.Id = 115;
            this.bciDspFmtBottomCenter.Name = "bciDspFmtBottomCenter";
            this.bciDspFmtBottomCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bciDspFmtBottomRight.Caption = "Bottom Right";
            this.bciDspFmtBottomRight.Id = 116;
            this.bciDspFmtBottomRight.Name = "bciDspFmtBottomRight";
            this.bciDspFmtBottomRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtAlignment_Changed);
            this.bsiDspFmtBorderStyle.Caption = "Border Style";
            this.bsiDspFmtBorderStyle.Id = 117;
            this.bsiDspFmtBorderStyle.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtNone),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtDoubleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtHorzSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtVertSingleLine)});
            this.bsiDspFmtBorderStyle.Name = "bsiDspFmtBorderStyle";
            this.bciDspFmtNone.Caption = "None";
            this.bciDspFmtNone.Id = 118;
            this.bciDspFmtNone.Name = "bciDspFmtNone";
            this.bciDspFmtNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Changed);
            this.bciDspFmtSingleLine.Caption = "Single Line";
            this.bciDspFmtSingleLine.Id = 119;
            this.bciDspFmtSingleLine.Name = "bciDspFmtSingleLine";
            this.bciDspFmtSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Changed);
            this.bciDspFmtDoubleLine.Caption = "Double Line";
            this.bciDspFmtDoubleLine.Id = 120;
            this.bciDspFmtDoubleLine.Name = "bciDspFmtDoubleLine";
            this.bciDspFmtDoubleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Changed);
            this.bciDspFmtHorzSingleLine.Caption = "Horizontal Single Line";
            this.bciDspFmtHorzSingleLine.Id = 121;
            this.bciDspFmtHorzSingleLine.Name = "bciDspFmtHorzSingleLine";
            this.bciDspFmtHorzSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Changed);
            this.bciDspFmtVertSingleLine.Caption = "Vertical Single Line";
            this.bciDspFmtVertSingleLine.Id = 122;
            this.bciDspFmtVertSingleLine.Name = "bciDspFmtVertSingleLine";
            this.bciDspFmtVertSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Changed);
            this.beiDspFmtForeground.Caption = "Foreground";
            this.beiDspFmtForeground.Edit = this.repositoryItemColorEdit2;
            this.beiDspFmtForeground.Id = 123;
            this.beiDspFmtForeground.Name = "beiDspFmtForeground";
            this.beiDspFmtForeground.EditValueChanged += new System.EventHandler(this.beiDspFmtBackFore_Changed);
            this.repositoryItemColorEdit2.AutoHeight = false;
            this.repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            this.repositoryItemColorEdit2.ShowSystemColors = false;
            this.repositoryItemColorEdit2.ShowWebColors = false;
            this.beiDspFmtBackground.Caption = "Background";
            this.beiDspFmtBackground.Edit = this.repositoryItemColorEdit3;
            this.beiDspFmtBackground.Id = 124;
            this.beiDspFmtBackground.Name = "beiDspFmtBackground";
            this.beiDspFmtBackground.EditValueChanged += new System.EventHandler(this.beiDspFmtBackFore_Changed);
            this.repositoryItemColorEdit3.AutoHeight = false;
            this.repositoryItemColorEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit3.Name = "repositoryItemColorEdit3";
            this.repositoryItemColorEdit3.ShowSystemColors = false;
            this.repositoryItemColorEdit3.ShowWebColors = false;
            this.bsiDspFmtCopyTo.Caption = "Copy to";
            this.bsiDspFmtCopyTo.Id = 125;
            this.bsiDspFmtCopyTo.Name = "bsiDspFmtCopyTo";
            this.bsiDspFmtMoveTo.Caption = "Move to";
            this.bsiDspFmtMoveTo.Id = 126;
            this.bsiDspFmtMoveTo.Name = "bsiDspFmtMoveTo";
            this.bsiDspFmtChangeTo.Caption = "Change to";
            this.bsiDspFmtChangeTo.Id = 127;
            this.bsiDspFmtChangeTo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtChangeToNumeric),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtChangeToLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtChangeToBargraph)});
            this.bsiDspFmtChangeTo.Name = "bsiDspFmtChangeTo";
            this.btnDspFmtChangeToNumeric.Caption = "Numeric Element";
            this.btnDspFmtChangeToNumeric.Id = 223;
            this.btnDspFmtChangeToNumeric.Name = "btnDspFmtChangeToNumeric";
            this.btnDspFmtChangeToNumeric.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtChangeTo_Click);
            this.btnDspFmtChangeToLabel.Caption = "Label Element";
            this.btnDspFmtChangeToLabel.Id = 224;
            this.btnDspFmtChangeToLabel.Name = "btnDspFmtChangeToLabel";
            this.btnDspFmtChangeToLabel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtChangeTo_Click);
            this.btnDspFmtChangeToBargraph.Caption = "Bargraph Element";
            this.btnDspFmtChangeToBargraph.Id = 225;
            this.btnDspFmtChangeToBargraph.Name = "btnDspFmtChangeToBargraph";
            this.btnDspFmtChangeToBargraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtChangeTo_Click);
            this.bsiDspFmtArrangement.Caption = "Arrangement";
            this.bsiDspFmtArrangement.Id = 128;
            this.bsiDspFmtArrangement.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspBringToFront),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspBringForward),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspSendBackward),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspSendToBack)});
            this.bsiDspFmtArrangement.Name = "bsiDspFmtArrangement";
            this.bsiDspFmtArrangement.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnDspBringToFront.Caption = "Bring to Front";
            this.btnDspBringToFront.Id = 129;
            this.btnDspBringToFront.Name = "btnDspBringToFront";
            this.btnDspBringToFront.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtArrangement_Click);
            this.btnDspBringForward.Caption = "Bring forward";
            this.btnDspBringForward.Id = 130;
            this.btnDspBringForward.Name = "btnDspBringForward";
            this.btnDspBringForward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtArrangement_Click);
            this.btnDspSendBackward.Caption = "Send backward";
            this.btnDspSendBackward.Id = 131;
            this.btnDspSendBackward.Name = "btnDspSendBackward";
            this.btnDspSendBackward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtArrangement_Click);
            this.btnDspSendToBack.Caption = "Send to Back";
            this.btnDspSendToBack.Id = 132;
            this.btnDspSendToBack.Name = "btnDspSendToBack";
            this.btnDspSendToBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtArrangement_Click);

            #endregion
            #region rbnMain.Pages["pgeDisplayFormat"].Groups["grpDspFmtData"].ItemLinks

            this.beiDspDataLink.Caption = "Channel:";
            this.beiDspDataLink.Edit = this.repositoryItemPopupContainerEdit1;
            this.beiDspDataLink.EditWidth = 100;
            this.beiDspDataLink.Id = 133;
            this.beiDspDataLink.Name = "beiDspDataLink";
            this.beiDspDataLink.EditValueChanged += new System.EventHandler(this.beiDspDataLink_EditValueChanged);
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.beiDspDataText.Caption = "Text";
            this.beiDspDataText.Edit = this.repositoryItemTextEdit1;
            this.beiDspDataText.EditWidth = 100;
            this.beiDspDataText.Id = 134;
            this.beiDspDataText.Name = "beiDspDataText";
            this.beiDspDataText.EditValueChanged += new System.EventHandler(this.beiDspDataText_EditValueChanged);
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";

            #endregion
            #region rbnMain.Pages["pgeDisplayFormat"].Groups["grpDspFmtLwrLim"].ItemLinks

            this.btnDspFmtLwrUse.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnDspFmtLwrUse.Caption = "Use Lower Limit";
            this.btnDspFmtLwrUse.Id = 136;
            this.btnDspFmtLwrUse.Name = "btnDspFmtLwrUse";
            this.btnDspFmtLwrUse.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtUse_Click);
            this.btnDspFmtLwrForecolor.Caption = "Forecolor";
            this.btnDspFmtLwrForecolor.Edit = this.repositoryItemColorEdit4;
            this.btnDspFmtLwrForecolor.Id = 137;
            this.btnDspFmtLwrForecolor.Name = "btnDspFmtLwrForecolor";
            this.btnDspFmtLwrForecolor.EditValueChanged += new System.EventHandler(this.btnDspFmtColor_Changed);
            this.repositoryItemColorEdit4.AutoHeight = false;
            this.repositoryItemColorEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit4.Name = "repositoryItemColorEdit4";
            this.repositoryItemColorEdit4.ShowSystemColors = false;
            this.repositoryItemColorEdit4.ShowWebColors = false;
            this.btnDspFmtLwrBackcolor.Caption = "Backcolor";
            this.btnDspFmtLwrBackcolor.Edit = this.repositoryItemColorEdit5;
            this.btnDspFmtLwrBackcolor.Id = 138;
            this.btnDspFmtLwrBackcolor.Name = "btnDspFmtLwrBackcolor";
            this.btnDspFmtLwrBackcolor.EditValueChanged += new System.EventHandler(this.btnDspFmtColor_Changed);
            this.repositoryItemColorEdit5.AutoHeight = false;
            this.repositoryItemColorEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit5.Name = "repositoryItemColorEdit5";
            this.repositoryItemColorEdit5.ShowSystemColors = false;
            this.repositoryItemColorEdit5.ShowWebColors = false;
            this.btnDspFmtLwrBorderStyle.Caption = "Border Style";
            this.btnDspFmtLwrBorderStyle.Id = 139;
            this.btnDspFmtLwrBorderStyle.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtLwrNone),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtLwrSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtLwrDoubleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtLwrHSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciDspFmtLwrVSingleLine)});
            this.btnDspFmtLwrBorderStyle.Name = "btnDspFmtLwrBorderStyle";
            this.bciDspFmtLwrNone.Caption = "None";
            this.bciDspFmtLwrNone.Id = 147;
            this.bciDspFmtLwrNone.Name = "bciDspFmtLwrNone";
            this.bciDspFmtLwrNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.bciDspFmtLwrSingleLine.Caption = "Single Line";
            this.bciDspFmtLwrSingleLine.Id = 148;
            this.bciDspFmtLwrSingleLine.Name = "bciDspFmtLwrSingleLine";
            this.bciDspFmtLwrSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.bciDspFmtLwrDoubleLine.Caption = "Double Line";
            this.bciDspFmtLwrDoubleLine.Id = 149;
            this.bciDspFmtLwrDoubleLine.Name = "bciDspFmtLwrDoubleLine";
            this.bciDspFmtLwrDoubleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.bciDspFmtLwrHSingleLine.Caption = "Horizontal Single Line";
            this.bciDspFmtLwrHSingleLine.Id = 150;
            this.bciDspFmtLwrHSingleLine.Name = "bciDspFmtLwrHSingleLine";
            this.bciDspFmtLwrHSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.bciDspFmtLwrVSingleLine.Caption = "Vertical Single Line";
            this.bciDspFmtLwrVSingleLine.Id = 151;
            this.bciDspFmtLwrVSingleLine.Name = "bciDspFmtLwrVSingleLine";
            this.bciDspFmtLwrVSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtLwrLimit.Caption = "Limit";
            this.btnDspFmtLwrLimit.Edit = this.repositoryItemSpinEdit1;
            this.btnDspFmtLwrLimit.Id = 140;
            this.btnDspFmtLwrLimit.Name = "btnDspFmtLwrLimit";
            this.btnDspFmtLwrLimit.EditValueChanged += new System.EventHandler(this.btnDspFmtLimit_Changed);
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.bsiPlaceholder2.Id = 142;
            this.bsiPlaceholder2.Name = "bsiPlaceholder2";
            this.bsiPlaceholder2.TextAlignment = System.Drawing.StringAlignment.Near;

            #endregion
            #region rbnMain.Pages["pgeDisplayFormat"].Groups["grpDspFmtUprLim"].ItemLinks

            this.btnDspFmtUprForecolor.Caption = "Forecolor";
            this.btnDspFmtUprForecolor.Edit = this.repositoryItemColorEdit6;
            this.btnDspFmtUprForecolor.Id = 153;
            this.btnDspFmtUprForecolor.Name = "btnDspFmtUprForecolor";
            this.btnDspFmtUprForecolor.EditValueChanged += new System.EventHandler(this.btnDspFmtColor_Changed);
            this.repositoryItemColorEdit6.AutoHeight = false;
            this.repositoryItemColorEdit6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit6.Name = "repositoryItemColorEdit6";
            this.repositoryItemColorEdit6.ShowSystemColors = false;
            this.repositoryItemColorEdit6.ShowWebColors = false;
            this.btnDspFmtUprUse.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnDspFmtUprUse.Caption = "Use Upper Limit";
            this.btnDspFmtUprUse.Id = 154;
            this.btnDspFmtUprUse.Name = "btnDspFmtUprUse";
            this.btnDspFmtUprUse.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDspFmtUse_Click);
            this.btnDspFmtUprBackcolor.Caption = "Backcolor";
            this.btnDspFmtUprBackcolor.Edit = this.repositoryItemColorEdit7;
            this.btnDspFmtUprBackcolor.Id = 155;
            this.btnDspFmtUprBackcolor.Name = "btnDspFmtUprBackcolor";
            this.btnDspFmtUprBackcolor.EditValueChanged += new System.EventHandler(this.btnDspFmtColor_Changed);
            this.repositoryItemColorEdit7.AutoHeight = false;
            this.repositoryItemColorEdit7.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit7.Name = "repositoryItemColorEdit7";
            this.repositoryItemColorEdit7.ShowSystemColors = false;
            this.repositoryItemColorEdit7.ShowWebColors = false;
            this.bsiPlaceholder1.Id = 156;
            this.bsiPlaceholder1.Name = "bsiPlaceholder1";
            this.bsiPlaceholder1.TextAlignment = System.Drawing.StringAlignment.Near;
            this.btnDspFmtUprBorderStyle.Caption = "Border Style";
            this.btnDspFmtUprBorderStyle.Id = 157;
            this.btnDspFmtUprBorderStyle.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtUprNone),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtUprSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtUprDoubleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtUprHSingleLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDspFmtUprVSingleLine)});
            this.btnDspFmtUprBorderStyle.Name = "btnDspFmtUprBorderStyle";
            this.btnDspFmtUprNone.Caption = "None";
            this.btnDspFmtUprNone.Id = 159;
            this.btnDspFmtUprNone.Name = "btnDspFmtUprNone";
            this.btnDspFmtUprNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtUprSingleLine.Caption = "Single Line";
            this.btnDspFmtUprSingleLine.Id = 160;
            this.btnDspFmtUprSingleLine.Name = "btnDspFmtUpperSingleLine";
            this.btnDspFmtUprSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtUprDoubleLine.Caption = "Double Line";
            this.btnDspFmtUprDoubleLine.Id = 161;
            this.btnDspFmtUprDoubleLine.Name = "btnDspFmtUprDoubleLine";
            this.btnDspFmtUprDoubleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtUprHSingleLine.Caption = "Horizontal Single Line";
            this.btnDspFmtUprHSingleLine.Id = 162;
            this.btnDspFmtUprHSingleLine.Name = "btnDspFmtUprHSingleLine";
            this.btnDspFmtUprHSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtUprVSingleLine.Caption = "Vertical Single Line";
            this.btnDspFmtUprVSingleLine.Id = 163;
            this.btnDspFmtUprVSingleLine.Name = "btnDspFmtUprVSingleLine";
            this.btnDspFmtUprVSingleLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciDspFmtBorderStyle_Click);
            this.btnDspFmtUprLimit.Caption = "Limit";
            this.btnDspFmtUprLimit.Edit = this.repositoryItemSpinEdit2;
            this.btnDspFmtUprLimit.Id = 158;
            this.btnDspFmtUprLimit.Name = "btnDspFmtUprLimit";
            this.btnDspFmtUprLimit.EditValueChanged += new System.EventHandler(this.btnDspFmtLimit_Changed);
            this.repositoryItemSpinEdit2.AutoHeight = false;
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit2.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";

            #endregion
            #region rbnMain.Pages["pgeRecord"].Groups["grpRecordingControl"].ItemLinks

            this.btnRecordingOptions.Caption = "Options...";
            this.btnRecordingOptions.Id = 167;
            this.btnRecordingOptions.Name = "btnRecordingOptions";
            this.btnRecordingOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRecordingOptions_Click);

            #endregion
            #region rbnMain.Pages["pgeMeasurement"].Groups["grpMeasLists"].ItemLinks

            this.btnCMFolderAdd.Caption = "Add";
            this.btnCMFolderAdd.Id = 168;
            this.btnCMFolderAdd.Name = "btnCMFolderAdd";
            this.btnCMFolderAdd.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMFolderAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMFolderAdd_Click);
            this.btnCMFolderRename.Caption = "Rename";
            this.btnCMFolderRename.Id = 169;
            this.btnCMFolderRename.Name = "btnCMFolderRename";
            this.btnCMFolderRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMFolderRename_Click);
            this.btnCMFolderDelete.Caption = "Delete";
            this.btnCMFolderDelete.Id = 170;
            this.btnCMFolderDelete.Name = "btnCMFolderDelete";
            this.btnCMFolderDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMFolderDelete_Click);
            this.btnCMSheetAdd.Caption = "Add";
            this.btnCMSheetAdd.Id = 171;
            this.btnCMSheetAdd.Name = "btnCMSheetAdd";
            this.btnCMSheetAdd.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMSheetAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSheetAdd_Click);
            this.btnCMSheetRename.Caption = "Rename";
            this.btnCMSheetRename.Id = 172;
            this.btnCMSheetRename.Name = "btnCMSheetRename";
            this.btnCMSheetRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSheetRename_Click);
            this.btnCMSheetDelete.Caption = "Delete";
            this.btnCMSheetDelete.Id = 173;
            this.btnCMSheetDelete.Name = "btnCMSheetDelete";
            this.btnCMSheetDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSheetDelete_Click);

            #endregion
            #region rbnMain.Pages["pgeMeasurement"].Groups["grpMeasControl"].ItemLinks

            this.btnCMMeasuring.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnCMMeasuring.Caption = "Measuring";
            this.btnCMMeasuring.Id = 174;
            this.btnCMMeasuring.Name = "btnCMMeasuring";
            this.btnCMMeasuring.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMMeasuring.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMMeasuring_Click);
            this.btnCMRecording.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.CheckDropDown;
            this.btnCMRecording.Caption = "Recording";
            this.btnCMRecording.DropDownControl = this.pmRecordingOptions;
            this.btnCMRecording.Id = 175;
            this.btnCMRecording.Name = "btnCMRecording";
            this.btnCMRecording.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMRecording.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMRecording_Click);
            this.pmRecordingOptions.ItemLinks.Add(this.btnRecordingOptions);
            this.pmRecordingOptions.Name = "pmRecordingOptions";
            this.pmRecordingOptions.Ribbon = this.rbnMain;
            this.btnCMRates.Caption = "Rates";
            this.btnCMRates.Id = 176;
            this.btnCMRates.Name = "btnCMRates";
            this.btnCMRates.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMRates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMRates_Click);

            #endregion
            #region rbnMain.Pages["pgeMeasurement"].Groups["grpMeasDataExchange"].ItemLinks

            this.bsiCMDataDevice.Caption = "Device";
            this.bsiCMDataDevice.Id = 177;
            this.bsiCMDataDevice.Name = "bsiCMDataDevice";
            this.bsiCMDataDevice.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMDataWP.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.CheckDropDown;
            this.btnCMDataWP.Caption = "WP";
            this.btnCMDataWP.DropDownControl = this.pmCMDataWP;
            this.btnCMDataWP.Id = 178;
            this.btnCMDataWP.Name = "btnCMDataWP";
            this.btnCMDataWP.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMDataWP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.pmCMDataWP.ItemLinks.Add(this.btnCMLoadFromFile);
            this.pmCMDataWP.ItemLinks.Add(this.btnCMSaveToFile);
            this.pmCMDataWP.ItemLinks.Add(this.btnCMImportFile);
            this.pmCMDataWP.ItemLinks.Add(this.btnCMExportFile);
            this.pmCMDataWP.Name = "pmCMDataWP";
            this.pmCMDataWP.Ribbon = this.rbnMain;
            this.btnCMLoadFromFile.Caption = "Load from File...";
            this.btnCMLoadFromFile.Id = 201;
            this.btnCMLoadFromFile.Name = "btnCMLoadFromFile";
            this.btnCMLoadFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSaveLoad_Click);
            this.btnCMSaveToFile.Caption = "Save to File...";
            this.btnCMSaveToFile.Id = 202;
            this.btnCMSaveToFile.Name = "btnCMSaveToFile";
            this.btnCMSaveToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSaveLoad_Click);
            this.btnCMImportFile.Caption = "Import Parameter File...";
            this.btnCMImportFile.Id = 203;
            this.btnCMImportFile.Name = "btnCMImportFile";
            this.btnCMImportFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSaveLoad_Click);
            this.btnCMExportFile.Caption = "Export Parameter File...";
            this.btnCMExportFile.Id = 204;
            this.btnCMExportFile.Name = "btnCMExportFile";
            this.btnCMExportFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMSaveLoad_Click);
            this.btnCMDataWP2RP.Id = 179;
            this.btnCMDataWP2RP.Name = "btnCMDataWP2RP";
            this.btnCMDataWP2RP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataDiffCount.Caption = "Diff Count: 0";
            this.btnCMDataDiffCount.Id = 180;
            this.btnCMDataDiffCount.Name = "btnCMDataDiffCount";
            this.btnCMDataDiffCount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataRP2WP.Id = 181;
            this.btnCMDataRP2WP.Name = "btnCMDataRP2WP";
            this.btnCMDataRP2WP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataRP.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnCMDataRP.Caption = "RP";
            this.btnCMDataRP.Id = 182;
            this.btnCMDataRP.Name = "btnCMDataRP";
            this.btnCMDataRP.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMDataRP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataCreateDataset.Caption = "Create Dataset";
            this.btnCMDataCreateDataset.Id = 183;
            this.btnCMDataCreateDataset.Name = "btnCMDataCreateDataset";
            this.btnCMDataCreateDataset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataOpenDataset.Caption = "Open Dataset";
            this.btnCMDataOpenDataset.Id = 184;
            this.btnCMDataOpenDataset.Name = "btnCMDataOpenDataset";
            this.btnCMDataOpenDataset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);
            this.btnCMDataMergeCompare.Caption = "Merge / Compare";
            this.btnCMDataMergeCompare.Id = 185;
            this.btnCMDataMergeCompare.Name = "btnCMDataMergeCompare";
            this.btnCMDataMergeCompare.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMData_Click);

            #endregion
            #region rbnMain.Pages["pgeMeasurement"].Groups["grpMeasGridWizard"].ItemLinks

            this.btnCMShowGrid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnCMShowGrid.Caption = "Show Grid";
            this.btnCMShowGrid.Id = 186;
            this.btnCMShowGrid.Name = "btnCMShowGrid";
            this.btnCMShowGrid.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMShowGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMShowGrid_Click);
            this.btnCMWizard.Caption = "Wizard";
            this.btnCMWizard.Id = 187;
            this.btnCMWizard.Name = "btnCMWizard";
            this.btnCMWizard.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMWizard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMWizard_ItemClick);
            this.btnCMDefaultSize.Caption = "Default Size";
            this.btnCMDefaultSize.Id = 188;
            this.btnCMDefaultSize.Name = "btnCMDefaultSize";
            this.btnCMDefaultSize.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnCMDefaultSize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMDefaultSize_ItemClick);

            #endregion
            #region rbnMain.Pages["pgeMeasurement"].Groups["grpMeasConv"].ItemLinks

            this.btnCMMoveTo.Caption = "Move to Measurement List";
            this.btnCMMoveTo.Id = 190;
            this.btnCMMoveTo.Name = "btnCMMoveTo";
            this.btnCMCopyTo.Caption = "Copy to New";
            this.btnCMCopyTo.Id = 191;
            this.btnCMCopyTo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToGauge),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToKnob),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToValue),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToHBargraph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToTemp),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToVBargraph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToMeas),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToNumeric),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToBits),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMCopyToOsci)});
            this.btnCMCopyTo.Name = "btnCMCopyTo";
            this.btnCMCopyToGauge.Caption = "Circular Gauge";
            this.btnCMCopyToGauge.Id = 236;
            this.btnCMCopyToGauge.Name = "btnCMCopyToGauge";
            this.btnCMCopyToGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToKnob.Caption = "Knob";
            this.btnCMCopyToKnob.Id = 244;
            this.btnCMCopyToKnob.Name = "btnCMCopyToKnob";
            this.btnCMCopyToKnob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToValue.Caption = "Value";
            this.btnCMCopyToValue.Id = 245;
            this.btnCMCopyToValue.Name = "btnCMCopyToValue";
            this.btnCMCopyToValue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToHBargraph.Caption = "Horizontal Bargraph";
            this.btnCMCopyToHBargraph.Id = 237;
            this.btnCMCopyToHBargraph.Name = "btnCMCopyToHBargraph";
            this.btnCMCopyToHBargraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToTemp.Caption = "Temperature Bargraph";
            this.btnCMCopyToTemp.Id = 238;
            this.btnCMCopyToTemp.Name = "btnCMCopyToTemp";
            this.btnCMCopyToTemp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToVBargraph.Caption = "Vertical Bargraph";
            this.btnCMCopyToVBargraph.Id = 239;
            this.btnCMCopyToVBargraph.Name = "btnCMCopyToVBargraph";
            this.btnCMCopyToVBargraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToMeas.Caption = "Measurement Label";
            this.btnCMCopyToMeas.Id = 240;
            this.btnCMCopyToMeas.Name = "btnCMCopyToMeas";
            this.btnCMCopyToMeas.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToNumeric.Caption = "Numeric Indicator";
            this.btnCMCopyToNumeric.Id = 241;
            this.btnCMCopyToNumeric.Name = "btnCMCopyToNumeric";
            this.btnCMCopyToNumeric.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToBits.Caption = "Bit-LEDs";
            this.btnCMCopyToBits.Id = 242;
            this.btnCMCopyToBits.Name = "btnCMCopyToBits";
            this.btnCMCopyToBits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMCopyToOsci.Caption = "Oscilloscope";
            this.btnCMCopyToOsci.Id = 243;
            this.btnCMCopyToOsci.Name = "btnCMCopyToOsci";
            this.btnCMCopyToOsci.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMCopyTo_Click);
            this.btnCMChgTo.Caption = "Change to";
            this.btnCMChgTo.Id = 192;
            this.btnCMChgTo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToGauge),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToKnob),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToValue),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToHBargraph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToTemp),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToVBargraph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToMeas),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToNumeric),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToBits),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCMChgToOsci)});
            this.btnCMChgTo.Name = "btnCMChgTo";
            this.btnCMChgToGauge.Caption = "Circular Gauge";
            this.btnCMChgToGauge.Id = 228;
            this.btnCMChgToGauge.Name = "btnCMChgToGauge";
            this.btnCMChgToGauge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToKnob.Caption = "Knob";
            this.btnCMChgToKnob.Id = 236;
            this.btnCMChgToKnob.Name = "btnCMChgToKnob";
            this.btnCMChgToKnob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToValue.Caption = "Value";
            this.btnCMChgToValue.Id = 228;
            this.btnCMChgToValue.Name = "btnCMChgToValue";
            this.btnCMChgToValue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToHBargraph.Caption = "Horizontal Bargraph";
            this.btnCMChgToHBargraph.Id = 229;
            this.btnCMChgToHBargraph.Name = "btnCMChgToHBargraph";
            this.btnCMChgToHBargraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToTemp.Caption = "Temperature Gauge";
            this.btnCMChgToTemp.Id = 231;
            this.btnCMChgToTemp.Name = "btnCMChgToTemp";
            this.btnCMChgToTemp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToVBargraph.Caption = "Vertical Bargraph";
            this.btnCMChgToVBargraph.Id = 230;
            this.btnCMChgToVBargraph.Name = "btnCMChgToVBargraph";
            this.btnCMChgToVBargraph.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToMeas.Caption = "Measurement Label";
            this.btnCMChgToMeas.Id = 232;
            this.btnCMChgToMeas.Name = "btnCMChgToMeas";
            this.btnCMChgToMeas.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);
            this.btnCMChgToNumeric.Caption = "Numeric Indicator";
            this.btnCMChgToNumeric.Id = 233;
            this.btnCMChgToNumeric.Name = "btnCMChgToNumeric";
            this.btnCMChgToNumeric.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCMChgTo_Click);

            #endregion
        }   // InitializeComponentPart3()
    }
}
