using System.Runtime.CompilerServices;

// Testy (tests/Kml) spouštějí úlohu programu ve vlastním procesu, aby mohly odkliknout chybové hlášení.
[assembly: InternalsVisibleTo("Tests")]
