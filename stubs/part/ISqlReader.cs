// Náhrada: nativní rozhraní ISqlReader hostitele (C++), z něhož čtečky používají jen kategorii tabulky.
interface ISqlReader
{
    enum eTableType { CONNECTEDDATABAZE, EXTERNALHYDROGEOLOGIE }
}
