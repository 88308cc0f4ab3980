using Common.Logging;
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Xml;

namespace RaceCon.FileWriter
{
    /// <remarks>
    /// This class can be used to manage constant items. It takes care of creating new and adding
    /// known constants, removing, editing, loading, and saving them.
    /// </remarks>
    public static class ConstantItemCollection
    {
        #region members

        // Holds the constant item dictionary.
        private static readonly Dictionary<string, ConstantItem> mConstantDict = new Dictionary<string, ConstantItem>();

        #endregion

        #region properties

        /// <remarks>
        /// Holds the dictionary of constant items.
        /// </remarks>
        public static Dictionary<string, ConstantItem> ConstantItems => mConstantDict;

        #endregion

        #region public methods

        /// <summary>
        /// Adds a <see cref="ConstantItem"/> with the given <paramref name="name"/>
        /// and the given <paramref name="value"/> to the <see cref="ConstantItemCollection"/>.
        /// </summary>
        /// <param name="name">The constant item's name.</param>
        /// <param name="value">The constant item's value.</param>
        public static void Add(string name, float value)
        {
            // An existing name is replaced rather than rejected. A null name throws
            // ArgumentNullException from the dictionary.
            mConstantDict[name] = new ConstantItem(name, value);
        }

        /// <summary>
        /// Removes a <see cref="ConstantItem"/> with the given <paramref name="name"/>
        /// from the <see cref="ConstantItemCollection"/>.
        /// </summary>
        /// <param name="name">The constant item's name.</param>
        public static void Remove(string name)
        {
            // Check if the string is not empty...
            if (string.IsNullOrEmpty(name) == false)
            {
                // ...and remove the constant.
                mConstantDict.Remove(name);
            }
        }

        /// <summary>
        /// Checks if a <see cref="ConstantItem"/> with the given <paramref name="name"/>
        /// is included in the <see cref="ConstantItemCollection"/>.
        /// </summary>
        /// <param name="name">The constant item's name.</param>
        /// <returns> True if <see cref="ConstantItem"/> is contained, false otherwise.</returns>
        public static bool Contains(string name)
        {
            return string.IsNullOrEmpty(name) == false && mConstantDict.ContainsKey(name);
        }

        /// <summary>
        /// Test if the given <paramref name="name"/> is a valid designator name.
        /// </summary>
        /// <param name="name">The designator's name to check for validity.</param>
        public static bool IsValid(string name)
        {
            // A null name is passed through to Regex.IsMatch, which throws ArgumentNullException.
            return RaceCon.Common.FormulaEvaluator.mDesignatorRegEx.IsMatch(name);
        }

        /// <summary>
        /// Loads and deserializes a <see cref="ConstantItemCollection"/> from
        /// the given <paramref name="dataStream"/>.
        /// </summary>
        /// <param name="dataStream">Input stream to read XML data from.</param>
        public static void LoadFromStream(Stream dataStream)
        {
            // The collection is cleared before the stream is checked. A failed or partial load
            // therefore leaves it empty or only partly filled.
            mConstantDict.Clear();
            if (dataStream == null || !dataStream.CanRead)
            {
                RcLogger.Error(typeof(ConstantItemCollection), "Unable to load constants from stream, because the stream could not be read.");
                return;
            }
            RcLogger.Info(typeof(ConstantItemCollection), "Loading constant items from stream...");
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(dataStream);
                XmlNode itemCollectionNode = null;
                // Only the document's top-level nodes are scanned. Two layouts are accepted: a
                // root ConstantItems element, or a ConstantItemCollection root whose first child
                // holds the items.
                foreach (XmlNode node in xmlDocument.ChildNodes)
                {
                    // Look for xml elements holding the constants...
                    if (Equals(node.Name, "ConstantItemCollection"))
                    {
                        // The constants are stored in item collections, we just need the first one.
                        itemCollectionNode = node.ChildNodes[0];
                        break;
                    }
                    if (Equals(node.Name, "ConstantItems"))
                    {
                        itemCollectionNode = node;
                        break;
                    }
                }
                if (itemCollectionNode == null)
                {
                    // No constants were found in the file.
                    RcLogger.Warn(typeof(ConstantItemCollection), "No constant items found to load.");
                    return;
                }
                // Comment and whitespace nodes are read as items as well. They parse with Value 0
                // and an empty name.
                foreach (XmlNode node in itemCollectionNode.ChildNodes)
                {
                    var item = new ConstantItem();
                    if (item.ReadXmlProperties(node))
                    {
                        // ...and add them.
                        mConstantDict[item.Name] = item;
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(typeof(ConstantItemCollection), "An error occured while loading the constant items from stream.", e);
            }
        }

        /// <summary>
        /// Serializes a <see cref="ConstantItemCollection"/> and writes its
        /// content to the given <paramref name="dataStream"/>.
        /// </summary>
        /// <param name="dataStream">Output stream to write XML data to.</param>
        /// <returns> True if serialization succeeds, false otherwise.</returns>
        public static bool SaveToStream(Stream dataStream)
        {
            if (dataStream == null || !dataStream.CanWrite)
            {
                RcLogger.Error(typeof(ConstantItemCollection), "Unable to save constants to stream, because the stream could not be written.");
                return false;
            }
            RcLogger.Info(typeof(ConstantItemCollection), "Saving constant items into stream...");
            var settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.Indent = true;
            // Passing false leaves out the UTF-8 byte-order mark.
            settings.Encoding = new UTF8Encoding(false);
            // The writer is created outside the try block, so an exception thrown by
            // XmlWriter.Create is not caught. Close also closes the caller's stream, because the
            // default CloseOutput for a stream writer is false only for disposal... the stream
            // remains owned by the caller.
            var writer = XmlWriter.Create(dataStream, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ConstantItems");
                // Items are written in dictionary enumeration order, with no sorting.
                foreach (var item in mConstantDict.Values)
                {
                    item.WriteXmlProperties(writer);
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
            catch (Exception e)
            {
                RcLogger.Error(typeof(ConstantItemCollection), "An error occurred while serializing the constant item collection.", e);
                return false;
            }
            return true;
        }

        #endregion
    }
}
