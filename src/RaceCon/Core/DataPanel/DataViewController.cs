/*
 * Contract between a data grid panel and the box element model: an implementation keeps lookups
 * from box elements to panel models and back, and is notified of element changes as an
 * IBoxElementObserver. The panel hands it models for selection, rename, paste, delete, edit, drag
 * and open requests, and asks it for names, images, tooltips, link menus and filtered listings per
 * model.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using static RaceCon.Model.BoxElement;
using RaceCon.Model.Devices;
using static RaceCon.Model.ElementFilter;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaceCon.Core.DataPanel
{
    public interface IDataViewController : IBoxElementObserver
    {
        /// <summary>
        /// Lookup from a box element to its panel model; ModelBoxDictionary is declared as the
        /// reverse, so the two only agree if an implementation updates both together.
        /// </summary>
        Dictionary<BoxElement, DataPanelModel> BoxModelDictionary { get; }
        Dictionary<DataPanelModel, BoxElement> ModelBoxDictionary { get; }

        void DropBoxElement(DataPanelModelSet dataPanelModelSet);

        DataPanelModel SelectedParent { get; set; }

        DataPanelModel SelectedLoggingGroup { get; set; }

        bool IsRenamingCurrentSelection { get; set; }

        void Clear();


        string GetLinkToolTipString(DataPanelModel model);
        /// <summary>
        /// Paste reports its outcome to the caller as a bool, while Delete gives no result back.
        /// </summary>
        bool Paste(DataPanelModel model, object sender);
        void Delete(DataPanelModel model, object sender);

        IEnumerable<DataPanelModel> GetUsingDevices(DataPanelModel model);

        IEnumerable<DataPanelModel> GetDevices(DataPanelModel model);

        IEnumerable<object> GetDeviceFunctions();

        InfoCollector GetInfos(DataPanelModel model);

        IEnumerable<DataPanelModel> GetSelectedModels();

        IEnumerable<DataPanelModel> FilterPredicate(IEnumerable<DataPanelModel> source, Builder builder);

        void RequestEditing(DataPanelModel model, object sender);

        void OpenDataPanelModel(DataPanelModel dataPanelModel);

        bool IsInCurrentSelection(DataPanelModel model);

        void SelectedDataPanelModelSet(DataPanelModelSet dataPanelSet, object sender);

        void DoDragDrop(GardeVik.MSRVirtualDataGridView dataView, DataPanelModelSet dataPanelModelSet);

        /// <summary>
        /// The channel list depends on the ribbon page, so callers pass the page type that is
        /// currently selected.
        /// </summary>
        IList<DataPanelModel> GetAvailableDataViewChannels(
            RibbonPageType selectedPageType);

        List<ToolStripItem> GetSelectedToolStripItems(DataPanelModel selectedDataPanelModel, RibbonPageType selectedPageType);

        void AddValueChangedCommand(DataPanelModel model, string newValue, object sender);

        IEnumerable<ToolStripItem> GetLinkToolStripMenu(DataPanelModel model, EventHandler openHandler);

        DataPanelModel GetDevice(DataPanelModel model);

        DataPanelModel GetSource(DataPanelModel element);

        void ClearTrackedMembers(DataPanelModel model);

        void OpenLinkedElement(object sender);

        string GetName(DataPanelModel model);


        string GetPropertyString(DataPanelModel model, string property);
        object GetPropertyObject(DataPanelModel model, string property);

        System.Drawing.Image GetImage(DataPanelModel model);
    }

    /// <summary>
    /// Kinds of panel model; the values take the default numbering 0, 1 and 2.
    /// </summary>
    public enum ModelType
    {
        Element,
        Device,
        Vehicle,
    }
}
