/*
 * Shows the options dialog: a fixed tree of chapters on the left and, on the right, the option
 * page for the selected chapter. Each page is created on its first selection and cached in its
 * node's Tag. Selecting a node hides every loaded page and shows the chosen one, and leaving a
 * page is refused while its canApply returns false. On Ok, every loaded page is checked and
 * applied in turn. The selected chapter's text is saved to settings on close and selected again on
 * the next open.
 */
using GardeVik;
using RaceCon.Common;
using System;
using System.Linq;
using System.Windows.Forms;
using App.Properties;

namespace RaceCon.GuiLayer
{
    /*
     * Custom ImageList:
     * image 1 (ID 0): General
     * image 2 (ID 1): Workspace
     * image 3 (ID 2): Communications
     * image 4 (ID 3): Recording
     * image 5 (ID 4): Display sheet, Measurement sheet
     * image 6 (ID 5): Logger & Pins
     * image 7 (ID 6): License Management
    */
    public sealed partial class OptionsDlg : DialogForm
    {
        /// <summary>
        /// Each page's apply result is OR-ed into this field. Only pages opened at least once are
        /// in pChapter, so only they contribute.
        /// </summary>
        public OptionRequirement OptionRequirement;
        /// <summary>
        /// Initializes a new instance of OptionsDlg.
        /// </summary>
        public OptionsDlg()
        {
            InitializeComponent();

            // Imagelist (TreeView icons) needs to be added here because of a bug when accessing the resource
            // from the designer.
            ilTreeView.Images.Add(Resources.app.ToBitmap());                // 0 // General
            ilTreeView.Images.Add(Resources.Project_16);                    // 1 // Workspace
            ilTreeView.Images.Add(Resources.connectMsi);                    // 2 // Communications
            ilTreeView.Images.Add(Resources.RecordOptionsHS);               // 3 // Recording
            ilTreeView.Images.Add(Resources.page_16);                       // 4 // Display sheet
            ilTreeView.Images.Add(Resources.recordings_folder);             // 5 // Logger & Pins
            ilTreeView.Images.Add(Resources.keys.ToBitmap());               // 6 // License Management

            // The two numbers are the image and selected-image indices into ilTreeView, in the
            // order the images were added above.
            var gen = new TreeNode("General", 0, 0);
            gen.Nodes.Add(new TreeNode("Workspace", 1, 1));
            var comnode = new TreeNode("Communications", 2, 2);
            comnode.Nodes.Add(new TreeNode("CAN", 2, 2));
            gen.Nodes.Add(comnode);
            gen.Nodes.Add(new TreeNode("Recording", 3, 3));
            gen.Nodes.Add(new TreeNode("Display sheet", 4, 4));
            var mdsnode = new TreeNode("Measurement sheet", 4, 4);
            mdsnode.Nodes.Add(new TreeNode("Sheet creation", 4, 4));
            gen.Nodes.Add(mdsnode);
            gen.Nodes.Add(new TreeNode("Logger & Pins", 5, 5));
            gen.Nodes.Add(new TreeNode("License Management", 6, 6));

            treeView.Nodes.Add(gen);

            // Finds the saved chapter by node text in gen's subtree. When no text matches
            // LastOption, for example when it is null, the root "General" node is selected.
            treeView.SelectedNode = MSRTreeView.enumNodes(gen, -1).FirstOrDefault(x=>x.Text==RcSettings.Default.LastOption) ?? gen;
            treeView.ExpandAll();
        }

        /// <summary>
        /// Form closing handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Stores null when nothing is selected, which makes the next open fall back to the
            // root.
            RcSettings.Default.LastOption = treeView.SelectedNode?.Text;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            lChapter.Text = e.Node.Text;
            scVertical.SuspendDrawing();

            foreach (Control control in pChapter.Controls)
                control.Visible = false;

            Control opt = null;
            // The node text picks the page type. Every text built in the constructor needs a
            // matching case here, because opt is used without a null check below.
            switch (e.Node.Text)
            {
                case "General":
                    // On later visits the cast returns the cached page; a new page is built only
                    // while Tag is null.
                    opt = (OptionGeneral)e.Node.Tag ?? new OptionGeneral();
                    break;
                case "Communications":
                    opt = (OptionCommunications)e.Node.Tag ?? new OptionCommunications();
                    break;
                case "Workspace":
                    opt = (OptionWorkspace)e.Node.Tag ?? new OptionWorkspace();
                    break;
                case "Recording":
                    opt = (OptionRecording)e.Node.Tag ?? new OptionRecording();
                    break;
                case "CAN":
                    opt = (OptionCAN)e.Node.Tag ?? new OptionCAN();
                    break;
                case "Display sheet":
                    opt = (OptionDisplaySheet)e.Node.Tag ?? new OptionDisplaySheet();
                    break;
                case "Measurement sheet":
                    opt = (OptionMeasurementSheet)e.Node.Tag ?? new OptionMeasurementSheet();
                    break;
                case "Sheet creation":
                    opt = (OptionSheetCreation)e.Node.Tag ?? new OptionSheetCreation();
                    break;
                case "Logger & Pins":
                    opt = (OptionLogger)e.Node.Tag ?? new OptionLogger();
                    break;
                case "License Management":
                    opt = (OptionLicense)e.Node.Tag ?? new OptionLicense();
                    break;
            }

            // Runs on the first visit only. It caches the page in the node and docks it into
            // pChapter, which ends up holding every page visited so far.
            if (e.Node.Tag == null)
            {
                e.Node.Tag = opt;
                opt.Dock = DockStyle.Fill;
                pChapter.Controls.Add(opt);
            }
            opt.Visible = true;
            scVertical.ResumeDrawing(true);
        }

        private void OptionsDlg_ButtonClicked(object sender, EventArgs e)
        {
            // The button's Tag holds its ButtonsType. Only Ok leads to validation and apply; other
            // buttons do nothing in this handler.
            if ((ButtonsType)((Button)sender).Tag == ButtonsType.Ok)
            {
                // The foreach casts each control in pChapter to IOptionView, so every page added
                // to it must implement that interface.
                foreach (IOptionView ov in pChapter.Controls)
                {
                    if (!ov.canApply())
                    {
                        // Selects the node whose Tag is the failing page so it is shown.
                        // DialogResult.None keeps the dialog open. Pages earlier in the loop have
                        // already had apply called.
                        treeView.SelectedNode = MSRTreeView.enumNodes(treeView.Nodes[0], -1).FirstOrDefault(x => x.Tag == ov);
                        DialogResult = DialogResult.None;
                        return;
                    }
                    OptionRequirement |= ov.apply();
                }
            }
        }

        private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Refuses to leave the current page while it cannot apply. A null Tag, or one that is
            // not an IOptionView, lets the selection change.
            e.Cancel = treeView.SelectedNode?.Tag is IOptionView curTag && !curTag.canApply();
        }
    }
}
