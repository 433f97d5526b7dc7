/*
 * Stand-in for Windows CE's coredll.dll: the screen device context and BitBlt that MiriTo's
 * ScreenCapture copies the screen with. The screen is the X server that Mono's WinForms draws
 * the program's window on (DISPLAY): GetDC opens it, ReleaseDC closes it. The capture's
 * destination is the device context that Mono's Graphics.GetHdc gives for its bitmap, which
 * libgdiplus makes its Graphics object itself; BitBlt reads the screen's pixels with XGetImage
 * and draws them into that Graphics with libgdiplus. Both libraries are already loaded in a
 * Mono WinForms process and are looked up when first needed.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define PixelFormat32bppARGB 0x26200A

static struct
{
    int (*GdipCreateBitmapFromScan0)(int, int, int, int, uint8_t *, void **);
    int (*GdipDrawImageRectI)(void *, void *, int, int, int, int);
    int (*GdipDisposeImage)(void *);
    int (*GdipGetDC)(void *, void **);
    int (*GdipReleaseDC)(void *, void *);
    __typeof__(XOpenDisplay) *XOpenDisplay;
    __typeof__(XCloseDisplay) *XCloseDisplay;
    __typeof__(XGetImage) *XGetImage;
    __typeof__(XGetWindowAttributes) *XGetWindowAttributes;
    __typeof__(XQueryColors) *XQueryColors;
} api;

static int load_api(void)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
    if (!gdiplus || !x11)
        return 0;
    *(void **)&api.GdipCreateBitmapFromScan0 = dlsym(gdiplus, "GdipCreateBitmapFromScan0");
    *(void **)&api.GdipDrawImageRectI = dlsym(gdiplus, "GdipDrawImageRectI");
    *(void **)&api.GdipDisposeImage = dlsym(gdiplus, "GdipDisposeImage");
    *(void **)&api.GdipGetDC = dlsym(gdiplus, "GdipGetDC");
    *(void **)&api.GdipReleaseDC = dlsym(gdiplus, "GdipReleaseDC");
    *(void **)&api.XOpenDisplay = dlsym(x11, "XOpenDisplay");
    *(void **)&api.XCloseDisplay = dlsym(x11, "XCloseDisplay");
    *(void **)&api.XGetImage = dlsym(x11, "XGetImage");
    *(void **)&api.XGetWindowAttributes = dlsym(x11, "XGetWindowAttributes");
    *(void **)&api.XQueryColors = dlsym(x11, "XQueryColors");
    return 1;
}

/* The screen's device context is the X display; only the screen's (hWnd NULL) is asked for. */
void *GetDC(void *hWnd)
{
    (void)hWnd;
    if (!api.XOpenDisplay && !load_api())
        return NULL;
    return api.XOpenDisplay(NULL);
}

/* The window is the screen's (NULL), as asked for from GetDC. */
int ReleaseDC(void *hWnd, void *hdc)
{
    (void)hWnd;
    if (!hdc)
        return 0;
    api.XCloseDisplay((Display *)hdc);
    return 1;
}

/*
 * Copies a rectangle of the screen (hdcSrc, from GetDC) into a Graphics (hdcDest); each pixel
 * is turned into its colour through the screen's colormap, whatever the depth, and the copy
 * replaces what was there (SRCCOPY, the only operation asked for).
 */
int BitBlt(void *hdcDest, int xDest, int yDest, int width, int height, void *hdcSrc, int xSrc, int ySrc, uint32_t rop)
{
    Display *display = hdcSrc;
    XWindowAttributes attributes;
    XImage *image;
    XColor *colors;
    uint32_t *argb;
    void *bitmap = NULL;
    void *hdc = hdcDest;
    int x, y, i;
    (void)rop;

    if (!display || !hdcDest)
        return 0;
    api.XGetWindowAttributes(display, DefaultRootWindow(display), &attributes);
    /* Only what the screen holds is copied. */
    if (width > attributes.width - xSrc)
        width = attributes.width - xSrc;
    if (height > attributes.height - ySrc)
        height = attributes.height - ySrc;
    if (width <= 0 || height <= 0)
        return 0;
    image = api.XGetImage(display, DefaultRootWindow(display), xSrc, ySrc, width, height, AllPlanes, ZPixmap);
    if (!image)
        return 0;
    colors = malloc(sizeof(XColor) * width * height);
    argb = malloc(sizeof(uint32_t) * width * height);
    for (y = 0, i = 0; y < height; y++)
        for (x = 0; x < width; x++, i++)
            colors[i].pixel = XGetPixel(image, x, y);
    api.XQueryColors(display, attributes.colormap, colors, width * height);
    for (i = 0; i < width * height; i++)
        argb[i] = 0xFF000000u | (colors[i].red >> 8) << 16 | (colors[i].green >> 8) << 8 | colors[i].blue >> 8;

    /* The Graphics is busy while its device context is out: it is given back for the drawing. */
    api.GdipReleaseDC(hdcDest, hdcDest);
    if (api.GdipCreateBitmapFromScan0(width, height, width * 4, PixelFormat32bppARGB, (uint8_t *)argb, &bitmap) == 0)
    {
        api.GdipDrawImageRectI(hdcDest, bitmap, xDest, yDest, width, height);
        api.GdipDisposeImage(bitmap);
    }
    api.GdipGetDC(hdcDest, &hdc);

    free(argb);
    free(colors);
    XDestroyImage(image);
    return 1;
}
