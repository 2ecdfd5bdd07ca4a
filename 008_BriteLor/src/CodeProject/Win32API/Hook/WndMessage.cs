/*
 * Names two window message codes as integer enum values for hook code.
 */
using BriteLor.CodeProject.Win32API.Hook;


namespace BriteLor.CodeProject.Win32API.Hook
{
    public enum WndMessage : int
    {
        WM_UNKNOWINIT = 0x127,
        WM_INITDIALOG = 0x0110
    };
}
