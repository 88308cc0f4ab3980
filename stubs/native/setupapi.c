/* Stand-in for the Windows device setup library (setupapi.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

int32_t SetupDiDestroyDeviceInfoList() { return 0; } /* FALSE */
int32_t SetupDiEnumDeviceInfo() { return 0; } /* FALSE */
void * SetupDiGetClassDevs() { return (void *)-1; } /* INVALID_HANDLE_VALUE: no devices */
