/*
 * Stand-in for the Windows window manager's user32.dll, built into libuser32.so. The program
 * calls ReleaseCapture and SendMessage(WM_NCLBUTTONDOWN, HTCAPTION) to let Windows move its
 * borderless window; here both are accepted and the window is not moved.
 */
#include <stdint.h>

int32_t ReleaseCapture(void)
{
    return 1;
}

int32_t SendMessage(void *hWnd, int32_t msg, int32_t wParam, int32_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}
