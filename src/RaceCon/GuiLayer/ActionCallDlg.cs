/*
 * Lets the user pick the macro that a call action invokes. CreateAndShow builds the dialog, shows
 * it modally over the main form, and on OK copies CalledMacro into action.MacroReference. The
 * constructor fills the tree starting at the first child of BoxElement.mBox and leaves out the
 * macro being edited. It then preselects the node whose Tag equals the current reference, all
 * between BeginUpdate and EndUpdate. Selecting a tagged node enables OK, and double-clicking one
 * accepts the dialog directly.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal class ActionCallDlg : ActionDialog
    {
        private System.ComponentModel.IContainer components;
        private MSRTreeView treeView;

        public static DialogResult CreateAndShow(Devices.Macro parentMacro, Devices.MacroActionRepresentationCall action)
        {
            using (var callDlg = new ActionCallDlg(parentMacro, action))
            {
                DialogResult result = callDlg.ShowDialog(TaskDialog.MainFormHandle);
                if (result == DialogResult.OK)
                {
                    // CalledMacro reads the tree view's selection, so it is read here, before the
                    // using block disposes the dialog; on any other result the action is left
                    // untouched.
                    action.MacroReference = callDlg.CalledMacro;
                }
                return result;
            }
        }

        internal ActionCallDlg(Devices.Macro parentMacro, Devices.MacroActionRepresentationCall action)
            : base(parentMacro, action)
        {
            this.InitializeComponent();
            try
            {
                // Repainting is suspended while nodes are added and selected; the finally block
                // resumes it even if filling throws.
                this.treeView.BeginUpdate();

                this.FillTreeView(parentMacro);
                // A null node makes the search start at the root collection.
                this.SelectNode(null, action.MacroReference);
                treeView.Focus();
            }
            finally
            {
                this.treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selected node's Tag is not a Macro,
        /// for example a device or container node.
        /// </summary>
        public Devices.Macro CalledMacro
        {
            get
            {
                if ((treeView.SelectedNode != null) && (treeView.SelectedNode.Tag != null))
                {
                    return (treeView.SelectedNode.Tag as Devices.Macro);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Depth-first pre-order search: each child is compared before its own children are
        /// searched, and the first hit stops the whole search. Example: for root Box, then Device
        /// A, then Macro M, it checks Box, descends into Box, checks A, then finds M under A.
        /// </summary>
        private bool SelectNode(TreeNode node, Devices.Macro macro)
        {
            TreeNodeCollection nodes = (node == null) ? this.treeView.Nodes : node.Nodes;
            foreach (TreeNode childNode in nodes)
            {
                if (object.Equals(childNode.Tag, macro))
                {
                    this.treeView.SelectedNode = childNode;
                    return true;
                }
                else if (this.SelectNode(childNode, macro))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Top-level entries are limited to devices, macro containers and vehicles, so macros lying
        /// directly under the box element are not listed.
        /// </summary>
        private void FillTreeView(Devices.Macro parentMacro)
        {
            RaceCon.Model.BoxElement boxElement = RaceCon.Model.BoxElement.mBox.ChildElements[0];
            {
                TreeNode newBox = CreateChildNode(boxElement);
                this.treeView.Nodes.Add(newBox);
                var elements = boxElement.ChildElements;
                for (int i = 0; i < elements.Count; i++)
                {
                    if (!object.Equals(parentMacro, elements[i]))
                    {
                        if (elements[i] is Devices.Device || elements[i] is Devices.MacroContainer || elements[i] is Model.Vehicles.Vehicle)
                        {
                            TreeNode newElement = CreateChildNode(elements[i]);
                            this.AddChildNodesToTreeView(elements[i], newElement, parentMacro);
                            // Branches whose subtree contains no nodes are dropped.
                            if (newElement.Nodes.Count > 0)
                            {
                                newBox.Nodes.Add(newElement);
                            }
                        }
                    }
                }
            }

            // eventually update the images and ImageList in the (root) treeNodes
            RaceCon.GuiLayer.RCImageList.updateImages(this.treeView.Nodes, null);
            this.treeView.ImageList = RCImageList.Instance;

            // expand all tree nodes
            this.treeView.ExpandAll();
        }

        private static TreeNode CreateChildNode(RaceCon.Model.BoxElement boxElement)
        {
            TreeNode newNode = new TreeNode(boxElement.Name);
            newNode.Tag = boxElement;

            return newNode;
        }

        /// <summary>
        /// Children are visited from the last index down to the first, so sibling nodes appear in
        /// reverse ChildElements order. Unlike the top level, macros are included here.
        /// </summary>
        private void AddChildNodesToTreeView(RaceCon.Model.BoxElement boxElement, TreeNode parentNode, Devices.Macro parentMacro)
        {
            if ((parentNode == null) || (boxElement == null))
            {
                return;
            }

            for (int i = boxElement.ChildElements.Count - 1; i >= 0; i--)
            {
                RaceCon.Model.BoxElement childElement = boxElement.ChildElements[i];
                if (!object.Equals(parentMacro, childElement))
                {
                    if ((childElement is Devices.Device) ||
                        (childElement is Devices.Macro) ||
                        (childElement is Devices.MacroContainer) ||
                        (childElement is Model.Vehicles.Vehicle))
                    {
                        // mMacro is the same parentMacro, stored by the base constructor.
                        if (!object.Equals(mMacro, childElement))
                        {
                            TreeNode newElement = CreateChildNode(childElement);
                            this.AddChildNodesToTreeView(childElement, newElement, parentMacro);

                            // Macros are kept as leaves; other elements are kept only when
                            // something under them survived, so a container holding only empty
                            // containers vanishes too.
                            if ((newElement.Nodes.Count > 0) || (childElement is Devices.Macro))
                            {
                                parentNode.Nodes.Add(newElement);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every node built here carries a Tag, so OK is enabled for any selection, including
        /// non-macro nodes.
        /// </summary>
        private void TreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            this.SetButtonState(DialogForm.ButtonsType.OK, (this.treeView.SelectedNode != null) && (this.treeView.SelectedNode.Tag != null));
        }

        /// <summary>
        /// Acts on the current SelectedNode rather than on e.Node.
        /// </summary>
        private void TreeViewNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if ((this.treeView.SelectedNode == null) || (this.treeView.SelectedNode.Tag == null))
                return;

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeView = new GardeVik.MSRTreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(12, 72);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(502, 260);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new TreeViewEventHandler(this.TreeViewAfterSelect);
            this.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.TreeViewNodeMouseDoubleClick);
            // 
            // ActionCallDlg
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 392);
            this.Controls.Add(this.treeView);
            this.DescriptionText = "Select the macro to call in the tree and click \'OK\'.";
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ActionCallDlg";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
