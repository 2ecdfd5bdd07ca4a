using System.Runtime.CompilerServices;

// Dialogy otevíral nativní CAD hostitel (internal funkce modulu); tady náhradní hostitel a testy.
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]
