/*
 * Element and attribute names for the toolbox XML format. The Tag constants name elements, and the
 * Attribute and Atrribute constants name attributes. XML names are case-sensitive, so these values
 * must match the file exactly.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox
{
    public class ToolboxXmlDefinition
    {
        /// <summary>
        /// Element names, all lowercase.
        /// </summary>
        public const string AlarmsTag = "alarms";
        public const string AreasTag = "areas";
        public const string CategoriesTag = "categories";
        public const string DisplayTag = "display";
        public const string EditTag = "edit";
        public const string FuncTag = "func";
        public const string IconTag = "icon";
        public const string ItemsTag = "items";
        public const string SectionsTag = "sections";
        public const string TemplatesTag = "templates";
        public const string TooltipTag = "tooltip";
        public const string ValidationTag = "validation";

        /// <summary>
        /// Attribute names. Several use camelCase, such as decimalPlaces, eventFormat and
        /// sbEngineChannel, and must be matched with that casing.
        /// </summary>
        public const string AliasAttribute = "alias";
        public const string CollapsedAttribute = "collapsed";
        public const string CollapsibleAttribute = "collapsible";
        public const string DecimalPlacesAtrribute = "decimalPlaces";
        public const string DefaultAtrribute = "default";
        public const string EventFormatAtrribute = "eventFormat";
        public const string EventNameAttribute = "eventName";
        public const string FilemaskAtrribute = "filemask";
        public const string GridWidthAttribute = "gridWidth";
        public const string GridHeightAttribute = "gridHeight";
        public const string HeightAttribute = "height";
        public const string IdxAtrribute = "idx";
        public const string IdAtrribute = "id";
        public const string LengthAttribute = "length";
        public const string MaxAttribute = "max";
        public const string MinAttribute = "min";
        public const string NameAtrribute = "name";
        public const string PagesAttribute = "pages";
        public const string ParamAtrribute = "param";
        public const string SbEngineChannelAttribute = "sbEngineChannel";
        public const string SourceAtrribute = "source";
        public const string StyleAttribute = "style";
        public const string TemplateAttribute = "template";
        public const string TypeAtrribute = "type";
        public const string ValueAtrribute = "value";
        public const string VersionAttribute = "version";
        public const string VisibilityAttribute = "visibility";
        public const string WidthAttribute = "width";
        public const string XAtrribute = "x";
        public const string YAtrribute = "y";
        /// <summary>
        /// These last two have no Tag or Attribute suffix, so the identifier alone does not say
        /// whether each names an element or an attribute.
        /// </summary>
        public const string Channel = "channel";
        public const string Enum = "enum";
    }
}
