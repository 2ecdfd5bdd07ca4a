#!/usr/bin/env bash
# Zaregistruje náhradní ovladač dBASE (libdbaseodbc.so, sestavený z dbase.c) v unixODBC
# pod jménem, které volá 004_Morfometrie: "Microsoft dBASE Driver (*.dbf)".
# Potřebuje balíčky Debianu unixodbc a odbcinst; zapisuje do /etc/odbcinst.ini (root).
set -euo pipefail
dir="$(cd "$(dirname "$0")" && pwd)"
lib="$dir/libdbaseodbc.so"
[ -f "$lib" ] || gcc -shared -fPIC -O2 -o "$lib" "$dir/dbase.c"
printf '[Microsoft dBASE Driver (*.dbf)]\nDescription=dBASE (.dbf), jen čtení\nDriver=%s\n' "$lib" \
    | odbcinst -i -d -r >/dev/null
