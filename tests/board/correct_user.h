/* Stand-in for the runtime's user-controller header. */
typedef struct { void (*init)(void); void (*cor)(void); void *suite; } Cor_User;
