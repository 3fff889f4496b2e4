/*
 * Stands in for SQLite.Interop.dll of System.Data.SQLite 1.0.115.5, whose native build ships only for x64:
 * built by the build (build.sh) against the system libsqlite3 (Debian: libsqlite3-dev) for the machine's own
 * architecture, x86_64 or aarch64 Linux.
 *
 * System.Data.SQLite imports every native function under a hashed entry point name (SIxxxxxxxx).
 * si_map.h (generated from `monodis --implmap System.Data.SQLite.dll`) lists them:
 *   TRAMP(SIxxx, sqlite3_fn)  -> exported symbol SIxxx is a tail jump to libsqlite3's sqlite3_fn
 *                               (signature-agnostic, also right for double and variadic args)
 *   LOCAL(SIxxx, shim_fn)     -> exported symbol SIxxx is an alias of shim_fn below
 *                               (the *_interop helpers that only the real SQLite.Interop has)
 */
#include <sqlite3.h>
#include <stdint.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

static int u16len_bytes(const void *p) {
  const uint16_t *s = (const uint16_t *)p; int n = 0;
  if (!s) return 0;
  while (s[n]) n++;
  return n * 2;
}
static int clen(const char *p) { return p ? (int)strlen(p) : 0; }

/* ---- text getters returning (pointer, byte length) ---- */
#define TEXT8(name, call)  static const char *shim_##name(sqlite3_stmt *s, int i, int *plen) \
  { const char *p = (const char *)call(s, i); *plen = clen(p); return p; }
#define TEXT16(name, call) static const void *shim_##name(sqlite3_stmt *s, int i, int *plen) \
  { const void *p = call(s, i); *plen = u16len_bytes(p); return p; }
TEXT8(sqlite3_bind_parameter_name_interop, sqlite3_bind_parameter_name)
TEXT8(sqlite3_column_name_interop, sqlite3_column_name)
TEXT16(sqlite3_column_name16_interop, sqlite3_column_name16)
TEXT8(sqlite3_column_decltype_interop, sqlite3_column_decltype)
TEXT16(sqlite3_column_decltype16_interop, sqlite3_column_decltype16)
TEXT8(sqlite3_column_database_name_interop, sqlite3_column_database_name)
TEXT16(sqlite3_column_database_name16_interop, sqlite3_column_database_name16)
TEXT8(sqlite3_column_table_name_interop, sqlite3_column_table_name)
TEXT16(sqlite3_column_table_name16_interop, sqlite3_column_table_name16)
TEXT8(sqlite3_column_origin_name_interop, sqlite3_column_origin_name)
TEXT16(sqlite3_column_origin_name16_interop, sqlite3_column_origin_name16)

static const unsigned char *shim_sqlite3_column_text_interop(sqlite3_stmt *s, int i, int *plen)
{ const unsigned char *p = sqlite3_column_text(s, i); *plen = p ? sqlite3_column_bytes(s, i) : 0; return p; }
static const void *shim_sqlite3_column_text16_interop(sqlite3_stmt *s, int i, int *plen)
{ const void *p = sqlite3_column_text16(s, i); *plen = p ? sqlite3_column_bytes16(s, i) : 0; return p; }
static const unsigned char *shim_sqlite3_value_text_interop(sqlite3_value *v, int *plen)
{ const unsigned char *p = sqlite3_value_text(v); *plen = p ? sqlite3_value_bytes(v) : 0; return p; }
static const void *shim_sqlite3_value_text16_interop(sqlite3_value *v, int *plen)
{ const void *p = sqlite3_value_text16(v); *plen = p ? sqlite3_value_bytes16(v) : 0; return p; }
static const char *shim_sqlite3_errmsg_interop(sqlite3 *db, int *plen)
{ const char *p = sqlite3_errmsg(db); *plen = clen(p); return p; }

/* ---- SQL functions that the real interop builds into every connection ---- */
/* last_rows_affected(): used by System.Data.SQLite.EF6's INSERT/UPDATE SQL; same as changes() */
static void fn_last_rows_affected(sqlite3_context *c, int n, sqlite3_value **v)
{ (void)n; (void)v; sqlite3_result_int(c, sqlite3_changes(sqlite3_context_db_handle(c))); }
/* charindex(needle, haystack [, start]) 1-based, 0 if absent: emitted for String.IndexOf (from extension-functions.c) */
static void fn_charindex(sqlite3_context *c, int n, sqlite3_value **v)
{ const unsigned char *z1 = sqlite3_value_text(v[0]), *z2 = sqlite3_value_text(v[1]);
  int start = n == 3 ? sqlite3_value_int(v[2]) : 1, pos = 1; const unsigned char *p;
  if (!z1 || !z2) { sqlite3_result_null(c); return; }
  if (start < 1) start = 1;
  for (p = z2; *p; ) {   /* walk UTF-8 characters */
    if (pos >= start && strncmp((const char *)p, (const char *)z1, strlen((const char *)z1)) == 0) { sqlite3_result_int(c, pos); return; }
    p++; while ((*p & 0xC0) == 0x80) p++; pos++;
  }
  sqlite3_result_int(c, 0); }
static void register_functions(sqlite3 *db)
{ sqlite3_create_function(db, "last_rows_affected", 0, SQLITE_UTF8, 0, fn_last_rows_affected, 0, 0);
  sqlite3_create_function(db, "charindex", 2, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, fn_charindex, 0, 0);
  sqlite3_create_function(db, "charindex", 3, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, fn_charindex, 0, 0); }

/* ---- connection / statement lifetime ---- */
static int shim_sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{ (void)extFuncs; /* the rest of extension-functions.c (math/string extras) is not provided */
  int rc = sqlite3_open_v2(filename, ppdb, flags, (vfs && *vfs) ? vfs : NULL);
  if (rc == SQLITE_OK && *ppdb) register_functions(*ppdb);
  return rc; }
static int shim_sqlite3_open16_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{ int rc = shim_sqlite3_open_interop(filename, vfs, flags, extFuncs, ppdb);
  if (rc == SQLITE_OK && *ppdb) rc = sqlite3_exec(*ppdb, "PRAGMA encoding = \"UTF-16\";", 0, 0, 0);
  return rc; }
static int shim_sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
static int shim_sqlite3_finalize_interop(sqlite3_stmt *s) { return sqlite3_finalize(s); }
static int shim_sqlite3_reset_interop(sqlite3_stmt *s) { return sqlite3_reset(s); }
static int shim_sqlite3_backup_finish_interop(sqlite3_backup *b) { return sqlite3_backup_finish(b); }
static int shim_sqlite3_blob_close_interop(sqlite3_blob *b) { return sqlite3_blob_close(b); }
static int shim_sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
static int shim_sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **ppstmt,
                                        const char **pztail, int *plen)
{ const char *tail = 0; int rc = sqlite3_prepare_v2(db, sql, nbytes, ppstmt, &tail);
  *pztail = tail;
  /* remaining bytes of the batch; sql is not NUL-terminated necessarily, so compute from nbytes */
  *plen = tail ? (nbytes >= 0 ? (int)(nbytes - (tail - sql)) : clen(tail)) : 0;
  return rc; }
static int shim_sqlite3_table_column_metadata_interop(sqlite3 *db, const char *zDb, const char *zTable,
  const char *zCol, const char **pzType, const char **pzColl, int *pNotNull, int *pPk, int *pAutoinc,
  int *pTypeLen, int *pCollLen)
{ int rc = sqlite3_table_column_metadata(db, zDb, zTable, zCol, pzType, pzColl, pNotNull, pPk, pAutoinc);
  *pTypeLen = clen(*pzType); *pCollLen = clen(*pzColl); return rc; }
static int shim_sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArg, int eTextRep, void *pUser,
  void (*xFunc)(sqlite3_context*, int, sqlite3_value**), void (*xStep)(sqlite3_context*, int, sqlite3_value**),
  void (*xFinal)(sqlite3_context*), int needCollSeq)
{ (void)needCollSeq; /* needs SQLite internals; collation-aware user functions degrade to plain ones */
  return sqlite3_create_function(db, name, nArg, eTextRep, pUser, xFunc, xStep, xFinal); }
static int shim_sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }

/* ---- things that need SQLite internals or Windows; report "not available" ---- */
static const char *shim_sqlite3_context_collseq_interop(sqlite3_context *c, int *type, int *enc, int *plen)
{ (void)c; *type = 0; *enc = 0; *plen = 0; return 0; }
static int shim_sqlite3_context_collcompare_interop(sqlite3_context *c, const void *a, int al, const void *b, int bl)
{ (void)c; (void)a; (void)al; (void)b; (void)bl; return 2; /* = "no collation sequence" in interop.c */ }
static int shim_sqlite3_cursor_rowid_interop(sqlite3_stmt *s, int cur, sqlite3_int64 *rowid)
{ (void)s; (void)cur; *rowid = 0; return SQLITE_ERROR; }
static int shim_sqlite3_table_cursor_interop(sqlite3_stmt *s, int iDb, int root) { (void)s; (void)iDb; (void)root; return -1; }
static int shim_sqlite3_index_column_info_interop(sqlite3 *db, const char *zDb, const char *zIdx, const char *zCol,
  int *sortOrder, int *onError, const char **pzColl, int *plen)
{ (void)db; (void)zDb; (void)zIdx; (void)zCol; *sortOrder = 0; *onError = 0; *pzColl = 0; *plen = 0; return SQLITE_ERROR; }
static int shim_sqlite3_key(sqlite3 *db, const void *k, int n) { (void)db; (void)k; (void)n; return SQLITE_ERROR; }
static int shim_sqlite3_rekey(sqlite3 *db, const void *k, int n) { (void)db; (void)k; (void)n; return SQLITE_ERROR; }
static void *shim_sqlite3_create_disposable_module(sqlite3 *db, const char *n, void *m, void *a, void *d)
{ (void)db; (void)n; (void)m; (void)a; (void)d; return 0; }
static void shim_sqlite3_dispose_module(void *m) { (void)m; }
static int shim_sqlite3_win32_set_directory(unsigned t, const void *v) { (void)t; (void)v; return SQLITE_ERROR; }
static int shim_sqlite3_win32_reset_heap(void) { return SQLITE_ERROR; }
static int shim_sqlite3_win32_compact_heap(unsigned *p) { *p = 0; return SQLITE_ERROR; }

/* ---- interop's own version / compile options ---- */
static const char *shim_interop_libversion(void) { return "1.0.115.5"; }
static const char *shim_interop_sourceid(void) { return "sqlite-interop-shim (system libsqlite3)"; }
static int shim_interop_compileoption_used(const char *o) { (void)o; return 0; }
static const char *shim_interop_compileoption_get(int n) { (void)n; return 0; }

/* ---- exports ---- */
#if defined(__x86_64__)
#define TRAMP(si, fn) __asm__(".text\n.globl " #si "\n.type " #si ",@function\n" #si ":\n\tjmp " #fn "@PLT\n.size " #si ",.-" #si "\n");
#elif defined(__aarch64__)
#define TRAMP(si, fn) __asm__(".text\n.globl " #si "\n.type " #si ",%function\n.p2align 2\n" #si ":\n\tb " #fn "\n.size " #si ",.-" #si "\n");
#else
#error "add a tail-jump trampoline for this architecture"
#endif
#define LOCAL(si, fn) EXPORT __typeof__(fn) si __attribute__((alias(#fn)));
#include "si_map.h"
