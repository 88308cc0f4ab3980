/*
 * Reads an Intel HEX file as a stream of fixed-size pages for reprogramming. setPageConfig sets
 * the page size and allocates a carry-over buffer. setBaseAddress reopens the file, scans to the
 * data record holding a start address, and loads the rest of that record into the buffer.
 * readOnePage continues on the same stream and returns one page per call. Data records give a
 * 16-bit offset and type 04 records give the upper 16 bits, combined in mem_ptr. Bytes read past a
 * page end stay in buffer for the next call, while addressOutL tracks the next page's start
 * address.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

public class hexreader
{
    private uint addressMin;
    private uint addressMax;
    private bool isValid;
    /// <summary>
    /// buffer holds bytes that belong to the next page; bufferPtr counts how many are valid.
    /// </summary>
    private byte[] buffer;
    private UInt16 bufferPtr;
    private uint mem_ptr;
    /// <summary>
    /// addressOutL is the address reported for the next page; each readOnePage advances it by the
    /// bytes that page used.
    /// </summary>
    private uint addressOutL;
    private bool firstReadCall;
    /// <summary>
    /// setBaseAddress opens this reader and readOnePage keeps reading it, so readOnePage needs a
    /// successful setBaseAddress first.
    /// </summary>
    private StreamReader hexStream;
    private string hexPath;
    public UInt16 pageSize;

    public hexreader(string path2File)
    {
        hexPath = path2File;
        addressMin = 0xFFFFFFFF;
        addressMax = 0;
        addressOutL = 0;
        isValid = true;
    }
    /// <summary>
    /// Must run before setBaseAddress and readOnePage, which both write into buffer.
    /// </summary>
    public void setPageConfig(UInt16 _pageSize)
    {
        pageSize = _pageSize;
        buffer = new byte[_pageSize];
    }

    public bool setBaseAddress(uint address)
    {
        // Each call starts a new reader at the top of the file, so every block is searched from
        // the beginning.
        hexStream = new StreamReader(hexPath);

        // Hex Record Format
        // ":" Byte count Offset  Record type  Data             Checksum
        // ":" 2          4       2            max. 255        2
        // Ex: ":" 10     0100    00           210146601D71F7  23
        string patternDBG = "^:([0-9A-Fa-f]{2})([0-9A-Fa-f]{4})([0-9A-Fa-f]{2})([0-9A-Fa-f]{0,500})([0-9A-Fa-f]{2})s*\n*";

        // Groups 1 to 4 give byte count, offset, record type and data. The greedy data group takes
        // every hex digit except the last two.
        Regex re = new Regex(patternDBG);
        Match m;
        byte sm = 0;
        bool blockFound = false;

        String line = hexStream.ReadLine();
        string datalen, offsetStr, recTypeStr;
        string datFrmStr = null;
        uint datalenI = 0;
        Int32 curPosHexFrame;
        ushort datanbp_ushrt;
        uint datanbp_uint;
        Int32 datanbp_i32;
        if (line != null)
        {
            do
            {
                m = re.Match(line);
                if (m.Success)
                {
                    datalen = m.Groups[1].ToString();
                    offsetStr = m.Groups[2].ToString();
                    recTypeStr = m.Groups[3].ToString();
                    datFrmStr = m.Groups[4].ToString();
                    switch (sm)
                    {
                        case 0:
                            {
                                // Records before the first type 04 record are ignored. That
                                // record's four data digits become the upper half, so '0001' gives
                                // 0x00010000.
                                if (0 == recTypeStr.CompareTo("04"))
                                {
                                    mem_ptr = (Convert.ToUInt32(datFrmStr, 16)) << 16;
                                    sm = 1;
                                }
                            } break;
                        case 1:
                            {
                                if (0 == recTypeStr.CompareTo("00"))
                                {
                                    // Keeps the upper half and adds the 16-bit offset. With
                                    // mem_ptr 0x00010000 and offset '8000', the record starts at
                                    // 0x00018000.
                                    mem_ptr &= 0xFFFF0000;
                                    mem_ptr = Convert.ToUInt32(offsetStr, 16) + mem_ptr;
                                    datalenI = Convert.ToUInt32(datalen, 16);
                                    // The search stops at the first data record that ends past
                                    // address. A record wholly below address is skipped, and a
                                    // record wholly above it is also taken, which then fails the
                                    // search below.
                                    if ((mem_ptr + datalenI) > address)
                                    {
                                        blockFound = true;
                                    }
                                }
                                else if (0 == recTypeStr.CompareTo("04"))
                                {
                                    mem_ptr = (Convert.ToUInt32(datFrmStr, 16)) << 16;
                                    // An upper half beyond address means no record read so far
                                    // covered it, so the search fails.
                                    if (mem_ptr > address)
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // Any record type other than 00 or 04 after the first 04 marks
                                    // the file invalid and fails the search.
                                    isValid = false;
                                    return false;
                                }
                            } break;
                    };
                }
                if (!blockFound)
                {
                    line = hexStream.ReadLine();
                }
            } while (!blockFound && line != null);

            if (blockFound)
            {
                // A record that starts above address means address falls in a gap, so the search
                // fails.
                if (address < mem_ptr)
                {
                    return false;
                }
                // Copies the record's bytes from address to its end. For a 0x10-byte record at
                // 0x8000 and address 0x8004, 4 bytes (8 hex digits) are skipped and 12 bytes go to
                // buffer.
                datanbp_i32 = (Int32)(address - mem_ptr);
                datanbp_ushrt = (ushort)(datalenI - (uint)datanbp_i32);
                bufferPtr = datanbp_ushrt;
                // fill the buffer
                Int32 j = 0;
                if (datanbp_ushrt > 0)
                {
                    curPosHexFrame = datanbp_i32 * 2;
                    do
                    {
                        var strTmpSubData = datFrmStr.Substring(curPosHexFrame, 2);
                        buffer[j] = Convert.ToByte(strTmpSubData, 16);

                        curPosHexFrame += 2;
                        j++;
                    } while (j < bufferPtr);
                }

                // mem ptr off-set, to be later used by readpage function
                datanbp_uint = (datalenI + mem_ptr);
                // mem_ptr moves to the record end, 0x8010 in that example. addressOutL becomes the
                // end minus the bytes held, 0x8004, which readOnePage reports as the first page's
                // address.
                mem_ptr = datanbp_uint;
                addressOutL = datanbp_uint - bufferPtr;
                firstReadCall = true;
                return true;
            }
        }
        // Reached when the file is empty or no record covers address; it reports failure.
        isValid = true;
        return false;
    }
    public bool readOnePage(byte[] dataOut, ref uint addressOut)
    {
        string patternDBG = "^:([0-9A-Fa-f]{2})([0-9A-Fa-f]{4})([0-9A-Fa-f]{2})([0-9A-Fa-f]{0,500})([0-9A-Fa-f]{2})s*\n*";
        const UInt16 ushrt0 = 0;

        Regex re = new Regex(patternDBG);
        Match m;
        uint lenFrm;
        UInt16 npbufferptr, collected, pageSizet;
        string lenFrmStr;
        uint memPtrHex;
        string datFrmStr, trgtMemAdrStr, recTypeStr;
        int datanbp_i32;
        uint mem_ptr_net_shift, i, datanbp_uint, k;
        String line = hexStream.ReadLine();

        // The reported address is the page start left by the previous call or by setBaseAddress,
        // before it is advanced below.
        addressOut = addressOutL;
        i = 0;
        // Carried-over bytes are placed first, so a page continues exactly where the last one
        // stopped.
        if (bufferPtr > ushrt0)
        {
            do
            {
                dataOut[i] = buffer[i];
                i = i + 1;
            } while (i < bufferPtr);
        }

        if (line != null)
        {
            do
            { 
                m = re.Match(line);
                if (m.Success)
                {
                    lenFrmStr = m.Groups[1].ToString();
                    trgtMemAdrStr = m.Groups[2].ToString();
                    npbufferptr = bufferPtr;

                    lenFrm = Convert.ToUInt32(lenFrmStr, 16);
                    recTypeStr = m.Groups[3].ToString();
                    datFrmStr = m.Groups[4].ToString();
                    string ThirdByteData;

                    // Only type 00 records add bytes, appended in file order after what is already
                    // collected. Their address updates mem_ptr but does not choose where the bytes
                    // go.
                    if (0 == recTypeStr.CompareTo("00"))
                    {
                        // get current mem ptr pos
                        mem_ptr_net_shift = mem_ptr & 0xFFFF0000;
                        // add offset
                        mem_ptr = Convert.ToUInt32(trgtMemAdrStr, 16) + mem_ptr_net_shift;

                        i = 0;
                        if (lenFrm > 0)
                        {
                            do
                            {
                                ThirdByteData = datFrmStr.Substring((int)(i << 1), 2);
                                dataOut[npbufferptr + i] = Convert.ToByte(ThirdByteData, 16);
                                i++;
                            } while (i < lenFrm);
                        }
                        datanbp_uint = bufferPtr + lenFrm;
                        this.bufferPtr = (UInt16)datanbp_uint;
                        // Stops once a page is full; the break skips reading another line, so the
                        // next call starts at the following record. The last record can run past
                        // pageSize by less than 255 bytes, the most a one-byte count allows, so
                        // dataOut needs that room beyond a page.
                        if (datanbp_uint >= pageSize)
                        {
                            break;
                        }
                    }
                    else if (4 == recTypeStr.CompareTo("04"))
                    {
                        memPtrHex = (Convert.ToUInt32(datFrmStr, 16)) << 16;
                        if ((mem_ptr + lenFrm ) != memPtrHex)
                        {
                            return false; // hex file is buggy
                        }
                        mem_ptr = memPtrHex;
                    }
                }
                line = hexStream.ReadLine();
            } while (line != null);
        }

        // in case the buffer isn't loaded enough when we reach the end of hex (few frames)
        collected = bufferPtr;
        pageSizet = pageSize;
        // Bytes beyond one page move back into buffer. With pageSize 0x100 and 0x110 collected,
        // the last 0x10 bytes are kept and bufferPtr becomes 0x10.
        if (collected > pageSizet)
        {
            datanbp_i32 = collected - pageSizet;
            i = 0;
            if (0 < datanbp_i32)
            {
                do
                {
                    k = pageSize + i;
                    buffer[i] = dataOut[k];
                    i += 1;
                } while (i < datanbp_i32);
            }
        }

        // A short page arises only when the file ends. addressOutL then advances by the bytes
        // actually read, and nothing is carried over.
        if (collected < pageSizet)
        {
            addressOutL += collected;
            bufferPtr = 0;
        }
        else
        {
            // A full page advances addressOutL by pageSize, whatever the record addresses were,
            // and keeps the overflow count for the next call.
            bufferPtr = (UInt16)(collected - pageSizet);
            addressOutL += pageSizet;
        }

        return true;
    }
};
