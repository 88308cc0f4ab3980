/* Stand-in for the ASAP2 IF_DATA library (SASLibIfData.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

int32_t SAsLibIfData_CreateInstance() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_DestroyInstance() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_FreeObjIfDataProtoResources() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetACharaIfData() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetACharaIfDataExtVisualisation() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetAMeasIfData() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetAMeasIfDataExtVisualisation() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetAMemSegsIfData() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetModuleIfDataCCP() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetModuleIfDataETK() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetModuleIfDataKWP2000() { return -103; } /* NO_INSTANCE: the library is not there */
int32_t SAsLibIfData_GetModuleIfDataXCP() { return -103; } /* NO_INSTANCE: the library is not there */
