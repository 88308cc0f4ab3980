/*
 * Serves as the common base of tab-page sheets that each show one BoxElement inside a BaseView.
 * The view creates a sheet, sets BoxElement and View, and forwards model notifications through
 * ElementUpdate and ElementSelect. The sheet reacts by re-evaluating whether it is enabled or by
 * renaming its hosting tab. Renaming from the tab goes the other way: SetTabSheetName validates
 * the name and pushes a value-change command onto CmdStack. Enabling follows the element's
 * protection, while the hosting page's enabled and visible flags follow the license and the
 * element's visibility checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.GuiLayer.DocView;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base from which the 'Sheet' classes inherit.
    /// </summary>
    public class BaseSheet : BaseTabSheet, IElementChanged
    {
        #region operations members
        /// <summary>
        /// Set by initBasics after its first run so later calls return at once; derived sheets can
        /// read or reset it.
        /// </summary>
        protected internal bool mInitialized;
        #endregion
        #region constructor and destructor
        /// <summary>
        /// The parameterless form is required by the new() constraint in BaseView.CreateOrOpenSheet
        /// and AddTabPage, which then set BoxElement and View through their protected internal
        /// setters.
        /// </summary>
        public BaseSheet()
        {
        }
        /// <summary>
        /// Only this constructor sets the background through IxdalinColors; the parameterless path
        /// leaves BackColor at its default.
        /// </summary>
        public BaseSheet(BaseView view, BoxElement element)
        {
            View = view;
            BoxElement = element;
            BackColor = IxdalinColors.getDefaultBackgroundColor();
        }
        #endregion

        #region IElementChanged Members

        public virtual bool WantsToBeNotified { get { return true; } } // default: receive all messages.
        /// <summary>
        /// Reports the sheet's own element as its whole selection; derived sheets can return a
        /// different set.
        /// </summary>
        public virtual BoxElementSet GetSelection()
        {
            return new BoxElementSet(BoxElement);
        }

        /// <summary>
        /// Called by BaseView.UpdateSheet for each sheet whose WantsToBeNotified is true. A value
        /// change on the sheet's element or any child re-runs enableSheet, so protection changes
        /// take effect at once. A name change of the element itself is copied to the hosting tab
        /// unless that page's name is fixed. Other actions are ignored here.
        /// </summary>
        public virtual void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            if (action == BoxElementAction.ValueChanged)
            {
                // update the canvas itself.
                if (null != BoxElement && (object.Equals(element, BoxElement) || BoxElement.isChild(element)))
                {
                    enableSheet();
                }
            }
            else if (action == BoxElementAction.NameChanged)
            {
                if (null != BoxElement && object.Equals(element, BoxElement))
                {
                    if (Parent is BaseTabPage tabPage && !tabPage.IsNameFixed)
                    {
                        // Compares first, so the tab text is only written when it actually
                        // differs.
                        if (!String.Equals(tabPage.Text, BoxElement.Name)) tabPage.Text = BoxElement.Name;
                    }
                }
            }
        }

        public virtual void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // empty
        }

        #endregion
        #region overrides
        /// <summary>
        /// Called when the user renames the tab. Returns without a command when there is no element
        /// or the name is unchanged. Otherwise ValidateName checks the name against the element's
        /// parent and throws NameValidationException on failure. On success the change is pushed
        /// onto CmdStack as a Name value change from the old name to the new one.
        /// </summary>
        public sealed override void SetTabSheetName(string newName)
        {
            try
            {
                if(BoxElement == null || object.Equals(BoxElement.Name, newName))
                    return;

                BoxElement.ValidateName(newName, BoxElement.Parent);
                CmdStack.add(new CmdValueChanged(BoxElement, "Name", BoxElement.Name, newName), true);
            }
            catch (NameValidationException nE)
            {
                // On a rejected name, the enclosing BaseTabControl, if there is one, cancels the
                // rename in progress, and then the exception's title and description are shown in
                // a message box.
                ControlsHelper.getParent<BaseTabControl>(this)?.CancelTabRenaming();
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, System.Windows.Forms.Application.ProductName, nE.Title, nE.Description);
            }
        }

        /// <summary>
        /// Requires BoxElement to be set; a sheet without an element throws here.
        /// </summary>
        public sealed override string GetTabSheetName() { return BoxElement.Name; }

        /// <summary>
        /// Runs whenever the sheet is placed on a new parent. Without a master license, the hosting
        /// page is enabled only when the element's data is visible and shown only when the element
        /// itself is visible. A missing element gives a disabled, hidden page. With a master
        /// license, the page's flags are left as they are.
        /// </summary>
        protected override sealed void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            switch (Parent)
            {
                case BaseTabPage tabPage when !LicenseVerifier.LicenseProperties.IsMasterLicense:
                    tabPage.PageEnabled = BoxElement?.isDataVisible(true) ?? false;
                    tabPage.PageVisible = BoxElement?.isObjectVisible(true) ?? false;
                    break;
            }
        }

        /// <summary>
        /// Evaluates protection once the control is loaded, so the initial Enabled state matches
        /// the element.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            enableSheet();
        }

        #endregion

        #region public members

        public BoxElement BoxElement { get; protected internal set; }

        public BaseView View { get; protected internal set; }

        /// <summary>
        /// Returns the context-menu items of the element's device, or null when getDevice yields no
        /// device; BoxElement must be set.
        /// </summary>
        protected internal List<ToolStripItem> onGetContextMenuItems()
        {
            return BoxElement.getDevice()?.getDeviceCMItems();
        }

        public virtual bool HasContextMenu => false;

        #endregion
        #region public methods
        /// <summary>
        /// Get the right type of the view.
        /// </summary>
        /// <typeparam name="VType">for example BaseView or ISectionView</typeparam>
        /// <returns>
        /// null if you are not a part of such a view.
        /// </returns>
        public VType GetView<VType>()
            where VType : BaseView
        {
            return (View as VType);
        }

        /// <summary>
        /// Initialize stuff that a sheet has and can be used even without construction.
        /// </summary>
        /// <returns>true if everything is OK</returns>
        public virtual bool initBasics()
        {
            // Idempotent: once mInitialized is true, later calls skip enableSheet and report
            // success.
            if (mInitialized) return true;
            // inits
            enableSheet();

            // all done
            return mInitialized = true;
        }

        /// <summary>
        /// True when the argument is a BoxElement that equals the sheet's element, or for which
        /// be.isChild(BoxElement) holds; this is the opposite direction to the isChild check in
        /// ElementUpdate. BaseView.OpenSpecificSheet selects the first sheet, scanning from the
        /// last page backward, for which this returns true.
        /// </summary>
        public virtual bool IsSupported(object element)
        {
            return (element is BoxElement be) && ((be.isChild(BoxElement) || be.Equals(BoxElement)));
        }

        /// <summary>
        /// Disables the whole sheet, and with it all of its child controls, while the element is
        /// protected; with no element the sheet stays enabled.
        /// </summary>
        public virtual void enableSheet()
        {
            Enabled = !(BoxElement?.IsProtected(false) ?? false);
        }
        /// <summary>
        /// Called by BaseView.OnIdle with the running idle counter; empty here, and derived sheets
        /// override it for periodic work.
        /// </summary>
        public virtual void onIdle(uint idleCounter)
        {
        }

        /// <summary>
        /// Adapts a shared context menu for sheets that copy to Excel, matching items by their
        /// displayed text. The Copy item gets menuHandlerCopy added next to its existing handlers,
        /// while the Cut item is replaced by a new item that calls only menuHandlerCut. For
        /// example, with the items Cut, Copy and Paste, pos becomes 0, Copy gains the handler, and
        /// a new Cut item takes index 0 again. If several items read Cut, only the last one is
        /// replaced.
        /// </summary>
        public void replaceCutCopyHandlerToSupportCopyToExcel(DynamicContextMenuStrip menuStrip, EventHandler menuHandlerCut, EventHandler menuHandlerCopy)
        {
            int pos = -1;
            for (int i = 0; i < menuStrip.Items.Count; i++)
            {
                ToolStripItem item = menuStrip.Items[i];
                if (item.Text.Equals(App.Properties.Resources.strMenuCopy))
                {
                    item.Click += menuHandlerCopy;
                }
                else if (item.Text.Equals(App.Properties.Resources.strMenuCut))
                {
                    pos = i;

                }
            }

            if (pos >= 0)
            {
                ToolStripMenuItem cutItem = new ToolStripMenuItem(App.Properties.Resources.strMenuCut, App.Properties.Resources.Cut, menuHandlerCut);
                // The new item gets its own tag because nothing is carried over from the item it
                // replaces.
                cutItem.Tag = BasicBoxElementTasks.CutAndCopy;
                // Removing and then inserting at the same index keeps the menu order unchanged.
                menuStrip.Items.RemoveAt(pos);
                menuStrip.Items.Insert(pos, cutItem);
            }
        }

        /// <summary>
        /// Drops the references to the element and the view before the base disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BoxElement = null;
            View = null;
            base.Dispose(disposing);
        }

        #endregion
    }
}
