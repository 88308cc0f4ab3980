namespace RaceCon.DeviceLayer.Cpal
{
    using System.Runtime.InteropServices;
    using System.Text;

    using static Wrapper;

    /// <summary>
    /// P/Invoke declarations and protocol constants for the native KWP2000 library; every call
    /// takes the protocol instance handle as its first argument and reports its outcome as an
    /// eKwpReturnValue.
    /// </summary>
    internal static class KwpWrapper
    {
        #region Constants

        //---------------------------------------------------------------------------------------------------------------
        #region Global definition of KWP2000

        // !!! KWP2000 MUST USE ONLY THESE ADDRESS IDENTIFIERS !!!
        //
        // **** The target address is absolutely crucial, because this is how the ECU
        //      knows that it is supposed to listen to this message ***
        //
        // KWP2K_REQ_FORMAT_ID4/original20 - Some ECU always check if addressing has the used format ID. 
        //                                   If the format ID does not match to the attribute of the connection, 
        //                                   the message is not responded.
        //
        // KWP2K_REQ_FORMAT_ID3/default    - For ECU that always checks the Format ID for physical addressing
        // KWP2K_REQ_FORMAT_ID1/wiperm     - For ECU that never analyze the Format ID field the KWP2000 Driver 
        //                                   will always send a Format ID for physical addressing as used in the 
        //                                   WIPER M ECU.
        //
        // KWP2K_REQ_FORMAT_ID3/CRC        - CRC sets the address to 0xC1? (KWP2K_REQ_FORMAT_ID3 for physical addressing according to US Spec)
        // KWP2K_REQ_FORMAT_ID3/H20        - H20 sets the address to "Format ID 4 SID" 0xC133? Try this if nothing else works .. 

        internal const byte KWP2K_REQ_FORMAT_ID1 = 0x00;
        /// <summary>
        /// These values occupy the two top bits of the format byte, so only one of them can be set
        /// at a time; 0x00, 0x80, 0xC0 and 0x40 are the four possible combinations.
        /// </summary>
        internal const byte KWP2K_REQ_FORMAT_ID2 = 0x80;
        internal const byte KWP2K_REQ_FORMAT_ID3 = 0xC0;
        internal const byte KWP2K_REQ_FORMAT_ID4 = 0x40;

        // Init-Sequence
        internal const ulong KWP2K_BAUD_INIT = 10400L;

        // Limits
        internal const ushort KWP2K_CARD_FIFOSIZE_RX = 768;
        /// <summary>
        /// The transmit limit of 255 matches the byte-sized length parameters used by TransferData,
        /// WriteMemoryByAddress and the other send calls, which cannot describe a longer buffer.
        /// </summary>
        internal const ushort KWP2K_CARD_FIFOSIZE_TX = 255;
        /// <summary>
        /// Any configured FIFO size has to fall inside 1 to 1023; the receive default of 768 lies
        /// inside that range.
        /// </summary>
        internal const ushort KWP2K_CARD_FIFOSIZE_MIN = 1;
        internal const ushort KWP2K_CARD_FIFOSIZE_MAX = 1023;

        // Vendor specific: 
        // ECU reset parameter setting
        // Hinweis Schutzfunktion: siehe SD_2_20_RoutineCtrl
        // Hinweis Testgeraete:    ECUReset mit Parameter 0x91 verbietet!
        internal const byte KWP2K_RESET_MODE_PO = 0x01;
        /// <summary>
        /// These are passed as btMode to Kwp2kApi_EcuReset; the values 1, 2 and 144 match the reset
        /// modes listed above that import.
        /// </summary>
        internal const byte KWP2K_RESET_MODE_POWMC = 0x02;
        internal const byte KWP2K_RESET_MODE_FI = 0x90;

        // Vendor specific: 
        // Parameter for SecurityAccess
        // Hinweis: 
        // * RS/RICS ist die Zugriffsstufe die in den Nachweissteuerfellen und HV-Vorgaben enthalten ist
        // * SK/RCORE ist die Zugriffsstufe für Entwickler,...
        internal const byte KWP2K_SECACC_MODE_RS = 0x01;
        /// <summary>
        /// The mode is sent as btMode to Kwp2kApi_SecurityAccess. Under the seed/key rule below,
        /// the odd value requests the seed and the even value that follows sends the key.
        /// </summary>
        internal const byte KWP2K_SECACC_MODE_SK = 0x02;

        // SecurityAccessStatus
        internal const byte KWP2K_SECACC_STATUS_SAA = 0x34;

        // Vendor specific: 
        // StartDiagnosticSession
        internal const byte KWP2K_DIAD_MODE_STD = 0x81;
        /// <summary>
        /// Passed as btDiagMode to Kwp2kApi_StartDiagnosticSession; each value selects a different
        /// set of services that the ECU will accept.
        /// </summary>
        internal const byte KWP2K_DIAD_MODE_EOLSSM = 0x84;
        internal const byte KWP2K_DIAD_MODE_PGM = 0x85;
        internal const byte KWP2K_DIAD_MODE_BUI = 0x86;
        internal const byte KWP2K_DIAD_MODE_SBY = 0x89;
        internal const byte KWP2K_DIAD_MODE_EXT = 0x92;

        // diagnostic speed parameters
        internal const byte KWP2K_DIAG_BAUDID_PC9600 = 0x01;
        /// <summary>
        /// Passed as btBaudId, and btBaudRate is read according to this choice. The numbered IDs
        /// select the PC rates in their names.
        /// </summary>
        internal const byte KWP2K_DIAG_BAUDID_PC19200 = 0x02;
        internal const byte KWP2K_DIAG_BAUDID_PC38400 = 0x03;
        internal const byte KWP2K_DIAG_BAUDID_PC57600 = 0x04;
        internal const byte KWP2K_DIAG_BAUDID_PC115200 = 0x05;
        internal const byte KWP2K_DIAG_BAUDID_SB = 0x06;

        // Dorrobex specific: 
        // ECU Identifield_ID-Options (Service Id = 0x1A)

        internal const byte KWP2K_ECUIO_EIT = 0x80;
        internal const byte KWP2K_ECUIO_EIST = 0x81;
        internal const byte KWP2K_ECUIO_DCS = 0x86;
        internal const byte KWP2K_ECUIO_DCX = 0x87;
        internal const byte KWP2K_ECUIO_VINORG = 0x88;
        internal const byte KWP2K_ECUIO_DVC = 0x89;
        internal const byte KWP2K_ECUIO_VIN = 0x90;
        internal const byte KWP2K_ECUIO_PNAC = 0x91;
        internal const byte KWP2K_ECUIO_EBHN = 0x92;
        internal const byte KWP2K_ECUIO_EOT = 0x93;
        internal const byte KWP2K_ECUIO_ESN = 0x94;
        internal const byte KWP2K_ECUIO_ESVN = 0x95;
        internal const byte KWP2K_ECUIO_TAN = 0x96;
        internal const byte KWP2K_ECUIO_SNOET = 0x97;
        internal const byte KWP2K_ECUIO_RSCOTSN = 0x98;
        internal const byte KWP2K_ECUIO_PD = 0x99;
        internal const byte KWP2K_ECUIO_EDDI = 0x9A;
        internal const byte KWP2K_ECUIO_ECVN = 0x9B;
        internal const byte KWP2K_ECUIO_ERVN = 0x9C;
        internal const byte KWP2K_ECUIO_EDSI = 0x9D;
        internal const byte KWP2K_ECUIO_EBSI = 0x9E;
        internal const byte KWP2K_ECUIO_BPCN = 0x9F; // Produktcodenummer 

        // Dorrobex specific: 
        // TesterPresent Parameter for Transmission Mode
        internal const byte KWP2K_TXM_UNCONSIDERED = 0x00;
        internal const byte KWP2K_TXM_SINGLE = 0x01;
        internal const byte KWP2K_TXM_SLOW = 0x02;
        internal const byte KWP2K_TXM_MEDIUM = 0x03;
        internal const byte KWP2K_TXM_FAST = 0x04;
        internal const byte KWP2K_TXM_STOP = 0x05;

        // Dorrobex specific: 
        // TesterPresent Parameter for Max Number Of Response To Send
        internal const byte KWP2K_MNORTS_UNCONSIDERED = 0x00;

        // Dorrobex specific: 
        // Hersteller spezifisch sind die Zusatzoptionen der  
        // ReadLocalIdent Identifier 
        // Hinweis: Bitte diese ReadOptionen zu den Dorrobex_ECUDescription passend angelegt werden
        // Hinweis: Bitte diese ReadOptionen- nur fuer die Dorrobex_ECUDescription und nicht zur KWP2000 definition -benutzen!!!
        internal const byte KWP2K_RLI_ASS = 0x01;
        internal const byte KWP2K_RLI_EOL = 0x02;
        internal const byte KWP2K_RLI_E = 0x03;
        internal const byte KWP2K_RLI_CCI = 0x2C;
        internal const byte KWP2K_RLI_EIT = 0x80;
        internal const byte KWP2K_RLI_EIST = 0x81;
        internal const byte KWP2K_RLI_VIN = 0x90;
        internal const byte KWP2K_RLI_PNAC = 0x91;
        internal const byte KWP2K_RLI_EBHN = 0x92;
        internal const byte KWP2K_RLI_ESN = 0x94;
        internal const byte KWP2K_RLI_ESVN = 0x95;
        internal const byte KWP2K_RLI_TAN = 0x96;
        internal const byte KWP2K_RLI_SNOET = 0x97;
        internal const byte KWP2K_RLI_RSCOTSN = 0x98;
        internal const byte KWP2K_RLI_PD = 0x99;
        internal const byte KWP2K_RLI_EDDI = 0x9A;
        internal const byte KWP2K_RLI_ECVN = 0x9B;
        internal const byte KWP2K_RLI_ERVN = 0x9C;
        internal const byte KWP2K_RLI_BPCN = 0x9F;
        internal const byte KWP2K_RLI_VC = 0xB3;
        internal const byte KWP2K_RLI_IFG = 0xE0;
        internal const byte KWP2K_RLI_ESNR = 0xE1;
        internal const byte KWP2K_RLI_DBCOM = 0xE2;
        internal const byte KWP2K_RLI_OSVER = 0xE3;
        internal const byte KWP2K_RLI_DFEM = 0xE5;
        internal const byte KWP2K_RLI_FINF1 = 0xE6;
        internal const byte KWP2K_RLI_FINF2 = 0xE7;
        internal const byte KWP2K_RLI_PS2K = 0xE8;
        internal const byte KWP2K_RLI_MD = 0xE9;

        // Dorrobex specific:
        // EscapeCode Parameter for CompuDataRequestID
        internal const ushort KWP2K_CDIGR_PG = 0x0000;
        /// <summary>
        /// The request ID forms a 16-bit value whose top bits choose the group, for example 0x4000,
        /// 0x8000 and 0xC000; 0xFF00 fills the whole high byte.
        /// </summary>
        internal const ushort KWP2K_CDIGR_ACH = 0x4000;
        internal const ushort KWP2K_CDIGR_ABD = 0x8000;
        internal const ushort KWP2K_CDIGR_ANW = 0xC000;
        internal const ushort KWP2K_CDIGR_AG = 0xFF00;

        // Dorrobex specific: 
        // EscapeCode Service ID for DorrobexSpecificServiceID
        internal const byte KWP2K_BOSCH_ROUTINE_DC = 0x01;
        internal const byte KWP2K_BOSCH_ROUTINE_EF = 0x02;
        internal const byte KWP2K_BOSCH_ROUTINE_CWTR = 0x03;
        internal const byte KWP2K_BOSCH_ROUTINE_CER = 0x04;
        internal const byte KWP2K_BOSCH_ROUTINE_S2K = 0x08;
        internal const byte KWP2K_BOSCH_ROUTINE_EJDS = 0x18;
        internal const byte KWP2K_BOSCH_ROUTINE_UEJD = 0x19;
        internal const byte KWP2K_BOSCH_ROUTINE_DEJD = 0x1A;
        internal const byte KWP2K_BOSCH_ROUTINE_SEM = 0xFB;
        internal const byte KWP2K_BOSCH_ROUTINE_DC2 = 0xFC;
        internal const byte KWP2K_BOSCH_ROUTINE_DC4 = 0xFD;
        internal const byte KWP2K_ESCMSS_SWITCHPAGE = 0x90;

        // SID_21 - Dorrobex specific: 
        // Parameters 
        internal const byte KWP2K_SWITCH_REFPAGE = 0x00;
        /// <summary>
        /// Page selector for the page-switch escape: 0 is the reference page and 1 is the working
        /// page.
        /// </summary>
        internal const byte KWP2K_SWITCH_WORKPAGE = 0x01;

        // Dorrobex specific: 
        // DynamicallyDefineLocalIdentifier
        internal const byte KWP2K_DDLI_MODE_DBLI = 0x01;
        internal const byte KWP2K_DDLI_MODE_DBCI = 0x02;
        internal const byte KWP2K_DDLI_MODE_DBMA = 0x03;
        internal const byte KWP2K_DDLI_MODE_CDDLI = 0x04;

        // Dorrobex specific: 
        // Hersteller spezifisch sind die Zusatzoptionen der  
        // AccessTimingParameter
        internal const byte KWP2K_ATP_MODE_RLOPV = 0x00;
        internal const byte KWP2K_ATP_MODE_SPTD = 0x01;
        internal const byte KWP2K_ATP_MODE_RAP = 0x02;
        internal const byte KWP2K_ATP_MODE_SP = 0x03;

        // A2L - Kanal Definition des abgelegten HW ADR
        internal const byte KWP2K_SCF_UNSIGNED = 0x00;
        internal const byte KWP2K_SCF_SIGNED = 0x01;
        internal const byte KWP2K_SCF_BITMAP_NOMASK = 0x02;
        internal const byte KWP2K_SCF_BITMAP_MASK = 0x03;
        internal const byte KWP2K_SCF_BCD = 0x04;
        internal const byte KWP2K_SCF_STATEVAR = 0x05;
        internal const byte KWP2K_SCF_ASCII = 0x06;
        internal const byte KWP2K_SCF_FLOAT = 0x07;
        internal const byte KWP2K_SCF_PACKET = 0x08;
        internal const byte KWP2K_SCF_FORMULA = 0x09;

        // Negative Response Code's
        // Hinweis: Hersteller spezifische (Dorrobex) werden hier nicht mit aufgezaehlt!!!
        internal const byte KWP2K_NRC_GR = 0x10; // GeneralReject - allways ERROR
        /// <summary>
        /// The text after each code gives the intended handling: ERROR means stop, RETRY means the
        /// request may be sent again.
        /// </summary>
        internal const byte KWP2K_NRC_SNS = 0x11; // SID not supported - allways ERROR      (SID = Service Id)
        internal const byte KWP2K_NRC_SFNSIF = 0x12; // SFNS in active Session - allways ERROR (SFNS  = SubFunction Not Supported)

        /// <summary>
        /// 0x21 is a busy indication, so the same request can be repeated without any change.
        /// </summary>
        internal const byte KWP2K_NRC_B = 0x21; // Busy Repeat Request - RETRY                  
        internal const byte KWP2K_NRC_CNC = 0x22; // Conditions Not Correct - allways ERROR              (Diagnose muss freigegeben werden z.b. Routine 2_20x0Ax)
        internal const byte KWP2K_NRC_RNC = 0x23; // RequestSequence not Correct - allways ERROR         (Request benoetigt zuvor einstellung eines ECU Zustandes)

        internal const byte KWP2K_NRC_ROOR = 0x31; // Request Out Of Range - allways ERROR                (Ungültige Adresse / Wertebereich des Segments verletzt)

        internal const byte KWP2K_NRC_SAD = 0x33; // Security Access Denied - allways ERROR              (Sicherheitszugriffsstufe zu niedrig fuer Ausfuehrung)
        internal const byte KWP2K_NRC_IK = 0x35; // Invalid Key - allways ERROR
        /// <summary>
        /// After too many failed key attempts, the ECU accepts no new attempt until its delay has
        /// run out.
        /// </summary>
        internal const byte KWP2K_NRC_ENOA = 0x36; // Exceed Number Of Attempts - RETRY after delay 
        internal const byte KWP2K_NRC_RTDNE = 0x37; // Required Time Delay Not Expired - RETRY

        internal const byte KWP2K_NRC_DNA = 0x40; // Download Not Accepted - allways ERROR
        internal const byte KWP2K_NRC_IDT = 0x41; // Improper Download Type - allways ERROR
        internal const byte KWP2K_NRC_CNDTSA = 0x42; // Can't Download To Specified Address - allways ERROR
        internal const byte KWP2K_NRC_CNDNOBR = 0x43; // Can't Download Number Of Bytes Requested - allways ERROR

        internal const byte KWP2K_NRC_UNA = 0x50; // Upload Not Accepted - allways ERROR
        internal const byte KWP2K_NRC_IUT = 0x51; // Improper Upload Type - allways ERROR
        internal const byte KWP2K_NRC_CNUFSA = 0x52; // Can't Upload From Specified Address - allways ERROR
        internal const byte KWP2K_NRC_CNUNOBR = 0x53; // Can't Upload Number Of Bytes Requested - allways ERROR

        internal const byte KWP2K_NRC_TS = 0x71; // Transfer Suspended - suspend by server
        internal const byte KWP2K_NRC_TA = 0x72; // Transfer Aborted - stop by server

        internal const byte KWP2K_NRC_IAIBT = 0x74; // Illegal Address In Block Transfer - Server adress invalid
        internal const byte KWP2K_NRC_IBCIBT = 0x75; // Illegal Byte Count in Block Transfer - Server request invalid
        internal const byte KWP2K_NRC_IBTT = 0x76; // Illegal Block Transfer Type - Server request invalid
        internal const byte KWP2K_NRC_BTDCE = 0x77; // Block Transfer Data Checksum Error - Slave checksum error
        /// <summary>
        /// This code means the ECU is still working on the request; the final answer follows later,
        /// so it is not a failure.
        /// </summary>
        internal const byte KWP2K_NRC_RCRRP = 0x78; // Request Correctly Received - RESPON
        internal const byte KWP2K_NRC_IBCDBT = 0x79; // Illegal Byte Count in Download Block Transfer - Server Request invalid
        #endregion
        //---------------------------------------------------------------------------------------------------------------

        private const string mCpalDLL = "Cpal.dll";

        #region import functions

        //-------------------------------------------------------------------------------
        // CALL: Starts the timer for the Reorganisation Latency Timer and starts the 
        //       communication with slave, if function has another InstanceId and 
        //       the pCpalTransportLayer class is available. 
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StartCommunicationEx(System.IntPtr pProtInst, ref ushort KeyBytes);

        //-------------------------------------------------------------------------------
        // CALL: Starts the timer for the Keepalive timer and starts the communication 
        //       with slave. 
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StartCommunication(System.IntPtr pProtInst);

        //-------------------------------------------------------------------------------
        // CALL: Stops the timer for the Keepalive timer.
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StopCommunication(System.IntPtr pProtInst);

        //--------------------------------------------------------------------------
        // CALL: Controlling a sequence of function calls to permit access to 
        //       critical diagnostic services.
        //       Vendor specific:
        //       * StartRLLEMode parameter --> CertifyMode
        //       * StopRLLEMode  parameter --> ActivateMode
        //       * RequestSeed   parameter --> GetChallengeMode
        //       * SendKey       parameter --> ValidateChallengeMode
        // RULES: For each subfunction level, a pair of odd sequence number requestSeed 
        //        PDU and even sequence number sendKey PDU are required to gain access 
        //        to the critical data or functions. Each valid pair will advance the 
        //        communication access state to the next level.
        // PARAMETER: btMode      mode
        // PARAMETER: pData       keyordata bytearray
        // PARAMETER: btSize      number of bytes in pData
        // PARAMETER: pSeed       pointer to seed information
        // PARAMETER: btSeedSize  number of seed's bytes  
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_SecurityAccess(System.IntPtr pProtInst,
                                                                       [In] byte btMode,
                                                                       [In] byte[] pData,
                                                                       [In] byte btSize,
                                                                       [In, Out] byte[] pSeed,
                                                                       ref byte btSeedSize);

        //-------------------------------------------------------------------------------
        // CALL: Starts a diagnostic session. It allows to control the diagnostic 
        //       capabilities of the ECU by differentiating them and thereby to manage 
        //       the startable functions in the ECU (RAM, ROM, others).
        // PARAMETER: btDiagMode  diagnostic mode Std/ASSLSSM/EOLSSM/PGM/EXT 
        // PARAMETER: btBaudId    speedID, eg  KWP2K_DIAG_BAUDID_PC9600,..
        // PARAMETER: btBaudRate  btBaudId depended length of the baudrate which 
        //                        to be used              
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StartDiagnosticSession(System.IntPtr pProtInst,
                                                                               byte btDiagMode, byte btBaudId,
                                                                               uint btBaudRate);

        // CALL: Terminates a diagnostic session.
        [DllImport(mCpalDLL)]
        private static extern eKwpReturnValue Kwp2kApi_StopDiagnosticSession(System.IntPtr pProtInst);

        //-------------------------------------------------------------------------------
        // CALL: The server will instance a local routine.
        // PARAMETER: btLocalId  which routine to be used
        // PARAMETER: pEntryOptions byte containing the bitmapped options to specify 
        //            termination behavior on exit from this local routine 
        // PARAMETER: btEntryOptionsSize number of options
        // PARAMETER: pEntryStatus which controla the behaviour/error handling
        // PARAMETER: btEntryStatusSize number of entrystatus
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StartRoutineByLocalIdentifier(System.IntPtr pProtInst, byte btLocalId,
                                                                                      byte[] pEntryOptions, byte btEntryOptionsSize,
                                                                                      byte[] pEntryStatus, ref byte btEntryStatusSize);

        //-------------------------------------------------------------------------------
        // CALL: The server will terminate a local routine
        // PARAMETER: btLocalId  which routine to be stopped
        // PARAMETER: pExitOptions to specify termination behavior on exit from this local routine 
        // PARAMETER: btExitOptionsSize 
        // PARAMETER: pExitStatus     Information like failed or cancelled
        // PARAMETER: btExitStatusSize
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_StopRoutineByLocalIdentifier(System.IntPtr pProtInst, byte btLocalId,
                                                                                     byte[] pExitOptions, byte btExitOptionsSize,
                                                                                     byte[] pExitStatus, ref byte btExitStatusSize);

        //-------------------------------------------------------------------------------
        // CALL: The server will return a list of diagnostic troubles with are
        //       matching the defined statusmask.         
        // PARAMETER: btStatusId  defines the bit set-up to filter the provided DTCs
        // PARAMETER: wGroupId    which group of information
        // PARAMETER: btNumberOfDTC         
        // PARAMETER: pList       Listbuffer
        // PARAMETER: ListLength  length of Listbuffer
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_ReadDTCByStatus(System.IntPtr pProtInst, byte btStatusId,
                                                                        uint wGroupId, ref byte btNumberOfDTC,
                                                                        byte[] pList, ref byte ListLength);

        //-------------------------------------------------------------------------------
        // CALL: This function is used to request identification information from the 
        //       specific ECU. 
        // PARAMETER: btOptionId  option which identification information is required 
        // PARAMETER: pIdRecordValues buffer with the requested content   
        // PARAMETER: btIdRecordValuesSize length of pIdRecordValus                
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_ReadEcuIdentification(System.IntPtr pProtInst, byte btIdOption,
                                                                              byte[] pIdRecordValues, ref byte btIdRecordValuesSize);

        //-------------------------------------------------------------------------------
        // CALL: The server will read the ecudata given in btRecordLocalId
        // PARAMETER: btRecordLocalId  ecu raterecord which will be read
        // PARAMETER: Transmission Mode  
        // PARAMETER: Max Number of Responses
        // PARAMETER: pRecordValues   buffer with ecu receivered data              
        // PARAMETER: wRecordValuesSize    length of Recordbuffer
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_ReadDataByLocalIdentifier(System.IntPtr pProtInst, byte btRecordLocalId,
                                                                                  byte btTransmissionMode, byte btMaxNumberOfResponseToSend,
                                                                                  byte[] pRecordValues, ref short wRecordValuesSize);

        //-------------------------------------------------------------------------------
        // CALL: The readMemoryByAddress_DL_SP25 service reads the specified number 
        //       of bytes from a memory based on start address and length given,
        //       and reports the data back to the client tool.
        // PARAMETER: dwMemoryAdress memory address wich is requested
        // PARAMETER: btMemorySize  length
        // PARAMETER: pRecordValues buffer with ecu receivered data     
        // PARAMETER: wRecordValuesSize    length of Recordbuffer        
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_ReadMemoryByAddress(System.IntPtr pProtInst, uint dwMemoryAddress,
                                                                            byte btMemorySize, byte btTransmissionMode,
                                                                            byte btMaxNumberOfResponseToSend,
                                                                            byte[] pRecordValues, ref short wRecordValuesSize);

        //-------------------------------------------------------------------------------
        // CALL: This function shall execute a memory write operation to the 
        //       slave’s memory space given in dwMemoryAddress.
        // PARAMETER: dwMemoryAdress memory address wich should be writen
        // PARAMETER: pRecordValues buffer with ecu receivered data     
        // PARAMETER: wRecordValuesSize    length of Recordbuffer
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_WriteMemoryByAddress(System.IntPtr pProtInst, uint dwMemoryAddress,
                                                                             byte[] pRecordValues, byte btRecordValuesSize);

        //-------------------------------------------------------------------------------
        // CALL: The server will initialize specified diagnostic trouble codes       
        // PARAMETER: pGroupOfDiagInfo Buffer with the diag Info wich should be deleted
        // PARAMETER: btGroupOfDiagInfoSize  length
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_ClearDiagnosticInformation(System.IntPtr pProtInst,
                                                                                   byte[] pGroupOfDiagInfo,
                                                                                   byte btGroupOfDiagInfoSize);

        //-------------------------------------------------------------------------------
        // CALL: This function shall request the ‘test results in an ECU activated 
        //       by a StartDiagnosticRoutineByLocalIdentifier service
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_RequestRoutineResultsByLocalIdentifier(System.IntPtr pProtInst,
                                                                                               byte btLocalId,
                                                                                               byte[] pEntryOptions,
                                                                                               byte btEntryOptionsSize,
                                                                                               byte[] pResults,
                                                                                               ref byte btResultsSize);

        //-------------------------------------------------------------------------------
        // CALL: The function allows a EscapeCode request and EscapeCode response 
        //       message
        // RULES:
        //    btMFSPServiceId = 0x90 --> Parameter in DorrobexSpecificEcuAdr          
        // PARAMETER: pReqRecordValues buffer with ecu sendet data     
        // PARAMETER: btReqRecordValuesSize    length of Recordbuffer  
        // PARAMETER: pResRecordValues buffer with ecu receivered data     
        // PARAMETER: btResRecordValuesSize    length of Recordbuffer  
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_EscapeCode(System.IntPtr pProtInst, byte btMFSPServiceId,
                                                                   byte[] pReqRecordValues, byte btReqRecordValuesSize,
                                                                   byte[] pResRecordValues, ref byte btResRecordValuesSize);

        //--------------------------------------------------------------------------
        // CALL: The service is used by a client to initiate a data transfer from  
        //       client to server (download).
        // PARAMETER: dwAddress Defines the start adress of the flash image data
        // PARAMETER: dwSize    Defines the total byte number to be transfered
        // PARAMETER: pDataFormatId defines the data format
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_RequestDownload(System.IntPtr pProtInst,
                                                                        uint dwAddress, uint dwSize,
                                                                        byte bDataFormatId);
        //--------------------------------------------------------------------------
        // CALL: The service is used to transfer data during a download process.
        // RULES: Only use after service RequestDownload
        // PARAMETER: data buffer
        // PARAMETER: size of the buffer
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_TransferData(System.IntPtr pProtInst,
                                                                     byte[] pData, byte btSize);

        //--------------------------------------------------------------------------
        // CALL: The service is used to terminate a data download
        // RULES: Only use after service RequestDownload
        // PARAMETER: data buffer
        // PARAMETER: size of the buffer
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_RequestTransferExit(System.IntPtr pProtInst,
                                                                            byte[] pData, byte btSize);

        //--------------------------------------------------------------------------
        // CALL: Instructs the server to perform a reset.
        // PARAMETER: btMode is the type of reset, which the server is expected to 
        //       perform. Standard defined values:  
        //               nnPowerOnReset (1) 
        //               nnPowerOnWithoutMemoryClear (2) 
        //               nnFunctionalampousinginstantiation (144)
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_EcuReset(System.IntPtr pProtInst, byte btMode);

        //--------------------------------------------------------------------------
        // CALL: During communication with only one slave device, this function will 
        //       repeatedly show the availability of the slave. 
        //       - without response for sendNoResponseRequired = 1/TRUE
        //       - with responsefor sendNoResponseRequired = 0/FALSE 
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_TesterPresent(System.IntPtr pProtInst);

        //--------------------------------------------------------------------------
        // CALL: The server will read the default timing parameter for the actual
        //       communication connection of btTimingParamterID          
        // PARAMETER: btTimingParaId  which timingparameter should be read 
        // PARAMETER: pTimeDef buffer with the information for the parameters
        // NOTICE: Only timing of physically adressed ECU is changed
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_AccessTimingParameters(System.IntPtr pProtInst,
                                                                               byte btTimingParaId,
                                                                               ref tKWP2K_TIMEDEF pTimeDef);

        //--------------------------------------------------------------------------
        // CALL: Reads detailed information about last negative response that was sent.
        // PARAMETER: Message pointer to buffer holding description [Tisapi_NegResponseDetail]
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_GetLastNegativeResponse(System.IntPtr pProtInst,
                                                                                [MarshalAs(UnmanagedType.LPStr)]
                                                                                StringBuilder Message);


        //---------------------------------------------------------------------------
        // CALL: Returns detailed information about the server error that returned by
        //       the slave device                 
        [DllImport(mCpalDLL)]
        internal static extern byte Kwp2kApi_GetLastServerErrorCode(System.IntPtr pProtInst);

        //---------------------------------------------------------------------------
        // CALL: Allows to set up some Header values of a protocol Instance 
        //       more detailed     
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_SetKwpHeader(System.IntPtr pProtInst,
                                                                     KwpHeaderDefinition definitionHeader);

        //--------------------------------------------------------------------------
        // CALL:  Allows to set up some timing Values of a DLL manual.
        // RULES: Only for physically addressed ECU - timing changed
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_SetTimingDefinition(System.IntPtr pProtInst,
                                                                            tKWP2K_TIMEDEF tTimeDef);

        //--------------------------------------------------------------------------
        // CALL: Allows to dynamically define a local identifier wich is not allocated 
        //       to any application or system data.
        //       The identfier is referencing from now on to define memory sources.
        //       The DynamicallyDefineLocalIdentifier service allows one client 
        //       to overwrite a DataIdentifier 
        //       created by another client without a preceeding clearDiagnosticInformation service.
        // PARAMETER: pData  buffer with ecu: 
        // PARAMETER: btMode
        // PARAMETER: btLocalId
        // PARAMETER: btMemorySizeFollow
        // PARAMETER: btPosInRespMessage
        // PARAMETER: btMemorySize
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_DynamicallyDefineLocalIdentifier2(System.IntPtr pProtInst,
                                                                                          ushort wSize, byte[] pData);

        /// <summary>
        /// This overload takes the local ID and mode as separate parameters with a byte-sized
        /// payload length, while the "2" variant takes one raw buffer with a 16-bit length.
        /// </summary>
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_DynamicallyDefineLocalIdentifier(System.IntPtr pProtInst,
                                                                                         byte btLocalId, byte btMode,
                                                                                         byte[] pData, byte btSize);

        //--------------------------------------------------------------------------
        // CALL: The service request allows write data to the ECU based on 
        //       the Record Local ID
        // PARAMETER: btId    which ecu data identifier should be written 
        // PARAMETER: btData buffer with  
        // PARAMETER: btSize 
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_WriteDataByLocalIdentifier(System.IntPtr pProtInst, byte btId,
                                                                                   byte[] btData, byte btSize);

        //-------------------------------------------------------------------------------
        // CALL: This service shall override the ECU generated data any time input 
        //       or internal ECU software conditions are met.
        // PARAMETER: btLocalId 
        // PARAMETER: ControlOptions  bitmapped bits to initialize ECU          
        // PARAMETER: ControlOptionsSize
        // PARAMETER: ControlStatus
        // PARAMETER: ControlStatusSize
        [DllImport(mCpalDLL)]
        internal static extern eKwpReturnValue Kwp2kApi_IOControlByLocalIdentifier(System.IntPtr pProtInst,
                                                                                   byte btLocalId,
                                                                                   byte[] ControlOptions,
                                                                                   byte ControlOptionsSize,
                                                                                   byte[] ControlStatus,
                                                                                   ref byte ControlStatusSize);

        #endregion

        #region Datatypes
        /// <summary>
        /// Timing record passed by value to SetTimingDefinition and by ref to
        /// AccessTimingParameters. The field order and types must match the native struct, because
        /// it is marshalled sequentially.
        /// </summary>
        internal struct tKWP2K_TIMEDEF
        {
            // hardware terminated timing
            internal ushort wP1Max; // response timeout
            /// <summary>
            /// The P2 window bounds the ECU's response delay and the P3 window bounds the pause
            /// before the next request; in both, the minimum must stay below the maximum.
            /// </summary>
            internal ushort wP2Min;
            internal ushort wP2Max;
            internal ushort wP3Min;
            // software terminated timing
            internal ushort wP3Max; // request timeout
            internal ushort wP4Min;
        }
        #endregion

        #endregion
    }

    //-------------------------------------------------------------------------------------
    // NAME       : Cpal_eReturnVaule
    // TYPE    : enum
    // CATEGORY   : return value of all functions in CPAL
    // ELEMENTS   : Values 0 - ..
    // USED       : all CPAL drivers
    // NOTATION   : macro: {enum name}_{element}         
    //-------------------------------------------------------------------------------------
    //; Return values
    internal enum eKwpReturnValue
    {
        /// <summary>
        /// The numeric order must match the native return codes, because the values are marshalled
        /// as plain integers; do not reorder or insert entries.
        /// </summary>
        KWP_SUCCESS,               // function has been executed successfully
        KWP_WAIT_FOR_ACK_FAILED,     // transmission sucessful, but waiting for ACK failed
        KWP_SEND_FAILED,           // message send failed
        /// <summary>
        /// The actual negative response code is only available through
        /// Kwp2kApi_GetLastServerErrorCode or GetLastNegativeResponse.
        /// </summary>
        KWP_NEGATIVE_RESPONSE,       // ECU answers with negative server response
        // use Kwp2kApi_GetLastServerErrorCode() 
        // to get the last negative response code.
        KWP_SECURIY_ACCESS_DENIED,   // you have to call Kwp2kApi_SecurityAccess()
        KWP_DRIVER_CLOSED,        // driver already closed!
        KWP_KLINE_INIT_FAILED,       // initialization over K-Line not successful
        KWP_PROT_INST_INVALID       // instance of the kwp2000 channel is undefined
    }
}
