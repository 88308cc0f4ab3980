/*
 * Builds the property sections shown for the currently displayed elements, keeping only the
 * sections and entries that every one of those elements supports. init collects the section
 * dictionaries of the toolbox elements whose alias is in typeOfDisplay. It intersects first the
 * section names and then the entry names by counting occurrences, and stores one pseudo section
 * per surviving section name in _pseudoSections. InitSections calls init first. For each pseudo
 * section it records the group names in the caller's dictionary, registers a new
 * LayoutControlGroup per group name in the Unity container, and adds an initialised Section to the
 * container's SectionCollection update list, which it clears beforehand.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraLayout;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;

using Unity;
using DraroTorRaceCon.DDUXEditor.DLL.Utilities;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.DLL.Views.Dynamic;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Utilities;
using SectionUitilities = DraroTorRaceCon.DDUXEditor.Utilities.SectionUitilities;

namespace DraroTorRaceCon.DDUXEditor.DLL
{
    /// <summary>
    /// Zentrale Erstellungsklasse für die Analyse der Metadatendatei der aktuell angezeigten Elemente.
    /// Es wird hier die vereinigende Analyse jener Elemente durchgeführt, die zurzeit angezeigt werden.
    /// Somit werden nur Sektionen in die GUI aufgenommen, die auch von allen angezeigen Elementen unterstützt werden.
    /// </summary>
    /// <typeparam name="U"></typeparam>
    internal class SectionsBuilderForSelectedDispElements<U> where U : IUnityContainer
    {
        private readonly U _unityContainer;

        /// <summary>
        /// Filled by init and read by InitSections; maps each section name common to all displayed
        /// elements to a section holding only the common entries. It is replaced on every init
        /// call.
        /// </summary>
        private Dictionary<string, MxeSection> _pseudoSections;

        // display specific
        private Size displaySize;

        public SectionsBuilderForSelectedDispElements(U unityContainer)
        {
            _unityContainer = unityContainer;
        }

        /// <summary>
        /// Ermittlung der vereinigten Visualisierung.
        /// Alle angezeigen Elemente müssen jeden Eintrag unterstüzen als "nicht Selected", ansonsten wird die Maskierung
        /// selbiger genullt.  
        /// </summary>
        /// <typeparam name="D"></typeparam>
        /// <param name="toolBox"></param>
        /// <param name="typeOfDisplay"></param>
        /// <param name="sectionsAndGroupsNamesOfElements"></param>
        /// <param name="currentDisplayedElement"></param>
        /// <returns></returns>
        public D InitSections<D>(XmlDomToolBox toolBox, IList<string> typeOfDisplay,
            D sectionsAndGroupsNamesOfElements, IList<PropertyDictionary> currentDisplayedElement)
            where D : Dictionary<string, TagOfSection>
        {
            // init must run first, because it rebuilds _pseudoSections and displaySize from the
            // given toolbox and display types.
            init(toolBox, typeOfDisplay);

            var updateProperties =
                _unityContainer.Resolve<SectionCollection>("DDU10SectionCollection").UpdateProperties;
            // The update list is shared through the container, so clearing it drops sections from
            // an earlier call before the new ones are added below.
            updateProperties.Clear();

            _unityContainer.Resolve<SectionUitilities>("DDU10SectionUitilities").TypeOfDisplay = "dummy";

            var entryElements = _unityContainer.Resolve<EntryElements>("DDU10EntryElements");

            // Bilden die gemeinsame Untermenge der Sektionen und der Entries für die aktiven Elemente. Diese wird ins _pseudoSections eingetragen
            foreach (var pair in _pseudoSections)
            {
                var tagOfSection = new TagOfSection();
                // Add throws if the caller's dictionary already holds this section name, so the
                // dictionary must arrive without these keys.
                sectionsAndGroupsNamesOfElements.Add(pair.Key, tagOfSection);

                // in den pairs stecken die Groups innerhalb der Section. Für dainit überantworteten Layout-Elemente werden die Namen übernommen.
                foreach (var groupPair in pair.Value.Groups)
                {
                    // A section with several groups uses each group key as its name; a section
                    // with exactly one group uses the section name itself, e.g. section "Text"
                    // with one group yields the group name "Text".
                    var group_ = pair.Value.Groups.Count > 1 ? groupPair.Key : pair.Key;
                    tagOfSection.GroupNames.Add(group_);
                }

                sectionsAndGroupsNamesOfElements[pair.Key] = tagOfSection;

                // init Layout groups
                var layoutGroups =
                    new List<LayoutControlGroup>(sectionsAndGroupsNamesOfElements[pair.Key].GroupNames.Count);
                foreach (var groupName in sectionsAndGroupsNamesOfElements[pair.Key].GroupNames)
                {
                    var layoutControlGroup = new LayoutControlGroup();
                    layoutGroups.Add(layoutControlGroup);
                    // Registering under the group name lets other code resolve this
                    // LayoutControlGroup by name; a repeated name replaces the earlier
                    // registration.
                    _unityContainer.RegisterInstance(groupName, layoutControlGroup);
                }

                var section = new Section();

                // layoutGroups is in the same order as GroupNames, so group n of the section pairs
                // with layout group n.
                section.InitSection(pair.Value, layoutGroups, currentDisplayedElement, entryElements,
                _unityContainer.Resolve<IDeviceGappSource>("IDevice"));

                updateProperties.Add(section);
            }
            // The same dictionary instance that was passed in is returned, now filled.
            return sectionsAndGroupsNamesOfElements;
        }

        #region private
        
        /// <summary>
        /// Hier die Ermittlung der vereinigten Sektionen und der zugehörigen Entries.
        /// Alle Einträge in den Sectiontabs müssen von den Elementen unterstützt werden, sonst wird dieser gelöscht.
        /// </summary>
        /// <param name="toolBox"></param>
        /// <param name="typeOfDisplay"></param>
        private void init(XmlDomToolBox toolBox, IList<string> typeOfDisplay)
        {
            // Each item is the section dictionary of one toolbox element whose alias appears in
            // typeOfDisplay; an empty typeOfDisplay yields no elements and so no sections.
            var selectedElements =
                toolBox.MxeCategories.Values.SelectMany(elem => elem).Where(elem => typeOfDisplay.Contains(elem.MxaAlias)).Select(elem => elem.MxeSections).ToList();

            // A width or height that does not parse leaves 0, which later becomes the max limit of
            // bounds entries.
            int.TryParse(toolBox.MxeDisplay.MxaWidth, out var pWidth);
            int.TryParse(toolBox.MxeDisplay.MxaHeight, out var pHeight);
            displaySize = new Size(pWidth, pHeight);

            // Erstellung der vereinigenden Section ...
            var sectionNames = new List<string>();
            // counter is the number of selected elements and serves as the required occurrence
            // count in both intersections below.
            var counter = selectedElements.Count;
            foreach (var pair in
            from elem in selectedElements
            from pair in elem
            select pair)
            {
                // jeder Sectionname wird in die vereinigte Liste aufgenommen
                sectionNames.Add(pair.Key);
            }

            //Vereinigung der gemeinsamen Sections.
            var sectionAndEntryrName = sectionNames.GroupBy(x => x)
                                .OrderBy(x => x.Key)
                                .Where(y => y.Count() == counter)
                                .ToDictionary(x => x.Key, y => new List<string>());

            foreach (var pair in
            from elem in selectedElements
            from pair in elem
            select pair)
            {
                foreach (var sectionAndEntryNamesPair in sectionAndEntryrName)
                {
                    if (pair.Key != sectionAndEntryNamesPair.Key) 
                        continue;
                    foreach (var sectionNamesPair in pair.Value.Groups.Values)
                    {
                        foreach (MxeRow row in sectionNamesPair.Rows)
                        {
                            foreach (MxeEntry entry in row.Entries)
                            {
                                // Color box entries get a suffix with MxaValue.Length - 1, so
                                // same-named parameters whose value lengths differ are counted
                                // apart and do not count as common; e.g. param "fill" with length
                                // 4 becomes "fill_colorBox3".
                                var colorBoxType = entry.MxeEdit.MxaType as MxaEditTypeColorBox;
                                if (colorBoxType != null)
                                {
                                    sectionAndEntryrName[pair.Key].Add(entry.MxaParam +
                                                                        $"_colorBox{colorBoxType.MxaValue.Length - 1}");
                                }
                                else
                                {
                                    sectionAndEntryrName[pair.Key].Add(entry.MxaParam);
                                }
                            }
                        }
                    }
                }
            }

            var result = new Dictionary<string, List<string>>();
            foreach (var pair in sectionAndEntryrName)
            {
                // As with sections, an entry name survives only when it was collected counter
                // times across the selected elements.
                var value = pair.Value.GroupBy(x => x).OrderBy(x => x.Key)
                    .Where(y => y.Count() == counter).Select(x => x.Key).ToList();
                for (var i = 0; i < value.Count; i++)
                {
                    if (value[i].Contains("_colorBox"))
                    {
                        var entryName = value[i];
                        // The color box suffix is cut at its last underscore so the name matches
                        // MxaParam again when entries are picked below; "fill_colorBox3" becomes
                        // "fill".
                        entryName = entryName.Remove(entryName.LastIndexOf("_", System.StringComparison.Ordinal));
                        value[i] = entryName;
                    }
                }

                // Sections left without any common entry are dropped here and get no pseudo
                // section.
                if (value.Count > 0)
                {
                    result[pair.Key] = value;
                }
            }

            sectionAndEntryrName = result;

            _pseudoSections = new Dictionary<string, MxeSection>();

            var removeSection = string.Empty;
            var removeEntry = string.Empty;

            foreach (var elem in selectedElements)
            {
                foreach (var pair in elem)
                {
                    foreach (var sectionEntryPair in sectionAndEntryrName)
                    {
                        if (pair.Key != sectionEntryPair.Key)
                            continue;
                        // removeSection remembers the matched name, and the removal after this
                        // loop stops later elements from matching it again. Each common section is
                        // therefore built from the first selected element that contains it.
                        removeSection = sectionEntryPair.Key;
                        var section = new MxeSection();
                        var pseudoDictionary =
                            new Dictionary<string, MxeSectionBasis>();
                        section.Groups = pseudoDictionary;

                        foreach (var sectionPair in pair.Value.Groups)
                        {
                            var rowList =
                                new List<MxeRow>();
                            var sectionBasis = new MxeSectionBasis { Rows = rowList };
                            // The group keys and row layout of that element are kept; only entries
                            // outside the common list are left out of each row.
                            pseudoDictionary[sectionPair.Key] = sectionBasis;

                            foreach (var row in sectionPair.Value.Rows)
                            {
                                var newRow = new MxeRow();
                                var listOfEntry = new List<MxeEntry>();
                                foreach (var entry in row.Entries)
                                {
                                    foreach (var e in sectionEntryPair.Value)
                                    {
                                        if (!entry.MxaParam.Equals(e))
                                            continue;
                                        if (entry.MxaParam.Equals("bounds"))
                                        {
                                            // Entries named "bounds" get their width and height
                                            // limits fitted to the display before being taken
                                            // over.
                                            OpeningRectangeleBounds(entry);
                                        }

                                        removeEntry = e;
                                        listOfEntry.Add(entry);
                                        newRow.Entries = listOfEntry;
                                    }

                                    // Removing the matched name means a parameter that occurs
                                    // again later in the section is not taken a second time.
                                    sectionEntryPair.Value.Remove(removeEntry);
                                }

                                rowList.Add(newRow);
                            }

                        }

                        _pseudoSections[pair.Key] = section;
                    }

                    // Removing a name that is not present, such as one already removed, has no
                    // effect.
                    sectionAndEntryrName.Remove(removeSection);
                }
            }
        }

        // Skalierung der Hilfsrechtecke auf die größte Displayausdehnung
        private void OpeningRectangeleBounds(MxeEntry entry)  
        {
            //Scaling of acceptable rectangle coordinates
            var entryEdit = (MxaEditTypeRectangle)entry.MxeEdit.MxaType;
            // The entry's edit type must be a rectangle, or the cast above throws. Width and
            // height limits become 1 to the display size, e.g. a display width of "800" gives
            // width limits 1..800; other limits are left as they are.
            foreach (MxeEntryEditLimit limit in entryEdit.MxeLimit)
            {
                switch (limit.MxaName)
                {
                    case "width":
                        limit.MxaMin = "1";
                        limit.MxaMax = displaySize.Width.ToString();
                        break;
                    case "height":
                        limit.MxaMin = "1";
                        limit.MxaMax = displaySize.Height.ToString();
                        break;
                }
            }
        }
        
        #endregion // private
    }
}
