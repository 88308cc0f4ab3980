/* Stand-in for the Cpal CAN/CCP/KWP driver library (Cpal.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>
#include <string.h>

int32_t CanApi_SetCANDataCallback() { return 1; } /* ERROR */
int32_t CanApi_SetErrorCodeCallback() { return 1; } /* ERROR */
int32_t CcpApi_ActionService() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_BuildChecksum() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_ClearMemory() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Connect() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_DiagService() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Disconnect() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Download() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Download6Byte() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_ExchangeId() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_ForceFlash() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_GetActiveCalPage() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_GetCcpVersion() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_GetDaqSize() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_GetSeed() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_GetSessionStatus() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Move() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Program() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Program6Byte() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_SelectCalPage() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_SendUserCommand() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_SetDaqCallback() { return 0; } /* FALSE */
int32_t CcpApi_SetDaqPtr() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_SetMemTransAddr() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_SetSessionStatus() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_ShortUpload() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_StartStop() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_StartStopAll() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_TestAvailability() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Unlock() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_Upload() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
int32_t CcpApi_WriteDaq() { return 8; } /* PROT_INST_INVALID: no protocol instance, no device */
void* CpalApi_RegisterClient() { return 0; } /* no device: no protocol instance */
int32_t CpalApi_DeregisterClient() { return 0; } /* FALSE */
int32_t CpalApi_OpenDriver() { return 0; } /* FALSE */
int32_t CpalApi_CloseDriver() { return 0; } /* FALSE */
int32_t CpalApi_KlineFastInit() { return 0; } /* FALSE */
int32_t CpalApi_GetDrvFirmwareInfo() { return 0; } /* FALSE */
int32_t CpalApi_GetIfBoardInfo() { return 0; } /* FALSE */
int32_t CpalApi_GetDriverStatus() { return 0; }
void CpalApi_GetLastErrorText(char* text, int32_t size) { if (text && size > 0) { strncpy(text, "no device", size - 1); text[size - 1] = 0; } }
int32_t CpalApi_GetTransferSpeed() { return 0; } /* no baud rate */
int32_t CpalApi_SetTransferSpeed() { return 0; } /* FALSE */
int32_t CpalApi_WriteMessage() { return 0; } /* FALSE */
int32_t Kwp2kApi_AccessTimingParameters() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_ClearDiagnosticInformation() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_DynamicallyDefineLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_DynamicallyDefineLocalIdentifier2() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_EcuReset() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_EscapeCode() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_GetLastNegativeResponse() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
uint8_t Kwp2kApi_GetLastServerErrorCode() { return 0; }
int32_t Kwp2kApi_IOControlByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_ReadDTCByStatus() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_ReadDataByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_ReadEcuIdentification() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_ReadMemoryByAddress() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_RequestDownload() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_RequestRoutineResultsByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_RequestTransferExit() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_SecurityAccess() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_SetKwpHeader() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_SetTimingDefinition() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StartCommunication() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StartCommunicationEx() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StartDiagnosticSession() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StartRoutineByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StopCommunication() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StopDiagnosticSession() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_StopRoutineByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_TesterPresent() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_TransferData() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_WriteDataByLocalIdentifier() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
int32_t Kwp2kApi_WriteMemoryByAddress() { return 7; } /* KWP_PROT_INST_INVALID: no protocol instance, no device */
