// Náhrada: nativní globální proměnná hostitele (jméno SQL serveru z jeho .ini) a kopie řetězců Win32
// (StringCchCopyA ze strsafe.h, lstrcpynA z kernel32): zkopírují nejvýše n-1 bajtů a zakončí nulou.
internal static partial class Module1
{
    /// <summary>Jméno SQL serveru (ANSI), které hostitel čte ze svého .ini; nastavuje ho hostitel.</summary>
    internal static unsafe sbyte* uSqlServer;

    internal static unsafe int StringCchCopyA(sbyte* pszDest, uint cchDest, sbyte* pszSrc)
    {
        if (cchDest == 0) return unchecked((int)0x80070057); // STRSAFE_E_INVALID_PARAMETER
        uint i = 0;
        for (; i < cchDest - 1 && pszSrc[i] != 0; i++) pszDest[i] = pszSrc[i];
        pszDest[i] = 0;
        return pszSrc[i] == 0 ? 0 : unchecked((int)0x8007007A); // S_OK / STRSAFE_E_INSUFFICIENT_BUFFER
    }

    internal static unsafe sbyte* lstrcpynA(sbyte* lpString1, sbyte* lpString2, int iMaxLength)
    {
        if (iMaxLength <= 0) return lpString1;
        int i = 0;
        for (; i < iMaxLength - 1 && lpString2[i] != 0; i++) lpString1[i] = lpString2[i];
        lpString1[i] = 0;
        return lpString1;
    }
}
