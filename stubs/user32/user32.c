/* Stand-in for the host window system's user32 library: PostMessageW prints each posted message
 * on standard output instead of posting it to a window. The COTFileCreateApp project builds it
 * into its output folder as libuser32.so, where Mono finds it for DllImport("user32.dll"). */
#include <stdint.h>
#include <stdio.h>

int PostMessageW(void *hWnd, uint32_t Msg, uintptr_t wParam, intptr_t lParam)
{
    printf("PostMessageW hWnd=%lu Msg=%u wParam=%lu lParam=%ld\n",
           (unsigned long)(uintptr_t)hWnd, Msg, (unsigned long)wParam, (long)lParam);
    fflush(stdout);
    return 1;
}
