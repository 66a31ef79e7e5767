/* Stand-in for the user32.dll entry points that the programs call on their jobs' paths and that
   Mono does not have. There is no Windows window manager here, so each does the plain thing:
   ReleaseCapture lets go of nothing and succeeds; the window searches and SendMessage work on the
   X windows of the display (below, after PostMessage). Mapped by <dllmap dll="user32.dll"> in the
   config files beside the assemblies. */

int ReleaseCapture(void)
{
	return 1;
}

/* No window manager to reparent under: the window stays where it is and had no parent before. */
void *SetParent(void *hWndChild, void *hWndNewParent)
{
	return 0;
}

/* Stand-in for the setupapi.dll device list that Misc.IO's DeviceManager reads at the programs' start (mapped by
   <dllmap dll="setupapi.dll"> of Misc.IO.dll.config): the present devices are the entries of
   /sys/bus/<bus>/devices, their instance ids "<bus>\<name>". */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int count; char ids[4096][128]; } DevSet;
typedef struct { int cbSize; unsigned char ClassGuid[16]; int DevInst; void *Reserved; } SP_DEVINFO_DATA;

void *SetupDiGetClassDevs(void *classGuid, void *enumerator, void *hwndParent, int flags)
{
	DevSet *set = calloc(1, sizeof(DevSet));
	DIR *buses = opendir("/sys/bus");
	struct dirent *b, *d;
	char path[512];
	if (!buses) return set;
	while ((b = readdir(buses)) && set->count < 4096) {
		if (b->d_name[0] == '.') continue;
		snprintf(path, sizeof path, "/sys/bus/%s/devices", b->d_name);
		DIR *devs = opendir(path);
		if (!devs) continue;
		while ((d = readdir(devs)) && set->count < 4096)
			if (d->d_name[0] != '.')
				snprintf(set->ids[set->count++], 128, "%s\\%s", b->d_name, d->d_name);
		closedir(devs);
	}
	closedir(buses);
	return set;
}

int SetupDiEnumDeviceInfo(void *set, int index, SP_DEVINFO_DATA *data)
{
	if (index >= ((DevSet *)set)->count) return 0;
	data->DevInst = index;
	return 1;
}

int SetupDiGetDeviceInstanceId(void *set, SP_DEVINFO_DATA *data, char *id, int size, int *required)
{
	const char *s = ((DevSet *)set)->ids[data->DevInst];
	*required = strlen(s) + 1;
	if (*required > size) return 0;
	strcpy(id, s);
	return 1;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
	free(set);
	return 1;
}

/* kernel32 and CRT entry points of 008 DiscSpeed's disk test (kernel32.dll and msvcrt.dll mapped
   here by DiscSpeed.dll.config): the test file is a plain file, a handle is its descriptor. */
#include <fcntl.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

void *VirtualAlloc(void *address, unsigned size, unsigned type, unsigned protect)
{
	void *p = 0;
	return posix_memalign(&p, 4096, size) == 0 ? p : 0;
}

int VirtualFree(void *address, unsigned size, unsigned type)
{
	free(address);
	return 1;
}

void *new(unsigned size)
{
	return malloc(size);
}

void delete(void *p)
{
	free(p);
}

/* GENERIC_WRITE 0x40000000 / GENERIC_READ 0x80000000; CREATE_ALWAYS 2 / OPEN_EXISTING 3;
   FILE_FLAG_WRITE_THROUGH 0x80000000 makes every write synchronous */
void *CreateFileA(const char *name, unsigned access, unsigned share, void *security, unsigned disposition, unsigned flags, void *templ)
{
	int mode = (access & 0x40000000) ? ((access & 0x80000000) ? O_RDWR : O_WRONLY) : O_RDONLY;
	if (disposition == 2)
		mode |= O_CREAT | O_TRUNC;
	if (flags & 0x80000000)
		mode |= O_SYNC;
	int fd = open(name, mode, 0644);
	return (void *)(long)(fd < 0 ? -1 : fd);
}

int WriteFile(void *file, const void *buf, unsigned size, unsigned *written, void *overlapped)
{
	unsigned done = 0;
	while (done < size) {
		long n = write((int)(long)file, (const char *)buf + done, size - done);
		if (n <= 0)
			break;
		done += n;
	}
	*written = done;
	return done == size;
}

int ReadFile(void *file, void *buf, unsigned size, unsigned *got, void *overlapped)
{
	unsigned done = 0;
	while (done < size) {
		long n = read((int)(long)file, (char *)buf + done, size - done);
		if (n < 0)
			return 0;
		if (n == 0)
			break;
		done += n;
	}
	*got = done;
	return 1;
}

int FlushFileBuffers(void *file)
{
	return fsync((int)(long)file) == 0;
}

/* a null handle is no descriptor (0 would be stdin) */
int CloseHandle(void *handle)
{
	return handle != 0 && close((int)(long)handle) == 0;
}

int DeleteFileA(const char *name)
{
	return unlink(name) == 0;
}

unsigned GetTickCount(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return (unsigned)(t.tv_sec * 1000 + t.tv_nsec / 1000000);
}

void Sleep(unsigned ms)
{
	usleep(ms * 1000);
}

/* there are no waitable objects here: a null or unknown handle fails at once (WAIT_FAILED) */
unsigned WaitForSingleObject(void *handle, unsigned ms)
{
	return 0xFFFFFFFF;
}

/* kernel32 (033 LogicalDrive): a drive is a folder. GetDriveType: 5 (CD/DVD) for a mount point of
   an iso9660/udf file system, 3 (fixed) for another folder, 1 (no root) when there is no folder.
   GetVolumeInformation: the label is the folder's name (a link's, the folder it leads to), the serial number its device
   and inode. */
#include <sys/stat.h>

int GetDriveType(const char *root)
{
	struct stat st;
	char dev[512], dir[512], type[64];
	int result = 3;
	if (root == NULL || stat(root, &st) != 0 || !S_ISDIR(st.st_mode))
		return 1;
	FILE *mounts = fopen("/proc/mounts", "r");
	if (mounts == NULL)
		return result;
	while (fscanf(mounts, "%511s %511s %63s %*[^\n]", dev, dir, type) == 3)
		if (strcmp(dir, root) == 0 && (strcmp(type, "iso9660") == 0 || strcmp(type, "udf") == 0))
			result = 5;
	fclose(mounts);
	return result;
}

int GetVolumeInformation(const char *root, char *name, int nameSize, int *serial, int *maxComponent, int *flags, char *fsName, int fsNameSize)
{
	struct stat st;
	char real[4096];
	if (root == NULL || stat(root, &st) != 0 || !S_ISDIR(st.st_mode))
		return 0;
	if (realpath(root, real) != NULL) /* a link (such as a drive root "f:\") is named after the folder it leads to */
		root = real;
	size_t len = strlen(root);
	while (len > 1 && root[len - 1] == '/')
		len--;
	const char *start = root + len;
	while (start > root && start[-1] != '/')
		start--;
	if (name != NULL && nameSize > 0)
		snprintf(name, nameSize, "%.*s", (int)(root + len - start), start);
	if (serial != NULL)
		*serial = (int)(st.st_dev ^ st.st_ino);
	if (maxComponent != NULL)
		*maxComponent = 255;
	if (flags != NULL)
		*flags = 0;
	if (fsName != NULL && fsNameSize > 0)
		fsName[0] = 0;
	return 1;
}

/* user32 posted messages (Messages.PostMessage of Misc.IO) and screen size (075 MonitorTaskbarPosition),
   on the X display that Mono's Windows Forms use ($DISPLAY). libX11 is opened at the first call,
   so building needs no X headers. Under Mono a window handle is its X window id, and Mono's X11
   driver takes a ClientMessage of type "_SWF_PostMessageAtom" carrying hwnd, msg, wParam, lParam as
   a message posted to that window, from any process. The screen is the default screen; its work
   area is the window manager's _NET_WORKAREA, the whole screen where no window manager sets one.
   Other metrics and other SystemParametersInfo actions are unknown here: 0, as Windows answers. */
#include <dlfcn.h>

#define X(ret, name, args) ((ret (*) args) x11(#name))

typedef struct { int type; unsigned long serial; int send_event; void *display; unsigned long window;
	unsigned long message_type; int format; long l[5]; } XClientMessageEvent;
typedef union { XClientMessageEvent xclient; long pad[24]; } XEvent;
typedef struct { int left, top, right, bottom; } RECT;

static void *x11(const char *name)
{
	static void *lib;
	if (!lib)
		lib = dlopen("libX11.so.6", RTLD_LAZY);
	return dlsym(lib, name);
}

/* Mono's embedding API, which the process (mono) exports: the calls into its Windows Forms that SendMessage makes (below) */
#define Mono(ret, name, args) ((ret (*) args) mono(#name))

static void *mono(const char *name)
{
	static void *self;
	if (!self)
		self = dlopen(0, RTLD_LAZY);
	return dlsym(self, name);
}

static void Listen(void);
static int domain;

/* Opened at the first call, when this process begins to take what other processes send to its windows (Listen);
   the application domain of the last call is the one whose windows they are (the tests run the program in one of
   its own). */
static void *display(void)
{
	static void *d;
	if (!d)
	{
		d = X(void *, XOpenDisplay, (const char *))(0);
		Listen();
	}
	domain = Mono(int, mono_domain_get_id, (void *))(Mono(void *, mono_domain_get, (void))());
	return d;
}

static unsigned long atom(void *d, const char *name)
{
	return X(unsigned long, XInternAtom, (void *, const char *, int))(d, name, 0);
}

int PostMessage(void *hWnd, unsigned msg, long wParam, long lParam)
{
	void *d = display();
	XEvent e = { { 33 } };	/* ClientMessage */
	if (!d)
		return 0;
	e.xclient.display = d;
	e.xclient.window = (unsigned long)hWnd;
	e.xclient.message_type = atom(d, "_SWF_PostMessageAtom");
	e.xclient.format = 32;
	e.xclient.l[0] = (long)hWnd;
	e.xclient.l[1] = msg;
	e.xclient.l[2] = wParam;
	e.xclient.l[3] = lParam;
	int sent = X(int, XSendEvent, (void *, unsigned long, int, long, XEvent *))(d, e.xclient.window, 0, 0, &e);
	X(int, XFlush, (void *))(d);
	return sent != 0;
}

/* SM_CXSCREEN 0, SM_CYSCREEN 1 */
int GetSystemMetrics(int index)
{
	void *d = display();
	if (!d || index > 1)
		return 0;
	int screen = X(int, XDefaultScreen, (void *))(d);
	return index == 0 ? X(int, XDisplayWidth, (void *, int))(d, screen) : X(int, XDisplayHeight, (void *, int))(d, screen);
}

/* SPI_GETWORKAREA 48: pvParam is a RECT */
int SystemParametersInfo(unsigned action, unsigned param, void *pvParam, unsigned winIni)
{
	void *d = display();
	RECT *r = pvParam;
	unsigned long type, count = 0, after;
	long *area = 0;
	int format;
	if (!d || action != 48)
		return 0;
	X(int, XGetWindowProperty, (void *, unsigned long, unsigned long, long, long, int, unsigned long, unsigned long *,
		int *, unsigned long *, unsigned long *, long **))(d, X(unsigned long, XDefaultRootWindow, (void *))(d),
		atom(d, "_NET_WORKAREA"), 0, 4, 0, 6 /* XA_CARDINAL */, &type, &format, &count, &after, &area);
	r->left = count == 4 ? area[0] : 0;
	r->top = count == 4 ? area[1] : 0;
	r->right = count == 4 ? area[0] + area[2] : GetSystemMetrics(0);
	r->bottom = count == 4 ? area[1] + area[3] : GetSystemMetrics(1);
	if (area)
		X(int, XFree, (void *))(area);
	return 1;
}

/* user32 window search and messages, on the same X display. Under Mono a control is two X windows: an
   outer one that holds its name (WM_NAME, the control's text) and, inside it, its handle, which holds
   the outer windows of its children. Windows here have no classes (Mono's X windows carry none): a
   class name the caller gives is looked for as the window's name, the window name where no class is
   given; the taskbar host stand-in (stubs/LORRETOR.Taskbar) names its windows after the classes the
   program looks for. */
#include <unistd.h>

typedef int (*EnumChildProc)(void *hWnd, long lParam);

/* The X children of a window (of the root for 0), freed with XFree. */
static unsigned Children(void *d, unsigned long w, unsigned long **children)
{
	unsigned long root, parent;
	unsigned count = 0;
	*children = 0;
	if (!w)
		w = X(unsigned long, XDefaultRootWindow, (void *))(d);
	X(int, XQueryTree, (void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *))(d, w,
		&root, &parent, children, &count);
	return count;
}

static unsigned long Parent(void *d, unsigned long w)
{
	unsigned long root, parent = 0, *children = 0;
	unsigned count;
	X(int, XQueryTree, (void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *))(d, w,
		&root, &parent, &children, &count);
	if (children)
		X(int, XFree, (void *))(children);
	return parent == root ? 0 : parent;
}

/* The handle of the control whose outer window this is (0 for an X window of no control). */
static unsigned long Handle(void *d, unsigned long outer)
{
	unsigned long *children, handle;
	handle = Children(d, outer, &children) > 0 ? children[0] : 0;
	if (children)
		X(int, XFree, (void *))(children);
	return handle;
}

static int Named(void *d, unsigned long outer, const char *className, const char *windowName)
{
	const char *wanted = className ? className : windowName;
	char *name = 0;
	int match;
	if (!wanted)
		return 1;
	X(int, XFetchName, (void *, unsigned long, char **))(d, outer, &name);
	match = strcmp(name ? name : "", wanted) == 0;
	if (name)
		X(int, XFree, (void *))(name);
	return match;
}

/* The first child of the parent (of the screen for 0) after childAfter with the name. */
void *FindWindowEx(void *parent, void *childAfter, const char *className, const char *windowName)
{
	void *d = display();
	unsigned long *children, found = 0;
	unsigned i, count;
	int after = childAfter == 0;
	if (!d)
		return 0;
	count = Children(d, (unsigned long)parent, &children);
	for (i = 0; i < count && !found; i++)
	{
		unsigned long handle = Handle(d, children[i]);
		if (handle && after && Named(d, children[i], className, windowName))
			found = handle;
		after = after || (handle && handle == (unsigned long)childAfter);
	}
	if (children)
		X(int, XFree, (void *))(children);
	return (void *)found;
}

void *FindWindow(const char *className, const char *windowName)
{
	return FindWindowEx(0, 0, className, windowName);
}

/* Each child, then its children, until the callback answers 0. */
static int Enumerate(void *d, unsigned long w, EnumChildProc callback, long lParam)
{
	unsigned long *children;
	unsigned i, count = Children(d, w, &children);
	int go = 1;
	for (i = 0; i < count && go; i++)
	{
		unsigned long handle = Handle(d, children[i]);
		if (handle)
			go = callback((void *)handle, lParam) && Enumerate(d, handle, callback, lParam);
	}
	if (children)
		X(int, XFree, (void *))(children);
	return go;
}

int EnumChildWindows(void *parent, EnumChildProc callback, long lParam)
{
	void *d = display();
	return d && Enumerate(d, (unsigned long)parent, callback, lParam);
}

/* The handle of the control holding the window's outer window; 0 for a top-level window. */
void *GetParent(void *hWnd)
{
	void *d = display();
	unsigned long outer = d && hWnd ? Parent(d, (unsigned long)hWnd) : 0;
	return (void *)(outer ? Parent(d, outer) : 0);
}

/* The process of the window's X client (the X server knows each client's process: X-Resource, libXRes); 0 for none. */
static int WindowProcess(void *d, unsigned long w)
{
	static void *res;
	typedef struct { unsigned long client; unsigned mask; } Spec;
	typedef struct { Spec spec; long length; void *value; } Id;
	Spec spec = { w, 2 };	/* XRES_CLIENT_ID_PID_MASK */
	Id *ids = 0;
	long count = 0;
	int pid = 0;
	if (!res)
		res = dlopen("libXRes.so.1", RTLD_LAZY);
	if (!res || ((int (*)(void *, long, Spec *, long *, Id **))dlsym(res, "XResQueryClientIds"))(d, 1, &spec, &count, &ids) != 0)
		return 0;	/* not Success */
	if (count > 0)
		pid = ((int (*)(Id *))dlsym(res, "XResGetClientPid"))(ids);
	((void (*)(long, Id *))dlsym(res, "XResClientIdsDestroy"))(count, ids);
	return pid > 0 ? pid : 0;
}

/* The window's process, asked of the X server in one request, so that a search sending to each window of the screen
   takes one a window (a window closed meanwhile is its client's still, whose process finds no control for it and
   answers 0); its thread is not known here, so the answer is the process too (0: none). */
unsigned GetWindowThreadProcessId(void *hWnd, unsigned *processId)
{
	void *d = display();
	unsigned pid = d && hWnd ? WindowProcess(d, (unsigned long)hWnd) : 0;
	if (processId)
		*processId = pid;
	return pid;
}

/* SendMessage to another process's window waits, as on Windows, until that window has handled the message, and
   meanwhile the waiting thread handles what other processes send to its own windows. Each process takes such messages
   on a socket named by its process id (Listen), one connection each, and hands each to its window's thread, through
   Control.BeginInvoke, or to that thread while it waits in SendMessage (Serve), which calls the window procedure
   (Mono's NativeWindow.WndProc) and answers with its result. The wait is bounded, as SendMessageTimeout's: a window
   that has not answered in 5 s gets 0. A process that takes none (it has not opened the display here) gets the message
   as PostMessage hands it on. WM_COPYDATA (0x4A), whose data stays in this process, is refused, as PostMessage refuses
   it. A window of this process has no window procedure to reach from here: nothing is sent. */
#include <poll.h>
#include <pthread.h>
#include <stddef.h>
#include <sys/socket.h>
#include <sys/un.h>

typedef struct { long hWnd, msg, wParam, lParam; } Sent;
typedef struct Received { Sent m; int fd; unsigned control; struct Received *next; } Received;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Received *received;

static struct sockaddr_un Address(int pid, socklen_t *length)
{
	struct sockaddr_un a = { AF_UNIX };	/* an abstract name: sun_path begins with 0 */
	*length = offsetof(struct sockaddr_un, sun_path) + 1 + snprintf(a.sun_path + 1, sizeof a.sun_path - 1, "win32-SendMessage-%d", pid);
	return a;
}

static void *Class(const char *image, const char *space, const char *name)
{
	return Mono(void *, mono_class_from_name, (void *, const char *, const char *))(Mono(void *, mono_image_loaded, (const char *))(image), space, name);
}

static void *Forms(const char *name)
{
	return Class("System.Windows.Forms", "System.Windows.Forms", name);
}

/* The method's result, boxed; 0 when it threw. On an object the method is the object's override. */
static void *Invoke(void *klass, const char *name, int count, void *obj, void **args)
{
	void *exception = 0, *method = Mono(void *, mono_class_get_method_from_name, (void *, const char *, int))(klass, name, count);
	if (obj)
		method = Mono(void *, mono_object_get_virtual_method, (void *, void *))(obj, method);
	return Mono(void *, mono_runtime_invoke, (void *, void *, void **, void **))(method, obj, args, &exception);
}

static void *Unbox(void *obj)
{
	return Mono(void *, mono_object_unbox, (void *))(obj);
}

/* Calls the window procedure of each message received for a window of this thread and answers with its result.
   WM_USER + 1 (0x401) is Mono's mouse-enter, which its controls take for themselves where a control on Windows hands the
   number on to DefWndProc: sent from another process it is never Mono's, so it goes to the control's DefWndProc. */
static void Serve(void)
{
	Received **p = &received, *r;
	pthread_mutex_lock(&lock);
	while ((r = *p))
	{
		void *control = Mono(void *, mono_gchandle_get_target, (unsigned))(r->control);
		void *required = Invoke(Forms("Control"), "get_InvokeRequired", 0, control, 0), *result = 0;
		int msg = r->m.msg;
		void *args[] = { &r->m.hWnd, &msg, &r->m.wParam, &r->m.lParam };
		long answer;
		if (!required || *(char *)Unbox(required))
		{
			p = &r->next;
			continue;
		}
		*p = r->next;
		pthread_mutex_unlock(&lock);
		if (msg == 0x401)
		{
			args[0] = Unbox(Invoke(Forms("Message"), "Create", 4, 0, args));
			Invoke(Forms("Control"), "DefWndProc", 1, control, args);
		}
		else
			result = Invoke(Forms("NativeWindow"), "WndProc", 4, 0, args);
		answer = result ? *(long *)Unbox(result) : 0;
		send(r->fd, &answer, sizeof answer, MSG_NOSIGNAL);
		close(r->fd);
		Mono(void, mono_gchandle_free, (unsigned))(r->control);
		free(r);
		pthread_mutex_lock(&lock);
		p = &received;
	}
	pthread_mutex_unlock(&lock);
}

static void *root;

/* Takes the messages sent to this process: one for a control's window waits in the list for its thread, which is
   asked to call Serve (a delegate of the function, through Control.BeginInvoke); another is answered 0 at once. The
   thread calls the runtime only while attached to it, one message long (to the root domain, then in the windows'
   one), and waits for the next wholly detached: an attached thread blocked here would stall each collection. */
static void *Take(void *server)
{
	Sent m;
	for (;;)
	{
		int fd = accept((int)(long)server, 0, 0);
		void *d = 0, *serve = (void *)Serve, *control = 0, *thread = 0;
		void *args[2] = { &m.hWnd };
		long answer = 0;
		if (fd < 0)
			continue;
		if (recv(fd, &m, sizeof m, 0) == sizeof m)
		{
			thread = Mono(void *, mono_thread_attach, (void *))(root);
			d = Mono(void *, mono_domain_get_by_id, (int))(domain);
		}
		if (d && Mono(int, mono_domain_set, (void *, int))(d, 0))
			control = Invoke(Forms("Control"), "FromHandle", 1, 0, args);
		if (control)
		{
			Received *r = calloc(1, sizeof *r), **p;
			r->m = m;
			r->fd = fd;
			r->control = Mono(unsigned, mono_gchandle_new, (void *, int))(control, 0);
			pthread_mutex_lock(&lock);
			for (p = &received; *p; p = &(*p)->next)
				;
			*p = r;
			pthread_mutex_unlock(&lock);
			args[0] = &serve;
			args[1] = Mono(void *, mono_type_get_object, (void *, void *))(d, Mono(void *, mono_class_get_type, (void *))(Forms("MethodInvoker")));
			args[0] = Invoke(Class("mscorlib", "System.Runtime.InteropServices", "Marshal"), "GetDelegateForFunctionPointer", 2, 0, args);
			Invoke(Forms("Control"), "BeginInvoke", 1, control, args);
		}
		else
		{
			send(fd, &answer, sizeof answer, MSG_NOSIGNAL);
			close(fd);
		}
		if (thread)
		{
			Mono(void, mono_thread_detach, (void *))(thread);
			Mono(void, mono_thread_info_detach, (void))();
		}
	}
	return 0;
}

static void Listen(void)
{
	socklen_t length;
	struct sockaddr_un a = Address(getpid(), &length);
	int server = socket(AF_UNIX, SOCK_SEQPACKET, 0);
	pthread_t thread;
	root = Mono(void *, mono_get_root_domain, (void))();
	if (bind(server, (struct sockaddr *)&a, length) == 0 && listen(server, 16) == 0)
		pthread_create(&thread, 0, Take, (void *)(long)server);
}

long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
	unsigned pid = GetWindowThreadProcessId(hWnd, 0), start = GetTickCount();
	Sent m = { (long)hWnd, msg, wParam, lParam };
	struct pollfd answer = { -1, POLLIN };
	socklen_t length;
	struct sockaddr_un a = Address(pid, &length);
	long result = 0;
	if (pid == 0 || pid == (unsigned)getpid() || msg == 0x4A)
		return 0;
	answer.fd = socket(AF_UNIX, SOCK_SEQPACKET, 0);
	if (connect(answer.fd, (struct sockaddr *)&a, length) != 0)
		PostMessage(hWnd, msg, wParam, lParam);
	else if (send(answer.fd, &m, sizeof m, MSG_NOSIGNAL) == sizeof m)
	{
		do
			Serve();
		while (poll(&answer, 1, 10) <= 0 && GetTickCount() - start < 5000);
		recv(answer.fd, &result, sizeof result, MSG_DONTWAIT);
	}
	close(answer.fd);
	return result;
}

static void *gdiplusCall(const char *name)
{
	static void *gdiplus;
	if (!gdiplus)
		gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
	return gdiplus ? dlsym(gdiplus, name) : 0;
}

/* gdi32's DeleteObject for the bitmap handles Mono's Bitmap.GetHbitmap makes (015's OSD panel; gdi32.dll mapped
   here by BraviVia.BaseControls.dll.config): there such a handle is a GDI+ image of libgdiplus, released as one. */
int DeleteObject(void *handle)
{
	void *dispose = gdiplusCall("GdipDisposeImage");
	return dispose && handle && ((int (*)(void *))dispose)(handle) == 0;
}

/* user32's window rectangle and window device context of 093's player frame drawer, which paints the frame of a
   picture-in-picture window on WM_NCPAINT: the rectangle on the screen of the control's outer X window (the one that
   holds its frame), and as that window's device context a libgdiplus graphics on it (under Mono an HDC is a GDI+
   graphics, what Graphics.FromHdc takes), which ReleaseDC deletes. */
static unsigned long Outer(void *d, void *hWnd)
{
	unsigned long outer = Parent(d, (unsigned long)hWnd);
	return outer ? outer : (unsigned long)hWnd;
}

int GetWindowRect(void *hWnd, RECT *rect)
{
	void *d = display();
	unsigned long outer, root, child;
	int x, y;
	unsigned width, height, border, depth;
	if (!d)
		return 0;
	outer = Outer(d, hWnd);
	if (!X(int, XGetGeometry, (void *, unsigned long, unsigned long *, int *, int *, unsigned *, unsigned *, unsigned *,
		unsigned *))(d, outer, &root, &x, &y, &width, &height, &border, &depth))
		return 0;
	X(int, XTranslateCoordinates, (void *, unsigned long, unsigned long, int, int, int *, int *, unsigned long *))(d, outer,
		root, 0, 0, &x, &y, &child);
	rect->left = x;
	rect->top = y;
	rect->right = x + width;
	rect->bottom = y + height;
	return 1;
}

void *GetDCEx(void *hWnd, void *clip, unsigned flags)
{
	void *d = display(), *graphics = 0;
	if (!d)
		return 0;
	((int (*)(unsigned long, void *, void **))gdiplusCall("GdipCreateFromXDrawable_linux"))(Outer(d, hWnd), d, &graphics);
	return graphics;
}

int ReleaseDC(void *hWnd, void *hdc)
{
	int deleted = hdc && ((int (*)(void *))gdiplusCall("GdipDeleteGraphics"))(hdc) == 0;
	X(int, XFlush, (void *))(display());
	return deleted;
}

/* kernel32's private-profile calls of 073's remote-control page (kernel32.dll mapped here by PMC.Settings.dll.config):
   an INI file of [section] headers and key=value lines; the file name's backslashes are path separators. */
#include <strings.h>

static FILE *OpenIni(const char *fileName, const char *mode)
{
	char path[4096];
	int i;
	strncpy(path, fileName, sizeof(path) - 1);
	path[sizeof(path) - 1] = 0;
	for (i = 0; path[i]; i++)
		if (path[i] == '\\')
			path[i] = '/';
	return fopen(path, mode);
}

/* Whether the line is the header of the section; else, with section = 0, whether it is any header. */
static int IsSection(const char *line, const char *section)
{
	size_t n;
	while (*line == ' ' || *line == '\t')
		line++;
	if (*line != '[')
		return 0;
	if (!section)
		return 1;
	n = strlen(section);
	return strncasecmp(line + 1, section, n) == 0 && line[1 + n] == ']';
}

/* The value of the key's line, or 0 when the line is not that key's. */
static const char *ValueOf(const char *line, const char *key)
{
	size_t n = strlen(key);
	while (*line == ' ' || *line == '\t')
		line++;
	if (strncasecmp(line, key, n) != 0)
		return 0;
	line += n;
	while (*line == ' ' || *line == '\t')
		line++;
	return *line == '=' ? line + 1 : 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue, char *returned, int size, const char *fileName)
{
	char line[4096];
	const char *value = defaultValue ? defaultValue : "";
	int inSection = 0;
	FILE *f = OpenIni(fileName, "r");
	while (f && fgets(line, sizeof(line), f))
	{
		line[strcspn(line, "\r\n")] = 0;
		if (IsSection(line, 0))
			inSection = IsSection(line, section);
		else if (inSection && ValueOf(line, key))
		{
			value = ValueOf(line, key);
			while (*value == ' ' || *value == '\t')
				value++;
			break;
		}
	}
	if (f)
		fclose(f);
	if (size <= 0)
		return 0;
	strncpy(returned, value, size - 1);
	returned[size - 1] = 0;
	return strlen(returned);
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *fileName)
{
	char line[4096], *text = 0;
	size_t length = 0;
	int inSection = 0, written = 0;
	FILE *out, *f = OpenIni(fileName, "r");
	FILE *mem = open_memstream(&text, &length);
	while (f && fgets(line, sizeof(line), f))
	{
		if (IsSection(line, 0))
		{
			if (inSection && !written)
				written = fprintf(mem, "%s=%s\n", key, value);
			inSection = IsSection(line, section);
		}
		else if (inSection && !written && ValueOf(line, key))
		{
			written = fprintf(mem, "%s=%s\n", key, value);
			continue;
		}
		fputs(line, mem);
	}
	if (f)
		fclose(f);
	if (!written && inSection)
		fprintf(mem, "%s=%s\n", key, value);
	else if (!written)
		fprintf(mem, "[%s]\n%s=%s\n", section, key, value);
	fclose(mem);
	out = OpenIni(fileName, "w");
	if (out)
	{
		fputs(text, out);
		fclose(out);
	}
	free(text);
	return out != 0;
}

/* A number of its own (0xC000 up) for each message name, the same one for the same name */
unsigned RegisterWindowMessage(const char *name)
{
	static char names[32][64];
	static unsigned count;
	unsigned i;
	for (i = 0; i < count; i++)
		if (strcmp(names[i], name) == 0)
			return 0xC000 + i;
	strncpy(names[count], name, 63);
	return 0xC000 + count++;
}
