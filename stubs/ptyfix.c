/*
 * ptyfix: stands in for the USB serial adapter's modem lines.
 *
 * The Sync-Rite Plus panel is reached through a USB serial adapter, which has
 * modem control lines (RTS, DTR, CTS, ...). In the test setup the port is a
 * pseudo-terminal made by socat, which has none, so Mono's SerialPort.Open
 * fails with "Inappropriate ioctl for device" when it reads or sets them.
 * Preloaded (LD_PRELOAD), this library answers TIOCMGET/TIOCMSET/TIOCMBIS/
 * TIOCMBIC itself wherever the terminal refuses them, keeping one set of line
 * states per file descriptor, and passes every other call through.
 *
 * Build: gcc -shared -fPIC -o stubs/libptyfix.so stubs/ptyfix.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

#define MAX_FDS 1024

/* Lines the program set (RTS, DTR), per file descriptor. */
static int lines[MAX_FDS];

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc, saved = errno, *bits;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");

    rc = real_ioctl(fd, request, arg);
    if (rc != -1)
        return rc;
    if (errno != ENOTTY || fd < 0 || fd >= MAX_FDS)
        return rc;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        return rc;

    /* Only a terminal that lacks modem lines gets here: tcgetattr tells a pty from a non-terminal. */
    {
        struct termios t;
        if (tcgetattr(fd, &t) != 0) {
            errno = ENOTTY;
            return rc;
        }
    }

    /* the far end is always present and ready: DSR, CTS and CD read as set */
    bits = (int *)arg;
    switch (request) {
    case TIOCMGET: *bits = lines[fd] | TIOCM_DSR | TIOCM_CTS | TIOCM_CD; break;
    case TIOCMSET: lines[fd] = *bits; break;
    case TIOCMBIS: lines[fd] |= *bits; break;
    case TIOCMBIC: lines[fd] &= ~*bits; break;
    }
    errno = saved;
    return 0;
}
