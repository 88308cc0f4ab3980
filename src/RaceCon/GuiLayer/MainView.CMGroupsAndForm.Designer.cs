using System;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using GardeVik.Dialogs;
using RaceCon.Model;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Ribbon;

namespace RaceCon.GuiLayer
{
    internal sealed partial class MainView : ApplicationForm, RaceCon.Model.IToolBoxObserver, IPropertyGrid, RaceCon.Model.Signals.IExportAsSDF, IToolboxControlSwitch, RaceCon.Model.IBoxElementObserver, TaskDialog.ITaskDialogOwner, RaceCon.Model.INotificationHandler
    {
        #region Private Methods
        #region Initialize Component
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart5()
        {
            //
            // rpgDspPage
            //
            rpgDspPage.ShowCaptionButton = false;
            rpgDspPage.Text = "Page";
            //
            // rpgDspPageSet
            //
            this.rpgDspPageSet.ItemLinks.Add(btnDspPageSet);
            rpgDspPageSet.Name = "rpgDspPageSet";
            rpgDspPageSet.ShowCaptionButton = false;
            rpgDspPageSet.Text = "Page Set";
            //
            // pagCM
            //
            pagCM.Groups.AddRange(new RibbonPageGroup[] {
          this.rpgCMStatus,
          this.rpgCMRaceMode,
          this.rpgCMClipboard,
          this.rpgCMFolder,
          this.rpgCMSheet,
   this.rpgCMMeasuring,
          this.rpgCMData});
            pagCM.Name = "pagCM";
            pagCM.Text = "Calibration/Measurement";
            //
            // rpgCMStatus
            //
            this.rpgCMStatus.ItemLinks.Add(btnStatus);
            rpgCMStatus.Name = "rpgCMStatus";
            rpgCMStatus.ShowCaptionButton = false;
            rpgCMStatus.Text = "Status";
            //
            // rpgCMRaceMode
            //
            this.rpgCMRaceMode.ItemLinks.Add(btnRaceMode);
            rpgCMRaceMode.Name = "rpgCMRaceMode";
            rpgCMRaceMode.ShowCaptionButton = false;
            rpgCMRaceMode.Text = "Mode";
            //
            // rpgCMClipboard
            //
            this.rpgCMClipboard.ItemLinks.Add(btnPaste);
            this.rpgCMClipboard.ItemLinks.Add(btnCopy);
            this.rpgCMClipboard.ItemLinks.Add(btnCut);
            rpgCMClipboard.Name = "rpgCMClipboard";
            rpgCMClipboard.ShowCaptionButton = false;
            rpgCMClipboard.Text = "Clipboard";
            //
            // rpgCMFolder
            //
            this.rpgCMFolder.ItemLinks.Add(btnCMFolderAdd);
            this.rpgCMFolder.ItemLinks.Add(btnCMFolderRename);
            this.rpgCMFolder.ItemLinks.Add(btnCMFolderDelete);
            rpgCMFolder.Name = "rpgCMFolder";
            rpgCMFolder.ShowCaptionButton = false;
            rpgCMFolder.Text = "Folder";
            //
            // rpgCMSheet
            //
            this.rpgCMSheet.ItemLinks.Add(this.btnCMSheetAdd);
            this.rpgCMSheet.ItemLinks.Add(this.btnCMSheetRename);
            this.rpgCMSheet.ItemLinks.Add(this.btnCMSheetDelete);
            this.rpgCMSheet.ItemLinks.Add(this.btnCMShowGrid, true);
            rpgCMSheet.Name = "rpgCMSheet";
            rpgCMSheet.ShowCaptionButton = false;
            rpgCMSheet.Text = "Sheet";
            //
            // rpgCMMeasuring
            //
            this.rpgCMMeasuring.ItemLinks.Add(this.btnCMMeasuring);
            this.rpgCMMeasuring.ItemLinks.Add(this.btnCMRecording);
            this.rpgCMMeasuring.ItemLinks.Add(this.btnCMRates);
            rpgCMMeasuring.Name = "rpgCMMeasuring";
            rpgCMMeasuring.ShowCaptionButton = false;
            rpgCMMeasuring.Text = "Measuring";
            //
            // rpgCMData
            //
            this.rpgCMData.ItemLinks.Add(this.bsiCMDataDevice);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataWP);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataWP2RP);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataDiffCount);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataRP2WP);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataRP);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataCreateDataset, true);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataOpenDataset);
            this.rpgCMData.ItemLinks.Add(this.btnCMDataMergeCompare);
            rpgCMData.Name = "rpgCMData";
            rpgCMData.ShowCaptionButton = false;
            rpgCMData.Text = "Data";

            //
            // rsbStatusBar
            //
            this.rsbStatusBar.ItemLinks.Add(beiProgressBar);
            this.rsbStatusBar.ItemLinks.Add(bsiStatus);
            this.rsbStatusBar.ItemLinks.Add(bsiErrorNotification);
            this.rsbStatusBar.ItemLinks.Add(bsiFaultMemoryStatus);
            this.rsbStatusBar.ItemLinks.Add(bsiSelectionContext);
            this.rsbStatusBar.ItemLinks.Add(bsiCANIndicator);
            this.rsbStatusBar.ItemLinks.Add(bsiLANIndicator);
            rsbStatusBar.Location = new Point(0, 988);
            rsbStatusBar.Name = "rsbStatusBar";
            rsbStatusBar.Ribbon = rbnMain;
            rsbStatusBar.Size = new Size(1270, 31);
            rsbStatusBar.MouseLeave += new EventHandler(rsbStatusBar_MouseLeave);
            rsbStatusBar.MouseMove += new MouseEventHandler(rsbStatusBar_MouseMove);
            //
            // DocumentManager
            //
            DocumentManager.ContainerControl = this;
            DocumentManager.View = DocumentView;
            DocumentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            DocumentView});
            //
            // DocumentView
            //
            DocumentView.DocumentGroupProperties.ShowDocumentSelectorButton = false;
            DocumentView.DocumentProperties.AllowAnimation = false;
            DocumentView.DocumentProperties.AllowFloat = false;
            DocumentView.DocumentProperties.AllowFloatOnDoubleClick = false;
            DocumentView.DocumentProperties.ShowInDocumentSelector = false;
            DocumentView.DocumentProperties.ShowPinButton = false;
            DocumentView.LoadingIndicatorProperties.Caption = "Loading...";
            DocumentView.LoadingIndicatorProperties.Description = "The current view is being loaded. Please wait...";
            DocumentView.RootContainer.Element = null;
            DocumentView.DocumentActivated += new DocumentEventHandler(DocumentView_DocumentActivated);
            DocumentView.DocumentDeactivated += new DocumentEventHandler(DocumentView_DocumentDeactivated);
            DocumentView.ShowingDockGuides += new ShowingDockGuidesEventHandler(DocumentViewShowingDockGuides);
            DocumentView.PopupMenuShowing += new PopupMenuShowingEventHandler(DocumentViewPopupMenuShowing);
            DocumentView.BeginFloating += new DocumentCancelEventHandler(DocumentView_BeginFloating);
            DocumentView.EndDocking += new DocumentEventHandler(DocumentViewEndDocking);
            DocumentView.QueryControl += new QueryControlEventHandler(DocumentViewQueryControl);
            DocumentView.TabMouseActivating += new DocumentCancelEventHandler(DocumentViewTabMouseActivating);
            //
            // MainView
            //
            AllowDrop = true;
            AllowFormGlass = DefaultBoolean.True;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1270, 1019);
            Controls.Add(ccDspPageSet);
            Controls.Add(dpToolbox);
            Controls.Add(dpProject);
            Controls.Add(panelContainer1);
            Controls.Add(rsbStatusBar);
            Controls.Add(rbnMain);
            IsMdiContainer = true;
            Name = "MainView";
            this.Ribbon = rbnMain;
            this.StatusBar = rsbStatusBar;
            DragOver += new DragEventHandler(this.MainView_DragOver);
            ((System.ComponentModel.ISupportInitialize)(this.nbCtrl)).EndInit();
            this.nbCtrl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.dpProperties.ResumeLayout(false);
            this.dpProject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rbnMainApplicationMenuRight)).EndInit();
            this.rbnMainApplicationMenuRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mruPane)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbnMainApplicationMenuBottom)).EndInit();
            this.rbnMainApplicationMenuBottom.ResumeLayout(false);
            this.panelContainer1.ResumeLayout(false);
            this.dpData.ResumeLayout(false);
            this.pnlDummy.ResumeLayout(false);
            this.dpInfoLog.ResumeLayout(false);
            this.dpCANLog.ResumeLayout(false);
            this.dpXCPLog.ResumeLayout(false);
            this.dpSYSLog.ResumeLayout(false);
            this.dpToolbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rbnMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmProtection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmRecordingOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmCMDataWP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccDspPageSet)).EndInit();
            this.ccDspPageSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
