/*
 * Options dialog that shows one settings page per node of the chapter tree and applies or resets
 * all pages together. Selecting a node hides every page in the right-hand panel. It then either
 * creates that node's page on the first visit, storing it in the node's Tag and in mUserControls,
 * or shows the page already kept in Tag. Moving to another node is refused while the current page
 * reports it cannot apply. On OK every created page is checked and applied; on reset the stored
 * settings are cleared and each created page reloads the defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer.Controls;

namespace RaceCon.GuiLayer
{
    public sealed partial class OptionsDlg : DialogForm
    {
        /// <summary>
        /// Pages created so far, in creation order; pages never visited are not in it, so OK and
        /// reset only reach these.
        /// </summary>
        private readonly List<IOptionView> mUserControls = new List<IOptionView>();

        public OptionsDlg()
        {
            InitializeComponent();
            
            // expand root nodes - all child nodes are visible
            treeView.Nodes[0].ExpandAll();
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The header follows the node's display text, e.g. "Display sheet", while the switch
            // below matches the node Name, e.g. "DisplaySheet".
            lChapter.Text = e.Node.Text;

            this.SuspendLayout();

            // Set all child controls to invisible
            for (int i = pChapter.Controls.Count - 1; i >= 0; i--)
            {
                pChapter.Controls[i].Visible = false;
            }
            UserControl uc = null;
            // A page is only built while the node's Tag is still null, so each node gets at most
            // one page for the dialog's lifetime and its edits survive switching away.
            switch (e.Node.Name)
            {
                case "General":
                    if (e.Node.Tag == null)
                        uc = new OptionGeneral();
                    break;
                case "Communications":
                    if (e.Node.Tag == null)
                        uc = new OptionCommunications();
                    break;
                case "Workspace":
                    if (e.Node.Tag == null)
                        uc = new OptionWorkspace();
                    break;
                case "Recording":
                    if (e.Node.Tag == null)
                        uc = new OptionRecording();
                    break;
                case "MeasurementSheet":
                    if (e.Node.Tag == null)
                        uc = new OptionMeasurementSheet();
                    break;
                case "DisplaySheet":
                    if (e.Node.Tag == null)
                        uc = new OptionDisplaySheet();
                    break;
                case "SheetCreation":
                    if (e.Node.Tag == null)
                        uc = new OptionSheetCreation();
                    break;
                case "Logger":
                    if (e.Node.Tag == null)
                        uc = new OptionLogger();
                    break;
                case "ELRONEX":
                    if (e.Node.Tag == null)
                        uc = new OptionELRONEX();
                    break;
                default:
                    break;
            }
            if (uc != null)
            {
                uc.Dock = DockStyle.Fill;
                uc.Visible = true;
                pChapter.Controls.Add(uc);
                mUserControls.Add(uc as IOptionView);
                e.Node.Tag = uc;
            }
            else
            {
                // Node already visited: the page hidden by the loop above is shown again; a node
                // whose Name matches no case keeps a null Tag and leaves the panel empty.
                Control ctrl = e.Node.Tag as Control;
                if (ctrl != null)
                    ctrl.Visible = true;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Depth-first search from startNode for the node whose Tag is the given page, compared by
        /// reference; returns null if no node holds it.
        /// </summary>
        private TreeNode GetTreeNodeOfOptionView(TreeNode startNode, IOptionView view)
        {
            if (startNode.Tag == view)
            {
                return startNode;
            }

            foreach (TreeNode node in startNode.Nodes)
            {
                TreeNode res = GetTreeNodeOfOptionView(node, view);
                if (res != null)
                {
                    return res;
                }
            }
            return null;
        }

        private void OptionsDlg_ButtonClicked(object sender, EventArgs e)
        {
            ButtonsType typeOfButton = (ButtonsType)(((Button)sender).Tag);
            switch (typeOfButton)
            {
                case ButtonsType.BT_OK:
                    // Evaluate the options
                    for (int i = mUserControls.Count - 1; i >= 0; i--)
                    {
                        // Stop at the first page that cannot apply: select its node so the user
                        // sees it, and keep the dialog open by setting DialogResult to None.
                        if (!mUserControls[i].canApply())
                        {
                            treeView.SelectedNode = GetTreeNodeOfOptionView(treeView.Nodes[0], mUserControls[i]);
                            base.DialogResult = DialogResult.None;
                            return;
                        }
                        mUserControls[i].apply();
                    }
                    break;
                // Settings are cleared before the pages reset, so each page reads the defaults.
                case ButtonsType.BT_RESET:
                    RcSettings.Reset(); // Delete all option settings.
                    for (int i = mUserControls.Count - 1; i >= 0; i--)
                    {
                        mUserControls[i].reset(); // Reset the GUI to the value of the default settings.
                    }
                    break;
            }
        }

        private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Cancels the selection change while the currently selected node's page reports it
            // cannot apply; a node without a page, or with a Tag that is not an IOptionView, never
            // blocks.
            e.Cancel = treeView.SelectedNode?.Tag is IOptionView view && view.canApply() == false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
