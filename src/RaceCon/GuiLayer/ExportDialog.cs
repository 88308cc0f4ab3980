/*
 * Shows the export candidates as a checkbox tree built from the vehicle of the first element
 * passed in, pre-checks the passed elements, and on the relabelled Close button writes the
 * top-most checked elements to a file the user picks. OnLoad builds the tree through
 * addDependencyElement and addChildElements, which leave out hidden elements together with their
 * subtrees, then checks the matching nodes by Id. The button handler reads the same tree, exports
 * through the root Box and stores the result using the current project's file Guid. The select and
 * deselect links share one handler, and ExTreeView grays the text of unchecked nodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public sealed partial class ExportDialog : DialogForm
    {
        /// <summary>
        /// Elements chosen by the caller; nodes whose Tag Id matches any of these start checked,
        /// and the first one's vehicle decides which tree is shown.
        /// </summary>
        private readonly IList<BoxElement> mElementsToExport;

        /// <summary>
        /// Shared depth-first walk over the subtree of a node, following each node's Nodes
        /// collection; checking on load, select all and collecting the export roots all go through
        /// it.
        /// </summary>
        private static Func<TreeNode, IEnumerable<TreeNode>> GetChildrenNodes =
            TreeEnumerator.MakeDepthFirst<TreeNode>(n => n.Nodes.Cast<TreeNode>());

        /// <summary>
        /// Chains to the private constructor first so the designer controls exist before the
        /// sorter, buttons and tooltip are set on them.
        /// </summary>
        public ExportDialog(IList<BoxElement> elementsToExport) : this()
        {
            tvExport.TreeViewNodeSorter = new BoxElementSorter();
            mElementsToExport = elementsToExport;
            // the Close button, relabelled, is the one ExportDialog_ButtonClicked exports with
            Buttons = ButtonsType.Close | ButtonsType.Cancel;
            SetButtonText(ButtonsType.Close, App.Properties.Resources.strMenuExport);
            HeaderImage = App.Properties.Resources.Export_32;
            patchFileTooltip.SetToolTip(chkExportAsPatchFile, App.Properties.Resources.strPatchCheckboxTooltip);
        }

        private ExportDialog()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                Cursor = Cursors.WaitCursor;

                tvExport.ImageList = RCImageList.Instance;

                // The list must hold at least one element: the tree root is the vehicle of its
                // first element, so other passed elements appear checked only if they sit under
                // that same vehicle.
                var firstElement = mElementsToExport.FirstOrDefault();

                addDependencyElement(firstElement.getVehicle());

                RCImageList.updateImages(tvExport.Nodes);

                // Everything is unchecked before the matching nodes are checked, so only the
                // passed elements start selected.
                SetAllNodeState(false);

                // Matching is by Id, not by reference; every node's Tag was set to a BoxElement
                // when the tree was built. Each match is checked and expanded together with all
                // its ancestors so it is visible when the dialog opens.
                var childNodes = tvExport.Nodes.Cast<TreeNode>().SelectMany(node => GetChildrenNodes(node))
                                         .Where(node => mElementsToExport.Any(b => b.Id == (node.Tag as BoxElement).Id));

                foreach (var childNode in childNodes)
                {
                    childNode.Checked = true;
                    childNode.Expand();

                    for (TreeNode parent = childNode.Parent; parent != null; parent = parent.Parent)
                    {
                        parent.Expand();
                    }
                }
                tvExport.Refresh();
                // Sort uses the BoxElementSorter set in the constructor; afterwards the first root
                // is scrolled into view and selected.
                tvExport.Sort();

                tvExport.Nodes[0].EnsureVisible();
                tvExport.SelectedNode = tvExport.Nodes[0];
            }
            finally
            {
                // Restores the cursor even when building the tree throws.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds the element as the single root node with its visible descendants; an element with
        /// VisibilityType.None, not shown in the import GUI, or not visible is left out and no root
        /// is added. The node's Name holds the element's Id as a string.
        /// </summary>
        private void addDependencyElement(BoxElement element)
        {
            if (element.getVisibilityType() == VisibilityType.None
                || !element.showInImportGui()
                || !element.isObjectVisible(true))
                return;

            var node = new TreeNode(element.DisplayName)
                       {
                           Tag = element,
                           Name = element.Id.ToString()
                       };

            addChildElements(node,element);

            this.tvExport.Nodes.Add(node);
         
        }
       
        
        /// <summary>
        /// Recursively mirrors element.ChildElements under node with the same three visibility
        /// tests; recursion happens only for kept children, so a hidden child also hides all of its
        /// descendants.
        /// </summary>
        private void addChildElements(TreeNode node, BoxElement element)
        {
            foreach (var childElement in element.ChildElements)
            {
                
                if (childElement.getVisibilityType() == VisibilityType.None
                    || !childElement.showInImportGui()
                    || !childElement.isObjectVisible(true))
                    continue;
                var childNode = new TreeNode(childElement.DisplayName)
                               {
                                   Tag = childElement,
                                   Name = element.Id.ToString()
                               };
                node.Nodes.Add(childNode);
                addChildElements(childNode, childElement);
            }
        }

        private void ExportDialog_ButtonClicked(object sender, EventArgs e)
        {
            // Only the Close button, relabelled as export, does anything here; Cancel and other
            // buttons fall through.
            if (((sender as Button).Tag as ButtonsType?) == ButtonsType.Close)
            {
                var bExportAsPatch = chkExportAsPatchFile.Checked;
                // Returns before any save dialog when the temp drive check fails.
                if (!ApplicationPaths.IsTempDriveAvailable(this))
                {
                    return;
                }

                var savedlg = ApplicationPaths.GetSaveFileDlg();

                savedlg.Title = App.Properties.Resources.strSelectFileToExportTo;
                // The patch checkbox picks filter and default extension, .rexp for patch files and
                // .rex otherwise; the dialog opens in the last export or import folder.
                savedlg.Filter = bExportAsPatch
                    ? String.Format(App.Properties.Resources.strExportPatchFileFilter, System.Windows.Forms.Application.ProductName)
                    : String.Format(App.Properties.Resources.strExportFileFilter, System.Windows.Forms.Application.ProductName);
                savedlg.DefaultExt = bExportAsPatch ? ".rexp" : ".rex";
                savedlg.InitialDirectory = ApplicationPaths.AppLastExportImportPath;

                if (savedlg.ShowDialog(this) != DialogResult.OK)
                {
                    // Clearing DialogResult after the user cancels the save dialog keeps this
                    // dialog open for another try.
                    DialogResult = DialogResult.None;
                    return;
                }

                // Get all nodes that are checked and are either ROOT elements or have an unchecked parent
                var nodesToExport = GetChildrenNodes(tvExport.Nodes.Cast<TreeNode>().FirstOrDefault())
                    .Where(cn => cn?.Parent?.Checked != true && cn.Checked)
                    .Select(cn => cn.Tag as BoxElement)
                    .ToList();

                // Only checked nodes with an unchecked parent are collected, because exporting a
                // parent covers its children: with vehicle V and child C both checked only V is
                // exported, with V unchecked only C. A root has no parent, so the null-conditional
                // test gives null, which is not true, and a checked root qualifies. With nothing
                // checked the list is empty, box is null, exportedBox is null and the failure
                // message below is shown.
                var box = nodesToExport.FirstOrDefault()?.getRootElement() as Box;
                Box exportedBox = box?.export(nodesToExport, false, bExportAsPatch);

                if (exportedBox == null)
                {
                    TaskDialog.MessageBox(App.Properties.Resources.strProjectExportSaveErr, App.Properties.Resources.strConfigurationExportFailed, TaskDialogButtons.OK, SysIcons.Error);
                    return;
                }

                // Records the Ids of the exported top-level elements on the exported box before it
                // is stored.
                exportedBox.ExportedRootIDs = nodesToExport.Select(be => be.Id).ToArray();

                Guid projectFileGuid = (((Box)BoxElement.mBox).Model as BoxModel).ProjectFile.Guid;    // do NOT use the exported box's project file -> this is the master export file!
                // The project file wrapper is disposed after Store; only a successful store
                // updates the remembered export path, and either outcome is logged with the file
                // name.
                using (var file = new RCProjectFile(projectFileGuid))
                {
                    if (file.Store(null, exportedBox, savedlg.FileName, null).IsSuccess)
                    {
                        ApplicationPaths.AppLastExportImportPath = savedlg.FileName;
                        MessageModel.AddLogMessage(LogLevel.Message, String.Format(App.Properties.Resources.strExportSuccessful,
                                                                                   Path.GetFileName(savedlg.FileName)));
                    }
                    else
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, String.Format(App.Properties.Resources.strExportFailed,
                                                                                 Path.GetFileName(savedlg.FileName)));
                    }
                }
            }
        }

        private void SetChildNodeStates(TreeNode startNode, bool state)
        {
            // Sets Checked on every node the shared walk yields from startNode.
            foreach (TreeNode node in GetChildrenNodes(startNode))
            {
                node.Checked = state;
            }
        }

        private void lblSelect_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Both links share this handler; lblDeselectAll exists only as a local in
            // InitializeComponent, so any sender other than lblSelectAll means deselect.
            SetAllNodeState(sender == lblSelectAll);
        }

        private void SetAllNodeState(bool state)
        {
            // Iterate through all first level nodes
            foreach (TreeNode currentNode in tvExport.Nodes)
            {
                SetChildNodeStates(currentNode, state);
            }
        }

        /// <summary>
        /// Tree whose node text is owner-drawn (the designer sets OwnerDrawText): with checkboxes
        /// on, unchecked nodes get gray text and checked ones the element's foreground color.
        /// </summary>
        private sealed class ExTreeView : TriStateTreeView
        {
            protected override void OnDrawNode(DrawTreeNodeEventArgs e)
            {
                base.OnDrawNode(e);
                e.DrawDefault = false; // Dont let windows do the default drawing, we will do all the
                // drawing on our self so the TEXT draws how we like it


                BoxElement element = e.Node.Tag as BoxElement;
                string text = e.Node.Text;
                TextFormatFlags textFormat = TextFormatFlags.VerticalCenter;

                // Assumes each node's Tag is a BoxElement; element is used only when the node is
                // checked or checkboxes are off.
                Color textColor = CheckBoxes && (!e.Node.Checked) 
                                                     ? SystemColors.GrayText 
                                                     : element.GetForegroundColor(true);

                Rectangle drawRectangle = e.Node.Bounds;

                // If the node is selected then draw the selction rect
                if (e.Node.IsSelected)
                {
                    if (Focused)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, drawRectangle);
                        TextRenderer.DrawText(e.Graphics, text, Font, drawRectangle, SystemColors.HighlightText, textFormat);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(SystemBrushes.ControlLight, drawRectangle);
                        TextRenderer.DrawText(e.Graphics, text, Font, drawRectangle, SystemColors.WindowText, textFormat);
                    }
                }
                else // Or if its not selected then use the tree colours
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, drawRectangle);
                    TextRenderer.DrawText(e.Graphics, text, Font, drawRectangle, textColor, textFormat);
                }
            }
        }
    }

}
