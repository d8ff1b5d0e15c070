/* Stand-in for three functions of Windows' user32.dll (GetDesktopWindow, GetDC, ReleaseDC),
 * because Windows' screen is a host these machines lack. Built as libuser32.so beside the
 * program, Mono loads it for [DllImport("user32.dll")]. The desktop window is the X display's
 * root window; a "DC" is a libgdiplus graphics on that drawable, which libgdiplus' BitBlt
 * (Mono's gdi32) copies from. */
#include <X11/Xlib.h>

typedef void GpGraphics;

extern int GdipCreateFromXDrawable_linux(Drawable d, Display *dpy, GpGraphics **graphics);
extern int GdipDeleteGraphics(GpGraphics *graphics);

static Display *dpy;

static Display *Anzeige(void)
{
    if (dpy == NULL)
        dpy = XOpenDisplay(NULL);
    return dpy;
}

void *GetDesktopWindow(void)
{
    if (Anzeige() == NULL)
        return NULL;
    return (void *)DefaultRootWindow(dpy);
}

void *GetDC(void *hwnd)
{
    GpGraphics *graphics = NULL;

    if (Anzeige() == NULL || hwnd == NULL)
        return NULL;
    if (GdipCreateFromXDrawable_linux((Drawable)hwnd, dpy, &graphics) != 0)
        return NULL;
    return graphics;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    if (hdc == NULL)
        return 0;
    return GdipDeleteGraphics(hdc) == 0;
}
