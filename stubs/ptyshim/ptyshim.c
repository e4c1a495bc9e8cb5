/*
 * Stands in for the modem-control lines of a real serial port (RS-232 DTR/RTS/CTS/DSR/DCD)
 * when Mono's System.IO.Ports.SerialPort is opened on a pseudo-terminal.
 *
 * Mono sets DTR/RTS at Open() with ioctl(TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC); a pty has no
 * modem lines and answers ENOTTY, so Open() fails with "Inappropriate ioctl for device".
 * Loaded with LD_PRELOAD, this library passes every ioctl through and, only when one of those
 * four fails on a terminal, keeps the lines in a per-process word and reports success:
 * TIOCMGET returns the lines last set plus CTS, DSR and DCD (the far end is always ready).
 *
 * Build: gcc -shared -fPIC -O2 -o libptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

static int s_lines = TIOCM_DTR | TIOCM_RTS;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    rc = real_ioctl(fd, request, arg);
    if (rc == 0 || (errno != ENOTTY && errno != EINVAL) || !isatty(fd))
        return rc;

    switch (request)
    {
    case TIOCMGET:
        *(int *)arg = s_lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    case TIOCMSET:
        s_lines = *(int *)arg;
        return 0;
    case TIOCMBIS:
        s_lines |= *(int *)arg;
        return 0;
    case TIOCMBIC:
        s_lines &= ~*(int *)arg;
        return 0;
    default:
        return rc;
    }
}
