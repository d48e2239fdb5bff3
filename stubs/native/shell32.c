/* Stand-in for shell32.dll!CommandLineToArgvW, which BootstrapperCore's Command.GetCommandLineArgs
   calls: splits UTF-16 text at spaces and tabs, double quotes group and are dropped. Returns one
   block, the pointer array then the strings, which LocalFree frees. */
#include <stdint.h>
#include <stdlib.h>

uint16_t **CommandLineToArgvW(const uint16_t *cmdLine, int *numArgs)
{
   size_t len = 0;
   while (cmdLine[len])
      len++;

   size_t maxArgs = len / 2 + 1;
   uint16_t **argv = malloc(maxArgs * sizeof(uint16_t *) + (len + maxArgs) * sizeof(uint16_t));
   if (!argv)
      return NULL;
   uint16_t *out = (uint16_t *)(argv + maxArgs);
   const uint16_t *p = cmdLine;
   int argc = 0;

   for (;;) {
      while (*p == ' ' || *p == '\t')
         p++;
      if (!*p)
         break;
      argv[argc++] = out;
      int quoted = 0;
      for (; *p && (quoted || (*p != ' ' && *p != '\t')); p++) {
         if (*p == '"')
            quoted = !quoted;
         else
            *out++ = *p;
      }
      *out++ = 0;
   }
   *numArgs = argc;
   return argv;
}
