/* Stand-in for the Windows user library (user32.dll): messages go nowhere under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

void * RegisterDeviceNotification() { return 0; } /* no notification */
int32_t SendMessageA() { return 0; }
int32_t UnregisterDeviceNotification() { return 0; } /* FALSE */
