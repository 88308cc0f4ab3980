/*
 * Models a macro as a box element whose direct children are macro actions, together with the
 * settings and UI hooks that MacroExecutionEngine uses while running it. Before any action runs,
 * the engine shows RequestInfo through showStatus; after all actions succeed it shows EndingInfo.
 * It copies ActiveSheetName into save-file actions just before each one runs and calls
 * OnExecutionFinished when a top-level run ends. The remaining overrides describe how the element
 * appears in the toolbox, tooltips, context menu, filter, print and import code.
 */
using App;
using GardeVik;
using RaceCon.A2L;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    using Resources = global::App.Properties.Resources;

    /// <summary>
    /// Named container of macro actions, with the text and delay settings used when it runs and
    /// helpers that show run messages on the UI thread.
    /// </summary>
    public sealed class Macro : BoxElement, IDragDropMacroType, IDragDropType, IToolboxItem, IImportElement, IMacroReference
    {
        /// <summary>
        /// Shared by every property attribute below, so the property grid groups them under one
        /// heading.
        /// </summary>
        const string Category = "Macro properties";
        /// <summary>
        /// Stored and returned only through the IToolboxItem methods; the macro itself never reads
        /// it.
        /// </summary>
        private int mCategoryIndex = 0;

        public override bool canExport()
        {
            return true;
        }

        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeMacro;
        }

        /// <summary>
        /// New macros start with the resource default name, and the string constructor replaces it.
        /// </summary>
        string mName = Resources.strNewMacroName;
        string mActionString = string.Empty;
        /// <summary>
        /// Milliseconds between two writes to a characteristic, 1000 by default.
        /// </summary>
        int mDelay = 1000;
        string mDescription = string.Empty;
        string mRequestInfo = string.Empty;
        string mEndingInfo = string.Empty;

        public Macro() : base()
        {

        }

        /// <summary>
        /// Unlike the parameterless constructor, this passes true to the base constructor and sets
        /// the name field directly, without going through SetValue.
        /// </summary>
        public Macro(string name) : base(true)
        {
            mName = name;
        }

        [Filter]
        [ReadOnly(true)]
        [Description("Description of macro.")]
        [Category(Category)]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                SetValue(ref mDescription, value);
            }
        }

        /// <summary>
        /// Returns true unconditionally, in line with the fixed empty Unit and Format and the
        /// NotSupported mode further down.
        /// </summary>
        public bool isMeasuredValueValid()
        {
            return true;
        }

        DragType IDragDropType.getDragType()
        {
            return DragType.Macro;
        }

        /// <summary>
        /// Differs from IToolboxItem.getToolTipText: it returns empty text when the data is not
        /// visible, and it falls back to a no-description placeholder instead of the name.
        /// </summary>
        public string toToolTipText()
        {
            if (!isDataVisible(true))
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(mDescription))
            {
                return mDescription;
            }
            else
            {
                return Resources.strNoDescription;
            }
        }

        int IToolboxItem.getCategoryIndex()
        {
            return mCategoryIndex;
        }

        void IToolboxItem.setCategoryIndex(int index)
        {
            mCategoryIndex = index;
        }

        /// <summary>
        /// The name is made unique among siblings before it is stored.
        /// </summary>
        void IToolboxItem.setToolboxItemName(string newName)
        {
            mName = GetValidName(newName, Parent);
        }

        /// <summary>
        /// Falls back to the name when there is no description; the title then stays empty so the
        /// name is not shown twice.
        /// </summary>
        string IToolboxItem.getToolTipText()
        {
            if (!string.IsNullOrEmpty(mDescription))
            {
                return mDescription;
            }
            else
            {
                return mName;
            }
        }

        /// <summary>
        /// Pairs with getToolTipText. With the description "Sweep A", the title is the name and the
        /// text is "Sweep A". With no description, the title is empty and the text is the name.
        /// </summary>
        string IToolboxItem.getToolTipTitle()
        {
            if (!string.IsNullOrEmpty(mDescription))
            {
                return mName;
            }
            else
            {
                return string.Empty;
            }
        }

        ToolStripMenuItem[] IToolboxItem.getContextMenuItems()
        {
            return null;  // No special menus for drag and drop
        }

        ToolTipIcon IToolboxItem.getToolTipIcon()
        {
            return ToolTipIcon.Info;
        }


        public override bool ProvidesDataInfos => true;

        [Filter]
        [Category(Category)]
        [Description("The name of the macro.")]
        [ReadOnly(true)]
        public override string Name
        {
            get
            {
                return mName;
            }
            set
            {
                SetValue(ref mName, value);
            }
        }

        public override bool CanChangeProtectionState => true;

        public override bool CanChangeVisibility => true;

        protected override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;

        /// <summary>
        /// Only a macro that is fully hidden stays hidden; in all other cases it is listed in the
        /// data view.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // The base class decides hidden state first, and testHidden is passed through
            // unchanged.
            VisibilityType vt = base.getVisibilityType(testHidden);
            if (vt == VisibilityType.None)
            {
                return VisibilityType.None;
            }
            return VisibilityType.DataView;
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.Macro;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public override LinkType getLinkType()
        {
            return LinkType.Source;
        }

        public override Image getImageSmall2D()
        {
            return Resources.macro_action_16x16;
        }

        public override Image getImageSmall3D()
        {
            return Resources.macro_action;
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Base items come first, and getBasicCMItems appends the delete, cut/copy, paste and
            // properties entries to that same list.
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);
            // Adds separators at both ends of the menu.
            items.Insert(items.Count, new ToolStripSeparator());
            items.Insert(0, new ToolStripSeparator());

            return items;
        }

        public override bool canCopy()
        {
            // Copy and delete are both refused while the macro is protected.
            return !IsProtected(false);
        }

        public override bool canDelete()
        {
            return !IsProtected(false);
        }

        public override PrintType getPrintType()
        {
            return PrintType.TableContainer;
        }

        /// <summary>
        /// Links each action to the cells it holds, once the macro is part of a vehicle (the
        /// actions' cells can only be linked through the vehicle).
        /// </summary>
        public void SetNewLinks()
        {
            // Only direct child actions are visited; actions under nested elements are not
            // relinked.
            foreach (MacroAction action in getDirectBoxElementList<MacroAction>())
            {
                Characteristic actionCell = action.ActionCell;
                // Each cell is assigned back to its own property so that the setter runs again and
                // creates the link. The action cell is reassigned only when it is not linked yet,
                // while the value cell is reassigned whenever it is set.
                if (actionCell != null && action.getLinkedActionCell() == null)
                {
                    action.ActionCell = actionCell;
                }
                Channel valueCell = action.ValueCell;
                if (valueCell != null)
                {
                    action.ValueCell = valueCell;
                }
            }
        }

        public event EventHandler ExecutionFinished;

        /// <summary>
        /// The engine calls this in the finally block of a top-level run, so subscribers hear about
        /// success, failure, cancellation and a declined request alike. Nested runs started with a
        /// caller's event do not raise it.
        /// </summary>
        public void OnExecutionFinished()
        {
            ExecutionFinished?.Invoke(this, EventArgs.Empty);
        }

        #region AdvancedViewRecording
        /// <summary>
        /// Unit, Format and getMode below return fixed values.
        /// </summary>
        public string Unit => string.Empty;

        [Filter]
        [ReadOnly(true)]
        [Category(Category)]
        [Description("The delay time between two writes to characteristic.")]
        [DefaultValue(1000)]
        public int Delay
        {
            get
            {
                return mDelay;
            }
            set
            {
                // Stored as given, with no range check here, so a zero or negative delay is
                // accepted.
                SetValue(ref mDelay, value);
            }
        }

        [Filter]
        [ReadOnly(true)]
        [Category(Category)]
        [DisplayName("Action text")]
        [Description("If macro of type loop this text is will be shown to user.")]
        [DefaultValue("")]
        public string ActionString
        {
            get
            {
                return mActionString;
            }
            set
            {
                SetValue(ref mActionString, value);
            }
        }

        /// <summary>
        /// The engine asks OK/Cancel with this text before any action runs. Any answer other than
        /// OK ends the run before devices are prepared. Empty text skips the dialog.
        /// </summary>
        [Filter]
        [ReadOnly(true)]
        [Category(Category)]
        [DisplayName("Request info")]
        [Description("Info text if request is true.")]
        [DefaultValue("")]
        public string RequestInfo
        {
            get
            {
                return mRequestInfo;
            }
            set
            {
                SetValue(ref mRequestInfo, value);
            }
        }


        /// <summary>
        /// Shown only after every action returned success; cancelled, failed or aborted runs skip
        /// it. Empty text skips the dialog.
        /// </summary>
        [Filter]
        [ReadOnly(true)]
        [Category(Category)]
        [DisplayName("Ending info")]
        [Description("Info text if end ok is true.")]
        [DefaultValue("")]
        public string EndingInfo
        {
            get
            {
                return mEndingInfo;
            }
            set
            {
                SetValue(ref mEndingInfo, value);
            }
        }

        /// <summary>
        /// XmlIgnore keeps the sheet name out of the serialized macro, so it is only a runtime
        /// value that the engine copies into each ActionSaveFileBase.
        /// </summary>
        [XmlIgnore]
        public string ActiveSheetName { get; set; }

        public string Format => string.Empty;

        public MeasurementStartMode getMode()
        {
            return MeasurementStartMode.NotSupported;
        }

        /// <summary>
        /// Returns None when no main form is open. Calls from other threads are marshalled and
        /// re-enter this method on the UI thread.
        /// </summary>
        public DialogResult showStatus(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The window is looked up by the form name "MainView". When it is not open, no dialog
            // is shown and the engine treats the None result as a declined request.
            var main = Application.OpenForms["MainView"];
            if (main == null)
            {
                return DialogResult.None;
            }

            if (main.InvokeRequired)
            {
                // The OK placeholder is overwritten by the recursive call. Invoke blocks until the
                // delegate finishes, so result holds the user's answer by the time it is returned.
                DialogResult result = DialogResult.OK;
                main.Invoke((Action)delegate
                {
                    result = showStatus(text, caption, buttons, icon);
                });

                return result;
            }

            // Passing main as the owner makes the box modal to the main window.
            return MessageBox.Show(main, text, caption, buttons, icon);
        }

        /// <summary>
        /// Runs on the UI thread; the message is logged at Warning level whatever logLevel is, then
        /// shown as an error dialog titled with the macro and, when given, the action.
        /// </summary>
        public void showMessage(LogLevel logLevel, string message, MacroAction action = null)
        {
            // Same lookup and marshalling as showStatus; with no main window the message is
            // neither logged nor shown.
            var main = Application.OpenForms["MainView"];
            if (main == null)
            {
                return;
            }

            if (main.InvokeRequired)
            {
                main.Invoke((Action)delegate
                {
                    showMessage(logLevel, message, action);
                });

                return;
            }

            // Logging comes before the dialog, so the entry is recorded while the modal dialog is
            // still waiting for the user.
            MessageModel.AddLogMessage(LogLevel.Warning, message, this, false);
            // The caption names the macro run. The heading names the action when one is given,
            // otherwise the macro again, and the message fills the body.
            RaceCon.GuiLayer.TaskDialog.MessageBox(RaceCon.GuiLayer.TaskDialog.TopmostFormHandle, string.Format(Resources.strMacroRun, Name),
                action != null? string.Format(Resources.strAction, action.Name):
                                string.Format(Resources.strMacro, Name),
                message, TaskDialogButtons.OK, SysIcons.Error, false);
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor picks its Visit overload for Macro, and its result is
            // returned unchanged.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Returning itself lets QueryContinue resolve any IMacroReference that is a macro directly
        /// to this instance when checking running macros for call dependencies.
        /// </summary>
        public Macro GetMacro()
        {
            return this;
        }

        #endregion
    }
}
