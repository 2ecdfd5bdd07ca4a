// Náhrada: std::string hostitele (C++), jak ho předává ffv; dbp je jeho c_str().
// Drží ukazatel na text ANSI zakončený nulou.
namespace std
{
    internal unsafe struct ce
    {
        public sbyte* text;
    }
}

internal partial class Module1
{
    internal static unsafe sbyte* dbp(std.ce* s)
    {
        return s->text;
    }
}
