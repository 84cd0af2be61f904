/*
 * Stand-in for the Windows shell's Shell32.dll, built into libShell32.so (Mono resolves the
 * program's DllImport "Shell32.dll" to it). It does the one call the program makes,
 * SHGetSetFolderCustomSettings, for the one mask and flag it uses: with FCSM_ICONFILE and
 * FCS_FORCEWRITE it writes the folder's desktop.ini, section [.ShellClassInfo], line
 * IconResource=<pszIconFile>,<iIconIndex>, keeping the file's other lines; a null pszIconFile
 * removes that line. Anything else answers E_INVALIDARG.
 *
 * Under Mono pszPath arrives as UTF-16 and the struct's string fields as UTF-8 char*.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define S_OK 0u
#define E_INVALIDARG 0x80070057u
#define FCSM_ICONFILE 0x10u
#define FCS_FORCEWRITE 0x2u
#define SECCION "[.ShellClassInfo]"
#define CLAVE "IconResource="

/* Field for field as OsShell.LpshFolderCustomSettings. */
typedef struct {
    uint32_t dwSize;
    uint32_t dwMask;
    void *pvid;
    char *pszWebViewTemplate;
    uint32_t cchWebViewTemplate;
    char *pszWebViewTemplateVersion;
    char *pszInfoTip;
    uint32_t cchInfoTip;
    void *pclsid;
    uint32_t dwFlags;
    char *pszIconFile;
    uint32_t cchIconFile;
    int32_t iIconIndex;
    char *pszLogo;
    uint32_t cchLogo;
} SHFOLDERCUSTOMSETTINGS;

/* UTF-16 to UTF-8; Windows separators become '/'. */
static char *utf8(const uint16_t *w)
{
    size_t n = 0;
    while (w[n]) n++;
    char *s = malloc(4 * n + 1), *p = s;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c == '\\') c = '/';
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return s;
}

static char *leer(const char *camino, size_t *largo)
{
    FILE *f = fopen(camino, "rb");
    char *texto = NULL;
    *largo = 0;
    if (!f) return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    texto = malloc(n + 1);
    *largo = fread(texto, 1, n, f);
    texto[*largo] = 0;
    fclose(f);
    return texto;
}

uint32_t SHGetSetFolderCustomSettings(SHFOLDERCUSTOMSETTINGS *pfcs, const uint16_t *pszPath, uint32_t dwReadWrite)
{
    if (!pfcs || !pszPath || pfcs->dwMask != FCSM_ICONFILE || dwReadWrite != FCS_FORCEWRITE) return E_INVALIDARG;

    char *carpeta = utf8(pszPath);
    char *ini = malloc(strlen(carpeta) + 16);
    sprintf(ini, "%s/desktop.ini", carpeta);

    size_t largo;
    char *texto = leer(ini, &largo);
    char *nuevo = malloc(largo + (pfcs->pszIconFile ? strlen(pfcs->pszIconFile) : 0) + 64), *q = nuevo;
    *q = 0;
    int enSeccion = 0, escrita = 0;
    for (char *linea = texto; *linea;) {
        char *fin = strchr(linea, '\n');
        size_t n = fin ? (size_t)(fin - linea) : strlen(linea);
        size_t m = n && linea[n - 1] == '\r' ? n - 1 : n;
        if (m && linea[0] == '[') enSeccion = m == strlen(SECCION) && !strncasecmp(linea, SECCION, m);
        if (!(enSeccion && !strncasecmp(linea, CLAVE, strlen(CLAVE)))) {
            q += sprintf(q, "%.*s\r\n", (int)m, linea);
            if (enSeccion && linea[0] == '[' && pfcs->pszIconFile && !escrita) {
                q += sprintf(q, CLAVE "%s,%d\r\n", pfcs->pszIconFile, pfcs->iIconIndex);
                escrita = 1;
            }
        }
        linea += fin ? n + 1 : n;
    }
    if (pfcs->pszIconFile && !escrita) q += sprintf(q, SECCION "\r\n" CLAVE "%s,%d\r\n", pfcs->pszIconFile, pfcs->iIconIndex);

    uint32_t hr = S_OK;
    FILE *f = fopen(ini, "wb");
    if (!f || fwrite(nuevo, 1, strlen(nuevo), f) != strlen(nuevo)) hr = 0x80004005u; /* E_FAIL */
    if (f) fclose(f);
    free(texto); free(nuevo); free(ini); free(carpeta);
    return hr;
}
