/* Stand-in for kernel32.dll!LocalFree: frees the block that CommandLineToArgvW returned. */
#include <stdlib.h>

void *LocalFree(void *mem)
{
   free(mem);
   return NULL;
}
