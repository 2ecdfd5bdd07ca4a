using System.Runtime.CompilerServices;

// Funkce modulu jsou internal: volal je nativní CAD hostitel; tady náhradní hostitel a testy.
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
