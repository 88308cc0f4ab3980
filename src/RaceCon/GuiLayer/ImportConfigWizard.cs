/*
 * Runs a two-page import wizard over an ImportManager: the Select page hosts ImportPageProject and
 * the Ambiguity page ImportPageLabels, swapped in the same table cell by SetPage. Each page change
 * ends in UpdateWizardUi, which recompiles link resolution data, counts replaced and inserted
 * nodes, and enables Finish only when the manager's consistency and blocking checks pass. Finish
 * runs the import; Cancel may delete the Import folder, and every close removes invalid links from
 * the current box and clears the import box unless the result is OK. A non-Ok import result shows
 * only an error message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Model;
using RaceCon.Common;
using GardeVik;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;

namespace RaceCon.GuiLayer
{
    public sealed partial class ImportConfigWizard : DialogForm
    {
        private readonly ImportManager mManager;
        private WizardPages mCurrentPage;
        /// <summary>
        /// The two page controls are created once per wizard and reused; SetPage keeps only one of
        /// them in tlpMain at a time.
        /// </summary>
        private readonly ImportPageProject ctrlProject;
        private readonly ImportPageLabels ctrlLabels;


        /// <summary>
        /// Shared setup that both public constructors chain to with this().
        /// </summary>
        private ImportConfigWizard()
        {
            InitializeComponent();
            HeaderImage = App.Properties.Resources.Import_32;
            tlpMain.Dock = DockStyle.Fill;

        }

        public ImportConfigWizard(ImportResult importResult, ImportManager importManager, string fileName) : this()
        {
            mManager = importManager;
           
            Text = String.Format(App.Properties.Resources.strImport, Path.GetFileName(fileName), mManager.ImportVersion);
            // Non-Ok results return before the page controls are created, so both stay null and
            // the wizard shows only a large centered label with the result's description over the
            // hidden table.
            if (importResult != ImportResult.Ok)
            {
                tlpMain.Visible = false;
                HeaderText = String.Format(App.Properties.Resources.strImportErr, Path.GetFileName(fileName));
                Label lb = new Label();
                lb.Dock = DockStyle.Fill;
                lb.AutoEllipsis = true;
                lb.Font = new Font(Font.FontFamily, 14, FontStyle.Bold);
                lb.Text = importResult.GetDescription();
                lb.TextAlign = ContentAlignment.MiddleCenter;
                Controls.Add(lb);
                lb.BringToFront();
                return;
            }

            ctrlProject = new ImportPageProject(mManager, this);
            ctrlLabels = new ImportPageLabels(mManager, this);
            ctrlProject.Dock = DockStyle.Fill;
            ctrlLabels.Dock = DockStyle.Fill;


            SetPage(WizardPages.Select);

        }

        /// <summary>
        /// Same page setup as the other constructor, without checking an import result or setting
        /// the title.
        /// </summary>
        public ImportConfigWizard(ImportManager importManager) : this()
        {
            mManager = importManager;
            ctrlProject = new ImportPageProject(mManager, this);
            ctrlLabels = new ImportPageLabels(mManager, this);
            ctrlProject.Dock = DockStyle.Fill;
            ctrlLabels.Dock = DockStyle.Fill;
            SetPage(WizardPages.Select);
        }

        /// <summary>
        /// Back and Next step by subtracting or adding one to the numeric value, so the declared
        /// order Select = 0, Ambiguity = 1 is the page order; each Description becomes the header
        /// text.
        /// </summary>
        private enum WizardPages
        {
            [Description("Drag & Drop elements from the import content to the current project.")]
            Select,
            [Description("Select for all ambigous objects the appropriate one.")]
            Ambiguity
        }

        private void SetPage(WizardPages wizardPage)
        {
            // Drawing is suspended while the other page is removed and this one placed in cell
            // (0,0), then resumed with a redraw; UpdateWizardUi runs last so the buttons match the
            // new page.
            tlpMain.SuspendDrawing();
            switch (wizardPage)
            {
                case WizardPages.Select:
                    tlpMain.Controls.Remove(ctrlLabels);
                    ctrlProject.Dock = DockStyle.Fill;
                    tlpMain.Controls.Add(ctrlProject, 0, 0);
                    break;
                case WizardPages.Ambiguity:
                    tlpMain.Controls.Remove(ctrlProject);
                    ctrlLabels.Dock = DockStyle.Fill;
                    tlpMain.Controls.Add(ctrlLabels, 0, 0);
                    break;
            }
            mCurrentPage = wizardPage;

           
            HeaderText = wizardPage.GetDescription();
            tlpMain.ResumeDrawing(true);

            UpdateWizardUi();
        }

        private void ImportConfigWizard_ButtonClicked(object sender, EventArgs e)
        {
            // Back is enabled only on Ambiguity and Next only elsewhere, so the arithmetic stays
            // in range: Next on Select (0) gives 1, Back on Ambiguity (1) gives 0.
            int currentPage = (int)mCurrentPage;
            switch (((sender as Button).Tag as ButtonsType?))
            {
                case ButtonsType.ButtonBack:
                    SetPage((WizardPages)(currentPage - 1));
                    break;
                case ButtonsType.ButtonNext:
                    SetPage((WizardPages)(currentPage + 1));
                    break;
                case ButtonsType.ButtonFinish:
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        mManager.executeImport(true);

                        // When the import was cancelled, DialogResult goes back to None so the
                        // wizard stays open.
                        if (mManager.CancelRequested)
                        {
                            DialogResult = DialogResult.None;
                        }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    break;
                case ButtonsType.ButtonCancel:
                    // The Import folder under the box's expanded files path is deleted only while
                    // Finish is disabled and the folder exists.
                    var importFolder = Path.Combine(((Box)BoxElement.mBox).ExpandedFilesPath, "Import");
                    // remove the import folder if operation was cancelled
                    if (!IsButtonEnabled(ButtonsType.ButtonFinish) && Directory.Exists(importFolder))
                        IOOperation.SaveDirectoryDelete(importFolder);
                    break;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // remove from project tree if any some missing links
            ((Box)BoxElement.mBox).RemoveInvalidLinks();
            if (DialogResult != DialogResult.OK)
            {
                mManager.ImportBox?.clear();
            }
        }

        internal void UpdateWizardUi()
        {
            // The link candidates cache is cleared and link resolution data recompiled before the
            // counts and checks below use them. Inserted sums the sizes of all collections in
            // insertedNodes, so lists of 1 and 2 count as 3.
            mManager.ImportData.ClearLinkCandidatesCache();
            SetButtonState(ButtonsType.ButtonBack, mCurrentPage == WizardPages.Ambiguity);
            SetButtonState(ButtonsType.ButtonNext, mCurrentPage != WizardPages.Ambiguity);
            int nopReplaced = ctrlProject.replacedNodes.Count;
            int nopInserted = ctrlProject.insertedNodes.Values.Sum(x => x.Count);
            bool buttonFinishState = false;
            var data =  mManager.ImportData;
            data.CompileLinkResolutionData();
            // With nothing replaced or inserted Finish stays disabled and the panel shows the
            // placeholder text.
            if (nopReplaced + nopInserted == 0)
            {
                SetButtonState(ButtonsType.ButtonFinish, buttonFinishState);
                pnlInfo.SetInfoPanel("Nothing imported so far...", App.Properties.Resources.info);
                ctrlProject.UpdateTargetTree();
                ctrlLabels.InitTable();
            }
            else
            {
                ctrlLabels.InitTable();
                bool nConsistencyOk = data.DevicePartConsistencyCheck();
                bool isVmsBlocked = data.IsBlockedByVMS();
                bool isTeleBlocked = data.IsBlockedByTeles();
                // Finish needs a passing device part consistency check and neither a VMS nor a
                // tele block; the message reports the first failing check in that order, with the
                // error image.
                buttonFinishState = nConsistencyOk && !isVmsBlocked && !isTeleBlocked;
                SetButtonState(ButtonsType.ButtonFinish, buttonFinishState);
                string msg = String.Empty;
                var image = App.Properties.Resources.errors;
                if (!nConsistencyOk)
                {
                    msg = App.Properties.Resources.strFinishFail;
                }
                else if (isVmsBlocked)
                {
                    msg = App.Properties.Resources.strBlockedByVMS;
                }
                else if (isTeleBlocked)
                {
                    msg = App.Properties.Resources.strBlockedByTele;
                }

                ctrlProject.UpdateTargetTree();
                // When all checks pass the panel shows a summary with the info image, e.g. 2
                // replaced, 3 inserted and 1 missing link give "2 element(s) replaced, 3 inserted,
                // 1 missing links", followed by the license info text when LicenseNameReference is
                // set.
                if (string.IsNullOrEmpty(msg))
                {
                    StringBuilder sb = new StringBuilder();
                    if (ctrlProject.replacedNodes.Count > 0 || ctrlProject.insertedNodes.Count > 0)
                    {
                        sb.Append(string.Format("{0} element(s) replaced, {1} inserted", nopReplaced, nopInserted));
                        if (ctrlProject.NodesWithMissingLinks.Count > 0)
                        {
                            sb.Append(string.Format(", {0} missing links",ctrlProject.NodesWithMissingLinks.Count));
                        }
                        sb.AppendLine();
                    }
                    sb.Append(string.IsNullOrEmpty(mManager.ImportBox.LicenseNameReference) ? string.Empty : App.Properties.Resources.strLicenseInfoText);
                    msg = sb.ToString();
                    image = App.Properties.Resources.info;
                }

                pnlInfo.SetInfoPanel(msg, image);
            }
        }
    }
}
