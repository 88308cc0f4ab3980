/*
 * Turns a selection of BoxElement objects into an XML snapshot in memory for the clipboard, and
 * turns that snapshot back into element lists on paste. The list constructor clones each selected
 * element, tags the clone with its device id, copy links and roles converter, serializes the
 * clones and stores a CRC32 of the stream. getBoxElementList deserializes and caches the result
 * statically, keyed by that CRC, so later pastes of the same data skip parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GardeVik;
using RaceCon.Common;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace RaceCon.Model
{
    [Serializable]
    public sealed class ClipboardData
    {
        /// <summary>
        /// Maps each selected element's runtime type to the runtime types of its ancestors.
        /// </summary>
        readonly Dictionary<Type, HashSet<Type>> mTypeList;
        readonly List<Type> mXmlTypeList;
        readonly MemoryStream mMemStream;
        readonly uint Crc;
        /// <summary>
        /// Set only by the list constructor; getBoxElementList consults the static cache only when
        /// it is true.
        /// </summary>
        readonly bool CrcInitialized = false;
        /// <summary>
        /// Shared by all instances, so a new ClipboardData with an equal CRC reuses the last
        /// deserialized list.
        /// </summary>
        static uint LastClipboardElementsCrc32;
        static List<BoxElement> LastClipboardElements;
        static int SuppressElementCloningCounter;
        /// <summary>
        /// Nested scopes stack: two open scopes leave the counter at 2, and cloning resumes only
        /// once both are disposed.
        /// </summary>
        public static IDisposable SuppressElementCloning()
        {
            SuppressElementCloningCounter++;
            return new DelegateDisposable(() =>
            {
                SuppressElementCloningCounter--;
            });
        }
        /// <summary>
        /// excelContent, when non-empty, is added after the cut as a second clipboard format.
        /// </summary>
        public static void processMenuHandlerCut(object sender, EventArgs args, string excelContent = "")
        {
            lock (SelectionController.SelectedElements)
            {
                BoxElementSet elementList = SelectionController.SelectedElements;
                if (elementList.Count == 0)
                {
                    // This return also skips the Excel step, so an empty selection leaves the
                    // clipboard untouched.
                    return;
                }

                //first do the copping, if dev lib clipboard is missing convert to blocks
                elementList.getFirstKey().menuHandlerCut(sender, args);
            }
            //set the clipboard back to excel convert content, if there is<some> available
            if (!String.IsNullOrEmpty(excelContent))
            {
                // Reads back the data the cut just placed; if none is found, the Excel text is not
                // added.
                var rcClip = SafeClipboard.GetData<ClipboardData>();
                if (rcClip != null)
                {
                    SafeClipboard.SetMultiData(new object[] { rcClip, excelContent }, null);
                }
            }
        }

        public ClipboardData()
        { }

        public ClipboardData(List<BoxElement> selectedElements)
        {
            var elementList = new List<BoxElement>();

            //optimization: we hash the different types of the serialized list for construction of the 'mXmlTypeList'.
            //thus we only have to add the type ones (instead of adding recursive for each)
            mTypeList = new Dictionary<Type, HashSet<Type>>();

            //we must use a HashSet as the same type can be added over and over again
            var xmlTypesSet = new HashSet<Type>();

            // Walks the selection from last to first, so selection [A, B, C] is serialized as [C,
            // B, A].
            for (int ii = selectedElements.Count() - 1; ii >= 0; --ii)
            {
                BoxElement served = selectedElements[ii];
                // The clone is what gets serialized; its CopyDeviceId falls back to 0 when the
                // element has no device.
                BoxElement clonedClipboardElement = (BoxElement)served.Clone();

                // store reference for Reference check during paste.
                clonedClipboardElement.CopyDeviceId = served.getDevice()?.Id.Id ?? 0;
                elementList.Add(clonedClipboardElement);

                //the hash of ptr types
                Type type = served.GetType();
                HashSet<Type> childList;
                mTypeList.TryGetValue(type, out childList);
                if (childList == null)
                {
                    childList = new HashSet<Type>();
                    mTypeList[type] = childList;
                }

                foreach (var ancestorType in served.GetAncestors().Select(be => be.GetType()))
                {
                    childList.Add(ancestorType);
                }

                // collect xml types recursively
                clonedClipboardElement.getTypes(xmlTypesSet);

                var copyLinkList = new List<Link>();
                served.GetCopyLinksRecursive(copyLinkList);
                clonedClipboardElement.CopyLinkList = copyLinkList.ToArray();

                clonedClipboardElement.CopyNumberRolesConverter = BoxElement.LicenseRolesController.NumberRolesConverter;
            }

            //filling up the list of XML types
            mXmlTypeList = new List<Type>(xmlTypesSet);
            mMemStream = new MemoryStream();
            try
            {
                var serializer = SafeXmlSerializerFactory.create(typeof(List<BoxElement>), mXmlTypeList.ToArray());
                serializer.Serialize(mMemStream, elementList);
            }
            catch (Exception e)
            {
                // A failed serialization is only logged; the CRC is still taken over whatever the
                // stream holds.
                RcLogger.Fatal(this, "Catched Exception", e);
            }

            Crc = Crc32.getChecksumFromStream(mMemStream);
            CrcInitialized = true;
        }

        public List<BoxElement> getBoxElementList()
        {
            if (CrcInitialized && LastClipboardElements != null && Crc == LastClipboardElementsCrc32)
            {
                // Use clone of cached because paste operations manipulate them.
                return SuppressElementCloningCounter <= 0 ? DeepClone.Make(LastClipboardElements) : LastClipboardElements;
            }

            var serializer = SafeXmlSerializerFactory.create(typeof(List<BoxElement>), mXmlTypeList.ToArray());
            // Cleared in finally, so the flag is reset even when deserialization throws.
            BoxElement.setDeserializingState(true);
            try
            {
                uint crc = CrcInitialized ? Crc : Crc32.getChecksumFromStream(mMemStream);
                // Serialize leaves the position at the end of the written data, so the stream is
                // rewound first.
                mMemStream.Seek(0, SeekOrigin.Begin);

                List<BoxElement> des = serializer.Deserialize(mMemStream) as List<BoxElement>;
                // Outside a suppression scope the cache keeps its own deep clone, so edits to the
                // returned list do not reach it; inside a scope both share one list.
                LastClipboardElements = SuppressElementCloningCounter > 0 ? des : DeepClone.Make(des);
                LastClipboardElementsCrc32 = crc;
                return des;
            }
            catch (SerializationException e)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, e.Message);
            }
            catch (InvalidOperationException e)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, e.Message);
            }
            finally
            {
                BoxElement.setDeserializingState(false);
            }

            // Reached only after a logged SerializationException or InvalidOperationException;
            // other exceptions propagate.
            return null;
        }
    }
}
