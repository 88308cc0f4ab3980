/*
 * Shows a vehicle measurement source as one "Configuration" tab whose sheet matches its kind: lap
 * trigger, calculated speed or fuel consumption. AddTabPage adds further channel pages only when
 * the parent VehicleMeasurementSource is configured for a Platform device. The view's own element
 * chooses the sheet type, and the element passed in is what that sheet is bound to.
 */
using System;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using DevExpress.XtraTab;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer.DocView;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class VehicleMeasurementSrcView : BaseView
    {
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            DocView.BaseTabControl tabControl = new DocView.BaseTabControl();

            BoxElement boxElement = BoxElement;

            BaseSheet pCtrl;

            // Any other element type throws NotSupportedException carrying the type name, or a
            // null message if there is no element.
            if (boxElement is LapTrigger)
            {
                pCtrl = new LapTriggerSheet(this, BoxElement);
            }
            else if (boxElement is SpeedCalculated)
            {
                pCtrl = new CalculatedSpeedSheet(this, BoxElement);
            }
            else if (boxElement is FuelConsumption)
            {
                pCtrl = new FuelConsumptionSheet(this, BoxElement);
            }
            else
            {
                throw new NotSupportedException(BoxElement?.GetType().Name);
            }

            FixedTabPage pageCtrl = new FixedTabPage("Configuration", boxElement);
            pageCtrl.Controls.Add(pCtrl);
            tabControl.TabPages.Add(pageCtrl);

            return tabControl;
        }

        public override SType AddTabPage<SType>(BoxElement boxElement, bool isDynamic)
        {
            // Returns default, which is null for a reference type, when the view's control has no
            // BaseTabControl.
            if (!(GetTabControl(Control) is DocView.BaseTabControl tabControl))
            {
                return default;
            }

            VehicleMeasurementSource vehMeasSrc = BoxElement.getParent<VehicleMeasurementSource>();
            if (vehMeasSrc == null)
            {
                return default;
            }

            // A Platform device adds a page, a missing device logs a warning, and any other device
            // type adds nothing; the last two both return default.
            switch (vehMeasSrc.ConfigDevice)
            {
                case Platform _:
                    {
                        BaseSheet pCtrl = null;

                        // The sheet type follows the view's element, while the new sheet is bound
                        // to the boxElement argument.
                        if (BoxElement is LapTrigger)
                        {
                            pCtrl = new LapTriggerChannelCtrl(this, boxElement);
                        }
                        else if (BoxElement is SpeedCalculated)
                        {
                            pCtrl = new CalcSpeedChannelCtrl(this, boxElement);
                        }
                        else if (BoxElement is FuelConsumption)
                        {
                            pCtrl = new FuelConsumptionChannelCtrl(this, boxElement);
                        }

                        if (pCtrl == null)
                        {
                            throw new NotSupportedException(boxElement?.GetType().Name);
                        }

                        // The tab name is fixed when the element is protected or its name is not
                        // editable.
                        BaseTabPage pageCtrl = new BaseTabPage(isDynamic)
                        {
                            Text = boxElement.Name,
                            IsNameFixed = (boxElement.IsProtected(false)) || !boxElement.isNameEditable(),
                            Image = boxElement.getImageSmall2D()
                        };

                        pageCtrl.Controls.Add(pCtrl);

                        tabControl.TabPages.Add(pageCtrl);
                        // The new page becomes the selected tab.
                        tabControl.SelectedTabPage = pageCtrl;

                        // Returns null if the created sheet is not an SType.
                        return pCtrl as SType;
                    }
                case null:
                    // The warning names the source by its display name so the user can find which
                    // one lacks a configuration device.
                    MessageModel.AddLogMessage(LogLevel.Warning,
                        string.Format(App.Properties.Resources.strMissingConfigDevice, vehMeasSrc.GetTypeDisplayName()),
                        vehMeasSrc, false);
                    break;
            }

            return default;
        }
    }
}
