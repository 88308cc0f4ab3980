/* Stand-in for the display engine runtime (libgre.dll) under Mono: a machine with no device attached.
   Every entry point the program binds answers with the failure code its wrapper already handles. */
#include <stdint.h>

typedef struct { const char *buffer; int32_t capacity; int32_t size; } gre_io_serialized_data_t;

int32_t gr_application_add_event_listener() { return -1; } /* error */
void * gr_application_create() { return 0; } /* no application */
void * gr_application_create_args() { return 0; } /* no application */
int32_t gr_application_debug() { return -1; } /* error */
void gr_application_free() { }
int32_t gr_application_get_data() { return -1; } /* error */
int32_t gr_application_quit() { return -1; } /* error */
int32_t gr_application_rem_event_listener() { return -1; } /* error */
int32_t gr_application_run() { return -1; } /* error */
int32_t gr_application_send_event() { return -1; } /* error */
int32_t gr_application_set_data() { return -1; } /* error */
int32_t gr_application_set_data_static() { return -1; } /* error */
void gre_app_log() { }
int32_t gre_io_add_mdata() { return -1; } /* error */
void gre_io_close() { }
void gre_io_free_buffer() { }
void gre_io_get_error_codes() { }
void gre_io_get_error_message() { }
int32_t gre_io_grow_buffer() { return -1; } /* error */
int32_t gre_io_max_message() { return -1; } /* error */
void * gre_io_open() { return 0; } /* no application */
int32_t gre_io_receive() { return -1; } /* error */
int32_t gre_io_send() { return -1; } /* error */
int32_t gre_io_send_mdata() { return -1; } /* error */
gre_io_serialized_data_t gre_io_serialize() { gre_io_serialized_data_t r = {0, 0, 0}; return r; } /* empty buffer */
gre_io_serialized_data_t gre_io_size_buffer() { gre_io_serialized_data_t r = {0, 0, 0}; return r; } /* empty buffer */
int32_t gre_io_unserialize() { return -1; } /* error */
void gre_io_zero_buffer() { }
const char * greio_array_to_event_data() { return 0; } /* no text */
const char * greio_event_data_to_string() { return 0; } /* no text */
const char * greio_string_to_event_data() { return 0; } /* no text */
