using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RaceCon.Common
{
    /// <summary>
    /// Extends Common constantItemCollection with list of constant items to provide file related functionality like loading and saving from and to stream.
    /// </summary>
    /// <seealso cref="RaceCon.Common.IReadOnlyConstantItemCollection" />
    public class ConstantItemCollection :
        IReadOnlyConstantItemCollection
    {
        #region Members

        #region Constants

        #endregion

        #region Fields

        /// <summary>
        /// The m constant dictionary
        /// </summary>
        private readonly Dictionary<string, ConstantItem> mConstantDict = new Dictionary<string, ConstantItem>();

        #endregion

        #region Properties
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Adds the or alters/edits the constant item with specified value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddOrEdit(string name, float value)
        {
            // Replaces the stored item rather than changing it, so a ConstantItem obtained earlier
            // through TryGet or enumeration keeps its old value. A null name throws
            // ArgumentNullException from the dictionary.
            mConstantDict[name] = new ConstantItem(name, value);
        }

        /// <summary>
        /// Removes the constant item with specified name.
        /// </summary>
        /// <param name="name">The name of constant item to remove.</param>
        public void Remove( string name )
        {
            // Null or empty names are ignored, and removing a name that is not present does
            // nothing.
            if( !string.IsNullOrEmpty( name ) )
            {
                mConstantDict.Remove( name );
            }
        }

        /// <summary>
        /// Determines whether the specified constant item name is contained.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if the specified constant name is contained within this collection; otherwise, <c>false</c>.</returns>
        public bool Contains(string name)
        {
            // The name is checked first because the dictionary throws on a null key.
            return !string.IsNullOrEmpty(name) && mConstantDict.ContainsKey(name);
        }

        /// <summary>
        /// Tries to get the constant with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><see cref="ConstantItem"/> associated with the indicated name, or <c>null</c> in case of failure.</returns>
        public ConstantItem TryGet(string name)
        {
            // Unlike Contains, the name is not checked here, so a null name throws
            // ArgumentNullException.
            return !mConstantDict.TryGetValue(name, out ConstantItem item) ? null : item;
        }

        /// <summary>
        /// Loads a constant item collection from the provided xml <see cref="Stream"/>.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        /// <returns>A newly created <see cref="ConstantItemCollection"/> which is filled with the data from the stream.
        /// If the stream is not readable or an error occurs an empty <see cref="ConstantItemCollection"/> is returned.</returns>
        public static ConstantItemCollection LoadFromStream(Stream dataStream)
        {
            var dataSet = new ConstantItemCollection();
            if( dataStream == null || !dataStream.CanRead )
            {
                RcLogger.Error( typeof( ConstantItemCollection ), "Unable to load constants from stream, because the stream could not be read." );
                return dataSet;
            }

            RcLogger.Info( typeof( ConstantItemCollection ), "Loading constant items from stream..." );
            try
            {
                var doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the document are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load( dataStream );

                XmlNode xmlNode = null;
                // Only top-level nodes are inspected. Under a "ConstantItemCollection" root, the
                // item list is its first child. A "ConstantItems" root, as written by
                // SaveToStream, is the item list itself.
                foreach( XmlNode childNode in doc.ChildNodes )
                {
                    if( Equals( childNode.Name, "ConstantItemCollection" ) )
                    {
                        // XmlNodeList returns null for a missing index, so a root with no children
                        // falls through to the warning below.
                        xmlNode = childNode.ChildNodes[0];
                        break;
                    }

                    if( Equals( childNode.Name, "ConstantItems" ) )
                    {
                        xmlNode = childNode;
                        break;
                    }
                }

                if( xmlNode == null )
                {
                    RcLogger.Warn( typeof( ConstantItemCollection ), "No constant items found to load." );
                    return dataSet;
                }

                foreach( XmlNode node in xmlNode.ChildNodes )
                {
                    var constantItem = new ConstantItem();
                    // Nodes that ReadXmlProperties rejects are skipped. When names repeat, the
                    // last item read wins.
                    if( constantItem.ReadXmlProperties( node ) )
                    {
                        dataSet.mConstantDict[ constantItem.Name ] = constantItem;
                    }
                }
            }
            catch( Exception ex )
            {
                // Items read before the failure stay in the returned collection.
                RcLogger.Error( typeof( ConstantItemCollection ), "An error occured while loading the constant items from stream.", ex );
            }

            return dataSet;
        }

        /// <summary>
        /// Saves this instance to the provided stream.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        /// <returns></returns>
        public bool SaveToStream(Stream dataStream)
        {
            if ( dataStream == null || !dataStream.CanWrite )
            {
                RcLogger.Error( typeof( ConstantItemCollection ), "Unable to save constants to stream, because the stream could not be written." );
                return false;
            }

            RcLogger.Info( typeof( ConstantItemCollection ), "Saving constant items into stream..." );
            var writerSettings = new XmlWriterSettings();
            // Characters that are invalid in XML make the writer throw, which lands in the catch
            // and gives a false result.
            writerSettings.CheckCharacters = true;
            writerSettings.Indent = true;
            // Passing false leaves out the byte order mark.
            writerSettings.Encoding = new System.Text.UTF8Encoding( false );
            // CloseOutput stays at its default of false, so Close below finishes the XML without
            // closing dataStream.
            XmlWriter writer = XmlWriter.Create(dataStream, writerSettings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ConstantItems");
                // Items are written in dictionary enumeration order.
                foreach( var constantItem in mConstantDict.Values )
                {
                    constantItem.WriteXmlProperties( writer );
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
            catch( Exception ex )
            {
                RcLogger.Error( typeof( ConstantItemCollection ), "An error occurred while serializing the constant item collection.", ex );
                return false;
            }

            return true;
        }
        #endregion

        #region Provided methods

        #region IEnumerable<Constant> interface

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<ConstantItem> GetEnumerator()
        {
            // Adding or removing items while an enumeration is running makes the enumerator throw
            // InvalidOperationException.
            return mConstantDict.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable interface

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Clones all constants.
        /// </summary>
        /// <returns>A <see cref="ConstantItemCollection"/> containing a copy of all constants</returns>
        public ConstantItemCollection CloneConstants()
        {
            var constantItemCollection = new ConstantItemCollection();
            foreach( ConstantItem item in mConstantDict.Values )
            {
                string name = item.Name;
                // Only name and value are carried over, into new ConstantItem instances, so edits
                // made through one collection don't show in the other.
                constantItemCollection.mConstantDict[ name ] = new ConstantItem( name, item.Value );
            }
            return constantItemCollection;
        }

        #endregion
    }
}
