using System.Runtime.CompilerServices;

// Třídy jsou internal: volal je nativní modul hostitele; tady náhradní hostitel a testy.
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
