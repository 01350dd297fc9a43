/* Stand-in helper for runs on this machine only (not part of the program): Mono's SerialPort sets
 * and reads the modem lines (DTR, RTS) with ioctl TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a
 * pty refuses with ENOTTY. Preloaded (LD_PRELOAD), this library lets those four calls succeed
 * where the real call fails with ENOTTY; every other call is the real ioctl.
 *   gcc -shared -fPIC -o pty_ioctl.so pty_ioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return rc;
}
