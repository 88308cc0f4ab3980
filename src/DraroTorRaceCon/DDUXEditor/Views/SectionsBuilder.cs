/*
 * Builds the editor's element palette and its property sections from the toolbox model. Init or
 * InitAlarm first selects the matching toolbox elements into _xeElement. They also record each
 * section's collapse flags and group names in a dictionary that is returned and kept. Init also
 * places a draggable 48x48 icon per element into a layout group taken from the Unity container.
 * InitSections and CreateElementInstance read that stored state, so one of the Init methods must
 * run first. They create a LayoutControlGroup per group name, register it in the container under
 * that name, and add one Section per section to the shared SectionCollection.
 */
namespace DraroTorRaceCon.DDUXEditor.Views
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraLayout;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
    using Interfaces;
    using Unity;
    using Unity.Injection;
    using Unity.Lifetime;
    using Model;
    using Model.Types;
    using System.Linq;
    using DLL.Model;
    using DLL.Utilities;
    using DLL.Views;
    using DLL.Views.Dynamic;
    using log4net;
    using RaceCon.Common;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;
    using PictureEdit = DevExpress.XtraEditors.PictureEdit;
    using System.Windows.Forms;
    using DraroTorRaceCon.DDUXEditor.Utilities;
    using System.Globalization;
    using System.IO;

    public sealed class SectionsBuilder
    {
        #region Private fields

        /// <summary>
        /// Picture control that owns its image, so the bitmap made in initIcon is released together
        /// with the control.
        /// </summary>
        private sealed class PictureEditEx : PictureEdit
        {
            #region Protected methods

            /// <summary>
            /// Disposes the image and clears the reference before the base control is disposed.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                Image?.Dispose();
                Image = null;
                base.Dispose(disposing);
            }

            #endregion
        }

        /// <summary>
        /// Elements picked by the last Init or InitAlarm call; each call replaces the list, and it
        /// stays null until one of them runs.
        /// </summary>
        private List<MxeElement> _xeElement;
        private readonly IUnityContainer _unityContainer;
        private readonly string _typeOfDisplayElement;
        /// <summary>
        /// Keyed by section name and never cleared, so a section key seen a second time, in the
        /// same or a later Init call, makes Add throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, TagOfSection> _dicSectionsAndGroupsNames;

        #endregion

        /// <summary>
        /// Only stores the container and display type; no elements are loaded until Init or
        /// InitAlarm is called.
        /// </summary>
        public SectionsBuilder(IUnityContainer unityContainer, string typeOfDisplayElement)
        {
            _unityContainer = unityContainer;
            _typeOfDisplayElement = typeOfDisplayElement;

            _dicSectionsAndGroupsNames = new Dictionary<string, TagOfSection>();
        }

        #region Public methods

        /// <summary>
        /// Returns the builder's own dictionary instance, not a copy, so later calls keep adding to
        /// what callers already hold.
        /// </summary>
        public Dictionary<string, TagOfSection> Init(XmlDomToolBox toolBox, string aliasCategory, string aliasElement)
        {
            // Keeps the elements whose alias matches, inside categories whose key matches; the
            // final Select passes each element through unchanged.
            _xeElement = toolBox.MxeCategories
                        .Where(cat => cat.Key == aliasCategory)
                        .SelectMany(elem => elem.Value)
                        .Where(elem => {
                            return elem.MxaAlias == aliasElement;
                        }).Select((MxeElement elem) => {
                            return elem;
                        }).ToList<MxeElement>();

            foreach (var xeElement in _xeElement)
            {
                foreach (var sectionKvpair in xeElement.MxeSections)
                {
                    // По умолчанию
                    var collapsible = true;
                    // A section without the attribute is collapsible and starts collapsed.
                    var collapsed = true;

                    // If the first conversion succeeds and the second throws, collapsible keeps
                    // its parsed value while collapsed stays at its default of true.
                    try
                    {
                        // У атрибута свойство collapsible и collapsed может отсутствовать
                        if (sectionKvpair.Value.MxaCollapsible != null)
                        {
                            collapsible = Convert.ToBoolean(sectionKvpair.Value.MxaCollapsible);
                        }
                        if (sectionKvpair.Value.MxaCollapsed != null)
                        {
                            collapsed = Convert.ToBoolean(sectionKvpair.Value.MxaCollapsed);
                        }
                    }
                    catch (InvalidCastException e)
                    {
                        RcLogger.Error(this, "Convert the section-attribiute-value was failed", e);
                    }

                    TagOfSection tagOfSection = new TagOfSection(collapsible, collapsed);
                    // The tag is added before its group names are filled; the dictionary holds the
                    // same object, so the names added below appear in it.
                    _dicSectionsAndGroupsNames.Add(sectionKvpair.Key, tagOfSection);

                    foreach (var groupKvpair in sectionKvpair.Value.Groups)
                    {
                        // A lone group takes the section's name, e.g. section "Colors" with one
                        // group gives ["Colors"]; groups "A" and "B" give ["A","B"]; a section
                        // with no groups gets no names.
                        string groupName = (sectionKvpair.Value.Groups.Count > 1) ? groupKvpair.Key : sectionKvpair.Key;
                        tagOfSection.GroupNames.Add(groupName);
                    }
                }

                // Alle Sections und ihre Inhalte (Dicitonary) sind vorbereitet. Jetzt die Icons zeichen (InisIcon) und dynamisch die Parameter Fenster erstellen

                LayoutControlGroup group = _unityContainer.Resolve<LayoutControlGroup>(aliasElement);
                // Every matching element adds its own item to the one group registered under
                // aliasElement.
                LayoutControlItem itemPicture = group.AddItem();

                itemPicture.Name = xeElement.MxaAlias;
                itemPicture.TextAlignMode = TextAlignModeItem.AlignLocal;
                itemPicture.TextLocation = Locations.Top;
                itemPicture.SizeConstraintsType = SizeConstraintsType.Custom;
                // Min and max are the same size, so the layout cannot resize the icon cell.
                var size = new Size(100, 90); // size of LayoutControl
                itemPicture.MaxSize = size;
                itemPicture.MinSize = size;
                itemPicture.ControlAlignment = ContentAlignment.MiddleCenter;
                // The icon text is base64; invalid input makes Convert.FromBase64String throw
                // FormatException here, which this method does not catch.
                initIcon(xeElement.MxaTemplate, xeElement.MxeIcon, xeElement.MxeSize, xeElement.MxeTooltip, itemPicture);
            }
            
            return _dicSectionsAndGroupsNames;
        }

        /// <summary>
        /// Same section and group bookkeeping as Init, but for alarm templates, and without icons.
        /// Each group name is instead registered as a LayoutControlGroup in the container.
        /// </summary>
        public Dictionary<string, TagOfSection> InitAlarm(XmlDomToolBox toolBox, string aliasElement)
        {
            _xeElement = toolBox.MxeAlarms.Templates
                     .Where((MxeElement elem) => {
                         return elem.MxaAlias == aliasElement;
                     }).Select((MxeElement elem) => {
                         return elem;
                     }).ToList<MxeElement>();

            foreach (var xeElement in _xeElement)
            {
                foreach (var sectionKvpair in xeElement.MxeSections)
                {
                    // По умолчанию
                    var collapsible = true;
                    var collapsed = true;

                    try
                    {
                        // У атрибута свойство collapsible и collapsed может отсутствовать
                        if (sectionKvpair.Value.MxaCollapsible != null)
                        {
                            collapsible = Convert.ToBoolean(sectionKvpair.Value.MxaCollapsible);
                        }
                        if (sectionKvpair.Value.MxaCollapsed != null)
                        {
                            collapsed = Convert.ToBoolean(sectionKvpair.Value.MxaCollapsed);
                        }
                    }
                    catch (InvalidCastException e)
                    {
                        RcLogger.Error(this, "Convert the section-attribiute-value was failed", e);
                    }

                    TagOfSection tagOfSection = new TagOfSection(collapsible, collapsed);
                    _dicSectionsAndGroupsNames.Add(sectionKvpair.Key, tagOfSection);

                    foreach (var groupKvpair in sectionKvpair.Value.Groups)
                    {
                        string groupName = (sectionKvpair.Value.Groups.Count > 1) ? groupKvpair.Key : sectionKvpair.Key;
                        tagOfSection.GroupNames.Add(groupName);
                        // Singleton lifetime makes every resolve of this name return one group
                        // with Name set to the group name and a blank caption; InitSections later
                        // registers its own instance under the same name.
                        _unityContainer.RegisterType<LayoutControlGroup>(groupName,
                        new ContainerControlledLifetimeManager(), new InjectionConstructor(),
                        new InjectionProperty("Name", groupName),
                        new InjectionProperty("Text", " "));
                    }

                    _dicSectionsAndGroupsNames[sectionKvpair.Key] = tagOfSection;
                }
            }
            return _dicSectionsAndGroupsNames;
        }

        /// <summary>
        /// Decodes the icon, asks for its 48x48 image and wraps a bitmap copy in a picture control
        /// that starts a drag on mouse down.
        /// </summary>
        private void initIcon(string templateOfCtrl, string icon, MxeSize size, string tooltip, LayoutControlItem itemPicture)
        {
            var base64DataSnake = Convert.FromBase64String(icon);
            using (var ms = new MemoryStream(base64DataSnake))
            {
                // Stream and icon are disposed after this block; ToBitmap makes a separate bitmap,
                // so the picture keeps a usable image.
                using (var ico = new Icon(ms, 48, 48))
                {
                    var picture = new PictureEditEx
                    {
                        Name = itemPicture.Name,
                        Image = ico.ToBitmap(),
                    };
                    picture.BorderStyle = BorderStyles.NoBorder;
                    picture.ToolTip = tooltip;
                    picture.AllowDrop = true;
                    // The element size travels in Tag so the MouseDown handler can read it back
                    // from the sender.
                    picture.Tag = size;

                    // Drag-Event für alle Parameter-Icons (direkt in der Leiste)
                    picture.MouseDown += (s, e) =>
                    {
                        // The drag payload carries the element's size, its template and this
                        // builder's display type; DoDragDrop blocks until the drop ends.
                        var args = new DefaultSettingsEventArgs(((MxeSize)((PictureEdit)s).Tag), templateOfCtrl);
                        args.TypeOfDisplay = _typeOfDisplayElement;
                        picture.DoDragDrop(args, DragDropEffects.Move);
                    };
                    itemPicture.Control = picture;
                }
            }
        }

        /// <summary>
        /// Rebuilds all sections of the selected elements for the given property dictionaries,
        /// replacing whatever the shared collection held before.
        /// </summary>
        public void InitSections(IList<PropertyDictionary> currentDisplayedElement)
        {
            // Invariant culture makes number text inside use '.' as the decimal separator while
            // sections are built.
            using (CultureSwitch culture = new CultureSwitch(CultureInfo.InvariantCulture))// Invariant to take de point and not Komma
            {
                SectionCollection updateProperties = _unityContainer.Resolve<SectionCollection>("DDU10SectionCollection");
                // The collection is a shared named instance, so it is emptied first, or sections
                // from the previous element would stay.
                updateProperties.UpdateProperties.Clear();
            
                SectionUitilities sectionUitilities = _unityContainer.Resolve<SectionUitilities>("DDU10SectionUitilities");
                sectionUitilities.TypeOfDisplay = _typeOfDisplayElement;

                EntryElements entryElements = _unityContainer.Resolve<EntryElements>("DDU10EntryElements");
                foreach (var xeElement in _xeElement)
                {
                    foreach (var sectionKvpair in xeElement.MxeSections)
                    {
                        // Throws KeyNotFoundException if the section was not recorded by Init or
                        // InitAlarm.
                        var tagOfSection = this._dicSectionsAndGroupsNames[sectionKvpair.Key];
                        var groups = new List<LayoutControlGroup>(tagOfSection.GroupNames.Count);
                        foreach (var groupName in tagOfSection.GroupNames)
                        {
                            var controlGroup = new LayoutControlGroup();
                            groups.Add(controlGroup);
                            // Registers a fresh group under each group name, replacing the earlier
                            // registration; the same objects are handed to the section below.
                            _unityContainer.RegisterInstance(groupName, controlGroup, new ContainerControlledLifetimeManager());
                        }
                        var section = new Section();
                        section.InitSection(sectionKvpair.Value, groups, currentDisplayedElement, entryElements, 
                                                _unityContainer.Resolve<IDeviceGappSource>("IDevice"));
                        updateProperties.UpdateProperties.Add(section);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new element from a dropped icon. It starts a property set with only the display
        /// type and template, then fills the rest by building the sections against it. Finally it
        /// returns the set through the event args.
        /// </summary>
        internal void CreateElementInstance(DefaultSettingsEventArgs e)
        {
            PropertyDictionary currentDisplayedElement = new PropertyDictionary();
            currentDisplayedElement["TypeOfDisplayElement"] = new ElementProperty<string>(_typeOfDisplayElement,
                "TypeOfDisplayElement", converterToSBEngine: ElementPropertyConverter.ToSBEngine,
                converterToDevice: ElementPropertyConverter.ToDevice, converterToXml: ElementPropertyConverter.ToProjectXml, converterFromXml: ElementPropertyConverter.FromProjectXml);
            currentDisplayedElement["TemplateOfCtrl"] = new ElementProperty<string>(e.TemplateOfCtrl,
                "TemplateOfCtrl", converterToSBEngine: ElementPropertyConverter.ToSBEngine,
                converterToDevice: ElementPropertyConverter.ToDevice, converterToXml: ElementPropertyConverter.ToProjectXml, converterFromXml: ElementPropertyConverter.FromProjectXml);

            // The one-item list lets InitSections fill this dictionary, so the "bounds" check
            // below sees the properties added there.
            InitSections(new List<PropertyDictionary> { currentDisplayedElement });

            SectionUitilities sectionUitilities = _unityContainer.Resolve<SectionUitilities>("DDU10SectionUitilities");
            // Overwrites the display type that InitSections set on the shared utilities object.
            sectionUitilities.TypeOfDisplay = "dummy";

            if (currentDisplayedElement.ContainsKey("bounds"))
            {
                var x = (ElementProperty<RectangleType>) currentDisplayedElement["bounds"];
                var oldRect = x.Value;
                // Only width and height change, taken from the dropped size, e.g. width "120"
                // becomes Number(120); X, Y and the limits stay. A value that is not a number, or
                // is above 65535, throws here.
                x.Value = new RectangleType(oldRect.X, oldRect.Y, new Number(Convert.ToUInt16(e.Size.MxeWidth.MxeValue), true), new Number(Convert.ToUInt16(e.Size.MxeHeight.MxeValue), true), oldRect.Minimum, oldRect.Maximum);
            }

            // The filled dictionary and display type are handed back through the same args object
            // the caller passed in.
            e.CurrentDisplayedElement = currentDisplayedElement;
            e.TypeOfDisplay = _typeOfDisplayElement;
        }

        #endregion
    }
}
