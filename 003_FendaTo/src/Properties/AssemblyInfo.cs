using System.Runtime.CompilerServices;

// Testy (tests/FendaTo) sahají na vnitřní třídy WfsClient a Prednastavene.
[assembly: InternalsVisibleTo("Tests")]
