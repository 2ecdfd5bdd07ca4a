# Náhrada (stand-in) skriptu Python/test_wps.py (PythonRunner.ExecuteWPS): skutečný skript se
# ptá služby WPS na N-leté srážkové úhrny. Náhrada službu nevolá: přečte argumenty a vstupní body
# a zapíše výstupní soubor s řádkem na bod (úhrn neznámý, prázdný). Co dělá, vypíše na stdout
# (program to ukládá do WmsCache/wps_rain.log).
# Použití: test_wps.py <vstup> <výstup> <Nx>
import re
import sys


def body(soubor):
    """Dvojice prvních dvou čísel z řádků vstupu (řádky bez dvou čísel se přeskočí)."""
    vys = []
    with open(soubor, encoding="utf-8", errors="replace") as f:
        for radek in f:
            c = re.findall(r"-?\d+(?:[.,]\d+)?", radek)
            if len(c) >= 2:
                vys.append((float(c[0].replace(",", ".")), float(c[1].replace(",", "."))))
    return vys


def main(argv):
    if len(argv) != 4:
        print("Použití: test_wps.py <vstup> <výstup> <Nx>")
        return 1
    vstup, vystup, nx = argv[1], argv[2], argv[3]
    b = body(vstup)
    print("WPS srážky: vstup %s, bodů %d, periodicita %s (náhrada: služba se nevolá)" % (vstup, len(b), nx))
    with open(vystup, "w", encoding="utf-8") as f:
        f.write("x;y;Nx;uhrn\n")
        for x, y in b:
            f.write("%s;%s;%s;\n" % (x, y, nx))
    print("Zapsáno: %s" % vystup)
    return 0


if __name__ == "__main__":
    sys.exit(main(sys.argv))
