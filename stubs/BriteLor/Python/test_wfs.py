# Náhrada (stand-in) skriptu Python/test_wfs.py (PythonRunner.ExecuteWFS): skutečný skript
# stahuje ze služby WFS plochy BPEJ pro území vstupu a převádí je nástroji GDAL ze složky gdalbin.
# Náhrada službu nevolá: z bodů vstupu spočte obdélník území, vypíše dotaz GetFeature, který by
# poslala (program ho ukládá do WmsCache/wfs_bpej.log), a zapíše výstup jako GeoJSON bez ploch
# BPEJ s obdélníkem území ve vlastnostech.
# Použití: test_wfs.py <vstup> <výstup> <gdalbin>
import json
import os
import re
import sys


def main(argv):
    if len(argv) != 4:
        print("Použití: test_wfs.py <vstup> <výstup> <gdalbin>")
        return 1
    vstup, vystup, gdalbin = argv[1], argv[2], argv[3]
    xs, ys = [], []
    with open(vstup, encoding="utf-8", errors="replace") as f:
        for radek in f:
            c = re.findall(r"-?\d+(?:[.,]\d+)?", radek)
            if len(c) >= 2:
                xs.append(float(c[0].replace(",", ".")))
                ys.append(float(c[1].replace(",", ".")))
    if not xs:
        print("Vstup %s neobsahuje souřadnice." % vstup)
        return 1
    bbox = [min(xs), min(ys), max(xs), max(ys)]
    print("WFS BPEJ: GetFeature BBOX=%s (náhrada: služba se nevolá)" % ",".join(str(v) for v in bbox))
    if not os.path.isdir(gdalbin):
        print("Složka GDAL %s neexistuje (náhrada ji nepotřebuje)." % gdalbin)
    with open(vystup, "w", encoding="utf-8") as f:
        json.dump({"type": "FeatureCollection", "bbox": bbox, "features": []}, f)
    print("Zapsáno: %s" % vystup)
    return 0


if __name__ == "__main__":
    sys.exit(main(sys.argv))
