/*
 * Stand-in for the SQL Anywhere database: an ODBC driver for unixODBC that the services reach
 * through System.Data.Odbc. It holds no data. Its behaviour, and nothing more:
 *  - Connect: the DSN entry's "Users" lists the accepted user:password pairs (separated by
 *    blanks); any other login fails with SQLSTATE 28000.
 *  - Each statement, its ? parameters written in as quoted literals, is appended to the file
 *    that the DSN's "LogFile" names, as "user<TAB>statement" on one line; so are COMMIT and
 *    ROLLBACK.
 *  - A statement that begins with select or call answers one row with one text column,
 *    Naredba, holding that statement; any other answers no rows and a row count of 1.
 * Only the calls that Mono's System.Data.Odbc and unixODBC make on those paths are here.
 */
#include <ctype.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <strings.h>
#include <string.h>
#include <unistd.h>
#include <sql.h>
#include <sqlext.h>
#include <sqlucode.h>
#include <odbcinst.h>

#define MAX_PARAMS 64

typedef struct diag { char state[6]; char *message; } diag;

typedef struct env { diag d; } env;

typedef struct dbc {
    diag d;
    char dsn[256], user[256], logfile[1024];
    int connected;
} dbc;

typedef struct param {
    SQLSMALLINT ctype;
    SQLPOINTER value;
    SQLLEN buflen;
    SQLLEN *ind;
} param;

typedef struct stmt {
    diag d;
    dbc *conn;
    char *sql;          /* as prepared, UTF-8 */
    char *result;       /* the statement as run, UTF-8 */
    SQLWCHAR *wresult;  /* the same as UTF-16 */
    size_t wlen;        /* its length in UTF-16 units */
    int has_result, fetched, on_row;
    size_t offset;      /* SQLGetData progress, in bytes of the target encoding */
    param params[MAX_PARAMS + 1];
} stmt;

/* ---- diagnostics ---- */

static void set_diag(diag *d, const char *state, const char *message)
{
    free(d->message);
    memcpy(d->state, state, 6);
    d->message = message ? strdup(message) : NULL;
}

static void clear_diag(diag *d) { free(d->message); d->message = NULL; }

static SQLRETURN fail(diag *d, const char *state, const char *message)
{
    set_diag(d, state, message);
    return SQL_ERROR;
}

static diag *diag_of(SQLSMALLINT type, SQLHANDLE h)
{
    switch (type) {
    case SQL_HANDLE_ENV: return &((env *)h)->d;
    case SQL_HANDLE_DBC: return &((dbc *)h)->d;
    case SQL_HANDLE_STMT: return &((stmt *)h)->d;
    default: return NULL;
    }
}

/* ---- text: UTF-16 <-> UTF-8 ---- */

static size_t wlength(const SQLWCHAR *w, SQLINTEGER len)
{
    size_t n = 0;
    if (len != SQL_NTS) return (size_t)len;
    while (w[n]) n++;
    return n;
}

static char *utf8_from_w(const SQLWCHAR *w, size_t n)
{
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        unsigned long c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = (char)(0xC0 | c >> 6); *p++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) {
            *p++ = (char)(0xE0 | c >> 12); *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xF0 | c >> 18); *p++ = (char)(0x80 | ((c >> 12) & 0x3F));
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F)); *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

static SQLWCHAR *w_from_utf8(const char *s, size_t *outlen)
{
    size_t n = strlen(s), k = 0;
    SQLWCHAR *w = malloc((n + 1) * 2 * sizeof(SQLWCHAR));
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        unsigned long c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) {
            c -= 0x10000;
            w[k++] = (SQLWCHAR)(0xD800 + (c >> 10));
            w[k++] = (SQLWCHAR)(0xDC00 + (c & 0x3FF));
        } else w[k++] = (SQLWCHAR)c;
    }
    w[k] = 0;
    *outlen = k;
    return w;
}

/* Writes a UTF-8 text into an application buffer of SQLWCHARs (length in bytes or chars). */
static SQLRETURN put_wtext(diag *d, const char *text, SQLPOINTER buf, SQLLEN buflen_units,
                           int units_are_bytes, void *outlen, int outlen_is_int)
{
    size_t wl;
    SQLWCHAR *w = w_from_utf8(text, &wl);
    SQLLEN cap = units_are_bytes ? buflen_units / (SQLLEN)sizeof(SQLWCHAR) : buflen_units;
    SQLLEN full = units_are_bytes ? (SQLLEN)(wl * sizeof(SQLWCHAR)) : (SQLLEN)wl;
    SQLRETURN rc = SQL_SUCCESS;
    if (outlen) {
        if (outlen_is_int) *(SQLINTEGER *)outlen = (SQLINTEGER)full;
        else *(SQLSMALLINT *)outlen = (SQLSMALLINT)full;
    }
    if (buf && cap > 0) {
        size_t copy = wl < (size_t)cap ? wl : (size_t)cap - 1;
        memcpy(buf, w, copy * sizeof(SQLWCHAR));
        ((SQLWCHAR *)buf)[copy] = 0;
        if (copy < wl) { set_diag(d, "01004", "String data, right truncated"); rc = SQL_SUCCESS_WITH_INFO; }
    }
    free(w);
    return rc;
}

/* ---- handles ---- */

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE input, SQLHANDLE *output)
{
    switch (type) {
    case SQL_HANDLE_ENV: *output = calloc(1, sizeof(env)); return SQL_SUCCESS;
    case SQL_HANDLE_DBC: *output = calloc(1, sizeof(dbc)); return SQL_SUCCESS;
    case SQL_HANDLE_STMT: {
        stmt *s = calloc(1, sizeof(stmt));
        s->conn = (dbc *)input;
        *output = s;
        return SQL_SUCCESS;
    }
    default: return SQL_ERROR;
    }
}

static void reset_result(stmt *s)
{
    free(s->result); s->result = NULL;
    free(s->wresult); s->wresult = NULL;
    s->has_result = s->fetched = s->on_row = 0;
    s->offset = 0;
}

/* The driver calls its own functions through these static ones: an exported name would reach
 * the driver manager's function of that name. */
static SQLRETURN free_handle(SQLSMALLINT type, SQLHANDLE h)
{
    diag *d = diag_of(type, h);
    if (!d) return SQL_INVALID_HANDLE;
    clear_diag(d);
    if (type == SQL_HANDLE_STMT) { reset_result((stmt *)h); free(((stmt *)h)->sql); }
    free(h);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE h) { return free_handle(type, h); }

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT h, SQLUSMALLINT option)
{
    stmt *s = h;
    if (option == SQL_CLOSE) reset_result(s);
    else if (option == SQL_RESET_PARAMS) memset(s->params, 0, sizeof s->params);
    else if (option == SQL_DROP) return free_handle(SQL_HANDLE_STMT, h);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLCloseCursor(SQLHSTMT h) { reset_result(h); return SQL_SUCCESS; }
SQLRETURN SQL_API SQLCancel(SQLHSTMT h) { return SQL_SUCCESS; }

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV h, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
    return SQL_SUCCESS;
}

/* ---- connecting ---- */

/* Value of key in a connection string (case-insensitive key; {braced} values may hold ;). */
static int conn_value(const char *cs, const char *key, char *out, size_t outsize)
{
    size_t klen = strlen(key);
    const char *p = cs;
    while (*p) {
        while (*p == ';' || *p == ' ') p++;
        const char *eq = strchr(p, '=');
        if (!eq) return 0;
        const char *k = p, *kend = eq;
        while (kend > k && kend[-1] == ' ') kend--;
        p = eq + 1;
        size_t n = 0;
        if (*p == '{') {
            for (p++; *p && !(*p == '}' && p[1] != '}'); p++) {
                if (*p == '}') p++;
                if (n + 1 < outsize) out[n++] = *p;
            }
            if (*p) p++;
        } else {
            for (; *p && *p != ';'; p++)
                if (n + 1 < outsize) out[n++] = *p;
        }
        out[n] = 0;
        if ((size_t)(kend - k) == klen && strncasecmp(k, key, klen) == 0) return 1;
    }
    return 0;
}

static int login_accepted(const char *dsn, const char *user, const char *password)
{
    char users[4096];
    SQLGetPrivateProfileString(dsn, "Users", "", users, sizeof users, "odbc.ini");
    size_t ul = strlen(user), pl = strlen(password);
    for (char *tok = strtok(users, " \t"); tok; tok = strtok(NULL, " \t"))
        if (strncmp(tok, user, ul) == 0 && tok[ul] == ':' && strlen(tok + ul + 1) == pl &&
            strcmp(tok + ul + 1, password) == 0)
            return 1;
    return 0;
}

SQLRETURN SQL_API SQLDriverConnectW(SQLHDBC h, SQLHWND hwnd, SQLWCHAR *in, SQLSMALLINT inlen,
                                    SQLWCHAR *out, SQLSMALLINT outmax, SQLSMALLINT *outlen,
                                    SQLUSMALLINT completion)
{
    dbc *c = h;
    clear_diag(&c->d);
    char *cs = utf8_from_w(in, wlength(in, inlen));
    char password[256] = "";
    conn_value(cs, "DSN", c->dsn, sizeof c->dsn);
    if (!conn_value(cs, "UID", c->user, sizeof c->user)) c->user[0] = 0;
    conn_value(cs, "PWD", password, sizeof password);
    if (!login_accepted(c->dsn, c->user, password)) {
        free(cs);
        return fail(&c->d, "28000", "[Stand-in][SQL Anywhere]Invalid user ID or password");
    }
    SQLGetPrivateProfileString(c->dsn, "LogFile", "", c->logfile, sizeof c->logfile, "odbc.ini");
    c->connected = 1;
    SQLRETURN rc = out ? put_wtext(&c->d, cs, out, outmax, 0, outlen, 0) : SQL_SUCCESS;
    free(cs);
    return rc;
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC h) { ((dbc *)h)->connected = 0; return SQL_SUCCESS; }

static void write_log(dbc *c, const char *text)
{
    if (!c->logfile[0]) return;
    size_t n = strlen(c->user) + strlen(text) + 2;
    char *line = malloc(n + 1);
    snprintf(line, n + 1, "%s\t%s\n", c->user, text);
    for (char *p = line + strlen(c->user) + 1; p < line + n - 1; p++)
        if (*p == '\n' || *p == '\r') *p = ' ';
    int fd = open(c->logfile, O_WRONLY | O_APPEND | O_CREAT, 0644);
    if (fd >= 0) { ssize_t w = write(fd, line, n); (void)w; close(fd); }
    free(line);
}

SQLRETURN SQL_API SQLEndTran(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT completion)
{
    if (type == SQL_HANDLE_DBC) write_log(h, completion == SQL_COMMIT ? "COMMIT" : "ROLLBACK");
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetConnectAttrW(SQLHDBC h, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetConnectAttrW(SQLHDBC h, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER max,
                                     SQLINTEGER *len)
{
    dbc *c = h;
    switch (attr) {
    case SQL_ATTR_CURRENT_CATALOG: return put_wtext(&c->d, "", value, max, 1, len, 1);
    case SQL_ATTR_TXN_ISOLATION: *(SQLUINTEGER *)value = SQL_TXN_READ_COMMITTED; break;
    case SQL_ATTR_CONNECTION_DEAD: *(SQLUINTEGER *)value = c->connected ? SQL_CD_FALSE : SQL_CD_TRUE; break;
    default: *(SQLUINTEGER *)value = 0; break;
    }
    if (len) *len = sizeof(SQLUINTEGER);
    return SQL_SUCCESS;
}

static SQLRETURN get_info(dbc *c, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max,
                          SQLSMALLINT *len, int wide)
{
    const char *text = NULL;
    switch (type) {
    case SQL_DRIVER_ODBC_VER: text = "03.00"; break;
    case SQL_DRIVER_NAME: text = "libalnenorstandin.so"; break;
    case SQL_DRIVER_VER: text = "01.00.0000"; break;
    case SQL_DBMS_NAME: text = "SQL Anywhere stand-in"; break;
    case SQL_DBMS_VER: text = "01.00.0000"; break;
    case SQL_SERVER_NAME: case SQL_DATA_SOURCE_NAME: text = c->dsn; break;
    case SQL_USER_NAME: text = c->user; break;
    case SQL_IDENTIFIER_QUOTE_CHAR: text = "\""; break;
    case SQL_CATALOG_NAME_SEPARATOR: text = "."; break;
    case SQL_DATABASE_NAME: case SQL_SEARCH_PATTERN_ESCAPE: case SQL_CATALOG_TERM: text = ""; break;
    }
    if (text) {
        if (wide) return put_wtext(&c->d, text, value, max, 1, len, 0);
        if (value && max > 0) { strncpy(value, text, max - 1); ((char *)value)[max - 1] = 0; }
        if (len) *len = (SQLSMALLINT)strlen(text);
        return SQL_SUCCESS;
    }
    if (value) *(SQLUINTEGER *)value = type == SQL_TXN_CAPABLE ? SQL_TC_ALL : 0;
    if (len) *len = sizeof(SQLUINTEGER);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfoW(SQLHDBC h, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max,
                              SQLSMALLINT *len)
{
    return get_info(h, type, value, max, len, 1);
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC h, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max,
                             SQLSMALLINT *len)
{
    return get_info(h, type, value, max, len, 0);
}

/* ---- statements ---- */

SQLRETURN SQL_API SQLSetStmtAttrW(SQLHSTMT h, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER len)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetStmtAttrW(SQLHSTMT h, SQLINTEGER attr, SQLPOINTER value, SQLINTEGER max,
                                  SQLINTEGER *len)
{
    /* Descriptor handles are asked for only to set fields that this driver ignores. */
    *(SQLPOINTER *)value = h;
    if (len) *len = sizeof(SQLPOINTER);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetDescFieldW(SQLHDESC h, SQLSMALLINT rec, SQLSMALLINT field, SQLPOINTER value,
                                   SQLINTEGER len)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLBindParameter(SQLHSTMT h, SQLUSMALLINT n, SQLSMALLINT io, SQLSMALLINT ctype,
                                   SQLSMALLINT sqltype, SQLULEN size, SQLSMALLINT digits,
                                   SQLPOINTER value, SQLLEN buflen, SQLLEN *ind)
{
    stmt *s = h;
    if (n < 1 || n > MAX_PARAMS) return fail(&s->d, "07009", "Invalid descriptor index");
    s->params[n] = (param){ ctype, value, buflen, ind };
    return SQL_SUCCESS;
}

/* A parameter's value as a quoted SQL literal (or NULL). */
static char *literal(param *p)
{
    char num[64], *text;
    SQLLEN len = p->ind ? *p->ind : SQL_NTS;
    if (len == SQL_NULL_DATA || !p->value) return strdup("NULL");
    switch (p->ctype) {
    case SQL_C_WCHAR:
        text = utf8_from_w(p->value, len == SQL_NTS ? wlength(p->value, SQL_NTS) : (size_t)len / sizeof(SQLWCHAR));
        break;
    case SQL_C_CHAR: case SQL_C_BINARY:
        if (len == SQL_NTS) len = (SQLLEN)strlen(p->value);
        text = malloc(len + 1); memcpy(text, p->value, len); text[len] = 0;
        break;
    case SQL_C_SLONG: case SQL_C_LONG: snprintf(num, sizeof num, "%d", *(SQLINTEGER *)p->value); text = strdup(num); break;
    case SQL_C_SSHORT: case SQL_C_SHORT: snprintf(num, sizeof num, "%d", *(SQLSMALLINT *)p->value); text = strdup(num); break;
    case SQL_C_SBIGINT: snprintf(num, sizeof num, "%lld", (long long)*(SQLBIGINT *)p->value); text = strdup(num); break;
    case SQL_C_DOUBLE: snprintf(num, sizeof num, "%.17g", *(SQLDOUBLE *)p->value); text = strdup(num); break;
    case SQL_C_BIT: case SQL_C_UTINYINT: snprintf(num, sizeof num, "%u", *(SQLCHAR *)p->value); text = strdup(num); break;
    default: text = strdup(""); break;
    }
    size_t quotes = 0;
    for (char *q = text; *q; q++) quotes += *q == '\'';
    char *out = malloc(strlen(text) + quotes + 3), *o = out;
    *o++ = '\'';
    for (char *q = text; *q; q++) { if (*q == '\'') *o++ = '\''; *o++ = *q; }
    *o++ = '\''; *o = 0;
    free(text);
    return out;
}

/* The statement with each ? outside quotes replaced by its parameter's literal. */
static char *substitute(stmt *s)
{
    size_t cap = strlen(s->sql) + 1, n = 0;
    char *out = malloc(cap), quote = 0;
    int index = 0;
    for (const char *p = s->sql; *p; p++) {
        const char *piece = p;
        size_t plen = 1;
        char *lit = NULL;
        if (quote) { if (*p == quote) quote = 0; }
        else if (*p == '\'' || *p == '"') quote = *p;
        else if (*p == '?' && ++index <= MAX_PARAMS && s->params[index].ctype) {
            lit = literal(&s->params[index]);
            piece = lit; plen = strlen(lit);
        }
        if (n + plen + 1 > cap) { cap = (n + plen + 1) * 2; out = realloc(out, cap); }
        memcpy(out + n, piece, plen); n += plen;
        free(lit);
    }
    out[n] = 0;
    return out;
}

static int begins_with_word(const char *text, const char *word)
{
    while (isspace((unsigned char)*text)) text++;
    size_t n = strlen(word);
    return strncasecmp(text, word, n) == 0 && !isalnum((unsigned char)text[n]) && text[n] != '_';
}

static SQLRETURN execute(SQLHSTMT h)
{
    stmt *s = h;
    clear_diag(&s->d);
    if (!s->sql) return fail(&s->d, "HY010", "Function sequence error");
    reset_result(s);
    s->result = substitute(s);
    write_log(s->conn, s->result);
    s->has_result = begins_with_word(s->result, "select") || begins_with_word(s->result, "call");
    s->wresult = w_from_utf8(s->result, &s->wlen);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLExecute(SQLHSTMT h) { return execute(h); }

static void prepare(stmt *s, SQLWCHAR *text, SQLINTEGER len)
{
    free(s->sql);
    s->sql = utf8_from_w(text, wlength(text, len));
}

SQLRETURN SQL_API SQLPrepareW(SQLHSTMT h, SQLWCHAR *text, SQLINTEGER len)
{
    prepare(h, text, len);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLExecDirectW(SQLHSTMT h, SQLWCHAR *text, SQLINTEGER len)
{
    prepare(h, text, len);
    return execute(h);
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT h, SQLSMALLINT *count)
{
    *count = ((stmt *)h)->has_result ? 1 : 0;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLRowCount(SQLHSTMT h, SQLLEN *count)
{
    *count = ((stmt *)h)->has_result ? -1 : 1;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT h) { return SQL_NO_DATA; }

SQLRETURN SQL_API SQLDescribeColW(SQLHSTMT h, SQLUSMALLINT col, SQLWCHAR *name, SQLSMALLINT max,
                                  SQLSMALLINT *namelen, SQLSMALLINT *type, SQLULEN *size,
                                  SQLSMALLINT *digits, SQLSMALLINT *nullable)
{
    stmt *s = h;
    if (!s->has_result || col != 1) return fail(&s->d, "07009", "Invalid descriptor index");
    if (type) *type = SQL_WVARCHAR;
    if (size) *size = s->wlen ? s->wlen : 1;
    if (digits) *digits = 0;
    if (nullable) *nullable = SQL_NULLABLE;
    return put_wtext(&s->d, "Naredba", name, max, 0, namelen, 0);
}

SQLRETURN SQL_API SQLColAttributeW(SQLHSTMT h, SQLUSMALLINT col, SQLUSMALLINT field, SQLPOINTER text,
                                   SQLSMALLINT max, SQLSMALLINT *len, SQLLEN *number)
{
    stmt *s = h;
    SQLLEN size = s->wlen ? (SQLLEN)s->wlen : 1, value = 0;
    if (!s->has_result || col != 1) return fail(&s->d, "07009", "Invalid descriptor index");
    switch (field) {
    case SQL_DESC_NAME: case SQL_COLUMN_NAME: case SQL_DESC_LABEL: case SQL_DESC_BASE_COLUMN_NAME:
        return put_wtext(&s->d, "Naredba", text, max, 1, len, 0);
    case SQL_DESC_TYPE_NAME: return put_wtext(&s->d, "long nvarchar", text, max, 1, len, 0);
    case SQL_DESC_BASE_TABLE_NAME: case SQL_DESC_TABLE_NAME: case SQL_DESC_SCHEMA_NAME:
    case SQL_DESC_CATALOG_NAME: case SQL_DESC_LITERAL_PREFIX: case SQL_DESC_LITERAL_SUFFIX:
    case SQL_DESC_LOCAL_TYPE_NAME:
        return put_wtext(&s->d, "", text, max, 1, len, 0);
    case SQL_DESC_TYPE: case SQL_DESC_CONCISE_TYPE: value = SQL_WVARCHAR; break;
    case SQL_DESC_LENGTH: case SQL_COLUMN_LENGTH: case SQL_DESC_DISPLAY_SIZE: case SQL_COLUMN_PRECISION:
    case SQL_DESC_PRECISION: value = size; break;
    case SQL_DESC_OCTET_LENGTH: value = size * (SQLLEN)sizeof(SQLWCHAR); break;
    case SQL_DESC_NULLABLE: case SQL_COLUMN_NULLABLE: value = SQL_NULLABLE; break;
    case SQL_DESC_UNSIGNED: case SQL_DESC_CASE_SENSITIVE: value = SQL_TRUE; break;
    case SQL_DESC_SEARCHABLE: value = SQL_PRED_SEARCHABLE; break;
    case SQL_DESC_UPDATABLE: value = SQL_ATTR_READONLY; break;
    case SQL_DESC_COUNT: value = 1; break;
    }
    if (number) *number = value;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT h)
{
    stmt *s = h;
    clear_diag(&s->d);
    if (!s->has_result) return fail(&s->d, "24000", "Invalid cursor state");
    s->offset = 0;
    s->on_row = !s->fetched;
    s->fetched = 1;
    return s->on_row ? SQL_SUCCESS : SQL_NO_DATA;
}

SQLRETURN SQL_API SQLGetData(SQLHSTMT h, SQLUSMALLINT col, SQLSMALLINT ctype, SQLPOINTER value,
                             SQLLEN max, SQLLEN *ind)
{
    stmt *s = h;
    clear_diag(&s->d);
    if (!s->on_row || col != 1) return fail(&s->d, "07009", "Invalid descriptor index");
    int wide = ctype == SQL_C_WCHAR;
    if (!wide && ctype != SQL_C_CHAR && ctype != SQL_C_DEFAULT)
        return fail(&s->d, "07006", "Restricted data type attribute violation");
    const char *data = wide ? (const char *)s->wresult : s->result;
    size_t unit = wide ? sizeof(SQLWCHAR) : 1, total = wide ? s->wlen * unit : strlen(s->result);
    if (s->offset > 0 && s->offset >= total) return SQL_NO_DATA;
    size_t left = total - s->offset, room = max > (SQLLEN)unit ? (size_t)max - unit : 0;
    room -= room % unit;
    size_t copy = left < room ? left : room;
    if (ind) *ind = (SQLLEN)left;
    if (value && max >= (SQLLEN)unit) {
        memcpy(value, data + s->offset, copy);
        memset((char *)value + copy, 0, unit);
    }
    s->offset += copy;
    if (copy < left) { set_diag(&s->d, "01004", "String data, right truncated"); return SQL_SUCCESS_WITH_INFO; }
    s->offset = total ? total : 1;
    return SQL_SUCCESS;
}

/* ---- diagnostics for the application ---- */

SQLRETURN SQL_API SQLGetDiagRecW(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLWCHAR *state,
                                 SQLINTEGER *native, SQLWCHAR *message, SQLSMALLINT max,
                                 SQLSMALLINT *len)
{
    diag *d = diag_of(type, h);
    if (!d) return SQL_INVALID_HANDLE;
    if (rec != 1 || !d->message) return SQL_NO_DATA;
    if (state) put_wtext(d, d->state, state, 6, 0, NULL, 0);
    if (native) *native = 0;
    return put_wtext(d, d->message, message, max, 0, len, 0);
}

SQLRETURN SQL_API SQLGetDiagFieldW(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLSMALLINT field,
                                   SQLPOINTER info, SQLSMALLINT max, SQLSMALLINT *len)
{
    diag *d = diag_of(type, h);
    if (!d) return SQL_INVALID_HANDLE;
    if (field == SQL_DIAG_NUMBER) { *(SQLINTEGER *)info = d->message ? 1 : 0; return SQL_SUCCESS; }
    if (rec != 1 || !d->message) return SQL_NO_DATA;
    switch (field) {
    case SQL_DIAG_SQLSTATE: return put_wtext(d, d->state, info, max, 1, len, 0);
    case SQL_DIAG_MESSAGE_TEXT: return put_wtext(d, d->message, info, max, 1, len, 0);
    case SQL_DIAG_NATIVE: *(SQLINTEGER *)info = 0; return SQL_SUCCESS;
    default: return SQL_NO_DATA;
    }
}
