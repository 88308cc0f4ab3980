/*
 * Builds and maintains the tabbed control for a platform logger element.
 * InitializeAndGetBaseControl creates it in a fixed order: a stats page first, then a sheet for
 * each container child that is present, then CAN, power supply, macro, event, settings, device
 * info, fault memory, an optional features page and a pin configuration attempt. Update then adds
 * sheets as children appear, at positions calculated from that build order. ReplaceContent swaps
 * in a new logger element, rebuilds through OnCreate and restarts measurement on the stats sheet
 * held in mDeviceInfoCtrl. OnDispose clears that reference.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using RaceCon.Common;
using RaceCon.GuiLayer.Authority;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.Signals;
using Devices = RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    /// <summary>
    /// Represents a document view for <see cref="PlatformLogger"/> instances.
    /// </summary>
    public sealed partial class PlatformLoggerView : BaseView
    {
        #region fields (1) 

        /// <summary>
        /// Stats sheet on the first tab. ReplaceContent calls startMeasurement on whatever this
        /// field holds after OnCreate returns, and OnDispose sets it to null.
        /// </summary>
        private PlatformLoggerSensorInfoSheet mDeviceInfoCtrl;

        #endregion fields 

        #region Methods (13) 
        #region Public Methods (3) 
 
        /// <summary>
        /// Called when a node was created and the corresponding view has not yet been created.
        /// </summary>
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            // This control is returned to the caller. Update only acts when Control can be cast to
            // BaseTabControl.
            BaseTabControl tabCtrl = new BaseTabControl();

            mDeviceInfoCtrl = new PlatformLoggerSensorInfoSheet(this, BoxElement);
            mDeviceInfoCtrl.Dock = DockStyle.Fill;

            // The stats page always sits at index 0. CreateSheetForChild relies on this when it
            // checks index 1 for a math sheet.
            BaseTabPage page = new FixedTabPage(Resources.strStats, Resources.sensor_analog_16);
            page.Controls.Add(mDeviceInfoCtrl);
            tabCtrl.TabPages.Add(page);

            // Add Sensor Input sheets (Math, Condition, Variables)
            MathSourceContainer mathSource = BoxElement.getDirectBoxElement<MathSourceContainer>();
            // Each container sheet is added only when that container is a direct child. Math comes
            // right after stats, then condition, then variables, and CreateSheetForChild's fixed
            // insert indices assume this order.
            if (mathSource != null)
            {
                MathSourceContainerSheet msContainerSheet = new MathSourceContainerSheet(this, mathSource);
                msContainerSheet.Dock = DockStyle.Fill;
                page = new FixedTabPage(mathSource.Name, mathSource);
                page.Controls.Add(msContainerSheet);
                tabCtrl.TabPages.Add(page);
            }

            var conSource = BoxElement.getDirectBoxElement<ConditionSourceContainer>();
            if (conSource != null)
            {
                ConditionalSourceContainerSheet conditionalSheet = new ConditionalSourceContainerSheet(this, conSource);
                conditionalSheet.Dock = DockStyle.Fill;
                page = new FixedTabPage(conSource.Name, conSource);
                page.Controls.Add(conditionalSheet);
                tabCtrl.TabPages.Add(page);
            }

            var varSource = BoxElement.getDirectBoxElement<VariableContainer>();
            if (varSource != null)
            {
                VariableContainerSheet variableSheet = new VariableContainerSheet(this, varSource) { Dock = DockStyle.Fill };
                page = new FixedTabPage(varSource.Name, varSource);
                page.Controls.Add(variableSheet);
                tabCtrl.TabPages.Add(page);
            }

            // Add CAN configuration sheets (Messages, Routings)
            CreateCANConfigSheets(tabCtrl);

            // Add Power Supply sheet.
            if (BoxElement.getDirectBoxElement<QuarterSuspensionPowerSupply>() != null)
            {
                page = new FixedTabPage(Resources.strPowerSupply, Resources.rc_qs_power);
                // Unlike the other sheets, the power supply sheet is not docked to fill. The page
                // scrolls once it is smaller than 520 by 340 pixels.
                page.AutoScrollMinSize = new Size(520, 340);
                page.Controls.Add(new QuarterSuspensionPowerSupplySheet(this, BoxElement));
                tabCtrl.TabPages.Add(page);
            }

            // Add Macro sheet.
            var macroCon = BoxElement.getDirectBoxElement<MacroContainer>();
            if (macroCon != null)
            {
                var macroSheet = new MacroContainerSheet(this, macroCon) { Dock = DockStyle.Fill };
                page = new FixedTabPage(macroCon.Name, macroCon);
                page.Controls.Add(macroSheet);
                tabCtrl.TabPages.Add(page);
            }

            // Add Event sheet.
            var eventCon = BoxElement.getDirectBoxElement<EventContainer>();
            if (eventCon != null)
            {
                var eventSheet = new EventContainerSheet(this, eventCon) { Dock = DockStyle.Fill };
                page = new FixedTabPage(eventCon.Name, eventCon);
                page.Controls.Add(eventSheet);
                tabCtrl.TabPages.Add(page);
            }
            
            // MSI60 devices get a different settings sheet. Both branches only build the page, and
            // the single Add below puts it into the tab control.
            if (BoxElement is MSI60)
            {
                var settings = new PlatformSensorBoxSettingsSheet(this, BoxElement);
                page = new FixedTabPage(Resources.strSettings, Resources.Settings);
                page.Controls.Add(settings);
            }
            else
            {
                var settings = new SettingSheetDevice(this, BoxElement);
                page = new FixedTabPage(Resources.strSettings, Resources.Settings);
                page.Controls.Add(settings);
            }
            
            // The settings, device info and fault memory pages are always added. The control
            // therefore has at least four pages, so reading TabPages[1] in CreateSheetForChild is
            // always in range.
            tabCtrl.TabPages.Add(page);

            var deviceInfo = new DeviceInfoSheet(this, BoxElement);
            page = new FixedTabPage(Resources.strDevInfo, Resources.messages);
            page.Controls.Add(deviceInfo);
            tabCtrl.TabPages.Add(page);

            var ecuFaultsSheet = new ECUFaultMemorySheet(this, BoxElement);
            page = new FixedTabPage(Resources.strFaultInfo, Resources.ImportWizardAmbiguity);
            page.Controls.Add(ecuFaultsSheet);
            tabCtrl.TabPages.Add(page);

            // The cast requires BoxElement to be a Device. The features page is added only when
            // isPepSupported returns true.
            if (((Device)BoxElement).isPepSupported())
            {
                var auth = new DeviceFeaturesSheet(this, BoxElement);
                page = new FixedTabPage(Resources.strAuthInfo, Resources.Locked);
                page.Controls.Add(auth);
                tabCtrl.TabPages.Add(page);
            }

            
            // Gets null when the element is not a PlatformLoggerPPM2. Update passes the same
            // value.
            TryCreatePinConfigSheet(tabCtrl, BoxElement as PlatformLoggerPPM2);

            return tabCtrl;
        }

        /// <summary>
        /// Creates the CAN configuration sheets
        /// </summary>
        /// <param name="tabCtrl">The tab CTRL.</param>
        /// <param name="idx">The index.</param>
        private void CreateCANConfigSheets(BaseTabControl tabCtrl, int idx = -1)
        {
            // An existing messages sheet, matched by its caption text, makes the whole method
            // return early. No routing sheet is added either, so a repeated CanBus insert or move
            // leaves the tabs unchanged.
            if(tabCtrl.TabPages.FirstOrDefault(x => x.Text == Resources.strCANMessagesSheetName) != null)
                return;

            BaseTabPage page;
            if (BoxElement.getDirectBoxElement<CanBus>() != null)
            {
                page = new FixedTabPage(Resources.strCANMessagesSheetName, Resources.channel_can_16);
                page.Controls.Add(new CANConfigOverviewSheet(this, BoxElement) { Dock = DockStyle.Fill });
                // An idx below zero means append at the end. For example, idx 3 puts the messages
                // sheet at 3.
                tabCtrl.TabPages.Insert(idx < 0 ? tabCtrl.TabPages.Count : idx, page);
            }

            var routing = BoxElement.getDirectBoxElement<CanRouting>();
            if (routing != null)
            {
                page = new FixedTabPage(routing.Name, routing);
                page.Controls.Add(new CanRoutingSheet(this, routing) { Dock = DockStyle.Fill });
                // When appending, Count has already grown, so routing follows the messages sheet.
                // With idx 3, routing goes to 4, whether or not a messages sheet was inserted.
                tabCtrl.TabPages.Insert(idx < 0 ? tabCtrl.TabPages.Count : idx + 1, page);
            }
        }

        /// <summary>
        /// Replaces the content.
        /// </summary>
        public override bool ReplaceContent(BoxElement newBoxElement)
        {
            // Anything other than a PlatformLogger is refused with false, and the view is left
            // untouched.
            if (!(newBoxElement is PlatformLogger))
                return false;
            // Replacing with an equal element still returns true but skips the rebuild.
            if (!Equals(BoxElement, newBoxElement))
            {
                base.ReplaceContent(newBoxElement);

                // Detaches this view from the model's observer list before OnCreate rebuilds it
                // for the new element.
                Model.removeObserver(this);

                OnCreate(); // Reinitalize view with new BoxElement type
                // Measurement is started on the stats sheet only after the rebuild.
                mDeviceInfoCtrl.startMeasurement();
            }
            return true;
        }

        /// <summary>
        /// Creates the sheet for child.
        /// </summary>
        /// <param name="tabCtrl">The tab CTRL.</param>
        /// <param name="element">The element.</param>
        private void CreateSheetForChild(BaseTabControl tabCtrl, BoxElement element)
        {
            BaseTabPage page;

            var msContainer = element as MathSourceContainer;
            if (msContainer != null)
            {
                var msChild = new MathSourceContainerSheet(this, msContainer) { Dock = DockStyle.Fill };
                page = new FixedTabPage(msContainer.Name, msContainer);
                page.Controls.Add(msChild);
                // A math sheet always goes directly after the stats page and becomes the selected
                // tab.
                tabCtrl.TabPages.Insert(1, page);
                tabCtrl.SelectedTabPage = page;
            }
            else
            {
                var conChild = element as ConditionSourceContainer;
                if (conChild != null)
                {
                    var conditionalChild = new ConditionalSourceContainerSheet(this, conChild) { Dock = DockStyle.Fill };
                    page = new FixedTabPage(conChild.Name, conChild);
                    page.Controls.Add(conditionalChild);

                    // A condition sheet goes after the math sheet when one is at index 1 (index
                    // 2). Otherwise it takes index 1.
                    int insertIdx = ((BaseTabPage)tabCtrl.TabPages[1]).GetSheet(true) is MathSourceContainerSheet ? 2 : 1;
                    tabCtrl.TabPages.Insert(insertIdx, page);
                    tabCtrl.SelectedTabPage = page;
                }
                else
                {
                    var macroCon = element as MacroContainer;
                    if (macroCon != null)
                    {
                        var macroSheet = new MacroContainerSheet(this, macroCon) { Dock = DockStyle.Fill };
                        page = new FixedTabPage(macroCon.Name, macroCon);
                        page.Controls.Add(macroSheet);

                        // Uses fixed positions: index 4 when a math sheet is at index 1, otherwise
                        // 5. Insert only succeeds while that index is no greater than the current
                        // page count.
                        int insertIdx = ((BaseTabPage)tabCtrl.TabPages[1]).GetSheet(true) is MathSourceContainerSheet ? 4 : 5;
                        tabCtrl.TabPages.Insert(insertIdx, page);
                        tabCtrl.SelectedTabPage = page;
                    }
                    else
                    {
                        var eventCon = element as EventContainer;
                        if (eventCon != null)
                        {
                            var eventSheet = new EventContainerSheet(this, eventCon) { Dock = DockStyle.Fill };
                            page = new FixedTabPage(eventCon.Name, eventCon);
                            page.Controls.Add(eventSheet);

                            // Uses the same scheme as macros, one slot later: index 5 with a math
                            // sheet at index 1, otherwise 6. Child types not matched here get no
                            // sheet.
                            int insertIdx = ((BaseTabPage)tabCtrl.TabPages[1]).GetSheet(true) is MathSourceContainerSheet ? 5 : 6;
                            tabCtrl.TabPages.Insert(insertIdx, page);
                            tabCtrl.SelectedTabPage = page;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when updates occure.
        /// </summary>
        public override void Update(BoxElement element, BoxElementAction action)
        {
            // Before InitializeAndGetBaseControl has run, Control is not a BaseTabControl, and
            // only base.Update runs.
            BaseTabControl tabCtrl = Control as BaseTabControl;
            if (tabCtrl != null)
            {
                // Reacts to the logger itself or to any element for which isChild(BoxElement) is
                // true. Changes elsewhere in the model only reach base.Update.
                if (element == BoxElement || element.isChild(BoxElement))
                {
                    // Null when the logger is not a PlatformLoggerPPM2. Every pin config call
                    // below gets this value.
                    var pl = BoxElement as PlatformLoggerPPM2;
                    switch (element)
                    {
                        case CanBus _:
                            switch (action)
                            {
                                case BoxElementAction.Insert:
                                case BoxElementAction.Move:
                                    // The insert position is 3, clamped to the page count so it
                                    // never points past the end. With only two pages, for example,
                                    // the CAN sheets go to index 2.
                                    CreateCANConfigSheets(tabCtrl, Math.Min(tabCtrl.TabPages.Count, 3));
                                    TryCreatePinConfigSheet(tabCtrl, pl);
                                    break;
                                case BoxElementAction.UpdateMeta:
                                case BoxElementAction.Paste:
                                case BoxElementAction.Replace:
                                    TryCreatePinConfigSheet(tabCtrl, pl);
                                    break;
                            }
                            break;
                        // For a Platform, only a metadata change re-runs the pin configuration
                        // attempt. Inserts and moves of platforms are ignored here.
                        case Platform p:
                            if (action == BoxElementAction.UpdateMeta)
                            {
                                TryCreatePinConfigSheet(tabCtrl, pl);
                            }
                            break;
                        // Any connector reference change except delete or cut re-runs the pin
                        // configuration attempt.
                        case IConnectorReference _:
                            switch (action)
                            {
                                case BoxElementAction.Insert:
                                case BoxElementAction.Move:
                                case BoxElementAction.UpdateMeta:
                                case BoxElementAction.Paste:
                                case BoxElementAction.Replace:
                                    TryCreatePinConfigSheet(tabCtrl, pl);
                                    break;
                            }
                            break;
                        default:
                            // Only direct children that are inserted or moved get a new sheet.
                            // Deleting a child does not remove its tab in this method.
                            if (element.Parent == BoxElement)
                            {
                                switch (action)
                                {
                                    case BoxElementAction.Insert:
                                    case BoxElementAction.Move:
                                        CreateSheetForChild(tabCtrl, element);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                    }
                }
            }

            // Runs for every update, including those ignored above and those that arrive before
            // the tab control exists.
            base.Update(element, action);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        protected override void OnDispose()
        {
            // Released before base disposal so that a later ReplaceContent does not reach a sheet
            // from the disposed view.
            mDeviceInfoCtrl = null;
            base.OnDispose();
        }

        #endregion Public Methods
        #endregion Methods 
    }
}
