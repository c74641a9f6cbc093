/* Stand-in for the board's data structures header, for compiling generated controllers with gcc. */
#include <stddef.h>
#define TRUE 1
#define FALSE 0
union word_bits { unsigned short w; struct { unsigned short b0:1,b1:1,b2:1,b3:1,b4:1,b5:1,b6:1,b7:1,b8:1,b9:1,b10:1,b11:1,b12:1,b13:1,b14:1,b15:1; } bit; };
