/*
 * Sets up the ECU reprogramming chain that ReprogHAL.Thread_ReprogMain walks. Each lstServices
 * slot pairs a start callback, which fills a request frame and returns its length, with an
 * optional check callback that rates the reply 0 accepted, 1 pending or 2 failed. The slots are
 * reset (0), session start (2), seed request (3), key (4), erase (5), download request (6), data
 * transfer (7), transfer exit (8), flash verify (9) and flash status (10). Data transfer repeats
 * until its block is sent. The status check returns to 5 for the next block or selects 11, which
 * ends the run. The transfer sequence counter, the running checksum and the key bytes carry state
 * from one callback to the next.
 */
using System;

#region class ELRONEXRpg
partial class ELRONEXRpg : ReprogHAL
{
    #region errorList
    /// <summary>
    /// These codes index errorList. They skip 2 to 4, which keep the base class messages for hex,
    /// index and page-read errors. REPROG_ELRONEX_DLL_NOK has the same value, 1, as REPROG_CFG_NOK.
    /// </summary>
    public const ushort REPROG_ELRONEX_DLL_NOK = 1;
    public const ushort REPROG_ELRONEX_SV10_NOK = 5;
    public const ushort REPROG_ELRONEX_SV27_NOK = 6;
    public const ushort REPROG_ELRONEX_SV28_NOK = 7;
    public const ushort REPROG_ELRONEX_SV31_NOK = 8;
    public const ushort REPROG_ELRONEX_SV34_NOK = 9;
    public const ushort REPROG_ELRONEX_SV36_NOK = 10;
    public const ushort REPROG_ELRONEX_SV37_NOK = 11;
    public const ushort REPROG_ELRONEX_FLSH_NOK = 12;
    public const ushort REPROG_ELRONEX_FLSH_ST_NOK = 13;
    #endregion

    /// <summary>
    /// Sequence counter sent as byte 1 of every 0x36 frame and expected back in byte 1 of the
    /// reply. Being a byte, it wraps from 255 to 0. The flash status check resets it to 0 before
    /// the next block.
    /// </summary>
    private byte sequenceCount;
    /// <summary>
    /// currCS_u32 accumulates a 16-bit checksum over the data bytes sent by TD_ServiceStart.
    /// </summary>
    private UInt32 expectedCS_u32, currCS_u32;
    /// <summary>
    /// Key bytes sent by SENDKEY_ServiceStart. Their length sets that frame's length, so this must
    /// be filled before service 4 starts.
    /// </summary>
    private byte[] keyFromSeed;

    public ELRONEXRpg()
    {

        // ReprogList has two rows, so LoadConfigECU keeps at most two reprogramming lines. Because
        // numServices is 11, any idxNextService of 11 or more ends the run in Thread_ReprogMain.
        NumReprog = 2;
        numServices = 11;
        ReprogList = new string[NumReprog][];
        lstServices = new ServiceDiag[numServices];

        // Reset waits for no answer. After sending it, Thread_ReprogMain sleeps 500 ms and then
        // moves to the idxNextService set by RESET_ServiceStart.
        lstServices[0] = new ServiceDiag();
        lstServices[0].serviceStartCallback = RESET_ServiceStart;
        lstServices[0].isWaitingAnswer = false;
        lstServices[0].askPendingMode = false;
        lstServices[0].nameServiceforLog = "Reset ECU";

        lstServices[2] = new ServiceDiag();
        lstServices[2].serviceStartCallback = STDS_ServiceStart;
        lstServices[2].serviceCheck = STDS_CheckPendingAnswer;
        lstServices[2].isWaitingAnswer = true;
        lstServices[2].askPendingMode = false;
        lstServices[2].nameServiceforLog = "Start Diagnosis Session";

        lstServices[3] = new ServiceDiag();
        lstServices[3].serviceStartCallback = RQSEED_ServiceStart;
        lstServices[3].serviceCheck = RQSEED_CheckPendingAnswer;
        lstServices[3].isWaitingAnswer = true;
        lstServices[3].askPendingMode = false;
        lstServices[3].nameServiceforLog = "Request Seed";

        lstServices[4] = new ServiceDiag();
        lstServices[4].serviceStartCallback = SENDKEY_ServiceStart;
        lstServices[4].serviceCheck = SENDKEY_CheckPendingAnswer;
        lstServices[4].isWaitingAnswer = true;
        lstServices[4].askPendingMode = false;
        lstServices[4].nameServiceforLog = "Send Key";
        
        // Erase (5) and verify (9) set askPendingMode, which Thread_ReprogMain copies into
        // activePendingMode before sending. Their checks both accept a 0x78 pending reply.
        lstServices[5] = new ServiceDiag();
        lstServices[5].serviceStartCallback = RC_ERASEFLASH_ServiceStart;
        lstServices[5].serviceCheck = RC_ERASEFLASH_CheckPendingAnswer;
        lstServices[5].isWaitingAnswer = true;
        lstServices[5].askPendingMode = true;
        lstServices[5].nameServiceforLog = "Erase Flash";
        
        lstServices[6] = new ServiceDiag();
        lstServices[6].serviceStartCallback = REQDOWNL_ServiceStart;
        lstServices[6].serviceCheck = REQDOWNL_CheckPendingAnswer;
        lstServices[6].isWaitingAnswer = true;
        lstServices[6].askPendingMode = false;
        lstServices[6].nameServiceforLog = "Request Download";
        
        lstServices[7] = new ServiceDiag();
        lstServices[7].serviceStartCallback = TD_ServiceStart;
        lstServices[7].serviceCheck = TD_CheckPendingAnswer;
        lstServices[7].isWaitingAnswer = true;
        lstServices[7].askPendingMode = false;
        lstServices[7].nameServiceforLog = "Transfert data";
        
        lstServices[8] = new ServiceDiag();
        lstServices[8].serviceStartCallback = TRANSFEXIT_ServiceStart;
        lstServices[8].serviceCheck = TRANSFEXIT_CheckPendingAnswer;
        lstServices[8].isWaitingAnswer = true;
        lstServices[8].askPendingMode = false;
        lstServices[8].nameServiceforLog = "Transfert Exit";
        
        lstServices[9] = new ServiceDiag();
        lstServices[9].serviceStartCallback = RC_CHECKFLASH_ServiceStart;
        lstServices[9].serviceCheck = RC_CHECKFLASH_CheckPendingAnswer;
        lstServices[9].isWaitingAnswer = true;
        lstServices[9].askPendingMode = true;
        lstServices[9].nameServiceforLog = "Verify Flash";
        
        lstServices[10] = new ServiceDiag();
        lstServices[10].serviceStartCallback = RC_CHECKFLASH_GETST_ServiceStart;
        lstServices[10].serviceCheck = RC_CHECKFLASH_GETST_CheckPendingAnswer;
        lstServices[10].isWaitingAnswer = true;
        lstServices[10].askPendingMode = false;
        lstServices[10].nameServiceforLog = "Get checksum flash status";


        // Thread_ReprogMain sends a service only when flowPtr is below sizePf, so slots 0 to 10
        // can send. errorList has 14 entries, so the highest code here, 13, fits.
        sizePf = 11;
        errorList = new string[14];

        // FillReprogError runs first because index 1 is written by both it and the lines below.
        // The later write leaves the seed-and-key message at index 1.
        FillReprogError();
        // PUT YOUR ERRORS CALLBACK BELOW THIS LINE
        errorList[REPROG_ELRONEX_DLL_NOK] = "DLL For seed and key not found or not correct";
        errorList[REPROG_ELRONEX_SV10_NOK] = "Start Diagnosis session - Service 0x10 wrong answer";
        errorList[REPROG_ELRONEX_SV27_NOK] = "Request Seed - Service 0x27 wrong answer";
        errorList[REPROG_ELRONEX_SV28_NOK] = "Send key - Service 0x28 wrong answer";
        errorList[REPROG_ELRONEX_SV31_NOK] = "Routine Control - Erase Flash - Service 0x31 wrong answer";
        errorList[REPROG_ELRONEX_SV34_NOK] = "Request download : service 0x34 wrong answer";
        errorList[REPROG_ELRONEX_SV36_NOK] = "Transfert datas : service 0x36 wrong answer";
        errorList[REPROG_ELRONEX_SV37_NOK] = "Transfert exit : service 0x37 wrong answer";
        errorList[REPROG_ELRONEX_FLSH_NOK] = "Routine Control - check flash - Service 0x31 wrong answer";
        errorList[REPROG_ELRONEX_FLSH_ST_NOK] = "Routine Control - check flash get status - Service 0x31 wrong answer";
        
        
    }



    protected ushort RESET_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        // Builds the two-byte request 0x11 0x70 in a ten-byte array; only the returned length, 2,
        // is sent. Setting idxNextService to 2 skips slot 1.
        byte[] valTmp = new byte[10];
        outToBeSent = valTmp;
        valTmp[0] = 0x11;
        outToBeSent[1] = 0x70;
        lstServices[0].idxNextService = 2;
        return 2;

    }

    /// <summary>
    /// Requests diagnostic session 0x02 with 0x10 0x02 and points the chain at the seed request,
    /// slot 3.
    /// </summary>
    protected ushort STDS_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        byte[] valTmp = new byte[10];
        outToBeSent = valTmp;
        valTmp[0] = 0x10;
        outToBeSent[1] = 0x2;
        lstServices[2].idxNextService = 3;
        return 2;

    }

    protected byte STDS_CheckPendingAnswer(ref byte[] inReceived)
    {
        // Only a reply starting with 0x50 is accepted. Any other, including a negative or pending
        // frame, records SV10 and returns 2. Thread_ReprogMain then sends nothing and returns
        // false, and GetLastError gives this message.
        if (inReceived[0] == 0x50)
        {
            return 0;
        }
        lasterror = REPROG_ELRONEX_SV10_NOK;
        return 2;
    }

    protected ushort RQSEED_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        // Sends the two-byte seed request 0x27 0x07.
        byte[] valTmp = new byte[10];
        outToBeSent = valTmp;
        valTmp[0] = 0x27;
        outToBeSent[1] = 0x7;
        return 2;
    }



    protected ushort SENDKEY_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        int i;
        byte[] key;
        // The frame is 0x27 0x08 followed by every byte of keyFromSeed, so a 4-byte key gives a
        // 6-byte frame and a return value of 6. The chain then goes on to erase, slot 5.
        byte[] valTmp = new byte[keyFromSeed.Length + 2 ];
        outToBeSent = valTmp;
        valTmp[0] = 0x27;
        outToBeSent[1] = 0x8;

        i = 0;
        key = keyFromSeed; 
        if (i < key.Length)
        {
            do
            {
                outToBeSent[i + 2] = key[i];
                i++;
                key = keyFromSeed;
            } while (i < key.Length);
        }
        lstServices[4].idxNextService = 5;
        return (ushort)(keyFromSeed.Length + 2);

    }

    protected byte SENDKEY_CheckPendingAnswer(ref byte[] inReceived)
    {
        // Only 0x67 as first byte is accepted. A pending reply is not recognised here and fails
        // with SV28.
        if (inReceived[0] == 0x67)
        {
            return 0;
        }
        lasterror = REPROG_ELRONEX_SV28_NOK;
        return 2;
    }

    /// <summary>
    /// Callback which check if Erase Flash answer is OK or not
    /// </summary>
    /// <param name="inReceived">Answer frame with or w/o pending mode</param>
    /// <returns>0 Everything is OK, 1 pending mode, 2 wrong answer</returns>

    protected byte RC_ERASEFLASH_CheckPendingAnswer(ref byte[] inReceived)
    {
        // A 0x71 reply counts only when byte 1 is 0x01. A 0x7F reply counts as pending only when
        // it names service 0x31 with code 0x78. Anything else, including 0x71 with another byte 1,
        // records SV31.
        byte[] valTmp = inReceived;
        byte byteInduced = valTmp[0];
        if (byteInduced == 0x71)
        {
            if (valTmp[1] == 0x1)
            {
                return 0;
            }
        }
        else if (byteInduced == 0x7F)
        {
            if (valTmp[1] == 0x31)
            {
                if (valTmp[2] == 0x78)
                {
                    return 1;
                }
            }
        }
        lasterror = REPROG_ELRONEX_SV31_NOK;
        return 2;

    }

    protected byte REQDOWNL_CheckPendingAnswer(ref byte[] inReceived)
    {
        // Accepts a reply whose first byte is 0x74 and fails every other with SV34.
        if (inReceived[0] == 0x74)
        {
            return 0;
        }
        lasterror = REPROG_ELRONEX_SV34_NOK;
        return 2;
    }

    protected ushort TD_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        int i, sizeBlocNorm;
        UInt32 tmpbloc32;
        UInt16 buffRes;
        UInt32 tmpAddCur = default(UInt32);
        ushort frmlengthToReturn;
        // Builds one 0x36 frame: byte 1 is sequenceCount, followed by the page read from the hex
        // file. The page's start address lands in tmpAddCur. The array holds a full page plus the
        // header bytes.
        byte[] valTmp = new byte[hexFile.pageSize + 5];
        outToBeSent = valTmp;
        valTmp[0] = 0x36;
        outToBeSent[1] = sequenceCount;
        ReadNextHexPage(ref onePageDataOut, ref tmpAddCur, ref percentOnGoing);
        buffRes = hexFile.pageSize;
        tmpbloc32 = addressMaxBlkCurr;
        // Trims the last page of a block so it ends at addressMaxBlkCurr, which is inclusive.
        // Example: pageSize 0x100 and a page at 0x1F80 give 0x2080, past a maximum of 0x1FFF, so
        // 0x1FFF - 0x1F80 + 1 = 0x80 bytes are sent.
        if ((buffRes + tmpAddCur) > (tmpbloc32))
        {
            sizeBlocNorm = (int)(tmpbloc32 - tmpAddCur) + 1;

        }
        else
        {
            sizeBlocNorm = buffRes;
        }
        // Addition binds tighter than &, so the page sum plus the running total is masked to its
        // low 16 bits. For example, 0xFFF0 + 0x0020 keeps 0x0010.
        currCS_u32 = SrvLib.CBFlash_CCFl_Sum8s16r((ushort)sizeBlocNorm, onePageDataOut) + currCS_u32 & 0xFFFF;

        // The returned length is the data bytes plus the 0x36 and counter bytes.
        frmlengthToReturn = (ushort)(sizeBlocNorm + 2);
        i = 0;
        if (i < sizeBlocNorm)
        {
            do
            {
                outToBeSent[i + 2] = onePageDataOut[i];
                i++;
            } while (i < sizeBlocNorm);
        }

        return frmlengthToReturn;

    }

    protected byte TD_CheckPendingAnswer(ref byte[] inReceived)
    {
        byte[] localArray = inReceived;
        // Accepts 0x76 only when the echoed counter matches sequenceCount. Otherwise a 0x78 in
        // byte 2 means the ECU is still busy, and the result is pending.
        if (localArray[0] == 0x76 && localArray[1] == sequenceCount)
        {
            uint tmp = addressCur + hexFile.pageSize;
            // addressCur advances by a full page each time; the transfer exits once the next page
            // would start past addressMaxBlkCurr.
            if (tmp > addressMaxBlkCurr)
            {
                // Example: pageSize 0x100, addressMaxBlkCurr 0x1FFF and addressCur 0x1F00 give
                // 0x2000, past the maximum. Transfer exit (8) follows and addressCur is left as it
                // was.
                lstServices[7].idxNextService = 8;
            }
            else
            {
                // Otherwise slot 7 runs again for the next page. The counter is advanced so the
                // next frame and its reply carry the new value.
                addressCur = tmp;
                lstServices[7].idxNextService = 7;
                sequenceCount++;
            }
            return 0;
        }
        else if (localArray[2] == 0x78)
        {
            return 1;
        }
        lasterror = REPROG_ELRONEX_SV36_NOK;
        return 2;
    }

    protected ushort TRANSFEXIT_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        // Transfer exit is the single byte 0x37, so the returned length is 1. The chain then goes
        // to flash verify, slot 9.
        byte[] valTmp = new byte[10];
        outToBeSent = valTmp;
        valTmp[0] = 0x37;
        lstServices[8].idxNextService = 9;
        return 1;

    }

    protected byte TRANSFEXIT_CheckPendingAnswer(ref byte[] inReceived)
    {
        // Accepts only 0x77 as first byte and records SV37 for any other reply.
        if (inReceived[0] == 0x77)
        {
            return 0;
        }
        lasterror = REPROG_ELRONEX_SV37_NOK;
        return 2;
    }

    protected byte RC_CHECKFLASH_CheckPendingAnswer(ref byte[] inReceived)
    {
        byte[] localArray = inReceived;
        // Unlike the erase check, byte 1 of a 0x71 reply is not compared. Acceptance moves the
        // chain to the status request, slot 10, and a 0x78 in byte 2 is treated as pending.
        if (localArray[0] == 0x71)
        {
            lstServices[9].idxNextService = 10;
            return 0;
        }
        else if (localArray[2] == 0x78)
        {
            return 1;
        }
        else lasterror = REPROG_ELRONEX_FLSH_NOK;
        
        return 2;

    }

    protected ushort RC_CHECKFLASH_GETST_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        // Builds the four-byte routine control request 0x31 0x03 0xFF 0x01 in a five-byte array.
        byte[] local_outFrm = new byte[5];
        outToBeSent = local_outFrm;
        local_outFrm[0] = 0x31;
        outToBeSent[1] = 0x3;
        outToBeSent[2] = 0xFF;
        outToBeSent[3] = 0x01;
        return 4;

    }

    protected byte RC_CHECKFLASH_GETST_CheckPendingAnswer(ref byte[] inReceived)
    {
        byte[] localArray = inReceived;
        // On acceptance the block index in the current list advances. With a two-block list, the
        // first pass moves idxInRpgLst from 0 to 1, below 2, so erase (5) runs again with the
        // counter at 0. The second pass reaches 2 and selects 11, which Thread_ReprogMain treats
        // as finished with reprogFinishedOk set.
        if (localArray[0] == 0x71)
        {
            idxInRpgLst++;
            if (idxInRpgLst < ReprogList[idxRpgLst].Length)
            {
                lstServices[10].idxNextService = 5;
                sequenceCount = 0;
            }
            else
            {
                lstServices[10].idxNextService = 11;
            }
            return 0;
        }
        else lasterror = REPROG_ELRONEX_FLSH_ST_NOK;
        
        return 2;
    }
};
#endregion class ELRONEXRpg
