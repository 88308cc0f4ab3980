/* Stand-in for the radio LAN memory card library (Flashapi.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

int32_t DeinitFunkLANCommunication() { return 0; } /* FALSE */
void DeleteArpCache_() { }
int32_t EndDataTransmit() { return 0; } /* FALSE */
int32_t EndFunkLANCommunication() { return 0; } /* FALSE */
int32_t GetFunkLANStatus() { return 0; } /* FALSE */
int32_t GetFunkLANStatusTerminate() { return 0; } /* FALSE */
int32_t GetMCardImageSize64() { return 0; } /* FALSE */
void * GetWatchguard() { return 0; } /* no handle */
int32_t InitFunkLANCommunication() { return 0; } /* FALSE */
void * InitWatchguard() { return 0; } /* no handle */
void SetLogFolder() { }
int32_t StartFunkLANCommunication() { return 0; } /* FALSE */
