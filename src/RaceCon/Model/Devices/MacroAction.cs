/*
 * Base class for macro steps. Each step runs through Run with a cancel event and exposes a target
 * characteristic (ActionCell) and a source channel (ValueCell). Both are held in cached fields
 * backed by links in the owning vehicle, and the target's name is kept in ActionCellName for
 * serialization. Menu, delete, copy and icon behaviour is shared through sealed overrides, and
 * error lists are shown in a dialog marshalled onto the main form's thread.
 */
using App;
using GardeVik;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    using Resources = global::App.Properties.Resources;

    public abstract class MacroAction : BaseElementRef, IImportElement
    {
        /// <summary>
        /// Cached target. While it is null, ActionCell reads the reference element instead.
        /// </summary>
        Characteristic mActionCell = null;
        Channel mValueCell = null;
        string mActionCellName = string.Empty;

        protected MacroAction()
        {
        }

        /// <summary>
        /// Returns the step's outcome. cancelEvent lets a long-running step stop when it is
        /// signalled.
        /// </summary>
        internal abstract MacroExecState Run(ManualResetEvent cancelEvent);

        protected static DialogResult ShowActionMessageToUser(string message, MessageBoxButtons buttons)
        {
            // An empty message shows nothing and counts as OK, so callers need no separate check.
            if (string.IsNullOrEmpty(message))
            {
                return DialogResult.OK;
            }
            return MessageBox.Show(RaceCon.GuiLayer.TaskDialog.MainFormHandle, message, Resources.strMacroActionMsg, buttons, MessageBoxIcon.Asterisk);
        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return Resources.strUnknown;
            }
        }

        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            // Adds delete, cut/copy and properties entries to whatever the base menu provides. The
            // method is sealed, so every action has the same menu.
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, items);
            return items;
        }

        public sealed override bool canDelete()
        {
            // Protected actions cannot be deleted.
            return !IsProtected(false);
        }

        public sealed override bool canCopy()
        {
            return true;
        }

        public sealed override Image getImageSmall2D()
        {
            return Resources.macro_action_16x16;
        }

        public sealed override Image getImageSmall3D()
        {
            return Resources.macro_action;
        }

        public virtual bool HasEditor => true;

        [XmlIgnore]
        public virtual Channel ValueCell
        {
            get
            {
                if (mValueCell != null)
                {
                    return mValueCell;
                }
                return getLinkedValueCell();
            }
            set
            {
                Channel linkedValueCell = getLinkedValueCell();
                // Null and the channel that is already linked are both ignored, so this setter can
                // replace the link but never clear it.
                if (value == linkedValueCell || value == null)
                {
                    return;
                }

                // Without a vehicle there is no link list, so the call returns without touching
                // the cache.
                Vehicle vehicle = getVehicle();
                if (vehicle == null)
                {
                    return;
                }

                if (linkedValueCell != null)
                {
                    vehicle.removeLink(this, linkedValueCell);
                }

                if (value != null)
                {
                    vehicle.addLink(new Link(Id, value.Id));
                }

                changedBoxElementValue(this);
                mValueCell = value;
            }
        }

        [XmlIgnore]
        public virtual Characteristic ActionCell
        {
            get
            {
                return mActionCell ?? getLinkedActionCell();
            }
            set
            {
                // Assigning the linked non-null characteristic does nothing. Null falls through
                // and clears the link, the cache and the name.
                Characteristic linkedActionCell = getLinkedActionCell();
                if (value == linkedActionCell && value != null)
                {
                    return;
                }

                Vehicle vehicle = getVehicle();
                if (vehicle == null)
                {
                    return;
                }

                if (linkedActionCell != null)
                {
                    vehicle.removeLink(this, linkedActionCell);
                }

                // getLinkedActionCell is asked again after the removal, so a link is added only
                // when none is left.
                if (value != null && getLinkedActionCell() == null)
                {
                    vehicle.addLink(new Link(Id, value.Id));
                }

                mActionCell = value;
                // This copy of the name is used to look the target up again after a project load.
                mActionCellName = mActionCell?.Name ?? string.Empty;
                changedBoxElementValue(this);
            }
        }

        [Browsable(false)]
        [DefaultValue("")]
        public string ActionCellName
        {
            get
            {
                return mActionCellName;
            }
            set
            {
                SetValue(ref mActionCellName, value);
            }
        }

        [Print("Value/Parameter")]
        [XmlIgnore]
        public virtual string ValueString
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Base actions measure nothing. Derived actions add their channels and use usedSet to
        /// avoid counting themselves twice.
        /// </summary>
        internal virtual IEnumerable<MeasChannelAndRate> GetChannelsToMeasure(HashSet<MacroAction> usedSet)
        {
            return Enumerable.Empty<MeasChannelAndRate>();
        }

        private Channel getLinkedValueCell()
        {
            // The source is found as the first linked Channel, while the target is found through
            // the reference element.
            return this.getLinkedElements<Channel>().FirstOrDefault();
        }

        public Characteristic getLinkedActionCell()
        {
            return this.getRefElement<Characteristic>();
        }

        /// <summary>
        /// The base class has no editor dialog and returns None.
        /// </summary>
        public virtual DialogResult CreateAndShow(Macro parentMacro, MacroAction action, Device parentDevice)
        {
            return DialogResult.None;
        }

        private protected void showErrorList(string headerText, IEnumerable<string> errorList)
        {
            // Dialogs are suppressed under unit tests so that nothing blocks.
            if (UnitTestDetector.IsRunningFromUnitTest)
            {
                return;
            }

            var main = Application.OpenForms["MainView"];
            // The dialog must be created on the main form's thread. From another thread the call
            // is marshalled with Invoke, which waits until the dialog closes.
            if (main?.InvokeRequired == true)
            {
                main.Invoke((Action)delegate
                {
                    showTextBoxMsgDlg(headerText, errorList);
                });

                return;
            }

            showTextBoxMsgDlg(headerText, errorList);
        }

        private void showTextBoxMsgDlg(string headerText, IEnumerable<string> errorList)
        {
            // The title names the parent macro, and the second text names this action.
            using (var dlg = new TextBoxMsgDlg(string.Format(Resources.strMacroRun, Parent.Name), string.Format(Resources.strAction, Name), errorList, headerText, null))
            {
                dlg.ShowDialog(RaceCon.GuiLayer.TaskDialog.MainFormHandle);
            }
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Hands this action to the visitor's Visit overload for MacroAction.
            return visitor.Visit(this);
        }
    }
}
