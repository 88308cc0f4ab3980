/* Stand-in for the Windows shell library (shell32.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

void * SHGetFileInfo() { return 0; } /* no file information */
