/*
 * Stand-in for what Windows gives the TALVERIO programs and Mono on Linux does not.
 * Preloaded (LD_PRELOAD) into every program that stubs/run starts:
 *  - fork/close: in a forked child, descriptors that are pipes without FD_CLOEXEC stay open, so an
 *    inheritable anonymous pipe reaches the child as on Windows (Mono closes them all);
 *  - readlink/fopen: Process.GetProcesses() names a program run under mono by its exe
 *    (TALVERIO_W, FENTATO, ...), not "mono-sgen": /proc/PID/exe of another mono process answers
 *    its .exe argument, and its /proc/PID/maps leaves out the mono binary;
 *  - fopen/open: a path with backslashes opened from native code (libgdiplus loading an image)
 *    finds the file with slashes, as MONO_IOMAP=all does for managed code;
 *  - open: a mono program opening an existing file for writing while another process writes it
 *    gets a sharing violation, as on Windows (Mono checks sharing only within one process);
 *  - access: a readable .exe or .bat passes the run check whatever its mode bits, as on Windows
 *    (an unpacked update package gives none, and Mono starts no file without one);
 *  - execve: a .bat file started by a program runs through the shell stand-in found on
 *    PATH (stubs/shell), as Windows runs it with its shell; chdir maps backslashes too.
 * Reached through the programs' dllmaps, plain stand-ins of the screen, the sound card and the
 * window manager, each printing one line of what it was asked:
 *  - gdi32 SetDeviceGammaRamp/GetDeviceGammaRamp: the ramp is kept and read back;
 *  - winmm mixer*: one speaker line with one volume control;
 *  - user32 EnumWindows, GetClassName, GetWindowText, GetWindowInfo, SendMessage over the
 *    top-level windows of the X display; WM_SYSCOMMAND with SC_CLOSE closes the window.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <dirent.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define REAL(name) static __typeof__(name) *real_##name; \
    if (!real_##name) real_##name = (__typeof__(name) *)dlsym(RTLD_NEXT, #name)

static void say(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    fprintf(stderr, "[winhost %d] ", (int)getpid());
    vfprintf(stderr, fmt, ap);
    fputc('\n', stderr);
    va_end(ap);
}

static int ends_with(const char *path, const char *ending)
{
    size_t l = path ? strlen(path) : 0, n = strlen(ending);
    return l > n && strcasecmp(path + l - n, ending) == 0;
}

/* ---------- handles reach the child ---------- */

static int self_is_mono(void);
static int in_forked_child;

pid_t fork(void)
{
    REAL(fork);
    pid_t pid = real_fork();
    if (pid == 0) in_forked_child = self_is_mono();
    return pid;
}

int close(int fd)
{
    REAL(close);
    if (in_forked_child && fd > 2) {
        struct stat st;
        int flags = fcntl(fd, F_GETFD);
        if (flags >= 0 && !(flags & FD_CLOEXEC) && fstat(fd, &st) == 0 && S_ISFIFO(st.st_mode))
            return 0;
    }
    return real_close(fd);
}

/* ---------- programs named by their exe ---------- */

static ssize_t plain_readlink(const char *path, char *buf, size_t size)
{
    REAL(readlink);
    return real_readlink(path, buf, size);
}

static int is_mono_binary(const char *exe)
{
    const char *base = strrchr(exe, '/');
    base = base ? base + 1 : exe;
    return strncmp(base, "mono", 4) == 0;
}

static int self_is_mono(void)
{
    static int known = -1;
    if (known < 0) {
        char exe[4096];
        ssize_t len = plain_readlink("/proc/self/exe", exe, sizeof exe - 1);
        exe[len < 0 ? 0 : len] = 0;
        known = is_mono_binary(exe);
    }
    return known;
}

/* pid of "/proc/PID/<what>" when PID is another process run by mono and this one is mono too */
static int other_mono_pid(const char *path, const char *what)
{
    char exe[4096], link[64];
    int pid, n = 0;
    if (sscanf(path, "/proc/%d/%n", &pid, &n) != 1 || n == 0 || strcmp(path + n, what) != 0)
        return 0;
    if (pid == getpid() || !self_is_mono()) return 0;
    snprintf(link, sizeof link, "/proc/%d/exe", pid);
    ssize_t len = plain_readlink(link, exe, sizeof exe - 1);
    if (len < 0) return 0;
    exe[len] = 0;
    return is_mono_binary(exe) ? pid : 0;
}

/* the file name of a mono process's .exe argument */
static int exe_argument(int pid, char *out, size_t size)
{
    char path[64], cmd[8192];
    snprintf(path, sizeof path, "/proc/%d/cmdline", pid);
    int fd = open(path, O_RDONLY);
    if (fd < 0) return 0;
    ssize_t len = read(fd, cmd, sizeof cmd - 1);
    close(fd);
    if (len <= 0) return 0;
    cmd[len] = 0;
    for (char *arg = cmd; arg < cmd + len; arg += strlen(arg) + 1) {
        if (ends_with(arg, ".exe")) {
            const char *base = arg;
            for (const char *c = arg; *c; c++)
                if (*c == '/' || *c == '\\') base = c + 1;
            snprintf(out, size, "%s", base);
            return 1;
        }
    }
    return 0;
}

static ssize_t named_readlink(const char *path, char *buf, size_t size)
{
    char exe[8192];
    int pid = other_mono_pid(path, "exe");
    if (pid && exe_argument(pid, exe, sizeof exe)) {
        size_t l = strlen(exe);
        if (l > size) l = size;
        memcpy(buf, exe, l);
        if (l < size) buf[l] = 0;
        return (ssize_t)l;
    }
    return plain_readlink(path, buf, size);
}

ssize_t readlink(const char *path, char *buf, size_t size)
{
    return named_readlink(path, buf, size);
}

ssize_t __readlink_chk(const char *path, char *buf, size_t size, size_t buflen)
{
    return named_readlink(path, buf, size < buflen ? size : buflen);
}

/* /proc/PID/maps of another mono process, without the lines of the mono binary */
static FILE *maps_without_mono(int pid, FILE *maps)
{
    char link[64], exe[4096], line[8192];
    snprintf(link, sizeof link, "/proc/%d/exe", pid);
    ssize_t len = plain_readlink(link, exe, sizeof exe - 1);
    FILE *out = tmpfile();
    if (len < 0 || !out) {
        if (out) fclose(out);
        return maps;
    }
    exe[len] = 0;
    while (fgets(line, sizeof line, maps))
        if (!strstr(line, exe)) fputs(line, out);
    fclose(maps);
    rewind(out);
    return out;
}

/* ---------- backslash paths from native code ---------- */

static const char *slashed(const char *path, char *buf, size_t size)
{
    REAL(access);
    if (!path || !strchr(path, '\\') || real_access(path, F_OK) == 0) return path;
    snprintf(buf, size, "%s", path);
    for (char *p = buf; *p; p++)
        if (*p == '\\') *p = '/';
    return buf;
}

static FILE *any_fopen(FILE *(*real)(const char *, const char *), const char *path, const char *mode)
{
    char buf[4096];
    FILE *f = real(slashed(path, buf, sizeof buf), mode);
    int pid;
    if (f && path && (pid = other_mono_pid(path, "maps")))
        return maps_without_mono(pid, f);
    return f;
}

FILE *fopen(const char *path, const char *mode)
{
    REAL(fopen);
    return any_fopen(real_fopen, path, mode);
}

/* on 64-bit glibc fopen64 is fopen */
FILE *fopen64(const char *path, const char *mode) __attribute__((alias("fopen")));

/* ---------- sharing: a file another process writes cannot be opened for writing ---------- */

static int written_by_other(const char *path)
{
    struct stat target, st;
    char name[512], info[128];
    if (stat(path, &target) != 0 || !S_ISREG(target.st_mode)) return 0;
    DIR *proc = opendir("/proc");
    if (!proc) return 0;
    struct dirent *p;
    int found = 0;
    while (!found && (p = readdir(proc))) {
        int pid = atoi(p->d_name);
        if (pid <= 0 || pid == getpid()) continue;
        snprintf(name, sizeof name, "/proc/%d/fd", pid);
        DIR *fds = opendir(name);
        if (!fds) continue;
        struct dirent *f;
        while (!found && (f = readdir(fds))) {
            snprintf(name, sizeof name, "/proc/%d/fd/%s", pid, f->d_name);
            if (f->d_name[0] == '.' || stat(name, &st) != 0 || st.st_dev != target.st_dev || st.st_ino != target.st_ino)
                continue;
            snprintf(name, sizeof name, "/proc/%d/fdinfo/%s", pid, f->d_name);
            FILE *fi = fopen(name, "r");
            unsigned int fl = 0;
            while (fi && fgets(info, sizeof info, fi))
                if (sscanf(info, "flags: %o", &fl) == 1) break;
            if (fi) fclose(fi);
            found = (fl & O_ACCMODE) != O_RDONLY;
        }
        closedir(fds);
    }
    closedir(proc);
    return found;
}

static int shared_open(const char *path, int flags, mode_t mode)
{
    char buf[4096];
    path = slashed(path, buf, sizeof buf);
    if ((flags & O_ACCMODE) != O_RDONLY && !(flags & O_CREAT) && self_is_mono() && written_by_other(path)) {
        errno = EAGAIN;
        return -1;
    }
    REAL(open);
    return real_open(path, flags, mode);
}

int open(const char *path, int flags, ...)
{
    va_list ap;
    va_start(ap, flags);
    mode_t mode = (flags & (O_CREAT | O_TMPFILE)) ? va_arg(ap, mode_t) : 0;
    va_end(ap);
    return shared_open(path, flags, mode);
}

/* on 64-bit glibc open64 is open */
int open64(const char *path, int flags, ...) __attribute__((alias("open")));

/* ---------- .exe and .bat files run whatever their mode bits, .bat by the shell stand-in ---------- */

static int is_bat(const char *path)
{
    return ends_with(path, ".bat");
}

int access(const char *path, int mode)
{
    REAL(access);
    char buf[4096];
    path = slashed(path, buf, sizeof buf);
    if ((mode & X_OK) && (is_bat(path) || ends_with(path, ".exe")) && real_access(path, R_OK) == 0) return 0;
    return real_access(path, mode);
}

int chdir(const char *path)
{
    REAL(chdir);
    char buf[4096];
    return real_chdir(slashed(path, buf, sizeof buf));
}

int execve(const char *path, char *const argv[], char *const envp[])
{
    REAL(execve);
    char buf[4096], shell[4096];
    path = slashed(path, buf, sizeof buf);
    if (is_bat(path)) {
        const char *dirs = getenv("PATH");
        while (dirs && *dirs) {
            size_t n = strcspn(dirs, ":");
            snprintf(shell, sizeof shell, "%.*s/xdg-open", (int)n, dirs);
            if (access(shell, X_OK) == 0) {
                char *const args[] = { shell, (char *)path, NULL };
                return real_execve(shell, args, envp);
            }
            dirs += n + (dirs[n] == ':');
        }
    }
    return real_execve(path, argv, envp);
}

/* ---------- gdi32: the screen's gamma ramp ---------- */

static unsigned short gamma_ramp[3 * 256];

int SetDeviceGammaRamp(void *hdc, void *ramp)
{
    int identity = 1;
    memcpy(gamma_ramp, ramp, sizeof gamma_ramp);
    for (int i = 0; i < 3 * 256; i++)
        if (gamma_ramp[i] != (i % 256) * 257) identity = 0;
    say("SetDeviceGammaRamp(hdc=%p) r[0]=%u r[128]=%u r[255]=%u%s", hdc, gamma_ramp[0],
        gamma_ramp[128], gamma_ramp[255], identity ? " identity" : "");
    return 1;
}

int GetDeviceGammaRamp(void *hdc, void *ramp)
{
    say("GetDeviceGammaRamp(hdc=%p)", hdc);
    memcpy(ramp, gamma_ramp, sizeof gamma_ramp);
    return 1;
}

/* ---------- winmm: one speaker line with one volume control ---------- */

#define MIXERLINE_COMPONENTTYPE_DST_SPEAKERS 4
#define MIXERCONTROL_CONTROLTYPE_VOLUME 0x50030001
#define MIXERR_INVALLINE 1024
#define MIXERR_INVALCONTROL 1025

/* the layouts of AudioMixerHelper's structures */
struct mixerline {
    int cbStruct, dwDestination, dwSource, dwLineID, fdwLine, dwUser, dwComponentType, cChannels,
        cConnections, cControls;
    char szShortName[16], szName[64];
    int dwType, dwDeviceID, wMid, wPid, vDriverVersion;
    char szPname[32];
};
struct mixerlinecontrols {
    int cbStruct, dwLineID, dwControl, cControls, cbmxctrl;
    void *pamxctrl;
};
struct mixercontrol {
    int cbStruct, dwControlID, dwControlType, fdwControl, cMultipleItems;
    char szShortName[16], szName[64];
    int lMinimum, lMaximum, reserved;
};
struct mixercontroldetails {
    int cbStruct, dwControlID, cChannels, item, cbDetails;
    void *paDetails;
};

static int speaker_volume = 65535;

int mixerOpen(int *phmx, int uMxId, int dwCallback, int dwInstance, int fdwOpen)
{
    say("mixerOpen(device=%d)", uMxId);
    *phmx = 1;
    return 0;
}

int mixerGetLineInfoA(int hmx, struct mixerline *line, int flags)
{
    say("mixerGetLineInfoA(hmx=%d, componentType=%d)", hmx, line->dwComponentType);
    if (line->dwComponentType != MIXERLINE_COMPONENTTYPE_DST_SPEAKERS) return MIXERR_INVALLINE;
    line->dwLineID = 1;
    line->cChannels = 1;
    line->cControls = 1;
    snprintf(line->szShortName, sizeof line->szShortName, "Speakers");
    snprintf(line->szName, sizeof line->szName, "Speakers");
    return 0;
}

int mixerGetLineControlsA(int hmx, struct mixerlinecontrols *lc, int flags)
{
    say("mixerGetLineControlsA(hmx=%d, line=%d, controlType=0x%x)", hmx, lc->dwLineID, lc->dwControl);
    if (lc->dwLineID != 1 || lc->dwControl != MIXERCONTROL_CONTROLTYPE_VOLUME) return MIXERR_INVALCONTROL;
    struct mixercontrol c = { sizeof c, 1, MIXERCONTROL_CONTROLTYPE_VOLUME, 0, 0, "Volume", "Volume", 0, 65535, 0 };
    memcpy(lc->pamxctrl, &c, (size_t)lc->cbmxctrl < sizeof c ? (size_t)lc->cbmxctrl : sizeof c);
    return 0;
}

int mixerGetControlDetailsA(int hmx, struct mixercontroldetails *d, int flags)
{
    say("mixerGetControlDetailsA(hmx=%d, control=%d) = %d", hmx, d->dwControlID, speaker_volume);
    if (d->dwControlID != 1) return MIXERR_INVALCONTROL;
    *(int *)d->paDetails = speaker_volume;
    return 0;
}

int mixerSetControlDetails(int hmx, struct mixercontroldetails *d, int flags)
{
    if (d->dwControlID != 1) return MIXERR_INVALCONTROL;
    speaker_volume = *(int *)d->paDetails;
    say("mixerSetControlDetails(hmx=%d, control=%d, volume=%d)", hmx, d->dwControlID, speaker_volume);
    return 0;
}

int mixerClose(int hmx)
{
    say("mixerClose(hmx=%d)", hmx);
    return 0;
}

/* ---------- user32: the top-level windows of the X display ---------- */

#define WM_SYSCOMMAND 0x0112
#define SC_CLOSE 0xF060

/* a window that closes between two calls is no error here, as a stale handle is none on Windows */
static int ignore_x_error(Display *d, XErrorEvent *e)
{
    return 0;
}

static Display *display(void)
{
    static Display *d;
    if (!d && (d = XOpenDisplay(NULL))) XSetErrorHandler(ignore_x_error);
    return d;
}

typedef int (*enum_windows_proc)(void *hwnd, int lparam);

int EnumWindows(enum_windows_proc proc, int lparam)
{
    Display *d = display();
    Window root, parent, *children = NULL;
    unsigned int n = 0;
    if (!d || !XQueryTree(d, DefaultRootWindow(d), &root, &parent, &children, &n)) return 0;
    say("EnumWindows: %u top-level windows", n);
    for (unsigned int i = 0; i < n; i++)
        if (!proc((void *)children[i], lparam)) break;
    if (children) XFree(children);
    return 1;
}

int GetClassName(void *hwnd, char *buf, int size)
{
    XClassHint hint = { NULL, NULL };
    Display *d = display();
    buf[0] = 0;
    if (d && XGetClassHint(d, (Window)hwnd, &hint)) {
        snprintf(buf, (size_t)size, "%s", hint.res_class ? hint.res_class : "");
        XFree(hint.res_name);
        XFree(hint.res_class);
    }
    say("GetClassName(%p) = \"%s\"", hwnd, buf);
    return (int)strlen(buf);
}

int GetWindowText(void *hwnd, char *buf, int size)
{
    Display *d = display();
    XTextProperty name;
    char **list = NULL;
    int count = 0;
    buf[0] = 0;
    if (d && XGetWMName(d, (Window)hwnd, &name) && name.value) {
        if (Xutf8TextPropertyToTextList(d, &name, &list, &count) >= Success && count > 0) {
            snprintf(buf, (size_t)size, "%s", list[0]);
            XFreeStringList(list);
        } else {
            snprintf(buf, (size_t)size, "%s", (char *)name.value);
        }
        XFree(name.value);
    }
    say("GetWindowText(%p) = \"%s\"", hwnd, buf);
    return (int)strlen(buf);
}

struct rect { int left, top, right, bottom; };
struct windowinfo {
    unsigned int cbSize;
    struct rect rcWindow, rcClient;
    unsigned int dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
    unsigned short atomWindowType, wCreatorVersion;
};

int GetWindowInfo(void *hwnd, struct windowinfo *info)
{
    XWindowAttributes a;
    Display *d = display();
    say("GetWindowInfo(%p)", hwnd);
    if (!d || !XGetWindowAttributes(d, (Window)hwnd, &a)) return 0;
    memset(info, 0, sizeof *info);
    info->cbSize = sizeof *info;
    info->rcWindow = (struct rect){ a.x, a.y, a.x + a.width + 2 * a.border_width, a.y + a.height + 2 * a.border_width };
    info->rcClient = (struct rect){ a.x + a.border_width, a.y + a.border_width, a.x + a.border_width + a.width, a.y + a.border_width + a.height };
    info->cxWindowBorders = info->cyWindowBorders = (unsigned int)a.border_width;
    info->dwWindowStatus = a.map_state == IsViewable;
    return 1;
}

int SendMessage(void *hwnd, unsigned int msg, int wparam, int lparam)
{
    Display *d = display();
    say("SendMessage(%p, msg=0x%x, wParam=0x%x, lParam=%d)", hwnd, msg, wparam, lparam);
    if (!d || msg != WM_SYSCOMMAND || wparam != SC_CLOSE) return 0;
    Atom del = XInternAtom(d, "WM_DELETE_WINDOW", False), *protocols = NULL;
    int n = 0, polite = 0;
    if (XGetWMProtocols(d, (Window)hwnd, &protocols, &n)) {
        for (int i = 0; i < n; i++)
            if (protocols[i] == del) polite = 1;
        XFree(protocols);
    }
    if (polite) {
        XEvent e;
        memset(&e, 0, sizeof e);
        e.xclient.type = ClientMessage;
        e.xclient.window = (Window)hwnd;
        e.xclient.message_type = XInternAtom(d, "WM_PROTOCOLS", False);
        e.xclient.format = 32;
        e.xclient.data.l[0] = (long)del;
        e.xclient.data.l[1] = CurrentTime;
        XSendEvent(d, (Window)hwnd, False, NoEventMask, &e);
    } else {
        XDestroyWindow(d, (Window)hwnd);
    }
    XFlush(d);
    return 0;
}
