/* Stand-in for the two Win32 profile calls of kernel32 that INI uses, for Mono on Linux:
 * [section] and key=value lines, names compared without case, values trimmed, ';' lines skipped,
 * CRLF read like LF. Built into libkernel32.so beside the exe. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* reads the whole file; NULL when it is missing */
static char *readAll(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    char *buf;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(*len + 1);
    *len = (long)fread(buf, 1, *len, f);
    buf[*len] = 0;
    fclose(f);
    return buf;
}

/* the text from s to e trimmed, as start and length */
static const char *trim(const char *s, const char *e, size_t *n)
{
    while (s < e && isspace((unsigned char)*s)) s++;
    while (e > s && isspace((unsigned char)e[-1])) e--;
    *n = (size_t)(e - s);
    return s;
}

static int same(const char *s, size_t n, const char *name)
{
    return strlen(name) == n && strncasecmp(s, name, n) == 0;
}

/* Walks the lines of buf. Gives the value of key in section (NULL when missing), the offset
 * after the section's last key line or header (-1 when the section is missing), and the
 * offsets of the key's line. */
static const char *find(const char *buf, const char *section, const char *key, size_t *valLen,
                        long *secEnd, long *keyStart, long *keyEnd)
{
    const char *p = buf, *val = NULL;
    int inSec = 0;
    *secEnd = -1;
    while (*p)
    {
        const char *e = strchr(p, '\n');
        const char *next = e ? e + 1 : p + strlen(p);
        size_t n;
        const char *s = trim(p, e ? e : next, &n);
        if (n > 0 && *s == '[')
        {
            const char *c = memchr(s, ']', n);
            size_t m;
            const char *name = trim(s + 1, c ? c : s + n, &m);
            inSec = same(name, m, section);
            if (inSec) *secEnd = (long)(next - buf);
        }
        else if (inSec && n > 0 && *s != ';')
        {
            const char *eq = memchr(s, '=', n);
            size_t m = 0;
            const char *k = eq ? trim(s, eq, &m) : s;
            *secEnd = (long)(next - buf);
            if (eq && !val && same(k, m, key))
            {
                val = trim(eq + 1, s + n, valLen);
                *keyStart = (long)(p - buf);
                *keyEnd = (long)(next - buf);
            }
        }
        p = next;
    }
    return val;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal,
                            int size, const char *filePath)
{
    long len, secEnd, keyStart, keyEnd;
    size_t n = 0;
    char *buf = readAll(filePath, &len);
    const char *val = buf ? find(buf, section, key, &n, &secEnd, &keyStart, &keyEnd) : NULL;
    if (!val)
    {
        val = def ? def : "";
        n = strlen(val);
    }
    if (size <= 0) n = 0;
    else
    {
        if (n > (size_t)size - 1) n = (size_t)size - 1;
        memcpy(retVal, val, n);
        retVal[n] = 0;
    }
    free(buf);
    return (int)n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val,
                               const char *filePath)
{
    long len = 0, secEnd, keyStart, keyEnd, at;
    size_t n;
    char *buf = readAll(filePath, &len);
    FILE *f;
    if (!buf) buf = calloc(1, 1);
    f = fopen(filePath, "wb");
    if (!f) { free(buf); return 0; }
    if (find(buf, section, key, &n, &secEnd, &keyStart, &keyEnd))
    {
        /* replaces the key's line */
        fwrite(buf, 1, keyStart, f);
        fprintf(f, "%s=%s\n", key, val);
        fputs(buf + keyEnd, f);
    }
    else if (secEnd >= 0)
    {
        /* adds the key at the end of its section */
        at = secEnd;
        fwrite(buf, 1, at, f);
        if (at > 0 && buf[at - 1] != '\n') fputs("\n", f);
        fprintf(f, "%s=%s\n", key, val);
        fputs(buf + at, f);
    }
    else
    {
        /* adds the section at the end */
        fputs(buf, f);
        if (len > 0 && buf[len - 1] != '\n') fputs("\n", f);
        fprintf(f, "[%s]\n%s=%s\n", section, key, val);
    }
    fclose(f);
    free(buf);
    return 1;
}
