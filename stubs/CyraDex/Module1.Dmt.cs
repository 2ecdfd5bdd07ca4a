// Náhrada nativní vrstvy (stand-in) trojúhelníkového modelu terénu (DMT), kterou knihovna CyraDex
// volala jako Module1.* a ExternalDLL.* (dvě jména téže vrstvy). Záznamové soubory jsou skutečné:
//  - soubor MB: pevně dlouhé záznamy za sebou, číslované od 1;
//  - model <jméno>: body v <jméno>.bod jako ploché doubly Y, X, Z na bod, hrany v .hrn (18 B na
//    záznam Trh), trojúhelníky v .trj (14 B, Trt), záznamy rb v .rbo (16 B), bp v .bpr (16 B, Prevod).
//    Ostatní položky bodu (priorita, typ, ukaz) model neukládá, mají výchozí hodnoty.
// Rotace kolem bodu (dmtrot, dmthop) a hledání trojúhelníku bodu (hletr) chodí po záznamech hran
// a trojúhelníků modelu; výška v bodě je rovina jeho trojúhelníku. Jádro DMT plochu pro bodspl
// vyhlazovalo, tady bodspl = bodlin.
global using ExternalDLL = global::Module1;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

#region struktury a výčty nativní vrstvy

/// <summary>Souřadnice bodu (uvnitř Trf od bajtu 2).</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Tcrf { public double x, y, z; }

/// <summary>Nativní záznam bodu, 30 B.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Trf { public byte priorita; public sbyte typ; public double x, y, z; public int ukaz; }

/// <summary>Nativní záznam hrany, 18 B.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Trh { public byte priorita; public sbyte typ; public int ip1, ip2, it1, it2; }

/// <summary>Nativní záznam trojúhelníku, 14 B.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Trt { public byte priorita; public sbyte typ; public int ih0, ih1, ih2; }

/// <summary>Záznam rb (prvek vázaný na plochu), 16 B; nativní i řízená podoba.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Trb { public int veta; public int typ; public double hodnota; }

/// <summary>Nativní záznam bp (jméno bodu a číslo věty), 16 B.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct Prevod { public fixed sbyte jm[12]; public int veta; }

/// <summary>Řízená podoba Trf.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Tbo { public byte priorita; public sbyte typ; public double x, y, z; public int ukaz; }

/// <summary>Řízená podoba Trh.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Thr { public byte priorita; public sbyte typ; public int ip1, ip2, it1, it2; }

/// <summary>Řízená podoba Trt.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Ttr { public byte priorita; public sbyte typ; public int ih0, ih1, ih2; }

/// <summary>Řízená podoba Prevod.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct Tbp { [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string jm; public int veta; }

/// <summary>Pracovní stav rotace kolem bodu (cishr na bajtu 4 jako ve starší verzi).</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Tdmtrot
{
    public int tdmtd; public int cishr; public int cistr; public int dalsitr;
    public byte hranica; public sbyte cislosmer; public int cistszb; public int szbbr; public int cisbo;
}

/// <summary>Pracovní stav průchodu (ctr na 120, cistr na 124, covno na 128).</summary>
[StructLayout(LayoutKind.Explicit, Size = 136)]
internal struct Tdmtpr
{
    [FieldOffset(0)] public int tmbfil;
    [FieldOffset(8)] public double x;
    [FieldOffset(16)] public double y;
    [FieldOffset(120)] public int ctr;
    [FieldOffset(124)] public int cistr;
    [FieldOffset(128)] public byte covno;
}

public enum TypBodu : sbyte { _ZAPLBO = 0, _O = 0, _ZRUSBO = 1 }
public enum TypHrany : sbyte { _ZAPLHR = 0 }
public enum TypTroj : sbyte { _ZAPLTR = 0 }
public enum RotaceSmer : sbyte { _NIC = 0, _ROTKLADNE = 1, _ROTZAPORNE = -1 }
/// <summary>Části modelu (příznaky); 008 je jmenuje acDMT_*.</summary>
public enum What : short { _NIC = 0, _DMTD_BO = 1, acDMT_BOD = 1 }
public enum WhatInfo : short { }
/// <summary>Zamykání; 008 je jmenuje acDMT_lck_*.</summary>
public enum LockMode { _MBF_LOCK = 1, acDMT_lck_SHU = 2 }
public enum Mode { _MBF_O_READ = 0, _MBF_O_CREATE = 1 }

#endregion

internal static unsafe partial class Module1
{
    // ---------------- paměť ----------------
    internal static void* malloc(uint size)
    {
        void* p = Marshal.AllocHGlobal((int)size).ToPointer();
        Nuluj(p, (int)size);
        return p;
    }
    private static void Nuluj(void* p, int n) { for (int i = 0; i < n; i++) ((byte*)p)[i] = 0; }
    internal static void free(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
    internal static void delete(void* p) { free(p); }

    // ---------------- soubory MB ----------------
    private class Mbf { public FileStream fs; public int rec; }
    private static readonly Dictionary<long, Mbf> mbfs = new Dictionary<long, Mbf>();
    private static int dalsiHandle = 1;

    internal static int mbopenE(sbyte* name, uint recsize, int mode, int lockmode)
    {
        string n = Marshal.PtrToStringAnsi((IntPtr)name).Replace('\\', Path.DirectorySeparatorChar);
        var fs = new FileStream(n, mode == (int)Mode._MBF_O_CREATE ? FileMode.Create : FileMode.Open,
            mode == (int)Mode._MBF_O_READ ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
        lock (mbfs) { mbfs[dalsiHandle] = new Mbf { fs = fs, rec = (int)recsize }; return dalsiHandle++; }
    }
    internal static int mbread(long h, void* buf, int cv)
    {
        Mbf m = mbfs[h];
        var b = new byte[m.rec];
        int n = 0;
        if (cv >= 1 && (long)cv * m.rec <= m.fs.Length)
        {
            m.fs.Position = (long)(cv - 1) * m.rec;
            n = m.fs.Read(b, 0, m.rec);
        }
        Marshal.Copy(b, 0, (IntPtr)buf, m.rec);
        return n == m.rec ? 1 : 0;
    }
    internal static int mbwrit(long h, void* buf, int cv)
    {
        Mbf m = mbfs[h];
        var b = new byte[m.rec];
        Marshal.Copy((IntPtr)buf, b, 0, m.rec);
        m.fs.Position = (long)(cv - 1) * m.rec;
        m.fs.Write(b, 0, m.rec);
        return 1;
    }
    /// <summary>Poslední pozice (počet záznamů).</summary>
    internal static int mbposm(long h) { Mbf m = mbfs[h]; return (int)(m.fs.Length / m.rec); }
    internal static int mbend(long h)
    {
        lock (mbfs) { if (mbfs.TryGetValue(h, out Mbf m)) { m.fs.Close(); mbfs.Remove(h); } }
        return 0;
    }

    // ---------------- model DMT ----------------
    /// <summary>Jedna část modelu: záznamy pevné délky v paměti.</summary>
    private class Cast
    {
        public int rec; public string pripona; public List<byte[]> z = new List<byte[]>(); public bool zmena;
    }
    private class Dmtd { public string jmeno; public Cast bo, hr, tr, rb, bp; }
    private static readonly Dictionary<long, Dmtd> modely = new Dictionary<long, Dmtd>();

    internal static int dmtdiniE(sbyte* name, short lockmode, short what, short rdwr, short create, short trunc)
    {
        string n = Marshal.PtrToStringAnsi((IntPtr)name).Replace('\\', Path.DirectorySeparatorChar);
        if (!File.Exists(n + ".bod") && (create & (short)What._DMTD_BO) == 0)
            return 0;
        var d = new Dmtd { jmeno = n };
        d.bo = NactiCast(n, ".bod", 30, (trunc & (short)What._DMTD_BO) != 0);
        d.hr = NactiCast(n, ".hrn", 18, false);
        d.tr = NactiCast(n, ".trj", 14, false);
        d.rb = NactiCast(n, ".rbo", 16, false);
        d.bp = NactiCast(n, ".bpr", 16, false);
        lock (modely) { modely[dalsiHandle] = d; return dalsiHandle++; }
    }

    private static Cast NactiCast(string jmeno, string pripona, int rec, bool zkratit)
    {
        var c = new Cast { rec = rec, pripona = pripona, zmena = zkratit };
        string f = jmeno + pripona;
        if (zkratit || !File.Exists(f))
            return c;
        byte[] data = File.ReadAllBytes(f);
        if (pripona == ".bod")
        {
            // Y, X, Z → Trf (x, y, z od bajtu 2)
            for (int i = 0; i + 24 <= data.Length; i += 24)
            {
                var r = new byte[30];
                Buffer.BlockCopy(data, i + 8, r, 2, 8);
                Buffer.BlockCopy(data, i, r, 10, 8);
                Buffer.BlockCopy(data, i + 16, r, 18, 8);
                c.z.Add(r);
            }
        }
        else
            for (int i = 0; i + rec <= data.Length; i += rec)
            {
                var r = new byte[rec];
                Buffer.BlockCopy(data, i, r, 0, rec);
                c.z.Add(r);
            }
        return c;
    }

    private static void UlozCast(string jmeno, Cast c)
    {
        if (!c.zmena)
            return;
        using (var fs = File.Create(jmeno + c.pripona))
            foreach (byte[] r in c.z)
            {
                if (c.pripona == ".bod")
                {
                    fs.Write(r, 10, 8);
                    fs.Write(r, 2, 8);
                    fs.Write(r, 18, 8);
                }
                else
                    fs.Write(r, 0, c.rec);
            }
        c.zmena = false;
    }

    internal static int dmtdsave(long h)
    {
        Dmtd d = modely[h];
        foreach (Cast c in new[] { d.bo, d.hr, d.tr, d.rb, d.bp })
            UlozCast(d.jmeno, c);
        return 0;
    }
    internal static int dmtdend(long h, short what)
    {
        if (!modely.ContainsKey(h))
            return 1;
        dmtdsave(h);
        lock (modely) modely.Remove(h);
        return 0;
    }
    internal static int dmtdinfo(long h, short what) { return 0; }

    private static void Get(Cast c, void* p, int cv)
    {
        if (cv >= 1 && cv <= c.z.Count)
            Marshal.Copy(c.z[cv - 1], 0, (IntPtr)p, c.rec);
        else
            Nuluj(p, c.rec);
    }
    private static void Put(Cast c, void* p, int cv)
    {
        while (c.z.Count < cv)
            c.z.Add(new byte[c.rec]);
        Marshal.Copy((IntPtr)p, c.z[cv - 1], 0, c.rec);
        c.zmena = true;
    }

    internal static void getbo(long h, void* p, int cv) { Get(modely[h].bo, p, cv); }
    internal static void putbo(long h, void* p, int cv) { Put(modely[h].bo, p, cv); }
    internal static int maxbo(long h) { return modely[h].bo.z.Count; }
    internal static void gethr(long h, void* p, int cv) { Get(modely[h].hr, p, cv); }
    internal static void puthr(long h, void* p, int cv) { Put(modely[h].hr, p, cv); }
    internal static int maxhr(long h) { return modely[h].hr.z.Count; }
    internal static void gettr(long h, void* p, int cv) { Get(modely[h].tr, p, cv); }
    internal static void puttr(long h, void* p, int cv) { Put(modely[h].tr, p, cv); }
    internal static int maxtr(long h) { return modely[h].tr.z.Count; }
    internal static void getrb(long h, void* p, int cv) { Get(modely[h].rb, p, cv); }
    internal static void putrb(long h, void* p, int cv) { Put(modely[h].rb, p, cv); }
    internal static int maxrb(long h) { return modely[h].rb.z.Count; }
    internal static void getbp(long h, void* p, int cv) { Get(modely[h].bp, p, cv); }
    internal static void putbp(long h, void* p, int cv) { Put(modely[h].bp, p, cv); }
    internal static int maxbp(long h) { return modely[h].bp.z.Count; }

    /// <summary>Přidá pocbo bodů (trojice x, y, z) na konec modelu s prioritou; vrací číslo prvního.</summary>
    internal static int VlozBody(long h, double* body, int pocbo, int a, int b, int c, int prior1, int d, int prior2, int e, int prior3)
    {
        Cast bo = modely[h].bo;
        int prvni = bo.z.Count + 1;
        for (int i = 0; i < pocbo; i++)
        {
            Trf t = new Trf { priorita = (byte)prior1, x = body[3 * i], y = body[3 * i + 1], z = body[3 * i + 2] };
            Put(bo, &t, prvni + i);
        }
        return prvni;
    }

    // ---------------- výpočty a hostitel ----------------
    /// <summary>Prostorová plocha trojúhelníku.</summary>
    internal static double obstr3d(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
    {
        double ax = x2 - x1, ay = y2 - y1, az = z2 - z1, bx = x3 - x1, by = y3 - y1, bz = z3 - z1;
        double cx = ay * bz - az * by, cy = az * bx - ax * bz, cz = ax * by - ay * bx;
        return 0.5 * Math.Sqrt(cx * cx + cy * cy + cz * cz);
    }
    /// <summary>Řídicí body hostitele (okno CAD): náhrada nic nedělá.</summary>
    internal static void ridicibodyNoPasek() { }

    // ---------------- rotace a průchod (náhrady jádra) ----------------
    /// <summary>Začátek rotace kolem bodu cisbo: první hrana, která bod obsahuje.</summary>
    internal static void dmtrotini(void* r, long h, short a, int cisbo, int smer)
    {
        Tdmtrot* rot = (Tdmtrot*)r;
        rot->tdmtd = (int)h; rot->cisbo = cisbo; rot->cislosmer = (sbyte)smer;
        Trh hr;
        for (int i = 1; i <= maxhr(h); i++)
        {
            gethr(h, &hr, i);
            if (hr.ip1 == cisbo || hr.ip2 == cisbo)
            {
                NastavHranu(rot, i);
                return;
            }
        }
    }
    /// <summary>Hrana h kolem bodu cisbo: cistr je trojúhelník ve směru rotace (vlevo od cisbo→cistszb
    /// při kladné), dalsitr ten druhý, hranica 1 u hrany na hranici modelu.</summary>
    private static void NastavHranu(Tdmtrot* rot, int h)
    {
        Trh hr;
        gethr(rot->tdmtd, &hr, h);
        bool vlevo = (hr.ip1 == rot->cisbo) == (rot->cislosmer >= 0);
        rot->cishr = h; rot->cistr = vlevo ? hr.it1 : hr.it2; rot->dalsitr = vlevo ? hr.it2 : hr.it1;
        rot->cistszb = hr.ip1 == rot->cisbo ? hr.ip2 : hr.ip1; rot->szbbr = rot->cisbo;
        rot->hranica = (byte)(hr.it1 == 0 || hr.it2 == 0 ? 1 : 0);
    }
    /// <summary>Hrana po hraně h kolem bodu cisbo přes trojúhelník na straně směru; 0 na hranici modelu.</summary>
    private static int DalsiHrana(long m, int h, int cisbo, bool kladne)
    {
        Trh hr; Trt tr;
        gethr(m, &hr, h);
        gettr(m, &tr, (hr.ip1 == cisbo) == kladne ? hr.it1 : hr.it2);
        foreach (int i in new[] { tr.ih0, tr.ih1, tr.ih2 })
        {
            gethr(m, &hr, i);
            if (i != h && (hr.ip1 == cisbo || hr.ip2 == cisbo))
                return i;
        }
        return 0;
    }
    /// <summary>Posun na další hranu kolem bodu; na hranici modelu pokračuje od druhé hraniční hrany
    /// bodu (k ní vede rotace zpět), takže celá otočka končí na první hraně.</summary>
    internal static void dmtrot(void* r)
    {
        Tdmtrot* rot = (Tdmtrot*)r;
        bool kladne = rot->cislosmer >= 0;
        int h = DalsiHrana(rot->tdmtd, rot->cishr, rot->cisbo, kladne);
        if (h == 0)
            for (int z = rot->cishr; z != 0; z = DalsiHrana(rot->tdmtd, z, rot->cisbo, !kladne))
                h = z;
        NastavHranu(rot, h);
    }
    /// <summary>Rotace přejde na vzdálený bod aktuální hrany a pokračuje kolem něj od téže hrany.</summary>
    internal static void dmthop(void* r)
    {
        Tdmtrot* rot = (Tdmtrot*)r;
        rot->cisbo = rot->cistszb;
        NastavHranu(rot, rot->cishr);
    }
    internal static int dmtprini(void* pr, int tmbfil) { ((Tdmtpr*)pr)->tmbfil = tmbfil; return 0; }
    /// <summary>Nový bod: zatím v žádném trojúhelníku.</summary>
    internal static void initr(void* pr) { Tdmtpr* p = (Tdmtpr*)pr; p->ctr = 1; p->cistr = -1; }
    /// <summary>Pracovní stav interpolace se zahodí (náhrada nic nealokuje).</summary>
    internal static void dejtr(void* pr) { initr(pr); }
    /// <summary>Trojúhelník, ve kterém leží (x, y); bod mimo model: ctr = 1, cistr = -1.</summary>
    internal static void hletr(void* pr, double x, double y)
    {
        Tdmtpr* p = (Tdmtpr*)pr; p->x = x; p->y = y;
        initr(pr);
        for (int t = 1; t <= maxtr(p->tmbfil); t++)
            if (RovinaTr(p->tmbfil, t, x, y, out double z) >= -1e-9)
            {
                nasttr(pr, t);
                return;
            }
    }
    /// <summary>Aktuálním trojúhelníkem bodu (x, y) z hletr bude ctr.</summary>
    internal static void nasttr(void* pr, int ctr) { Tdmtpr* p = (Tdmtpr*)pr; p->cistr = ctr; p->ctr = 0; p->covno = 0; }
    /// <summary>Výška roviny trojúhelníku t v (x, y); vrací nejmenší barycentrickou souřadnici
    /// (záporná: bod leží mimo trojúhelník).</summary>
    private static double RovinaTr(long m, int t, double x, double y, out double z)
    {
        Trt tr; Trh a, b; Trf p1, p2, p3;
        gettr(m, &tr, t); gethr(m, &a, tr.ih0); gethr(m, &b, tr.ih1);
        getbo(m, &p1, a.ip1); getbo(m, &p2, a.ip2); getbo(m, &p3, b.ip1 != a.ip1 && b.ip1 != a.ip2 ? b.ip1 : b.ip2);
        double d = (p2.x - p1.x) * (p3.y - p1.y) - (p3.x - p1.x) * (p2.y - p1.y);
        double l2 = ((x - p1.x) * (p3.y - p1.y) - (p3.x - p1.x) * (y - p1.y)) / d;
        double l3 = ((p2.x - p1.x) * (y - p1.y) - (x - p1.x) * (p2.y - p1.y)) / d;
        z = (1 - l2 - l3) * p1.z + l2 * p2.z + l3 * p3.z;
        return Math.Min(1 - l2 - l3, Math.Min(l2, l3));
    }
    /// <summary>Výška roviny trojúhelníku cistr v bodě (x, y) z hletr.</summary>
    internal static double bodlin(void* pr)
    {
        Tdmtpr* p = (Tdmtpr*)pr;
        RovinaTr(p->tmbfil, p->cistr, p->x, p->y, out double z);
        return z;
    }
    /// <summary>Jádro plochu vyhlazovalo; náhrada vrací totéž co bodlin.</summary>
    internal static double bodspl(void* pr) { return bodlin(pr); }
}
