/* Stand-in for the device's coredll: the AC line status comes from AC_LINE_STATUS (0 battery, 1 AC). */
#include <stdlib.h>

unsigned int GetSystemPowerStatusEx(unsigned char *status, int update)
{
    const char *ac = getenv("AC_LINE_STATUS");
    status[0] = ac ? atoi(ac) : 0;
    return 1;
}
