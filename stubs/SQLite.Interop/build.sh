#!/bin/sh
# Stands in for the build of SQLite.Interop.dll of System.Data.SQLite 1.0.115.5 (whose native build ships only for x64):
# builds libSQLite.Interop.so from sqlite_interop_shim.c for the machine's own architecture (x86_64 or aarch64).
# Needs gcc and libsqlite3-dev (Debian). Run by stubs/SqlServer.Sqlite/SqlServer.Sqlite.csproj.
set -e
cd "$(dirname "$0")"
OUT=${1:-libSQLite.Interop.so}
mkdir -p "$(dirname "$OUT")"
gcc -O2 -fPIC -shared -Wall -Wno-unused-function -o "$OUT.$$" sqlite_interop_shim.c -lsqlite3 -Wl,--no-undefined -Wl,-z,defs
mv -f "$OUT.$$" "$OUT"
echo "built $OUT ($(uname -m))"
