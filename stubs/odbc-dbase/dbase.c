/*
 * Náhrada ovladače "Microsoft dBASE Driver (*.dbf)" pro unixODBC (Linux).
 *
 * Malý ovladač jen pro čtení: složka z Dbq= je databáze, každý soubor .dbf v ní je tabulka.
 * Umí jen to, co volá System.Data.Odbc (Mono) při OdbcConnection.Open a
 * OdbcDataAdapter.Fill dotazu "select * from [<jméno>.dbf]": připojení, provedení dotazu,
 * popis sloupců (jméno, typ), procházení řádků a čtení hodnot.
 * Čte hlavičku .dbf (dBASE III a novější), popisy polí a záznamy (smazané přeskakuje).
 * Volání funkcí s W (Unicode) na tyto převádí správce ovladačů unixODBC.
 *
 * Sestavení: gcc -shared -fPIC -O2 -o libdbaseodbc.so dbase.c
 * Registrace: register.sh
 */
#include <sql.h>
#include <sqlext.h>
#include <sqlucode.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <dirent.h>
#include <iconv.h>

typedef struct { char state[6]; char msg[512]; int has; } Diag;
typedef struct { Diag diag; } Env;
typedef struct { Diag diag; char dir[4096]; } Dbc;
typedef struct { char name[12]; char type; int len, dec, off; } Field;
typedef struct {
    Diag diag; Dbc *dbc;
    unsigned char *data; long size;
    Field *fields; int nfields;
    long nrec, row; int hdrlen, reclen;
    char table[256]; char cs[32];
    int lastcol, done; long getoff; char *conv; long convlen; SQLSMALLINT convtype;
} Stmt;

static Diag *diag_of(SQLSMALLINT t, SQLHANDLE h)
{
    if (t == SQL_HANDLE_ENV) return &((Env *)h)->diag;
    if (t == SQL_HANDLE_DBC) return &((Dbc *)h)->diag;
    return &((Stmt *)h)->diag;
}

static SQLRETURN err(Diag *d, const char *state, const char *msg, const char *arg, SQLRETURN rc)
{
    d->has = 1;
    snprintf(d->state, sizeof d->state, "%s", state);
    snprintf(d->msg, sizeof d->msg, "[dBASE]%s%s", msg, arg ? arg : "");
    return rc;
}

/* Zkopíruje řetězec do výstupní vyrovnávací paměti ODBC (ořízne, vrátí délku). */
static SQLRETURN out_str(Diag *d, const char *s, SQLPOINTER buf, SQLLEN buflen, SQLSMALLINT *len16, SQLINTEGER *len32)
{
    size_t n = strlen(s);
    if (len16) *len16 = (SQLSMALLINT)n;
    if (len32) *len32 = (SQLINTEGER)n;
    if (buf && buflen > 0) {
        size_t k = n < (size_t)buflen - 1 ? n : (size_t)buflen - 1;
        memcpy(buf, s, k);
        ((char *)buf)[k] = 0;
    }
    if (buf && (SQLLEN)n >= buflen) return err(d, "01004", "String data, right truncated", NULL, SQL_SUCCESS_WITH_INFO);
    return SQL_SUCCESS;
}

/* ---------- úchyty ---------- */

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE in, SQLHANDLE *out)
{
    if (type == SQL_HANDLE_ENV) { *out = calloc(1, sizeof(Env)); return SQL_SUCCESS; }
    if (type == SQL_HANDLE_DBC) { *out = calloc(1, sizeof(Dbc)); return SQL_SUCCESS; }
    if (type == SQL_HANDLE_STMT) {
        Stmt *s = calloc(1, sizeof(Stmt));
        s->dbc = (Dbc *)in;
        *out = s;
        return SQL_SUCCESS;
    }
    *out = SQL_NULL_HANDLE;
    return SQL_ERROR;
}

static void stmt_close(Stmt *s)
{
    free(s->data); free(s->fields); free(s->conv);
    s->data = NULL; s->fields = NULL; s->conv = NULL;
    s->nfields = 0; s->nrec = 0; s->row = -1; s->lastcol = 0;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE h)
{
    if (type == SQL_HANDLE_STMT) stmt_close((Stmt *)h);
    free(h);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT h, SQLUSMALLINT opt)
{
    if (opt == SQL_DROP) return SQLFreeHandle(SQL_HANDLE_STMT, h);
    if (opt == SQL_CLOSE) stmt_close((Stmt *)h);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len) { return SQL_SUCCESS; }

SQLRETURN SQL_API SQLSetConnectAttr(SQLHDBC h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len) { return SQL_SUCCESS; }
SQLRETURN SQL_API SQLSetStmtAttr(SQLHSTMT h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len) { return SQL_SUCCESS; }

/* Mono se po chybě ptá na atribut 1209 (spojení přerušeno?): 0 = ne. */
SQLRETURN SQL_API SQLGetConnectAttr(SQLHDBC h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER buflen, SQLINTEGER *len)
{
    if (val) *(SQLUINTEGER *)val = 0;
    return SQL_SUCCESS;
}

/* ---------- připojení ---------- */

/* Najde hodnotu klíče (bez ohledu na velikost písmen) v "Klic=hodnota;Klic2={hodnota}". */
static int conn_value(const char *cs, const char *key, char *val, size_t size)
{
    size_t kl = strlen(key);
    const char *p = cs;
    while (*p) {
        while (*p == ';' || *p == ' ') p++;
        const char *eq = strchr(p, '=');
        if (!eq) break;
        const char *v = eq + 1, *end;
        if (*v == '{') { v++; end = strchr(v, '}'); if (!end) end = v + strlen(v); }
        else { end = strchr(v, ';'); if (!end) end = v + strlen(v); }
        const char *ke = eq;
        while (ke > p && ke[-1] == ' ') ke--;
        if ((size_t)(ke - p) == kl && strncasecmp(p, key, kl) == 0) {
            size_t n = (size_t)(end - v) < size - 1 ? (size_t)(end - v) : size - 1;
            memcpy(val, v, n); val[n] = 0;
            return 1;
        }
        p = *end == '}' ? end + 1 : end;
    }
    return 0;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC h, SQLHWND wnd, SQLCHAR *in, SQLSMALLINT inlen,
    SQLCHAR *out, SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT completion)
{
    Dbc *d = (Dbc *)h;
    char cs[4096];
    size_t n = inlen == SQL_NTS ? strlen((char *)in) : (size_t)inlen;
    if (n >= sizeof cs) n = sizeof cs - 1;
    memcpy(cs, in, n); cs[n] = 0;
    if (!conn_value(cs, "Dbq", d->dir, sizeof d->dir) && !conn_value(cs, "DefaultDir", d->dir, sizeof d->dir))
        return err(&d->diag, "08001", "Chybí Dbq=<složka>", NULL, SQL_ERROR);
    DIR *dd = opendir(d->dir);
    if (!dd) return err(&d->diag, "08001", "Složka neexistuje: ", d->dir, SQL_ERROR);
    closedir(dd);
    if (out) return out_str(&d->diag, cs, out, outmax, outlen, NULL);
    if (outlen) *outlen = (SQLSMALLINT)n;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC h) { return SQL_SUCCESS; }

SQLRETURN SQL_API SQLGetInfo(SQLHDBC h, SQLUSMALLINT type, SQLPOINTER val, SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Dbc *d = (Dbc *)h;
    switch (type) {
    case SQL_DRIVER_ODBC_VER: return out_str(&d->diag, "03.00", val, buflen, len, NULL);
    case SQL_DRIVER_NAME: return out_str(&d->diag, "libdbaseodbc.so", val, buflen, len, NULL);
    }
    return err(&d->diag, "HY096", "Nepodporovaný typ informace", NULL, SQL_ERROR);
}

/* ---------- čtení .dbf ---------- */

/* Jazykový ovladač v bajtu 29 hlavičky určuje kódovou stránku textů. */
static const char *ldid_charset(int ldid)
{
    switch (ldid) {
    case 0x01: return "CP437";
    case 0x02: return "CP850";
    case 0x64: return "CP852";
    case 0x26: case 0x65: return "CP866";
    case 0xC8: return "CP1250";
    case 0xC9: return "CP1251";
    case 0xCB: return "CP1253";
    }
    return "CP1252";
}

/* Najde soubor ve složce bez ohledu na velikost písmen (jako ve Windows). */
static int find_file(const char *dir, const char *name, char *path, size_t size)
{
    DIR *dd = opendir(dir);
    struct dirent *e;
    int found = 0;
    if (!dd) return 0;
    while ((e = readdir(dd)) != NULL)
        if (strcasecmp(e->d_name, name) == 0) { snprintf(path, size, "%s/%s", dir, e->d_name); found = 1; break; }
    closedir(dd);
    return found;
}

static SQLRETURN open_table(Stmt *s, const char *table)
{
    char name[300], path[4500];
    snprintf(name, sizeof name, "%s", table);
    if (!strchr(name, '.')) strcat(name, ".dbf");
    if (!find_file(s->dbc->dir, name, path, sizeof path))
        return err(&s->diag, "42S02", "Tabulka neexistuje: ", name, SQL_ERROR);
    FILE *f = fopen(path, "rb");
    if (!f) return err(&s->diag, "HY000", "Soubor nelze otevřít: ", path, SQL_ERROR);
    fseek(f, 0, SEEK_END); s->size = ftell(f); fseek(f, 0, SEEK_SET);
    s->data = malloc(s->size > 0 ? s->size : 1);
    s->size = (long)fread(s->data, 1, s->size, f);
    fclose(f);
    unsigned char *b = s->data;
    if (s->size < 33) return err(&s->diag, "HY000", "Není to soubor dBASE: ", path, SQL_ERROR);
    s->nrec = b[4] | b[5] << 8 | b[6] << 16 | (long)b[7] << 24;
    s->hdrlen = b[8] | b[9] << 8;
    s->reclen = b[10] | b[11] << 8;
    snprintf(s->cs, sizeof s->cs, "%s", ldid_charset(b[29]));
    int max = (s->hdrlen - 32) / 32;
    s->fields = calloc(max > 0 ? max : 1, sizeof(Field));
    int off = 1;
    for (int i = 0; i < max && 32 + i * 32 < s->size && b[32 + i * 32] != 0x0D; i++) {
        unsigned char *fd = b + 32 + i * 32;
        Field *fl = &s->fields[s->nfields++];
        memcpy(fl->name, fd, 11); fl->name[11] = 0;
        fl->type = (char)toupper(fd[11]);
        fl->len = fd[16]; fl->dec = fd[17];
        if (fl->type == 'C') fl->len |= fd[17] << 8, fl->dec = 0;
        fl->off = off; off += fl->len;
    }
    if ((long)s->hdrlen + s->nrec * s->reclen > s->size) s->nrec = s->reclen ? (s->size - s->hdrlen) / s->reclen : 0;
    if (s->nrec < 0) s->nrec = 0;
    snprintf(s->table, sizeof s->table, "%s", name);
    char *dot = strrchr(s->table, '.'); if (dot) *dot = 0;
    s->row = -1;
    return SQL_SUCCESS;
}

static SQLSMALLINT sql_type(const Field *f)
{
    switch (f->type) {
    case 'N': case 'F': return SQL_DOUBLE;
    case 'L': return SQL_BIT;
    case 'D': return SQL_TYPE_DATE;
    }
    return SQL_VARCHAR;
}

/* Vrátí ořezaný text pole v aktuálním řádku; 0 = NULL (prázdné číslo, datum, logická hodnota). */
static int cell(Stmt *s, int col, char *txt, size_t size)
{
    Field *f = &s->fields[col];
    const unsigned char *p = s->data + s->hdrlen + s->row * s->reclen + f->off;
    int a = 0, e = f->len;
    if (f->type != 'C') while (a < e && p[a] == ' ') a++;
    while (e > a && (p[e - 1] == ' ' || p[e - 1] == 0)) e--;
    if ((size_t)(e - a) >= size) e = a + (int)size - 1;
    memcpy(txt, p + a, e - a); txt[e - a] = 0;
    if (f->type == 'C' || f->type == 'M') return 1;
    if (f->type == 'L') {
        char c = (char)toupper(txt[0]);
        if (c == 'T' || c == 'Y') { strcpy(txt, "1"); return 1; }
        if (c == 'F' || c == 'N') { strcpy(txt, "0"); return 1; }
        return 0;
    }
    if (f->type == 'D') {
        if (e - a != 8) return 0;
        char d[11];
        snprintf(d, sizeof d, "%.4s-%.2s-%.2s", txt, txt + 4, txt + 6);
        strcpy(txt, d);
        return 1;
    }
    return txt[0] != 0 && txt[0] != '*';
}

/* ---------- příkazy ---------- */

static int word(const char **p, const char *w)
{
    size_t n = strlen(w);
    while (isspace((unsigned char)**p)) (*p)++;
    if (strncasecmp(*p, w, n) != 0) return 0;
    *p += n;
    return 1;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT h, SQLCHAR *sql, SQLINTEGER len)
{
    Stmt *s = (Stmt *)h;
    char q[4096], table[300];
    size_t n = len == SQL_NTS ? strlen((char *)sql) : (size_t)len;
    if (n >= sizeof q) n = sizeof q - 1;
    memcpy(q, sql, n); q[n] = 0;
    stmt_close(s);
    /* Jediný podporovaný dotaz: select * from <tabulka>, [tabulka], `tabulka` nebo "tabulka". */
    const char *p = q;
    if (!word(&p, "select") || !word(&p, "*") || !word(&p, "from"))
        return err(&s->diag, "42000", "Podporován je jen dotaz select * from <tabulka>: ", q, SQL_ERROR);
    while (isspace((unsigned char)*p)) p++;
    char close = *p == '[' ? ']' : *p == '`' ? '`' : *p == '"' ? '"' : 0;
    if (close) p++;
    size_t k = 0;
    while (*p && k < sizeof table - 1 && (close ? *p != close : !isspace((unsigned char)*p) && *p != ';')) table[k++] = *p++;
    table[k] = 0;
    if (close && *p == close) p++;
    while (isspace((unsigned char)*p) || *p == ';') p++;
    if (k == 0 || *p) return err(&s->diag, "42000", "Podporován je jen dotaz select * from <tabulka>: ", q, SQL_ERROR);
    return open_table(s, table);
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT h, SQLSMALLINT *n) { *n = (SQLSMALLINT)((Stmt *)h)->nfields; return SQL_SUCCESS; }

SQLRETURN SQL_API SQLRowCount(SQLHSTMT h, SQLLEN *n) { *n = -1; return SQL_SUCCESS; }

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT h) { return SQL_NO_DATA; }

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT h, SQLUSMALLINT col, SQLUSMALLINT id, SQLPOINTER str, SQLSMALLINT buflen,
    SQLSMALLINT *strlen_, SQLLEN *num)
{
    Stmt *s = (Stmt *)h;
    if (col < 1 || col > s->nfields) return err(&s->diag, "07009", "Neplatné číslo sloupce", NULL, SQL_ERROR);
    Field *f = &s->fields[col - 1];
    if (id == SQL_DESC_NAME || id == SQL_DESC_LABEL) return out_str(&s->diag, f->name, str, buflen, strlen_, NULL);
    if (id != SQL_DESC_CONCISE_TYPE) return err(&s->diag, "HY091", "Nepodporovaný atribut sloupce", NULL, SQL_ERROR);
    if (num) *num = sql_type(f);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT h)
{
    Stmt *s = (Stmt *)h;
    if (!s->data) return err(&s->diag, "24000", "Kurzor není otevřen", NULL, SQL_ERROR);
    s->lastcol = 0;
    while (++s->row < s->nrec)
        if (s->data[s->hdrlen + s->row * s->reclen] != '*') return SQL_SUCCESS;
    s->row = s->nrec;
    return SQL_NO_DATA;
}

/* Převede text pole do kódování cíle (UTF-8 nebo UTF-16LE) a uschová ho pro čtení po částech. */
static void convert(Stmt *s, const char *txt, const char *to)
{
    size_t in = strlen(txt), outsz = in * 4 + 4, left = outsz;
    free(s->conv);
    s->conv = malloc(outsz);
    char *ip = (char *)txt, *op = s->conv;
    iconv_t cd = iconv_open(to, s->cs);
    if (cd == (iconv_t)-1) { memcpy(s->conv, txt, in); s->convlen = (long)in; return; }
    iconv(cd, &ip, &in, &op, &left);
    iconv_close(cd);
    s->convlen = (long)(outsz - left);
}

/* Mono čte texty jako SQL_C_WCHAR (po částech), čísla jako SQL_C_DOUBLE, logické hodnoty jako
   SQL_C_BIT a data jako SQL_C_TYPE_DATE (podle typu z SQLColAttribute). */
SQLRETURN SQL_API SQLGetData(SQLHSTMT h, SQLUSMALLINT col, SQLSMALLINT ctype, SQLPOINTER buf, SQLLEN buflen, SQLLEN *ind)
{
    Stmt *s = (Stmt *)h;
    char txt[70000];
    if (col < 1 || col > s->nfields) return err(&s->diag, "07009", "Neplatné číslo sloupce", NULL, SQL_ERROR);
    if (s->row < 0 || s->row >= s->nrec) return err(&s->diag, "24000", "Žádný aktuální řádek", NULL, SQL_ERROR);
    Field *f = &s->fields[col - 1];
    if (!cell(s, col - 1, txt, sizeof txt)) {
        *ind = SQL_NULL_DATA;
        return SQL_SUCCESS;
    }
    switch (ctype) {
    case SQL_C_CHAR: case SQL_C_WCHAR: {
        int cw = ctype == SQL_C_WCHAR ? 2 : 1;
        if (s->lastcol != col || s->convtype != ctype) {
            convert(s, txt, cw == 2 ? "UTF-16LE" : "UTF-8");
            s->lastcol = col; s->convtype = ctype; s->getoff = 0; s->done = 0;
        }
        if (s->done) return SQL_NO_DATA;
        long rest = s->convlen - s->getoff;
        *ind = rest;
        long room = (buflen - cw) & ~(long)(cw - 1);
        long k = rest < room ? rest : room < 0 ? 0 : room;
        memcpy(buf, s->conv + s->getoff, k);
        memset((char *)buf + k, 0, cw);
        s->getoff += k;
        if (k < rest) return err(&s->diag, "01004", "String data, right truncated", NULL, SQL_SUCCESS_WITH_INFO);
        s->done = 1;
        return SQL_SUCCESS;
    }
    case SQL_C_DOUBLE: *(SQLDOUBLE *)buf = strtod(txt, NULL); *ind = sizeof(SQLDOUBLE); break;
    case SQL_C_BIT: *(SQLCHAR *)buf = (SQLCHAR)atoi(txt); *ind = 1; break;
    case SQL_C_TYPE_DATE: {
        if (f->type != 'D') return err(&s->diag, "07006", "Sloupec není datum: ", f->name, SQL_ERROR);
        SQL_DATE_STRUCT *ds = buf;
        ds->year = atoi(txt); ds->month = atoi(txt + 5); ds->day = atoi(txt + 8);
        *ind = sizeof(SQL_DATE_STRUCT);
        break;
    }
    default:
        return err(&s->diag, "07006", "Nepodporovaný převod dat sloupce: ", f->name, SQL_ERROR);
    }
    return SQL_SUCCESS;
}

/* ---------- diagnostika ---------- */

SQLRETURN SQL_API SQLGetDiagRec(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLCHAR *state, SQLINTEGER *native,
    SQLCHAR *msg, SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Diag *d = diag_of(type, h);
    if (rec != 1 || !d->has) return SQL_NO_DATA;
    if (state) memcpy(state, d->state, 6);
    if (native) *native = 0;
    return out_str(d, d->msg, msg, buflen, len, NULL);
}

/* Správce ovladačů si po chybě zjistí počet záznamů (SQL_DIAG_NUMBER) a pak je čte. */
SQLRETURN SQL_API SQLGetDiagField(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLSMALLINT id, SQLPOINTER info,
    SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Diag *d = diag_of(type, h);
    if (rec == 0 && id == SQL_DIAG_NUMBER) { *(SQLINTEGER *)info = d->has; return SQL_SUCCESS; }
    if (rec != 1 || !d->has) return SQL_NO_DATA;
    if (id == SQL_DIAG_SQLSTATE) return out_str(d, d->state, info, buflen, len, NULL);
    if (id == SQL_DIAG_MESSAGE_TEXT) return out_str(d, d->msg, info, buflen, len, NULL);
    if (id == SQL_DIAG_NATIVE) { *(SQLINTEGER *)info = 0; return SQL_SUCCESS; }
    return SQL_NO_DATA;
}
