/*
 * Stand-in for Windows CE's coredll.dll: the window, focus and input-method calls of the
 * MiriTo.UI controls (ImeHelper, ObtenexKeyboard, ObtenexListView, ObtenexDoubleBufferControl).
 * Mono's WinForms windows are not native windows of this host, so no native window receives
 * messages here: SendMessage answers 0 and there is no foreground window. The keyboard is the
 * machine's one US English layout and there is no input method, so ImeHelper finds an English
 * system. Focus and window longs are kept as they were last set.
 */
#include <stdint.h>
#include <stdlib.h>

intptr_t SendMessage(void *hWnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

static void *focus;

void *GetFocus(void)
{
    return focus;
}

void *SetFocus(void *hWnd)
{
    void *previous = focus;
    focus = hWnd;
    return previous;
}

void *GetForegroundWindow(void)
{
    return NULL;
}

#define WINDOW_LONGS 64

static struct
{
    void *hWnd;
    int index;
    int32_t value;
} windowLongs[WINDOW_LONGS];

static int windowLongCount;

static int32_t *window_long(void *hWnd, int index, int add)
{
    int i;
    for (i = 0; i < windowLongCount; i++)
    {
        if (windowLongs[i].hWnd == hWnd && windowLongs[i].index == index)
            return &windowLongs[i].value;
    }
    if (!add || windowLongCount == WINDOW_LONGS)
        return NULL;
    windowLongs[windowLongCount].hWnd = hWnd;
    windowLongs[windowLongCount].index = index;
    windowLongs[windowLongCount].value = 0;
    return &windowLongs[windowLongCount++].value;
}

int32_t GetWindowLong(void *hWnd, int index)
{
    int32_t *value = window_long(hWnd, index, 0);
    return value ? *value : 0;
}

/* Returns the previous value, as Windows does. */
int32_t SetWindowLong(void *hWnd, int index, uint32_t newLong)
{
    int32_t *value = window_long(hWnd, index, 1);
    int32_t previous;
    if (!value)
        return 0;
    previous = *value;
    *value = (int32_t)newLong;
    return previous;
}

int SetWindowPos(void *hWnd, void *hWndInsertAfter, int x, int y, int cx, int cy, uint32_t flags)
{
    (void)hWnd; (void)hWndInsertAfter; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    return 1;
}

/* The installed keyboard layouts: this machine's US English one. */
#define HKL_ENGLISH_US ((void *)(intptr_t)0x04090409)

int GetKeyboardLayoutList(int nBuff, void **lpList)
{
    if (nBuff > 0 && lpList != NULL)
        lpList[0] = HKL_ENGLISH_US;
    return 1;
}

/* The layout handle of a KLID such as "00000409": a plain language id stands for itself in both
   halves, as Windows gives it. The string comes as the Mono marshaller's default, a char string. */
void *LoadKeyboardLayout(const char *pwszKLID, uint32_t flags)
{
    uint32_t klid = (uint32_t)strtoul(pwszKLID, NULL, 16);
    (void)flags;
    if ((klid >> 16) == 0)
        klid |= klid << 16;
    return (void *)(uintptr_t)klid;
}

int SipSetCurrentIM(const uint8_t *clsid)
{
    (void)clsid;
    return 1;
}

int SipShowIM(int flags)
{
    (void)flags;
    return 1;
}

/* There is no input method, so no window has an input context. */
void *ImmGetContext(void *hWnd)
{
    (void)hWnd;
    return NULL;
}

int ImmSetConversionStatus(void *hImc, uint32_t conversion, uint32_t sentence)
{
    (void)conversion; (void)sentence;
    return hImc != NULL;
}

int ImmReleaseContext(void *hWnd, void *hImc)
{
    (void)hWnd; (void)hImc;
    return 1;
}
