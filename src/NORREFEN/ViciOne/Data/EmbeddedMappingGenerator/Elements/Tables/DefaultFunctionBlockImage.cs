/*
 * Builds a binary image from one optional cache object followed by connector objects and writes it
 * as DEFIMG.DAT with a CRC32 of the bytes. The output size is not measured at save time. Instead,
 * dataSize is kept as a running total that the CacheEntries setter and the collection change
 * handler adjust on every add, remove or replace. Save allocates that many bytes and copies the
 * cache object first, then each connector in collection order.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

using NORREFEN.Common.Security.Cryptography;
using NORREFEN.Common.Runtime.InteropServices;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables {
    public class DefaultFunctionBlockImage {
        const string DataIdentifier = "DEFIMG";

        object cacheEntry = default(object);
        ObservableCollection<object> connectorEntries = default(ObservableCollection<object>);

        /// <summary>
        /// Sum of the aligned sizes, for 4-byte packing, of the current cache object and every
        /// connector; Save uses it as the buffer length.
        /// </summary>
        int dataSize = 0;

        #region properties
        public object CacheEntries {
            get { return cacheEntry; }
            set {
                // The old object's share comes off before the new one is stored, so reassigning
                // never counts a value twice, and setting null leaves only the connectors' share.
                if(cacheEntry != null) {
                    dataSize = dataSize - MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(cacheEntry), System.Reflection.Emit.PackingSize.Size4);
                }

                cacheEntry = value;

                if(cacheEntry == null)
                    return;

                dataSize = dataSize + MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(cacheEntry), System.Reflection.Emit.PackingSize.Size4);
            }
        }

        public ObservableCollection<object> ConnectorEntries {
            get { return connectorEntries; }
        }
        #endregion

        #region ctor
        public DefaultFunctionBlockImage() {
            connectorEntries = new ObservableCollection<object>();
            // The handler is attached before any item can be added, so every connector change
            // reaches dataSize.
            connectorEntries.CollectionChanged += ConnectorEntries_CollectionChanged;
        }
        #endregion

        public bool Save(string outputFolderName, out string errorMessage, out UInt32 checksum) {
            string outFilename = System.IO.Path.Combine(outputFolderName, "DEFIMG.DAT");
            int index = 0;
            // Example: if the cache object's aligned size is 12 and two connectors measure 8 each,
            // dataSize is 28. The objects are then copied at offsets 0, 12 and 20, provided each
            // serialized length equals its aligned size.
            byte[] buffer = new byte[dataSize];
            byte[] data = default(byte[]);

            if(cacheEntry != null) {
                data = MarshalExtensions.ToBytes<object>(cacheEntry, false, System.Reflection.Emit.PackingSize.Size4);

                Buffer.BlockCopy(data, 0, buffer, index, data.Length);
                index += data.Length;
            }

            foreach(var item in connectorEntries) {
                data = MarshalExtensions.ToBytes<object>(item, false, System.Reflection.Emit.PackingSize.Size4);

                Buffer.BlockCopy(data, 0, buffer, index, data.Length);
                index += data.Length;
            }

            errorMessage = null;
            // The checksum covers the whole buffer and is set before the write, so it is available
            // even when Save returns false.
            checksum = (UInt32)CRC32.Calculate(buffer, 0, buffer.Length);

            try {
                System.IO.File.WriteAllBytes(outFilename, buffer);
            }
            catch(Exception ex) {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        void ConnectorEntries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Move reaches no case, which leaves the total as it was, since reordering changes no
            // sizes.
            switch(e.Action) {
            case NotifyCollectionChangedAction.Add: {

                    foreach(var item in e.NewItems) {
                        dataSize = dataSize + MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(item), System.Reflection.Emit.PackingSize.Size4);
                    }
                }

            break;

            case NotifyCollectionChangedAction.Remove: {

                    foreach(var item in e.OldItems) {
                        dataSize = dataSize - MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(item), System.Reflection.Emit.PackingSize.Size4);
                    }
                }

            break;

            case NotifyCollectionChangedAction.Replace: {

                    // Old items' sizes come off before the new items' sizes are added, so the
                    // total stays right when a replacement differs in size.
                    foreach(var item in e.OldItems) {
                        dataSize = dataSize - MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(item), System.Reflection.Emit.PackingSize.Size4);
                    }

                    foreach(var item in e.NewItems) {
                        dataSize = dataSize + MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(item), System.Reflection.Emit.PackingSize.Size4);
                    }
                }

            break;

            case NotifyCollectionChangedAction.Reset: {
                    // Clear gives no OldItems, so the total is reset to the cache entry's share
                    // alone, or zero when no cache entry is set.
                    dataSize = 0;
                    if(cacheEntry != null) {
                        dataSize = MarshalExtensions.CalculateSizeAccordingAlignment(Marshal.SizeOf(cacheEntry), System.Reflection.Emit.PackingSize.Size4);
                    }
                }

            break;
            }
        }
    }
}
