/*
 * Lets the user choose which project elements are printed. The constructor builds a tree from the
 * first child of BoxElement.mBox. It keeps only elements that have a print type and are visible in
 * the project view, and shows each element's isPrint value as a checkbox state image. Clicking a
 * state image toggles the element's Print flag and refreshes the icons of the node's descendants
 * and ancestors. The Open in Browser button closes the dialog with OK and sets DontPrint.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using GardeVik;

namespace RaceCon.GuiLayer
{
    public class PrintSelectionDlg : DialogForm
    {
        private System.ComponentModel.IContainer components;
        private PrintSelectionDlg.ExTreeView tvElements;
        private System.Windows.Forms.ImageList ilTreeState;
        private System.Windows.Forms.Button btnOpenInBrowser;

        public PrintSelectionDlg()
        {
            InitializeComponent();
            tvElements.ImageList = RCImageList.Instance;

            // Tree filling is skipped when DesignMode is true; the designer controls and the image
            // list are already set by then.
            if (DesignMode == true) return;

            Cursor oldCursor = Cursor;
            tvElements.BeginUpdate();
            try
            {
                Cursor = Cursors.WaitCursor;
                // The first child of the root box is taken as the project and becomes the single
                // root node.
                BoxElement boxProject = BoxElement.mBox.ChildElements[0];
                TreeNode rootNode = createNode(boxProject);
                tvElements.Nodes.Add(rootNode);
                fillTree(rootNode);
                // Sorting runs after filling, so the reverse visiting order in fillTree does not
                // decide the displayed order.
                tvElements.Sort();
                tvElements.ExpandAll();
            }
            finally
            {
                // EndUpdate and the cursor restore run even if building the tree throws.
                tvElements.EndUpdate();
                Cursor = oldCursor;
            }
        }

        public bool DontPrint
        {
            get { return mDontPrint; }
        }

        /// <summary>
        /// Set only by the Open in Browser button, so it stays false when the dialog is closed any
        /// other way.
        /// </summary>
        private bool mDontPrint;

        #region Functions
        private void updateParents(TreeNode selectedNode)
        {
            // Walks up recursively and re-reads each ancestor's isPrint into its state image,
            // stopping at the root.
            TreeNode parentNode = selectedNode.Parent;
            if (parentNode == null) return;

            BoxElement bElement = parentNode.Tag as BoxElement;
            parentNode.StateImageIndex = (int)bElement.isPrint();

            updateParents(parentNode);
        }

        private void updateChilds(TreeNode selectedNode)
        {
            // Recurses through the whole subtree, refreshing each node's state image from its
            // element.
            for (int i = selectedNode.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode nodeChild = selectedNode.Nodes[i];
                BoxElement bChild = nodeChild.Tag as BoxElement;
                nodeChild.StateImageIndex = (int)bChild.isPrint();
                updateChilds(nodeChild);
            }
        }

        /// <summary>
        /// fillTree
        /// </summary>
        private void fillTree(TreeNode node)
        {
            BoxElement element = node.Tag as BoxElement;
            // Children are visited from last to first; an element with PrintType.None, or with any
            // visibility other than ProjectView or ProjectAndDataView, is skipped along with its
            // whole subtree.
            for (int i = element.ChildElements.Count - 1; i >= 0; i--)
            {
                BoxElement childElement = element.ChildElements[i];
                if (childElement.getPrintType() != PrintType.None)
                {
                    TreeNode childNode;
                    VisibilityType visType = childElement.getVisibilityType(true);
                    switch (visType)
                    {
                        case VisibilityType.ProjectAndDataView:
                        case VisibilityType.ProjectView:
                            childNode = createNode(childElement);
                            node.Nodes.Add(childNode);
                            fillTree(childNode);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// createNode
        /// </summary>
        private TreeNode createNode(BoxElement element)
        {
            TreeNode node = new TreeNode(element.Name);
            node.ImageIndex = node.SelectedImageIndex = RCImageList.getImageIndex(element);
            // The isPrint() value cast to int indexes ilTreeState, whose images are keyed
            // unchecked (0), checked (1) and undefined (2).
            node.StateImageIndex = (int)element.isPrint();
            node.Tag = element;

            return node;
        }
        #endregion Functions

        #region Events
        /// <summary>
        /// tvElements_NodeMouseClick
        /// </summary>
        private void tvElements_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Hit-testing separates a click on the checkbox image from one on the label or icon;
            // only a StateImage hit toggles printing.
            TreeViewHitTestInfo hti = tvElements.HitTest(e.Location);
            if (hti.Node == null) return;

            switch (hti.Location)
            {
                case TreeViewHitTestLocations.StateImage:
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        TreeNode selectedNode = hti.Node;
                        BoxElement element = selectedNode.Tag as BoxElement;
                        // The element's Print flag is flipped first, and then this node, its
                        // descendants and its ancestors are redrawn from isPrint.
                        element.Print = !element.Print;
                        selectedNode.StateImageIndex = (int)element.isPrint();
                        updateChilds(selectedNode);
                        updateParents(selectedNode);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    break;
            }
        }
        private void btnOpenInBrowser_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the form closes right after this flag is set.
            mDontPrint = true;
        }
        #endregion Events

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintSelectionDlg));
            this.tvElements = new RaceCon.GuiLayer.PrintSelectionDlg.ExTreeView();
            this.ilTreeState = new System.Windows.Forms.ImageList(this.components);
            this.btnOpenInBrowser = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tvElements
            // 
            this.tvElements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvElements.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvElements.Location = new System.Drawing.Point(13, 43);
            this.tvElements.Name = "tvElements";
            this.tvElements.Size = new System.Drawing.Size(568, 340);
            this.tvElements.StateImageList = this.ilTreeState;
            this.tvElements.TabIndex = 6;
            this.tvElements.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvElements_NodeMouseClick);
            // 
            // ilTreeState
            // 
            this.ilTreeState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeState.ImageStream")));
            this.ilTreeState.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilTreeState.Images.SetKeyName(0, "Checkbox_Unchecked.bmp");
            this.ilTreeState.Images.SetKeyName(1, "Checkbox_Checked.bmp");
            this.ilTreeState.Images.SetKeyName(2, "Checkbox_Undefined.bmp");
            // 
            // btnOpenInBrowser
            // 
            this.btnOpenInBrowser.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOpenInBrowser.Location = new System.Drawing.Point(266, 404);
            this.btnOpenInBrowser.Name = "btnOpenInBrowser";
            this.btnOpenInBrowser.Size = new System.Drawing.Size(128, 23);
            this.btnOpenInBrowser.TabIndex = 257;
            this.btnOpenInBrowser.Text = "&Open in Browser...";
            this.btnOpenInBrowser.UseVisualStyleBackColor = true;
            this.btnOpenInBrowser.Click += new System.EventHandler(this.btnOpenInBrowser_Click);
            // 
            // PrintSelectionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(591, 442);
            this.Controls.Add(this.tvElements);
            this.Controls.Add(this.btnOpenInBrowser);
            this.DescriptionText = "Select the items which should be printed out.";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(343, 256);
            this.Name = "PrintSelectionDlg";
            this.Text = "Print Selection";
            this.Controls.SetChildIndex(this.btnOpenInBrowser, 0);
            this.Controls.SetChildIndex(this.tvElements, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows.Forms Designer generated code

        /// <summary>
        /// ExTreeView
        /// </summary>
        private sealed class ExTreeView : MSRTreeView
        {
            /// <summary>
            /// OnMouseDown
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);

                // Any mouse press on a node selects it, including a press on its state image.
                TreeNode mouseOverNode = GetNodeAt(e.Location);
                if (mouseOverNode != null)
                {
                    SelectedNode = mouseOverNode;
                }
            }
        } // ExTreeView
    } // PrintSelection
} //namespace
