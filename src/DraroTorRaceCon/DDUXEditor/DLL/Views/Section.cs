/*
 * Builds and refreshes one section of the editor's layout. InitSection must run first: it keeps
 * the supplied layout groups and, for each section group in order, adds one layout item per entry
 * and lets EntryElements create its control. It also lines up the entries of each row from left to
 * right. PropertiesChanged and UpdateProperties later walk those same groups and hand the
 * displayed element's properties to every IItem control.
 */
using DevExpress.XtraLayout;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;
using RaceCon.Common;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.DLL.Views.Dynamic;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System;
using System.Collections.Generic;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    internal class Section : IClient
    {
        /// <summary>
        /// Null until InitSection runs; PropertiesChanged does nothing while it is null.
        /// </summary>
        private IList<LayoutControlGroup> _groupOfCategory;

        public void PropertiesChanged(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceGappSource device)
        {
            if (_groupOfCategory == null)
                return;

            foreach (LayoutControlGroup controlGroup in _groupOfCategory)
            {
                foreach (LayoutControlItem item in controlGroup.Items)
                {
                    // Items whose control is not an IItem are logged and skipped, so the rest of
                    // the refresh still runs.
                    if (!(item.Control is IItem control))
                    {
                        RcLogger.Warn(this, "Initialization of one layoutControlItem type did not take place. Check initialisation routine");
                        continue;
                    }

                    // With more than one element selected, the control only receives the
                    // properties; a single element also has its value loaded through SetValue.
                    if (currentDisplayElementProperties.Count > 1)
                    {
                        control.InjectProperties(currentDisplayElementProperties, device);
                        continue;
                    }
                    control.SetValue(currentDisplayElementProperties, device);
                }
            }
        }

        public void UpdateProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceGappSource device) =>
            PropertiesChanged(currentDisplayElementProperties, device);


        public void InitSection(MxeSection section, 
            IList<LayoutControlGroup> groupOfCategory, 
            IList<PropertyDictionary> currentDisplayedElement, 
            EntryElements entryElements, 
            IDeviceGappSource device)
        {
            try
            {
                // Stored before the loop, so later refreshes use these groups even if building
                // fails partway.
                _groupOfCategory = groupOfCategory;
                // Position of the layout group matched to the current section group. It starts at
                // -1 because it is incremented before use, so the first section group maps to
                // groupOfCategory[0].
                int lcg = -1;
                foreach (KeyValuePair<string, MxeSectionBasis> rows in section.Groups)
                {
                    lcg++;
                    foreach (MxeRow entries in rows.Value.Rows)
                    {
                        LayoutControlItem[] layouts = new LayoutControlItem[entries.Entries.Count];
                        int ctrl = -1;
                        foreach (MxeEntry entry in entries.Entries)
                        {
                            ctrl++;
                            // groupOfCategory needs at least as many groups as section.Groups has;
                            // otherwise this throws, the catch below logs it, and the layout is
                            // left partly built.
                            layouts[ctrl] = groupOfCategory[lcg].AddItem();
                            entryElements.CreateControl(currentDisplayedElement, entry, layouts[ctrl], device);
                            // From the second entry on, each item is moved to the right of the
                            // previous one, so entries A, B, C end up as A B C on one line.
                            if (ctrl >= 1)
                            {
                                layouts[ctrl].Move(layouts[ctrl - 1], DevExpress.XtraLayout.Utils.InsertType.Right);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, $"Initialization of section size and position failed!", e);
            }
        }
    }
}
