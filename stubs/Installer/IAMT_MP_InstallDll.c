/*
 * Stand-in for the installer's native helper IAMT_MP_InstallDll.dll, which can't be had here: the
 * one export that the installer's account step calls, ShowADDialog, answering as a dialog that the
 * user cancelled (no account is picked, nothing is written to the name buffer). Built for 64-bit
 * Windows with Debian's mingw-w64:
 *   x86_64-w64-mingw32-gcc -shared -O2 -s -o IAMT_MP_InstallDll.dll IAMT_MP_InstallDll.c
 */
#include <windows.h>

__declspec(dllexport) int __stdcall ShowADDialog(HWND parent, LPWSTR userName, int size)
{
    if (userName != NULL && size > 0)
        userName[0] = L'\0';
    return IDCANCEL;
}
