/* Stand-in for the modem-line ioctl of a real serial port, loaded with LD_PRELOAD under Mono.
 * A pty has no modem lines, so ioctl(TIOCMGET) answers ENOTTY there and Mono's SerialPort
 * throws on open. Here TIOCMGET on a pty answers "no lines set" (0); every other call passes
 * through unchanged. Build: gcc -shared -fPIC -o stubs/tiocm.so stubs/tiocm.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && request == TIOCMGET && arg && isatty(fd)) {
        *(int *)arg = 0;
        return 0;
    }
    return result;
}
