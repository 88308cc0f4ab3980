/*
 * Holds a device's memory image as ref, work and calib page segments in a sorted dictionary
 * ordered by key, where a work page is keyed by its address with the lowest bit set so it can
 * share one Address with the ref page it was built from. synchronizeFromMemSegs builds that layout
 * from A2L segments and must run before anything that pairs ref and work pages. initFromDownload,
 * the initializeFromData overloads and initPages then fill or reset segment bytes. getData and
 * setData serve reads and writes by address, while copyPage2Page, the checksum methods and the
 * save and CreateBaseMemory methods compare, copy and export the pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.A2L;
using RaceCon.FileWriter;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class DeviceMemory : ICloneable
    {
        /// <summary>
        /// Keyed by Address for ref and calib pages and by Address | mWorkpageKeyPart for work
        /// pages; enumerating Values therefore runs in ascending key order, which every method
        /// returning arrays passes on to its callers.
        /// </summary>
        internal readonly SortedDictionary<uint, DeviceMemorySegment> deviceMemory = new SortedDictionary<uint, DeviceMemorySegment>();

        #region ICloneable Members

        /// <summary>
        /// Rebuilds the dictionary from each segment's Clone() result through addSegment, which
        /// recomputes each key from the clone's PageKind and Address.
        /// </summary>
        public object Clone()
        {
            DeviceMemory result = new DeviceMemory();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                result.addSegment((DeviceMemorySegment)segment.Clone());
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Bit ORed into a work page's address to form its key; ref/work pairing looks up the twin
        /// at refSegment.Address | mWorkpageKeyPart.
        /// </summary>
        private const uint mWorkpageKeyPart = 0x01;

        /// <summary>
        /// One line per segment in key order, each using the segment's own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<uint, DeviceMemorySegment> pair in deviceMemory)
            {
                builder.Append(pair.Value);
                builder.Append('\n');
            }
            return builder.ToString();
        }

        /// <summary>
        /// Number of stored entries; a ref page and its work twin count as two.
        /// </summary>
        public int Count => deviceMemory.Count;

        internal void addSegment(DeviceMemorySegment segment)
        {
            // Example: a WorkPage at 0x80010000 is stored under 0x80010001; ref and calib pages
            // keep 0x80010000 as their key. A later segment with the same key replaces the earlier
            // one instead of throwing.
            uint key = segment.PageKind == DevicePage.WorkPage ? segment.Address | mWorkpageKeyPart : segment.Address;
            deviceMemory[key] = segment;
        }

        /// <summary>
        /// adds new DeviceMemorySegment for every A2LMemorySegment, sorts them by PrgType (DATA, CODE) and MemoryType (RAM, ROM),
        /// and secures that every ROM has an associated WorkingRAM.
        /// </summary>
        /// <param name="memSegs"></param>
        /// <param name="pid"></param>
        /// <param name="isPPM1"></param>
        public void synchronizeFromMemSegs(IDictionary<uint, A2LMemorySegment> memSegs, byte pid, bool isPPM1)
        {
            // Rebuilds the layout in three passes: A2L segments become calib pages or DATA
            // candidates, DATA segments in EPROM, FLASH or ROM become ref pages (other memory
            // types are dropped), and each ref page then gets a work twin. Calib and ref entries
            // both use the plain address as key, so a ref page at the same address as a calib page
            // replaces it.
            List<A2LMemorySegment> romSegments = new List<A2LMemorySegment>();
            // Clearing drops all previous segments and their data, so contents must be loaded
            // again afterwards.
            deviceMemory.Clear();
            foreach (A2LMemorySegment memSeg in memSegs.Values)
            {
                // With a nonzero pid the A2L segment's own Address is rewritten in place: the bits
                // kept by BoxElement.mAdrPIDMask are combined with pid shifted into the top byte
                // (& binds tighter than |). The objects in memSegs keep the new address
                // afterwards, while its dictionary keys stay unchanged.
                if (pid > 0)
                {
                    memSeg.Address = (uint)(pid << 24) | BoxElement.mAdrPIDMask & memSeg.Address;
                }
                switch (memSeg.PrgType)
                {
                    case A2LPrgType.DATA:
                        romSegments.Add(memSeg);
                        break;
                    case A2LPrgType.CODE:
                    case A2LPrgType.RESERVED:
                        // RESERVED ranges always become calib pages; CODE ranges only when isPPM1
                        // is set, otherwise they are left out of the layout.
                        if (memSeg.PrgType == A2LPrgType.RESERVED || isPPM1)
                        {
                            DeviceMemorySegment deviceMemSeg = new DeviceMemorySegment(memSeg, DevicePage.CalibPage);
                            deviceMemory[deviceMemSeg.Address] = deviceMemSeg;
                        }
                        break;
                }
            }
            foreach (A2LMemorySegment memSeg in romSegments)
            {
                DeviceMemorySegment refPage;
                switch (memSeg.MemoryType)
                {
                    case A2LMemoryType.EPROM:
                    case A2LMemoryType.FLASH:
                    case A2LMemoryType.ROM:
                        refPage = new DeviceMemorySegment(memSeg, DevicePage.RefPage);
                        deviceMemory[refPage.Address] = refPage;
                        break;
                }
            }
            // Snapshot first, because addSegment inserts into deviceMemory, and a SortedDictionary
            // may not be modified while its Values are being enumerated.
            List<DeviceMemorySegment> tmpRefSegments = deviceMemory.Values.Where(x => x.PageKind == DevicePage.RefPage).ToList();
            foreach (DeviceMemorySegment deviceMemSeg in tmpRefSegments)
            {
                // The twin is built from the ref segment and stored at Address | 1, the key every
                // later ref/work lookup in this class expects.
                addSegment(new DeviceMemorySegment(deviceMemSeg, DevicePage.WorkPage));
            }
       }

        /// <summary>
        /// Copies downloaded segments into the overlapping parts of the layout and always returns
        /// true. Download segments are processed last to first; a layout segment accepts data while
        /// it is still invalid or when its page kind equals the download segment's, so once it
        /// turns valid from one kind, downloads of other kinds no longer reach it.
        /// </summary>
        public bool initFromDownload(BaseMemory memory)
        {
            for (int i = memory.Segments.Length - 1; i >= 0; i--)
            {
                DeviceMemorySegment segment = memory.Segments[i];
                uint segStart = segment.Address;
                // End addresses are inclusive: a 0x100-byte segment at 0x1000 ends at 0x10FF.
                uint segEnd = (uint)(segment.Address + segment.Data.Length - 1);
                foreach (DeviceMemorySegment devseg in deviceMemory.Values)
                {
                    if (!devseg.IsDataValid || devseg.PageKind == segment.PageKind)
                    {
                        uint devStart = devseg.Address;
                        uint devEnd = (uint)(devseg.Address + devseg.Data.Length - 1);
                        // The ranges overlap when each one starts no later than the other ends;
                        // example: download 0x1000..0x10FF and layout segment 0x1080..0x17FF
                        // overlap.
                        if ((segEnd >= devStart) && (segStart <= devEnd))
                        {
                            RcLogger.Info(this, String.Format("Copy {0}->{1}", segment, devseg));
                            // Marked valid as soon as any byte overlaps, even when only part of
                            // the segment receives data.
                            devseg.IsDataValid = true;
                            // Case 1: the download lies wholly inside the layout segment, so
                            // copySize equals the download length and the bytes land at offset
                            // segStart - devStart.
                            if ((segStart >= devStart) && (segEnd <= devEnd))
                            {
                                int destOffset = (int)(segStart - devStart);
                                int copySize = Math.Min(devseg.Data.Length, segment.Data.Length);
                                Buffer.BlockCopy(segment.Data, 0, devseg.Data, destOffset, copySize);
                            }
                            else
                            {
                                // Case 2: the layout segment lies wholly inside the download, so
                                // copySize equals the segment length, read from the download at
                                // devStart - segStart.
                                if ((devStart >= segStart) && (devEnd <= segEnd))
                                {
                                    int sourceOffset = (int)(devStart - segStart); // offset from download
                                    int copySize = Math.Min(devseg.Data.Length, segment.Data.Length);
                                    Buffer.BlockCopy(segment.Data, sourceOffset, devseg.Data, 0, copySize);
                                }
                                else
                                {
                                    // Case 3: the download starts before the segment and ends
                                    // inside it; only its tail is copied to the segment start.
                                    // Example: download 0x0F00..0x10FF (0x200 bytes), segment from
                                    // 0x1000: availSize = 0x100, sourceOffset = 0x100.
                                    if (segStart < devStart)
                                    {
                                        int availSize = (int)(segEnd - devStart) + 1;
                                        int sourceOffset = segment.Data.Length - availSize; // skip unused
                                        Buffer.BlockCopy(segment.Data, sourceOffset, devseg.Data, 0, availSize);
                                    }
                                    else
                                    {
                                        // Case 4: the download starts inside the segment and runs
                                        // past its end; its head fills the segment tail. Example:
                                        // segment 0x1000..0x1FFF, download 0x1F00..0x20FF:
                                        // availSize = 0x100, written at segment offset 0xF00.
                                        if (segEnd > devEnd)
                                        {
                                            int availSize = (int)(devEnd - segStart) + 1;
                                            Buffer.BlockCopy(segment.Data, 0, devseg.Data, devseg.Data.Length - availSize, availSize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a serialized BaseMemory from the file and applies it through the BaseMemory
        /// overload; that overload's bool result is dropped here.
        /// </summary>
        public void initializeFromData(string dataFilename)
        {
            BaseMemory baseMemory = BaseMemory.deserialize(dataFilename);
            initializeFromData(baseMemory);
        }


        /// <summary>
        /// Loads segment contents from a data file for every page kind flagged in pagesToInitialize
        /// and returns whether any segment received data.
        /// </summary>
        public bool initializeFromData(IDevice device, IDataFile dataFile, DevicePage pagesToInitialize, byte pid)
        {
            bool anyPageInitialized = false;
            byte[] data = null;
            uint address;
            foreach (DeviceMemorySegment targetSegment in deviceMemory.Values)
            {
                if ((pagesToInitialize & targetSegment.PageKind) != 0)
                {
                    address = targetSegment.Address;

                    // The first lookup uses the segment's address exactly as stored in the layout.
                    bool isValid = dataFile.getDataBytes(address, (uint)targetSegment.Data.Length, out data);
                    if (!isValid)
                    {
                        // Fallbacks run only with a nonzero pid: for pid 0x31..0x3F the address is
                        // retried with only the bits kept by mAdrPIDMask (work pages excluded),
                        // for pid 0x28..0x2F the device supplies the address, and any other pid
                        // gets no retry.
                        if (pid > 0)
                        {
                            address = targetSegment.Address;
                            if (pid >= 0x31 && pid <= 0x3F &&
                                targetSegment.PageKind != DevicePage.WorkPage)
                            {
                                address = targetSegment.Address & BoxElement.mAdrPIDMask;  // convert to general ELF PPID (0x31-0x3F)
                                isValid = dataFile.getDataBytes(address, (uint)targetSegment.Data.Length, out data);
                            }
                            else if (pid >= 0x28 && pid <= 0x2F)
                            {
                                address = device.GetMemoryAddressWithPID(targetSegment);
                                isValid = dataFile.getDataBytes(address, (uint)targetSegment.Data.Length, out data);
                            }
                        }
                    }
                    if (isValid)
                    {
                        // Passes the address that actually matched together with the data, so
                        // setInitData sees the variant that was found.
                        targetSegment.setInitData(address, data);
                        anyPageInitialized = true;
                    }
                }
            }
            // When no flagged page loaded, each ref page (last to first) takes the data of the
            // last data-file segment whose Size equals its length, ignoring addresses entirely;
            // this fallback runs whatever pagesToInitialize holds. Example: a 0x8000-byte ref page
            // takes the first 0x8000-byte segment met when scanning the file's list from its end.
            if (!anyPageInitialized)
            { // WPRP missing, try RPRP -> WPRP ( because pids supports only single page )
                DeviceMemorySegment[] refSegments = getPages(DevicePage.RefPage);
                bool anyPageInit = false;
                for (int i = refSegments.Length - 1; i >= 0; i--)
                {
                    DeviceMemorySegment segment = refSegments[i];
                    for (int j = dataFile.MemorySegmentList.Count - 1; j >= 0; j--)
                    {
                        MemorySegment memSeg = dataFile.MemorySegmentList[j];
                        if (memSeg.Size == (uint)segment.Data.Length)
                        {
                            memSeg.getDataBytes(0, (uint)segment.Data.Length, ref data);
                            segment.setInitData(segment.Address, data);
                            anyPageInit = true;
                            break;
                        }
                    }
                }
                anyPageInitialized = anyPageInit;
            }
            // For an up/download request each ref/work pair is reconciled: the valid side is
            // copied over the invalid one, and if both or neither are valid nothing changes. A ref
            // page without a twin at Address | 1 makes the indexer throw KeyNotFoundException, and
            // the copy uses the source's full length, so the target must be at least that long.
            if (anyPageInitialized && pagesToInitialize == DevicePage.UpDownLoad)
            { // limit data range from rpage
                DeviceMemorySegment[] refPages = getPages(DevicePage.RefPage);
                for (int i = refPages.Length - 1; i >= 0; i--)
                {
                    DeviceMemorySegment refSegment = refPages[i];
                    DeviceMemorySegment wrkSegment = deviceMemory[refSegment.Address | mWorkpageKeyPart];
                    if (refSegment.IsDataValid && !wrkSegment.IsDataValid)
                    {
                        Buffer.BlockCopy(refSegment.Data, 0, wrkSegment.Data, 0, refSegment.Data.Length);
                        wrkSegment.IsDataValid = refSegment.IsDataValid;
                    }
                    if (!refSegment.IsDataValid && wrkSegment.IsDataValid)
                    {
                        Buffer.BlockCopy(wrkSegment.Data, 0, refSegment.Data, 0, wrkSegment.Data.Length);
                        refSegment.IsDataValid = wrkSegment.IsDataValid;
                    }
                }
            }
            return anyPageInitialized;
        }

        /// <summary>
        /// Applies a stored image by putting its segment objects in place of layout entries with
        /// the same key; stored segments with no matching key are ignored, and the replaced layout
        /// segments are discarded rather than copied into.
        /// </summary>
        public bool initializeFromData(BaseMemory baseMemory)
        {
            bool anyPageInitialized = false;
            for (int i = baseMemory.Segments.Length - 1; i >= 0; i--)
            {
                DeviceMemorySegment dataSegment = baseMemory.Segments[i];
                uint key = dataSegment.PageKind == DevicePage.WorkPage ? dataSegment.Address | mWorkpageKeyPart : dataSegment.Address;

                if (deviceMemory.TryGetValue(key, out DeviceMemorySegment targetSegment))
                {
                    deviceMemory[key] = dataSegment; // reinsert to keep tree structure cause memory changed
                    anyPageInitialized = true;
                }
            }
            // Same ref/work reconciliation as the data-file overload, but run whenever any segment
            // was replaced, so an image that stores only ref pages also fills the work pages.
            if (anyPageInitialized)
            { // limit data range from rpage
                DeviceMemorySegment[] refPages = getPages(DevicePage.RefPage);
                for (int i = refPages.Length - 1; i >= 0; i--)
                {
                    DeviceMemorySegment refSegment = refPages[i];
                    DeviceMemorySegment wrkSegment = deviceMemory[refSegment.Address | mWorkpageKeyPart];
                    if (refSegment.IsDataValid && !wrkSegment.IsDataValid)
                    {
                        Buffer.BlockCopy(refSegment.Data, 0, wrkSegment.Data, 0, refSegment.Data.Length);
                        wrkSegment.IsDataValid = refSegment.IsDataValid;
                    }
                    if (!refSegment.IsDataValid && wrkSegment.IsDataValid)
                    {
                        Buffer.BlockCopy(wrkSegment.Data, 0, refSegment.Data, 0, wrkSegment.Data.Length);
                        refSegment.IsDataValid = wrkSegment.IsDataValid;
                    }
                }
            }
            return baseMemory.Segments.Length > 0; // true even if some pages were ignored
        }


        /// <summary>
        /// Resets every segment whose PageKind shares a flag with pages: it is marked invalid and
        /// each byte is set to 0xFF.
        /// </summary>
        public void initPages(DevicePage pages)
        {
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if ((segment.PageKind & pages) != 0)
                {
                    segment.IsDataValid = false;
                    for (int i = segment.Data.Length - 1; i >= 0; i--)
                    {
                        segment.Data[i] = 0xFF;
                    }
                }
            }
        }

        /// <summary>
        /// Writes all valid ref pages through DataFileS19 when the lower-cased extension starts
        /// with .s19, otherwise through DataFileHex, passing epk to saveDataFile, and returns the
        /// filled data-file object.
        /// </summary>
        public IDataFile saveRefPage2File(string filename, string epk)
        {
            IDataFile result = Path.GetExtension(filename.ToLower()).StartsWith(".s19") ? new DataFileS19() : new DataFileHex();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.IsDataValid)
                {
                    switch (segment.PageKind)
                    {
                        case DevicePage.RefPage:
                            MemorySegment memSeg = new MemorySegment(segment.Address, segment.Data);
                            result.MemorySegmentList.Add(memSeg);
                            break;
                    }
                }
            }
            // With no valid ref page this throws before any directory or file is created.
            if (result.MemorySegmentList.Count == 0)
            {
                throw new ApplicationException();
            }
            // A missing target directory is created first; an empty directory part means the file
            // goes to the working directory unchanged.
            string dir = IOOperation.GetDirectoryName(filename);
            if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            result.saveDataFile(filename, epk);
            return result;
        }


        /// <summary>
        /// for debug purposes only
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool saveAll(string filename)
        {
            // Collects valid ref, work and calib segments in key order; invalid segments and other
            // kinds are left out.
            List<DeviceMemorySegment> list = new List<DeviceMemorySegment>();
            foreach (DeviceMemorySegment pair in deviceMemory.Values)
            {
                if (pair.IsDataValid)
                {
                    switch (pair.PageKind)
                    {
                        case DevicePage.RefPage:
                        case DevicePage.WorkPage:
                        case DevicePage.CalibPage:
                            list.Add(pair);
                            break;
                    }
                }
            }
            BaseMemory baseMemory = new BaseMemory(list.ToArray());
            // Serialization errors are logged and shown to the user and reported as false instead
            // of propagating.
            try
            {
                baseMemory.serialize(filename);
                return true;
            }
            catch (Exception e)
            {
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strErrorOccurredWhileSavingDeviceMemory);
                RcLogger.Error(this, App.Properties.Resources.strErrorOccurredWhileSavingDeviceMemory, e);
                return false;
            }
        }

        /// <summary>
        /// getSegment may return a calib page, so an address found only in a calib page gives false
        /// unless page itself is CalibPage.
        /// </summary>
        public bool isContainedInPageType(DevicePage page, uint address)
        {
            DeviceMemorySegment deviceMemSeg = getSegment(page, address);
            return (deviceMemSeg != null) && (deviceMemSeg.PageKind == page);
        }

        /// <summary>
        /// Returns the first segment of that kind in ascending key order; throws
        /// ApplicationException when none exists.
        /// </summary>
        public DeviceMemorySegment getSegment(DevicePage pageKind)
        {
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.PageKind == pageKind)
                {
                    return segment;
                }
            }
            throw new ApplicationException("segment not found");
        }

        /// <summary>
        /// Returns the first segment in key order that contains address and is either of pageKind
        /// or a calib page, or null; a calib page earlier in that order wins over a later segment
        /// of pageKind.
        /// </summary>
        private DeviceMemorySegment getSegment(DevicePage pageKind, uint address)
        {
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.PageKind == pageKind || segment.PageKind == DevicePage.CalibPage)
                {
                    if (segment.contains(address))
                    {
                        return segment;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Never fails on a missing segment or on an ArgumentException from segment.getData: both
        /// return a zero-filled array of size bytes, the first logged internally, the second
        /// reported to the user for device. Reads can also be served from a calib page that
        /// contains address.
        /// </summary>
        public byte[] getData(BoxElement device, DevicePage pageKind, uint address, int size)
        {
            DeviceMemorySegment segment = getSegment(pageKind, address);
            if (segment == null)
            {
                RcLogger.Error(this, string.Format("Segment not found for {0} - Address: 0x{1:X8} (Size: 0x{2:X4})", pageKind, address, size));
                return new byte[size];
            }
            try
            {
                return segment.getData(address, size);
            }
            catch (ArgumentException)
            {
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strFailedMemoryAccessMsg, device, false);
                return new byte[size];
            }
        }

        /// <summary>
        /// Returns false when no segment contains address and also when the write landed in a calib
        /// page, so true means a ref or work page was changed.
        /// </summary>
        public bool setData(DevicePage pageKind, uint address, byte[] data)
        {
            DeviceMemorySegment segment = getSegment(pageKind, address);
            if (segment == null)
            {
                RcLogger.Error(this, string.Format("Segment not found for {0} - Address: 0x{1:X8} (Size: 0x{2:X4})", pageKind, address, data.Length));
                return false;
            }
            segment.setData(address, data);
            return segment.PageKind != DevicePage.CalibPage; // true for refpage and workpage
        }


        /// <summary>
        /// Returns matches in ascending key order as a fresh array, so callers may change
        /// deviceMemory while walking the result.
        /// </summary>
        public DeviceMemorySegment[] getPages(DevicePage pageKind)
        {
            List<DeviceMemorySegment> result = new List<DeviceMemorySegment>();
            foreach (DeviceMemorySegment pair in deviceMemory.Values)
            {
                if (pair.PageKind == pageKind)
                {
                    result.Add(pair);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Copies every valid source page onto its twin in the other set; only WorkPage to RefPage
        /// and RefPage to WorkPage are accepted, and any other pair throws ArgumentException.
        /// Returns true if at least one pair was copied.
        /// </summary>
        public bool copyPage2Page(DevicePage src, DevicePage dst)
        {
            if ((src != DevicePage.WorkPage || dst != DevicePage.RefPage) &&
                (dst != DevicePage.WorkPage || src != DevicePage.RefPage))
            {
                throw new ArgumentException(string.Format("src={0} and dst={1} not supported", src, dst));
            }
            bool result = false;
            DeviceMemorySegment[] segments = getPages(DevicePage.RefPage);
            for (int i = segments.Length - 1; i >= 0; i--)
            {
                DeviceMemorySegment rPage = segments[i];
                // The work twin sits at Address | 1; a ref page without one makes this indexer
                // throw KeyNotFoundException and stops the whole copy.
                DeviceMemorySegment wPage = deviceMemory[rPage.Address | mWorkpageKeyPart];
                DeviceMemorySegment srcSegment = (src == DevicePage.RefPage) ? rPage : wPage;
                DeviceMemorySegment dstSegment = (src == DevicePage.RefPage) ? wPage : rPage;
                // Twins carry the same Address and differ only in their key, so a mismatch aborts
                // the whole copy with ApplicationException instead of skipping that pair.
                if (srcSegment.Address != dstSegment.Address)
                {
                    throw new ApplicationException();
                }
                if (!srcSegment.IsDataValid)
                {
                    RcLogger.Warn(this, string.Format("Copy pages, skipping segment {0}...", srcSegment));
                    continue;
                }
                // Identical objects or pairs of different length are skipped with an error log
                // instead of being copied.
                if (srcSegment == dstSegment || srcSegment.Data.Length != dstSegment.Data.Length)
                {
                    RcLogger.Error(this, $"Source {srcSegment} != Destination {dstSegment}, skipping segment...");
                    continue;
                }
                Buffer.BlockCopy(srcSegment.Data, 0, dstSegment.Data, 0, srcSegment.Data.Length);
                dstSegment.IsDataValid = srcSegment.IsDataValid;
                result = true;
            }
            if (!result)
            {
                RcLogger.WarnFormat(this, "Nothing copied");
            }
            return result;
        }

        /// <summary>
        /// Produces one entry per segment of page in key order. Invalid segments give
        /// uint.MaxValue; valid ones are narrowed to definedPage by BaseMemory.ReduceToDefinedPage
        /// and checksummed over the resulting offset and length. The default sPage() value is
        /// passed to that reduction unchanged.
        /// </summary>
        public uint[] getChecksums(DevicePage page, CalcChecksumType checksumType, sPage definedPage = new sPage())
        {
            List<uint> result = new List<uint>();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.PageKind == page)
                {
                    if (!segment.IsDataValid)
                    {
                        result.Add(uint.MaxValue);
                    }
                    else
                    {
                        uint actBlockAddress = segment.Address;
                        uint actBlockSize = (uint)segment.Data.Length;
                        BaseMemory.ReduceToDefinedPage(definedPage, ref actBlockAddress, ref actBlockSize);
                        result.Add(segment.getChecksum(checksumType, (int)(actBlockAddress - segment.Address), (int)actBlockSize));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Converts the A2L checksum enum with DeviceMemorySegment.ToCalcChecksumType, then
        /// delegates to the overload above.
        /// </summary>
        public uint[] getChecksums(DevicePage page, RaceCon.A2L.CalcChecksumType checksumType, sPage definedPage = new sPage())
        {
            return getChecksums(page, DeviceMemorySegment.ToCalcChecksumType(checksumType), definedPage);
        }

        /// <summary>
        /// Packs each segment of page into one ulong with Address in the upper 32 bits and
        /// Data.Length in the lower 32. Example: address 0x80040000 with 0x2000 bytes gives
        /// 0x8004000000002000.
        /// </summary>
        public ulong[] getSegments(DevicePage page)
        {
            List<ulong> result = new List<ulong>();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.PageKind == page)
                {
                    ulong hi = (ulong)segment.Address << 32;
                    result.Add(hi | (uint)segment.Data.Length);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// True as soon as any ref or work page is valid; calib pages never count.
        /// </summary>
        public bool isDataValid()
        {
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                switch (segment.PageKind)
                {
                    case DevicePage.WorkPage:
                    case DevicePage.RefPage:
                        if (segment.IsDataValid)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks getSegment for a ref page, but a calib page containing address can be returned too
        /// and then decides the result; no segment gives false.
        /// </summary>
        public bool isDataValid(uint address)
        {
            DeviceMemorySegment segment = getSegment(DevicePage.RefPage, address);
            if (segment == null)
            {
                return false;
            }
            return segment.IsDataValid;
        }

        /// <summary>
        /// Compares the CRC32 arrays of work and ref pages; invalid pages yield uint.MaxValue, so a
        /// pair invalid on both sides counts as equal. Any nonzero memCmp result is reported as
        /// differing.
        /// </summary>
        public bool isWPRPDiffering()
        {
            uint[] valuesWorkPage = getChecksums(DevicePage.WorkPage, CalcChecksumType.Crc32);
            uint[] valuesRefPage = getChecksums(DevicePage.RefPage, CalcChecksumType.Crc32);
            return Conversion.memCmp(valuesWorkPage, valuesRefPage) != 0;
        }

        /// <summary>
        /// For each layout segment of pageKind, wraps every data-file segment that findMemSegs
        /// returns for its address and length in a new DeviceMemorySegment of pageKind, added in
        /// reverse of findMemSegs order.
        /// </summary>
        public BaseMemory CreateBaseMemory(IDataFile dataFile, DevicePage pageKind)
        {
            List<DeviceMemorySegment> list = new List<DeviceMemorySegment>();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if (segment.PageKind == pageKind)
                {
                    List<MemorySegment> memSegs = dataFile.findMemSegs(segment.Address, segment.Data.Length);

                    for (int i = memSegs.Count - 1; i >= 0; i--)
                    {
                        list.Add(new DeviceMemorySegment(pageKind, memSegs[i]));
                    }
                }
            }
            return new BaseMemory(list.ToArray());
        }

        /// <summary>
        /// Creates empty segments with the address and length of each layout segment sharing a flag
        /// with pageKind; each new segment gets pageKind itself as its kind, even when that is a
        /// combined flag value.
        /// </summary>
        public BaseMemory CreateBaseMemory(DevicePage pageKind)
        {
            List<DeviceMemorySegment> list = new List<DeviceMemorySegment>();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                if ((segment.PageKind & pageKind) != 0)
                {
                    list.Add(new DeviceMemorySegment(pageKind, segment.Address, segment.Data.Length));
                }
            }
            return new BaseMemory(list.ToArray());
        }

        /// <summary>
        /// Copies the selected ref, work and calib segments through the copy constructor; any other
        /// page kind is skipped by the default branch.
        /// </summary>
        public BaseMemory CreateBaseMemory(bool addRefPage, bool addWorkPage, bool addCalibPage)
        {
            List<DeviceMemorySegment> list = new List<DeviceMemorySegment>();
            foreach (DeviceMemorySegment segment in deviceMemory.Values)
            {
                switch (segment.PageKind)
                {
                    case DevicePage.RefPage:
                        if (!addRefPage)
                            continue;
                        break;
                    case DevicePage.WorkPage:
                        if (!addWorkPage)
                            continue;
                        break;
                    case DevicePage.CalibPage:
                        if (!addCalibPage)
                            continue;
                        break;
                    default:
                        continue;
                }
                list.Add(new DeviceMemorySegment(segment));
            }
            return new BaseMemory(list.ToArray());
        }

        /// <summary>
        /// Moves every segment into the pid's address space: the top byte becomes pid, and the bits
        /// kept by BoxElement.mAdrPIDMask stay. The dictionary is emptied first because keys derive
        /// from Address, so changing addresses in place would leave entries under stale keys;
        /// addSegment then re-keys each segment, with work pages again at Address | 1.
        /// </summary>
        public void ConvertSegmentsAddresses(byte pid)
        {
            DeviceMemorySegment[] segments = new DeviceMemorySegment[deviceMemory.Count];
            deviceMemory.Values.CopyTo(segments, 0);
            deviceMemory.Clear();
            for (int i = segments.Length - 1; i >= 0; i--)
            {
                DeviceMemorySegment segment = segments[i];
                segment.Address = (segment.Address & BoxElement.mAdrPIDMask) | ((uint)pid << 24);
            }
            for (int i = segments.Length - 1; i >= 0; i--)
            {
                this.addSegment(segments[i]);
            }
        }
    }
}
