/*
 * Builds and drives the DevExpress accordion panels of the display editor: a toolbox panel listing
 * element templates by category, and a properties panel for the elements selected on a page. The
 * constructor fills a Unity container with named singletons: the shared section objects, both dock
 * panels, the device, and one LayoutControlGroup and one SectionsBuilder per template alias. For
 * each alias it also records the section layout and the InitSections delegate. Reselect rebuilds
 * the properties accordion only when the selected types change, then passes the property values to
 * each client of the shared SectionCollection. Dispose detaches the accordions before it disposes
 * the container.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraLayout;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;

namespace DraroTorRaceCon.DDUXEditor.Views {
    using DLL.Views.Dynamic;
    using Interfaces;
    using Unity;
    using Unity.Injection;
    using Unity.Lifetime;
    using Model;
    using RaceCon.Common;
    using RaceCon.GuiLayer;
    using RaceCon.Model;
    using RaceCon.Model.DisplayElements;
    using System;
    using Utilities;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DDUXEditor.DLL;
    using DDUXEditor.DLL.Utilities;
    using DDUXEditor.Utilities;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;

    public sealed class RootDataManagerController : IDisposable {
        private readonly XmlDomToolBox ToolBox;
        private IUnityContainer IUContainer;

        /// <summary>
        /// Maps a template alias to the InitSections method of that alias's SectionsBuilder;
        /// Reselect calls it before it lays out a single-type selection.
        /// </summary>
        private readonly Dictionary<string, Action<IList<PropertyDictionary>>>       _initSection                   = new Dictionary<string, Action<IList<PropertyDictionary>>>();
        /// <summary>
        /// Maps a toolbox category to the aliases of its templates in XML order;
        /// createToolBoxLayout makes one accordion element per entry.
        /// </summary>
        private readonly Dictionary<string /*kat*/, List<string> /*templateName*/>   _toolBoxElemente                = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps an alias to its section names and their TagOfSection; the Collapsed flags in it are
        /// changed by AccordionCtrExpandStateChanged and read back when the layout is rebuilt.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, TagOfSection>>        _sectionsAndGroupsNamesOfElements = new Dictionary<string, Dictionary<string, TagOfSection>>();

        /// <summary>
        /// ändert die Typenpaarung mit den letzten Sichtbarkeiten der Gruppen
        /// </summary>
        private List<string> currentTypes = new List<string>();

        /// <summary>
        /// Computed once at the end of the constructor, after the toolbox XML has been read into
        /// the section builders.
        /// </summary>
        public readonly DisplayDefaultSettings DefaultSettings;

        public RootDataManagerController(DockPanel dpToolbox, DockPanel dpProperties, XmlDomToolBox toolbox, IDeviceGappSource device)
        {
            this.ToolBox = toolbox;

            IUContainer = new UnityContainer();
            // Named singletons built with their parameterless constructors, so every Resolve by
            // these names returns the same instance to this class and to the builders that get the
            // container.
            IUContainer.RegisterType<SectionCollection>                                                                                 ("DDU10SectionCollection",         new ContainerControlledLifetimeManager(), new InjectionConstructor(Array.Empty<object>()));
            IUContainer.RegisterType<SectionUitilities>                                                                                 ("DDU10SectionUitilities",         new ContainerControlledLifetimeManager(), new InjectionConstructor(Array.Empty<object>()));
            IUContainer.RegisterType<EntryElements>                                                                                     ("DDU10EntryElements",             new ContainerControlledLifetimeManager(), new InjectionConstructor(Array.Empty<object>()));
            IUContainer.RegisterInstance<DockPanel>("dpToolBox", dpToolbox,    new ContainerControlledLifetimeManager());
            IUContainer.RegisterInstance<DockPanel>("dpProps",   dpProperties, new ContainerControlledLifetimeManager());
            // Externally controlled, so disposing the container in Dispose leaves the device
            // alive.
            IUContainer.RegisterInstance<IDeviceGappSource>("IDevice",   device,       new ExternallyControlledLifetimeManager());

            // Order matters: the LayoutControlGroups must be registered before createToolBoxLayout
            // resolves them. The alarm templates are added to _toolBoxElemente only afterwards, so
            // the toolbox accordion gets no "Alarms" element.
            initSectionsBuilder();
            createToolBoxLayout();
            initAlarmSectionsBuilder();

            DefaultSettings = InitDisplayDefaultSettings();
        }

        public void Reselect(BoxElement page, IEnumerable<BoxElement> elements)
        {
            // Only DDUXElements that are children of the given page count; other selected elements
            // are ignored.
            List<PropertyDictionary> selected = elements.OfType<DDUXElement>().Where(x => x.isChild(page)).Select(x => x.Properties).ToList();
            ControlContainer propContainer = IUContainer.Resolve<DockPanel>("dpProps").ControlContainer;
            // An empty selection hides the panel and clears currentTypes, so the next non-empty
            // selection always rebuilds the layout.
            if (selected.Count == 0) {
                propContainer.Visible = false;
                currentTypes.Clear();
                DisposeExistingControls(propContainer);
                return;
            }
            try {
                propContainer.SuspendDrawing();
                propContainer.SuspendLayout();
                // The type list keeps the selection order, so the comparison below is
                // order-sensitive: going from [Gauge, Label] to [Label, Gauge] rebuilds the
                // layout.
                var types = selected.Select(x => (string) ((ElementProperty<string>) (object) x["TypeOfDisplayElement"]).Value).Cast<string>().ToList();
                if (!types.SequenceEqual(currentTypes))
                {// bestimmung der Gruppen und deren Länge, falls neue Konstellation
                    currentTypes = types;

                    // Counts elements, not distinct types: two selected elements of type Gauge
                    // give [Gauge, Gauge] and take this shared-sections path.
                    if (types.Count > 1)
                    {
                        var gt = new Dictionary<string, TagOfSection>();
                        // The merged sections for a multi-selection go into a fresh dictionary, so
                        // they never change the per-type entries in
                        // _sectionsAndGroupsNamesOfElements.
                        new SectionsBuilderForSelectedDispElements<IUnityContainer>(IUContainer).InitSections(ToolBox, types, gt, selected);
                        createPropertiesLayout(propContainer, gt);
                    }
                    else
                    {
                        var eleName = types.First();
                        // Throws KeyNotFoundException if the type is not an alias read from the
                        // toolbox categories or alarm templates.
                        _initSection[eleName](selected);

                        createPropertiesLayout(propContainer, _sectionsAndGroupsNamesOfElements[eleName]);
                    }
                }
                // Runs on every reselection, even when the layout was kept, so the controls always
                // show the values of the current selection.
                UpdateProperties(selected);
                propContainer.Visible = true;
            } finally {
                propContainer.ResumeLayout();
                propContainer.ResumeDrawing(true);
            }
        }

        public void UpdateProperties(IList<PropertyDictionary> newProperties)
        {
            var sectionColl = IUContainer.Resolve<SectionCollection>("DDU10SectionCollection");
            var device = IUContainer.Resolve<IDeviceGappSource>("IDevice");
            // Each client registered in the shared SectionCollection receives the complete list,
            // together with the device from the container.
            foreach (IClient client in sectionColl.UpdateProperties)
            {
                client.UpdateProperties(newProperties, device);
            }
        }

        /// <summary>
        /// Clears and disposes the accordion control held by the given container, if there is one.
        /// </summary>
        /// <param name="cc">container whose accordion control is disposed</param>
        private static void DisposeExistingControls(ControlContainer cc) {
            // A null container gives null here, and the comparison is then false, so nothing is
            // done. The first child is assumed to be the AccordionControl that
            // createPropertiesLayout or createToolBoxLayout added.
            if (cc?.Controls.Count > 0) {
                var acc = (AccordionControl) cc.Controls[0];
                // The layout groups are Unity singletons; clearing the children before Dispose
                // keeps them from being disposed with the accordion, so they can be resolved and
                // shown again. The removed content containers are disposed once their layouts
                // let go of the groups.
                var containers = acc.Controls.OfType<AccordionContentContainer>().ToList();
                acc.Controls.Clear();
                acc.BeginUpdate();
                acc.Dispose();
                foreach (var container in containers) {
                    foreach (var layout in container.Controls.OfType<LayoutControl>()) layout.Root.Clear();
                    container.Dispose();
                }
            }
        }

        public void Dispose() {
            // Both accordions are taken apart first, so the singleton layout groups are no longer
            // inside them when the container disposes its instances.
            ControlContainer propContainer = IUContainer.Resolve<DockPanel>("dpToolBox").ControlContainer;
            DisposeExistingControls(propContainer);

            propContainer = IUContainer.Resolve<DockPanel>("dpProps").ControlContainer;
            DisposeExistingControls(propContainer);

            try {
                IUContainer?.Dispose();
                IUContainer = null;
            } catch (Exception ex) {
                RcLogger.Warn(typeof(RootDataManagerController), "Caught exception in dispose!", ex);
            }
        }

        /// <summary>
        /// Builds the toolbox accordion from _toolBoxElemente: one item element per category, each
        /// holding a LayoutControl into which the singleton group of every alias in that category
        /// is added with its caption hidden.
        /// </summary>
        private void createToolBoxLayout() {
            var acMain = new AccordionControl
            {
                Dock               = DockStyle.Fill,
                ExpandElementMode  = ExpandElementMode.Single,
                ScrollBarMode      = ScrollBarMode.Hide,
                AnimationType      = AnimationType.None
            };

            foreach (var kat in _toolBoxElemente)
            {
                var tpMain = new LayoutControl
                {
                    Dock = DockStyle.Fill,
                    Name = kat.Key,
                    AutoScroll = false
                };
                // Flat style, not taken from the default look and feel, and not passed on to the
                // child groups.
                tpMain.LookAndFeel.Style = LookAndFeelStyle.Flat;
                tpMain.LookAndFeel.UseDefaultLookAndFeel = false;
                tpMain.OptionsView.ShareLookAndFeelWithChildren = false;

                AccordionControlElement acElement = acMain.Elements.Add();
                acElement.Name = kat.Key;
                acElement.Style = ElementStyle.Item;
                acElement.Text = acElement.Name;
                acElement.HeaderTemplate.SetHeaderControlPosition(0, HeaderElementAlignment.Right);
                acElement.HeaderTemplate.SetContextButtonsPosition(0, HeaderElementAlignment.Left);
                // not possible to show accordion title in collapsed mode with this trick:
                acElement.HeaderTemplate.SetTextPosition(1, HeaderElementAlignment.Left);

                var acContainer = new AccordionContentContainer {Dock = DockStyle.Fill};
                acContainer.Controls.Add(tpMain);
                acElement.ContentContainer = acContainer;
                acElement.ContentContainer.AutoScroll = false;

                acElement.Expanded = true;

                foreach (var lcItem in kat.Value)
                {
                    // Resolves the group registered for this alias in initSectionsBuilder, so it
                    // is the same singleton instance wherever that name is resolved.
                    var lo = IUContainer.Resolve<LayoutControlGroup>(lcItem);
                    lo.TextVisible = false;
                    lo.AppearanceGroup.BackColor = Color.White;
                    tpMain.Root.Add(lo);
                }
                acMain.ExpandElement(acElement);
            }
            // The finished accordion goes into the toolbox dock panel registered in the
            // constructor.
            var dpToolbox = IUContainer.Resolve<DockPanel>("dpToolBox");
            dpToolbox.ControlContainer.Controls.Add(acMain);
        }

        /// <summary>
        /// Creates and displays an accordion control with the layout groups of the given sections.
        /// </summary>
        /// <param name="cc">container that receives the accordion control</param>
        /// <param name="sectionsAndGroupsNames">sections and their group names</param>
        private void createPropertiesLayout(ControlContainer cc, IDictionary<string, TagOfSection> sectionsAndGroupsNames) {
            // Any earlier accordion is taken apart first, so the singleton groups can be added to
            // the new one.
            DisposeExistingControls(cc);

            var acMain = new AccordionControl
            {
                Dock              = DockStyle.Fill,
                ExpandElementMode = ExpandElementMode.Single,
                ScrollBarMode     = ScrollBarMode.Hide,
                AnimationType     = AnimationType.None
            };
           
            foreach (var kat in sectionsAndGroupsNames)
            {
                var tpMain = new LayoutControl
                {
                    Dock = DockStyle.Fill,
                    Name = kat.Key,
                    AutoScroll = false,
                    AllowCustomization = false
                };

                AccordionControlElement acElement = acMain.Elements.Add();
                acElement.Name = kat.Key;
                acElement.Style = ElementStyle.Item;
                acElement.Text = acElement.Name;
                acElement.HeaderTemplate.SetHeaderControlPosition(0, HeaderElementAlignment.Left);
                acElement.HeaderTemplate.SetContextButtonsPosition(0, HeaderElementAlignment.Left);
                acElement.HeaderTemplate.SetTextPosition(1, HeaderElementAlignment.Left);

                var acContainer = new AccordionContentContainer { Name = kat.Key, Dock = DockStyle.Fill};
                acContainer.Controls.Add(tpMain);
                acElement.ContentContainer = acContainer;
                acElement.ContentContainer.AutoScroll = false;
                // A multi-selection opens every section. With a single type, a section opens
                // unless its stored Collapsed flag is set.
                acElement.Expanded = currentTypes.Count > 1 || !kat.Value.Collapsed;
                // The section's Collapsible flag is kept on the element.
                acElement.Tag = kat.Value.Collapsible;

                foreach (var lcItem in kat.Value.GroupNames)
                {
                    var lo = IUContainer.Resolve<LayoutControlGroup>(lcItem);
                    // Group captions are shown only when a section has more than one group. A
                    // single group stays untitled because the accordion header already names the
                    // section.
                    if (kat.Value.GroupNames.Count > 1)
                    {
                        lo.TextVisible = true; 
                        lo.Text = lcItem;
                    }
                    else {lo.TextVisible = false;}

                    tpMain.Root.Add(lo);
                }
            }
            cc.Controls.Add(acMain);
            // Subscribed only after all Expanded values are set, so building the layout does not
            // write states back into the stored sections.
            acMain.ExpandStateChanged += AccordionCtrExpandStateChanged;
        }

        private void AccordionCtrExpandStateChanged(object sender, ExpandStateChangedEventArgs e)
        {
            foreach (var tmplType in currentTypes)
            {
                // The element's Text is the section name. For each current type the new state is
                // stored, so if the "Colors" section is collapsed while one Label is selected, the
                // next single-Label selection starts with "Colors" folded. The section name must
                // be a key for each current type, or the lookup throws.
                _sectionsAndGroupsNamesOfElements[tmplType][e.Element.Text].Collapsed = !e.Element.Expanded;
            }
        }

        /// <summary>
        /// </summary>
        /// <returns>Returns the dispalyDefaultSetttings.</returns>
        private DisplayDefaultSettings InitDisplayDefaultSettings() {
            // Each display value falls back to a fixed default when the XML attribute does not
            // parse, and a warning is logged.
            if(!int.TryParse(ToolBox.MxeDisplay.MxaWidth, out var displWidth)) {
                RcLogger.Warn(this, "Unable to parse the display width from the toolbox XML. Assuming 800.");
                displWidth = 800;
            }

            if(!int.TryParse(ToolBox.MxeDisplay.MxaHeight, out var displHeight)) {
                RcLogger.Warn(this, "Unable to parse the display height from the toolbox XML. Assuming 480.");
                displHeight = 480;
            }

            if(!int.TryParse(ToolBox.MxeDisplay.MxaGridWidth, out var displGridWidth)) {
                RcLogger.Warn(this, "Unable to parse the displays grid width from the toolbox XML. Assuming 20.");
                displGridWidth = 20;
            }

            if(!int.TryParse(ToolBox.MxeDisplay.MxaGridHeight, out var displGridHeight)) {
                RcLogger.Warn(this, "Unable to parse the displays grid height from the toolbox XML. Assuming 20.");
                displGridHeight = 20;
            }

            // Without a configured template, the alias of the first element in the first category
            // is used. First() throws if there are no categories or the first one is empty.
            string defaultTemplate = ToolBox.MxeDisplay.MxaTemplate ?? ToolBox.MxeCategories.First().Value.First().MxaAlias;
            var defaultTemplateSize = GetDefaultSizeOfTemplate(defaultTemplate);

            // Width, height and grid sizes are raised to at least 1: a width of "0" parses to 0
            // and becomes 1, while "abc" fails to parse and becomes 800.
            return new DisplayDefaultSettings(displWidth < 1? 1 : displWidth, displHeight < 1? 1 : displHeight,
                                    ToolBox.MxeDisplay.MxaSBEngineChannel,
                                    displGridWidth < 1? 1 : displGridWidth, displGridHeight < 1? 1 : displGridHeight,
                                    defaultTemplate, defaultTemplateSize);
        }

        /// <summary>
        /// Returns the MxeSize for the element of the given name.
        /// If there is no hardcoded match in the toolbox XML a default size will be returned.
        /// </summary>
        /// <param name="templateName">name of the template whichs size is requested</param>
        /// <returns>MxeSize of the template.</returns>
        private MxeSize GetDefaultSizeOfTemplate(string templateName)
        {
            // Categories and elements are searched in order, and the first element whose
            // MxaTemplate equals the name wins. The name is compared with MxaTemplate, not with
            // the alias.
            foreach (var category in ToolBox.MxeCategories.Values)
            {
                foreach (var element in category)
                {
                    if (templateName.Equals(element.MxaTemplate))
                    {
                        return element.MxeSize;
                    }
                }
            }

            // Fallback size: width from 40 to 800 with 200 as default, height from 40 to 480 with
            // 120 as default.
            return new MxeSize() {MxeWidth  = new MxeSizeHelper() {MxaMin = "40", MxaMax = "800", MxeValue = "200"},
                                  MxeHeight = new MxeSizeHelper() {MxaMin = "40", MxaMax = "480", MxeValue = "120"}};
        }

        private void initSectionsBuilder()
        {
            foreach (var kv in ToolBox.MxeCategories)
            {
                // Dictionary.Add throws on a repeated category key; repeated aliases instead
                // overwrite the entries below.
                _toolBoxElemente.Add(kv.Key, new List<string>());
                foreach (var el in kv.Value)
                {
                    _toolBoxElemente[kv.Key].Add(el.MxaAlias);
                    // LayoutControlGroups anlegen
                    IUContainer.RegisterType<LayoutControlGroup>(el.MxaAlias,  new ContainerControlledLifetimeManager(),
                                                                      new InjectionConstructor(Array.Empty<object>()),
                                                                      new InjectionProperty("Name", el.MxaAlias),
                                                                      new InjectionProperty("Text", " "));
                    // Each alias gets its own builder. It is also registered under the alias, so
                    // CreateElementInstance can resolve it by type name.
                    var instance = new SectionsBuilder(IUContainer, el.MxaAlias);
                    // Init returns this alias's sections and group names, which are later used as
                    // its single-type properties layout.
                    _sectionsAndGroupsNamesOfElements[el.MxaAlias] = instance.Init(ToolBox, kv.Key, el.MxaAlias);
                    _initSection[el.MxaAlias] = instance.InitSections;
                    IUContainer.RegisterInstance(el.MxaAlias, instance, new ContainerControlledLifetimeManager());

                }
            }
        }

        private void initAlarmSectionsBuilder()
        {
            // Throws if the toolbox XML already has a category named "Alarms".
            _toolBoxElemente.Add("Alarms", new List<string>());
            foreach (var el in ToolBox.MxeAlarms.Templates)
            {
                _toolBoxElemente["Alarms"].Add(el.MxaAlias);
                // LayoutControlGroups anlegen
                IUContainer.RegisterType<LayoutControlGroup>(el.MxaAlias, new ContainerControlledLifetimeManager(),
                                                                  new InjectionConstructor(Array.Empty<object>()),
                                                                  new InjectionProperty("Name", el.MxaAlias),
                                                                  new InjectionProperty("Text", " "));
                var instance = new SectionsBuilder(IUContainer, el.MxaAlias);
                // Same setup as for the regular templates, except that the sections come from
                // InitAlarm, which takes no category.
                _sectionsAndGroupsNamesOfElements[el.MxaAlias] = instance.InitAlarm(ToolBox, el.MxaAlias);
                _initSection[el.MxaAlias] = instance.InitSections;
                IUContainer.RegisterInstance(el.MxaAlias, instance, new ContainerControlledLifetimeManager());
            }
        }

        public void CreateElementInstance(string type, DefaultSettingsEventArgs e)
        {
            var cc = IUContainer.Resolve<DockPanel>("dpProps").ControlContainer;
            cc.SuspendLayout();

            // Delegates to the builder registered under this type name in initSectionsBuilder or
            // initAlarmSectionsBuilder.
            IUContainer.Resolve<SectionsBuilder>(type).CreateElementInstance(e);

            // Clearing currentTypes and removing the accordion makes the next Reselect rebuild the
            // properties layout from scratch.
            currentTypes.Clear();
            DisposeExistingControls(cc);
            cc.ResumeLayout();
        }
    }
}
