using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.IO;


#region data structures

#endregion data structures

#region external classes

// Declaration of delegates to fill the service list.
public delegate ushort StartServiceDiag(ref byte[] outToBeSent, byte inputParameter);

// Async service
/*
 * parameters :
 * 1 _ answer from ECU
 * 
 * Returns :
 * accepted values :
 *  0 : Service OK
 *  1 : Pending mode
 *  2 : NOK
 */

public delegate byte CheckPendingAnswer(ref byte[] inReceived);

public class ServiceDiag
{
    public StartServiceDiag serviceStartCallback;
    public CheckPendingAnswer serviceCheck;
    public string nameServiceforLog;
    public bool isWaitingAnswer;
    public byte idxNextService;
    public bool askPendingMode;
};

#endregion external classes

#region Reprog classes

/// <summary>
/// Base class for a reprogramming flow. It holds the loaded configuration and hex reader, and a
/// table of diagnostic services that Thread_ReprogMain steps through, one request and answer at a
/// time.
/// </summary>
public abstract class ReprogHAL
{
    /// <summary>
    /// These codes also index errorList, so a subclass must size errorList above its largest code.
    /// </summary>
    public const ushort REPROG_OK = 0;
    public const ushort REPROG_CFG_NOK = 1;
    public const ushort REPROG_HEX_NOK = 2;
    public const ushort REPROG_IDX_NOK = 3;
    public const ushort REPROG_READP_NOK = 4;

    /// <summary>
    /// Diagnostic service chain, from Reset, Session starting, ..., to post reset
    /// </summary>
    public ServiceDiag[] lstServices;
    public string[] errorList;
    public byte[] onePageDataOut;
    public hexreader hexFile;

    /// <summary>
    /// Reprog state machine : sm0 =init, sm1 = service servicing
    /// </summary>
    public byte reprogSm;

    /// <summary>
    /// Index of the current entry in lstServices; each entry's idxNextService picks the one after
    /// it.
    /// </summary>
    public byte flowPtr;

    public uint addressMinBlkCurr;
    public uint addressMaxBlkCurr;
    public uint addressCur;
    public string nameCurrBlock;
    public int percentOnGoing;

    /// <summary>
    /// Total size to reprogram
    /// </summary>
    public int totalSizeToReprog;
    public int currentReprogSize;
    /// <summary>
    /// Number of block to be reprogram in config file
    /// </summary>
    public int NumReprog;

    public int numServices;

    /// <summary>
    /// Maps a block name to its [min, max] addresses, stored as hex strings from the configuration
    /// file.
    /// </summary>
    public Dictionary<string, string[]> ecuConfigDct;

    /// <summary>
    /// Each entry is one reprogramming type: an ordered list of block names. Every name is checked
    /// against ecuConfigDct during loading.
    /// </summary>
    public string[][] ReprogList;
    public int idxRpgLst;
    public int idxInRpgLst;
    public int sizePf;
    public bool reprogFinishedOk;


    public bool hexFileLoaded, configECULoaded;
    protected ushort pageSize;
    public uint readIdTx;
    public uint readIdRx;
    public string skDllName;

    /// <summary>
    /// Last error which is occured
    /// </summary>
    protected ushort lasterror;


    public ReprogHAL()
    {
        hexFileLoaded = false;
        configECULoaded = false;
        ecuConfigDct = new Dictionary<string, string[]>();
        reprogSm = 0;
        idxRpgLst = -1;
        lasterror = REPROG_OK;
    }

    public void FillReprogError()
    {

        errorList[REPROG_OK] = "Reprogrammation OK";
        errorList[REPROG_CFG_NOK] = "Error in configuration file loading";
        errorList[REPROG_HEX_NOK] = "Error in hex file loading";
        errorList[REPROG_IDX_NOK] = "Error in reprogrammation Idx";
        errorList[REPROG_READP_NOK] = "Error in readonpage hex function";
    }

    /// <summary>
    /// First function to call before making reproggrammation
    /// </summary>
    /// <param name="pathHexFile">Path to hexFile (absolut or relative)</param>
    /// <param name="configEcuFile">Path to ConfigECU text file (absolut or relative)</param>
    /// <returns>0 if OK</returns>
    public virtual int LoadFiles(string pathHexFile, string configEcuFile)
    {

        if (!LoadConfigECU(configEcuFile))
        {
            lasterror = REPROG_CFG_NOK;
            return REPROG_CFG_NOK;
        }

        // The extra 255 bytes leave room for one full hex data record, which readOnePage may
        // append past pageSize.
        onePageDataOut = new byte[pageSize + 255];

        if (!LoadHexFile(pathHexFile))
        {
            lasterror = REPROG_HEX_NOK;
            return REPROG_HEX_NOK;
        }

        return REPROG_OK;
    }

    /// <summary>
    /// Check if configuration and Hex file have been load, and if reprogrammation which have to be done exist.
    /// </summary>
    /// <returns>True is everything is ok.</returns>
    public virtual bool isRpgOk()
    {
        if (hexFileLoaded && configECULoaded)
        {
            if (idxRpgLst > -1 && idxRpgLst < NumReprog)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Select the reprogrammation to be realised. Reset index if already use. Calculate totalSize2Reprog
    /// </summary>
    /// <param name="reprogIdx"> Index in Config reprog indentifiers</param>
    /// <returns>True is everythings is OK. False is index are wrong</returns>
    public virtual bool SetReprog(int reprogIdx)
    {
        if (reprogIdx < NumReprog && reprogIdx > -1)
        {
            string identifier;
            string[] args;
            uint ECUminAddr, ECUmaxAddr;

            reprogSm = 0;
            idxRpgLst = reprogIdx;
            idxInRpgLst = 0;
            GetReprogBlock(ReprogList[reprogIdx][0]);
            totalSizeToReprog = 0;

            int i = 0;
            if (i < ReprogList[idxRpgLst].Length)
            {
                do
                {
                    identifier = ReprogList[reprogIdx][i];
                    args = ecuConfigDct[identifier];
                    ECUminAddr = (uint)Convert.ToInt32(args[0], 16);
                    ECUmaxAddr = (uint)Convert.ToInt32(args[1], 16);

                    // max minus min, so each block counts one byte less than its inclusive range.
                    // Example: 0x1000 to 0x1FFF adds 0xFFF.
                    totalSizeToReprog = (int)(ECUmaxAddr - ECUminAddr) + totalSizeToReprog;

                    i++;
                } while (i < ReprogList[idxRpgLst].Length);
            };
            reprogFinishedOk = false;
            currentReprogSize = 0;

            return true;
        }
        lasterror = REPROG_IDX_NOK;
        return false;
    }

    /// <summary>
    /// Main function which manage reprogrammation using state machine
    /// </summary>
    /// <param name="inReceived">String which have been received on serial port</param>
    /// <param name="outToBeSent">String to be send on serial port</param>
    /// <param name="percent">Percent of achievement of reprogramation</param>
    /// <param name="activePendingMode">Flag which indicate if serial port should do pending mode or not</param>
    /// <param name="serviceNameLog">String which help for log</param>
    /// <returns>True to continue serial port, False reprogrammation finished</returns>

    public bool Thread_ReprogMain(ref string inReceived, ref string outToBeSent, ref int percent, ref bool activePendingMode, ref string serviceNameLog)
    {
        byte idxService, idxServicetmp, result;
        ushort lenOut;
        byte[] outToBeSentVal = null, inReceivedVal = null;
        bool sendNext = false;

        switch (reprogSm)
        {

            case 0:
                flowPtr = 0;
                reprogSm = 1;
                sendNext = true;
                break;

            case 1:
                if (lstServices[flowPtr].isWaitingAnswer)
                {
                    // A null answer leaves the state unchanged and sends nothing, so the caller
                    // keeps waiting.
                    if (inReceived != null)
                    {

                        // The answer arrives as a hex string; two characters make one byte, plus
                        // one spare byte.
                        inReceivedVal = new byte[(inReceived.Length >> 1) + 1];

                        SrvLib.StringToVal(inReceivedVal, inReceived);

                        result = lstServices[flowPtr].serviceCheck(ref inReceivedVal);

                        switch (result)
                        {
                            case 0:
                                // ok
                                idxServicetmp = lstServices[flowPtr].idxNextService;
                                flowPtr = idxServicetmp;

                                // An idxNextService at or above numServices marks the end of the
                                // chain and a successful finish.
                                if (idxServicetmp >= numServices)
                                {
                                    activePendingMode = false;
                                    reprogFinishedOk = true;
                                    reprogSm = 0;
                                }
                                else
                                    sendNext = true;
                                break;
                            case 1:
                                // pending mode
                                activePendingMode = true;
                                break;
                            // A failed answer sends nothing and returns false, which ends the
                            // exchange; the check has already set lasterror.
                            default:
                                // nok
                                break;
                        };
                        // Serial port received something

                    }
                }
                else
                {
                    // Gives the unit time after a request with no answer, such as the reset,
                    // before the next request is sent.
                    Module1.Sleep(500);
                    // Ready to send something
                    idxService = lstServices[flowPtr].idxNextService;
                    flowPtr = idxService;
                    if (idxService >= numServices)
                    {
                        reprogSm = 0;
                        reprogFinishedOk = true;
                    }
                    else
                        sendNext = true;
                }
                break;
        };

        if (sendNext)
        {
            if (flowPtr < sizePf)
            {
                activePendingMode = lstServices[flowPtr].askPendingMode;
                lenOut = lstServices[flowPtr].serviceStartCallback(ref outToBeSentVal, 0);
                serviceNameLog = lstServices[flowPtr].nameServiceforLog;
                SrvLib.ValToString(ref outToBeSent, outToBeSentVal, lenOut);
                percent = percentOnGoing;
                // A start callback that returns length 0 stops the exchange.
                return lenOut != 0;
            }
            return false;
        }
        outToBeSent = null;
        return false;

    }
    /// <summary>
    /// Helper function which return the last error which has occured
    /// </summary>
    /// <returns>String which indicate last error or NULL if no error has better occured</returns>
    public string GetLastError()
    {
        // lasterror starts at REPROG_OK, so this gives the success text until some error is
        // recorded.
        return errorList[lasterror];
    }


    /// <summary>
    /// Read one page from hex file
    /// </summary>
    /// <param name="outToBeSent">Data extract from hex file</param>
    /// <param name="addressOut">Address match with this page</param>
    /// <param name="percent">Percent of progression</param>
    /// <returns>True OK or false NOK</returns>
    protected virtual bool ReadNextHexPage(ref byte[] outToBeSent, ref uint addressOut, ref int percent)
    {
        bool res = hexFile.readOnePage(outToBeSent, ref addressOut);

        if (res)
        {
            // Counts a whole page even when the last page of a block is shorter, so the percentage
            // can go past 100.
            int tmp = currentReprogSize + pageSize;
            currentReprogSize = tmp;
            // Divides by zero when totalSizeToReprog is 0, for example when a block's min equals
            // its max.
            percent = tmp * 100 / totalSizeToReprog;

            return true;

        }
        return false;
    }

    /// <summary>
    /// Set parameters addresses and size for a block
    /// </summary>
    /// <param name="block2beRead"> Name of the block to be read in ConfigEcu</param>
    protected virtual void GetReprogBlock(string block2beRead)
    {
        uint ad2load;
        string[] datas;

        datas = ecuConfigDct[block2beRead];

        addressMinBlkCurr = (uint)Convert.ToInt32(datas[0], 16);
        addressMaxBlkCurr = (uint)Convert.ToInt32(datas[1], 16);
        ad2load = addressMinBlkCurr;
        addressCur = ad2load;

        nameCurrBlock = block2beRead;
        // Moves the hex stream to this block's start. A block the hex file does not hold from its
        // start stops the reprogramming.
        if (!hexFile.setBaseAddress(ad2load))
        {
            lasterror = REPROG_HEX_NOK;
            throw new InvalidDataException(errorList[REPROG_HEX_NOK]);
        }
    }

    protected bool LoadHexFile(string path2File)
    {
        hexreader h2read;
        h2read = new hexreader(path2File);
        hexFile = h2read;
        h2read.setPageConfig(pageSize);
        hexFileLoaded = true;
        return true;
    }

    /// <summary>
    /// Parses the configuration line by line: PageSize first, then name;min;max block lines, then
    /// reprog type lines of block names, then ToolTx/ToolRx, then the seed and key DLL name.
    /// </summary>
    protected bool LoadConfigECU(string path2File)
    {
        string[] tabConfig;
        StreamReader ecuconfigStream = new StreamReader(path2File);

        int Cnt;
        byte sm = 0;
        int nRepr = 0;
        bool reprogLine;
        configECULoaded = false;

        String line = ecuconfigStream.ReadLine();

        // Init tmp struct

        pageSize = 0;
        readIdTx = 0;
        readIdRx = 0;
        ecuConfigDct.Clear();
        // ReprogList must already be allocated by the subclass, since NumReprog entries are filled
        // here.
        if (ReprogList[0] != null)
        {
            do
            {
                ReprogList[0] = null;
            } while (ReprogList[0] != null);
        }

        if (line != null)
        {
            do
            {

                tabConfig = line.Split(';');
                reprogLine = false;
                switch (sm)
                {
                    case 0:
                        // Lines before PageSize are skipped without a stored value; the value is
                        // read as hexadecimal.
                        if (0 == tabConfig[0].CompareTo("PageSize"))
                        {
                            pageSize = Convert.ToUInt16(tabConfig[1], 16);
                            sm = 1;
                        };
                        line = ecuconfigStream.ReadLine();
                        break;
                    case 1:
                        if (tabConfig.Length == 3)
                        {
                            
                            string[] lstConfig = new string[2];
                            lstConfig[0] = tabConfig[1];
                            lstConfig[1] = tabConfig[2];
                            ecuConfigDct.Add(tabConfig[0], lstConfig);
                            line = ecuconfigStream.ReadLine();
                        }
                        else if (0 == tabConfig[0].CompareTo("--ReprogTypes--"))
                        {
                            sm = 2;
                            line = ecuconfigStream.ReadLine();
                        }
                        else
                        {
                            // A line that is neither a block nor a marker is read again in state 2
                            // as a reprog type line. The current line is kept, because line is not
                            // advanced.
                            reprogLine = true;
                        }
                        break;
                    case 2:
                        reprogLine = true;
                        break;
                    case 3:
                        if (0 == tabConfig[0].CompareTo("ToolTx"))
                        {
                            readIdTx = Convert.ToUInt32(tabConfig[1], 16); ;
                            line = ecuconfigStream.ReadLine();
                        }
                        else if (0 == tabConfig[0].CompareTo("ToolRx"))
                        {
                            readIdRx = Convert.ToUInt32(tabConfig[1], 16); ;
                            line = ecuconfigStream.ReadLine();
                        }
                        else if (0 == tabConfig[0].CompareTo("--SeedAndKeyDLL--"))
                        {
                            sm = 4;
                            line = ecuconfigStream.ReadLine();
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    case 4:
                        // The DLL path is taken relative to the folder of the configuration file.
                        skDllName = (Path.Combine(Path.GetDirectoryName(path2File), Convert.ToString(tabConfig[0])));
                        configECULoaded = true;
                        return true;

                };

                if (reprogLine)
                {
                    int reprocLen = tabConfig.Length;
                    // Reprog types past NumReprog, or lines with a single field, stop list
                    // parsing.
                    if (nRepr < NumReprog && reprocLen > 1)
                    {
                        ReprogList[nRepr] = new string[reprocLen - 1];

                        Cnt = 0;
                        if (Cnt < (tabConfig.Length - 1))
                        {
                            do
                            {
                                if (!ecuConfigDct.ContainsKey(tabConfig[Cnt + 1]))
                                {
                                    return false;
                                }
                                ReprogList[nRepr][Cnt] = tabConfig[Cnt + 1];
                                Cnt++;
                            } while (Cnt < (tabConfig.Length - 1));
                        }
                        nRepr = nRepr + 1;
                        line = ecuconfigStream.ReadLine();
                    }
                    else if (0 == tabConfig[0].CompareTo("--CanIDs--"))
                    {
                        sm = 3;
                        line = ecuconfigStream.ReadLine();
                    }
                    else
                    {
                        // Any other line moves to state 4 without reading further, so this same
                        // line is taken as the DLL name.
                        sm = 4;
                    }
                }
            } while (line != null);
        }
        // Reaching end of file without a DLL line still counts as a successful load.
        configECULoaded = true;
        return true;
    }
};
#endregion classes
