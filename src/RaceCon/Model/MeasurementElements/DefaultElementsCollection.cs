using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaceCon.Common;

namespace RaceCon.Model.MeasurementElements
{
  /// <summary>
  /// Collection of default <see cref="MeasurementElements"/>.
  /// Please note, that the class is Serializable so as
  /// all of its children.
  /// </summary>
  [System.Xml.Serialization.XmlRoot("DefaultSettings")]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementPage))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementGaugeElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementNumericElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementHorizBargraphElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementVertBargraphElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementKnobElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementLabelElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementStringElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementChannelElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementNumericUpDownElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementButtonElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementTempElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementZGChartElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementContainerElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementBitElement))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementFolderContainer))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementFolder))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementPage))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementCharsContainer))]
  [System.Xml.Serialization.XmlInclude(typeof(MeasurementLoggerMacro))]
  [CoverageExclude]
  public sealed class DefaultElementsCollection : System.Collections.ObjectModel.Collection<MeasurementElement>
  {
    /// <summary>
    /// Find an element of a certain type.
    /// </summary>
    /// <param name="typeElement">The type of element to find.</param>
    /// <returns>Null or an element of the type required.</returns>
    public MeasurementElement this[Type typeElement]
    {
      // Matches on the exact runtime type only, so a stored default of a base type never serves a
      // derived element; with duplicates of one type the first in the collection wins.
      get
      {
        foreach (MeasurementElement element in Items)
        {
          if (element.GetType() == typeElement)
            return element;
        }

        // Null means no stored default for that type, and callers treat it as nothing to remove or
        // apply.
        return null;
      }
    }

    /// <summary>
    /// Remove an element instantiated with the paramtized type.
    /// </summary>
    /// <param name="typeElement">A BoxElement of this type will be removed.</param>
    public void Remove(Type typeElement)
    {
      // Only the first element of the type is removed; a second one of the same type would stay in
      // the collection.
      MeasurementElement elementFound = this[typeElement];
      if (elementFound != null)
        Remove(elementFound);
    }

    /// <summary>
    /// Fetches the relevant user-specified properties of a particular element in this collection
    /// in comparison to a <paramref name="affectedElement"/> having the properties of the element
    /// in this collection.
    /// </summary>
    /// <param name="affectedElement">Element having the properties as the element in this collection.</param>
    /// <returns></returns>
    public DefaultPropertiesCollection getRelevantUserDefaults(MeasurementElement affectedElement)
    {
      DefaultPropertiesCollection ret = new DefaultPropertiesCollection();
      if (affectedElement != null)
      {
        // The defaults are looked up by the affected element's own runtime type, so the default
        // always has the same type and the same property set.
        BoxElement defaultElement = this[affectedElement.GetType()];

        if (defaultElement != null)
        {
          // Both descriptor sets go through TypeDescriptor, so type descriptor providers and
          // custom descriptors are taken into account, not only plain reflection.
          PropertyDescriptorCollection propertiesAvail = System.ComponentModel.TypeDescriptor.GetProperties(defaultElement.GetType());
          PropertyDescriptorCollection propertiesFound = System.ComponentModel.TypeDescriptor.GetProperties(affectedElement.GetType());
          foreach (PropertyDescriptor propertyAvail in propertiesAvail)
          {
            // Matched by name; a property absent on the affected element or read-only there is
            // skipped, since it could not be assigned later.
            PropertyDescriptor propertyFound = propertiesFound[propertyAvail.Name];
            if ((propertyFound != null) && !propertyFound.IsReadOnly)
            {
              // The Browsable attribute is fetched but plays no part in the filter below, so
              // hidden ARGB properties such as AlarmHighColorARGB still count as defaults.
              MeasurementExcludeAttribute excludeProperty = propertyFound.Attributes[typeof(MeasurementExcludeAttribute)] as MeasurementExcludeAttribute;
              System.Xml.Serialization.XmlIgnoreAttribute xmlIgnore = propertyFound.Attributes[typeof(System.Xml.Serialization.XmlIgnoreAttribute)] as System.Xml.Serialization.XmlIgnoreAttribute;
              System.ComponentModel.BrowsableAttribute browserVisible = propertyFound.Attributes[typeof(System.ComponentModel.BrowsableAttribute)] as System.ComponentModel.BrowsableAttribute;
              // add all non-standard or read/write properties
              if ((excludeProperty == null) || ((excludeProperty != null) && !(excludeProperty.IsExcluded)))
              {
                // XmlIgnore properties are left out because their value is also carried by a
                // serialized twin, e.g. AlarmHighColor by AlarmHighColorARGB; taking both would
                // apply one colour twice.
                if (xmlIgnore == null)
                  ret.Add(propertyAvail.Name, propertyAvail.GetValue(defaultElement));
              }
            }
          }
        }
      }
      // With a null element or no stored default of its type the result is an empty collection,
      // never null.
      return ret;
    }
  }

  /// <summary>
  /// Collection of user-defined default values.
  /// </summary>
  [CoverageExclude]
  public sealed class DefaultPropertiesCollection : System.Collections.Generic.Dictionary<String, object>
  {
    /// <summary>
    /// Adds a contents of a dictionary to this one.
    /// Duplicated will be ignored.
    /// </summary>
    /// <param name="defaultProperties"></param>
    public void AddRange(DefaultPropertiesCollection defaultProperties)
    {
      // clone the contents of the default properties pool
      foreach (string key in defaultProperties.Keys)
        if (!ContainsKey(key))
          Add(key, defaultProperties[key]);
    }
  }
}
