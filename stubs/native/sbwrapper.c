/* Stand-in for the display engine window wrapper (libsbwrapper.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

void * get_hwnd() { return 0; } /* no window */
int32_t register_redraw_cb() { return -1; } /* error */
