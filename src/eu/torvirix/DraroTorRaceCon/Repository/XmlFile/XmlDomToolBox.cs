/*
 * Builds an in-memory model of a toolbox XML description by walking an XElement tree and turning
 * elements and attributes into Mxe/Mxa objects, keeping nearly every value as the raw string (or
 * null when absent). Init is the single entry point: it reads the version into Metadata, then
 * fills the display, the categories and, if present, the alarms. Categories and alarm templates
 * are both parsed by InitXeElement, which descends through sections, groups, rows and entries.
 * Each entry's edit control is built by InitEntryEdit, which can recurse back into
 * InitElementSections for nested dialog sections.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.AlarmTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxeEntryEdit;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeDisplay;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile
{
  public class XmlDomToolBox
  {

    #region properties and fields

    public Metadata Meta { get; private set; }
    public MxeDisplay MxeDisplay { get; private set; }
    public Dictionary<string, List<MxeElement>> MxeCategories { get; set; }
    public MxeAlarms MxeAlarms { get; private set; }

    #endregion

    #region methods

    #region init

    /// <summary>
    /// The "display" and "categories" children must exist, because InitDisplay and InitCategories
    /// read attributes from them directly; only "alarms" is optional, and when it is missing
    /// MxeAlarms is not assigned.
    /// </summary>
    public void Init(XElement toolbox)
    {
      Meta = new Metadata(toolbox.Attribute("version")?.Value);

      XElement xeDisplay = toolbox.Element("display");
      MxeDisplay = InitDisplay(xeDisplay);

      XElement xeCategories = toolbox.Element("categories");
      MxeCategories = InitCategories(xeCategories);

      XElement xAlarms = toolbox.Element("alarms");
      if (xAlarms != null)
        MxeAlarms = InitAlarms(xAlarms);
    }

    #region xe callbacks

    #region display

    /// <summary>
    /// Copies seven attributes verbatim as strings; any missing attribute reaches the MxeDisplay
    /// constructor as null.
    /// </summary>
    private MxeDisplay InitDisplay(XElement xeDisplay)
    {
      MxeDisplay display = new MxeDisplay(
          xeDisplay.Attribute("width")?.Value,
          xeDisplay.Attribute("height")?.Value,
          xeDisplay.Attribute("sbEngineChannel")?.Value,
          xeDisplay.Attribute("gridHeight")?.Value,
          xeDisplay.Attribute("gridWidth")?.Value,
          xeDisplay.Attribute("template")?.Value,
          xeDisplay.Attribute("pages")?.Value);

      return display;
    }

    #endregion

    #region categories

    /// <summary>
    /// Each child of categories is one category, keyed by its alias, whose children each become an
    /// MxeElement. A repeated alias makes Dictionary.Add throw ArgumentException, and a missing
    /// alias gives a null key, which throws ArgumentNullException.
    /// </summary>
    private Dictionary<string, List<MxeElement>> InitCategories(XElement xeCategories)
    {
      Dictionary<string, List<MxeElement>> categories = new Dictionary<string, List<MxeElement>>();

      foreach (XElement xeCatogory in xeCategories.Elements())
      {
        List<MxeElement> elements = new List<MxeElement>();
        string key = xeCatogory.Attribute("alias")?.Value;

        foreach (XElement xeElement in xeCatogory.Elements())
        {
          elements.Add(InitXeElement(xeElement));
        }

        categories.Add(key, elements);
      }

      return categories;
    }

    /// <summary>
    /// Shared by categories and alarm templates, so both need the same shape, including a
    /// "sections" child that InitElementSections dereferences.
    /// </summary>
    private MxeElement InitXeElement(XElement xeElement)
    {
      MxeElement element = new MxeElement
      {
        MxaAlias = xeElement.Attribute("alias")?.Value,
        MxaTemplate = xeElement.Attribute("template")?.Value,
        MxeIcon = xeElement.Element("icon")?.Value,
      };

      // The query is lazy; it is enumerated only inside InitElementSize, and the Select is an
      // identity projection.
      IEnumerable<XElement> xeSize = xeElement.Elements()
                                              .Where(xe => xe.Name == "width" || xe.Name == "height")
                                              .Select(xe => xe);

      element.MxeSize = InitElementSize(xeSize);
      element.MxeTooltip = xeElement.Element("tooltip")?.Value;
      element.MxeSections = InitElementSections(xeElement.Element("sections"));

      return element;
    }

    /// <summary>
    /// Children are applied in document order, so a second width or height element overwrites the
    /// values taken from the first. The value is the element's text content; missing max or min
    /// attributes leave those fields null.
    /// </summary>
    private MxeSize InitElementSize(IEnumerable<XElement> xeSize)
    {
      MxeSize size = new MxeSize();

      foreach (var sizeElement in xeSize)
      {
        if (sizeElement.Name == "width")
        {
          size.MxeWidth.MxeValue = sizeElement?.Value;
          size.MxeWidth.MxaMax = sizeElement?.Attribute("max")?.Value;
          size.MxeWidth.MxaMin = sizeElement?.Attribute("min")?.Value;
        }
        else if (sizeElement.Name == "height")
        {
          size.MxeHeight.MxeValue = sizeElement?.Value;
          size.MxeHeight.MxaMax = sizeElement.Attribute("max")?.Value;
          size.MxeHeight.MxaMin = sizeElement.Attribute("min")?.Value;
        }
      }

      return size;
    }

    /// <summary>
    /// Sections are keyed by alias, so duplicate aliases throw on Add, just as categories do.
    /// </summary>
    private Dictionary<string, MxeSection> InitElementSections(XElement xeSections)
    {
      Dictionary<string, MxeSection> sections = new Dictionary<string, MxeSection>();

      foreach (XElement xeSection in xeSections.Elements())
      {
        string key = xeSection.Attribute("alias")?.Value;
        sections.Add(key, InitElementSectionGroup(xeSection));
      }

      return sections;
    }

    /// <summary>
    /// Every child of a section is treated as a group, every child of a group as a row and every
    /// child of a row as an entry, whatever the element names are.
    /// </summary>
    private MxeSection InitElementSectionGroup(XElement xeSection)
    {
      MxeSection section = new MxeSection()
      {
        MxaCollapsible = xeSection.Attribute("collapsible")?.Value,
        MxaCollapsed = xeSection.Attribute("collapsed")?.Value
      };

      // Groups without attributes are keyed "DummyGroup", and later ones in the same section get a
      // numbered suffix. A group that has attributes but no alias yields a null key, and
      // Dictionary.Add throws on null.
      string alias = "DummyGroup";
      // The post-increment compares the old count but appends the new one: the first unnamed group
      // gets "DummyGroup" (count becomes 1), the second compares 1, count becomes 2, so it is
      // "DummyGroup2", then "DummyGroup3"; "DummyGroup1" is never produced.
      int dummyCount = 0;

      foreach (XElement xeGroup in xeSection.Elements())
      {
        MxeSectionBasis sectionBasis = new MxeSectionBasis();

        foreach (XElement xeRow in xeGroup.Elements())
        {
          MxeRow rows = new MxeRow();

          foreach (XElement xeEntry in xeRow.Elements())
          {
            rows.Entries.Add(InitEntry(xeEntry));
          }
          sectionBasis.Rows.Add(rows);
        }

        // The initial "DummyGroup" value is always overwritten here before it is used as a key.
        if (xeGroup.HasAttributes)
          alias = xeGroup.Attribute("alias")?.Value;
        else
          alias = dummyCount++ == 0 ? "DummyGroup" : "DummyGroup" + dummyCount;

        section.Groups.Add(alias, sectionBasis);
      }

      return section;
    }

    #endregion

    #region alarms

    /// <summary>
    /// Within alarms, both "areas" and "templates" must be present, since the helpers iterate their
    /// children without a null check.
    /// </summary>
    private MxeAlarms InitAlarms(XElement xeAlarms)
    {
      XElement xeAreas = xeAlarms.Element("areas");
      List<MxeArea> areas = InitAraes(xeAreas);

      XElement xeTemplates = xeAlarms.Element("templates");
      List<MxeElement> templates = InitTemplates(xeTemplates);

      MxeAlarms xaAlarms = new MxeAlarms
      {
        Areas = areas,
        Templates = templates
      };

      return xaAlarms;
    }

    private List<MxeArea> InitAraes(XElement xeAreas)
    {
      List<MxeArea> areas = new List<MxeArea>();

      // Areas keep document order; the list is not keyed, so repeated idx values are all kept.
      foreach (XElement xeArea in xeAreas.Elements())
      {
        areas.Add(InitXeArea(xeArea));
      }

      return areas;
    }

    /// <summary>
    /// All six attributes are kept as strings; idx and coordinates are not parsed or range-checked
    /// here.
    /// </summary>
    private MxeArea InitXeArea(XElement xeArea)
    {
      MxeArea area = new MxeArea
      {
        MxaIdx = xeArea.Attribute("idx")?.Value,
        MxaName = xeArea.Attribute("name")?.Value,
        MxaX = xeArea.Attribute("x")?.Value,
        MxaY = xeArea.Attribute("y")?.Value,
        MxaWidth = xeArea.Attribute("width")?.Value,
        MxaHeight = xeArea.Attribute("height")?.Value
      };

      return area;
    }

    private List<MxeElement> InitTemplates(XElement xeTemplates)
    {
      List<MxeElement> xeElements = new List<MxeElement>();

      foreach (XElement xeTemplate in xeTemplates.Elements())
      {
        xeElements.Add(InitXeElement(xeTemplate));
      }

      return xeElements;
    }

    #endregion

    #region entry

    /// <summary>
    /// An entry must contain both "edit" and "func" children, because InitEntryEdit and
    /// InitEntryFunc read attributes from them without a null check.
    /// </summary>
    private MxeEntry InitEntry(XElement xeEntry)
    {
      MxeEntry entry = new MxeEntry()
      {
        MxaParam = xeEntry.Attribute("param")?.Value,
        MxaAlias = xeEntry.Attribute("alias")?.Value,
        MxaType = xeEntry.Attribute("type")?.Value
      };

      XElement xeEdit = xeEntry.Element("edit");
      entry.MxeEdit = InitEntryEdit(xeEdit);
      entry.MxeFunc = InitEntryFunc(xeEntry.Element("func"));

      // The name comparison is only true when the element exists (a null XName compares unequal),
      // so this acts as a presence test and MxeTooltip stays unassigned when there is no tooltip.
      if (xeEntry.Element("tooltip")?.Name == "tooltip")
        entry.MxeTooltip = xeEntry.Element("tooltip")?.Value;

      // Validation is stored as the type attribute plus the element's text, for example type
      // "regex" with the pattern as text.
      if (xeEntry.Element("validation")?.Name == "validation")
      {
        MxeEntryValidation mxeValidation = new MxeEntryValidation(xeEntry.Element("validation")?.Attribute("type")?.Value, xeEntry.Element("validation")?.Value);
        entry.MxeValidation = mxeValidation;
      }

      return entry;
    }

    private MxeEntryFunc InitEntryFunc(XElement xeFunc)
    {
      MxeEntryFunc func = new MxeEntryFunc(xeFunc.Attribute("eventName")?.Value, xeFunc.Attribute("eventFormat")?.Value);

      return func;
    }

    /// <summary>
    /// Picks the editor by the edit element's type attribute; a missing or unrecognised type
    /// matches no case and the method returns null. Because each editor local is dynamic, its
    /// property assignments and the MxeEntryEdit constructor call are bound at run time, so a
    /// misspelled member fails with a RuntimeBinderException at run time rather than at compile
    /// time.
    /// </summary>
    private MxeEntryEdit<DynamicEditTypeDictionary> InitEntryEdit(XElement xeEdit)
    {
      MxeEntryEdit<DynamicEditTypeDictionary> dynamicEditType = null;

      switch (xeEdit.Attribute("type")?.Value)
      {
        case "NumericUpDown":
          dynamic mxaEditTypeNumericUpDown = new MxaEditTypeNumericUpDown();
          mxaEditTypeNumericUpDown.MxaMin = xeEdit.Attribute("min")?.Value;
          mxaEditTypeNumericUpDown.MxaMax = xeEdit.Attribute("max")?.Value;
          mxaEditTypeNumericUpDown.MxaDecimalPlaces = xeEdit.Attribute("decimalPlaces")?.Value;
          mxaEditTypeNumericUpDown.MxaValue = xeEdit.Attribute("value")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeNumericUpDown);

          break;
        case "DropDown":
          dynamic mxaEditTypeComboBox = new MxaEditTypeComboBox();
          mxaEditTypeComboBox.MxaSource = xeEdit.Attribute("source")?.Value;
          mxaEditTypeComboBox.MxaStyle = xeEdit.Attribute("style")?.Value;

          // Only the "channel" and "enum" sources read child elements; any other source leaves
          // filter and items empty.
          if (mxaEditTypeComboBox.MxaSource == "channel")
          {
            // For a channel source every child's text becomes a filter string, whatever the child
            // is named.
            foreach (XElement el in xeEdit.Elements())
              mxaEditTypeComboBox.MxeFilter.Add(el?.Value);
          }
          else if (mxaEditTypeComboBox.MxaSource == "enum")
          {
            mxaEditTypeComboBox.MxaDefaultValue = xeEdit.Attribute("value")?.Value;
            // Enum items take their value from the value attribute and their display text from the
            // element text.
            foreach (XElement el in xeEdit.Elements())
            {
              MxeEntryEditItem item = new MxeEntryEditItem()
              {
                MxaValue = el.Attribute("value")?.Value,
                Value = el.Value
              };
              mxaEditTypeComboBox.MxeItem.Add(item);
            }
          }

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeComboBox);
          break;
        case "CheckBox":
          dynamic mxaEditTypeCheckBox = new MxaEditTypeCheckBox();
          mxaEditTypeCheckBox.MxaValue = xeEdit.Attribute("value")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeCheckBox);
          break;
        case "TextBox":
          dynamic mxaEditTypeTextBox = new MxaEditTypeTextBox();
          mxaEditTypeTextBox.MxaLength = xeEdit.Attribute("length")?.Value;
          mxaEditTypeTextBox.MxaValue = xeEdit.Attribute("value")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeTextBox);
          break;
        case "Slider":
          dynamic mxaEditTypeSlider = new MxaEditTypeSlider();
          mxaEditTypeSlider.MxaMin = xeEdit.Attribute("min")?.Value;
          mxaEditTypeSlider.MxaMax = xeEdit.Attribute("max")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeSlider);
          break;
        case "ColorBox":
          dynamic mxaEditTypeColorBox = new MxaEditTypeColorBox();
          mxaEditTypeColorBox.MxaValue = xeEdit.Attribute("value")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeColorBox);
          break;
        case "TickDialogButton":
          dynamic mxaEditTypeTicDialogButton = new MxaEditTypeTicDialogButton();

          // Reuses the section parser, so a nested entry can itself be a TickDialogButton and
          // parsing recurses to any depth; the "sections" child must be present.
          XElement xeSection = xeEdit.Element("sections");

          mxaEditTypeTicDialogButton.InnerTicksSection = InitElementSections(xeSection);

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeTicDialogButton);
          break;
        case "Grid":
          dynamic mxeEditTypeGrid = new MxaEditTypeGrid();

          mxeEditTypeGrid.MxaMin = xeEdit.Attribute("min")?.Value;
          mxeEditTypeGrid.MxaMax = xeEdit.Attribute("max")?.Value;

          // Every child of the edit element is treated as a column definition.
          foreach (XElement xeColumn in xeEdit.Elements())
          {
            MxeColumn column = new MxeColumn()
            {
              MxaId = xeColumn.Attribute("id")?.Value,
              MxaParam = xeColumn.Attribute("param")?.Value,
              MxaAlias = xeColumn.Attribute("alias")?.Value,
              MxaType = xeColumn.Attribute("type")?.Value,
              MxaDefault = xeColumn.Attribute("default")?.Value,
              MxaVisibility = xeColumn.Attribute("visibility")?.Value,
            };

            XElement xeItems = xeColumn.Element("items");
            // Items are optional for a column; unlike enum items, grid items take value and id
            // from attributes and ignore element text.
            if (xeItems != null)
              foreach (XElement xeItem in xeItems.Elements())
              {
                MxeEntryEditItem item = new MxeEntryEditItem()
                {
                  MxaValue = xeItem.Attribute("value")?.Value,
                  MxaId = xeItem.Attribute("id")?.Value,
                };

                column.MxeItem.Add(item);
              }

            if (xeColumn.Element("validation")?.Name == "validation")
            {
              MxeEntryValidation mxeValidation = new MxeEntryValidation(xeColumn.Element("validation")?.Attribute("type")?.Value, xeColumn.Element("validation")?.Value);
              column.MxeValidation = mxeValidation;
            }

            // Columns are keyed by id and the first column with a given id wins; later duplicates
            // are silently skipped.
            if (mxeEditTypeGrid.MxeColumns.ContainsKey(column.MxaId) == false)
              mxeEditTypeGrid.MxeColumns.Add(column.MxaId, column);
          }

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxeEditTypeGrid);

          break;
        case "FileOpen":
          dynamic mxaEditTypeFileOpen = new MxaEditTypeFileOpen();
          mxaEditTypeFileOpen.MxaFilemask = xeEdit.Attribute("filemask")?.Value;

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeFileOpen);
          break;

        case "Rectangle":
          dynamic mxaEditTypeRectangle = new MxaEditTypeRectangle();

          // Each child becomes one named limit, kept in document order, with min, max and value
          // left as strings.
          foreach (XElement xeLimit in xeEdit.Elements())
          {
            MxeEntryEditLimit limit = new MxeEntryEditLimit()
            {
              MxaName = xeLimit.Attribute("name")?.Value,
              MxaMin = xeLimit.Attribute("min")?.Value,
              MxaMax = xeLimit.Attribute("max")?.Value,
              MxaValue = xeLimit.Attribute("value")?.Value
            };

            mxaEditTypeRectangle.MxeLimit.Add(limit);
          }

          dynamicEditType = new MxeEntryEdit<DynamicEditTypeDictionary>(mxaEditTypeRectangle);
          break;
      }

      return dynamicEditType;
    }

    #endregion

    #endregion
    #endregion
    #endregion
  }
}
