/*
 * Stand-in for the Windows DLL entry points that VPC_Premset P/Invokes (Kernel32.dll, gdi32.dll, user32,
 * WinMM.dll in their several spellings), so that the code runs under Mono on Linux. VPC_Premset/App.config
 * maps those DLL names to this library (libvpcwin32.so); the program's build makes it with gcc.
 * Only the entry points the code calls:
 *   kernel32  RtlMoveMemory copies; QueryPerformanceCounter/Frequency: a monotonic clock in nanoseconds.
 *   winmm     timeGetDevCaps; timeSetEvent calls its callback periodically on its own thread until timeKillEvent.
 *   gdi32     GetDeviceCaps answers for a 96-dpi display at 100 % scaling (VERTRES == DESKTOPVERTRES, the X
 *             screen's height).
 *   user32/gdi32 DCs and bitmaps (VMR9VideoRendererImpl, OverlayThread): under Mono an HDC is a libgdiplus
 *             Graphics, so a DC here is a libgdiplus Graphics on its own 1x1 bitmap (Graphics.FromHdc takes it)
 *             and a bitmap is a libgdiplus bitmap. SelectObject keeps the selection, but drawing on the DC does
 *             not reach the selected bitmap. GetClientRect knows no windows: it fails and leaves the rect.
 */
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* ---- kernel32 ---- */

void RtlMoveMemory(void *destination, const void *source, uint32_t length)
{
	memmove(destination, source, length);
}

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	*count = (int64_t)now.tv_sec * 1000000000 + now.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
	*frequency = 1000000000;
	return 1;
}

/* ---- winmm ---- */

typedef struct { uint32_t wPeriodMin, wPeriodMax; } TIMECAPS;
typedef void (*TIMECALLBACK)(uint32_t id, uint32_t msg, void *user, intptr_t dw1, intptr_t dw2);

struct timer
{
	uint32_t id, delay;
	TIMECALLBACK callback;
	void *user;
	int killed;
	pthread_t thread;
	struct timer *next;
};

static pthread_mutex_t timer_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t timer_wake;
static pthread_once_t timer_once = PTHREAD_ONCE_INIT;
static struct timer *timers;
static uint32_t last_timer_id;

static void timer_init(void)
{
	pthread_condattr_t attr;
	pthread_condattr_init(&attr);
	pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
	pthread_cond_init(&timer_wake, &attr);
}

static void *timer_thread(void *arg)
{
	struct timer *t = arg;
	struct timespec due, now;
	clock_gettime(CLOCK_MONOTONIC, &due);
	pthread_mutex_lock(&timer_lock);
	while (!t->killed)
	{
		due.tv_nsec += (long)(t->delay % 1000) * 1000000;
		due.tv_sec += t->delay / 1000 + due.tv_nsec / 1000000000;
		due.tv_nsec %= 1000000000;
		while (!t->killed && pthread_cond_timedwait(&timer_wake, &timer_lock, &due) != ETIMEDOUT)
			;
		if (t->killed)
			break;
		pthread_mutex_unlock(&timer_lock);
		t->callback(t->id, 0, t->user, 0, 0);
		clock_gettime(CLOCK_MONOTONIC, &now);
		if (now.tv_sec > due.tv_sec || (now.tv_sec == due.tv_sec && now.tv_nsec > due.tv_nsec))
			due = now; /* a late callback skips the missed periods */
		pthread_mutex_lock(&timer_lock);
	}
	pthread_mutex_unlock(&timer_lock);
	return NULL;
}

uint32_t timeGetDevCaps(TIMECAPS *caps, uint32_t size)
{
	caps->wPeriodMin = 1;
	caps->wPeriodMax = 1000000;
	return 0;
}

uint32_t timeSetEvent(uint32_t delay, uint32_t resolution, TIMECALLBACK callback, void *user, uint32_t eventType)
{
	struct timer *t = calloc(1, sizeof *t);
	pthread_once(&timer_once, timer_init);
	t->delay = delay;
	t->callback = callback;
	t->user = user;
	pthread_mutex_lock(&timer_lock);
	t->id = ++last_timer_id;
	if (pthread_create(&t->thread, NULL, timer_thread, t) != 0)
	{
		pthread_mutex_unlock(&timer_lock);
		free(t);
		return 0;
	}
	t->next = timers;
	timers = t;
	pthread_mutex_unlock(&timer_lock);
	return t->id;
}

uint32_t timeKillEvent(uint32_t id)
{
	struct timer **p, *t = NULL;
	pthread_mutex_lock(&timer_lock);
	for (p = &timers; *p; p = &(*p)->next)
		if ((*p)->id == id)
		{
			t = *p;
			*p = t->next;
			t->killed = 1;
			pthread_cond_broadcast(&timer_wake);
			break;
		}
	pthread_mutex_unlock(&timer_lock);
	if (!t)
		return 11; /* MMSYSERR_INVALPARAM */
	pthread_join(t->thread, NULL);
	free(t);
	return 0;
}

/* ---- gdi32 / user32 (device contexts and bitmaps over libgdiplus, which Mono's System.Drawing uses) ---- */

#define PixelFormat32bppRGB 0x00022009

static int (*GdipCreateBitmapFromScan0)(int width, int height, int stride, int format, void *scan0, void **bitmap);
static int (*GdipGetImageGraphicsContext)(void *image, void **graphics);
static int (*GdipDeleteGraphics)(void *graphics);
static int (*GdipDisposeImage)(void *image);
static pthread_once_t gdiplus_once = PTHREAD_ONCE_INIT;

static void gdiplus_init(void)
{
	void *lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
	*(void **)&GdipCreateBitmapFromScan0 = dlsym(lib, "GdipCreateBitmapFromScan0");
	*(void **)&GdipGetImageGraphicsContext = dlsym(lib, "GdipGetImageGraphicsContext");
	*(void **)&GdipDeleteGraphics = dlsym(lib, "GdipDeleteGraphics");
	*(void **)&GdipDisposeImage = dlsym(lib, "GdipDisposeImage");
}

struct dc
{
	void *graphics, *bitmap, *selected;
	struct dc *next;
};

static pthread_mutex_t dc_lock = PTHREAD_MUTEX_INITIALIZER;
static struct dc *dcs;

static struct dc **find_dc(void *hdc)
{
	struct dc **p = &dcs;
	while (*p && (*p)->graphics != hdc)
		p = &(*p)->next;
	return p;
}

static void *new_dc(void)
{
	struct dc *d = calloc(1, sizeof *d);
	pthread_once(&gdiplus_once, gdiplus_init);
	GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppRGB, NULL, &d->bitmap);
	GdipGetImageGraphicsContext(d->bitmap, &d->graphics);
	d->selected = d->bitmap;
	pthread_mutex_lock(&dc_lock);
	d->next = dcs;
	dcs = d;
	pthread_mutex_unlock(&dc_lock);
	return d->graphics;
}

static intptr_t delete_dc(void *hdc)
{
	struct dc **p, *d;
	pthread_mutex_lock(&dc_lock);
	p = find_dc(hdc);
	d = *p;
	if (d)
		*p = d->next;
	pthread_mutex_unlock(&dc_lock);
	if (!d)
		return 0;
	GdipDeleteGraphics(d->graphics);
	GdipDisposeImage(d->bitmap);
	free(d);
	return 1;
}

int GetDeviceCaps(void *hdc, int index)
{
	void *lib, *display;
	int height = 0;
	switch (index)
	{
	case 88: /* LOGPIXELSX */
	case 90: /* LOGPIXELSY */
		return 96;
	case 10:  /* VERTRES */
	case 117: /* DESKTOPVERTRES */
		/* the screen's height in pixels, from the X server that Mono's Windows Forms draws on */
		lib = dlopen("libX11.so.6", RTLD_LAZY);
		if (lib)
		{
			void *(*XOpenDisplay)(const char *) = dlsym(lib, "XOpenDisplay");
			int (*XDefaultScreen)(void *) = dlsym(lib, "XDefaultScreen");
			int (*XDisplayHeight)(void *, int) = dlsym(lib, "XDisplayHeight");
			int (*XCloseDisplay)(void *) = dlsym(lib, "XCloseDisplay");
			display = XOpenDisplay(NULL);
			if (display)
			{
				height = XDisplayHeight(display, XDefaultScreen(display));
				XCloseDisplay(display);
			}
			dlclose(lib);
		}
		return height;
	}
	return 0;
}

void *GetDC(void *hwnd)
{
	return new_dc();
}

intptr_t ReleaseDC(void *hwnd, void *hdc)
{
	return delete_dc(hdc);
}

void *CreateCompatibleDC(void *hdc)
{
	return new_dc();
}

intptr_t DeleteDC(void *hdc)
{
	return delete_dc(hdc);
}

void *CreateCompatibleBitmap(void *hdc, int width, int height)
{
	void *bitmap = NULL;
	pthread_once(&gdiplus_once, gdiplus_init);
	GdipCreateBitmapFromScan0(width, height, 0, PixelFormat32bppRGB, NULL, &bitmap);
	return bitmap;
}

void *SelectObject(void *hdc, void *object)
{
	void *previous = NULL;
	struct dc *d;
	pthread_mutex_lock(&dc_lock);
	d = *find_dc(hdc);
	if (d)
	{
		previous = d->selected;
		d->selected = object;
	}
	pthread_mutex_unlock(&dc_lock);
	return previous;
}

int DeleteObject(void *object)
{
	return GdipDisposeImage(object) == 0;
}

int GetClientRect(void *hwnd, int *rect)
{
	return 0;
}
