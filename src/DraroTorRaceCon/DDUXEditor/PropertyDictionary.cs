/*
 * Wraps a string-keyed Dictionary of ElementPropertyBase values and re-raises each stored value's
 * PropertyChanged event as its own, with itself as sender. Add, the indexer setter and ReadXml all
 * store through Insert, which attaches the forwarding handler, while Remove and Clear detach it
 * before dropping entries. The copy constructor and Clone store cloned values directly, so a copy
 * forwards no events until AddInternalEventHandler is called. XML reading builds each property
 * from its Type and Name attributes through ElementPropertyByDataType, and writing emits one Item
 * element per entry.
 */
using DraroTorRaceCon.DDUXEditor.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RaceCon.Common;

namespace DraroTorRaceCon.DDUXEditor
{
    [XmlRoot("dictionary")]
    public sealed class PropertyDictionary : IDictionary<string, ElementPropertyBase>, IXmlSerializable, ICloneable
    {
        #region Fields

        /// <summary>
        /// Backing store; every value stored through Insert carries the InternalPropertyChanged
        /// subscription, which Remove and Clear undo.
        /// </summary>
        private IDictionary<string, ElementPropertyBase> mInternalDictionary;

        #endregion

        #region Constructors

        public PropertyDictionary()
        {
            mInternalDictionary = new Dictionary<string, ElementPropertyBase>();
        }

        /// <summary>
        /// Copy-Constructor
        /// </summary>
        /// <param name="dict">a dictionary to copy</param>
        public PropertyDictionary(IDictionary<string, ElementPropertyBase> dict) : this()
        {
            // Each value is cloned and written straight into the store, bypassing Insert, so none
            // of the clones is subscribed to InternalPropertyChanged.
            foreach (KeyValuePair<string, ElementPropertyBase> entry in dict)
                mInternalDictionary[entry.Key] = (ElementPropertyBase)entry.Value.Clone();
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return mInternalDictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return mInternalDictionary.IsReadOnly; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Throws ArgumentException when the key already exists, like Dictionary.Add.
        /// </summary>
        public void Add(KeyValuePair<string, ElementPropertyBase> item)
        {
            Insert(item.Key, item.Value, true);
        }

        public void Clear()
        {
            // Unsubscribe first so cleared properties stop raising this dictionary's
            // PropertyChanged.
            foreach (var entry in mInternalDictionary.Values)
                entry.PropertyChanged -= InternalPropertyChanged;

            mInternalDictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, ElementPropertyBase> item)
        {
            // Matches both key and value using the inner dictionary's comparison.
            return mInternalDictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, ElementPropertyBase>[] array, int arrayIndex)
        {
            mInternalDictionary.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes by key alone, whatever value the pair carries.
        /// </summary>
        public bool Remove(KeyValuePair<string, ElementPropertyBase> item)
        {
            return Remove(item.Key);
        }

        public ICollection<string> Keys
        {
            get { return mInternalDictionary.Keys; }
        }

        public ICollection<ElementPropertyBase> Values
        {
            get { return mInternalDictionary.Values; }
        }

        public ElementPropertyBase this[string key]
        {
            get { return mInternalDictionary[key]; }
            // Unlike Add, setting an existing key replaces the value instead of throwing.
            set
            {
                Insert(key, value, false);
            }
        }

        public bool ContainsKey(string key)
        {
            return mInternalDictionary.ContainsKey(key);
        }

        public void Add(string key, ElementPropertyBase value)
        {
            Insert(key, value, true);
        }

        /// <summary>
        /// Removes an element of this dictionary
        /// </summary>
        /// <param name="key">key of the element to delete</param>
        /// <returns>returns true on success otherwise false</returns>
        public bool Remove(string key)
        {
            // A null key throws; a missing key returns false without touching any subscription.
            if (key == null)
                throw new ArgumentNullException("key");

            ElementPropertyBase property;

            // may occur if key was not found
            if (!mInternalDictionary.TryGetValue(key, out property))
                return false;

            // remove the event handler
            if (mInternalDictionary.Remove(key))
            {
                // Detached only after a successful removal, so a property still in the store keeps
                // forwarding.
                property.PropertyChanged -= InternalPropertyChanged;
                return true;
            }

            return false;
        }

        public bool TryGetValue(string key, out ElementPropertyBase value)
        {
            return mInternalDictionary.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mInternalDictionary.GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, ElementPropertyBase>> GetEnumerator()
        {
            return mInternalDictionary.GetEnumerator();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with this dictionary as sender whenever a subscribed entry raises its own
        /// PropertyChanged; the event arguments are passed through unchanged.
        /// </summary>
        public event EventHandler<ExPropertyChangedEventArgs> PropertyChanged;

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            // Returning null is the customary IXmlSerializable choice when no schema is supplied.
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            // Acts only when the reader is on a Properties element; otherwise it returns without
            // moving the reader.
            if (reader.Name == "Properties")
            {
                // read data
                while ((reader.Name == "Item" && reader.NodeType == XmlNodeType.Element) || reader.Read())
                {
                    // The loop condition skips Read when the reader already sits on an Item start
                    // element, because Skip or a property's ReadXml can leave it on the next
                    // sibling Item, and reading again would pass over it.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "Item")
                    {
                        string type = reader.GetAttribute("Type");
                        string name = reader.GetAttribute("Name");

                        // Items lacking a non-empty Type or Name are skipped whole.
                        if (reader.HasAttributes && !String.IsNullOrEmpty(type) && !String.IsNullOrEmpty(name))
                        {
                            // The factory can return null for a type it cannot build; that Item is
                            // logged and skipped, and reading continues.
                            ElementPropertyBase property = ElementPropertyByDataType.GetElementPropertyInstance(type, name);

                            if (property == null)
                            {
                                RcLogger.Error(this, "Unable to initialize an Element Property of type \"" + type +
                                    "\" (Name: " + name + ".");
                                reader.Skip();
                            }
                            else
                            {
                                property.ReadXml(reader);

                                // Stored through the indexer, so a repeated Name replaces the
                                // earlier property and the new one is subscribed.
                                this[name] = property;
                            }
                        }
                        else
                            reader.Skip();
                    }

                    // if we reached the end of our element then cancle the while loop
                    if (reader.Name == "Properties" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }

                // Consumes the Properties end tag the loop stopped on.
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // No enclosing element is written here; each entry becomes one Item whose attributes
            // and content come from the property's own WriteXml.
            foreach (string key in Keys)
            {
                writer.WriteStartElement("Item");

                this[key].WriteXml(writer);

                writer.WriteEndElement();
            }
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            // The clone's values carry no forwarding subscriptions; call AddInternalEventHandler
            // on it so they raise its PropertyChanged.
            return new PropertyDictionary(this);
        }

        #endregion

        #region readonly/writable dictionary

        /// <summary>
        /// Methode zur Entfernung der Objekt-internen Events
        /// </summary>
        public void RemoveInternalEventHandler()
        {
            // Removing a handler that is not attached has no effect, so this can run on any
            // instance.
            foreach (ElementPropertyBase entry in mInternalDictionary.Values)
            {
                entry.PropertyChanged -= InternalPropertyChanged;
            }
        }

        /// <summary>
        /// Methode zum Hinzufuegen der Objekt-internen Events
        /// </summary>
        public void AddInternalEventHandler()
        {
            // Each call adds another subscription, so calling it twice makes every change raise
            // PropertyChanged twice; pair it with RemoveInternalEventHandler.
            foreach (ElementPropertyBase entry in mInternalDictionary.Values)
            {
                entry.PropertyChanged += InternalPropertyChanged;
            }
        }

        #endregion

        #region Private Methods

        private void InternalPropertyChanged(object sender, ExPropertyChangedEventArgs e)
        {
            // Null-conditional invoke, so a change with no outside listener is simply dropped.
            PropertyChanged?.Invoke(this, e);
        }

        private void Insert(string key, ElementPropertyBase value, bool add)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            ElementPropertyBase property;
            if (mInternalDictionary.TryGetValue(key, out property))
            {
                // With add set, a duplicate key throws before anything changes.
                if (add)
                    throw new ArgumentException("An item with the same key has already been added.");

                // When object.Equals reports the new value equal to the stored one, the method
                // returns early and leaves the entry and its subscription as they are; for
                // example, setting the same instance again does nothing.
                if (!Equals(property, value))
                {
                    // The old value is unsubscribed before being overwritten, otherwise it would
                    // keep raising this dictionary's event after leaving the store.
                    mInternalDictionary[key].PropertyChanged -= InternalPropertyChanged;
                    mInternalDictionary[key] = value;
                }
                else
                    return;
            }
            else
                mInternalDictionary[key] = value;

            // Runs on every insert that stores the value, so each stored value is subscribed once.
            value.PropertyChanged += InternalPropertyChanged;
        }

        #endregion
    }
}
