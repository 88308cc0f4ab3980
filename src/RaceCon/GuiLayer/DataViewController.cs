/*
 * Connects a data view, which works with DataPanelModel objects, to the BoxElement tree those
 * models stand for. Two dictionaries serve as forward and reverse maps. TryAddBoxModelElement
 * creates each model lazily, the first time its element is needed. GetBoxElement resolves a model
 * back to its element. Most public methods take models from the view, resolve them, and then call
 * the element, the main view controller, SelectionController, the clipboard or CmdStack. As an
 * IBoxElementObserver the class also receives Update and Select calls and passes them on to the
 * view as models. The selected parent and logging group are tracked both as models and as
 * elements.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Core.DataPanel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using static RaceCon.Model.ElementFilter;
using static RaceCon.Model.Reflection;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Implements IBoxElementObserver so that element changes and selections come in through Update
    /// and Select and are forwarded to the IDataView as models.
    /// </summary>
    public sealed class DataViewController : IDataViewController, IBoxElementObserver
    {
        #region Member

        private readonly IMainViewController _mainViewController;
        private readonly IDataView _dataViewCtrlEx;
        /// <summary>
        /// Keys are compared by reference, so two distinct elements always get separate models even
        /// if BoxElement overrides Equals.
        /// </summary>
        private readonly Dictionary<BoxElement, DataPanelModel> _boxModelDictionary = new Dictionary<BoxElement, DataPanelModel>(ReferenceEqualityComparer<object>.Comparer);
        /// <summary>
        /// Reverse map of _boxModelDictionary. TryAddBoxModelElement writes both maps together, so
        /// each model resolves to exactly the element it was created from.
        /// </summary>
        private readonly Dictionary<DataPanelModel, BoxElement> _modelBoxDictionary = new Dictionary<DataPanelModel, BoxElement>();

        /// <summary>
        /// These element fields keep the selected element reachable when the model no longer
        /// resolves, so GetAvailableDataViewChannels can create a model for it again.
        /// </summary>
        private BoxElement _selectedBoxParent;
        private BoxElement _selectedBoxLoggingGroup;
        private DataPanelModel _selectedParent;
        private DataPanelModel _selectedLoggingGroup;

        #endregion

        #region Properties

        public Dictionary<BoxElement, DataPanelModel> BoxModelDictionary
        {
            get { return _boxModelDictionary; }
        }

        public Dictionary<DataPanelModel, BoxElement> ModelBoxDictionary
        {
            get { return _modelBoxDictionary; }
        }

        public DataPanelModel SelectedParent
        {
            get { return _selectedParent; }
            // Also stores the matching element. A model that is not in ModelBoxDictionary leaves
            // _selectedBoxParent null.
            set
            {
                if (value == null)
                {
                    _selectedParent = null;
                    _selectedBoxParent = null;
                }
                else
                {
                    _selectedParent = value;
                    _selectedBoxParent = GetBoxElement(value);
                }
            }
        }

        public DataPanelModel SelectedLoggingGroup
        {
            get{ return _selectedLoggingGroup; }
            // Same pairing as SelectedParent. The element is remembered so the logging group can
            // be recovered after its model stops resolving.
            set
            {
                if (value == null)
                {
                    _selectedLoggingGroup = null;
                    _selectedBoxLoggingGroup = null;
                }
                else
                {
                    _selectedLoggingGroup = value;
                    _selectedBoxLoggingGroup = GetBoxElement(value);
                }
            }
        }

        public bool IsRenamingCurrentSelection { get; set; } = false;

        #endregion

        #region Constructor

        /// <summary>
        /// view.Initialize runs last, after both fields are set, so the view can call back into
        /// this controller straight away.
        /// </summary>
        public DataViewController(IMainViewController mainViewController, IBoxModel model, IDataView view)
        {
            _mainViewController = mainViewController;
            _dataViewCtrlEx = view;
            view.Initialize(this);
        }

        #endregion

        #region Publics

        /// <summary>
        /// After Clear no existing model resolves any more. Later lookups return null until
        /// TryAddBoxModelElement creates new model objects, even for the same elements.
        /// </summary>
        public void Clear()
        {
            _boxModelDictionary.Clear();
            _modelBoxDictionary.Clear();
            _selectedBoxParent = _selectedBoxLoggingGroup = null;
            _selectedParent = _selectedLoggingGroup = null;
        }

        /// <summary>
        /// Converts the models into their elements and hands them to the main view controller as a
        /// drop onto this data view.
        /// </summary>
        public void DropBoxElement(DataPanelModelSet dataPanelModelSet)
        {
            BoxElementSet boxElementSet = GetBoxElementSet(dataPanelModelSet);
            _mainViewController.drop(_dataViewCtrlEx, boxElementSet);
        }

        public string GetLinkToolTipString(DataPanelModel model)
        {
            return GetBoxElement(model)?.getLinkToolTipString();
        }

        /// <summary>
        /// Tries the element itself first, then its parent. Each candidate turns the CanPasteRules
        /// visitor into its own rules, and the paste goes ahead if any clipboard element passes
        /// them. Returns false when the model does not resolve, the clipboard holds no
        /// ClipboardData, or neither candidate accepts anything.
        /// </summary>
        public bool Paste(DataPanelModel model, object sender)
        {
            BoxElement element = GetBoxElement(model);
            if (element != null)
            {                
                var clipboardData = SafeClipboard.GetData<ClipboardData>();
                if (clipboardData != null)
                {
                    // A null list from the clipboard becomes an empty sequence, so the Any checks
                    // below simply return false.
                    var pastingElements = clipboardData.getBoxElementList()?.OfType<IImportElement>() ?? Enumerable.Empty<IImportElement>();
                                        
                    var voidImportVisitor = CanPasteRules.Make(new ImportVisitorData());
                    if (element is IImportElement importElement)
                    {
                        var elementRules = importElement.Accept(voidImportVisitor);
                        if (pastingElements.Any(x => x.Accept(elementRules).IsSuccess))
                        {
                            element.menuHandlerPaste(sender, EventArgs.Empty);
                            return true;
                        }
                    }

                    // Reached when the element is not an import target or rejected every clipboard
                    // element. The paste is then delivered to the parent's handler instead.
                    if (element.Parent is IImportElement importParentElement)
                    {
                        var elementRules = importParentElement.Accept(voidImportVisitor);
                        if (pastingElements.Any(x => x.Accept(elementRules).IsSuccess))
                        {
                            element.Parent.menuHandlerPaste(sender, EventArgs.Empty);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void Delete(DataPanelModel model, object sender)
        {
            GetBoxElement(model)?.menuHandlerDelete(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Only Channel and Characteristic elements that have links give a result. Each linked
        /// element whose parent differs from this element's parent adds its device, or failing that
        /// its MeasurementPage ancestor. Duplicates are added once. The returned sequence is lazy,
        /// so models are created only when the caller enumerates it.
        /// </summary>
        public IEnumerable<DataPanelModel> GetUsingDevices(DataPanelModel model)
        {
            BoxElement element = GetBoxElement(model);
            if (element is Channel || element is Characteristic)
            {
                var links = element.getLinks();
                if (links.Count != 0)
                {
                    var linkedDevices = new List<BoxElement>();
                    var linkedElements = element.getLinkedElements();
                    foreach (var linkedElement in linkedElements)
                    {
                        // Linked elements that share this element's parent are skipped, so
                        // siblings do not count as using devices.
                        if (!ReferenceEquals(linkedElement.Parent, element.Parent))
                        {
                            BoxElement device = linkedElement.getDevice();
                            if (device == null)
                            {
                                device = linkedElement.getParent<MeasurementPage>();
                            }
                            if (device != null && !linkedDevices.Contains(device))
                            {
                                linkedDevices.Add(device);
                            }
                        }
                    }

                    return linkedDevices.Select(TryAddBoxModelElement);
                }
            }

            return Enumerable.Empty<DataPanelModel>();
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the model does not resolve. Callers must
        /// check for that, unlike with GetUsingDevices.
        /// </summary>
        public IEnumerable<DataPanelModel> GetDevices(DataPanelModel model)
        {
            var element = GetBoxElement(model);
            if(element == null)
            {
                return null;
            }
            return element.getBoxElementList<Device>().Select(TryAddBoxModelElement);
        }

        public IEnumerable<object> GetDeviceFunctions()
        {
            var vehicle = BoxElement.mBox.getVehicle();
            // With no vehicle an empty device list is passed on, so the helper still gets a valid
            // input.
            var devices = vehicle?.getDirectBoxElementList<Device>() ?? new List<Device>();
            
            return ChannelFilterUIHelper.GetFunctionNames(devices);
        }

        public InfoCollector GetInfos(DataPanelModel model)
        {
            var element = GetBoxElement(model);
            if(element == null)
            {
                return null;
            }
            return InfoCollector.getInfos(element);
        }

        /// <summary>
        /// The lock covers only copying the selected keys. The models are created later, when the
        /// caller enumerates the returned sequence.
        /// </summary>
        public IEnumerable<DataPanelModel> GetSelectedModels()
        {
            lock(SelectionController.SelectedElements)
            {
                return SelectionController.SelectedElements.keysToList().Select(TryAddBoxModelElement);
            }
        }

        /// <summary>
        /// Builds the filter tree and compiles it into a predicate on BoxElement. Models that do
        /// not resolve are dropped before filtering. The results are mapped back through
        /// TryAddBoxModelElement.
        /// </summary>
        public IEnumerable<DataPanelModel> FilterPredicate(IEnumerable<DataPanelModel> source, Builder builder)
        {
            var allElements = source.Select(GetBoxElement).Where(c => c != null);
            var predicate = builder
                .Build()
                .Accept(new SimpleFilterCompiler<BoxElement>(new BoxElementFilterConverter()));
            return allElements.Where(element => predicate(element)).Select(TryAddBoxModelElement);
        }

        public void RequestEditing(DataPanelModel model, object sender)
        {
            BoxElement element = GetBoxElement(model);
            if (element != null)
            {
                element.RequestEditing(sender);
            }
        }

        public void OpenDataPanelModel(DataPanelModel dataPanelModel)
        {
            var element = GetBoxElement(dataPanelModel);
            if (element == null)
            {
                return;
            }

            _mainViewController.OpenBoxElement(element);
        }

        public bool IsInCurrentSelection(DataPanelModel model)
        {
            var element = GetBoxElement(model);
            if (element == null)
            {
                return false;
            }
            
            return SelectionController.IsInCurrentSelection(element);

        }

        public void SelectedDataPanelModelSet(DataPanelModelSet dataPanelSet, object sender)
        {
            BoxElementSet boxElementSet = GetBoxElementSet(dataPanelSet);
            BoxElement.mBox.selectedBoxElementSet(sender, boxElementSet);
        }

        public void DoDragDrop(MSRVirtualDataGridView dataView, DataPanelModelSet dataPanelModelSet)
        {
            BoxElementSet boxElementSet = GetBoxElementSet(dataPanelModelSet);
            dataView.DoDragDrop(boxElementSet, BoxElement.getPossibleDragDropEffect(boxElementSet));
        }

        /// <summary>
        /// Returns the candidate list for the given ribbon page. Input uses the vehicle's first
        /// direct Platform. Output uses the logging group's platform. Signals collects channels,
        /// macros and ECU characteristics. Device lists everything under the selected parent. Any
        /// other page type, or a missing vehicle, yields an empty list.
        /// </summary>
        public IList<DataPanelModel> GetAvailableDataViewChannels(RibbonPageType selectedPageType)
        {
            var channelData = new List<BoxElement>();
            BoxElement boxElement = GetBoxElement(SelectedParent);
            // If the selected model no longer resolves, a model is recreated from the remembered
            // element. If that element is null too, SelectedParent stays null.
            if (boxElement == null)
            {
                SelectedParent = TryAddBoxModelElement(_selectedBoxParent);
                boxElement = GetBoxElement(SelectedParent);
            }

            Vehicle vehicle = boxElement?.getVehicle();
            if (vehicle == null)
            {
                return new List<DataPanelModel>();
            }

            BoxElement loggingDevice = GetBoxElement(SelectedLoggingGroup);
            if (loggingDevice == null)
            {
                SelectedLoggingGroup = TryAddBoxModelElement(_selectedBoxLoggingGroup);  
                loggingDevice = GetBoxElement(SelectedLoggingGroup);
            }

            switch (selectedPageType)
            {
                case RibbonPageType.Input:
                    {
                        Platform platform = vehicle.getDirectBoxElementList<Platform>().FirstOrDefault();
                        if (platform != null)
                        {
                            channelData.AddRange(platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true));
                        }
                        break;
                    }
                case RibbonPageType.Output:
                    {
                        // Prefers a Platform ancestor of the logging group and falls back to the
                        // Logger of a TelemetryFM40 ancestor. With no logging group the Output
                        // page stays empty.
                        Platform platform = loggingDevice?.getParent<Platform>() ?? loggingDevice?.getParent<TelemetryFM40>()?.Logger; 
                        if (platform != null)
                        {
                            channelData.AddRange(platform.getAvailableRecordableChannels(false, loggingDevice));
                        }
                        break;
                    }
                case RibbonPageType.Signals:
                    {
                        // Only channels with a nonzero Address are listed; a channel with Address
                        // 0u is left out.
                        channelData.AddRange(vehicle.getBoxElementList<Channel>().Where(x=>x.Address != 0u));
                        foreach (Device device in vehicle.getDirectBoxElementList<Device>())
                        {
                            var macroContainer = device.getDirectBoxElement<MacroContainer>();
                            if(macroContainer!= null)
                            {
                                channelData.AddRange(macroContainer.getDirectBoxElementList<Macro>());
                            }
                            channelData.AddRange(device.getBoxElementList<CharacteristicECU>());
                            channelData.AddRange(device.getBoxElementList<CharacteristicECUUser>());
                        }

                        // The visibility filter runs after everything has been collected, so it
                        // removes hidden macros and characteristics as well as hidden channels.
                        channelData = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.DataView, channelData);
                        break;
                    }
                case RibbonPageType.Device:
                    {
                        // boxElement is non-null here, because a null boxElement would already
                        // have returned through the missing vehicle.
                        channelData.AddRange(BoxElement.removeInvisibleObjectsForGUI(VisibilityType.DataView, boxElement.getBoxElementList<BoxElement>()));
                        break;
                    }
            }

            // ToList creates or looks up every model now rather than lazily.
            return channelData.Select(TryAddBoxModelElement).ToList();
        }

        public List<ToolStripItem> GetSelectedToolStripItems(DataPanelModel selectedDataPanelModel, RibbonPageType selectedPageType)
        {
            return GetBoxElement(selectedDataPanelModel)?.getCMItems(selectedPageType) ?? new List<ToolStripItem>();
        }

        /// <summary>
        /// Checks the new name against the element's parent. If it is rejected, a warning dialog
        /// with the exception's title and description is shown and nothing else happens. If it is
        /// accepted, the rename is recorded as a CmdValueChanged on CmdStack instead of setting
        /// Name directly.
        /// </summary>
        public void AddValueChangedCommand(DataPanelModel model, string newValue, object sender)
        {
            BoxElement element = GetBoxElement(model);
            if (element != null)
            {
                try
                {
                    element.ValidateName(newValue, element.Parent);
                }
                catch (NameValidationException nameValidationException)
                {
                    TaskDialog.MessageBox(
                        TaskDialog.MainFormHandle,
                        Application.ProductName,
                        nameValidationException.Title,
                        nameValidationException.Description,
                        TaskDialogButtons.Ok,
                        SysIcons.Warning);
                    return;
                }

                CmdStack.add(new CmdValueChanged(element, "Name", element.Name, newValue, null));
            }          
        }

        public IEnumerable<ToolStripItem> GetLinkToolStripMenu(DataPanelModel model, EventHandler openHandler)
        {
            BoxElement element = GetBoxElement(model);
            var result = element?.getLinkToolStripMenu(openHandler);
            return result ?? Enumerable.Empty<ToolStripItem>();
        }

        public DataPanelModel GetDevice(DataPanelModel model)
        {
            BoxElement element = GetBoxElement(model);
            var deviceElement = element?.getDevice();
            return deviceElement == null ? null : TryAddBoxModelElement(deviceElement);
        }

        /// <summary>
        /// Prefers the element's device. Without one it returns the grandparent, and it returns
        /// null when the element has fewer than two ancestors.
        /// </summary>
        public DataPanelModel GetSource(DataPanelModel element)
        {
            DataPanelModel device = GetDevice(element);
            if (device != null)
            {
                return device;
            }

            DataPanelModel parent = GetParent(element);
            if (parent != null)
            {
                DataPanelModel parentOfParent = GetParent(parent);
                if (parentOfParent != null)
                {
                    return parentOfParent;
                }
            }

            return null;
        }

        /// <summary>
        /// Resets a tracked selection when it is the given model or when IsChild links it to that
        /// model. For example, removing a device whose child is the selected parent clears
        /// SelectedParent.
        /// </summary>
        public void ClearTrackedMembers(DataPanelModel model)
        {
            if (SelectedParent == model || IsChild(SelectedParent, model))
            {
                SelectedParent = null;
            }

            if (SelectedLoggingGroup == model || IsChild(SelectedLoggingGroup, model))
            {
                SelectedLoggingGroup = null;
            }
        }

        /// <summary>
        /// Expects the menu item's Tag to be an object array of length two, with the target element
        /// in slot 1. If the target does not use the open handler, its parent is used instead. The
        /// model is then opened as a document when it has one, or put into editing otherwise.
        /// </summary>
        public void OpenLinkedElement(object sender)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            object[] objects = item?.Tag as object[];
            if (objects != null && objects.Length == 2)
            {
                var newModel = TryAddBoxModelElement(objects[1] as BoxElement);
                var oldModel = TryAddBoxModelElement(objects[0] as BoxElement);
                if (newModel != null)
                {
                    if (!HasUsedInOpenHandler(newModel))
                    {
                        newModel = GetParent(newModel);
                    }

                    if (newModel.HasDocument)
                    {
                        OpenDataPanelModel(newModel);
                    }
                    else
                    {
                        RequestEditing(newModel, this);
                    }
                }
            }
        }

        public string GetName(DataPanelModel model)
        {
            return GetBoxElement(model)?.Name;
        }

        /// <summary>
        /// Formats a property for display. Enums use their description, strings are returned as
        /// they are, other sequences are joined with ";", and everything else uses ToString. An
        /// unresolved model, a null value or any exception gives an empty string.
        /// </summary>
        public string GetPropertyString(DataPanelModel model, string property)
        {
            var element = GetBoxElement(model);
            if (element == null)
            {
                return string.Empty;
            }

            object propertyValue = GetPropertyObject(element, property);
            if (propertyValue == null)
            {
                return string.Empty;
            }

            try
            {
                if (propertyValue is Enum)
                {
                    return EnumDesc.GetDescription((Enum)propertyValue);
                }
                else if (propertyValue is string)
                {
                    return propertyValue as string;
                }
                else if (propertyValue is IEnumerable)
                {
                    var result = new StringBuilder();
                    var enumerable = propertyValue as IEnumerable;
                    foreach (var entry in enumerable)
                    {
                        result.Append(entry);
                        result.Append(";");
                    }
                    // Removes the trailing separator, so entries 1 and 2 give "1;2". An empty
                    // sequence skips the removal and gives "".
                    if (result.Length > 0)
                    {
                        result.Remove(result.Length - 1, 1);
                    }
                    return result.ToString();
                }

                return propertyValue.ToString();
            }
            catch
            {
                // do nothing
            }

            return string.Empty;
        }

        public object GetPropertyObject(DataPanelModel model, string property)
        {
            BoxElement element = GetBoxElement(model);
            if (element == null)
            {
                return null;
            }
            return PropCache.getValue(element, property);
        }

        public Image GetImage(DataPanelModel model)
        {
            BoxElement element = GetBoxElement(model);
            if (element == null)
            {
                return null;
            }
            return element.getImageSmall2D();
        }

        /// <summary>
        /// Notifications about a single element are ignored here. Only the array overload forwards
        /// changes to the view.
        /// </summary>
        public void Update(BoxElement element, BoxElementAction action)
        {
        }

        public void Update(BoxElement[] elements, BoxElementAction action)
        {
            // Passes a lazy sequence, so models for new elements are created as the view
            // enumerates it.
            _dataViewCtrlEx.Update(elements.Select(x => TryAddBoxModelElement(x)), action);
        }

        /// <summary>
        /// Only the first key of the set is used. Its logging group is the element itself when it
        /// is a LoggingGroup, otherwise its first direct child that is one. That may be null, and
        /// the view then receives a null model.
        /// </summary>
        public void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            var selectedBoxElement = boxElementSet.getFirstKey();
            if(selectedBoxElement == null)
            {
                return;
            }
            DataPanelModel selectedDataPanelModel = TryAddBoxModelElement(selectedBoxElement);
            var loggingGroup = selectedBoxElement as LoggingGroup ?? selectedBoxElement.ChildElements.FirstOrDefault(c => c is LoggingGroup);
            DataPanelModel loggingGroupDataPanelModel = TryAddBoxModelElement(loggingGroup);

            _dataViewCtrlEx.Select(sender, selectedDataPanelModel, loggingGroupDataPanelModel);
        }

        #endregion

        #region Privates

        /// <summary>
        /// Reads the value through PropCache by property name. The public overload resolves the
        /// model first and returns null for unknown models.
        /// </summary>
        private object GetPropertyObject(BoxElement element, string property)
        {
            return PropCache.getValue(element, property);
        }

        /// <summary>
        /// Returns the model of the element's direct parent, creating the model if needed. Returns
        /// null for unresolved models and for root elements.
        /// </summary>
        private DataPanelModel GetParent(DataPanelModel model)
        {
            BoxElement element = GetBoxElement(model);
            BoxElement parent = element?.Parent;
            if (parent == null)
            {
                return null;
            }

            TryAddBoxModelElement(parent);
            return TryAddBoxModelElement(parent);
        }

        /// <summary>
        /// Only models created by TryAddBoxModelElement since the last Clear resolve. A null model
        /// or an unknown model returns null.
        /// </summary>
        private BoxElement GetBoxElement(DataPanelModel model)
        {
            if (model != null && ModelBoxDictionary.TryGetValue(model, out BoxElement element))
            {
                return element;
            }

            return null;
        }

        private bool HasUsedInOpenHandler(DataPanelModel model)
        {
            return GetBoxElement(model)?.hasUsedInOpenHandler() ?? false;
        }

        /// <summary>
        /// Each model key is resolved to its element and added with a null value. The values of the
        /// incoming set are not carried over.
        /// </summary>
        private BoxElementSet GetBoxElementSet(DataPanelModelSet dataPanelModelSet)
        {
            var boxElementSet = new BoxElementSet();
            foreach (var value in dataPanelModelSet)
            {
                var element = GetBoxElement(value.Key);
                boxElementSet.Add(element, null);
            }
            return boxElementSet;
        }

        /// <summary>
        /// Returns the cached model when one exists. Otherwise it converts the element and records
        /// it in both maps. For example, the first call for element E creates model M and stores
        /// E→M and M→E, and later calls return M without converting again.
        /// </summary>
        private DataPanelModel TryAddBoxModelElement(BoxElement element)
        {
            if (element == null)
            {
                return null;
            }

            if (BoxModelDictionary.TryGetValue(element, out DataPanelModel dataPanelModel))
            {
                return dataPanelModel;
            }

            dataPanelModel = DataPanelModelConverter.ConvertToDataPanelModel(element);

            BoxModelDictionary[element] = dataPanelModel;
            ModelBoxDictionary[dataPanelModel] = element;
            return dataPanelModel;
        }

        /// <summary>
        /// True when the target's element is the source element's direct parent. Otherwise the
        /// result is what the parent's isChild returns for that element. Unresolved source models
        /// and null arguments give false.
        /// </summary>
        private bool IsChild(DataPanelModel source, DataPanelModel target)
        {
            if (source == null || target == null)
            {
                return false;
            }
            BoxElement sourceElement = GetBoxElement(source);
            if (sourceElement == null)
            {
                return false;
            }

            BoxElement targetBox = GetBoxElement(target);
            if (Equals(sourceElement.Parent, targetBox))
            {
                return true;
            }

            if (sourceElement.Parent != null)
            {
                return sourceElement.Parent.isChild(targetBox);
            }

            return false;
        }

        #endregion
    }
}
